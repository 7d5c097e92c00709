/*
 * Social controller that reports IsLoggedIn as false and whose Do recognizes eight action names in
 * args[0] without acting on any of them. This class raises none of its declared events.
 */
using UnityEngine;
using ru.evrevex.spades;

public class VkController : SocialController, ISocialController
{
    public override event MainGameController.DChanged OnDeepLinkResult;

    public override event MainGameController.DChanged OnProfileResult;

    public override event MainGameController.DChanged OnRequestResult;

    public override bool IsLoggedIn { get { return false; } }

    void Start()
    {
    }

    void Update()
    {
    }

    public override void Do(params object[] args)
    {
        // args[0] must be a string or the cast throws; names outside the list fall through
        // unmatched.
        switch ((string)args[0])
        {
            case "LogIn":
                break;
            case "LogOut":
                break;
            case "AppInvite":
                break;
            case "Share":
                break;
            case "Feed":
                break;
            case "Like":
                break;
            case "Request":
                break;
            case "Send":
                break;
        }
    }
}
