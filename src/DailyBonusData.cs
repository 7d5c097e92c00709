/// <summary>
/// Daily bonus values shared by the bonus row and its day views.
/// </summary>
public class DailyBonusData
{
	// A day of the row: not reached, done, or today's target.
	public enum DayState
	{
		FAIL,
		SUCCESS,
		TARGET
	}
}
