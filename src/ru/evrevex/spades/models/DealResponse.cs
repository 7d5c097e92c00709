/*
 * Holds a deal: the remaining deck ids, the hands keyed by player id, and the discard pile.
 */
using System.Collections.Generic;

namespace ru.evrevex.spades.models
{
    public class DealResponse
    {
        public List<string> deck { get; set; }
        public Dictionary<int, List<string>> hands { get; set; }
        public List<string> discard { get; set; }
    }
}
