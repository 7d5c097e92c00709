namespace ru.evrevex.spades.models
{
	/// <summary>
	/// A mail or friend entry.
	/// </summary>
	public interface IMFGModel
	{
		int Id { get; }

		MFGTypes Type { get; }

		bool NotRead { get; set; }

		string AvatarUrl { get; }
	}
}
