// Stand-in for PUN 1.x's enums (ConnectionState, ClientState, LobbyType, MatchmakingMode,
// DisconnectCause): the values the game reads and the stand-in's client passes through.

/// <summary>PhotonNetwork.connectionState.</summary>
public enum ConnectionState
{
	Disconnected,
	Connecting,
	Connected,
	Disconnecting
}

/// <summary>PhotonNetwork.networkingPeer.State.</summary>
public enum ClientState
{
	PeerCreated,
	ConnectingToMasterserver,
	ConnectedToMaster,
	JoiningLobby,
	JoinedLobby,
	Joining,
	Joined,
	Leaving,
	Disconnected
}

public enum LobbyType
{
	Default,
	SqlLobby
}

public enum MatchmakingMode
{
	FillRoom,
	SerialMatching,
	RandomMatching
}

/// <summary>Argument of OnFailedToConnectToPhoton and OnConnectionFail.</summary>
public enum DisconnectCause
{
	ExceptionOnConnect,
	DisconnectByServer,
	Exception
}
