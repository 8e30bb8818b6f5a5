//-----------------------------------------
//	絆ボックス管理
//======================================
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static pool of the bond boxes (RingKizunaObj), kept like RingExObjManager keeps the trap
/// objects: a box's index in RingKizunaObjList is the id that Entry and SetKizunaObjIn hand back.
/// </summary>
public class RingKizunaObjManager : MonoBehaviour, ISerializableState
{
	private static RingKizunaObjManager _instance = null;
	public static List<RingKizunaObj> RingKizunaObjList = new List<RingKizunaObj>();

	/// <summary>
	/// 絆ボックス出現中: set while boxes enter, so the characters' draw order stays as it is.
	/// </summary>
	public static bool Priority_flg = false;

	public static RingKizunaObjManager Instance
	{
		get { return _instance; }
	}

	public static int KizunaObjCount
	{
		get { return RingKizunaObjList.Count; }
	}

	void Awake()
	{
		RingKizunaObjList = new List<RingKizunaObj>();
	}

	void Start()
	{
		if (_instance != null) return;
		_instance = this;
	}

	public static int Entry(RingKizunaObj _obj)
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
	public static int SetKizunaObjIn(int _slotNum, RingKizunaObj.KIZUNABOX_TYPE _type)
	{
		for (int ii = 0; ii < RingKizunaObjList.Count; ii++) {
			if (RingKizunaObjList[ii].G_ObjStatus == RingKizunaObj.KIZUNAOBJ_STS.IDLE) {
				RingKizunaObjList[ii].SetKizunaObject(_slotNum, _type);
				return ii;
			}
		}
		Debug.LogWarning("絆ボックスの登録に空きがありませんでした slot:" + _slotNum);
		return -1;
	}

	public static void KizunaObjResetPriorityCheckFlg()
	{
		RingKizunaObjList.ForEach(aObj => aObj.G_PriorityFinishFlg = false);
	}

	/// <summary>
	/// True once the box has been given its draw order (RingKizunaObj.SetPriority).
	/// </summary>
	public static bool KizunaObjPriorityCheck(int _objid)
	{
		return RingKizunaObjList[_objid].G_PriorityFinishFlg;
	}

	/// <summary>
	/// A place on the ring (logic random, the same on every client) that no character and no
	/// placed box covers, and on the Punishment X ring outside its X.
	/// </summary>
	public static Vector2 GetRandomKizunaObjPos(bool _pniX_F)
	{
		return GetRandomPos(_pniX_F, RingKizunaObjList.FindAll(aObj => aObj.G_SetPositionFlg).ConvertAll(aObj => (Vector2)aObj.G_Position));
	}

	public static void SetPosFlag(int _objid, bool _flag)
	{
		RingKizunaObjList[_objid].G_SetPositionFlg = _flag;
	}

	public static void StartKizunaObjInAnime(int _objid, Vector2 _pos, bool _isCoopMode)
	{
		RingKizunaObjList[_objid].SetAnimeKizunaBoxIN(_pos, _isCoopMode);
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

	public static List<RingKizunaObj> GetActiveRingKizunaObjList()
	{
		return RingKizunaObjList.FindAll(aObj => aObj.G_ObjStatus == RingKizunaObj.KIZUNAOBJ_STS.EXEC);
	}

	public void LoadState(ByteStream readOnlyData)
	{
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


	// 絆ボックスの出現位置: tries random places until one is free.
	const int TRY_MAX = 32;
	const float BOX_SPACE = 60f;

	internal static Vector2 GetRandomPos(bool _pniX_F, List<Vector2> _placed)
	{
		Vector2 pos = NikuMath.GetRandPosInRing();
		for (int tries = 0; tries < TRY_MAX; tries++) {
			if (IsFree(pos, _pniX_F, _placed)) {
				break;
			}
			pos = NikuMath.GetRandPosInRing();
		}
		return pos;
	}

	static bool IsFree(Vector2 _pos, bool _pniX_F, List<Vector2> _placed)
	{
		if (_pniX_F && NikuMath.ChkPniXHitRect(NIKU_DATA.PniXRect, _pos, BOX_SPACE)) {
			return false;
		}
		foreach (Vector2 aPos in _placed) {
			if (Vector2.Distance(aPos, _pos) < BOX_SPACE * 2f) {
				return false;
			}
		}
		foreach (ChrStatus aChr in RingStatus.Instance.ChrList) {
			if (aChr.chkUseChara() && !aChr.chkDeadChara() && Vector2.Distance(aChr.nowpos2, _pos) < aChr.sizeH + BOX_SPACE) {
				return false;
			}
		}
		return true;
	}
}
