/*
 * Maps on_refresh_pp_main_panel to the Refresh command through Do. Each result is forwarded by
 * name and arguments to SendActiveLogic.
 */
using ru.evrevex.logic;

public class PPMainPanelAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_pp_main_panel":
                Do("Refresh", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
