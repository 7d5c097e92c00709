/*
 * Turns on_set_rewards_widgets into the SetWidgets command through Do. Every result passes
 * unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class PPRewardsAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
		switch (args.EventName)
		{
			case "on_set_rewards_widgets":
				Do ("SetWidgets", args.Args);
				break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
