/*
 * Maps global book events to action names handed to Do together with the event's arguments. It
 * also forwards the two end-of-action result events to the active logic under snake_case names.
 * Events that match no case are ignored by both handlers.
 */
using ru.evrevex.logic;

public class BookAssigner : AssignerBase, IAssigner {
	
	override protected void HandleOnGlobalEvent( object sender, LogicEventArgs args ) {
		
		switch ( args.EventName ) {
		
		case "on_add_card_to_book":
				Do("AddCard", args.Args);
				break;
		
		case "on_add_player_card_to_book":
		// Both event names fall through to the same AddPlayerCard action.
		case "_end_get_card_view_by_id":
				Do("AddPlayerCard", args.Args);
				break;
			
		case "on_hide_cards_from_book":
				Do("HideCards", args.Args);
				break;
			
		case "_on_hide_card_in_book_container":
				Do("FastHidePlayerCards", args.Args);
				break;
		
		case "on_fast_add_card_to_book":
				Do("FastAddCard", args.Args);
				break;
				
		case "on_fast_hide_cards":
				Do("FastHideCards", args.Args);
		break;
		}
	}
	
	override protected void HandleOnResult( object sender, LogicEventArgs args ) {
		
		switch ( args.EventName ) {
	           
			case "EventEndAddCardToBook":
				SendActiveLogic("end_add_card_to_book", args.Args);
				break;
			case "EventEndHideCardsFromBook":
				SendActiveLogic("end_hide_cards_from_book", args.Args);
			break;
		}
	}
}
