// Stand-in for UnityEngine.Input: no device is read; the state is what the Simulate* calls set
// (a test's or the start's), and the Down/Up edges last for the frame after they are set.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<int> buttons = new HashSet<int>();
		static readonly Dictionary<int, int> buttonDown = new Dictionary<int, int>(), buttonUp = new Dictionary<int, int>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly Dictionary<KeyCode, int> keyDown = new Dictionary<KeyCode, int>(), keyUp = new Dictionary<KeyCode, int>();
		static readonly List<Touch> touches = new List<Touch>();

		public static Vector3 mousePosition { get; private set; }
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 acceleration { get; set; }
		public static bool anyKey { get { return keys.Count > 0 || buttons.Count > 0; } }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		static bool Edge<T>(Dictionary<T, int> edges, T key) { int f; return edges.TryGetValue(key, out f) && f == Time.frameCount; }

		public static bool GetMouseButton(int button) { return buttons.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return Edge(buttonDown, button); }
		public static bool GetMouseButtonUp(int button) { return Edge(buttonUp, button); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Edge(keyDown, key); }
		public static bool GetKeyUp(KeyCode key) { return Edge(keyUp, key); }
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>Moves the pointer; a pressed button drags it.</summary>
		public static void SimulateMouseMove(Vector3 position) { mousePosition = position; }

		/// <summary>Presses or releases a mouse button at the pointer, seen as Down or Up in the next frame.</summary>
		public static void SimulateMouseButton(int button, bool pressed)
		{
			int next = Time.frameCount + 1;
			if (pressed && buttons.Add(button)) buttonDown[button] = next;
			if (!pressed && buttons.Remove(button)) buttonUp[button] = next;
		}

		/// <summary>Presses or releases a key, seen as Down or Up in the next frame.</summary>
		public static void SimulateKey(KeyCode key, bool pressed)
		{
			int next = Time.frameCount + 1;
			if (pressed && keys.Add(key)) keyDown[key] = next;
			if (!pressed && keys.Remove(key)) keyUp[key] = next;
		}

		/// <summary>Sets the touches of the next frames.</summary>
		public static void SimulateTouches(params Touch[] current) { touches.Clear(); touches.AddRange(current); }
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
