/*
 * Callback run on one item of type T, returning nothing.
 */
namespace ru.evrevex.utils
{
	public delegate void DArrayItem<T>(T item);
}
