/*
 * Maps on_refresh_lobby_player_info and on_set_balance_effect to the Refresh and SetBalanceEffect
 * commands through Do. Every result returns unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class LobbyPlayerInfoAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_refresh_lobby_player_info":
                Do("Refresh", args.Args);
				break;
				
            case "on_set_balance_effect":
                Do("SetBalanceEffect", args.Args);
				break;
        }
    }
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
