/*
 * Plays a lightning burst: the bolts stretch from zero height to full height, then fade out, while
 * a flash grows, holds and shrinks as it fades. Reset runs at the start of every play, restoring
 * zero bolt scale, full bolt alpha and the initial flash values, and gives the bolts a new base
 * rotation. PlayAnimation finishes when the bolt fade ends and does not wait for the flash
 * coroutine it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0219

/// <summary>
/// 越えられない壁のサンダースパーク
/// </summary>
public class LongestThunderArrowSpark : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// 雷TransList
    /// </summary>
    [SerializeField]
    List<Transform> thunderList;

    /// <summary>
    /// 雷ColorObject
    /// </summary>
    [SerializeField]
    ColorObject thunderColor;

    /// <summary>
    /// 雷根Trans
    /// </summary>
    [SerializeField]
    Transform thunderBase;

    /// <summary>
    /// フラッシュTrans
    /// </summary>
    [SerializeField]
    Transform flashTransform;

    /// <summary>
    /// フラッシュColor
    /// </summary>
    [SerializeField]
    ColorObject flashColor;

    /// <summary>
    /// 雷の大きさ遷移
    /// </summary>
    readonly SimpleTuple<Vector3, Vector3> thunderScaleTuple =
        SimpleTuple.Create(new Vector3(2.0f, 0.0f), new Vector3(2.0f, 2.5f));
    
    /// <summary>
    /// 雷の位置遷移
    /// </summary>
    readonly SimpleTuple<Vector3, Vector3> thunderPosTuple =
        SimpleTuple.Create(Vector3.zero, Vector3.up * 600.0f);

    /// <summary>
    /// フラッシュの大きさ遷移
    /// </summary>
    readonly SimpleTuple<Vector3, Vector3> flashScaleTuple =
        SimpleTuple.Create(Vector3.zero, Vector3.one * 3.0f);

    /// <summary>
    /// フラッシュの透明度遷移
    /// </summary>
    readonly SimpleTuple<float, float> flashAlphaTuple =
        SimpleTuple.Create(0.6f, 0.0f);

    /// <summary>
    /// 雷生成時の大きさ遷移時間
    /// </summary>
    [SerializeField]
    float thunderScaleTime = 0.5f;

    /// <summary>
    /// 雷生成時の透明度遷移時間
    /// </summary>
    [SerializeField]
    float thunderAlphaTime = 0.1f;

    /// <summary>
    /// フラッシュの大きくなっていく時間
    /// </summary>
    [SerializeField]
    float flashScaleUpTime = 0.3f;

    /// <summary>
    /// フラッシュの透明度が下がり始めまでの時間
    /// </summary>
    [SerializeField]
    float flashAlphaDelay = 0.4f;

    /// <summary>
    /// フラッシュの透明度が下がっていく時間
    /// </summary>
    [SerializeField]
    float flashAlphaTime = 0.1f;

    /// <summary>
    /// フラッシュの小さくなっていく時間
    /// </summary>
    [SerializeField]
    float flashScaleDownTime = 0.2f;

    public override void Init()
    {
        base.Init();
        // Puts the bolts and flash into their pre-play state so nothing shows until PlayAnimation
        // runs.
        Reset();
    }

    void Reset()
    {
        // Every bolt is set to zero scale and to the start position, which is Vector3.zero.
        thunderList.ForEach(_tr =>
            {
                _tr.localScale = Vector3.zero;
                _tr.localPosition = thunderPosTuple.Item1;
            });
        thunderColor.alpha = 1.0f;
        // Rotates the bolt base about the Z axis by the angle from NikuMath.GetRandF(360.0f), so
        // the bolts point in a new direction on each play.
        thunderBase.localRotation = Quaternion.AngleAxis(NikuMath.GetRandF(360.0f), Vector3.forward);
        flashColor.alpha = flashAlphaTuple.Item1;
        flashTransform.localScale = flashScaleTuple.Item1;
    }

    [ContextMenu("Play")]
    void PlayAnim()
    {
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        // Resetting here lets the effect be replayed without calling Init again.
        Reset();
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The flash runs as its own coroutine in parallel with the bolt animation below.
        StartCoroutine(PlayFlashAnimation());
        yield return NORVIRIX.Fade.FloatFade(_t =>
        {
            // The scale goes from (2, 0, 0) to (2, 2.5, 0): width stays at 2 while height grows
            // from 0 to 2.5, accelerating with QuadIn. One value is computed per step and applied
            // to every bolt.
            var scale = NikuEase.Lerp(thunderScaleTuple.Item1,
                                      thunderScaleTuple.Item2,
                                      _t,
                                      NikuEase.EASING.QuadIn);
            thunderList.ForEach(_tr => _tr.localScale = scale);
        },  thunderScaleTime);
        
        // Starts only after the growth finishes, so with the defaults the bolts fade over 0.5 to
        // 0.6 seconds.
        yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                thunderColor.alpha = NikuEase.Lerp(1.0f,
                                                   0.0f,
                                                   _t,
                                                   NikuEase.EASING.CubicIn);
            },  thunderAlphaTime);
    }

    /// <summary>
    /// フラッシュの演出
    /// </summary>
    IEnumerator PlayFlashAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // Not awaited: the flash grows from zero to 3 over flashScaleUpTime while the delay below
        // is already counting.
        var scaleUpCo = StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                _t => flashTransform.localScale = NikuEase.Lerp(flashScaleTuple.Item1,
                                                                flashScaleTuple.Item2,
                                                                _t,
                                                                NikuEase.EASING.Linear),
                flashScaleUpTime)
            );
        
        // With the defaults the flash reaches full size at 0.3 seconds and holds it until 0.4
        // seconds; a delay shorter than flashScaleUpTime would let both scale coroutines write the
        // flash scale at once.
        yield return this.WaitForFixedSeconds(flashAlphaDelay);

        // Shrinks from 3 back to zero over flashScaleDownTime in parallel with the alpha fade.
        var scaleDownCo = StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                _t => flashTransform.localScale = NikuEase.Lerp(flashScaleTuple.Item2,
                                                                flashScaleTuple.Item1,
                                                                _t,
                                                                NikuEase.EASING.Linear),
                flashScaleDownTime)
            );

        // Alpha drops from 0.6 to 0 over 0.1 seconds; the method returns when this ends, at about
        // 0.5 seconds, while the shrink runs on until about 0.6.
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                _t => flashColor.alpha = NikuEase.Lerp(flashAlphaTuple.Item1,
                                                       flashAlphaTuple.Item2,
                                                       _t, 
                                                       NikuEase.EASING.CubicIn),
                flashAlphaTime)
            );
    }


}
