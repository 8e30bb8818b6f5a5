/*
 * Grows ring sprites from zero to EndScale and fades them out. LoopWaveAnimationPlay scales the
 * base by the character's scale, then fires the three rings one after another, NextWaitTime apart,
 * LoopNum times. It waits until every ring animation has finished. OneShotWaveAnimationPlay plays
 * only the first ring once, with its own duration. Init hides every ring and sets the base scale
 * to zero.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Beltelio.Scene;
using UnityEngine;

public class HellSymphonyShockWave : BaseScript
{
    [SerializeField] private Transform BaseWave;

    [SerializeField] private UISprite WaveOne;
    [SerializeField] private UISprite WaveTwo;
    [SerializeField] private UISprite WaveThree;

    [SerializeField] private Vector3 EndScale;
    [SerializeField] private float NextWaitTime;
    [SerializeField] private float MoveTakeTime;
    [SerializeField] private int LoopNum;

    [SerializeField] private float OneShotMoveTakeTime;

    public override void Init()
    {
        if (BaseWave != null) { BaseWave.transform.localScale = Vector3.zero; }

        if (WaveOne != null) 
        { 
            WaveOne.transform.localScale = Vector3.one; 
            WaveOne.alpha = 0;
        }

        if (WaveTwo != null) 
        { 
            WaveTwo.transform.localScale = Vector3.one; 
            WaveTwo.alpha = 0;
        }

        if (WaveThree != null) 
        { 
            WaveThree.transform.localScale = Vector3.one; 
            WaveThree.alpha = 0;
        }
    }

    public IEnumerator LoopWaveAnimationPlay(Vector3 _charaScale)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // キャラスケールの分拡大
        BaseWave.localScale = _charaScale;

        var coList = new List<Coroutine>();
        // Each pass launches three ring animations, so 3 × LoopNum run in total. Each ring
        // restarts every 3 × NextWaitTime, and its runs overlap on the same sprite when
        // MoveTakeTime is longer than that.
        for (int i = 0; i < LoopNum; ++i)
        {
            // 衝撃波用のポップバウンドからのフェードアウト
            coList.Add(StartCoroutine(ScaleupFadeout(WaveOne)));
            yield return this.WaitForFixedSeconds(NextWaitTime);
            coList.Add(StartCoroutine(ScaleupFadeout(WaveTwo)));
            yield return this.WaitForFixedSeconds(NextWaitTime);
            coList.Add(StartCoroutine(ScaleupFadeout(WaveThree)));
            yield return this.WaitForFixedSeconds(NextWaitTime);
        }
        yield return this.WaitForCoroutineGroup(coList);
    }

    IEnumerator ScaleupFadeout(UISprite _sprite)
    {
        _sprite.alpha = 1;
        _sprite.transform.localScale = Vector3.one;
        var wave = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sprite.transform.localScale = NikuEase.Lerp(Vector3.zero, EndScale, _t, NikuEase.EASING.Linear);
        }, MoveTakeTime));

        // The CubicOut fade begins 0.1 s before the growth ends, so with MoveTakeTime 0.5 the ring
        // fades between 0.4 s and 0.5 s.
        yield return this.WaitForFixedSeconds(MoveTakeTime - 0.1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sprite.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.CubicOut);
        }, 0.1f));

        // Awaiting the growth tween keeps the caller's group wait going while the ring is still
        // scaling.
        yield return wave;
    }

    public IEnumerator OneShotWaveAnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Repeats the ScaleupFadeout steps on the first ring with OneShotMoveTakeTime and leaves
        // the base scale untouched.
        WaveOne.alpha = 1;
        WaveOne.transform.localScale = Vector3.one;
        var wave = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            WaveOne.transform.localScale = NikuEase.Lerp(Vector3.zero, EndScale, _t, NikuEase.EASING.Linear);
        }, OneShotMoveTakeTime));

        yield return this.WaitForFixedSeconds(OneShotMoveTakeTime - 0.1f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            WaveOne.alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.CubicOut);
        }, 0.1f));

        yield return wave;
    }
}
