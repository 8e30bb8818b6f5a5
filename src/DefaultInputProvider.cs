/*
 * Turns mouse or touch input into a smash drag gesture, plus long-press and double-tap actions for
 * the serif menu. Each frame, Update rescales the pointer into centred coordinates and runs the
 * double-tap and long-press checks. It then advances a state machine: ReqSmash arms it, a press
 * starts a drag and the release completes it. Callers read the drag through GetArrowPoint and poll
 * GetSmashSts. A pause or the tutorial flag stops everything in Update except the G_TouchKKD
 * position.
 */
using UnityEngine;

public class DefaultInputProvider : IInputProvider
{
    /// <summary>
    /// INIT and WAIT are idle states. ReqSmash moves to CHKINPUT, a press moves to CHKRELEASE and
    /// the release moves to SMASH, which holds until ReqSmash or WaitSmash changes it.
    /// </summary>
    public enum SMASH_STS
    { // touch status
        INIT,
        WAIT,
        CHKINPUT,
        CHKRELEASE,
        SMASH,
        CNT
    };

    protected Vector2 G_TouchNOW; //◇========= 입력중인 터치좌표 ========◇
    protected Vector2 G_TouchSTPOS; // 입력이 시작된 폰의 좌표
    protected SMASH_STS G_TouchSTS; // 터치 상태
    protected Vector2 G_TouchKKD; //д━─┛━┛  ⊂（≧ω≦⊃#)∬修正ぱんち修正 09/22
    protected Vector2 TouchCollect;//지금 화면을 터치한 좌표

    // 꾹 누르기(롱프레스) 관련 변수
    private bool isLongPressSent;   // 롱프레스 액션 보냈는지 여부
    private bool isPressStart;      // 롱프레스 시작
    private float longPressTime;    // 꾹 누른 시간

    // 더블 탭 관련 변수
    private bool isDoubleTapStart;  // 더블 탭 시작
    private float doubleTapTime;    // 더블 탭 누른 시간

    public DefaultInputProvider()
    {
    }

    public void Init()
    {
        G_TouchNOW = new Vector2(0.0f, 0.0f);
        G_TouchSTPOS = new Vector2(0.0f, 0.0f);
        G_TouchSTS = SMASH_STS.INIT;
        G_TouchKKD = new Vector2(0.0f, 0.0f);
        TouchCollect = Vector2.zero;
    }

    public void Update()
    {
        // This runs before the pause and tutorial checks, so G_TouchKKD keeps following a held
        // pointer even when G_TouchNOW stops updating.
        if (Input.GetMouseButton(0))
        {
            //д━─┛━┛  ⊂（≧ω≦⊃#)∬修正ぱんち修正 09/22
            float _screen_ratio = (1136.0f / Screen.height);
            // The ratio scales the screen height to 1136 units, and then 320 and 568 are
            // subtracted. On a 2272-pixel-tall screen, a pointer at (640, 1136) gets ratio 0.5 and
            // gives the point (0, 0).
            G_TouchKKD = new Vector2(Input.mousePosition.x * _screen_ratio - 320.0f, Input.mousePosition.y * _screen_ratio - 568.0f);
        }

        if (AuthModel.PlayData.pause_F) // ポーズ中は何もしない
        {
            return;
        }
        
        if (AuthModel.PlayData.turorial_enable_special_F)
        {//修正 09/17 ■修正済みチュートリアルのパズルスマッシュ時リザルト画面にてBack決定回数が跳ね上がる現象
            return;
        }

        if (Input.GetMouseButton(0))
        {
            float _screen_ratio = (1136.0f / Screen.height);
            G_TouchNOW = new Vector2(Input.mousePosition.x * _screen_ratio - 320.0f, Input.mousePosition.y * _screen_ratio - 568.0f);
            //д━─┛━┛  ⊂（≧ω≦⊃#)∬修正ぱんち修正 09/22
        }

        // This must run before LongPress, which reads TouchCollect for its area test and its menu
        // calls.
        UpdateTouchCollect(); //シリフ用_修正09/27

        // ダブルタップ
        DoubleTap();

        // ロングプレス
        LongPress();

        switch (G_TouchSTS)
        {
            case SMASH_STS.WAIT:
                break;
            case SMASH_STS.CHKINPUT:
                // A press whose converted y is -355 or lower leaves the state in CHKINPUT. With a
                // 1136-pixel screen, a press at pixel y 200 gives -368 and does not start a drag.
                if (Input.GetMouseButtonDown(0) && G_TouchNOW.y > -355)
                {
                    G_TouchSTPOS = G_TouchNOW;
                    G_TouchSTS = SMASH_STS.CHKRELEASE;
                }
                break;
            case SMASH_STS.CHKRELEASE:
                if (Input.GetMouseButtonUp(0))
                {
                    G_TouchSTS = SMASH_STS.SMASH;
                }
                break;
            case SMASH_STS.SMASH:
                break;
        }
    }

    //セリフモード用、タッチ座標の補正
    protected void UpdateTouchCollect() //シリフ用_修正09/27
    {
        //チェンジ2014/12/17  
        if (Input.GetMouseButton(0))
        {
            float _RatioScreen = (float)Screen.height / (float)Screen.height;
            Vector2 _pos = new Vector2(Input.mousePosition.x - (Screen.width / 2), Input.mousePosition.y - (Screen.height / 2));
            if (_RatioScreen > 1.5f)
            {
                _pos /= Screen.width;
                _pos *= 640;
            }
            else
            {
                _pos /= Screen.height;
                _pos *= 960;
            }
            // The offset from the screen centre is rescaled and then shifted 85 units down. In the
            // height branch, a 1920-pixel-tall screen with the pointer 960 pixels above centre
            // gives 480, then 395.
            TouchCollect = _pos + (Vector2.down * 85);
        }
    }

    public void ReqSmash()
    {
        this.G_TouchSTS = SMASH_STS.CHKINPUT;
    }

    public void WaitSmash()
    {
        this.G_TouchSTS = SMASH_STS.WAIT;
    }

    public bool GetSmashSts()
    {
        return (G_TouchSTS == SMASH_STS.SMASH);
    }

    public bool ChkSmashWait()
    {
        return (G_TouchSTS == SMASH_STS.WAIT || G_TouchSTS == SMASH_STS.INIT);
    }

    public bool GetArrowPoint( ref Vector2 _vectST, ref Vector2 _vectED )
    {
        // A vector is reported only once a press has armed CHKRELEASE. The end point is
        // G_TouchNOW, so it moves while the button is held and stays at the last held position
        // after release.
        if (G_TouchSTS == SMASH_STS.CHKRELEASE || G_TouchSTS == SMASH_STS.SMASH ){
            _vectST = this.G_TouchSTPOS;
            _vectED = this.G_TouchNOW;
            return true;
        }

        return false;
    }

    public Vector2 GetMouseNow()
    {
        return G_TouchNOW;
    }

    public Vector2 GetMouseNowKKD()
    {
        return G_TouchKKD;
    }

    // シリフ用、ロングプレス_修正09/27
    private void LongPress()
    {
        // When the serif menu is unavailable, only a release is handled. Any open menu is closed
        // and the press state is cleared, so a menu shown earlier is not left open.
        if (!InputProviderHelper.CanShowSerif())
        {
            if (Input.GetMouseButtonUp(0))
            {
                if (isLongPressSent)
                {
                    SeqBattle.Instance.CloseSerifMenu(TouchCollect);
                }
                isPressStart = false;
                isLongPressSent = false;
                longPressTime = 0;
            }
            return; // シリフ使用状態チェック
        }

        if (isPressStart)
        {
            longPressTime += Time.deltaTime;

            Debug.Log("longPressTime=" + longPressTime);

            // This fires once per press, after more than 0.6 seconds of accumulated frame time.
            // isLongPressSent blocks a repeat until the release resets it.
            if (longPressTime > 0.6f && !isLongPressSent)
            {
                // キャラアイコンエリアなら何もしない
                if (isTouchCollectInChrIconArea())
                {
                    // Inside the icon band the menu stays hidden, but the timer is not reset.
                    // Sliding out of the band while still holding then opens the menu on that
                    // frame.
                    if (Input.GetMouseButtonUp(0))
                    {
                        isPressStart = false;
                        longPressTime = 0;
                    }
                    return;
                }
                
                if (Input.GetMouseButton(0))
                {
                    SeqBattle.Instance.ShowSerifMenu(TouchCollect);
                }
                isPressStart = false;
                isLongPressSent = true;
                longPressTime = 0;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            // キャラアイコンエリアなら何もしない
            if (isTouchCollectInChrIconArea())
                return;

            isPressStart = true;
            isLongPressSent = false;
            longPressTime = 0;
        }

        if (isLongPressSent)
        {
            SeqBattle.Instance.TempSelectSerifMenu(TouchCollect);
        }

        // A release ends any press. An open menu gets the final TouchCollect through
        // CloseSerifMenu, and the timer and flags return to zero.
        if (Input.GetMouseButtonUp(0))
        {
            if (isLongPressSent)
            {
                SeqBattle.Instance.CloseSerifMenu(TouchCollect);
            }
            isPressStart = false;
            isLongPressSent = false;
            longPressTime = 0;
        }
    }

    private bool isTouchCollectInChrIconArea()
    {
        return -510 < TouchCollect.y && TouchCollect.y < -390;
    }

    // シリフ用_修正09/27
    private void DoubleTap()
    {
        if (!InputProviderHelper.CanShowSerif())
        {
            return; // シリフ使用状態チェック
        }

        if (isDoubleTapStart)
        {
            doubleTapTime += Time.deltaTime;

            // The current frame's time is added before the test, so a second press counts only if
            // it lands less than 0.3 seconds after the first. When the window lapses it is
            // cleared, and a press on that same frame is not taken as a new first tap.
            if (doubleTapTime < 0.3f)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    SeqBattle.Instance.CallChatMethod();
                    isDoubleTapStart = false;
                    doubleTapTime = 0;
                }
            }
            else
            {
                isDoubleTapStart = false;
                doubleTapTime = 0;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            isDoubleTapStart = true;
        }
    }
};
