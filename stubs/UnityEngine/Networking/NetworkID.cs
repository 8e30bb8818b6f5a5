// Stand-in for UnityEngine.Networking.Types: an id of the engine's matchmaking networks.
namespace UnityEngine.Networking.Types
{
	public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}
