using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 104, sent from the room just created: 0 the invited friends' ids, 1 their
/// one-based seats.
/// </summary>
public class SendGameInviteCmd : AdvancedRequestCmd {

	private int[] ids;
	private int[] seats;

	public SendGameInviteCmd(MainGameController mgc, int[] ids, int[] seats)
		: base("104", mgc) {
		this.ids = ids;
		this.seats = seats;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, ids }, { (byte)1, seats } };
	}
}
