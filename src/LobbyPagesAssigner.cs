/*
 * Maps page show and hide events, including the fast variants, to commands through Do. It forwards
 * every result unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class LobbyPagesAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_show_page":
                Do("ShowPage", args.Args);
                break;

            case "on_show_page_fast":
                Do("ShowPageFast", args.Args);
                break;

            case "on_hide_pages_fast":
                Do("HidePagesFast", args.Args);
                break;

            // The online lobby show event and gwf_show_table run the same command, and the hide
            // pair below works the same way. OnlineLobbyAssigner also matches on_online_lobby_show
            // and on_online_lobby_hide.
            case "on_online_lobby_show":
            case "gwf_show_table":
                Do("ShowOnlineLobby", args.Args);
                break;

            case "on_online_lobby_hide":
            case "gwf_hide_table":
                Do("HideOnlineLobby", args.Args);
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
