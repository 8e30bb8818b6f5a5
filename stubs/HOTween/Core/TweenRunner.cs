// Not a HOTween type: the hidden object whose updates move every tween and sequence that runs on its own,
// each in the engine's update that it names (Update, LateUpdate, FixedUpdate, or Update in real time).
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Holoville.HOTween.Core
{
	internal class TweenRunner : MonoBehaviour
	{
		static TweenRunner instance;
		internal static readonly List<ABSTweenComponent> running = new List<ABSTweenComponent>();

		internal static void Add(ABSTweenComponent component)
		{
			if (component.owner != null || component.destroyed) return;
			if (instance == null)
			{
				running.Clear();
				var go = new GameObject("HOTween");
				go.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<TweenRunner>();
			}
			if (!running.Contains(component)) running.Add(component);
		}

		internal static void Remove(ABSTweenComponent component) { running.Remove(component); }

		static void Run(UpdateType type, float deltaTime)
		{
			Exception failure = null;
			foreach (var c in running.ToArray())
			{
				if (c.updateType != type || c.destroyed) continue;
				try { c.Advance(deltaTime); }
				catch (Exception e) { failure = failure ?? e; }
			}
			running.RemoveAll(c => c.destroyed);
			if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
		}

		void Update()
		{
			Run(UpdateType.Update, Time.deltaTime);
			Run(UpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
		}

		void LateUpdate() { Run(UpdateType.LateUpdate, Time.deltaTime); }

		void FixedUpdate() { Run(UpdateType.FixedUpdate, Time.fixedDeltaTime); }

		void OnDestroy() { if (instance == this) { instance = null; running.Clear(); } }
	}
}
