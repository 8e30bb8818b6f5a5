/*
 * Shows a stage's clear-count reward: the current clear count, the count needed, the reward as a
 * hero icon or a generic item icon with its name, and an achieved mark once the count is reached.
 * A Wars Tower quest switches the title and requirement text and hides the current count. Up to
 * two dialog buttons are built from caller parameters. Their click actions are held back and run
 * as the window's close action, and PostClose drops them.
 */
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;

public class StageRewardWindowScene : WindowSceneRoot
{
    #region enum


    #endregion enum


    #region ScenePrams

    new public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        /// <summary>プレイヤーのクエストデータ</summary>
        public PlayerStageData playerStageData = PlayerStageDataGenerated.Null;
        /// <summary>ボタン１のパラメータ</summary>
        public Button.Params buttonParams1;
        /// <summary>ボタン２のパラメータ</summary>
        public Button.Params buttonParams2;
    }

    /// <summary>シーンパラメータ</summary>
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }

    #endregion ScenePrams


    #region Inspectorへの設定項目

    [SerializeField]
    Dialog dialog;//!< 報酬ダイアログ
    [SerializeField]
    UILabel currentClearCountLabel;
    [SerializeField]
    UILabel currentClearCountTextLabel;
    [SerializeField]
    UILabel rewardClearCountLabel;
    [SerializeField]
    RewardIcon rewardIcon;
    [SerializeField]
    HeroIcon heroRewardIcon;
    [SerializeField]
    UISprite achievedSprite;
    [SerializeField]
    UILabel rewardNameLabel;
    [SerializeField]
    UILabel titleLabel;
    #endregion Inspectorへの設定項目

    #region メンバ変数

    /// <summary>実際に閉じる際に呼ばれる</summary>
    System.Action _onButton1Clicked;
    System.Action _onButton2Clicked;

    #endregion メンバ変数

    #region プロパティ
    public static bool existsActive
    {
        // True while a StageRewardWindowScene is active in the scene manager.
        get { return SceneRoot.sceneManager.IsActive<StageRewardWindowScene>(); }
    }

    #endregion プロパティ

    #region 変数Get/Set

    #endregion 変数Get/Set

    #region imeplements SeceneRoot

    /// <summary>初期化</summary>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        var buttonParamList = new List<Button.Params>();
        var playerQuestData = this.sceneParams.playerStageData;
        var isWarsTower = playerQuestData.playerQuestData.isWarsTower;
        titleLabel.text = isWarsTower ? "突破報酬" : "クリア回数報酬条件" ;
        currentClearCountLabel.text = playerQuestData.clearCount + "回";
        currentClearCountTextLabel.gameObject.SetActive(! isWarsTower);
        currentClearCountLabel.gameObject.SetActive (! isWarsTower);
        var clearCountReward = playerQuestData.stageData.stageClearCountRewardData;

        // For Wars Tower the requirement text is fixed to first clear, and the reward's clearCount
        // is not shown.
        rewardClearCountLabel.text = isWarsTower ? "初回クリアで報酬ゲット" : clearCountReward.clearCount + "回クリアで報酬ゲット";

        // Hero rewards use the hero icon, with title, name and amount on three lines. Every other
        // item type uses the generic reward icon and the reward description.
        var isHero = clearCountReward.itemTypeEnum == ItemType.Hero;
        rewardIcon.gameObject.SetActive(! isHero);
        heroRewardIcon.gameObject.SetActive(isHero);
        if (isHero)
        {
            heroRewardIcon.SetHeroData(clearCountReward.heroData);
            rewardNameLabel.text = clearCountReward.heroData.titleName + "\n" + clearCountReward.heroData.name + "\n" + clearCountReward.itemAmount + ItemTypeExtension.GetUnit(clearCountReward.itemTypeEnum);
        }
        else
        {
            rewardIcon.SetRewardData(clearCountReward, false);
            rewardNameLabel.text = clearCountReward.description;
        }

        // The reward counts as achieved once the stored clear count reaches the reward's count.
        // For example, 5 clears against a requirement of 5 shows the mark, while 4 does not.
        var isAchieved = playerQuestData.clearCount >= clearCountReward.clearCount;
        achievedSprite.gameObject.SetActive(isAchieved);

        // The caller's Params object is changed in place: its onClicked is saved and replaced by
        // OnButton1Click. A click therefore closes the window, and the saved action becomes the
        // close action.
        if (this.sceneParams.buttonParams1 != null)
        {
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;

            buttonParamList.Add(this.sceneParams.buttonParams1);

        }
        else
        {
            // Without caller parameters a first button is still created and wired to
            // OnButton1Click; with no saved action, it only closes the window.
            buttonParamList.Add(new Button.Params(null, OnButton1Click));
        }

        // Button 2 is added only when the caller supplied it.
        if (this.sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;

            buttonParamList.Add(this.sceneParams.buttonParams2);
        }
        dialog.SetUp(string.Empty, string.Empty, buttonParamList, string.Empty, 480);
    }

    protected override void PostClose()
    {
        // Clears the saved actions so they are not held after the window closes.
        _onButton1Clicked = null;
        _onButton2Clicked = null;

        base.PostClose();
    }

    #endregion implements SeceneRoot

    #region public

    /// <summary>報酬ウィンドウを開く</summary>
    public static void Open(
        PlayerStageData playerStageData,
        Button.Params buttonParams1 = null,
        Button.Params buttonParams2 = null,
        System.Action onCloseComplete = null,
        bool isDelayButtonEvent = false
        )
    {
        var _sceneParams = new SceneParams();
        _sceneParams.playerStageData = playerStageData;
        _sceneParams.buttonParams1 = buttonParams1;
        _sceneParams.buttonParams2 = buttonParams2;
        _sceneParams.onCloseComplete = onCloseComplete;
        _sceneParams.isDelayButtonEvent = isDelayButtonEvent;

        SceneRoot.sceneManager.AddScene<StageRewardWindowScene>(null, _sceneParams);
    }

    #endregion public

    #region ボタンコールバック

    /// <summary>ボタン１選択</summary>
    void OnButton1Click()
    {
        // The saved action is assigned to onCloseAction instead of being called here;
        // OnButton2Click works the same way.
        this.onCloseAction = _onButton1Clicked;
        Close();
    }

    /// <summary>ボタン２選択</summary>
    void OnButton2Click()
    {
        this.onCloseAction = _onButton2Clicked;
        Close();
    }

    #endregion ボタンコールバック
}
