// Stand-in for UnityEngine.MonoBehaviour: the engine's messages are called by name, as the engine
// calls them (Awake, OnEnable, Start, Update, ...), and coroutines and Invoke run on EngineLoop's frames.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static readonly ConcurrentDictionary<(Type, string), MethodInfo[]> methodCache = new ConcurrentDictionary<(Type, string), MethodInfo[]>();
		internal bool awoken, started;

		public bool useGUILayout { get; set; } = true;

		public static void print(object message) { Debug.Log(message); }

		internal static MethodInfo[] FindMethods(Type type, string name)
		{
			return methodCache.GetOrAdd((type, name), key =>
			{
				for (var t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == key.Item2 && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1).ToArray();
					if (found.Length > 0) return found;
				}
				return new MethodInfo[0];
			});
		}

		/// <summary>Calls the named method the way the engine sends a message; true when this behaviour has one.</summary>
		internal bool CallMessage(string name, object value, bool passValue)
		{
			var methods = FindMethods(GetType(), name);
			if (methods.Length == 0) return false;
			var m = methods.FirstOrDefault(x => x.GetParameters().Length == (passValue && value != null ? 1 : 0))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0)
				?? methods[0];
			var ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
			try
			{
				var result = m.Invoke(this, args);
				if (result is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				EngineLoop.Report(e.InnerException);
			}
			return true;
		}

		internal void Message(string name) { if (!destroyed) CallMessage(name, null, false); }

		internal void OnActivated()
		{
			if (!awoken)
			{
				awoken = true;
				Message("Awake");
				if (destroyed || !gameObject.activeInHierarchy) return;
			}
			if (enabled) Message("OnEnable");
		}

		internal void OnDeactivated()
		{
			if (awoken && enabled) Message("OnDisable");
			EngineLoop.StopCoroutines(this, null);
		}

		internal void EnabledChanged(bool value)
		{
			if (!awoken) { OnActivated(); return; }
			Message(value ? "OnEnable" : "OnDisable");
		}

		internal void DestroyedAlone()
		{
			if (awoken && isActiveAndEnabled) Message("OnDisable");
			DestroyedWithObject();
		}

		internal void DestroyedWithObject()
		{
			EngineLoop.StopCoroutines(this, null);
			EngineLoop.CancelInvokes(this, null);
			if (awoken) Message("OnDestroy");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (gameObject == null || !gameObject.activeInHierarchy || destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return EngineLoop.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethods(GetType(), methodName).FirstOrDefault(x => x.ReturnType == typeof(IEnumerator));
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var ps = m.GetParameters();
			var routine = (IEnumerator)m.Invoke(this, ps.Length == 0 ? null : new[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
			if (gameObject == null || !gameObject.activeInHierarchy || destroyed) return null;
			return EngineLoop.Start(this, routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }

		public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, c => c.methodName == methodName); }
		public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) EngineLoop.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { EngineLoop.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { EngineLoop.CancelInvokes(this, methodName); }
		public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
	}
}
