// Stand-in for PUN 1.x's NetworkingPeer: the client side of the Photon stand-in. It talks to the
// stand-in server (stubs/Server/Photon) over TCP in the PhotonStandIn.Wire format. A background
// thread reads; every message is applied and its callbacks fired on the engine's loop thread
// (UnityEngine.Engine.Post), PUN 1.x style: by name on every active MonoBehaviour.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using ExitGames.Client.Photon;
using PhotonStandIn;
using UnityEngine;

public class NetworkingPeer
{
	public ClientState State { get; internal set; }

	// Photon's UDP tuning; TCP on loopback needs none. Kept for the game's start-up log only.
	public int TimePingInterval = 1000;
	public int DisconnectTimeout = 10000;
	public int SentCountAllowance = 7;
	public byte QuickResendAttempts = 0;

	/// <summary>"host:port" of the server: the setting GINRUMMY_PHOTON, default 127.0.0.1:5055.</summary>
	public string ServerAddress { get; private set; }
	/// <summary>Where ReconnectAndRejoin goes; the stand-in's one server also hosts the rooms.</summary>
	public string GameServerAddress { get; set; }

	internal ConnectionState connectionState = ConnectionState.Disconnected;
	internal AuthenticationValues authValues;
	internal string gameVersion;
	internal TypedLobby lobby = TypedLobby.Default;
	internal PhotonPlayer localPlayer = new PhotonPlayer(true, -1, null);
	internal Room room;
	/// <summary>The room to go back to by ReconnectAndRejoin.</summary>
	string lastRoomName;
	Connection connection;
	PhotonHandler handler;

	internal NetworkingPeer()
	{
		State = ClientState.PeerCreated;
		ReadSettings();
	}

	/// <summary>ConnectUsingSettings reads the address again.</summary>
	internal void ReadSettings()
	{
		ServerAddress = Environment.GetEnvironmentVariable("GINRUMMY_PHOTON") ?? "127.0.0.1:5055";
		GameServerAddress = ServerAddress;
	}

	internal bool IsConnected
	{
		get { return connection != null && connectionState == ConnectionState.Connected; }
	}

	// ---- connecting ----

	/// <summary>Connects and says hello; the server answers "master", or "joined" when rejoinRoom is set.</summary>
	internal bool Connect(string address, string rejoinRoom)
	{
		if (connection != null) return false;
		if (handler == null)
		{
			var mono = new GameObject("PhotonMono");
			UnityEngine.Object.DontDestroyOnLoad(mono);
			handler = mono.AddComponent<PhotonHandler>();
		}
		State = ClientState.ConnectingToMasterserver;
		connectionState = ConnectionState.Connecting;
		try
		{
			connection = new Connection(this, address);
		}
		catch (Exception e)
		{
			Debug.LogWarning("Photon stand-in: no server at " + address + ": " + e.Message);
			State = ClientState.Disconnected;
			connectionState = ConnectionState.Disconnected;
			Post(() =>
			{
				SendMonoMessage("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				SendMonoMessage("OnDisconnectedFromPhoton");
			});
			return false;
		}
		Send("hello", authValues != null ? authValues.UserId : null, gameVersion, rejoinRoom, localPlayer.customProperties);
		return true;
	}

	internal void Disconnect()
	{
		if (connection == null) return;
		connection.Close();
		connection = null;
		LeftRoom();
		State = ClientState.Disconnected;
		connectionState = ConnectionState.Disconnected;
		Post(() => SendMonoMessage("OnDisconnectedFromPhoton"));
	}

	/// <summary>The app is gone: the connection closes unannounced and the client is as a new app finds it.</summary>
	internal void Forget()
	{
		if (connection != null) connection.Close();
		connection = null;
		room = null;
		lastRoomName = null;
		localPlayer = new PhotonPlayer(true, -1, null);
		lobby = TypedLobby.Default;
		authValues = null;
		State = ClientState.PeerCreated;
		connectionState = ConnectionState.Disconnected;
		PhotonNetwork.OnEventCall = null;
	}

	internal bool ReconnectAndRejoin()
	{
		if (lastRoomName == null) return false;
		return Connect(GameServerAddress ?? ServerAddress, lastRoomName);
	}

	// ---- operations ----

	internal bool Send(string op, params object[] args)
	{
		if (connection == null) return false;
		return connection.Write(Wire.Write(op, args));
	}

	/// <summary>A custom operation; the server answers 249 (the ping) with "end_ping_response".</summary>
	public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
	{
		return IsConnected && Send("op", customOpCode, ToHashtable(customOpParameters));
	}

	internal static Hashtable ToHashtable(Dictionary<byte, object> parameters)
	{
		var h = new Hashtable();
		if (parameters != null)
			foreach (KeyValuePair<byte, object> p in parameters) h[p.Key] = p.Value;
		return h;
	}

	// ---- what the server sends ----

	void Handle(Connection from, string op, object[] a)
	{
		if (from != connection) return;
		switch (op)
		{
			case "master":
				LeftRoom();
				lobby = TypedLobby.Default;
				State = ClientState.ConnectedToMaster;
				connectionState = ConnectionState.Connected;
				SendMonoMessage("OnConnectedToMaster");
				break;
			case "lobby":
				lobby = new TypedLobby((string)a[0], (LobbyType)(int)a[1]);
				State = ClientState.JoinedLobby;
				SendMonoMessage("OnJoinedLobby");
				break;
			case "joined":
				// name, my actor number, max players, room properties, created, actors [number, properties, inactive]
				room = new Room((string)a[0], (byte)(int)a[2], (Hashtable)a[3]);
				localPlayer.ID = (int)a[1];
				foreach (object[] actor in (object[])a[5])
				{
					int id = (int)actor[0];
					PhotonPlayer p = id == localPlayer.ID ? localPlayer : new PhotonPlayer(false, id, null);
					p.customProperties = (Hashtable)actor[1];
					p.IsInactive = (bool)actor[2];
					room.players[id] = p;
				}
				lastRoomName = room.name;
				State = ClientState.Joined;
				connectionState = ConnectionState.Connected;
				if ((bool)a[4]) SendMonoMessage("OnCreatedRoom");
				SendMonoMessage("OnJoinedRoom");
				break;
			case "fail":
				Failed((string)a[0], (short)(int)a[1], (string)a[2]);
				break;
			case "actor":
				// number, properties, inactive: a new actor, or one that went inactive or came back
				if (room == null) break;
				int number = (int)a[0];
				PhotonPlayer player;
				if (room.players.TryGetValue(number, out player))
				{
					player.IsInactive = (bool)a[2];
					SendMonoMessage("OnPhotonPlayerActivityChanged", player);
				}
				else
				{
					player = new PhotonPlayer(false, number, (Hashtable)a[1]);
					room.players[number] = player;
					SendMonoMessage("OnPhotonPlayerConnected", player);
				}
				break;
			case "actor_left":
				if (room == null || !room.players.TryGetValue((int)a[0], out player)) break;
				room.players.Remove(player.ID);
				SendMonoMessage("OnPhotonPlayerDisconnected", player);
				break;
			case "props":
				if (room == null || !room.players.TryGetValue((int)a[0], out player)) break;
				player.Merge((Hashtable)a[1]);
				SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { player, a[1] } });
				break;
			case "event":
				if (PhotonNetwork.OnEventCall != null) PhotonNetwork.OnEventCall((byte)a[0], a[1], (int)a[2]);
				break;
			case "response":
				SendMonoMessage("OnCustomOperationResponse", (string)a[0], (object[])a[1]);
				break;
			case "left":
				LeftRoom();
				lastRoomName = null;
				SendMonoMessage("OnLeftRoom");
				break;
		}
	}

	// A refused operation: the state goes back to where it was before, then PUN's callback (or the
	// stand-in's OnOperationFailed for a refused event or command), with { short code, string message }.
	void Failed(string what, short code, string message)
	{
		Debug.LogWarning("Photon stand-in: " + what + " failed: " + code + " " + message);
		object[] codeAndMsg = { code, message };
		switch (what)
		{
			case "create":
			case "join":
			case "random":
				State = lobby.Name.Length > 0 ? ClientState.JoinedLobby : ClientState.ConnectedToMaster;
				SendMonoMessage(what == "create" ? "OnPhotonCreateRoomFailed" : what == "join" ? "OnPhotonJoinRoomFailed" : "OnPhotonRandomJoinFailed", new object[] { codeAndMsg });
				break;
			case "rejoin":
				// The server sends "master" next.
				connectionState = ConnectionState.Connected;
				SendMonoMessage("OnPhotonJoinRoomFailed", new object[] { codeAndMsg });
				break;
			default:
				SendMonoMessage("OnOperationFailed", new object[] { codeAndMsg });
				break;
		}
	}

	void Lost(Connection from)
	{
		if (from != connection) return;
		connection.Close();
		connection = null;
		LeftRoom();
		State = ClientState.Disconnected;
		connectionState = ConnectionState.Disconnected;
		SendMonoMessage("OnConnectionFail", DisconnectCause.DisconnectByServer);
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	void LeftRoom()
	{
		if (room == null) return;
		room = null;
		localPlayer.ID = -1;
		localPlayer.IsInactive = false;
	}

	// ---- the loop thread ----

	static void Post(Action action)
	{
		Engine.Post(action);
	}

	static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

	/// <summary>PUN 1.x's callbacks: calls the named method, if it has one, on every active and enabled MonoBehaviour.</summary>
	internal static void SendMonoMessage(string name, params object[] args)
	{
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
		{
			if (!mb.isActiveAndEnabled) continue;
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) continue;
			int count = m.GetParameters().Length;
			if (count != 0 && count != args.Length)
			{
				Debug.LogError("Photon stand-in: " + mb.GetType() + "." + name + " does not take " + args.Length + " argument(s)");
				continue;
			}
			try
			{
				m.Invoke(mb, count == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}

	static MethodInfo Method(Type type, string name)
	{
		Dictionary<string, MethodInfo> byName;
		if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
		MethodInfo m;
		if (!byName.TryGetValue(name, out m))
		{
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			byName[name] = m;
		}
		return m;
	}

	/// <summary>One TCP connection; its thread reads lines and posts them to the loop.</summary>
	class Connection
	{
		readonly NetworkingPeer peer;
		readonly TcpClient client;
		readonly StreamWriter writer;
		volatile bool closed;

		public Connection(NetworkingPeer peer, string address)
		{
			this.peer = peer;
			int colon = address.LastIndexOf(':');
			client = new TcpClient { NoDelay = true };
			if (!client.ConnectAsync(address.Substring(0, colon), int.Parse(address.Substring(colon + 1))).Wait(5000))
			{
				client.Dispose();
				throw new TimeoutException("connect timed out");
			}
			NetworkStream stream = client.GetStream();
			writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
			var reader = new StreamReader(stream, new UTF8Encoding(false));
			new Thread(() => Read(reader)) { IsBackground = true, Name = "Photon stand-in reader" }.Start();
		}

		void Read(StreamReader reader)
		{
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					object[] args;
					string op = Wire.Read(line, out args);
					Post(() => peer.Handle(this, op, args));
				}
			}
			catch (Exception e)
			{
				if (!closed) Debug.LogWarning("Photon stand-in: connection lost: " + e.Message);
			}
			Post(() => peer.Lost(this));
		}

		public bool Write(string line)
		{
			try
			{
				writer.WriteLine(line);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogWarning("Photon stand-in: send failed: " + e.Message);
				return false;
			}
		}

		public void Close()
		{
			closed = true;
			client.Close();
		}
	}
}
