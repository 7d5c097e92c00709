using UnityEngine;

/// <summary>
/// The row of daily bonus days. Refresh marks the days of the streak; DayBlink blinks one day.
/// </summary>
public class RowBonusController : MonoBehaviour
{
	// Ordered by day, days[0] is day 1.
	public GameComponentBase[] days;

	/// <summary>
	/// Days before dayInRow are done, dayInRow itself is today's target and later days are still
	/// to come.
	/// </summary>
	public void Refresh(int dayInRow)
	{
		for (int i = 0; i < days.Length; i++)
		{
			int day = i + 1;

			if (day < dayInRow)
			{
				days[i].Show((int)DailyBonusData.DayState.SUCCESS);
			}
			else if (day == dayInRow)
			{
				days[i].Show((int)DailyBonusData.DayState.TARGET);
			}
			else
			{
				days[i].Show((int)DailyBonusData.DayState.FAIL);
			}
		}
	}

	public void DayBlink(int dayInRow)
	{
		if (dayInRow >= 1 && dayInRow <= days.Length)
		{
			days[dayInRow - 1].Do();
		}
	}
}
