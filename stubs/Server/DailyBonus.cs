// Stand-in for the game server's daily bonus: once a day per player.
using System;

namespace GameServer
{
	public static class DailyBonus
	{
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
	}
}
