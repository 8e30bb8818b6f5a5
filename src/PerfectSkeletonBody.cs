/*
 * Plays a frame-by-frame sprite animation in place of the character's body. Going forward, it
 * hides the chrBall body and shows the sprite at StartFrame. It then steps through FrameCount
 * frames over AnimationDuration while the flag fades out in parallel, and holds the last frame for
 * HoldDuration. Going in reverse, it plays the frames backwards while the flag fades in, holds,
 * then hides the sprite and shows the body again. The Skip and Reset methods set these end and
 * start states directly, in matching pairs.
 */
using System.Collections;
using UnityEngine;
using Beltelio;

/// <summary>回避発生時に爆発する、スケルトンの足</summary>
public class PerfectSkeletonBody : EvasionEffect
{
    /// <summary>足があるスプライト</summary>
    [SerializeField] protected UISprite AnimationSprite;
    /// <summary>スプライトの名前のうち、共通部分</summary>
    [SerializeField] protected string SpritePrefix = "skeletonbody_{0:D2}";
    /// <summary>最初のスプライトに付けられたサフィックス番号</summary>
    [SerializeField] protected int StartFrame = 1;
    /// <summary>今回使うスプライトフレームの数</summary>
    [SerializeField] protected int FrameCount = 4;
    /// <summary>全フレームを表示する時間</summary>
    [SerializeField] protected float AnimationDuration = 0.5f;
    /// <summary>最終地点に居続けている時間</summary>
    [SerializeField] protected float HoldDuration = 0.3f;

    protected override IEnumerator AnimateForwardCoroutineImplementation()
    {
        chrBall.SetBodyDispOFF();
        // SpritePrefix is a format string. With the defaults, StartFrame 1 gives
        // "skeletonbody_01", zero-padded by D2.
        AnimationSprite.spriteName = string.Format(SpritePrefix, StartFrame);
        AnimationSprite.cachedGameObject.SetActive(true);

        // 1枚ずつのスプライトに、表示する時間
        float durationPerFrame = AnimationDuration / (FrameCount - 1);
        SoundManagerUI.Instance.PlaySE(SeId.SE_132);
        
        // Not awaited, so the flag fade-out runs alongside the frame steps over the same duration.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            flagObject.SetAlpha(1f - _t);
        }, AnimationDuration));

        for (int i = 1; i < FrameCount; i++)
        {
            yield return this.WaitForFixedSeconds(durationPerFrame);
            // With the defaults, the frames shown are 01, 02, 03 and 04.
            AnimationSprite.spriteName = string.Format(SpritePrefix, StartFrame + i);
        }
        yield return this.WaitForFixedSeconds(HoldDuration);
    }

    protected override IEnumerator AnimateReverseCoroutineImplementation()
    {
        // With the defaults, lastFrame is 1 + 4 − 1 = 4.
        int lastFrame = StartFrame + FrameCount - 1;
        AnimationSprite.spriteName = string.Format(SpritePrefix, lastFrame);
        AnimationSprite.cachedGameObject.SetActive(true);

        // 1枚ずつのスプライトに、表示する時間
        float durationPerFrame = AnimationDuration / (FrameCount - 1);

        // The flag fades in over the same time the frames take to run backwards, and this fade is
        // not awaited.
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            flagObject.SetAlpha(_t);
        }, AnimationDuration));

        for (int i = 1; i < FrameCount; i++)
        {
            yield return this.WaitForFixedSeconds(durationPerFrame);
            // Counts down from lastFrame to StartFrame.
            AnimationSprite.spriteName = string.Format(SpritePrefix, lastFrame - i);
        }
        yield return this.WaitForFixedSeconds(HoldDuration);
        // The sprite is hidden and the body shown only after the hold, so the two never overlap.
        AnimationSprite.cachedGameObject.SetActive(false);
        chrBall.SetBodyDispON();
    }

    protected override void SkipForward()
    {
        // Jumps straight to the forward end state: body hidden, flag invisible, last frame shown.
        chrBall.SetBodyDispOFF();
        int lastFrame = StartFrame + FrameCount - 1;
        flagObject.SetAlpha(0f);
        AnimationSprite.spriteName = string.Format(SpritePrefix, lastFrame);
        AnimationSprite.cachedGameObject.SetActive(true);
    }

    protected override void ResetForward()
    {
        // Same state as SkipReverse: flag visible, first frame set, sprite hidden, body shown.
        flagObject.SetAlpha(1f);
        AnimationSprite.spriteName = string.Format(SpritePrefix, StartFrame);
        AnimationSprite.cachedGameObject.SetActive(false);
        chrBall.SetBodyDispON();
    }

    protected override void SkipReverse()
    {
        flagObject.SetAlpha(1f);
        AnimationSprite.spriteName = string.Format(SpritePrefix, StartFrame);
        AnimationSprite.cachedGameObject.SetActive(false);
        chrBall.SetBodyDispON();
    }

    protected override void ResetReverse()
    {
        // Same state as SkipForward.
        flagObject.SetAlpha(0f);
        chrBall.SetBodyDispOFF();
        int lastFrame = StartFrame + FrameCount - 1;
        AnimationSprite.spriteName = string.Format(SpritePrefix, lastFrame);
        AnimationSprite.cachedGameObject.SetActive(true);
    }
}
