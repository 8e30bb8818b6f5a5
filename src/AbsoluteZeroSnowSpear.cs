/*
 * Plays the sprites in list order as a crossfade: each step fades the current sprite in over
 * fadeTime while fading the previous one out, then waits 0.2 seconds before the next step. The ID
 * set by SetChrId is stored for callers to read and is not used by the animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219
/// <summary>
/// カメラに張り付く氷結演出を管理する
/// </summary>
public class AbsoluteZeroSnowSpear : MonoBehaviour
{
    /// <summary>
    /// 氷結スプライト
    /// </summary>
    [SerializeField, Tooltip("氷結スプライト")]
    List<UISprite> snowSpearSprite;

    /// <summary>
    /// フェード時間
    /// </summary>
    [Range(0f, 1f)]
    [SerializeField, Tooltip("フェード時間")]
    float fadeTime = 1f;

    public int chrId { get; private set; }

    /// <summary>
    /// 演出に紐付くキャラクターのIDをセットする
    /// </summary>
    /// <param name="_chrId"></param>
    public void SetChrId(int _chrId)
    {
        chrId = _chrId;
    }

    /// <summary>
    /// 演出スタート
    /// </summary>
    public IEnumerator Animation(bool isPlaySe = false)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        for (var i = 0; i < snowSpearSprite.Count; i++)
        {
            // Yielding on the started fade makes the loop wait for it to finish, so the captured
            // loop variable i cannot change while the lambda is still using it.
            yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(_t =>
                {
                    snowSpearSprite[i].alpha = NikuEase.Lerp(0, 1, _t);

                    // The first sprite has no predecessor and fades in alone, and the last sprite
                    // is left at alpha 1.
                    if (i > 0)
                    {
                        snowSpearSprite[i - 1].alpha = NikuEase.Lerp(1, 0, _t);
                    }
                },
                fadeTime)
            );

            // With isPlaySe, the sound plays after every sprite except the last, and the last step
            // ends the loop without the 0.2 second wait; with three sprites, sounds follow sprites
            // 0 and 1. Without isPlaySe there is no sound and every step waits.
            if(isPlaySe && i != snowSpearSprite.Count-1)
            {
                SoundManagerUI.Instance.PlaySE(SeId.SE_138);
            }
            else if (isPlaySe && i == snowSpearSprite.Count - 1)
            {
                break;
            }


            yield return this.WaitForFixedSeconds(0.2f);
        }
    }
}
