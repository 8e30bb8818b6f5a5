// Stand-in for UnityEngine.Resources: the build ships no assets but text files; Load finds a text
// asset in the Resources folder beside the program (Resources/<path>.txt, .json or .bytes). A prefab
// (a GameObject) that is not there is a placeholder prefab named after the path's last part, the same one
// for the same path, holding the script of its name and what the code asks of it (see GameObject); other
// assets are not there.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, string> scripts = new Dictionary<string, string>
		{
			{ "SBM_RingObj", "RingExObj" }, { "SBM_RingPlayerObj", "RingPlayerExObj" }, { "SBM_RingKizuna", "RingKizunaObj" }, { "SBM_RingKizunaPVP", "RingKizunaObjPvP" },
			{ "SBM_HitCount", "HitCnt" }, { "SBM_TurnDisp", "Turn" }, { "SBM_RingTarget", "TargetAim*20" },
			{ "SBM_DropItems", "DropItemManager" }, { "SBM_OverBody", "OverBodyEffect" }, { "SBM_KinkotsuMan", "PvPGimicKinkotsuMan" }, { "SBM_TurnNextCntDisp", "TurnNextCnt" },
			{ "OverReadyFightAnimation", "OverReadyFight" },
		};

		/// <summary>With no type asked, a missing asset is a placeholder prefab only in the folders that hold the
		/// battle's prefabs and effects (GAME/, a Module, Prefabs or Effect folder): the code casts what other folders
		/// give to the texture or clip they hold.</summary>
		public static Object Load(string path)
		{
			string folder = path.Contains("/") ? path.Substring(0, path.LastIndexOf('/')) : "";
			bool prefabs = path.StartsWith("GAME/") || folder.Contains("Module") || folder.Contains("Prefabs") || folder.Contains("Effect");
			return Load(path, prefabs ? typeof(Object) : typeof(TextAsset));
		}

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
			{
				string name = path.Substring(path.LastIndexOf('/') + 1);
				prefabs[path] = prefab = GameObject.Placeholder(name, null);
				// The prefab holds the script it is named after (past a prefix such as "SBM_"), or the one its name
				// shortens, which its manager counts; "Script*N" is N children holding it (the ring's twenty aim cursors).
				string script;
				if (!scripts.TryGetValue(name, out script)) script = name.Substring(name.IndexOf('_') + 1);
				int copies = script.Contains("*") ? int.Parse(script.Substring(script.IndexOf('*') + 1)) : 0;
				script = script.Split('*')[0];
				var type = SceneManagement.SceneManager.RootType(script);
				if (type != null && typeof(MonoBehaviour).IsAssignableFrom(type) && copies == 0) prefab.GetComponent(type);
				for (int i = 0; type != null && i < copies; i++) GameObject.Placeholder(script + i, prefab.transform).GetComponent(type);
			}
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
