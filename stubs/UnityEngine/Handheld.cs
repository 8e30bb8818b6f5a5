// Stand-in for UnityEngine.Handheld: the device's vibration; there is no device, so it does nothing.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
		}

		// No device plays the movie: it returns at once, as if the movie had ended.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return false;
		}
	}
}
