/*
 * Plays a one-shot scale-up by enabling a TweenScale, then keeps the forward coroutine running
 * until NotifyScaleUpFinished sets a flag. The reverse coroutine and the reverse hooks do nothing.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TweenScale))]
internal class ExpandAfterEffect : AbstractAnimatedObject
{
    [SerializeField]
    private TweenScale scaleUpTween;

    private bool isScaleUpFinished;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // With no tween assigned the forward run ends at once, so callers awaiting it continue
        // immediately.
        if (scaleUpTween == null)
        {
            yield break;
        }

        scaleUpTween.enabled = true;

        while (!isScaleUpFinished)
        {
            yield return null;
        }
    }

    public void NotifyScaleUpFinished()
    {
        isScaleUpFinished = true;
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    protected override void ResetForward()
    {
        // The flag must be cleared before a replay; if it stayed true, the next forward run would
        // end without waiting for the tween.
        isScaleUpFinished = false;
        scaleUpTween.ResetToBeginning();
        scaleUpTween.enabled = false;
    }

    protected override void ResetReverse()
    {
    }

    protected override void SkipForward()
    {
        isScaleUpFinished = false;
        scaleUpTween.enabled = false;
    }

    protected override void SkipReverse()
    {
    }
}
