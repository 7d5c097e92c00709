// Stand-in for the game server's leaderboards: its players ranked by the points they won.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Leaderboard
	{
		const int TopCount = 3;
		const int Around = 3;

		public static JObject Answer(Store store, PlayerRecord player, string cmd, JObject p)
		{
			var now = store.Now();
			DateTime from;
			string ring = null;
			IEnumerable<PlayerRecord> among = store.Players;
			switch (cmd)
			{
				case "around": from = DateTime.MinValue; break;
				case "weekly": from = now.AddDays(-7); break;
				case "monthly": from = now.AddDays(-30); break;
				case "rings":
					ring = (string)p["ring"];
					if (string.IsNullOrEmpty(ring))
					{
						return HttpApi.Error(cmd, "No ring");
					}
					from = DateTime.MinValue;
					break;
				default: return HttpApi.Error(cmd, "Unknown leaderboard");
			}
			if ((int?)p["friends"] == 1)
			{
				among = among.Where(x => x == player || player.Friends.Contains(x.Id));
			}
			var ranked = Rank(among, from, ring);
			var reply = HttpApi.Ok(cmd);
			if (ring != null)
			{
				// The ring's board: its best players on top, the player's friends below.
				reply["ring"] = ring;
				reply["top"] = Rows(ranked.Take(TopCount));
				reply["scores"] = Rows(Rank(store.Players.Where(x => x == player || player.Friends.Contains(x.Id)), from, ring));
				return reply;
			}
			var self = ranked.First(r => r.Player == player);
			reply["player"] = new JObject { { "username", player.Username }, { "rank", self.Rank } };
			reply["top"] = Rows(ranked.Take(TopCount));
			reply["scores"] = Rows(ranked.Where(r => Math.Abs(r.Rank - self.Rank) <= Around));
			return reply;
		}

		class Row
		{
			public PlayerRecord Player;
			public int Rank;
			public int Score;
		}

		static List<Row> Rank(IEnumerable<PlayerRecord> players, DateTime from, string ring)
		{
			return players.Select(x => new Row { Player = x, Score = x.ScoreSince(from, ring) })
				.OrderByDescending(r => r.Score).ThenBy(r => r.Player.Id)
				.Select((r, i) => { r.Rank = i + 1; return r; }).ToList();
		}

		static JArray Rows(IEnumerable<Row> rows)
		{
			return new JArray(rows.Select(r => new JObject {
				{ "id", r.Player.Id }, { "rank", r.Rank }, { "score", r.Score }, { "exp", r.Player.Exp },
				{ "username", r.Player.Username }, { "avatar", r.Player.Avatar } }));
		}
	}
}
