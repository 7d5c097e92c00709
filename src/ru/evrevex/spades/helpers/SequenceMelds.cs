/*
 * Carries the result of a meld search: the melds found, the cards left over and their deadwood
 * count, which starts at -1 until set.
 */
using System.Collections.Generic;
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.helpers
{
    public class SequenceMelds
    {
        public SequenceMelds()
        {
            deadwoodCount = -1;
            melds = new List<List<Card>>();
            deadwoodCards = new List<Card>();
        }

        public int deadwoodCount;
        public List<List<Card>> melds;
        public List<Card> deadwoodCards;
        public void Add(List<Card> meld)
        {
            melds.Add(meld);
        }
    }
}
