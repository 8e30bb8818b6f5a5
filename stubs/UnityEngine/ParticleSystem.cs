// Stand-in for UnityEngine.ParticleSystem: keeps the settings and the play state the code reads back,
// and counts emitted particles over their lifetime on the engine's clock; draws nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing, paused;
		float playStart;
		float emittedAt;
		int emitted;

		public float startLifetime { get; set; } = 5f;
		public float startSpeed { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startDelay { get; set; }
		public float startRotation { get; set; }
		public Color startColor { get; set; } = Color.white;
		public float gravityModifier { get; set; }
		public float playbackSpeed { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public float time { get; set; }

		public bool isPlaying { get { return playing && !paused && (loop || Time.time - playStart < startDelay + duration); } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !isPlaying && !paused; } }

		/// <summary>Particles given out by Emit that are still within their lifetime.</summary>
		public int particleCount { get { return Time.time - emittedAt < startLifetime ? emitted : 0; } }

		public EmissionModule emission { get { return new EmissionModule(this); } }
		internal bool emissionEnabled = true;

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return isPlaying || particleCount > 0 || (playing && Time.time - playStart < startDelay + duration + startLifetime); }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			if (!paused) playStart = Time.time;
			playing = true; paused = false;
			if (withChildren) foreach (var ps in Children()) ps.Play(false);
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			playing = paused = false;
			if (withChildren) foreach (var ps in Children()) ps.Stop(false);
		}

		public void Pause() { Pause(true); }
		public void Pause(bool withChildren)
		{
			if (playing) paused = true;
			if (withChildren) foreach (var ps in Children()) ps.Pause(false);
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			emitted = 0;
			if (withChildren) foreach (var ps in Children()) ps.Clear(false);
		}

		/// <summary>
		/// Playing adds no particles here, unlike the engine, which emits at the rate while
		/// playing. All particles share the lifetime of the last Emit: with startLifetime 5,
		/// Emit(3) at time 0 and Emit(2) at time 4 count 5 until time 9.
		/// </summary>
		public void Emit(int count)
		{
			if (Time.time - emittedAt >= startLifetime) emitted = 0;
			emitted = Mathf.Min(emitted + count, maxParticles);
			emittedAt = Time.time;
		}

		public void Simulate(float t) { Simulate(t, true, true); }
		public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true); }
		/// <summary>
		/// Only the time property moves; no particles are simulated, unlike the engine.
		/// </summary>
		public void Simulate(float t, bool withChildren, bool restart)
		{
			time = restart ? t : time + t;
			if (withChildren) foreach (var ps in Children()) ps.Simulate(t, false, restart);
		}

		System.Collections.Generic.IEnumerable<ParticleSystem> Children()
		{
			foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) if (ps != this) yield return ps;
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
			public MinMaxCurve rate { get { return new MinMaxCurve(system.emissionRate); } set { system.emissionRate = value.constant; } }
		}

		/// <summary>A value that a module reads over a system's life; here only a constant.</summary>
		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
		}
	}
}
