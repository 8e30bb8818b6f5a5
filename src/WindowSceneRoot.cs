/*
 * Base for popup windows. StartScene clears the close action, shows the window back shield, pops
 * the window up and calls SetupParam. Close runs the close action at once, or after the pop-down
 * in OnClose when isDelayButtonEvent is set; the window then removes its scene and resets its
 * parameters to defaults. The back key clicks the first active negative button among the children.
 * UpdateCloseFlag can hold canClose false for a while.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public abstract class WindowSceneRoot : SceneRoot
{
    [SerializeField]
    PopObject popObject;
    protected System.Action onCloseAction = null;
    public class SceneParamsBase
    {
        public System.Action onCloseComplete = null;
        public bool isDelayButtonEvent = false;

        public static SceneParamsBase Default { get { return new SceneParamsBase(); } }
    }

    protected SceneParamsBase _sceneParamsBase = SceneParamsBase.Default;
    protected bool canClose = true;

    public override void StartScene()
    {
        base.StartScene();
        this.onCloseAction = null;
        shieldManager.ShowWindowBackShield();
        popObject.PopUp(OnPopupCompleted);
        SetupParam();
        canClose = true;
    }
    
    public override void Format()
    {
        // Hides the shield shown in StartScene. The check on this skips base formatting for an
        // object Unity has already destroyed.
        if(shieldManager != null)
        {
            shieldManager.HideWindowBackShield();
        }
        if(this != null)
        {
            base.Format();
        }
    }
    
    public override void SetScrollBar ()
	{
        // Stores the current page's scroll value under the global key, but only when that page has
        // a scroll view.
        if (Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView != null)
        {
            ScrollBarHelper.Instance.SaveScrollToDict(ScrollBarHelper.GlobalKey, Singleton<SceneManager>.Instance.currentPageScene.SceneScrollView.verticalScrollBar.value);
        }
	}

    protected Button GetActiveNegativeButton()
    {
        var buttons = new List<Button>(this.GetComponentsInChildren<Button>());
        Button button = buttons.Find((Button aButton) =>
        {
            return aButton.isActiveNegativeButton;
        });

        return button;
    }
    public virtual void OnPressBackKey()
    {
        BackKeyAction();
    }

        /// <summary>
    /// PopUp完了時に呼ばれる
    /// </summary>
    protected virtual void OnPopupCompleted()
    {
    }

    protected virtual void SetupParam()
    {
    }

    protected virtual void BackKeyAction()
    {
        var button = GetActiveNegativeButton();

        if (button != null)
        {
            button.OnClick();
        }
        
    }

    public virtual void Close()
    {
        if(!canClose) { return; }
        // An inactive window is not closed again.
        if(!this.gameObject.activeSelf) { return; }
        
        if (!_sceneParamsBase.isDelayButtonEvent) { this.onCloseAction.Call(); }
        popObject.PopDown(OnClose);
    }

    /// <summary>
    /// 閉じた時のコールバック
    /// </summary>
    protected virtual void OnClose()
    {
        _sceneParamsBase.onCloseComplete.Call();
        if (_sceneParamsBase.isDelayButtonEvent) { onCloseAction.Call(); }
        // The scene is removed only after both callbacks have run, and PostClose then resets the
        // parameters for the next time the window opens.
        sceneManager.RemoveScene(this.GetType());

        PostClose();
    }

    protected virtual void PostClose()
    {
        _sceneParamsBase = SceneParamsBase.Default;
    }
    
    protected virtual IEnumerator UpdateCloseFlag (float waitTime)
    {
        // Blocks Close for waitTime seconds; it must be run as a coroutine.
        canClose = false;
        yield return new WaitForSeconds(waitTime);
        canClose = true;
    }
}
