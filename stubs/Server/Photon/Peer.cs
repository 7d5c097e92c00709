// A client connection of the Photon stand-in's server (not a Photon API).
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PhotonStandIn;

namespace GameServer.Photon
{
	public class Peer
	{
		/// <summary>PhotonNetwork.AuthValues.UserId: the game's device id.</summary>
		public string UserId { get; internal set; }
		public string Lobby { get; internal set; }
		public GameRoom Room { get; internal set; }
		public Actor Actor { get; internal set; }

		readonly PhotonServer server;
		readonly TcpClient client;
		readonly StreamWriter writer;

		internal Peer(PhotonServer server, TcpClient client)
		{
			this.server = server;
			this.client = client;
			client.NoDelay = true;
			writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
		}

		internal void Start()
		{
			new Thread(Read) { IsBackground = true, Name = "Photon stand-in peer" }.Start();
		}

		void Read()
		{
			try
			{
				var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					object[] args;
					string op = Wire.Read(line, out args);
					lock (server.Sync)
					{
						try
						{
							server.Handle(this, op, args);
						}
						catch (Exception e)
						{
							Console.Error.WriteLine("Photon stand-in server: " + op + ": " + e);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			Close();
			lock (server.Sync) server.Disconnected(this);
		}

		/// <summary>Call under PhotonServer.Sync. A dead connection is closed; its reader then cleans up.</summary>
		internal void Send(string op, params object[] args)
		{
			try
			{
				writer.WriteLine(Wire.Write(op, args));
			}
			catch (Exception)
			{
				Close();
			}
		}

		internal void Close()
		{
			client.Close();
		}
	}
}
