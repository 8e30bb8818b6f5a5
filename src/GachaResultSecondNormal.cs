/*
 * Plays a timed gacha-result reveal: a capsule splits open, a white flash covers the swap, then
 * the hero image zooms in, settles and shakes, and the name panel and rarity marks appear.
 * InitAnimation puts every piece in its hidden start pose. PlayAnimation stores the landing sound
 * and starts the PlayAnimationExec coroutine. SkipAnimation stops everything and jumps to the
 * final pose. isPlaying is true while the sequence runs, so callers can poll it to learn when the
 * reveal is over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Beltelio.Scene;


public class GachaResultSecondNormal : BaseScript
{
    /// <summary>
    /// These are property names for HOTween TweenParms.Prop, and they must match the Transform
    /// property names exactly.
    /// </summary>
    protected const String TWEEN_LOCAL_SCALE_KEY = "localScale";
    protected const String TWEEN_LOCAL_POSITION_KEY = "localPosition";

    public UITexture heroTexture = null;
    public CapsuleIcon capsuleIcon = null;


    [SerializeField]
    protected GameObject rarity;

    [SerializeField]
    protected List<GameObject> rarityList;

    [SerializeField]
    protected GameObject capsuleCharaFront;

    [SerializeField]
    protected GameObject capsuleCharaBack;

    [SerializeField]
    protected MotionObject getHero;

    [SerializeField]
    protected GameObject capsuleBase;

    [SerializeField]
    protected GameObject capsuleCover;

    [SerializeField]
    protected GameObject backLight;

    [SerializeField]
    protected ColorObject whiteShield;

    [SerializeField]
    protected GameObject lineEffect;

    [SerializeField]
    protected GameObject gradeEffect;

    [SerializeField]
    protected HeroNamePanel heroNamePanel;

    [SerializeField]
    protected MotionObject heroNameAnim;

    [SerializeField]
    protected List<GameObject> gradeEffectList;

    /// <summary>
    /// Set true when PlayAnimationExec starts. Set false at its last step or whenever InitAnimation
    /// runs, including from SkipAnimation.
    /// </summary>
    public bool isPlaying { get; protected set; }

    protected SeId _soundEffect;


    /// <summary>
    /// InitAnimation and PlayAnimationExec are virtual, so enabling a subclass such as
    /// GachaResultSecondRankUp runs that subclass's sequence instead.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        // シーンのアニメーション再生中は初期化してはいけない
        if (!BaseScene.isLoaded)
        {
            InitAnimation();
            PlayAnimation();
        }
    }


    public void SetHeroName(String title, String name)
    {
        heroNamePanel.SetHeroName(title, name);
    }

    /// <summary>
    /// rarity is 1-based: rarity 3 activates only element 2 of each list and hides the rest. A
    /// value of 0, a negative value, or one above the list length hides every element.
    /// </summary>
    public void SetRarity(int rarity)
    {
        for (int i = 0; i < rarityList.Count ; i++)
        {
            rarityList[i].SetActive(i + 1 == rarity);            
        }

        for (int i = 0; i < gradeEffectList.Count; i++)
        {
            gradeEffectList[i].SetActive(i + 1 == rarity);            
        }
    }

    /// <summary>
    /// Each start value here is what a later tween animates from, such as getHero at scale 0.2,
    /// backLight at 0.2, heroNameAnim at 4 and whiteShield at alpha 0.
    /// </summary>
    public virtual void InitAnimation()
    {
        isPlaying = false;
        
        rarity.SetActive(false);
        capsuleCharaBack.SetActive(false);
        capsuleCharaFront.SetActive(false);
        
        getHero.gameObject.SetActive(false);
        getHero.gameObject.transform.localScale = Vector3.one * 0.2f;
        getHero.gameObject.transform.localPosition = Vector3.zero;

        capsuleBase.SetActive(false);
        capsuleBase.transform.localPosition = Vector3.zero;

        capsuleCover.SetActive(false);
        capsuleCover.transform.localPosition = Vector3.zero;

        lineEffect.SetActive(false);

        backLight.SetActive(false);
        backLight.transform.localScale = Vector3.one * 0.2f;

        whiteShield.gameObject.SetActive(false);
        whiteShield.alpha = 0;

        heroNamePanel.gameObject.SetActive(false);
        heroNameAnim.transform.localScale = Vector3.one * 4;

        gradeEffect.SetActive(false);
    }


    /// <summary>
    /// The stored sound is not played here. PlayAnimationExec plays it after the hero shakes, about
    /// two seconds in.
    /// </summary>
    public void PlayAnimation(SeId soundEffect = SeId.SE_92)
    {
        _soundEffect = soundEffect;
        StartCoroutine(PlayAnimationExec());
    }

    /// <summary>
    /// Opens the capsule in two stages: base and cover move 110 units apart in 0.1 s, then on to
    /// 130. The caller resumes after 0.1 s while the 0.3 s second stage keeps running.
    /// </summary>
    public virtual IEnumerator PlayCapsulAnimation(GameObject baseObj, GameObject coverObj)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_91);

        HOTween.To(baseObj.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, -110, 0)).Ease(EaseType.EaseOutQuad));
        HOTween.To(coverObj.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, 110, 0)).Ease(EaseType.EaseOutQuad));

        yield return new WaitForSeconds(0.1f);

        HOTween.To(baseObj.transform,
            0.3f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, -130, 0)).Ease(EaseType.EaseOutQuad));
        HOTween.To(coverObj.transform,
            0.3f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, 130, 0)).Ease(EaseType.EaseOutQuad));
    }

    /// <summary>
    /// The hero swells from scale 0.2 to 8 while moving to y = -1000 over 0.4 s. It then returns to
    /// scale 1 at the origin in 0.1 s, and the caller resumes as soon as that tween starts.
    /// </summary>
    public virtual IEnumerator PlayHeroAnimation()
    {
        getHero.gameObject.SetActive(true);

        HOTween.To(getHero.gameObject.transform,
            0.4f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one * 8).Ease(EaseType.EaseOutQuart));
        HOTween.To(getHero.gameObject.transform,
            0.4f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, new Vector3(0, -1000, 0)).Ease(EaseType.EaseOutQuart));

        yield return new WaitForSeconds(0.4f);

        HOTween.To(getHero.gameObject.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one).Ease(EaseType.EaseOutSine));
        HOTween.To(getHero.gameObject.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_POSITION_KEY, Vector3.zero).Ease(EaseType.EaseOutSine));
    }

    /// <summary>
    /// The waits total 2.1 s after the first frame: 0.1 capsule, 0.1, 0.6, 0.3, 0.4 hero, 0.1, 0.2,
    /// 0.3. The capsule's 0.3 s tween ends before its objects are hidden 0.7 s later.
    /// </summary>
    public virtual IEnumerator PlayAnimationExec()
    {
        isPlaying = true;

        // 次のフレームから動かしましょう
        yield return null;

        capsuleBase.SetActive(true);
        capsuleCover.SetActive(true);
        capsuleCharaBack.SetActive(true);
        yield return StartCoroutine(PlayCapsulAnimation(capsuleBase, capsuleCover));

        capsuleCharaBack.SetActive(false);
        capsuleCharaFront.SetActive(true);
        backLight.SetActive(true);

        // backLight grows from 0.2 to 5 in 0.2 s, and the white shield starts fading in halfway
        // through.
        HOTween.To(backLight.transform,
            0.2f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one * 5).Ease(EaseType.Linear));

        yield return new WaitForSeconds(0.1f);

        whiteShield.gameObject.SetActive(true);
        whiteShield.ChangeAlpha(1, 0.1f);

        yield return new WaitForSeconds(0.6f);

        // These are hidden while the white shield is fully opaque, so the switch to the hero is
        // covered.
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

        // Shrinks the name from InitAnimation's scale 4 to 1 with an overshoot ease.
        HOTween.To(heroNameAnim.gameObject.transform,
            0.1f,
            new TweenParms().Prop(TWEEN_LOCAL_SCALE_KEY, Vector3.one).Ease(EaseType.EaseOutBack));

        heroNameAnim.Shake(20);

        yield return new WaitForSeconds(0.3f);

        rarity.SetActive(true);

        isPlaying = false;
    }

    /// <summary>
    /// Kills the tweens on the four transforms the sequence moves before InitAnimation resets them,
    /// so no running tween overwrites the reset values. The final pose is then set by hand, and
    /// isPlaying stays false.
    /// </summary>
    public virtual void SkipAnimation()
    {
        StopAllCoroutines();
        HOTween.Kill(capsuleBase.transform);
        HOTween.Kill(capsuleCover.transform);
        HOTween.Kill(backLight.transform);
        HOTween.Kill(getHero.gameObject.transform);

        getHero.ShakeStop();

        InitAnimation();
        getHero.gameObject.transform.localScale = Vector3.one;
        getHero.gameObject.SetActive(true);

        lineEffect.SetActive(true);
        rarity.SetActive(true);

        heroNamePanel.gameObject.SetActive(true);
        heroNameAnim.transform.localScale = Vector3.one;

        gradeEffect.SetActive(true);
    }
}
