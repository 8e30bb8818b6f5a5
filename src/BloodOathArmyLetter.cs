/*
 * Animates a single letter sprite through phases the owner calls in turn. ShowLetter scales
 * letterBase from 1.2 to 1 while fading the sprite in; FloatLetter scales it from 1 to 2 while
 * fading it out, which is the state SlamLetter starts from. SlamLetter brings the scale back from
 * 2 to 1 while fading in, fires a callback, then fades in the colour overlay; FadeLetter fades the
 * sprite and overlay out while the under sprite rises and then fades. Init zeroes all three alphas
 * so the first phase starts from an invisible letter, and GetPolygonPoints exposes the outline
 * points shifted by adjustmentBase.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// なんちゃって軍団が扱うパーツ
/// </summary>
public class BloodOathArmyLetter : Beltelio.Scene.BaseScript
{
    
    
    /// <summary>
    /// 移動量調整用Transform
    /// </summary>
    [SerializeField]
    Transform adjustmentBase;
    
    /// <summary>
    /// 文字のベースTransform
    /// </summary>
    [SerializeField]
    Transform letterBase;
    
    [SerializeField]
    UISprite letterSprite;
    [SerializeField]
    UISprite letterUnderSprite;
    /// <summary>
    /// Overlay whose alpha is raised at the end of SlamLetter and lowered together with the letter
    /// in FadeLetter.
    /// </summary>
    [SerializeField]
    ColorObject colorAdd;
    
    /// <summary>
    /// "文字" を描画するために必要な座標群
    /// </summary>
    [SerializeField]
    List<Transform> polygon;
    
    /// <summary>
    /// 文字が表示される時間
    /// </summary>
    [SerializeField]
    float showTime = 1.0f;
    
    /// <summary>
    /// 文字が遠くへ行く時間
    /// </summary>
    [SerializeField]
    float upTime = 0.5f;
    
    /// <summary>
    /// 文字が戻ってくるまでの待機時間
    /// </summary>
    [SerializeField]
    float upWaitTime = 0.3f;
    
    /// <summary>
    /// 文字がうち降ろされる時間
    /// </summary>
    [SerializeField]
    float downTime = 0.2f;
    
    /// <summary>
    /// 再度表示するまでの待機時間
    /// </summary>
    [SerializeField]
    float downWaitTime = 0.3f;
    
    /// <summary>
    /// 赤く染まってくる時間
    /// </summary>
    [SerializeField]
    float redTime = 0.5f;
    
    /// <summary>
    /// フェードアウトする時間
    /// </summary>
    [SerializeField]
    float fadeTime = 0.7f;
    
    /// <summary>
    /// 残り残影が出るまでの待機時間
    /// </summary>
    [SerializeField]
    float residueDelayTime = 0.5f;
    
    /// <summary>
    /// 残影が出続ける時間
    /// </summary>
    [SerializeField]
    float residueWaitTime = 0.5f;
    
    /// <summary>
    /// 残影がフェードアウトする時間
    /// </summary>
    [SerializeField]
    float underFadeTime = 0.7f;

    [ContextMenu("Init")]
    public override void Init()
    {
        base.Init();
        // Hides the letter, the under sprite and the overlay, which ShowLetter and FadeLetter
        // assume as their starting alphas.
        letterSprite.alpha = 0.0f;
        letterUnderSprite.alpha = 0.0f;
        colorAdd.alpha = 0.0f;
    }
    
    /// <summary>
    /// 多角形を描画するための点たちを返す
    /// </summary>
    public List<Vector3> GetPolygonPoints()
    {
        // Each point's localPosition is shifted by the adjustment base's localPosition; a point at
        // (10, 0, 0) with the base at (5, 5, 0) becomes (15, 5, 0). An empty polygon list gives an
        // empty result.
        var points = polygon.Select(_p => _p.localPosition).ToList();
        var basePoint = adjustmentBase.localPosition;
        for (var i = 0; i < points.Count; i++)
        {
            var p = points[i];
            points[i] = p + basePoint;
        }
        return points;
    }

    [ContextMenu("ShowLetter")]
    void InsShowLetter()
    {
        StartCoroutine(ShowLetter());
    }
    
    /// <summary>
    /// ゆっくりと出てくる
    /// </summary>
    public IEnumerator ShowLetter()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startScale = Vector3.one * 1.2f;
        var finalScale = Vector3.one;
        
        // The scale eases out quickly toward 1 while the alpha rises linearly, so the letter
        // settles in size before it is fully opaque.
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            letterBase.localScale = NikuEase.Lerp(startScale,
                                                  finalScale,
                                                  _t,
                                                  NikuEase.EASING.QuartOut);
            letterSprite.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.Linear);
        },  showTime);
    }
    
    /// <summary>
    /// 浮いている
    /// </summary>
    public IEnumerator FloatLetter()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startScale = Vector3.one;
        var finalScale = Vector3.one * 2.0f;
        
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            letterBase.localScale = NikuEase.Lerp(startScale,
                                                  finalScale,
                                                  _t,
                                                  NikuEase.EASING.QuadIn);
            // Leaves the letter invisible at double scale, which is the starting point of
            // SlamLetter.
            letterSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
        },  upTime);
    }

    [ContextMenu("SlamLetter")]
    void InsSlamLetter()
    {
        StartCoroutine(SlamLetter());
    }
    
    /// <summary>
    /// 叩きつける
    /// </summary>
    public IEnumerator SlamLetter(Action _callBack = null)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var startScale = Vector3.one;
        var finalScale = Vector3.one * 2.0f;
        
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // Starts from double size and eases back to normal size with ExpoOut, so most of the
            // shrink happens early in downTime.
            letterBase.localScale = NikuEase.Lerp(finalScale,
                                                  startScale,
                                                  _t,
                                                  NikuEase.EASING.ExpoOut);
            letterSprite.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.Linear);
        },  downTime);

        // Fires at the moment of impact, after the scale reaches 1 and before the pause and
        // overlay fade.
        _callBack.Call();

        yield return this.WaitForFixedSeconds(downWaitTime);

        // The overlay fades in after downWaitTime; with the defaults the whole slam takes about
        // 0.2 + 0.3 + 0.5 + 0.3 = 1.3 seconds plus fixed-update waits.
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            colorAdd.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuadOut);
        }, redTime);

        yield return this.WaitForFixedSeconds(0.3f);
    }

    [ContextMenu("FadeLetter")]
    void InsFadeLetter()
    {
        StartCoroutine(FadeLetter());
    }
    
    /// <summary>
    /// フェードアウトする
    /// </summary>
    public IEnumerator FadeLetter(Action _callBack = null)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // Started as a separate coroutine rather than yielded, so the waits below run in parallel
        // with this fade instead of after it.
        var fadeCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var a = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
            letterSprite.alpha = a;
            colorAdd.alpha = a;
            letterUnderSprite.alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuadIn);
        }, fadeTime));
        
        yield return this.WaitForFixedSeconds(residueDelayTime);
        
        // With the defaults this fires 0.5 seconds into the 0.7 second fade.
        _callBack.Call();

        yield return this.WaitForFixedSeconds(residueWaitTime);
        
        // With the defaults the parallel fade has ended (0.7 s) before this starts (about 1.0 s),
        // so only this fade writes the under sprite's alpha.
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            letterUnderSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.Linear);
        }, underFadeTime);
    }
}
