/// <summary>
/// A sent move kept by RequestCmdCollection: its number in the room's move sequence and the command
/// to send again when a sync shows the server never processed it.
/// </summary>
public class ResendRequestCmd {
	public int CmdId { get; private set; }
	public IRequestCmd Request { get; private set; }

	public ResendRequestCmd(int cmdId, IRequestCmd request) {
		CmdId = cmdId;
		Request = request;
	}
}
