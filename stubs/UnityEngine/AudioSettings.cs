// Stand-in for UnityEngine.AudioSettings: the audio clock follows the engine's unscaled time; the output's
// configuration is kept (no sound is played).
namespace UnityEngine
{
	public static class AudioSettings
	{
		public static double dspTime { get { return Time.unscaledTime; } }
		public static int outputSampleRate { get { return 44100; } }

		static AudioConfiguration configuration = new AudioConfiguration { sampleRate = 44100, dspBufferSize = 1024 };

		public static AudioConfiguration GetConfiguration() { return configuration; }
		public static bool Reset(AudioConfiguration config) { configuration = config; return true; }
	}
}
