using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using ru.evrevex.logic;

namespace Example
{
	/// <summary>
	/// Prints every global event numbered, and runs typed lines as the scene's buttons and
	/// animations would: "Type.Method arg..." on the scene's component of that type, a bare name to
	/// the active logic as an assigner hands it on. "#N.i" is argument i of printed event N;
	/// "#N.i.k" its k-th element, or the one that prints as k when k is no number.
	/// </summary>
	public class Commands
	{
		private readonly TextWriter output;
		public readonly List<LogicEventArgs> Events = new List<LogicEventArgs>();
		public ILogicControllerAdvanced Controller { get; private set; }

		public Commands(TextWriter output)
		{
			this.output = output;
		}

		public void Attach(ILogicControllerAdvanced controller)
		{
			Controller = controller;
			controller.OnGlobalEvent += (sender, args) => {
				Events.Add(args);
				output.WriteLine("#" + Events.Count + " " + args.EventName + " " + string.Join(" ", args.Args.Select(Show)));
			};
		}

		public void Execute(string line)
		{
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return;
			}
			try
			{
				var args = words.Skip(1).Select(Parse).ToArray();
				var dot = words[0].IndexOf('.');
				if (dot > 0)
				{
					Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), args);
				}
				else if (Controller == null || Controller.Active == null)
				{
					output.WriteLine("! no active logic for " + words[0]);
				}
				else if (words[0].EndsWith(":"))
				{
					// "name: arg..." hands the arguments on flat, as some assigners do.
					Controller.Active.Do(new object[] { words[0].TrimEnd(':') }.Concat(args).ToArray());
				}
				else
				{
					Controller.Active.Do(words[0], args);
				}
			}
			catch (Exception e)
			{
				output.WriteLine("! " + words[0] + ": " + (e.InnerException ?? e).Message);
			}
		}

		void Call(string typeName, string method, object[] args)
		{
			var type = typeof(GameMainLogic).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
			var target = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
			if (target == null)
			{
				output.WriteLine("! no " + typeName + " in the scene");
				return;
			}
			var info = type.GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
			if (info == null)
			{
				output.WriteLine("! no " + typeName + "." + method + " taking " + args.Length);
				return;
			}
			var parameters = info.GetParameters();
			info.Invoke(target, args.Select((a, i) => Convert(a, parameters[i].ParameterType)).ToArray());
		}

		static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		object Parse(string word)
		{
			int i;
			float f;
			if (word.Length > 1 && word.StartsWith("\"") && word.EndsWith("\""))
			{
				return word.Substring(1, word.Length - 2);
			}
			if (word.StartsWith("#"))
			{
				var path = word.Substring(1).Split('.');
				object value = Events[int.Parse(path[0]) - 1].Args;
				foreach (var part in path.Skip(1))
				{
					value = int.TryParse(part, out i) ? Element(value, i) : Named(value, part);
				}
				return value;
			}
			if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			{
				return i;
			}
			if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			{
				return f;
			}
			if (word == "true" || word == "false")
			{
				return word == "true";
			}
			return word;
		}

		/// <summary>
		/// The k-th element of a list; a game's collection that is none hands it out by GetItem(k)
		/// or from the list it holds (MFGCollection.Models).
		/// </summary>
		static object Element(object value, int index)
		{
			if (value is IEnumerable)
			{
				return ((IEnumerable)value).Cast<object>().ElementAt(index);
			}
			var getItem = value.GetType().GetMethod("GetItem", new[] { typeof(int) });
			if (getItem != null)
			{
				return getItem.Invoke(value, new object[] { index });
			}
			var list = value.GetType().GetProperties().First(p => typeof(IList).IsAssignableFrom(p.PropertyType));
			return ((IList)list.GetValue(value))[index];
		}

		/// <summary>The element of a list that prints as the name (a card of the hand as "Kc"), as the list is now.</summary>
		static object Named(object value, string name)
		{
			var found = ((IEnumerable)value).Cast<object>().FirstOrDefault(e => Show(e) == name);
			if (found == null)
			{
				throw new ArgumentException("no " + name + " in " + Show(value));
			}
			return found;
		}

		/// <summary>Values as the event carries them; arrays and lists in brackets.</summary>
		public static string Show(object value)
		{
			if (value == null)
			{
				return "null";
			}
			if (value is string)
			{
				return (string)value;
			}
			// A LitJson value (a store receipt) implements IDictionary even when it holds no object.
			if (value is LitJson.JsonData)
			{
				return ((LitJson.JsonData)value).ToJson();
			}
			if (value is IDictionary)
			{
				var map = (IDictionary)value;
				return "{" + string.Join(", ", map.Keys.Cast<object>().Select(k => Show(k) + ": " + Show(map[k]))) + "}";
			}
			if (value is IEnumerable)
			{
				return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Show)) + "]";
			}
			return System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
