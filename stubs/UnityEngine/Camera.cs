// Stand-in for UnityEngine.Camera: keeps the settings the code reads back; renders nothing.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get { foreach (Camera c in FindObjectsOfType(typeof(Camera))) if (c.tag == "MainCamera") return c; return null; } }
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
}
