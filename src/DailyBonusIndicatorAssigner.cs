/*
 * Maps the on_daily_bonus_start_timer global event to the StartTimer command through Do and
 * ignores every other event name. It passes each result's name and arguments unchanged to
 * SendActiveLogic.
 */
using ru.evrevex.logic;

public class DailyBonusIndicatorAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_daily_bonus_start_timer":
                Do("StartTimer", args.Args);
                break;
        }
    }

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
