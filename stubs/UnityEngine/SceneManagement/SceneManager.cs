// Stand-in for UnityEngine.SceneManagement: which scene each object belongs to. Loading scenes by
// name comes with the scene framework.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal static int activeHandle = 1;
		public static Scene GetActiveScene() { return new Scene(activeHandle); }
	}

	public struct Scene
	{
		readonly int handle;
		internal Scene(int handle) { this.handle = handle; }
		public int buildIndex { get { return handle - 1; } }
		public bool IsValid() { return handle != 0; }
		public override int GetHashCode() { return handle; }
		public override bool Equals(object other) { return other is Scene s && s.handle == handle; }
		public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
		public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
	}

	public enum LoadSceneMode { Single = 0, Additive = 1 }
}
