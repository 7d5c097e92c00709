namespace ru.evrevex.spades.models
{
	/// <summary>
	/// Kinds of mail and friend entries. ItemCollectionsCollection acks every collection mail but
	/// a COLLECTIONS_COMPLETED one, whose reward is claimed instead.
	/// </summary>
	public enum MFGTypes
	{
		SYSTEM = 0,
		FRIENDSHIP_INCOMING_REQUEST,
		FRIENDSHIP_OUTGOING_REQUEST,
		COLLECTIONS_INCOMING_REQUEST,
		COLLECTIONS_INCOMING_ITEM,
		COLLECTIONS_COMPLETED = 5,
		FRIENDLIST_ITEM,
		BLACKLIST_ITEM
	}
}
