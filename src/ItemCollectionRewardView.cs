/*
 * Shows one reward given as a string in the form amount_code: the part before the first underscore
 * becomes the text, and the part after it picks the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class ItemCollectionRewardView : MonoBehaviour
{
    public Image rewardImage;
    public Text rewardText;

    public Sprite[] rewardSprites;

	public void SetReward(string reward)
    {
        rewardText.text = reward.Split('_')[0];

        // Codes c, d, e, db and fs select sprites 0 to 4 in that order; any other code leaves the
        // previous sprite showing.
        switch(reward.Split('_')[1])
        {
            case "c":
                rewardImage.sprite = rewardSprites[0];
            break;
            case "d":
                rewardImage.sprite = rewardSprites[1];
            break;
            case "e":
                rewardImage.sprite = rewardSprites[2];
            break;
            case "db":
                rewardImage.sprite = rewardSprites[3];
            break;
            case "fs":
                rewardImage.sprite = rewardSprites[4];
            break;

        }
    }
}
