/*
 * Updates the players panel by turning its events into commands through Do. These cover the bid
 * count, panel, timer, avatar, gift icon, default gifts and deadwood. Every result goes to
 * SendActiveLogic unchanged.
 */
using ru.evrevex.logic;

public class PlayersPanelAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
			case "on_refresh_bid_count":
				Do("RefreshBid", args.Args);
				break;
				
			// The underscored and plain refresh names run the same RefreshPlayerPanel command.
			case "_on_refresh_player_panel":
			case "on_refresh_player_panel":
                Do("RefreshPlayerPanel", args.Args);
				break;

			case "on_refresh_timer":
                Do("RefreshTimer", args.Args);
				break;

			case "_on_refresh_avatar":
                Do("RefreshAvatar", args.Args);
				break;

			// on_hide_gifts runs ShowGiftsIcon, and _on_hide_gift further down runs ShowGiftIcon.
			// Only _on_hide_gift_icon runs HideGiftIcon.
			case "on_hide_gifts":
                Do("ShowGiftsIcon", args.Args);
				break;

            case "_on_hide_gift_icon":
                Do("HideGiftIcon", args.Args);
                break;

            case "_on_hide_gift":
                Do("ShowGiftIcon", args.Args);
                break;

            case "on_default_gifts_show":
                Do("ShowDefaultGifts", args.Args);
                break;

            case "on_default_gifts_hide":
                Do("HideDefaultGifts", args.Args);
                break;

            case "on_set_player_deadwood":
                Do("SetPlayerDeadwood", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
