/*
 * Message window for waiting on the host, with a single button that stays hidden until 60 seconds
 * of unscaled time have passed and then appears. InitWithParam starts the timer only when the
 * dialog actually created a button, and PostClose stops and resets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class WaitHostWindowScene : MessageWindowScene
{
    private const int TIME_LIMIT = 60;
    private MessageWindowScene.SceneParams sceneParams
    {
        get
        {
            return (MessageWindowScene.SceneParams)_sceneParamsBase;
        }
        set
        {
            _sceneParamsBase = value;
        }
    }
    private GameObject _giveUpButton;
    private bool _timerEnabled;
    private float _elapsedTime;
    public static bool existsActive
    {
        get
        {
            return SceneRoot.sceneManager.IsActive<WaitHostWindowScene>();
        }
    }
    public override void InitWithParam(object sceneParams)
    {
        this.sceneParams = (MessageWindowScene.SceneParams)sceneParams;
        List<Button.Params> buttonsParams = new List<Button.Params>()
        {
            this.sceneParams.buttonParams1
        };
        dialog.SetUp(this.sceneParams.title, this.sceneParams.body, buttonsParams, string.Empty, width: 480);
        // When no button was created the timer never starts, so Update never touches an unset
        // _giveUpButton.
        if (dialog.buttons.Count > 0)
        {
            _giveUpButton = dialog.buttons[0];
            _giveUpButton.SetActive(false);
            _timerEnabled = true;
            _elapsedTime = 0f;
        }
    }
    protected override void PostClose()
    {
        _timerEnabled = false;
        _elapsedTime = 0f;
        base.PostClose();
    }
    public static void Open(string title, string body, Button.Params buttonParam, Action onCloseComplete = null)
    {
        MessageWindowScene.SceneParams sceneParams = new MessageWindowScene.SceneParams();
        sceneParams.title = title;
        sceneParams.body = body;
        sceneParams.buttonParams1 = buttonParam;
        sceneParams.onCloseComplete = onCloseComplete;
        SceneRoot.sceneManager.AddScene<WaitHostWindowScene>(null, sceneParams);
    }
    private void Update()
    {
        if (_timerEnabled)
        {
            if (_elapsedTime < 60f)
            {
                // Unscaled delta time keeps the wait running even while the game's time scale is
                // changed or set to zero.
                _elapsedTime += Time.unscaledDeltaTime;
            }
            else
            {
                // The timer turns itself off when the button is revealed, so the button is
                // activated only once.
                _timerEnabled = false;
                _giveUpButton.SetActive(true);
            }
        }
    }
}
