// Stand-in for the game's server plug-in behind Photon (not a Photon API): the online lobby's
// tables, the players' profiles in their actors' properties, and each room's Match.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ExitGames.Client.Photon;
using GameServer.Photon;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;

namespace GameServer.Game
{
	public class GamePlugin : IGamePlugin
	{
		/// <summary>The error codes the game knows: a move out of turn, a card not allowed, too few coins.</summary>
		public const short MoveRefused = 5002, CardRefused = 5006, NotEnoughCoins = 5008;

		public readonly Store Store;
		/// <summary>From a full room to event 190 for whoever has not said ready.</summary>
		public TimeSpan ReadyTimeout = TimeSpan.FromSeconds(60);
		/// <summary>A turn: the game's 20 seconds and 5 more, then the computer plays it.</summary>
		public TimeSpan TurnTimeout = TimeSpan.FromSeconds(25);
		/// <summary>After a knock's scores, until a missing continue (9) counts as given.</summary>
		public TimeSpan ContinueTimeout = TimeSpan.FromSeconds(25);
		/// <summary>A move for a player who left the game.</summary>
		public TimeSpan ComputerDelay = TimeSpan.FromSeconds(1.5);
		/// <summary>Every deal's cards: the game's own shuffle (a test may fix them).</summary>
		public Func<DealResponse> Dealer = () => new SpadesActions().Deal();

		Timer timer;

		public GamePlugin(Store store)
		{
			Store = store;
		}

		/// <summary>A player's online record by user id (the device id, the HTTP uid): the Store's.</summary>
		public OnlineRecord Record(string uid)
		{
			lock (Store.Lock) return Store.GetOrCreate(uid).Online;
		}

		Match MatchOf(PhotonServer server, GameRoom room)
		{
			if (room.PluginState == null)
				room.PluginState = new Match(this, server, room, Table.ByBet(Convert.ToInt32(room.Properties["C0"] ?? 0)));
			return (Match)room.PluginState;
		}

		public short OnJoin(PhotonServer server, GameRoom room, Actor actor, bool rejoin)
		{
			if (rejoin) return 0;
			Match match = MatchOf(server, room);
			Hashtable profile;
			lock (Store.Lock)
			{
				PlayerRecord player = Store.GetOrCreate(actor.UserId);
				if (player.Balance < match.Table.Bet) return NotEnoughCoins;
				profile = Record(actor.UserId).Profile(player);
			}
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)profile) actor.Properties[e.Key] = e.Value;
			return 0;
		}

		public void OnJoined(PhotonServer server, GameRoom room, Actor actor, bool rejoin)
		{
			Match match = MatchOf(server, room);
			EnsureTimer(server);
			if (rejoin) match.Rejoined(actor.Number);
			else if (room.IsFull) match.ReadyDeadline = DateTime.UtcNow + ReadyTimeout;
		}

		public void OnLeave(PhotonServer server, GameRoom room, Actor actor, bool inactive)
		{
			if (!inactive) MatchOf(server, room).Left(actor.Number);
		}

		public void OnPropertiesChanged(PhotonServer server, GameRoom room, Actor actor, Hashtable changed)
		{
			if (!changed.ContainsKey("ready")) return;
			Match match = MatchOf(server, room);
			if (true.Equals(changed["ready"]))
			{
				match.Ready.Add(actor.Number);
				match.TryStart();
			}
			else
			{
				match.Ready.Remove(actor.Number);
			}
		}

		/// <summary>Moves (10) and the snapshot request (12); other events (gifts, time bonus) are not passed on.</summary>
		public bool OnEvent(PhotonServer server, GameRoom room, Actor actor, byte code, object content)
		{
			Match match = MatchOf(server, room);
			switch (code)
			{
				case 10:
					var move = content as Hashtable;
					var inner = (move != null ? move[(byte)1] : null) as Hashtable ?? new Hashtable();
					short refused = MoveRefused;
					switch (move != null ? Convert.ToInt32(move[(byte)0]) : 0)
					{
						case 9: refused = match.Continue(actor.Number); break;
						case 11: refused = match.Draw(actor.Number, inner[(byte)0] as string, false); break;
						case 12: refused = match.Discard(actor.Number, inner[(byte)0] as string, inner[(byte)1] as string, false); break;
					}
					if (refused != 0) server.Fail(actor.Peer, "move", refused, "Move refused");
					break;
				case 12:
					server.SendEvent(room, new[] { actor.Number }, 12, match.Snapshot(actor.Number));
					break;
				default: SocialOps.OnEvent(this, server, room, actor, code, content); break;
			}
			return true;
		}

		/// <summary>PhotonNetwork.OpCustomCommand by subcode (AdvancedRequestCmd lists them).</summary>
		public void OnCustomOp(PhotonServer server, Peer peer, short subcode, Hashtable args)
		{
			switch (subcode)
			{
				case 100:
					LobbyInfo(server, peer);
					break;
				default: SocialOps.OnCustomOp(this, server, peer, subcode, args); break;
			}
		}

		// end_get_onlinelobby_info(ok, balance1, balance2, exp, "id:bet:players:curWins:reqWins,...").
		void LobbyInfo(PhotonServer server, Peer peer)
		{
			PlayerRecord player;
			lock (Store.Lock) player = Store.GetOrCreate(peer.UserId);
			OnlineRecord record = Record(peer.UserId);
			string tables = string.Join(",", Table.All.Select(t => t.Id + ":" + t.Bet + ":"
				+ server.Rooms.Where(r => Convert.ToInt32(r.Properties["C0"] ?? 0) == t.Bet).Sum(r => r.Actors.Count) + ":"
				+ record.WinsOn(t) + ":" + record.RequiredOn(t)));
			server.SendResponse(peer, "end_get_onlinelobby_info", true, player.Balance, 0, player.Exp, tables);
		}

		// One timer for every room's deadlines while there are rooms.
		void EnsureTimer(PhotonServer server)
		{
			if (timer != null) return;
			timer = new Timer(_ => server.Run(() => Tick(server)), null, 250, 250);
		}

		void Tick(PhotonServer server)
		{
			try
			{
				DateTime now = DateTime.UtcNow;
				GameRoom[] rooms = server.Rooms.Where(r => r.PluginState is Match).ToArray();
				foreach (GameRoom room in rooms) ((Match)room.PluginState).Tick(now);
				if (rooms.Length == 0 && timer != null)
				{
					timer.Dispose();
					timer = null;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("Game server plug-in: " + e);
			}
		}
	}
}
