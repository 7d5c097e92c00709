using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One table in the friends game's room list; a click reports the table's id.
/// </summary>
public class GWF_RoomView : MonoBehaviour
{
	public Text betText;
	public Text pointsText;
	public Text prizeText;
	public Image logo;
	public Image texture;

	// args: the table id.
	public event MainGameController.DChanged OnClick;

	private string id;

	public void Init(string id, string bet, string points, string prize, Sprite logo, Sprite texture)
	{
		this.id = id;
		betText.text = bet;
		pointsText.text = points;
		prizeText.text = prize;
		this.logo.sprite = logo;
		this.texture.sprite = texture;
	}

	public void _OnClick()
	{
		if (OnClick != null)
		{
			OnClick(id);
		}
	}
}
