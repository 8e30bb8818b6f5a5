/*
 * Warning window with three outcomes. OK runs the callback given to Open, cancel (also the back
 * key) does nothing more, and the menu text jumps to the settings page. Each choice sets
 * onCloseAction and then closes, so the chosen action runs after the close.
 */
using System;
using UnityEngine;

public class CoopRoomWarningWindowScene : WindowSceneRoot
{
    protected Action _onOkClicked = null;

    private SceneParams sceneParams
    {
        get { return (SceneParams)_sceneParamsBase; }
        set { _sceneParamsBase = value; }
    }

    protected override void BackKeyAction()
    {
        OnButtonCancelClick();
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)sceneParams;

        if (this.sceneParams.onOkClicked != null)
        {
            _onOkClicked = this.sceneParams.onOkClicked;
        }
    }

    /// <summary>
    /// Drops the stored callback so a later open without one cannot run a stale action.
    /// </summary>
    protected override void PostClose()
    {
        _onOkClicked = null;
        base.PostClose();
    }

    public class SceneParams : SceneParamsBase
    {
        public Action onOkClicked;
    }

    /// <summary>
    /// Button events are delayed so an early tap cannot hit the window before it is ready.
    /// </summary>
    public static void Open(Action onOkClicked = null)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.onOkClicked = onOkClicked;
        sceneParams.isDelayButtonEvent = true;
        SceneRoot.sceneManager.AddScene<CoopRoomWarningWindowScene>(null, sceneParams);
    }

    private void JumpToSettingPage()
    {
        SceneRoot.sceneManager.JumpPageSceneWithBlackOut<SettingPageScene>();
    }

    // ボタンが押された時のコールバック
    public void OnButtonOkClick()
    {
        onCloseAction = _onOkClicked;
        Close();
    }

    // ボタンが押された時のコールバック
    public void OnButtonCancelClick()
    {
        onCloseAction = null;
        Close();
    }

    public void OnMenuScreenTextClick()
    {
        onCloseAction = JumpToSettingPage;
        Close();
    }
}
