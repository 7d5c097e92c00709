/*
 * Builds the responses for the main game actions: a new deal, a draw, a discard and the knock
 * settlement. Draw and Discard pass the decision to DrawLogic and DiscardLogic and wrap the result
 * with the player id. Knock scores both hands with the given GinRummyActions and adds the round
 * points to the game scores it reads, without changing the Game object.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades.ai;
using ru.evrevex.spades.models;
using System;

namespace ru.evrevex.spades.helpers
{
	public class SpadesActions
	{
		public SpadesActions ()
		{
		}

		public DealResponse Deal()
		{
			var deck = DeckFactory
				.CreateStringDeck()
				.OrderBy(x => Guid.NewGuid())
				.ToList();

			var hands = new Dictionary<int, List<string>>();

			for (var i = 1; i <= 2; i++)
			{
				hands[i] = deck.Take(10).ToList();
				foreach (var card in hands[i])
				{
					deck.Remove(card);
				}
			}

			var firstFromStock = deck.First();
			deck.Remove(firstFromStock);

			return new DealResponse
				{
					deck = deck,
					hands = hands,
					discard = new List<string> { firstFromStock }
				};
		}

		public DrawResponse Draw(int playerId, List<Card> hand, List<string> stock, List<string> discard, int drawTarget, GinRummyActions gra)
		{
			// Only the top card of each pile is passed, so stock and discard must both be
			// non-empty; Last throws on an empty list.
			string drawDetails = new DrawLogic().Draw(hand, discard.Last(), stock.Last(), drawTarget, gra);
		
			return new DrawResponse { playerId = playerId, cardId = drawDetails };
		}

		public DiscardResponse Discard(int playerId, List<Card> hand, string card, bool isStockCard, GinRummyActions gra, Round round)
		{
			var discard = new DiscardLogic().Discard(hand, card, isStockCard, gra, round.turn_number);
				
			// The discard logic returns an array whose first two entries are read as the card id
			// and the action name.
			return new DiscardResponse { playerId = playerId, cardId = (string)discard[0], action = (string)discard[1] };
		}

		public KnockResponse Knock(Dictionary<int, LogicContainer> logics, Round round, Game game, GinRummyActions gra)
		{
			string knockType = string.Empty;

			// Both hands are searched with 0 as the second argument. Their deadwood counts come
			// from this search, and only the opponent of the knocker has the count reduced by
			// layoffs.
			var player1 = gra.EnumerateSequenceAllMelds(logics[1].HandCards, 0);
			var player2 = gra.EnumerateSequenceAllMelds(logics[2].HandCards, 0);
				
			var player1Melds = player1.melds;
			var player2Melds = player2.melds;

          
			// These lists keep the deadwood as found before layoff, even when the count below is
			// later reduced.
			var player1DeadwoodCards = player1.deadwoodCards.Select(x => x.CardId).ToList();
			var player2DeadwoodCards = player2.deadwoodCards.Select(x => x.CardId).ToList();
			
			var player1DeadwoodCount = player1.deadwoodCount;
			var player2DeadwoodCount = player2.deadwoodCount;
 			var player1Round = 0;
			var player2Round = 0;

			var layoffCards = new List<string>();
			// Any knocker id other than 1 is settled as a knock by player 2.
			if (round.knocker_id == 1)
			{
				if (player1DeadwoodCount == 0)
				{
					knockType = "gin";
					// Gin scores the opponent's whole deadwood plus 25 and allows no layoffs.
					player1Round = player2DeadwoodCount + 25;
				}
				else
				{
					// The opponent's deadwood cards are laid off onto the knocker's melds and
					// their points subtracted. For example, 20 deadwood with 5 laid off leaves 15,
					// so a knocker at 8 wins 15 - 8 = 7.
					layoffCards = gra.ProcessLayoff(player1.melds, player2DeadwoodCards.Select(x => new Card(x)).ToList());
					player2DeadwoodCount -= gra.Points(layoffCards.Select(x => new Card(x)).ToList());

					if (player1DeadwoodCount < player2DeadwoodCount)
					{
						knockType = "knock";
						player1Round = player2DeadwoodCount - player1DeadwoodCount;
					}
					else
					{
						// A tie counts as an undercut: a knocker at 10 against an opponent at 10
						// gives the opponent 10 - 10 + 25 = 25.
						knockType = "undercut";
						player2Round = player1DeadwoodCount - player2DeadwoodCount + 25;
					}
				}
			}
			else
			{
				if (player2DeadwoodCount == 0)
				{
					knockType = "gin";
					player2Round = player1DeadwoodCount + 25;
				}
				else
				{
					layoffCards = gra.ProcessLayoff(player2.melds, player1DeadwoodCards.Select(x => new Card(x)).ToList());
					player1DeadwoodCount -= gra.Points(layoffCards.Select(x => new Card(x)).ToList());

					if (player2DeadwoodCount < player1DeadwoodCount)
					{
						knockType = "knock";
						player2Round = player1DeadwoodCount - player2DeadwoodCount;
					}
					else
					{
						knockType = "undercut";
						player1Round = player2DeadwoodCount - player1DeadwoodCount + 25;
					}
				}
			}


			// Only the winner's round points are non-zero, so just one of these totals changes.
			int p1Score = game.player1_score + player1Round;
			int p2Score = game.player2_score + player2Round;

			return new KnockResponse
				{
					knocker_id = round.knocker_id,
					knock_type = knockType,
					player1_melds = player1Melds,
					player2_melds = player2Melds,

					player1_deadwood_cards = player1DeadwoodCards,
					player2_deadwood_cards = player2DeadwoodCards,

					layoff_cards = layoffCards,

					player1_deadwood_count = player1DeadwoodCount,
					player2_deadwood_count = player2DeadwoodCount,

					player1_round_points = player1Round,
					player2_round_points = player2Round,

					player1_game_score = p1Score,
					player2_game_score = p2Score
				};
		}
	}
}
