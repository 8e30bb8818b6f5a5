/*
 * Slides a background panel vertically. ResetForward puts it 200 units above its origin, and the
 * forward coroutine eases it down to the origin over 1 s. ResetReverse puts it at the origin, and
 * the reverse coroutine eases it up to 800 units over 1 s. Each skip jumps to the end state by
 * calling the opposite reset.
 */
using UnityEngine;
using System.Collections;

public class GrandCrossSpace : AbstractAnimatedObject
{

    [SerializeField]
    private ColorObject BG;

    private Vector3 upMovementOffset = new Vector3(0, 200, 0);

    /// <summary>
    /// Hides the panel and zeroes its alpha on enable; only the reset hooks make it visible again.
    /// </summary>
    public override void OnEnable()
    {
        BG.gameObject.SetActive(false);
        BG.alpha = 0;
    }

    protected override void ResetForward()
    {
        BG.gameObject.SetActive(true);
        BG.ChangeAlpha(1.0f, 0.1f);
        BG.gameObject.transform.localPosition = upMovementOffset;
    }

    protected override void ResetReverse()
    {
        BG.gameObject.SetActive(true);
        BG.ChangeAlpha(1.0f, 0.1f);
        BG.gameObject.transform.localPosition = Vector3.zero;
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        var tween = Holoville.HOTween.HOTween.To(
            BG.transform,
            1.0f,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", Vector3.zero).Ease(Holoville.HOTween.EaseType.EaseOutQuart));

        yield return StartCoroutine(tween.WaitForCompletion());
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        var tween = Holoville.HOTween.HOTween.To(
            BG.transform,
            1.0f,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", upMovementOffset*4f).Ease(Holoville.HOTween.EaseType.EaseInQuart));

        yield return StartCoroutine(tween.WaitForCompletion());
    }

    /// <summary>
    /// The finished forward state is the panel at the origin, which is exactly what ResetReverse
    /// sets up.
    /// </summary>
    protected override void SkipForward()
    {
        ResetReverse();
    }

    protected override void SkipReverse()
    {
        ResetForward();
    }


}
