/*
 * Runs callbacks after a span of unscaled real time, optionally also at a fixed interval, on a
 * GameObject it creates for itself. StartTimer builds the object and fills the fields. Each frame,
 * Update measures the elapsed real time, fires the interval callback when due, and at the end
 * fires the end callback and destroys itself. Pause and Resume switch the component off and on,
 * and Resume resets the time reference so paused time is not counted.
 */
using UnityEngine;
using UnityAction = System.Action;

/// <summary>
/// 指定時間でActionを実行するタイマー
/// </summary>
public class ActionTimer : MonoBehaviour {
    private UnityAction intervalAction;
    private UnityAction endAction;

    private float callTimeInterval;
    private float timerDuration;
    private float callTimeRemaining;

    /// <summary>
    /// Last sampled Time.realtimeSinceStartup; real time is used so Time.timeScale does not slow or
    /// stop the timer.
    /// </summary>
    private float realTime;
    private float realDeltaTime;

    public float TimerDuration {
        get {
            return timerDuration;
        }
    }

    /// <summary>
    /// 指定時間でアクションを実行するタイマーオブジェクトを生成して返す
    /// 引数(timerDuration)に0秒以下が渡った場合は生成しない
    /// </summary>
    public static ActionTimer StartTimer (UnityAction endAction, float timerDuration)
    {
        return StartTimer(null, endAction, 0f, timerDuration);
    }

    /// <summary>
    /// 指定時間でアクションを実行するタイマーオブジェクトを生成して返す
    /// 引数(timerDuration)に0秒以下が渡った場合は生成しない
    /// </summary>
    public static ActionTimer StartTimer (UnityAction intervalAction, UnityAction endAction, float callTimeInterval, float timerDuration)
    {
        // A zero or negative duration creates no object and returns null, so callers must check
        // the result.
        if (timerDuration > 0)
        {
            GameObject timerObject = new GameObject("ActionTimer");
            ActionTimer timer = timerObject.AddComponent<ActionTimer>();
            timer.intervalAction = intervalAction;
            timer.callTimeInterval = callTimeInterval;
            // The first interval call comes one full interval after the start.
            timer.callTimeRemaining = callTimeInterval;
            timer.timerDuration = timerDuration;
            timer.endAction = endAction;
            return timer;
        }
        else
        {
            return null;
        }
    }

    void Awake ()
    {
        realTime = Time.realtimeSinceStartup;
    }

    void Update ()
    {
        float now = Time.realtimeSinceStartup;
        realDeltaTime = now - realTime;
        realTime = now;

        if(intervalAction != null)
        {
            // 時間間隔から実行済みならアクション実行
            callTimeRemaining -= realDeltaTime;
            if(callTimeRemaining <= 0f)
            {
                // Adds rather than resets, so lateness carries over: with interval 1, a remaining
                // value of -0.3 becomes 0.7. At most one call happens per frame, even if several
                // intervals have passed.
                callTimeRemaining += callTimeInterval;
                intervalAction.Call();
            }
        }

        // 指定時間まで経過していたらアクションを実行し終了する
        timerDuration -= realDeltaTime;
        if(timerDuration <= 0)
        {
            endAction.Call();
            Terminate();
        }
    }

    public void Pause ()
    {
        enabled = false;
    }

    public void Resume ()
    {
        if(enabled == false)
        {
            // Restarting the reference here keeps the paused span out of the next realDeltaTime.
            realTime = Time.realtimeSinceStartup;
            enabled = true;
        }
    }

    public void Terminate ()
    {
        enabled = false;
        Destroy(gameObject);
    }
}
