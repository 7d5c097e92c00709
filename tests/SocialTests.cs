/*
 * Checks mail, friendship, collection rewards and another player's profile against the test
 * server. The second player is either seeded straight into the server's Store under its Lock or
 * created through JSON-RPC posts to the server's HTTP port. Me finds this game's record by the
 * controller's DeviceId, Call posts one request and returns its result object, and MeAndBob logs
 * in as a guest and then registers the second player with uid other. Server-side effects are
 * polled with game.Until, since they arrive after the commands that cause them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using GameServer;
using Newtonsoft.Json.Linq;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Mail, friends, collections and profiles between the game and a second player, who is seeded
	/// in the server's Store or calls the HTTP API as another client would.
	/// </summary>
	public class SocialTests
	{
		static PlayerRecord Me(TestGame game)
		{
			// The record is looked up under Store.Lock by the DeviceId the guest check-in used.
			lock (game.Server.Store.Lock) return game.Server.Store.Find(((MainGameController)game.Commands.Controller).DeviceId);
		}

		static JObject Call(TestGame game, string method, object parameters)
		{
			// A JSON-RPC 2.0 body with a fixed id of 1, whose params are built from the anonymous
			// object's property names.
			var body = new JObject { { "jsonrpc", "2.0" }, { "id", 1 }, { "method", method }, { "params", JObject.FromObject(parameters) } };
			using (var http = new HttpClient())
			{
				// The call blocks on Result; if the reply has no result field, the cast yields
				// null.
				var reply = http.PostAsync("http://127.0.0.1:" + game.Server.HttpPort + "/", new StringContent(body.ToString(), Encoding.UTF8, "application/json")).Result;
				return (JObject)JObject.Parse(reply.Content.ReadAsStringAsync().Result)["result"];
			}
		}

		/// <summary>This game checked in as a guest and Bob ("other") on the server; this game's record.</summary>
		static PlayerRecord MeAndBob(TestGame game)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_lobby_notifiations_refresh");
			// The init call creates the second player's record, which later code finds with
			// Find("other").
			Call(game, "lobby_info", new { cmd = "init", uid = "other", username = "Bob" });
			return Me(game);
		}

		[Fact]
		public void FriendRequestConfirmedInMailMakesBothFriendsAndCountsInTheLobby()
		{
			using (var game = new TestGame())
			{
				var me = MeAndBob(game);
				// The request is sent as the second player toward this game's record, and the
				// server is expected to answer status OK.
				Assert.Equal("OK", (string)Call(game, "friend_request", new { cmd = "friend_request", uid = "other", req_id = me.Id, rel_type = 0 })["status"]);

				var after = game.Commands.Events.Count;
				game.Type("btn_mail");
				var mails = (MailCollection)game.WaitFor("on_init_mail", after)[0];
				// Each page is shown only after the loader-shown answer, as the views would send
				// it.
				game.Type("end_system_loader_show");
				game.WaitFor("on_show_mail", after);
				var request = (FriendshipMail)Assert.Single(mails.Models);
				Assert.Equal(("Bob", MFGTypes.FRIENDSHIP_INCOMING_REQUEST), (request.UserName, request.Type));

				// Confirming removes the mail from the local collection at once; the server side
				// is awaited below.
				game.Commands.Controller.Active.Do("btn_mail_action", new object[] { "confirm", request });
				Assert.Empty(mails.Models);
				var other = game.Server.Store.Find("other");
				// Both friend lists are checked together under the lock in one poll, so the
				// friendship must hold on both sides at the same moment.
				game.Until(() => { lock (game.Server.Store.Lock) return me.Friends.Contains(other.Id) && other.Friends.Contains(me.Id); }, "the friendship");
				Assert.Empty(other.Mails);

				after = game.Commands.Events.Count;
				game.Type("btn_mail_escape");
				var counters = game.WaitFor("on_lobby_notifiations_refresh", after);
				// After leaving mail the counters read 0, 1, 0, the middle one now counting the
				// new friendship.
				Assert.Equal(new object[] { 0, 1, 0 }, counters.Args);
			}
		}

		[Fact]
		public void FriendsPageListsAFriendOnceWhenTheListComesAgain()
		{
			using (var game = new TestGame())
			{
				var me = MeAndBob(game);
				// The friendship is made directly in the Store, not through mail.
				lock (game.Server.Store.Lock) Profiles.MakeFriends(me, game.Server.Store.Find("other"));

				var after = game.Commands.Events.Count;
				game.Type("btn_friends");
				var friends = (FriendsCollection)game.WaitFor("on_init_friends", after)[0];
				game.Type("end_system_loader_show");
				var shown = game.WaitFor("on_show_friends", after);
				// The lobby joined again, as after a reconnect, brings the list again.
				game.Type("end_joined_lobby");
				// game.After(shown) waits for an on_show_friends later than the first, and Single
				// shows the second list did not add the friend twice.
				game.WaitFor("on_show_friends", game.After(shown));
				Assert.Equal("Bob", ((FriendModel)Assert.Single(friends.Models)).Name);
			}
		}

		[Fact]
		public void CompletedCollectionPaysItsRewardOnce()
		{
			using (var game = new TestGame())
			{
				Engine.StepSeconds(1.5f);
				game.Type("SceneLoaderController.OnBtnClick guest");
				game.WaitFor("on_lobby_notifiations_refresh");
				var me = Me(game);
				lock (game.Server.Store.Lock)
				{
					// Adding every item of Collections[1] completes that collection for this
					// player.
					foreach (var item in Profiles.Collections[1].items)
					{
						Profiles.AddItem(game.Server.Store, me, item.id, null);
					}
				}
				var answers = new List<object[]>();
				// Claim answers are taken from PunClient's custom operation responses, keeping
				// only end_claim_reward.
				Object.FindObjectOfType<PunClient>().OnCustomOperationResponseReceived += args => {
					if ((string)args[0] == "end_claim_reward") answers.Add(args);
				};

				var after = game.Commands.Events.Count;
				game.Type("btn_collections");
				var mails = (ItemCollectionsCollection)game.WaitFor("on_init_collections", after)[0];
				game.Type("end_system_loader_show");
				game.WaitFor("on_show_mail", after);
				var completed = Assert.Single(mails.Models);
				Assert.Equal(MFGTypes.COLLECTIONS_COMPLETED, completed.Type);

				// The same collection is claimed twice in a row: the answers are true then false,
				// and balance and experience rise by 2500 only once.
				game.Commands.Controller.Active.Do("btn_collections_action", new object[] { "claim", completed });
				game.Commands.Controller.Active.Do("btn_collections_action", new object[] { "claim", completed });
				game.Until(() => answers.Count == 2, "two answers");
				Assert.Equal(new object[] { true, false }, answers.Select(a => a[1]).ToArray());
				Assert.False(completed.NotRead);
				lock (game.Server.Store.Lock)
				{
					Assert.Equal((Store.StartBalance + 2500, 2500), (me.Balance, me.Exp));
				}
			}
		}

		[Fact]
		public void AnotherPlayersProfileIsFilledFromTheServersReply()
		{
			using (var game = new TestGame())
			{
				PlayerRecord other;
				lock (game.Server.Store.Lock)
				{
					other = game.Server.Store.GetOrCreate("other");
					other.Online.Games = 4;
					other.Online.Wins = 3;
					// With 4 games, 3 wins and last games true, false, the widget shows 4, 3 and
					// 10, the last results written as digits.
					other.Online.LastGames.AddRange(new[] { true, false });
					other.Online.Rings["neon_red"] = 2;
					// Item 2_3 is expected at collections[2].items[3] with a count of 1, and gift
					// 1_4 with name 1_4 and type 1.
					Profiles.AddItem(game.Server.Store, other, "2_3", null);
					Profiles.AddGift(game.Server.Store, other, "1_4", other);
				}
				Engine.StepSeconds(1.5f);
				game.Type("SceneLoaderController.OnBtnClick guest");
				game.WaitFor("on_lobby_notifiations_refresh");
				game.Type("btn_show_page 2");
				// As the leaderboard's assigner hands a tapped row on.
				game.Commands.Controller.Active.Do("mod_player_info", other.Id);
				game.WaitFor("on_show_player_profile");

				// The shown profile is the controller's offlinePlayer, filled from the server's
				// reply to the player_info request.
				var shown = ((MainGameController)game.Commands.Controller).offlinePlayer;
				Assert.Equal(other.Username, shown.Name);
				var stats = ((StatisticsWidget)shown.Widgets[WidgetTypes.STATISTICS_ONLINE]).items;
				Assert.Equal(("4", "3", "10"), (stats["statistics_game_played"].text, stats["statistics_game_won"].text, stats["statistics_last_games"].text));
				Assert.Equal(2, ((RewardsWidget)shown.Widgets[WidgetTypes.REWARD_RINGS]).rewards["neon_red"].count);
				Assert.Equal("neon_red", ((TopRingWidget)shown.Widgets[WidgetTypes.TOP_RING]).RingName);
				Assert.Equal(1, ((ItemCollectionsWidget)shown.Widgets[WidgetTypes.ITEM_COLLECTIONS]).collections[2].items[3].count);
				var gift = Assert.Single(((MyGiftsWidget)shown.Widgets[WidgetTypes.MY_GIFTS]).items);
				Assert.Equal(("1_4", 1), (gift.name, (int)gift.giftType));
				Assert.True(((AddFriendWidget)shown.Widgets[WidgetTypes.ADD_FRIEND]).IsDisplay);
			}
		}
	}
}
