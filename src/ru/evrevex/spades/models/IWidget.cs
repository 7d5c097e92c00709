using Newtonsoft.Json;

namespace ru.evrevex.spades.models
{
	/// <summary>
	/// A part of a player's profile, driven by Do("command", value...). Json.NET writes a widget
	/// with its class name, so a slot typed IWidget loads back as that class.
	/// </summary>
	[JsonConverter(typeof(WidgetJsonConverter))]
	public interface IWidget
	{
		void Do(params object[] args);
	}
}
