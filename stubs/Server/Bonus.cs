// Stand-in for the game server's daily bonus answer: the day in a row, the slot machine's spins and
// their reward, credited once a day per player; the spins a bought receipt gives; the doubling that a
// rewarded video's callback asks for.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Bonus
	{
		const int DailySpins = 3;
		const int BoughtSpins = 5;
		const int DaysInRow = 7;
		/// <summary>Coins a day in the row, a friend and a completed collection each add.</summary>
		const int Step = 100;
		static readonly int[] Wins = { 0, 100, 200, 500, 1000 };

		/// <summary>Seconds until the player may take the next bonus; 0 when it is due.</summary>
		public static int SecondsToNext(Store store, PlayerRecord player)
		{
			if (player.LastBonus == null)
			{
				return 0;
			}
			var wait = player.LastBonus.Value.AddDays(1) - store.Now();
			return wait > TimeSpan.Zero ? (int)Math.Ceiling(wait.TotalSeconds) : 0;
		}

		public static JObject Get(Store store, PlayerRecord player)
		{
			if (SecondsToNext(store, player) > 0)
			{
				return HttpApi.Error("get_bonus", "Bonus already taken");
			}
			var now = store.Now();
			// The row goes on when the last bonus was taken less than two days ago.
			var level = player.LastBonus != null && now - player.LastBonus.Value < TimeSpan.FromDays(2)
				? player.BonusLevel % DaysInRow + 1 : 1;
			var wins = Spin(DailySpins);
			var bonus = new[] { level * Step, player.Friends.Count * Step, player.CompletedCollections * Step };
			var reward = wins.Sum() + bonus.Sum();
			player.LastBonus = now;
			player.BonusLevel = level;
			player.Balance += reward;
			player.BonusToDouble = reward;

			var reply = HttpApi.Ok("get_bonus");
			reply["daily_bonus_level"] = level;
			reply["mult"] = 1;
			reply["wins"] = new JArray(wins);
			reply["bonus"] = new JArray(bonus);
			reply["reward"] = reward;
			return reply;
		}

		/// <summary>The spins product's receipt, already checked: its spins credited at once.</summary>
		public static JObject Bought(PlayerRecord player, string transactionId)
		{
			var wins = Spin(BoughtSpins);
			var reward = wins.Sum();
			player.Balance += reward;
			player.BonusToDouble += reward;

			var reply = HttpApi.Ok("receipt_bonus");
			reply["transactionId"] = transactionId;
			reply["mult"] = 1;
			reply["wins"] = new JArray(wins);
			reply["reward"] = reward;
			return reply;
		}

		/// <summary>Credits the last bonus again, once.</summary>
		public static void Double(PlayerRecord player)
		{
			player.Balance += player.BonusToDouble;
			player.BonusToDouble = 0;
		}

		static int[] Spin(int count)
		{
			return Enumerable.Range(0, count).Select(_ => Wins[Random.Shared.Next(Wins.Length)]).ToArray();
		}
	}
}
