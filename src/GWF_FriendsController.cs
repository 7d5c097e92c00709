/*
 * Shows a list of friend entries built from the models passed to Show, adding one view per frame
 * in a coroutine. It forwards top-view toggles, search edits, entry clicks and the end of avatar
 * transitions upward through OnResult as named LogicEventArgs. Show first clears earlier views
 * through Hide and then starts generation. Hide stops generation, unhooks and removes every view,
 * and collapses the panel horizontally. When a transition starts, the avatar image is moved under
 * mainParent and flown toward a team slot chosen from the model's state and index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;
using UnityEngine.UI;

public class GWF_FriendsController : GameComponentBase, IGameComponent
{
	public GWF_FriendsTopView topView;
	public GWF_SearchForFriendsView searchForFriendsView;
	public RectTransform rectTransform;
	public GameObject friendPrefab;
	public Transform content;
	public RectTransform mainParent;
	public RectTransform[] teamPositions;
	public ImagesLoader imagesLoader;
	public Text[] textObjects;

	private List<GWF_FriendView> friends;
	private List<GWF_FriendModel> models;
	
	/// <summary>
	/// Index of the next model to turn into a view; FriendsGenerate resets it to zero.
	/// </summary>
	private int currentCount;

	private void Start()
	{
		this.topView.OnToggleEvent += (args) => {
			this.OnResult(this, new LogicEventArgs("btn_toggle_event", new object[] {(int)args [0]}));
		};
		this.searchForFriendsView.OnEndEditEvent += (args) => {
			this.OnResult(this, new LogicEventArgs("end_edit_text", new object[] {(string)args [0]}));
		};

		this.Localization();
	}

	public override event DLogicEvent OnResult;

	public override void Show(params object[] args)
	{
		// The real arguments arrive wrapped: args[0] is itself an array whose first element is the
		// model list.
		args = args [0] as object[];

		// The views of an earlier Show go first, so the list is built anew.
		this.Hide ();

		this.models = (List<GWF_FriendModel>)args [0];
		// The panel is shown and hidden by scale; Hide sets x to zero rather than deactivating the
		// object.
		this.rectTransform.localScale = new Vector3 (1f, 1f, 1f);

		this.FriendsGenerate ();
	}

	public override void Hide(params object[] args)
	{
		// A list still being built stops here.
		this.StopAllCoroutines ();
		if (this.friends != null) {
			// Each view is unhooked before its Destroy is called, so the removed views no longer
			// reach this controller's handlers.
			while (this.friends.Count > 0) {
				this.friends [0].OnClick -= this.HandleOnClick;
				this.friends [0].OnStartTransition -= this.HandleOnStartTransition;
				this.friends [0].OnEndTransition -= this.HandleOnEndTransition;
				this.friends [0].Destroy ();
				this.friends.RemoveAt (0);
			}
		}

		this.rectTransform.localScale = new Vector3 (0f, 1f, 1f);
	}

	private void FriendsGenerate()
	{
		if (this.friends == null) {
			this.friends = new List<GWF_FriendView> ();
		}

		this.currentCount = 0;
		this.StartCoroutine(this.AutoGenerationFriends());
	}

	private IEnumerator AutoGenerationFriends()
	{
		// currentCount indexes both lists, so friends must hold exactly currentCount views when
		// the loop starts; Hide, which Show calls first, empties it. One view is added per frame.
		while (this.currentCount < this.models.Count) {
			GameObject newFriend = Instantiate (this.friendPrefab);
			newFriend.transform.SetParent (this.content, false);
			this.friends.Add (newFriend.GetComponent<GWF_FriendView>());

			this.friends [this.currentCount].Init (this.models [this.currentCount]);
			this.friends [this.currentCount].OnClick += this.HandleOnClick;
			this.friends [this.currentCount].OnStartTransition += this.HandleOnStartTransition;
			this.friends [this.currentCount].OnEndTransition += this.HandleOnEndTransition;
			// Avatars are fetched only for a non-empty URL; otherwise the view keeps whatever
			// avatar the prefab has.
			if (this.models [this.currentCount].AvatarUrl.Length > 0) {
				this.imagesLoader.GetAvatar (this.models [this.currentCount].AvatarUrl, this.friends [this.currentCount].avatar);
			}

			this.currentCount++;
			yield return new WaitForEndOfFrame ();
		}
	}

	private void HandleOnStartTransition(object[] args)
	{
		((Image)args [0]).rectTransform.SetParent(this.mainParent, true);

		Vector3 destinitation = new Vector3 ();
		// A_TEAM index 1 goes to teamPositions[0], A_TEAM index 3 to teamPositions[2], and B_TEAM
		// index 2 to teamPositions[1]. For example, a B_TEAM model with index 1 matches none of
		// these and keeps the zero vector as its destination.
		switch (((GWF_FriendModel)args [1]).State) {
		case GWF_FriendModel.TeamInfoStatus.A_TEAM:
			if (((GWF_FriendModel)args [1]).Index == 1) {
				destinitation = this.teamPositions [0].localPosition;
			} else if (((GWF_FriendModel)args [1]).Index == 3) {
				destinitation = this.teamPositions [2].localPosition;
			}
			break;
		case GWF_FriendModel.TeamInfoStatus.B_TEAM:
			if (((GWF_FriendModel)args [1]).Index == 2) {
				destinitation = this.teamPositions [1].localPosition;
			}
			break;
		}
		((Image)args [0]).GetComponent<ParabolaTransition> ().InitTransition(destinitation);
	}

	private void HandleOnEndTransition(object[] args)
	{
		this.OnResult(this, new LogicEventArgs("end_avatar_transition", new object[] {(GWF_FriendModel)args [0], (Sprite)args [1]}));
	}

	private void HandleOnClick (object[] args)
	{
		this.OnResult(this, new LogicEventArgs("end_set_team", new object[] {(GWF_FriendModel)args [0], (string)args [1]}));
	}

	/// <summary>
	/// Called once from Start; each non-null Text gets the string whose key is its object's name.
	/// </summary>
	private void Localization()
	{
		foreach (Text txt in this.textObjects) {
			if (txt != null) {
				txt.text = TextManager.GetString (txt.name);
			}
		}
	}
}
