/*
 * Turns on_refresh_score_info into the RefreshScoreInfo command through Do. Every result is passed
 * unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class ScoreInfoAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_score_info":
                Do("RefreshScoreInfo", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
