using System;
using System.IO;
using ru.evrevex.spades;
using UnityEngine;

/// <summary>
/// The "Spades" scene's main object as the start builds it (MainSettings, then GameMainLogic of
/// "Evrevex Inc."), on a fresh engine; one frame runs the controller's Init.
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
		var main = new GameObject("GameMainLogic");
		main.SetActive(false);
		main.AddComponent<MainSettings>().googleAnalytics = new GameObject("GA").AddComponent<GoogleAnalyticsV4>();
		var logic = main.AddComponent<GameMainLogic>();
		logic.gameProducer = "Evrevex Inc.";
		main.SetActive(true);
		Engine.Step();
		return Controller = (MainGameController)logic.Controller;
	}
}
