/*
 * Joins a friend's game from an invitation. On entry it takes the table id from
 * Controller.additionalData["p"] and the room name from additionalData["r"], and copies bet and
 * points from that table. It then starts the connection chain from wherever the client already is.
 * Connect leads to the lobby, the lobby to the room join, and a successful join hands over to
 * FillRoom; failures return to Lobby.
 */
using System;
using UnityEngine;

namespace ru.evrevex.spades
{
	public class Invitation : SpadesUnityLogicAdvanced
	{
		/// <summary>
		/// This is the reconnect budget, reset to 10 on entry and on each successful connect. Each
		/// failed connect decrements it and retries while it is 0 or more. The 1st to 10th failures
		/// in a row retry (9 down to 0); the 11th reaches -1 and returns to Lobby.
		/// </summary>
		private int countReconnect;

		public override void OnEnter (params object[] args)
		{
			countReconnect = 10;
			// Example: a "p" value of "a:b" gives table id "b"; Split(':')[1] requires at least
			// one colon in the value.
			Controller.tables.currentGame = Controller.tables.GetItem (((string)Controller.additionalData ["p"]).Split (':') [1]);
			Controller.game.bet = Controller.tables.currentGame.Bet;
			Controller.game.points = Controller.tables.currentGame.Points;
			ParentAdvanced.DoGlobalEvent (this, "on_set_table", Controller.tables.currentGame.Id);
			MainSettings.cacheSliceIndex = 0;
			ParentAdvanced.DoGlobalEvent (this, "on_photon_controller_init", Controller);
			Debug.Log ("PhotonNetwork.networkingPeer.State = " + PhotonNetwork.networkingPeer.State);
			// Steps already done are skipped: a client connected to the master goes straight to
			// the lobby join, one already in the lobby goes straight to the room join, and any
			// other state starts the full connect.
			switch (PhotonNetwork.networkingPeer.State) {
			case ClientState.ConnectedToMaster:
				Controller.photonRequestQueue.Enqueue (new JoinLobbyRequestCmd (Controller));
				break;
			case ClientState.JoinedLobby:
				Controller.photonRequestQueue.Enqueue (new ConnectRoomRequestCmd (Controller, ((string)Controller.additionalData ["r"])));
				break;
			default:
				Controller.photonRequestQueue.Enqueue (new MainConnectRequestCmd (Controller));
				break;
			}
		}

		public override void End (params object[] args)
		{
			switch ((string)args [0]) {
			case "end_photon_connected":
				Controller.photonRequestQueue.Enqueue (new JoinLobbyRequestCmd (Controller));
				break;
			case "end_joined_lobby":
				Controller.photonRequestQueue.Enqueue (new ConnectRoomRequestCmd (Controller, ((string)Controller.additionalData ["r"])));
				break;
			case "end_joined_room":
				args = (object[])args [1];
				if ((bool)args [0]) {
					Debug.Log ("Room name " + (PhotonNetwork.room.name) +
						" Actor Id = " + PhotonNetwork.player.ID);

					Controller.game.dealer = MainSettings.IndexTranslator (1, PhotonNetwork.player.ID);
					Controller.game.leader = MainSettings.IndexTranslator (2, PhotonNetwork.player.ID);
					ParentAdvanced.DoGlobalEvent (this, "on_show_canvas", "game");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_canvas", "lobby");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_pages_fast");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
					ParentAdvanced.DoGlobalEvent (this, "on_ingame_time_bonus_show");
					ParentAdvanced.DoGlobalEvent (this, "on_default_gifts_show");


					// The queues and achievements are cleared as in GameWithFriends before
					// FillRoom takes over.
					Controller.dealResponseQueue.Clear ();
					Controller.drawResponseQueue.Clear ();
					Controller.discardResponseQueue.Clear ();
					Controller.knockResponseQueue.Clear ();
					Controller.achievements.Clear ();


					Controller.photonResponseQueue.Clear ();
					Controller.requestCmdCollection.Clear ();
					Controller.SetActiveLogic ("FillRoom");
				} else {
					// A failed join reuses the error path, which disconnects, hides the panels and
					// goes to Lobby.
					Debug.LogError ("Join room failed!");
					Photon ("photon_error_response");
				}

				break;
			}
		}

		public override void Photon (params object[] args)
		{
			switch ((string)args [0]) {
			case "photon_connected":
				args = (object[])args [1];
				if ((bool)args [0]) {
					countReconnect = 10;
					End ("end_photon_connected");
				} else {
					countReconnect--;
					if (countReconnect >= 0) {
						Controller.photonRequestQueue.Enqueue (new ReconnectRequestCmd (Controller));
					} else {
						ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
						ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
						Controller.SetActiveLogic ("Lobby");
					}
				}
				break;

			case "photon_error_response":
				{
					PhotonNetwork.Disconnect ();
					ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
					ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
					Controller.SetActiveLogic ("Lobby");
					break;
				}
			}
		}
	}
}
