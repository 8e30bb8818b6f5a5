// Stand-in for UnityEngine.AudioSource: keeps its clip and settings and plays the clip's length on the
// engine's unscaled clock, so time and isPlaying read back as they would; makes no sound.
namespace UnityEngine
{
	/// <summary>
	/// Time is derived from when play started: with pitch 2, 1.5 s of clock gives 3 s, which wraps
	/// by the clip length when looping. Unlike Unity, PlayOneShot does nothing.
	/// </summary>
	public class AudioSource : Behaviour
	{
		bool playing;
		float startedAt;
		float timeAtStart;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		float Length { get { return clip != null ? clip.length : 0f; } }

		public float time
		{
			get
			{
				if (!playing) return timeAtStart;
				float t = timeAtStart + Mathf.Max(0f, Time.unscaledTime - startedAt) * pitch;
				return loop && Length > 0f ? t % Length : Mathf.Min(t, Length);
			}
			set { timeAtStart = value; startedAt = Time.unscaledTime; }
		}

		public int timeSamples
		{
			get { return clip != null ? (int)(time * clip.frequency) : 0; }
			set { time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }
		}

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || timeAtStart + (Time.unscaledTime - startedAt) * pitch < Length); }
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay) { playing = true; timeAtStart = 0f; startedAt = Time.unscaledTime + delay; }
		public void PlayScheduled(double dspTime) { PlayDelayed((float)(dspTime - AudioSettings.dspTime)); }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { playing = false; timeAtStart = 0f; }
		public void Pause() { if (playing) { timeAtStart = time; playing = false; } }
		public void UnPause() { if (!playing) { playing = true; startedAt = Time.unscaledTime; } }
	}
}
