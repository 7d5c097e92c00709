using ru.evrevex.spades;
using UnityEngine;

/// <summary>
/// The friends list's search field; the text is reported when editing ends.
/// </summary>
public class GWF_SearchForFriendsView : MonoBehaviour
{
	// args: the text entered.
	public event MainGameController.DChanged OnEndEditEvent;

	public void _OnEndEdit(string text)
	{
		if (OnEndEditEvent != null)
		{
			OnEndEditEvent(text);
		}
	}
}
