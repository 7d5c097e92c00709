using ru.evrevex.logic;

/// <summary>
/// Routes Photon events: "on_photon_controller_init" starts the controller; its "on_" results go
/// back out as "_on_" events for the views, every other result to the active logic.
/// </summary>
public class PhotonMultiplayerAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnGlobalEvent(object sender, LogicEventArgs args)
	{
		switch (args.EventName)
		{
			case "on_photon_controller_init":
				Do("Init", args.Args);
				break;
		}
	}

	protected override void HandleOnResult(object sender, LogicEventArgs args)
	{
		if (args.EventName.StartsWith("on_"))
		{
			SendEvent(args);
		}
		else
		{
			SendActiveLogic(args.EventName, args.Args);
		}
	}
}
