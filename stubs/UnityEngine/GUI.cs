// Stand-in for UnityEngine.GUI, the engine's immediate-mode controls: nothing is drawn and no
// pointer reaches it, so buttons stay unpressed.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button(Rect position, string text) { return false; }
	}
}
