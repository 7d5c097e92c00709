using UnityEngine;

/// <summary>
/// Advice panel of the loader scene; it stays up while a logged-in user goes on to the game.
/// </summary>
public class AdviceLoadingController : MonoBehaviour
{
	public void Show(bool isShow)
	{
		gameObject.SetActive(isShow);
	}
}
