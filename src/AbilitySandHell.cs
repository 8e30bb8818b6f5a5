/*
 * Shows the sand hell armor effect in three parts: a sand sprite that fades and shrinks in and
 * then grows and fades out on removal, a wind sprite animation replayed with pauses between runs,
 * and a hit animation. Play and playback each start after a one-frame wait. On a hit, the effect
 * plays a sound and a stop text, pauses the WaitAnime position tween, restarts the HitAnime
 * object, and resumes the tween after 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class AbilitySandHell : ArmorEffectBase {

    [SerializeField]
    private ColorObject Sand;        // 砂
    [SerializeField]
    private UISpriteAnimation SprAnime;   // 風エフェクト
    [SerializeField]
    private TweenPosition WaitAnime; // 解除待機アニメーション
    [SerializeField]
    private GameObject HitAnime; // ヒットアニメーション

    /// <summary>
    /// These two fields loop the wind sprite with gaps. While DispStatus is true, Update waits for
    /// the animation to finish. Then, with DispStatus false, it counts DispWait down and calls
    /// Reset on the sprite animation.
    /// </summary>
    private bool DispStatus = false;     // 風エフェクト表示フラグ
    private float DispWait = 0.0f;      // 風エフェクト表示時間
    private void Update()
    {
        if(true == DispStatus)
        {
            if(false == SprAnime.isPlaying)
            {
                // Each run starts 0.5 s after the previous one ends. The first run starts on the
                // first Update, because DispWait begins at 0.
                DispWait = 0.5f;
                DispStatus = false;
            }
        }
        else
        {
            DispWait -= Time.deltaTime;
            if(DispWait <= 0)
            {
                SprAnime.Reset();
                DispStatus = true;
            }
        }
    }

    #region 再生/停止アニメーション

    // 再生アニメーション
    public override void AnimationPlay()
    {
        Sand.gameObject.SetActive(false);
        // Start state: hidden, scaled 1.2 and transparent. The coroutine then shrinks the sand to
        // 1.0 while fading it to opaque.
        Sand.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        Sand.alpha = 0.0f;
        // Hides the hit animation so a new play starts without it showing.
        HitAnime.SetActive(false);

        StartCoroutine(_AnimationPlay());
    }

    IEnumerator _AnimationPlay()
    {
        yield return null;

        Sand.gameObject.SetActive(true);
        Sand.ChangeAlpha(1, 0.3f);
        HOTween.To(Sand.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.6f);
    }

    // 終了アニメーション
    public override void AnimationPlayBack()
    {
        StartCoroutine(coRoutePlayBackAnimation());
    }

    IEnumerator coRoutePlayBackAnimation()
    {
        yield return null;

        // Grows to 1.2 over 0.6 s. The fade starts at 0.3 s and takes 0.3 s, so the sand is
        // deactivated as both finish.
        HOTween.To(Sand.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1.0f)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.3f);

        Sand.ChangeAlpha(0.0f, 0.3f);

        yield return new WaitForSeconds(0.3f);

        Sand.gameObject.SetActive(false);
    }
    #endregion
    #region 表示/非表示制御

    // 表示/非表示設定
    public override void DispOnOffEffect( bool _b ) 
    {
        if(true == _b)
        {
            Sand.gameObject.SetActive(true);
        }
        else
        {
            Sand.gameObject.SetActive(false);
        }
    }
    #endregion

    #region ゲームパート用アニメーション

    // ゲームパートのアニメーション
    public override void AnimationHitAction()
    {
        StartCoroutine(coRouteAnimationHitAction());
    }

    IEnumerator coRouteAnimationHitAction()
    {
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_130);
        StartCoroutine(SeqBattle.Instance.coDispStopAbilityText(NIKU_ENUMS.CHRBUFFTYPE.SANDHELLTEXT));

        WaitAnime.enabled = false;

        // Deactivating and then reactivating makes the object's enable handlers run on every hit,
        // even if it was still active.
        HitAnime.SetActive(false);
        HitAnime.SetActive(true);

        // The position tween stays paused for the 0.5 s of the hit.
        yield return new WaitForSeconds(0.5f);

        WaitAnime.enabled = true;
    }


    #endregion
}
