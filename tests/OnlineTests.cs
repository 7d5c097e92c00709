using System.Collections.Generic;
using System.Linq;
using Example;
using GameServer.Game;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The online game between this process's game (the start's scene, the server in-process) and
	/// a second game of the start in a child process, both driven by typed lines.
	/// </summary>
	public class OnlineTests
	{
		/// <summary>Guest log-in and the online lobby with the game server's info; the number of the tables' event.</summary>
		static int EnterLobby(TestGame game)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_refresh_lobby_player_info", game.After(game.WaitFor("on_refresh_lobby_player_info")));
			game.Type("btn_online_lobby");
			game.Type("end_system_loader_show");
			game.Type("end_deck_generate");
			var tables = game.After(game.WaitFor("on_online_lobby_show"));
			game.Type("end_online_lobby_show");
			game.WaitFor("on_refresh_lobby_player_info", tables);
			return tables;
		}

		/// <summary>btn_play on table k of the lobby, up to FillRoom: this game opens the room (actor 1).</summary>
		static MainGameController JoinTable(TestGame game, int table)
		{
			game.Type("btn_play #" + EnterLobby(game) + ".0." + table);
			game.Type("end_system_loader_show");
			var mgc = (MainGameController)game.Commands.Controller;
			game.Until(() => mgc.Active is FillRoom, "FillRoom");
			return mgc;
		}

		/// <summary>The same for the child, which sits second (actor 2) and leads the first deal.</summary>
		static void JoinTable(ChildGame child, TestGame game, int table)
		{
			child.Type("SceneLoaderController.OnBtnClick guest");
			child.WaitFor(game, "on_refresh_lobby_player_info", child.WaitFor(game, "on_refresh_lobby_player_info"));
			child.Type("btn_online_lobby");
			child.Type("end_system_loader_show");
			child.Type("end_deck_generate");
			var tables = child.WaitFor(game, "on_online_lobby_show");
			child.Type("end_online_lobby_show");
			child.WaitFor(game, "on_refresh_lobby_player_info", tables);
			child.Type("btn_play #" + tables + ".0." + table);
			child.Type("end_system_loader_show");
		}

		/// <summary>Both say ready at the starting prompt; the deal as the views answer it. The child's on_see_cards.</summary>
		static int Deal(TestGame game, ChildGame child)
		{
			var prompt = child.WaitFor(game, "on_show_game_is_starting");
			game.WaitFor("on_show_game_is_starting");
			game.Type("end_game_is_starting");
			child.Type("end_game_is_starting");
			game.WaitFor("on_cards_draw");
			game.Type("end_cards_deal");
			game.Type("end_show_stock");
			game.WaitFor("on_see_cards");
			game.Type("end_cards_flip");
			child.WaitFor(game, "on_cards_draw", prompt);
			child.Type("end_cards_deal");
			child.Type("end_show_stock");
			var dealt = child.WaitFor(game, "on_see_cards", prompt);
			child.Type("end_cards_flip");
			return dealt;
		}

		/// <summary>The leader's (the child's) pass of the first turn reaches this game, whose turn it is then.</summary>
		static void Pass(TestGame game, ChildGame child, MainGameController mgc)
		{
			child.Type("btn_knock");
			game.Until(() => mgc.Active is Draw && mgc.turnLogicContainer.currentIndex == 2, "the pass");
		}

		[Fact]
		public void TwoGamesAtOneTableSeeEachOthersDrawAndDiscard()
		{
			using (var game = new TestGame())
			using (var child = new ChildGame(game.Server, "device-2"))
			{
				var mgc = JoinTable(game, 0);
				JoinTable(child, game, 0);
				var dealt = Deal(game, child);
				var mine = ((List<Card>)game.WaitFor("on_see_cards")[0]).Select(Commands.Show).ToList();
				var theirs = child.Args(dealt).Trim('[', ']').Split(", ");
				Assert.Equal(10, mine.Count);
				Assert.Equal(10, theirs.Length);
				Assert.Empty(mine.Intersect(theirs));

				Pass(game, child, mgc);
				game.Type("btn_knock");
				child.WaitFor(game, "on_set_stock_button", dealt, "True");
				var before = game.Commands.Events.Count;
				child.Type("btn_stock");
				Assert.Equal(new object[] { 1, "0T" }, game.WaitFor("on_draw_stockcard", before).Args);
				var drawn = child.Args(child.WaitFor(game, "on_draw_stockcard", dealt, "2 ")).Split(' ');
				Assert.NotEqual("0T", drawn[1]);

				game.Type("end_draw_card");
				child.Type("end_draw_card");
				child.Type("end_card_selected #" + dealt + ".0.0 touch");
				var discarded = child.Args(child.WaitFor(game, "on_discard_player_card", dealt)).Split(' ')[1];
				Assert.Equal(new object[] { 1, discarded, string.Empty }, game.WaitFor("on_discard_opponent_card", before).Args);
				Assert.Equal(discarded, mgc.discardPile.Last());
			}
		}

		/// <summary>Hands of actors 1 and 2 and the upcard; the rest is the stock.</summary>
		static DealResponse Fixed(string[] first, string[] second, string upcard)
		{
			return new DealResponse
			{
				hands = new Dictionary<int, List<string>> { { 1, first.ToList() }, { 2, second.ToList() } },
				deck = DeckFactory.CreateStringDeck().Except(first).Except(second).Where(c => c != upcard).ToList(),
				discard = new List<string> { upcard }
			};
		}

		[Fact]
		public void GinScoresReachBothGamesAndTheNextDealFollowsTheirContinue()
		{
			using (var game = new TestGame())
			using (var child = new ChildGame(game.Server, "device-2"))
			{
				// Table neon_blue (1000, 50 points): this game takes the upcard to gin; the child keeps 1 of deadwood.
				((GamePlugin)game.Server.Photon.Plugin).Dealer = () => Fixed(
					new[] { "Ac", "2c", "3c", "4d", "5d", "6d", "7h", "8h", "9h", "Ks" },
					new[] { "2s", "3s", "4s", "Jd", "Qd", "Kd", "5c", "6c", "7c", "Ad" }, "10h");
				var mgc = JoinTable(game, 1);
				JoinTable(child, game, 1);
				var dealt = Deal(game, child);
				Pass(game, child, mgc);
				var taken = game.Commands.Events.Count;
				game.Type("btn_discard");
				child.WaitFor(game, "on_draw_discardcard", dealt, "1 10h");
				game.Type("end_draw_card");
				child.Type("end_draw_card");
				game.Until(() => game.Commands.Events.Skip(taken).Any(e => e.EventName == "on_set_knock_button" && "gin".Equals(e[0])), "the gin offered");
				game.Type("btn_knock");
				child.WaitFor(game, "on_discard_opponent_card", dealt, "1 Ks knock");
				game.Type("end_discard_card");
				child.Type("end_discard_card");

				var board = game.WaitFor("on_show_scoreboard", taken);
				var result = (KnockResponse)board[0];
				Assert.Equal(new object[] { "gin", 2, 1, 0, 26, 0 }, new object[] { result.knock_type, result.knocker_id,
					result.player1_deadwood_count, result.player1_game_score, result.player2_game_score, board[1] });
				var childBoard = child.WaitFor(game, "on_show_scoreboard", dealt);

				game.Type("btn_continue_game");
				game.Type("end_hide_scoreboard");
				child.Type("btn_continue_game");
				child.Type("end_hide_scoreboard");
				Assert.Equal(new object[] { 0, 26 }, game.WaitFor("on_refresh_score_info", game.After(board)).Args);
				child.WaitFor(game, "on_refresh_score_info", childBoard, "26 0");
				game.Type("end_cards_deal");
				game.Type("end_show_stock");
				game.WaitFor("on_see_cards", game.After(board));
			}
		}

		[Fact]
		public void DropAtTheStartingPromptRejoinsSaysReadyAndTheDealComes()
		{
			using (var game = new TestGame())
			using (var child = new ChildGame(game.Server, "device-2"))
			{
				JoinTable(game, 0);
				JoinTable(child, game, 0);
				var prompt = game.After(game.WaitFor("on_show_game_is_starting"));
				// The connection drops before this game says ready; the other says it meanwhile.
				PhotonNetwork.Disconnect();
				child.WaitFor(game, "on_show_game_is_starting");
				child.Type("end_game_is_starting");
				game.WaitFor("on_cards_draw", prompt);
				child.WaitFor(game, "on_cards_draw");
				Assert.DoesNotContain(game.Commands.Events.Skip(prompt), e => e.EventName == "on_show_game_is_starting");
			}
		}

		[Fact]
		public void TableTheServerRefusesForTooFewCoinsShowsTheInstantBuyMessage()
		{
			using (var game = new TestGame())
			{
				var tables = EnterLobby(game);
				// The coins went elsewhere since the lobby's info: the game still lets the table through.
				lock (game.Server.Store.Lock) game.Server.Store.Players.Single().Balance = 50;
				game.Type("btn_play #" + tables + ".0.0");
				game.Type("end_system_loader_show");
				Assert.Equal("instant_buy", game.WaitFor("on_show_system_message_panel", tables)[0]);
				Assert.IsType<OnlineLobby>(game.Commands.Controller.Active);
				lock (game.Server.Photon.Sync) Assert.Empty(game.Server.Photon.Rooms);
			}
		}
	}
}
