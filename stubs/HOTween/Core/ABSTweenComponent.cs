// Stand-in for HOTween's ABSTweenComponent: what tweens and sequences share. A component runs on the engine's
// frames (TweenRunner) or inside a sequence: delay, loops (restart, yoyo, incremental), time scale,
// callbacks (start, update, step complete, complete), play, pause, complete, kill, wait for completion.
using System.Collections;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent : IHOTweenComponent
	{
		internal UpdateType updateType = HOTween.defUpdateType;
		internal LoopType loopType = LoopType.Restart;
		internal float delay, delayLeft;
		internal TweenDelegate.TweenCallback onStart, onUpdate, onStepComplete, onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal Sequence owner;
		internal bool started;
		int completedLoopCount, renderedLoop = -1;
		float cycleDuration;

		public string id { get; set; } = "";
		public int intId { get; set; } = -1;
		public bool autoKillOnComplete { get; set; } = true;
		public bool enabled { get; set; } = true;
		public float timeScale { get; set; } = 1f;
		public int loops { get; set; } = 1;
		public LoopType loopsType { get { return loopType; } set { loopType = value; } }
		public float duration { get { return cycleDuration; } protected set { cycleDuration = value; } }
		public float fullDuration { get { return loops < 0 ? float.PositiveInfinity : cycleDuration * loops; } }
		public float elapsed { get; private set; }
		public float position { get { return loops < 0 || cycleDuration <= 0f ? elapsed : Mathf.Min(elapsed, fullDuration); } }
		public bool isPaused { get; internal set; }
		public bool isComplete { get; private set; }
		public bool destroyed { get; private set; }
		public bool isEmpty { get { return cycleDuration <= 0f && IsEmptyContent(); } }
		public UpdateType updateTypeOf { get { return updateType; } }

		internal virtual bool IsEmptyContent() { return false; }

		internal void TakeParms(ABSTweenComponentParms parms)
		{
			if (parms == null) return;
			updateType = parms.updateType;
			loops = parms.loops;
			loopType = parms.loopType;
			delay = delayLeft = parms.delay;
			timeScale = parms.timeScale;
			id = parms.id;
			intId = parms.intId;
			autoKillOnComplete = parms.autoKill;
			onStart = parms.onStart; onUpdate = parms.onUpdate; onStepComplete = parms.onStepComplete; onComplete = parms.onComplete;
			onCompleteWParms = parms.onCompleteWParms; onCompleteParms = parms.onCompleteParms;
			isPaused = parms.paused;
		}

		/// <summary>One of the engine's updates has passed: the delay runs out first, then the component moves on.</summary>
		internal void Advance(float deltaTime)
		{
			if (destroyed || isPaused || isComplete || !enabled) return;
			float dt = deltaTime * timeScale;
			if (delayLeft > 0f)
			{
				delayLeft -= dt;
				if (delayLeft > 0f) return;
				dt = -delayLeft;
				delayLeft = 0f;
			}
			GoTo(elapsed + dt);
		}

		/// <summary>Shows the component at the given time from its start (after its delay).</summary>
		internal void GoTo(float time)
		{
			if (destroyed) return;
			if (time < 0f)
			{
				if (started) { elapsed = 0f; isComplete = false; completedLoopCount = 0; renderedLoop = 0; Render(0f, 0, true); }
				return;
			}
			elapsed = time;
			if (!started)
			{
				started = true;
				Startup();
				Call(onStart);
				if (destroyed) return;
			}
			int loop;
			float inCycle;
			bool done = loops >= 0 && time >= fullDuration;
			if (done) { loop = Mathf.Max(loops - 1, 0); inCycle = cycleDuration; }
			else if (cycleDuration <= 0f) { loop = 0; inCycle = 0f; }
			else { loop = (int)(time / cycleDuration); inCycle = time - loop * cycleDuration; }
			if (!done && isComplete) isComplete = false;
			if (completedLoopCount > loop) completedLoopCount = loop;
			if (renderedLoop > loop) renderedLoop = loop;
			for (; renderedLoop < loop; renderedLoop++)
				if (renderedLoop >= 0) RenderAt(cycleDuration, renderedLoop);
			RenderAt(inCycle, loop);
			if (destroyed) return;
			Call(onUpdate);
			int finishedLoops = done ? Mathf.Max(loops, 1) : loop;
			while (completedLoopCount < finishedLoops && !destroyed) { completedLoopCount++; Call(onStepComplete); }
			if (done && !isComplete && !destroyed)
			{
				isComplete = true;
				Call(onComplete);
				if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(this, onCompleteParms));
				if (autoKillOnComplete && owner == null) Kill();
			}
		}

		void RenderAt(float inCycle, int loop)
		{
			bool backward = loopType == LoopType.Yoyo && loop % 2 == 1;
			Render(backward ? cycleDuration - inCycle : inCycle, loopType == LoopType.Incremental ? loop : 0, backward);
		}

		static void Call(TweenDelegate.TweenCallback callback) { if (callback != null) callback(); }

		/// <summary>Takes the values to start from, the first time the component runs.</summary>
		internal abstract void Startup();

		/// <summary>Sets what the component moves to its state at the given time of a cycle.</summary>
		internal abstract void Render(float cycleTime, int incrementalLoop, bool backward);

		internal abstract bool HasTarget(object target);

		public int completedLoops { get { return completedLoopCount; } }

		/// <summary>Whether this is running (not paused, complete or killed) and moves the target.</summary>
		public bool IsTweening(object target) { return !destroyed && !isPaused && !isComplete && HasTarget(target); }

		public void Play() { if (!destroyed) { isPaused = false; TweenRunner.Add(this); } }
		public void Pause() { isPaused = true; }
		public void Complete() { if (!destroyed && loops >= 0) { delayLeft = 0f; GoTo(fullDuration); } }
		public void Restart() { if (destroyed) return; delayLeft = delay; isPaused = false; isComplete = false; completedLoopCount = 0; renderedLoop = -1; GoTo(0f); TweenRunner.Add(this); }
		public void Rewind() { if (destroyed) return; isPaused = true; isComplete = false; completedLoopCount = 0; renderedLoop = -1; GoTo(0f); }
		public void GoTo(float time, bool play) { GoTo(time); isPaused = !play; }
		public void GoToAndPlay(float time) { GoTo(time, true); }

		public void Kill()
		{
			if (destroyed) return;
			destroyed = true;
			TweenRunner.Remove(this);
			OnKilled();
		}

		internal virtual void OnKilled() { }

		/// <summary>For a coroutine: waits until the component is complete (or killed).</summary>
		public IEnumerator WaitForCompletion()
		{
			while (!isComplete && !destroyed) yield return null;
		}
	}
}
