// Stand-in for UnityEngine.Animation (the legacy animation component): keeps its clips and states and
// plays them on the engine's clock (a state plays for its clip's length unless it loops); moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps states by name and times them on Time.time, but no pose is ever applied. Sample does
	/// nothing, and CrossFade and Blend start the state at once, ignoring fade length and target
	/// weight, unlike Unity, which fades weights over time.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();

		// Serialized, so that the animation of a scene's or prefab's object holds its (blank) clip.
		[SerializeField] AnimationClip m_Animation;
		public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				foreach (var s in states) if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying { get { foreach (var s in states) if (s.IsPlaying) return true; return false; } }
		public bool IsPlaying(string name) { var s = this[name]; return s != null && s.IsPlaying; }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			states.Add(new AnimationState(clip, newName));
		}

		public void RemoveClip(string clipName) { states.RemoveAll(s => s.name == clipName); }
		public AnimationClip GetClip(string name) { var s = this[name]; return s != null ? s.clip : null; }
		public int GetClipCount() { return states.Count; }

		public bool Play() { return clip != null && Play(clip.name); }
		/// <summary>
		/// The PlayMode is ignored here, unlike Unity's Play(PlayMode), which uses it.
		/// </summary>
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			var s = this[animation];
			if (s == null) return false;
			foreach (var o in states) if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Halt();
			s.Start();
			return true;
		}

		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { var s = this[animation]; if (s != null) s.Start(); }

		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
		{
			var s = this[animation];
			if (s == null) return null;
			float wait = 0f;
			if (queue == QueueMode.CompleteOthers) foreach (var o in states) if (o != s && o.IsPlaying) wait = Mathf.Max(wait, o.Remaining);
			s.Start(wait);
			return s;
		}

		public void Stop() { foreach (var s in states) s.Halt(); }
		public void Stop(string name) { var s = this[name]; if (s != null) s.Halt(); }
		public void Rewind() { foreach (var s in states) s.time = 0f; }
		public void Rewind(string name) { var s = this[name]; if (s != null) s.time = 0f; }
		public void Sample() { }

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
	}
}
