/*
 * Drives one achievement popup entry. SetItem picks which images and texts are visible for a kind
 * of achievement. Show and Hide play the named clips on the attached Animation, and InitTransition
 * starts a short slide that Update advances each frame. OnAnimationCompleted raises OnItemShowed
 * with a null argument so a listener can react when a clip ends. The slide works apart from the
 * clips, so a caller can move an entry while it animates.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class AchievementItemView : MonoBehaviour
{
    public Image iconImage;
    public Image itemImage;
    public Image itemBkg;
    public Image starImage;
    public Text headerItemText;
    public Text resultText;
    public Sprite[] iconSprites;
    public Animation animation;
    public RectTransform rectTransform;
    public Image[] bkgFake;

    /// <summary>
    /// moving gates Update; startPosition, endPosition and f_position describe the current slide
    /// and are reset together by InitTransition.
    /// </summary>
    bool moving;
    Vector3 startPosition;
    Vector3 endPosition;
    float f_position;
    public event MainGameController.DChanged OnItemShowed;

    /// <summary>
    /// Slide duration in seconds, since f_position gains deltaTime divided by this value each
    /// frame.
    /// </summary>
    float smoothAnimation = 0.2f;

    void Start()
    {
        // The empty handler keeps the event non-null once Start has run, so OnAnimationCompleted
        // can invoke it with no subscribers.
        OnItemShowed += delegate (object[] a) { };
    }

    void Update()
    {
        if (moving)
            Transition();
    }

    /// <summary>
    /// titleItem selects the layout and args carries its data; a title that matches no case leaves
    /// every element as it was.
    /// </summary>
    public void SetItem(string titleItem, params object[] args)
    {
        switch (titleItem)
        {
            case "reward":
                this.itemBkg.enabled = false;
                this.itemImage.enabled = false;
                this.starImage.enabled = false;
                this.iconImage.enabled = true;
                // reward and xp differ only in the icon sprite, and both read args[0] as an int.
                iconImage.sprite = iconSprites[0];
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
                resultText.text = (int)args[0] + "$";
                this.bkgFake[0].enabled = false;
                this.bkgFake[1].enabled = false;
                break;
            case "xp":
                this.itemBkg.enabled = false;
                this.itemImage.enabled = false;
                this.starImage.enabled = false;
                this.iconImage.enabled = true;
                iconImage.sprite = iconSprites[1];
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
                resultText.text = (int)args[0] + "$";
                this.bkgFake[0].enabled = false;
                this.bkgFake[1].enabled = false;
                break;
            case "ring":
                this.itemBkg.enabled = true;
                this.itemImage.enabled = true;
                // For ring, args[0] must be a Sprite, drawn at a fixed size with the star shown
                // and no result text.
                itemImage.sprite = (Sprite)args[0];
                itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(113, 147.6f);
                this.starImage.enabled = true;
                this.iconImage.enabled = false;
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
                resultText.text = string.Empty;
                this.bkgFake[0].enabled = false;
                this.bkgFake[1].enabled = false;
                break;
            case "rating":
                this.itemBkg.enabled = false;
                this.itemImage.enabled = false;
                this.starImage.enabled = false;
                this.iconImage.enabled = true;
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
                // The sign picks text and icon: 5 gives "+5" with iconSprites[2], -3 gives "-3"
                // with iconSprites[3], and 0 shows the star with iconSprites[4] and empty text.
                int rating = (int)args[0];
                if (rating > 0)
                {
                    resultText.text = "+" + rating;
                    iconImage.sprite = iconSprites[2];
                }
                else if (rating < 0)
                {
                    resultText.text = rating + "";
                    iconImage.sprite = iconSprites[3];
                }
                else
                {
                    this.starImage.enabled = true;
                    resultText.text = string.Empty;
                    iconImage.sprite = iconSprites[4];
                }
                this.bkgFake[0].enabled = false;
                this.bkgFake[1].enabled = false;
                break;
            case "collection":
                this.itemBkg.enabled = true;
                this.itemImage.enabled = true;
                // args[0] must be a Sprite array, of which only the first element is shown, and
                // args[1] must be an int count.
                itemImage.sprite = ((Sprite[])args[0])[0];
                this.itemImage.SetNativeSize();
                this.starImage.enabled = false;
                this.iconImage.enabled = false;
                headerItemText.text = TextManager.GetString("achievement " + titleItem);
                resultText.text = "+" + (int)args[1];
                // The count sets how many stacked fake backgrounds appear: 1 shows none, 2 shows
                // one, and any other value, including 0, shows both.
                if ((int)args[1] == 1)
                {
                    this.bkgFake[0].enabled = false;
                    this.bkgFake[1].enabled = false;
                }
                else if ((int)args[1] == 2)
                {
                    this.bkgFake[0].enabled = true;
                    this.bkgFake[1].enabled = false;
                }
                else
                {
                    this.bkgFake[0].enabled = true;
                    this.bkgFake[1].enabled = true;
                }
                break;
        }
    }

    public void Show()
    {
        animation.Play("AchievementItem_SHOW");
    }

    public void Hide()
    {
        animation.Play("AchievementItem_HIDE");
    }
    public void OnAnimationCompleted()
    {
        Debug.Log("achievement anim completed");
        OnItemShowed(null);
    }

    public void InitTransition(Vector3 end)
    {
        f_position = 0f;
        // The slide starts from wherever the entry is now, so a call made during a slide heads on
        // toward the new target without a jump.
        startPosition = rectTransform.localPosition;
        endPosition = end;
        moving = true;
    }

    void Transition()
    {
        // At 60 frames per second each frame adds about 0.0167 / 0.2 = 0.083, so the slide takes
        // about 12 frames.
        f_position += Time.deltaTime / smoothAnimation;

        if (f_position < 1f)
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, f_position);
        else
        {
            // f_position usually overshoots 1, so the last frame snaps exactly to endPosition.
            rectTransform.localPosition = Vector3.Lerp(startPosition, endPosition, 1f);
            moving = false;
        }
    }
}
