/*
 * Callback that maps an item to a value of the same type.
 */
namespace ru.evrevex.utils
{
	public delegate T DArrayItemOut<T>(T item);
}
