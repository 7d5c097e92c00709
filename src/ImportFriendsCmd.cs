using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 101, answered by end_get_friends: 0 the sign-in type, 1 the social friends' ids.
/// </summary>
public class ImportFriendsCmd : AdvancedRequestCmd {

	private int authType;
	private string[] ids;

	public ImportFriendsCmd(MainGameController mgc, int authType, string[] ids)
		: base("101", mgc) {
		this.authType = authType;
		this.ids = ids;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, authType }, { (byte)1, ids } };
	}
}
