/*
 * One statistics row: a localized title next to a count string that is shown as given.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsItemView : MonoBehaviour
{
    public Text title;
    public Text count;

    public void Set(string t, string c)
    {
        title.text = TextManager.GetString(t);
        count.text = c;
    }
}
