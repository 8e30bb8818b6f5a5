/*
 * Shows a large text-only message with one or two buttons and no title. Open packs the message and
 * options into SceneParams and adds the scene. InitWithParam puts the message in messageLabel and
 * also passes it to the dialog with an empty title. Each button's own click action is stashed and
 * replaced by a handler that makes it the close action and closes the window, and PostClose
 * forgets the stashed actions.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public class LargeTextMessageWindowScene : WindowSceneRoot
{
    [SerializeField]
    private Dialog dialog;

    [SerializeField]
    private UILabel messageLabel;

    private Action _onButton1Clicked;

    private Action _onButton2Clicked;

    public static bool existsActive
    {
        get
        {
            return sceneManager.IsActive<LargeTextMessageWindowScene>();
        }
    }

    private SceneParams sceneParams
    {
        get
        {
            return (SceneParams)(_sceneParamsBase);
        }
        set
        {
            _sceneParamsBase = value;
        }
    }

    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)(sceneParams);

        messageLabel.text = this.sceneParams.message;

        List<Button.Params> buttonParamsList = new List<Button.Params>();
        if (this.sceneParams.buttonParams1 != null)
        {
            // The caller's Params object keeps its label, but its onClicked now points here, so
            // the original action lives only in _onButton1Clicked.
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParamsList.Add(this.sceneParams.buttonParams1);
        }
        else
        {
            // Button 1 is always shown. With no params it has a null label and just closes the
            // window.
            buttonParamsList.Add(new Button.Params(null, OnButton1Click));
        }

        if (this.sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;
            buttonParamsList.Add(this.sceneParams.buttonParams2);
        }
        
        dialog.SetUp(string.Empty, this.sceneParams.message, buttonParamsList);
    }

    protected override void PostClose()
    {
        // The stashed actions are cleared once the window has closed, after a click has already
        // handed one over as onCloseAction.
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        base.PostClose();
    }

    public static void Open(string message, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.message = message;
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.buttonParams2 = buttonParams2;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;

        sceneManager.AddScene<LargeTextMessageWindowScene>(null, sceneParams);
    }

    private void OnButton1Click()
    {
        onCloseAction = _onButton1Clicked;
        Close();
    }

    private void OnButton2Click()
    {
        onCloseAction = _onButton2Clicked;
        Close();
    }

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public string message = string.Empty;
        public Button.Params buttonParams1;
        public Button.Params buttonParams2;
    }

}
