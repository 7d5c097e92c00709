// Stand-in for Unity's UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable), Find.
// Every GameObject carries a RectTransform (the game's objects all live on a UI canvas).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroyOnLoad;
		bool _activeSelf = true;

		public string tag { get; set; } = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			transform = new RectTransform();
			transform.gameObject = this;
			this.components.Add(transform);
			Engine.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		// For Instantiate: a bare object, no Awake.
		internal GameObject(GameObject original)
		{
			name = original.name;
			tag = original.tag;
			_activeSelf = original._activeSelf;
			transform = new RectTransform();
			transform.gameObject = this;
			transform.CopyState(original.transform);
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => !destroyed && _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (_activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentsInChildren(typeof(T), includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

		// Depth first, this object first; inactive objects only when includeInactive.
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var found = new List<Component>();
			foreach (GameObject go in transform.Subtree())
				if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents(type));
			return found.ToArray();
		}

		// By name among active objects.
		public static GameObject Find(string name)
		{
			// A name containing '/' is compared whole against each object's name here, unlike
			// Unity's GameObject.Find, which follows such a name as a path down the hierarchy.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}
	}
}
