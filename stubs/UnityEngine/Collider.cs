// Stand-in for UnityEngine.Collider: a component that can be switched on and off; no physics runs.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}
}
