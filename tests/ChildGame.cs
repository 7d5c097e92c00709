using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Tests
{
	/// <summary>
	/// A second game as the start runs it: the example program in a child process, with its own
	/// device id and prefs file, on the given server. Typed lines go to its stdin; its numbered
	/// events ("#N name args") are read from its stdout.
	/// </summary>
	public sealed class ChildGame : IDisposable
	{
		private readonly Process process;
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ginrummy-child-" + Guid.NewGuid().ToString("N"));
		private readonly SortedDictionary<int, string[]> events = new SortedDictionary<int, string[]>();

		public ChildGame(GameServer.Server server, string deviceId)
		{
			Directory.CreateDirectory(folder);
			var info = new ProcessStartInfo("dotnet")
			{
				UseShellExecute = false,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true
			};
			info.ArgumentList.Add(typeof(Example.Program).Assembly.Location);
			info.Environment["GINRUMMY_DEVICE_ID"] = deviceId;
			info.Environment["GINRUMMY_PREFS"] = Path.Combine(folder, "prefs.json");
			info.Environment["GINRUMMY_DATA"] = folder;
			info.Environment["GINRUMMY_PORT"] = server.HttpPort.ToString();
			info.Environment["GINRUMMY_PHOTON"] = "127.0.0.1:" + server.PhotonPort;
			process = Process.Start(info);
			process.OutputDataReceived += (sender, e) => Read(e.Data);
			process.ErrorDataReceived += (sender, e) => { };
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		private void Read(string line)
		{
			var match = Regex.Match(line ?? string.Empty, @"^#(\d+) (\S+) ?(.*)$");
			if (match.Success)
			{
				lock (events) events[int.Parse(match.Groups[1].Value)] = new[] { match.Groups[2].Value, match.Groups[3].Value };
			}
		}

		/// <summary>A typed line, as the start reads it.</summary>
		public void Type(string line)
		{
			process.StandardInput.WriteLine(line);
		}

		/// <summary>The arguments of event n as the child printed them.</summary>
		public string Args(int n)
		{
			lock (events) return events[n][1];
		}

		/// <summary>
		/// Steps the game of this process (bounded in time) until the child prints the event after
		/// event number after, its printed arguments beginning with args if given; its number.
		/// </summary>
		public int WaitFor(TestGame game, string name, int after = 0, string args = null)
		{
			var found = 0;
			game.Until(() => (found = Find(name, after, args)) > 0, "the second game's " + name);
			return found;
		}

		private int Find(string name, int after, string args)
		{
			lock (events)
			{
				return events.Where(e => e.Key > after && e.Value[0] == name && (args == null || e.Value[1].StartsWith(args)))
					.Select(e => e.Key).FirstOrDefault();
			}
		}

		public void Dispose()
		{
			if (!process.HasExited)
			{
				process.Kill(true);
			}
			process.WaitForExit(5000);
			process.Dispose();
			try
			{
				Directory.Delete(folder, true);
			}
			catch (IOException)
			{
			}
		}
	}
}
