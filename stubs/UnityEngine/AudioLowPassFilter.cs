// Stand-in for UnityEngine.AudioLowPassFilter: keeps its cutoff; filters nothing.
namespace UnityEngine
{
	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency { get; set; } = 5000f;
		public float lowpassResonanceQ { get; set; } = 1f;
	}
}
