// The Photon stand-in server's rooms and actors (not a Photon API).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace GameServer.Photon
{
	public class GameRoom
	{
		public readonly string Name;
		public readonly int MaxPlayers;
		public readonly Hashtable Properties;
		/// <summary>The properties a SQL lobby's filter can read.</summary>
		public readonly string[] LobbyProperties;
		public readonly string Lobby;
		/// <summary>A closed room takes no new actors (rejoins still come back).</summary>
		public bool IsOpen = true;
		/// <summary>Set when the last active actor went: the room is gone.</summary>
		public bool Removed { get; internal set; }
		/// <summary>For the plugin's own state of this room.</summary>
		public object PluginState;
		/// <summary>Ordered by actor number, inactive ones too.</summary>
		public readonly List<Actor> Actors = new List<Actor>();

		internal GameRoom(string name, int maxPlayers, Hashtable properties, string[] lobbyProperties, string lobby)
		{
			Name = name;
			MaxPlayers = maxPlayers;
			Properties = properties;
			LobbyProperties = lobbyProperties;
			Lobby = lobby;
		}

		public Actor Actor(int number)
		{
			return Actors.FirstOrDefault(a => a.Number == number);
		}

		public IEnumerable<Actor> Active
		{
			get { return Actors.Where(a => !a.IsInactive); }
		}

		public bool IsFull
		{
			get { return Actors.Count >= MaxPlayers; }
		}

		/// <summary>The lowest free seat: 1, then 2.</summary>
		internal int FreeNumber()
		{
			int n = 1;
			while (Actor(n) != null) n++;
			return n;
		}
	}

	public class Actor
	{
		public readonly int Number;
		/// <summary>PhotonNetwork.AuthValues.UserId: the game's device id.</summary>
		public readonly string UserId;
		public readonly Hashtable Properties;
		/// <summary>Null while inactive.</summary>
		public Peer Peer { get; internal set; }

		public bool IsInactive
		{
			get { return Peer == null; }
		}

		internal Actor(int number, string userId, Hashtable properties)
		{
			Number = number;
			UserId = userId;
			Properties = properties;
		}
	}
}
