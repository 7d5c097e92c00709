using System.Collections.Generic;

/// <summary>
/// The moves this client sent in the current game, numbered in the room's move sequence that the
/// server counts too. lastCmdId is the number the next move gets: Add gives it to the move and
/// counts on; this client's own move coming back from the server (its sequence s) sets it to
/// s + 1; a sync sets it to one past the server's last processed number, and moves numbered above
/// that number are sent again.
/// </summary>
public class RequestCmdCollection {
	public int lastCmdId;
	public List<ResendRequestCmd> commands = new List<ResendRequestCmd>();

	/// <summary>
	/// args[0] is the command (callers pass new object[] { cmd }).
	/// </summary>
	public void Add(params object[] args) {
		commands.Add(new ResendRequestCmd(lastCmdId, (IRequestCmd)args[0]));
		IncLastId(1);
	}

	/// <summary>
	/// Drops the move with this number, as after error 5002/5006 when the server refused it.
	/// </summary>
	public void Remove(int cmdId) {
		commands.RemoveAll(c => c.CmdId == cmdId);
	}

	public void Clear() {
		commands.Clear();
		lastCmdId = 0;
	}

	public void SetLastId(int id) {
		lastCmdId = id;
	}

	public void IncLastId(int step) {
		lastCmdId += step;
	}
}
