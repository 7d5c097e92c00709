using ru.evrevex.spades;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Custom operation 106, answered by end_get_mail: 0 the language ("en" or "ru"), 1 the box
/// (1 mail, 2 collections).
/// </summary>
public class GetMailCmd : AdvancedRequestCmd {

	private string language;
	private int box;

	public GetMailCmd(MainGameController mgc, string language, int box)
		: base("106", mgc) {
		this.language = language;
		this.box = box;
	}

	public override Hashtable ToHashtable() {
		return new Hashtable() { { (byte)0, language }, { (byte)1, box } };
	}
}
