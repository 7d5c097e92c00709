/*
 * Drives one challenge button: SetActive sets interactability and a localized label, then switches
 * between two sprite and text-effect looks, while _OnClick raises OnClick with no payload.
 */
using System.Text;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

public class GWF_ChallengeButtonView : MonoBehaviour
{
	public Button mainButton;
	public Text textOnButton;

	public Image mainImage;
	public Sprite[] sprites;

	public event MainGameController.DChanged OnClick;

	void Start()
	{
		// The empty handler lets OnClick be invoked when nothing has subscribed.
		OnClick += delegate{};
	}

	public void SetActive(bool isActive, string message)
	{
		mainButton.interactable = isActive;
		textOnButton.text = TextManager.GetString("GWF_" + message);
			
		if (isActive)
		{	
			mainImage.sprite = sprites[0];
			textOnButton.GetComponent<GradientColor>().enabled = true;
			textOnButton.GetComponent<Outline>().enabled = false;
		}
		else
		{
			mainImage.sprite = sprites[1];
			textOnButton.GetComponent<GradientColor>().enabled = false;
			textOnButton.GetComponent<Outline>().enabled = true;
		}
	}

	public void _OnClick()
	{
		OnClick(null);
	}
}
