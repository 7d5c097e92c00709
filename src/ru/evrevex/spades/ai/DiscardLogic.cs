/*
 * Chooses the computer player's discard after a draw and decides whether to knock. It returns a
 * two-element array: the card id to discard, and either "knock" or an empty string. Discard splits
 * the hand into melds and deadwood through GinRummyActions, then asks KnockOrNot whether the
 * remaining deadwood fits a turn-based allowance. If not, it prefers the highest-ranked deadwood
 * card that both probability checks reject. KnockOrNot removes a card taken from the discard pile
 * from the shared deadwood list, which keeps the later steps in Discard from choosing it.
 */
using System.Collections.Generic;
using System.Linq;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;

namespace ru.evrevex.spades.ai
{

    public class DiscardLogic
    {
        public DiscardLogic()
        {

        }

        /// <summary>
        /// cardId is the card just drawn, and isStockCard tells where it came from. When there is
        /// no deadwood and no knock, both array elements are empty strings.
        /// </summary>
        public object[] Discard(List<Card> hand, string cardId, bool isStockCard, GinRummyActions gra, int turnNumber)
        {
            SequenceMelds sequenceMelds = gra.EnumerateSequenceAllMelds(hand, 0);
            List<Card> deadwoodCards = sequenceMelds.deadwoodCards;

            if (KnockOrNot(hand, deadwoodCards, cardId, isStockCard, gra, turnNumber))
            {
                // When knocking with deadwood, the highest-ranked deadwood card goes.
                // OrderByDescending keeps list order among equal ranks, so the first one listed
                // wins a tie.
                if (deadwoodCards.Count > 0)
                {
                    return new object[] { deadwoodCards.OrderByDescending(x => x.Rank).First().CardId, "knock" };
                }

                // With no deadwood left, the discard comes from the largest meld. This needs at
                // least one meld to exist, since First throws on an empty sequence.
                List<Card> maxMeld = sequenceMelds.melds.OrderByDescending(x => x.Count).First();

                Card discardCard = maxMeld.First();
                // A card taken from the discard pile is not thrown straight back: if it heads the
                // largest meld, the meld's last card is discarded instead.
                if (!isStockCard && discardCard.CardId == cardId)
                {
                    discardCard = maxMeld.Last();
                }
                return new object[] { discardCard.CardId, "knock" };
            }

            // A card counts as isolated when both GinRummyActions probability checks return false
            // for it against the deadwood list. The highest-ranked isolated card is discarded
            // first.
            List<Card> isolatedDeadwood = new List<Card>();
            for (int i = 0; i < deadwoodCards.Count; i++)
            {
                if (!gra.Is_In_Probability_Set(deadwoodCards, deadwoodCards[i]) && !gra.Is_In_Probability_Meld(deadwoodCards, deadwoodCards[i]))
                {
                    isolatedDeadwood.Add(deadwoodCards[i]);
                }
            }
            if (isolatedDeadwood.Count > 0)
            {
                return new object[] { isolatedDeadwood.OrderByDescending(x => x.Rank).First().CardId, string.Empty };
            }
            // If every deadwood card passes a probability check, the highest-ranked one is
            // discarded anyway.
            if (deadwoodCards.Count > 0)
            {
                return new object[] { deadwoodCards.OrderByDescending(x => x.Rank).First().CardId, string.Empty };
            }
            return new object[] { string.Empty, string.Empty };
        }

        /// <summary>
        /// Knocks when deadwood minus the highest deadwood card's points fits the allowance for the
        /// turn, which shrinks by one every three turns, e.g. turns 1–3 allow 10 and turn 28 or
        /// later allows 1.
        /// </summary>
        private bool KnockOrNot(List<Card> hand, List<Card> deadwoodCards, string cardId, bool isStockCard, GinRummyActions gra, int turnNumber)
        {
            Card discardCard = new Card(cardId);

            // The total is measured on the whole hand, which still includes the drawn card.
            int deadwoodCount = gra.DeadwoodCount(hand);

            if (!isStockCard && deadwoodCards.IndexOf(discardCard) > -1)
            {
                deadwoodCards.Remove(discardCard);
            }

            int maxValueDeadwoodCard = 0;
            if (deadwoodCards.Count > 0)
            {
                maxValueDeadwoodCard = deadwoodCards.OrderByDescending(x => x.Rank).First().Point;
            }

            Debug.LogError("deadwoodCount: " + deadwoodCount + " maxValueDeadwoodCard: " + maxValueDeadwoodCard);

            // For example, a deadwood total of 14 whose highest-ranked deadwood card is worth 8
            // gives 6. Turn 14 allows 6, so it knocks; turn 17 allows 5, so it does not. The
            // points subtracted belong to the highest-ranked card, not necessarily to the card
            // with the most points.
            int tmpDeadwoodCount = deadwoodCount - maxValueDeadwoodCard;

            // Turn numbers of zero or below also fall into this first band.
            if (turnNumber <= 3 && tmpDeadwoodCount <= 10)
            {
                return true;
            }

            if ((turnNumber >= 4 && turnNumber <= 6) && tmpDeadwoodCount <= 9)
            {
                return true;
            }

            if ((turnNumber >= 7 && turnNumber <= 9) && tmpDeadwoodCount <= 8)
            {
                return true;
            }

            if ((turnNumber >= 10 && turnNumber <= 12) && tmpDeadwoodCount <= 7)
            {
                return true;
            }

            if ((turnNumber >= 13 && turnNumber <= 15) && tmpDeadwoodCount <= 6)
            {
                return true;
            }

            if ((turnNumber >= 16 && turnNumber <= 18) && tmpDeadwoodCount <= 5)
            {
                return true;
            }

            if ((turnNumber >= 19 && turnNumber <= 21) && tmpDeadwoodCount <= 4)
            {
                return true;
            }

            if ((turnNumber >= 22 && turnNumber <= 24) && tmpDeadwoodCount <= 3)
            {
                return true;
            }

            if ((turnNumber >= 25 && turnNumber <= 27) && tmpDeadwoodCount <= 2)
            {
                return true;
            }

            if (turnNumber >= 25 && tmpDeadwoodCount <= 1)
            {
                return true;
            }

            return false;
        }
    }
}
