/*
 * Covers the screen with a sliding mask between rounds and reveals it again on request, trading
 * progress with outside code through AuthModel.PlayData.over_transitionsts. After OnOpenUI's
 * Initialize resets the state to INIT, FixedUpdate parks the mask off-screen and then starts
 * CharaJumpStart, which slides the mask in and writes 1 to the shared value. In WAIT it polls that
 * value. A 2 starts MaskBackFadeOut, which writes 3, slides the mask out to the left, hides it and
 * requests EXIT; 1234 goes straight to EXIT. EXIT writes 3 and destroys the object.
 */
using UnityEngine;
using System.Collections;
using NORVIRIX;
using System.Collections.Generic;
using Beltelio;

public class OverRoundTransition : UIBase {

    /*
     * =============================================================================
     * MEMBER
     * =============================================================================
     */

    private bool _TransitionInit;       // 初期化
    private Transform _Transform;       // Transform
    /// <summary>
    /// Written by FixedUpdate, by Initialize and by MaskBackFadeOut, which sets EXIT once the mask
    /// has left.
    /// </summary>
    private TRANSITION_CONF_STS _TransitionConf;

    private enum TRANSITION_CONF_STS
    {
        INIT = 0,
        WAIT,      // 待機状態
        CHARA_JUMP,
        EXIT,      // 終了
        CNT,
    }

    [SerializeField] GameObject MaskBackObject;
    [SerializeField] Transform MaskBackTrans;

    /*
     * =============================================================================
     * MONODEVILOP FUNCTION
     * =============================================================================
     */

    protected override void Awake()
    {
        base.Awake();

        _Transform = transform;
        _TransitionInit = false;
        _TransitionConf = TRANSITION_CONF_STS.INIT;
    }


    protected override void Start()
    {

    }

    protected override void FixedUpdate()
    {

        if (_TransitionInit == false)
        {
            return;
        }

        switch(_TransitionConf)
        {
            case TRANSITION_CONF_STS.INIT:
                RoundTransitionInit();
                _TransitionConf = TRANSITION_CONF_STS.CHARA_JUMP;
                break;
            case TRANSITION_CONF_STS.WAIT:
                {
                    int sts = AuthModel.PlayData.over_transitionsts;
                    switch (sts)
                    {
                        case 2:
                            //全画面マスクのフェードアウトを開始
                            StartCoroutine(MaskBackFadeOut());
                            // Clearing the request right away keeps the next fixed step from
                            // starting a second fade-out.
                            AuthModel.PlayData.over_transitionsts = 0;
                            break;
                        // Any other value, including 0, 1 and 3, leaves the machine waiting.
                        case 1234:
                            _TransitionConf = TRANSITION_CONF_STS.EXIT;
                            break;
                    }
                }
                break;
            case TRANSITION_CONF_STS.CHARA_JUMP:
                //全画面マスクのフェードインを開始
                StartCoroutine(CharaJumpStart());

                _TransitionConf = TRANSITION_CONF_STS.WAIT;
                break;
            case TRANSITION_CONF_STS.EXIT:
                // Also reached straight from WAIT on 1234, where MaskBackFadeOut did not run, so 3
                // is written here as well.
                AuthModel.PlayData.over_transitionsts = 3;
                Destroy(gameObject);
                break;
        }
    }

    public override IEnumerator OnOpenUI() 
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Show();

        int frame = 0;
        while(frame < 216000) {

            _TransitionInit = Initialize();
            if(_TransitionInit == true) {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            ++frame;
        }

        if(_TransitionInit == false)
        {
            Debug.LogWarning("["+GetType().FullName+"]初期化失敗");
        }
        else
        {
            Debug.LogWarning("("+frame+")フレームで初期化成功");
        }
        yield break;
    }

    /*
     * =============================================================================
     * PRIVATE FUNCION
     * =============================================================================
     */
    /**
     * 初期化
     */
    bool Initialize()
    {
        _Transform.localPosition = new Vector3( 0.0f , _Transform.localPosition.y , _Transform.localPosition.z );

        // Each Initialize restarts the machine, so the mask sequence begins from INIT.
        _TransitionConf = TRANSITION_CONF_STS.INIT;

        return true;
    }

    void RoundTransitionInit()
    {
        // Parks the mask off-screen to the right before the slide-in; MaskBackFadeIn then starts
        // its motion from x 1000.
        MaskBackTrans.localPosition = new Vector3(1500.0f, 0.0f, 0.0f);
    }

    IEnumerator CharaJumpStart()
    {
        Coroutine cr = StartCoroutine(MaskBackFadeIn());
        yield return cr;

        // Written only after the slide-in coroutine completes, so 1 means the mask has reached x
        // 0.
        AuthModel.PlayData.over_transitionsts = 1;
    }

    IEnumerator MaskBackFadeIn()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        MaskBackObject.SetActive(true);

        // Copying the position keeps its y and z; the lambda changes only x on this captured copy
        // and writes it back on each call.
        Vector3 _move_pos = MaskBackTrans.localPosition;
        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                // x moves linearly from 1000 to 0 over 0.2, so it is 500 when _t is 0.5.
                _move_pos.x = Fade.Lerp(
                1000.0f,
                0.0f,
                _t,
                Easing.Linear);
                MaskBackTrans.localPosition = _move_pos;
            },
            0.2f,
            false));
    }

    IEnumerator MaskBackFadeOut()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Reported at the start of the fade-out, before the 0.15 second pause and the slide.
        AuthModel.PlayData.over_transitionsts = 3;

        yield return this.WaitForFixedSeconds(0.15f);

        Vector3 _move_pos = MaskBackTrans.localPosition;
        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                // Slides from x 0 to -1500, leaving to the left instead of going back to the
                // right.
                _move_pos.x = Fade.Lerp(
                0.0f,
                -1500.0f,
                _t,
                Easing.Linear);
                MaskBackTrans.localPosition = _move_pos;
            },
            0.35f,
            false));

        MaskBackObject.SetActive(false);

        _TransitionConf = TRANSITION_CONF_STS.EXIT;
    }
}
