using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// A command with a Hashtable payload. PhotonMultiplayerController.DoRaiseEvent sends the moves
/// (9, 11, 12), gifts (70, 71) and the time bonus (181) as events; any other Cmd is a custom
/// operation: {244: short.Parse(Cmd), 245: ToHashtable()}. The custom operations' subcodes:
/// 100 online lobby info, 101 import friends, 102 reset new friends, 103 remove friend,
/// 104 game invite, 105 friend request, 106 get mail, 107 friendship answer, 108 mail ack,
/// 109 claim reward.
/// </summary>
public class AdvancedRequestCmd : BaseRequestCmd {

	public AdvancedRequestCmd(string cmd, MainGameController mgc)
		: base(cmd, mgc) {
	}

	public override string ToRequest() {
		return Cmd;
	}

	public virtual Hashtable ToHashtable() {
		return new Hashtable();
	}
}
