/*
 * Shows the exit screen, waits one second of FixedUpdate time, and then quits the application.
 * OnOpenUI runs Initialize and then arms the wait. FixedUpdate counts time only while Initialized
 * is true, so the quit depends on initialization having succeeded.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Beltelio;
using Niku;

public class SeqExit : UIBase
{
    // ************************************************************
    // 閉じるシーケンス
    // ************************************************************
    private enum EXIT_STATE
    {
        INIT,
        WAIT,
        EXIT,
        CNT
    }
    private EXIT_STATE State;

    private float _DebWaitCnt;

    public SeqExit()
    {

    }


    //--------------------------------------------------------
    //[機　能]アーキテクチャ関数

    protected override void Awake()
    {
        base.Awake();

        // State starts at INIT and only OnOpenUI moves it to WAIT, so no timing happens before the
        // UI is opened.
        State = EXIT_STATE.INIT;

        Initialized = false;
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void Start()
    {

    }

    protected override void FixedUpdate()
    {
        if (!Initialized)
        {
            return;
        }

        switch (State)
        {
            case EXIT_STATE.INIT:
                break;

            case EXIT_STATE.WAIT:
                // Boxing a float never yields null, so only the accumulated time decides the
                // branch. Moving to EXIT first means Application.Quit is requested once.
                if (null != (object)_DebWaitCnt && (_DebWaitCnt += Time.deltaTime) >= 1.0f)
                {
                    State = EXIT_STATE.EXIT;

                    Application.Quit();
                }
                break;

            case EXIT_STATE.EXIT:
                break;
        }
    }



    public override IEnumerator OnOpenUI()
    {
        State = EXIT_STATE.INIT;

        Show();

        // Initialize is retried once per fixed update until it succeeds or the loop count runs
        // out. The state still moves to WAIT after a failure, but FixedUpdate then returns early.
        for (int _timeOut = 0; _timeOut < 216000; ++_timeOut)
        {
            Initialized = Initialize();

            if (Initialized)
            {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;

        }

        if (!Initialized)
        {
            Debug.LogWarning("[" + GetType().FullName + "]初期化失敗");
        }

        _DebWaitCnt = 0;
        State = EXIT_STATE.WAIT;
    }


    //--------------------------------------------------------
    //[機　能]初期化処理
    //[留意点]
    //	①1回で必要なものを揃えられない場合はbool返し 次のフレームで再呼出し
    //	②外部リソースがあれば発行する

    private bool Initialize()
    {
        return true;
    }

}
