/*
 * Hero menu page that builds a list of entries, each opening another page when tapped. The
 * operation-room entry has three states from OperationHelper: locked while operation is
 * unavailable, shown with a release lock once usable but not yet released, and normal afterward
 * with a "!" badge while the shown top rank is not above zero. Other entries add event banners or
 * appear only by player rank or in debug builds. The coliseum entry's label and target page depend
 * on whether the current or next coliseum is a solo match.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class HeroMenuPageScene : AbstractMenuPageScene
{
    [SerializeField]
    private HeroMenuPageAnimation heroMenuPageAnimation;

    public override string pageCode
    {
        get
        {
            return "cjn-a001";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(HeroGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return null;
        }
    }

    public override string pageTitle
    {
        get
        {
            return "超人";
        }
    }

    public override bool isUnloadUnusedAssets
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Set in InitAsync only when the coliseum entry is shown; the tap handler reads it to choose
    /// between the tag and solo deck pages, and a null value leads to the solo page.
    /// </summary>
    private ColiseumScheduleData coliseumSchedule { get; set; }

    private int playerRank
    {
        get
        {
            return PlayerDataManager.instance.playerData.rank;
        }
    }

    private int opeRank
    {
        get
        {
            return EquipmentRateRankMapData.opeRank;
        }
    }

    private bool isCanOperation
    {
        get
        {
            return OperationHelper.isCanOperation;
        }
    }

    private bool isShowColiseumButton
    {
        get
        {
            // At a rank equal to the release rank the entry is already shown.
            return playerRank >= ColiseumValueData.releaseRank;
        }
    }

    private bool isReleasedOperationButton
    {
        get
        {
            return OperationHelper.isReleasedOperationFlag;
        }
        set
        {
            OperationHelper.isReleasedOperationFlag = value;
        }
    }

    private int shownOperationTopRank
    {
        get
        {
            return OperationHelper.ShownOperationTopRank;
        }
        set
        {
            OperationHelper.ShownOperationTopRank = value;
        }
    }

    public override void OnPressBackKey()
    {
        SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<MyPageGroupScene>();
    }

    public override void SlideOut(Action onComplete = null)
    {
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void InitAsync(Action onComplete)
    {
        // Clearing first keeps entries from doubling when the list is rebuilt; items appear in the
        // order they are added.
        listContainer.Clear();
        AddListItem("cjn_listicon_01", "デッキ編成", OnClickDeckEditListItem);
        AddListItem("cjn_listicon_02", "特 訓", GetTrainLabelText(), OnClickTrainingHeroListItem);
        AddListItem("cjn_listicon_04", "売 却", GetSaleLabelText(), OnClickSaleHeroListItem);
        AddListItem("cjn_listicon_03", "覚醒/絆覚醒/限界突破", OnClickAwakingHeroListItem);
        if (isCanOperation)
        {
            if (isReleasedOperationButton)
            {
                // Once released, the entry opens normally; its last text argument is "!" while
                // shownOperationTopRank is zero or less.
                AddListItem("cjn_listicon_12", "ボンベのオペ室", string.Empty, (shownOperationTopRank > 0) ? string.Empty : "!", OnClickOperationListItem);
            }
            else
            {
                // Not yet released: the entry gets a release lock whose callback runs
                // OnReleasedOpeButton. The operation tutorial and top textures are requested ahead
                // of time with no callback.
                AddListItem("cjn_listicon_12", "ボンベのオペ室", OnClickOperationListItem, new IconMenuListItemLock.LockParameter(IconMenuListItemLock.State.Release, heroMenuPageAnimation, delegate
                {
                    OnReleasedOpeButton();
                }));
                SceneRoot.assetBundleManager.GetBonbeTutorialTextures(null);
                SceneRoot.assetBundleManager.GetBonbeTopTextures(1, null);
            }
        }
        else
        {
            // While operation is unavailable both stored flags are reset, so regaining access
            // shows the release lock and the badge again.
            shownOperationTopRank = 0;
            isReleasedOperationButton = false;
            AddListItem("cjn_listicon_12", "ボンベのオペ室", OnClickOperationListItem, new IconMenuListItemLock.LockParameter(IconMenuListItemLock.State.Locked, null, null));
        }
        AddListItem("cjn_listicon_06", "覚醒素材", OnClickMaterialListListItem);
        if (isShowColiseumButton)
        {
            // Prefers the coliseum open now and falls back to the next scheduled one; with
            // neither, the label has no match-type line and a tap goes to the solo page.
            coliseumSchedule = ColiseumScheduleData.GetCurrentOpenColiseumScheduleData();
            if (coliseumSchedule == null)
            {
                coliseumSchedule = ColiseumScheduleData.GetNextColiseumScheduleData();
            }
            string text = "コロシアム編成";
            if (coliseumSchedule != null)
            {
                text += ((!coliseumSchedule.isSoloMatch) ? "\nタッグ" : "\nシングル");
            }
            AddListItem("cjn_listicon_10", text, OnClickTagDeckEditListItem);
        }
        AddListItem("cjn_listicon_11", "フレンド使用超人編成", OnClickFriendUseDeckEditListItem);
        AddListItem("cjn_listicon_05", "所持超人", OnClickHeroListListItem);
        AddListItem("cjn_listicon_07", "超人大全集", OnClickHeroCollectionListItem);
        AddListItem("cjn_listicon_08", "超人回想録", OnClickStoryMenuListItem);
        if (Config.isDebug)
        {
            AddListItem(string.Empty, "ストーリーデバッグ", OnClickStoryDebugListItem);
        }
        StartCoroutine(WaitForSkipFrame(delegate
        {
            base.InitAsync(onComplete);
        }));
        // The scroll bar is turned on here and hidden again in SlideOut.
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SetScrollBar()
    {
        // While the release lock is pending, the list is reset to its start instead of restoring a
        // saved scroll position.
        if (isCanOperation && !isReleasedOperationButton)
        {
            listContainer.scrollView.ResetPosition();
            return;
        }
        base.SetScrollBar();
    }

    private string GetTrainLabelText()
    {
        string result = string.Empty;
        // The beginner banner outranks the train event banner; with neither active the label stays
        // empty.
        if (ApplicationLogic.instance.versionInfo.beginnerBonusEnable && PlayerDataManager.instance.playerData.isBeginner)
        {
            result = "ランク29迄!大成功・超成功発生率UP中!!";
        }
        else if (Niku.Models.Data.TrainEventData.IsInTrainRateUpEvent())
        {
            result = "大成功・超成功発生率UP中!!";
        }
        return result;
    }

    private string GetSaleLabelText()
    {
        return Niku.Models.Data.SellEventData.IsInSellEvent ? "売却額UP中!!" : string.Empty;
    }

    private void OnReleasedOpeButton()
    {
        Debug.LogWarning("OnReleasedOpeButton");
        // The released flag is stored in OperationHelper, so the release lock is not built again
        // on later visits. The particles stay stopped until the tutorial window's callback plays
        // them again.
        isReleasedOperationButton = true;
        heroMenuPageAnimation.particleSystem.Stop();
        OperationTutorialWindowScene.Open(new List<string>
        {
            "[000000]奇蹟の超人専門医\nこのドクター・ボンベが\n超人に新たなチカラを与えるぞ。"
        }, delegate
        {
            heroMenuPageAnimation.particleSystem.Play();
        });
    }

    private void OnClickDeckEditListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<EditDeckSelectPageScene>(null);
    }

    private void OnClickFriendUseDeckEditListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<DeckHelperDataPageScene>(null);
    }

    private void OnClickTagDeckEditListItem(ListItemParam param)
    {
        // The coliseum deck check runs first, and its callback resets the selected deck number to
        // -1 and clears the PVP-menu flag before jumping.
        PlayerDeckData.CheckColiseumDeck(delegate
        {
            ColiseumDeckHelper.currentSelectedDeckNumber = -1;
            ColiseumDeckHelper.isFromPvpMenu = false;
            if (coliseumSchedule != null && !coliseumSchedule.isSoloMatch)
            {
                SceneRoot.sceneManager.JumpPageSceneWithSlideFade<PVPDeckSelectPageScene>(null);
            }
            else
            {
                SceneRoot.sceneManager.JumpPageSceneWithSlideFade<PVPSoloDeckSelectPageScene>(null);
            }
        });
    }

    private void OnClickTrainingHeroListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<TrainingBaseHeroSelectPageScene>(null);
    }

    private void OnClickOperationListItem(ListItemParam param)
    {
        // Availability is checked again on tap; when it is unavailable, a message shows the
        // release rank from OperationHelper instead of opening the page.
        if (isCanOperation)
        {
            SceneRoot.sceneManager.JumpPageSceneWithBlackOut<OperationTopPageScene>(null);
        }
        else
        {
            MessageWindowScene.Open("ランク制限", string.Format("プレイヤーランクを{0}まで上げると、\nボンベのオペ室が解放されます。", OperationHelper.opeReleaseRank), new Button.Params("閉じる"), null, null, null, false, false);
        }
    }

    private void OnClickAwakingHeroListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<AwakingBaseHeroSelectPageScene>(null);
    }

    private void OnClickSaleHeroListItem(ListItemParam param)
    {
        // Selections left from an earlier sale are cleared before the sale page opens.
        SaleHeroPageScene.saleHeroPageData.ResetSelectItems();
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<SaleHeroPageScene>(null);
    }

    private void OnClickHeroListListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<HeroListPageScene>(null);
    }

    private void OnClickMaterialListListItem(ListItemParam param)
    {
        this.ChangePageSceneWithPageBlackOut<MaterialListPageScene>();
    }

    private void OnClickHeroCollectionListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<HeroCollectionPageScene>(null);
    }

    private void OnClickStoryMenuListItem(ListItemParam param)
    {
        SceneRoot.sceneManager.JumpPageSceneWithSlideFade<StoryMenuPageScene>(null);
    }

    private void OnClickStoryDebugListItem(ListItemParam param)
    {
        this.ChangePageSceneWithSlideFade<DebugStoryListPageScene>();
    }
}
