// Stand-in for the game server's database: the players it knows, kept in memory by uid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class PlayerRecord
	{
		public int Id;
		public string Uid;
		public string Username;
		public string Avatar = string.Empty;
		public int Balance = Store.StartBalance;
		public int Exp;
		public int AccType;
		public string AccId = string.Empty;
		public DateTime? LastBonus;
		public int BonusLevel;
		public int NewMails;
		public int NewFriends;
		public int CompletedCollections;
		public bool AdEnable = true;
		// A new player gets the first-time offer (0); show_offer clears it.
		public int Offer = 0;
		public readonly List<ScoreEntry> Scores = new List<ScoreEntry>();
		public readonly HashSet<int> Friends = new HashSet<int>();

		/// <summary>Points won since a time, on one ring (table) or, for null, on all.</summary>
		public int ScoreSince(DateTime from, string ring)
		{
			return Scores.Where(s => s.Time >= from && (ring == null || s.Ring == ring)).Sum(s => s.Points);
		}
	}

	public class ScoreEntry
	{
		public DateTime Time;
		public string Ring;
		public int Points;
	}

	public class Store
	{
		public const int StartBalance = 5000;

		private readonly Dictionary<string, PlayerRecord> players = new Dictionary<string, PlayerRecord>();
		public readonly object Lock = new object();
		public Func<DateTime> Now = () => DateTime.UtcNow;

		public IEnumerable<PlayerRecord> Players { get { return players.Values; } }

		public PlayerRecord Find(string uid)
		{
			PlayerRecord player;
			return uid != null && players.TryGetValue(uid, out player) ? player : null;
		}

		public PlayerRecord FindById(int id)
		{
			return players.Values.FirstOrDefault(p => p.Id == id);
		}

		public PlayerRecord GetOrCreate(string uid)
		{
			var player = Find(uid);
			if (player == null)
			{
				player = new PlayerRecord { Id = players.Count + 1, Uid = uid, Username = "Player " + (players.Count + 1) };
				players.Add(uid, player);
			}
			return player;
		}
	}
}
