/*
 * Maps on_init_help, on_show_help and on_hide_help to the Init, Show and Hide commands through Do.
 * Every result is forwarded unchanged to SendActiveLogic.
 */
using ru.evrevex.logic;

public class HelpAssigner : AssignerBase, IAssigner
{
    protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_init_help":
                Do("Init", args.Args);
                break;

            case "on_show_help":
                Do("Show", args.Args);
				break;

			case "on_hide_help":
                Do("Hide", args.Args);
				break;
		}
	}
	
	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        SendActiveLogic(args.EventName, args.Args);
    }
}
