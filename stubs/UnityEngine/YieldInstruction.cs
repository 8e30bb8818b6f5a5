// Stand-in for UnityEngine.YieldInstruction and the engine's instructions a coroutine waits on.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		readonly float until;
		public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
		public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	/// <summary>A background operation that a coroutine can wait on until it is done.</summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; protected internal set; }
		public float progress { get; protected internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
		/// <summary>
		/// A handler added after Complete has run is never called here. Unity calls such a late
		/// handler at once.
		/// </summary>
		public event Action<AsyncOperation> completed;

		/// <summary>Marks the operation done and tells who waits on it.</summary>
		protected internal void Complete()
		{
			isDone = true; progress = 1f;
			completed?.Invoke(this);
		}
	}
}
