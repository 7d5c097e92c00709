/*
 * One entry in a send-gift list. SetItem fills the picture, currency icon, price and button from
 * the model and the owned count, and a click raises OnItemClick with the gift name, the model and
 * the sprite.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class SendGiftItemView : MonoBehaviour
{
    public Image giftImage;
    public Image currencyImage;
    public Image ownedImage;
    public Text costText;
    public Image buttonImage;
    public Sprite[] currencySprites;
    public Sprite[] buttonSprites;
    private SendGiftItem model;

    public event MainGameController.DChanged OnItemClick;
    // Use this for initialization
    void Start()
    {
        // The empty handler keeps OnItemClick non-null for the direct call in OnClick.
        OnItemClick += delegate (object[] args) { };   
    }

    public void SetItem(Sprite sprite, string currency, string cost, int count, SendGiftItem model)
    {
        this.model = model;
        giftImage.sprite = sprite;
        // The model title is stored as giftImage's object name and read back in OnClick.
        giftImage.name = model.title;
        switch (currency)
        {
            // "c" and "d" select the first and second currency sprite; any other code leaves the
            // previous sprite.
            case "c":
                currencyImage.sprite = currencySprites[0];
                break;
            case "d":
                currencyImage.sprite = currencySprites[1];
                break;
        }
        // Zero or fewer owned shows the price with its currency; any owned copy shows the owned
        // badge and a "SEND" label and hides the currency.
        if(count <= 0)
        {
            ownedImage.gameObject.SetActive(false);
            buttonImage.sprite = buttonSprites[0];
            costText.text = cost;
            currencyImage.enabled = true;
        } else
        {
            ownedImage.gameObject.SetActive(true);
            buttonImage.sprite = buttonSprites[1];
            costText.text = "SEND";
            currencyImage.enabled = false;
        }
      
    }

    public void OnClick()
    {
        Debug.Log("SendGiftItemView ON CLICK");
        OnItemClick(giftImage.name, model, giftImage.sprite);
    }
}
