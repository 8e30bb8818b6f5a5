/*
 * Animates a background ColorObject vertically with HOTween. Forward drops it from 200 units up to
 * rest at zero over one second, and reverse lifts it to 800 units. Each reset makes it visible,
 * fades alpha to 1 over 0.1 s and sets the start position. The skip overrides jump to a fixed
 * position through the resets.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CommonBGChange_Background : AbstractAnimatedObject
{
    [SerializeField]
    private ColorObject BG;

    private Vector3 upMovementOffset = new Vector3(0, 200, 0);

    public override void OnEnable()
    {
        BG.gameObject.SetActive(false);
        BG.alpha = 0;
    }

    protected override void ResetForward()
    {
        BG.gameObject.SetActive(true);
        BG.ChangeAlpha(1f, 0.1f, null, EaseType.Linear);
        BG.gameObject.transform.localPosition = upMovementOffset;
    }

    protected override void ResetReverse()
    {
        BG.gameObject.SetActive(true);
        BG.ChangeAlpha(1f, 0.1f, null, EaseType.Linear);
        BG.gameObject.transform.localPosition = Vector3.zero;
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        Tweener tween = HOTween.To(BG.transform, 1, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutQuart));
        yield return StartCoroutine(tween.WaitForCompletion());
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        // The target is 4 × (0,200,0) = (0,800,0).
        Tweener tween = HOTween.To(BG.transform, 1, new TweenParms().Prop("localPosition", upMovementOffset * 4).Ease(EaseType.EaseInQuart));
        yield return StartCoroutine(tween.WaitForCompletion());
    }

    protected override void SkipForward()
    {
        // ResetReverse puts BG at zero, the position the forward animation ends at.
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }
}
