// Stand-in for the game's servers: runs the HTTP API and the Photon stand-in's server side on
// loopback until stdin closes or "quit" is typed.
using System;
using System.Net;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var http = Environment.GetEnvironmentVariable("GINRUMMY_PORT");
			var server = new Server(IPAddress.Loopback, http == null ? 3000 : int.Parse(http), Settings.PhotonPort());
			server.Start();
			Console.WriteLine("HTTP API on http://127.0.0.1:" + server.HttpPort + "/, Photon on 127.0.0.1:" + server.PhotonPort);
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
			}
			server.Stop();
			return 0;
		}
	}
}
