using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Event 71: 0 the id of the gift to delete.
/// </summary>
public class DeleteGiftRequestCmd : AdvancedRequestCmd {

	private int giftId;

	public DeleteGiftRequestCmd(MainGameController mgc, int giftId)
		: base("71", mgc) {
		this.giftId = giftId;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, giftId } };
	}
}
