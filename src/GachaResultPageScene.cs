/*
 * Shows the heroes from a gacha draw as a grid of icons, plays a capsule-opening animation for
 * each one, and then sends the player to the next screen. InitAsync picks the path. When isForward
 * is false for a draw that is not NRen, the page leaves at once, first showing the point and bonus
 * windows when they apply. Otherwise, if the section data's animation flag is set, it fills the
 * grid and runs StartAnimation, which clears that flag when it ends. BackPage and the window
 * callbacks decide the exit, and each exit through BackToGachaPage or JumpToMessageBoxPageScene
 * runs Reset first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// ガチャ結果画面
/// </summary>
public class GachaResultPageScene : PageSceneRoot
{
    #region UIVIEW

    [SerializeField] private UIGrid heroIconGrid;
    [SerializeField] private UIPanel heroIconListPanel;
    /// <summary>
    /// Icon slots that match gachaDrawResponse.heros by index. InitAnimation and StartAnimation
    /// index this list by hero position, so it needs at least as many entries as the largest draw.
    /// </summary>
    [SerializeField] private List<RewardHeroIcon> rewardHeroIconList;
    /// <summary>
    /// Turned on just before the page leaves through BackToGachaPage, and turned off while the
    /// capsule animation plays.
    /// </summary>
    [SerializeField] private UIPanel blackPanel;
    #endregion

    #region MODEL

    /// <summary>
    /// Set by OnClickDisplay for friend gacha taps. StartAnimation reads it so that heroes that are
    /// not new are shown already opened, without their capsule animation.
    /// </summary>
    private bool isSkipCapsuleAnimation;

    #endregion

    public override string pageCode
    {
        get
        {
            // Special and Special11Ren each get their own code. Friend, and every type not listed
            // here, keep this first code.
            string code = "nmg-a003";
            if (gachaSectionData.gachaType == GachaData.Type.Friend)
            {
                code = "nmg-a003";
            }
            else if (gachaSectionData.gachaType == GachaData.Type.Special)
            {
                code = "pmg-a003";
            }
            else if (gachaSectionData.gachaType == GachaData.Type.Special11Ren)
            {
                code = "10p-a003";
            }
            return code;
        }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(GachaGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(GachaAnimationPageScene);
        }
    }

    public override bool isShowCommonScene
    {
        get { return false; }
    }

    public override string pageTitle
    {
        get
        {
            return "ガチャ";
        }
    }

    public override bool isUnloadUnusedAssets { get { return false; } }

    private GachaSectionData gachaSectionData
    {
        get { return SceneRoot.sectionDataManager.gachaSectionData; }
    }

    private Niku.Models.Data.Response.GachaDrawResponse gachaDrawResponse
    {
        get { return this.gachaSectionData.gachaDrawResponse; }
    }

    private bool isBonusGachaExist
    {
        // True only when the list exists and has at least one entry. Callers only ever open the
        // first bonus, at index 0.
        get { return gachaDrawResponse.gachaBonuses != null && gachaDrawResponse.gachaBonuses.Count != 0; }
    }

    private bool isFirstGachaTutorial
    {
        get
        {
            // True when the overall tutorial is not complete but the gacha part of it is.
            // isPaidGacha treats a draw in this state as not paid.
            return !TutorialManager.instance.isTutorialCompleted && TutorialManager.instance.isGachaTutorialCompleted;
        }
    }

    private bool isPaidGacha
    {
        get
        {
            // A draw counts as paid only when it is not Friend, not a service gacha, and not in
            // the tutorial state above. Together with isGotKajibaPoint, this decides whether the
            // point window opens.
            return gachaSectionData.gachaType != GachaData.Type.Friend
                && !gachaSectionData.isServiceGacha
                && !isFirstGachaTutorial;
        }
    }

    private bool isGotKajibaPoint
    {
        get
        {
            return gachaSectionData.gachaDrawResponse.gotKajibaPoint != null;
        }
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);

        // For a draw that is not NRen, arriving with isForward false replays nothing. The page
        // leaves straight away, after the point and bonus windows when they apply.
        if (!gachaSectionData.isNRenGacha && !isForward)
        {
            if (isPaidGacha && isGotKajibaPoint)
            {
                // The point window's close callback chains to the bonus window. Both of the bonus
                // window's callbacks lead off this page, and each runs Reset on the way.
                KajibaPointWindowScene.Open(gachaSectionData.gachaDrawResponse.gotKajibaPoint, () =>
                {
                    if (isBonusGachaExist)
                    {
                        GachaBonusWindowScene.Open(gachaSectionData.gachaDrawResponse.gachaBonuses[0], BackToGachaPage, JumpToMessageBoxPageScene);
                    }
                    else
                    {
                        blackPanel.cachedGameObject.SetActive(true);
                        BackToGachaPage();
                    }
                });
            }
            else
            {
                blackPanel.cachedGameObject.SetActive(true);
                BackToGachaPage();
            }
        }

        else if (gachaSectionData.isPlayingAnimation)
        {
            // Reached on a forward arrival, or for an NRen draw. InitAnimation must run before
            // StartAnimation, because StartAnimation reads each hero from its icon's
            // playerHeroData.
            blackPanel.cachedGameObject.SetActive(false);
            InitAnimation();
            StartCoroutine(StartAnimation());
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        // When coming back to this page, each filled icon reloads its hero by id so that changes
        // made elsewhere show up. Empty slots are skipped.
        if (!isForward)
        {
            rewardHeroIconList.FindAll(aIcon => aIcon.playerHeroData != null).ForEach(aIcon =>
            {
                PlayerHeroData data = PlayerHeroData.GetDataByLongId(aIcon.playerHeroData.id);
                aIcon.SetPlayerHeroData(data, string.Empty, false, true, true);
            });
            return;
        }
    }

    /// <summary>
    /// アニメーションの初期化
    /// </summary>
    private void InitAnimation()
    {
        // Cleared so that a skip tap from an earlier run does not carry into this one.
        isSkipCapsuleAnimation = false;

        // Every slot is hidden first, so slots past the number of drawn heroes stay hidden.
        rewardHeroIconList.ForEach(aIcon =>
        {
            aIcon.gameObject.SetActive(false);
        });

        // Slot i gets hero i. Taps stay disabled until StartAnimation finishes.
        for (int i = 0; i < gachaDrawResponse.heros.Count; i++)
        {
            RewardHeroIcon rewardHeroIcon = rewardHeroIconList[i];
            PlayerHeroData playerHeroData = gachaDrawResponse.heros[i];
            bool isRankup = gachaSectionData.IsRankup(playerHeroData);

            rewardHeroIcon.gameObject.SetActive(true);
            rewardHeroIcon.SetPlayerHeroData(playerHeroData, string.Empty, isRankup, true, false);
            rewardHeroIcon.tapEnable = false;
        }

        heroIconGrid.maxPerLine = 6;
        // The grid is scaled by 5 / maxPerLine. With 6 per line the scale is about 0.833, so six
        // icons take the width of five.
        heroIconGrid.transform.localScale = Vector3.one * (5.0f / heroIconGrid.maxPerLine);
        heroIconGrid.Reposition();
    }

    /// <summary>
    /// アニメーションの開始
    /// </summary>
    private IEnumerator StartAnimation()
    {
        // 新規ヒーローかどうかを調べる
        HashSet<int> newHeroIdSet = gachaSectionData.GetNewHeroIdSet();
        // A hero id counts as new only the first time it appears, because it is then removed from
        // the set. For example, with ids [7, 7] and 7 new, the first icon is new and the second is
        // not.
        for (int i = 0; i < gachaDrawResponse.heros.Count; i++)
        {
            RewardHeroIcon aRewardHeroIcon = rewardHeroIconList[i];
            int heroId = aRewardHeroIcon.playerHeroData.heroId;
            bool isNew = newHeroIdSet.Contains(heroId);
            newHeroIdSet.Remove(heroId);
            if (isSkipCapsuleAnimation && !isNew)
            {
                // 開封済みの表示
                aRewardHeroIcon.SetOpenCapsule();
            }
            else
            {
                // A single-hero draw always shows the new-hero window. The window flag also
                // chooses between SE_66 and SE_73.
                bool showNewWindow = gachaDrawResponse.heros.Count == 1 || isNew;
                bool isFirstCapsule = i == 0;
                // Each capsule animation is awaited and followed by a 0.5 s pause, so capsules
                // open one at a time. Fresh hide and show sequences are built for each icon.
                yield return StartCoroutine(aRewardHeroIcon.PlayCapsuleAnimation(showNewWindow, GetHidePanelSequence(), GetShowPanelSequence(), showNewWindow ? SeId.SE_66 : SeId.SE_73, isFirstCapsule));

                yield return new WaitForSeconds(0.5f);
            }
        }
        // Taps are re-enabled and the flag is cleared. From then on, OnClickDisplay moves on with
        // BackPage.
        rewardHeroIconList.ForEach(aIcon =>
        {
            aIcon.tapEnable = true;
        });
        gachaSectionData.isPlayingAnimation = false;
    }

    /// <summary>
    /// 演出後にパネルを徐々に消すシーケンス
    /// </summary>
    private Sequence GetHidePanelSequence()
    {
        Sequence seq = new Sequence();
        // Fades the panel to alpha 0 while sliding it 40 units left. Insert at time 0 makes both
        // tweens run together over SlideInOutDuration.
        seq.Append(HOTween.To(heroIconListPanel, SlideInOutDuration, new TweenParms().Prop("alpha", 0f)));
        seq.Insert(0, HOTween.To(heroIconListPanel.transform, SlideInOutDuration, new TweenParms().Prop("localPosition", Vector3.left * 40)));
        return seq;
    }

    /// <summary>
    /// 演出の前に徐々にパネルを現れるシーケンス
    /// </summary>
    private Sequence GetShowPanelSequence()
    {
        Sequence seq = new Sequence();

        // For a single hero, the panel is not faded back in. It snaps back to full alpha at the
        // origin, and BackPage moves straight on.
        if (gachaDrawResponse.heros.Count == 1)
        {
            seq.AppendCallback(() =>
            {
                heroIconListPanel.alpha = 1f;
                heroIconListPanel.transform.localPosition = Vector3.zero;
                BackPage();
            });
        }
        else
        {
            // Restores full alpha and the origin position in parallel, undoing the hide sequence.
            seq.Append(HOTween.To(heroIconListPanel, SlideInOutDuration, new TweenParms().Prop("alpha", 1f)));
            seq.Insert(0, HOTween.To(heroIconListPanel.transform, SlideInOutDuration, new TweenParms().Prop("localPosition", Vector3.zero)));
        }
        return seq;
    }

    /// <summary>
    /// 画面のどっかタップしたらすべてのキャラが開く
    /// </summary>
    public void OnClickDisplay()
    {
        // Only friend gacha taps set the skip flag. Capsules for other types always play in full.
        if (gachaSectionData.gachaType == GachaData.Type.Friend)
        {
            isSkipCapsuleAnimation = true;
        }

        // A tap while the animation is still running does nothing more than set the flag above.
        if (!gachaSectionData.isPlayingAnimation)
        {
            BackPage();
        }
    }

    /// <summary>
    /// Backで戻れない場合はここで戻す処理を実行する
    /// </summary>
    protected void BackPage()
    {
        // ナイトメアレインはガチャ結果画面からヒーロー詳細画面への遷移はない
        if (gachaSectionData.isNRenGacha)
        {
            // NRen draws go to the point window when it applies, then to the bonus check.
            if (isPaidGacha && isGotKajibaPoint)
            {
                KajibaPointWindowScene.Open(gachaSectionData.gachaDrawResponse.gotKajibaPoint, () =>
                {
                    CheckNRenGachaBonus();
                });
            }
            else
            {
                CheckNRenGachaBonus();
            }
        }
        else
        {
            // Every other draw opens hero detail only for the hero in the first slot.
            PlayerHeroData playerHeroData = rewardHeroIconList[0].playerHeroData;
            HeroDetailPageScene.Show(playerHeroData, HeroDetailPageMode.PlayerHero, null, false, false);
        }
    }

    private void BackToGachaPage()
    {
        // Reset runs before the destination is chosen, on every path.
        Reset();

        // When the response says the player cannot draw again, the player returns to the gacha
        // menu. Otherwise the destination follows the gacha type, and Bonus also goes to the menu.
        if (!gachaDrawResponse.canDrawAgain)
        {
            BackPageSceneTo<GachaMenuPageScene>();
        }
        else
        {
            if (gachaSectionData.gachaType == GachaData.Type.Friend)
            {
                BackPageSceneTo<FriendGachaPageScene>();
            }
            // ボーナスガチャ来ても入らない
            else if (gachaSectionData.gachaType == GachaData.Type.Bonus)
            {
                BackPageSceneTo<GachaMenuPageScene>();
            }
            else
            {
                BackPageSceneTo<SpecialGachaPageScene>();
            }
        }
    }

    private void JumpToMessageBoxPageScene()
    {
        Reset();

        SceneRoot.sceneManager.JumpPageSceneWithBlackOut<MessageBoxPageScene>();
    }

    private void Reset()
    {
        // 次回のガチャ演出を 0 から再生するようにしておく
        GachaAnimation.ResetGachaData();
        GachaAnimation.ResetGachaRecoveryData();

        // BGM
        Beltelio.Singleton<SoundManagerUI>.Instance.PlayBGM(BgmId.BGM_13, SoundManagerUI.CrossFadeTypes.Overwrite, 0.5f);
    }

    private void CheckNRenGachaBonus()
    {
        // Only the first bonus is shown. Both of its callbacks leave the page through a Reset
        // path.
        if (isBonusGachaExist)
        {
            GachaBonusWindowScene.Open(gachaSectionData.gachaDrawResponse.gachaBonuses[0], BackToGachaPage, JumpToMessageBoxPageScene);
        }
        else
        {
            BackToGachaPage();
        }
    }
}
