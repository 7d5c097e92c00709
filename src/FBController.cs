using System;
using System.Collections.Generic;
using Facebook.Unity;
using ru.evrevex.spades;
using ru.evrevex.spades.models;
using UnityEngine;

/// <summary>
/// Facebook login provider on the "FBApi" object. The object outlives the loader scene, so the
/// game scene finds the same controller and login state.
/// </summary>
public class FBController : SocialController, ISocialController
{
	public override event MainGameController.DChanged OnProfileResult;

	public override event MainGameController.DChanged OnDeepLinkResult;

	public override event MainGameController.DChanged OnRequestResult;

	public override bool IsLoggedIn { get { return FB.IsLoggedIn; } }

	void Awake()
	{
		DontDestroyOnLoad(gameObject);

		if (!FB.IsInitialized)
		{
			FB.Init(OnInitComplete);
		}
	}

	private void OnInitComplete()
	{
		// A session kept from before gets its profile at once.
		if (FB.IsLoggedIn)
		{
			GetProfile();
		}

		FB.GetAppLink(OnAppLink);
	}

	public override void Do(params object[] args)
	{
		switch ((string)args[0])
		{
			case "LogIn":
				FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, OnLogIn);
				break;
			case "LogOut":
				FB.LogOut();
				break;
			case "AppInvite":
				FB.AppRequest("Come and play Gin Rummy with me!", null, null, null, null, string.Empty, "Invite friends", OnResultLog);
				break;
			case "Share":
				// args: url, title, description, image url; empty ones are left out.
				FB.ShareLink(ToUri((string)args[1]), (string)args[2], (string)args[3], ToUri((string)args[4]), OnResultLog);
				break;
			case "Feed":
				FB.FeedShare(string.Empty, null, "Gin Rummy", string.Empty, string.Empty, null, string.Empty, OnResultLog);
				break;
			case "Like":
				Debug.Log("FB Like: no page to open");
				break;
			case "Request":
				// args[1] is the item asked for; the friends it went to come back in OnRequestResult.
				string item = (string)args[1];
				FB.AppRequest("Please send me " + item, null, null, null, null, item, "Ask friends", delegate (IAppRequestResult result)
				{
					OnResultLog(result);

					if (result.Error == null && !result.Cancelled && result.To != null && OnRequestResult != null)
					{
						OnRequestResult(item, new List<string>(result.To).ToArray());
					}
				});
				break;
			case "Send":
				// args[1] is the social id of the friend who was sent an item.
				FB.AppRequest("I sent you a gift!", new string[] { (string)args[1] }, null, null, null, string.Empty, "Send", OnResultLog);
				break;
		}
	}

	private void OnLogIn(ILoginResult result)
	{
		OnResultLog(result);

		if (FB.IsLoggedIn)
		{
			GetProfile();
		}
	}

	private void GetProfile()
	{
		FB.API("/me?fields=id,name,friends", HttpMethod.GET, OnProfile);
	}

	private void OnProfile(IGraphResult result)
	{
		OnResultLog(result);

		if (result.Error != null || result.ResultDictionary == null)
		{
			return;
		}

		IDictionary<string, object> data = result.ResultDictionary;
		List<string> friends = new List<string>();
		object f;

		if (data.TryGetValue("friends", out f))
		{
			foreach (object friend in (List<object>)((Dictionary<string, object>)f)["data"])
			{
				friends.Add((string)((Dictionary<string, object>)friend)["id"]);
			}
		}

		// No picture is asked for, so the avatar is left empty.
		if (OnProfileResult != null)
		{
			OnProfileResult((string)data["id"], (string)data["name"], string.Empty, (int)AuthType.Facebook, friends);
		}
	}

	private void OnAppLink(IAppLinkResult result)
	{
		if (!string.IsNullOrEmpty(result.Url) && OnDeepLinkResult != null)
		{
			OnDeepLinkResult(result.Url);
		}
	}

	private void OnResultLog(IResult result)
	{
		Debug.Log("FB result: " + result);
	}

	private static Uri ToUri(string url)
	{
		return string.IsNullOrEmpty(url) ? null : new Uri(url);
	}
}
