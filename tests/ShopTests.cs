/*
 * Plays the daily bonus, failed and paid purchases, and the game-over interstitial against the
 * test server. Each test checks balances both on the lobby screen and on the server's player
 * record. Every test starts from a 5000 coin balance, the figure each balance assertion adds to.
 * EnterLobby returns the one server record of the guest; Controller, Active and Count read the
 * controller, its active logic's class name and how many events of a name were raised.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		/// <summary>The loader's guest button and the lobby's check-in with the server.</summary>
		static GameServer.PlayerRecord EnterLobby(TestGame game)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_daily_bonus_start_timer");
			// Single throws if the Store holds no player or more than one.
			return game.Server.Store.Players.Single();
		}

		static MainGameController Controller(TestGame game)
		{
			return (MainGameController)game.Commands.Controller;
		}

		static string Active(TestGame game)
		{
			return game.Commands.Controller.Active.GetType().Name;
		}

		static int Count(TestGame game, string name)
		{
			return game.Commands.Events.Count(e => e.EventName == name);
		}

		[Fact]
		public void DailyBonusIsCreditedOnceDoubledByTheVideoAndRefusedTheSameDay()
		{
			using (var game = new TestGame())
			{
				var player = EnterLobby(game);
				game.Type("btn_get_daily_bonus");
				game.Type("end_system_loader_show");
				var day = game.WaitFor("on_show_dailybonus");
				Assert.Equal(1, day[0]);
				game.Type("end_dailybonus_show");
				// Three spin answers are typed; the won amount is then read from on_do_totalwin
				// rather than fixed, so the test holds for any reward.
				for (var spin = 0; spin < 3; spin++)
				{
					game.Type("end_dailybonus_spin");
				}
				var reward = (int)game.WaitFor("on_do_totalwin")[0];
				// For a reward of 1000 the server balance must be 6000.
				Assert.Equal(5000 + reward, player.Balance);

				game.Type("btn_dailybonus_close");
				// After doubling, both the lobby's shown balance and the server hold 5000 plus
				// twice the reward, for example 7000 for a reward of 1000.
				game.Type("btn_double_db");
				game.Until(() => Active(game) == "Lobby", "the lobby");
				var shown = game.Commands.Events.Last(e => e.EventName == "on_refresh_lobby_player_info");
				Assert.Equal((5000 + 2 * reward).ToString(), shown[1]);
				game.Until(() => player.Balance == 5000 + 2 * reward, "the doubled bonus on the server");

				// A second request on the same day is refused: from here the loader panel hides,
				// no on_show_dailybonus appears, and the lobby restarts a countdown between 1
				// second and a day.
				var asked = game.Commands.Events.Count;
				game.Type("btn_get_daily_bonus");
				game.Type("end_system_loader_show");
				game.WaitFor("on_hide_system_loader_panel", asked);
				// 10.5 seconds pass to show that the lobby stays active rather than switching to
				// the bonus later.
				Engine.StepSeconds(10.5f);
				Assert.Equal("Lobby", Active(game));
				var timer = game.WaitFor("on_daily_bonus_start_timer", asked);
				Assert.InRange((int)timer[0], 1, 24 * 60 * 60);
				Assert.Equal(0, game.Commands.Events.Skip(asked).Count(e => e.EventName == "on_show_dailybonus"));
				Assert.Equal(5000 + 2 * reward, player.Balance);
			}
		}

		[Fact]
		public void PurchasesFailUnpaidAndAddNoCoins()
		{
			using (var game = new TestGame())
			{
				var player = EnterLobby(game);
				// The server offers the first-time pack; the next check-in hands it to the game.
				player.Offer = 0;
				// Leaving page 1 and returning to page 0 brings another check-in, awaited from
				// this index.
				var before = game.Commands.Events.Count;
				game.Type("btn_show_page 1");
				game.Type("btn_show_page 0");
				game.WaitFor("on_daily_bonus_start_timer", before);
				var results = new List<string>();
				// ShopView results are collected from OnResult; both purchase paths below, the
				// offer and the first shop item, are expected to answer end_shop_failed.
				Object.FindObjectOfType<ShopView>().OnResult += (sender, args) => results.Add(args.EventName);

				game.Type("btn_show_page 1");
				game.Type("end_transition_page");
				game.WaitFor("on_show_offer");
				// Offer -1 on the server marks the offer as shown, which the final assert relies
				// on: a later shop visit raises no second on_show_offer.
				game.Until(() => player.Offer == -1, "the offer marked shown");
				game.Type("btn_offer_buy");
				game.Type("ShopView.OnItemClick 0");
				game.Until(() => results.Count == 2, "the store's answers");
				Assert.Equal(new[] { "end_shop_failed", "end_shop_failed" }, results);

				var back = game.Commands.Events.Count;
				game.Type("btn_back_to_previous");
				game.WaitFor("on_daily_bonus_start_timer", back);
				Assert.Equal("5000", game.Commands.Events.Last(e => e.EventName == "on_refresh_lobby_player_info")[1]);
				Assert.Equal(5000, player.Balance);
				// No stored receipt and no send_receipt request means a failed purchase leaves
				// nothing to re-send later.
				Assert.Empty(Controller(game).receipts.receipts);
				Assert.DoesNotContain(game.Commands.Events, e => e.EventName == "on_afapi_request" && (string)e[0] == "send_receipt");

				game.Type("btn_show_page 1");
				game.Type("end_transition_page");
				game.WaitFor("on_shop_ready", back);
				Assert.Equal(1, Count(game, "on_show_offer"));
			}
		}

		[Fact]
		public void PaidReceiptIsCreditedOnceAndARepeatIsDropped()
		{
			using (var game = new TestGame())
			{
				var player = EnterLobby(game);
				game.Type("btn_show_page 1");
				game.Type("end_transition_page");
				// The Payload is itself an escaped JSON string naming the product; 50000 coins
				// added to 5000 gives the 55000 checked below.
				var receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.7\",\"Payload\":\"{\\\"productId\\\":\\\"com.renverex.ginrummy.50000coins\\\"}\"}";
				StandInStore.CompletePurchaseForTest("com.renverex.ginrummy.50000coins", receipt);
				var effect = game.WaitFor("on_set_balance_effect");
				Assert.Equal("55000", effect[0]);
				Assert.Equal(55000, player.Balance);
				// The credited receipt is removed from the controller's list after the server's
				// answer.
				game.Until(() => Controller(game).receipts.receipts.Count == 0, "the receipt dropped");

				// The same receipt stored again is re-sent on the shop's entry, refused and dropped.
				var controller = Controller(game);
				// The re-added receipt carries the same transaction id, GPA.7, as the one already
				// credited.
				controller.receipts.Add(new Receipt("com.renverex.ginrummy.50000coins", "{\"productId\":\"com.renverex.ginrummy.50000coins\"}", "GPA.7"));
				game.Type("btn_back_to_previous");
				game.Type("btn_show_page 1");
				game.Until(() => controller.receipts.receipts.Count == 0, "the repeat dropped");
				// Two send_receipt requests in all, the purchase and the re-send; the balance
				// staying at 55000 shows the repeat was not credited.
				Assert.Equal(2, game.Commands.Events.Count(e => e.EventName == "on_afapi_request" && (string)e[0] == "send_receipt"));
				Assert.Equal(55000, player.Balance);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void InterstitialIsAnsweredAndGameOverGoesOn(bool adEnable)
		{
			using (var game = new TestGame())
			{
				EnterLobby(game);
				var controller = Controller(game);
				// AdEnable decides only whether _on_show_unity_interstitial is raised;
				// on_show_interstitial and the achievement appear either way.
				controller.AdEnable = adEnable;
				game.Type("btn_online_lobby");
				// The current table and a queued achievement are set by hand, since the test
				// enters GameOver without playing a game.
				controller.tables.currentGame = controller.tables.GetItem("black_spades");
				controller.achievements.Enqueue(new AchievementItem("first_win"));
				// As the end of a surrendered online game does.
				controller.SetActiveLogic("GameOver", new object[] { "key" });
				game.Type("end_show_game_over");
				game.WaitFor("on_show_interstitial");
				game.WaitFor("on_show_achievement");
				Assert.Equal(adEnable ? 1 : 0, Count(game, "_on_show_unity_interstitial"));
			}
		}
	}
}
