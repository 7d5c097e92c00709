namespace ru.evrevex.spades.models
{
	/// <summary>
	/// Help pages, in the order of the Help logic's page index (0 main rules, 1 game currency).
	/// </summary>
	public enum CategoryTypes
	{
		MAIN_RULES,
		GAME_CURRENCY
	}
}
