// Stand-in for the Google Analytics plug-in's GoogleAnalyticsV4 component: logs what it is given.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Debug.Log("[ga] screen: " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Debug.Log("[ga] event: " + builder.GetEventCategory() + " / " + builder.GetEventAction());
	}
}
