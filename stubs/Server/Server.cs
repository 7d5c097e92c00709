// Stand-in for the game's servers: the HTTP API and the Photon stand-in's server side over one Store.
using System;
using System.Net;
using System.Net.Sockets;

namespace GameServer
{
	public class Server
	{
		public readonly Store Store = new Store();
		public readonly int HttpPort;
		public readonly int PhotonPort;
		private readonly HttpApi http;
		public readonly Photon.PhotonServer Photon;

		/// <summary>A port of 0 takes a free loopback port.</summary>
		public Server(IPAddress address, int httpPort, int photonPort)
		{
			HttpPort = httpPort == 0 ? FreePort() : httpPort;
			PhotonPort = photonPort == 0 ? FreePort() : photonPort;
			http = new HttpApi(Store, HttpPort);
			Photon = new Photon.PhotonServer(address, PhotonPort, new Game.GamePlugin(Store));
		}

		public void Start()
		{
			http.Start();
			Photon.Start();
		}

		public void Stop()
		{
			http.Stop();
			Photon.Stop();
		}

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}
	}

	public static class Settings
	{
		/// <summary>The Photon stand-in's port, from GINRUMMY_PHOTON ("127.0.0.1:5055").</summary>
		public static int PhotonPort()
		{
			var address = Environment.GetEnvironmentVariable("GINRUMMY_PHOTON") ?? "127.0.0.1:5055";
			return int.Parse(address.Substring(address.LastIndexOf(':') + 1));
		}
	}
}
