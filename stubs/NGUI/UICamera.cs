// Stand-in for NGUI's UICamera: the UI's event system. With no screen, it keeps the current camera and touch
// that the code reads, and Notify sends an event message (OnClick, OnPress, ...) to an object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public int clickCount;
	}

	public static List<UICamera> list = new List<UICamera>();
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;
	public static bool isDragging;

	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;
	public float dragThreshold = 4f;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	public static Camera mainCamera
	{
		get { return list.Count > 0 ? list[0].cachedCamera : null; }
	}

	public static bool inputHasFocus { get { return UIInput.selection != null; } }

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	protected virtual void OnEnable() { list.Add(this); }
	protected virtual void OnDisable() { list.Remove(this); }
}
