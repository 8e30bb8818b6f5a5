// Stand-in for NGUI's EventDelegate: a callback kept in the lists that buttons, toggles and tweens run
// (a delegate, or a method named on a behaviour and called by reflection).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCachedCallback;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCachedCallback = null; } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCachedCallback = null; } }
	public bool isValid { get { return mCachedCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }
	public bool isEnabled { get { return mCachedCallback != null || (mTarget != null && mTarget.enabled); } }

	public void Set(Callback call) { mCachedCallback = call; mTarget = call != null ? call.Target as MonoBehaviour : null; mMethodName = call != null ? call.Method.Name : null; }
	public void Set(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; mCachedCallback = null; }

	public bool Execute()
	{
		if (mCachedCallback != null) { mCachedCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		// Only a method with no parameters is found here, where NGUI's EventDelegate also calls
		// methods with the parameters it keeps.
		var m = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null);
		if (m == null) return false;
		m.Invoke(mTarget, null);
		return true;
	}

	public void Clear() { mTarget = null; mMethodName = null; mCachedCallback = null; }

	bool Same(Callback call) { return mCachedCallback != null ? mCachedCallback.Equals(call) : call != null && ReferenceEquals(call.Target, mTarget) && call.Method.Name == mMethodName; }

	/// <summary>Runs every delegate of the list; one-shot ones are taken out.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count;)
		{
			var del = list[i];
			// A null entry is taken out of the list here, where NGUI's run steps past it and keeps
			// it.
			if (del == null) { list.RemoveAt(i); continue; }
			// An exception from the callback leaves this loop and reaches the caller, where NGUI
			// catches and logs it and goes on with the rest of the list.
			del.Execute();
			if (i >= list.Count) break;
			if (list[i] != del) continue;
			if (del.oneShot) { list.RemoveAt(i); continue; }
			i++;
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list != null) foreach (var del in list) if (del != null && del.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del) { if (list != null) { list.Clear(); list.Add(del); } }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (var d in list) if (d != null && d.Same(callback)) return d;
		var del = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		if (!list.Contains(ev)) { ev.oneShot = oneShot; list.Add(ev); }
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++) if (list[i] != null && list[i].Same(callback)) { list.RemoveAt(i); return true; }
		return false;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev) { return list != null && list.Remove(ev); }
}
