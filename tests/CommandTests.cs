using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;
using GameServer.Game;
using GameServer.Photon;
using PhotonStandIn;
using ru.evrevex.spades;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The moves as MainGameController's queue and PhotonMultiplayerController send them to the
	/// stand-in server, against an opponent that is a bare connection; and how RequestCmdCollection
	/// numbers them, gives a refused one back and has a lost one sent again after a rejoin.
	/// </summary>
	public class CommandTests
	{
		/// <summary>The game server, with what arrives at it recorded; Drop keeps one event from it.</summary>
		sealed class Recorder : IGamePlugin
		{
			readonly IGamePlugin inner;
			public readonly List<Tuple<byte, Hashtable>> Events = new List<Tuple<byte, Hashtable>>();
			public readonly List<Tuple<short, Hashtable>> Ops = new List<Tuple<short, Hashtable>>();
			public Func<byte, Hashtable, bool> Drop;

			public Recorder(IGamePlugin inner) { this.inner = inner; }

			public Tuple<byte, Hashtable>[] Moves()
			{
				lock (Events) return Events.Where(e => e.Item1 == 10).ToArray();
			}

			public bool OnEvent(PhotonServer server, GameRoom room, Actor actor, byte code, object content)
			{
				lock (Events) Events.Add(Tuple.Create(code, (Hashtable)content));
				if (Drop != null && Drop(code, (Hashtable)content))
				{
					Drop = null;
					return true;
				}
				return inner.OnEvent(server, room, actor, code, content);
			}

			public void OnCustomOp(PhotonServer server, Peer peer, short subcode, Hashtable args)
			{
				lock (Events) Ops.Add(Tuple.Create(subcode, args));
				inner.OnCustomOp(server, peer, subcode, args);
			}

			public short OnJoin(PhotonServer server, GameRoom room, Actor actor, bool rejoin) { return inner.OnJoin(server, room, actor, rejoin); }
			public void OnJoined(PhotonServer server, GameRoom room, Actor actor, bool rejoin) { inner.OnJoined(server, room, actor, rejoin); }
			public void OnLeave(PhotonServer server, GameRoom room, Actor actor, bool inactive) { inner.OnLeave(server, room, actor, inactive); }
			public void OnPropertiesChanged(PhotonServer server, GameRoom room, Actor actor, Hashtable changed) { inner.OnPropertiesChanged(server, room, actor, changed); }
		}

		/// <summary>The opponent: a bare connection in the stand-in's wire format that opens a table and says ready.</summary>
		sealed class Bot : IDisposable
		{
			readonly TcpClient client;
			readonly StreamWriter writer;

			public Bot(int port)
			{
				client = new TcpClient("127.0.0.1", port);
				writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				var reader = new StreamReader(client.GetStream());
				new Thread(() => { try { while (reader.ReadLine() != null) { } } catch (Exception) { } }) { IsBackground = true }.Start();
				Send("hello", "bot", "1", null, new Hashtable());
				Send("join_lobby", "ginrummy", 1);
				Send("create", "", 2, new Hashtable { { "C0", 100 }, { "C1", false }, { "logicName", "ginrummy" } }, new[] { "C0", "C1" }, "ginrummy", 1, new Hashtable());
			}

			public void Send(string op, params object[] args) { writer.WriteLine(Wire.Write(op, args)); }

			public void Dispose() { client.Close(); }
		}

		/// <summary>
		/// The start's way to the online table of 100 (the bot's, so the game sits second and leads),
		/// the deal answered as the views would, up to the game's first draw, from the discard pile.
		/// </summary>
		static MainGameController PlayToOwnTurn(TestGame game, Bot bot, Recorder recorder)
		{
			lock (game.Server.Photon.Sync) game.Server.Photon.Plugin = recorder;
			Engine.StepSeconds(1.5f);
			game.Type("SceneLoaderController.OnBtnClick guest");
			game.WaitFor("on_refresh_lobby_player_info");
			game.StepFor(1);
			var mgc = (MainGameController)game.Commands.Controller;
			game.Type("btn_online_lobby");
			game.Type("end_system_loader_show");
			game.Type("end_deck_generate");
			var lobby = game.Commands.Events.Count;
			game.Type("end_online_lobby_show");
			game.WaitFor("on_hide_system_loader_panel", lobby);
			mgc.Active.Do("btn_play", new object[] { mgc.tables.GetItem(0) });
			game.Type("end_system_loader_show");
			game.WaitFor("on_show_game_is_starting");
			game.Type("end_game_is_starting");
			bot.Send("set_props", new Hashtable { { "ready", true } });
			game.WaitFor("on_cards_draw");
			game.Type("end_cards_deal");
			game.Type("end_show_stock");
			game.Type("end_cards_flip");
			game.WaitFor("on_set_discard_button");
			Assert.Equal("Draw", mgc.Active.GetType().Name);
			return mgc;
		}

		/// <summary>Takes the upcard (move 11) and answers the view's end of the draw.</summary>
		static string TakeUpcard(TestGame game, MainGameController mgc)
		{
			var upcard = mgc.discardPile.Last();
			game.Type("btn_discard");
			game.WaitFor("on_draw_discardcard");
			game.Type("end_draw_card");
			return upcard;
		}

		/// <summary>Touches a card of the hand other than the upcard (move 12).</summary>
		static string DiscardOne(TestGame game, MainGameController mgc, string upcard)
		{
			var card = mgc.logicContainers[2].HandCards.First(c => c.CardId != upcard);
			mgc.Active.Do("end_card_selected", new object[] { card, "touch" });
			Engine.Step();
			return card.CardId;
		}

		static Hashtable Snapshot(TestGame game)
		{
			lock (game.Server.Photon.Sync) return ((Match)game.Server.Photon.Rooms.Single().PluginState).Snapshot(2);
		}

		[Fact]
		public void MovesReachTheServerAsEvent10AndAreNumberedFromZero()
		{
			using (var game = new TestGame())
			using (var bot = new Bot(game.Server.PhotonPort))
			{
				var recorder = new Recorder(game.Server.Photon.Plugin);
				var mgc = PlayToOwnTurn(game, bot, recorder);
				lock (recorder.Events) Assert.Contains(recorder.Ops, o => o.Item1 == 100 && o.Item2.Count == 0);

				var upcard = TakeUpcard(game, mgc);
				var card = DiscardOne(game, mgc, upcard);
				game.Until(() => (int)Snapshot(game)[(byte)14] == 1, "both moves taken by the server");

				var moves = recorder.Moves();
				Assert.Equal(2, moves.Length);
				Assert.Equal(11, moves[0].Item2[(byte)0]);
				Assert.Equal(new Hashtable { { (byte)0, upcard } }, moves[0].Item2[(byte)1]);
				Assert.Equal(12, moves[1].Item2[(byte)0]);
				Assert.Equal(new Hashtable { { (byte)0, card }, { (byte)1, string.Empty }, { (byte)2, mgc.round.playerSort } }, moves[1].Item2[(byte)1]);
				Assert.Equal(card, ((string[])Snapshot(game)[(byte)4]).Last());
				Assert.Equal(new[] { 0, 1 }, mgc.requestCmdCollection.commands.Select(c => c.CmdId));
				Assert.Equal(2, mgc.requestCmdCollection.lastCmdId);
			}
		}

		[Fact]
		public void MoveTheServerNeverGotIsSentAgainAfterTheRejoin()
		{
			using (var game = new TestGame())
			using (var bot = new Bot(game.Server.PhotonPort))
			{
				var recorder = new Recorder(game.Server.Photon.Plugin);
				var mgc = PlayToOwnTurn(game, bot, recorder);
				var upcard = TakeUpcard(game, mgc);
				game.Until(() => (int)Snapshot(game)[(byte)14] == 0, "the draw taken");

				lock (game.Server.Photon.Sync) recorder.Drop = (code, content) => code == 10;
				var card = DiscardOne(game, mgc, upcard);
				game.WaitFor("on_discard_player_card");
				game.Type("end_discard_card");
				Assert.Equal("Draw", mgc.Active.GetType().Name);

				// The connection drops; the game rejoins and the server's snapshot still waits for the discard.
				PhotonNetwork.Disconnect();
				game.Until(() => recorder.Moves().Length == 3, "the discard sent again");
				game.Until(() => (int)Snapshot(game)[(byte)14] == 1, "the discard taken");
				var moves = recorder.Moves();
				Assert.Equal(moves[1].Item2, moves[2].Item2);
				Assert.Equal(card, ((string[])Snapshot(game)[(byte)4]).Last());
				Assert.Equal("Draw", mgc.Active.GetType().Name);
				Assert.Equal(new[] { 0, 1 }, mgc.requestCmdCollection.commands.Select(c => c.CmdId));
				Assert.Equal(2, mgc.requestCmdCollection.lastCmdId);
			}
		}

		[Fact]
		public void LateMoveRefusedByTheServerIsDroppedAndItsNumberGivenBack()
		{
			using (var game = new TestGame())
			using (var bot = new Bot(game.Server.PhotonPort))
			{
				var plugin = (GamePlugin)game.Server.Photon.Plugin;
				var mgc = PlayToOwnTurn(game, bot, new Recorder(plugin));
				lock (game.Server.Photon.Sync) plugin.TurnTimeout = TimeSpan.FromMilliseconds(300);
				var upcard = TakeUpcard(game, mgc);
				// The server plays the discard out for the game and tells it as the game's own move (sequence 1).
				game.WaitFor("on_discard_player_card");
				lock (game.Server.Photon.Sync) plugin.TurnTimeout = TimeSpan.FromSeconds(25);
				Assert.Equal(2, mgc.requestCmdCollection.lastCmdId);

				DiscardOne(game, mgc, upcard);
				Assert.Equal(3, mgc.requestCmdCollection.lastCmdId);
				game.Until(() => mgc.requestCmdCollection.lastCmdId == 2, "the refusal");
				game.StepFor(0.5);
				Assert.Equal(new[] { 0 }, mgc.requestCmdCollection.commands.Select(c => c.CmdId));
				Assert.Equal(2, mgc.requestCmdCollection.lastCmdId);
			}
		}
	}
}
