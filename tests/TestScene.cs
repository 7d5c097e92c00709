using System;
using System.IO;
using Example;
using ru.evrevex.spades;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The "Spades" scene as the start builds it, loaded at once on a fresh engine; one frame runs the
/// controller's Init.
/// </summary>
static class TestScene
{
	static readonly string prefs = Path.Combine(Path.GetTempPath(), "ginrummy-tests-" + Environment.ProcessId + ".json");

	/// <summary>The controller of the last launch.</summary>
	public static MainGameController Controller { get; private set; }

	/// <summary>A new launch; keepProfile reuses the PlayerPrefs file of the launch before.</summary>
	public static MainGameController Start(bool keepProfile = false)
	{
		Engine.Reset();
		if (!keepProfile) File.Delete(prefs);
		Environment.SetEnvironmentVariable("GINRUMMY_PREFS", prefs);
		PlayerPrefs.Reload();
		var commands = new Commands(TextWriter.Null);
		Scenes.Register(commands);
		SceneManager.LoadScene(Scenes.Game);
		Engine.Step();
		return Controller = (MainGameController)commands.Controller;
	}
}
