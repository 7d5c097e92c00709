namespace ru.evrevex.spades.models
{
	/// <summary>
	/// In catalogue order: a gift id's first part ("2_0") is its category's number.
	/// </summary>
	public enum GiftCategories
	{
		FOOD,
		DRINKS,
		HATS,
		BLING_BLINGS,
		ROMANTICS,
		TOYS,
		SPORTS
	}
}
