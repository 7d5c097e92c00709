using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Turns Photon's callbacks into the four events PhotonMultiplayerController listens to. Room news
/// goes out as the '|' strings its ServerResponse parses, with panel indexes as the scene counts
/// them (0 the opponent, 1 this player): player_connected|idx|username|avatar|exp|id.
/// </summary>
public class PunClient : MonoBehaviour {

	public delegate void DPunEvent(params object[] args);

	/// <summary>(bool): true on reaching the master or getting back into the room, false on a disconnect.</summary>
	public event DPunEvent OnConnectStatusChanged;
	/// <summary>(string): a '|' string for ServerResponse.</summary>
	public event DPunEvent OnDataReceived;
	/// <summary>(bool isLocal, int actor, Hashtable properties, List&lt;string&gt; changed keys).</summary>
	public event DPunEvent OnPlayerPropertiesChanged;
	/// <summary>(string name, values...): a custom operation's answer.</summary>
	public event DPunEvent OnCustomOperationResponseReceived;

	/// <summary>
	/// False from a disconnect until the master is reached again; a room joined meanwhile is a
	/// ReconnectAndRejoin.
	/// </summary>
	private bool connected;

	void Awake() {
		connected = PhotonNetwork.connectionState == ConnectionState.Connected;
	}

	void OnConnectedToMaster() {
		connected = true;
		Raise(OnConnectStatusChanged, true);
	}

	void OnDisconnectedFromPhoton() {
		connected = false;
		Raise(OnConnectStatusChanged, false);
	}

	void OnJoinedLobby() {
		Data("join_lobby|1");
	}

	void OnJoinedRoom() {
		bool rejoin = !connected;
		if (rejoin) {
			connected = true;
			Raise(OnConnectStatusChanged, true);
		} else {
			Data("join_room|1");
		}
		foreach (PhotonPlayer p in PhotonNetwork.playerList) {
			if (p.IsInactive) {
				Data("player_inactive|" + Index(p));
			} else {
				Data(PlayerString(rejoin && !p.IsLocal ? "player_connected_extra" : "player_connected", p));
			}
			Profile(p, p.customProperties);
			if (IsReady(p.customProperties)) {
				Data("player_ready|" + Index(p));
			}
		}
		if (!rejoin && IsFull()) {
			Data("room_full|1");
		}
	}

	// A join or a random join that found no room gives join_room|0; a code of the game server's
	// (5008 not enough coins, ...) or a failed rejoin gives error_response|code.
	void OnPhotonRandomJoinFailed(object[] codeAndMsg) {
		JoinFailed((short)codeAndMsg[0]);
	}

	void OnPhotonJoinRoomFailed(object[] codeAndMsg) {
		JoinFailed((short)codeAndMsg[0]);
	}

	void OnPhotonCreateRoomFailed(object[] codeAndMsg) {
		Data("error_response|" + (short)codeAndMsg[0]);
	}

	/// <summary>
	/// The stand-in's callback for a refused event or custom command (5002/5006 a refused move).
	/// </summary>
	void OnOperationFailed(object[] codeAndMsg) {
		Data("error_response|" + (short)codeAndMsg[0]);
	}

	private void JoinFailed(short code) {
		if (connected && code >= 32000) {
			Data("join_room|0");
		} else {
			Data("error_response|" + code);
		}
	}

	void OnPhotonPlayerConnected(PhotonPlayer p) {
		Data(PlayerString("player_connected", p));
		Data("photon_player_connected");
		Profile(p, p.customProperties);
		if (IsFull()) {
			Data("room_full|1");
		}
	}

	void OnPhotonPlayerActivityChanged(PhotonPlayer p) {
		if (p.IsInactive) {
			Data("player_inactive|" + Index(p));
		} else {
			Data(PlayerString("player_connected_extra", p));
		}
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer p) {
		Data("player_disconnected|" + Index(p));
		Data("room_full|0");
	}

	void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) {
		PhotonPlayer p = (PhotonPlayer)playerAndUpdatedProps[0];
		Hashtable changed = (Hashtable)playerAndUpdatedProps[1];
		Profile(p, changed);
		if (IsReady(changed)) {
			Data("player_ready|" + Index(p));
		}
	}

	void OnCustomOperationResponse(string name, object[] values) {
		List<object> args = new List<object>();
		args.Add(name);
		args.AddRange(values);
		Raise(OnCustomOperationResponseReceived, args.ToArray());
	}

	/// <summary>
	/// The player's properties and the string keys among the changed ones; nothing when none.
	/// </summary>
	private void Profile(PhotonPlayer p, Hashtable changed) {
		List<string> keys = changed.Keys.OfType<string>().ToList();
		if (keys.Count > 0) {
			Raise(OnPlayerPropertiesChanged, p.IsLocal, p.ID, p.customProperties, keys);
		}
	}

	private static bool IsReady(Hashtable props) {
		return true.Equals(props["ready"]);
	}

	private static bool IsFull() {
		return PhotonNetwork.room.playerCount >= PhotonNetwork.room.maxPlayers;
	}

	private static int Index(PhotonPlayer p) {
		return MainSettings.IndexTranslator(p.ID, PhotonNetwork.player.ID) - 1;
	}

	private static string PlayerString(string cmd, PhotonPlayer p) {
		Hashtable props = p.customProperties;
		return cmd + "|" + Index(p) + "|" + Field(props["username"]) + "|" + Field(props["avatar"]) + "|" + Field(props["exp"]) + "|" + Field(props["id"]);
	}

	private static string Field(object value) {
		return value == null ? string.Empty : value.ToString().Replace("|", string.Empty);
	}

	private void Data(string response) {
		Raise(OnDataReceived, response);
	}

	private void Raise(DPunEvent e, params object[] args) {
		if (e != null) {
			e(args);
		}
	}
}
