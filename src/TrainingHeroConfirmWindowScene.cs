/*
 * Shows a confirmation window before training. Open packs the section data and callbacks into
 * SceneParams and asks the scene manager to add the window, which receives those params through
 * InitWithParam. InitWithParam shows one icon per material hero, plus a fixed warning text. Yes
 * hands the yes callback to onCloseAction before closing, while No and the back key close without
 * setting it.
 */
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using System;

public class TrainingHeroConfirmWindowScene : WindowSceneRoot
{
    [SerializeField]
    private UITable materialHeroIconTable;
    [SerializeField]
    private List<PlayerHeroIcon> playerHeroIconList;
    [SerializeField]
    private UILabel materialTextLabel;

    /// <summary>
    /// This is a typed view over the base class's _sceneParamsBase, and the cast throws if params
    /// of another type were stored.
    /// </summary>
    private SceneParams sceneParams
    {
        get { return (SceneParams) _sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    protected override void BackKeyAction()
    {
        OnButtonNoClick();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams) sceneParams;
        var heroTrainSectionData = this.sceneParams.heroTrainSectionData;
        // All icons are hidden first, so slots left over from a longer list stay hidden.
        playerHeroIconList.ForEach(aIcon => aIcon.gameObject.SetActive(false));
        var materialRarePlayerHeroDataList = heroTrainSectionData.materialRarePlayerHeroDataList;

        // playerHeroIconList is indexed with the same i, so it must hold at least as many icons as
        // there are materials.
        for (var i = 0; i < materialRarePlayerHeroDataList.Count; i++)
        {
            var playerHeroIcon = playerHeroIconList[i];
            var rarePlayerHeroData = materialRarePlayerHeroDataList[i];

            playerHeroIcon.SetPlayerHeroData(rarePlayerHeroData, true, false);
            playerHeroIcon.gameObject.SetActive(true);
        }

        // The table is repositioned after the icons are toggled, so its layout reflects the new
        // visibility.
        materialHeroIconTable.Reposition();

        string materialTextFormat = "[ff0000]※★3以上が特訓素材に含まれています。[-]\n本当によろしいですか？";
        materialTextLabel.text
            = materialTextFormat;
    }

    public static void Open(HeroTrainSectionData heroTrainSectionData, Action onClickYesButton = null,
                            Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        var sceneParams = new SceneParams();
        sceneParams.heroTrainSectionData = heroTrainSectionData;
        sceneParams.onClickYesButton = onClickYesButton;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        SceneRoot.sceneManager.AddScene<TrainingHeroConfirmWindowScene>(null, sceneParams);
    }

    public class SceneParams : SceneParamsBase
    {
        public HeroTrainSectionData heroTrainSectionData;
        public Action onClickYesButton;
    }

    public void OnButtonYesClick()
    {
        // The callback is assigned before Close() so that the close sequence has it in
        // onCloseAction.
        this.onCloseAction = this.sceneParams.onClickYesButton;
        Close();
    }

    public void OnButtonNoClick()
    {
        Close();
    }
}
