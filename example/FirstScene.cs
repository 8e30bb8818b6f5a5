// The first scene, as the engine would load it from the scene file: the objects it holds, each
// with its components, created in order and then woken.
using System;
using System.Reflection;
using UnityEngine;

public static class FirstScene
{
	/// <summary>Prints each scene and object as it is loaded.</summary>
	public static Action<string> Print = Console.WriteLine;

	/// <summary>
	/// The production first scene: BaseScene's root, holding the managers that the code finds as
	/// singletons and the UI root's display adjuster. SceneManager.Init then goes on to
	/// LaunchGroupScene and its pages, which the engine loads by name.
	/// </summary>
	public static GameObject Load()
	{
		Print("scene BaseScene");
		var root = new GameObject("BaseScene");
		root.SetActive(false);
		Add(root, typeof(BaseScene), 0);
		foreach (var type in new[] { typeof(SceneManager), typeof(ShieldManager), typeof(LoadingManager),
			typeof(BackendWWWAsynchronousSender), typeof(AssetBundleManager), typeof(AssetBundleLoader), typeof(AssetBundleListLoader),
			typeof(UnityAtlasAssetBundleLoader), typeof(WebViewManager), typeof(SoundManagerUI), typeof(BaseDisplayAdjuster), typeof(BattleSessionManager),
			typeof(LineLoginManager) })
			Add(Create(type.Name, root.transform), type, 0);
		// Each shield panel holds its sprite (the spotlight shield reads them).
		foreach (var panel in root.GetComponentsInChildren<ShieldPanel>(true)) Create("sprite", panel.transform).AddComponent<UISprite>().transform.SetAsFirstSibling();
		// The scene's components wake once the whole tree stands, as when a scene file is read.
		root.SetActive(true);
		// The system dialog (the server's refusals), read as the engine reads a scene: its parts stand shown,
		// and its pop object shows and hides it.
		UnityEngine.SceneManagement.SceneManager.LoadScene(typeof(SystemMessageManager).Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
		return root;
	}

	/// <summary>Adds a component and fills the serialized references that the scene file would set:
	/// a component on the same object, else a hidden object under it that holds the referenced one
	/// (shields, spinners and the like wait hidden until the code shows them).</summary>
	static Component Add(GameObject go, Type type, int depth)
	{
		var component = go.GetComponent(type) ?? go.AddComponent(type);
		if (depth == 0) Print("object " + Path(go.transform) + " [" + type.Name + "]");
		for (var t = type; depth < 3 && t.Assembly == typeof(BaseScene).Assembly; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				var ft = f.FieldType;
				if ((f.IsPublic ? f.IsNotSerialized : f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(component) != null) continue;
				// A serialized list (the sound manager's low-pass filters) is read as an empty one.
				if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) { f.SetValue(component, Activator.CreateInstance(ft)); continue; }
				if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
				var child = go.GetComponent(ft) != null ? go : Create(f.Name, go.transform);
				f.SetValue(component, ft == typeof(GameObject) ? child : Add(child, ft, depth + 1));
				if (child != go) child.SetActive(false);
			}
		return component;
	}

	static GameObject Create(string name, Transform parent)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
