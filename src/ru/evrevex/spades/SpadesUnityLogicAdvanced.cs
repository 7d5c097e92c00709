/*
 * Routes game-screen events to actions: Photon reacts to connection, error and game-over signals,
 * Mod handles player commands (profile and gift panels, friends, invites, options, card sorting),
 * and Response passes JSON-RPC replies to AnalysisData. Most actions either enqueue a request
 * command on the controller's photon request queue when in multiplayer, or build a dictionary
 * holding "cmd" and the device "uid" and raise "on_afapi_request" for a POST; AnalysisData then
 * handles replies by their "cmd" value. A static profile index is written when a profile or gifts
 * panel opens and read later by gift and friend commands, so one of those panels must be opened
 * first for a seated player to be targeted. All visible changes are raised as global events on
 * ParentAdvanced.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;
using Newtonsoft.Json;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using LitJson;
using ru.evrevex.logic;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades
{
	public class SpadesUnityLogicAdvanced : UnityLogicAdvanced
	{
		/// <summary>
		/// Seat index of the opened profile, translated by AltIndexTranslator relative to the local
		/// Photon player; -1 means none. It is written by the profile and gifts panel commands,
		/// reset by hiding the profile, and read by gift and friend commands, which rewrite 0 to 2
		/// in place. Being static, every instance shares it.
		/// </summary>
		private static int currentPlayerProfileIndex = -1;

		/// <summary>
		/// Casts ParentAdvanced on every access, so a parent of another type makes this throw
		/// InvalidCastException.
		/// </summary>
		public MainGameController Controller
		{
			get
			{
				return (MainGameController) this.ParentAdvanced;
			}
		}

		/// <summary>
		/// args[0] is the event name; for some events args[1] is a nested object array holding the
		/// payload.
		/// </summary>
		public override void Photon(params object[] args)
		{
			switch ((string) args[0])
			{
				case "photon_connected":
					// The payload replaces args, so args[0] below is the payload's first element.
					args = (object[]) args[1];
					// A true flag ends the connection step; on false, only multiplayer mode
					// switches to SyncMultiplayer, passing the current logic name.
					if ((bool) args[0])
					{
						this.End("end_photon_connected");
					}
					else
					{
						if (Controller.MainGameMode == MainGameController.GameMode.Multiplayer)
						{
							this.Controller.SetActiveLogic("SyncMultiplayer", new object[] {Controller.LogicName});
						}
					}
					break;

				case "photon_error_response":
					// The leave-room request is queued before the logic switch, the same pair of
					// steps used by mod_leave_online.
					Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
					this.Controller.SetActiveLogic("LeaveGame", new object[] {"key"});
					break;

				case "photon_game_over":
					args = (object[]) args[1];
					// Only the "surrender" reason moves to GameOver; any other reason is ignored
					// here.
					if ((string)args[0] == "surrender")
					{
						this.Controller.SetActiveLogic("GameOver", new object[] {"key"});
					}
					break;
			}
		}

		/// <summary>
		/// args[0] names the command. Most cases unpack args[1] as the payload array, but
		/// mod_send_item and mod_player_info read args[1] onward directly.
		/// </summary>
		public override void Mod(params object[] args)
		{
			switch ((string) args[0])
			{
				case "mod_show_player_profile":
					args = (object[]) args[1];

					Debug.Log(" INDEX IN GAME " + (int)args[0]);
					Debug.Log(" ALT INDEX  " + MainSettings.AltIndexTranslator((int) args[0], PhotonNetwork.player.ID));
					// AI seats open nothing. The players list is indexed by the raw game index,
					// while the stored index is the translated one.
					if (Controller.players[(int) args[0]].PlayerType != PlayerTypes.AI)
					{
						currentPlayerProfileIndex = MainSettings.AltIndexTranslator((int) args[0],
							PhotonNetwork.player.ID);

						// IndexOf on the element just fetched yields args[0] as long as that
						// player appears only once in the list.
						SetupPlayerProfileWidgets(
							Controller.players[(int) args[0]],
							Controller.players.IndexOf(Controller.players[(int) args[0]]));

						this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "player_profile");
						this.ParentAdvanced.DoGlobalEvent(this, "on_show_player_profile");
					}
					break;

				case "mod_show_self_player_profile":
					// The self profile is shown at index 0 and leaves currentPlayerProfileIndex
					// unchanged, so a previously opened profile still drives gift and friend
					// targets.
					this.End("end_show_player_profile");
					SetupPlayerProfileWidgets(Controller.selfPlayer, 0);
					this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "player_profile");
					this.ParentAdvanced.DoGlobalEvent(this, "on_show_player_profile");
					break;

				case "mod_hide_player_profile":
					// Cleared first, so gift and friend commands after this fall to their
					// non-multiplayer branches.
					currentPlayerProfileIndex = -1;
					this.End("end_hide_player_profile");
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_player_profile");
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_canvas", "player_profile");
					break;

				// Same setup as mod_show_player_profile, but it opens the gifts panel instead of
				// the profile panel.
				case "mod_show_gifts_panel":
					args = (object[]) args[1];

					Debug.Log(" INDEX IN GAME " + (int)args[0]);
					Debug.Log(" ALT INDEX  " + MainSettings.AltIndexTranslator((int)args[0], PhotonNetwork.player.ID));
					if (Controller.players[(int) args[0]].PlayerType != PlayerTypes.AI)
					{
						currentPlayerProfileIndex = MainSettings.AltIndexTranslator((int) args[0],
							PhotonNetwork.player.ID);

						SetupPlayerProfileWidgets(
							Controller.players[(int) args[0]],
							Controller.players.IndexOf(Controller.players[(int) args[0]]));

						this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "player_profile");
						this.ParentAdvanced.DoGlobalEvent(this, "on_show_gifts_panel");
					}
					break;

				case "mod_game_menu":
					// The flag is true for any game type other than ONLINE; points are shown with
					// a suffix, e.g. 250 becomes "250 PTS.".
					this.ParentAdvanced.DoGlobalEvent(this, "on_show_game_menu_panel", Controller.game.gameType != GameTypes.ONLINE, Controller.game.bet.ToString(), Controller.game.points + " PTS.");
					break;

				case "mod_game_resume":
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_game_menu_panel");
					break;

				case "mod_game_restart":
					this.Controller.SetActiveLogic("RestartGame");
					break;

				case "mod_game_leave":
					// An online game that has not started is left at once; once it has started,
					// the menu is hidden and a system message is shown instead of leaving.
					if (Controller.game.gameType == GameTypes.ONLINE)
					{
						if (!Controller.game.isStarted)
						{
							Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
							this.Controller.SetActiveLogic("LeaveGame", new object[] {"key"});
						}
						else
						{
							this.ParentAdvanced.DoGlobalEvent(this, "on_hide_game_menu_panel");
							this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_message_panel", "leave_online_game", "system_message_header_4", "system_message_text_4");
						}
					}
					else
					{
						// Offline games switch to LeaveGame without the "key" argument and queue
						// no leave-room request.
						this.Controller.SetActiveLogic("LeaveGame");
					}
					break;

				case "mod_leave_online":
					Controller.photonRequestQueue.Enqueue(new LeaveRoomRequestCmd(Controller));
					this.Controller.SetActiveLogic("LeaveGame", new object[] {"key"});
					break;

				case "mod_continue_online":
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_message_panel");
					break;

				case "mod_refresh_player_profile":
					args = (object[]) args[1];
					// Payload order: local flag, Photon player id, property hashtable, list of
					// changed keys.
					RefreshPlayerProfile((bool) args[0], (int) args[1], (Hashtable) args[2], (List<string>) args[3]);
					break;

				case "mod_send_gift":
					args = (object[]) args[1];

					Debug.Log(currentPlayerProfileIndex);

					// Gifts go to a player only when a profile is open in multiplayer; otherwise
					// the item info shows "context help 0".
					if (currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer)
					{
						// Translated index 0 is sent as 2; 1 and 3 pass unchanged. The rewrite
						// stays in the static field until the profile is hidden.
						if (currentPlayerProfileIndex == 0)
						{
							currentPlayerProfileIndex = 2;
						}

						// The analytics event is logged before the request is queued.
						MainSettings.GA.LogEvent(
							new EventHitBuilder()
								.SetEventCategory("Gifts")
								.SetEventAction("Send gift " + args[0])
						);

						Controller.photonRequestQueue.Enqueue(new SendGiftRequestCmd(Controller, currentPlayerProfileIndex,
							(string)args[0]));
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
					}
					else
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", "context help 0");
					}
					break;

				case "mod_buy_round":
					args = (object[]) args[1];

					if (Controller.MainGameMode == MainGameController.GameMode.Multiplayer)
					{
						MainSettings.GA.LogEvent(
							new EventHitBuilder()
								.SetEventCategory("Gifts")
								.SetEventAction("Buy round " + args[0])
						);

						// Buying a round always targets index 0, whichever profile is open.
						Controller.photonRequestQueue.Enqueue(new SendGiftRequestCmd(Controller, 0, (string)args[0]));
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
					}
					else
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", "context help 0");
					}
					break;

				case "mod_delete_gift":
					args = (object[]) args[1];

					// The gift leaves the local widget first, before and regardless of any server
					// call.
					this.Controller.selfPlayer.Widgets[WidgetTypes.MY_GIFTS].Do("delete", (string)args[0]);

					// Lobby, online lobby and shop delete over HTTP; multiplayer uses a photon
					// request; other modes only remove it locally. args[0] must parse as an int in
					// the first two paths, or int.Parse throws FormatException.
					switch (Controller.MainGameMode)
					{
						case MainGameController.GameMode.Lobby:	
						case MainGameController.GameMode.OnlineLobby:
						case MainGameController.GameMode.Shop:
							RequestDeleteGift(int.Parse((string)args[0]));
							break;

						case MainGameController.GameMode.Multiplayer:
							Controller.photonRequestQueue.Enqueue(new DeleteGiftRequestCmd(Controller, int.Parse((string)args[0])));
							break;
					}

					this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
					break;

				case "mod_add_friend":
					Debug.Log(currentPlayerProfileIndex + " " + Controller.MainGameMode);

					// Relation type 0 adds a friend and 1 blocks. Without an open multiplayer
					// profile, the HTTP request uses offlinePlayer, which SetPlayerInfo creates,
					// so it must already exist.
					if (currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer)
					{
						if (currentPlayerProfileIndex == 0)
						{
							currentPlayerProfileIndex = 2;
						}

						Controller.photonRequestQueue.Enqueue(new OpFriendRequestCmd(Controller, 0, currentPlayerProfileIndex));
					}
					else
					{
						RequestFriend(Controller.offlinePlayer.id, 0);
					}
					break;

				case "mod_block_friend":
					Debug.Log(currentPlayerProfileIndex + " " + Controller.MainGameMode);

					if (currentPlayerProfileIndex > -1 && Controller.MainGameMode == MainGameController.GameMode.Multiplayer)
					{
						if (currentPlayerProfileIndex == 0)
						{
							currentPlayerProfileIndex = 2;
						}

						Controller.photonRequestQueue.Enqueue(new OpFriendRequestCmd(Controller, 1, currentPlayerProfileIndex));
					}
					else
					{
						RequestFriend(Controller.offlinePlayer.id, 1);
					}
					break;

				case "mod_send_item":
					// Here args[1] is the item name, args[2] the recipient id and args[3] a social
					// id used only in the log.
					Debug.Log(" +++ send item " + (string)args[1] + " Id = " + (int)args[2] + " Fb id = " + (string)args[3]);

					if (Controller.MainGameMode == MainGameController.GameMode.Collections)
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
						
						// The count is set to -1 before the server answers; the send_mail_item
						// reply in AnalysisData later sets the server count, or -2 on an
						// unrecognised error.
						Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item", (string) args[1],
							-1);
						Send((int) args[2], (string)args[1]);
					}
					else
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", "context help 1");
					}

					break;

				case "mod_request_item":
					args = (object[]) args[1];

					Debug.Log(" +++ request item");

					// Item requests run only in lobby, online lobby or shop; they open a social
					// app request for the named item.
					if (Controller.MainGameMode == MainGameController.GameMode.Lobby ||
					    Controller.MainGameMode == MainGameController.GameMode.OnlineLobby ||
					    Controller.MainGameMode == MainGameController.GameMode.Shop)
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
						this.ParentAdvanced.DoGlobalEvent(this, "on_fb_app_request", "request", (string)args[0]);
					}
					else
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", "context help 2");
					}
					break;

				case "mod_request_result":
					args = (object[]) args[1];

					Debug.Log(" +++ request result");

					// The AuthType enum value is sent as its integer in req_acc_type.
					Request((string) args[0], (string[]) args[1], (int) Controller.AuthType);
					this.ParentAdvanced.DoGlobalEvent(this, "on_set_context_help", "iteminfo", string.Empty);
					break;

				case "mod_changed_options":
					args = (object[]) args[1];

					// Sound and music changes also raise a mute refresh; every option, including
					// those two, is then stored by passing the whole payload to SetOption.
					if ((string) args[0] == "sound" || (string) args[0] == "music")
					{
						this.ParentAdvanced.DoGlobalEvent(this, "_on_refresh_mute", (string) args[0],
							(bool) args[1]);
					}

					Controller.gameOptions.SetOption(args);
					break;

				case "mod_get_social_profile":
					Debug.Log("mod_get_social_profile");
					args = (object[]) args[1];
					// Payload order: user id, name, avatar URL, auth type as int, list of social
					// friend ids.
					Controller.UserID = (string) args[0];
					Controller.selfPlayer.Name = (string) args[1];
					Controller.selfPlayer.Avatar = (string) args[2];
					Controller.AuthType = (AuthType) (int) args[3];
					Controller.friendsFromSocial = (List<string>) args[4];

					// The last argument is the avatar-changed flag, true here; mod_unbind passes
					// false and init passes the result of its avatar comparison.
					this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info",
						Controller.selfPlayer.Name,
						((BalanceWidget) Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
						((LevelWidget) Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
						Controller.selfPlayer.Avatar, true);
					break;

				case "mod_get_deep_link":
					args = (object[]) args[1];
					Debug.Log("mod_get_deep_link " + (string) args[0]);
					Controller.DeepLinkFriendId = (string) args[0];
					break;

				case "mod_unbind":
					// Local identity is cleared and the lobby refreshed before the unbind request
					// is sent.
					Controller.UserID = string.Empty;
					Controller.selfPlayer.Name = string.Empty;
					Controller.selfPlayer.Avatar = string.Empty;
					Controller.AuthType = AuthType.Custom;
					Controller.friendsFromSocial.Clear();

					this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info",
						Controller.selfPlayer.Name,
						((BalanceWidget) Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
						((LevelWidget) Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
						Controller.selfPlayer.Avatar, false);

					Unbind();
					break;

				case "mod_player_info":
					// The player id is read straight from args[1], with no nested payload.
					PlayerInfo((int) args[1]);
					break;

				case "mod_get_time_bonus":
					Controller.photonRequestQueue.Enqueue(new CollectTimeBonus(Controller));
					break;

				case "mod_refresh_balance":
					args = (object[]) args[1];

					// args[0] is a delta added to the current coin count: 500 coins and a delta of
					// 120 give 620, which is both stored and shown.
					int addBalance =
						((BalanceWidget) Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count + ((int) args[0]);

					this.Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", addBalance);

					this.End("end_pause_timer");
					this.ParentAdvanced.DoGlobalEvent(this, "on_set_balance_effect", addBalance.ToString());
					break;

				case "mod_open_game_invite":
					args = (object[]) args[1];

					// The invite data holds "a", a description, and "p", a colon-separated string
					// whose field 1 is the table key and field 4 the friend id; e.g. "x:t1:y:z:42"
					// gives table "t1" and friend "42". It stays on the controller until declined.
					Controller.additionalData = (Dictionary<string, object>) args[0];

					string description = (string) Controller.additionalData["a"];

					// The table collection is created on demand so GetItem can be called.
					if (Controller.tables == null)
					{
						Controller.tables = new OnlineLobbyItemCollection();
					}

					OnlineLobbyItem item = Controller.tables.GetItem(((string) Controller.additionalData["p"]).Split(':')[1]);
					var friendAvatar = string.Empty;

					// A linear search compares each friend id as text with field 4; if nothing
					// matches, the avatar stays empty.
					for (int i = 0; i < Controller.friendsInfo.Count; i++)
					{
						if (Controller.friendsInfo[i].id.ToString() ==
						    ((string) Controller.additionalData["p"]).Split(':')[4])
						{
							friendAvatar = Controller.friendsInfo[i].avatarUrl;
							break;
						}
					}

					// A true flag asks the player with the invite panel; false starts the
					// invitation at once, as accepting it would.
					if ((bool) args[1])
					{
						this.ParentAdvanced.DoGlobalEvent(this, "on_show_system_invite_panel",
							description, item.Bet.ToString(), item.Points + " PTS.", friendAvatar);
					}
					else
					{
						// A running single or multiplayer table goes through CleanTable; any other
						// mode starts directly with "Invitation".
						switch (Controller.MainGameMode)
						{
							case MainGameController.GameMode.Single:
							case MainGameController.GameMode.Multiplayer:
								this.Controller.SetActiveLogic("CleanTable");
								break;
							default:
								this.Controller.SetActiveLogic("Start", new object[] {"Invitation"});
								break;
						}
					}
					break;

				case "mod_accept_game_invite":
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_invite_panel");
					Debug.Log("this.Controller.MainGameMode = " + Controller.MainGameMode);

					// Accepting does nothing once a decline has cleared the invite data.
					if (Controller.additionalData != null)
					{
						switch (Controller.MainGameMode)
						{
							case MainGameController.GameMode.Single:
							case MainGameController.GameMode.Multiplayer:
								this.Controller.SetActiveLogic("CleanTable");
								break;
							default:
								this.Controller.SetActiveLogic("Start", new object[] {"Invitation"});
								break;
						}
					}
					break;

				case "mod_decline_game_invite":
					Controller.additionalData = null;
					this.ParentAdvanced.DoGlobalEvent(this, "on_hide_system_invite_panel");
					break;

				case "mod_sorting_melds":
					args = (object[]) args[1];
					Debug.Log("mod_sorting_melds " + (int) args[0] + " this.Controller.game.isStarted" + Controller.game.isStarted);
					// Sorting is ignored while the game has not started, unless the current logic
					// is "Deal".
					if (!Controller.game.isStarted && Controller.LogicName != "Deal")
					{
						return;
					}

					Controller.round.playerSort = (int) args[0];
					// Container 2 holds the local hand; it is replaced by the sorted list, and the
					// mode is kept in round.playerSort.
					Controller.logicContainers[2].HandCards = Controller.spadesController.Sorting(Controller.logicContainers[2].HandCards, (int) args[0], null);
					Debug.Log(string.Join(", ", Controller.logicContainers[2].HandCards.Select(x => x.CardId).ToArray()));
					this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_cards_id", Controller.logicContainers[2].HandCards);

					// The sorting step ends only when the payload has exactly one element; a
					// longer payload sorts without ending it.
					if (args.Length == 1)
					{
						this.End("end_sorting_melds");
					}
					break;
			}
		}

		/// <summary>
		/// Fills the profile UI with a series of events: main panel, statistics, gifts, collections
		/// and rewards. indexPlayer is -1 for an offline player and 0 for self. The gift panel
		/// pairs the viewed player's SEND_GIFTS with the local player's balances. Statistics
		/// widgets are optional; every other key is indexed directly, so it must be present.
		/// </summary>
		private void SetupPlayerProfileWidgets(IPlayer player, int indexPlayer)
		{
			this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_pp_main_panel",
				player.Name,
				player.Avatar,
				new List<IWidget>
				{
					player.Widgets[WidgetTypes.LEVEL],
					player.Widgets[WidgetTypes.BALANCE_COINS],
					player.Widgets[WidgetTypes.BALANCE_DIAMONDS],
					player.Widgets[WidgetTypes.TOP_RING],
					player.Widgets[WidgetTypes.MY_GIFTS],
					player.Widgets[WidgetTypes.ADD_FRIEND]
				},
				indexPlayer,
				player.PlayerType == PlayerTypes.SELF);

			var statisticsWidgets = new List<IWidget>();

			if (player.Widgets.ContainsKey(WidgetTypes.STATISTICS_LOCAL))
			{
				statisticsWidgets.Add(player.Widgets[WidgetTypes.STATISTICS_LOCAL]);
			}

			if (player.Widgets.ContainsKey(WidgetTypes.STATISTICS_ONLINE))
			{
				statisticsWidgets.Add(player.Widgets[WidgetTypes.STATISTICS_ONLINE]);
			}

			this.ParentAdvanced.DoGlobalEvent(this, "on_set_statistics_widgets", statisticsWidgets,
				player.PlayerType == PlayerTypes.SELF);

			this.ParentAdvanced.DoGlobalEvent(this, "on_set_send_gifts_widgets",
				player.Widgets[WidgetTypes.SEND_GIFTS],
				Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS],
				Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_DIAMONDS]);

			this.ParentAdvanced.DoGlobalEvent(this, "on_set_collections_widgets",
				player.Widgets[WidgetTypes.ITEM_COLLECTIONS]);

			this.ParentAdvanced.DoGlobalEvent(this, "on_set_rewards_widgets",
				player.Widgets[WidgetTypes.REWARD_RINGS],
				player.Widgets[WidgetTypes.REWARD_CUPS]);
		}

		private void RefreshPlayerProfile(bool isLocal, int id, Hashtable properties, List<string> propertiesKey)
		{
			// Maps a Photon player id to a seat index, then moves seat 2 to 0; a translated index
			// of 2 refreshes players[0].
			Debug.Log("RefreshPlayerProfile " + isLocal + " " + MainSettings.IndexTranslator(id, PhotonNetwork.player.ID));

			int playerIndex = MainSettings.IndexTranslator(id, PhotonNetwork.player.ID);

			if (playerIndex == 2)
			{
				playerIndex = 0;
			}

			Controller.players[playerIndex].Refresh(properties, propertiesKey, Controller);
		}

		/// <summary>
		/// Creates offlinePlayer on first use, or updates its name and avatar, then refreshes it
		/// from the whole JSON object and shows its profile with index -1.
		/// </summary>
		private void SetPlayerInfo(JsonData player)
		{
			if(Controller.offlinePlayer == null)
			{
				Controller.offlinePlayer = new OfflinePlayer((string) player["username"], (string)player["avatar"]);
			}
			else
			{
				Controller.offlinePlayer.Name = (string) player["username"];
				Controller.offlinePlayer.Avatar = (string)player["avatar"];
			}

			Controller.offlinePlayer.Refresh(player);

			SetupPlayerProfileWidgets(Controller.offlinePlayer, -1);
			this.ParentAdvanced.DoGlobalEvent(this, "on_show_canvas", "player_profile");
			this.ParentAdvanced.DoGlobalEvent(this, "on_show_player_profile");
		}

		/// <summary>
		/// Each request builder sends a dictionary holding "cmd" and the device id as "uid" through
		/// "on_afapi_request" as a POST; the event name matches the cmd except for the leaderboard
		/// request.
		/// </summary>
		private void Request(string item_name, string[] ids, int acc_type)
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "request_item");
			values.Add("uid", Controller.DeviceId);
			values.Add("req_acc_type", acc_type);
			values.Add("req_acc_ids", ids);
			values.Add("item_name", item_name);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "request_item", values, "POST");
		}

		/// <summary>
		/// The send_mail_item reply is handled in AnalysisData, which sets the item count shown by
		/// the collections widget.
		/// </summary>
		private void Send(int id, string item_name)
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "send_mail_item");
			values.Add("uid", Controller.DeviceId);
			values.Add("rec_id", id);
			values.Add("item_name", item_name);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "send_mail_item", values, "POST");
		}

		/// <summary>
		/// Its cmd "around" is the one handled by the leaderboard case in AnalysisData.
		/// </summary>
		private void RequestLeaderboard()
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "around");
			values.Add("uid", Controller.DeviceId);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "leaderboard_around", values, "POST");
		}

		/// <summary>
		/// Called only from lobby, online lobby and shop modes; multiplayer deletes through a
		/// photon request instead.
		/// </summary>
		private void RequestDeleteGift(int giftId)
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "remove_gift");
			values.Add("uid", Controller.DeviceId);
			values.Add("gift_id", giftId);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "remove_gift", values, "POST");
		}

		/// <summary>
		/// rel_type is 0 to add and 1 to block; an OK reply resets the offline player's ADD_FRIEND
		/// widget.
		/// </summary>
		private void RequestFriend(int req_id, int rel_type)
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "friend_request");
			values.Add("uid", Controller.DeviceId);
			values.Add("req_id", req_id);
			values.Add("rel_type", rel_type);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "friend_request", values, "POST");
		}

		/// <summary>
		/// Sent after the local identity has been cleared by mod_unbind.
		/// </summary>
		private void Unbind()
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "unbind");
			values.Add("uid", Controller.DeviceId);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "unbind", values, "POST");
		}

		/// <summary>
		/// An OK reply opens the returned player's profile through SetPlayerInfo.
		/// </summary>
		private void PlayerInfo(int player_id)
		{
			var values = new Dictionary<string, object>();
			values.Add("cmd", "player_info");
			values.Add("uid", Controller.DeviceId);
			values.Add("player_id", player_id);

			this.ParentAdvanced.DoGlobalEvent(this, "on_afapi_request", "player_info", values, "POST");
		}

		/// <summary>
		/// Switches on the reply's "cmd", then on "status" "OK" or "ERR"; other commands and
		/// statuses do nothing. Fields are read with explicit LitJson casts, so a missing or
		/// differently typed field throws.
		/// </summary>
		private void AnalysisData(JsonData data)
		{
			switch ((string) data["cmd"])
			{
				case "init":
					switch ((string) data["status"])
					{
						case "OK":
							Controller.selfPlayer.Name = (string) data["username"];
							Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh",
								(int) data["balance"]);

							Controller.selfPlayer.Widgets[WidgetTypes.LEVEL].Do("refresh", (int) data["exp"]);

							bool isNewAvatar = false;

							// Compared before the avatar is overwritten, so the lobby reloads the
							// image only when it changed.
							if (Controller.selfPlayer.Avatar != (string) data["avatar"])
							{
								isNewAvatar = true;
							}

							Controller.selfPlayer.Avatar = (string) data["avatar"];

							this.ParentAdvanced.DoGlobalEvent(this, "on_refresh_lobby_player_info",
								Controller.selfPlayer.Name,
								((BalanceWidget) Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS]).Count.ToString(),
								((LevelWidget) Controller.selfPlayer.Widgets[WidgetTypes.LEVEL]).Level.ToString(),
								Controller.selfPlayer.Avatar, isNewAvatar);

							// A pending daily bonus starts the timer at 0; otherwise the server's
							// bonus_timer value is used.
							if ((bool)data["daily_bonus"])
							{
								this.ParentAdvanced.DoGlobalEvent(this, "on_daily_bonus_start_timer", 0);
							}
							else
							{
								this.ParentAdvanced.DoGlobalEvent(this, "on_daily_bonus_start_timer", (int)data["bonus_timer"]);
							}
							
							// new_notification must hold at least three integer counts.
							this.ParentAdvanced.DoGlobalEvent(this, "on_lobby_notifiations_refresh",
								(int) data["new_notification"][0], (int) data["new_notification"][1],
								(int) data["new_notification"][2]);

							Controller.AdEnable = (bool) data["ad_enable"];
							Controller.offers.SetOffer((int) data["offer"]);
							// The player is saved, and the leaderboard request that follows makes
							// every successful init also refresh the leaderboard.
							Controller.SaveSelfPlayer();
							RequestLeaderboard();
							break;

						case "ERR":
							Debug.Log("Lobby Info ERRRR");
							break;
					}
					break;

				case "send_mail_item":
					switch ((string) data["status"])
					{
						case "OK":
							this.ParentAdvanced.DoGlobalEvent(this, "on_fb_app_request", "send", (string) data["acc_id"]);
							// On success the social send is raised for acc_id and the item count
							// is set to the server value.
							Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item", (string) data["item_name"], (int) data["item_count"]);
							break;

						case "ERR":
							switch ((string) data["msg"])
							{
								// For these two known errors the server's count replaces the -1
								// set when sending; any other error sets -2.
								case "item not sended":
								case "item not found":
									Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",
										(string) data["item_name"], (int) data["item_count"]);
									break;

								default:
									Controller.selfPlayer.Widgets[WidgetTypes.ITEM_COLLECTIONS].Do("set_count_item",
										(string) data["item_name"], -2);
									break;
							}
							break;
					}
					break;

				case "request_item":
					break;

				case "around":
					switch ((string) data["status"])
					{
						case "OK":
							// Both lists are cleared so the reply fully replaces any earlier data.
							Controller.topLeaderboard.Clear();
							Controller.scoresLeaderboard.Clear();
							// Rows are highlighted by comparing rank numbers.
							var username = (string) data["player"]["username"];
							var playerRank = (int) data["player"]["rank"];
							JsonData top = data["top"];
							for (int i = 0; i < top.Count; i++)
							{
								Controller.topLeaderboard.Add(new LeaderboardItemModel((int) top[i]["id"], (int) top[i]["rank"],
									(int) top[i]["score"], (string) top[i]["username"],
									(string) top[i]["avatar"],
									(int) top[i]["exp"],
									(int) top[i]["rank"] == playerRank ? true : false));
							}

							JsonData scores = data["scores"];
							for (int i = 0; i < scores.Count; i++)
							{
								// Score rows whose rank is already in the top list are skipped:
								// with top ranks 1 to 10 and scores 9 to 13, only 11 to 13 are
								// added.
								if (!Controller.topLeaderboard.ContaiansByPlace((int) scores[i]["rank"]))
								{
									Controller.scoresLeaderboard.Add(new LeaderboardItemModel((int) scores[i]["id"],
										(int) scores[i]["rank"],
										(int) scores[i]["score"], (string) scores[i]["username"],
										(string) scores[i]["avatar"],
										(int)scores[i]["exp"],
										(int) scores[i]["rank"] == playerRank ? true : false));
								}
							}

							// Saved once, after both lists are filled.
							Controller.SaveLeaderboard();
							break;

						case "ERR":
							
							break;
					}
					break;

				case "receipt":
					string transactionId = (string) data["transactionId"];
					Debug.Log(transactionId);
					switch ((string) data["status"])
					{
						case "OK":
							// The reply carries the absolute balance, not a delta, so it replaces
							// the coin count directly.
							int balance = (int) data["balance"];

							Controller.selfPlayer.Widgets[WidgetTypes.BALANCE_COINS].Do("refresh", balance);
							this.ParentAdvanced.DoGlobalEvent(this, "on_set_balance_effect", balance.ToString());

							Controller.receipts.RemoveByTransactionId(transactionId);
							Controller.SaveReceipts();
							break;

						case "ERR":
							string message = (string) data["msg"];
							// Only these two messages drop the stored receipt; any other error
							// keeps it.
							if ((message == "Not valid receipt") || (message == "Invalid signature"))
							{
								Controller.receipts.RemoveByTransactionId(transactionId);
								Controller.SaveReceipts();
							}
							break;
					}
					break;

				case "player_info":
					switch ((string) data["status"])
					{
						case "OK":
							SetPlayerInfo(data["player"]);
							break;

						case "ERR":
							Debug.Log("Error player info");
							break;
					}
					break;

				case "friend_request":
					switch ((string) data["status"])
					{
						case "OK":
							// Only the HTTP path reaches here, and that path is used with
							// offlinePlayer, so its widget is the one updated.
							Controller.offlinePlayer.Widgets[WidgetTypes.ADD_FRIEND].Do("refresh", false);
							break;

						case "ERR":
							Debug.Log("Error friend request");
							break;
					}
					break;
			}
		}

		/// <summary>
		/// Only "response_jsonrpc" passes its JsonData in args[1] to AnalysisData; both error
		/// variants are just logged.
		/// </summary>
		public override void Response(params object[] args)
		{
			switch ((string) args[0])
			{
				case "response_jsonrpc_error":
					Debug.Log("response_jsonrpc_error");
					break;

				case "response_jsonrpc_rpcerror":
					Debug.Log("response_jsonrpc_rpcerror");
					break;

				case "response_jsonrpc":
					Debug.Log("response_jsonrpc");
					AnalysisData((JsonData) args[1]);
					break;

				default:
					break;
			}
		}
	}
}
