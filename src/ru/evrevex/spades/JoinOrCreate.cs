/*
 * Finds a room for the current bet or creates one. It connects, joins the lobby, tries to join a
 * room with Controller.game.bet, and creates a room with that bet if the join fails; a successful
 * join moves to FillRoom. A black background and loader panel stay up until OnExit hides them.
 * loaderInfo remembers which loader text is shown, so the panel is raised again only when the text
 * switches between JOINING and RECONNECTING.
 */
using UnityEngine;

namespace ru.evrevex.spades
{
	public class JoinOrCreate : SpadesUnityLogicAdvanced
	{
		private string loaderInfo;

		public override void OnEnter (params object[] args)
		{
			Debug.Log(" +++>> " + PhotonNetwork.networkingPeer.State);

			loaderInfo = "JOINING";
			// When already in a room, only the leave request is queued; the connect request and
			// the panel refresh are not made on this path.
			if (PhotonNetwork.inRoom)
			{
				Controller.photonRequestQueue.Enqueue (new LeaveRoomRequestCmd (Controller));
			}
			else
			{
				Refresh ();
				Controller.photonRequestQueue.Enqueue (new MainConnectRequestCmd (Controller));
			}

			MainSettings.cacheSliceIndex = 0;
			ParentAdvanced.DoGlobalEvent (this, "on_show_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent (this, "on_show_system_loader_panel", "JOINING...");
		}

		private void Refresh()
		{
			ParentAdvanced.DoGlobalEvent(this, "on_hide_gifts");
			ParentAdvanced.DoGlobalEvent (this, "on_refresh_player_panel", 0, TextManager.GetString ("WAITING..."), "waiting");
		}

		public override void Photon (params object[] args)
		{
			switch ((string)args [0])
			{
			case "photon_connected":
				args = (object[])args [1];
				if ((bool)args [0])
				{
					if (loaderInfo != "JOINING")
					{
						loaderInfo = "JOINING";
						ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "JOINING...");
					}

					Refresh ();
					Controller.photonRequestQueue.Enqueue (new JoinLobbyRequestCmd (Controller));
				}
				else
				{
					if (loaderInfo != "RECONNECTING")
					{
						loaderInfo = "RECONNECTING";
						ParentAdvanced.DoGlobalEvent(this, "on_show_system_loader_panel", "RECONNECTING...");
					}
					// Each failed connect queues another reconnect; there is no retry counter
					// here.
					Controller.photonRequestQueue.Enqueue (new ReconnectRequestCmd (Controller));

				}
				break;

			case "photon_error_response":
				{
					args = (object[])args [1];
					// Error code "5008" queues a room leave and switches to LeaveGame; any other
					// code retries the main connect.
					if ((string)args [0] == "5008")
					{
						Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
					  Controller.SetActiveLogic ("LeaveGame", "key");
					}
					else
					{ //try again connect to server
						
						Controller.photonRequestQueue.Enqueue (new MainConnectRequestCmd (Controller));
					}
					break;
				}
			}
		}

		public override void End (params object[] args)
		{
			switch ((string)args [0])
			{
			case "end_joined_lobby":
				Controller.photonRequestQueue.Enqueue (new JoinRoomRequestCmd (Controller, Controller.game.bet));
				break;

			case "end_joined_room":
				args = (object[])args [1];
				if ((bool)args [0])
				{
					Debug.Log ("Room name " + (PhotonNetwork.room.name) +
						" Actor Id = " + PhotonNetwork.player.ID);
					Controller.game.dealer = MainSettings.IndexTranslator (1, PhotonNetwork.player.ID);
					Controller.game.leader = MainSettings.IndexTranslator (2, PhotonNetwork.player.ID);
					Controller.SetActiveLogic ("FillRoom");
				}
				else
				{
					// A failed join creates a room with the same bet; the last argument is 0 here,
					// while GameWithFriends passes 1.
					Controller.photonRequestQueue.Enqueue (new CreateRoomRequestCmd(Controller, Controller.game.bet, 0));
				}
				break;
			}
		}

		public override void OnExit (params object[] args)
		{
			ParentAdvanced.DoGlobalEvent (this, "on_hide_lobby_blackbkg");
			ParentAdvanced.DoGlobalEvent (this, "on_hide_system_loader_panel");
		}
	}
}
