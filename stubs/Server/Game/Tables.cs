// Stand-in for the game server plug-in's tables and the online record it keeps of each player
// (not a Photon API): the five tables of OnlineLobbyItemCollection, and the profile that
// OnlinePlayer/SelfPlayer read from an actor's properties.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace GameServer.Game
{
	/// <summary>A table of the online lobby: its ring id, bet, game points and wins for a ring.</summary>
	public class Table
	{
		public readonly string Id;
		public readonly int Bet;
		public readonly int Points;
		public readonly int RequiredWins;

		public Table(string id, int bet, int points, int requiredWins)
		{
			Id = id;
			Bet = bet;
			Points = points;
			RequiredWins = requiredWins;
		}

		/// <summary>Twice the bet less the house's 10%, as OnlineLobbyItem.Prize shows it.</summary>
		public int Prize
		{
			get { return Bet * 2 * 9 / 10; }
		}

		/// <summary>As OnlineLobbyItemCollection lists them (id, bet, points, required victories).</summary>
		public static readonly Table[] All =
		{
			new Table("black_spades", 100, 25, 5),
			new Table("neon_blue", 1000, 50, 10),
			new Table("neon_red", 5000, 50, 10),
			new Table("cowboy", 10000, 75, 10),
			new Table("xo", 50000, 100, 10),
		};

		/// <summary>The table of a room's bet (C0); a bet of no table plays to 100 without a ring.</summary>
		public static Table ByBet(int bet)
		{
			return All.FirstOrDefault(t => t.Bet == bet) ?? new Table(string.Empty, bet, 100, 10);
		}
	}

	/// <summary>A player's online games, beside the Store's PlayerRecord: statistics, wins and rings per table.</summary>
	public class OnlineRecord
	{
		public int Games, Wins, Gin, Knock, Undercut;
		/// <summary>The last five results, oldest first.</summary>
		public readonly List<bool> LastGames = new List<bool>();
		/// <summary>Wins on a table since its last ring.</summary>
		public readonly Dictionary<string, int> TableWins = new Dictionary<string, int>();
		public readonly Dictionary<string, int> Rings = new Dictionary<string, int>();

		public void AddResult(bool won)
		{
			LastGames.Add(won);
			if (LastGames.Count > 5) LastGames.RemoveAt(0);
			if (won) Wins++;
		}

		public int WinsOn(Table table)
		{
			int n;
			return TableWins.TryGetValue(table.Id, out n) ? n : 0;
		}

		/// <summary>Each ring won on a table asks one win more for the next (GameOver's end_set_current_win).</summary>
		public int RequiredOn(Table table)
		{
			int n;
			return table.RequiredWins + (Rings.TryGetValue(table.Id, out n) ? n : 0);
		}

		public Hashtable Stats()
		{
			return new Hashtable { { "games", Games }, { "wins", Wins }, { "gin", Gin }, { "knock", Knock }, { "undercut", Undercut },
				{ "last_games", LastGames.ToArray() } };
		}

		public Hashtable Rewards()
		{
			var rings = new Hashtable();
			foreach (KeyValuePair<string, int> r in Rings) rings[r.Key] = r.Value;
			return new Hashtable { { "rings", rings }, { "cups", new Hashtable() } };
		}

		/// <summary>The actor's profile properties, as OnlinePlayer.Refresh and PunClient read them.</summary>
		public Hashtable Profile(PlayerRecord player)
		{
			return new Hashtable
			{
				{ "id", player.Id }, { "username", player.Username }, { "avatar", player.Avatar },
				{ "balance1", player.Balance }, { "balance2", 0 }, { "exp", player.Exp },
				{ "stats", Stats() }, { "rewards", Rewards() },
				{ "gifts", Profiles.Gifts(player) }, { "collectionItems", Profiles.Items(player) },
			};
		}
	}
}
