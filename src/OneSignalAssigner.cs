using ru.evrevex.logic;

/// <summary>
/// Hands the push notifications' results (a game invite) to the active logic.
/// </summary>
public class OneSignalAssigner : AssignerBase, IAssigner
{
	protected override void HandleOnResult(object sender, LogicEventArgs args)
	{
		SendActiveLogic(args.EventName, args.Args);
	}
}
