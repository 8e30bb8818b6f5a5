/*
 * Plays an armor effect built from several ColorObject sprites. AnimationPlay hides and shrinks
 * them, then a coroutine fades each one in and scales it up after a per-index delay. After 1.2
 * seconds it repeats a double pulse on all of them every 5 seconds, with no end. AnimationPlayBack
 * stops that loop and runs an exit in which each sprite, after a shorter per-index delay, grows to
 * 1.5 times its size and fades, and then all are deactivated. DispOnOffEffect only fades alpha.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class InfiniteAirBag : ArmorEffectBase
{

    [SerializeField]
    List<ColorObject> airBagList;

    Holoville.HOTween.Sequence sequence;

    Coroutine playCoroutine;

    /// <summary>
    /// Entry delays keyed by position in airBagList. Only keys 0 to 4 exist, so the list must hold
    /// at most five sprites for both delay lookups to succeed.
    /// </summary>
    static Dictionary<int, float> delayDict = new Dictionary<int, float>()
    {
        { 0, 0f },
        { 1, 0.25f },
        { 2, 0.25f },
        { 3, 0.5f },
        { 4, 0.5f }
    };

    /// <summary>
    /// Mirrors the entry delay so that sprites that came in later leave sooner.
    /// </summary>
    private static float GetPlayBackDelay(int index)
    {
        // For example, index 0 gives (0.5 - 0) * 0.5 = 0.25 s, indices 1 and 2 give 0.125 s, and
        // indices 3 and 4 give 0 s.
        return (0.5f - delayDict[index]) * 0.5f;
    }

    public override void AnimationPlay()
    {
        airBagList.ForEach(aAirBag =>
            {
                aAirBag.gameObject.SetActive(false);
                aAirBag.gameObject.transform.localScale = new Vector3(0.1f, 0.1f, 1f);
                aAirBag.alpha = 0f;
            });

        // Stopping an earlier loop first keeps two coroutines from driving the same transforms.
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
        }
        playCoroutine = StartCoroutine(_AnimationPlay());
    }

    IEnumerator _AnimationPlay()
    {
        // Waiting one frame lets the hidden, shrunken reset take effect before the sprites are
        // shown.
        yield return null;
        airBagList.ForEach(aAirBag =>
            {
                aAirBag.gameObject.SetActive(true);
                aAirBag.ChangeAlpha(1f, 0.35f);
                // The field is overwritten for each sprite, so after the loop it refers only to
                // the last sprite's sequence. IndexOf gives duplicate entries the delay of their
                // first position.
                sequence = new Sequence();
                //点滅を開始するまでのDelay
                sequence.AppendInterval(delayDict[airBagList.IndexOf(aAirBag)]);
                //アイテム化する際に拡大
                sequence.Append(HOTween.To(aAirBag.transform, 0.35f, new TweenParms()
                                 .Prop("localScale", Vector3.one)
                                 .Ease(EaseType.EaseOutBack)));

                sequence.Play();
            });
        // 1.2 s covers the longest entry: a 0.5 s delay plus the 0.35 s scale-up.
        yield return new WaitForSeconds(1.2f);

        //再アニメーション
        while (true)
        {
            airBagList.ForEach(aAirBag =>
            {
                // Each pulse goes to 1.2 and back twice, 4 x 0.2 = 0.8 s in all. Every sprite
                // pulses together, and the pulse restarts every 5 s.
                sequence = new Sequence();
                sequence.Append(HOTween.To(aAirBag.transform, 0.2f, new TweenParms()
                                    .Prop("localScale", Vector3.one * 1.2f)
                                    .Ease(EaseType.EaseOutQuad)));
                sequence.Append(HOTween.To(aAirBag.transform, 0.2f, new TweenParms()
                                    .Prop("localScale", Vector3.one)
                                    .Ease(EaseType.EaseInQuad)));
                sequence.Append(HOTween.To(aAirBag.transform, 0.2f, new TweenParms()
                                    .Prop("localScale", Vector3.one * 1.2f)
                                    .Ease(EaseType.EaseOutQuad)));
                sequence.Append(HOTween.To(aAirBag.transform, 0.2f, new TweenParms()
                                    .Prop("localScale", Vector3.one)
                                    .Ease(EaseType.EaseInQuad)));
                sequence.Play();
            });
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// 最後まで生き残った際の演出
    /// </summary>
    public override void AnimationPlayBack()
    {
        if (playCoroutine != null)
        {
            StopCoroutine(playCoroutine);
            playCoroutine = null;
        }
        StartCoroutine(coRoutePlayBackAnimation());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return null;
        // Only the sequence last stored in the field is killed, which here is the last sprite's
        // latest pulse.
        if (sequence != null)
        {
            sequence.Kill();
        }

        airBagList.ForEach(aAirBag =>
        {
            // This local sequence hides the field, so exit sequences are never stored and cannot
            // be killed through it.
            Sequence sequence = new Sequence();
            float time = GetPlayBackDelay(airBagList.IndexOf(aAirBag));

            sequence.AppendInterval(time);
            sequence.Append(HOTween.To(aAirBag.transform, 0.2f, new TweenParms()
                                        .Prop("localScale", Vector3.one * 1.5f)
                                        .Ease(EaseType.EaseOutQuart)));
            // The fade starts at the absolute time time + 0.1, halfway through the 0.2 s growth.
            sequence.InsertCallback(time + 0.1f, () => aAirBag.ChangeAlpha(0f, 0.1f));

            sequence.Play();
        });
        // 0.8 s outlasts the longest exit, 0.25 + 0.2 s, before every sprite is deactivated.
        yield return new WaitForSeconds(0.8f);
        airBagList.ForEach(aAirBag => aAirBag.gameObject.SetActive(false));
    }

    public override void DispOnOffEffect(bool _b)
    {
        // Changes alpha only. Active state and scale stay as they are.
        if (_b)
        {
            airBagList.ForEach(aAirBag =>
            {
                aAirBag.ChangeAlpha(1f, 0.05f);
            }
            );
        }
        else
        {
            airBagList.ForEach(aAirBag =>
            {
                aAirBag.ChangeAlpha(0f, 0.05f);
            }
            );
        }
    }

}
