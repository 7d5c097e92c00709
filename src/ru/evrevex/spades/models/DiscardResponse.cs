/*
 * Reports a discard: the player, the card id and an action string.
 */
namespace ru.evrevex.spades.models
{
    public class DiscardResponse
    {
        public int playerId { get; set; }
        public string cardId { get; set; }
        public string action { get; set; }
    }
}
