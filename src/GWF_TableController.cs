/*
 * Drives the table panel: it plays the show and hide animations and sets the timer, joined-friends
 * counter and challenge button on global events. Timer expiry, challenge clicks, info clicks and
 * the end of the show animation are sent on as active-logic events. Setup runs in _Start after the
 * base setup.
 */
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class GWF_TableController : AssignerBase, IAssigner
{
	public RectTransform rectTransform;
	public Animation animation;
	public GWF_TimerView timer;
	public GWF_JoinedFriendsCounterView counter;
	public GWF_ChallengeButtonView challegneButton;
	public Text[] textObjects;

	public override void _Start()
	{
		base._Start ();

		this.timer.OnTimerIsUp += (args) => {
			this.SendActiveLogic("end_timer_is_up");
		};
		this.challegneButton.OnClick += (args) => {
			this.SendActiveLogic("btn_challenge");
		};

		this.Localization();
	}

	protected override void HandleOnGlobalEvent (object sender, LogicEventArgs args)
	{
		// The button is disabled while the table shows or hides, shows "WAITING..." during Show(1)
		// and "JOINING..." during Show(0), and is enabled again when the timer hides; other event
		// names are ignored.
		switch (args.EventName) {
		case "gwf_show_table":
			this.Show ();
			this.challegneButton.SetActive (false, "CHALLENGE");
			break;
		case "gwf_hide_table":
			this.Hide ();
			this.challegneButton.SetActive (false, "CHALLENGE");
			break;
		case "gwf_show_timer":
			this.timer.Show(1);
			this.counter.Show ();
			this.challegneButton.SetActive (false, "WAITING...");
			break;
		case "gwf_hide_timer":
			this.timer.Hide ();
			this.counter.Hide ();
			this.challegneButton.SetActive (true, "CHALLENGE");
			break;
		case "gwf_set_challenge_button":
			this.challegneButton.SetActive ((bool)args.Args [0], (string)args.Args [1]);
			break;
		case "gwf_show_loader":
			this.timer.Show (0);
			this.challegneButton.SetActive (false, "JOINING...");
			break;
		}
	}

	private void Show()
	{
		this.animation.Play ("GWF_TableShow");
	}

	private void Hide()
	{
		this.animation.Play ("GWF_TableHide");
	}

	public void AnimationEventTrigger(string animName)
	{
		// Only "show" is handled, so "end_table_show" is sent once the show animation reports it;
		// any other name does nothing.
		switch (animName) {
		case "show":
			this.SendActiveLogic ("end_table_show");
			break;
		}
	}

	private void Localization()
	{
		foreach (Text txt in this.textObjects) {
			if (txt != null) {
				txt.text = TextManager.GetString (txt.name);
			}
		}
	}

	public void OnInfoClick()
	{
		this.SendActiveLogic ("btn_information_show");
	}
}
