/*
 * Maps the score round show, hide and localization events to commands through Do. Every result is
 * forwarded to SendActiveLogic.
 */
using ru.evrevex.logic;

public class ScoreRoundAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_score_round":
                Do("ShowScoreRound", args.Args);
                break;

			// Both hide event names, including the _new variant, run the same HideScoreRound
			// command.
			case "on_hide_score_round":
			case "on_hide_score_round_new":
                Do("HideScoreRound", args.Args);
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
