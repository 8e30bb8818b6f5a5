/*
 * Finds the battle HP bars and HP number counters under this object once the battle prefabs are
 * loaded, then forwards HP, show/hide and animation requests to them. FixedUpdate calls Initialize
 * on every physics step until it succeeds. The components it looks up depend on
 * SeqBattle.isPvpMode: PvP uses a player bar, an enemy bar and two counters, while other modes use
 * a boss bar, a player bar and the player counter. The forwarding methods use these fields without
 * null checks, so they work only after InGameUIInitialize is true and only for the bars of the
 * current mode. The max-HP setters also move the counters sideways by the number of digits.
 */
using UnityEngine;

//----------------------------------------------------------------------------------------
/*!
@brief  InGame上のUI周りを管理する
*/
// ----------------------------------------------------------------------------------------
public class InGameUIManager : MonoBehaviour
{
	/// <summary>
	/// Becomes true once Initialize has found every component for the current mode, and then stays
	/// true because FixedUpdate stops retrying.
	/// </summary>
	public bool InGameUIInitialize { get{ return G_Initialized; } }
	/// <summary>
	/// Reads the boss bar directly, so in PvP mode or before initialization this dereferences a
	/// null field.
	/// </summary>
	public bool BossHpBarIsPlaying { get{ return G_BossHpBar.NowPlaying; } }
	private	bool			G_Initialized		=false;		//!< 初期化状態
	/// <summary>
	/// Read access to the non-PvP player bar, which stays null in PvP mode because Initialize never
	/// looks it up there.
	/// </summary>
	public PlayerHPBar		G_PlayerHpBar		{ get {return _PlayerHpBar;} }
	private BossHpBar		G_BossHpBar			=null;		//!< ボスのHPバー
	/// <summary>
	/// The PvP player and enemy section methods below reach their bars through these getters rather
	/// than through the backing fields.
	/// </summary>
	public PvPPlayerHpBar	G_PlayerHpBar2		{ get {return _PlayerHpBar2;} }
	public PvPEnemyHpBar	G_EnemyHpBar2		{ get {return _EnemyHpBar2;} }
	private PlayerHPBar		_PlayerHpBar		=null;		//!< プレイヤーのHPバー
	/// <summary>
	/// Shared by both modes: Initialize fills it from the PLAYERHPVAL2 path in PvP and from the
	/// PLAYERHPVAL path otherwise.
	/// </summary>
	private PlayerHpCounter	G_PlayerHpCounter	=null;		//!< プレイヤーのHP値
	private	PvPPlayerHpBar	_PlayerHpBar2				=null;		//!< プレイヤーのHPバー
	private	PvPEnemyHpBar	_EnemyHpBar2				=null;		//!< 敵のHPバー
	/// <summary>
	/// Only looked up in PvP mode, and it reuses the PlayerHpCounter type for the enemy's number
	/// display.
	/// </summary>
	private PlayerHpCounter	_EnemyHpCounter		=null;		//!< 敵のHP値
	
	/// <summary>
	/// Width of one digit slot in the counter offset formula, where it is scaled by 0.7 for each
	/// missing digit.
	/// </summary>
	public float HPNUM_SIZE = 20.0f;
	/// <summary>
	/// Digit slot count that both the PvP player counter and the enemy counter subtract the actual
	/// digit count from when they are repositioned.
	/// </summary>
	public int	PVP_HPNUM_CNT = 7;
	public int	PVE_HPNUM_CNT = 6;
	
	
	// ----------------------------------------------------------------------------------------
	/*!
	@brief	初期化
	@retval	true:初期化完了 false:未完了
	*/
	// ----------------------------------------------------------------------------------------
	private bool Initialize()
	{
		// Nothing can be found until SeqBattle reports its prefabs loaded, so this returns false
		// and FixedUpdate tries again on the next step.
		if(!SeqBattle.Instance.SeqBattlePrefabsLoaded) return false;

		if( SeqBattle.isPvpMode )
		{
			// Each lookup runs only while its field is still null. Components found on an earlier
			// attempt are kept, and a retry returns false at the first one still missing.
			if(_PlayerHpBar2==null) {
				// The child path comes from SeqBattle's prefab path table, indexed by the
				// SEQBATTLE_PREFABS entry.
				if((_PlayerHpBar2=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.PLAYERHPBAR2)).GetComponent<PvPPlayerHpBar>())==null) return false;
			}
			if(G_PlayerHpCounter==null) {
				if((G_PlayerHpCounter=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.PLAYERHPVAL2)).GetComponent<PlayerHpCounter>())==null) return false;
			}
			if(_EnemyHpBar2==null) {
				if((_EnemyHpBar2=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ENEMYHPBAR2)).GetComponent<PvPEnemyHpBar>())==null) return false;
			}
			if(_EnemyHpCounter==null) {
				if((_EnemyHpCounter=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.ENEMYHPVAL)).GetComponent<PlayerHpCounter>())==null) return false;
			}
		}
		else
		{
			// Non-PvP branch: boss bar, player bar and player counter only, so the PvP fields stay
			// null here.
			if(G_BossHpBar==null) {
				if((G_BossHpBar=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.BOSSHPBAR)).GetComponent<BossHpBar>())==null) return false;
			}
			if(_PlayerHpBar==null) {
				if((_PlayerHpBar=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.PLAYERHPBAR)).GetComponent<PlayerHPBar>())==null) return false;
			}
			if(G_PlayerHpCounter==null) {
				if((G_PlayerHpCounter=transform.FindChild(SeqBattle.Instance.GetSeqBattlePrefabPath(SeqBattle.SEQBATTLE_PREFABS.PLAYERHPVAL)).GetComponent<PlayerHpCounter>())==null) return false;
			}
		}
		// Reached only when every component for this mode has been found.
		return true;
	}
	// ----------------------------------------------------------------------------------------
	/*!
	 @brief	Awake
	@retval なし

	ゲームインスタンスが生成される時に呼ばれます<br>
	*/	
	// ----------------------------------------------------------------------------------------
	void Awake()
	{
		// Clears every cached reference so that Initialize searches from scratch after the object
		// is created.
		G_Initialized 		= false;
		G_BossHpBar 		= null;
		_PlayerHpBar 		= null;
		G_PlayerHpCounter 	= null;
		_PlayerHpBar2 		= null;
		_EnemyHpBar2 			= null;
	}
	// ----------------------------------------------------------------------------------------
	/*!
	@brief	開始
	@retval なし

	ゲームインスタンスが生成された後に一度だけ呼ばれます
	*/	
	// ----------------------------------------------------------------------------------------
	void Start()
	{
	}
	// ----------------------------------------------------------------------------------------
	/*!
	@brief	更新
	@retval なし

	未初期化なら初期化を行う
	*/
	// ----------------------------------------------------------------------------------------
	void FixedUpdate()
	{
		// Lazy initialization: once Initialize has succeeded, this method does nothing on later
		// steps.
		if(G_Initialized==false) {
			if((G_Initialized=Initialize())==false) return ;
		}
	}
	
	
	/*===============================================================================

		PlayerHp Value

	===============================================================================*/
	//! @brief	プレイヤーの現在のHP値設定
	public void SetCurrentHpNum( int _val )
	{
		// Forwards straight to the counter, so the counter must already have been found by
		// Initialize.
		G_PlayerHpCounter.SetCurrentHP(_val);
	}
	
	//! @brief	プレイヤーの最大のHP値設定
	public void SetMaxHpNum( int _val )
	{
		// The value SetMaxHP returns (digit_num) drives the offset. With HPNUM_SIZE 20,
		// PVP_HPNUM_CNT 7 and a returned 5, x becomes dx + 20*(7-5)*0.7 = dx + 28.
		int digit_num = G_PlayerHpCounter.SetMaxHP(_val);
		// Only PvP moves the player counter; in other modes it keeps whatever position it already
		// has.
		if( SeqBattle.isPvpMode )
		{
			// x and y are rebuilt from the PLAYERHPVAL2 table entry plus the offset, and z is kept
			// from the current position.
			G_PlayerHpCounter.transform.localPosition = new Vector3(
				SeqBattle.Instance.G_SeqBattleObjInfoTbl[(int)SeqBattle.SEQBATTLE_PREFABS.PLAYERHPVAL2].dx + (HPNUM_SIZE*(PVP_HPNUM_CNT-digit_num)*0.7f),
				SeqBattle.Instance.G_SeqBattleObjInfoTbl[(int)SeqBattle.SEQBATTLE_PREFABS.PLAYERHPVAL2].dy,
				G_PlayerHpCounter.transform.localPosition.z
			);
		}
	}
	
	/*===============================================================================

		ボスHPバー関係

	===============================================================================*/
	//! @brief	ボスのHPバーを演出開始
	public void LaunchBossHpBar( int _val, int _num=1 ) { G_BossHpBar.Launch(_val,_num); }
	
	//! @brief	ボスのHPバーを表示
	public void ShowBossHpBar( bool _init_flg=false ) { G_BossHpBar.Show(_init_flg); }
	
	//! @brief	ボスのHPバーを非表示
	public void HideBossHpBar() { G_BossHpBar.Hide(); }

	//! @brief	ボスのHPバーから現在値を取得
	public int GetNowBossHpBar() { return( G_BossHpBar.NowGaugeNum ); }

	//! @brief	ボスのHPバーから最大値を取得
	public int GetMaxBossHpBar() { return( G_BossHpBar.MaxGaugeNum ); }

	//! @brief	ボスのHPバーを演出再生	
	public void PlayBossHpBarAnime()	{ G_BossHpBar.Play();	}
	
	//! @brief	ボスのHPバーに指定値を渡す
	public void SetBossHp( int _val ) { G_BossHpBar.SetHP(_val); }

	//! @brief	ボスのスタートアニメーション終了を設定
	public void SetBossStartHPAnimationFlg( bool _flg ) { 
		// Setting the flag to true also starts the bar's appear coroutine on this manager, so
		// deactivating this GameObject stops it; false only clears the flag.
		G_BossHpBar.G_StartAnimFlag = _flg;
		if( _flg ) { StartCoroutine(G_BossHpBar.BossAppearAnimCr()); }
	}

	//! @brief	ボスのスタートアニメーション終了を取得
	public bool GetBossStartHPAnimationFlg( ) { 
		return( G_BossHpBar.G_StartAnimFlag );
	}

	//! @brief	タイトル表示切り替え
	public void ChgBossTitle( bool _mode ) { G_BossHpBar.ChgBossTitle( _mode ); }

	//! @brief	HPバー属性切り替え
	public void ChgAttributeIcon( HeroAttribute _mode ) { G_BossHpBar.ChgAttributeIcon( _mode ); }

	//! @brief	HP設定
	public void SetBossNowHP( int _gauge_num, int _now_HP, int _max_HP ) { G_BossHpBar.SetNowHP( _gauge_num, _now_HP, _max_HP ); }

	/*===============================================================================

		プレイヤーHPバー関係

	===============================================================================*/
	//! @brief	プレイヤーのHPバーを演出開始
	public void LaunchPlayerHpBar2( int _val, int _num=1 ) { G_PlayerHpBar2.Launch(_val,_num); }
	
	//! @brief	プレイヤーのHPバーを表示
	public void ShowPlayerHpBar2( bool _init_flg=false ) { G_PlayerHpBar2.Show(_init_flg); }
	
	//! @brief	プレイヤーのHPバーを非表示
	public void HidePlayerHpBar2() { G_PlayerHpBar2.Hide(); }
	
	//! @brief	プレイヤーのHPバーから現在値を取得
	public int GetNowPlayerHpBar2() { return( G_PlayerHpBar2.NowGaugeNum ); }
	
	//! @brief	プレイヤーのHPバーから最大値を取得
	public int GetMaxPlayerHpBar() { return( G_PlayerHpBar2.MaxGaugeNum ); }

	//! @brief	プレイヤーのHPバーを演出再生	
	public void PlayPlayerHpBarAnime2()	{ G_PlayerHpBar2.Play();	}
	
	//! @brief	プレイヤーのHPバーに指定値を渡す
	public void SetPlayerHp2( int _val ) { G_PlayerHpBar2.SetHP(_val); }

	//! @brief	プレイヤーのスタートアニメーション終了を設定
	public void SetPlayerStartHPAnimationFlg2( bool _flg ) { 
		// Same pattern for the PvP player bar, which starts GuageAppearAnimCr when the flag is set
		// to true.
		G_PlayerHpBar2.G_StartAnimFlag = _flg;
		if( _flg ) { StartCoroutine(G_PlayerHpBar2.GuageAppearAnimCr()); }
	}

	//! @brief	プレイヤーのスタートアニメーション終了を取得
	public bool GetPlayerStartHPAnimationFlg2( ) { 
		return( G_PlayerHpBar2.G_StartAnimFlag );
	}

	//! @brief	HP設定
	public void SetPlayerNowHP( int _gauge_num, int _now_HP, int _max_HP ) { G_PlayerHpBar2.SetNowHP( _gauge_num, _now_HP, _max_HP ); }

	/*===============================================================================

		敵HPバー関係

	===============================================================================*/
	//! @brief	敵のHPバーを演出開始
	public void LaunchEnemyHpBar2( int _val, int _num=1 ) { G_EnemyHpBar2.Launch(_val,_num); }
	
	//! @brief	敵のHPバーを表示
	public void ShowEnemyHpBar2( bool _init_flg=false ) { G_EnemyHpBar2.Show(_init_flg); }
	
	//! @brief	敵のHPバーを非表示
	public void HideEnemyHpBar2() { G_EnemyHpBar2.Hide(); }
	
	//! @brief	敵のHPバーから現在値を取得
	public int GetNowEnemyHpBar2() { return( G_EnemyHpBar2.NowGaugeNum ); }
	
	//! @brief	敵のHPバーから最大値を取得
	public int GetMaxEnemyHpBar() { return( G_EnemyHpBar2.MaxGaugeNum ); }
	
	//! @brief	敵のHPバーを演出再生	
	public void PlayEnemyHpBarAnime2()	{ G_EnemyHpBar2.Play();	}
	
	//! @brief	敵のHPバーに指定値を渡す
	public void SetEnemyHp2( int _val ) { G_EnemyHpBar2.SetHP(_val); }

	//! @brief	敵のスタートアニメーション終了を設定
	public void SetEnemyStartHPAnimationFlg2( bool _flg ) { 
		// Same pattern for the PvP enemy bar: the flag is stored, and the appear coroutine starts
		// only when it is true.
		G_EnemyHpBar2.G_StartAnimFlag = _flg;
		if( _flg ) { StartCoroutine(G_EnemyHpBar2.GuageAppearAnimCr()); }
	}

	//! @brief	敵のスタートアニメーション終了を取得
	public bool GetEnemyStartHPAnimationFlg2( ) { 
		return( G_EnemyHpBar2.G_StartAnimFlag );
	}

	//! @brief	HP設定
	public void SetEnemyNowHP( int _gauge_num, int _now_HP, int _max_HP ) { G_EnemyHpBar2.SetNowHP( _gauge_num, _now_HP, _max_HP ); }

	//! @brief	敵の現在のHP値設定
	public void SetEnemyCurrentHpNum( int _val )
	{
		// _EnemyHpCounter is assigned only in PvP mode, so in other modes this call dereferences
		// null.
		_EnemyHpCounter.SetCurrentHP(_val);
	}
	
	//! @brief	敵の最大のHP値設定
	public void SetEnemyMaxHpNum( int _val )
	{
		// Unlike SetMaxHpNum, this always repositions the counter, using the ENEMYHPVAL table
		// entry and the PvP digit count.
		int digit_num = _EnemyHpCounter.SetMaxHP(_val);
		
		_EnemyHpCounter.transform.localPosition = new Vector3(
			SeqBattle.Instance.G_SeqBattleObjInfoTbl[(int)SeqBattle.SEQBATTLE_PREFABS.ENEMYHPVAL].dx + (HPNUM_SIZE*(PVP_HPNUM_CNT-digit_num)*0.7f),
			SeqBattle.Instance.G_SeqBattleObjInfoTbl[(int)SeqBattle.SEQBATTLE_PREFABS.ENEMYHPVAL].dy,
			_EnemyHpCounter.transform.localPosition.z
		);
	}
}
