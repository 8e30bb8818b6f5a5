// Stand-in for UnityEngine.Resources: the build ships no assets but text files; Load finds a text
// asset in the Resources folder beside the program (Resources/<path>.txt, .json or .bytes), else nothing.
using System;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			foreach (var extension in new[] { ".txt", ".json", ".bytes" })
			{
				string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (System.IO.File.Exists(file)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = System.IO.Path.GetFileName(path) };
			}
			return null;
		}
		public static Object Load(string path, Type systemTypeInstance) { var o = Load(path); return systemTypeInstance.IsInstanceOfType(o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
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
