// Stand-in for Unity's UnityEngine.Object: names, "destroyed equals null", Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int id = Interlocked.Increment(ref lastId);
		string _name = "";
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => id;

		// Destroyed at the end of the frame in which t seconds of loop time have passed.
		public static void Destroy(Object obj, float t = 0f)
		{
			if (Dead(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// Any object's flag is set, child or root, without the warning Unity gives that
		/// DontDestroyOnLoad only works for root objects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return Cloner.Clone(go, out _);
			if (original is Component c)
			{
				Cloner.Clone(c.gameObject, out var map);
				return map[c];
			}
			return Cloner.CloneAsset(original);
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

		// Components (or GameObjects) of active objects, as Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
