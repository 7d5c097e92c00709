namespace ru.evrevex.spades.models
{
	/// <summary>
	/// Keys of a player's widgets; each widget's name and its "saved_" entry use the member's name.
	/// </summary>
	public enum WidgetTypes
	{
		BALANCE_COINS,
		BALANCE_DIAMONDS,
		LEVEL,
		TOP_RING,
		STATISTICS_LOCAL,
		STATISTICS_ONLINE,
		MY_GIFTS,
		SEND_GIFTS,
		ADD_FRIEND,
		ITEM_COLLECTIONS,
		REWARD_RINGS,
		REWARD_CUPS
	}
}
