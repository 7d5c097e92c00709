/*
 * Holds a fixed table of five coin purchase offers and tracks which one is being shown. A caller
 * picks an offer with SetOffer, reads its display values once through GetOfferDetails, and later
 * turns a click into an id and amount pair through GetPurchase. Both the show and the click are
 * logged as analytics events in the Purchases category. The chosen index and the chosen model are
 * kept in separate fields. As a result, details can be read only once per SetOffer, while the
 * purchase stays available.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ru.evrevex.spades.models;
 
public class OfferCollection
{
	public Dictionary<string, OfferModel> items;
	public List<string> keys; // to have order of the 'items' collection

	/// <summary>
	/// Index into keys of the offer waiting to be shown; -1 means none.
	/// </summary>
	private int currentOfferIndex;
	/// <summary>
	/// Model picked by the last SetOffer. Unlike the index, it survives GetOfferDetails, which is
	/// why GetPurchase checks this field.
	/// </summary>
	private OfferModel currentOffer;

	public OfferCollection()
	{
		currentOfferIndex = -1;
		currentOffer = null;
		items = new Dictionary<string, OfferModel>();
		// Arguments are id, old coin amount, new coin amount and price. Only this first entry is a
		// FIRST offer; the other four are REGULAR.
		items.Add("com.renverex.ginrummy.200000coins", new OfferModel("com.renverex.ginrummy.200000coins", 50000, 200000, 1.99f, OfferModel.OfferType.FIRST));
		items.Add("com.renverex.ginrummy.300000coins", new OfferModel("com.renverex.ginrummy.300000coins", 150000, 300000, 4.99f, OfferModel.OfferType.REGULAR));
		items.Add("com.renverex.ginrummy.700000coins", new OfferModel("com.renverex.ginrummy.700000coins", 350000, 700000, 9.99f, OfferModel.OfferType.REGULAR));
		items.Add("com.renverex.ginrummy.1600000coins", new OfferModel("com.renverex.ginrummy.1600000coins", 800000, 1600000, 19.99f, OfferModel.OfferType.REGULAR));
		items.Add("com.renverex.ginrummy.4400000coins", new OfferModel("com.renverex.ginrummy.4400000coins", 2200000, 4400000, 49.99f, OfferModel.OfferType.REGULAR));
		keys = items.Keys.ToList();
	}

	public object[] GetOfferDetails()
	{
		if (currentOfferIndex > -1)
		{
			int type = (int)items[keys[currentOfferIndex]].offerType;

			// These three strings depend only on the type. FIRST gives "4X", "MORE" and the
			// first-time title; REGULAR gives "3", a two-line caption and the generic title.
			string mult = (type == (int)OfferModel.OfferType.FIRST ? "4X" : "3");
			string mult_s = (type == (int)OfferModel.OfferType.FIRST ? "MORE" : "PACKAGES\nLEFT");
			string title = (type == (int)OfferModel.OfferType.FIRST ? "FIRST TIME OFFER!" : "GET MORE COINS NOW!");
			string oldVal = ValueToString(items[keys[currentOfferIndex]].oldValue);
			string newVal = ValueToString(items[keys[currentOfferIndex]].newValue);
			float price = items[keys[currentOfferIndex]].price;

			// Cleared before returning, so a second call without a new SetOffer returns null;
			// currentOffer stays set for GetPurchase.
			currentOfferIndex = -1;

			// Reads currentOffer.id, so it relies on SetOffer having stored the model for this
			// same index.
			MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Purchases").SetEventAction("Offer show " + currentOffer.id));

			// The order is fixed: type as int, title, multiplier text, its caption, old and new
			// amounts with spaces, then price.
			return new object[] {type, title, mult, mult_s, oldVal, newVal, price};
		}
	    return null;
	}

	public void SetOffer(int index)
	{
		// An index past the end of keys throws from the list indexer. Any negative index clears
		// both fields.
		currentOfferIndex = index;
		if (index > -1)
		{
			currentOffer = items[keys[index]];
		} else
		{
			currentOffer = null;
		}
	}

	public object[] GetPurchase()
	{
		if (currentOffer != null)
		{
			MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Purchases").SetEventAction("Offer click " + currentOffer.id));
			return new object[] {currentOffer.id, currentOffer.newValue};
		}
		return null;
	}

	/// <summary>
	/// Groups digits with spaces only for amounts of five to seven digits. For example, 50000
	/// becomes "50 000" and 200000 becomes "200 000". 1600000 becomes "1 600000", then "1 600 000"
	/// after the second insert at position 5. Other lengths come back unchanged.
	/// </summary>
	private string ValueToString(int value)
	{
		string val = value.ToString();

		switch (val.Length)
		{
			case 5:
				val = val.Insert(2, " ");
				break;
			case 6:
				val = val.Insert(3, " ");
				break;
			case 7:
				val = val.Insert(1, " ");
				val = val.Insert(5, " ");
				break;
		}
		return val;
	}
}


public class OfferModel
{
	public string id;
	public int newValue;
	public int oldValue;
	public float price;
	public OfferType offerType;

	/// <summary>
	/// Takes the old amount before the new one, the reverse of the field order; the type defaults
	/// to REGULAR.
	/// </summary>
	public OfferModel(string _id, int _oldValue, int _newValue, float _price, OfferType _offerType = OfferModel.OfferType.REGULAR)
	{
		id = _id;
		oldValue = _oldValue;
		newValue = _newValue;
		price = _price;
		offerType = _offerType;
	}

	public enum OfferType
	{
		FIRST, REGULAR
	}
}
