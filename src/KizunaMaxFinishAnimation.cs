/*
 * Runs the finishing sequence of a kizuna-max presentation as one coroutine: a scale-down, sounds,
 * a firework, a text bounce with an expand effect, a paper shower and a light sweep, separated by
 * configurable delays. Two steps wait on flags that only NotifyScaleDownFinished and
 * NotifyBounceFinished set, so the forward run stalls until something calls them. The firework and
 * paper shower are started without being awaited, while the expand effect and light sweep are
 * awaited. ResetForward must run before a replay so the flags and tweens start over.
 */
using System.Collections;
using UnityEngine;

internal class KizunaMaxFinishAnimation : AbstractAnimatedObject
{
    [SerializeField]
    private GameObject kizunaMax;
    [SerializeField]
    private AbstractAnimatedObject firework;
    [SerializeField]
    private GameObject kizunaMaxAdditive;
    [SerializeField]
    private GameObject lightSweep;
    [SerializeField]
    private TweenScale wholeScaleDown;
    [SerializeField]
    private TweenScale textBounce;
    [SerializeField]
    private AbstractAnimatedObject expandAfterEffect;
    [SerializeField]
    private AbstractAnimatedObject lightSweepAnimation;
    [SerializeField]
    private AbstractAnimatedObject paperShower;

    [SerializeField]
    private float delayAfterScaleDown = 0.08f;
    [SerializeField]
    private float durationBeforeLightSweep = 0.3f;
    [SerializeField]
    private float durationAfterLightSweep = 0.2f;

    private bool isScaleDownFinished;
    private bool isBounceFinished;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        kizunaMax.SetActive(true);
        // Enabling the tween starts it, and the loop below polls once per frame until
        // NotifyScaleDownFinished is called.
        wholeScaleDown.enabled = true;

        while (!isScaleDownFinished)
        {
            yield return null;
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_79, 1f);
        yield return new WaitForSeconds(delayAfterScaleDown);

        firework.AnimateForward();

        SoundManagerUI.Instance.PlaySE(SeId.SE_85, 1f);
        textBounce.enabled = true;
        expandAfterEffect.gameObject.SetActive(true);
        // The text bounce runs alongside the expand effect. After the effect ends, the loop below
        // still waits for NotifyBounceFinished.
        yield return StartCoroutine(expandAfterEffect.AnimateForwardCoroutine());
        expandAfterEffect.gameObject.SetActive(false);

        while (!isBounceFinished)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);
        paperShower.AnimateForward();
        SoundManagerUI.Instance.PlaySE(SeId.SE_68, 1f);

        yield return new WaitForSeconds(durationBeforeLightSweep);
        lightSweep.SetActive(true);
        yield return StartCoroutine(lightSweepAnimation.AnimateForwardCoroutine());
        lightSweep.SetActive(false);

        yield return new WaitForSeconds(durationAfterLightSweep);
    }

    public void NotifyScaleDownFinished()
    {
        isScaleDownFinished = true;
    }

    public void NotifyBounceFinished()
    {
        isBounceFinished = true;
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        yield break;
    }

    protected override void ResetForward()
    {
        wholeScaleDown.ResetToBeginning();
        textBounce.ResetToBeginning();
        expandAfterEffect.Reset();
        lightSweepAnimation.Reset();
        firework.Reset();
        paperShower.Reset();
        // Both flags are cleared here; without this, a replay would pass straight through both
        // wait loops.
        isScaleDownFinished = false;
        isBounceFinished = false;

        kizunaMax.SetActive(false);
        kizunaMaxAdditive.SetActive(false);
        lightSweep.SetActive(false);
    }

    protected override void ResetReverse()
    {
    }

    protected override void SkipForward()
    {
        kizunaMaxAdditive.SetActive(false);
        lightSweep.SetActive(false);
        paperShower.Skip();

        kizunaMax.SetActive(true);
        // Skipping places the whole object at the scale-down tween's end scale instead of playing
        // the tween.
        transform.localScale = wholeScaleDown.to;
    }

    protected override void SkipReverse()
    {
    }
}
