/*
 * Picks which card the computer player draws: given the top discard and the next stock card, Draw
 * returns the id to take or an empty string. The choice depends on whether each card would join a
 * set or meld in the hand. When both would, it depends on which card leaves less deadwood. Both
 * helpers add the candidate to the caller's hand list, query GinRummyActions, and remove the card
 * again before returning.
 */
using System.Collections.Generic;
using ru.evrevex.spades.helpers;
using ru.evrevex.spades.models;
using UnityEngine;

namespace ru.evrevex.spades.ai
{

    public class DrawLogic
    {
        public DrawLogic()
        {

        }

        /// <summary>
        /// drawTarget 0 considers only the discard and returns an empty string when that card would
        /// not join anything. 1 always takes the stock card, and any other value compares both
        /// cards.
        /// </summary>
        public string Draw(List<Card> hand, string discardCard, string stockCard, int drawTarget, GinRummyActions gra)
        {
            switch (drawTarget)
            {
                case 0:
                    if (CardInMeld(hand, discardCard, gra))
                    {
                        return discardCard;
                    }
                    return string.Empty;
                case 1:
                    return stockCard;
                default:
                    bool discardCardInMeld = CardInMeld(hand, discardCard, gra);
                    bool stockCardInMeld = CardInMeld(hand, stockCard, gra);

                    Debug.Log("discardCardInMeld = " + discardCard + " " + discardCardInMeld);
                    Debug.Log("stockCardInMeld = " + stockCard + " " + stockCardInMeld);

                    // The discard is taken here only when it fits and the stock card does not. If
                    // neither fits, or only the stock card fits, the stock card is taken.
                    if (!discardCardInMeld && !stockCardInMeld)
                    {
                        return stockCard;
                    }
                    if (discardCardInMeld && !stockCardInMeld)
                    {
                        return discardCard;
                    }
                    if (!discardCardInMeld && stockCardInMeld)
                    {
                        return stockCard;
                    }

                    int deadwoodDiscard = DeadwoodCount(hand, discardCard, gra);
                    int deadwoodStock = DeadwoodCount(hand, stockCard, gra);

                    Debug.Log("deadwoodDiscard = " + deadwoodDiscard);
                    Debug.Log("deadwoodStock = " + deadwoodStock);

                    // Ties go to the stock card: the discard wins only with a strictly lower
                    // total, for example 11 against 12, and 12 against 12 takes the stock.
                    if (deadwoodDiscard < deadwoodStock)
                    {
                        return discardCard;
                    }
                    return stockCard;
            }
        }

        private bool CardInMeld(List<Card> hand, string card, GinRummyActions gra)
        {
            Card newCard = new Card(card);
            hand.Add(newCard);

            // Membership in a three-card set, a four-card set or a meld containing the new card
            // all count.
            if (gra.Is_In_A_3set(hand, newCard) || gra.Is_In_A_4set(hand, newCard) || gra.Is_In_A_Meld(hand, newCard))
            {
                hand.Remove(newCard);
                return true;
            }

            hand.Remove(newCard);
            return false;
        }

        private int DeadwoodCount(List<Card> hand, string card, GinRummyActions gra)
        {
            Card newCard = new Card(card);
            hand.Add(newCard);
            int deadwoodCount = gra.DeadwoodCount(hand);
            hand.Remove(newCard);
            return deadwoodCount;
        }
    }
}
