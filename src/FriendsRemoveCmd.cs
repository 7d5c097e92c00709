using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 103: 0 the player's id, 1 the list it leaves (0 friends, 2 blacklist).
/// </summary>
public class FriendsRemoveCmd : AdvancedRequestCmd {

	private int id;
	private int list;

	public FriendsRemoveCmd(MainGameController mgc, int id, int list)
		: base("103", mgc) {
		this.id = id;
		this.list = list;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, id }, { (byte)1, list } };
	}
}
