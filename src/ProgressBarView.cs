/*
 * Shows progress as "current/max" text and as a fill of current divided by max, in floating point;
 * the title is localized once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ProgressBarView : MonoBehaviour {

    public Text progressInfo;
    public Image progressBarSpr;
    public Text title;

    void Start()
    {
        title.text = TextManager.GetString("Progress bar title");
    }

    public void ShowProgress(int currentValue, int maxValue)
    {
        progressInfo.text = currentValue + "/" + maxValue;
        progressBarSpr.fillAmount = (currentValue * 1f) / (maxValue * 1f);
    }
}
