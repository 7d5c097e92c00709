using ru.evrevex.spades;

/// <summary>
/// Custom operation 100, answered by end_get_onlinelobby_info; no payload.
/// </summary>
public class GetOnlineLobbyInfo : AdvancedRequestCmd {

	public GetOnlineLobbyInfo(MainGameController mgc)
		: base("100", mgc) {
	}
}
