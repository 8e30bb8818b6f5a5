// Stand-in for UnityEngine.AudioConfiguration: the audio output's settings.
namespace UnityEngine
{
	public struct AudioConfiguration
	{
		public int sampleRate;
		public int dspBufferSize;
	}
}
