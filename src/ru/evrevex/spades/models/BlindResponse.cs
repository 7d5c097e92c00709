/*
 * Carries a blind flag for a single player id.
 */
namespace ru.evrevex.spades.models
{
    public class BlindResponse
    {
        public bool blind { get; set; }
        public int playerId { get; set; }
    }
}
