/*
 * In-battle PVP menu window that shows the medal rewards for a win, a loss, a draw and both
 * special finishes next to up to two buttons. Open builds SceneParams, adds the scene and raises
 * the static isOpen flag, which PostClose lowers; other code polls that flag to wait until the
 * menu is gone. InitWithParam fills the reward labels and rewires each button so its click goes
 * through this window's own handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku.Service;
using Niku.Models.Data;
using Niku.Common;

public class PvpMenuWindowScene : GameMenuWindowSceneRoot
{
    [SerializeField]
    private Dialog dialog;
    [SerializeField]
    private UILabel winRewardCountLabel;
    [SerializeField]
    private UILabel specialFinishRewardCountLabel;
    [SerializeField]
    private UILabel specialTagFinishRewardCountLabel;
    [SerializeField]
    private UILabel loseRewardCountLabel;
    [SerializeField]
    private UILabel drawRewardCountLabel;
    private const string medalCountFormat = "×{0}";
    private PvpMenuWindowScene.SceneParams sceneParams
    {
        get
        {
            return (PvpMenuWindowScene.SceneParams)_sceneParamsBase;
        }
        set
        {
            _sceneParamsBase = value;
        }
    }
    public static bool existsActive
    {
        get
        {
            return SceneRoot.sceneManager.IsActive<PvpMenuWindowScene>();
        }
    }
    /// <summary>
    /// Set to true by Open right after the scene is added and to false in PostClose. By contrast,
    /// existsActive asks the scene manager.
    /// </summary>
    public static bool isOpen { get; private set; }
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (PvpMenuWindowScene.SceneParams)sceneParams;
        List<Button.Params> buttonsParams = new List<Button.Params>();
        // Each count gets a leading ×, so a win reward of 3 reads ×3. Open defaults every count to
        // 0.
        winRewardCountLabel.text = string.Format("×{0}", this.sceneParams.winRewardMedalCount);
        specialFinishRewardCountLabel.text = string.Format("×{0}", this.sceneParams.specialFinishRewardMedalCount);
        specialTagFinishRewardCountLabel.text = string.Format("×{0}", this.sceneParams.specialTagFinishRewardMedalCount);
        loseRewardCountLabel.text = string.Format("×{0}", this.sceneParams.loseRewardMedalCount);
        drawRewardCountLabel.text = string.Format("×{0}", this.sceneParams.drawRewardMedalCount);
        if (this.sceneParams.buttonParams1 != null)
        {
            // The caller's click action is kept in _onButton1Clicked, and the passed Params object
            // is changed in place so a click reaches OnButton1Click.
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = new Action(OnButton1Click);
            buttonsParams.Add(this.sceneParams.buttonParams1);
        }
        else
        {
            // Without buttonParams1, a first button is still added with no label, so the dialog
            // always has at least one button. The second button exists only when buttonParams2 is
            // given.
            buttonsParams.Add(new Button.Params(null, new Action(OnButton1Click)));
        }
        if (this.sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = new Action(OnButton2Click);
            buttonsParams.Add(this.sceneParams.buttonParams2);
        }
        dialog.SetUp(string.Empty, string.Empty, buttonsParams, string.Empty, width: 480);
    }
    protected override void PostClose()
    {
        // The stored callbacks are released and isOpen is cleared before the base close work runs.
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        isOpen = false;
        base.PostClose();
    }
    public static void Open(Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, int winRewardMedalCount = 0, int loseRewardMedalCount = 0, int drawRewardMedalCount = 0, int specialFinishRewardMedalCount = 0, int specialTagFinishRewardMedalCount = 0, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        PvpMenuWindowScene.SceneParams sceneParams = new PvpMenuWindowScene.SceneParams();
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.buttonParams2 = buttonParams2;
        sceneParams.winRewardMedalCount = winRewardMedalCount;
        sceneParams.loseRewardMedalCount = loseRewardMedalCount;
        sceneParams.drawRewardMedalCount = drawRewardMedalCount;
        sceneParams.specialFinishRewardMedalCount = specialFinishRewardMedalCount;
        sceneParams.specialTagFinishRewardMedalCount = specialTagFinishRewardMedalCount;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;
        SceneRoot.sceneManager.AddScene<PvpMenuWindowScene>(null, sceneParams);
        // Set after AddScene, so isOpen is already true when Open returns.
        isOpen = true;
    }
    /// <summary>
    /// Values that Open hands to InitWithParam through the scene manager; they are held in
    /// _sceneParamsBase and read back through sceneParams.
    /// </summary>
    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public Button.Params buttonParams1;
        public Button.Params buttonParams2;
        public int winRewardMedalCount;
        public int drawRewardMedalCount;
        public int loseRewardMedalCount;
        public int specialFinishRewardMedalCount;
        public int specialTagFinishRewardMedalCount;
    }
}
