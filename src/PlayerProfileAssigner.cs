/*
 * Maps the player profile show, gifts panel, hide, context help and localization events to
 * commands through Do. Every result returns unchanged to SendActiveLogic, with no renaming.
 */
using ru.evrevex.logic;

 public class PlayerProfileAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_player_profile":
                Do("Show", args.Args);
				break;
				
            case "on_show_gifts_panel":
                Do("ShowGifts", args.Args);
				break;

			case "on_hide_player_profile":
                Do("Hide", args.Args);
				break;

			case "on_set_context_help":
                Do("ContextHelp", args.Args);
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
