/*
 * A two-state option row that the user can flip by dragging a slider or by tapping a button. Both
 * inputs, and Refresh from outside, end in SwitchOnOff. It stores the state, snaps the slider to 0
 * or 1, swaps the knob and button sprites, and raises OnSwitchOnOff with optionTag and the new
 * state. Every sprite array is indexed by state: 0 for off and 1 for on.
 */
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class SliderOptionItemView : MonoBehaviour
{
    public Text title;
    public Image mainButtonImage;
    public Image imageOnMainButton;
    public Slider slider;
    public Image knobImage;

    public Sprite[] mainButtonSprites;
    public Sprite[] imageOnMainButtonSprites;
    public Sprite[] knobSprites;

    public string optionTag = string.Empty;
    private bool isEnable = false;

    public event MainGameController.DChanged OnSwitchOnOff;

    private void Start()
    {
        // An empty handler keeps the event non-null, so SwitchOnOff can raise it when nothing else
        // has subscribed.
        OnSwitchOnOff += delegate(object[] a) { };
        Localization();
    }

    public void Localization()
    {
        title.text = TextManager.GetString(optionTag);
    }

    public void Refresh(bool isEnable)
    {
        // Goes through SwitchOnOff as well, so listeners also hear about state set from code, not
        // only by the user.
        SwitchOnOff(isEnable);
    }

    public void OnSliderPointerUp()
    {
        // A release above 0.7 counts as on. At 0.8 the state turns on and the slider snaps to 1;
        // at 0.5 it turns off and snaps to 0.
        SwitchOnOff(slider.value>0.7f?true:false);
    }

    public void OnButtonPointerUp()
    {
        SwitchOnOff(!isEnable);
    }

    private void SwitchOnOff(bool _isEnable)
    {
        isEnable = _isEnable;
        RefreshSlider(isEnable);
        RefreshMainButton(isEnable);

        OnSwitchOnOff(optionTag, isEnable);
    }

    private void RefreshSlider(bool isEnable)
    {
        if (isEnable)
        {
            slider.value = 1;
            knobImage.sprite = knobSprites[1];
            knobImage.SetNativeSize();
        }
        else
        {
            slider.value = 0;
            knobImage.sprite = knobSprites[0];
            knobImage.SetNativeSize();
        }
    }

    private void RefreshMainButton(bool isEnable)
    {
        if (isEnable)
        {
            mainButtonImage.sprite = mainButtonSprites[1];
            imageOnMainButton.sprite = imageOnMainButtonSprites[1];
        }
        else
        {
            mainButtonImage.sprite = mainButtonSprites[0];
            imageOnMainButton.sprite = imageOnMainButtonSprites[0];
        }
    }
   
}
