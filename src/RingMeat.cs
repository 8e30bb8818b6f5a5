/*
 * Runs two timed battle effects on child objects of this singleton MonoBehaviour: a ball effect
 * and a countdown. FixedUpdate retries Initialize on every fixed step until the SeqBattle prefabs
 * are loaded and every child is found. After that, it starts the countdown coroutine whenever
 * G_MeatType is set to KKD. StartBallIN records up to eight target indices and swaps the waiting
 * meat image for the throwing one. It then flies one ball per target from a fixed start point over
 * an arc to that character, shrinks the balls away and turns on the characters' skill charge.
 * Callers follow progress through ChkBallStatus and G_MeatType, which the coroutines update when
 * they finish.
 */
using UnityEngine;
using System.Collections;

public class RingMeat : MonoBehaviour {
	//==========================================================================
	// 定数
    // 定数
	//==========================================================================
	// 肉
	// 食べ物
    // Food
	public const float		MEAT_POS_IN		=		0;						// 肉:表示位置
	/// <summary>
	/// Local x of a meat image when it is hidden; MEAT_POS_IN, 0, is its x when shown. Every slide
	/// animates only x between these two values and keeps y and z as they are.
	/// </summary>
	public const float		MEAT_POS_OUT	=		200;					// 肉:消去位置
	public const float		MEAT_ROT_IN		=		1f * 0;					// 肉:表示回転
	/// <summary>
	/// Z rotation in degrees that the throwing meat starts from when it slides in. ThrowMeatIN
	/// turns it from -60 back to 0 while it moves. Exits only move it, so it stays at 0 until the
	/// next entry.
	/// </summary>
	public const float		MEAT_ROT_OUT	=		1f * -60;				// 肉:消去回転
	/// <summary>
	/// Length in seconds of every meat slide and of the entering rotation.
	/// </summary>
	public const float		MEAT_TM_INOUT	=		0.2f;					// 肉:表示・消去の時間[s]

	//==========================================================================
	// ボール
	// ボール
	// Ball
	//==========================================================================
	public const float		MEAT_BALL_SX	=		380;					// ボール:開始位置X
	/// <summary>
	/// Together with MEAT_BALL_SX, this is the local point every ball is reset to before it flies.
	/// It is also the lowest base ThrowMeatBall uses when computing the arc's peak.
	/// </summary>
	public const float		MEAT_BALL_SY	=		-260;					// ボール:開始位置Y
	/// <summary>
	/// Height added above the higher of the start y and the target y to get the arc's peak. For
	/// example, a target at y = -100 gives a peak at 28.
	/// </summary>
	public const float		MEAT_BALL_HT	=		 1f * 128;				// ボール:キャラへのオフセット高さ
	/// <summary>
	/// Used only as the fade-in length of each countdown number. With the 0.4 s hold that follows,
	/// each number stays up for one second.
	/// </summary>
	public const float		MEAT_TM_MOVE	=		0.6f;					// ボール:移動と消去の時間[s]
	/// <summary>
	/// Duration of each ball flight leg (out to the peak, then down to the character) and of the
	/// final shrink-and-fade.
	/// </summary>
	public const float		MEAT_TM_ABSO	=		0.3f;					// ボール:移動と消去の時間[s]
	/// <summary>
	/// Size of every ball array and the cap on how many targets StartBallIN keeps. Target indices
	/// are used directly as slots in these arrays, so they must lie in 0..7.
	/// </summary>
	public const int		MEAT_BALL_CNT	=		8;						// ボール:最大投げ数

	// 肉状態
    // Meat state
	public enum OBJSTS {
		/// <summary>
		/// READY is the state after Awake, EXEC is set by StartBallIN, and END is set by ThrowMain
		/// when the ball effect is done. Nothing here resets END back to READY.
		/// </summary>
		READY = 0,					// 準備終了(時には使う)
		EXEC,						// 使用中
		END,						// 終了
		/// <summary>
		/// CNT only counts the states and is never assigned.
		/// </summary>
		CNT							// 状態数
	}

	// 終末TPS制御用肉種別
    // Final TPS control meat type
	public enum MEATTYPE {
		/// <summary>
		/// NONE is the idle value after Awake and after the ball effect; FixedUpdate ignores it.
		/// </summary>
		NONE = 0,					// どちらでもない
		/// <summary>
		/// FixedUpdate writes EXEC_WAIT right after starting the countdown, so the next fixed step
		/// does not start it a second time.
		/// </summary>
		EXEC_WAIT,					// 肉演出待ち種別
		/// <summary>
		/// StartBallIN sets THROW. FixedUpdate has no work for it, since the ball coroutine is
		/// already running by then.
		/// </summary>
		THROW,						// <当たり肉>
		/// <summary>
		/// Nothing in this class assigns KKD. It arrives through the public G_MeatType setter and
		/// makes the next FixedUpdate start KKDCountDownMain.
		/// </summary>
		KKD,						// <KKD中>
		/// <summary>
		/// KKDCountDownMain writes FINISH once the meat has swapped back. It stays until another
		/// value is set from outside.
		/// </summary>
		FINISH,						// <KKD終了>
		CNT							// 種別数
	}

	//==========================================================================
	// メンバ変数
    // Member variable
	//==========================================================================
	private static RingMeat		_instance = null;				// インスタンス
    // instance
	public static RingMeat Instance {
		// Awake assigns this without checks, so with several instances the one awakened last is
		// returned. Before any Awake it is null.
		get { return _instance; }
	}

	// 初期化済みかどうか
	// Whether initialization has finished
	public bool MeatInitialize {
		// True only after Initialize has found every child object. ThrowMain and KKDCountDownMain
		// use those objects, so effects should start only after this reads true.
		get { return G_Initialized; }
	}
	
	/// <summary>
	/// FixedUpdate sets this from Initialize's result on each step until it becomes true; it is
	/// never cleared afterwards.
	/// </summary>
	private	bool				G_Initialized = false;			// 初期化済ＦＬＧ
    // Initialized FLG
	private	OBJSTS				G_MeatStatus = OBJSTS.READY;	// 肉状態
    // Meat condition
	private int					G_MeatBallCNT = 0;				// インターバルに投げるボールの個数
    // Number of balls to be launched in the interval
	private	int[]				G_MeatThrowID;					// ボールを投げるキャラ位置
    // Position of the character that throws the ball
	public  MEATTYPE			G_MeatType { get; set; }	    // TPS制御用肉種別
    // Meat type for TPS control

	private GameObject			G_MeatWaitObj = null;		    // 通常使用する肉
    // Normally used meat
	private GameObject			G_MeatThrowObj = null;		    // ボールが当たる演出で使用する肉
    // Meat used for effects that hit the ball

	private UIPanel			    G_KKDCountDownPanel = null;		// カウントダウンパネル
	/// <summary>
	/// Transform of the same countdown node as the panel. KKDCountDown scales it from 1.5 down to 1
	/// as each number fades in.
	/// </summary>
	private Transform	        G_KKDCountDownTrans = null;    	// カウントダウンパネル位置
	/// <summary>
	/// The '/Num' child whose sprite name KKDCountDown switches for each number.
	/// </summary>
	private UISprite            G_KKDCountDownNumSprite = null; // カウントダウン数字

	/// <summary>
	/// All five ball arrays get MEAT_BALL_CNT slots in Awake and are filled by Initialize. The slot
	/// for a ball is the character index stored in G_MeatThrowID, not the order in which targets
	/// were passed.
	/// </summary>
	private GameObject[]		G_MeatBallObj;				    // ボールの数値エフェクト
    // Ball numerical value effect
	private UISprite[]			G_MeatBallSpr;				    // ボールの数値エフェクト
    // Ball numerical value effect
	private Transform[]			G_MeatBallTrn;				    // ボールの数値エフェクト
    // Ball numerical value effect
	private ParticleSystem[]	G_MeatBallPart;				    // ボール返し演出の軌跡
    // Ball return effect trajectory
	private RenderQueueAdjuster[] G_MeatBallAdjust;		        // ボール返し演出の軌跡

	//==============================================================
	// void Initialize		: 食べるエフェクトの初期化
	// void Awake			: 初期化
	//==============================================================
	//--------------------------------------------------------------------------
	/// <summary>
	/// Initialize:初期化
	/// Initialize: Initialize.
	/// </summary>
	/// <returns>bool 成否</returns>
	//--------------------------------------------------------------------------
	private bool Initialize() {
        // バトルシーケンス用プレハブの読み込みが完了しているかを確認
        // Check if the battle sequence prefab has been loaded
		if( SeqBattle.Instance.SeqBattlePrefabsLoaded == false ) {
			// Nothing is looked up before the battle prefabs exist. Returning false makes
			// FixedUpdate call this again on the next fixed step.
			return false;
		}

		// 通常使用する肉
		if( this.G_MeatWaitObj == null ) {
			// Each lookup runs only while its field is still null, so a retry keeps whatever an
			// earlier attempt already found. The path is the prefab path plus its '/Image' child.
			this.G_MeatWaitObj 	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.MEATWAIT )	+ "/Image" ).gameObject;
			if( this.G_MeatWaitObj == null ) {
 				return false;
			}
		}

		// ボールが当たる演出で使用する肉
		if( this.G_MeatThrowObj == null ) {
			this.G_MeatThrowObj = this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.MEATTHROW ) + "/Image" ).gameObject;
			if( this.G_MeatThrowObj == null ) {
				return false;
			}
		}

		// カウントダウンパネル
		if( this.G_KKDCountDownPanel == null ) {
			// The panel, its Transform and the number sprite all come from the same KKDCOUNT path;
			// the number sprite is its '/Num' child.
			this.G_KKDCountDownPanel = this.transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.KKDCOUNT )).GetComponent<UIPanel>();
			if( this.G_KKDCountDownPanel == null ) {                 
				return false;
			}
		}

		// カウントダウンパネル位置
		if( this.G_KKDCountDownTrans == null ) {
			this.G_KKDCountDownTrans = this.transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.KKDCOUNT )).GetComponent<Transform>();
			if( this.G_KKDCountDownTrans == null ) {
				return false;
			}
		}
		// カウントダウン数字
		if( this.G_KKDCountDownNumSprite == null ) {
			this.G_KKDCountDownNumSprite = this.transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath( SeqBattle.SEQBATTLE_PREFABS.KKDCOUNT ) + "/Num").GetComponent<UISprite>();
			if( this.G_KKDCountDownNumSprite == null ) {
				return false;
			}
		}

		// ボールの数値エフェクト
		// Ball numerical effect
		for( int ii=0; ii<MEAT_BALL_CNT; ii++ ) {
			// ボールオブジェクト
			// ball object
			if( this.G_MeatBallObj[ii] == null ) {
				// Ball children are named by the MEATBALL prefab path plus a two-digit index, so
				// slot 3 looks up '…03/ball'. The GameObject and the sprite both come from this
				// '/ball' child.
				this.G_MeatBallObj[ii]	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MEATBALL  ) + string.Format("{0:D2}",ii) + "/ball"  ).gameObject;
				if( this.G_MeatBallObj[ii] == null ) {
					return false;
				}
			}
			// ボールスプライト
			// ball sprite
			if( this.G_MeatBallSpr[ii] == null ) {
				this.G_MeatBallSpr[ii]	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MEATBALL  ) + string.Format("{0:D2}",ii) + "/ball" ).GetComponent<UISprite>();
				if( this.G_MeatBallSpr[ii] == null ) {
					return false;
				}
			}
			// ボールトランスフォーム
			// ball transform
			if( this.G_MeatBallTrn[ii] == null ) {
				// The Transform is taken from the numbered parent rather than from '/ball'. Ball
				// flights therefore move and scale the parent node, together with the ball and its
				// trail beneath it.
				this.G_MeatBallTrn[ii]	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MEATBALL  ) + string.Format("{0:D2}",ii) ).GetComponent<Transform>();
				if( this.G_MeatBallTrn[ii] == null ) {
					return false;
				}
			}
			// ボール投げ軌跡パーティクル
			// Trajectory particles of ball throwing
			if( this.G_MeatBallPart[ii] == null ) {
				// The trail ParticleSystem and its RenderQueueAdjuster sit on the same
				// '/ball/BallTrail/BallTail' node.
				this.G_MeatBallPart[ii]	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MEATBALL  ) + string.Format("{0:D2}",ii) + "/ball/BallTrail/BallTail" ).GetComponent<ParticleSystem>();
				if( this.G_MeatBallPart[ii] == null ) {
					return false;
				}
			}
			// ボール投げ軌跡描画順調整: NGUIによりQueueが自動で弄られるのを防ぐ
			// Ball throwing trajectory drawing order adjustment: NGUI prevents Queue from being automatically operated
			if( this.G_MeatBallAdjust[ii] == null ) {
				this.G_MeatBallAdjust[ii]	= this.transform.FindChild( SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.MEATBALL  ) + string.Format("{0:D2}",ii) + "/ball/BallTrail/BallTail" ).GetComponent<RenderQueueAdjuster>();
				if( this.G_MeatBallAdjust[ii] == null ) {
					return false;
				}
			}
		}

		// Reached only when every field above is set. FixedUpdate stores this result in
		// G_Initialized and stops calling Initialize.
		return true;
	}
	//--------------------------------------------------------------------------
	/// <summary>
	/// Awake: 初期化
	/// Awake: Initialize.
	/// </summary>
	//--------------------------------------------------------------------------
	void Awake() {
		// Every reference is reset to null here, so Initialize, which fills only null fields,
		// looks everything up fresh.
		_instance 			= this;
		G_Initialized 		= false;
		G_MeatStatus		= OBJSTS.READY;
		G_MeatBallCNT		= 0;
		// Holds the target indices written by StartBallIN; only the first G_MeatBallCNT entries
		// are meaningful.
		G_MeatThrowID		= new int[MEAT_BALL_CNT];
		G_MeatType  		= MEATTYPE.NONE;
		G_MeatWaitObj    	= null;
		G_MeatThrowObj    	= null;

		G_KKDCountDownPanel = null;
		G_KKDCountDownTrans = null;
		G_KKDCountDownNumSprite = null;

		G_MeatBallObj   	= new GameObject[MEAT_BALL_CNT] ;
		G_MeatBallSpr    	= new UISprite[MEAT_BALL_CNT];
		G_MeatBallTrn		= new Transform[MEAT_BALL_CNT];
		G_MeatBallPart		= new ParticleSystem[MEAT_BALL_CNT];
		G_MeatBallAdjust	= new RenderQueueAdjuster[MEAT_BALL_CNT];

		for( int ii=0; ii<MEAT_BALL_CNT; ii++ ) {
			G_MeatBallObj[ii]	= null;
			G_MeatBallSpr[ii]	= null;
			G_MeatBallTrn[ii]	= null;
			G_MeatBallPart[ii]	= null;
			G_MeatBallAdjust[ii]= null;
		}
	}
	// Use this for initialization
	void Start () {
		
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// FixedUpdate: 更新
	/// Fixed Update: Renewal
	/// </summary>
	//--------------------------------------------------------------------------
	void FixedUpdate () {
		// 初期化:OFF
		// Initialization: OFF
		if( this.G_Initialized == false ) {
			// Initialization is retried on every fixed step until it succeeds; the effect state
			// below is not acted on before that.
			if( ( this.G_Initialized = this.Initialize() ) == false ) {
				return;
			}
		}

		// G_MeatType works as a request flag: outside code sets KKD, and this switch turns that
		// into exactly one countdown run.
		switch( G_MeatType ) {
				// ボール投げ演出:開始
				// Ball throwing effect: start
			case MEATTYPE.THROW:
				// StartBallIN starts the ball effect directly, so nothing is done here for THROW.
				break;

				// カウントダウン演出
				// Countdown Production
			case MEATTYPE.KKD:
				// KKDCountDownMain runs on its own across many fixed steps. Setting EXEC_WAIT at
				// once stops the next step from starting a second copy, and the coroutine later
				// writes FINISH.
				StartCoroutine(KKDCountDownMain());
				G_MeatType = MEATTYPE.EXEC_WAIT;
				break;

		}

	}

	//==============================================================
	// RingMeat.OBJSTS ChkBallStatus() : ボール状態チェック
	// IEnumerator ThrowMeatChangeStart()		: 肉切り替え開始
	// IEnumerator ThrowMeatChangeEnd()		: 肉切り替え終了
	// IEnumerator WaitMeatOUT()				: 食べないの肉退場
	// IEnumerator WaitMeatIN()				: 食べないの肉登場
	// IEnumerator ThrowMeatOUT()				: 食べるの肉退場
	// IEnumerator ThrowMeatIN()				: 食べるの肉登場
	// void StartBallIN( int[] _chidlist, int _chidcnt )
	//											: ボール登場開始
	// IEnumerator ThrowMain()					: メイン処理
	// IEnumerator KKDCountDownMain()					: メイン処理
	// IEnumerator KKDCountDown()				: カウントダウン
	// IEnumerator ThrowMeatBall()			: ボール表示
	// IEnumerator ThrowBallAbso()				: ボール消去
	// void ClearMeatTrail()					: 投げる画像の尾っぽ消去
	//==============================================================
	//--------------------------------------------------------------------------
	/// <summary>
	/// ChkBallStatus: ボール状態チェック
	/// ChkBallStatus: Ball state check
	/// </summary>
	/// <returns>RingMeat.OBJSTS G_MeatStatus メンバ変数のボール状態を返す</returns>
	/// <returns>RingMeat.OBJSTS Returns the ball state of the G_MeatStatus member variable</returns>
	//--------------------------------------------------------------------------
	public OBJSTS ChkBallStatus() {
		// Reflects the ball effect only: READY after Awake, EXEC while it runs, END once ThrowMain
		// has finished. The countdown never changes this value.
		return this.G_MeatStatus;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMeatChangeStart: 肉切り替え開始2
	/// ThrowMeatChangeStart: Meat switching start 2
	/// </summary>
	/// <returns>IEnumerator 同期用</returns>
	/// <returns>IEnumerator For Synchronization</returns>
	//--------------------------------------------------------------------------
	public IEnumerator ThrowMeatChangeStart() {
		// After one fixed update, the two slides run one after the other, so the waiting meat is
		// fully out before the throwing meat starts coming in.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 登場待機肉退場
		// Attendance Standby Meat Exit
		yield return StartCoroutine(WaitMeatOUT());

		// 交代させる登場肉をちゃんと登場待機へ登場。
		// The entering meat to be replaced will be introduced to the entering standby.
		yield return StartCoroutine(ThrowMeatIN());
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMeatChangeEnd: 肉切り替え終了2
	/// ThrowMeatChangeEnd: End meat switching 2
	/// </summary>
	/// <returns>IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	public IEnumerator ThrowMeatChangeEnd() {
		// Reverse of ThrowMeatChangeStart: the throwing meat leaves first, then the waiting meat
		// returns to MEAT_POS_IN. Only the countdown uses this; the ball effect brings the waiting
		// meat back inside ThrowBallAbso instead.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 交代させる登場肉を退場。
		// The entering meat to be replaced will be retired.
		yield return StartCoroutine(ThrowMeatOUT());

		// 消えた登場肉が登場待機に再度登場。
		// The disappeared entering meat reappeared on the standby for entering.
		yield return StartCoroutine(WaitMeatIN());

	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// WaitMeatOUT: 待機肉退場
	/// WaitMeatOut: Leaving the waiting meat
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator WaitMeatOUT(){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Only local x is animated, from MEAT_POS_IN to MEAT_POS_OUT; y and z are read back on
		// each step and kept.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
                G_MeatWaitObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_IN, MEAT_POS_OUT, _t, NORVIRIX.Easing.Linear ), G_MeatWaitObj.transform.localPosition.y, G_MeatWaitObj.transform.localPosition.z );            
            }
			,MEAT_TM_INOUT,false
		));
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// WaitMeatIN: 待機肉登場
	/// WaitMeatIN: Entering the waiting meat
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator WaitMeatIN(){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Mirror of WaitMeatOUT: x goes from MEAT_POS_OUT back to MEAT_POS_IN over MEAT_TM_INOUT.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				G_MeatWaitObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_OUT, MEAT_POS_IN, _t, NORVIRIX.Easing.Linear ), G_MeatWaitObj.transform.localPosition.y, G_MeatWaitObj.transform.localPosition.z );
			}
			,MEAT_TM_INOUT,false
			));
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMeatOUT: 投げる肉退場
	/// ThrowMeatOut: Throw meat
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator ThrowMeatOUT(){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Slides the throwing meat out without touching its rotation, which ThrowMeatIN left at
		// MEAT_ROT_IN.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
                G_MeatThrowObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_IN, MEAT_POS_OUT, _t, NORVIRIX.Easing.Linear ),G_MeatThrowObj.transform.localPosition.y,G_MeatThrowObj.transform.localPosition.z );
            }
			,MEAT_TM_INOUT,false
		));
	}
			
	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMeatIN: 投げる肉登場
	/// ThrowMeatIN: Entering the throwing meat
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator ThrowMeatIN(){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 回転と登場を同時に行う
		// Rotation and entry are performed simultaneously
		Coroutine[] retwk = new Coroutine[2];
		// Both fades are started before either is awaited. The turn from -60 to 0 degrees and the
		// slide from x 200 to 0 therefore run together with the same duration.
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				G_MeatThrowObj.transform.localRotation = NORVIRIX.Fade.Lerp( Quaternion.Euler( 0,0,MEAT_ROT_OUT ), 	Quaternion.Euler( 0,0,MEAT_ROT_IN ), 	_t, NORVIRIX.Easing.Linear );
			}
			,MEAT_TM_INOUT,false
			));

		retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
                G_MeatThrowObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_OUT, MEAT_POS_IN, _t, NORVIRIX.Easing.Linear ),G_MeatThrowObj.transform.localPosition.y,G_MeatThrowObj.transform.localPosition.z );
            }
			,MEAT_TM_INOUT,false
			));
		// Waiting on the two handles in turn ends when the later of them finishes.
		for( int ii=0; ii<2; ii++ ) {
			yield return retwk[ii];
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// StartBallIN: ボール登場開始
	/// StartBallIN: Start ball entry
	/// </summary>
	/// <param name="_chidlist">int[]  ボール投げの対象キャラクタリスト</param>
	/// <param name="_chidcnt">int        リストの要素数</param>
	//--------------------------------------------------------------------------
	public void StartBallIN( int[] _chidlist, int _chidcnt ) {
		// ボールの投げる数を決定
		// Determine the number of balls to throw
		if( ( this.G_MeatBallCNT = _chidcnt ) > MEAT_BALL_CNT ) {
			// The count is capped at MEAT_BALL_CNT, so passing 10 targets keeps only the first 8.
			// A count of 0 still runs the meat swap but flies no balls. _chidlist must hold at
			// least the kept number of entries.
			this.G_MeatBallCNT = MEAT_BALL_CNT;
		}

		// ボールの投げる対象へのインデックスを保存
		// Save the index to the ball's throw target
		for( int ii=0; ii<this.G_MeatBallCNT; ii++ ) {
			// The index values are copied, so the caller's array may change afterwards. Each index
			// is both the character passed to SeqBattle and the ball slot used here, so it must be
			// below MEAT_BALL_CNT.
			G_MeatThrowID[ii] = _chidlist[ii];
		}

		// ThrowMain runs up to its first wait before this returns, and it cannot reach its END
		// assignment for several fixed steps. The THROW and EXEC set below are therefore not
		// overwritten early. The objects it uses come from Initialize, so this relies on
		// MeatInitialize being true.
		StartCoroutine( this.ThrowMain() );		// 投げる肉　メイン処理

		// 状態を登録
		// register status
		this.G_MeatType		= MEATTYPE.THROW;
		this.G_MeatStatus	= OBJSTS.EXEC;
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMain: メイン処理 投げる肉
	/// ThrowMain: Main process Meat to throw
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator ThrowMain() {
		// The throwing meat is switched on for the whole run and off again at the end; the waiting
		// meat is left active throughout.
		this.G_MeatThrowObj.SetActive(true);

		// 切り替え
		yield return StartCoroutine( this.ThrowMeatChangeStart() );

		// ボールだけを弾けさせるアニメーションを追加
		yield return StartCoroutine( this.ThrowMeatBall() );

		// ボール消去
		yield return StartCoroutine( this.ThrowBallAbso() );
		
		// 投げる肉画像の軌跡消去
		ClearMeatTrail();

		// 終了
		this.G_MeatType   = MEATTYPE.NONE;
		// END is written only after the balls have vanished, the skill charge is on and the
		// waiting meat is back. A caller polling ChkBallStatus therefore sees the whole effect
		// finished.
		this.G_MeatStatus = OBJSTS.END;

		// The throwing meat was already slid out to MEAT_POS_OUT in ThrowBallAbso, so it is
		// deactivated only after it has left.
		this.G_MeatThrowObj.SetActive(false);
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowMeatBall: 登場したボールを内部から弾けさせる
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator ThrowMeatBall() {
		// ここで一フレーム待たないと、OFFからONに切り替わったのみで、表示に実体が伴わないことがある。
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 移動順を制御
		float[] tmpx = new float[G_MeatBallCNT];
		// Each ball's peak point and target position are computed once and read by the fade
		// lambdas on later frames. That is why they live in arrays rather than in loop locals.
		float[] tmpy = new float[G_MeatBallCNT];
		Vector3[] chrpos = new Vector3[G_MeatBallCNT];
		// One coroutine handle per ball, so all ball flights run in parallel and are awaited
		// together.
		Coroutine[] retwk = new Coroutine[G_MeatBallCNT];

		// The sound is played once for all balls, before any of them moves.
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_59, 1.0f );

		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Each ball is reset before flying: fully opaque, unit scale and placed at the start
			// point. This undoes the previous run, which left it at alpha 0 and scale 0.
			this.G_MeatBallObj[ G_MeatThrowID[ii] ].SetActive( true );

			G_MeatBallSpr[ G_MeatThrowID[ii] ].alpha = 1;
			G_MeatBallTrn[ G_MeatThrowID[ii] ].localPosition = new Vector3( MEAT_BALL_SX, MEAT_BALL_SY, G_MeatBallTrn[ G_MeatThrowID[ii] ].localPosition.z );
			G_MeatBallTrn[ G_MeatThrowID[ii] ].localScale =  new Vector3(1,1,1);

			// 消していた軌跡を初期化してONにしておく
			G_MeatBallPart[ G_MeatThrowID[ii] ].Stop();
			G_MeatBallPart[ G_MeatThrowID[ii] ].Clear();
			G_MeatBallPart[ G_MeatThrowID[ii] ].gameObject.SetActive( false );
			G_MeatBallAdjust[ G_MeatThrowID[ii] ].OnDisable();

			// The target position comes from SeqBattle for the same index that selects the ball
			// slot.
			chrpos[ii] = SeqBattle.GetCharaPosi( G_MeatThrowID[ii] );
			// Peak x is the midpoint of start and target. For example, target x = -20 gives 380 -
			// (380 - (-20)) / 2 = 180.
			tmpx[ii] = ( MEAT_BALL_SX - ( ( MEAT_BALL_SX - chrpos[ii].x ) / 2 ) );
				
			// The peak sits MEAT_BALL_HT above whichever of start and target is higher. A target
			// at y = -300 is below the start at -260, so the peak is -132; a target at y = -100
			// gives a peak of 28.
			if( chrpos[ii].y < MEAT_BALL_SY ) {
				tmpy[ii] = ( MEAT_BALL_SY + MEAT_BALL_HT );
			} else {
				tmpy[ii] = chrpos[ii].y + MEAT_BALL_HT;
			}

			// Each branch uses a literal index instead of ii because a C# for loop shares one ii
			// variable across iterations. A lambda capturing ii would read its final value when
			// the fade runs later. X moves linearly while y uses SinOut, so the ball rises fast
			// and levels off at the peak.
			if( ii == 0 ) {
		retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[0] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[0],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[0],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[0] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 1) {
				retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[1] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[1],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[1],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[1] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 2) {
				retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[2] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[2],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[2],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[2] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 3) {
				retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[3] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[3],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[3],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[3] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 4) {
				retwk[4] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[4] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[4],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[4],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[4] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 5) {
				retwk[5] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[5] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[5],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[5],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[5] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 6) {
				retwk[6] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[6] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[6],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[6],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[6] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 7) {
				retwk[7] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[7] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( MEAT_BALL_SX, tmpx[7],	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( MEAT_BALL_SY, tmpy[7],	_t, NORVIRIX.Easing.SinOut ),
										G_MeatBallTrn[ G_MeatThrowID[7] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			}
		}

		// One fixed update after the balls are placed and started, their trails are switched back
		// on.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// 軌跡をONにする
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Clear right after Play drops any particles already present, so the trail starts
			// empty at this point of the flight.
			G_MeatBallPart[ G_MeatThrowID[ii] ].gameObject.SetActive( true );
			G_MeatBallPart[ G_MeatThrowID[ii] ].Play();
			G_MeatBallPart[ G_MeatThrowID[ii] ].Clear();
			// The adjuster's OnEnable and OnDisable are called directly, in step with each
			// SetActive on the trail object.
			G_MeatBallAdjust[ G_MeatThrowID[ii] ].OnEnable();
		}

		// ボールが出切った時点で待ってしまうと、CounterObjectで演出していたボールを投げる演出がWaitの間止まってしまうので、
		// キャラに移動している間は待たないようにする
		// 軌跡設定
		// If you wait until the ball is out, the ball throwing effect produced in CounterObject will stop while waiting.
		// Do not wait while moving to a character
		// Trajectory setting
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Waits for each outbound leg in turn. Since all legs started together with the same
			// duration, this ends when the slowest one finishes.
			yield return retwk[ii];
		}

		// キャラに戻る

		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Second leg, from the peak down to the character. X is again linear and y uses SinIn,
			// so the fall speeds up toward the target and forms an arc with the outbound leg.
			// Literal indices are used for the same closure reason as in the first leg.
			if( ii == 0) {
				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[0] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[0], chrpos[0].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[0], chrpos[0].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[0] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 1) {
				retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[1] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[1], chrpos[1].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[1], chrpos[1].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[1] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 2) {
				retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[2] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[2], chrpos[2].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[2], chrpos[2].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[2] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 3) {
				retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[3] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[3], chrpos[3].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[3], chrpos[3].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[3] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 4) {
				retwk[4] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[4] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[4], chrpos[4].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[4], chrpos[4].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[4] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 5) {
				retwk[5] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[5] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[5], chrpos[5].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[5], chrpos[5].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[5] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 6) {
				retwk[6] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[6] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[6], chrpos[6].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[6], chrpos[6].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[6] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 7) {
				retwk[7] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallTrn[ G_MeatThrowID[7] ].localPosition = new Vector3(
										NORVIRIX.Fade.Lerp( tmpx[7], chrpos[7].x,	_t, NORVIRIX.Easing.Linear ),
										NORVIRIX.Fade.Lerp( tmpy[7], chrpos[7].y,	_t, NORVIRIX.Easing.SinIn ),
										G_MeatBallTrn[ G_MeatThrowID[7] ].localPosition.z
										);
					}
					,MEAT_TM_ABSO,false
				));
			}
		}

		// キャラに戻るのの完了を待つ
		// Wait for completion of return to character
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// ThrowMeatBall returns only once every ball has reached its character.
			yield return retwk[ii];
		}
	}


	//--------------------------------------------------------------------------
	/// <summary>
	/// ThrowBallAbso: ボール消去
	/// ThrowBallAbso: Ball erasing
	/// </summary>
	/// <returns> IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	IEnumerator ThrowBallAbso() {
		// Holds one handle per ball fade plus one for the throwing meat's exit. All of them are
		// started before anything is awaited, so they overlap.
		Coroutine[] retwk = new Coroutine[G_MeatBallCNT];
		Coroutine retmeat;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_60, 1.0f );

		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			if( ii == 0) {
				// Alpha and x/y scale go from 1 to 0 together over MEAT_TM_ABSO while z scale
				// stays 1. ThrowMeatBall resets both before the next run.
				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[0] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[0] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 1) {
				retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[1] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[1] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 2) {
				retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[2] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[2] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 3) {
				retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[3] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[3] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 4) {
				retwk[4] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[4] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[4] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 5) {
				retwk[5] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[5] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[5] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 6) {
				retwk[6] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[6] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[6] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			} else
			if( ii == 7) {
				retwk[7] = StartCoroutine(NORVIRIX.Fade.FloatFade(
					(_t) => {
						G_MeatBallSpr[ G_MeatThrowID[7] ].alpha = NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear );
						G_MeatBallTrn[ G_MeatThrowID[7] ].localScale = new Vector3( NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			NORVIRIX.Fade.Lerp( 1, 0, _t, NORVIRIX.Easing.Linear ),
																			1
																		);
					}
					,MEAT_TM_ABSO,false
				));
			}
		}

		// 肉も一緒に消える
		// Meat disappears too
		retmeat = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
                // The throwing meat slides out over MEAT_TM_INOUT (0.2 s) while the balls fade
                // over 0.3 s.
                G_MeatThrowObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_IN, MEAT_POS_OUT, _t, NORVIRIX.Easing.Linear ), G_MeatThrowObj.transform.localPosition.y, G_MeatThrowObj.transform.localPosition.z );
        	}
			,MEAT_TM_INOUT,false
		));

		// ボール消去の完了を待つ
		// Wait for completion of ball erasing
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			yield return retwk[ii];
		}

		// 肉の完了を待つ
		// Waiting for the completion of meat
		yield return retmeat;

		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Balls are deactivated only after both the fades and the meat exit have finished.
			G_MeatBallObj[ G_MeatThrowID[ii] ].SetActive( false );
		}

		// ゲージの点滅を開始
		// Start blinking gauge
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			// Skill charge is turned on for each targeted character once its ball is gone.
			SeqBattle.SetSkillChargeON( G_MeatThrowID[ii] );
		}

		// オーラが飛び出し始める前にステータスをちょっと出しておく
		// Show status a little before aura starts to fly out
		retmeat = StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
                // retmeat is reused for the waiting meat's return. That slide runs during the
                // waits below instead of being awaited right away.
                G_MeatWaitObj.transform.localPosition = new Vector3( NORVIRIX.Fade.Lerp( MEAT_POS_OUT, MEAT_POS_IN, _t, NORVIRIX.Easing.Linear ), G_MeatWaitObj.transform.localPosition.y, G_MeatWaitObj.transform.localPosition.z );            
            }
			,MEAT_TM_INOUT,false
		));

		// ちょい間をあけて吹き出させる。
		// Let it blow off a little bit.
		yield return this.WaitForFixedSeconds( 0.8f );
		// Together with the previous wait, this holds 0.8 + 0.5 seconds before the aura calls. The
		// waiting meat's 0.2 s return runs inside this pause.
		yield return this.WaitForFixedSeconds( 0.500f );

		// 登場キャラの手前にオーラを吹き出すように描画順を変更
		// Changed the drawing order to blow off the aura before the appearing character
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			SeqBattle.SetSkillAuraOFF( G_MeatThrowID[ii] );
		}

		// PVP時はSPオーラを表示する
		// Show SP aura in PVP mode
		if( SeqBattle.isPvpMode ) {
			// Only in PVP mode, the object SeqBattle.GetChrBall returns for each target also gets
			// SetSpKkdAuraEffect(true).
			for( int ii = 0; ii < G_MeatBallCNT; ii++ ) {
				SeqBattle.GetChrBall( G_MeatThrowID[ii] ).SetSpKkdAuraEffect( true );
			}
		}

		// Awaiting the return makes sure the waiting meat is back at MEAT_POS_IN before ThrowMain
		// marks END.
		yield return retmeat;

	}


	//--------------------------------------------------------------------------
	/// <summary>
	/// ClearMeatTrail: 飛び散るボールの尻尾を初期化
	/// ClearMeatTrail: Ball Trajectory Initialization Effects
	/// </summary>
	//--------------------------------------------------------------------------
	void ClearMeatTrail() {
		// Applies the same trail reset as the start of ThrowMeatBall, but only to the slots used
		// in this run; other slots are not touched.
		for( int ii=0; ii < G_MeatBallCNT; ii++ ) {
			G_MeatBallPart[ G_MeatThrowID[ii] ].Stop();
			G_MeatBallPart[ G_MeatThrowID[ii] ].Clear();
			G_MeatBallPart[ G_MeatThrowID[ii] ].gameObject.SetActive( false );
			G_MeatBallAdjust[ G_MeatThrowID[ii] ].OnDisable();
		}
	}

	//--------------------------------------------------------------------------
	/// <summary>
	/// KKDCountDownMain: KKDカウントダウンメイン
	/// KKDCountDownMain: KKD countdown main
	/// </summary>
	/// <returns>IEnumerator 同期用</returns>
	//--------------------------------------------------------------------------
	public IEnumerator KKDCountDownMain() {
		// Uses the same meat swap as the ball effect. Here the throwing meat stays in while the
		// countdown runs, and ThrowMeatChangeEnd brings the waiting meat back afterwards.
		this.G_MeatThrowObj.SetActive(true);
		yield return StartCoroutine( this.ThrowMeatChangeStart() );
		yield return StartCoroutine( this.KKDCountDown() );
		yield return StartCoroutine( this.ThrowMeatChangeEnd() );

		// FINISH is the value outside code can poll; ChkBallStatus is not changed by the
		// countdown.
		G_MeatType = MEATTYPE.FINISH;
		this.G_MeatThrowObj.SetActive(false);
	}

	/// <summary>
	/// KKDCountDown: KKDカウントダウン
	/// KKDCountDown: KKD countdown
	/// </summary>
	/// <returns>IEnumerator 同期用</returns>
	IEnumerator KKDCountDown() {

		//秒数取得
		float _wait_count = SeqBattle.Instance.KKDResultData.canScrubTime;


		//小数は始めに待たせておく
		//Small numbers wait at the beginning
		if(_wait_count%1 != 0)
		{
			// The fractional part is waited out first so the loop below counts whole seconds. For
			// example, 3.4 waits 0.4 s and leaves 3, which then shows 03, 02 and 01.
			yield return this.WaitForFixedSeconds(_wait_count%1);
			// Subtracting the fraction leaves a whole number, so the loop's decrements end exactly
			// at 0.
			_wait_count -= _wait_count%1;
		}

		//ウェイトが０になるまでループ
		//Loop until wait becomes 0
		while(_wait_count > 0)
		{
			//いったん非表示
			//Once hidden
			G_KKDCountDownPanel.enabled = false;

			// The sprite name carries the count as two digits, so 3 gives 'num_kkdCountdown03'.
			// MakePixelPerfect then resizes the sprite to suit the newly set image.
			G_KKDCountDownNumSprite.spriteName = "num_kkdCountdown" + _wait_count.ToString("00");
			G_KKDCountDownNumSprite.MakePixelPerfect();

			//表示設定を初期化する
			//Initialize display settings
			G_KKDCountDownPanel.alpha = 0;
			// The panel stays disabled while the sprite, alpha and scale are reset, and is enabled
			// only afterwards. Each new number therefore first appears at alpha 0 and 1.5x scale.
			G_KKDCountDownTrans.localScale = new Vector3(1.5f,1.5f,1f);

			//ここでテキスト表示
			G_KKDCountDownPanel.enabled = true;
			// Each number fades in and shrinks to normal size over MEAT_TM_MOVE (0.6 s) with
			// QuadOut easing. Adding the 0.4 s hold below gives one second per number, in step
			// with the whole seconds left in the count.
			yield return StartCoroutine (NORVIRIX.Fade.FloatFade(
					//フェードインアニメーション
					//Fade-in animation
					(_t) => {
		
					G_KKDCountDownPanel.alpha = NORVIRIX.Fade.Lerp (0, 1, _t, NORVIRIX.Easing.QuadOut);
					G_KKDCountDownTrans.localScale = NORVIRIX.Fade.Lerp(new Vector3(1.5f,1.5f,1f), new Vector3(1,1,1), _t, NORVIRIX.Easing.QuadOut);

			}, MEAT_TM_MOVE, false
				));

			//0.4秒間テキスト表示
			//Text display for 0.4 seconds
			yield return this.WaitForFixedSeconds(0.4f);


			//ウェイトを減らして・・・
			//Reduce wait ...
			_wait_count --;

		}
		// After the last number the panel is hidden. With a time of 0, the loop never runs and
		// only this line takes effect.
		G_KKDCountDownPanel.enabled = false;
	}

}
