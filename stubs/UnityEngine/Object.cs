// Stand-in for UnityEngine.Object: the engine's base of every scene object and asset. A destroyed
// object compares equal to null, as the engine's objects do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId = 1;
		readonly int instanceId = nextInstanceId++;
		internal bool destroyed;
		string _name;

		public virtual string name
		{
			get { return _name ?? ""; }
			set { _name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other)
		{
			if (other == null) return IsNull(this);
			var o = other as Object;
			return !ReferenceEquals(o, null) && this == o;
		}

		public override int GetHashCode() { return instanceId; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Destroyed at the end of the running frame, or at once outside a frame.</summary>
		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t > 0f) { EngineLoop.DestroyLater(obj, Time.time + t); return; }
			if (EngineLoop.InFrame) EngineLoop.DestroyAtEndOfFrame(obj);
			else obj.DestroyNow();
		}

		public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) obj.DestroyNow(); }

		/// <summary>
		/// The flag is ignored, so any object is destroyed at once. The engine refuses to destroy
		/// an asset unless the flag is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

		public static void DestroyObject(Object obj) { Destroy(obj); }

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			// As the engine has it, only a root object (or a component on one) is kept; below a root the call does nothing.
			var go = target as GameObject ?? (target as Component)?.gameObject;
			// The engine also logs a warning when the target is not on a root object; here nothing
			// is logged.
			if (go != null && go.transform.parent == null) go.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
		{
			var copy = Instantiate(original);
			GameObjectOf(copy)?.transform.SetParent(parent, worldPositionStays);
			return copy;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var copy = Instantiate(original);
			var go = GameObjectOf(copy);
			if (go != null) { go.transform.position = position; go.transform.rotation = rotation; }
			return copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate<Object>(original, position, rotation);
		}

		/// <summary>Copies a GameObject with its components and children; a component copies its GameObject.</summary>
		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return go.CloneTree(null);
			if (original is Component c)
			{
				var clone = c.gameObject.CloneTree(null);
				int index = c.gameObject.components.IndexOf(c);
				return clone.components[index];
			}
			// MemberwiseClone copies the readonly instanceId as well. Such a copy therefore shares
			// GetInstanceID and GetHashCode with its original, while the engine gives every new
			// object its own id. Its reference fields point to the same objects as the original's.
			var copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject GameObjectOf(Object o) { return o as GameObject ?? (o as Component)?.gameObject; }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		/// <summary>Active, loaded objects of the type, as the engine finds them.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type))
				return EngineLoop.LiveObjects().Where(g => g.activeInHierarchy).ToArray();
			var list = new List<Object>();
			foreach (var g in EngineLoop.LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.components)
					if (!IsNull(c) && type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
}
