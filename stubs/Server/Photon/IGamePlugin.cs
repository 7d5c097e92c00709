// The Photon stand-in's hook for the game server's part (the seat of the game's server plug-in
// behind Photon): lobby info, deal, moves, scoring, friends and mail go in an IGamePlugin.
using ExitGames.Client.Photon;

namespace GameServer.Photon
{
	/// <summary>
	/// Called by PhotonServer on its network threads, always under PhotonServer.Sync; answer and
	/// push through the server's SendEvent, SetProperties, SendResponse and Fail. A plugin's own
	/// timers take the same lock with PhotonServer.Run.
	/// </summary>
	public interface IGamePlugin
	{
		/// <summary>
		/// Before an actor takes its seat; rejoin: this user's inactive actor comes back. 0 lets it
		/// in, any other code refuses the join with that code (the client gets error_response|code).
		/// </summary>
		short OnJoin(PhotonServer server, GameRoom room, Actor actor, bool rejoin);

		/// <summary>After the actor got its room and the others were told.</summary>
		void OnJoined(PhotonServer server, GameRoom room, Actor actor, bool rejoin);

		/// <summary>inactive: the connection dropped and the actor keeps its seat for a rejoin; else it left.</summary>
		void OnLeave(PhotonServer server, GameRoom room, Actor actor, bool inactive);

		/// <summary>An actor's RaiseEvent. True: handled here; false: the server passes it on to its
		/// targets (or every other actor); an event sent only to the server (actor 0) is then dropped.</summary>
		bool OnEvent(PhotonServer server, GameRoom room, Actor actor, byte code, object content);

		/// <summary>An actor set its own properties (already merged and sent to the room).</summary>
		void OnPropertiesChanged(PhotonServer server, GameRoom room, Actor actor, Hashtable changed);

		/// <summary>PhotonNetwork.OpCustomCommand: {244: subcode, 245: args}; answer with SendResponse.</summary>
		void OnCustomOp(PhotonServer server, Peer peer, short subcode, Hashtable args);
	}

	/// <summary>No game server yet: joins are let in, events passed on, custom operations unanswered.</summary>
	public class NoGamePlugin : IGamePlugin
	{
		public short OnJoin(PhotonServer server, GameRoom room, Actor actor, bool rejoin) { return 0; }
		public void OnJoined(PhotonServer server, GameRoom room, Actor actor, bool rejoin) { }
		public void OnLeave(PhotonServer server, GameRoom room, Actor actor, bool inactive) { }
		public bool OnEvent(PhotonServer server, GameRoom room, Actor actor, byte code, object content) { return false; }
		public void OnPropertiesChanged(PhotonServer server, GameRoom room, Actor actor, Hashtable changed) { }
		public void OnCustomOp(PhotonServer server, Peer peer, short subcode, Hashtable args) { }
	}
}
