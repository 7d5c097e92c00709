/*
 * A request with no payload; its request text is just "leave_room".
 */
using ru.evrevex.spades;

public class LeaveRoomRequestCmd : BaseRequestCmd {

	public LeaveRoomRequestCmd(MainGameController mgc)
		: base("leave_room", mgc) {
	}

	public override string ToRequest() {
		return Cmd;
	}
}
