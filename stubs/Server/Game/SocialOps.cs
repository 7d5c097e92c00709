// Stand-in for the game server plug-in's social part (not a Photon API): the custom operations
// 101-109 (friends, game invites by push, mail, collections' rewards) and, in a room, the events 70
// (a gift), 71 (a gift deleted) and 181 (the time bonus collected), by the rules of ../Profiles.cs.
using System;
using System.Linq;
using ExitGames.Client.Photon;
using GameServer.Photon;
using Newtonsoft.Json.Linq;

namespace GameServer.Game
{
	public static class SocialOps
	{
		/// <summary>The in-game time bonus: its period and coins.</summary>
		public static readonly TimeSpan TimeBonusPeriod = TimeSpan.FromMinutes(5);
		public const int TimeBonusReward = 100;

		/// <summary>The subcodes AdvancedRequestCmd lists; each Cmd's comment gives its keys.</summary>
		public static void OnCustomOp(GamePlugin plugin, PhotonServer server, Peer peer, short subcode, Hashtable args)
		{
			Store store = plugin.Store;
			lock (store.Lock)
			{
				PlayerRecord player = store.GetOrCreate(peer.UserId);
				PlayerRecord other;
				switch (subcode)
				{
					case 101:
						// The players of the social friends' accounts become friends.
						int type = Int(args[(byte)0]);
						string[] ids = args[(byte)1] as string[] ?? new string[0];
						foreach (PlayerRecord x in store.Players.Where(x => x != player && type > 0 && x.AccType == type && ids.Contains(x.AccId)
							&& !player.Friends.Contains(x.Id) && !player.Blacklist.Contains(x.Id) && !x.Blacklist.Contains(player.Id)).ToList())
							Profiles.MakeFriends(player, x);
						string[] inGame = server.Rooms.SelectMany(r => r.Active).Select(a => a.UserId).ToArray();
						server.SendResponse(peer, "end_get_friends", true, Profiles.FriendsJson(store, player, inGame));
						break;
					case 102:
						player.NewFriendIds.Clear();
						break;
					case 103:
						other = store.FindById(Int(args[(byte)0]));
						if (other == null) break;
						if (Int(args[(byte)1]) == 2) player.Blacklist.Remove(other.Id);
						else Profiles.RemoveFriend(player, other);
						break;
					case 104:
						// A push to each invited friend: "p" is logicName:table:bet:seat:inviter's id, "r" the room.
						int[] invited = args[(byte)0] as int[] ?? new int[0];
						int[] seats = args[(byte)1] as int[] ?? new int[0];
						if (peer.Room == null) break;
						Table table = Table.ByBet(Int(peer.Room.Properties["C0"]));
						for (int i = 0; i < invited.Length; i++)
						{
							other = store.FindById(invited[i]);
							if (other == null || !player.Friends.Contains(other.Id) || other.OneSignalId.Length == 0) continue;
							string text = player.Username + " invites you to a game";
							store.Push.Send(other.OneSignalId, text, new JObject { { "md", "invite" }, { "a", text },
								{ "p", string.Join(":", peer.Room.Properties["logicName"], table.Id, table.Bet, i < seats.Length ? seats[i] : 0, player.Id) },
								{ "r", peer.Room.Name } });
						}
						break;
					case 105:
						int number = Int(args[(byte)1]);
						Actor actor = peer.Room != null ? peer.Room.Actor(number) : null;
						other = actor != null ? store.Find(actor.UserId) : null;
						if (other != null && other != player)
						{
							if (Int(args[(byte)0]) == 1) Profiles.Block(player, other);
							else Profiles.RequestFriend(store, player, other);
						}
						server.SendResponse(peer, "end_op_friends", other != null && other != player, number);
						break;
					case 106:
						server.SendResponse(peer, "end_get_mail", true, Profiles.MailJson(store, player, Int(args[(byte)1])));
						break;
					case 107:
						Profiles.AnswerRequest(store, player, Int(args[(byte)0]), Int(args[(byte)1]));
						break;
					case 108:
						int[] mails = args[(byte)0] as int[] ?? new int[0];
						if (true.Equals(args[(byte)2])) player.Mails.RemoveAll(m => mails.Contains(m.Id));
						else foreach (MailRecord m in player.Mails.Where(m => mails.Contains(m.Id))) m.New = Int(args[(byte)1]) == 0;
						break;
					case 109:
						int mailId = Int(args[(byte)0]);
						int[] paid = Profiles.Claim(player, mailId);
						server.SendResponse(peer, "end_claim_reward", paid != null, mailId, paid ?? new int[0],
							paid != null ? new[] { player.Balance, player.Exp } : new int[0]);
						break;
				}
			}
		}

		/// <summary>Gifts (70: 0 the receiver's actor, 0 for all the others; 1 the gift), a gift
		/// deleted (71: 0 its id), the time bonus collected (181).</summary>
		public static void OnEvent(GamePlugin plugin, PhotonServer server, GameRoom room, Actor actor, byte code, object content)
		{
			Hashtable data = content as Hashtable ?? new Hashtable();
			Store store = plugin.Store;
			switch (code)
			{
				case 70:
					int target = Int(data[(byte)0]);
					string gift = data[(byte)1] as string;
					int price = Profiles.Price(gift);
					Actor[] to = room.Actors.Where(a => a != actor && (target == 0 || a.Number == target)).ToArray();
					if (price < 0 || to.Length == 0) break;
					int balance;
					lock (store.Lock)
					{
						PlayerRecord sender = store.GetOrCreate(actor.UserId);
						if (sender.Balance < price * to.Length) break;
						sender.Balance -= price * to.Length;
						balance = sender.Balance;
						foreach (Actor a in to) Profiles.AddGift(store, store.GetOrCreate(a.UserId), gift, sender);
					}
					server.SetProperties(room, actor, new Hashtable { { "balance1", balance } });
					foreach (Actor a in to) server.SetProperties(room, a, new Hashtable { { "gifts", Gifts(store, a) } });
					// The others see it from the sender; the sender gets it from the server.
					Hashtable shown = new Hashtable { { (byte)0, target }, { (byte)1, gift }, { (byte)205, ((Match)room.PluginState).DealIndex } };
					server.SendEvent(room, room.Active.Where(a => a != actor).Select(a => a.Number).ToArray(), 70, shown, actor.Number);
					server.SendEvent(room, new[] { actor.Number }, 70, shown);
					break;
				case 71:
					lock (store.Lock) store.GetOrCreate(actor.UserId).Gifts.RemoveAll(g => g.Id == Int(data[(byte)0]));
					server.SetProperties(room, actor, new Hashtable { { "gifts", Gifts(store, actor) } });
					break;
				case 181:
					Hashtable next;
					lock (store.Lock)
					{
						PlayerRecord player = store.GetOrCreate(actor.UserId);
						DateTime now = store.Now();
						if (player.TimeBonusFrom.HasValue && now - player.TimeBonusFrom.Value >= TimeBonusPeriod)
						{
							player.Balance += TimeBonusReward;
							player.TimeBonusFrom = null;
							server.SetProperties(room, actor, new Hashtable { { "balance1", player.Balance } });
						}
						Hashtable bonus = TimeBonus(store, player);
						next = new Hashtable { { (byte)1, bonus[(byte)0] }, { (byte)3, bonus[(byte)1] }, { (byte)2, bonus[(byte)2] }, { (byte)205, ((Match)room.PluginState).DealIndex } };
					}
					server.SendEvent(room, new[] { actor.Number }, 181, next);
					break;
			}
		}

		/// <summary>Event 180's content (0 seconds left, 1 the period, 2 the reward); the timer starts
		/// when first asked. Call under Store.Lock.</summary>
		public static Hashtable TimeBonus(Store store, PlayerRecord player)
		{
			DateTime now = store.Now();
			if (!player.TimeBonusFrom.HasValue) player.TimeBonusFrom = now;
			int left = Math.Max(0, (int)Math.Ceiling((TimeBonusPeriod - (now - player.TimeBonusFrom.Value)).TotalSeconds));
			return new Hashtable { { (byte)0, left }, { (byte)1, (int)TimeBonusPeriod.TotalSeconds }, { (byte)2, TimeBonusReward } };
		}

		static Hashtable[] Gifts(Store store, Actor actor)
		{
			lock (store.Lock) return Profiles.Gifts(store.GetOrCreate(actor.UserId));
		}

		static int Int(object value)
		{
			return Convert.ToInt32(value ?? 0);
		}
	}
}
