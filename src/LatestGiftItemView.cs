/*
 * Shows one recent gift. SetItem displays its sprite and keeps its model, and a click raises
 * OnItemClick with the gift name, model and sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class LatestGiftItemView : MonoBehaviour
{
    public Image item;

    public event MainGameController.DChanged OnItemClick;

    public MyGiftsItem model;

    // Use this for initialization
    void Start()
    {
        OnItemClick += delegate (object[] args) {

        };
    }

    public void SetItem(Sprite sprite, MyGiftsItem model)
    {
        // A null sprite leaves the previous sprite, name and model untouched.
        if (sprite == null)
            return;

        item.sprite = sprite;
        // The Image object's name holds the gift name that OnClick reports.
        item.name = model.name;
        this.model = model;
    }

    public void OnClick()
    {
        Debug.Log("SwitchTabItemView ON CLICK");
        OnItemClick(new object[]{ item.name, model, item.sprite });
    }
}
