/*
 * Shows the in-game menu dialog with the money, hero and material counts earned so far, plus the
 * current quest and stage titles. Open packs its arguments into SceneParams and adds the scene;
 * InitWithParam then fills the labels and builds up to two dialog buttons. Each caller-supplied
 * button has its onClicked saved into _onButton1Clicked or _onButton2Clicked and replaced by
 * OnButton1Click or OnButton2Click. PostClose clears both saved callbacks.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using UnityEngine;

#endregion

public class GameMenuWindowScene : GameMenuWindowSceneRoot
{
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public EarnedItems earnedItems = new EarnedItems();
        public Button.Params buttonParams1;     // タイトルに戻るボタン
        public Button.Params buttonParams2;     // 最初から始めるボタン。クエストフリーズ時のみ表示
    }

    [SerializeField]
    private Dialog dialog;

    [SerializeField]
    private UILabel earnedFightMoneyLabel;

    [SerializeField]
    private UILabel earnedNonBattleHeroNumLabel;

    [SerializeField]
    private UILabel earnedBattleHeroNumLabel;

    [SerializeField]
    private UILabel earnedMaterialNumLabel;

    [SerializeField]
    private UILabel questTitleLabel;

    [SerializeField]
    private UILabel stageTitleLabel;

    /// <summary>
    /// True while a GameMenuWindowScene is active in the scene manager.
    /// </summary>
    public static bool existsActive {
        get {
            return sceneManager.IsActive<GameMenuWindowScene>();
        }
    }

    /// <summary>
    /// Typed view over the base class's _sceneParamsBase; the getter casts, so it throws if the
    /// base holds another params type.
    /// </summary>
    private SceneParams sceneParams {
        set {
            _sceneParamsBase = value;
        }
        get {
            return (SceneParams)_sceneParamsBase;
        }
    }

    /// <summary>
    /// The back key acts exactly like pressing the first button.
    /// </summary>
    public override void OnPressBackKey()
    {
        OnButton1Click();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        List<Button.Params> buttonParamList = new List<Button.Params>();

        var earnedItems = this.sceneParams.earnedItems;

        // The money label is the money unit followed by the raw amount; the other three labels
        // read like "×3".
        earnedFightMoneyLabel.text          = ItemType.Money.GetUnit() + earnedItems.earnedFigntMoney;
        earnedNonBattleHeroNumLabel.text    = "×" + earnedItems.earnedNonBattleHeroNum;
        earnedBattleHeroNumLabel.text       = "×" + earnedItems.earnedBattleHeroNum;
        earnedMaterialNumLabel.text         = "×" + earnedItems.earnedMaterialNum;

        // Both titles come from the shared battle section data, not from sceneParams, so that data
        // must already be loaded when this scene opens.
        questTitleLabel.text = SectionDataManager.instance.battleSectionData.stageData.questData.name;
        stageTitleLabel.text = SectionDataManager.instance.battleSectionData.stageData.name;

        // タイトルに戻るボタン
        if (this.sceneParams.buttonParams1 != null) {
            // The caller's handler is saved first and then overwritten. This mutates the Params
            // object the caller passed in, so reusing that object afterwards gives OnButton1Click
            // rather than the original handler.
            _onButton1Clicked              = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParamList.Add(this.sceneParams.buttonParams1);
        } else {
            // With no caller params, a default button wired to OnButton1Click is still added, so
            // slot one always exists.
            buttonParamList.Add(new Button.Params(null, OnButton1Click));
        }

        // 最初から始めるボタン。クエストフリーズ時のみ表示
        if (this.sceneParams.buttonParams2 != null) {
            // The second button is added only when the caller supplies it; without it the dialog
            // has a single button.
            _onButton2Clicked              = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;
            buttonParamList.Add(this.sceneParams.buttonParams2);
        }

        dialog.SetUp(string.Empty, string.Empty, buttonParamList, string.Empty, 480);
    }

    protected override void PostClose()
    {
        // Clearing the saved handlers stops a closed menu from keeping the caller's callbacks
        // alive.
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        base.PostClose();
    }

    /// <summary>
    /// Every argument after earnedItems is optional; with only earnedItems the menu gets one
    /// default button and no close callback.
    /// </summary>
    public static void Open(EarnedItems earnedItems, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams();
        sceneParams.earnedItems         = earnedItems;
        sceneParams.buttonParams1       = buttonParams1;
        sceneParams.buttonParams2       = buttonParams2;
        sceneParams.onCloseComplete     = onCloseComplete;
        sceneParams.isDelayButtonEvent  = isDelayButtonEvent;

        sceneManager.AddScene<GameMenuWindowScene>(null, sceneParams);
    }
}
