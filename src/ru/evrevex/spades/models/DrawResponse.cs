/*
 * Reports a draw: which player took which card id.
 */
namespace ru.evrevex.spades.models
{
    public class DrawResponse
    {
        public int playerId { get; set; }
        public string cardId { get; set; }
    }
}
