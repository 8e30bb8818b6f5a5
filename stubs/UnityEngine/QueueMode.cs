// Stand-in for UnityEngine.QueueMode: when Animation.PlayQueued starts its state.
namespace UnityEngine
{
	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}
}
