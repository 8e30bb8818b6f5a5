/*
 * Shows a continue prompt on top of the large message window, with an optional countdown in
 * seconds. The deadline and the one-time extension flag are static, so they carry over when the
 * same prompt is closed and reopened. Open packs its arguments into an array that InitWithParam
 * unpacks by position. Update counts down in unscaled time; at zero it closes the window and runs
 * the timeout callback, and a press on either button stops the countdown.
 */
using System;
using UnityEngine;

public class GameContinueWindowScene : LargeMessageWindowScene
{
    [SerializeField]
    private UILabel timerLabel;

    private const float CONTINUE_TIMEOUT = 60f;
    public static GameContinueWindowScene instance { get; private set; }

    /// <summary>
    /// Shared deadline in Time.unscaledTime seconds. Only a fresh open resets it, so a reopen keeps
    /// counting toward the same moment.
    /// </summary>
    private static float _timeoutTime;
    private static bool _hasReopened;
    private bool _countDownTimer;
    private Action _onTimeoutAction;

    public override void Init()
    {
        base.Init();
        instance = this;
    }

    public override void Format()
    {
        base.Format();
        instance = null;
    }

    public override void InitWithParam(object @params)
    {
        object[] _params = @params as object[];
        bool isReopen = (bool)_params[3];
        _timeoutTime = !isReopen ? (Time.unscaledTime + CONTINUE_TIMEOUT) : _timeoutTime;
        bool isTimeoutImminent = (_timeoutTime - Time.unscaledTime) < 5f;
        // A reopen with under 5 s left gets one extension to 5 s from now. For example, reopening
        // with 2 s left sets the deadline to now + 5, but a later reopen with 1 s left is not
        // extended again until a fresh open clears _hasReopened.
        if (isReopen && !_hasReopened && isTimeoutImminent)
        {
            _hasReopened = true;
            _timeoutTime = Time.unscaledTime + 5f;
        }
        else if (!isReopen)
        {
            _hasReopened = false;
        }
        _countDownTimer = (bool)_params[1];
        _onTimeoutAction = (Action)_params[2];
        timerLabel.enabled = _countDownTimer;
        base.InitWithParam(_params[0]);
    }

    public static void Open(string title, string iconSpriteName, string body, bool doCountdown, bool isReopen, Action onTimeoutAction, Button.Params buttonParams1 = null, Button.Params buttonParams2 = null, Action onCloseComplete = null, bool isDelayButtonEvent = false, string note = null)
    {
        LargeMessageWindowScene.SceneParams _params = new LargeMessageWindowScene.SceneParams();
        _params.title = title;
        if (iconSpriteName == null || iconSpriteName == string.Empty)
        {
            iconSpriteName = "clear";
        }
        _params.iconSpriteName = iconSpriteName;
        _params.body = body;
        _params.buttonParams1 = buttonParams1;
        _params.buttonParams2 = buttonParams2;
        _params.onCloseComplete = onCloseComplete;
        _params.isDelayButtonEvent = isDelayButtonEvent;
        _params.note = note;
        // The element order must match the indexes InitWithParam reads: 0 window params, 1
        // countdown flag, 2 timeout callback, 3 reopen flag.
        object[] paramsArray = new object[] { _params, doCountdown, onTimeoutAction, isReopen };
        SceneRoot.sceneManager.AddScene<GameContinueWindowScene>(null, paramsArray);
    }

    private void Update()
    {
        if (_countDownTimer)
        {
            float remainingTime = _timeoutTime - Time.unscaledTime;
            // Rounded up, so 4.2 s left shows 5.
            timerLabel.text = Mathf.CeilToInt(remainingTime).ToString();
            if (remainingTime <= 0f)
            {
                _countDownTimer = false;
                timerLabel.text = 0.ToString();
                OnTimeoutAction();
            }
        }
    }

    private void OnTimeoutAction()
    {
        // The stored button callbacks are cleared before Close, which leaves the timeout callback
        // as the action run here.
        _onButton1Clicked = null;
        _onButton2Clicked = null;
        Close();
        if (_onTimeoutAction != null)
        {
            _onTimeoutAction();
        }
    }

    protected override void OnButton1Click()
    {
        base.OnButton1Click();
        // A button press stops the countdown, so the timeout callback cannot fire after the player
        // has made a choice.
        _countDownTimer = false;
    }

    protected override void OnButton2Click()
    {
        base.OnButton2Click();
        _countDownTimer = false;
    }
}
