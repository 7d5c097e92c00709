// The Photon stand-in's server side (not a Photon API): the master, lobbies and rooms that
// PhotonNetwork (stubs/Photon) reaches over TCP on loopback, in the PhotonStandIn.Wire format.
// The game server's part is an IGamePlugin.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using ExitGames.Client.Photon;

namespace GameServer.Photon
{
	/// <summary>
	/// Rooms have seats numbered from 1 (two for the game); a random join in a SQL lobby matches
	/// the filter ("C0 = 100") and skips friends' rooms (C1 true). An actor whose connection drops
	/// keeps its seat, inactive, until it rejoins or the room's last active actor goes.
	/// </summary>
	public class PhotonServer
	{
		// Photon's error codes that the client tells apart from the game's own.
		public const short GameIdAlreadyExists = 32766, GameFull = 32765, GameClosed = 32764, NoRandomMatchFound = 32760,
			GameDoesNotExist = 32758, JoinFailedWithRejoinerNotFound = 32748, JoinFailedFoundActiveJoiner = 32746;

		/// <summary>The client's LobbyType.SqlLobby.</summary>
		const int SqlLobby = 1;

		/// <summary>Every server state change and plugin call happens under this lock.</summary>
		public readonly object Sync = new object();
		public IGamePlugin Plugin;
		readonly TcpListener listener;
		readonly List<Peer> peers = new List<Peer>();
		readonly Dictionary<string, GameRoom> rooms = new Dictionary<string, GameRoom>();
		volatile bool stopping;

		/// <summary>Port 0 takes a free one; Port tells which after Start.</summary>
		public PhotonServer(IPAddress address, int port, IGamePlugin plugin = null)
		{
			listener = new TcpListener(address, port);
			Plugin = plugin ?? new NoGamePlugin();
		}

		public int Port
		{
			get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "Photon stand-in server" }.Start();
		}

		public void Stop()
		{
			stopping = true;
			listener.Stop();
			lock (Sync)
			{
				foreach (Peer p in peers.ToArray()) p.Close();
			}
		}

		/// <summary>Runs an action under Sync (for a plugin's timers).</summary>
		public void Run(Action action)
		{
			lock (Sync) action();
		}

		/// <summary>The rooms that are; read under Sync.</summary>
		public IEnumerable<GameRoom> Rooms
		{
			get { return rooms.Values; }
		}

		void Accept()
		{
			while (!stopping)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				var peer = new Peer(this, client);
				lock (Sync) peers.Add(peer);
				peer.Start();
			}
		}

		// ---- for the plugin ----

		/// <summary>An event to these actors (null: every active actor) from sender (0: the server).</summary>
		public void SendEvent(GameRoom room, int[] actors, byte code, object content, int sender = 0)
		{
			foreach (Actor a in room.Active.ToArray())
				if (actors == null || actors.Contains(a.Number)) a.Peer.Send("event", code, content, sender);
		}

		/// <summary>Merges properties into an actor's (a null value removes its key) and tells the room.</summary>
		public void SetProperties(GameRoom room, Actor actor, Hashtable changed)
		{
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)changed)
			{
				if (e.Value == null) actor.Properties.Remove(e.Key);
				else actor.Properties[e.Key] = e.Value;
			}
			foreach (Actor a in room.Active.ToArray()) a.Peer.Send("props", actor.Number, changed);
		}

		/// <summary>A custom operation's answer: OnCustomOperationResponse(name, values) on the client.</summary>
		public void SendResponse(Peer peer, string name, params object[] values)
		{
			peer.Send("response", name, values);
		}

		/// <summary>
		/// Refuses an operation: what is "create", "join", "random", "rejoin" (PUN's join-failed
		/// callbacks), or anything else (the stand-in's OnOperationFailed, e.g. a refused move).
		/// </summary>
		public void Fail(Peer peer, string what, short code, string message)
		{
			peer.Send("fail", what, (int)code, message);
		}

		// ---- what the clients send ----

		internal void Handle(Peer peer, string op, object[] a)
		{
			switch (op)
			{
				case "hello":
					// user id, game version, room to rejoin or null, local player's properties
					peer.UserId = (string)a[0] ?? Guid.NewGuid().ToString("N");
					if (a[2] == null || !Join(peer, Room((string)a[2]), null, "rejoin", false)) peer.Send("master");
					break;
				case "join_lobby":
					peer.Lobby = (string)a[0];
					peer.Send("lobby", a[0], a[1]);
					break;
				case "create":
					// name, max players, properties, lobby properties, lobby name, lobby type, local properties
					string name = (string)a[0];
					if (name.Length == 0) name = Guid.NewGuid().ToString("N");
					if (rooms.ContainsKey(name))
					{
						Fail(peer, "create", GameIdAlreadyExists, "A room of that name exists");
						break;
					}
					var room = new GameRoom(name, (int)a[1] == 0 ? 255 : (int)a[1], (Hashtable)a[2], (string[])a[3], (string)a[4]);
					rooms[name] = room;
					if (!Join(peer, room, (Hashtable)a[6], "create", true)) Remove(room);
					break;
				case "random":
					// expected properties, max players, lobby name, lobby type, SQL filter, local properties
					room = rooms.Values.FirstOrDefault(r => r.Lobby == (string)a[2] && r.IsOpen && !r.IsFull
						&& ((int)a[1] == 0 || r.MaxPlayers == (int)a[1]) && !true.Equals(r.Properties["C1"])
						&& ((int)a[3] == SqlLobby ? MatchesSql(r, (string)a[4]) : Matches(r, (Hashtable)a[0])));
					if (room == null) Fail(peer, "random", NoRandomMatchFound, "No match found");
					else Join(peer, room, (Hashtable)a[5], "random", false);
					break;
				case "join":
					Join(peer, Room((string)a[0]), (Hashtable)a[1], "join", false);
					break;
				case "leave":
					Leave(peer, false);
					peer.Send("left");
					peer.Send("master");
					break;
				case "set_props":
					if (peer.Actor == null) break;
					SetProperties(peer.Room, peer.Actor, (Hashtable)a[0]);
					Plugin.OnPropertiesChanged(this, peer.Room, peer.Actor, (Hashtable)a[0]);
					break;
				case "raise":
					// code, content, target actors or null (others); actor 0 is the server
					if (peer.Actor == null) break;
					var targets = (int[])a[2];
					bool handled = Plugin.OnEvent(this, peer.Room, peer.Actor, (byte)a[0], a[1]);
					if (!handled && (targets == null || !targets.Contains(0)))
						SendEvent(peer.Room, targets ?? peer.Room.Active.Where(x => x != peer.Actor).Select(x => x.Number).ToArray(), (byte)a[0], a[1], peer.Actor.Number);
					break;
				case "op":
					// PhotonNetwork.networkingPeer.OpCustom: only 249, the ping
					if ((byte)a[0] == 249) SendResponse(peer, "end_ping_response");
					else Fail(peer, "op", -2, "Unknown operation " + a[0]);
					break;
				case "command":
					var parameters = (Hashtable)a[0];
					Plugin.OnCustomOp(this, peer, (short)parameters[(byte)244], parameters[(byte)245] as Hashtable ?? new Hashtable());
					break;
			}
		}

		internal void Disconnected(Peer peer)
		{
			peers.Remove(peer);
			Leave(peer, true);
		}

		GameRoom Room(string name)
		{
			GameRoom room;
			return name != null && rooms.TryGetValue(name, out room) ? room : null;
		}

		// Seats the peer (or brings back its inactive actor); false when refused.
		bool Join(Peer peer, GameRoom room, Hashtable localProperties, string what, bool created)
		{
			if (peer.Actor != null) Leave(peer, false);
			if (room == null)
			{
				Fail(peer, what, GameDoesNotExist, "Game does not exist");
				return false;
			}
			Actor actor = room.Actors.FirstOrDefault(x => x.UserId == peer.UserId);
			bool rejoin = actor != null;
			if (rejoin && !actor.IsInactive)
			{
				Fail(peer, what, JoinFailedFoundActiveJoiner, "Already in the room");
				return false;
			}
			if (!rejoin)
			{
				short refused = what == "rejoin" ? JoinFailedWithRejoinerNotFound : !room.IsOpen ? GameClosed : room.IsFull ? GameFull : (short)0;
				if (refused != 0)
				{
					Fail(peer, what, refused, "Cannot join the room");
					return false;
				}
				actor = new Actor(room.FreeNumber(), peer.UserId, Strip(localProperties)) { Peer = peer };
			}
			short code = Plugin.OnJoin(this, room, actor, rejoin);
			if (code != 0)
			{
				if (!rejoin) actor.Peer = null;
				Fail(peer, what, code, "Refused by the game");
				return false;
			}
			actor.Peer = peer;
			if (!rejoin)
			{
				room.Actors.Add(actor);
				room.Actors.Sort((x, y) => x.Number.CompareTo(y.Number));
			}
			peer.Room = room;
			peer.Actor = actor;
			object[] actors = room.Actors.Select(x => (object)new object[] { x.Number, x.Properties, x.IsInactive }).ToArray();
			peer.Send("joined", room.Name, actor.Number, room.MaxPlayers, room.Properties, created, actors);
			foreach (Actor other in room.Active.Where(x => x != actor).ToArray())
				other.Peer.Send("actor", actor.Number, actor.Properties, false);
			Plugin.OnJoined(this, room, actor, rejoin);
			return true;
		}

		void Leave(Peer peer, bool inactive)
		{
			GameRoom room = peer.Room;
			Actor actor = peer.Actor;
			if (actor == null) return;
			peer.Room = null;
			peer.Actor = null;
			actor.Peer = null;
			if (!inactive) room.Actors.Remove(actor);
			foreach (Actor other in room.Active.ToArray())
			{
				if (inactive) other.Peer.Send("actor", actor.Number, actor.Properties, true);
				else other.Peer.Send("actor_left", actor.Number);
			}
			Plugin.OnLeave(this, room, actor, inactive);
			if (!room.Active.Any()) Remove(room);
		}

		void Remove(GameRoom room)
		{
			rooms.Remove(room.Name);
			room.Removed = true;
		}

		static Hashtable Strip(Hashtable properties)
		{
			var h = new Hashtable();
			if (properties != null)
				foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)properties)
					if (e.Value != null) h[e.Key] = e.Value;
			return h;
		}

		// Default lobby: every expected property equal to the room's.
		static bool Matches(GameRoom room, Hashtable expected)
		{
			return ((Dictionary<object, object>)expected).All(e => Equals(room.Properties[e.Key], e.Value));
		}

		// A SQL lobby's filter of "name = value" terms joined by AND, over the lobby properties.
		static bool MatchesSql(GameRoom room, string filter)
		{
			if (string.IsNullOrWhiteSpace(filter)) return true;
			foreach (string term in Regex.Split(filter, @"\s+AND\s+", RegexOptions.IgnoreCase))
			{
				Match m = Regex.Match(term, @"^\s*(\w+)\s*=\s*'?(.*?)'?\s*$");
				if (!m.Success || !room.LobbyProperties.Contains(m.Groups[1].Value)) return false;
				object value = room.Properties[m.Groups[1].Value];
				if (value == null || Convert.ToString(value, CultureInfo.InvariantCulture) != m.Groups[2].Value) return false;
			}
			return true;
		}
	}
}
