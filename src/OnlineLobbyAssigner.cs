/*
 * Maps the online lobby show, hide, refresh and localization events to commands through Do. Each
 * result is forwarded to SendActiveLogic.
 */
using ru.evrevex.logic;

public class OnlineLobbyAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            // LobbyPagesAssigner also matches this name and on_online_lobby_hide, running its own
            // online lobby commands.
            case "on_online_lobby_show":
                Do("Show", args.Args);
                break;

			case "on_online_lobby_hide":
                Do("Hide", args.Args);
                break;

            case "on_online_lobby_refresh":
                Do("Refresh", args.Args);
                break;
            
			case "on_localization":
                Do("Localization", args.Args);
                break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
