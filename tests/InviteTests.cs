using System.Collections.Generic;
using System.Linq;
using GameServer;
using ru.evrevex.logic;
using ru.evrevex.spades;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A game with a friend: this game (the host) challenges from the friends' table; the friend, a
	/// second game in a child process, gets the invite by push and answers it.
	/// </summary>
	public class InviteTests
	{
		/// <summary>Both guests checked in and made friends on the server; the host's controller.</summary>
		static MainGameController Friends(TestGame game, ChildGame child)
		{
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			child.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_refresh_lobby_player_info", game.After(game.WaitFor("on_refresh_lobby_player_info")));
			child.WaitFor(game, "on_refresh_lobby_player_info", child.WaitFor(game, "on_refresh_lobby_player_info"));
			var mgc = (MainGameController)game.Commands.Controller;
			Store store = game.Server.Store;
			lock (store.Lock)
			{
				PlayerRecord me = store.Find(mgc.DeviceId);
				Profiles.MakeFriends(me, store.Players.Single(p => p != me));
			}
			return mgc;
		}

		/// <summary>The friends' table, the friend picked and challenged: the room is open and the invite sent.</summary>
		static void Challenge(TestGame game)
		{
			game.Type("btn_game_with_friends");
			game.Type("end_system_loader_show");
			game.Type("end_deck_generate");
			game.Type("end_table_show");
			var friends = game.WaitFor("on_photon_controller_init");
			game.Type("end_set_team #" + game.After(game.WaitFor("gwf_show_friends", game.After(friends))) + ".0.0 A");
			Challenge(game, game.After(friends));
		}

		static void Challenge(TestGame game, int after)
		{
			game.Type("btn_challenge");
			game.WaitFor("gwf_show_timer", after);
		}

		/// <summary>The child's accept, up to its Invitation's start.</summary>
		static void Accept(ChildGame child)
		{
			child.Type("mod_accept_game_invite");
			child.Type("end_system_loader_show");
			child.Type("end_deck_generate");
		}

		[Fact]
		public void InvitedFriendAcceptsJoinsTheRoomAndBothReachTheStartingPrompt()
		{
			using (var game = new TestGame())
			using (var child = new ChildGame(game.Server, "device-2"))
			{
				var mgc = Friends(game, child);
				Challenge(game);
				var invite = child.WaitFor(game, "on_show_system_invite_panel");
				string host;
				lock (game.Server.Store.Lock) host = game.Server.Store.Find(mgc.DeviceId).Username;
				Assert.StartsWith(host + " invites you to a game 100 25 PTS.", child.Args(invite));

				Accept(child);
				child.WaitFor(game, "on_show_game_is_starting", invite);
				game.Until(() => mgc.Active is FillRoom, "the host's FillRoom");
				game.WaitFor("on_show_game_is_starting");
			}
		}

		[Fact]
		public void InvitePushAfterTheSceneWasBuiltAgainReachesOnlyTheNewGame()
		{
			var shown = new List<MainGameController>();
			var first = TestScene.Start();
			first.OnGlobalEvent += (sender, args) => { if (args.EventName == "on_show_system_invite_panel") shown.Add(first); };
			var second = TestScene.Start();
			second.OnGlobalEvent += (sender, args) => { if (args.EventName == "on_show_system_invite_panel") shown.Add(second); };
			OneSignal.Deliver("Ann invites you", new Dictionary<string, object> { { "md", "invite" }, { "a", "Ann invites you" }, { "p", "0:black_spades:0:0:7" } }, false);
			Engine.Step();
			Assert.Equal(new[] { second }, shown);
		}

		[Fact]
		public void DeclinedInviteCannotBeAcceptedAndAnAcceptAfterTheHostLeftReturnsToTheLobby()
		{
			using (var game = new TestGame())
			using (var child = new ChildGame(game.Server, "device-2"))
			{
				Friends(game, child);
				Challenge(game);
				var invite = child.WaitFor(game, "on_show_system_invite_panel");
				child.Type("mod_decline_game_invite");
				child.Type("mod_accept_game_invite");
				child.Type("btn_escape_game");
				var hidden = child.WaitFor(game, "on_hide_system_invite_panel", child.WaitFor(game, "on_hide_system_invite_panel", invite));
				// The accept started nothing: the next event is the escape prompt's.
				Assert.Equal(hidden + 1, child.WaitFor(game, "on_show_system_message_panel", hidden));

				// The host's wait runs out and it leaves the room; the friend accepts a new invite too late.
				game.Type("end_timer_is_up");
				game.Until(() => PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby, "the host back in the lobby");
				Challenge(game, game.Commands.Events.Count);
				invite = child.WaitFor(game, "on_show_system_invite_panel", hidden);
				game.Type("end_timer_is_up");
				game.Until(() => PhotonNetwork.networkingPeer.State == ClientState.JoinedLobby, "the host back in the lobby");
				Accept(child);
				var loader = child.WaitFor(game, "on_show_system_loader_panel", invite);
				child.WaitFor(game, "on_hide_system_loader_panel", loader);
				child.WaitFor(game, "on_show_canvas", loader, "lobby");
			}
		}
	}
}
