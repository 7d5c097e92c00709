// Stand-in for the game server's rewarded-video callback: the ad service calls it when a video was
// watched to its end, with the sid the game gave the video: "uid" for the lobby's reward,
// "uid:double_bonus" (":" escaped as %3A) to double the last daily bonus.
using System;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Ads
	{
		/// <summary>The lobby's rewarded video, as the game shows it (UnityAdsController.rewardQty).</summary>
		public const int Reward = 100;
		const string DoubleBonus = ":double_bonus";

		public static JObject Redeem(Store store, JObject p)
		{
			var sid = Uri.UnescapeDataString((string)p["sid"] ?? string.Empty);
			var isDouble = sid.EndsWith(DoubleBonus, StringComparison.Ordinal);
			var player = store.Find(isDouble ? sid.Substring(0, sid.Length - DoubleBonus.Length) : sid);
			if (player == null)
			{
				return HttpApi.Error("ad_reward", "Unknown player");
			}
			if (isDouble)
			{
				Bonus.Double(player);
			}
			else
			{
				player.Balance += Reward;
			}
			return HttpApi.Ok("ad_reward");
		}
	}
}
