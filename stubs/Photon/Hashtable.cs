// Stand-in for Photon's ExitGames.Client.Photon.Hashtable: a Dictionary<object, object> whose
// missing key reads null and whose foreach yields DictionaryEntry; Json.NET fills it as a dictionary.
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public Hashtable() { }

		public Hashtable(int capacity) : base(capacity) { }

		/// <summary>A missing key reads null; setting adds or replaces.</summary>
		public new object this[object key]
		{
			get { object value; return key != null && TryGetValue(key, out value) ? value : null; }
			set { base[key] = value; }
		}

		public new IEnumerator<DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)this)
				yield return new DictionaryEntry(e.Key, e.Value);
		}

		public override string ToString()
		{
			var parts = new List<string>();
			foreach (KeyValuePair<object, object> e in (Dictionary<object, object>)this)
				parts.Add(e.Key + "=" + e.Value);
			return "{" + string.Join(", ", parts) + "}";
		}
	}
}
