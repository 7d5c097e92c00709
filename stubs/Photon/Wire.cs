// The Photon stand-in's own wire format (not a Photon API), shared by the client (PhotonNetwork)
// and the stand-in server (stubs/Server/Photon).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PhotonStandIn
{
	/// <summary>
	/// One JSON object per line: {"op":"name","a":[value,...]}. Newtonsoft.Json writes the values
	/// with their types kept: null, true/false and strings as plain JSON; any other value as an
	/// array [tag, ...]: ["b",n] byte, ["s",n] short, ["i",n] int, ["l",n] long, ["f",x] float,
	/// ["d",x] double, ["h",key,value,key,value,...] Hashtable, ["A",...] object[], ["S",...]
	/// string[], ["I",n,...] int[], ["B",...] bool[], ["H",...] Hashtable[].
	/// </summary>
	public static class Wire
	{
		public static string Write(string op, params object[] args)
		{
			var line = new JObject { ["op"] = op, ["a"] = new JArray((args ?? new object[0]).Select(Encode)) };
			return line.ToString(Formatting.None);
		}

		/// <summary>Reads a line written by Write: the op, and its values in args.</summary>
		public static string Read(string line, out object[] args)
		{
			JObject o;
			using (var reader = new JsonTextReader(new StringReader(line)) { DateParseHandling = DateParseHandling.None })
				o = (JObject)JToken.ReadFrom(reader);
			args = ((JArray)o["a"]).Select(Decode).ToArray();
			return (string)o["op"];
		}

		public static JToken Encode(object v)
		{
			switch (v)
			{
				case null: return JValue.CreateNull();
				case bool b: return new JValue(b);
				case string s: return new JValue(s);
				case byte n: return new JArray("b", n);
				case short n: return new JArray("s", n);
				case int n: return new JArray("i", n);
				case long n: return new JArray("l", n);
				case float n: return new JArray("f", n);
				case double n: return new JArray("d", n);
				case Hashtable h:
					var a = new JArray("h");
					foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)h)
					{
						a.Add(Encode(e.Key));
						a.Add(Encode(e.Value));
					}
					return a;
				case string[] x: return Tagged("S", x);
				case int[] x: return new JArray(new object[] { "I" }.Concat(x.Cast<object>()).ToArray());
				case bool[] x: return Tagged("B", x);
				case Hashtable[] x: return Tagged("H", x);
				case object[] x: return Tagged("A", x);
			}
			throw new NotSupportedException("The Photon stand-in cannot send a " + v.GetType());
		}

		static JArray Tagged<T>(string tag, T[] items)
		{
			var a = new JArray(tag);
			foreach (T item in items) a.Add(Encode(item));
			return a;
		}

		public static object Decode(JToken t)
		{
			switch (t.Type)
			{
				case JTokenType.Null: return null;
				case JTokenType.Boolean: return (bool)t;
				case JTokenType.String: return (string)t;
				case JTokenType.Array: break;
				default: throw new FormatException("Untagged value " + t);
			}
			var a = (JArray)t;
			IEnumerable<JToken> rest = a.Skip(1);
			switch ((string)a[0])
			{
				case "b": return (byte)a[1];
				case "s": return (short)a[1];
				case "i": return (int)a[1];
				case "l": return (long)a[1];
				case "f": return (float)a[1];
				case "d": return (double)a[1];
				case "h":
					var h = new Hashtable();
					for (int i = 1; i + 1 < a.Count; i += 2) h[Decode(a[i])] = Decode(a[i + 1]);
					return h;
				case "S": return rest.Select(x => (string)Decode(x)).ToArray();
				case "I": return rest.Select(x => (int)x).ToArray();
				case "B": return rest.Select(x => (bool)Decode(x)).ToArray();
				case "H": return rest.Select(x => (Hashtable)Decode(x)).ToArray();
				case "A": return rest.Select(Decode).ToArray();
			}
			throw new FormatException("Unknown tag in " + t);
		}
	}
}
