/*
 * Connects the game to Photon and carries traffic both ways. Each frame, Update takes one
 * IRequestCmd from the controller's photonRequestQueue and turns it into a Photon call: a connect,
 * a lobby or room operation, a property change, a raised event or a custom operation. Replies come
 * back through the PunClient callbacks, the pipe-separated strings in ServerResponse and the
 * raised events in OnEventCallHandler. These are either raised as OnResult events or pushed into
 * the controller's response queues. A keep-alive counter in Update disconnects the client when too
 * many sends go unanswered. Init must run first so that mgc is set; until then, Update does only
 * the keep-alive work.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using ru.evrevex.spades.helpers;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonMultiplayerController : GameComponentBase, IGameComponent {
	private PunClient punClient;
	private MainGameController mgc;

	/// <summary>
	/// Last status reported by PunClient. It decides whether "main_connect" reconnects and whether
	/// the reconnect commands start their coroutines.
	/// </summary>
	private bool _isConnected;

	/// <summary>
	/// Seconds since the last keep-alive step. It is compared against pingInterval, which Init sets
	/// to 2.5.
	/// </summary>
	private float pingTimeout;
	private float pingInterval;

	private readonly int MaxPongDrop = 3;
	/// <summary>
	/// Number of keep-alive sends not yet answered by "end_ping_response". Reaching MaxPongDrop
	/// forces a disconnect.
	/// </summary>
	private int pongCtr;
	
	public override event DLogicEvent OnResult;

	// Use this for initialization
	void Start () {
		Debug.Log(PhotonNetwork.networkingPeer.TimePingInterval);
		Debug.Log(PhotonNetwork.networkingPeer.DisconnectTimeout);
		Debug.Log(PhotonNetwork.networkingPeer.SentCountAllowance);
		Debug.Log(PhotonNetwork.networkingPeer.QuickResendAttempts);
		// Subscribes to the PunClient on the same GameObject and to the global Photon event hook,
		// so all inbound traffic goes through the handlers below.
		punClient = this.GetComponent<PunClient>();
		punClient.OnConnectStatusChanged += HandleOnConnectStatusChanged;
		punClient.OnDataReceived += HandleOnDataReceived;
		punClient.OnPlayerPropertiesChanged += HandleOnPlayerPropertiesChanged;
		punClient.OnCustomOperationResponseReceived += HandleOnCustomOperationResponseReceived;
		PhotonNetwork.OnEventCall += this.OnEventCallHandler;
	}

	/// <summary>
	/// args[0] is the reply name and the remaining slots depend on it. The casts assume the exact
	/// shape for each name; any name not listed expects (bool, string).
	/// </summary>
	private void HandleOnCustomOperationResponseReceived(object[] args) {
		string cmd = (string)args[0];
		switch (cmd) {
			case "end_claim_reward":
				OnResult(this, new LogicEventArgs(cmd, (bool)args[1], (int)args[2], (int[])args[3], (int[])args[4]));
				break;
			case "end_get_onlinelobby_info":
				OnResult(this, new LogicEventArgs(cmd, (bool)args[1], (int)args[2], (int)args[3], (int)args[4], (string)args[5]));
				break;
			case "end_op_friends":
				Debug.Log(((bool)args[1]) + " " + ((int)args[2]));
				if ((bool)args[1]) {
					mgc
						.players[MainSettings.IndexTranslator((int)args[2], PhotonNetwork.player.ID)]
						.Widgets[WidgetTypes.ADD_FRIEND]
						.Do("refresh", false);
				}
				break;
			case "end_ping_response":
				// A reply resets both keep-alive counters, so the next forced disconnect needs
				// MaxPongDrop more unanswered sends.
				pingTimeout = 0;
				pongCtr = 0;
				break;
			default:
				OnResult(this, new LogicEventArgs(cmd, (bool)args[1], (string)args[2]));
				break;
		}
	}

	private void HandleOnDataReceived(object[] args) {
		ServerResponse((string)args[0]);
	}

	private void HandleOnPlayerPropertiesChanged(object[] args) {

		OnResult(this, new LogicEventArgs(
											"mod_refresh_player_profile",
											(bool)args[0],
											(int)args[1],
											(Hashtable)args[2],
											(List<string>)args[3]
										)
			);	
	}

	private void HandleOnConnectStatusChanged(object[] args) {
		Debug.Log("HandleOnConnectStatusChanged " + (bool)args[0]);
		// On disconnect, "ready" is set to null, the value the room_full branch checks for. On
		// connect, the keep-alive counters restart.
		_isConnected = (bool)args[0];
		this.OnResult(this, new LogicEventArgs("photon_connected", _isConnected));
		if(!_isConnected){ 
			Hashtable hash = new Hashtable();
			hash.Add("ready", null);
			PhotonNetwork.SetPlayerCustomProperties(hash);
		}else{
			pingTimeout = 0;
			pongCtr = 0;
		}
	}

	// Update is called once per frame
	void Update () {
		// Keep-alive runs only while connected and in a room or lobby. With interval 2.5 and
		// MaxPongDrop 3 and no replies, sends happen at 2.5, 5 and 7.5 seconds, raising pongCtr to
		// 3. At 10 seconds the disconnect branch runs.
		if(PhotonNetwork.connectionState == ConnectionState.Connected && (PhotonNetwork.networkingPeer.State == ClientState.Joined || PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby )){
			pingTimeout += UnityEngine.Time.deltaTime;
			if(pingTimeout >= pingInterval){
				if(pongCtr >= MaxPongDrop){
					Debug.LogError("[" + DateTime.Now.TimeOfDay.ToString() + "]: PING DC: " + pongCtr);
					pongCtr = 0;
					PhotonNetwork.Disconnect();
				}else{
					PhotonNetwork.networkingPeer.OpCustom((byte)249, new Dictionary<byte, object> { }, true);
					pongCtr++;
				}
				
				// The timer resets after both a send and a disconnect, so each step waits a full
				// interval.
				pingTimeout = 0;
			}
		}
		// At most one queued command is handled per frame, so a burst of commands is spread over
		// several frames.
		if (mgc != null && mgc.photonRequestQueue != null && mgc.photonRequestQueue.Count > 0) {
			IRequestCmd cmd = mgc.photonRequestQueue.Dequeue();
			Debug.Log(cmd.Cmd);
			switch (cmd.Cmd) {
				case "main_connect":
					// When already connected, the connected event is raised again instead of
					// reconnecting, and the return skips the rest of this frame's work.
					if (_isConnected) {
						pingTimeout = 0;
						pongCtr = 0;
                        OnResult(this, new LogicEventArgs("photon_connected", true));
						return;
					}
					// The device id is used as the Photon authentication user before connecting
					// with the game version code.
					PhotonNetwork.AuthValues = new AuthenticationValues(mgc.DeviceId);
					PhotonNetwork.ConnectUsingSettings(MainSettings.gameVersionCode);
					break;
				case "reconnect":
					if (!_isConnected) {
						StartCoroutine(TryReconnect());
					}
					break;
				case "reconnect_and_rejoin":
					if (!_isConnected) {
						StartCoroutine(TryReconnectAndRejoin());
					}
					break;
				case "join_lobby":
					TypedLobby typedLobby = new TypedLobby("ginrummy", LobbyType.SqlLobby);
					PhotonNetwork.JoinLobby(typedLobby);
					break;
				case "create_room":
					RoomOptions opt = new RoomOptions() { 
						MaxPlayers = 2
					};
					
					// The string from ToRequest is split again here. For example,
					// "create_room|100|1" gives bet 100 and mode true; any mode other than 0
					// counts as true.
					int bet = int.Parse(cmd.ToRequest().Split('|')[1]);
					bool mode = (int.Parse(cmd.ToRequest().Split('|')[2]) == 0) ? false : true;

					opt.customRoomProperties = new Hashtable() { { "C0", bet }, { "C1", mode }, { "logicName", "ginrummy" } };
					// Only C0 and C1 are shown in the lobby, which lets the join_room SQL filter
					// match rooms on C0, the bet.
					opt.customRoomPropertiesForLobby = new string[] { "C0", "C1" };
					PhotonNetwork.CreateRoom(string.Empty, opt, PhotonNetwork.lobby);
					break;
				case "join_room":
					string sqlLobbyFilter = "C0 = " + cmd.ToRequest().Split('|')[1];

					// Expects 2 players and matches rooms whose C0 equals the requested bet.
					PhotonNetwork.JoinRandomRoom(new Hashtable(){{"cacheIndex",2}},2,MatchmakingMode.RandomMatching, PhotonNetwork.lobby, sqlLobbyFilter, null);
					break;
				case "connect_room":
					PhotonNetwork.JoinRoom(cmd.ToRequest().Split('|')[1]);
					break;
				case "player_ready":
					Debug.Log("player_ready");
					Hashtable propsToSet = new Hashtable();
					propsToSet.Add("ready", true);
					PhotonNetwork.SetPlayerCustomProperties(propsToSet);
					break;
				case "sync":
					// Raises event 12 with no content, sent only to actor number 0.
					RaiseEventOptions raiseEventOptions = new RaiseEventOptions() { TargetActors = new int[] { 0 } };
					PhotonNetwork.RaiseEvent(12, null, true, raiseEventOptions);
					break;
				case "leave_room":
					Debug.Log("PhotonNetwork.inRoom = " + PhotonNetwork.inRoom);
					if (PhotonNetwork.inRoom){ 
						PhotonNetwork.LeaveRoom();
					}
					// "ready" is cleared whether or not a room was actually left.
					Hashtable hash = new Hashtable();
					hash.Add("ready", null);
					PhotonNetwork.SetPlayerCustomProperties(hash);
					break;
				default:
					// Any command name not handled above goes to DoRaiseEvent, which expects a
					// numeric Cmd.
					DoRaiseEvent(cmd);
					break;
			}
		}
	}

	public void Init(params object[] args) {
		// The single parameter is itself an object array whose first element is the
		// MainGameController.
		args = (object[])args[0];
		mgc = (MainGameController)args[0];

		pongCtr = 0;
		pingTimeout = 0;
		pingInterval = 2.5f;
	}

	void OnApplicationQuit() {
	}

	void OnApplicationPause(bool pauseStatus) {
	}

	public void ServerResponse(string response) {
		try {
			if(response == null){
				Debug.LogError("WTF SHIT");
			}
			// The response has the form "name|field1|field2…". A branch that reads a field beyond
			// the end throws, and the catch at the bottom logs the exception, so no event is
			// raised.
			string[] items = response.Split('|');

			string cmd = items[0];
			string param1 = string.Empty;

			if (items.Length > 1) {
				param1 = items[1];
			}
			switch (cmd) {
				case "join_lobby":
					if (items[1] == "1") {
						OnResult(this, new LogicEventArgs("end_joined_lobby", true));
					}
					break;
				case "join_room":
					if (items[1] == "1") {
						OnResult(this, new LogicEventArgs("end_joined_room", true));
					} else {
						OnResult(this, new LogicEventArgs("end_joined_room", false));
					}
					break;
				case "player_connected":
					Debug.Log(int.Parse(items[1]));
					// The five fields are forwarded with "ready_off" inserted as the fourth
					// argument. The player_connected_extra branch sends the same fields with
					// "active" instead.
					OnResult(this, new LogicEventArgs(
						"on_refresh_player_panel",
						(int.Parse(items[1])),
						items[2],
						"ready_off",
						items[3],
						items[4],
						items[5]
						));
					break;
				case "player_connected_extra":
					OnResult(this, new LogicEventArgs(
						"on_refresh_player_panel",
						(int.Parse(items[1])),
						items[2],
						"active",
						items[3],
						items[4],
						items[5]
						));
					break;
				case "player_ready":
					OnResult(this, new LogicEventArgs("on_refresh_player_panel", (int.Parse(items[1])), string.Empty, "ready_on"));
					break;
				case "player_inactive":
					OnResult(this, new LogicEventArgs("on_refresh_player_panel", (int.Parse(items[1])), TextManager.GetString("DISCONNECT..."), "inactive"));
					break;
				case "player_disconnected":
					if (mgc.game != null && mgc.game.isStarted) {
						// Once a game has started, the slot is shown as a computer player. For
						// example, items[1] "1" gives the label COMPUTER text followed by " 2".
						OnResult(this, new LogicEventArgs("on_refresh_player_panel", int.Parse(items[1]), TextManager.GetString("COMPUTER") + " " + (int.Parse(items[1])+1), "ai"));
					} else {
						OnResult(this, new LogicEventArgs("on_refresh_player_panel", int.Parse(items[1]), TextManager.GetString("WAITING..."), "waiting"));
					}
					// The gift display for that slot is hidden whether or not the game has
					// started.
					OnResult(this, new LogicEventArgs("on_hide_gift", int.Parse(items[1])));
					break;
				case "room_full":
					if (items[1] == "1") {
						Debug.Log("ID = " + PhotonNetwork.player.ID + " ready = " + PhotonNetwork.player.allProperties["ready"]);
						for (int i = 0; i < PhotonNetwork.playerList.Length; i ++ ) {
							// A "true" room_full response is queued only while the local player
							// has not set "ready", one entry for each match in the player list.
							if (PhotonNetwork.playerList[i].ID == PhotonNetwork.player.ID && PhotonNetwork.playerList[i].allProperties["ready"] == null) {
								mgc.photonResponseQueue.Enqueue(new PhotonResponse() { nameEvent = "room_full", content = new object[] { true } });
							}
						}
					} else {
						mgc.photonResponseQueue.Enqueue(new PhotonResponse() { nameEvent = "room_full", content = new object[] { false } });
					}
					break;
				case "error_response":
					// For these two codes, the last command id is stepped back and the entry
					// stored under lastCmdId (read after SetLastId) is removed. It then returns
					// without raising any event.
					if (items[1] == "5002" || items[1] == "5006") {
						mgc.requestCmdCollection.SetLastId(mgc.requestCmdCollection.lastCmdId - 1);
						mgc.requestCmdCollection.Remove(mgc.requestCmdCollection.lastCmdId);
						return;
					}
					OnResult(this, new LogicEventArgs("photon_error_response", items[1]));
					break;
				case "photon_player_connected":
					OnResult(this, new LogicEventArgs("end_photon_player_connected"));
					break;
			}
		} catch (NullReferenceException ex) {
			Debug.LogException(ex);
		} catch (Exception ex) {
			Debug.LogException(ex);
		}
	}

	void OnEventCallHandler(byte eventCode, object content, int senderId) {

		Debug.Log(string.Format("Network OnEvent - code: {0}, content_type: {1}, senderId: {2}.", eventCode, (content != null) ? content.GetType().ToString() : "null", senderId));

		// Every event is read as a Hashtable that must hold an int under key 205. That value is
		// stored in cacheSliceIndex before the switch, for every event code.
		Hashtable data = (Hashtable)content;
		
		foreach (DictionaryEntry e in data) {
			Debug.Log(string.Format("Key: {0}, Value: {1}", e.Key, e.Value));
		}
		Debug.Log("SLICE INDEX = " + data[(byte)205]);
		MainSettings.cacheSliceIndex = (int)data[(byte)205];
		switch (eventCode) {
			case 12:
				OnResult(this, new LogicEventArgs("photon_sync_response", data));
				break;
			case 30:
				for(var ii = 0; ii < ((string[])data[0]).Length; ii++){
					Debug.Log(((string[])data[0])[ii]);
				}
				// Builds a full online deck, then moves its first 10 cards into hand 1 and the
				// next 10 into hand 2. Remove deletes the first equal card from the deck.
				List<string> deck = DeckFactory.CreateOnlineStringDeck();
				Dictionary<int, List<string>> hands = new Dictionary<int, List<string>>();
				for (int i = 1; i <= 2; i++) {
					hands[i] = deck.Take(10).ToList<string>();
					foreach (string card in hands[i]) {
						deck.Remove(card);
					}
				}
				// Hand 2 is then overwritten card by card from data[0], so data[0] must hold at
				// least as many entries as the hand, which is 10 here.
				for (int i = 0; i < hands[2].Count; i++) {
					hands[2][i] = ((string[])data[0])[i];
				}
				List<string> discard = ((string[])data[2]).ToList<string>();
				// After the 20 dealt cards, one more card is dropped from the front of the deck.
				deck.RemoveAt(0);
				// The leader and the started flag are set before the deal and "started_game"
				// entries are queued for the controller to read.
				mgc.game.leader = MainSettings.IndexTranslator((int)data[1], PhotonNetwork.player.ID);
				mgc.game.isStarted = true;
				Debug.LogError("30 command");
				mgc.dealResponseQueue.Enqueue(new DealResponse {
					deck = deck,
					hands = hands,
					discard = discard
				});
				mgc.photonResponseQueue.Enqueue(new PhotonResponse() { nameEvent = "started_game", content = new object[] { true } });
				break;
			case 10:
				// Event 10 carries a subcode in key 0 and a payload Hashtable in key 1. Subcodes
				// 11, 12 and 31 also carry a command id in key 2.
				switch((int)data[(byte)0]){
					case 11:
						Hashtable innerHash = (Hashtable)(data[(byte)1]);
						// When IndexTranslator returns 2 for the sender, the command id restarts.
						// For example, id 7 sets lastCmdId to 0, then calls IncLastId(8).
						if (MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID) == 2) {
							mgc.requestCmdCollection.lastCmdId = 0;
							mgc.requestCmdCollection.IncLastId((int)data[(byte)2] + 1);
						}
						string cardId = (string)innerHash[(byte)0];
						// The local player's own draw of card "0" is skipped. For other players,
						// "0" is queued as "0T".
						if (senderId == PhotonNetwork.player.ID && (string)innerHash[(byte)0] == "0") {
							return;
						}
						mgc.drawResponseQueue.Enqueue(new DrawResponse {
							playerId = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID),
							cardId = cardId != "0" ? cardId : "0T"
						});
						break;
					case 12:
						innerHash = (Hashtable)data[(byte)1];
						if (MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID) == 2) {
							mgc.requestCmdCollection.lastCmdId = 0;
							mgc.requestCmdCollection.IncLastId((int)data[(byte)2] + 1);
						}
						mgc.discardResponseQueue.Enqueue(new DiscardResponse {					
							playerId = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID),
							cardId = (string)innerHash[(byte)0],
							action = (string)innerHash[(byte)1]
						});
						break;
					case 13:
						innerHash = (Hashtable)data[(byte)1];

						// The knock result is keyed by the raw Photon player ID. ID 2 takes keys
						// 2–5 and 7–12 in order. ID 1 swaps each player pair, so player1_melds
						// comes from key 3, player2_melds from key 2, and so on. Any other ID
						// queues nothing.
						if (PhotonNetwork.player.ID == 2) {
							mgc.knockResponseQueue.Enqueue(
								new KnockResponse {
									knocker_id = MainSettings.IndexTranslator((int)innerHash[(byte)0], PhotonNetwork.player.ID),
									knock_type = (string)innerHash[(byte)1],
									player1_melds = MainSettings.ConvertMelds((string[])innerHash[(byte)2]),
									player2_melds = MainSettings.ConvertMelds((string[])innerHash[(byte)3]),
									player1_deadwood_cards = ((string[])innerHash[(byte)4]).ToList<string>(),
									player2_deadwood_cards = ((string[])innerHash[(byte)5]).ToList<string>(),
									layoff_cards = ((string[])innerHash[(byte)6]).ToList<string>(),
									player1_deadwood_count = (int)innerHash[(byte)7],
									player2_deadwood_count = (int)innerHash[(byte)8],
									player1_round_points = (int)innerHash[(byte)9],
									player2_round_points = (int)innerHash[(byte)10],
									player1_game_score = (int)innerHash[(byte)11],
									player2_game_score = (int)innerHash[(byte)12]
								}
							);
						} else if (PhotonNetwork.player.ID == 1) {
							mgc.knockResponseQueue.Enqueue(
								new KnockResponse {
									knocker_id = MainSettings.IndexTranslator((int)innerHash[(byte)0], PhotonNetwork.player.ID),
									knock_type = (string)innerHash[(byte)1],
									player1_melds = MainSettings.ConvertMelds((string[])innerHash[(byte)3]),
									player2_melds = MainSettings.ConvertMelds((string[])innerHash[(byte)2]),
									player1_deadwood_cards = ((string[])innerHash[(byte)5]).ToList<string>(),
									player2_deadwood_cards = ((string[])innerHash[(byte)4]).ToList<string>(),
									layoff_cards = ((string[])innerHash[(byte)6]).ToList<string>(),
									player1_deadwood_count = (int)innerHash[(byte)8],
									player2_deadwood_count = (int)innerHash[(byte)7],
									player1_round_points = (int)innerHash[(byte)10],
									player2_round_points = (int)innerHash[(byte)9],
									player1_game_score = (int)innerHash[(byte)12],
									player2_game_score = (int)innerHash[(byte)11]
								}
							);
						}
						break;
					case 31:
						innerHash = (Hashtable)data[(byte)1];
						if (MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID) == 2) {
							mgc.requestCmdCollection.lastCmdId = 0;
							mgc.requestCmdCollection.IncLastId((int)data[(byte)2] + 1);
						}
						// Subcode 31 always queues the draw for player index 2, whoever sent it.
						mgc.drawResponseQueue.Enqueue(new DrawResponse { playerId = 2, cardId = (string)innerHash[(byte)0] });
						break;
				}
				break;
			case 50:
				foreach (DictionaryEntry e in data) {
					Debug.Log(string.Format("Key: {0}, Value: {1}", e.Key, e.Value));
				}
				Debug.Log("this.mgc.achievements.Count = " + mgc.achievements.Count);

				mgc.achievements.Enqueue(new LevelAchievementItem("level", (int)data[(byte)10], (int)data[(byte)5]));
				// When key 9 reports more wins than the current game records, that count is shown.
				// Otherwise, if the key 7 flag is set, the required count is shown as its value.
				// The flag also adds the ring item below.
				if ((int)data[(byte)9] > mgc.tables.currentGame.CurrentVictories) {
					mgc.achievements.Enqueue(new CurrentWinAchievementItem("wins", (int)data[(byte)9], mgc.tables.currentGame.RequiredVictories));
				}else if((bool)data[(byte)7]){
					mgc.achievements.Enqueue(new CurrentWinAchievementItem("wins", mgc.tables.currentGame.RequiredVictories, mgc.tables.currentGame.RequiredVictories));
				}
				if ((int)data[(byte)3] > 0) {
					mgc.achievements.Enqueue(new RewardAchievementItem("reward", (int)data[(byte)3]));
				}
				if ((int)data[(byte)6] > 0) {
					mgc.achievements.Enqueue(new XpAchievementItem("xp", (int)data[(byte)6]));
				}

				mgc.achievements.Enqueue(new RatingAchievementItem("rating", (int)data[(byte)4]));

				if ((bool)data[(byte)7]) {
					mgc.achievements.Enqueue(new RingAchievementItem("ring", "ring_" + mgc.tables.currentGame.Id));
				}
				if (((string[])data[(byte)8]).Length > 0) {
					mgc.achievements.Enqueue(new CollectionAchievementItem("collection", (string[])data[(byte)8]));
				}
				Debug.Log("this.mgc.achievements.Count = " + mgc.achievements.Count);

				// Raised after all achievement items are queued, so the game-over screen can take
				// them all off the queue at once.
				OnResult(this, new LogicEventArgs("photon_game_over", (string)data[(byte)0]));

				break;
			case 70:
				// Sender 0 is treated as the local player. A target of 0 stays 0 instead of being
				// translated.
				if (senderId == 0) {
					senderId = PhotonNetwork.player.ID;
				}
				var _translatedFrom = MainSettings.IndexTranslator(senderId, PhotonNetwork.player.ID);
				var _translatedTo = ((int)data[(byte)0] == 0) ? 0 : MainSettings.IndexTranslator((int)data[(byte)0], PhotonNetwork.player.ID);
				OnResult(this, new LogicEventArgs("on_send_gift", _translatedFrom, _translatedTo, (string)data[(byte)1]));
				break;
			case 72:
				mgc.photonResponseQueue.Enqueue(new PhotonResponse() {
					nameEvent = "buy_round",
					content = new object[] { (string)data[(byte)0]}
				});
				break;
			case 180:
				OnResult(this, new LogicEventArgs("on_ingame_time_bonus_start", (int)data[(byte)0], (int)data[(byte)1], (int)data[(byte)2]));
				break;
			case 181:
				// Raises the same event name as 180, but reads keys 1, 3, 2 instead of 0, 1, 2.
				OnResult(this, new LogicEventArgs("on_ingame_time_bonus_start", (int)data[(byte)1], (int)data[(byte)3], (int)data[(byte)2]));
				break;

			case 190:
				OnResult(this, new LogicEventArgs("photon_error_response", "190"));
				break;
		}
	}
	
	/// <summary>
	/// request.Cmd must be numeric, and the request must be of the concrete type each case casts
	/// to. Codes 9, 11 and 12 are wrapped in event 10, with the code in key 0 and the payload in
	/// key 1. Codes 70, 71 and 181 are raised under their own code. Any other code is sent as a
	/// custom operation, with the code at key 244 and the payload at key 245.
	/// </summary>
	private void DoRaiseEvent(IRequestCmd request) {
		Hashtable content = null;
		Dictionary<byte, object> customOpParameters = null; ;
		switch (request.Cmd) {
			case "9":
				content = new Hashtable();
				content.Add((byte)0, int.Parse(request.Cmd));
				content.Add((byte)1, ((PlayerContinueRequestCmd)request).ToHashtable());
				PhotonNetwork.RaiseEvent(10, content, true, null);
				break;
			case "11":
				content = new Hashtable();
				content.Add((byte)0, int.Parse(request.Cmd));
				content.Add((byte)1, ((PlayerDrawRequestCmd)request).ToHashtable());
				PhotonNetwork.RaiseEvent(10, content, true, null);
				break;
			case "12":
				content = new Hashtable();
				content.Add((byte)0, int.Parse(request.Cmd));
				content.Add((byte)1, ((PlayerDiscardRequestCmd)request).ToHashtable());
				PhotonNetwork.RaiseEvent(10, content, true, null);
				break;
			case "70":
				PhotonNetwork.RaiseEvent(70, ((SendGiftRequestCmd)request).ToHashtable(), true, null);
				break;
			case "71":
				PhotonNetwork.RaiseEvent(71, ((DeleteGiftRequestCmd)request).ToHashtable(), true, null);
				break;
			case "181":
				var raiseEventOptions = new RaiseEventOptions() { TargetActors = new int[] { 0 } };
				PhotonNetwork.RaiseEvent(181, ((CollectTimeBonus)request).ToHashtable(), true, raiseEventOptions);
				break;
			default:
				customOpParameters = new Dictionary<byte, object> {
					{(byte)(244), short.Parse(request.Cmd)},
					{(byte)(245), ((AdvancedRequestCmd)request).ToHashtable()}
				};
				
				PhotonNetwork.OpCustomCommand(customOpParameters);
				break;
		}
	}

	private IEnumerator TryReconnectAndRejoin() {
		yield return new WaitForSeconds(2f);
		// After a two-second wait, nothing is done if the connection came back in the meantime.
		// Otherwise the game server address is set to the current server address before rejoining.
		if (PhotonNetwork.connectionState != ConnectionState.Connected) {
			PhotonNetwork.networkingPeer.GameServerAddress = PhotonNetwork.networkingPeer.ServerAddress;
			Debug.Log("ReconnectAndRejoin " + PhotonNetwork.networkingPeer.GameServerAddress + " " + PhotonNetwork.player.ID);
			PhotonNetwork.ReconnectAndRejoin();
		}
	}

	private IEnumerator TryReconnect() {
		yield return new WaitForSeconds(2f);
		// Same delay and check as above, but calls a plain reconnect without rejoining a room.
		if (PhotonNetwork.connectionState != ConnectionState.Connected) {
			Debug.Log("Reconnect " + PhotonNetwork.networkingPeer.ServerAddress + " " + PhotonNetwork.player.ID);
			PhotonNetwork.Reconnect();
		}
	}
}
