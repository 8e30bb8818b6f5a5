/*
 * Shows a message window with a title and body but no buttons, reusing the base message window's
 * dialog. Open packs the text and close callback into SceneParams and asks the scene manager to
 * add the scene, which then hands them to InitWithParam.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ButtonlessMessageWindowScene : MessageWindowScene
{
    public static bool existsActive
    {
        get
        {
            return sceneManager.IsActive<ButtonlessMessageWindowScene>();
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
        // An empty list gives the dialog no buttons, so the window offers no button to close it.
        List<Button.Params> buttonParamsList = new List<Button.Params>();

        dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList);
        
    }

    public static void Open(string title, string body, Action onCloseComplete = null)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.title = title;
        sceneParams.body = body;
        sceneParams.onCloseComplete = onCloseComplete;

        SceneRoot.sceneManager.AddScene<ButtonlessMessageWindowScene>(null, sceneParams);
    }
}
