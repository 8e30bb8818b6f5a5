/*
 * Alternates two alpha tweens for as long as the coroutine runs. OnEnable restarts the forward
 * tween, and AddDelayTime waits the forward tween's duration plus 2.5 seconds, plays one tween
 * while disabling the other, then starts itself again. reversePlay is set true on enable and
 * flipped at the start of each wait, so the first switch plays the reverse tween and the next one
 * the forward tween. With a 1-second forward tween, switches come 3.5 seconds apart.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class ParameterAnimationController : BaseScript
{
    private const float DELAY_TIME = 2.5f;

    [SerializeField]
    private TweenAlpha forwardAlpha;

    [SerializeField]
    private TweenAlpha reverseAlpha;

    private bool reversePlay;

    private float duration;

    public override void OnEnable()
    {
        base.OnEnable();

        this.forwardAlpha.ResetToBeginning();

        this.forwardAlpha.enabled = true;

        this.reversePlay = true;

        this.duration = this.forwardAlpha.duration + DELAY_TIME;

        StartCoroutine(AddDelayTime());
    }

    public void StopAnimation()
    {
        StopCoroutine(AddDelayTime());

        this.forwardAlpha.ResetToBeginning();

        this.reverseAlpha.ResetToBeginning();

        this.forwardAlpha.RemoveComponent<TweenAlpha>();

        this.reverseAlpha.RemoveComponent<TweenAlpha>();
    }

    private IEnumerator AddDelayTime()
    {
        this.reversePlay = !this.reversePlay;

        yield return new WaitForSeconds(this.duration);

        if (this.reversePlay)
        {
            this.PlayAlphaAnimation(this.forwardAlpha, this.reverseAlpha);
        }
        else
        {
            this.PlayAlphaAnimation(this.reverseAlpha, this.forwardAlpha);
        }

        this.StartCoroutine(AddDelayTime());
    }

    private void PlayAlphaAnimation(TweenAlpha playAlpha, TweenAlpha disableAlpha)
    {
        // A missing tween skips this switch, but AddDelayTime still schedules the next one.
        if (playAlpha == null || disableAlpha == null)
        {
            return;
        }

        playAlpha.enabled = true;

        disableAlpha.enabled = false;

        // アニメーションリプレイ
        playAlpha.ResetToBeginning();

        playAlpha.PlayForward();
    }
}
