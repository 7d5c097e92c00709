using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Example;
using ru.evrevex.logic;
using UnityEngine;

namespace Tests
{
	/// <summary>
	/// One game as the start builds it, on a fresh engine and prefs file, stepped by hand; with the
	/// stand-in server in-process on free loopback ports unless told otherwise.
	/// </summary>
	public sealed class TestGame : IDisposable
	{
		public readonly Commands Commands = new Commands(TextWriter.Null);
		public readonly GameServer.Server Server;
		private readonly string prefs = Path.GetTempFileName();

		public TestGame(bool withServer = true)
		{
			Engine.Reset();
			// A static event outlives the scene: the last game's controller would take the events.
			PhotonNetwork.OnEventCall = null;
			Debug.Enabled = false;
			Environment.SetEnvironmentVariable("GINRUMMY_PREFS", prefs);
			PlayerPrefs.Reload();
			Server = new GameServer.Server(IPAddress.Loopback, 0, 0);
			if (withServer)
			{
				Server.Start();
			}
			Environment.SetEnvironmentVariable("GINRUMMY_PORT", Server.HttpPort.ToString());
			Environment.SetEnvironmentVariable("GINRUMMY_PHOTON", "127.0.0.1:" + Server.PhotonPort);
			Scenes.Register(Commands);
		}

		/// <summary>A typed line, as the start takes it, then one frame.</summary>
		public void Type(string line)
		{
			Commands.Execute(line);
			Engine.Step();
		}

		/// <summary>Steps the loop until the event comes after the given number of events.</summary>
		public LogicEventArgs WaitFor(string name, int after = 0)
		{
			LogicEventArgs found = null;
			Until(() => (found = Commands.Events.Skip(after).FirstOrDefault(e => e.EventName == name)) != null, name);
			return found;
		}

		/// <summary>The number of events up to and with this one: WaitFor's "after" for the next.</summary>
		public int After(LogicEventArgs e)
		{
			return Commands.Events.IndexOf(e) + 1;
		}

		/// <summary>Steps the loop in real time for a while.</summary>
		public void StepFor(double seconds)
		{
			var start = DateTime.UtcNow;
			Until(() => DateTime.UtcNow > start.AddSeconds(seconds));
		}

		/// <summary>Steps the loop, in real time as replies come over loopback, until done.</summary>
		public void Until(Func<bool> done, string what = "the condition", double seconds = 10)
		{
			var until = DateTime.UtcNow.AddSeconds(seconds);
			while (!done())
			{
				if (DateTime.UtcNow > until)
				{
					throw new TimeoutException(what + " did not come");
				}
				Engine.Step();
				Thread.Sleep(1);
			}
		}

		public void Dispose()
		{
			Engine.Quit();
			Engine.Reset();
			Server.Stop();
			File.Delete(prefs);
		}
	}
}
