/*
 * Switches between local input and a replay of the other player's turn, using the delegate to tell
 * whose input counts. Update always drives the wrapped DefaultInputProvider. For the other player,
 * it also eases the arrow end point toward the received TurnInfo. For an EXECUTE turn it counts
 * down 0.3 seconds, snaps the point and flags a smash that the next GetArrowPoint turns into
 * isSmashing.
 */
using UnityEngine;
using System;

public class MultiplayerInputProvider : IInputProvider {

	private TurnInfo otherTurnInfo;
	private Vector2 vectorStart;
	private Vector2 vectorEnd;
    private float smashTimer; // スマッシュ時の位置を補間するためのタイマー
    private bool isReadyToSmash;
    
    private Func<bool> isOwnInputFuncDelegate;
	private DefaultInputProvider defaultInputProvider;


	public MultiplayerInputProvider(Func<bool> isOwnInputFuncDelegate) {
		this.isOwnInputFuncDelegate = isOwnInputFuncDelegate;
        defaultInputProvider = new DefaultInputProvider();
	}
		
	public static MultiplayerInputProvider instance {
		get {
            return InputManager.inputProvider as MultiplayerInputProvider;
		}
	}

    public bool isStartSmashing {
        get { return smashTimer != 0.0f // スマッシュ中に送られてきた
                    || isSmashing;}   // 送ってスマッシュ中
    }

    public bool isSmashing { get; private set; } // 送ってスマッシュ中

    private bool isOwnInput {
        get {
            if (isOwnInputFuncDelegate != null) 
            {
                return isOwnInputFuncDelegate();
            }
            return true; // チェック関数なし、デフォルト自分の入力にする
        }
 	}
		
	public void ProcessOtherPlayerTurnInfo(TurnInfo otherTurnInfo) {

		if (isOwnInput) // 自分の入力
        {
            return;
        }
			
		this.otherTurnInfo = otherTurnInfo;

        // execute の場合、スマッシュするため0.3秒後に開始
		this.smashTimer = otherTurnInfo.turnInfoType == TurnInfoType.EXECUTE ? 0.3f : 0.0f;
	}

    public void Init()
    {
        defaultInputProvider.Init();
    }

    public void Update()
    {
        defaultInputProvider.Update();

		if (isOwnInput) // 自分の入力
        {
            return;
        }

        if (otherTurnInfo == null)
        {
            return;
        }

        // 補間する
        vectorStart = otherTurnInfo.startPoint;
		// Each frame the point moves by the frame time's fraction of the remaining distance, about
		// 1.7 percent at 60 frames per second. So it nears the target, and only an EXECUTE
		// countdown sets it exactly.
		vectorEnd = Vector2.Lerp(vectorEnd, otherTurnInfo.endPoint, Time.unscaledDeltaTime);

        if (smashTimer != 0.0f)
        {
            smashTimer -= Time.unscaledDeltaTime;
            // スマッシュ完了
            if (smashTimer <= 0.0f)
            {
                vectorEnd = otherTurnInfo.endPoint; // スマッシュ位置の設定
                smashTimer = 0.0f;

                // スマッシュ
                isReadyToSmash = true;
                otherTurnInfo = null;
            }
        }
    }

    public void ResetOtherTurnInfo()
    {
        vectorStart = Vector2.zero;
        vectorEnd = Vector2.zero;
        otherTurnInfo = null;
    }

	public void ReqSmash() {
        // ★座標も0にリセット
        vectorStart = Vector2.zero;
        vectorEnd = Vector2.zero;

        // On the other player's turn, only the points are cleared; a stored TurnInfo and
        // isSmashing are kept.
        if (isOwnInput) // 自分の入力
        {
            otherTurnInfo = null;
            isSmashing = false;
            defaultInputProvider.ReqSmash();
        }
	}
		
	public void WaitSmash() {
        isSmashing = false;
		defaultInputProvider.WaitSmash();
	}

	public bool GetSmashSts() {
		
		if (isOwnInput) // 自分の入力
		{
			return defaultInputProvider.GetSmashSts();
		}
        return isSmashing;
	}

	public bool ChkSmashWait() {

		if (isOwnInput)
		{
			return defaultInputProvider.ChkSmashWait();
		}
		return true;
	}

	public bool GetArrowPoint(ref Vector2 vectorStart, ref Vector2 vectorEnd) {

		if (isOwnInput)
		{
            return defaultInputProvider.GetArrowPoint(ref vectorStart, ref vectorEnd);
		}

        vectorStart = this.vectorStart;
        vectorEnd = this.vectorEnd;

        // ここの呼び出しフレーム分ズレるので遅れて送る
        if (isReadyToSmash)
        {
            // The flag is promoted on read, so GetSmashSts turns true only after the caller has
            // fetched the snapped end point once.
            isReadyToSmash = false;
            isSmashing = true;
        }

        // This always returns true on the other player's turn, even with no TurnInfo, in which
        // case the last or zeroed points are returned.
        return true;
	}

	public Vector2 GetMouseNow() {
        return defaultInputProvider.GetMouseNow();
	}

	public Vector2 GetMouseNowKKD() {
        return defaultInputProvider.GetMouseNowKKD();
	}
}
