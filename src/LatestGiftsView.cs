/*
 * Shows the newest gifts from a list in a fixed row of item views, taking sprites from the
 * GiftFactory. Each item's click is relayed as an OnLatestGiftsClick event tagged latestgifts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ru.evrevex.spades;

public class LatestGiftsView : MonoBehaviour
{
    public GiftFactory giftFactory;
    public LatestGiftItemView[] items;

    public event MainGameController.DChanged OnLatestGiftsClick;

    private int countMax = 3;
    // Use this for initialization
    void Start()
    {
        OnLatestGiftsClick += delegate (object[] a) {

        };

        for (int a = 0; a < items.Length; a++)
        {
            items[a].OnItemClick += HandleOnItemClick;
        }
    }

    void HandleOnItemClick(object[] args)
    {
        Debug.Log("HandleOnItemClick");
        OnLatestGiftsClick(new object[]{ "latestgifts", (string)args[0], (MyGiftsItem)args[1], (Sprite)args[2] });
    }

    public void SetItems(List<MyGiftsItem> itemsModel)
    {
        int count = itemsModel.Count;
        // check is the start offset that keeps only the last countMax gifts; with 5 gifts and
        // countMax 3, gifts 2, 3 and 4 are shown.
        int check = 0;

        if(count > countMax)
        {
            check = count - countMax;
        }

        for (int a = 0; a < items.Length; a++)
        {
            // Slots beyond the gift count are hidden.
            if (a < count)
            {
                items[a].gameObject.SetActive(true);
                items[a].SetItem(giftFactory.GetGiftSprite(itemsModel[check + a].name), itemsModel[check + a]);
            }
            else
            {
                items[a].gameObject.SetActive(false);
            }
        }
    }
}
