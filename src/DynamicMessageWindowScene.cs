/*
 * Shows a message window with one to three buttons and lets only one open at a time. Open starts
 * the scene when none is active or opening; otherwise it adds the request to the shared
 * _queuedWindowParams list. InitWithParam wraps each supplied button so that a click goes through
 * the base class handlers OnButton1Click, OnButton2Click and OnButton3Click, and keeps the
 * caller's own action in the matching _onButtonNClicked field.
 */
using System;
using System.Collections.Generic;

public class DynamicMessageWindowScene : MessageWindowScene
{
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (SceneParams)(sceneParams);

        List<Button.Params> buttonParamsList = new List<Button.Params>();
        // The caller's onClicked is saved and then overwritten on the same Params object, so the
        // caller's instance is changed in place.
        if (this.sceneParams.buttonParams1 != null)
        {
            _onButton1Clicked = this.sceneParams.buttonParams1.onClicked;
            this.sceneParams.buttonParams1.onClicked = OnButton1Click;
            buttonParamsList.Add(this.sceneParams.buttonParams1);
        }
        else
        {
            // The first button always exists. Without params it gets a null label and only the
            // close handler.
            buttonParamsList.Add(new Button.Params(null, OnButton1Click));
        }
        if (this.sceneParams.buttonParams2 != null)
        {
            _onButton2Clicked = this.sceneParams.buttonParams2.onClicked;
            this.sceneParams.buttonParams2.onClicked = OnButton2Click;
            buttonParamsList.Add(this.sceneParams.buttonParams2);
        }

        if (this.sceneParams.buttonParams3 != null)
        {
            _onButton3Clicked = this.sceneParams.buttonParams3.onClicked;
            this.sceneParams.buttonParams3.onClicked = OnButton3Click;
            buttonParamsList.Add(this.sceneParams.buttonParams3);
        }
        bodyLabel.text = this.sceneParams.body;
        dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonParamsList);
    }

    public static void Open(string title, string body, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Button.Params buttonParams3 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
    {
        SceneParams sceneParams = new SceneParams();
        sceneParams.title = title;
        sceneParams.body = body;
        sceneParams.buttonParams1 = buttonParams1;
        sceneParams.buttonParams2 = buttonParams2;
        sceneParams.buttonParams3 = buttonParams3;
        sceneParams.onCloseComplete = onCloseComplete;
        sceneParams.isDelayButtonEvent = isDelayButtonEvent;

        // isActivating stays true from AddScene until its completion callback runs, so a second
        // Open during that gap is queued as well.
        if (!existsActive && !isActivating)
        {
            isActivating = true;
            sceneManager.AddScene<DynamicMessageWindowScene>(delegate()
            {
                isActivating = false;
            }, sceneParams);
        }
        else
        {
            _queuedWindowParams.Add(sceneParams);
        }
    }
}
