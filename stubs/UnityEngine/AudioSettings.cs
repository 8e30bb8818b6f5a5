// Stand-in for UnityEngine.AudioSettings: the audio output's configuration and clock (the frame clock; no
// sound is played).
namespace UnityEngine
{
	public static class AudioSettings
	{
		static AudioConfiguration configuration = new AudioConfiguration { sampleRate = 48000, dspBufferSize = 1024 };

		public static double dspTime { get { return Time.unscaledTime; } }
		public static AudioConfiguration GetConfiguration() { return configuration; }
		public static bool Reset(AudioConfiguration config) { configuration = config; return true; }
	}
}
