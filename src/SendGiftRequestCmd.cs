using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Event 70, a gift: 0 the receiver's actor number (0 buys the round for the table), 1 the gift.
/// </summary>
public class SendGiftRequestCmd : AdvancedRequestCmd {

	private int target;
	private string gift;

	public SendGiftRequestCmd(MainGameController mgc, int target, string gift)
		: base("70", mgc) {
		this.target = target;
		this.gift = gift;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, target }, { (byte)1, gift } };
	}
}
