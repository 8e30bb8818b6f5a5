/*
 * Swings the bell object like a struck gong as a single HOTween sequence; the method is itself a
 * coroutine that finishes only when the sequence does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class DestructionBellBellEffect : Beltelio.Scene.BaseScript
{
    [SerializeField]
    GameObject bellObj;

    public IEnumerator StartRingGongAnimation()
    {
        // There are eight 0.6 second steps, 4.8 seconds in all: tilt to 45, back to rest, to -45,
        // rest, 45 again, rest, then a smaller -15 and rest. Each tilt eases out and each return
        // eases in.
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f,0f,45)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 0f)).Ease(EaseType.EaseInCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, -45)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 0f)).Ease(EaseType.EaseInCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 45)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 0f)).Ease(EaseType.EaseInCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, -15)).Ease(EaseType.EaseOutCirc)));
        sequence.Append(HOTween.To(bellObj.transform, 0.6f, new TweenParms().Prop("localRotation", Quaternion.Euler(0f, 0f, 0f)).Ease(EaseType.EaseInCirc)));
        sequence.Play();
        // Returning through StartCoroutine lets a caller yield on this method and resume once the
        // bell is back at rest.
        yield return StartCoroutine(sequence.WaitForCompletion());
    }
}
