using ru.evrevex.spades;

/// <summary>
/// Move 9: ready for the next deal after the knock's scores; no payload.
/// </summary>
public class PlayerContinueRequestCmd : AdvancedRequestCmd {

	public PlayerContinueRequestCmd(MainGameController mgc)
		: base("9", mgc) {
	}
}
