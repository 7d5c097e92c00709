/*
 * Handles the mail, friends and collections events with one shared set of Init, Show and Hide
 * commands, plus localization. It sends each result to SendActiveLogic.
 */
using ru.evrevex.logic;

public class MFGComponentAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // Each group of three names shares one command, and Do receives no event name. So one
            // instance reacts to all three sources alike, and the command cannot tell which one
            // fired.
            case "on_init_mail":
            case "on_init_friends":
            case "on_init_collections":
                Do("Init", args.Args);
                break;

            case "on_show_mail":
            case "on_show_friends":
            case "on_show_collections":
                Do("Show", args.Args);
                break;

            case "on_hide_mail":
            case "on_hide_friends":
            case "on_hide_collections":
                Do("Hide", args.Args);
                break;

            case "on_localization":
                Do("Localization", args.Args);
                break;
        }
    }

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
