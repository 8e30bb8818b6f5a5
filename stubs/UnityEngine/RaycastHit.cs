// Stand-in for UnityEngine.RaycastHit: where a ray hit a collider (no physics runs, so nothing fills it).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}
}
