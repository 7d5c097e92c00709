/*
 * Forwards the on_fb_app_invite and on_fb_app_request events to the AppInvite and AppRequest
 * commands through Do. It passes every result straight to SendActiveLogic. OptionsAssigner matches
 * these same two event names.
 */
using ru.evrevex.logic;

public class FBAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_fb_app_invite":
                Do("AppInvite", args.Args);
                break;

            case "on_fb_app_request":
                Do("AppRequest", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
