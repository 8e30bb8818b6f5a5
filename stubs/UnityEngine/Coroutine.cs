// Stand-in for UnityEngine.Coroutine: a routine that EngineLoop steps on its frames. It waits as its
// yielded value says: null or a number for one frame, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame, a nested IEnumerator or Coroutine, an AsyncOperation until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a stack of enumerators. A yielded IEnumerator is pushed and run at once, and a
	/// finished one is popped so that its caller resumes within the same Step. Step stops at the
	/// first yield that waits and records a Wait kind. Ready then checks that kind against the
	/// phase that EngineLoop is resuming.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal bool done;
		EngineLoop.Wait wait;
		int frame, fixedStep;
		float until;
		Func<bool> condition;

		internal Coroutine() { }

		internal bool Ready(EngineLoop.Wait phase)
		{
			switch (wait)
			{
				case EngineLoop.Wait.Frame: return phase == EngineLoop.Wait.Frame && Time.frameCount > frame;
				case EngineLoop.Wait.Seconds: return phase == EngineLoop.Wait.Frame && Time.frameCount > frame && Time.time >= until - 1e-5f;
				case EngineLoop.Wait.RealSeconds: return phase == EngineLoop.Wait.Frame && Time.realtimeSinceStartup >= until;
				case EngineLoop.Wait.FixedUpdate: return phase == EngineLoop.Wait.FixedUpdate && EngineLoop.fixedSteps > fixedStep;
				case EngineLoop.Wait.EndOfFrame: return phase == EngineLoop.Wait.EndOfFrame && Time.frameCount >= frame;
				case EngineLoop.Wait.Condition: return phase == EngineLoop.Wait.Frame && condition();
				default: return phase == EngineLoop.Wait.Frame;
			}
		}

		internal void Finish()
		{
			done = true;
			stack.Clear();
			EngineLoop.Remove(this);
		}

		/// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0) { Finish(); return; }
				var top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					EngineLoop.Report(e);
					Finish();
					return;
				}
				if (done) return;
				if (!moved) { stack.Pop(); continue; }
				var current = top.Current;
				frame = Time.frameCount;
				switch (current)
				{
					case CustomYieldInstruction custom:
						if (!custom.keepWaiting) continue;
						wait = EngineLoop.Wait.Condition; condition = () => !custom.keepWaiting;
						return;
					case IEnumerator nested:
						stack.Push(nested);
						continue;
					case Coroutine other:
						if (other.done) continue;
						wait = EngineLoop.Wait.Condition; condition = () => other.done;
						return;
					case WaitForSeconds seconds:
						wait = EngineLoop.Wait.Seconds; until = Time.time + seconds.seconds;
						return;
					case WaitForFixedUpdate _:
						wait = EngineLoop.Wait.FixedUpdate; fixedStep = EngineLoop.fixedSteps;
						return;
					case WaitForEndOfFrame _:
						wait = EngineLoop.Wait.EndOfFrame;
						if (!EngineLoop.InFrame) frame = Time.frameCount + 1;
						return;
					case AsyncOperation op:
						if (op.isDone) continue;
						wait = EngineLoop.Wait.Condition; condition = () => op.isDone;
						return;
					default:
						wait = EngineLoop.Wait.Frame;
						return;
				}
			}
		}
	}
}
