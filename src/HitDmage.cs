/*
 * Shows a number from 0 to 999 as up to three digit sprites that rise by tween and then disappear.
 * Initialize collects three child transforms with their TweenPosition components and three
 * UISprites ordered by name, then hides them all. SetDmage chooses the digit sprites, places them,
 * starts their tweens, loads a one-second timer and sets WAIT. FixedUpdate counts that timer down
 * and calls ClrDmage, which hides everything and sets READY. ChkDmage reports READY, so a caller
 * can test it before reusing the object for a new number.
 */
using UnityEngine;

/// <summary>
/// Relies on the base class for the Initialized flag and MyTransform used below; FixedUpdate does
/// nothing until Initialized is true.
/// </summary>
public class HitDmage : UIPartsBase
{
	// 属性変化定義
	public enum DMG_CONF_STS
    {
		/// <summary>
		/// Awake sets this starting state; FixedUpdate moves to WAIT on the first tick after
		/// initialization.
		/// </summary>
		DMG_CONF_INIT = 0,      // 初期化
		/// <summary>
		/// Idle state. ChkDmage returns true only here, and ClrDmage is what sets it.
		/// </summary>
		DMG_CONF_READY,         // ヒットダメージ設定準備完了
		DMG_CONF_EXEC,          // エフェクト登録
		/// <summary>
		/// Countdown state: FixedUpdate subtracts the frame time from _WaitFrame and calls ClrDmage
		/// once it reaches zero or below.
		/// </summary>
		DMG_CONF_WAIT,          // エフェクト終了待ち
		DMG_CONF_CNT,
	};

	// ダメージ桁定義
	public enum DMG_NUM_STS
    {
		NUM01 = 0,              // 1桁目
		NUM02 = 1,              // 2桁目
		NUM03 = 2,              // 3桁目
		/// <summary>
		/// Number of digit slots. It sizes all three arrays and bounds every loop over them: index
		/// 0 is the hundreds slot, 1 the tens and 2 the ones.
		/// </summary>
		CNT = 3
	};

    /// <summary>
    /// Unity Transformコンポーネントキャッシュ
    /// </summary>
    private Transform _Transform;

    /// <summary>
    /// Unityダメージオブジェクト
    /// </summary>
	private Transform[] _TrnDmage;

    /// <summary>
    /// ダメージ位置変更コンポーネント
    /// </summary>
    private TweenPosition[] _TweenPosDmage;

    /// <summary>
    /// Unityダメージ表示用スプライト
    /// </summary>
    private UISprite[] _SprDmage;

	/// <summary>
	/// ダメージ表示設定シーケンス
	/// </summary>
    private DMG_CONF_STS _DmgState;

    /// <summary>
    /// 終了待ち時間
    /// </summary>
    private float _WaitFrame;



    /// <summary>
    /// Unity.Awake()
    /// </summary>
    protected override void Awake()
    {
		//---------------------------------
		// ベースObject更新
		//---------------------------------
		base.Awake();


        //---------------------------------
        // 初期化        
        //---------------------------------

        //コンポーネントキャッシュ
        _Transform = transform;

        // ダメージオブジェクト
		_TrnDmage = null;

        // ダメージ位置情報変更コンポーネント
        _TweenPosDmage = null;

        // ダメージ表示用スプライト
		_SprDmage = null;

		// ダメージ表示設定シーケンス
		_DmgState = DMG_CONF_STS.DMG_CONF_INIT;

        // ダメージ表示終了待ち
        _WaitFrame = 0.0f;


        //---------------------------------
        // ダメージ表示設定シーケンス
        //---------------------------------
        _DmgState = DMG_CONF_STS.DMG_CONF_INIT;
    }


    /// <summary>
    /// Unity.Initialize()
    /// </summary>
    protected override bool Initialize()
    {
        //---------------------------------
        // ヒットダメージプール初期化        
        //---------------------------------

        // Unityダメージオブジェクト
        if (_TrnDmage == null)
        {
            // The arrays are created once and their entries are kept across later Initialize
            // calls, so only slots that are still null are looked up again.
            _TrnDmage = new Transform[(int)DMG_NUM_STS.CNT];
            for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
            {
                _TrnDmage[ii] = null;
            }
        }

        // ダメージ位置変更コンポーネント
        if (_TweenPosDmage == null)
        {
            _TweenPosDmage = new TweenPosition[(int)DMG_NUM_STS.CNT];
            for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
            {
                _TweenPosDmage[ii] = null;
            }
        }


        //---------------------------------
        // ダメージ表示パーツ抽出
        //---------------------------------
        for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
        {
            //---------------------------------
            // エフェクトワークから該当パーツ抽出
            //---------------------------------
            if (_TrnDmage[ii] == null)
            {
                //---------------------------------
                // 子ノード(ダメージパーツ)選択
                //---------------------------------
                string _FindName = "img" + string.Format("{0:D2}", ii + 1);
                // Children are found by name, img01 to img03 for indices 0 to 2. A missing child
                // makes Initialize return false and leaves the later slots unfilled.
                if ((_TrnDmage[ii] = _Transform.FindChild(_FindName)) == null)
                {
                    return (false);
                }
            }

            //---------------------------------
            // 位置変更コンポーネント選択
            //---------------------------------
            if (_TweenPosDmage[ii] == null)
            {
                // Each digit child must carry a TweenPosition. The tween that SetDmage drives for
                // index ii is the one on child img0(ii+1).
                if ((_TweenPosDmage[ii] = _TrnDmage[ii].GetComponent<TweenPosition>()) == null)
                {
                    return (false);
                }
            }
        }


        //---------------------------------
        // ダメージ表示スプライト初期化
        //---------------------------------

        // ダメージ表示用スプライト取得
        if ((_SprDmage = MyTransform.GetComponentsInChildren<UISprite>()) == null)
        {
            return (false);
        }
        // GetComponentsInChildren searches MyTransform and all its children. With fewer than three
        // sprites the digit slots cannot be filled, so initialization fails.
        if (_SprDmage.Length < (int)DMG_NUM_STS.CNT)
        {
            return(false);
        }

        // ダメージ共通スプライト
		string[] _SprDmageKey = new string[(int)DMG_NUM_STS.CNT];
		// Only the first three sprites found are keyed by name.
		for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
        {
			_SprDmageKey[ii] = _SprDmage[ii].name;
        }
		// Sorts the three names and moves the sprites along with them, so slot order follows name
		// order rather than search order. Any sprites after the third keep their places.
		System.Array.Sort(_SprDmageKey, _SprDmage);
		for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
		{
			// Copies this object's layer onto each digit sprite, whatever layer the sprite had
			// before.
			_SprDmage[ii].gameObject.layer = this.gameObject.layer;
		}


        //---------------------------------
        // ヒットダメージ終了待ち
        //---------------------------------
        _WaitFrame = 0.0f;

        // ダメージ非表示 
        for (int ii = 0; ii < (int)DMG_NUM_STS.CNT; ii++)
        {
            // Starts hidden with tweens stopped. Because _WaitFrame is 0, the first WAIT tick
            // clears at once and the object reaches READY.
            _SprDmage[ii].enabled = false;
            _TweenPosDmage[ii].enabled = false;
        }

		//正常終了
        return (true);
    }

    /// <summary>
    /// Unity.FixedUpdate()
    /// </summary>
    protected override void FixedUpdate()
    {
        // Nothing runs until the base reports a successful Initialize.
        if (Initialized == false)
        {
            return;
        }

        // Inside FixedUpdate, Time.deltaTime gives the fixed time step, so the one-second
        // countdown lasts fifty ticks at a 0.02 s step.
        switch (_DmgState)
        {
            //---------------------------------
            // 初期化(初回のみ通過) 
            //---------------------------------
            case DMG_CONF_STS.DMG_CONF_INIT:
                // The first tick after initialization goes straight to WAIT. With _WaitFrame still
                // 0, the next tick calls ClrDmage and the object becomes READY.
                _DmgState = DMG_CONF_STS.DMG_CONF_WAIT;
                break;

            //---------------------------------
            // 表示準備完了
            //---------------------------------
            case DMG_CONF_STS.DMG_CONF_READY:
                // Idle; the object stays here until SetDmage sets WAIT.
                break;
                
            //---------------------------------
            // エフェクト登録
            //---------------------------------
            case DMG_CONF_STS.DMG_CONF_EXEC:
                break;

            //---------------------------------
            // N秒待ち
            //---------------------------------
            case DMG_CONF_STS.DMG_CONF_WAIT:
                //---------------------------------
                // 時間更新
                //---------------------------------
                if ((_WaitFrame -= Time.deltaTime) <= 0.0f)
                {
                    //---------------------------------
                    // ダメージ解除
                    //---------------------------------
                    ClrDmage();
                }
                break;
        }
    }


	//=========================================
	/// <summary>
	/// ダメージ登録
	/// </summary>
	//=========================================
	public void SetDmage(int _num, float _posx, float _posy, float _wait)
	{
		// Set when the hundreds digit is drawn, so the tens digit is drawn even when it is 0: 105
		// shows 1, 0, 5.
		bool _FontF = false;
		// Digit slots this number does not need are neither hidden nor moved here. A shorter
		// number therefore looks right only if the previous one was cleared first, which ChkDmage
		// returning true confirms.
		int _FontFix=0;
		// Keeps the unclamped input for choosing the layout. Any value above 99, including clamped
		// ones, gets the three-digit positions.
		int _FontNum = _num;

        //---------------------------------
        // 表示位置設定
        //---------------------------------
        _Transform.localPosition = new Vector3(_posx, _posy, _Transform.localPosition.z);

		// 最大数値の設定
		if (_num > 999) {
			// Values above 999 show as 999. Negative values are not clamped and go straight to the
			// ones digit.
			_num =999;
		}

        //---------------------------------
        // ヒット数３桁
        //---------------------------------
        if (_num >= 100)
        {
			_FontFix = 0;

            _SprDmage[_FontFix].enabled = true;
            // The sprite name is the prefix plus the digit in two places, so digit 2 gives
            // num_damage_02. For 257 this slot shows 2, and the remainder 57 goes on to the tens
            // step.
            _SprDmage[_FontFix].spriteName = "num_damage_" + string.Format("{0:D2}", _num / 100);
			_SprDmage[_FontFix].MakePixelPerfect ();
			// Applied after MakePixelPerfect, so the 1.8 factor enlarges whatever size that call
			// leaves.
			_SprDmage[_FontFix].transform.localScale = new Vector3 (_SprDmage[_FontFix].transform.localScale.x * 1.8f, _SprDmage[_FontFix].transform.localScale.y * 1.8f, _SprDmage[_FontFix].transform.localScale.z);
			// The three-digit layout puts the digits at x = -26, 0 and 26.
			_SprDmage[_FontFix].transform.localPosition = new Vector3 (-26,0,0);

			// Each digit rises 40 units in y from its start position. ResetToBeginning before
			// PlayForward restarts a tween that may still be running from an earlier number.
			_TweenPosDmage[_FontFix].from = new Vector3 (-26,0,0);
			_TweenPosDmage[_FontFix].to = new Vector3 (-26,40,0);

			_TweenPosDmage[_FontFix].ResetToBeginning();
			_TweenPosDmage[_FontFix].PlayForward();

			_num %= 100;
			_FontF = true;
        }

        //---------------------------------
        // ヒット数２桁
        //---------------------------------
		if (_num >= 10 || _FontF) 
		{
			_FontFix = 1;

			_SprDmage[_FontFix].enabled = true;
			// For 257 the remainder 57 gives 5 here. For 105 the remainder 5 gives 0, which is
			// drawn because _FontF is set.
			_SprDmage[_FontFix].spriteName = "num_damage_" + string.Format("{0:D2}", _num / 10);
			_SprDmage[_FontFix].MakePixelPerfect ();
			_SprDmage[_FontFix].transform.localScale = new Vector3 (_SprDmage[_FontFix].transform.localScale.x * 1.8f, _SprDmage[_FontFix].transform.localScale.y * 1.8f, _SprDmage[_FontFix].transform.localScale.z);
			if (_FontNum > 99) {
				_SprDmage [_FontFix].transform.localPosition = new Vector3 (0, 0, 0);

				_TweenPosDmage[_FontFix].from = new Vector3 (0,0,0);
				_TweenPosDmage[_FontFix].to = new Vector3 (0,40,0);
			} else {
				// The two-digit layout puts the digits at x = -12 and 12.
				_SprDmage [_FontFix].transform.localPosition = new Vector3 (-12,0,0);

				_TweenPosDmage[_FontFix].from = new Vector3 (-12,0,0);
				_TweenPosDmage[_FontFix].to = new Vector3 (-12,40,0);
			}

			_TweenPosDmage[_FontFix].ResetToBeginning();
			_TweenPosDmage[_FontFix].PlayForward();

			_num %=10;
		}

        //---------------------------------
        // ヒット数１桁
        //---------------------------------
		_FontFix = 2;

		_SprDmage[_FontFix].enabled = true;
		// After the earlier remainders _num is a single digit, for example 7 for 257 or 0 for 40.
		_SprDmage[_FontFix].spriteName = "num_damage_" + string.Format("{0:D2}", _num);
		_SprDmage[_FontFix].MakePixelPerfect ();
		_SprDmage[_FontFix].transform.localScale = new Vector3 (_SprDmage[_FontFix].transform.localScale.x * 1.8f, _SprDmage[_FontFix].transform.localScale.y * 1.8f, _SprDmage[_FontFix].transform.localScale.z);

		if(_FontNum > 99) {
			_SprDmage[_FontFix].transform.localPosition = new Vector3 (26,0,0);

			_TweenPosDmage[_FontFix].from = new Vector3 (26, 0,0);
			_TweenPosDmage[_FontFix].to = new Vector3 (26, 40,0);
		} else if(_FontNum > 9) {
			_SprDmage[_FontFix].transform.localPosition = new Vector3 (12,0,0);

			_TweenPosDmage[_FontFix].from = new Vector3 (12, 0,0);
			_TweenPosDmage[_FontFix].to = new Vector3 (12, 40,0);
		} else {
			// A lone digit is centred at x = 0.
			_SprDmage[_FontFix].transform.localPosition = new Vector3 (0,0,0);

			_TweenPosDmage[_FontFix].from = new Vector3 (0, 0,0);
			_TweenPosDmage[_FontFix].to = new Vector3 (0, 40,0);
		}		

		_TweenPosDmage[_FontFix].ResetToBeginning();
		_TweenPosDmage[_FontFix].PlayForward();


        //---------------------------------
        // 表示延長時間セット
        //---------------------------------
        _WaitFrame = 1.0f;

        //---------------------------------
        // 終了待ち
        //---------------------------------
        _DmgState = DMG_CONF_STS.DMG_CONF_WAIT;

		return;
	}

    //=========================================
    /// <summary>
    /// ダメージエフェクト解除
    /// </summary>
    //=========================================
    public void ClrDmage()
    {
		// Stops every digit tween and hides every sprite, however many digits the last number
		// used.
		for (int index=0;index<(int)DMG_NUM_STS.CNT;index++) {
		
			//---------------------------------
			// 位置情報更新
			//---------------------------------
			_TweenPosDmage [index].enabled = false;

			//---------------------------------
			// エフェクト非表示
			//---------------------------------
			_SprDmage [index].enabled = false;
		}

		//---------------------------------
		// Effect終了
		//---------------------------------
		_DmgState = DMG_CONF_STS.DMG_CONF_READY;
		
        return;
} // ClrDmage()

//=========================================
/// <summary>
/// ダメージ実行中チェック
/// </summary>
//=========================================
    public bool ChkDmage()
    {
        //---------------------------------
        // ダメージ待機中
        //---------------------------------
        if (_DmgState == DMG_CONF_STS.DMG_CONF_READY)
        {
            // True means idle (READY). False means a number is counting down, or the object has
            // not yet passed its first WAIT tick.
            return (true);
        }

        //---------------------------------
        // ダメージ実行中
        //---------------------------------
        return (false);
    }

	//////////////////////////////////////////////////////////////////////////
	// アニメーションイベント
	//////////////////////////////////////////////////////////////////////////

	//=========================================
	/// <summary>
	/// 開始エフェクト終了
	/// </summary>
	//=========================================
	private void _GetStartEfcEndEvent()
	{
		// Sets WAIT, so FixedUpdate counts down whatever _WaitFrame holds and clears the digits
		// when it reaches zero. If it is already zero, this happens on the next tick.
		_DmgState = DMG_CONF_STS.DMG_CONF_WAIT;
		return;
	}
}
