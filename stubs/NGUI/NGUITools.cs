// Stand-in for NGUI's NGUITools: helpers over the engine's objects (children, layers, widgets, colliders).
using UnityEngine;

public static class NGUITools
{
	/// <summary>A new empty child of the parent, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, true); }

	public static GameObject AddChild(GameObject parent, bool undo)
	{
		var go = new GameObject();
		if (parent != null) Attach(parent, go);
		return go;
	}

	/// <summary>A copy of the prefab as a child of the parent, its local place and scale reset, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab);
		if (go != null && parent != null) Attach(parent, go);
		return go;
	}

	static void Attach(GameObject parent, GameObject go)
	{
		var t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		var go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>A new widget child, drawn above the widgets already under the object.</summary>
	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = CalculateNextDepth(go);
		var widget = AddChild<T>(go);
		widget.width = 100;
		widget.height = 100;
		widget.depth = depth;
		return widget;
	}

	public static UISprite AddSprite(GameObject go, UIAtlas atlas, string spriteName)
	{
		var sprite = AddWidget<UISprite>(go);
		sprite.type = UIBasicSprite.Type.Simple;
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static int CalculateNextDepth(GameObject go)
	{
		int depth = -1;
		foreach (var w in go.GetComponentsInChildren<UIWidget>()) depth = Mathf.Max(depth, w.depth);
		return depth + 1;
	}

	/// <summary>Adds (or fits) a box collider to the widget's rectangle.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		var w = go.GetComponent<UIWidget>();
		if (w != null)
		{
			w.autoResizeBoxCollider = true;
			w.ResizeCollider();
		}
		return box;
	}

	public static T AddMissingComponent<T>(GameObject go) where T : Component
	{
		var comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
	public static T FindInParents<T>(Transform trans) where T : Component { return trans == null ? null : trans.GetComponentInParent<T>(); }

	/// <summary>Puts the object and everything under it on the layer.</summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
	}

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static void SetActive(GameObject go, bool state, bool compatibilityMode) { SetActive(go, state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		foreach (Transform child in go.transform) child.gameObject.SetActive(state);
	}

	/// <summary>Destroys the object; a game object is first taken out of its parent, as NGUI does.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		var go = obj as GameObject;
		if (go != null) go.transform.SetParent(null);
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (var c in UICamera.list)
		{
			var cam = c.cachedCamera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		return Camera.main;
	}

	public static void MarkParentAsChanged(GameObject go) { foreach (var w in go.GetComponentsInChildren<UIWidget>()) w.ParentHasChanged(); }

	public static Vector2 screenSize { get { return new Vector2(Screen.width, Screen.height); } }
}
