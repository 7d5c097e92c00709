/*
 * Routes the leaderboard leaders init, show and hide events to commands through Do. Each result
 * reaches SendActiveLogic reduced to its first argument cast to int.
 */
using ru.evrevex.logic;

public class LeaderboardLeadersAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_leaderboard_leaders_init":
                Do("Init", args.Args);
                break;

            case "on_leaderboard_leaders_show":
                // Show and Hide are called without args.Args, so any arguments on these two events
                // are not passed on.
                Do("Show");
                break;

            case "on_leaderboard_leaders_hide":
                Do("Hide");
                break;
        }
    }

    protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // For mod_player_info, only the second argument is re-raised through SendEvent, before the
        // usual SendActiveLogic call. Every result needs args[0] to hold a boxed int, because the
        // cast throws otherwise.
        if (args.EventName == "mod_player_info")
        {
            SendEvent(new LogicEventArgs(args.EventName, new object[] { args[1] }));
        }

        SendActiveLogic(args.EventName, (int)args[0]);
    }
}
