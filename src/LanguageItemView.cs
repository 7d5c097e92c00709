/*
 * Represents one language choice in a list. SetState marks the current language with the selected
 * sprite and a check and disables its button; clicking raises OnSetLanguage with the item's title.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;

public class LanguageItemView : MonoBehaviour
{
	public string title;
	public Image buttonState;
	public Image check;
	public Sprite[] buttonSprites;
	public Button mainButton;

    public event MainGameController.DChanged OnSetLanguage;

	void Start()
	{
		// An empty handler is attached so that raising the event never hits a null delegate.
		OnSetLanguage += delegate(object[] a) {

		};
	}

	public void SetState(bool state)
	{
		if(state)
		{
			buttonState.sprite = buttonSprites[1];
			check.enabled = true;
			mainButton.interactable = false;
		}
		else
		{
			buttonState.sprite = buttonSprites[0];
			check.enabled = false;
			mainButton.interactable = true;
		}
	}

	public void OnClick()
	{
		OnSetLanguage(new object[]{title});
	}	
}
