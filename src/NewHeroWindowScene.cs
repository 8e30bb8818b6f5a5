/*
 * Plays a two-stage reveal of one hero and then closes itself. StartScene fills the second-stage
 * panel picked by gachaResultSecond and starts the PlayAnimation coroutine. That coroutine waits
 * for the first stage and plays the second with the chosen sound. It then schedules Close three
 * seconds later, or after a tutorial step in the state recorded in isFirstGachaTutorial. TapScreen
 * stops those coroutines to skip or close early, except in that tutorial state or for a rank-up.
 */
using System;
using System.Collections;
using Niku.Models.Data;
using UnityEngine;

public class NewHeroWindowScene : WindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public HeroData heroData;

        public bool isRankup;

        public SeId showHeroSound = SeId.SE_92;

        public CapsuleIcon.rankupAnimationStartType rankupAnimationStartType;
    }

    [SerializeField]
    private GachaResultFirst gachaResultFirst;

    [SerializeField]
    private GachaResultSecondNormal gachaResultSecondNormal;

    [SerializeField]
    private GachaResultSecondNormal gachaResultSecondRankup;

    [SerializeField]
    private GachaResultSecondNormal gachaResultSecondBronzeRankup;

    [SerializeField]
    private CapsuleIcon capsuleIcon;

    [SerializeField]
    private UIPanel skipPanel;

    private bool isFirstGachaTutorial;

    /// <summary>
    /// Picks one of three panels: the normal one unless isRankup is set. For a rank-up it picks the
    /// bronze panel when rankupAnimationStartType is bronze, and the rank-up panel otherwise. For
    /// example, isRankup true with bronze gives gachaResultSecondBronzeRankup.
    /// </summary>
    private GachaResultSecondNormal gachaResultSecond
    {
        get
        {
            if (!this.sceneParams.isRankup)
            {
                return this.gachaResultSecondNormal;
            }
            if (this.bronzeType)
            {
                return this.gachaResultSecondBronzeRankup;
            }
            return this.gachaResultSecondRankup;
        }
    }

    private bool bronzeType => CapsuleIcon.rankupAnimationStartType.bronze == this.sceneParams.rankupAnimationStartType;

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)this._sceneParamsBase;
        }
        set
        {
            this._sceneParamsBase = value;
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
    }

    public override void StartScene()
    {
        base.StartScene();
        this.skipPanel.cachedGameObject.SetActive(value: true);
        // All three second-stage panels are hidden first, so only the selected one stays active.
        this.gachaResultSecondNormal.gameObject.SetActive(value: false);
        this.gachaResultSecondBronzeRankup.gameObject.SetActive(value: false);
        this.gachaResultSecondRankup.gameObject.SetActive(value: false);
        this.gachaResultSecond.gameObject.SetActive(value: true);
        this.gachaResultSecond.heroTexture.SetHeroFullTexture(this.sceneParams.heroData.id, true, null);
        this.gachaResultSecond.capsuleIcon.SetHeroData(this.sceneParams.heroData, this.sceneParams.isRankup);
        this.gachaResultSecond.SetHeroName(this.sceneParams.heroData.titleName, this.sceneParams.heroData.name);
        this.gachaResultSecond.SetRarity(this.sceneParams.heroData.rarity);
        // Both stages are reset before the first stage is shown and PlayAnimation starts it.
        this.gachaResultFirst.InitAnimation();
        this.gachaResultSecond.InitAnimation();
        this.gachaResultFirst.gameObject.SetActive(value: true);
        // True only while the overall tutorial is unfinished but the gacha tutorial is marked
        // complete. It adds a tutorial step before the close and makes TapScreen ignore taps.
        this.isFirstGachaTutorial = (!TutorialManager.instance.isTutorialCompleted && TutorialManager.instance.isGachaTutorialCompleted);
        StartCoroutine(this.PlayAnimation());
    }

    private IEnumerator PlayAnimation()
    {
        this.gachaResultFirst.PlayAnimation();
        // Polls isPlaying at each frame end, so the length of each stage is set by its animation
        // rather than a fixed wait.
        while (this.gachaResultFirst.isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }

        this.gachaResultFirst.gameObject.SetActive(false);
        this.gachaResultSecond.PlayAnimation(this.sceneParams.showHeroSound);
        while (this.gachaResultSecond.isPlaying)
        {
            yield return YieldInstructionCache.WaitForEndOfFrame;
        }
        // Outside the tutorial state the window closes three seconds after the second stage ends.
        // In that state a 1.5-second pause comes first, then the tutorial step, whose completion
        // callback starts the same three-second close.
        if (!this.isFirstGachaTutorial)
        {
            StartCoroutine(this.WaitAndCall(3f, delegate
            {
                this.Close();
            }));
            yield break;
        }
        yield return new WaitForSeconds(1.5f);
        FirstGachaTutorialManager.instance.ShowTutorialIfNeeded(TutorialData.Code.OnTutorialGachaSequence3, null, delegate
        {
            StartCoroutine(this.WaitAndCall(3f, delegate
            {
                this.Close();
            }));
        });
    }

    public void TapScreen()
    {
        if (!this.isFirstGachaTutorial && !this.sceneParams.isRankup)
        {
            // Ends PlayAnimation and any pending three-second close, so after a tap at most one
            // close timer is running.
            StopAllCoroutines();
            // A tap during either stage skips both stages and restarts the three-second close; a
            // tap after both have ended closes at once.
            if (this.gachaResultFirst.isPlaying || this.gachaResultSecond.isPlaying)
            {
                this.gachaResultFirst.SkipAnimation();
                this.gachaResultSecond.SkipAnimation();
                StartCoroutine(this.WaitAndCall(3f, delegate
                {
                    this.Close();
                }));
            }
            else
            {
                this.Close();
            }
        }
    }

    public static void Open(HeroData heroData, bool isRankup, CapsuleIcon.rankupAnimationStartType rankupAnimationStartType, Action onCloseComplete = null, SeId showHeroSound = SeId.SE_92)
    {
        SceneParams val = new SceneParams
        {
            heroData = heroData,
            isRankup = isRankup,
            onCloseComplete = onCloseComplete,
            showHeroSound = showHeroSound,
            rankupAnimationStartType = rankupAnimationStartType
        };
        // No queue is used here: each call adds a new scene immediately.
        WindowSceneRoot.sceneManager.AddScene<NewHeroWindowScene>(null, val);
    }

    public override void Close()
    {
        // Turns off the skip panel that StartScene turned on, before the base close runs.
        this.skipPanel.cachedGameObject.SetActive(value: false);
        base.Close();
    }
}
