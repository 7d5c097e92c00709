using System;
using System.Threading;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Starts the game: registers the scenes, loads the loader scene, runs the loop in real time and
	/// hands each typed line to it. "quit" or the end of input quits.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var quit = false;
			var commands = new Commands(Console.Out);
			Scenes.Register(commands);
			new Thread(() => {
				string line;
				while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
				{
					var typed = line;
					Engine.Post(() => commands.Execute(typed));
				}
				Engine.Post(() => quit = true);
			}) { IsBackground = true }.Start();
			Engine.Run(() => quit);
			Engine.Quit();
			return 0;
		}
	}
}
