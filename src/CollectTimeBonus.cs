using ru.evrevex.spades;

/// <summary>
/// Event 181 to the server: collect the in-game time bonus; no payload.
/// </summary>
public class CollectTimeBonus : AdvancedRequestCmd {

	public CollectTimeBonus(MainGameController mgc)
		: base("181", mgc) {
	}
}
