/*
 * Supplies avatar sprites for two seat slots and for the local player. GetAvatar answers at once
 * from avatarsFromWww and, for an uncached URL, asks the Downloader for the image;
 * OnGotAvatarImage later fills the slot. The self avatar is loaded from a saved file in _Start,
 * and GetSelfAvatar's download replaces it and saves it again.
 */
using UnityEngine;
using ru.evrevex.logic;

public class AvatarFactory : AssignerBase, IAssigner
{
    /// <summary>
    /// Must be set before any URL or self avatar is requested.
    /// </summary>
    public Downloader downloader;

    public Sprite defaultAvatar;
    public Sprite aiAvatar;
    public Sprite waitingAvatar;
    public Sprite disconnectAvatar;

    // avatarlar WWW ile yuklenince saklanacak
    public Sprite[] avatarsFromWww;

    public Sprite selfAvatar;
    public Sprite ppAvatar;

    public Sprite[] friendsDefaultAvatar;

    public override void _Start()
    {
        // Two slots, so GetAvatar indexes must be 0 or 1. All slots start as the shared
        // defaultAvatar, which the loop renames "default".
        avatarsFromWww = new Sprite[2];

        for (int i = 0; i < 2; i++)
        {
            avatarsFromWww[i] = defaultAvatar;
            avatarsFromWww[i].name = "default";
        }

        selfAvatar = MainSettings.LoadTextureFromFile("self_avatar", defaultAvatar);

        base._Start();
    }

    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "_mod_player_info":
                ppAvatar = (Sprite)args.Args[0];
                break;
            // Both slots are replaced without renaming, so later URL cache checks compare against
            // these sprites' own names.
            case "on_set_ai_avatars":
                avatarsFromWww[0] = aiAvatar;
                avatarsFromWww[1] = selfAvatar;
                break;
        }
    }

    public void GetSelfAvatar(string avatarInfo)
    {
        DownloadRequest req = new DownloadRequest
        {
            url = avatarInfo,
            onFinished = OnGotSelfAvatarImage,
        };
        downloader.download(req);
    }

    /// <summary>
    /// The slot name holds the URL's hash string, so a URL already in that slot is not fetched
    /// again. A new URL returns the old sprite now and replaces it when the download ends.
    /// </summary>
    public Sprite GetAvatar(string avatarInfo, int index, string active)
    {
        switch (avatarInfo)
        {
            case "waiting":
                // Resets the slot so the next "active" call shows the default until a new image
                // arrives.
                avatarsFromWww[index] = defaultAvatar;
                return waitingAvatar;
            case "active":
                return avatarsFromWww[index];
            case "inactive":
                return disconnectAvatar;
            case "ai":
                return aiAvatar;
            case "self":
                return selfAvatar;
            default:
                if (avatarInfo.Length > 0)
                {
                    if (avatarsFromWww[index].name != avatarInfo.GetHashCode().ToString())
                    {
                        DownloadRequest req = new DownloadRequest
                        {
                            url = avatarInfo,
                            onFinished = OnGotAvatarImage,
                            CustomData = new object[] { index, active }
                        };
                        downloader.download(req);
                    }
                }
                else
                {
                    // With an empty URL, "4" and "3" return the self and pp sprites, "2" leaves
                    // the slot untouched, and anything else resets it to the default.
                    if (active == "4")
                    {
                        return selfAvatar;
                    }
                    else if (active == "3")
                    {
                        return ppAvatar;
                    }
                    else if (active == "2")
                    {

                    }
                    else
                    {
                        avatarsFromWww[index] = defaultAvatar;
                        avatarsFromWww[index].name = "default";
                    }
                }
                return avatarsFromWww[index];
        }
    }

    private void OnGotAvatarImage(DownloadRequest d)
    {
        // A failed download leaves the slot unchanged and raises nothing.
        if (d.DownloadResult.error != null)
            return;

        Texture2D tex = d.DownloadResult.texture;
        Rect rect = new Rect(0, 0, tex.width, tex.height);
        // Reads back the [index, active] pair packed by GetAvatar.
        int index = (int)d.CustomData[0];
        string active = (string)d.CustomData[1];

        avatarsFromWww[index] = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
        avatarsFromWww[index].name = d.url.GetHashCode().ToString();

        // Other active values store the sprite silently for the next GetAvatar call.
        if (active == "1")
        {
            SendEvent(new LogicEventArgs("on_refresh_avatar", new object[] { index, avatarsFromWww[index] }));
        }
    }

    private void OnGotSelfAvatarImage(DownloadRequest d)
    {
        if (d.DownloadResult.error != null)
            return;

        Texture2D tex = d.DownloadResult.texture;
        Rect rect = new Rect(0, 0, tex.width, tex.height);

        selfAvatar = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
        // Uses the key that _Start loads, so the next start begins with this image.
        MainSettings.SaveTextureToFile(tex, "self_avatar");

        SendEvent(new LogicEventArgs("on_refresh_self_avatar", new object[] { selfAvatar }));
    }
}
