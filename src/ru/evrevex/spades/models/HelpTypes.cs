/*
 * Kinds of help page item reported by IHelp.Type, numbered 0 to 7.
 */
namespace ru.evrevex.spades.models
{
	public enum HelpTypes
	{
		TEXT,
		SIMPLE_TEXT,
		MARKER_TEXT,
		HEADER,
		REWARD,
		TABLE,
		SPACING,
		BOTTOM
	}
}
