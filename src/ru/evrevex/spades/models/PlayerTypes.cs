/*
 * Kinds of player that IPlayer.PlayerType reports: self, AI, online or offline.
 */
namespace ru.evrevex.spades.models
{
	public enum PlayerTypes
	{
		SELF,
		AI,
		ONLINE,
		OFFLINE
	}
}
