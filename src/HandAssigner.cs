/*
 * Dispatches hand events to named commands through Do and renames the results coming back from the
 * hand for the rest of the logic. Results take one of three paths. Some go to SendActiveLogic
 * under a snake-case name. Some are re-raised with SendEvent as new global events. Any name not
 * listed passes to SendActiveLogic under its own name.
 */
using ru.evrevex.logic;

public class HandAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_angle":
                Do("RefreshAngle", args.Args);
                break;

			case "on_see_cards":
                Do("SeeCards", args.Args);
                break;

			case "on_refresh_cards":
				Do("RefreshCards", args.Args);
                break;

            case "_on_show_hand":
                Do("Show", args.Args);
                break;

            case "on_set_active_cards_in_hand":
                Do("SetActiveCardsInHand", args.Args);
                break;

            case "on_set_player_card_to_hand":
                Do("SetCardToHand", args.Args);
                break;

            case "on_refresh_hand":
                Do("RefreshHand", args.Args);
                break;

            case "on_fast_refresh_hand":
                Do("FastRefreshHand", args.Args);
                break;

            case "on_get_card_view_by_id":
                Do("GetCardViewById", args.Args);
                break;

            case "on_refresh_melds":
                Do("RefreshMelds", args.Args);
                break;

            // The discard-card and stock-card add events both run the same AddToHand command.
            case "_on_add_discardcard_to_player":
            case "_on_add_stockcard_to_player":
                Do("AddToHand", args.Args);
                break;

            case "on_discard_player_card":
                Do("DiscardFromHand", args.Args);
                break;

            case "on_refresh_cards_id":
                Do("RefreshCardsId", args.Args);
                break;
        }
    }

	protected override void HandleOnResult(object sender, LogicEventArgs args)
	{
		// The first three cases drop the Event prefix and convert the rest to snake case before
		// SendActiveLogic. For example, EventEndCardsDeal is sent as end_cards_deal.
		switch (args.EventName)
		{
			case "EventEndCardsFlip":
                SendActiveLogic("end_cards_flip", args.Args);
				break;
				
			case "EventEndCardsDeal":
                SendActiveLogic("end_cards_deal", args.Args);
				break;
				
			case "EventEndCardSelected":
                SendActiveLogic("end_card_selected", args.Args);
				break;
				
			case "EventHideCardInBookContainer":
                SendEvent(new LogicEventArgs("on_hide_card_in_book_container", args.Args));
				break;
				
            // The request arrives as on_get_card_view_by_id and runs GetCardViewById. Its answer
            // is re-raised globally through SendEvent as end_get_card_view_by_id, not sent to
            // SendActiveLogic.
            case "EventGetCardViewById":
                SendEvent(new LogicEventArgs("end_get_card_view_by_id", args.Args));
                break;
							
            // The result is re-raised under on_discard_player_card, the same name that
            // HandleOnGlobalEvent matches to run DiscardFromHand. Keep the two strings in step
            // when renaming either one.
            case "EventDiscardFromHand":
                SendEvent(new LogicEventArgs("on_discard_player_card", args.Args));
                break;

            // Unlike DeckAssigner, unlisted result names are not dropped. They pass to
            // SendActiveLogic unchanged.
            default:
                SendActiveLogic(args.EventName, args.Args);
                break;
		}
	}
}
