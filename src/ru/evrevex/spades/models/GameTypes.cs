namespace ru.evrevex.spades.models
{
	/// <summary>
	/// SINGLE must stay 0: SpadesController deals and knocks locally only for (int)gameType == 0.
	/// </summary>
	public enum GameTypes
	{
		SINGLE = 0,
		ONLINE,
		AI
	}
}
