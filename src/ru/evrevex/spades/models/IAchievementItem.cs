/*
 * An achievement entry with a settable name and its parameters as objects.
 */
namespace ru.evrevex.spades.models
{
	public interface IAchievementItem
	{
		string Name { get; set; }

		object[] GetParams();
	}
}
