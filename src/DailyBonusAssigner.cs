/*
 * Routes the six daily-bonus and localization global events to action names given to Do with their
 * arguments, and ignores any other global event. Every result event is passed on unchanged to the
 * active logic.
 */
using ru.evrevex.logic;
using ru.evrevex.spades.models;

public class DailyBonusAssigner : AssignerBase, IAssigner {
	
	override protected void HandleOnGlobalEvent( object sender, LogicEventArgs args ) {
		
		switch ( args.EventName ) {

            case "on_show_dailybonus":
                Do("Show", args.Args);
            break;
            
            case "on_hide_dailybonus":
                Do("Hide", args.Args);
            break;

            case "on_do_rowbonus":
                Do("DoRowBonus", args.Args);
            break;

            case "on_do_totalwin":
                Do("DoTotalWin", args.Args);
            break;

            case "on_refresh_dailybonus_buttons":
                Do("RefreshButtons", args.Args);
            break;
            
            case "on_localization":
                Do("Localization", args.Args);
            break;
		}
	}
	
	override protected void HandleOnResult( object sender, LogicEventArgs args ) {
		// No filtering here: any result name is forwarded as it is.
		SendActiveLogic(args.EventName, args.Args);
	}
}
