// Stand-in for the game server's social part: player profiles, friends and the blacklist, mail
// (friend requests, collection requests and items, completed collections), collection items and
// gifts, kept in the Store. The HTTP calls player_info, friend_request, remove_gift, request_item
// and send_mail_item are answered here; Game/SocialOps.cs answers the Photon side with the same rules.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public static class Profiles
	{
		/// <summary>player_info's relation: 0 none (the profile offers "add friend").</summary>
		public const int None = 0, Friend = 1, Requested = 2, Blocked = 3, Self = 4;

		/// <summary>The game's own collections (items "c_i", rewards) and gift catalogue.</summary>
		public static readonly List<ItemCollection> Collections = new ItemCollectionsWidget("collections", false).collections;
		static readonly List<SendGiftItem> catalogue = new SendGiftsWidget("gifts", false).items;

		// ---- HTTP ----

		public static JObject PlayerInfo(Store store, PlayerRecord player, JObject p)
		{
			var other = store.FindById((int?)p["player_id"] ?? 0);
			if (other == null)
			{
				return HttpApi.Error("player_info", "Unknown player");
			}
			var rings = new JObject();
			foreach (var r in other.Online.Rings)
			{
				rings[r.Key] = r.Value;
			}
			var o = other.Online;
			var reply = HttpApi.Ok("player_info");
			reply["player"] = new JObject {
				{ "id", other.Id }, { "username", other.Username }, { "avatar", other.Avatar },
				{ "balance1", other.Balance }, { "exp", other.Exp },
				{ "stats", new JObject { { "games", o.Games }, { "wins", o.Wins }, { "gin", o.Gin }, { "knock", o.Knock },
					{ "undercut", o.Undercut }, { "last_games", new JArray(o.LastGames) } } },
				{ "rewards", new JObject { { "rings", rings } } },
				{ "collectionItems", JArray.FromObject(Items(other)) },
				{ "gifts", JArray.FromObject(Gifts(other)) },
				{ "relation", Relation(player, other) },
			};
			return reply;
		}

		/// <summary>rel_type 0 asks req_id to be friends, 1 blocks it.</summary>
		public static JObject FriendRequest(Store store, PlayerRecord player, JObject p)
		{
			var other = store.FindById((int?)p["req_id"] ?? 0);
			if (other == null || other == player)
			{
				return HttpApi.Error("friend_request", "Unknown player");
			}
			if ((int?)p["rel_type"] == 1)
			{
				Block(player, other);
			}
			else
			{
				RequestFriend(store, player, other);
			}
			return HttpApi.Ok("friend_request");
		}

		public static JObject RemoveGift(PlayerRecord player, JObject p)
		{
			player.Gifts.RemoveAll(g => g.Id == (int?)p["gift_id"]);
			return HttpApi.Ok("remove_gift");
		}

		/// <summary>A request for an item to the players of these social accounts.</summary>
		public static JObject RequestItem(Store store, PlayerRecord player, JObject p)
		{
			var item = (string)p["item_name"];
			if (!IsItem(item))
			{
				return HttpApi.Error("request_item", "Unknown item");
			}
			var type = (int?)p["req_acc_type"] ?? 0;
			var ids = (p["req_acc_ids"] as JArray ?? new JArray()).Select(t => (string)t).ToList();
			foreach (var other in store.Players.Where(x => x != player && x.AccType == type && ids.Contains(x.AccId)).ToList())
			{
				if (!other.Blacklist.Contains(player.Id))
				{
					other.Mails.Add(new MailRecord { Id = store.NextId(), Kind = MailRecord.ItemRequest, From = player.Id, Title = item, Text = Banner(item) });
				}
			}
			return HttpApi.Ok("request_item");
		}

		/// <summary>Sends one of the player's items to whoever asked for it in mail rec_id.</summary>
		public static JObject SendMailItem(Store store, PlayerRecord player, JObject p)
		{
			var item = (string)p["item_name"];
			var mail = player.Mails.FirstOrDefault(m => m.Id == (int?)p["rec_id"] && m.Kind == MailRecord.ItemRequest && m.Title == item);
			var to = mail == null ? null : store.FindById(mail.From);
			JObject reply;
			if (to == null || Count(player, item) < 1)
			{
				reply = HttpApi.Error("send_mail_item", to == null ? "item not sended" : "item not found");
			}
			else
			{
				player.Items[item].Count--;
				player.Mails.Remove(mail);
				AddItem(store, to, item, player);
				reply = HttpApi.Ok("send_mail_item");
				reply["acc_id"] = to.AccId;
			}
			reply["item_name"] = item;
			reply["item_count"] = Count(player, item);
			return reply;
		}

		// ---- the rules ----

		public static int Relation(PlayerRecord player, PlayerRecord other)
		{
			if (other == player) return Self;
			if (player.Friends.Contains(other.Id)) return Friend;
			if (player.Blacklist.Contains(other.Id)) return Blocked;
			return player.Mails.Any(m => m.Kind == MailRecord.FriendRequest && m.From == other.Id) ? Requested : None;
		}

		/// <summary>A friend request mail to the other and its outgoing copy to the player; a
		/// request the other already sent is confirmed instead.</summary>
		public static void RequestFriend(Store store, PlayerRecord player, PlayerRecord other)
		{
			if (other == player || player.Friends.Contains(other.Id) || other.Blacklist.Contains(player.Id)) return;
			player.Blacklist.Remove(other.Id);
			var pending = player.Mails.FirstOrDefault(m => m.Kind == MailRecord.FriendRequest && m.From == other.Id);
			if (pending != null)
			{
				if (!pending.Self)
				{
					DropRequests(player, other);
					MakeFriends(player, other);
				}
				return;
			}
			other.Mails.Add(new MailRecord { Id = store.NextId(), Kind = MailRecord.FriendRequest, From = player.Id });
			player.Mails.Add(new MailRecord { Id = store.NextId(), Kind = MailRecord.FriendRequest, From = other.Id, Self = true, New = false });
		}

		/// <summary>The answer to a friend request mail (FriendshipStateType: 0 confirmed, 1 rejected,
		/// 2 blocked); the request is gone from both mailboxes.</summary>
		public static void AnswerRequest(Store store, PlayerRecord player, int mailId, int state)
		{
			var mail = player.Mails.FirstOrDefault(m => m.Id == mailId && m.Kind == MailRecord.FriendRequest);
			var other = mail == null ? null : store.FindById(mail.From);
			if (other == null)
			{
				if (mail != null) player.Mails.Remove(mail);
				return;
			}
			DropRequests(player, other);
			if (state == (int)FriendshipStateType.CONFIRMED && !mail.Self)
			{
				MakeFriends(player, other);
			}
			else if (state == (int)FriendshipStateType.BLOCKED)
			{
				Block(player, other);
			}
		}

		public static void MakeFriends(PlayerRecord a, PlayerRecord b)
		{
			a.Friends.Add(b.Id);
			b.Friends.Add(a.Id);
			a.NewFriendIds.Add(b.Id);
			b.NewFriendIds.Add(a.Id);
		}

		public static void RemoveFriend(PlayerRecord a, PlayerRecord b)
		{
			a.Friends.Remove(b.Id);
			b.Friends.Remove(a.Id);
			a.NewFriendIds.Remove(b.Id);
			b.NewFriendIds.Remove(a.Id);
		}

		public static void Block(PlayerRecord player, PlayerRecord other)
		{
			RemoveFriend(player, other);
			DropRequests(player, other);
			player.Blacklist.Add(other.Id);
		}

		static void DropRequests(PlayerRecord a, PlayerRecord b)
		{
			a.Mails.RemoveAll(m => m.Kind == MailRecord.FriendRequest && m.From == b.Id);
			b.Mails.RemoveAll(m => m.Kind == MailRecord.FriendRequest && m.From == a.Id);
		}

		/// <summary>An item reaches the player (from another, or null); the first time all items of
		/// its collection are held, a completed-collection mail comes.</summary>
		public static void AddItem(Store store, PlayerRecord player, string item, PlayerRecord from)
		{
			ItemRecord record;
			if (!player.Items.TryGetValue(item, out record)) player.Items[item] = record = new ItemRecord();
			record.Count++;
			if (from != null)
			{
				player.Mails.Add(new MailRecord { Id = store.NextId(), Kind = MailRecord.Item, From = from.Id, Title = item, Text = Banner(item) });
			}
			var index = int.Parse(item.Split('_')[0]);
			if (!player.DoneCollections.Contains(index) && Collections[index].items.All(i => Count(player, i.id) > 0))
			{
				player.DoneCollections.Add(index);
				player.Mails.Add(new MailRecord { Id = store.NextId(), Kind = MailRecord.Completed, Title = index.ToString(), Text = Banner(index.ToString()) });
			}
		}

		/// <summary>Pays a completed collection's reward (coins "_c", experience "_e") once: the
		/// mail goes. Null when there is no such mail; else the coins and experience paid.</summary>
		public static int[] Claim(PlayerRecord player, int mailId)
		{
			var mail = player.Mails.FirstOrDefault(m => m.Id == mailId && m.Kind == MailRecord.Completed);
			if (mail == null) return null;
			player.Mails.Remove(mail);
			int coins = 0, exp = 0;
			foreach (var reward in Collections[int.Parse(mail.Title)].rewards)
			{
				var parts = reward.Split('_');
				var amount = parts[0].EndsWith("K") ? int.Parse(parts[0].TrimEnd('K')) * 1000 : int.Parse(parts[0]);
				// Daily bonus and free spin rewards ("_db", "_fs") are not kept here.
				if (parts[1] == "c") coins += amount;
				else if (parts[1] == "e") exp += amount;
			}
			player.Balance += coins;
			player.Exp += exp;
			return new[] { coins, exp };
		}

		/// <summary>A gift from the catalogue to the player; its price, or -1 for no such gift.</summary>
		public static int Price(string gift)
		{
			var item = catalogue.FirstOrDefault(g => g.GetCategoryId() + "_" + g.GetItemId() == gift);
			return item == null ? -1 : int.Parse(item.cost.Split('_')[0]);
		}

		public static void AddGift(Store store, PlayerRecord player, string gift, PlayerRecord from)
		{
			var item = catalogue.First(g => g.GetCategoryId() + "_" + g.GetItemId() == gift);
			var now = store.Now();
			player.Gifts.Add(new GiftRecord { Id = store.NextId(), Name = gift, Sender = from.Username, In = now, Out = now.AddDays(item.lifetime) });
		}

		static bool IsItem(string item)
		{
			return item != null && Collections.Any(c => c.items.Any(i => i.id == item));
		}

		static int Count(PlayerRecord player, string item)
		{
			ItemRecord record;
			return player.Items.TryGetValue(item, out record) ? record.Count : 0;
		}

		static string Banner(string item)
		{
			return "http://billing.example/img/collection_" + item + ".jpg";
		}

		// ---- as the game reads them (actor properties, player_info) ----

		public static Hashtable[] Items(PlayerRecord player)
		{
			return player.Items.Select(i => new Hashtable { { "id", i.Key }, { "count", i.Value.Count }, { "progress", i.Value.Progress } }).ToArray();
		}

		public static Hashtable[] Gifts(PlayerRecord player)
		{
			return player.Gifts.Select(g => new Hashtable {
				{ "giftId", g.Id }, { "name", g.Name }, { "sender", g.Sender },
				{ "dateIn", g.In.ToString("yyyy-MM-dd HH:mm:ss") }, { "dateOut", g.Out.ToString("yyyy-MM-dd HH:mm:ss") },
				{ "giftType", int.Parse(g.Name.Split('_')[0]) } }).ToArray();
		}

		/// <summary>end_get_mail's json: box 1 system mails and friend requests, box 2 the
		/// collections' mails. What is shown is no longer new.</summary>
		public static string MailJson(Store store, PlayerRecord player, int box)
		{
			var mails = new JArray();
			foreach (var m in player.Mails.Where(m => box == 1 ? m.Kind <= MailRecord.FriendRequest : m.Kind > MailRecord.FriendRequest))
			{
				var o = new JObject { { "msg_id", m.Kind }, { "id", m.Id }, { "new", m.New } };
				if (m.Kind == MailRecord.System)
				{
					o["title"] = m.Title;
					o["text"] = m.Text;
					o["banner"] = m.Banner;
					o["action"] = m.Action;
					o["action_data"] = m.ActionData;
				}
				else
				{
					var from = store.FindById(m.From);
					o["username"] = from != null ? from.Username : string.Empty;
					o["avatar"] = from != null ? from.Avatar : string.Empty;
					o["self"] = m.Self;
					o["title"] = m.Title;
					o["text"] = m.Text;
				}
				mails.Add(o);
				m.New = false;
			}
			return new JObject { { "mails", mails } }.ToString(Newtonsoft.Json.Formatting.None);
		}

		static bool Running(Store store, PlayerRecord player)
		{
			return store.Now() - player.LastSeen < TimeSpan.FromSeconds(5);
		}

		/// <summary>end_get_friends's json; online: the ids of players in a game now.</summary>
		public static string FriendsJson(Store store, PlayerRecord player, ICollection<string> inGame)
		{
			Func<PlayerRecord, int, bool, JObject> row = (x, status, isNew) => new JObject {
				{ "id", x.Id }, { "username", x.Username }, { "avatar", x.Avatar }, { "status", status }, { "new", isNew }, { "balance1", x.Balance } };
			var friends = player.Friends.Select(store.FindById).Where(x => x != null).ToList();
			return new JObject {
				// In a game: status 1; running the game (it asked for its pushes lately): 0; else -1.
				{ "friends_online", new JArray(friends.Where(x => inGame.Contains(x.Uid) || Running(store, x)).Select(x => row(x, inGame.Contains(x.Uid) ? 1 : 0, player.NewFriendIds.Contains(x.Id)))) },
				{ "friends_offline", new JArray(friends.Where(x => !inGame.Contains(x.Uid) && !Running(store, x)).Select(x => row(x, -1, player.NewFriendIds.Contains(x.Id)))) },
				{ "ignore", new JArray(player.Blacklist.Select(store.FindById).Where(x => x != null).Select(x => row(x, -1, false))) },
			}.ToString(Newtonsoft.Json.Formatting.None);
		}
	}
}
