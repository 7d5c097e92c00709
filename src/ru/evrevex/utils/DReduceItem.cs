namespace ru.evrevex.utils
{
	/// <summary>
	/// memo is the result so far (null for the first item); index is the item's position.
	/// </summary>
	public delegate object DReduceItem<T>(object memo, T item, int index);
}
