/*
 * Base for one page of the battle result screen. SetBattleSectionData fills the quest and stage
 * name labels. StartPage fades the panel in and calls InitAnimation, then PlayAnimation, which
 * sets isAnimating until FinishAnimation clears it. Subclasses override these three hooks for
 * their own content. OnFinishPage works in two steps: a call while isAnimating only skips the
 * animation, and a call after that fades the page out, deactivates it and reports to onFinishPage.
 */
using System;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

[RequireComponent(typeof (UIPanel))]
public abstract class AbstractGameResultPage : BaseScript
{
    /// <summary>
    /// Invoked with this page once the fade-out in OnFinishPage has completed and the object has
    /// been deactivated.
    /// </summary>
    public Action<AbstractGameResultPage> onFinishPage;
    protected BattleSectionData battleSectionData;

    [SerializeField]
    private UILabel cleardQuestNameLabel;

    [SerializeField]
    private UILabel cleardStageNameLabel;
    protected UIPanel panel;
    /// <summary>
    /// True from PlayAnimation until FinishAnimation; OnFinishPage reads it to choose between
    /// skipping the animation and closing the page.
    /// </summary>
    protected bool isAnimating;

    protected MasterDataManager masterDataManager
    {
        get { return MasterDataManager.instance; }
    }

    protected PlayerDataManager playerDataManager
    {
        get { return PlayerDataManager.instance; }
    }

    protected SectionDataManager sectionDataManager
    {
        get { return SectionDataManager.instance; }
    }

    public virtual bool isNeedToShow
    {
        get { return true; }
    }

    #region Unity Message

    public override void Awake()
    {
        base.Awake();
        // Cached because StartPage, PlayAnimation, SkipAnimation and OnFinishPage all tween its
        // alpha; RequireComponent ensures it exists.
        panel = GetComponent<UIPanel>();
    }

    #endregion

    public virtual void SetBattleSectionData(BattleSectionData battleSectionData)
    {
        // Subclass InitAnimation reads this field, so this must run before StartPage; stageData
        // and its questData must be non-null.
        this.battleSectionData = battleSectionData;
        cleardQuestNameLabel.text = this.battleSectionData.stageData.questData.name;
        cleardStageNameLabel.text = this.battleSectionData.stageData.name;
    }

    public void StartPage()
    {
        gameObject.SetActive(true);
        // Alpha is zeroed before InitAnimation so the subclass setup stays hidden until the
        // fade-in.
        panel.alpha = 0;
        InitAnimation();
        gameObject.SetActive(true);
        // The collider stays off during the fade-in and is enabled again only when PlayAnimation
        // starts.
        GetComponent<Collider>().enabled = false;
        isAnimating = false;
        HOTween.To(panel, 0.3f,
                   new TweenParms().Prop("alpha", 1f)
                                   .Ease(EaseType.EaseInOutCubic)
                                   .OnComplete(() => { PlayAnimation(); }));
    }

    protected virtual void InitAnimation()
    {
    }

    protected virtual void PlayAnimation()
    {
        GetComponent<Collider>().enabled = true;
        isAnimating = true;
        // The panel is already at alpha 1 here, so this tween acts as a 0.5 s wait, counted even
        // when time scale is 0, before FinishAnimation runs.
        HOTween.To(panel, 0.5f,
                   new TweenParms().Prop("alpha", 1f)
                                   .Ease(EaseType.EaseInOutCubic)
                                   .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                   .OnComplete(() => { FinishAnimation(); }));
    }

    protected virtual void FinishAnimation()
    {
        // Forces full opacity so the page is fully visible even when the tween was killed rather
        // than completed.
        panel.alpha = 1;
        isAnimating = false;
    }

    protected virtual void SkipAnimation()
    {
        // Killing the panel tween drops its pending OnComplete, so FinishAnimation runs once, from
        // the next line.
        HOTween.Kill(panel);
        FinishAnimation();
    }

    public virtual void OnFinishPage()
    {
        // ページ終了最初に終了アニメーション状態ならアニメーションをスキップ
        if (isAnimating)
        {
            SkipAnimation();
            // Returning here means a first call during animation only skips; a further call is
            // needed to close the page.
            return;
        }

        Debug.Log(name + "#OnFinishPage -in-");
        Singleton<ShieldManager>.Instance.ShowClearSuperShield();
        HOTween.To(panel, 0.5f,
                   new TweenParms().Prop("alpha", 0f)
                                   .Ease(EaseType.EaseInOutCubic)
                                   .OnComplete(() =>
                                               {
                                                   Singleton<ShieldManager>.Instance.HideClearSuperShield();
                                                   // Deactivated before the callback runs, so the
                                                   // handler sees the page already hidden.
                                                   gameObject.SetActive(false);
                                                   onFinishPage.Call(this);
                                               }));
    }
}
