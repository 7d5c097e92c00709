/*
 * Maps the send-gifts widget, send-gift and hide events to commands through Do. Results go to
 * SendActiveLogic, except on_hide_gift_icon, which is re-raised globally.
 */
using ru.evrevex.logic;

public class PPSendGiftsAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
    {
        switch (args.EventName)
        {
            case "on_set_send_gifts_widgets":
                Do("SetWidgets", args.Args);
                break;

			case "_on_send_gift":
                Do("SendGift", args.Args);
                break;

            // PlayersPanelAssigner also matches on_hide_gifts and _on_hide_gift, running its own
            // icon commands.
            case "on_hide_gifts":
                Do("HideGifts", args.Args);
                break;

            case "_on_hide_gift":
                Do("HideGift", args.Args);
                break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args)
    {
        // on_hide_gift_icon is passed to SendEvent as the same args object.
        if (args.EventName == "on_hide_gift_icon")
            SendEvent(args);
        else
			SendActiveLogic(args.EventName, args.Args);
	}
}
