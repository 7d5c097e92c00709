using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Move 12, a discard: 0 the card, 1 "" or "knock", 2 the player's sort of the hand.
/// </summary>
public class PlayerDiscardRequestCmd : AdvancedRequestCmd {

	private string cardId;
	private string action;
	private int playerSort;

	public PlayerDiscardRequestCmd(MainGameController mgc, string cardId, string action, int playerSort)
		: base("12", mgc) {
		this.cardId = cardId;
		this.action = action;
		this.playerSort = playerSort;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, cardId }, { (byte)1, action }, { (byte)2, playerSort } };
	}
}
