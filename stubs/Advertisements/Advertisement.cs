// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service that is always ready,
// "shows" the ad by logging it, and answers Finished on the next engine frame.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		public static bool IsReady()
		{
			return true;
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Debug.Log("[ads] showing " + placementId + (showOptions != null && showOptions.gamerSid != null ? " sid " + showOptions.gamerSid : string.Empty));
			Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
			if (callback != null)
				Engine.Post(() => callback(ShowResult.Finished));
		}
	}
}
