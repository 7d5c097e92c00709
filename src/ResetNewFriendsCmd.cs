using ru.evrevex.spades;

/// <summary>
/// Custom operation 102: the friends list was seen, so no friend is new any more; no payload.
/// </summary>
public class ResetNewFriendsCmd : AdvancedRequestCmd {

	public ResetNewFriendsCmd(MainGameController mgc)
		: base("102", mgc) {
	}
}
