using ru.evrevex.spades;
using UnityEngine;

/// <summary>
/// The friends list's filter toggles: 0 all friends, 1 online only.
/// </summary>
public class GWF_FriendsTopView : MonoBehaviour
{
	// args: the toggle's index.
	public event MainGameController.DChanged OnToggleEvent;

	public void _OnToggle(int index)
	{
		if (OnToggleEvent != null)
		{
			OnToggleEvent(index);
		}
	}
}
