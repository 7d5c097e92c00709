// Stand-in for PUN 1.x's PhotonNetwork: the calls the game makes, over the stand-in's
// NetworkingPeer to the stand-in server on loopback (address: the setting GINRUMMY_PHOTON).
// OpCustomCommand is the game's own addition to PUN. Offline, connecting fails honestly:
// connectionState stays Disconnected and OnFailedToConnectToPhoton is called.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	/// <summary>Called on the loop thread for every event from another actor (or the server, sender 0).</summary>
	public static EventCallback OnEventCall;

	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	public static AuthenticationValues AuthValues
	{
		get { return networkingPeer.authValues; }
		set { networkingPeer.authValues = value; }
	}

	public static ConnectionState connectionState
	{
		get { return networkingPeer.connectionState; }
	}

	public static bool inRoom
	{
		get { return networkingPeer.State == ClientState.Joined; }
	}

	public static Room room
	{
		get { return inRoom ? networkingPeer.room : null; }
	}

	/// <summary>The local player; its ID is its actor number while in a room, else -1.</summary>
	public static PhotonPlayer player
	{
		get { return networkingPeer.localPlayer; }
	}

	/// <summary>The room's players ordered by actor number (the local one too), or only the local player.</summary>
	public static PhotonPlayer[] playerList
	{
		get { return room != null ? room.players.Values.ToArray() : new[] { player }; }
	}

	/// <summary>The lobby joined last (TypedLobby.Default before any).</summary>
	public static TypedLobby lobby
	{
		get { return networkingPeer.lobby; }
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		networkingPeer.gameVersion = gameVersion;
		networkingPeer.ReadSettings();
		return networkingPeer.Connect(networkingPeer.ServerAddress, null);
	}

	public static bool Reconnect()
	{
		return networkingPeer.Connect(networkingPeer.ServerAddress, null);
	}

	/// <summary>Connects to GameServerAddress and takes this user's place again in the room it lost.</summary>
	public static bool ReconnectAndRejoin()
	{
		return networkingPeer.ReconnectAndRejoin();
	}

	public static void Disconnect()
	{
		networkingPeer.Disconnect();
	}

	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (networkingPeer.State != ClientState.ConnectedToMaster && networkingPeer.State != ClientState.JoinedLobby) return false;
		networkingPeer.State = ClientState.JoiningLobby;
		return networkingPeer.Send("join_lobby", typedLobby.Name, (int)typedLobby.Type);
	}

	/// <summary>An empty name lets the server name the room.</summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!ReadyToJoin()) return false;
		typedLobby = typedLobby ?? TypedLobby.Default;
		networkingPeer.State = ClientState.Joining;
		return networkingPeer.Send("create", roomName ?? string.Empty, (int)roomOptions.MaxPlayers, roomOptions.customRoomProperties ?? new Hashtable(),
			roomOptions.customRoomPropertiesForLobby ?? new string[0], typedLobby.Name, (int)typedLobby.Type, player.customProperties);
	}

	/// <summary>In a SQL lobby the filter picks the room ("C0 = 100"); elsewhere the expected properties do.</summary>
	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
		TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
	{
		if (!ReadyToJoin()) return false;
		typedLobby = typedLobby ?? TypedLobby.Default;
		networkingPeer.State = ClientState.Joining;
		return networkingPeer.Send("random", expectedCustomRoomProperties ?? new Hashtable(), (int)expectedMaxPlayers, typedLobby.Name,
			(int)typedLobby.Type, sqlLobbyFilter, player.customProperties);
	}

	public static bool JoinRoom(string roomName)
	{
		if (!ReadyToJoin()) return false;
		networkingPeer.State = ClientState.Joining;
		return networkingPeer.Send("join", roomName, player.customProperties);
	}

	static bool ReadyToJoin()
	{
		return networkingPeer.IsConnected && (networkingPeer.State == ClientState.ConnectedToMaster || networkingPeer.State == ClientState.JoinedLobby);
	}

	/// <summary>The server answers with OnLeftRoom, then OnConnectedToMaster.</summary>
	public static bool LeaveRoom()
	{
		if (!inRoom) return false;
		networkingPeer.State = ClientState.Leaving;
		return networkingPeer.Send("leave");
	}

	/// <summary>
	/// Sets the local player's properties at once (a null value removes its key); in a room the
	/// server also sets them and every actor gets OnPhotonPlayerPropertiesChanged.
	/// </summary>
	public static bool SetPlayerCustomProperties(Hashtable customProperties)
	{
		if (customProperties == null) return false;
		player.Merge(customProperties);
		return !inRoom || networkingPeer.Send("set_props", customProperties);
	}

	/// <summary>To options.TargetActors (actor 0 is the server), or to every other actor.</summary>
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom) return false;
		return networkingPeer.Send("raise", eventCode, eventContent, options != null ? options.TargetActors : null);
	}

	/// <summary>The game's custom command: {244: short subcode, 245: Hashtable}, answered by OnCustomOperationResponse.</summary>
	public static bool OpCustomCommand(Dictionary<byte, object> customOpParameters)
	{
		return networkingPeer.IsConnected && networkingPeer.Send("command", NetworkingPeer.ToHashtable(customOpParameters));
	}
}
