using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 108: 0 the mails' ids, 1 the read flag (1 read, 0 unread), 2 true to delete them.
/// </summary>
public class AckMailCmd : AdvancedRequestCmd {

	private int[] ids;
	private int read;
	private bool delete;

	public AckMailCmd(MainGameController mgc, int[] ids, int read, bool delete)
		: base("108", mgc) {
		this.ids = ids;
		this.read = read;
		this.delete = delete;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, ids }, { (byte)1, read }, { (byte)2, delete } };
	}
}
