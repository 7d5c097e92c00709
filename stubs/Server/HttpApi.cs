// Stand-in for the game's HTTP server: JSON-RPC calls on loopback, each answered from the Store
// with the fields the game's scripts read (see ../../shared/HTTP-API.md).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class HttpApi
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly Store store;

		public HttpApi(Store store, int port)
		{
			this.store = store;
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		}

		public void Start()
		{
			listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		void Answer(HttpListenerContext context)
		{
			JObject reply;
			try
			{
				var request = JObject.Parse(new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd());
				reply = new JObject { { "jsonrpc", "2.0" }, { "id", request["id"] } };
				try
				{
					lock (store.Lock)
					{
						reply["result"] = Call((string)request["method"], (JObject)request["params"] ?? new JObject());
					}
				}
				catch (Exception e)
				{
					reply["error"] = new JObject { { "code", -32603 }, { "message", e.Message } };
				}
			}
			catch (Exception e)
			{
				reply = new JObject { { "jsonrpc", "2.0" }, { "id", null }, { "error", new JObject { { "code", -32700 }, { "message", e.Message } } } };
			}
			var bytes = Encoding.UTF8.GetBytes(reply.ToString(Newtonsoft.Json.Formatting.None));
			try
			{
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// The server stopped or the client went away meanwhile.
			}
		}

		public JObject Call(string method, JObject p)
		{
			var cmd = (string)p["cmd"];
			var player = store.Find((string)p["uid"]);
			// The ad service's callback names the player by its sid; the push service's poll has no player.
			if (method != "lobby_info" && method != "ad_reward" && method != "onesignal_poll" && player == null)
			{
				return Error(cmd, "Unknown player");
			}
			switch (method)
			{
				case "lobby_info":
					return Init(p);
				case "leaderboard_around":
					return Leaderboard.Answer(store, player, cmd, p);
				case "unbind":
					return Social.Unbind(player);
				case "get_bonus":
					return Bonus.Get(store, player);
				case "send_receipt":
					return Shop.Receipt(store, player, p);
				case "show_offer":
					return Shop.ShowOffer(player);
				case "ad_reward":
					return Ads.Redeem(store, p);
				case "player_info": return Profiles.PlayerInfo(store, player, p);
				case "friend_request": return Profiles.FriendRequest(store, player, p);
				case "remove_gift": return Profiles.RemoveGift(player, p);
				case "request_item": return Profiles.RequestItem(store, player, p);
				case "send_mail_item": return Profiles.SendMailItem(store, player, p);
				case "onesignal_poll": return Push.Poll(store, p);
				default:
					throw new Exception("Method not found: " + method);
			}
		}

		public static JObject Error(string cmd, string msg)
		{
			return new JObject { { "cmd", cmd }, { "status", "ERR" }, { "msg", msg } };
		}

		public static JObject Ok(string cmd)
		{
			return new JObject { { "cmd", cmd }, { "status", "OK" } };
		}

		JObject Init(JObject p)
		{
			var uid = (string)p["uid"];
			if (string.IsNullOrEmpty(uid))
			{
				return Error("init", "No uid");
			}
			var isNew = store.Find(uid) == null;
			var player = store.GetOrCreate(uid);
			var username = (string)p["username"];
			// A new player keeps the name it comes with; later only a social account renames it.
			if (!string.IsNullOrEmpty(username) && (isNew || (int?)p["acc_type"] > 0))
			{
				player.Username = username;
			}
			if (!string.IsNullOrEmpty((string)p["avatar"]))
			{
				player.Avatar = (string)p["avatar"];
			}
			player.AccType = (int?)p["acc_type"] ?? 0;
			player.AccId = (string)p["acc_id"] ?? string.Empty;
			if (!string.IsNullOrEmpty((string)p["onesignal"]))
			{
				player.OneSignalId = (string)p["onesignal"];
			}

			var reply = Ok("init");
			reply["username"] = player.Username;
			reply["balance"] = player.Balance;
			reply["exp"] = player.Exp;
			reply["avatar"] = player.Avatar;
			var wait = Bonus.SecondsToNext(store, player);
			reply["daily_bonus"] = wait == 0;
			reply["bonus_timer"] = wait;
			reply["new_notification"] = new JArray(player.NewMails, player.NewFriends, player.CompletedCollections);
			reply["ad_enable"] = player.AdEnable;
			reply["offer"] = player.Offer;
			return reply;
		}
	}
}
