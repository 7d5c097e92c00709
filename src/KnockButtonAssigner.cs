/*
 * Turns the on_set_knock_button event into the SetKnockButton command through Do. Every result
 * goes by name and arguments to SendActiveLogic.
 */
using ru.evrevex.logic;

public class KnockButtonAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_knock_button":
                Do("SetKnockButton", args.Args);
                break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
