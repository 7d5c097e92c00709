// Stand-in for the game server's purchases and offers. A receipt is credited once: when it names a
// product the game sells ("productId") and carries a transaction id the server has never seen;
// any other is "Not valid receipt". An offer, once shown, is cleared.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Shop
	{
		public const string SpinsProduct = "com.renverex.ginrummy.5spins";

		/// <summary>The coin products (the offers' among them), by id.</summary>
		static readonly Dictionary<string, int> Coins = new[] { 50000, 150000, 350000, 800000, 2200000, 200000, 300000, 700000, 1600000, 4400000 }
			.ToDictionary(n => "com.renverex.ginrummy." + n + "coins");

		public static JObject Receipt(Store store, PlayerRecord player, JObject p)
		{
			var transactionId = (string)p["transactionId"] ?? string.Empty;
			var receipt = p["receipt"] as JObject;
			var productId = receipt == null ? null : (string)receipt["productId"];
			var cmd = productId == SpinsProduct ? "receipt_bonus" : "receipt";
			var known = productId != null && (productId == SpinsProduct || Coins.ContainsKey(productId));
			if (!known || transactionId.Length == 0 || !store.Transactions.Add(transactionId))
			{
				var error = HttpApi.Error(cmd, "Not valid receipt");
				error["transactionId"] = transactionId;
				return error;
			}
			if (productId == SpinsProduct)
			{
				return Bonus.Bought(player, transactionId);
			}
			player.Balance += Coins[productId];
			var reply = HttpApi.Ok(cmd);
			reply["transactionId"] = transactionId;
			reply["balance"] = player.Balance;
			return reply;
		}

		public static JObject ShowOffer(PlayerRecord player)
		{
			player.Offer = -1;
			return HttpApi.Ok("show_offer");
		}
	}
}
