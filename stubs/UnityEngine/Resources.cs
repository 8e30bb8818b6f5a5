// Stand-in for UnityEngine.Resources: the build ships no assets but text files; Load finds a text
// asset in the Resources folder beside the program (Resources/<path>.txt, .json or .bytes). A prefab
// (a GameObject) that is not there is a placeholder prefab named after the path's last part, the same one
// for the same path, holding what the code asks of it (see GameObject); other assets are not there.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (var extension in new[] { ".txt", ".json", ".bytes" })
				{
					string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
					if (System.IO.File.Exists(file)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
				}
			if (!systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return null;
			GameObject prefab;
			if (!prefabs.TryGetValue(path, out prefab) || prefab == null)
				prefabs[path] = prefab = GameObject.Placeholder(path.Substring(path.LastIndexOf('/') + 1), null);
			return prefab;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }

		/// <summary>Every live object of the type, inactive ones included.</summary>
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return EngineLoop.LiveObjects().ToArray();
			return EngineLoop.LiveObjects().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
		public static void UnloadAsset(Object assetToUnload) { }
	}
}
