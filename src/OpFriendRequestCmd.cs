using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 105, answered by end_op_friends(ok, actor): 0 the relation (0 add, 1 block),
/// 1 the other player's actor number.
/// </summary>
public class OpFriendRequestCmd : AdvancedRequestCmd {

	private int relType;
	private int actor;

	public OpFriendRequestCmd(MainGameController mgc, int relType, int actor)
		: base("105", mgc) {
		this.relType = relType;
		this.actor = actor;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, relType }, { (byte)1, actor } };
	}
}
