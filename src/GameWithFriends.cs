/*
 * Runs the play-with-friends screen as one logic state of the controller. Button presses (Btn),
 * completion events (End) and network callbacks (Photon) arrive as a name in args[0], often with
 * an object[] payload in args[1]. The handlers turn them into UI events through ParentAdvanced,
 * network commands queued on Controller.photonRequestQueue, or calls on a
 * GameWithFriendsController that handles the friend and table views. The events chain together:
 * end_table_show queues the main connect, a successful photon_connected joins the lobby, and the
 * first lobby join imports friends, whose list arrives in end_get_friends. The state field decides
 * what the back button does and whether a lost connection is retried.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DG.Tweening;
using ru.evrevex.spades;

public class GameWithFriends : SpadesUnityLogicAdvanced {

	/// <summary>
	/// IDLE is the table view, SHOW_ROOMS means the room list is open, and EXIT means the screen is
	/// being left; a failed connection is retried in Photon in every state except EXIT.
	/// </summary>
	private enum State
	{
		IDLE,
		SHOW_ROOMS,
		EXIT
	}


	private State state;

	private GameWithFriendsController gwfController;

	/// <summary>
	/// Stays true until the first end_joined_lobby. That first join imports social friends; later
	/// joins, such as after leaving a created room, only re-enable the friend list and cancel
	/// button and hide the timer.
	/// </summary>
	private bool firstImport;

	public override void OnEnter (params object[] args)
	{
		state = State.IDLE;
		firstImport = true;

		// A new controller is created on each entry around the same Controller, and OnExit clears
		// its collection.
		gwfController = new GameWithFriendsController (Controller);

		ParentAdvanced.DoGlobalEvent (this, "on_hide_pages_fast");
		gwfController.ShowTable ();

		MainSettings.cacheSliceIndex = 0;
		ParentAdvanced.DoGlobalEvent (this, "on_photon_controller_init", Controller);
	}

	public override void Btn (params object[] args)
	{
		switch ((string)args [0]) {

		case "btn_set_table":
			state = State.SHOW_ROOMS;
			// Opens the room list with every table item; end_set_table or the back button closes
			// it and returns state to IDLE.
			ParentAdvanced.DoGlobalEvent (this, "gwf_show_rooms", Controller.tables.GetItems ());

			break;

		case "btn_toggle_event":
			// The payload in args[1] is an object[] whose first element is the toggled index.
			args = (object[])args [1];
			gwfController.HandleOnToggleEvent ((int)args [0]);
			break;

		case "btn_back_to_lobby":
			switch (state) 
			{
			// State is set to EXIT before leaving or disconnecting, so a failed photon_connected
			// callback queues no reconnect. Inside a room a leave request is queued; otherwise the
			// connection is dropped at once. In EXIT the back button does nothing.
			case State.IDLE:
				Debug.Log (">> PhotonNetwork.inRoom = " + PhotonNetwork.inRoom);
				if (PhotonNetwork.inRoom) {
					state = State.EXIT;
					Controller.photonRequestQueue.Enqueue (new LeaveRoomRequestCmd (Controller));
					Controller.SetActiveLogic ("Lobby");
				} else {

					state = State.EXIT;
					PhotonNetwork.Disconnect ();
					Controller.SetActiveLogic ("Lobby");
				}
				break;

			// With the room list open, back only closes the list and returns to IDLE without
			// leaving the screen.
			case State.SHOW_ROOMS:
				state = State.IDLE;
				ParentAdvanced.DoGlobalEvent (this, "gwf_hide_rooms");
				break;
			}
			break;

		case "btn_player_cancel":
			args = (object[])args [1];
			Debug.Log ((int)args [0]);
			gwfController.BtnPlayerCancel((int)args [0]);
			break;

		case "btn_challenge":

			// If the player lacks the money for the current table, the instant-buy message opens
			// and nothing is sent.
			if (!gwfController.EnoughMoneyToPlay(Controller.tables.currentGame.Id))
			{
				ParentAdvanced.DoGlobalEvent (this, "on_show_system_message_panel", "instant_buy", "system_message_header_3", "system_message_text_3");
				return;
			}

			Debug.Log (">>> PhotonNetwork.networkingPeer.State = " + PhotonNetwork.networkingPeer.State);

			// A room is created only from the master server or the lobby; in any other client
			// state the press stops after the log. Friends and the cancel button stay disabled
			// until the lobby is rejoined or the timer runs out.
			if (PhotonNetwork.networkingPeer.State == ClientState.ConnectedToMaster || PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby) 
			{
				ParentAdvanced.DoGlobalEvent (this, "gwf_show_loader");
				gwfController.RefreshFriendsByActive (false);
				gwfController.RefreshCancelButton (false);
				Controller.photonRequestQueue.Enqueue(new CreateRoomRequestCmd (Controller, Controller.tables.currentGame.Bet, 1));

			}

			break;

		case "btn_watch_ads":
			ParentAdvanced.DoGlobalEvent (this,"on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent (this,"on_show_unity_rewarded_video", "watch_ads");
			break;

		case "btn_bkg_click":
			args = (object[])args [1];
			Debug.Log ((string)args [0]);
			switch ((string)args [0]) {
			case "message":
				ParentAdvanced.DoGlobalEvent (this,"on_hide_system_message_panel");
				ParentAdvanced.DoGlobalEvent (this,"on_hide_system_information_panel");
				break;
			}
			break;

		case "btn_shop":
			// EXIT is set before disconnecting, as with back, and this screen's name is passed to
			// Shop in its arguments.
			state = State.EXIT;
			PhotonNetwork.Disconnect ();
			Controller.SetActiveLogic ("Shop", new string[]{ "GameWithFriends" });
			break;

		case "btn_instant_buy":

			ParentAdvanced.DoGlobalEvent (this,"on_hide_system_message_panel");
			ParentAdvanced.DoGlobalEvent (this,"on_instant_buy");
			break;
		case "btn_information_show":
			ParentAdvanced.DoGlobalEvent (this,"on_show_system_information_panel","game with friends");
			break;
		case "btn_information_hide":
			ParentAdvanced.DoGlobalEvent (this,"on_hide_system_information_panel");
			break;
		}
	}

	public override void End (params object[] args)
	{
		switch ((string)args [0]) 
		{
		case "end_photon_connected":
			Controller.photonRequestQueue.Enqueue (new JoinLobbyRequestCmd (Controller));

			break;



		//SHOW FRIENDS
		case "end_joined_lobby":
			
			if (firstImport) {
				firstImport = false;
				// Only the first lobby join imports friends, sending the auth type as an int and
				// the social friends as an array.
				Controller.photonRequestQueue.Enqueue(new ImportFriendsCmd(Controller, (int)Controller.AuthType, Controller.friendsFromSocial.ToArray()));
			} else {

				Debug.Log ("end_joined_lobby FALSE");

				gwfController.RefreshFriendsByActive (true);
				gwfController.RefreshCancelButton (true);
				ParentAdvanced.DoGlobalEvent (this,"gwf_hide_timer");
			}
			break;

		case "end_server_disconnect":
			Debug.LogError ("SERVER DISCONNECT!");
			break;

		case "end_get_friends":
			{
				args = (object[])args [1];
				// Payload: [0] success flag, [1] JSON text of the friends list. On failure only an
				// error is logged and no panels are hidden.
				if ((bool)args [0]) {
					Debug.Log ("END GET FRIENDS " + ((string)args [1]));
					gwfController.FillFriendsList (JsonMapper.ToObject ((string)args [1]));
					ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");	
					gwfController.ShowFriends ();
					gwfController.RefreshFriendsByBet ();
				} else {
					Debug.LogError ("GET FRIENDS FAILED!");
				}

				break;
			}

		case "end_system_loader_show": 
			break;

		case "end_set_table":
			args = (object[])args [1];
			state = State.IDLE;
			ParentAdvanced.DoGlobalEvent (this, "gwf_hide_rooms");
			// Payload [0] is the chosen table id; friends are filtered by bet only after the table
			// has been refreshed.
			gwfController.RefreshTable ((string)args [0]);
			gwfController.RefreshFriendsByBet ();
			break;

		case "end_set_team":
			args = (object[])args [1];
			gwfController.EndSetTeam ((GWF_FriendModel)args [0], (string)args [1]);
			break;

		case "end_edit_text":
			args = (object[])args [1];
			gwfController.HandleOnEndEdit ((string)args [0]);
			break;



		case "end_avatar_transition":
			args = (object[])args [1];
			gwfController.EndAvatarTransition ((GWF_FriendModel)args [0], (Sprite)args [1]);
			break;

		case "end_timer_is_up":
			Debug.Log ("Timer is up!");
			gwfController.RefreshFriendsByActive (true);
			gwfController.RefreshCancelButton (true);
			ParentAdvanced.DoGlobalEvent (this, "gwf_hide_timer");
			// When the invite timer ends, the friend list and cancel button are re-enabled and the
			// room is left directly through PhotonNetwork rather than through the request queue.
			PhotonNetwork.LeaveRoom ();
			break;

		case "end_joined_room":
			args = (object[])args [1];
			// Invites go out only after the created room has been joined, using player ids and
			// indices from gwfController; the timer shown here ends in end_timer_is_up.
			if ((bool)args [0]) {
				ParentAdvanced.DoGlobalEvent (this, "gwf_show_timer");
				Controller.photonRequestQueue.Enqueue (new SendGameInviteCmd (Controller, gwfController.GetPlayersId (), gwfController.GetPlayersIndex ()));
			}
			break;




		case "end_photon_player_connected":
			Debug.Log ("Room name " + (PhotonNetwork.room.name) + 
				" Actor Id = " + PhotonNetwork.player.ID);

			// Dealer and leader seats come from this client's actor ID through IndexTranslator,
			// called with 1 and with 2.
			Controller.game.dealer = MainSettings.IndexTranslator (1, PhotonNetwork.player.ID);
			Controller.game.leader = MainSettings.IndexTranslator (2, PhotonNetwork.player.ID);
			ParentAdvanced.DoGlobalEvent (this, "on_show_canvas", "game");
			ParentAdvanced.DoGlobalEvent (this, "on_hide_canvas", "lobby");
			ParentAdvanced.DoGlobalEvent (this, "on_hide_pages_fast");
			ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
			ParentAdvanced.DoGlobalEvent (this, "on_ingame_time_bonus_show");
			ParentAdvanced.DoGlobalEvent (this, "on_default_gifts_show");

			// All response and command queues and the achievements are emptied before FillRoom
			// becomes active, so it starts with no leftover entries from this screen.
			Controller.dealResponseQueue.Clear ();
			Controller.drawResponseQueue.Clear ();
			Controller.discardResponseQueue.Clear ();
			Controller.knockResponseQueue.Clear ();
			Controller.achievements.Clear ();

			Controller.photonResponseQueue.Clear ();
			Controller.requestCmdCollection.Clear ();
			Controller.SetActiveLogic ("FillRoom");
			break;

		case "end_table_show":
			Controller.photonRequestQueue.Enqueue (new MainConnectRequestCmd (Controller));

			break;


		case "end_shop_purchased":
		{
			// Payload [0] is the item id, and [1] is JSON with Payload and TransactionID fields.
			// The receipt is added and saved before the request is raised.
			args = (object[])args [1];
			JsonData receipt = JsonMapper.ToObject ((string)args [1]);
			Receipt r = new Receipt((string)args [0],
				(string)receipt ["Payload"],
				(string)receipt ["TransactionID"]);
			Controller.receipts.Add(r);
			Controller.SaveReceipts ();
			SendReceiptRequest (r);
			break;
		}
		}
	}

	public override void Photon (params object[] args)
	{
		switch ((string)args [0]) 
		{
		case "photon_connected":
			args = (object[])args [1];
			Debug.Log ("photon_connected " + ((bool)args [0]));
			if ((bool)args [0]) {
				End ("end_photon_connected");
			} else {
				// A failed connect is retried unless the screen is being left.
				if (state != State.EXIT) {
					Controller.photonRequestQueue.Enqueue (new ReconnectRequestCmd (Controller));
				}
			}
			break;


		case "photon_error_response":
			{
				Debug.Log ("Game With Friends +++ !!!! ++++");
				// Any error response queues a room leave, whatever its payload.
				Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
				break;
			}
		}
	}

	public override void OnExit (params object[] args)
	{
		// Clears the controller's collection and hides every panel this screen may have opened:
		// timer, table, friends, background, message, information and loader.
		gwfController.ClearCollection ();
		ParentAdvanced.DoGlobalEvent (this, "gwf_hide_timer");
		ParentAdvanced.DoGlobalEvent (this, "gwf_hide_table");
		ParentAdvanced.DoGlobalEvent (this, "gwf_hide_friends");
		ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
		ParentAdvanced.DoGlobalEvent (this, "on_hide_system_message_panel");
		ParentAdvanced.DoGlobalEvent (this, "on_hide_system_information_panel");
		ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
	}






	/// <summary>
	/// Builds a POST body with the device id, game name, transaction id, store "gp", and the
	/// receipt payload parsed into JSON, so it is nested as an object rather than sent as a string.
	/// </summary>
	private void SendReceiptRequest(Receipt r){

		string itemId = r.ItemId;
		var coll = new Dictionary<string, object>();
		string data = r.Payload;
		coll.Add("uid", Controller.DeviceId);
		coll.Add("game", Controller.nameGame);
		coll.Add("transactionId", r.TransactionId);

		coll.Add("store", "gp");
		JsonData toJson = JsonMapper.ToObject(data);
		coll.Add("receipt", toJson);
		Debug.Log("SHOP SEND RECEIPT");
		ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "send_receipt" ,coll,"POST");
	}
}
