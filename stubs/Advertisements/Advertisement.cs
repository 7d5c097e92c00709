// Stand-in for Unity Ads (UnityEngine.Advertisements): a plain ad service that is always ready,
// "shows" the ad by logging it, and answers Finished on a following engine frame. A video shown with
// a gamerSid is a rewarded one: as the service's server-to-server callback does, it first tells the
// game's server (the HTTP API at GINRUMMY_HOST:GINRUMMY_PORT, default 127.0.0.1:3000; JSON-RPC
// "ad_reward" with the sid) that the video was watched.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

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
			string sid = showOptions != null ? showOptions.gamerSid : null;
			Debug.Log("[ads] showing " + placementId + (sid != null ? " sid " + sid : string.Empty));
			Action<ShowResult> callback = showOptions != null ? showOptions.resultCallback : null;
			Action finished = () => {
				if (callback != null)
					Engine.Post(() => callback(ShowResult.Finished));
			};
			if (sid == null)
				finished();
			else
				Redeem(placementId, sid).ContinueWith(_ => finished());
		}

		static async Task Redeem(string placementId, string sid)
		{
			try
			{
				await StandInServer.Call("ad_reward", new JObject { { "sid", sid }, { "placement", placementId } });
			}
			catch (Exception e)
			{
				Debug.LogWarning("[ads] reward callback for " + sid + " failed: " + e.Message);
			}
		}
	}
}
