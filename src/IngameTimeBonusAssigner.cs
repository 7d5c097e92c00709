/*
 * Maps the in-game time bonus events for show, hide, start, pause and localization to commands
 * through Do. Each result returns unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class IngameTimeBonusAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_ingame_time_bonus_show":
                Do("Show", args.Args);
                break;

            case "on_ingame_time_bonus_hide":
                Do("Hide", args.Args);
                break;

            // The start event maps to a command named Ready, not Start. Search for Ready when
            // tracing what this event triggers.
            case "_on_ingame_time_bonus_start":
                Do("Ready", args.Args);
                break;

            case "on_ingame_time_bonus_pause":
                Do("Pause", args.Args);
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
