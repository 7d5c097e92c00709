using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The friends table's wait indicator. Show(0) is a plain loader; Show(1) counts waitSeconds down
/// and raises OnTimerIsUp once at zero.
/// </summary>
public class GWF_TimerView : MonoBehaviour
{
	public Text digits;
	public float waitSeconds = 30f;

	public event MainGameController.DChanged OnTimerIsUp;

	private float timeLeft;
	private bool isCounting;

	public void Show(int mode)
	{
		gameObject.SetActive(true);
		isCounting = mode == 1;
		timeLeft = waitSeconds;
		digits.text = isCounting ? Mathf.CeilToInt(timeLeft).ToString() : string.Empty;
	}

	public void Hide()
	{
		isCounting = false;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (!isCounting)
		{
			return;
		}

		timeLeft -= Time.deltaTime;

		if (timeLeft <= 0f)
		{
			isCounting = false;
			digits.text = "0";

			if (OnTimerIsUp != null)
			{
				OnTimerIsUp();
			}
			return;
		}

		digits.text = Mathf.CeilToInt(timeLeft).ToString();
	}
}
