/*
 * Plays the end-of-round scoreboard for a two-player knock result as a chain of animations. Show
 * stores the KnockResponse and winner id, shows the scores from before the round and reveals the
 * knocker's hand. Each view's end event then starts the next step: the other hand, the layoff, the
 * deadwood counts and their moves onto a score, the extra points, and the winner sticker with
 * confetti. The continue button stays disabled until the chain ends. Every handler reads
 * knockResponse, so Show must run before any of their events fire.
 */
using DG.Tweening;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScoreboardController : GameComponentBase, IGameComponent
{
	public Image[] avatars;

	public Text[] names;

	public Text[] levels;

	public GameObject[] levelObj;

	public Text[] points;

	public AvatarFactory avatarFactory;

	public ScoreboardHandView[] handAreas;

	public LayoffView layoff;

	public RectTransform rectTransform;

	public Button continueButton;

	public DeadwoodCountView[] deadwoodCountView;

	public ExtraPointsView extraPointsView;

	public Image winnerSticker;

	public GameObject[] confettiObjects;

	private KnockResponse knockResponse;

	/// <summary>
	/// 0 means no winner is shown; 1 or 2 picks the sticker's end position and the confetti object
	/// at index winnersId - 1.
	/// </summary>
	private int winnersId;

	private float mul;

	/// <summary>
	/// Confetti bursts left: InitConfetti sets 5, each DoConfetti pass subtracts one, and OnClick
	/// sets 0 so the loop ends after its current wait.
	/// </summary>
	private int step;

	public ScoreboardController()
	{
	}

	public override event DLogicEvent OnResult;

	/// <summary>
	/// Both hand areas and the layoff view share HandleShowEnd, which tells them apart by the
	/// string in args[0]; the two deadwood views share HandleOnTransitionEnd the same way.
	/// </summary>
	private void Start()
	{
		this.handAreas[0].OnShowEnd += new MainGameController.DChanged(this.HandleShowEnd);
		this.handAreas[1].OnShowEnd += new MainGameController.DChanged(this.HandleShowEnd);
		this.deadwoodCountView[0].OnTransitionEnd += new MainGameController.DChanged(this.HandleOnTransitionEnd);
		this.deadwoodCountView[1].OnTransitionEnd += new MainGameController.DChanged(this.HandleOnTransitionEnd);
		this.extraPointsView.OnTransitionEnd += new MainGameController.DChanged(this.ExtraPointsView_OnTransitionEnd);
		this.layoff.OnShowEnd += new MainGameController.DChanged(this.HandleShowEnd);
		this.Localization(new object[0]);
	}

	/// <summary>
	/// Last step of the score animation: both texts jump to the final game scores, which puts back
	/// any 25 held off for gin or undercut. With a winner the sticker enables the button later;
	/// otherwise it is enabled here.
	/// </summary>
	private void ExtraPointsView_OnTransitionEnd(object[] args)
	{
		UnityEngine.Debug.Log("ExtraPointsView_OnTransitionEnd");
		this.points[0].text = this.knockResponse.player1_game_score.ToString();
		this.points[1].text = this.knockResponse.player2_game_score.ToString();
		if (this.winnersId > 0)
		{
			this.WinnerStickerMove();
		}
		else
		{
			this.continueButton.interactable = true;
		}
	}

	/// <summary>
	/// A "_first" event hides that count and shows the difference on the other view, which moves
	/// onto a score. Example: deadwood 4 and 12, "deadwood1_first" shows 8 on view 1 and sends it
	/// to points[0]. A "_second" event writes that score and starts the extra points there.
	/// </summary>
	private void HandleOnTransitionEnd(object[] args)
	{
		switch ((string)args[0])
		{
		case "deadwood1_first":
			deadwoodCountView[0].Hide();
			deadwoodCountView[1].Show(knockResponse.player2_deadwood_count - knockResponse.player1_deadwood_count);
			deadwoodCountView[1].DoSecondMove(points[0].GetComponent<RectTransform>().position);
			break;
		case "deadwood2_first":
			deadwoodCountView[1].Hide();
			deadwoodCountView[0].Show(knockResponse.player1_deadwood_count - knockResponse.player2_deadwood_count);
			deadwoodCountView[0].DoSecondMove(points[1].GetComponent<RectTransform>().position);
			break;
		case "deadwood1_second":
			deadwoodCountView[0].Hide();
			// The 25 for gin or undercut is held back for the extra-points animation; e.g. a game
			// score of 60 after gin shows 35 until ExtraPointsView_OnTransitionEnd writes 60.
			points[1].text = (knockResponse.player2_game_score - ((knockResponse.knock_type == "gin" || knockResponse.knock_type == "undercut") ? 25 : 0)).ToString();
			extraPointsView.Show(knockResponse.knock_type, points[1].GetComponent<RectTransform>().position);
			break;
		case "deadwood2_second":
			deadwoodCountView[1].Hide();
			points[0].text = (knockResponse.player1_game_score - ((knockResponse.knock_type == "gin" || knockResponse.knock_type == "undercut") ? 25 : 0)).ToString();
			extraPointsView.Show(knockResponse.knock_type, points[0].GetComponent<RectTransform>().position);
			break;
		}
	}

	/// <summary>
	/// Orders the reveals. Example with knocker 1: Show reveals handAreas[0], "hand1" reveals
	/// handAreas[1], "hand2" calls Layoff, and "layoff" starts the deadwood counts.
	/// </summary>
	private void HandleShowEnd(object[] args)
	{
		switch ((string)args[0])
		{
		case "hand1":
			if (knockResponse.knocker_id == 1)
			{
				handAreas[1].Show(knockResponse.player2_deadwood_cards, knockResponse.player2_melds);
			}
			else
			{
				Layoff();
			}
			break;
		case "hand2":
			if (knockResponse.knocker_id == 2)
			{
				handAreas[0].Show(knockResponse.player1_deadwood_cards, knockResponse.player1_melds);
			}
			else
			{
				Layoff();
			}
			break;
		case "layoff":
			Debug.Log("HandleShowEnd LAYOFF");
			SetDeadwoodCount();
			break;
		}
	}

	/// <summary>
	/// args[0] is itself an object[] of the KnockResponse, the winner id as int, names as string[]
	/// and levels as int[]. A knocker_id other than 1 or 2 reveals no hand, so the chain never
	/// starts.
	/// </summary>
	public override void Show(params object[] args)
	{
		args = (args[0] as object[]);
		this.rectTransform.localScale = new Vector3(1f, 1f, 1f);
		this.knockResponse = (KnockResponse)args[0];
		this.winnersId = (int)args[1];
		this.SetPlayers(this.avatarFactory.avatarsFromWww, (string[])args[2], (int[])args[3]);
		// Scores start at their pre-round value; e.g. a game score of 80 with 20 round points
		// shows 60.
		this.points[0].text = (this.knockResponse.player1_game_score - this.knockResponse.player1_round_points).ToString();
		this.points[1].text = (this.knockResponse.player2_game_score - this.knockResponse.player2_round_points).ToString();
		this.continueButton.interactable = false;
		if (this.knockResponse.knocker_id == 1)
		{
			this.handAreas[0].Show(this.knockResponse.player1_deadwood_cards, this.knockResponse.player1_melds);
		}
		else if (this.knockResponse.knocker_id == 2)
		{
			this.handAreas[1].Show(this.knockResponse.player2_deadwood_cards, this.knockResponse.player2_melds);
		}
	}

	/// <summary>
	/// With no layoff cards the "layoff" step is raised directly so the deadwood counts still
	/// follow. Otherwise the non-knocker's hand marks the layoff cards and the layoff view, sized
	/// to the knocker's meld containers, shows them going onto the knocker's melds.
	/// </summary>
	private void Layoff()
	{
		if (this.knockResponse.layoff_cards.Count == 0)
		{
			this.HandleShowEnd(new object[]
			{
				"layoff"
			});
			return;
		}
		if (this.knockResponse.knocker_id == 1)
		{
			this.handAreas[1].SetLayoffCards(this.knockResponse.layoff_cards);
			this.layoff.SetContainersSize(this.handAreas[0].meldsAreaView.containers);
			this.layoff.Show(
				this.knockResponse.layoff_cards,
				this.handAreas[1].deadwoodView.GetLayoffCards(this.knockResponse.layoff_cards),
				this.knockResponse.player1_melds
			);
		}
		else if (this.knockResponse.knocker_id == 2)
		{
			this.handAreas[0].SetLayoffCards(this.knockResponse.layoff_cards);
			this.layoff.SetContainersSize(this.handAreas[1].meldsAreaView.containers);
			this.layoff.Show(
				this.knockResponse.layoff_cards,
				this.handAreas[0].deadwoodView.GetLayoffCards(this.knockResponse.layoff_cards),
				this.knockResponse.player2_melds
			);
		}
	}

	/// <summary>
	/// Scale zero hides the board without deactivating it; Show sets it back to 1. Raising
	/// end_hide_scoreboard needs a subscriber on OnResult.
	/// </summary>
	public override void Hide(params object[] args)
	{
		this.rectTransform.localScale = new Vector3(0f, 0f, 0f);
		this.handAreas[0].Hide();
		this.handAreas[1].Hide();
        this.layoff.Hide();
		this.winnerSticker.enabled = false;
		this.OnResult(this, new LogicEventArgs("end_hide_scoreboard", new object[0]));
	}

	public void OnClick()
	{
		Debug.Log("ScoreboardController - OnClick");
		if (this.winnersId != 0)
		{
			this.confettiObjects[this.winnersId - 1].GetComponent<ParticleSystem>().Stop();
			base.StopCoroutine(this.DoConfetti());
			this.step = 0;
		}
		this.OnResult(this, new LogicEventArgs("btn_continue_game", new object[0]));
	}

	public void Localization(params object[] args)
	{
	}

	private void SetPlayers(Sprite[] _avatars, string[] _names, int[] _levels)
	{
		// An id of -1 is treated as player 2. Player 1 gets the translated pair in reverse row
		// order, player 2 in the same order, and any other id leaves the rows as they were.
		int playerId = (PhotonNetwork.player.ID == -1) ? 2 : PhotonNetwork.player.ID;
		string[] playerNames = new string[]
		{
			_names[MainSettings.NewIndexTranslator(1, playerId)],
			_names[MainSettings.NewIndexTranslator(2, playerId)]
		};
		int[] playerLevels = new int[]
		{
			_levels[MainSettings.NewIndexTranslator(1, playerId)],
			_levels[MainSettings.NewIndexTranslator(2, playerId)]
		};
		Sprite[] playerAvatars = new Sprite[]
		{
			_avatars[MainSettings.NewIndexTranslator(0, playerId)],
			_avatars[MainSettings.NewIndexTranslator(1, playerId)]
		};
		switch (playerId)
		{
		case 1:
			this.names[0].text = playerNames[1];
			this.SetLevel(0, playerLevels[1]);
			this.avatars[0].sprite = this.SetAvatar(playerAvatars, 1);
			this.names[1].text = playerNames[0];
			this.SetLevel(1, playerLevels[0]);
			this.avatars[1].sprite = this.SetAvatar(playerAvatars, 0);
			return;
		case 2:
			this.names[0].text = playerNames[0];
			this.SetLevel(0, playerLevels[0]);
			this.avatars[0].sprite = this.SetAvatar(playerAvatars, 0);
			this.names[1].text = playerNames[1];
			this.SetLevel(1, playerLevels[1]);
			this.avatars[1].sprite = this.SetAvatar(playerAvatars, 1);
			return;
		default:
			return;
		}
	}

	private void SetLevel(int index, int lvl)
	{
		if (lvl == -1)
		{
			this.levelObj[index].SetActive(false);
		}
		else
		{
			this.levelObj[index].SetActive(true);
			this.levels[index].text = lvl.ToString();
		}
	}

	private Sprite SetAvatar(Sprite[] _avatars, int _index)
	{
		return _avatars[_index];
	}

	/// <summary>
	/// Shows both counts, then moves one onto the other: on gin the knocker's count moves, on
	/// undercut the other player's, otherwise the smaller onto the larger. Example: plain knock
	/// with 5 and 12 moves view 0 onto view 1. Equal counts start no move, so no transition event
	/// follows. SetAsLastSibling draws the moving view on top.
	/// </summary>
	private void SetDeadwoodCount()
	{
		this.handAreas[0].SetCountDeadwood(this.deadwoodCountView[0]);
		this.deadwoodCountView[0].Show(this.knockResponse.player1_deadwood_count);
		this.handAreas[1].SetCountDeadwood(this.deadwoodCountView[1]);
		this.deadwoodCountView[1].Show(this.knockResponse.player2_deadwood_count);
		if (this.knockResponse.knock_type == "gin")
		{
			switch (this.knockResponse.knocker_id)
			{
			case 1:
				this.deadwoodCountView[0].DoFirstMove(this.deadwoodCountView[1].rectTransform.position);
				this.deadwoodCountView[0].rectTransform.SetAsLastSibling();
				break;
			case 2:
				this.deadwoodCountView[1].DoFirstMove(this.deadwoodCountView[0].rectTransform.position);
				this.deadwoodCountView[1].rectTransform.SetAsLastSibling();
				break;
			}
		}
		else if (this.knockResponse.knock_type == "undercut")
		{
			switch (this.knockResponse.knocker_id)
			{
			case 1:
				this.deadwoodCountView[1].DoFirstMove(this.deadwoodCountView[0].rectTransform.position);
				this.deadwoodCountView[1].rectTransform.SetAsLastSibling();
				break;
			case 2:
				this.deadwoodCountView[0].DoFirstMove(this.deadwoodCountView[1].rectTransform.position);
				this.deadwoodCountView[0].rectTransform.SetAsLastSibling();
				break;
			}
		}
		else if (this.knockResponse.player1_deadwood_count > this.knockResponse.player2_deadwood_count)
		{
			this.deadwoodCountView[1].DoFirstMove(this.deadwoodCountView[0].rectTransform.position);
			this.deadwoodCountView[1].rectTransform.SetAsLastSibling();
		}
		else if (this.knockResponse.player1_deadwood_count < this.knockResponse.player2_deadwood_count)
		{
			this.deadwoodCountView[0].DoFirstMove(this.deadwoodCountView[1].rectTransform.position);
			this.deadwoodCountView[0].rectTransform.SetAsLastSibling();
		}
	}

	private void InitConfetti()
	{
		this.step = 5;
		base.StartCoroutine(this.DoConfetti());
	}

	/// <summary>
	/// Each burst is placed at a random x in -0.75..0.75 and y in -0.15..0.25, keeping its own z, 2
	/// seconds apart; winnersId must be 1 or 2.
	/// </summary>
	private IEnumerator DoConfetti()
	{
		while (this.step > 0)
		{
			float x = UnityEngine.Random.Range(-0.75f, 0.75f);
			float y = UnityEngine.Random.Range(-0.15f, 0.25f);
			this.confettiObjects[this.winnersId - 1].transform.position = new Vector3(x, y, this.confettiObjects[this.winnersId - 1].transform.position.z);
			this.confettiObjects[this.winnersId - 1].GetComponent<ParticleSystem>().Play();
			this.step--;
			yield return new WaitForSeconds(2f);
		}
		yield break;
	}

	/// <summary>
	/// Starts centered at z -1000 and bounces to the winner's row in one second; a winnersId other
	/// than 1 or 2 leaves the end point at zero.
	/// </summary>
	private void WinnerStickerMove()
	{
		this.winnerSticker.enabled = true;
		this.winnerSticker.rectTransform.localPosition = new Vector3(0f, 0f, -1000f);
		Vector3 endValue = default(Vector3);
		if (this.winnersId == 1)
		{
			endValue = new Vector3(-650f, 330f, 0f);
		}
		else if (this.winnersId == 2)
		{
			endValue = new Vector3(-650f, -100f, 0f);
		}
		this.winnerSticker.rectTransform.DOLocalMove(endValue, 1f, false).SetEase(Ease.OutBounce).OnComplete(delegate
		{
			this.InitConfetti();
			this.OnResult(this, new LogicEventArgs("end_show_winner", new object[0]));
			// The empty sequence serves as a 3-second timer before the continue button is enabled.
			DG.Tweening.Sequence s = DOTween.Sequence();
			s.SetDelay(3f).OnComplete(delegate
			{
				this.continueButton.interactable = true;
			});
		});
	}
}
