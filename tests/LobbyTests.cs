/*
 * Drives the start's guest check-in from the loader and checks what the lobby shows afterwards.
 * One test lets the in-process server accept the check-in. One blanks the player's id in the
 * outgoing request so that the server refuses it. One runs with no server at all. Each test builds
 * its own TestGame and reads the events the game raised, in order, from game.Commands.Events.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LobbyTests
	{
		/// <summary>The loader's guest button, as the start's scenes join it.</summary>
		static void EnterAsGuest(TestGame game)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
		}

		[Fact]
		public void GuestCheckInShowsTheServersProfileAndStoresTheLeaderboard()
		{
			using (var game = new TestGame())
			{
				EnterAsGuest(game);
				// The first refresh shows the profile as the game holds it. The server's data
				// comes with a second refresh, searched for from the position after the first.
				var first = game.Commands.Events.IndexOf(game.WaitFor("on_refresh_lobby_player_info"));
				var info = game.WaitFor("on_refresh_lobby_player_info", first + 1);
				// Single also proves that the check-in created exactly one player record.
				var player = game.Server.Store.Players.Single();
				Assert.Equal(new object[] { player.Username, "5000", "1" }, info.Args.Take(3).ToArray());

				// The leaderboard request is looked for only after the server's profile was shown.
				// Its first argument names the query.
				var request = game.WaitFor("on_afapi_request", game.Commands.Events.IndexOf(info));
				Assert.Equal("leaderboard_around", request[0]);
				// The answer arrives later, so the test steps until the stored key holds the
				// player's name.
				game.Until(() => PlayerPrefs.GetString("saved_top_leaderboard", "").Contains(player.Username), "the stored leaderboard");
			}
		}

		[Fact]
		public void RefusedCheckInLeavesTheProfileAsItWas()
		{
			using (var game = new TestGame())
			{
				Engine.StepSeconds(1.5f);
				game.Commands.Execute("SceneLoaderController.OnBtnClick guest");
				// A request the server refuses: one without the player's id.
				game.Commands.Controller.OnGlobalEvent += (sender, args) => {
					if (args.EventName == "on_afapi_request")
					{
						((Dictionary<string, object>)args[1])["uid"] = string.Empty;
					}
				};
				var shown = game.WaitFor("on_refresh_lobby_player_info");
				game.StepFor(1);
				// The profile stays as the game held it: an empty name, 500 and 1.
				Assert.Equal(new object[] { string.Empty, "500", "1" }, shown.Args.Take(3).ToArray());
				// There is no second refresh and no leaderboard request after the refusal, and the
				// store holds no player.
				Assert.Single(game.Commands.Events, e => e.EventName == "on_refresh_lobby_player_info");
				Assert.Single(game.Commands.Events, e => e.EventName == "on_afapi_request");
				Assert.Empty(game.Server.Store.Players);
			}
		}

		[Fact]
		public void CheckInWithoutTheServerIsReportedAndTheGameRunsOn()
		{
			// With no server the check-in fails, yet the Lobby logic stays active and still
			// answers a page button.
			using (var game = new TestGame(withServer: false))
			{
				EnterAsGuest(game);
				game.WaitFor("on_refresh_lobby_player_info");
				game.StepFor(1);
				Assert.Equal("Lobby", game.Commands.Controller.Active.GetType().Name);
				game.Type("btn_show_page 2");
				game.WaitFor("on_show_page");
			}
		}
	}
}
