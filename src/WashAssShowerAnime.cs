/*
 * Plays a single beam effect. AnimationPlay hides and clears the beam objects, shows the base beam
 * with its animation, and after 0.06 s shows the back beam, laser and particles. These stay up for
 * AnimeTime seconds and are then hidden. If any of the six references is not assigned, it only
 * waits AnimeTime, so callers see the same timing.
 */
using UnityEngine;
using System.Collections;

public class WashAssShowerAnime : MonoBehaviour {

    // ビームの土台
    [SerializeField]
    GameObject BeamBase;

    // 奥側レーザー用
    [SerializeField]
    GameObject BeamBack;

    // ビームレーザー
    [SerializeField]
    ParticleSystem Laser;

    // ビーム粒子
    [SerializeField]
    ParticleSystem BeamParticle;

    // ビーム土台アニメーション
    [SerializeField]
    Animation BeamBaseAnime;

    // ビーム奥レーザーアニメーション
    [SerializeField]
    Animation BeamBackAnime;

    // アニメーション時間
    [SerializeField]
    float AnimeTime = 1.0f;

    public IEnumerator AnimationPlay()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (isMissingAsset)
        {
            yield return this.WaitForFixedSeconds(AnimeTime);
            yield break;
        }

        animationReset();
        yield return StartCoroutine(coRouteAnimation());
    }

    /// <summary>
    /// アニメーションの初期化
    /// </summary>
    private void animationReset()
    {
        BeamBase.SetActive(false);
        BeamBack.SetActive(false);

        Laser.gameObject.SetActive(false);
        BeamParticle.gameObject.SetActive(false);
        // Clearing removes particles left over from a previous run.
        Laser.Clear();
        BeamParticle.Clear();
    }

    private bool isMissingAsset { get { return !BeamBase || !BeamBack || !Laser || !BeamParticle || !BeamBaseAnime || !BeamBackAnime; } }

    /// <summary>
    /// アニメーション開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator coRouteAnimation()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BeamBase.SetActive(true);
        BeamBaseAnime.Play();

        yield return this.WaitForFixedSeconds(0.06f);

        BeamBack.SetActive(true);
        BeamBackAnime.Play();

        Laser.gameObject.SetActive(true);
        BeamParticle.gameObject.SetActive(true);
        Laser.Play();
        BeamParticle.Play();

        yield return this.WaitForFixedSeconds(AnimeTime);

        Laser.gameObject.SetActive(false);
        BeamParticle.gameObject.SetActive(false);
        // BeamBase stays active after the run, and the next animationReset hides it.
        BeamBack.SetActive(false);
    }

}
