//-----------------------------------------
//	特殊オブジェクト管理
//======================================
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;
/// <summary>
/// Static pool of special trap and gimmick objects; a slot's index in RingExObjList is the object
/// id handed back by Entry and the Set* methods, so slots are never removed except by ClearResorce.
/// </summary>
public class RingExObjManager : MonoBehaviour , ISerializableState
{
	//--------------------------------
	//	管理パラメータ
	//--------------------------------
    private static RingExObjManager _instance = null;
	/// <summary>
	/// Static, so it outlives any one manager instance; Awake replaces it with a fresh list,
	/// dropping whatever was registered before.
	/// </summary>
	public static List<RingExObj> RingExObjList = new List<RingExObj>();

	//==========================================================================
	//   外部から参照するプロパティ群
	//==========================================================================

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static RingExObjManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Gets the exex object count.
	/// </summary>
	/// <value>
	/// The exex object count.
	/// </value>
	public static int ExObjCount
	{
		get
		{
			return RingExObjList.Count;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		RingExObjList = new List<RingExObj>();
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start ()
	{
		// The first manager to reach Start keeps Instance; later ones leave it unchanged, while
		// their Awake has still reset the shared list.
		if(_instance != null) return;
		_instance = this;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
	
	}

	/// <summary>
	/// Entry the specified _obj.
	/// </summary>
	/// <param name="_obj">_obj.</param>
	public static int Entry(RingExObj _obj)
	{
		// Registering the same object twice returns its existing index instead of adding a second
		// slot, so ids stay unique per object.
		for(int ii=0;ii<RingExObjList.Count;ii++){
			if(RingExObjList[ii] == _obj){
				Debug.LogWarning("同じ特殊オブジェクトが登録済みです："+ii);
				return ii;
			}
		}

		RingExObjList.Add(_obj);

		// The returned id is the new slot's index, e.g. the third registered object gets 2.
		return (RingExObjList.Count-1);
	}
	/// <summary>
	/// Setups the object.
	/// </summary>
	/// <param name="_id">_id.</param>
	/// <param name="_name">_name.</param>
	/// <param name="_parent">_parent.</param>
	public static void SetupObject(int _id,string _name,Transform _parent)
	{
		RingExObjList[_id].name = _name;
		RingExObjList[_id].transform.parent = _parent;
		// Local position is set to (1,1,1), not zero.
		RingExObjList[_id].transform.localPosition = Vector3.one;
		RingExObjList[_id].transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Clears the resorce.
	/// </summary>
	public static void ClearResorce()
	{
		// Every registered object is cleared before the list is emptied, so no object keeps its
		// old state after its id becomes invalid.
		if(RingExObjList != null){
			for(int ii=0;ii<RingExObjList.Count;ii++){
				if(RingExObjList[ii] != null){
					RingExObjList[ii].Clear(false);
				}
			}

			RingExObjList.Clear();
		}
	}
	/// <summary>
	/// Resets the all object.
	/// </summary>
	public static void ResetAllObj()
	{
		for(int ii=0;ii<RingExObjList.Count;ii++){
			ResetExObj(ii);
		}
	}

	/// <summary>
	/// Resets the exex object.
	/// </summary>
	/// <param name="_obj_id">_obj_id.</param>
	public static void ResetExObj(int _obj_id)
	{
		if(RingExObjList != null){
			// Only a null list is guarded; an id outside 0..Count-1 throws.
			RingExObjList[_obj_id].Clear(false);
		}
	}

	/// <summary>
	/// すり抜けフラグのリセット
	/// </summary>
	public static void ResetHitThroughFlg()
	{
		// Only running objects that are not animating have the flag cleared; idle, deleted or
		// animating ones keep theirs.
		List<RingExObj> mRingExObj = GetActieExObjList();
		foreach(var item in mRingExObj){
			item.G_HitThroughFlg = false;
		}
	}
	
	/// <summary>
	/// 空いてるスロットを探す
	/// </summary>
	/// <returns>The free object.</returns>
	static int SerchFreeObj()
	{
		// Returns the first idle slot, so reuse always favours low ids; -1 means every slot is
		// busy and no new object can be placed.
		for(int ii=0;ii<RingExObjList.Count;ii++){
			if(RingExObjList[ii].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE){
				return ii;
			}
		}
		return -1;
	}
	/// <summary>
	/// Gets the all ex object list.
	/// </summary>
	/// <returns>The all ex object list.</returns>
	public static List<RingExObj> GetAllExObjList()
	{
		List<RingExObj> outList = new List<RingExObj>();
		for(int ii=0;ii<RingExObjList.Count;ii++){
			outList.Add(RingExObjList[ii]);
		}
		return outList;
	}

	/// <summary>
	/// Gets the actie ex object list.
	/// </summary>
	/// <returns>The actie ex object list.</returns>
	public static List<RingExObj> GetActieExObjList()
	{
		List<RingExObj> outList = new List<RingExObj>();
		for(int ii=0;ii<RingExObjList.Count;ii++){
			// An object counts as active only while running and not animating, so objects still
			// playing their entry animation are left out here and in every caller.
			if(RingExObjList[ii].G_ObjStatus == RingExObj.EXOBJ_STS.EXEC && !RingExObjList[ii].G_AnimationF){
				outList.Add(RingExObjList[ii]);
			}
		}
		return outList;
	}

	/// <summary>
	/// Gets the idel ex object list.
	/// </summary>
	/// <returns>The idel ex object list.</returns>
	public static List<RingExObj> GetIdelExObjList()
	{
		List<RingExObj> outList = new List<RingExObj>();
		for(int ii=0;ii<RingExObjList.Count;ii++){
			if(RingExObjList[ii].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE){
				outList.Add(RingExObjList[ii]);
			}
		}
		return outList;
	}

	/// <summary>
	/// Gets the delete ex object list.
	/// </summary>
	/// <returns>The delete ex object list.</returns>
	public static List<RingExObj> GetDeleteExObjList()
	{
		List<RingExObj> outList = new List<RingExObj>();
		for(int ii=0;ii<RingExObjList.Count;ii++){
			if(RingExObjList[ii].G_ObjStatus == RingExObj.EXOBJ_STS.DELETE){
				outList.Add(RingExObjList[ii]);
			}
		}
		return outList;
	}
	//--------------------------------
	//	リンクオブジェクト有無取得
	//--------------------------------
	public static bool ChkLinkObject(int _id)
	{
		bool _sts = false;
		for(int ii=0;ii<RingExObjList.Count;ii++){
			// Idle slots are skipped because their link slot id is left over from earlier use.
			if(RingExObjList[ii].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE){
				continue;
			}
			if(RingExObjList[ii].G_LinkSlotID == _id){
				_sts = true;
				break;
			}
		}
		return _sts;
	}

	/// <summary>
	/// リンクしてるオブジェクトをけす
	/// </summary>
	/// <param name="_id">Identifier.</param>
	public static void EraseLinkObject(int _id)
	{
		List<RingExObj> mRingExObj = GetActieExObjList();
		for(int ii=0;ii<mRingExObj.Count;ii++){
			// Objects with a non-zero pop-no-enemy turn count are kept even when their link is
			// erased.
			if(mRingExObj[ii].G_LinkSlotID == _id && mRingExObj[ii].G_PopNoEnemyGimmickTurn == 0){
				mRingExObj[ii].DeleteObject();
			}
		}
	}

	/// <summary>
	/// Chks the EX_ID.
	/// </summary>
	/// <returns>The E x_ I.</returns>
	/// <param name="_obj_id">_obj_id.</param>
	public static int ChkLinkSlotID(int _obj_id)
	{
		if(RingExObjList != null){
			// An out-of-range id returns 0 rather than throwing, so 0 also means "no such object".
			if(_obj_id >= 0 && _obj_id < RingExObjList.Count){
				return RingExObjList[_obj_id].G_LinkSlotID;
			}
			
		}
		
		return 0;
	}

	/// <summary>
	/// Sets the object(PNI対応）.
	/// </summary>
	/// <param name="_id">_id.</param>
	/// <param name="_abltype">_abltype.</param>
	/// <param name="_st">_st.</param>
	/// <param name="_ed">_ed.</param>
	/// <param name="_turn">_turn.</param>
	public static int SetExObjIn(int _id,EnemyTrapData.Type _abltype,Vector2 _st,Vector2 _ed,int _turn = 4)
	{
		int _free = SerchFreeObj();
		// Callers must check for -1; no object is set up and no animation is registered in that
		// case.
		if(_free == -1){
			Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした ID:"+_id+" type:"+_abltype);
			return _free;
		}

		RingExObjList[_free].SetExObject(_abltype,_id);														//	特殊オブジェクトの登録
		// The object must be bound to its type before the type's animation is registered on the
		// same slot.
		ExtendTrapDataClasses.GetParam(_abltype).SetAnimeIN(_free,_st,_ed,_turn);			// 	アニメの登録

		return _free;
	}


	/// <summary>
	/// 全てのラウンドギミックIDを取得する
	/// </summary>
	public static List<int> GetAllRoundGimmickList{
		get {
			List<int> list = new List<int> ();
			for (int ii = 0; ii < RingExObjList.Count; ii++) {
				// Types numbered 1001 and up are treated as round gimmicks; the list holds slot
				// indices, not the objects.
				if ((int)RingExObjList [ii].G_ObjType >= 1001) {
					list.Add (ii);
				}
			}
			return list;
		}
	}

	//----------------------------------------------
	//	ラウンドギミックの登録
	//	アニメ：INの場合
	//----------------------------------------------
	/// <summary>
	/// Sets the exround gimmick in.
	/// </summary>
	/// <returns>The exround gimmick in.</returns>
	/// <param name="roundGimmickData">Round gimmick data.</param>
	public static int SetRoundGimmick(RoundGimmickData roundGimmickData , Vector2 _st, Vector2 _ed)
	{
		// Gimmicks flagged as set before the round belong to SetRoundBeforeGimmick; this refuses
		// them with -1 so each gimmick has a single entry path.
		if (ExtendTrapDataClasses.GetParam (roundGimmickData.enemyTrapType).isRoundBeforeSet) {
			return -1;
		}
		int free = SerchFreeObj();
		if(free == -1){
			Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした");
			return free;
		}

		RingExObjList[free].SetExRoundGimmick(roundGimmickData);												//	特殊オブジェクトの登録
		// int.MaxValue turns keeps the gimmick for the whole round.
		ExtendTrapDataClasses.GetParam(roundGimmickData.enemyTrapType).SetAnimeIN(free,_st,_ed,int.MaxValue);// 	アニメの登録

		return free;
	}

	/// <summary>
	/// ラウンド開始前からラウンド中ずっと表示するギミックの登録
	/// アニメ：なし
	/// </summary>
	/// <param name="roundGimmickData">Round gimmick data.</param>
	public static int SetRoundBeforeGimmick(RoundGimmickData roundGimmickData, Vector2 _ed)
	{
		// The reverse of SetRoundGimmick: only gimmicks flagged as set before the round are
		// accepted, and they appear without animation.
		if ((ExtendTrapDataClasses.GetParam (roundGimmickData.enemyTrapType)).isRoundBeforeSet == false) {
			return -1;
		}
		int free = SerchFreeObj();
		if(free == -1){
			Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした");
			return free;
		}
		
		RingExObjList[free].SetExRoundGimmick(roundGimmickData);												//	特殊オブジェクトの登録
		ExtendTrapDataClasses.GetParam(roundGimmickData.enemyTrapType).SetNoAnimeIN(free,_ed,int.MaxValue);// 	アニメ無しの登録
		
		return free;
	}

	//----------------------------------------------
	//	指定IDの特殊オブジェクト取得
	//	※存在してない場合はnull
	//----------------------------------------------

	/// <summary>
	/// Gets the ex object.
	/// </summary>
	/// <returns>The ex object.</returns>
	/// <param name="_obj_id">_obj_id.</param>
	public static RingExObj GetExObj(int _obj_id)
	{
		// Idle slots read as absent (null); an id outside the list still throws.
		if(RingExObjList[_obj_id].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE){
			return null;
		}
		return RingExObjList[_obj_id];
	}

	//------------------------------
	//	リンクオブジェクトID取得
	//	☆type指定
	//------------------------------

	/// <summary>
	/// Gets the type object I.
	/// </summary>
	/// <returns>The type object I.</returns>
	/// <param name="_abltype">_abltype.</param>
	public static List<RingExObj> GetTypeObjID(EnemyTrapData.Type _abltype)
	{
		List<RingExObj> _retListId = GetActieExObjList();
		List<RingExObj> _retList = new List<RingExObj>();
		foreach(var _list in _retListId ){
			// Matches on base trap type, so variants sharing a base are returned together.
			if(ExtendTrapDataClasses.GetParam(_list.G_ObjType).baseTrapType == ExtendTrapDataClasses.GetParam(_abltype).baseTrapType) {
				_retList.Add(_list);
			}
		}
		return _retList;
	}

	/// <summary>
	/// Gets the pop no enemy object identifier.
	/// </summary>
	/// <returns>The pop no enemy object identifier.</returns>
	/// <param name="_optionValue">_option value.</param>
	public static int GetPopNoEnemyObjId(int _optionValue)
	{
		List<RingExObj> mRingExObj = GetAllExObjList();
		int needId = -1;
		foreach(var _obj in mRingExObj) {
			// Returns the entry id of the first object with pending pop-no-enemy turns on that
			// link, or -1 when none match.
			if(_obj.G_PopNoEnemyGimmickTurn > 0 && _obj.G_LinkSlotID == _optionValue) {
				needId = _obj.G_MyEntryID;
				break;
			}
		}
		return needId;
	}

	//-------------------------------------
	//	リンクオブジェクトのアニメーション状態チェック
	//-------------------------------------
	
	/// <summary>
	/// Chks the anime flag.
	/// </summary>
	/// <returns><c>true</c>, if anime flag was chked, <c>false</c> otherwise.</returns>
	/// <param name="_objid">_objid.</param>
	public static bool ChkAnimeFlag(int _objid)
	{
		return RingExObjList[_objid].G_AnimationF;
	}

	//-------------------------------------
	//	オブジェクトを削除
	//-------------------------------------
	
	/// <summary>
	/// Deletes the object.
	/// </summary>
	/// <param name="type">type.</param>
	/// <param name="position">position.</param>
	public static void DeleteObject(EnemyTrapData.Type type, Vector3 position)
	{
		// Deletes every object of that type within 10 units in the XY plane; z is ignored.
		RingExObjList.FindAll (aRingExObj => aRingExObj.G_ObjType == type && Vector2.Distance (aRingExObj.G_Position, position) < 10f).ForEach (aRingExObj => {
			aRingExObj.DeleteObject ();
		});
	}

	//----------------------------------------------
	//	特殊オブジェクトの登録
	//	アニメーション：OUTの場合
	//----------------------------------------------

	/// <summary>
	/// Sets the exobject on.
	/// </summary>
	/// <param name="_id">_id.</param>
	/// <param name="_abltype">_abltype.</param>
	/// <param name="_ed">_ed.</param>
	/// <param name="_turn">_turn.</param>
	public static int SetExObjOn(int _id,EnemyTrapData.Type _abltype,Vector2 _ed,int _turn = 4,int _isPopNoEnemyTurn = 0)
	{
		int _free = SerchFreeObj();
		if(_free == -1){
			Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした ID:"+_id+" type:"+_abltype);
			return _free;
		}

		var _a_obj = RingExObjList[_free];
		// The pop-no-enemy turn count is set before SetExObject, so SetExObject sees it while
		// registering.
		_a_obj.G_PopNoEnemyGimmickTurn = _isPopNoEnemyTurn;
		_a_obj.SetExObject(_abltype,_id);															//	特殊オブジェクトの登録
		ExtendTrapDataClasses.GetParam(_abltype).SetNoAnimeIN(_free,_ed,_turn);		// 	アニメの登録

		return _free;
	}

	/// <summary>
	/// Sets the PNI objects.
	/// </summary>
	/// <returns>The PN objects.</returns>
	public static int SetPniXObjIn()
	{
		int _free = SerchFreeObj();
		if(_free == -1){
			Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした");
		}else{
			RingExObjList[_free].SetPniXObject();													//	特殊オブジェクトの登録
			// Life flag is cleared after SetPniXObject and before the animation is registered.
			RingExObjList[_free].G_ObjLifeFlag = false;												//	フラグ設定
			RingExObjList[_free].SetNoAnimePniXIn();												// 	アニメの登録
		}

		return _free;
	}

	/// <summary>
	/// Reads one block per slot in list order, so the pool must have the same size and order as
	/// when the state was saved.
	/// </summary>
	public void LoadState(ByteStream readOnlyData)
	{
		for (int i = 0; i < RingExObjList.Count; i++)
		{
			RingExObjList[i].LoadState(readOnlyData);
		}
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		for (int i = 0; i < RingExObjList.Count; i++)
		{
			RingExObjList[i].SaveState(writeOnlyData);
		}
	}

	public string GetDumpedText()
	{
		System.Text.StringBuilder result = new System.Text.StringBuilder();
		// Slots whose type is None are left out of the dump.
		RingExObjList.FindAll(aRingExObj => aRingExObj.G_ObjType != EnemyTrapData.Type.None).ForEach(aRingExObj => {
			result.Append(aRingExObj.GetDumpedText()).Append("\n");
		});
		return result.ToString();
	}
}
