/*
 * Coroutine helpers for waiting in real time regardless of Time.timeScale, or for a number of
 * frames. The timed callback is delegated to RealTime.instance.
 */
using System;
using System.Collections;
using UnityEngine;

public class TimeUtils : MonoBehaviour
{
    public static IEnumerator WaitForSecondsIgnoreTimeScale(float time)
    {
        // realtimeSinceStartup keeps advancing when timeScale is 0, so this wait also finishes
        // while the game is paused.
        var targetTime = Time.realtimeSinceStartup + time;
        while (Time.realtimeSinceStartup < targetTime)
        {
            yield return null;
        }
    }

    public static IEnumerator WaitForFrame(int frame)
    {
        var currentFrame = Time.frameCount;
        // The wait ends once the frame count reaches the starting frame plus the given count; a
        // count of 0 or less ends it at once.
        yield return new WaitWhile(() => Time.frameCount < currentFrame + frame);
    }

    public static void WaitForSecondsAndCall(float time, Action onComplete)
    {
        RealTime.instance.WaitForSecondsAndCall(time, onComplete);
    }
}
