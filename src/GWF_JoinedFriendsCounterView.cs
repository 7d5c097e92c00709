using UnityEngine;

/// <summary>
/// The count of joined friends beside the table's timer; shown and hidden with it.
/// </summary>
public class GWF_JoinedFriendsCounterView : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
