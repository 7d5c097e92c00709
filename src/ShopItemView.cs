/*
 * Localizes one shop item's labels. Refresh runs at Start and whenever the shop relocalizes. It
 * sets the buy text from its own object name as key and, when enabled, the sale label and two flag
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItemView : MonoBehaviour
{
    public Text buyText;
    public int saleInt = 0;
    public Text saleText;

    public Text firstFlagText;
    public Text secondFlagText;

    public bool isSale = true;
    public bool isFlagActive = true;
    public string firstText = string.Empty;
    public string secondText = string.Empty;

    // Use this for initialization
    void Start()
    {
        Refresh();
    }
    // LOCALIZATION
    public void Refresh()
    {
        buyText.text = TextManager.GetString(buyText.name);
        if (isSale)
        {
            // saleInt 30 gives "30%", a line break, then the localized "OFF".
            saleText.text = saleInt + "%\n" + TextManager.GetString("OFF");
        }

        if(isFlagActive)
        {
            firstFlagText.text = TextManager.GetString(firstText);
            secondFlagText.text = TextManager.GetString(secondText);
        }

    }
}
