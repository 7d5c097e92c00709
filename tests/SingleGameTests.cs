using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SingleGameTests
	{
		/// <summary>The loader's guest button, the given lobby lines, then a single game's deck.</summary>
		static MainGameController StartSingle(TestGame game, params string[] lobbyLines)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_refresh_lobby_player_info");
			foreach (var line in lobbyLines)
			{
				game.Type(line);
			}
			game.Type("btn_single_game");
			game.Type("end_deck_generate");
			return (MainGameController)game.Commands.Controller;
		}

		/// <summary>
		/// Goes through the events from the given index, answering as the table's views and the
		/// player would, until one matches stop, which is returned unanswered. The player passes the
		/// first upcard, draws from the stock, knocks when offered (if knock), else discards the
		/// highest deadwood card it may.
		/// </summary>
		static LogicEventArgs Play(TestGame game, int from, Func<LogicEventArgs, bool> stop, bool knock = true)
		{
			var events = game.Commands.Events;
			var controller = (MainGameController)game.Commands.Controller;
			for (var seen = from; ; )
			{
				game.Until(() => events.Count > seen, "the next event after " + events[seen - 1].EventName);
				var e = events[seen++];
				if (stop(e))
				{
					return e;
				}
				switch (e.EventName)
				{
					case "on_cards_draw": game.Type("end_cards_deal"); break;
					case "on_show_stock": game.Type("end_show_stock"); break;
					case "on_see_cards": game.Type("end_cards_flip"); break;
					case "on_fast_refresh_hand": game.Type("end_fast_refresh_hand"); break;
					case "on_discard_player_card":
					case "on_discard_opponent_card": game.Type("end_discard_card"); break;
					case "on_set_stock_button": if ((bool)e[0]) game.Type("btn_stock"); break;
					case "on_set_knock_button": if ((string)e[0] == "pass") game.Type("btn_knock"); break;
					case "on_draw_stockcard":
					case "on_draw_discardcard":
						if ((int)e[0] == 1 || (int)e[0] == 2) game.Type("end_draw_card");
						else if ((int)e[0] == 3) game.Type("end_fast_refresh_discard");
						break;
					case "on_set_active_cards_in_hand":
						if (!(bool)e[0]) break;
						if (knock && events.Skip(seen).Any(k => k.EventName == "on_set_knock_button" && ((string)k[0] == "knock" || (string)k[0] == "gin")))
						{
							game.Type("btn_knock");
							break;
						}
						var allowed = (List<string>)e[1];
						var hand = controller.logicContainers[2].HandCards;
						var deadwood = new GinRummyActions().EnumerateSequenceAllMelds(new List<Card>(hand)).deadwoodCards;
						var pick = (deadwood.Any(c => allowed.Contains(c.CardId)) ? deadwood : hand)
							.Where(c => allowed.Contains(c.CardId)).OrderByDescending(c => c.Point).First();
						controller.Active.Do("end_card_selected", new object[] { pick, "touch" });
						Engine.Step();
						break;
				}
			}
		}

		[Fact]
		public void RoundFromTheStartReachesTheKnockTheScoreboardAndTheNextDeal()
		{
			using (var game = new TestGame())
			{
				var controller = StartSingle(game);
				var board = Play(game, 1, e => e.EventName == "on_show_scoreboard");
				var result = (KnockResponse)board[0];
				Assert.Equal("Knocking", controller.Active.GetType().Name);
				Assert.Equal(controller.round.knocker_id, result.knocker_id);
				Assert.Equal(new[] { result.player1_round_points, result.player2_round_points }, new[] { controller.game.player1_score, controller.game.player2_score });

				// The next deal shows the scores; a game already won starts anew from 0 : 0.
				game.Type("btn_continue_game");
				game.Type("end_hide_scoreboard");
				var scores = game.WaitFor("on_refresh_score_info", game.Commands.Events.IndexOf(board));
				var over = (int)board[1] != 0;
				Assert.Equal(new object[] { over ? 0 : result.player1_game_score, over ? 0 : result.player2_game_score }, scores.Args);
				Assert.Equal("Deal", controller.Active.GetType().Name);

				var restart = game.Commands.Events.Count;
				game.Type("mod_game_restart");
				Assert.Contains(game.Commands.Events.Skip(restart), e => e.EventName == "on_set_player_deadwood" && (string)e[0] == "??");
				Assert.Equal(new[] { 0, 0, 0 }, new[] { controller.game.player1_score, controller.game.player2_score, controller.game.roundNumber });
				Assert.Equal("Deal", controller.Active.GetType().Name);
				// The moves queued for Photon in single play are drained, not kept for an online game.
				game.Until(() => controller.photonRequestQueue.Count == 0, "the drained moves");
			}
		}

		[Fact]
		public void CardTypedByNameIsThrownAsTheHandIsNowAndAnUnknownNameLeavesTheTurn()
		{
			using (var game = new TestGame())
			{
				var controller = StartSingle(game);
				Play(game, 1, e => e.EventName == "on_set_active_cards_in_hand" && (bool)e[0], false);
				var refresh = game.Commands.Events.FindLastIndex(e => e.EventName == "on_refresh_cards_id") + 1;
				var hand = controller.logicContainers[2].HandCards;
				game.Type("end_card_selected #" + refresh + ".0.Zz touch");
				Assert.Equal(11, hand.Count);
				Assert.Equal("Discard", controller.Active.GetType().Name);

				// The card just drawn was not in the hand that event printed.
				var drawn = hand.Single(c => c.CardId == controller.turnLogicContainer.drawCard);
				var before = game.Commands.Events.Count;
				game.Type("end_card_selected #" + refresh + ".0." + Commands.Show(drawn) + " touch");
				Assert.Equal(drawn.CardId, game.WaitFor("on_discard_player_card", before)[1]);
			}
		}

		[Fact]
		public void GameLeftAtTheScoreboardContinuesThereWithTheSameHandsPilesAndScores()
		{
			using (var game = new TestGame())
			{
				// Played to 100 points, so that one round does not end the game.
				var controller = StartSingle(game, "mod_changed_options points 2");
				var board = Play(game, 1, e => e.EventName == "on_show_scoreboard");
				var result = (KnockResponse)board[0];
				var hands = controller.hands.ToDictionary(h => h.Key, h => h.Value.ToList());
				var piles = new[] { controller.stockPile.ToList(), controller.discardPile.ToList() };

				game.Type("mod_game_leave");
				Assert.Equal("Lobby", controller.Active.GetType().Name);
				game.Type("btn_single_game");
				var asked = game.Commands.Events.Count;
				game.Type("end_deck_generate");
				Assert.Equal("start_single_game", game.WaitFor("on_show_system_message_panel", asked)[0]);
				game.Type("btn_continue_single");

				var again = (KnockResponse)Play(game, asked, e => e.EventName == "on_show_scoreboard")[0];
				Assert.Equal("Knocking", controller.Active.GetType().Name);
				Assert.Equal(new[] { result.player1_game_score, result.player2_game_score }, new[] { again.player1_game_score, again.player2_game_score });
				Assert.Equal(new[] { result.player1_game_score, result.player2_game_score }, new[] { controller.game.player1_score, controller.game.player2_score });
				Assert.Equal(hands, controller.hands);
				Assert.Equal(piles, new[] { controller.stockPile, controller.discardPile });
			}
		}

		[Fact]
		public void StockDownToTwoCardsEndsTheRoundAsADrawAndDealsAgain()
		{
			using (var game = new TestGame())
			{
				// A phase name left by a game that was never saved (ended with no pause or quit):
				// nothing to continue, so the game deals at once.
				PlayerPrefs.SetString("saved_logic_name", "Draw");
				var controller = StartSingle(game);
				Play(game, 1, e => e.EventName == "on_discard_player_card", knock: false);
				controller.stockPile.RemoveRange(0, controller.stockPile.Count - 2);
				var end = game.Commands.Events.Count;
				game.Type("end_discard_card");

				Assert.Equal("Deal", controller.Active.GetType().Name);
				Assert.DoesNotContain(game.Commands.Events.Skip(end), e => e.EventName == "on_show_scoreboard");
				Assert.Equal(new[] { 0, 0, 1 }, new[] { controller.game.player1_score, controller.game.player2_score, controller.game.roundNumber });
				// The dealer was seat 1; now seat 2 deals and seat 1, the computer, leads.
				Assert.Equal(new[] { 2, 1 }, new[] { controller.game.dealer, controller.game.leader });
				Play(game, end, e => e.EventName == "on_see_cards");
				Assert.Equal(31, controller.stockPile.Count);
			}
		}
	}
}
