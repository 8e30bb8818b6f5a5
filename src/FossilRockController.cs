/*
 * Drives a rock-break effect. PlayCrumbleParticle restarts a dust burst. PlayExplosionAnimation
 * starts an explosion and plays a sound, shows the fossil, fades out the rock, waits, drops the
 * fossil with a bounce and then fades it out. Both methods are coroutines that the caller must
 * start. In the explosion sequence each step is awaited in turn, so it lasts about one frame plus
 * the 0.1, 0.2, 0.3 and 0.3 seconds given to its steps.
 */
using System.Collections;
using NORVIRIX;
using UnityEngine;

public class FossilRockController : MonoBehaviour
{
    /// <summary>
    /// 岩のスプライト
    /// </summary>
    [SerializeField]
    protected UISprite RockSprite;

    /// <summary>
    /// 砂埃のパーティクル
    /// </summary>
    [SerializeField]
    protected ParticleSystem CrumbleParticle;

    /// <summary>
    /// 爆発パーティクル
    /// </summary>
    [SerializeField]
    protected ParticleSystem ExplosionParticle;

    /// <summary>
    /// 化石のオブジェクト
    /// </summary>
    [SerializeField]
    protected UIWidget FossilObject;

    /// <summary>
    /// 化石のトランスフォーム
    /// </summary>
    [SerializeField]
    protected Transform FossilTransform;

    /// <summary>
    /// 化石が落ちるトランスフォームのYの位置
    /// </summary>
    [SerializeField]
    protected float FossilDropY = -40f;

    /// <summary>
    /// 砂埃のパーティクルを再生する
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayCrumbleParticle()
    {
        // Stopping, then waiting until the end of the frame before Play, restarts the burst from
        // its beginning even if it is still playing.
        CrumbleParticle.Stop();
        yield return YieldInstructionCache.WaitForEndOfFrame;
        CrumbleParticle.Play();
    }

    /// <summary>
    /// 化石が現れて消えるまでのアニメーション
    /// </summary>
    /// <returns></returns>
    public IEnumerator PlayExplosionAnimation()
    {
        ExplosionParticle.gameObject.SetActive(true);
        ExplosionParticle.Stop();
        yield return YieldInstructionCache.WaitForEndOfFrame;
        ExplosionParticle.Play();

        // The fossil appears in the same frame that the explosion starts and the sound plays.
        FossilObject.gameObject.SetActive(true);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        // The rock's alpha falls from 1 to 0 over 0.1 seconds with a quad-out ease.
        yield return Fade.FloatFade((_t) => 
        {
            RockSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadOut);
        } , 0.1f, false);

        yield return this.WaitForFixedSeconds(0.2f);

        yield return Fade.FloatFade((_t) =>
        {
            float y = NikuEase.Lerp(0, FossilDropY, _t, NikuEase.EASING.BounceOut);
            // BounceOut takes y from 0 to FossilDropY, so with the default of -40 the fossil falls
            // 40 units and bounces at the bottom; x is set to 0 on every step.
            FossilTransform.localPosition = Vector2.up * y;

        }, 0.3f, false);

        // The method ends only when this last fade has finished.
        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            FossilObject.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadOut);
        }, 0.3f, false));
    }
}
