/*
 * Game kinds, with SINGLE fixed at 0, so ONLINE is 1 and AI is 2.
 */
namespace ru.evrevex.spades.models
{
	public enum GameTypes
	{
		SINGLE = 0,
		ONLINE,
		AI
	}
}
