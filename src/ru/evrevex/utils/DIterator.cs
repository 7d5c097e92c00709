/*
 * Callback given one position as an int index.
 */
namespace ru.evrevex.utils
{
	public delegate void DIterator(int index);
}
