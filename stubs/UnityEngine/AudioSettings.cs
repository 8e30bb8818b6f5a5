// Stand-in for UnityEngine.AudioSettings: the audio clock follows the engine's unscaled time.
namespace UnityEngine
{
	public static class AudioSettings
	{
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get { return 44100; } }
	}
}
