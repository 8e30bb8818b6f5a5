// Not an engine type: the stand-in's frame loop, which does the engine's part of running a scene.
// RunFrame() runs one frame (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame,
// deferred Destroy) and advances Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> laterDestroys = new List<(Object, float)>();
		static readonly List<Object> endOfFrameDestroys = new List<Object>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static int fixedSteps;

		class InvokeEntry { public MonoBehaviour owner; public string name; public float time; public float repeat; }

		/// <summary>Exceptions that scripts threw during messages and coroutines; the engine logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Whether Destroy is deferred to the end of the running frame.</summary>
		public static bool InFrame { get; private set; }

		/// <summary>Also echo each exception that scripts throw to standard error.</summary>
		public static bool EchoExceptions { get; set; } = true;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Unregister(GameObject go) { objects.Remove(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			if (EchoExceptions) Console.Error.WriteLine("Exception in script: " + e);
		}

		internal static void DestroyLater(Object obj, float time) { laterDestroys.Add((obj, time)); }
		internal static void DestroyAtEndOfFrame(Object obj) { if (!endOfFrameDestroys.Contains(obj)) endOfFrameDestroys.Add(obj); }

		/// <summary>Runs frames one after another.</summary>
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

		static bool realtimeRoom;

		/// <summary>Called as a realtime client in a room is serviced (the Photon stand-in's): players on other
		/// devices go on in real time, so the next frame keeps its real length too.</summary>
		public static void KeepRealTime() { realtimeRoom = true; }

		/// <summary>Runs one frame of the engine's loop. While an HTTP request is in flight, or a realtime client
		/// is in a room, the frame lasts at least its game time on the clock, as on a device, so that timeouts
		/// counted in game time (BackendWWWAsynchronousSender's, a matching's retry) are not reached before a slow
		/// reply, or the other device, has had its real time.</summary>
		public static void RunFrame()
		{
			if (WWW.pending > 0 || realtimeRoom)
			{
				int wait = (int)(1000f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60) - clock.ElapsedMilliseconds);
				if (wait > 0) System.Threading.Thread.Sleep(wait);
			}
			realtimeRoom = false;
			clock.Restart();
			InFrame = true;
			try
			{
				Time.Advance();
				var behaviours = ActiveBehaviours();
				foreach (var mb in behaviours)
					if (!mb.started && Runs(mb)) { mb.started = true; mb.Message("Start"); }
				while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
				{
					Time.fixedTime += Time.fixedDeltaTime;
					Time.inFixedTimeStep = true;
					foreach (var mb in behaviours) if (mb.started && Runs(mb)) mb.Message("FixedUpdate");
					fixedSteps++;
					Resume(Wait.FixedUpdate);
					Time.inFixedTimeStep = false;
				}
				foreach (var mb in behaviours) if (mb.started && Runs(mb)) mb.Message("Update");
				RunInvokes();
				Resume(Wait.Frame);
				foreach (var mb in behaviours) if (mb.started && Runs(mb)) mb.Message("LateUpdate");
				Resume(Wait.EndOfFrame);
				foreach (var d in laterDestroys.Where(d => d.time <= Time.time).ToList())
				{
					laterDestroys.Remove(d);
					endOfFrameDestroys.Add(d.obj);
				}
			}
			finally
			{
				InFrame = false;
			}
			foreach (var o in endOfFrameDestroys.ToList()) Object.DestroyImmediate(o);
			endOfFrameDestroys.Clear();
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy; }

		static List<MonoBehaviour> ActiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (var g in objects.ToList())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (var c in g.components)
						if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		/// <summary>Sends a message to every active behaviour, as the engine does on pause, focus and quit.</summary>
		public static void Broadcast(string message, object value = null)
		{
			foreach (var mb in ActiveBehaviours()) if (Runs(mb)) mb.CallMessage(message, value, value != null);
		}

		/// <summary>Destroys every object and stops every coroutine; Time starts again from zero.</summary>
		public static void Reset()
		{
			foreach (var g in objects.ToList()) if (g.transform.parent == null) g.DestroyNow();
			objects.Clear(); coroutines.Clear(); laterDestroys.Clear(); endOfFrameDestroys.Clear(); invokes.Clear();
			Exceptions.Clear();
			fixedSteps = 0;
			Time.Reset();
		}

		// ---- coroutines

		internal enum Wait { Now, Frame, Seconds, RealSeconds, FixedUpdate, EndOfFrame, Condition }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void Remove(Coroutine c) { coroutines.Remove(c); }

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(c => c.owner == owner && (which == null || which(c))).ToList()) c.Finish();
		}

		static void Resume(Wait phase)
		{
			foreach (var c in coroutines.ToList())
				if (!c.done && c.Ready(phase)) c.Step();
		}

		// ---- Invoke

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name)); }

		internal static bool IsInvoking(MonoBehaviour owner, string name) { return invokes.Any(i => i.owner == owner && (name == null || i.name == name)); }

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList())
			{
				if (!invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				if (Runs(i.owner)) i.owner.CallMessage(i.name, null, false);
			}
		}
	}
}
