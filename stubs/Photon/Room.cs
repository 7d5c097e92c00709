// Stand-in for PUN 1.x's Room: the room the client is in, with its players as the stand-in server
// reports them.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room
{
	public readonly string name;
	public readonly byte maxPlayers;
	public readonly Hashtable customProperties;
	internal readonly SortedDictionary<int, PhotonPlayer> players = new SortedDictionary<int, PhotonPlayer>();

	/// <summary>Every actor in the room, inactive ones too.</summary>
	public int playerCount
	{
		get { return players.Count; }
	}

	internal Room(string name, byte maxPlayers, Hashtable customProperties)
	{
		this.name = name;
		this.maxPlayers = maxPlayers;
		this.customProperties = customProperties ?? new Hashtable();
	}
}
