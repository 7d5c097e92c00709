// Stand-in for the game server plug-in's online game of one room (not a Photon API): deals, moves,
// knocks scored with the game's own SpadesActions/GinRummyActions, game over and the sync snapshot,
// in the events PhotonMultiplayerController and Synchronization read.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GameServer.Photon;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using SpadesGame = ru.evrevex.spades.models.Game;

namespace GameServer.Game
{
	public enum Phase
	{
		Waiting,
		Draw,
		Discard,
		Knock,
		Over
	}

	/// <summary>
	/// Actors 1 and 2; actor 1 deals the first round and the dealer alternates with every deal
	/// (Knocking/Draw SwitchDealerAndLeaderIndexes), the other leads. Moves are numbered from 0 per
	/// game, the server's own moves for a player too. A player whose turn runs out, who dropped, or
	/// who left the game is played by the game's computer player (SpadesActions.Draw/Discard).
	/// </summary>
	public class Match
	{
		public const int DrawDiscard = 0, DrawStock = 1;

		readonly GamePlugin plugin;
		readonly PhotonServer server;
		readonly GameRoom room;
		public readonly Table Table;

		public Phase Phase = Phase.Waiting;
		/// <summary>Actors who said ready since the last game started.</summary>
		public readonly HashSet<int> Ready = new HashSet<int>();
		public DateTime? ReadyDeadline;

		readonly Dictionary<int, string> uids = new Dictionary<int, string>();
		readonly HashSet<int> left = new HashSet<int>();
		readonly HashSet<int> continued = new HashSet<int>();
		/// <summary>Event 50 for an actor that was inactive when the game ended.</summary>
		readonly Dictionary<int, Hashtable> pendingGameOver = new Dictionary<int, Hashtable>();

		static readonly string[] DropItems = Profiles.Collections.Where(c => !c.isLocked).SelectMany(c => c.items).Select(i => i.id).ToArray();
		static readonly Random random = new Random();

		int[] scores = new int[2];
		int dealIndex = -1;
		int seq = -1;
		Dictionary<int, List<string>> hands = new Dictionary<int, List<string>> { { 1, new List<string>() }, { 2, new List<string>() } };
		List<string> stock = new List<string>();
		List<string> discardPile = new List<string>();
		int leader;
		int current;
		int drawTarget;
		int turnIndex;
		string drawCard = string.Empty;
		bool isStockCard;
		int knocker;
		Hashtable lastKnock;
		DateTime deadline;

		public Match(GamePlugin plugin, PhotonServer server, GameRoom room, Table table)
		{
			this.plugin = plugin;
			this.server = server;
			this.room = room;
			Table = table;
		}

		static int Other(int actor)
		{
			return 3 - actor;
		}

		bool Playing
		{
			get { return Phase == Phase.Draw || Phase == Phase.Discard || Phase == Phase.Knock; }
		}

		// ---- start, deal ----

		/// <summary>Both seated actors are ready: the bets are taken and the first deal goes out.</summary>
		public void TryStart()
		{
			if (Playing || room.Actors.Count < 2 || !room.Actors.All(a => !a.IsInactive && Ready.Contains(a.Number))) return;
			room.IsOpen = false;
			Ready.Clear();
			ReadyDeadline = null;
			uids.Clear();
			left.Clear();
			pendingGameOver.Clear();
			scores = new int[2];
			dealIndex = -1;
			seq = -1;
			foreach (Actor a in room.Actors)
			{
				uids[a.Number] = a.UserId;
				OnlineRecord record = plugin.Record(a.UserId);
				record.Games++;
				int balance;
				Hashtable bonus;
				lock (plugin.Store.Lock)
				{
					PlayerRecord player = plugin.Store.GetOrCreate(a.UserId);
					player.Balance -= Table.Bet;
					balance = player.Balance;
					bonus = SocialOps.TimeBonus(plugin.Store, player);
				}
				server.SetProperties(room, a, new Hashtable { { "balance1", balance }, { "stats", record.Stats() } });
				server.SendEvent(room, new[] { a.Number }, 180, Content(bonus));
			}
			Deal();
		}

		void Deal()
		{
			dealIndex++;
			int dealer = dealIndex % 2 == 0 ? 1 : 2;
			DealResponse deal = plugin.Dealer();
			hands = deal.hands;
			stock = deal.deck;
			discardPile = deal.discard;
			leader = Other(dealer);
			current = leader;
			drawTarget = DrawDiscard;
			turnIndex = 0;
			drawCard = string.Empty;
			isStockCard = false;
			knocker = 0;
			lastKnock = null;
			continued.Clear();
			Phase = Phase.Draw;
			Arm();
			foreach (Actor a in room.Active.ToArray())
				server.SendEvent(room, new[] { a.Number }, 30, Content(new Hashtable {
					{ 0, hands[a.Number].ToArray() }, { 1, leader }, { 2, discardPile.ToArray() } }));
		}

		// ---- moves ----

		/// <summary>Move 11: "0" the stock, the discard's top card, or "" to pass the first turn. 0 or a refusal code.</summary>
		public short Draw(int actor, string card, bool auto)
		{
			if (Phase != Phase.Draw || current != actor) return GamePlugin.MoveRefused;
			card = card ?? string.Empty;
			if (drawTarget == DrawDiscard)
			{
				if (card.Length == 0)
				{
					seq++;
					current = Other(actor);
					if (current == leader) drawTarget = DrawStock;
					Arm();
					Move(actor, auto, 11, new Hashtable { { (byte)0, string.Empty } });
					return 0;
				}
				if (card != discardPile.Last()) return GamePlugin.CardRefused;
				discardPile.RemoveAt(discardPile.Count - 1);
				isStockCard = false;
			}
			else
			{
				if (card != "0") return GamePlugin.CardRefused;
				card = stock.Last();
				stock.RemoveAt(stock.Count - 1);
				isStockCard = true;
			}
			seq++;
			drawCard = card;
			hands[actor].Add(card);
			Phase = Phase.Discard;
			Arm();
			if (isStockCard)
			{
				// The others see a hidden stock card; the drawer gets the real one as 31.
				server.SendEvent(room, new[] { Other(actor) }, 10, MoveContent(11, new Hashtable { { (byte)0, "0" } }), actor);
				server.SendEvent(room, new[] { actor }, 10, MoveContent(31, new Hashtable { { (byte)0, card } }), actor);
			}
			else
			{
				Move(actor, auto, 11, new Hashtable { { (byte)0, card } });
			}
			return 0;
		}

		/// <summary>Move 12: a card of the hand (not the one just taken from the discard pile), action "" or "knock".</summary>
		public short Discard(int actor, string card, string action, bool auto)
		{
			if (Phase != Phase.Discard || current != actor) return GamePlugin.MoveRefused;
			if (card == null || !hands[actor].Contains(card) || (!isStockCard && card == drawCard)) return GamePlugin.CardRefused;
			action = action == "knock" ? action : string.Empty;
			seq++;
			hands[actor].Remove(card);
			discardPile.Add(card);
			turnIndex++;
			drawCard = string.Empty;
			isStockCard = false;
			Move(actor, auto, 12, new Hashtable { { (byte)0, card }, { (byte)1, action } });
			if (action == "knock")
			{
				Knock(actor);
				return 0;
			}
			current = Other(actor);
			drawTarget = DrawStock;
			if (stock.Count <= 2)
			{
				// Draw.OnEnter ends a round with two cards left in the stock, unscored.
				Deal();
				return 0;
			}
			Phase = Phase.Draw;
			Arm();
			return 0;
		}

		/// <summary>Move 9: ready for the next deal after a knock; the deal goes out when both are.</summary>
		public short Continue(int actor)
		{
			if (Phase != Phase.Knock) return GamePlugin.MoveRefused;
			seq++;
			continued.Add(actor);
			DealWhenContinued();
			return 0;
		}

		void DealWhenContinued()
		{
			if (Phase == Phase.Knock && (continued.Contains(1) || left.Contains(1)) && (continued.Contains(2) || left.Contains(2))) Deal();
		}

		// A player's move to the others; the server's own move for a player goes to that player too.
		void Move(int actor, bool auto, int code, Hashtable inner)
		{
			server.SendEvent(room, auto ? null : new[] { Other(actor) }, 10, MoveContent(code, inner), actor);
		}

		Hashtable MoveContent(int code, Hashtable inner)
		{
			return Content(new Hashtable { { (byte)0, code }, { (byte)1, inner }, { (byte)2, seq } });
		}

		Hashtable Content(Hashtable content)
		{
			content[(byte)205] = DealIndex;
			return content;
		}

		/// <summary>The current deal's index, key 205 of every event.</summary>
		public int DealIndex
		{
			get { return Math.Max(dealIndex, 0); }
		}

		// ---- knock, game over ----

		void Knock(int actor)
		{
			var logics = new Dictionary<int, LogicContainer>();
			for (int n = 1; n <= 2; n++) logics[n] = new LogicContainer(hands[n].Select(c => new Card(c)).ToList()) { PlayerId = n };
			KnockResponse r = new SpadesActions().Knock(logics, new Round { knocker_id = actor },
				new SpadesGame { player1_score = scores[0], player2_score = scores[1] }, new GinRummyActions());
			scores[0] = r.player1_game_score;
			scores[1] = r.player2_game_score;
			knocker = actor;
			if (r.knock_type == "gin") Record(actor).Gin++;
			if (r.knock_type == "knock") Record(actor).Knock++;
			if (r.knock_type == "undercut") Record(Other(actor)).Undercut++;
			lastKnock = new Hashtable
			{
				{ (byte)0, actor }, { (byte)1, r.knock_type },
				{ (byte)2, Melds(r.player1_melds) }, { (byte)3, Melds(r.player2_melds) },
				{ (byte)4, r.player1_deadwood_cards.ToArray() }, { (byte)5, r.player2_deadwood_cards.ToArray() },
				{ (byte)6, r.layoff_cards.ToArray() },
				{ (byte)7, r.player1_deadwood_count }, { (byte)8, r.player2_deadwood_count },
				{ (byte)9, r.player1_round_points }, { (byte)10, r.player2_round_points },
				{ (byte)11, r.player1_game_score }, { (byte)12, r.player2_game_score },
			};
			server.SendEvent(room, null, 10, MoveContent(13, lastKnock));
			if (scores.Max() >= Table.Points)
			{
				GameOver(scores[0] > scores[1] ? 1 : 2);
				return;
			}
			Phase = Phase.Knock;
			Arm();
			DealWhenContinued();
		}

		// MainSettings.ConvertMelds: one "card,card,card" string per meld.
		static string[] Melds(List<List<Card>> melds)
		{
			return melds.Select(m => string.Join(",", m.Select(c => c.CardId))).ToArray();
		}

		OnlineRecord Record(int actor)
		{
			return plugin.Record(uids[actor]);
		}

		/// <summary>
		/// The winner gets the prize, a ScoreEntry of its points on the table's ring, a win toward
		/// the ring and an item of a collection open from the start; both get their points as
		/// experience. A player who left had its loss counted then.
		/// </summary>
		void GameOver(int winner)
		{
			Phase = Phase.Over;
			room.IsOpen = true;
			Ready.Clear();
			foreach (Actor a in room.Actors.ToArray())
			{
				if (!uids.ContainsKey(a.Number) || left.Contains(a.Number) || uids[a.Number] != a.UserId) continue;
				bool won = a.Number == winner;
				int points = scores[a.Number - 1];
				int reward = won ? Table.Prize : 0;
				int rating = won ? points : 0;
				string[] items = won ? new[] { DropItems[random.Next(DropItems.Length)] } : new string[0];
				PlayerRecord player;
				Hashtable[] held;
				lock (plugin.Store.Lock)
				{
					player = plugin.Store.GetOrCreate(a.UserId);
					player.Balance += reward;
					player.Exp += points;
					if (rating > 0) player.Scores.Add(new ScoreEntry { Time = plugin.Store.Now(), Ring = Table.Id, Points = rating });
					foreach (string item in items) Profiles.AddItem(plugin.Store, player, item, null);
					held = Profiles.Items(player);
				}
				OnlineRecord record = Record(a.Number);
				record.AddResult(won);
				bool ring = false;
				int wins = record.WinsOn(Table);
				if (won)
				{
					wins++;
					if (wins >= record.RequiredOn(Table))
					{
						ring = true;
						record.Rings[Table.Id] = record.Rings.ContainsKey(Table.Id) ? record.Rings[Table.Id] + 1 : 1;
						wins = 0;
					}
					record.TableWins[Table.Id] = wins;
				}
				Hashtable content = Content(new Hashtable
				{
					{ (byte)0, "points" }, { (byte)3, reward }, { (byte)4, rating }, { (byte)5, points }, { (byte)6, points },
					{ (byte)7, ring }, { (byte)8, items }, { (byte)9, wins }, { (byte)10, player.Exp },
				});
				if (a.IsInactive) pendingGameOver[a.Number] = content;
				else server.SendEvent(room, new[] { a.Number }, 50, content);
				server.SetProperties(room, a, new Hashtable {
					{ "balance1", player.Balance }, { "exp", player.Exp }, { "stats", record.Stats() }, { "rewards", record.Rewards() },
					{ "collectionItems", held } });
			}
		}

		// ---- leaving, rejoining, time ----

		/// <summary>An actor left the room (not only dropped): its game is lost and the computer plays its seat.</summary>
		public void Left(int actor)
		{
			Ready.Remove(actor);
			ReadyDeadline = null;
			if (!Playing || !uids.ContainsKey(actor)) return;
			left.Add(actor);
			Record(actor).AddResult(false);
			if (Phase == Phase.Knock) DealWhenContinued();
			else if (current == actor) Arm();
		}

		/// <summary>After a rejoin: an event 50 it missed, then the snapshot.</summary>
		public void Rejoined(int actor)
		{
			Hashtable gameOver;
			if (pendingGameOver.TryGetValue(actor, out gameOver))
			{
				pendingGameOver.Remove(actor);
				server.SendEvent(room, new[] { actor }, 50, gameOver);
			}
			server.SendEvent(room, new[] { actor }, 12, Snapshot(actor));
		}

		void Arm()
		{
			bool computer = (Phase == Phase.Draw || Phase == Phase.Discard) && left.Contains(current);
			deadline = DateTime.UtcNow + (computer ? plugin.ComputerDelay : Phase == Phase.Knock ? plugin.ContinueTimeout : plugin.TurnTimeout);
		}

		/// <summary>Called by the plugin's timer: the ready timeout (190), a turn run out, continues not given.</summary>
		public void Tick(DateTime now)
		{
			if (ReadyDeadline.HasValue && now >= ReadyDeadline.Value)
			{
				ReadyDeadline = null;
				if (!Playing)
					foreach (Actor a in room.Active.Where(x => !Ready.Contains(x.Number)).ToArray())
						server.SendEvent(room, new[] { a.Number }, 190, Content(new Hashtable()));
			}
			if (!Playing || now < deadline) return;
			if (Phase == Phase.Knock)
			{
				continued.Add(1);
				continued.Add(2);
				DealWhenContinued();
			}
			else
			{
				PlayFor(current);
			}
		}

		// The game's computer player makes the move (never a pass out of turn, never the card just taken back).
		void PlayFor(int actor)
		{
			var gra = new GinRummyActions();
			List<Card> hand = hands[actor].Select(c => new Card(c)).ToList();
			if (Phase == Phase.Draw)
			{
				string card = drawTarget == DrawStock ? "0" : new SpadesActions().Draw(actor, hand, stock, discardPile, DrawDiscard, gra).cardId;
				Draw(actor, card, true);
				return;
			}
			DiscardResponse d = new SpadesActions().Discard(actor, hand, drawCard, isStockCard, gra, new Round { turn_number = turnIndex + 1 });
			string discard = d.cardId;
			string action = d.action;
			if (string.IsNullOrEmpty(discard) || !hands[actor].Contains(discard) || (!isStockCard && discard == drawCard))
			{
				discard = hand.Where(c => isStockCard || c.CardId != drawCard).OrderByDescending(c => c.Point).First().CardId;
				action = string.Empty;
			}
			Discard(actor, discard, action, true);
		}

		// ---- the snapshot ----

		/// <summary>Event 12 for an actor, keys as Synchronization reads them.</summary>
		public Hashtable Snapshot(int actor)
		{
			byte state = (byte)(Phase == Phase.Draw ? State.DRAW : Phase == Phase.Discard ? State.DISCARD : Phase == Phase.Knock ? State.KNOCK : State.GAMESCORE);
			string shownDrawCard = Phase != Phase.Discard ? string.Empty : isStockCard && current != actor ? "0T" : drawCard;
			List<string> hand;
			if (!hands.TryGetValue(actor, out hand)) hand = new List<string>();
			return Content(new Hashtable
			{
				{ (byte)0, hand.ToArray() },
				{ (byte)1, new[] { hands[1].Count, hands[2].Count } },
				{ (byte)2, state },
				{ (byte)3, stock.Count },
				{ (byte)4, discardPile.ToArray() },
				{ (byte)5, leader },
				{ (byte)6, current },
				{ (byte)7, turnIndex },
				{ (byte)8, drawTarget },
				{ (byte)9, shownDrawCard },
				{ (byte)10, isStockCard },
				{ (byte)11, lastKnock ?? new Hashtable() },
				{ (byte)12, Math.Max(dealIndex, 0) },
				{ (byte)13, Playing ? Math.Max(0, (int)Math.Ceiling((deadline - DateTime.UtcNow).TotalSeconds)) : 0 },
				{ (byte)14, seq },
				{ (byte)15, Phase == Phase.Knock || Phase == Phase.Over ? knocker : 0 },
				{ (byte)16, scores.ToArray() },
			});
		}
	}
}
