/*
 * Plays a flash that scales from 0.4 to full size in 0.3 seconds, holds for 0.3 seconds, and fades
 * the sprite's alpha to zero in 0.3 seconds. The coroutine returns only after the whole 0.9 second
 * sequence ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;

public class SpaceDebriFlashEffect : Beltelio.Scene.BaseScript
{
    [SerializeField] GameObject flashObj;
    [SerializeField] UISprite flashSprite;

    public IEnumerator StartAnimationCo()
    {
        flashObj.transform.localScale = Vector3.one * 0.4f;
        Sequence sequence = new Sequence();
        sequence.Append(HOTween.To(flashObj.transform, 0.3f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseInQuad)));
        sequence.AppendInterval(0.3f);
        sequence.Append(HOTween.To(flashSprite, 0.3f, new TweenParms().Prop("alpha", 0.0f).Ease(EaseType.Linear)));
        sequence.Play();
        yield return StartCoroutine(sequence.WaitForCompletion());
    }
}
