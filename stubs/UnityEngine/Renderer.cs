// Stand-in for UnityEngine.Renderer: keeps what the code sets and reads back; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Bounds bounds { get; set; }
		public int sortingOrder { get; set; }
	}
}
