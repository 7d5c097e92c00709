/*
 * Maps the options show event and the fb_app invite, request, share and feed events, plus
 * localization, to commands through Do. Results go to SendActiveLogic, except on_refresh_mute,
 * which is re-raised.
 */
using ru.evrevex.logic;

public class OptionsAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // on_show_options runs Refresh, not a Show command.
            case "on_show_options":
                Do("Refresh", args.Args);
                break;

            // FBAssigner matches on_fb_app_invite and on_fb_app_request too, with the same command
            // names.
            case "on_fb_app_invite":
                Do("AppInvite", args.Args);
                break;

            case "on_fb_app_request":
                Do("AppRequest", args.Args);
                break;
            case "on_fb_app_share":
                Do("AppShare", args.Args);
                break;
            case "on_fb_app_feed":
                Do("AppFeed", args.Args);
                break;
            case "on_localization":
                Do("Localization", args.Args);
                break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // on_refresh_mute is passed to SendEvent as the same args object, not rebuilt into a
            // new LogicEventArgs.
            case "on_refresh_mute":
                SendEvent(args);
                break;

            default:
                SendActiveLogic(args.EventName, args.Args);
                break;
        }
    }
}
