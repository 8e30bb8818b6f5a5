/*
 * Coroutine helpers for MonoBehaviours: waits measured in FixedUpdate steps, waits on a condition,
 * waits on a group of coroutines, and actions that run once one of these ends. CoWrap wraps an
 * enumerator and logs its start, each step and its end. The DoAction methods start a waiting
 * coroutine and then a second coroutine on the same MonoBehaviour, which yields on the first and
 * then calls the action. CoWrap keeps a static name table shared by all its instances.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;

public static class MonoBehaviourExtensions
{

    #region コルーチン
    /// <summary>
    /// コルーチン版の固定秒数オーバーロード
    /// </summary>
    /// <param name="duration">待つ時間</param>
    public static Coroutine WaitForFixedSeconds(this MonoBehaviour obj, float duration)
    {
        return obj.StartCoroutine(InternalWaitForFixedSeconds(duration, false));
    }

    /// <summary>
    /// コルーチン版の固定秒数オーバーロード
    /// timeScale無視なので指定固定秒数で待つ
    /// </summary>
    /// <param name="duration">待つ時間</param>
    public static Coroutine WaitForFixedSecondsIgnoreTimeScale(this MonoBehaviour obj, float duration)
    {
        return obj.StartCoroutine(InternalWaitForFixedSeconds(duration, true));
    }

    static IEnumerator InternalWaitForFixedSeconds(float duration, bool ignoreTimeScale)
    {
        float elapsed = 0.0F;
        // A zero or negative duration still waits one FixedUpdate.
        if (elapsed >= duration)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (elapsed < duration)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            // With ignoreTimeScale, each step adds a fixed 0.0234375 instead of Time.deltaTime. A
            // 0.1-second wait therefore takes five steps: four steps reach 0.09375, which is still
            // below 0.1.
            elapsed += ignoreTimeScale ? 0.0234375f : Time.deltaTime;
        }
    }

    public static Coroutine StartDebugCoroutine(this MonoBehaviour obj, IEnumerator coroutine)
    {
        // Wrapping in CoWrap makes every step of the coroutine produce a log line.
        return obj.StartCoroutine( new CoWrap( obj, coroutine ) );
    }

    public static Coroutine WaitForCoroutineGroup(this MonoBehaviour obj, List<Coroutine> coroutineGroup)
    {
        return obj.StartCoroutine(InternalWaitForCoroutineGroup(coroutineGroup));
    }

    static IEnumerator InternalWaitForCoroutineGroup(List<Coroutine> coroutineGroup)
    {
        // Each coroutine is yielded in list order, so the group ends after all of them have ended.
        foreach (var co in coroutineGroup)
        {
            yield return co;
        }
    }

    /// <summary>
    /// 指定した条件が成立したらアクションを実行する非同期処理を追加する。
    /// </summary>
    /// <param name="obj">対象となるMonoBehaviour</param>
    /// <param name="_condition">条件を返すfunc</param>
    /// <param name="_action">条件成立後に実行したい処理</param>
    /// <returns></returns>
    public static Coroutine DoActionAfterCondition(this MonoBehaviour obj, System.Func<bool> _condition, System.Action _action)
    {
        // The condition is polled once per FixedUpdate. The action coroutine yields on that wait,
        // so the action runs only after the condition is first seen true.
        Coroutine waitCoroutine = obj.StartCoroutine(InternalWaitUntilFixedUpdate(_condition));
        Coroutine coroutine = obj.StartCoroutine(InternalDoActionAfterCoroutine(waitCoroutine, _action));
        return coroutine;
    }
    /// <summary>
    /// 指定した秒数経ったら、アクションを実行する非同期処理を追加する。
    /// </summary>
    /// <param name="obj">対象となるMonoBehaviour</param>
    /// <param name="_waitTime">経ってからアクションを実行したい秒数</param>
    /// <param name="_action">秒数が経過してから実行したい処理</param>
    /// <returns></returns>
    public static Coroutine DoActionAfterSeconds(this MonoBehaviour obj, float _waitTime, System.Action _action, bool _ignoreTimeScale = false)
    {
        Coroutine waitCoroutine = obj.StartCoroutine(InternalWaitForFixedSeconds(_waitTime, _ignoreTimeScale));
        Coroutine coroutine = obj.StartCoroutine(InternalDoActionAfterCoroutine(waitCoroutine, _action));
        return coroutine;
    }
    /// <summary>
    /// 指定したコルーチンが終わったらアクションを実行する非同期処理を追加する。
    /// </summary>
    /// <param name="obj">対象となるMonoBehaviour</param>
    /// <param name="_coroutine">終わるまで待つコルーチン</param>
    /// <param name="_action">コルーチンが終了してから実行したい処理</param>
    /// <returns></returns>
    public static Coroutine DoActionAfterCoroutine(this MonoBehaviour obj, Coroutine _coroutine, System.Action _action)
    {
        Coroutine coroutine = obj.StartCoroutine(InternalDoActionAfterCoroutine(_coroutine, _action));
        return coroutine;
    }
    
    static IEnumerator InternalDoActionAfterCoroutine(Coroutine _coroutine, System.Action _action)
    {
        yield return _coroutine;
        ActionExtensions.Call(_action);
    }

    public static Coroutine WaitWhileFixedUpdate(this MonoBehaviour obj, System.Func<bool> condition)
    {
        return obj.StartCoroutine(InternalWaitWhileFixedUpdate(condition));
    }

    static IEnumerator InternalWaitWhileFixedUpdate(System.Func<bool> condition)
    {
        // Keeps waiting while the condition holds. WaitUntilFixedUpdate below is the inverse and
        // waits until it holds.
        while (FuncExtensions.Call<bool>(condition, false)) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    public static Coroutine WaitUntilFixedUpdate(this MonoBehaviour obj, System.Func<bool> condition)
    {
        return obj.StartCoroutine(InternalWaitUntilFixedUpdate(condition));
    }

    static IEnumerator InternalWaitUntilFixedUpdate(System.Func<bool> condition)
    {
        while (!FuncExtensions.Call<bool>(condition, false)) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    #endregion
}

/// <summary>
/// Coroutine debug wrapper
/// </summary>
public class CoWrap : IEnumerator
{
	/// <summary>
	/// Shared by all CoWrap instances and keyed by the wrapped enumerator. An entry stays until
	/// that enumerator reports its end.
	/// </summary>
	static Dictionary<IEnumerator, string> coroutineNames = new Dictionary<IEnumerator, string>();

	static string userPath = Regex.Escape( Directory.GetCurrentDirectory() );

	IEnumerator coroutine;

	public CoWrap( MonoBehaviour obj, IEnumerator coroutine )
	{
		this.coroutine = coroutine;
		// The name combines the object name, its type and the full current stack trace from
		// GetCoroutineName, so the log lines are long.
		string corutineName = "[" + obj.name + "-" + obj.GetType() + "]" + GetCoroutineName();
		Log( "StartCoroutine " + corutineName );

		// Wrapping the same enumerator again overwrites its name.
		coroutineNames[ coroutine ] = corutineName;
	}

	public bool MoveNext()
	{
		// Despite its name, end is true while the coroutine has more steps. A false result logs
		// the finish and removes the name entry.
		bool end = coroutine.MoveNext();
		if ( !end ) {
			Log( "FinishCoroutine " + coroutineNames[ coroutine ] );
			coroutineNames.Remove( coroutine );
		} else {
			Log( "NextYield " + coroutineNames[ coroutine ] );
		}

		return end;
	}

	public void Reset()
	{
		coroutine.Reset();
	}

	public object Current
	{
		get
		{
			return coroutine.Current;
		}
	}

	string GetCoroutineName()
	{
		var stackTraces = Environment.StackTrace;
        return stackTraces;
	}

	void Log( string log )
	{
		// FixedUpdate lines use fixedUpdateCount, while the other phases use updateCount. Any
		// update type not listed logs nothing.
		switch ( BattleLogger.currentUpdateType ) {
		case BattleLogger.CurrentUpdateType.Update:
			Debug.Log( "[Update:o] " + BattleLogger.updateCount + "> " + log );
			break;
		case BattleLogger.CurrentUpdateType.CoroutineUpdate:
			Debug.Log( "[Coroutine:y] " + BattleLogger.updateCount + "> " + log );
			break;
		case BattleLogger.CurrentUpdateType.LateUpdate:
			Debug.Log( "[LateUpdate:o] " + BattleLogger.updateCount + "> " + log );
			break;
		case BattleLogger.CurrentUpdateType.FixedUpdate:
			Debug.Log( "[FixedUpdate:g] " + BattleLogger.fixedUpdateCount + "> " + log );
			break;
		}
	}
}
