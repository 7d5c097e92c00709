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
		/// <summary>The OneSignal player id of the check-in ("onesignal"): where pushes go.</summary>
		public string OneSignalId = string.Empty;
		/// <summary>When the game last asked for its pushes: a running game asks every second.</summary>
		public DateTime LastSeen;
		public DateTime? LastBonus;
		public int BonusLevel;
		/// <summary>What the last bonus (with the spins bought after it) credited: one video may double it.</summary>
		public int BonusToDouble;
		/// <summary>The lobby's notifications: new mails (system, friend requests), new friends,
		/// completed collections not claimed yet.</summary>
		public int NewMails { get { return Mails.Count(m => m.Kind <= MailRecord.FriendRequest && m.New); } }
		public int NewFriends { get { return NewFriendIds.Count; } }
		public int CompletedCollections { get { return Mails.Count(m => m.Kind == MailRecord.Completed); } }
		public bool AdEnable = true;
		// A new player gets the first-time offer (0); show_offer clears it.
		public int Offer = 0;
		public readonly List<ScoreEntry> Scores = new List<ScoreEntry>();
		public readonly HashSet<int> Friends = new HashSet<int>();
		public readonly HashSet<int> NewFriendIds = new HashSet<int>();
		public readonly HashSet<int> Blacklist = new HashSet<int>();
		public readonly List<MailRecord> Mails = new List<MailRecord>();
		/// <summary>Collection items by id "collection_item".</summary>
		public readonly Dictionary<string, ItemRecord> Items = new Dictionary<string, ItemRecord>();
		/// <summary>Collections completed (each completes once).</summary>
		public readonly HashSet<int> DoneCollections = new HashSet<int>();
		public readonly List<GiftRecord> Gifts = new List<GiftRecord>();
		/// <summary>Online games' statistics and rings.</summary>
		public readonly Game.OnlineRecord Online = new Game.OnlineRecord();
		/// <summary>Since when the in-game time bonus runs.</summary>
		public DateTime? TimeBonusFrom;

		/// <summary>Points won since a time, on one ring (table) or, for null, on all.</summary>
		public int ScoreSince(DateTime from, string ring)
		{
			return Scores.Where(s => s.Time >= from && (ring == null || s.Ring == ring)).Sum(s => s.Points);
		}
	}

	/// <summary>A mail; Kind is the msg_id the game reads.</summary>
	public class MailRecord
	{
		public const int System = 0, FriendRequest = 1, ItemRequest = 2, Item = 3, Completed = 4;
		public int Id;
		public int Kind;
		/// <summary>The other player's id (0 for a system mail).</summary>
		public int From;
		/// <summary>A friend request this player sent.</summary>
		public bool Self;
		/// <summary>System mails: title, text, banner, action; collection mails: the item id or
		/// collection index in Title, the banner url in Text.</summary>
		public string Title = string.Empty, Text = string.Empty, Banner = string.Empty, ActionData = string.Empty;
		public int Action;
		public bool New = true;
	}

	public class ItemRecord
	{
		public int Count;
		public int Progress;
	}

	public class GiftRecord
	{
		public int Id;
		/// <summary>The gift's id in the catalogue, "category_item".</summary>
		public string Name;
		public string Sender;
		public DateTime In, Out;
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
		/// <summary>The receipts' transaction ids credited so far: each is credited once.</summary>
		public readonly HashSet<string> Transactions = new HashSet<string>();
		public readonly Push Push = new Push();
		public Func<DateTime> Now = () => DateTime.UtcNow;
		private int lastId;

		/// <summary>A new id for a mail or a gift.</summary>
		public int NextId()
		{
			return ++lastId;
		}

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
