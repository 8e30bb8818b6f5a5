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

		/// <summary>A screen point (pixels, z the distance in front of the camera) in world space, by the camera's projection.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float w = Screen.width * rect.width, h = Screen.height * rect.height;
			float vx = (position.x - Screen.width * rect.x) / w * 2f - 1f, vy = (position.y - Screen.height * rect.y) / h * 2f - 1f;
			float halfH = orthographic ? orthographicSize : position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return transform.position + transform.rotation * new Vector3(vx * halfH * w / h, vy * halfH, position.z);
		}

		/// <summary>A screen point (pixels) as a fraction of the camera's rect; z is kept.</summary>
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x - Screen.width * rect.x) / (Screen.width * rect.width), (position.y - Screen.height * rect.y) / (Screen.height * rect.height), position.z);
		}
	}
}
