/*
 * Two-ring shockwave driven by the AbstractAnimatedObject forward, reset and skip hooks.
 * ResetForward and SkipForward both return each ring to hidden, zero scale and zero alpha. The
 * forward coroutine shows both rings, grows each to 2.5 in x and y with an ease-out, and fades
 * them in and out on a staggered schedule. The reverse hooks do nothing.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Gaon ride shock wave.
/// </summary>
public class GaonRideShockWave : AbstractAnimatedObject
{
    [SerializeField]
    private ColorObject ShockWave1;

    [SerializeField]
    private ColorObject ShockWave2;

    protected override void ResetForward()
    {
        ShockWave1.gameObject.SetActive(false);
        ShockWave1.gameObject.transform.localScale = Vector3.zero;
        ShockWave1.alpha = 0f;

        ShockWave2.gameObject.SetActive(false);
        ShockWave2.gameObject.transform.localScale = Vector3.zero;
        ShockWave2.alpha = 0f;
    }

    protected override void ResetReverse()
    {
    }

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        // Both rings are activated together, but ring 2 remains invisible until its alpha change
        // 0.1 s later.
        ShockWave1.gameObject.SetActive(true);
        ShockWave2.gameObject.SetActive(true);

        ShockWave1.ChangeAlpha(1f, 0.05f);
        // Ring 1 grows over 0.25 s; ring 2 starts 0.1 s later and grows over 0.35 s, so it
        // finishes about 0.2 s after ring 1.
        var Tween1 = HOTween.To(ShockWave1.transform, 0.25f,
        new TweenParms().Prop("localScale",
                new Vector3(2.5f,2.5f,0))
            .Ease(EaseType.EaseOutQuart));

        // The staggers use WaitForFixedSeconds; the coroutine ends about 0.3 s in and does not
        // wait for the final alpha change or ring 2's tween.
        yield return this.WaitForFixedSeconds(0.1f);

        ShockWave2.ChangeAlpha(1f, 0.05f);

        var Tween2 = HOTween.To(ShockWave2.transform, 0.35f,
            new TweenParms().Prop("localScale",
                    new Vector3(2.5f, 2.5f, 0))
                .Ease(EaseType.EaseOutQuart));

        yield return this.WaitForFixedSeconds(0.1f);

        ShockWave1.ChangeAlpha(0f, 0.1f);

        yield return this.WaitForFixedSeconds(0.1f);

        ShockWave2.ChangeAlpha(0f, 0.25f);
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }


    protected override void SkipForward()
    {
        ShockWave1.gameObject.SetActive(false);
        ShockWave1.gameObject.transform.localScale = Vector3.zero;
        ShockWave1.alpha = 0f;

        ShockWave2.gameObject.SetActive(false);
        ShockWave2.gameObject.transform.localScale = Vector3.zero;
        ShockWave2.alpha = 0f;
    }

    protected override void SkipReverse()
    {
    }
}
