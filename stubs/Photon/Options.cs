// Stand-in for PUN 1.x's option types: AuthenticationValues, TypedLobby, RoomOptions and
// RaiseEventOptions, as the game fills them.
using ExitGames.Client.Photon;

public class AuthenticationValues
{
	public string UserId { get; set; }

	public AuthenticationValues() { }

	public AuthenticationValues(string userId)
	{
		UserId = userId;
	}
}

public class TypedLobby
{
	public string Name;
	public LobbyType Type;

	/// <summary>The lobby a client is in before it joins one: the default lobby, named "".</summary>
	public static readonly TypedLobby Default = new TypedLobby(string.Empty, LobbyType.Default);

	public TypedLobby(string name, LobbyType type)
	{
		Name = name;
		Type = type;
	}
}

public class RoomOptions
{
	public byte MaxPlayers;
	public Hashtable customRoomProperties;
	/// <summary>The room properties that a SQL lobby's filter can read.</summary>
	public string[] customRoomPropertiesForLobby;
}

public class RaiseEventOptions
{
	/// <summary>Actor numbers to send to; actor 0 is the server. Null: every other actor.</summary>
	public int[] TargetActors;
}
