/*
 * Predicate that tells whether one item of type T matches.
 */
namespace ru.evrevex.utils
{
	public delegate bool DFindItem<T>(T item);
}
