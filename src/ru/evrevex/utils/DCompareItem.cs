namespace ru.evrevex.utils
{
	/// <summary>
	/// Greater than 0 when a goes after b, less than 0 when before.
	/// </summary>
	public delegate int DCompareItem<T>(T a, T b);
}
