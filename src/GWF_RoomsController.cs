/*
 * Fills the lobby with room views built from lobby items, adding one per frame and giving each a
 * logo and texture looked up by room id. A click is reported as "end_set_table" with the room's
 * string. Show stores the items, shows the panel and asks for generation. Generation runs only
 * once, because a non-null rooms list makes later calls return, so later Shows keep the first
 * views. Hide only collapses the panel vertically and leaves the views in place.
 */
using System.Collections;
using System.Collections.Generic;
using ru.evrevex.logic;
using UnityEngine;

public class GWF_RoomsController : GameComponentBase, IGameComponent
{
	/// <summary>
	/// The loop builds exactly this many views from the first items, whatever the length of the
	/// list given to Show.
	/// </summary>
	private const int COUNT = 5;
	public RectTransform rectTransform;
	public GameObject roomPrefab;
	public Transform content;
	public Sprite[] logos;
	public Sprite[] textures;

	private List<GWF_RoomView> rooms;
	private List<OnlineLobbyItem> models;

	private int currentCount;

	public override event DLogicEvent OnResult;

	public override void Show(params object[] args)
	{
		args = args [0] as object[];

		this.models = (List<OnlineLobbyItem>)args [0];
		this.rectTransform.localScale = new Vector3 (1f, 1f, 1f);

		this.RoomsGenerate ();
	}

	public override void Hide(params object[] args)
	{
		this.rectTransform.localScale = new Vector3 (1f, 0f, 1f);
	}

	private void RoomsGenerate()
	{
		if (this.rooms != null) {
			return;
		}

		this.rooms = new List<GWF_RoomView> ();

		this.currentCount = 0;
		this.StartCoroutine(this.AutoGenerationRooms());
	}

	private IEnumerator AutoGenerationRooms()
	{
		while (this.currentCount < COUNT) {
			GameObject newRoom = Instantiate (this.roomPrefab);
			newRoom.transform.SetParent (this.content, false);
			this.rooms.Add (newRoom.GetComponent<GWF_RoomView>());

			// Points gets a " PTS." suffix, so 100 becomes "100 PTS.".
			this.rooms [this.currentCount].Init (
				this.models [this.currentCount].Id, 
				this.models [this.currentCount].Bet.ToString(), 
				this.models [this.currentCount].Points + " PTS.", 
				this.models[this.currentCount].Prize, 
				this.GetLogo (this.models [this.currentCount].Id),
				this.GetTexture(this.models[this.currentCount].Id)
			);
			this.rooms [this.currentCount].OnClick += this.HandleOnClick;
			
			this.currentCount++;
			yield return new WaitForEndOfFrame ();
		}
	}

	private void HandleOnClick (object[] args)
	{
		this.OnResult(this, new LogicEventArgs("end_set_table", new object[] {(string)args[0]}));
	}

	/// <summary>
	/// Both lookups map the same five ids to indexes 0 through 4 in the same order, so logos and
	/// textures must be ordered alike; an unknown id yields null.
	/// </summary>
	private Sprite GetLogo(string id)
	{
		switch (id) {
		case "black_spades":
			return logos [0];
		case "neon_blue":
			return logos [1];
		case "neon_red":
			return logos [2];
		case "cowboy":
			return logos [3];
		case "xo":
			return logos [4];
		}
		return null;
	}

	private Sprite GetTexture(string id)
	{
		switch (id) {
		case "black_spades":
			return textures[0];
		case "neon_blue":
			return textures[1];
		case "neon_red":
			return textures[2];
		case "cowboy":
			return textures[3];
		case "xo":
			return textures[4];
		}
		return null;
	}
}
