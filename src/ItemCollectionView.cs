/*
 * Fills a collection panel from an ItemCollection: a localized title, one sprite per item from the
 * CollectionFactory, reward views, and a locked overlay that shows the unlock level. Item clicks
 * from each CollectItemView are relayed through this view's own OnItemClick event.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class ItemCollectionView : MonoBehaviour
{
	public Text titleCollection;
	public CollectItemView[] items;
	public CollectionFactory collectionFactory;
    public ItemCollectionRewardView[] rewardViews;

    public Image lockedImage;
    public Text lockedText;

    public Text rewardText;

    private Color32[] colors = new Color32[]{new Color32(101, 169, 255, 255), new Color32(250, 222, 120, 255)};

    public event MainGameController.DChanged OnItemClick;

	void Start()
	{
		for(int a = 0; a < items.Length; a++)
		{
			items[a].OnItemClick += HandleOnItemClick;
		}

        rewardText.text = TextManager.GetString("PP rewards bottom text");
	}

	void HandleOnItemClick(object[] args)
	{
        Debug.Log("HandleOnItemClick ItemCollectionView");
		OnItemClick(args);
	}

	public void ShowCollectionData(int ind, ItemCollection collection)
	{
		titleCollection.text = TextManager.GetString(collection.title);

		// Item slots are filled by collection index; slots beyond collection.items.Count keep
		// whatever they showed before.
		for(int a = 0; a < collection.items.Count; a++)
		{
			items[a].SetIteam(collectionFactory.GetSprite(collection.items[a].GetCategoryId(), collection.items[a].GetItemId()),
								collection.items[a]);
		}
        
        // Reward slots beyond the collection's reward count are hidden, so a collection with fewer
        // rewards leaves no stale entries.
        for(int a = 0; a < rewardViews.Length; a++)
        {
            if(a < collection.rewards.Length)
            {
                rewardViews[a].gameObject.SetActive(true);
                rewardViews[a].SetReward(collection.rewards[a]);
            }
            else
            {
                rewardViews[a].gameObject.SetActive(false);
            }            
        }
		
		if(collection.isLocked)
		{
			lockedImage.enabled = true;
			// The locked text is the localized "level" word followed by the unlock level.
			lockedText.text = TextManager.GetString("level") + " " + collection.unlockLvl;
		}
		else
		{
			lockedImage.enabled = false;
			lockedText.text = string.Empty;
		}
	}
}
