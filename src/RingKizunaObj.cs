/*
 * Runs one collectible bond box on the stage, in either the NORMAL or the KIZUNA_MAX form, and the
 * child animation object that draws it. Start and Update run Initialize; on the first INIT frame
 * Update fills stage data, registers with RingKizunaObjManager, and parks the object in IDLE.
 * SetKizunaObject creates the hidden child and switches to EXEC, and SetAnimeKizunaBoxIN shows it
 * with the appear animation. Once G_HitThroughFlg is set in EXEC, the open animation flies the box
 * toward an item counter, writes the drop amounts into StageObject, and Clear destroys the child.
 * G_AnimationF is the busy flag that every coroutine entry point checks, and SaveState and
 * LoadState carry five values in a fixed order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements ISerializableState through the SaveState and LoadState pair at the end of the class.
/// </summary>
public class RingKizunaObj : MonoBehaviour , ISerializableState{

	// 絆ボックスタイプ
	public enum KIZUNABOX_TYPE {
		NORMAL,		// 通常絆ボックス
		KIZUNA_MAX,	// 絆MAXボックス
    }

	// ステータス
	public enum KIZUNAOBJ_STS{
		INIT,		//	初期化
		IDLE,		//	取得可能状態
		EXEC,		//	取得アニメ実行中
		CNT,
	}

	/// <summary>
	/// Root object toggled by SetDispON, SetDispOFF and Clear; hiding it hides the whole box.
	/// </summary>
	[SerializeField]
	private GameObject G_MyGameObj;
	[SerializeField]
	private Transform G_MyTransform;
	[SerializeField]
	private UIPanel G_BasePanel;
	/// <summary>
	/// Prefab instantiated as the child for NORMAL boxes; G_MaxKizunaBoxObj below is used for
	/// KIZUNA_MAX.
	/// </summary>
	[SerializeField]
	private GameObject G_KizunaBoxObj;
	[SerializeField]
	private GameObject G_MaxKizunaBoxObj;
	//-----

	// 絆達成エフェクト表示用のパラメータ
	private Vector2		g_stpos;
	private Vector2		g_edpos;
	private double		g_length;
	private double		g_angle;
	private float		g_frame;
	private float		g_speed;
	private int			g_count;
	private float		g_value;
	/// <summary>
	/// Instantiated box child; null means none exists, which is the only case where SetKizunaObject
	/// or ResetKizunaObject creates one, and Clear destroys it and sets it back to null.
	/// </summary>
	private GameObject	g_gameobj;
	private KizunaBoxOpenAnimation	g_boxanim;
	/// <summary>
	/// Parallel to G_itemNum: entry i of the type list pairs with count i, and both are reloaded
	/// from StageDataManager for the slot on appear and on reset.
	/// </summary>
	List<NIKU_ENUMS.DROPTYPE> DropItemTypeList;
	List<int> G_itemNum;
	private KizunaBoxMaxOpenAnimation g_max_boxanim;
	//-----

	public int G_SlotNum;
	public long G_PlayerHeroId;
	public KIZUNABOX_TYPE G_KizunaBoxType;

	public bool G_Initialized 	{ get; private set; }
	/// <summary>
	/// Id returned by RingKizunaObjManager.Entry during the INIT step.
	/// </summary>
	public int G_MyEntryID 		{ get; private set; }
	
	//ステータス
	public KIZUNAOBJ_STS G_ObjStatus 	{ get; private set; }

	// 座標
	public Vector3 G_Position {
		get { return G_MyTransform.localPosition; }
		set { G_MyTransform.localPosition = value; }
	}
	// スケール
	public Vector3 G_Scale {
		get { return G_MyTransform.localScale; }
		set { G_MyTransform.localScale = value; }
	}

    // 縦横の中で大きい方の長さを使う(当たり判定の単純化)
	public float G_HitRadius 	{ get; set; }

	// ヒットチェックカウント
	public int G_HitCount 	{ get; set; }
	// 優先描画番号
	public int G_Depth
	{
		// SetPriority writes this same panel depth as 100 plus its argument.
		get { return G_BasePanel.depth; }
		set { G_BasePanel.depth = value; }
	}

	//使用中フラグ
	public bool G_AnimationF	{ get; private set; }
	// 自滅フラグ
	public bool G_HitThroughFlg		{ get; set; }

	// 優先描画フラグ
	public bool G_PriorityFinishFlg		{ get; set; }

	/// <summary>
	/// Reads the knock-back flag from the animation component of the current type, so that
	/// component must already have been fetched by SetKizunaObject or ResetKizunaObject.
	/// </summary>
	public bool G_KnockBackAnimationF() {
		if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
			return g_boxanim.KnockBackAnimationFlg;
		}
		return g_max_boxanim.KnockBackAnimationFlg;
	}

	// 座標セット用フラグ
	public bool G_SetPositionFlg	{ get; set; }

	/// <summary>
	/// 開始前処理
	/// </summary>
	void Awake(){

	}

	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start () {
		// The assignment inside the condition stores the result in G_Initialized; on false the
		// error is logged and Update keeps retrying.
		if (!(G_Initialized = Initialize())) {
			Debug.LogError("特殊OBJ初期化エラー：" + this.GetType().FullName + " オブジェクト名：" + gameObject.name);
		}
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update () {
		// 初期化が完了してない場合はすぐに返す
		if (!G_Initialized) {
			// A retry consumes the whole frame, so the INIT branch runs on a later frame at the
			// earliest.
			G_Initialized = Initialize();
			return;
		}

		switch(G_ObjStatus) {
			case KIZUNAOBJ_STS.INIT:
				// 初期化後、1度だけ処理しておきたい内容はここに記載する
				SetKizunaObject(0,KIZUNABOX_TYPE.NORMAL,true);
				// Registration runs once, because the status leaves INIT right after.
				G_MyEntryID = RingKizunaObjManager.Entry(this);
				G_ObjStatus = KIZUNAOBJ_STS.IDLE;
                // Passing true keeps G_MyGameObj active while resetting to IDLE.
                Clear(true);
				break;

			case KIZUNAOBJ_STS.IDLE:
				break;

			case KIZUNAOBJ_STS.EXEC:
				//自滅フラグONでアニメ終了後強制削除
				if (G_HitThroughFlg && !G_AnimationF) {
					// Runs every frame until the open animation raises G_AnimationF; when that
					// finishes, Clear moves the status to IDLE, so the open is not triggered
					// twice.
					DeleteObject();
				}
				break;
		}
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	private bool Initialize () {
		// Resets the flags and puts the status back to INIT so Update's INIT branch runs; in the
		// shown code it always returns true.
		G_Initialized = false;
		// 開始時の必要な情報は初期化処理に記載する
		G_AnimationF	= false;
		G_ObjStatus = KIZUNAOBJ_STS.INIT;
		G_HitThroughFlg		=false;
		G_PriorityFinishFlg	=false;
		G_SetPositionFlg	=false;
		g_gameobj			=null;

		// ここまでは必ず記述する！漏れがあるとここで初期化が終わらなくなってしまう
		return true;
	}

	//stage外からの呼び出し
	public void SetKizunaObject(int _slotNum, KIZUNABOX_TYPE _G_KizunaBoxType, bool _initF=false){
		G_SlotNum					=_slotNum;
		// Radius for the box type scaled by the stage scale; for example a radius of 50 with scale
		// 1.2 gives 60.
		G_HitRadius					=StageDataManager.Instance.GetKizunaobjRadious(_G_KizunaBoxType) * StageDataManager.Instance.GetKizunaobjScale();
		G_HitCount					=StageDataManager.Instance.GetKizunaobjBreakCnt(_slotNum);
		G_PlayerHeroId				=StageDataManager.Instance.GetKizunaobjPlayerHeroId(_slotNum);
		G_MyTransform.localScale	=Vector3.one;
		G_MyTransform.localRotation	=Quaternion.Euler(Vector3.zero);
		G_KizunaBoxType				=_G_KizunaBoxType;
		G_HitThroughFlg				=false;
		G_SetPositionFlg			=false;
		
		
		//アニメーションを開始する時生成しているか初回はそのまま
		if(!_initF && g_gameobj==null){
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
				g_gameobj = Instantiate(G_KizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			}else{
				g_gameobj = Instantiate(G_MaxKizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			}
			// Parented so it follows this transform; x and y take the stage scale and z stays 1.
			g_gameobj.transform.parent      = transform;
			g_gameobj.transform.localScale  = new Vector3(StageDataManager.Instance.GetKizunaobjScale(), StageDataManager.Instance.GetKizunaobjScale(), 1f);
			g_gameobj.transform.localPosition = Vector3.zero;
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
				g_boxanim                       = g_gameobj.GetComponent<KizunaBoxOpenAnimation>();
			}else{
				g_max_boxanim                   = g_gameobj.GetComponent<KizunaBoxMaxOpenAnimation>();
			}
			G_AnimationF                    = false;
			
			g_gameobj.SetActive(false);
		}
		// Set on every call, which enables Update's hit-through check.
		G_ObjStatus = KIZUNAOBJ_STS.EXEC;
		
	}


	/// <summary>
	/// Rebuilds the box from restored values. EXEC ensures a child, reloads drops and hit data,
	/// shows the box and plays the direct closed-box coroutine. Any other status clears an existing
	/// child, and with no child nothing but the type changes.
	/// </summary>
	public void ResetKizunaObject(int _slotNum,KIZUNAOBJ_STS _status, int _count,Vector3 _posi, KIZUNABOX_TYPE _G_KizunaBoxType){
		G_KizunaBoxType	=_G_KizunaBoxType;
        // 絆BOXをオンにする
        if (_status == KIZUNAOBJ_STS.EXEC) {
            // 絆BOXが生成されていない場合は
            if (g_gameobj == null) {
                if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
                    g_gameobj = Instantiate(G_KizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                }else{
                    g_gameobj = Instantiate(G_MaxKizunaBoxObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                }
                g_gameobj.transform.parent = transform;
				g_gameobj.transform.localScale = new Vector3(StageDataManager.Instance.GetKizunaobjScale(),StageDataManager.Instance.GetKizunaobjScale() , 1f) ;
                g_gameobj.transform.localPosition  = Vector3.zero;
				g_gameobj.transform.localRotation  = Quaternion.Euler(0 , 0, 0);
            }
			// Fetched even when the child already existed, so the reference matches the restored
			// type.
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
				g_boxanim = g_gameobj.GetComponent<KizunaBoxOpenAnimation>();
			}else{
				g_max_boxanim = g_gameobj.GetComponent<KizunaBoxMaxOpenAnimation>();
			}
			G_AnimationF = false;

            g_gameobj.SetActive(true);

			DropItemTypeList 	= StageDataManager.Instance.GetDropItemTypeList(_slotNum);
			G_itemNum			= StageDataManager.Instance.GetDropItemNumList(_slotNum);

			G_PlayerHeroId	= StageDataManager.Instance.GetKizunaobjPlayerHeroId(_slotNum);

			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
				if (g_boxanim != null) {
					g_boxanim.SetKizunaBoxItemImg(_slotNum);
				}
			}else{
				if (g_max_boxanim != null) {
					g_max_boxanim.SetKizunaBoxListItemImg(_slotNum);
				}
			}

            G_MyTransform.localScale = Vector3.one;
            G_MyTransform.localRotation = Quaternion.Euler(Vector3.zero);
            G_HitThroughFlg = false;

			G_SlotNum = _slotNum;
			G_HitRadius   = StageDataManager.Instance.GetKizunaobjRadious(_G_KizunaBoxType) * StageDataManager.Instance.GetKizunaobjScale();
            // Hit count comes from the argument here, not from stage data as in SetKizunaObject.
            G_HitCount    = _count;
            G_Position    = _posi;
            G_ObjStatus   = _status;
            SetDispON();
            StartCoroutine(_KizunaObjAnime_Direct(_G_KizunaBoxType));
        } else if (g_gameobj != null) {
            Clear();
        }
	}

	// 表示ON
	public void SetDispON() {
		G_MyGameObj.SetActive(true);
	}
	// 表示OFF
	public void SetDispOFF() {
		G_MyGameObj.SetActive(false);
	}

	/// <summary>
	/// 終了時処理
	/// </summary>
	public void Clear(bool _initF = false){
		// Ends the box: IDLE, busy flag off, child destroyed; _initF true keeps the root visible.
		G_ObjStatus		=KIZUNAOBJ_STS.IDLE;
		G_AnimationF	=false;
		
		if(g_gameobj!=null){
			DestroyObject(g_gameobj);
			g_gameobj			=null;
		}

		if(!_initF)
		{
			G_MyGameObj.SetActive(false);
		}
	}

	// 優先描画設定
	public void SetPriority(int _depth)
	{
		// For example a depth of 5 gives render queue 3105 and panel depth 105.
		G_BasePanel.startingRenderQueue	=3100+_depth;
		G_BasePanel.depth					=100+_depth;
		G_PriorityFinishFlg=true;
	}

	/// <summary>
	/// Decrements only while positive, so this method never takes the count below zero.
	/// </summary>
	public void UpdateHitCount() {
		// 回数が余っていたら回数を減らす
		if (G_HitCount > 0) {
			--G_HitCount;

		}
	}

	/// <summary>
	/// False only at exactly zero; any other value, including a negative one set through the setter
	/// or restored by load, counts as remaining.
	/// </summary>
	public bool ChkHitCount() {
		
		if(G_HitCount==0){
			return false;
		}
		return true;
	}

	/// <summary> 
	/// 絆ボックスを開く用()
	/// </summary> 
	private void DeleteObject()
	{
		// Nothing is destroyed here: it starts the open animation, whose coroutine ends in Clear,
		// and it returns early while another animation is busy.
		SetAnimeKizunaBoxOpen(G_KizunaBoxType);
	}

	/// <summary>
	/// カットイン中はアイテム隠す。
	/// </summary>
	private void _CutinCheck(KIZUNABOX_TYPE _G_KizunaBoxType){

		//カットイン出る＝カットイン表示フラグ		over_cutinplay	bool	
		if(AuthModel.PlayData.over_cutinplay){
			// Runs on every scale-fade step from ItemGetMove, so the item textures are re-hidden
			// at alpha 0 for as long as the cut-in flag stays set.
			if (_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
				g_boxanim.itemTexture.alpha = 0;
			}else{
				g_max_boxanim.item01Texture.alpha = 0;
				g_max_boxanim.item02Texture.alpha = 0;
			}
		}
	}

	///<summary>
	///絆BOXを出す    
	///</summary>
	///<param>
	///stpos:出現位置
	///</param>
	public void  SetAnimeKizunaBoxIN(Vector2 _stpos, bool _K_IsCoopMode){

		// Ignored while any animation is busy; g_gameobj must already exist from SetKizunaObject
		// called without _initF.
		if(G_AnimationF){
			return;
		}

		g_gameobj.SetActive(true);
		G_AnimationF 	= true;
		// Only x and y move; the current z is kept.
		G_Position		= new Vector3(_stpos.x,_stpos.y,G_Position.z);

		DropItemTypeList 	= StageDataManager.Instance.GetDropItemTypeList(G_SlotNum);
		G_itemNum			= StageDataManager.Instance.GetDropItemNumList(G_SlotNum);
		if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
			g_boxanim.SetKizunaBoxItemImg(G_SlotNum);
		}else{
			g_max_boxanim.SetKizunaBoxListItemImg(G_SlotNum);
		}

		SetDispON();
		StartCoroutine(_KizunaObjAnime_IN(_K_IsCoopMode, G_KizunaBoxType));
	}


	///<summary>
	///絆ボックス出現アニメーション    
	///</summary>
	private IEnumerator _KizunaObjAnime_IN(bool _K_IsCoopMode, KIZUNABOX_TYPE _G_KizunaBoxType)
	{
		// Waits one fixed update, then until the animation component reports it is initialized,
		// plays the appear animation, and waits for AnimationFlg to drop. In coop it shows the
		// player icon, where NORMAL and MAX use different StageDataManager index calls. Clearing
		// G_AnimationF at the end lets the box be opened.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
			while(!g_boxanim.G_Initialize){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
	
			g_boxanim.AppearAnimationPlay();
		
			while(g_boxanim.AnimationFlg){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			if (_K_IsCoopMode) {
				g_boxanim.SetKizunaPlayericon(StageDataManager.Instance.GetDropKizunaPlayerIndex(G_SlotNum));
			}
		}else{
			while(!g_max_boxanim.G_Initialize){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			g_max_boxanim.AppearAnimationPlay();
			
			while(g_max_boxanim.AnimationFlg){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			if (_K_IsCoopMode) {
				g_max_boxanim.SetKizunaPlayericon(StageDataManager.Instance.GetDropMaxKizunaPlayerIndex(G_SlotNum));
			}
		}

		G_AnimationF = false;
	}

	///<summary>
	///絆BOXのすぐ開くアニメーション    
	///</summary>
	private IEnumerator _KizunaObjAnime_Direct(KIZUNABOX_TYPE _G_KizunaBoxType)
	{
		// Restores a box straight into its closed state with no appear animation, after the same
		// initialization wait.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if(_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
			while(!g_boxanim.G_Initialize){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			g_boxanim.SetCloseBoxON();
		}else{
			while(!g_max_boxanim.G_Initialize){
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			g_max_boxanim.SetCloseBoxON();
		}

		G_AnimationF = false;

	}



	///<summary>
	///絆BOXの開くアニメーション    
	///</summary>
	public void  SetAnimeKizunaBoxOpen(KIZUNABOX_TYPE _G_KizunaBoxType){

		// The busy flag makes repeated calls no-ops until the running open finishes.
		if(G_AnimationF){
			return;
		}
		G_AnimationF = true;
		if(_G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL){
			StartCoroutine(_KizunaObjAnime_BoxOpen());
		}else{
			StartCoroutine(_MaxKizunaObjAnime_BoxOpen());
		}
	}

	///<summary>
	///絆BOX開くアニメーション    
	///</summary>
	private IEnumerator _KizunaObjAnime_BoxOpen()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		g_boxanim.OpenAnimationPlay();
		
		while(g_boxanim.AnimationFlg){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// アイテム取得移動
		yield return StartCoroutine(ItemGetMove(KIZUNABOX_TYPE.NORMAL));

		// A NORMAL box applies only the first drop entry. The count is assigned to the StageObject
		// counter rather than added to it.
		if (DropItemTypeList != null && DropItemTypeList.Count > 0 && G_itemNum != null && G_itemNum.Count > 0) {

			switch(DropItemTypeList[0]){
			case NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE:
				StageObject.NowCapsuleNonBattleNum = G_itemNum[0];
				StageObject.Instance.SetCapsuleNonBattleNum(StageObject.NowCapsuleNonBattleNum, true);
				break;

			case NIKU_ENUMS.DROPTYPE.CHARA_BATTLE:
				StageObject.NowCapsuleBattleNum = G_itemNum[0];
				StageObject.Instance.SetCapsuleBattleNum(StageObject.NowCapsuleBattleNum, true);
				break;

			case NIKU_ENUMS.DROPTYPE.MEDAL:
			// MEDAL and TICKET both feed the awake counter.
			case NIKU_ENUMS.DROPTYPE.TICKET:
				StageObject.NowAwakeNum = G_itemNum[0];
				StageObject.Instance.SetAwakeNum(StageObject.NowAwakeNum, true);
				break;

			case NIKU_ENUMS.DROPTYPE.MONEY:
				StageObject.NowMoneyNum = G_itemNum[0];
				StageObject.Instance.SetMoneyNum(StageObject.NowMoneyNum, true);
				break;
			}
		}

		// Clear resets the busy flag too and hides the root, which ends the box.
		G_AnimationF 				= false;
		Clear();

	}


	/// <summary> 
	/// 絆MAXBOXのすぐ開くアニメーション    
	/// </summary> 
	private IEnumerator _MaxKizunaObjAnime_BoxOpen()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		g_max_boxanim.OpenAnimationPlay();
		
		while(g_max_boxanim.AnimationFlg){
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// アイテム取得移動
		yield return StartCoroutine(ItemGetMove(KIZUNABOX_TYPE.KIZUNA_MAX));

		if (DropItemTypeList != null && DropItemTypeList.Count > 0 && G_itemNum != null && G_itemNum.Count > 0) {

			// Applies every entry using the same index into G_itemNum, so that list needs at least
			// as many entries. For example, types [MONEY, MEDAL] with counts [500, 3] set the
			// money counter to 500 and the awake counter to 3; a repeated type keeps the later
			// value.
			for(int i = 0; i < DropItemTypeList.Count; i++){
				switch(DropItemTypeList[i]){
				case NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE:
					StageObject.NowCapsuleNonBattleNum = G_itemNum[i];
					StageObject.Instance.SetCapsuleNonBattleNum(StageObject.NowCapsuleNonBattleNum, true);
					break;
					
				case NIKU_ENUMS.DROPTYPE.CHARA_BATTLE:
					StageObject.NowCapsuleBattleNum = G_itemNum[i];
					StageObject.Instance.SetCapsuleBattleNum(StageObject.NowCapsuleBattleNum, true);
					break;

				case NIKU_ENUMS.DROPTYPE.MEDAL:
				case NIKU_ENUMS.DROPTYPE.TICKET:
					StageObject.NowAwakeNum = G_itemNum[i];
					StageObject.Instance.SetAwakeNum(StageObject.NowAwakeNum, true);
					break;
					
				case NIKU_ENUMS.DROPTYPE.MONEY:
					StageObject.NowMoneyNum = G_itemNum[i];
					StageObject.Instance.SetMoneyNum(StageObject.NowMoneyNum, true);
					break;
				}
			}
		}

		G_AnimationF 				= false;
		Clear();

	}


	/// <summary>
	/// アイテムを納品側に移動
	/// </summary>
	private IEnumerator ItemGetMove(KIZUNABOX_TYPE _G_KizunaBoxType) {
		// Starts three 0.35-second fades together, for scale, position and rotation, then returns
		// once all of them have finished.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 同時に処理したいコルーチンを３つ用意
		Coroutine[] retwk = new Coroutine[3];

		// 移動処理時間
		float tmptm   = 0.35f;

		// 縮小変化
		Vector3 _now_src = G_MyTransform.localScale;
		retwk[0] = StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				(_t)=>{
					//カットイン
					_CutinCheck(_G_KizunaBoxType);
					// Shrinks x and y from the current scale to 0.4 with QuadOut easing; z is
					// unchanged.
					G_MyTransform.localScale = new Vector3(
						NORVIRIX.Fade.Lerp(_now_src.x,0.4f,_t,NORVIRIX.Easing.QuadOut),
						NORVIRIX.Fade.Lerp(_now_src.y,0.4f,_t,NORVIRIX.Easing.QuadOut),
						_now_src.z
						);
				},tmptm)
			);

		// 移動変化
		Vector3 _move_src = G_MyTransform.localPosition;
		// Only the first drop type picks the flight target, so a MAX box with several rewards
		// flies toward the counter of its first item. The cast is a no-op, and a type missing from
		// DROPGET_POS throws here. An empty or null list keeps the box at its current position.
		Vector3 _move_dst = (DropItemTypeList != null && DropItemTypeList.Count > 0) ? DROPGET_POS[(NIKU_ENUMS.DROPTYPE)DropItemTypeList[0]] : _move_src;
		retwk[1] = StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				(_t)=>{
					// Different easings on x (SinIn) and y (SinOut) make the path curve instead of
					// running straight; z is read live and kept.
					G_MyTransform.localPosition = new Vector3(
						NORVIRIX.Fade.Lerp(_move_src.x,_move_dst.x,_t,NORVIRIX.Easing.SinIn),
						NORVIRIX.Fade.Lerp(_move_src.y,_move_dst.y,_t,NORVIRIX.Easing.SinOut),
						G_MyTransform.localPosition.z);
				},tmptm)
			);

		// 回転変化
		if(_move_src.x <= 0){
			// A box at or left of x = 0 tilts to +70 degrees around z, and one on the right tilts
			// to -70.
			retwk[2] = StartCoroutine(
				NORVIRIX.Fade.FloatFade(
					(_t)=>{
						G_MyTransform.localRotation = Quaternion.Euler(0 , 0, NORVIRIX.Fade.Lerp(0f,70f,_t,NORVIRIX.Easing.Linear));
					},tmptm)
				);
		}else{
			retwk[2] = StartCoroutine(
				NORVIRIX.Fade.FloatFade(
					(_t)=>{
						G_MyTransform.localRotation = Quaternion.Euler(0 , 0, -NORVIRIX.Fade.Lerp(0f,70f,_t,NORVIRIX.Easing.Linear));
					},tmptm)
				);
		}


		// 登録したコルーチンすべてが終わるまで待機
		for( int ii=0 ; ii<retwk.Length ; ii++){
			// Yielding a Coroutine waits for it to end; since all three started together, the
			// total wait is about 0.35 seconds.
			yield return retwk[ii];
		}
	}



	/// <summary>
	/// Local target positions of the item counters per drop type, all at y = -330; MONEY and TICKET
	/// share (221, -330).
	/// </summary>
	private Dictionary<NIKU_ENUMS.DROPTYPE,Vector3>DROPGET_POS = new Dictionary<NIKU_ENUMS.DROPTYPE,Vector3>(){
		{NIKU_ENUMS.DROPTYPE.CHARA_NONBATTLE,new Vector3(-60 , -330 , 0)},
		{NIKU_ENUMS.DROPTYPE.CHARA_BATTLE,new Vector3(-21 , -330 , 0)},
		{NIKU_ENUMS.DROPTYPE.MEDAL,new Vector3(-96 , -330 , 0)},
		{NIKU_ENUMS.DROPTYPE.MONEY,new Vector3(221 , -330 , 0)},
		{NIKU_ENUMS.DROPTYPE.TICKET,new Vector3(221 , -330 , 0)}
	};


	/// <summary>
	/// Forwards the knock-back to the animation component of the current type.
	/// </summary>
	public void SetKnockBackAnimation() {
		if (G_KizunaBoxType == KIZUNABOX_TYPE.NORMAL) {
			g_boxanim.SetKizunaObjKnockBack();
		}else{
			g_max_boxanim.SetKizunaObjKnockBack();
		}
	}

	/// <summary>
	/// Reads the five values in the same order SaveState writes them, then rebuilds the box from
	/// them.
	/// </summary>
	public void LoadState(ByteStream readOnlyData)
	{
		// Locals start from the live values, which are also passed to each Read for comparison.
		var G_Position_dummy = G_Position;
		var G_ObjStatus_dummy = (int)G_ObjStatus;
		var G_SlotNum_dummy = G_SlotNum;
		var G_HitCount_dummy = G_HitCount;
		var G_KizunaBoxType_dummy = (int)G_KizunaBoxType;

		// The second argument is the live value the read is compared against. A mismatch is only
		// logged (sendToCrittercism: false), and the saved value still replaces it through the
		// ref local.
		readOnlyData.Read (ref G_Position_dummy, G_Position, (assertFailLog) => {
			BattleLogger.LogException (string.Format ("Desynchronized RingKizuna.G_Position: {0}", assertFailLog), 
				sendToCrittercism: false);
		});

		readOnlyData.Read (ref G_ObjStatus_dummy, (int)G_ObjStatus, (assertFailLog) => {
			BattleLogger.LogException (string.Format ("Desynchronized RingKizuna.G_ObjStatus: {0}", assertFailLog), 
				sendToCrittercism: false);
		});

		readOnlyData.Read (ref G_SlotNum_dummy, G_SlotNum, (assertFailLog) => {
			BattleLogger.LogException (string.Format ("Desynchronized RingKizuna.G_SlotNum: {0}", assertFailLog), 
				sendToCrittercism: false);
		});

		readOnlyData.Read (ref G_HitCount_dummy, G_HitCount, (assertFailLog) => {
			BattleLogger.LogException (string.Format ("Desynchronized RingKizuna.G_HitCount: {0}", assertFailLog), 
				sendToCrittercism: false);
		});
		

		readOnlyData.Read (ref G_KizunaBoxType_dummy, (int)G_KizunaBoxType, (assertFailLog) => {
			BattleLogger.LogException (string.Format ("Desynchronized RingKizuna.G_KizunaBoxType: {0}", assertFailLog), 
				sendToCrittercism: false);
		});

		// The restored values, not the live fields, drive the rebuild; a restored EXEC recreates
		// the closed box and any other status clears it.
		ResetKizunaObject (G_SlotNum_dummy, (KIZUNAOBJ_STS)G_ObjStatus_dummy, G_HitCount_dummy, G_Position_dummy, (KIZUNABOX_TYPE)G_KizunaBoxType_dummy);
	}
	
	/// <summary>
	/// Writes position, status as int, slot, hit count and box type as int; the order must stay in
	/// step with LoadState.
	/// </summary>
	public void SaveState(ByteStream writeOnlyData)
	{
		var G_Position_dummy = G_Position;
		var G_ObjStatus_dummy = (int)G_ObjStatus;
		var G_SlotNum_dummy = G_SlotNum;
		var G_HitCount_dummy = G_HitCount;
		var G_KizunaBoxType_dummy = (int)G_KizunaBoxType;
		
		writeOnlyData.Write(ref G_Position_dummy);
		writeOnlyData.Write(ref G_ObjStatus_dummy);
		writeOnlyData.Write(ref G_SlotNum_dummy);
		writeOnlyData.Write(ref G_HitCount_dummy);
		writeOnlyData.Write(ref G_KizunaBoxType_dummy);

	}

}
