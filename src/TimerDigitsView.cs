using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown shown as whole seconds. OnTimerIsOver is raised once when it reaches zero.
/// </summary>
public class TimerDigitsView : MonoBehaviour
{
	public Text digits;

	public event MainGameController.DChanged OnTimerIsOver;

	private float timeLeft;
	private bool isRunning;

	/// <summary>
	/// Shows the timer and counts down from seconds. A running timer keeps its count unless
	/// restart is true.
	/// </summary>
	public void TimerOn(float seconds, bool restart = false)
	{
		SetActiveTimer(true);

		if (!isRunning || restart)
		{
			timeLeft = seconds;
			isRunning = true;
			RefreshDigits();
		}
	}

	public void TimerOff()
	{
		isRunning = false;
	}

	public void SetActiveTimer(bool isActive)
	{
		if (!isActive)
		{
			isRunning = false;
		}

		gameObject.SetActive(isActive);
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}

		timeLeft -= Time.deltaTime;

		if (timeLeft <= 0f)
		{
			timeLeft = 0f;
			isRunning = false;
			RefreshDigits();

			if (OnTimerIsOver != null)
			{
				OnTimerIsOver();
			}
			return;
		}

		RefreshDigits();
	}

	private void RefreshDigits()
	{
		digits.text = Mathf.CeilToInt(timeLeft).ToString();
	}
}
