/*
 * Defines the command objects that the multiplayer controller takes off its queue. Each command
 * holds a command name and the MainGameController it belongs to. ToRequest turns the command's
 * arguments into one string, separated by '|', with the name first. The controller splits that
 * string on '|' and reads each argument by its position.
 */
using ru.evrevex.spades;
using UnityEngine;
using ru.evrevex.spades.models;
using ru.evrevex.spades.helpers;
using Newtonsoft.Json;

public interface IRequestCmd {
	string Cmd { get; }
	MainGameController Controller { get; }
	string ToRequest();
}

public class BaseRequestCmd : IRequestCmd {
	private string cmd;
	private MainGameController controller;

	public BaseRequestCmd(string cmd, MainGameController mgc) {
		this.cmd = cmd; controller = mgc;
	}

	public string Cmd { get { return cmd; } }
	public MainGameController Controller { get { return controller; } }

	/// <summary>
	/// Default string for commands that carry no arguments. Subclasses that send arguments override
	/// it and append their fields after Cmd.
	/// </summary>
	public virtual string ToRequest() {
		return "base toRequest()";
	}
}

public class MainConnectRequestCmd : BaseRequestCmd {

	public MainConnectRequestCmd(MainGameController mgc) : base("main_connect", mgc) {
	}
	public object[] ToRequest() {
		return null;
	}
}

public class ReconnectRequestCmd : BaseRequestCmd {
	public ReconnectRequestCmd(MainGameController mgc)
		: base("reconnect", mgc) {
 
	}
	public object[] ToRequest() {
		return null;
	}
}

public class ReconnectAndRejoinRequestCmd : BaseRequestCmd {
	public ReconnectAndRejoinRequestCmd(MainGameController mgc)
		: base("reconnect_and_rejoin", mgc) {

	}
	public object[] ToRequest() {
		return null;
	}
}

public class JoinLobbyRequestCmd : BaseRequestCmd {
	public JoinLobbyRequestCmd(MainGameController mgc)
		: base("join_lobby", mgc) {

	}

	public override string ToRequest() {
		return Cmd;
	}
}

public class CreateRoomRequestCmd : BaseRequestCmd {

	private int bet;
	private int mode;

	public CreateRoomRequestCmd(MainGameController mgc, int bet, int mode = 0)
		: base("create_room", mgc) {
		this.bet = bet;
		this.mode = mode;
	}

	public override string ToRequest() {
		// Field order is a contract with the controller, which reads the bet at index 1 and the
		// mode at index 2. For example, bet 100 and mode 1 give "create_room|100|1".
		return Cmd + "|" + bet + "|" + mode;
	}
}

public class JoinRoomRequestCmd : BaseRequestCmd {

	private int bet;

	public JoinRoomRequestCmd(MainGameController mgc, int bet)
		: base("join_room", mgc) {
			this.bet = bet;
	}

	public override string ToRequest() {
		// For example, bet 50 gives "join_room|50". The controller turns index 1 into the lobby
		// filter "C0 = 50".
		return Cmd + "|" + bet;
	}
}

public class ConnectRoomRequestCmd : BaseRequestCmd {

	private string room;

	public ConnectRoomRequestCmd(MainGameController mgc, string room)
		: base("connect_room", mgc) {
		this.room = room;
	}

	public override string ToRequest() {
		// The controller reads only index 1 after splitting on '|' and uses it as the room name to
		// join.
		return Cmd + "|" + room;
	}
}

public class PlayerReadyRequestCmd : BaseRequestCmd {

	public PlayerReadyRequestCmd(MainGameController mgc)
		: base("player_ready", mgc) {

	}

	public override string ToRequest() {
		return Cmd;
	}
}
