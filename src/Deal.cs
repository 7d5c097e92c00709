/*
 * Runs the dealing phase of a round. Entering without arguments starts a new deal: it asks the
 * spades controller to deal, resets the round and clears the hands and piles, increments the round
 * number and resets the counters. Entering with arguments only enables queue processing. Deal
 * responses are taken from the controller queue once isUpdate is set, which happens after the
 * stock animation on a fresh deal, and each response builds a LogicContainer for players 1 and 2.
 * The end of the flip animation sorts the local hand, shows the top discard and switches to Draw.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using ru.evrevex.spades;
using ru.evrevex.spades.core;
using ru.evrevex.spades.models;
using Debug = UnityEngine.Debug;

public class Deal : SpadesUnityLogicAdvanced
{
	/// <summary>
	/// Holds back dealResponseQueue until end_show_stock, so the deal is not applied while the deal
	/// and stock animations run.
	/// </summary>
	bool isUpdate;

	public Deal()
	{
		
	}
	
	public override void OnEnter (params object[] args)
	{
		isUpdate = false;
		Controller.LogicName = "Deal";
		ParentAdvanced.DoGlobalEvent(this, "on_load_interstitial");
		if (args.Length == 0)
		{
			Controller.spadesController.Deal();
			Controller.round = new Round() {turn_number = 0, knocker_id = 0, playerDeadwood = -1, playerSort = 0};
			Controller.logicContainers = new Dictionary<int, LogicContainer>();
			Controller.hands = null;
			Controller.stockPile = null;
			Controller.discardPile = null;
			Controller.lastKnockResponse = null;
			Controller.game.roundNumber++;
			Controller.DoGlobalEvent(this, "on_set_knock_button", string.Empty);
			Controller.DoGlobalEvent(this, "on_set_stock_count", 52);
			Controller.DoGlobalEvent(this, "on_set_discard_count", 0);
			Controller.DoGlobalEvent(this, "on_debug_opponent_hand", string.Empty);
			ParentAdvanced.DoGlobalEvent(this, "on_refresh_score_info", Controller.game.player1_score, Controller.game.player2_score);
			ParentAdvanced.DoGlobalEvent(this, "on_cards_draw");
		}
		else
		{
			isUpdate = true;
		}
	}

	public override void OnUpdate(params object[] args)
	{
		if (Controller.dealResponseQueue.Count > 0 && isUpdate)
		{
			DealResponseResult(Controller.dealResponseQueue.Dequeue());
		}
		// The photon queue is drained whether or not isUpdate is set, one entry per frame.
		if (Controller.photonResponseQueue.Count > 0)
		{
			PhotonResponseResult(Controller.photonResponseQueue.Dequeue());
		}

	}

	public void DealResponseResult(DealResponse result)
	{
		Controller.hands = result.hands;
		Controller.stockPile = result.deck;
		Controller.discardPile = result.discard;

		// These counts are shifted by one, with stock shown as Count + 1 and discard as Count - 1.
		// For example, 31 and 1 show as 32 and 0. end_cards_flip later sets the exact counts.
		Controller.DoGlobalEvent(this, "on_set_stock_count", Controller.stockPile.Count + 1);
		Controller.DoGlobalEvent(this, "on_set_discard_count", Controller.discardPile.Count - 1);
		// Player ids are 1 and 2, and the hands collection is indexed by id.
		for (int i = 1; i <= 2; i++)
		{
			List<Card> handCards = Controller.hands[i].Select(x => new Card(x)).ToList();
			LogicContainer container = new LogicContainer(handCards) { PlayerId = i };
			Controller.logicContainers[i] = container;
		}

		// Only player 2's hand is sent for display.
		ParentAdvanced.DoGlobalEvent(this, "on_see_cards", Controller.logicContainers[2].HandCards);
	}

	private void PhotonResponseResult(PhotonResponse result)
	{
		Debug.Log("PhotonResponseResult " + result.nameEvent);
		switch (result.nameEvent)
		{
		case "buy_round":
			ParentAdvanced.DoGlobalEvent(this, "on_show_system_buy_round", (string)result.content[0]);
			break;
		}
	}
	public override void End (params object[] args)
	{
		switch((string)args[0])
		{
		case "end_cards_deal":
			ParentAdvanced.DoGlobalEvent(this, "on_show_stock");
			break;
		case "end_show_stock":
			isUpdate = true;
			break;
		case "end_cards_flip":
			// Sorts the local hand with mode 0 before refreshing card ids.
			Controller.logicContainers[2].HandCards = Controller.spadesController.Sorting(Controller.logicContainers[2].HandCards, 0);
			ParentAdvanced.DoGlobalEvent(this, "on_refresh_cards_id", Controller.logicContainers[2].HandCards);
			ParentAdvanced.DoGlobalEvent(this, "on_draw_stockcard", 0, Controller.discardPile.Last());
			Controller.DoGlobalEvent(this, "on_set_stock_count", Controller.stockPile.Count);
			Controller.DoGlobalEvent(this, "on_set_discard_count", Controller.discardPile.Count);
			Controller.SetActiveLogic("Draw");
			break;
		}
	}

}
