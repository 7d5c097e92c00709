/*
 * Shows one collectible with its count and reports clicks through OnItemClick.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class CollectItemView : MonoBehaviour
{
    public Image itemBkg;
    public Image itemImage;
    public Text itemCount;

    private CollectItem model;

    public event MainGameController.DChanged OnItemClick;

    // Use this for initialization
    void Start()
    {
        OnItemClick += delegate (object[] args) { };
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetIteam(Sprite spr, CollectItem model)
    {
        this.model = model;
        itemImage.sprite = spr;
        itemImage.SetNativeSize();
        itemCount.text = model.count.ToString();
        // Items with a count of zero or less are drawn as a half-transparent black silhouette, and
        // the rest in full color.
        if (model.count > 0)
        {
            itemImage.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            itemImage.color = new Color(0f, 0f, 0f, 0.5f);
        }
    }

    public void OnClick()
    {
        Debug.Log("CollectItemView ON CLICK");
        // Passes the title, model and current sprite to listeners in that order. SetIteam must
        // have run first to set the model.
        OnItemClick(model.title, model, itemImage.sprite);
    }
}
