// Stand-in for Unity's Application, Time, Screen, SleepTimeout, SystemInfo, SystemLanguage and RuntimePlatform.
// Settings: GINRUMMY_LANGUAGE (a SystemLanguage name, default English), GINRUMMY_DATA (persistentDataPath,
// default <temp>/ginrummy-data), GINRUMMY_DEVICE_ID (deviceUniqueIdentifier, default device-1).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		/// <summary>
		/// Fixed at LinuxPlayer in this stub whatever the host is, unlike Unity, which reports the
		/// platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage =>
			Enum.TryParse(Environment.GetEnvironmentVariable("GINRUMMY_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GINRUMMY_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "ginrummy-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Asks the loop to stop: Engine.QuitRequested.
		public static void Quit() => Engine.QuitRequested = true;
	}

	// On the loop's time: deltaTime is 1/Application.targetFrameRate (1/60 when that is not set).
	public static class Time
	{
		public static float deltaTime => Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
		public static float time => (float)Engine.time;
		/// <summary>
		/// Stepped loop time here, equal to Time.time, unlike Unity, where this is real time since
		/// startup.
		/// </summary>
		public static float realtimeSinceStartup => (float)Engine.time;
		public static int frameCount => Engine.frameCount;
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = Environment.GetEnvironmentVariable("GINRUMMY_DEVICE_ID");
				return string.IsNullOrEmpty(id) ? "device-1" : id;
			}
		}
		public static string deviceModel => "Stand-in";
		public static string deviceName => Environment.MachineName;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}
