//-----------------------------------------
//	絆ボックス管理(PVP)
//======================================
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static pool of the PvP bond boxes (RingKizunaObjPvP), as RingKizunaObjManager keeps the PvE
/// ones; a box's index in RingKizunaObjList is its id.
/// </summary>
public class RingKizunaObjManagerPvP : MonoBehaviour, ISerializableState
{
	/// <summary>
	/// Only the first manager to run Start becomes Instance; a later one leaves it unchanged.
	/// </summary>
	private static RingKizunaObjManagerPvP _instance = null;
	/// <summary>
	/// A box's id is its index here, and nothing here removes entries, so ids stay valid until
	/// Awake replaces the list with an empty one and every earlier registration is lost.
	/// </summary>
	public static List<RingKizunaObjPvP> RingKizunaObjList = new List<RingKizunaObjPvP>();

	/// <summary>
	/// 絆ボックス出現中: set while a box enters, so the characters' draw order stays as it is.
	/// </summary>
	public static bool Priority_flg = false;

	public static RingKizunaObjManagerPvP Instance
	{
		get { return _instance; }
	}

	public static int KizunaObjCount
	{
		get { return RingKizunaObjList.Count; }
	}

	void Awake()
	{
		RingKizunaObjList = new List<RingKizunaObjPvP>();
	}

	void Start()
	{
		if (_instance != null) return;
		_instance = this;
	}

	/// <summary>
	/// A box already in the list keeps its id with a warning; a new one is appended and gets the
	/// last index, so the third new box gets id 2.
	/// </summary>
	public static int Entry(RingKizunaObjPvP _obj)
	{
		for (int ii = 0; ii < RingKizunaObjList.Count; ii++) {
			if (RingKizunaObjList[ii] == _obj) {
				Debug.LogWarning("同じ絆ボックスが登録済みです：" + ii);
				return ii;
			}
		}
		RingKizunaObjList.Add(_obj);
		return (RingKizunaObjList.Count - 1);
	}

	public static void SetupObject(int _id, string _name, Transform _parent)
	{
		RingKizunaObjList[_id].name = _name;
		RingKizunaObjList[_id].transform.parent = _parent;
		// Places the box at local (1, 1, 1) with unit scale under the new parent.
		RingKizunaObjList[_id].transform.localPosition = Vector3.one;
		RingKizunaObjList[_id].transform.localScale = Vector3.one;
	}

	public static void ResetAllObj()
	{
		for (int ii = 0; ii < RingKizunaObjList.Count; ii++) {
			RingKizunaObjList[ii].Clear(false);
		}
	}

	/// <summary>
	/// The first idle box takes the slot's box; -1 when every box is in use.
	/// </summary>
	public static int SetKizunaObjIn(int _slotNum, RingKizunaObjPvP.KIZUNABOX_TYPE _type)
	{
		// Scans in id order, so the lowest idle id is taken first.
		for (int ii = 0; ii < RingKizunaObjList.Count; ii++) {
			if (RingKizunaObjList[ii].G_ObjStatus == RingKizunaObjPvP.KIZUNAOBJ_STS.IDLE) {
				RingKizunaObjList[ii].SetKizunaObject(_slotNum, _type);
				return ii;
			}
		}
		Debug.LogWarning("絆ボックスの登録に空きがありませんでした slot:" + _slotNum);
		return -1;
	}

	public static void KizunaObjResetPriorityCheckFlg()
	{
		// Clearing the flags makes KizunaObjPriorityCheck report false for every box until
		// something sets them again.
		RingKizunaObjList.ForEach(aObj => aObj.G_PriorityFinishFlg = false);
	}

	public static bool KizunaObjPriorityCheck(int _objid)
	{
		return RingKizunaObjList[_objid].G_PriorityFinishFlg;
	}

	public static Vector2 GetRandomKizunaObjPos(bool _pniX_F)
	{
		// Reuses the PvE placement search, so its spacing and try count apply here too; only boxes
		// whose G_SetPositionFlg was set through SetPosFlag count as placed and are kept clear of.
		return RingKizunaObjManager.GetRandomPos(_pniX_F, RingKizunaObjList.FindAll(aObj => aObj.G_SetPositionFlg).ConvertAll(aObj => (Vector2)aObj.G_Position));
	}

	public static void SetPosFlag(int _objid, bool _flag)
	{
		RingKizunaObjList[_objid].G_SetPositionFlg = _flag;
	}

	public static void StartKizunaObjInAnime(int _objid, Vector2 _pos, bool _isCoopMode)
	{
		RingKizunaObjList[_objid].SetAnimeKizunaBoxIN(_pos, _isCoopMode);
	}

	public static void StartKizunaObjOpenAnime(int _objid)
	{
		RingKizunaObjList[_objid].SetAnimeKizunaBoxOpen();
	}

	public static List<RingKizunaObjPvP.KIZUNA_INFO> GetKizunaBoxItemInfo(int _objid)
	{
		return RingKizunaObjList[_objid].GetKizunaBoxItemInfo();
	}

	public static void KizunaObjClear(int _objid)
	{
		RingKizunaObjList[_objid].SetKizunaBoxClear();
	}

	public static bool ChkAnimeFlag(int _objid)
	{
		return RingKizunaObjList[_objid].G_AnimationF;
	}

	/// <summary>
	/// True while any box is still animating.
	/// </summary>
	public static bool ChkAllAnimeFlag()
	{
		return RingKizunaObjList.Exists(aObj => aObj.G_AnimationF);
	}

	public static List<RingKizunaObjPvP> GetActiveRingKizunaObjList()
	{
		// Returns a new list, so changing it does not change the pool.
		return RingKizunaObjList.FindAll(aObj => aObj.G_ObjStatus == RingKizunaObjPvP.KIZUNAOBJ_STS.EXEC);
	}

	public void LoadState(ByteStream readOnlyData)
	{
		// Boxes read their state in id order, matching SaveState, so the saving and loading pools
		// must hold the same boxes in the same order for the stream to line up.
		for (int i = 0; i < RingKizunaObjList.Count; i++) {
			RingKizunaObjList[i].LoadState(readOnlyData);
		}
	}

	public void SaveState(ByteStream writeOnlyData)
	{
		for (int i = 0; i < RingKizunaObjList.Count; i++) {
			RingKizunaObjList[i].SaveState(writeOnlyData);
		}
	}
}
