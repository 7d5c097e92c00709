/*
 * Drives the multiplayer game over screen. Its show, hide, current value, achievement and
 * bottom-view button events become commands through Do. Results go back through SendActiveLogic,
 * except end_hide_game_over, which is re-raised globally.
 */
using ru.evrevex.logic;

public class MultiplayerGameOverAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_game_over":
                Do("Show", args.Args);
                break;

			case "on_hide_game_over":
                Do("Hide", args.Args);
                break;
				
            case "on_set_game_over_current_value":
                Do("SetCurrentValue", args.Args);
                break;

            case "on_show_achievement":
                Do("ShowAchievement", args.Args);
                break;

            case "on_bottom_view_enable_buttons":
                Do("BottomViewEnableButtons", args.Args);
                break;
        }
    }

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // end_hide_game_over is re-raised as a new global event built with no arguments, so
        // anything in args.Args is not carried along. Other results go to SendActiveLogic
        // unchanged.
        if (args.EventName == "end_hide_game_over")
            SendEvent(new LogicEventArgs("end_hide_game_over"));
        else
            SendActiveLogic(args.EventName, args.Args);
    }
}
