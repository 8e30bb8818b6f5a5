// Stand-in for UnityEngine.GUILayoutOption: a layout hint that nothing reads, since nothing is drawn.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
	}
}
