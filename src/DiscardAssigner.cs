/*
 * Routes discard-pile events to commands through Do, with several event names sharing one command.
 * It splits the results between SendEvent and SendActiveLogic by name.
 */
using ru.evrevex.logic;

public class DiscardAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "_on_add_stockcard_to_discard":
                Do("AddCard", args.Args);
                break;

			case "_on_fast_add_stockcard_to_discard":
                Do("FastAddCard", args.Args);
                break;

            case "on_draw_discardcard":
                Do("DrawCard", args.Args);
                break;

            case "on_set_discard_button":
                Do("SetDiscardButton", args.Args);
                break;

            // Player and opponent discards both run DiscardCard. Do receives only the command name
            // and args.Args, so the command cannot tell which of the two events fired.
            case "_on_discard_player_card":
            case "_on_discard_opponent_card":
                Do("DiscardCard", args.Args);
                break;

            case "on_clear_discard":
                Do("Clear", args.Args);
                break;

            case "on_set_discard_count":
                Do("SetDiscardCount", args.Args);
                break;
        }
    }

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // Only on_add_discardcard_to_player is re-raised through SendEvent, as a new
        // LogicEventArgs with the same name and arguments. Every other result name goes to
        // SendActiveLogic.
        if (args.EventName == "on_add_discardcard_to_player")
            SendEvent(new LogicEventArgs(args.EventName, args.Args));
        else
            SendActiveLogic(args.EventName, args.Args);
    }
}
