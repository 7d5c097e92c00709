/*
 * Data holder for a played card and the id of the player who played it.
 */
using ru.evrevex.spades.models;

namespace ru.evrevex.spades.models
{
	public class PlayResponse
	{
		public PlayResponse()
		{
		}

		public string card { get; set; }
		public int playerId { get; set; }
	}
}
