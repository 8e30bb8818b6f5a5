// Stand-in for UnityEngine.GameObject: a named node that holds components, with an active flag that
// its children inherit. It draws nothing. An object that the stand-in made in place of a scene's or a
// prefab's object (a placeholder) holds what the asset file would have held: GetComponent of a concrete
// component it lacks adds it, filled as a scene's reading fills serialized fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool _activeSelf = true;
		internal bool dontDestroyOnLoad;
		internal int sceneHandle;
		/// <summary>Made by the stand-in for an object of a scene or a prefab that the build does not ship.</summary>
		internal bool placeholder;
		/// <summary>A placeholder prefab: an asset outside the scene, whose scripts do not run until it is copied.</summary>
		internal bool asset;
		/// <summary>How many serialized references deep the stand-in made this placeholder; it fills references only a few deep.</summary>
		internal int placeholderDepth;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			sceneHandle = SceneManagement.SceneManager.activeHandle;
			AddComponentInternal(typeof(Transform));
			EngineLoop.Register(this);
			foreach (var t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public SceneManagement.Scene scene { get { return new SceneManagement.Scene(sceneHandle); } }

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (var t = transform; t != null; t = t.parent)
					if (!t.gameObject._activeSelf || t.gameObject.asset) return false;
				return true;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value || destroyed) return;
			var before = AllInTree(this).Where(g => g.activeInHierarchy).ToList();
			_activeSelf = value;
			if (value)
			{
				foreach (var g in AllInTree(this).Where(g => g.activeInHierarchy && !before.Contains(g)).ToList())
					g.Activated();
			}
			else
			{
				foreach (var g in before) g.Deactivated();
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (var g in AllInTree(this).ToList()) g.SetActive(state);
		}

		internal static IEnumerable<GameObject> AllInTree(GameObject root)
		{
			yield return root;
			foreach (Transform child in root.transform.children.ToList())
				foreach (var g in AllInTree(child.gameObject)) yield return g;
		}

		internal void Activated()
		{
			foreach (var c in components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) mb.OnActivated();
		}

		internal void Deactivated()
		{
			foreach (var c in components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) mb.OnDeactivated();
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					// On a placeholder, a required component is held as the asset file holds it (a list's scroll view, its bars).
					if (t != null && FindComponent(t) == null && (!placeholder || AddPlaceholderComponent(t) == null)) AddComponent(t);
			var c = AddComponentInternal(componentType);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.OnActivated();
			return c;
		}

		/// <summary>A placeholder object of that name under the parent (a prefab when the parent is null).</summary>
		internal static GameObject Placeholder(string name, Transform parent)
		{
			var go = new GameObject(name) { placeholder = true, asset = parent == null, placeholderDepth = parent == null ? 0 : parent.gameObject.placeholderDepth };
			if (parent != null) go.transform.SetParent(parent, false);
			if (go.transform.root.gameObject.asset) EngineLoop.Unregister(go);
			return go;
		}

		/// <summary>On a placeholder, a component it lacks is added as the asset file would have held it, its
		/// serialized fields filled before Awake; the engine's base classes, other abstract types and interfaces are not.</summary>
		Component AddPlaceholderComponent(Type type)
		{
			// An abstract script asked of a placeholder (a tween) is one of its scripts.
			if (type.IsAbstract && typeof(MonoBehaviour).IsAssignableFrom(type)) type = SceneManagement.SceneManager.Concrete(type, type) ?? type;
			if (!placeholder || destroyed || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters
				|| type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour) || !typeof(Component).IsAssignableFrom(type)) return null;
			// A game script that an object above holds (the list that a list item looks for upwards) is that one's.
			var rootScript = transform.root.gameObject.components.OfType<MonoBehaviour>().FirstOrDefault();
			for (var p = transform.parent; rootScript != null && type.Assembly == rootScript.GetType().Assembly && p != null; p = p.parent)
				if (p.gameObject.FindComponent(type) != null) return null;
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && FindComponent(t) == null) AddPlaceholderComponent(t);
			var c = AddComponentInternal(type);
			SceneManagement.SceneManager.SetSerializedDefaults(c, placeholderDepth);
			if (c is MonoBehaviour mb && activeInHierarchy) mb.OnActivated();
			return c;
		}

		Component AddComponentInternal(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) { return FindComponent(type) ?? AddPlaceholderComponent(type); }

		internal Component FindComponent(Type type)
		{
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (var c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }

		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		/// <summary>On a placeholder whose tree lacks one, the component is on the object itself, as GetComponent has it.</summary>
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			return GetComponentsInChildren(type, includeInactive).FirstOrDefault() ?? AddPlaceholderComponent(type);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return AllInTree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

		public Component GetComponentInParent(Type type)
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.FindComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
		{
			var list = new List<Component>();
			for (var t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents(type));
			return list.ToArray();
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the method of that name on every MonoBehaviour of this object.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToList())
				if (c is MonoBehaviour mb && !mb.destroyed) received |= mb.CallMessage(methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (var t = transform; t != null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		/// <summary>Calls the method on every active object of this tree.</summary>
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			foreach (var g in AllInTree(this).Where(g => g.activeInHierarchy).ToList())
				g.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>The active object of that name, or of that path: from a root when it starts with '/', else from any
		/// object, as the engine finds it (objects that the path names are found, not made).</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split('/');
				foreach (var g in EngineLoop.LiveObjects())
					if ((g.transform.parent == null || !name.StartsWith("/")) && g.name == parts[0] && g.activeInHierarchy)
					{
						var t = g.transform;
						for (int i = 1; t != null && i < parts.Length; i++) t = t.children.FirstOrDefault(c => c.name == parts[i]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return EngineLoop.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.LiveObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }

		internal GameObject CloneTree(Transform parent)
		{
			var map = new Dictionary<Component, Component>();
			var copy = CloneNodes(parent, map);
			foreach (var pair in map)
				if (!(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, transform, copy.transform);
			copy._activeSelf = _activeSelf;
			if (copy.activeInHierarchy)
				foreach (var g in AllInTree(copy).Where(g => g.activeInHierarchy).ToList()) g.Activated();
			return copy;
		}

		GameObject CloneNodes(Transform parent, Dictionary<Component, Component> map)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name);
			copy._activeSelf = parent == null ? false : _activeSelf;
			copy.tag = tag; copy.layer = layer; copy.placeholder = placeholder; copy.placeholderDepth = placeholderDepth;
			copy.transform.CopyLocal(transform);
			if (parent != null) copy.transform.SetParent(parent, false);
			map[transform] = copy.transform;
			foreach (var c in components.Skip(1))
				if (!c.destroyed) map[c] = copy.AddComponentInternal(c.GetType());
			foreach (Transform child in transform.children.ToList()) child.gameObject.CloneNodes(copy.transform, map);
			return copy;
		}

		/// <summary>Copies the fields a scene would serialize; references inside the copied tree point at the copies.</summary>
		static void CopyFields(Component from, Component to, Transform fromRoot, Transform toRoot)
		{
			for (var type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
			{
				if (type == typeof(MonoBehaviour)) continue;
				foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					// A game script's copy has only its serialized fields copied; the others keep what its constructor
					// gave (a list of its own), as the engine's copy of a prefab has them.
					if (type.Assembly.GetName().Name == "Game" && (f.IsNotSerialized || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
					var value = f.GetValue(from);
					if (value is Component rc && !rc.destroyed && rc.transform.IsChildOf(fromRoot))
						value = Remap(rc, fromRoot, toRoot);
					else if (value is GameObject rg && !rg.destroyed && rg.transform.IsChildOf(fromRoot))
						value = ((Transform)Remap(rg.transform, fromRoot, toRoot))?.gameObject;
					f.SetValue(to, value);
				}
			}
		}

		static Component Remap(Component c, Transform fromRoot, Transform toRoot)
		{
			var path = new List<int>();
			for (var t = c.transform; t != fromRoot; t = t.parent) path.Insert(0, t.GetSiblingIndex());
			var target = toRoot;
			foreach (var i in path) target = target.GetChild(i);
			if (c is Transform) return target;
			int index = c.gameObject.components.IndexOf(c);
			return index < target.gameObject.components.Count ? target.gameObject.components[index] : null;
		}

		internal override void DestroyNow()
		{
			if (destroyed) return;
			if (activeInHierarchy) Deactivated();
			foreach (Transform child in transform.children.ToList()) child.gameObject.DestroyNow();
			foreach (var c in components.ToList())
				if (c is MonoBehaviour mb) mb.DestroyedWithObject();
			foreach (var c in components) c.destroyed = true;
			if (transform.parent != null) transform.parent.children.Remove(transform);
			destroyed = true;
			EngineLoop.Unregister(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
}
