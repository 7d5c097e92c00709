/*
 * Drives the game through typed commands and recorded events to check three things: options
 * survive a relaunch, the leaderboard reply fills the top board and the board around the player,
 * and an FB log-in sends its profile at check-in while a log-out unbinds it. Each test enters the
 * lobby through EnterLobby. Where later events matter, a test first records
 * game.Commands.Events.Count and then searches or waits only from that index, so matches from
 * earlier steps are not picked up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GameServer;
using ru.evrevex.spades;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OptionsTests
	{
		/// <summary>
		/// Lets 1.5 seconds of engine time pass, clicks the given loader button, and waits for
		/// on_daily_bonus_start_timer as the sign the lobby has checked in; the cast then relies on
		/// the active controller being the lobby's MainGameController.
		/// </summary>
		static MainGameController EnterLobby(TestGame game, string button = "guest")
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick " + button);
			game.WaitFor("on_daily_bonus_start_timer");
			return (MainGameController)game.Commands.Controller;
		}

		[Fact]
		public void OptionsAreSavedAndStillThereAfterARestart()
		{
			string prefs;
			using (var game = new TestGame())
			{
				EnterLobby(game);
				// Page 4 is the one that raises on_show_options, as the second launch checks
				// below.
				game.Type("btn_show_page 4");
				game.Type("end_changed_options sound false");
				game.Type("end_changed_options points 2");
				// The string saved after two valid changes is the baseline the unknown option is
				// compared against.
				var saved = PlayerPrefs.GetString("saved_game_options");
				// An unknown option changes nothing and saves nothing.
				game.Type("end_changed_options colour 1");
				Assert.Equal(saved, PlayerPrefs.GetString("saved_game_options"));
				// The prefs file named by GINRUMMY_PREFS is copied out here and written back
				// before PlayerPrefs.Reload in the second game, so the second launch starts from
				// what the first one saved.
				prefs = File.ReadAllText(Environment.GetEnvironmentVariable("GINRUMMY_PREFS"));
			}
			using (var game = new TestGame())
			{
				File.WriteAllText(Environment.GetEnvironmentVariable("GINRUMMY_PREFS"), prefs);
				PlayerPrefs.Reload();
				var controller = EnterLobby(game);
				var sounds = UnityEngine.Object.FindObjectOfType<SoundsController>();
				// sound false muted the sound sources but not the music, so the two settings are
				// kept apart.
				Assert.True(sounds.sounds[0].mute);
				Assert.False(sounds.musics[0].mute);

				var from = game.Commands.Events.Count;
				game.Type("btn_show_page 4");
				// Only on_show_options events raised after opening the page are collected, keyed
				// by option name to the shown value; a name repeated in that span would make
				// ToDictionary throw.
				var shown = game.Commands.Events.Skip(from).Where(e => e.EventName == "on_show_options").ToDictionary(e => (string)e[0], e => e[1]);
				Assert.Equal(false, shown["sound"]);
				Assert.Equal(2, shown["points"]);

				game.Type("btn_show_page 0");
				game.Type("btn_single_game");
				// The saved points option of 2 is checked to give a single game played to 100
				// points.
				Assert.Equal(100, controller.game.points);
				// The in-game mod_changed_options form takes effect at once on the music source.
				game.Type("mod_changed_options music false");
				Assert.True(sounds.musics[0].mute);
			}
		}

		[Fact]
		public void LeaderboardReplyFillsBothBoardsWithoutRepeatingARank()
		{
			using (var game = new TestGame())
			{
				var store = game.Server.Store;
				// Seeding happens under store.Lock, the lock used in these tests around any change
				// to the server's Store.
				lock (store.Lock)
				{
					// Weekly: B 300, C 200, D 100, then A (its points are older) and the player.
					var points = new[] { 1000, 300, 200, 100 };
					for (var i = 0; i < points.Length; i++)
					{
						var seeded = store.GetOrCreate("seed-" + i);
						seeded.Username = ((char)('A' + i)).ToString();
						// Only seed-0 is dated 40 days back; the other three are one day back, so
						// A falls behind them on the weekly board.
						seeded.Scores.Add(new ScoreEntry { Time = store.Now().AddDays(i == 0 ? -40 : -1), Ring = "neon_blue", Points = points[i] });
					}
				}
				var controller = EnterLobby(game);
				// The lobby's own top board is awaited first, so its reply is not mistaken for the
				// weekly one awaited below.
				game.Until(() => controller.topLeaderboard.Count > 0, "the lobby's leaderboard");
				game.Type("btn_show_page 2");
				var from = game.Commands.Events.Count;
				game.Type("btn_week_leaderboard");
				game.WaitFor("on_leaderboard_scores_show", from);

				Assert.Equal(new[] { "B", "C", "D" }, controller.topLeaderboard.records.Select(r => r.Nickname));
				// The reply's rows around the player are ranks 2 to 5; the top's 2 and 3 show once.
				Assert.Equal(new[] { 4, 5 }, controller.scoresLeaderboard.records.Select(r => r.Place));
				// Only the rank 5 row is the player, who has no points and so ranks after A.
				Assert.Equal(new[] { false, true }, controller.scoresLeaderboard.records.Select(r => r.ItsMe));

				// A row's avatar asks for that player's profile, as the board's assigner hands it on.
				from = game.Commands.Events.Count;
				// topLeaderboard[0] is B, the seed-1 record, so the request must carry seed-1's
				// server Id as player_id.
				controller.Active.Do("mod_player_info", controller.topLeaderboard[0].Id);
				var request = game.WaitFor("on_afapi_request", from);
				Assert.Equal("player_info", request[0]);
				Assert.Equal(store.Find("seed-1").Id, ((Dictionary<string, object>)request[1])["player_id"]);
			}
		}

		[Fact]
		public void SocialLogInSendsItsProfileWithTheCheckIn()
		{
			// The finally block clears FB.UserSetting and logs out even when an assert fails, so
			// the FB state is reset after this test.
			try
			{
				using (var game = new TestGame())
				{
					Environment.SetEnvironmentVariable(FB.UserSetting, null);
					Engine.StepSeconds(1.5f);
					// Refused with no user set: the log-in buttons stay up.
					game.Type("SceneLoaderController.OnBtnClick fb");
					game.StepFor(0.3);
					var loader = UnityEngine.Object.FindObjectOfType<SceneLoaderController>();
					Assert.True(loader.socialLogin.gameObject.activeSelf);
					Assert.Null(game.Commands.Controller);

					// The setting holds an id and a name separated by a colon; the check-in is
					// expected to report that name and id with acc_type 1.
					Environment.SetEnvironmentVariable(FB.UserSetting, "1001:Alice");
					game.Type("SceneLoaderController.OnBtnClick fb");
					// The first on_afapi_request after the log-in is the check-in, and its second
					// argument is the parameter dictionary.
					var checkIn = (Dictionary<string, object>)game.WaitFor("on_afapi_request")[1];
					Assert.Equal(new object[] { "Alice", 1, "1001" }, new[] { checkIn["username"], checkIn["acc_type"], checkIn["acc_id"] });
					game.WaitFor("on_daily_bonus_start_timer");
					// Single holds only if the refused first attempt left no record on the server.
					var player = game.Server.Store.Players.Single();
					Assert.Equal("Alice", player.Username);

					// The log-out in the game unbinds the account on the server.
					game.Type("SocialOptionsController.OnButtonClick auth");
					// An emptied AccId on the server record shows the unbind; FB.IsLoggedIn is
					// read after another 0.3 seconds.
					game.Until(() => player.AccId == string.Empty, "the unbind");
					game.StepFor(0.3);
					Assert.False(FB.IsLoggedIn);
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable(FB.UserSetting, null);
				FB.LogOut();
			}
		}
	}
}
