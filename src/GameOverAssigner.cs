/*
 * Maps on_show_game_over and on_hide_game_over to the ShowGameOver and HideGameOver commands
 * through Do. MultiplayerGameOverAssigner matches the same two names with its own Show and Hide
 * commands. Results go unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class GameOverAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_game_over":
                Do("ShowGameOver", args.Args);
                break;

            case "on_hide_game_over":
                Do("HideGameOver", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
