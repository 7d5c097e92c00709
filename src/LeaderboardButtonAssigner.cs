/*
 * Maps on_refresh_leaderboard_buttons to a Refresh command through Do. Each result is forwarded
 * unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class LeaderboardButtonAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_leaderboard_buttons":
                Do("Refresh", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
