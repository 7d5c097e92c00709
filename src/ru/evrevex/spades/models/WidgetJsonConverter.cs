using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ru.evrevex.spades.models
{
	/// <summary>
	/// Named on IWidget, so Json.NET uses it for every widget class. A widget is written as usual
	/// plus "$type"; an IWidget slot is read back as the class "$type" names, a widget class as
	/// itself.
	/// </summary>
	public class WidgetJsonConverter : JsonConverter
	{
		/// <summary>
		/// Widgets without this converter, so the plain writing and reading do not come back here.
		/// </summary>
		private class PlainResolver : DefaultContractResolver
		{
			protected override JsonContract CreateContract(Type objectType)
			{
				var contract = base.CreateContract(objectType);
				if (typeof(IWidget).IsAssignableFrom(objectType))
				{
					contract.Converter = null;
				}
				return contract;
			}
		}

		private static readonly JsonSerializer plain = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new PlainResolver(),
			TypeNameHandling = TypeNameHandling.Auto
		});

		public override bool CanConvert(Type objectType)
		{
			return typeof(IWidget).IsAssignableFrom(objectType);
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			plain.Serialize(writer, value, typeof(IWidget));
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			return plain.Deserialize(reader, objectType);
		}
	}
}
