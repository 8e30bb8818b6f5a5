/*
 * Shows a titled large message with an adjustable font size and one or two buttons. The short Open
 * overload uses font size 24, and both overloads set isDelayButtonEvent to true. InitWithParam
 * builds fresh Button.Params that carry only the caller's labels, so the caller's objects stay
 * untouched. Each click handler reads the original onClicked from sceneParams when the button is
 * pressed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
public class LargeTitleMessageWindowScene : WindowSceneRoot
{
    [SerializeField]
    private Dialog dialog;

    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UILabel messageLabel;

    public static bool existsActive
    {
        get
        {
            return sceneManager.IsActive<LargeTitleMessageWindowScene>();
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
        titleLabel.text = this.sceneParams.title;
        messageLabel.text = this.sceneParams.message;
        // fontSize comes from Open; a SceneParams built any other way keeps the default of 0.
        messageLabel.fontSize = this.sceneParams.fontSize;

        List<Button.Params> buttonParamsList = new List<Button.Params>();
        if (this.sceneParams.buttonParams1 != null)
        {
            buttonParamsList.Add(new Button.Params(this.sceneParams.buttonParams1.labelText, OnButton1Click));
        }
        else
        {
            // With no first button supplied, an "OK" button is shown whose click just closes the
            // window.
            buttonParamsList.Add(new Button.Params("OK", OnButton1Click));
        }

        if (this.sceneParams.buttonParams2 != null)
        {
            buttonParamsList.Add(new Button.Params(this.sceneParams.buttonParams2.labelText, OnButton2Click));
        }

        // The title goes only to titleLabel; the dialog gets an empty title along with the
        // message.
        dialog.SetUp(string.Empty, this.sceneParams.message, buttonParamsList);
    }

    public static void Open(string title, string message, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null)
    {
        Open(title, message, 24, buttonParams1, buttonParams2, onCloseComplete);
    }

    public static void Open(string title, string message, int fontSize, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.title = title;
        sceneParams.message = message;
        sceneParams.fontSize = fontSize;
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.buttonParams2 = buttonParams2;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = true;

        sceneManager.AddScene<LargeTitleMessageWindowScene>(null, sceneParams);
    }

    private void OnButton1Click()
    {
        // The null check covers the "OK" fallback, which has no caller action.
        onCloseAction = sceneParams.buttonParams1 != null ? sceneParams.buttonParams1.onClicked : null;
        Close();
    }

    private void OnButton2Click()
    {
        // Button 2 only exists when buttonParams2 was given, so it is never null here.
        onCloseAction = sceneParams.buttonParams2.onClicked;
        Close();
    }

    public class SceneParams : WindowSceneRoot.SceneParamsBase
    {
        public string title = string.Empty;
        public string message = string.Empty;
        public int    fontSize = 0;
        public Button.Params buttonParams1;
        public Button.Params buttonParams2;
    }

}
