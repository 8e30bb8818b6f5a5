/*
 * Runs one PvP reward treasure box on a UI panel: it spawns a normal or extra box prefab as a
 * child, drives the box's appear and open animations through coroutines, reports item positions,
 * and saves and restores its state in a byte stream. On the first Update after Initialize, the
 * INIT state registers the object with RingKizunaObjManagerPvP and parks it in IDLE without a box.
 * Callers then create a hidden box with SetKizunaObject, show it with SetAnimeKizunaBoxIN, and
 * open it with SetAnimeKizunaBoxOpen, which destroys the box when the animation ends. G_AnimationF
 * blocks a new animation while one is running, and LoadState rebuilds the box through
 * ResetKizunaObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドロップリングオブジェクトシーン解放報酬クラス
/// </summary>
public class RingKizunaObjPvP : MonoBehaviour, ISerializableState {

	/// <summary>
	/// 座標情報構造体
	/// </summary>
	public struct KIZUNA_INFO
	{
		/// <summary>
		/// Pairs one dropped item type with the position GetKizunaBoxItemInfo computes for it.
		/// </summary>
		public NIKU_ENUMS.ITEM_TYPE	type;
		public Vector3				pos;
		
		public KIZUNA_INFO(NIKU_ENUMS.ITEM_TYPE _type, Vector3 _pos){
			type = _type;
			pos = _pos;
		}
	}

	/// <summary>
	/// Root object that SetDispON, SetDispOFF and Clear show or hide; the spawned box is parented
	/// under this component's transform.
	/// </summary>
	[SerializeField]private GameObject		G_MyGameObj				= null;							// オブジェクト関連
	[SerializeField]private Transform		G_MyTransform			= null;							// トランスフォーム
	[SerializeField]private UIPanel			G_BasePanel				= null;							// パネル
	[SerializeField]private GameObject		G_KizunaBoxObj			= null;							// 宝箱オブジェ
	[SerializeField]private GameObject		G_MaxKizunaBoxObj		= null;							// EXTRA宝箱オブジェ

	/// <summary>
	/// The spawned box prefab instance, or null when no box exists; Clear destroys it and sets it
	/// back to null.
	/// </summary>
	private GameObject						g_gameobj				= null;							// ゲームオブジェクト

	/// <summary>
	/// Only the animation component that matches G_KizunaBoxType is assigned and used.
	/// </summary>
	private KizunaBoxOpenAnimationPvP 		g_boxanim				= null;							// 宝箱アニメーション
	private KizunaBoxMaxOpenAnimationPvP 	g_max_boxanim			= null;							// EXTRA宝箱アニメーション
	/// <summary>
	/// Refilled from SeqBattle each time a box is shown; a normal box reads index 0, an extra box
	/// reads 0 and 1, and GetKizunaBoxItemInfo reads one entry per item position.
	/// </summary>
	private List<NIKU_ENUMS.ITEM_TYPE>		DropItemType;											// ドロップアイテム格納


	/// <summary>
	/// In every create branch NORMAL selects G_KizunaBoxObj, and any other value, NOUSE included,
	/// selects G_MaxKizunaBoxObj.
	/// </summary>
	public enum KIZUNABOX_TYPE{
		NOUSE			= -1,
		NORMAL			=  0,
		KIZUNA_MAX		=  1,
	}

	/// <summary>
	/// INIT lasts until the first Update after Initialize, IDLE means no box is active, and EXEC
	/// means a box has been set up.
	/// </summary>
	public enum KIZUNAOBJ_STS{
		INIT = 0,
		IDLE,
		EXEC,
		CNT,
	}
	
	/// <summary>
	/// Passed to SeqBattle to choose the player icon shown after the appear animation.
	/// </summary>
	public int						G_SlotNum				= 0;								// パネル配列要素番号
	public KIZUNABOX_TYPE			G_KizunaBoxType			= KIZUNABOX_TYPE.NORMAL;			// タイプ
	
	public bool			G_Initialized			{ get; private set; }							// 初期化完了フラグ
	public int			G_MyEntryID				{ get; private set; }							// マネージャー配列要素番号
	public KIZUNAOBJ_STS G_ObjStatus			{ get; private set; }							// 状態
	/// <summary>
	/// True while the appear or open coroutine runs; SetAnimeKizunaBoxIN and SetAnimeKizunaBoxOpen
	/// do nothing while it is set.
	/// </summary>
	public bool			G_AnimationF			{ get; private set; }							// アニメーションフラグ
	
	public Vector3 G_Position{
		get{ return G_MyTransform.localPosition; }
		set{ G_MyTransform.localPosition = value;}
	}
	public Vector3 G_Scale{
		get{ return G_MyTransform.localScale; }
		set{ G_MyTransform.localScale = value;}
	}
	
	public int G_Depth{
		get{ return G_BasePanel.depth; }
		set{ G_BasePanel.depth = value; }
	}

	// 優先順位付けの完了したか
	public bool G_PriorityFinishFlg { get; set; }

	// 高確率ポジションに変更するかどうか
	public bool G_SetPositionFlg { get; set; }

	/// <summary>
	/// Awake
	/// </summary>
	private void Awake()
	{}

	/// <summary>
	/// Start
	/// </summary>
	private void Start()
	{
		// The result goes into G_Initialized; while it is false, Update calls Initialize again on
		// later frames.
		if( false == ( G_Initialized = Initialize() ) )
		{
			Debug.LogError("特殊OBJ初期化エラー：" + this.GetType().FullName + " オブジェクト名：" + this.gameObject.name );
			return;
		}
	}
	
	private void Update()
	{
		if( false == G_Initialized )
		{
			// Returns here so the INIT work waits for the next frame.
			G_Initialized = Initialize();
			return;
		}
		switch( G_ObjStatus )
		{
		case KIZUNAOBJ_STS.INIT:
			// Passing true sets the slot, type and transform without spawning a box. This call
			// sets EXEC, which the status assignment below replaces with IDLE.
			SetKizunaObject( 0, KIZUNABOX_TYPE.NORMAL, true );
			// The index returned by the manager is kept as G_MyEntryID.
			G_MyEntryID		= RingKizunaObjManagerPvP.Entry( this );
			G_ObjStatus		= KIZUNAOBJ_STS.IDLE;
			// With true, Clear leaves the root object active.
			Clear( true );
			break;
		case KIZUNAOBJ_STS.IDLE:
			break;
		case KIZUNAOBJ_STS.EXEC:
			break;
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private bool Initialize(){
		
		// Setting the status to INIT makes the next Update register this object with the manager.
		G_Initialized 				= false;
		G_AnimationF				= false;

		G_ObjStatus					= KIZUNAOBJ_STS.INIT;

		G_PriorityFinishFlg			= false;
		// 出現位置を高確率に変更するかどうか
		G_SetPositionFlg			= false;
		g_gameobj                   = null;

		return true;
	}

	/// <summary>
	/// 絆オブジェクト設定
	/// </summary>
	/// <param name="_slotNum">スロット番号</param>
	/// <param name="_G_KizunaBoxType">宝箱タイプ</param>
	/// <param name="_initF">初期化フラグ</param>
	public void SetKizunaObject( int _slotNum, KIZUNABOX_TYPE _G_KizunaBoxType, bool _initF = false )
	{
		G_SlotNum						= _slotNum;
		G_MyTransform.localScale		= Vector3.one;
		G_MyTransform.localRotation		= Quaternion.Euler( Vector3.zero );
		G_KizunaBoxType					= _G_KizunaBoxType;

		// 出現位置を高確率に変更するかどうか
		G_SetPositionFlg				= false;

		// 初期化でない場合はゲームオブジェクトを生成する
		if ((!_initF) && (g_gameobj == null)){
			
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
				g_gameobj = Instantiate(G_KizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			} else {
				g_gameobj = Instantiate(G_MaxKizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			}

			g_gameobj.transform.parent = transform;
			// The stage scale is applied to x and y, and z stays 1.
			g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetKizunaobjScale(), StageDataManager.Instance.GetKizunaobjScale(), 1.0f);
			g_gameobj.transform.localPosition = Vector3.zero;

			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
				g_boxanim = g_gameobj.GetComponent<KizunaBoxOpenAnimationPvP>();
			} else {
				g_max_boxanim = g_gameobj.GetComponent<KizunaBoxMaxOpenAnimationPvP>();
			}

			G_AnimationF = false;

			// The box is created hidden; SetAnimeKizunaBoxIN activates it.
			g_gameobj.SetActive(false);
		}
		
		// Set to EXEC even when no box was spawned.
		G_ObjStatus = KIZUNAOBJ_STS.EXEC;
	}

	// 宝箱オブジェクトリセット処理
	public void ResetKizunaObject( int _slotNum, KIZUNAOBJ_STS _status, Vector3 _posi, KIZUNABOX_TYPE _G_KizunaBoxType)
	{
		// Stops any appear, direct or open coroutine, so an open coroutine stopped here never
		// reaches its Clear call.
		StopAllCoroutines();
		// A box is replaced only when the restored state is EXEC and its type differs from the
		// current one.
		if (_status == KIZUNAOBJ_STS.EXEC && g_gameobj != null && G_KizunaBoxType != _G_KizunaBoxType){
			Object.DestroyObject(g_gameobj);
			g_gameobj = null;
		}
		G_KizunaBoxType = _G_KizunaBoxType;

		if (_status == KIZUNAOBJ_STS.EXEC){

			if (g_gameobj == null){

				if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL)
				{
					g_gameobj = Instantiate(G_KizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				}
				else
				{
					g_gameobj = Instantiate(G_MaxKizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				}

				g_gameobj.transform.parent = transform;
				g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetKizunaobjScale(), StageDataManager.Instance.GetKizunaobjScale(), 1.0f);
				g_gameobj.transform.localPosition = Vector3.zero;
				g_gameobj.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			}
			// The animation component is fetched again even when the box already existed, so a
			// change of box type on load picks up the matching component. A box of another type is
			// destroyed at the start of this method and rebuilt above.
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL)
			{
				g_boxanim = g_gameobj.GetComponent<KizunaBoxOpenAnimationPvP>();
			}
			else
			{
				g_max_boxanim = g_gameobj.GetComponent<KizunaBoxMaxOpenAnimationPvP>();
			}

			G_AnimationF = false;

			// Unlike SetKizunaObject, the restored box is shown at once.
			g_gameobj.SetActive(true);

			// アイテムリストの取得
			DropItemType = SeqBattle.Instance.GetDropItemTypeListBondPvP();

			// アイテム表示
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL)
			{
				if (g_boxanim != null)
				{
					// A normal box needs at least one item in the list and an extra box needs at
					// least two.
					g_boxanim.SetKizunaBoxItemImg(DropItemType[0]);
				}
			}
			else
			{
				if (g_max_boxanim != null)
				{
					g_max_boxanim.SetKizunaBoxItemImg(DropItemType[0], DropItemType[1]);
				}
			}

			G_MyTransform.localScale		= Vector3.one;
			G_MyTransform.localRotation		= Quaternion.Euler( Vector3.zero );
			G_SlotNum						= _slotNum;
			// Restores the saved local position.
			G_Position						= _posi;
			G_ObjStatus						= _status;
			SetDispON();

			// Shows the box closed and at rest, with no appear animation; G_AnimationF stays false
			// throughout.
			StartCoroutine( _KizunaObjAnime_Direct(_G_KizunaBoxType) );
		}
		else if (g_gameobj != null){
			Clear();
		}
	}

	/// <summary>
	/// 絆オブジェクト表示切替(ON)
	/// </summary>
	public void SetDispON()
	{
		G_MyGameObj.SetActive(true);
	}

	/// <summary>
	/// 絆オブジェクト表示切替(OFF)
	/// </summary>
	public void SetDispOFF()
	{
		G_MyGameObj.SetActive(false);
	}

	/// <summary>
	/// 絆オブジェクトクリア
	/// </summary>
	/// <param name="_initF">初期化フラグ</param>
	public void Clear( bool _initF = false )
	{
		// Both a plain clear and the INIT path return to IDLE and drop any running animation flag.
		G_ObjStatus			= KIZUNAOBJ_STS.IDLE;
		G_AnimationF		= false;
		if (g_gameobj != null){
			Object.DestroyObject(g_gameobj);
			g_gameobj		= null;
		}
		// The root object is hidden only when _initF is false.
		if( false == _initF ){
			G_MyGameObj.SetActive( false );
		}
	}

	/// <summary>
	/// 優先順位付け
	/// </summary>
	public void SetPriority( int _depth ){
		// For example, _depth 5 gives render queue 3105 and panel depth 105, so higher values draw
		// later and on top.
		G_BasePanel.startingRenderQueue = 3100 + _depth;
		G_BasePanel.depth				= 100 + _depth;
		G_PriorityFinishFlg				= true;
	}
	
	/// <summary>
	/// アニメーション設定(出現)
	/// </summary>
	/// <param name="_stpos">出現位置</param>
	/// <param name="_K_IsCoopMode">協力モードフラグ</param>
	public void SetAnimeKizunaBoxIN( Vector2 _stpos, bool _K_IsCoopMode ){
		
		// Expects g_gameobj to have been spawned by SetKizunaObject called with _initF false.
		if( false == G_AnimationF )
		{
			g_gameobj.SetActive(true);

			G_AnimationF = true;
			// Only x and y come from _stpos; the current z is kept.
			G_Position = new Vector3( _stpos.x, _stpos.y, G_Position.z );

			// アイテムリストの取得
			DropItemType = SeqBattle.Instance.GetDropItemTypeListBondPvP();

			// アイテム表示
			if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL)
			{
				if (g_boxanim != null)
				{
					g_boxanim.SetKizunaBoxItemImg(DropItemType[0]);
				}
			}
			else
			{
				if (g_max_boxanim != null)
				{
					g_max_boxanim.SetKizunaBoxItemImg(DropItemType[0], DropItemType[1]);
				}
			}

			SetDispON();
			
			StartCoroutine( _KizunaObjAnime_IN(_K_IsCoopMode, G_KizunaBoxType) );
		}
	}
	
	private IEnumerator _KizunaObjAnime_IN( bool _K_IsCoopMode, KIZUNABOX_TYPE _G_KizunaBoxType){
		// Waits one fixed update, then keeps waiting until the box's animation component reports
		// that it is initialized.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){

			while( false == g_boxanim.G_Initialize ){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// Plays the appear animation and polls AnimationFlg each fixed update; when it clears,
			// the player icon for G_SlotNum is set.
			g_boxanim.AppearAnimationPlay();
			
			/* / Loop // */
			while( g_boxanim.AnimationFlg ){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// 画像差し替え
			g_boxanim.SetKizunaPlayericon( SeqBattle.Instance.GetDropKizunaPlayerIndexPvP(G_SlotNum) );
		}
		else{
			// The extra box takes its icon index from GetDropMaxKizunaPlayerIndexPvP instead.
			while( false == g_max_boxanim.G_Initialize ){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			g_max_boxanim.AppearAnimationPlay();
			
			/* / Loop // */
			while( g_max_boxanim.AnimationFlg ){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// 画像差し替え
			g_max_boxanim.SetKizunaPlayericon( SeqBattle.Instance.GetDropMaxKizunaPlayerIndexPvP(G_SlotNum) );
		}
		// Clearing the flag allows SetAnimeKizunaBoxOpen to start.
		G_AnimationF		= false;
	}

	private IEnumerator _KizunaObjAnime_Direct(KIZUNABOX_TYPE _G_KizunaBoxType){
		
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){

			while( false == g_boxanim.G_Initialize ){ yield return YieldInstructionCache.WaitForFixedUpdate; }
			// Switches the box to its closed pose once the component is ready.
			g_boxanim.SetCloseBoxON();
		}
		else{
			while( false == g_max_boxanim.G_Initialize ){ yield return YieldInstructionCache.WaitForFixedUpdate; }
			g_max_boxanim.SetCloseBoxON();
		}
		
		G_AnimationF		= false;
	}

	/// <summary>
	/// アニメーション設定(ギフト化)
	/// </summary>
	public void SetAnimeKizunaBoxOpen()
	{
		if( false == G_AnimationF )
		{
			G_AnimationF = true;

			if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL)
			{
				// The normal and extra boxes run separate open coroutines that have the same
				// structure.
				StartCoroutine( _KizunaObjAnime_BoxOpen());
			}
			else
			{
				StartCoroutine(_MaxKizunaObjAnime_BoxOpen());
			}
		}
	}
	
	/// <summary>
	/// 座標情報・画像取得
	/// </summary>
	/// <returns>座標情報と画像</returns>
	public List<KIZUNA_INFO> GetKizunaBoxItemInfo(){
		
		// Stays null when the matching animation component or its position list is missing, and
		// the method then returns null.
		List<Vector3>		posi_list = null;
		List<KIZUNA_INFO>	list = null;
		
		if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
			if (g_boxanim != null){
				posi_list = g_boxanim.GetKizunaBoxItemPos();
			}
		} else {
			if (g_max_boxanim != null){
				posi_list = g_max_boxanim.GetKizunaBoxItemPos();
			}
		}

		if( null != posi_list){
			
			list = new List<KIZUNA_INFO>();
			
			for( int ii=0; ii < posi_list.Count; ii++ )
			{
				// Item offsets are added to the box's local position, and the offset's z is
				// ignored; for example, box (100,50,0) with offset (10,-20,5) gives (110,30,0).
				Vector3 posi = new Vector3( this.G_Position.x + posi_list[ii].x, this.G_Position.y + posi_list[ii].y, this.G_Position.z );
				// DropItemType is indexed by position, so it must hold at least as many entries as
				// there are positions.
				list.Add( new KIZUNA_INFO( DropItemType[ii], posi ) );
			}
		}

		return list;
	}

	/// <summary>
	/// 宝箱を消去する
	/// </summary>
	public void SetKizunaBoxClear()
	{
		Clear();
	}

	/// <summary>
	/// 宝箱開封演出コルーチン
	/// </summary>
	/// <returns>The object anime_ box open.</returns>
	private IEnumerator _KizunaObjAnime_BoxOpen()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		g_boxanim.OpenAnimationPlay();
		
		/* / Loop // */
		while (g_boxanim.AnimationFlg)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_AnimationF = false;
		// After the open animation the box is destroyed, the root is hidden and the status returns
		// to IDLE.
		Clear();
	}
	
	/// <summary>
	/// 宝箱開封演出コルーチン(Extra)
	/// </summary>
	private IEnumerator _MaxKizunaObjAnime_BoxOpen()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		g_max_boxanim.OpenAnimationPlay();
		
		/* / Loop // */
		while (g_max_boxanim.AnimationFlg)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_AnimationF = false;
		Clear();
	}

	/// <summary>
	/// [ロードステート]
	/// </summary>
	/// <param name="readOnlyData">[ReadOnlyデータ]</param>
	public void LoadState(ByteStream readOnlyData)
	{
		// Each local starts from the live value before the stream fills it.
		Vector3 _G_Position					= this.G_Position;
		int		_G_ObjStatus				= ( int )this.G_ObjStatus;
		int		_G_SlotNum					= this.G_SlotNum;
		int		_G_KizunaBoxType			= ( int )this.G_KizunaBoxType;

		// Each Read receives the local, the live value and a callback that logs a
		// desynchronization message through BattleLogger; the reads follow the order SaveState
		// writes.
		readOnlyData.Read
		(
			 ref _G_Position
			,this.G_Position
			,( string assertFailLog ) =>
			{
				BattleLogger.LogException( string.Format( "Desynchronized RingKizuna.G_Position: {0}", assertFailLog ), false );
			}
		);
		readOnlyData.Read
		(
			 ref _G_ObjStatus
			,( int )this.G_ObjStatus
			,( string assertFailLog ) =>
			{
				BattleLogger.LogException( string.Format( "Desynchronized RingKizuna.G_ObjStatus: {0}", assertFailLog ), false );
			}
		);
		readOnlyData.Read
		(
			 ref _G_SlotNum
			,this.G_SlotNum
			,( string assertFailLog ) =>
			{
				BattleLogger.LogException( string.Format( "Desynchronized RingKizuna.G_SlotNum: {0}", assertFailLog ), false );
			}
		);
		readOnlyData.Read
		(
			 ref _G_KizunaBoxType
			,( int )this.G_KizunaBoxType
			,( string assertFailLog ) =>
			{
				BattleLogger.LogException( string.Format( "Desynchronized RingKizuna.G_KizunaBoxType: {0}", assertFailLog ), false );
			}
		);

        // The box is rebuilt from the values read from the stream, not from the live fields.
        ResetKizunaObject(_G_SlotNum, (KIZUNAOBJ_STS)_G_ObjStatus, _G_Position, (KIZUNABOX_TYPE)_G_KizunaBoxType);
	}
	/// <summary>
	/// [セーブステート]
	/// </summary>
	/// <param name="writeOnlyData">[WriteOnlyデータ]</param>
	public void SaveState(ByteStream writeOnlyData)
	{
		// The write order of position, status, slot and then box type, with enums stored as int,
		// must match the read order in LoadState.
		Vector3 _G_Position					= this.G_Position;
		int		_G_ObjStatus				= ( int )this.G_ObjStatus;
		int		_G_SlotNum					= this.G_SlotNum;
		int		_G_KizunaBoxType			= ( int )this.G_KizunaBoxType;

		writeOnlyData.Write( ref _G_Position );
		writeOnlyData.Write( ref _G_ObjStatus );
		writeOnlyData.Write( ref _G_SlotNum );
		writeOnlyData.Write( ref _G_KizunaBoxType );
	}
}
