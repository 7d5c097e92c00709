/*
 * Maps the scoreboard show, hide and localization events to commands through Do. Every result is
 * forwarded to SendActiveLogic.
 */
using ru.evrevex.logic;

public class ScoreboardAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_scoreboard":
                Do("Show", args.Args);
                break;

            // Both hide event names, including the _new variant, run the same Hide command.
            case "on_hide_scoreboard":
            case "on_hide_scoreboard_new":
                Do("Hide", args.Args);
				break;
				
			case "on_localization":
                Do ("Localization", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
