using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Move 11, a draw: card "0" from the stock, the top card's id from the discard pile, or "" to pass
/// the first turn's discard-only draw.
/// </summary>
public class PlayerDrawRequestCmd : AdvancedRequestCmd {

	private string cardId;

	public PlayerDrawRequestCmd(MainGameController mgc, string cardId)
		: base("11", mgc) {
		this.cardId = cardId;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, cardId } };
	}
}
