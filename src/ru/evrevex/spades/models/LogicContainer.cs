/*
 * Pairs a player id with that player's hand. The constructor keeps the given list itself rather
 * than a copy, and PlayerId stays 0 until set.
 */
using System.Collections.Generic;
namespace ru.evrevex.spades.models
{
    public class LogicContainer
    {
        public int PlayerId
        {
            get;
            set;
        }

        public List<Card> HandCards
        {
            get;
            set;
        }

        public LogicContainer(List<Card> cards)
            : base()
        {
            this.HandCards = cards;
        }
    }
}
