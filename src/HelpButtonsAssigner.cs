/*
 * Turns the single on_refresh_help event into a Refresh command through Do. Each result is passed
 * by name and arguments to SendActiveLogic.
 */
using ru.evrevex.logic;

public class HelpButtonsAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_help":
                Do("Refresh", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
