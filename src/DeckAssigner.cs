/*
 * Turns three deck events into the DeckGenerate, CardsDraw and RefreshDeck commands passed to Do.
 * Any other event name falls through the switch and is ignored.
 */
using ru.evrevex.logic;

public class DeckAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
			case "on_deck_generate":
                Do("DeckGenerate", args.Args);
                break;
            case "on_cards_draw":
                Do("CardsDraw", args.Args);
                break;
            case "on_refresh_deck":
                Do("RefreshDeck", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
	{
        // A completed draw is re-raised through SendEvent as the on_show_hand global event. A
        // completed deck generation goes to SendActiveLogic as end_deck_generate. Any other result
        // name is dropped, since there is no default case.
        switch (args.EventName)
        {
			case "EventOnDrawCompleted":
                SendEvent(new LogicEventArgs("on_show_hand", args.Args));
                break;
			case "EventOnDeckGenerateCompleted":
                SendActiveLogic("end_deck_generate", args.Args);
                break;
		}
	}
}
