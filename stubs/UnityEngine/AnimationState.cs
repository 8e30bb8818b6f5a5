// Stand-in for UnityEngine.AnimationState: one clip's play state in an Animation, timed on the engine's clock.
namespace UnityEngine
{
	/// <summary>
	/// Time is worked out from Time.time and speed each time it is read, not advanced every frame.
	/// Weight and blendMode are only kept, since no pose is applied.
	/// </summary>
	public class AnimationState
	{
		bool playing;
		float startedAt;
		float timeAtStart;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			if (clip != null) wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get { return IsPlaying; } set { if (value) Start(); else Halt(); } }
		public float weight { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float time
		{
			get { return playing ? timeAtStart + (Time.time - startedAt) * speed : timeAtStart; }
			set { timeAtStart = value; startedAt = Time.time; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 1f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}

		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; } }

		internal bool IsPlaying
		{
			get { return playing && Time.time >= startedAt && (Loops || speed == 0f || (speed > 0f ? time < length : time > 0f)); }
		}

		internal float Remaining { get { return speed > 0f ? (length - time) / speed : 0f; } }

		internal void Start(float delay = 0f)
		{
			if (speed < 0f && timeAtStart <= 0f) timeAtStart = length;
			else if (!playing) timeAtStart = speed < 0f ? length : 0f;
			startedAt = Time.time + delay;
			playing = true;
		}

		internal void Halt()
		{
			playing = false;
			timeAtStart = 0f;
		}
	}
}
