// Stand-in for UnityEngine.Handheld: the device's vibration; there is no device, so it does nothing.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}
}
