/*
 * Shows a warning window whose extra menu button appears only for players at or above
 * SettingPageScene.DifficultBattleSwitchRank, with the background resized to match. Open builds
 * the parameters and adds the window through the scene manager. The menu and OK buttons replace
 * the close-complete callback with their own action before closing, so that action runs as the
 * window finishes closing. Cancel and the back key just close the window.
 */
using Niku.Models.Data;
using UnityEngine;

public class HighLevelWarningWindow : WindowSceneRoot
{
    new public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public System.Action onClickMenuButton;
        public System.Action onOk;
    }

    /// <summary>シーンパラメータ</summary>
    SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { this._sceneParamsBase = value; }
    }

    [SerializeField]
    private UIButton subMessageButton;

    [SerializeField]
    private UIWidget background;

    protected override void BackKeyAction()
    {
        base.BackKeyAction();
        Close();
    }

    #region implements SeceneRoot

    /// <summary>初期化</summary>
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        // With the button shown, the background is 400 high. Without it, the background is 330
        // high and moved to local Y 15, keeping its x.
        var isShowButton = PlayerDataManager.instance.playerData.rank >= SettingPageScene.DifficultBattleSwitchRank;
        this.subMessageButton.gameObject.SetActive(isShowButton);
        this.background.height = isShowButton ? 400 : 330;

        var originalPos = background.transform.localPosition;
        if (!isShowButton)
        {
            background.transform.localPosition = new Vector2(originalPos.x, 15f);
        }
    }

    #endregion implements SceneRoot

    #region public

    /// <summary>高レベル警告ウィンドウを開く</summary>
    /// <param name="onClickMenuButton">ボタンを選択した時の処理</param>
    public static void Open(System.Action onCloseComplete = null, System.Action onOk = null ,System.Action onClickMenuButton = null, bool isDelayButtonEvent = false)
    {
        var param = new HighLevelWarningWindow.SceneParams();
        param.onCloseComplete = onCloseComplete;
        param.onOk = onOk;
        param.onClickMenuButton = onClickMenuButton;
        param.isDelayButtonEvent = isDelayButtonEvent;
        SceneRoot.sceneManager.AddScene<HighLevelWarningWindow>(null, param);
    }

    #endregion public


    #region ボタンコールバック
    public void OnClickMenuButton()
    {
        // Overwrites any onCloseComplete given to Open, so that callback does not run after this
        // button; the same holds for the OK button.
        this.sceneParams.onCloseComplete = () => ActionExtensions.Call(this.sceneParams.onClickMenuButton);
        this.Close();
    }

    public void OnClickOkButton()
    {
        this.sceneParams.onCloseComplete = () => ActionExtensions.Call(this.sceneParams.onOk);
        this.Close();
    }

    public void OnClickCancelButton()
    {
        // Leaves onCloseComplete as it was passed to Open.
        Close();
    }
    #endregion

}
