using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Strings of the chosen language. Each language is a JSON object of key to text in
/// src/Resources/Languages/[language].json, embedded in the game's assembly as
/// "Languages/[language].json".
/// </summary>
public static class TextManager
{
	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	/// <summary>
	/// A language with no file loads English, as Options does with any other choice.
	/// </summary>
	public static void LoadLanguage(string language)
	{
		var assembly = typeof(TextManager).Assembly;
		var stream = assembly.GetManifestResourceStream("Languages/" + language + ".json")
			?? assembly.GetManifestResourceStream("Languages/english.json");

		using (var reader = new StreamReader(stream))
		{
			strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(reader.ReadToEnd());
		}
	}

	/// <summary>
	/// A key the language lacks (a scene's Text objects name their own keys) is shown as it is.
	/// </summary>
	public static string GetString(string key)
	{
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}
}
