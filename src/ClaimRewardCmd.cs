using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 109, answered by end_claim_reward(ok, mail id, int[], int[]): 0 the mail's id.
/// </summary>
public class ClaimRewardCmd : AdvancedRequestCmd {

	private int mailId;

	public ClaimRewardCmd(MainGameController mgc, int mailId)
		: base("109", mgc) {
		this.mailId = mailId;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, mailId } };
	}
}
