// Stand-in for Unity's UnityEngine.Transform and RectTransform: a parent/child tree with plain
// position, rotation (Euler angles) and scale; world values add the parents' offsets (no rotation or scale applied).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		internal Vector3 localEulerAngles;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}

		public Vector3 eulerAngles
		{
			get => Quaternion.Euler(_parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles).eulerAngles;
			set => localEulerAngles = Quaternion.Euler(_parent == null ? value : value - _parent.eulerAngles).eulerAngles;
		}

		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }
		/// <summary>
		/// Adds the angles axis by axis, whereas Unity composes rotations. The two agree for turns
		/// about one axis (z: 30 then 20 gives 50) but not in general.
		/// </summary>
		public void Rotate(Vector3 eulers) => localEulerAngles = Quaternion.Euler(localEulerAngles + eulers).eulerAngles;

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (Transform t = p; t != null; t = t._parent)
				if (t == this) return;
			Vector3 pos = position, rot = eulerAngles;
			bool was = gameObject.activeInHierarchy;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; eulerAngles = rot; }
			if (was != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !was);
		}

		// A direct child by name, or a path "a/b" of names.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Insert(System.Math.Clamp(index, 0, _parent.children.Count), this);
		}

		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

		// This object and all below it, depth first.
		internal IEnumerable<GameObject> Subtree()
		{
			yield return gameObject;
			foreach (Transform c in children.ToArray())
				foreach (GameObject go in c.Subtree())
					yield return go;
		}

		internal virtual void CopyState(Transform o)
		{
			localPosition = o.localPosition;
			localScale = o.localScale;
			localEulerAngles = o.localEulerAngles;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
		// With centred anchors and pivot this is localPosition's x and y.
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

		internal override void CopyState(Transform o)
		{
			base.CopyState(o);
			if (o is RectTransform r) sizeDelta = r.sizeDelta;
		}
	}
}
