/*
 * Plays a one-shot draw overlay and then removes itself. OnOpenUI shows the UI and sets the ready
 * flag through Initialize, which also hides the panel and animation object. FixedUpdate then steps
 * through INIT, EXEC, WAIT and EXIT. EXEC starts DrawMain, which shows the animation, waits until
 * its flag clears plus 1.5 seconds and requests EXIT. EXIT can also be reached from WAIT when the
 * shared over_drawsts value reads 2, and it resets that value to 0 and destroys the game object.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using NORVIRIX;

public class OverDraw : UIBase {
    /*
     * =============================================================================
     * MEMBER
     * =============================================================================
     */

    private bool _DrawInit;       // 初期化
    private Transform _Transform;       // Transform

    /// <summary>
    /// Current step of the FixedUpdate state machine; DrawMain's coroutine also writes it, so the
    /// sequence can end from either side.
    /// </summary>
    private DRAW_CONF_STS _DrawConf;


    private enum DRAW_CONF_STS
    {
        INIT = 0,
        WAIT,      // 待機状態
        EXEC,      // 実行
        EXIT,
        CNT,
    }

    [SerializeField] UIPanel OverDrawPanel;
    [SerializeField] DrawAnimation OverDrawAnimation;
    [SerializeField] GameObject OverDrawAnimationObj;

    /*
     * =============================================================================
     * MONODEVILOP FUNCTION
     * =============================================================================
     */
	
    protected override void Awake()
    {
        base.Awake();

        _Transform = transform;
        _DrawInit = false;
        _DrawConf = DRAW_CONF_STS.INIT;
    }

    protected override void Start()
    {

    }


    protected override void FixedUpdate()
    {
        // Nothing runs until OnOpenUI has stored a successful Initialize result.
        if (_DrawInit == false)
        {
            return;
        }

        switch (_DrawConf)
        {
            case DRAW_CONF_STS.INIT:
                DrawInit();
                OverDrawPanel.enabled = true;
                _DrawConf = DRAW_CONF_STS.EXEC;
                break;
            case DRAW_CONF_STS.WAIT:
                // Lets outside code cut the sequence short by setting the shared status to 2, even
                // while DrawMain is still waiting.
                if (AuthModel.PlayData.over_drawsts == 2)
                {
                    _DrawConf = DRAW_CONF_STS.EXIT;
                }
                
                break;
            case DRAW_CONF_STS.EXEC:

                StartCoroutine(DrawMain());
                
                // Switching to WAIT on the same step keeps DrawMain from being started a second
                // time.
                _DrawConf = DRAW_CONF_STS.WAIT;
                break;
            case DRAW_CONF_STS.EXIT:
                // Cleared before destroying, so a later overlay's WAIT state does not see a
                // leftover 2 and exit at once.
                AuthModel.PlayData.over_drawsts = 0;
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

            // Initialize always returns true here, so the loop ends on its first pass and the log
            // shows frame 0.
            _DrawInit = Initialize();
            if(_DrawInit == true) {
                break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            ++frame;
        }

        if(_DrawInit == false)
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
        OverDrawPanel.enabled = false;
        OverDrawAnimationObj.SetActive(false);

        return true;
    }

    void DrawInit()
    {
        OverDrawAnimationObj.SetActive(false);
    }

    private IEnumerator DrawMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        OverDrawAnimationObj.SetActive(true);

        while(OverDrawAnimation.AnimationFlg)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return this.WaitForFixedSeconds( 1.5f);
        _DrawConf = DRAW_CONF_STS.EXIT;
    }
}
