/*
 * Runs two parts of a special-move effect. The first is a face sprite that slides from a positive
 * X offset to X 0 with trailing particles, then fades out. The second is a blast followed by a
 * one-second aura. Init hides the face, and stops, clears and deactivates all six particle
 * systems. Each animation reactivates the systems it uses and, at most, stops their emission,
 * leaving them active until the next Init.
 */
using UnityEngine;
using System.Collections;
using Beltelio.Scene;

/// <summary>
/// 秘伝の魔神斬りの処理を担当します
/// </summary>
public class MipEvilGod : BaseScript
{
    [SerializeField] private Transform faceBase;
    [SerializeField] private UISprite faceSprite;
    [SerializeField] private ParticleSystem tailParticle;
    [SerializeField] private ParticleSystem tailAdditiveParticle;
    [SerializeField] private ParticleSystem auraParticle;
    [SerializeField] private ParticleSystem auraAdditiveParticle;
    [SerializeField] private ParticleSystem blastParticle;
    [SerializeField] private ParticleSystem blastAdditiveParticle;

    private ChrStatus user;
    /// <summary>
    /// This is read only for chrScale and may stay null.
    /// </summary>
    public ChrStatus User { set { user = value; } }

    public override void Init()
    {
        faceSprite.alpha = 0;

        tailParticle.Stop();
        tailParticle.Clear();
        tailParticle.gameObject.SetActive(false);
        tailAdditiveParticle.Stop();
        tailAdditiveParticle.Clear();
        tailAdditiveParticle.gameObject.SetActive(false);

        auraParticle.Stop();
        auraParticle.Clear();
        auraParticle.gameObject.SetActive(false);
        auraAdditiveParticle.Stop();
        auraAdditiveParticle.Clear();
        auraAdditiveParticle.gameObject.SetActive(false);

        blastParticle.Stop();
        blastParticle.Clear();
        blastParticle.gameObject.SetActive(false);
        blastAdditiveParticle.Stop();
        blastAdditiveParticle.Clear();
        blastAdditiveParticle.gameObject.SetActive(false);
    }

    /// <summary>
    /// 魔神の顔が左から飛んでくるアニメーションを開始します
    /// </summary>
    /// <returns>汎用コルーチン</returns>
    public Coroutine PlayEvilGodFaceAnimation()
    {
        return StartCoroutine(PlayEvilGodAnimation_Inner());
    }

    private IEnumerator PlayEvilGodAnimation_Inner()
    {
        // Example: a user scale of 1, or no user, gives 600 / 0.392 ≈ 1530.6, and a scale of 2
        // gives ≈ 765.3.
        float startX = 600f / (0.392f * ((user != null) ? user.chrScale : 1.0f));
        faceBase.localPosition = Vector2.right * startX;
        faceSprite.alpha = 1;

        tailParticle.gameObject.SetActive(true);
        tailParticle.Play();
        tailAdditiveParticle.gameObject.SetActive(true);
        tailAdditiveParticle.Play();

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( _t =>
        {
            float _x = NikuEase.Lerp(startX, 0.0f, _t, NikuEase.EASING.QuadIn);
            // LerpWave adds a vertical wobble between -140 and 140, around a base line of -35,
            // while X eases in.
            float _y = NikuEase.LerpWave(-140, 140, _t, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 3.0f, 0.25f);
            faceBase.localPosition = new Vector3(_x, -35.0f + _y);
        }, 0.6f ));

        // The fade starts only after the 0.6 s slide, so the face vanishes at X 0 over a further
        // 0.4 s.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade( _t =>
        {
            faceSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
        }, 0.4f ));

        // Stop without Clear halts emission but does not remove particles already emitted.
        tailParticle.Stop();
        tailAdditiveParticle.Stop();
    }

    /// <summary>
    /// 魔神の力を取り戻すアニメーションを開始します
    /// </summary>
    /// <returns>汎用コルーチン</returns>
    public Coroutine PlayPowerUpAnimation()
    {
        return StartCoroutine(PlayPowerUpAnimation_Inner());
    }

    private IEnumerator PlayPowerUpAnimation_Inner()
    {
        blastParticle.gameObject.SetActive(true);
        blastParticle.Play();
        blastAdditiveParticle.gameObject.SetActive(true);
        blastAdditiveParticle.Play();

        // The aura starts one fixed update after the blast.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        auraParticle.gameObject.SetActive(true);
        auraParticle.Play();
        auraAdditiveParticle.gameObject.SetActive(true);
        auraAdditiveParticle.Play();

        // The aura emits for 1 s. The blast systems are not stopped here; Init stops them.
        yield return this.WaitForFixedSeconds(1.0f);
        auraParticle.Stop();
        auraAdditiveParticle.Stop();

        // The coroutine lasts about 1.3 s plus one fixed update.
        yield return this.WaitForFixedSeconds(0.3f);
    }
}
