// The first scene, as the engine would load it from the scene file: the objects it holds, each
// with its components, created in order and then woken.
using System;
using UnityEngine;

public static class FirstScene
{
	/// <summary>Prints each scene and object as it is loaded.</summary>
	public static Action<string> Print = Console.WriteLine;

	/// <summary>
	/// The legacy first scene: a root object holding MainSystem, with the cameras that MainSystem
	/// looks up under UIManager.
	/// </summary>
	public static GameObject Load()
	{
		Print("scene MainSystem");
		var root = Create("MainSystem", null);
		var ui = Create("UIManager", root.transform);
		Create("CameraMain", ui.transform).AddComponent<Camera>().tag = "MainCamera";
		Create("CameraRing", ui.transform).AddComponent<Camera>();
		// The scene's components wake once the whole tree stands, as when a scene file is read.
		root.SetActive(false);
		root.AddComponent<MainSystem>();
		root.SetActive(true);
		Print("object MainSystem [MainSystem]");
		return root;
	}

	static GameObject Create(string name, Transform parent)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
			Print("object " + Path(go.transform));
		}
		return go;
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}
}
