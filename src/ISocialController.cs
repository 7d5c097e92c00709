using ru.evrevex.spades;

/// <summary>
/// A social login provider as the loader scene and the options see it.
/// </summary>
public interface ISocialController
{
	// args: id, name, avatar, (int)AuthType, List<string> friend ids.
	event MainGameController.DChanged OnProfileResult;

	// args: link.
	event MainGameController.DChanged OnDeepLinkResult;

	// args: item name, string[] ids the request went to.
	event MainGameController.DChanged OnRequestResult;

	bool IsLoggedIn { get; }

	// args[0] is the action: LogIn, LogOut, AppInvite, Share, Feed, Like, Request, Send.
	void Do(params object[] args);
}
