// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent-child hierarchy,
// computed for real; children keep their order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		public Vector3 localPosition { get; set; } = Vector3.zero;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;
		/// <summary>
		/// Only callers change it here, while Unity sets it true whenever the transform changes.
		/// </summary>
		public bool hasChanged { get; set; }

		internal void CopyLocal(Transform other)
		{
			localPosition = other.localPosition; localRotation = other.localRotation; localScale = other.localScale;
		}

		public Transform parent { get { return _parent; } set { SetParent(value, true); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent && !ReferenceEquals(p, null)) return;
			// A parent below the transform itself would make a loop: the engine refuses it.
			if (p != null && p.IsChildOf(this)) return;
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			var active = GameObject.AllInTree(gameObject).Where(g => g.activeInHierarchy).ToList();
			_parent?.children.Remove(this);
			_parent = p == null ? null : p;
			_parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = _parent == null ? Vector3.one : _parent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			var now = GameObject.AllInTree(gameObject).Where(g => g.activeInHierarchy).ToList();
			foreach (var g in active.Except(now).ToList()) g.Deactivated();
			foreach (var g in now.Except(active).ToList()) g.Activated();
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		/// <summary>The child at that index; a placeholder (an object the stand-in made) holds as many as asked for, as Find makes a missing path.</summary>
		public Transform GetChild(int index)
		{
			while (index >= children.Count && gameObject.placeholder && !destroyed) GameObject.Placeholder(name + children.Count, this);
			// An index still past the end, or a negative one, throws the list's
			// ArgumentOutOfRangeException, where Unity throws a UnityException.
			return children[index];
		}
		/// <summary>
		/// A root object always reports index 0 here and SetSiblingIndex leaves it alone, while
		/// Unity keeps an order among a scene's root objects.
		/// </summary>
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

		public void SetSiblingIndex(int index)
		{
			if (_parent == null) return;
			var list = _parent.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null, true); }

		public bool IsChildOf(Transform p)
		{
			for (var t = this; t != null; t = t._parent) if (t == p) return true;
			return false;
		}

		/// <summary>The child at that path of names, searched among inactive children too. Under a placeholder
		/// (an object of a scene or a prefab that the stand-in made) the missing objects of the path are made.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (var part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				var next = part == ".." ? t._parent : t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (next == null && part != ".." && t.gameObject.placeholder && !t.destroyed) next = GameObject.Placeholder(part, t).transform;
				if ((t = next) == null) return null;
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		/// <summary>
		/// Multiplies scales axis by axis and ignores rotation, while Unity derives it from the
		/// world matrix, so rotated parents give a different result there.
		/// </summary>
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return _parent == null ? v : _parent.TransformPoint(v);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = _parent == null ? p : _parent.InverseTransformPoint(p);
			v = Quaternion.Inverse(localRotation) * (v - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 TransformVector(Vector3 v) { return TransformPoint(v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 v) { return InverseTransformPoint(v) - InverseTransformPoint(Vector3.zero); }

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo) { position += relativeTo == null ? translation : relativeTo.TransformDirection(translation); }

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			var q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotation * q;
			else rotation = q * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				Vector3 x = InverseTransformVector(Vector3.right), y = InverseTransformVector(Vector3.up), z = InverseTransformVector(Vector3.forward), t = InverseTransformPoint(Vector3.zero);
				// Only the upper three rows are set here, while Unity's matrix also has a bottom
				// row of 0, 0, 0, 1.
				return new Matrix4x4 { m00 = x.x, m10 = x.y, m20 = x.z, m01 = y.x, m11 = y.y, m21 = y.z, m02 = z.x, m12 = z.y, m22 = z.z, m03 = t.x, m13 = t.y, m23 = t.z };
			}
		}
	}

	public enum Space { World = 0, Self = 1 }
}
