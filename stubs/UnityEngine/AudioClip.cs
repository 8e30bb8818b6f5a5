// Stand-in for UnityEngine.AudioClip: a sound's length and format, with the samples a created clip
// reads through its callback; plays nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public delegate void PCMReaderCallback(float[] data);
		public delegate void PCMSetPositionCallback(int position);

		PCMReaderCallback reader;

		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; } = 44100;
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return Create(name, lengthSamples, channels, frequency, false, stream, null, null); }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, reader = pcmreadercallback };
		}

		/// <summary>Fills data from the clip's reader callback, when it has one.</summary>
		public bool GetData(float[] data, int offsetSamples)
		{
			if (reader == null) return false;
			reader(data);
			return true;
		}
	}
}
