// Stand-in for Unity's Object.Instantiate copying: a GameObject tree is cloned with its components;
// their serialized fields (public or [SerializeField]; all fields of the stand-in's own components)
// are copied, and references into the cloned tree point at the clones. Awake runs on the active clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags, as Unity's serializer reads them

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static GameObject Clone(GameObject original, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map, 0);
			foreach (Object o in map.Values)
				if (o is MonoBehaviour mb) Engine.Register(mb);
			foreach (GameObject go in root.transform.Subtree().ToArray())
				if (go.activeInHierarchy) Engine.ActivationChanged(go, true, false);
			return root;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original);
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
			foreach (Component c in original.components)
			{
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Field by field, from the object's own type down to (not into) the engine's base classes.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool own = t.Namespace == "UnityEngine" || t.Namespace?.StartsWith("UnityEngine.") == true;
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (TryCopy(f.GetValue(from), map, depth, out object v)) f.SetValue(to, v);
				}
			}
		}

		// False when Unity would not serialize the value (the clone keeps its own).
		static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = v;
			// Any value type is copied as it stands, including a struct that lacks [Serializable].
			// Unity copies only serializable structs, so in Unity such a field keeps the clone's
			// own value.
			if (v == null || v is string || v.GetType().IsValueType) return true;
			if (v is Object o) { result = map.TryGetValue(o, out Object c) ? c : o; return true; }
			// Each UnityEvent comes out as a new, empty instance, so the clone loses the
			// original's persistent listeners. Unity copies those listeners along with the event.
			if (v is UnityEventBase) { result = Activator.CreateInstance(v.GetType()); return true; }
			if (depth > 7) return false;
			if (v is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (TryCopy(a.GetValue(i), map, depth + 1, out object e)) copy.SetValue(e, i);
				result = copy;
				return true;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v)
					list.Add(TryCopy(item, map, depth + 1, out object e) ? e : null);
				result = list;
				return true;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && !type.FullName.StartsWith("System.") && type.GetConstructor(Type.EmptyTypes) != null)
			{
				result = Activator.CreateInstance(type);
				CopyFields(v, result, map, depth + 1);
				return true;
			}
			return false;
		}

		// A copy of an asset (sprite, texture, ...): all its fields.
		internal static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			for (Type t = original.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}
	}
}
