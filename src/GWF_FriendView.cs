using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One friend in the friends game's list. Picking the friend raises OnClick; once the model joins
/// team A the avatar flies to the table (OnStartTransition) and comes back when it lands
/// (OnEndTransition). The avatar carries the ParabolaTransition that moves it.
/// </summary>
public class GWF_FriendView : MonoBehaviour
{
	public Image avatar;
	public Text nameText;
	public Text balanceText;
	public Button teamButton;

	// args: the model, the team picked ("A").
	public event MainGameController.DChanged OnClick;
	// args: the flying avatar Image, the model.
	public event MainGameController.DChanged OnStartTransition;
	// args: the model, the avatar's sprite.
	public event MainGameController.DChanged OnEndTransition;

	private GWF_FriendModel model;
	private Transform homeParent;
	private Vector3 homePosition;
	private bool isFlying;

	public void Init(GWF_FriendModel model)
	{
		this.model = model;
		nameText.text = model.Name;
		balanceText.text = model.BalanceCoins.ToString();
		teamButton.interactable = model.State == GWF_FriendModel.TeamInfoStatus.ACTIVE;

		model.OnRefreshed += HandleOnRefreshed;
		avatar.GetComponent<ParabolaTransition>().OnEndTransition += HandleOnEndTransition;
	}

	public void Destroy()
	{
		model.OnRefreshed -= HandleOnRefreshed;

		// A flying avatar has left this object, so it goes separately.
		if (isFlying)
		{
			Destroy(avatar.gameObject);
		}
		Destroy(gameObject);
	}

	public void _OnClick(string team)
	{
		if (OnClick != null)
		{
			OnClick(model, team);
		}
	}

	private void HandleOnRefreshed(object[] args)
	{
		switch ((string)args[0])
		{
			case "teamInfo":
				GWF_FriendModel.TeamInfoStatus state = (GWF_FriendModel.TeamInfoStatus)args[1];
				teamButton.interactable = state == GWF_FriendModel.TeamInfoStatus.ACTIVE;

				if (state == GWF_FriendModel.TeamInfoStatus.A_TEAM)
				{
					StartTransition();
				}
				break;
			case "isShow":
				gameObject.SetActive((bool)args[1]);
				break;
		}
	}

	private void StartTransition()
	{
		homeParent = avatar.rectTransform.parent;
		homePosition = avatar.rectTransform.localPosition;
		isFlying = true;

		if (OnStartTransition != null)
		{
			OnStartTransition(avatar, model);
		}
	}

	private void HandleOnEndTransition(object[] args)
	{
		// The seat shows the sprite from here on; the avatar goes back to its place in the list.
		isFlying = false;
		avatar.rectTransform.SetParent(homeParent, false);
		avatar.rectTransform.localPosition = homePosition;

		if (OnEndTransition != null)
		{
			OnEndTransition(model, avatar.sprite);
		}
	}
}
