/*
 * Builds hands from space-separated ids and compares results as ordinal-sorted strings, so meld
 * and card order inside a result never matters unless a test checks it on purpose. Each test gets
 * its controller from Single, which starts a scene in SingleGameStart and puts a new Round and
 * TurnLogicContainer on it before any call. The computer's moves are read back from the
 * controller's response queues (deal, draw, discard, knock). The self's discard is read from the
 * global events and the suggested card on turnLogicContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.logic;
using ru.evrevex.spades;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;
using Xunit;

/// <summary>
/// Gin Rummy's rules as the logics reach them: GinRummyActions for melds and deadwood, and
/// SpadesController (deal, draw, discard, knock, sorting) on a single game as SingleGameStart
/// sets it up. Card ids: rank then lower-case suit ("10c", "Ah"). Expected values are worked out
/// by hand from the rules (ace low, face cards 10, knock at 10 or less, gin and undercut +25).
/// </summary>
public class RulesTests
{
	/// <summary>
	/// Ids are split on single spaces, so a double space in a hand string would make an empty id.
	/// </summary>
	static List<Card> Hand(string ids) => ids.Split(' ').Select(x => new Card(x)).ToList();

	/// <summary>
	/// Drops empty ids and sorts ordinally, so "10c" sorts before "3h" because '1' &lt; '3', as in
	/// "10c 3h 4h 8h 9h". No cards gives "".
	/// </summary>
	static string Set(IEnumerable<string> ids) => string.Join(" ", ids.Where(x => x != "").OrderBy(x => x, StringComparer.Ordinal));

	static string Set(IEnumerable<Card> cards) => Set(cards.Select(x => x.CardId));

	/// <summary>
	/// Each meld becomes a sorted string, then the melds are sorted too: "3h 4h 5h 6h" comes before
	/// "9c 9d 9s".
	/// </summary>
	static string Melds(SequenceMelds s) => string.Join(" | ", s.melds.Select(Set).OrderBy(x => x, StringComparer.Ordinal));

	/// <summary>A single game against the computer (player 1; the self is player 2), in a round.</summary>
	static MainGameController Single(int turn = 1)
	{
		var c = TestScene.Start();
		c.SetActiveLogic("SingleGameStart");
		// turn_number is what the computer's discard checks its knock limit against (turns 1 to 6
		// knock at 9 left, turn 7 only at 8). playerSort 0 is the rank sort.
		c.round = new Round { turn_number = turn, playerSort = 0 };
		c.turnLogicContainer = new TurnLogicContainer();
		return c;
	}

	[Fact]
	public void Deal_TenCardsEach_OneUpcard_RestIsStock_AllPlayable()
	{
		var c = Single();
		c.Do("btn_new_game_single");
		c.Do("end_show_stock");
		// A step between the stock and the flip lets the engine run the deal before the hands are
		// read.
		Engine.Step();
		c.Do("end_cards_flip");
		Assert.Equal(10, c.logicContainers[1].HandCards.Count);
		Assert.Equal(10, c.logicContainers[2].HandCards.Count);
		Assert.Single(c.discardPile);
		// 10 + 10 + 1 + 31 = 52, and the Distinct check below proves no card sits in two piles.
		Assert.Equal(31, c.stockPile.Count);
		var all = c.hands[1].Concat(c.hands[2]).Concat(c.discardPile).Concat(c.stockPile).Distinct().ToList();
		Assert.Equal(52, all.Count);
		// Sorting all 52 ids and getting 52 back shows that every dealt id parses as a card.
		Assert.Equal(52, new GinRummyActions().Sorting(all.Select(x => new Card(x)).ToList()).Count);
		c.game.gameType = GameTypes.ONLINE;
		// In an online game Deal queues no response here.
		c.spadesController.Deal();
		Assert.Empty(c.dealResponseQueue);
	}

	[Fact]
	public void Melds_SetsAndRunsFound_AceIsLowOnly()
	{
		var s = new GinRummyActions().EnumerateSequenceAllMelds(Hand("Kd 9c 3h Qd 5h 9s Ad 4h 9d 6h"), 0);
		Assert.Equal("3h 4h 5h 6h | 9c 9d 9s", Melds(s));
		// Ace is low only, so Q-K-A of diamonds is no run: 1 + 10 + 10 = 21.
		Assert.Equal("Ad Kd Qd", Set(s.deadwoodCards));
		Assert.Equal(21, s.deadwoodCount);
	}

	[Theory]
	[InlineData("5h 6h 7h 7s 7c Kd Qs 2c 3d 9h", 45)] // 7h fits the set and the run: the set leaves less
	[InlineData("7h 7s 7d 7c 8h 9h Kd Qs 2c 3d", 25)] // four sevens give one up to 7-8-9h
	public void LeastDeadwood(string hand, int deadwood)
	{
		var gra = new GinRummyActions();
		// The two deadwood paths must agree. In the first case the set of sevens leaves
		// 5+6+10+10+2+3+9 = 45, while the run 5-6-7h would leave 48.
		Assert.Equal(deadwood, gra.DeadwoodCount(Hand(hand)));
		Assert.Equal(deadwood, gra.EnumerateSequenceAllMelds(Hand(hand), 0).deadwoodCount);
	}

	[Theory]
	[InlineData(0, 45, "7c 7h 7s")]
	[InlineData(1, 48, "5h 6h 7h")] // by runs
	[InlineData(2, 45, "7c 7h 7s")] // by sets
	public void Melds_SortingModeChoosesRunsOrSets(int mode, int deadwood, string meld)
	{
		var s = new GinRummyActions().EnumerateSequenceAllMelds(Hand("5h 6h 7h 7s 7c Kd Qs 2c 3d 9h"), mode);
		Assert.Equal(meld, Melds(s));
		Assert.Equal(deadwood, s.deadwoodCount);
	}

	const string Knocker = "5h 6h 7h 9s 9d 9c Jc Qc Kc 2d"; // deadwood 2
	const string Defender = "3h 4h 8h 9h 10c 4s 5s 6s Kd Ks"; // deadwood 54; 34 of it lays off

	[Theory]
	[InlineData(1, Knocker, Defender, "knock", 18, 0, 20, "10c 3h 4h 8h 9h")]
	[InlineData(2, Defender, Knocker, "knock", 0, 18, 20, "10c 3h 4h 8h 9h")]
	[InlineData(1, "5h 6h 7h 8h 9s 9d 9c Jc Qc Kc", "3h 4h 9h 10c 4s 5s 6s Kd Ks 2d", "gin", 73, 0, 48, "")]
	[InlineData(1, "5h 6h 7h 9s 9d 9c Jc Qc Kc 8d", "As 2s 3s 4s 10d Jd Qd Kd Ac 2c", "undercut", 0, 30, 3, "")]
	[InlineData(1, "5h 6h 7h 9s 9d 9c Jc Qc Kc 8d", "As 2s 3s 4s 10d Jd Qd Kd 3c 5c", "undercut", 0, 25, 8, "")] // a tie
	public void Knock_Scoring_WithLayoffs(int knocker, string hand1, string hand2, string type, int points1, int points2, int defenderDeadwood, string layoffs)
	{
		var c = Single();
		// Scores other than zero show that round points are added to the game score rather than
		// replacing it.
		c.game.player1_score = 30;
		c.game.player2_score = 40;
		c.round.knocker_id = knocker;
		var logics = new Dictionary<int, LogicContainer> { { 1, new LogicContainer(Hand(hand1)) }, { 2, new LogicContainer(Hand(hand2)) } };
		// In the first case the knocker has 2 left. The defender lays off 3h 4h 8h 9h on the
		// hearts run and 10c on J-Q-K of clubs, which leaves Kd Ks = 20. The knocker scores 20 - 2
		// = 18. Gin scores 48 + 25 = 73 with no layoffs. The undercut scores 8 - 3 + 25 = 30, or 0
		// + 25 on a tie.
		c.spadesController.Knock(logics, c.round, c.game);
		var r = c.knockResponseQueue.Dequeue();
		Assert.Equal(type, r.knock_type);
		Assert.Equal(layoffs, Set(r.layoff_cards));
		Assert.Equal(defenderDeadwood, knocker == 1 ? r.player2_deadwood_count : r.player1_deadwood_count);
		Assert.Equal(new[] { points1, points2, 30 + points1, 40 + points2 },
			new[] { r.player1_round_points, r.player2_round_points, r.player1_game_score, r.player2_game_score });
	}

	[Theory]
	[InlineData(0, "7h", "Qs", "7h")] // first turn: the upcard only if it melds
	[InlineData(0, "Qs", "7h", "")] // else pass
	[InlineData(1, "7h", "Qs", "Qs")] // stock only
	[InlineData(2, "Qs", "4c", "4c")] // neither melds: stock
	[InlineData(2, "9c", "Qs", "9c")]
	[InlineData(2, "Qs", "7h", "7h")]
	[InlineData(2, "9c", "7h", "9c")] // both meld: 9c leaves 45, 7h leaves 52
	[InlineData(2, "4h", "7h", "7h")] // both leave 52: stock
	public void ComputerDraw(int target, string upcard, string stockTop, string drawn)
	{
		var c = Single();
		var hand = Hand("5h 6h 9s 9d Kc 2s Jd 3c 8c Ad");
		// The piles' last element is their top, so stockTop and upcard are the cards on offer.
		// target 0 is the first turn, 1 is the stock only, and 2 compares the two.
		c.spadesController.Draw(1, hand, new List<string> { "2h", stockTop }, new List<string> { "2d", upcard }, target);
		var r = c.drawResponseQueue.Dequeue();
		Assert.Equal(1, r.playerId);
		Assert.Equal(drawn, r.cardId);
		// The hand passed in keeps ten cards, so Draw does not add the card to it.
		Assert.Equal(10, hand.Count);
	}

	const string Knock2 = "3h 4h 5h 9s 9d 9c Jc Qc Kc 2d 8s"; // deadwood 10
	const string Gin = "3h 4h 5h 6h 7h 9s 9d 9c Jc Qc Kc";

	[Theory]
	[InlineData(Knock2, "8s", true, 1, "8s", "knock")]
	[InlineData(Knock2, "8s", false, 1, "2d", "knock")] // the card taken from the discard pile stays
	[InlineData(Gin, "3h", true, 1, "3h", "knock")]
	[InlineData(Gin, "3h", false, 1, "7h", "knock")]
	[InlineData("3h 4h 5h 8s 8d 8c Jc Qc Kc 9h Kd", "9h", true, 6, "Kd", "knock")] // 9 left: turns 4-6 allow 9
	[InlineData("3h 4h 5h 8s 8d 8c Jc Qc Kc 9h Kd", "9h", true, 7, "Kd", "")] // turns 7-9 allow 8
	[InlineData("3h 4h 5h 9s 9d Kc Qc 7d 2s Js Ad", "Ad", true, 1, "Js", "")] // highest card with no partner
	[InlineData("3h 4h 5h 9s 9d Kc Qc 6d 7d 2s 2c", "2c", true, 1, "Kc", "")] // all have partners: highest
	public void ComputerDiscard(string hand, string drawn, bool fromStock, int turn, string discarded, string action)
	{
		var c = Single(turn);
		// With fromStock false the drawn card may not be discarded, so the next best card goes.
		// For Knock2, throwing 8s leaves only 2d, which is 2 of deadwood.
		c.spadesController.Discard(1, Hand(hand), drawn, fromStock, c.round);
		var r = c.discardResponseQueue.Dequeue();
		Assert.Equal(discarded, r.cardId);
		Assert.Equal(action, r.action);
	}

	[Theory]
	[InlineData(Knock2, "8s", true, "knock 2", "8s")]
	[InlineData("3h 4h 5h 9s 9d 9c Jc Qc Kc 10d Kd", "10d", true, "knock 10", "Kd")]
	[InlineData("3h 4h 5h 9s 9d Kc Qc 7d 2s Js Ad", "Ad", true, "", "Kc")]
	[InlineData(Gin, "3h", false, "gin", "7h")]
	public void SelfDiscard_OffersKnockAtTenOrLess_OrGin(string hand, string drawn, bool fromStock, string button, string suggested)
	{
		var c = Single();
		var events = new List<LogicEventArgs>();
		c.OnGlobalEvent += (s, a) => events.Add(a);
		c.spadesController.Discard(2, Hand(hand), drawn, fromStock, c.round);
		// The button's args join to the action and the deadwood left after the suggested discard,
		// so "knock 2" means 2 is left.
		Assert.Equal(button, string.Join(" ", events.Last(x => x.EventName == "on_set_knock_button").Args));
		Assert.Equal(suggested, c.turnLogicContainer.discardCard);
		var active = (List<string>)events.Single(x => x.EventName == "on_set_active_cards_in_hand")[1];
		// A card taken from the discard pile is not among the active cards.
		Assert.Equal(fromStock, active.Contains(drawn));
	}

	[Theory]
	[InlineData("Kd 9c 2s 3h Ac 5h 9s 4h 9d 6h", 0, "3h 4h 5h 6h 9c 9d 9s", "Ac 2s Kd", 13)]
	[InlineData("Kd 9c 2s 3h Ac 5h 9s 4h 9d 6h", 1, "3h 4h 5h 6h 9c 9d 9s", "2s Kd Ac", 13)]
	[InlineData("Kd 2s Ac 7h 9c Jh 4d 6s Qc 3h", 1, "", "3h 7h Jh 2s 6s 4d Kd Ac 9c Qc", 62)]
	public void Sorting_MeldsFirstThenDeadwoodInMode(string hand, int mode, string melds, string deadwood, int count)
	{
		var c = Single();
		// Sorting also sets round.playerDeadwood. In the first case Ac + 2s + Kd = 1 + 2 + 10 =
		// 13.
		var sorted = c.spadesController.Sorting(Hand(hand), mode).Select(x => x.CardId).ToList();
		int n = melds == "" ? 0 : melds.Split(' ').Length;
		Assert.Equal(melds, Set(sorted.Take(n)));
		// The deadwood order is checked exactly. Mode 0 sorts it by rank. Mode 1 groups it by suit
		// (hearts, spades, diamonds, clubs), with ranks rising inside each suit.
		Assert.Equal(deadwood, string.Join(" ", sorted.Skip(n)));
		Assert.Equal(count, c.round.playerDeadwood);
	}
}
