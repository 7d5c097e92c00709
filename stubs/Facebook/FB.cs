// Stand-in for the Facebook SDK for Unity's FB class: a sign-in with no network. It signs in only the
// user that the setting GINRUMMY_FB_USER names ("id:name", e.g. "1001:Alice") and refuses when none
// is set. That user's friends come from GINRUMMY_FB_FRIENDS (comma list of "id:name" or "id").
// The Graph API answers /me (id, name, friends); dialogs pick all of the user's friends. Every answer
// reaches its callback on the engine's next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		public const string UserSetting = "GINRUMMY_FB_USER";
		public const string FriendsSetting = "GINRUMMY_FB_FRIENDS";

		private static int lastId;

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				Engine.Post(() => onInitComplete());
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var result = new Result();
			string[] user = ParseEntry(Environment.GetEnvironmentVariable(UserSetting));
			if (user == null || user[1].Length == 0)
			{
				result.Error = "sign-in refused: no user is set (" + UserSetting + "=\"id:name\")";
			}
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), user[0],
					permissions != null ? permissions.ToList() : new List<string>());
				result.AccessToken = AccessToken.CurrentAccessToken;
				result.ResultDictionary = new Dictionary<string, object> {
					{ "user_id", user[0] }, { "access_token", result.AccessToken.TokenString } };
			}
			Answer(callback, result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		/// <summary>
		/// Answers GET "/me?fields=..." with the signed-in user's id, name and friends.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			var result = new Result();
			string[] parts = query.Split(new[] { '?' }, 2);
			string path = parts[0].Trim('/');
			if (!IsLoggedIn)
			{
				result.Error = "not signed in";
			}
			else if (method != HttpMethod.GET || path != "me")
			{
				result.Error = "unsupported: " + method + " " + query;
			}
			else
			{
				string[] fields = { "id", "name" };
				if (parts.Length > 1)
				{
					foreach (string p in parts[1].Split('&'))
						if (p.StartsWith("fields="))
							fields = p.Substring(7).Split(',');
				}
				var user = Me();
				var data = new Dictionary<string, object>();
				foreach (string f in fields)
				{
					switch (f)
					{
						case "id": data["id"] = user[0]; break;
						case "name": data["name"] = user[1]; break;
						case "friends":
							List<object> list = Friends().Select(e => (object)new Dictionary<string, object> {
								{ "id", e[0] }, { "name", e[1] } }).ToList();
							data["friends"] = new Dictionary<string, object> {
								{ "data", list },
								{ "summary", new Dictionary<string, object> { { "total_count", list.Count } } } };
							break;
						default:
							result.Error = "unsupported field: " + f;
							break;
					}
				}
				if (result.Error == null)
					result.ResultDictionary = data;
			}
			Answer(callback, result);
		}

		/// <summary>
		/// A request sent to the ids in to; with no ids, the dialog picks all of the user's friends,
		/// and with none to pick it is cancelled.
		/// </summary>
		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			var result = new Result();
			if (!IsLoggedIn)
			{
				result.Error = "not signed in";
			}
			else
			{
				List<string> ids = to != null ? to.ToList() : Friends().Select(e => e[0]).ToList();
				if (excludeIds != null)
					ids = ids.Except(excludeIds).ToList();
				if (maxRecipients.HasValue)
					ids = ids.Take(maxRecipients.Value).ToList();
				if (ids.Count == 0)
				{
					result.Cancelled = true;
				}
				else
				{
					result.RequestID = NextId();
					result.To = ids;
					result.ResultDictionary = new Dictionary<string, object> {
						{ "request", result.RequestID }, { "to", string.Join(",", ids) } };
					Debug.Log("[fb] request " + result.RequestID + " \"" + message + "\" to " + string.Join(",", ids));
				}
			}
			Answer(callback, result);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL,
			FacebookDelegate<IShareResult> callback)
		{
			Post("share " + contentURL + " \"" + contentTitle + "\" \"" + contentDescription + "\" " + photoURL, callback);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription,
			Uri picture, string mediaSource, FacebookDelegate<IShareResult> callback)
		{
			Post("feed " + toId + " " + link + " \"" + linkName + "\" \"" + linkCaption + "\" \"" + linkDescription + "\" " + picture, callback);
		}

		/// <summary>
		/// The app is never opened from a link here, so the answer carries no url.
		/// </summary>
		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Answer(callback, new Result { Url = string.Empty, ResultDictionary = new Dictionary<string, object>() });
		}

		private static void Post(string what, FacebookDelegate<IShareResult> callback)
		{
			var result = new Result();
			if (!IsLoggedIn)
			{
				result.Error = "not signed in";
			}
			else
			{
				result.PostId = AccessToken.CurrentAccessToken.UserId + "_" + NextId();
				result.ResultDictionary = new Dictionary<string, object> { { "id", result.PostId } };
				Debug.Log("[fb] post " + result.PostId + ": " + what);
			}
			Answer(callback, result);
		}

		private static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
		{
			if (result.ResultDictionary != null)
				result.RawResult = JsonConvert.SerializeObject(result.ResultDictionary);
			if (callback != null)
				Engine.Post(() => callback((T)(IResult)result));
		}

		private static string NextId()
		{
			return (++lastId).ToString();
		}

		// The signed-in user as { id, name }.
		private static string[] Me()
		{
			string[] user = ParseEntry(Environment.GetEnvironmentVariable(UserSetting));
			string id = AccessToken.CurrentAccessToken.UserId;
			return new[] { id, user != null && user[0] == id ? user[1] : string.Empty };
		}

		private static List<string[]> Friends()
		{
			string list = Environment.GetEnvironmentVariable(FriendsSetting) ?? string.Empty;
			return list.Split(',').Select(ParseEntry).Where(e => e != null).ToList();
		}

		// "id:name" or "id" as { id, name }; null when there is no id.
		private static string[] ParseEntry(string entry)
		{
			if (entry == null)
				return null;
			string[] parts = entry.Trim().Split(new[] { ':' }, 2);
			if (parts[0].Trim().Length == 0)
				return null;
			return new[] { parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : string.Empty };
		}
	}
}
