/*
 * Turns on_lobby_notifiations_refresh, spelled as it stands, into the Refresh command through Do.
 * Every result passes unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class MfgButtonsContainerAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_lobby_notifiations_refresh":
                Do("Refresh", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
