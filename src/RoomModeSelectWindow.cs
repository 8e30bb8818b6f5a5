/*
 * Offers Solo, Coop and Line play for a quest stage. On init, all three RoomButtonSwitchers are
 * set on and then turned off by the quest and stage restrictions and by Config.coopQuestEnable. A
 * button press becomes a GameMode, which is passed to the caller's onModeSelected before the
 * window closes. A restricted choice is reported as GameMode.Error rather than blocked here,
 * leaving the caller to respond.
 */
using System;
using UnityEngine;

using Niku.Models.Data;

public class RoomModeSelectWindow : WindowSceneRoot
{
    public enum GameMode
    {
        Solo,
        Coop,
        Line,
        /// <summary>
        /// Reported when the pressed button is not allowed for the quest or stage.
        /// </summary>
        Error
    }

    /// <summary>シーンパラメータ</summary>
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }
    new public class SceneParams : WindowSceneRoot.SceneParamsBase
    {

        public PlayerQuestData playerQuestData;

        public PlayerStageData playerStageData;
        /// <summary>モードを選択した時の処理</summary>
        public System.Action<GameMode> onModeSelected;
    }

    [SerializeField]
    private UIButton soloButton;

    [SerializeField]
    private UIButton coopButton;

    [SerializeField]
    private UIButton lineButton;

    /// <summary>インスペクタに設定するスイッチャー</summary>
    [SerializeField]
    private RoomButtonSwitcher soloSwitcher;

    [SerializeField]
    private RoomButtonSwitcher coopSwitcher;

    [SerializeField]
    private RoomButtonSwitcher lineSwitcher;

    GameMode mode;

    public override void OnPressBackKey()
    {
        Close();
    }

    #region implements SeceneRoot

    /// <summary>初期化</summary>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        UpdateButton();
    }

    #endregion implements SceneRoot

    #region public

    /// <summary>ゲーム開始ウィンドウを開く</summary>
    /// <param name="onModeSelected">モードを選択した時の処理</param>
    public static void Open(PlayerQuestData playerQuestData, PlayerStageData playerStageData, System.Action<GameMode> OnModeSelected)
    {
        var param = new SceneParams();
        param.onModeSelected = OnModeSelected;
        param.playerQuestData = playerQuestData;
        param.playerStageData = playerStageData;
        SceneRoot.sceneManager.AddScene<RoomModeSelectWindow>(null, param);
    }

    #endregion public


    #region ボタンコールバック
    public void OnClickProperties(UIButton button)
    {
        // Starts from Solo. The solo button gives Error for a multi-only quest. Coop or Line give
        // their own mode but become Error when either the quest or the stage is single-only. A
        // button matching none of the three keeps Solo unless that single-only rule applies.
        mode = GameMode.Solo;
        if (button == soloButton)
        {
            if(sceneParams.playerQuestData.isMultiOnly)
            {
                mode = GameMode.Error;
            }
        }
        else
        {
            if (button == coopButton)
            {
                mode = GameMode.Coop;
            }
            if (button == lineButton)
            {
                mode = GameMode.Line;
            }
            
            if(sceneParams.playerQuestData.isSingleOnly || sceneParams.playerStageData.isSingleOnly)
            {
                mode = GameMode.Error;
            }
        }
        OnClickWindowButton();
    }

    #endregion

    private void OnClickWindowButton()
    {
        // onModeSelected is invoked directly, so Open must be given a non-null callback.
        this.sceneParams.onModeSelected(this.mode);
        this.Close();
    }

    /// <summary>
    /// Every switcher is turned on first, and each rule after that only turns switchers off, so no
    /// later rule can re-enable one that an earlier rule disabled.
    /// </summary>
    void UpdateButton()
    {
        soloSwitcher.UpdateButton(true);
        coopSwitcher.UpdateButton(true);
        lineSwitcher.UpdateButton(true);

        
        if (sceneParams.playerQuestData.isSingleOnly || sceneParams.playerStageData.isSingleOnly)
        {
            coopSwitcher.UpdateButton(false);
            lineSwitcher.UpdateButton(false);
        }

        if (sceneParams.playerQuestData.isMultiOnly)
        {
            soloSwitcher.UpdateButton(false);
        }

        if (!Config.coopQuestEnable)
        {
            coopSwitcher.UpdateButton(false);
            lineSwitcher.UpdateButton(false);
        }
        
    }
}
