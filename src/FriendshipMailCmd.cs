using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 107, the answer to a friend request: 0 the mail's id, 1 the FriendshipStateType
/// as an int.
/// </summary>
public class FriendshipMailCmd : AdvancedRequestCmd {

	private int mailId;
	private FriendshipStateType state;

	public FriendshipMailCmd(MainGameController mgc, int mailId, FriendshipStateType state)
		: base("107", mgc) {
		this.mailId = mailId;
		this.state = state;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, mailId }, { (byte)1, (int)state } };
	}
}
