namespace ru.evrevex.spades.models
{
	/// <summary>
	/// One item of a help page.
	/// </summary>
	public interface IHelp
	{
		HelpTypes Type { get; }

		CategoryTypes Category { get; }
	}
}
