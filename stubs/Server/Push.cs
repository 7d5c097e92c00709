// Stand-in for the OneSignal push service, inside the game's stand-in server: the game server sends a
// notification to a player's OneSignal id (the check-in's "onesignal"); the OneSignal stand-in on that
// device fetches its own (JSON-RPC "onesignal_poll" with player_id) and each is handed over once.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>Pending notifications by OneSignal player id; used under Store.Lock.</summary>
	public class Push
	{
		private readonly Dictionary<string, List<JObject>> pending = new Dictionary<string, List<JObject>>();

		/// <summary>A notification's text and its additional data (string values).</summary>
		public void Send(string playerId, string message, JObject data)
		{
			List<JObject> list;
			if (!pending.TryGetValue(playerId, out list)) pending[playerId] = list = new List<JObject>();
			list.Add(new JObject { { "message", message }, { "data", data } });
		}

		/// <summary>{notifications: [{message, data}]}: what waited for this player id, then none.</summary>
		public static JObject Poll(Store store, JObject p)
		{
			var id = (string)p["player_id"] ?? string.Empty;
			foreach (var player in store.Players.Where(x => x.OneSignalId == id && id.Length > 0))
			{
				player.LastSeen = store.Now();
			}
			List<JObject> list;
			var reply = new JObject { { "notifications", new JArray(store.Push.pending.TryGetValue(id, out list) ? list : new List<JObject>()) } };
			store.Push.pending.Remove(id);
			return reply;
		}
	}
}
