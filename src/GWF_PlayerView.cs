using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A seat at the friends table: its avatar and a cancel button that removes the seated friend.
/// </summary>
public class GWF_PlayerView : MonoBehaviour
{
	public int index;
	public Image avatar;
	public Button cancelButton;

	// args: this seat's index.
	public event MainGameController.DChanged OnClick;

	/// <summary>
	/// team 1 marks a taken seat, which can be cancelled; team 0 an empty one. A null sprite keeps
	/// the current avatar.
	/// </summary>
	public void SetPlayer(int team, Sprite sprite)
	{
		if (sprite != null)
		{
			avatar.sprite = sprite;
		}

		cancelButton.interactable = team == 1;
	}

	public void _OnClick()
	{
		if (OnClick != null)
		{
			OnClick(index);
		}
	}
}
