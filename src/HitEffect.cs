/*
 * Plays one hit effect on a pooled object. The effect is either a copy of a Unity animation prefab
 * placed under this transform, or an NGUI sprite moved by scale, alpha, position and rotation
 * tweens with optional frame animation and jitter. SetEffect loads a type's parameters from
 * HitEffectManager and resets the transform and sprite. It then restarts a held effect through
 * StartEffect or builds a new one through InitEffect. While the state is EXEC, FixedUpdate calls
 * UpdateEffect, which ends the effect once its timers, frames and tween callbacks allow. The state
 * then returns to WAIT, or to READY for a kept REGIST animation. ClrEffect stops an effect early.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// Hitエフェクト
/// </summary>
public class HitEffect : UIPartsBase
{
	/// <summary>
	/// エフェクト状態定義
	/// </summary>
	public enum HIT_CONF_STS
    {
		/// <summary>
		/// Awake sets this state; FixedUpdate moves on to WAIT at the first tick after
		/// initialization.
		/// </summary>
		HIT_CONF_INIT = 0,
		/// <summary>
		/// Free: ChkEffectWait returns true. UpdateEffect or ClrEffect returns a finished common
		/// effect here.
		/// </summary>
		HIT_CONF_WAIT = 1,
		/// <summary>
		/// A REGIST animation that is built or finished and kept inactive for reuse; ChkEffectReady
		/// returns true. FixedUpdate does nothing in this state.
		/// </summary>
		HIT_CONF_READY = 2,
		/// <summary>
		/// Running: FixedUpdate calls UpdateEffect on every fixed tick.
		/// </summary>
		HIT_CONF_EXEC = 3,
        HIT_CONF_CNT,
	};

    /// <summary>
    /// 追加エフェクト定義
    /// </summary>
    public enum HIT_REGIST_MODE
    {
        /// <summary>
        /// When an animation effect in this mode ends, its object is destroyed and its type is
        /// cleared.
        /// </summary>
        COMMON = 0,
        /// <summary>
        /// Keeps its type and animation object; the object is deactivated instead of destroyed.
        /// </summary>
        REGIST = 1,
        CNT,
    };


    /// <summary>
    /// Not assigned anywhere in this class, so it has to be set on the serialized field. Every
    /// setup, update and clear path uses it.
    /// </summary>
    [SerializeField]
    private UISprite _SprEffect;


    /// <summary>
    /// Unity Transformコンポーネントキャッシュ
    /// </summary>
    private Transform _Transform;

    /// <summary>
    /// 移動コンポーネント
    /// </summary>
    private TweenPosition _TweenPos;

    /// <summary>
    /// 回転コンポーネント
    /// </summary>
    private TweenRotation _TweenRot;

    /// <summary>
    /// スケールコンポーネント
    /// </summary>
    private TweenScale _TweenSca;

	/// <summary>
	/// Current state; FixedUpdate dispatches on it.
	/// </summary>
	public HitEffect.HIT_CONF_STS _HitState;						//状態管理


	/// <summary>
	/// エフェクトパラメータ
	/// </summary>
	private HitEffectManager.HitEffectParam _EfcParam;

	/// <summary>
	/// エフェクトインスタンス
	/// </summary>
	private GameObject G_UnityAnimeEfc;

	/// <summary>
	/// アニメ待機時間
	/// </summary>
	private float _WaitFrame;

	/// <summary>
	/// ビーム系エフェクトの消去フラグ
	/// </summary>
	private bool _BeamCompFlag;		//暫定処理
    /// <summary>
    /// 角度
    /// </summary>
    private float _RotZEffect;
    /// <summary>
    /// 角度
    /// </summary>
    private float _RotYEffect;

	// ブレ用に追加 150508
	/// <summary>
	/// x軸のオフセット
	/// </summary>
	private float _SprPosX;
	/// <summary>
	/// y軸のオフセット
	/// </summary>
	private float _SprPosY;

    /// <summary>
    /// スケールフラグ
    /// </summary>
    private bool _EventScaF;

    /// <summary>
    /// アルファフラグ
    /// </summary>
    private bool _EventAlpF;

    /// <summary>
    /// アニメIX
    /// </summary>
    private int _AnimeIX;

    /// <summary>
    /// アニメ時間
    /// </summary>
    private float _AnimeTM;

    /// <summary>
    /// アルファフラグ
    /// </summary>
    private bool _AlphaTweenFlag;

	/// <summary>
	/// ユニークID
	/// </summary>
	public int _MyId;

	/// <summary>
	/// エフェクトモード
	/// </summary>
	public HitEffect.HIT_REGIST_MODE _MyMode;

	/// <summary>
	/// エフェクト種別
	/// </summary>
	public HitEffectManager.HIT_TYPE_STS _MyType;


	//=========================================
	/// <summary>
	/// ユニークID取得/登録
	/// </summary>
	//=========================================
	public int G_MyId {
		get {return(_MyId); }
		set {_MyId = value; }
	}
	
	//=========================================
	/// <summary>
	/// エフェクトモード取得/登録
	/// </summary>
	//=========================================
	public HitEffect.HIT_REGIST_MODE G_MyMode {
		get {return(_MyMode); }
		set {_MyMode = value; }
	}
	
	//=========================================
	/// <summary>
	/// エフェクト種別取得/登録
	/// </summary>
	//=========================================
	public HitEffectManager.HIT_TYPE_STS G_MyType {
		get {return(_MyType); }
		set {_MyType = value; }
	}
    //=========================================
    /// <summary>
    /// 状態管理取得
    /// </summary>
    //=========================================
    public HitEffect.HIT_CONF_STS G_MyState {
        get { return (_HitState); }
    }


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

        // ノード
        _Transform = transform;

        // 位置情報変更コンポーネント
        _TweenPos = null;

        // 回転変更コンポーネント
        _TweenRot = null;

        // スケール変更変更コンポーネント
        _TweenSca = null;

        // エフェクトオブジェクト
        G_UnityAnimeEfc = null;

        // エフェクト待機時間
        _WaitFrame = 0.0f;

        // スケールフラグ
        _EventScaF = false;

        // アルファフラグ
        _EventAlpF = false;

        //ビーム系エフェクトの制御
		_BeamCompFlag = true;

        // アニメIX
        _AnimeIX = 0;

        // アニメタイマー
        _AnimeTM = 0.0f;

        // 識別用状態フラグ
        _MyId = -1;

        // エフェクトモード
        _MyMode = HitEffect.HIT_REGIST_MODE.COMMON;

        // エフェクト種別
        _MyType = HitEffectManager.HIT_TYPE_STS.NONE;

        //---------------------------------
        // エフェクト状態
        //---------------------------------
        _HitState = HitEffect.HIT_CONF_STS.HIT_CONF_INIT;
    }


    /// <summary>
    /// Unity.Initialize()
    /// </summary>
    protected override bool Initialize()
    {
        //---------------------------------
        // エフェクト情報
        //---------------------------------

        // 移動情報取得
        if (_TweenPos == null)
        {
            // All three tweens must sit on this same object. A missing one makes Initialize fail;
            // found ones are kept for later calls.
            if ((_TweenPos = _Transform.GetComponent<TweenPosition>()) == null)
            {
                return (false);
            }
        }

        // 回転情報取得
        if (_TweenRot == null)
        {
            if ((_TweenRot = _Transform.GetComponent<TweenRotation>()) == null)
            {
                return (false);
            }
        }

        // スケール情報取得
        if (_TweenSca == null)
        {
            if ((_TweenSca = _Transform.GetComponent<TweenScale>()) == null)
            {
                return (false);
            }
        }


        //---------------------------------
        // エフェクト終了待ち
        //---------------------------------
        _WaitFrame = 0.0f;

		// アニメーション関連
		_AnimeIX = 0;
		_AnimeTM = 0.0f;

        //正常終了
        return (true);


    }


    /// <summary>
    /// Unity.FixedUpdate()
    /// </summary>
    protected override void FixedUpdate()
    {
        //---------------------------------
		// 初期化されているかどうか
		//---------------------------------
		if (Initialized == false)
        {
            return;
        }

        switch (_HitState)
        {
			//-----------------------------------------------
			// 初期化
			//-----------------------------------------------
			case HitEffect.HIT_CONF_STS.HIT_CONF_INIT:
				_HitState = HitEffect.HIT_CONF_STS.HIT_CONF_WAIT;
				break;

			//-----------------------------------------------
			// 待機
			//-----------------------------------------------
			case HitEffect.HIT_CONF_STS.HIT_CONF_WAIT:
				break;

			//-----------------------------------------------
			// 実行
			//-----------------------------------------------
			case HitEffect.HIT_CONF_STS.HIT_CONF_EXEC:
				// UpdateEffect runs each fixed tick only in EXEC; WAIT and READY do nothing here.
				UpdateEffect();
				break;
        }
    } // FixedUpdate()


	/// <summary>
	/// エフェクト登録
	/// </summary>
	public void SetEffect(	HitEffectManager.HIT_TYPE_STS _type	,
							float _posx							,
							float _posy							,
							float _wait							,
							float _rotZ							,
                            float _rotY                         ,
                            float _scaleX                       ,
                            float _scaleY                       ,
							HitEffect.HIT_REGIST_MODE _mode = HitEffect.HIT_REGIST_MODE.COMMON)
    {
        //---------------------------------
		// エフェクトの配置・パラメータコンポーネント取得
        //---------------------------------
		_EfcParam = HitEffectManager.Instance.GetEffectParam(_type);

        // 待機時間
        _WaitFrame = _wait;

		// 角度
		_RotZEffect = _rotZ;
        // Both angles are used later as the Y and Z Euler angles of the animation object (when
        // AtackDir is set), or of the sprite when no rotation tween runs.
        _RotYEffect = _rotY;

		//--------------------------------
		// スプライトの初期化
		//--------------------------------
		_SprEffect.alpha = 1.0f;


		//--------------------------------
		// スプライトの再設定
		//--------------------------------
		_SprEffect.pivot = _EfcParam.Pivot;
		_SprEffect.depth = _EfcParam.Depth;
		// Clears the sprite's own offset and rotation, which jitter or an earlier effect may have
		// changed.
		_SprEffect.transform.localPosition     = new Vector3(0.0f, 0.0f, 0.0f);
		_SprEffect.transform.localRotation     = Quaternion.Euler(0.0f, 0.0f, 0.0f);

		//親要素の回転の初期化処理
		_Transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);

        // 位置情報初期化
		_Transform.localPosition = new Vector3(_posx, _posy, 0.0f);
        // Scale z is fixed at 1 here; InitEffect keeps this z when it applies its scale.
        _Transform.localScale    = new Vector3(_scaleX, _scaleY, 1.0f);

		//--------------------------------
		// エフェクト読み出し(追加・No追加)
		//--------------------------------
		if (	_mode != HitEffect.HIT_REGIST_MODE.REGIST &&
				_MyType == _type)
        {
            // エフェクト開始
			StartEffect();
        }
        else
        {
			//--------------------------------
			// エフェクト読み出し(追加)
			//--------------------------------
			if (_mode == HitEffect.HIT_REGIST_MODE.REGIST) {
				// The branch above reuses the effect when the call is not REGIST and this object
				// already holds the requested type, for example after a REGIST call for that type.
				// Every other call builds the effect anew. Only REGIST calls record type and mode;
				// a common call leaves them as they are.
				_MyType = _type;
				_MyMode = _mode;
			} else {
				// 何もしない
			}

            // エフェクト初期化
			InitEffect(_mode);
        }
    }


	/// <summary>
	/// エフェクト解除
	/// </summary>
	public void ClrEffect()
    {
		// Reads the parameters from the last SetEffect. Sprite-only effects have no animation
		// object to remove.
		if (_EfcParam.UnityAnimeSts != HitEffectManager.HIT_ANIME_TYPE.NONE) {
            //---------------------------------
            // エフェクト解除
            //---------------------------------
			if (G_MyMode == HitEffect.HIT_REGIST_MODE.REGIST) {
				// A REGIST object is only hidden, so StartEffect can show it again; a common one
				// is destroyed.
				G_UnityAnimeEfc.SetActive(false);
			} else {
				Destroy (G_UnityAnimeEfc);
				G_UnityAnimeEfc = null;
			}
		}

		// 時間リセット
		_WaitFrame = 0.0f;

        //---------------------------------
        // 位置情報初期化・スケール変更
        //---------------------------------
		_Transform.localPosition = new Vector3(0.0f, 0.0f, _Transform.localPosition.z);
        // StopCoroutine with a name stops coroutines started with that same name, which is how
        // InitEffect starts StartVibrate.
        StopCoroutine("StartVibrate");
        _TweenSca.enabled = false;
        _TweenPos.enabled = false;
        _TweenRot.enabled = false;

        //---------------------------------
        // エフェクト非表示
        //---------------------------------
        _SprEffect.enabled = false;

        //---------------------------------
        // 共通エフェクト初期化
        //---------------------------------
        if (G_MyMode != HitEffect.HIT_REGIST_MODE.REGIST)
        {
            //---------------------------------
            // エフェクト状態
            //---------------------------------
			G_MyMode = HitEffect.HIT_REGIST_MODE.COMMON;
			// Only common effects are freed here. A REGIST effect keeps its type, mode and current
			// state.
			G_MyType = HitEffectManager.HIT_TYPE_STS.NONE;

            //---------------------------------
            // 未開始状態へ
            //---------------------------------
			_HitState = HitEffect.HIT_CONF_STS.HIT_CONF_WAIT;
        }
    }


    /// <summary>
    /// エフェクト終了チェック
    /// </summary>
    public bool ChkEffectWait()
    {
        //---------------------------------
        // エフェクト終了待機中
        //---------------------------------
		if (_HitState == HitEffect.HIT_CONF_STS.HIT_CONF_WAIT)
        {
            // True means the object is free for a new common effect.
            return (true);
        }

        //---------------------------------
        // エフェクト実行中
        //---------------------------------
        return (false);
    }

    /// <summary>
    /// エフェクト終了準備チェック
    /// </summary>
    public bool ChkEffectReady()
    {
        //---------------------------------
        // エフェクト終了待機中
        //---------------------------------
		if (_HitState == HitEffect.HIT_CONF_STS.HIT_CONF_READY)
        {
            return (true);
        }

        //---------------------------------
        // エフェクト実行中
        //---------------------------------
        return (false);
    }


	//=========================================
	/// <summary>
	/// ヒットエフェクトプール初期化
	/// </summary>
	//=========================================
	private void InitEffect(HitEffect.HIT_REGIST_MODE _mode)
    {
        //---------------------------------
		// Unityアニメエフェクト
        //---------------------------------
		if(_EfcParam.UnityAnimeSts != HitEffectManager.HIT_ANIME_TYPE.NONE) {
			// Animation path: a copy of a prefab is made for this effect and parented here.
			GameObject UnityAnime = null;
            if (_EfcParam.UnityAnimeSts == HitEffectManager.HIT_ANIME_TYPE.ONOMATOPEIA)
            {
                // 擬音リソースを取得
                UnityAnime = SeqBattle.Instance.GetSkillOnomatopoeia();
                // The object from SeqBattle comes first, and the manager's object for this type is
                // the fallback. If the fallback is also missing, the method logs an error and
                // returns.
                if (UnityAnime == null)
                {
                    // アニメエフェクトをコピー
                    UnityAnime = HitEffectManager.Instance.GetAnimeationObject(_EfcParam.UnityAnimeSts);
                    if (UnityAnime == null)
                    {
                        Debug.LogError("## 擬音取得失敗");
                        return;
                    }
                }                

                // アニメエフェクトを作成
                G_UnityAnimeEfc = Instantiate(UnityAnime, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            }
            else
            {
                UnityAnime = HitEffectManager.Instance.GetAnimeationObject(_EfcParam.UnityAnimeSts);
                if (UnityAnime == null)
                {
                    Debug.LogError("## アニメ取得失敗");
                    // Failure leaves _HitState as it was, so a call made in WAIT leaves the object
                    // free.
                    return;
                }

                // LookRotation(Vector3.forward) is the identity rotation. The copy is then
                // parented here and reset to scale 1 at the local origin.
                G_UnityAnimeEfc = Instantiate(UnityAnime, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            }            
			if(G_UnityAnimeEfc == null) {
				Debug.LogError ("## アニメ登録失敗");
				return;
			}
			G_UnityAnimeEfc.transform.parent = _Transform;
			G_UnityAnimeEfc.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			G_UnityAnimeEfc.transform.localPosition	= Vector3.zero;


            //---------------------------------
            // パラメータ
            //---------------------------------
			if (_EfcParam.AtackDir) {
				// Only AtackDir effects take the attack angle from SetEffect, as Y and Z Euler
				// angles. The timer reset below gives UpdateEffect a full AnimeWait.
				G_UnityAnimeEfc.transform.localRotation = Quaternion.Euler(0, _RotYEffect, _RotZEffect);		
			}

			_AnimeTM		= 0.0f;// アニメーション時間
            // Common effects start at once. REGIST effects are built inactive and parked in READY
            // with the sprite hidden.
            if (G_MyMode != HitEffect.HIT_REGIST_MODE.REGIST)
            {
                if (G_UnityAnimeEfc.activeSelf == false)
                {
                    G_UnityAnimeEfc.SetActive(true);
                }
                _HitState = HitEffect.HIT_CONF_STS.HIT_CONF_EXEC;
            }
            else
            {
                G_UnityAnimeEfc.SetActive(false);
                _SprEffect.enabled = false;
                _HitState = HitEffect.HIT_CONF_STS.HIT_CONF_READY;
            }
		}

        //---------------------------------
		// Nikuスプライトエフェクト
        //---------------------------------
        else
        {
			// Sprite path: with UseAnime the first frame is the base name plus 00, and
			// UpdateEffect then steps the index. Otherwise the base name is shown as it is.
			if(_EfcParam.UseAnime) {
				_AnimeIX		= 0;			// アニメーションIX
				_AnimeTM		= 0.0f;			// アニメーション時間
	            _SprEffect.spriteName = _EfcParam.SpriteName + string.Format("{0:D2}", _AnimeIX);
	            _SprEffect.MakePixelPerfect();
	            _SprEffect.enabled = true;
            } else {
				_SprEffect.spriteName = _EfcParam.SpriteName;
				_SprEffect.MakePixelPerfect();
				_SprEffect.enabled = true;
				_AnimeIX		= 0;			// アニメーションIX
				_AnimeTM		= 0.0f;			// アニメーション時間
            }
		                                                    
			//---------------------------------
			// スケール
			//---------------------------------
			if (_EfcParam.Scale.Enabled)
            {
				// スケールフラグ
				_EventScaF = true;

                // 変化開始
				_Transform.localScale = new Vector3(_EfcParam.Scale.FromScale.x , _EfcParam.Scale.FromScale.y, _Transform.localScale.z);
				// Applies the start size at once. While the tween runs, this replaces the _scaleX
				// and _scaleY given to SetEffect.
				_TweenSca.from = new Vector3(_EfcParam.Scale.FromScale.x, _EfcParam.Scale.FromScale.y, 1.0f);
				_TweenSca.to = new Vector3(_EfcParam.Scale.ToScale.x , _EfcParam.Scale.ToScale.y, 1.0f);
				_TweenSca.duration = _EfcParam.Scale.Time;
				if(_EfcParam.UseAnime == true) {
					// EventFinishSca clears _EventScaF, which UpdateEffect waits on before ending
					// the effect.
					_TweenSca.callWhenFinished = "EventFinishSca";
				} else if (_EfcParam.UseVibration) {
					// ブレ修正の為
					_AlphaTweenFlag = false;
					// With vibration, the end of the scale tween only sets _AlphaTweenFlag through
					// EventFinishScaleUp. _EventScaF stays set until the fade started at the end
					// of StartVibrate finishes and calls EventFinishSca.
					StartCoroutine("StartVibrate");
					_TweenSca.callWhenFinished = "EventFinishScaleUp";
				} else {
					_TweenSca.callWhenFinished = "EventFinishSca";
				}
				// ResetToBeginning before PlayForward restarts the tween from its from value, even
				// if an earlier effect left it running or finished.
				_TweenSca.ResetToBeginning();
				_TweenSca.PlayForward();
            }
			else
            {
                _EventScaF = false;
				_Transform.localScale = new Vector3(1.0f, 1.0f, _Transform.localScale.z);
            }

            // アルファ変更
            if (_EfcParam.Alpha.Enabled)
            {
                // アルファフラグ
                _EventAlpF = true;

                // 変化開始
				_SprEffect.alpha				= _EfcParam.Alpha.FromAlpha;

				// The TweenAlpha must sit on the sprite's object. StartVibrate later reuses this
				// same component for its fade.
				TweenAlpha tmpTweenAlpha = _SprEffect.transform.GetComponent<TweenAlpha>();
				tmpTweenAlpha.from = _EfcParam.Alpha.FromAlpha;
				tmpTweenAlpha.to = _EfcParam.Alpha.ToAlpha;
				tmpTweenAlpha.duration = _EfcParam.Alpha.Time;
				// SetOnFinished replaces any earlier finish callback, so only EventFinishAlp runs
				// when this fade ends and clears _EventAlpF.
				tmpTweenAlpha.SetOnFinished(EventFinishAlp);
				tmpTweenAlpha.ResetToBeginning();
				tmpTweenAlpha.PlayForward();
            }
            else
            {
				_EventAlpF     = false;
				_SprEffect.alpha = 1.0f;
            }

            // 移動変化
            if (_EfcParam.Translation.Enabled)
            {
                // While the tween runs, this object's local position follows FromTrans to ToTrans
                // instead of the position set in SetEffect.
                _TweenPos.from = new Vector3(
                    _EfcParam.Translation.FromTrans.x,
                    _EfcParam.Translation.FromTrans.y,
                    0.0f);
                _TweenPos.to = new Vector3(
                    _EfcParam.Translation.ToTrans.x,
                    _EfcParam.Translation.ToTrans.y,
                    0.0f);
                _TweenPos.duration = _EfcParam.Translation.Time;
                _TweenPos.ResetToBeginning();
                _TweenPos.PlayForward();
            }
            else
            {
            }

            // 回転変更
            if (_EfcParam.Rotation.Enabled)
            {
                // Only the Z angle is tweened. With rotation disabled, the sprite instead takes
                // the fixed Y and Z angles from SetEffect.
                _TweenRot.from = new Vector3(0.0f, 0.0f, _EfcParam.Rotation.FromRot);
                _TweenRot.to = new Vector3(0.0f, 0.0f, _EfcParam.Rotation.ToRot);
                _TweenRot.duration = _EfcParam.Rotation.Time;
                _TweenRot.ResetToBeginning();
                _TweenRot.PlayForward();
            }
            else
            {
				_SprEffect.transform.localRotation = Quaternion.Euler(0.0f, _RotYEffect, _RotZEffect);
			}

            //---------------------------------
            // エフェクト状態
            //---------------------------------
			_HitState = HitEffect.HIT_CONF_STS.HIT_CONF_EXEC;			
        }
    } // InitEffect()

	//=========================================
	/// <summary>
	/// 継続ヒットエフェクト開始
	/// </summary>
	//=========================================
	private void StartEffect()
    {
		//-----------------------------------------------
		// 継続ユニティエフェクトクリア
		//-----------------------------------------------
        if (G_UnityAnimeEfc != null)
        {
        	//--------------------------
	        // 初期化
	        //--------------------------
			_AnimeTM = 0.0f;
			// Restarts a held animation object. The timer is reset so UpdateEffect gives it a full
			// AnimeWait again, and the object is turned to the new attack angle when AtackDir is
			// set.
			if (_EfcParam.AtackDir) {
				G_UnityAnimeEfc.transform.localRotation	= Quaternion.Euler(0, _RotYEffect, _RotZEffect);
			}
			
			G_UnityAnimeEfc.SetActive(true);
        }

		// With no animation object (a sprite effect), only the state changes; the sprite and
		// tweens are not set up again.
		_HitState = HitEffect.HIT_CONF_STS.HIT_CONF_EXEC;

		return;
	}


    //=========================================
    /// <summary>
    /// ヒットエフェクト終了チェック
    /// </summary>
    //=========================================
    private void UpdateEffect()
    {
        //---------------------------------
        // Unityアニメエフェクト
        //---------------------------------
		if(_EfcParam.UnityAnimeSts != HitEffectManager.HIT_ANIME_TYPE.NONE) {
			_AnimeTM += Time.deltaTime;// アニメーション時間
			// For animation objects, AnimeWait is the whole lifetime: nothing else is checked
			// until that much time has passed.
			if(_AnimeTM < _EfcParam.AnimeWait) {
				return;
			}

			//-----------------------------------------------
			// 常駐のゲームオブジェクト停止
			//-----------------------------------------------
			if (G_MyMode == HitEffect.HIT_REGIST_MODE.REGIST)
			{
                // REGIST: the object is hidden and parked in READY for StartEffect. Common: the
                // copy is destroyed and the object is freed.
                G_UnityAnimeEfc.SetActive(false);
                _SprEffect.enabled = false;
                _HitState = HitEffect.HIT_CONF_STS.HIT_CONF_READY;
            }
			//-----------------------------------------------
			// ゲームオブジェクト削除
			//-----------------------------------------------
            else
            {
                if (G_UnityAnimeEfc != null)
                {
			        Destroy (G_UnityAnimeEfc);
			        G_UnityAnimeEfc = null;
                }
			    _MyType = HitEffectManager.HIT_TYPE_STS.NONE;
			    _MyMode = HitEffect.HIT_REGIST_MODE.COMMON;
			    _SprEffect.enabled = false;
			    _HitState = HitEffect.HIT_CONF_STS.HIT_CONF_WAIT;
            }
		
        //---------------------------------
		// Nikuスプライトエフェクト
        //---------------------------------
         } else {
			//---------------------------------
			// アニメパラメータ
			//---------------------------------
			if(_EfcParam.UseAnime) {
				_AnimeTM += Time.deltaTime;// アニメーション時間
				if(_AnimeTM >= _EfcParam.AnimeWait) {
					// Each pass uses up one AnimeWait of saved time, so a slow tick can advance
					// several steps. AnimeWait must be above zero for this loop to end.
					while(_AnimeTM >= _EfcParam.AnimeWait) {
						for (int ii = 0; ii < _EfcParam.AnimeCnt; ii++) {
							_AnimeIX++;
							// AnimeCutCnt sets how far one step moves. At 0 a step moves one
							// frame. A positive N moves to the next multiple of N, so N = 2 goes
							// 0, 2, 4. A negative -N moves past multiples of N, so -2 goes 0, 1,
							// 3, 5. A step never moves more than AnimeCnt frames.
							if(_EfcParam.AnimeCutCnt > 0) {
								if((_AnimeIX % _EfcParam.AnimeCutCnt) == 0) {
									break;
								}
							} else if(_EfcParam.AnimeCutCnt < 0) {
								if((_AnimeIX % (_EfcParam.AnimeCutCnt*(-1))) != 0) {
									break;
								}
							} else {
								break;
							}
						}
						// アニメーション時間
						_AnimeTM -= _EfcParam.AnimeWait;
					}
				}
				// Before the index reaches AnimeCnt, the frame is shown and the method returns.
				// Once it reaches AnimeCnt, the last frame shown stays and the end checks below
				// run.
				if(_AnimeIX >= _EfcParam.AnimeCnt) {
				} else {
					_SprEffect.spriteName = _EfcParam.SpriteName + string.Format("{0:D2}", _AnimeIX);
					_SprEffect.MakePixelPerfect();
					_SprEffect.enabled = true;
					return;
				}
			} else if(_EfcParam.CutAnimeFrame != -1) {
				// Without frame animation, CutAnimeFrame counts AnimeWait periods. The sprite is
				// hidden from the first step while the count is below CutAnimeFrame, and the end
				// checks wait until the count reaches it, for example three steps for 3. The timer
				// resets to 0, so leftover time is dropped.
				_AnimeTM += Time.deltaTime;// アニメーション時間
				if(_AnimeTM >= _EfcParam.AnimeWait) {
					_AnimeIX++;
					if(_AnimeIX < _EfcParam.CutAnimeFrame) {
						_SprEffect.enabled = false;
					}
					_AnimeTM = 0.0f;
				}

				if(_AnimeIX < _EfcParam.CutAnimeFrame) {
					return;
				}
			}

            //---------------------------------
            // N秒待ち
            //---------------------------------
			if (_EfcParam.UseVibration == false && _EfcParam.UseWaitTimer == true) {
				// The wait timer counts down only when vibration is off and UseWaitTimer is on.
				// With vibration, _WaitFrame keeps its SetEffect value for StartVibrate's delay.
				if ((_WaitFrame -= Time.deltaTime) > 0.0f)
				{
					return;
				}
			}


            //---------------------------------
            // スケール待ち
            //---------------------------------
            if (_EventScaF)
            {
                // Held until a scale finish callback clears _EventScaF.
                return;
            }

            //---------------------------------
            // アルファ待ち
            //---------------------------------
            if (_EventAlpF)
            {
                // Held until EventFinishAlp clears _EventAlpF.
                return;
            }


			if(_BeamCompFlag != true) {
				return;
			}

            //---------------------------------
            // 位置情報初期化・スケール変更
            //---------------------------------
            _TweenSca.enabled = false;
            // Sprite end: unlike the animation path, type and mode are kept, and the state becomes
            // WAIT even for REGIST.
            _TweenPos.enabled = false;
            _TweenRot.enabled = false;

            //---------------------------------
            // エフェクト非表示
            //---------------------------------
            _SprEffect.enabled = false;

            //---------------------------------
            // Effect終了
            //---------------------------------
			_HitState = HitEffect.HIT_CONF_STS.HIT_CONF_WAIT;
        }
    } // UpdateEffect()


	/// <summary>
	/// スケール描画終了時
	/// </summary>
	public void EventFinishSca()
	{
        _EventScaF = false;
        return;
    }

    /// <summary>
    /// アルファ描画終了時
    /// </summary>
    public void EventFinishAlp()
    {
        _EventAlpF = false;
        return;
    }


	/// <summary>
	/// 拡大後、再びフェードアウトを開始する
	/// </summary>
	public void EventFinishScaleUp(){
		// Ends the jitter loop in StartVibrate, which then moves on to its fade.
		_AlphaTweenFlag = true;
	}





	//////////////////////////////////////////////////////////////////////////
	// コルーチン
	//////////////////////////////////////////////////////////////////////////
	//=========================================
	/// <summary>
	/// 揺れ幅計算（エフェクトスプライトをブレさせる用）
	/// </summary>
	//=========================================
	public IEnumerator StartVibrate(){

		// The first jitter happens one fixed tick after the start.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		while (true) {
			if(!_AlphaTweenFlag){
				// Each fixed tick places the sprite at a new random x and y offset from
				// NikuMath.GetRandF with bounds 15 and -15. This repeats until EventFinishScaleUp
				// sets _AlphaTweenFlag.
				float tmpXpos = (float)NikuMath.GetRandF(15, -15);
				float tmpYpos = (float)NikuMath.GetRandF(15, -15);
				_SprEffect.transform.localPosition = new Vector3(tmpXpos, tmpYpos, 0.0f);
			}else{
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Waits for the rest of the display time: _WaitFrame 1.5 with a 0.5 scale tween waits 1.0
		// more. The sprite stays at its last jitter offset.
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, _WaitFrame - _TweenSca.duration);

		TweenAlpha tmpTweenAlpha = _SprEffect.transform.GetComponent<TweenAlpha>();
		// The fade runs the effect's alpha range backwards over 0.4 s. When it finishes it calls
		// EventFinishSca, which clears _EventScaF and lets UpdateEffect end the effect.
		tmpTweenAlpha.from = _EfcParam.Alpha.ToAlpha;
		tmpTweenAlpha.to = _EfcParam.Alpha.FromAlpha;
		tmpTweenAlpha.duration = 0.4f;
		tmpTweenAlpha.SetOnFinished(EventFinishSca);
		tmpTweenAlpha.ResetToBeginning();
		tmpTweenAlpha.PlayForward();

		yield break;
	}

}
