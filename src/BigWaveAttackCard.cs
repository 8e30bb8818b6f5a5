/*
 * Animates one playing card that can be pulled off a stack, pushed back in, or turned and moved.
 * The card's own transform sets where it sits. An inner baseObj is tweened either toward an offset
 * up and to one side with a tilt while the sprite fades out, or back to the origin, unrotated and
 * opaque. Each animation is a HOTween Sequence whose tweens are inserted at time 0, so position,
 * rotation and alpha change together. The Start methods fire the coroutine and return nothing; the
 * matching Co methods can be yielded on to wait for the sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using At.Pkgs.Logging;
using Holoville.HOTween;
using UnityEngine;

public class BigWaveAttackCard : Beltelio.Scene.BaseScript
{
    [SerializeField]
    private GameObject baseObj;

    [SerializeField]
    private TweenRotation tweenRotation;

    [SerializeField]
    private UISprite cardSprite;

    public void Init()
    {
        baseObj.transform.Identify();
    }

    public void Setup()
    {
        // Random.Range with int bounds excludes the upper bound, so the face number is 1 to 13,
        // formatted to three digits: 7 gives "trump007".
        cardSprite.spriteName = string.Format("trump{0:D3}", UnityEngine.Random.Range(1, 14));
        // MakePixelPerfect resizes the sprite to the newly chosen image.
        cardSprite.MakePixelPerfect();
    }

    public void StartPullAnimation(bool isPullRight, int depth)
    {
        StartCoroutine(StartPullAnimationCo(isPullRight, depth));
    }

    public IEnumerator StartPullAnimationCo(bool isPullRight, int depth)
    {
        // Pulling right gives (100, 200, 0) and pulling left gives (-100, 200, 0); the tilt is -20
        // or +20 degrees about Z to match.
        Vector3 pullPos = Vector3.up * 200f + (isPullRight ? Vector3.right : Vector3.left) * 100f;
        Quaternion targetRotation = Quaternion.Euler(0f, 0f, isPullRight ? -20f : 20f);

        Sequence sequence = new Sequence();

        sequence.Append(
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localPosition", pullPos).Ease(EaseType.EaseInCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localRotation", targetRotation).Ease(EaseType.EaseInCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(cardSprite, 0.15f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInCirc))
            );

        // The 0.4 s interval after the 0.15 s tweens keeps the sequence, and so this coroutine,
        // running for about 0.55 s.
        sequence.AppendInterval(0.4f);

        sequence.Play();

        yield return StartCoroutine(sequence.WaitForCompletion());
    }

    /// <summary>
    /// Places the card at targetPos and puts baseObj straight into the pulled-out pose with a
    /// transparent sprite, the same values StartPullAnimationCo ends on, so StartPushAnimation can
    /// then bring the card in.
    /// </summary>
    public void SetPos(Vector3 targetPos, bool isPullRight, int depth)
    {
        Vector3 pullPos = Vector3.up * 200f + (isPullRight ? Vector3.right : Vector3.left) * 100f;
        Quaternion targetRotation = Quaternion.Euler(0f, 0f, isPullRight ? -20f : 20f);

        transform.localPosition = targetPos;
        baseObj.transform.localPosition = pullPos;
        baseObj.transform.localRotation = targetRotation;

        cardSprite.alpha = 0f;
    }

    public void StartPushAnimation()
    {
        StartCoroutine(StartPushAnimationCo());
    }

    /// <summary>
    /// Returns baseObj to the origin, unrotated and at full alpha, over 0.15 s; EaseOutCirc slows
    /// the card as it settles.
    /// </summary>
    public IEnumerator StartPushAnimationCo()
    {
        Sequence sequence = new Sequence();

        sequence.Append(
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseOutCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localRotation", Quaternion.identity).Ease(EaseType.EaseOutCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(cardSprite, 0.15f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseOutCirc))
            );

        sequence.Play();

        yield return StartCoroutine(sequence.WaitForCompletion());
    }

    public void StartCardTurnAnimation(Vector3 targetPos, bool isPullRight, int depth)
    {
        StartCoroutine(StartCardTurnAnimationCo(targetPos, isPullRight, depth));
    }

    public IEnumerator StartCardTurnAnimationCo(Vector3 targetPos, bool isPullRight, int depth)
    {
        Vector3 pullPos = Vector3.up * 200f + (isPullRight ? Vector3.right : Vector3.left) * 100f;

        // The pull tilts only to ±10 degrees; the full ±20 is set at the end, once the turn has
        // finished.
        Quaternion targetRotation = Quaternion.Euler(0f, 0f, isPullRight ? -10f : 10f);

        Quaternion targetRotationEnd = Quaternion.Euler(0f, 0f, isPullRight ? -20f : 20f);

        Sequence sequence = new Sequence();

        sequence.Append(
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localPosition", pullPos).Ease(EaseType.EaseInCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(baseObj.transform, 0.15f, new TweenParms().Prop("localRotation", targetRotation).Ease(EaseType.EaseInCirc))
            );

        sequence.Insert(
            0f,
            HOTween.To(cardSprite, 0.15f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInCirc))
            );

        sequence.AppendInterval(0.4f);

        // Runs after the pull and the 0.4 s pause, while the card is transparent, so the jump to
        // targetPos and the new draw depth are not seen.
        sequence.AppendCallback(() => {
            transform.localPosition = targetPos;
            cardSprite.depth = depth;
        });

        sequence.Play();
        // tweenRotation is enabled only while the sequence runs; afterwards it is disabled and
        // Identify is called on its transform.
        tweenRotation.enabled = true;

        yield return StartCoroutine(sequence.WaitForCompletion());

        tweenRotation.enabled = false;
        tweenRotation.transform.Identify();

        // Leaves baseObj at ±20 degrees, the same tilt SetPos uses, so a following push starts
        // from the usual pulled pose.
        baseObj.transform.localRotation = targetRotationEnd;
    }
}
