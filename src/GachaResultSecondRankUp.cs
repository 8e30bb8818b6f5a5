/*
 * Extends the normal reveal with a rank-up prelude. A normal capsule drops in, glows, charges with
 * five sound ticks, squashes, then bursts open to reveal a gold capsule that shakes until its
 * Animation clip ends. After that come the inherited capsule, flash, hero and name steps.
 * InitAnimation resets the base pieces first, then the prelude objects. PlayAnimationExec repeats
 * the base sequence's tail step for step rather than calling it, so a change to one does not reach
 * the other.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;


public class GachaResultSecondRankUp : GachaResultSecondNormal
{
    [SerializeField]
    protected GameObject capsuleNormal;

    [SerializeField]
    protected GameObject capsuleGold;

    [SerializeField]
    protected MotionObject capsuleGoldShake;

    [SerializeField]
    protected ColorObject capsuleNormalBase;

    [SerializeField]
    protected ColorObject capsuleNormalCover;

    [SerializeField]
    protected ColorObject glowCapsuleBG;

    [SerializeField]
    protected ColorObject glowCapsuleEdge;

    [SerializeField]
    protected GameObject capsuleEdgeLight;

    [SerializeField]
    protected ColorObject glowCapsuleBGLight;

    [SerializeField]
    protected GameObject capsuleShineEffect;

    
    /// <summary>
    /// capsuleNormal starts at y = 100 and drops to 80, where capsuleGold already sits, so gold
    /// replaces it in place. The normal cover, base and bright background light get alpha 1 because
    /// the sequence fades them to 0.
    /// </summary>
    public override void InitAnimation()
    {
        base.InitAnimation();

        capsuleNormalBase.gameObject.SetActive(false); 
        capsuleNormalBase.gameObject.transform.localPosition = Vector3.zero;
        capsuleNormalCover.gameObject.SetActive(false);
        capsuleNormalCover.gameObject.transform.localPosition = Vector3.zero;

        capsuleNormalCover.alpha = 1;
        capsuleNormalBase.alpha = 1;

        capsuleNormal.SetActive(false);
        capsuleNormal.transform.localPosition = new Vector3(0, 100, 0);

        capsuleGold.SetActive(false);
        capsuleGold.transform.localPosition = new Vector3(0, 80, 0);
        // Stopping the clip here means it begins afresh when PlayAnimationExec plays it and waits
        // on isPlaying.
        capsuleGold.GetComponent<Animation>().Stop();

        capsuleGoldShake.gameObject.transform.localPosition = Vector3.zero;

        glowCapsuleBG.gameObject.SetActive(false);
        glowCapsuleBG.alpha = 0;

        glowCapsuleEdge.gameObject.SetActive(false);
        glowCapsuleEdge.alpha = 0;

        capsuleEdgeLight.SetActive(false);
        capsuleEdgeLight.GetComponent<Animation>().Stop();

        glowCapsuleBGLight.gameObject.SetActive(false);
        glowCapsuleBGLight.alpha = 1;
        // Scale 0 lets the later tween grow this light from nothing to 1.6.
        glowCapsuleBGLight.gameObject.transform.localScale = Vector3.zero;

        capsuleShineEffect.SetActive(false);

        capsuleGold.transform.localScale = Vector3.one;
    }

    protected void PlayGlowAnimation()
    {
        glowCapsuleEdge.gameObject.SetActive(true);
        glowCapsuleBG.gameObject.SetActive(true);

        glowCapsuleEdge.ChangeAlpha(1, 0.2f);
        glowCapsuleBG.ChangeAlpha(1, 0.2f);
    }

    /// <summary>
    /// Plays the edge-light clip and five sounds 0.1 s apart, so the caller waits 0.5 s. The clip's
    /// own length is not waited on.
    /// </summary>
    protected IEnumerator PlayCapsuleLightAnimation()
    {
        capsuleEdgeLight.SetActive(true);
        capsuleEdgeLight.GetComponent<Animation>().Play();

        for (int i = 0; i < 5; i++)
        {
            SoundManagerUI.Instance.PlaySE(SeId.SE_95, 1.3f);

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Squashes the capsule to 30% height while lowering it from 80 to 60 over 0.2 s. Both tweens
    /// share that duration, so waiting on the position tween covers both. The capsule then snaps
    /// back to full scale at y = 80.
    /// </summary>
    protected IEnumerator WarmUpCapsuleAnimation(GameObject capsuleObj)
    {
        HOTween.To(capsuleObj.transform,
            0.2f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, new Vector3(1, 0.3f, 1)).Ease(EaseType.EaseOutQuad));

        yield return StartCoroutine(HOTween.To(capsuleObj.transform,
            0.2f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, 60, 0)).Ease(EaseType.EaseOutCubic)).WaitForCompletion());

        capsuleObj.transform.localScale = Vector3.one;
        capsuleObj.transform.localPosition = new Vector3(0, 80, 0);
    }

    /// <summary>
    /// Drops the normal capsule from y = 100 to 80 in 0.3 s and waits for completion.
    /// </summary>
    protected IEnumerator PlayCapusuleUnderAnimation()
    {
        capsuleNormal.SetActive(true);
        yield return StartCoroutine(HOTween.To(capsuleNormal.transform,
           0.3f,
           new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, 80, 0)).Ease(EaseType.EaseOutCubic)).WaitForCompletion());
    }

    /// <summary>
    /// The waits before the gold clip total about 4.75 s plus single frames: 0.3 drop, 0.2, 0.2,
    /// 0.5 light, 1.0, 0.2 squash, 0.05, 0.3, 1.2, 0.8. The clip's length adds to that before the
    /// 2.1 s tail shared with the normal sequence.
    /// </summary>
    public override IEnumerator PlayAnimationExec()
    {
        isPlaying = true;

        yield return null;

        // Normalコアが迫ってくる
        yield return StartCoroutine(PlayCapusuleUnderAnimation());

        // ちょっと時間あける
        yield return new WaitForSeconds(0.2f);

        // なんかそれっぽい光エフェクトをつける
        PlayGlowAnimation();

        // ちょっと時間おく
        yield return new WaitForSeconds(0.2f);

        // Normalコアに溜まってるエフェクトを表示する
        yield return StartCoroutine(PlayCapsuleLightAnimation());

        // ちょっと時間おく
        yield return new WaitForSeconds(1f);

        // Normalコアが揺れる
        yield return StartCoroutine(WarmUpCapsuleAnimation(capsuleNormal));

        // ちょっと時間あける
        yield return new WaitForSeconds(0.05f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_91, 1f); 

        // Goldが投入されるので一旦フレーム止めないとアニメーションの故障多発
        yield return YieldInstructionCache.WaitForEndOfFrame;
        // レア度効果音
        SoundManagerUI.Instance.PlaySE(SeId.SE_92, 1.2f);

        // Normalコアを消す
        capsuleNormal.SetActive(false);

        // Goldコアをだす
        capsuleGold.SetActive(true);

        // Normalコアカバー・ベースを表示
        capsuleNormalCover.gameObject.SetActive(true);
        capsuleNormalBase.gameObject.SetActive(true);

        // 不要なアニメーションを消していく
        capsuleEdgeLight.SetActive(false);
        glowCapsuleEdge.gameObject.SetActive(false);
        glowCapsuleBG.gameObject.SetActive(false);

        // Normalコアカバーとベースをあける
        HOTween.To(capsuleNormalCover.gameObject.transform,
            0.2f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, 130, 0)).Ease(EaseType.EaseOutBack));

        // Cover and base fly to ±130 in 0.2 s with an overshoot. The fade-out begins 0.3 s later,
        // after these tweens have ended.
        HOTween.To(capsuleNormalBase.gameObject.transform,
            0.2f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, -130, 0)).Ease(EaseType.EaseOutBack));


        // らいとがんがんに外に Goldコア
        glowCapsuleBGLight.gameObject.SetActive(true);
        HOTween.To(glowCapsuleBGLight.gameObject.transform,
            0.3f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one * 1.6f).Ease(EaseType.EaseOutQuad));

        // shineエフェクトくるん！
        capsuleShineEffect.SetActive(true);

        yield return new WaitForSeconds(0.3f);

        // Normalコアカバー・ベースピューンとあけた奴を消す
        capsuleNormalCover.ChangeAlpha(0, 0.2f);
        capsuleNormalBase.ChangeAlpha(0, 0.2f);

        yield return new WaitForSeconds(1.2f);

        // らいとくらくなる
        glowCapsuleBGLight.ChangeAlpha(0, 0.3f);

        yield return new WaitForSeconds(0.8f);

        // Gold揺れるください
        SoundManagerUI.Instance.PlaySE(SeId.SE_109, 2f);

        capsuleShineEffect.SetActive(false);

        // The loop below checks once per frame until the gold capsule's Animation stops. The rest
        // of the reveal and the reset of isPlaying depend on that.
        capsuleGoldShake.ShakeLoop(3f, 0.03f);
        capsuleGold.GetComponent<Animation>().Play();

        // アニメーションが終わるまで待機
        while (capsuleGold.GetComponent<Animation>().isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }

        // Goldコア消す
        capsuleGold.SetActive(false);

        // カプセル表示する
        capsuleBase.SetActive(true);
        capsuleCover.SetActive(true);
        capsuleCharaBack.SetActive(true);

        // From here the steps and waits match the base PlayAnimationExec.
        yield return StartCoroutine(PlayCapsulAnimation(capsuleBase, capsuleCover));

        capsuleCharaBack.SetActive(false);
        capsuleCharaFront.SetActive(true);
        backLight.SetActive(true);

        HOTween.To(backLight.transform,
        0.2f,
        new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one * 5).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.1f);

        whiteShield.gameObject.SetActive(true);
        whiteShield.ChangeAlpha(1, 0.1f);

        yield return new WaitForSeconds(0.6f);

        rarity.SetActive(false);
        capsuleCharaFront.SetActive(false);

        capsuleBase.SetActive(false);
        capsuleCover.SetActive(false);
        backLight.SetActive(false);

        whiteShield.ChangeAlpha(0, 0.4f);

        yield return new WaitForSeconds(0.3f);

        yield return StartCoroutine(PlayHeroAnimation());

        yield return new WaitForSeconds(0.1f);

        whiteShield.gameObject.SetActive(false);

        getHero.Shake(20);

        lineEffect.SetActive(true);


        SoundManagerUI.Instance.PlaySE(_soundEffect, 1f);

        gradeEffect.SetActive(true);

        yield return new WaitForSeconds(0.2f);

        heroNamePanel.gameObject.SetActive(true);

        HOTween.To(heroNameAnim.gameObject.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one).Ease(EaseType.EaseOutBack));

        heroNameAnim.Shake(20);

        yield return new WaitForSeconds(0.3f);

        rarity.SetActive(true);

        isPlaying = false;
    }

    public override void SkipAnimation()
    {
    }

}
