/*
 * Chains three child animations in order, awaiting each forward coroutine, and shows a white super
 * shield for 0.05 seconds between the second and third. The first two are active only while they
 * play, and the last stays active when done. ResetForward rewinds all three, and SkipForward jumps
 * straight to the end state that a full run leaves.
 */
using System.Collections;
using UnityEngine;

internal class KizunaMaxAnimation : AbstractAnimatedObject
{
    [SerializeField]
    private AbstractAnimatedObject kizunaAnimation;
    [SerializeField]
    private AbstractAnimatedObject maxAnimation;
    [SerializeField]
    private AbstractAnimatedObject kizunaMaxAnimation;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        kizunaAnimation.gameObject.SetActive(true);
        yield return StartCoroutine(kizunaAnimation.AnimateForwardCoroutine());
        kizunaAnimation.gameObject.SetActive(false);

        maxAnimation.gameObject.SetActive(true);
        yield return StartCoroutine(maxAnimation.AnimateForwardCoroutine());
        maxAnimation.gameObject.SetActive(false);

        // ShieldManager is a shared singleton, and the hide call follows the show after a fixed
        // 0.05 s wait, so the shield appears only as a brief flash.
        ShieldManager.Instance.ShowWhiteSuperShield(null);
        yield return new WaitForSeconds(0.05f);
        ShieldManager.Instance.HideWhiteSuperShield(null);

        kizunaMaxAnimation.gameObject.SetActive(true);
        yield return StartCoroutine(kizunaMaxAnimation.AnimateForwardCoroutine());
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    protected override void ResetForward()
    {
        kizunaAnimation.Reset();
        maxAnimation.Reset();
        kizunaMaxAnimation.Reset();
    }

    protected override void ResetReverse()
    {
    }

    protected override void SkipForward()
    {
        kizunaAnimation.Skip();
        kizunaAnimation.gameObject.SetActive(false);
        maxAnimation.Skip();
        maxAnimation.gameObject.SetActive(false);
        // The final child is activated before Skip so that it is visible in its skipped state,
        // matching where the forward run ends.
        kizunaMaxAnimation.gameObject.SetActive(true);
        kizunaMaxAnimation.Skip();
    }

    protected override void SkipReverse()
    {
    }
}
