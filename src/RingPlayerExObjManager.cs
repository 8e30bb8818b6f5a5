/*
 * Keeps a static pool of RingPlayerExObj gimmick objects for the player side, indexed by
 * registration order. Objects are added once with Entry and placed with SetupObject. SetExObjIn,
 * SetRoundGimmick and SetPniXObjIn then claim the lowest-index IDLE slot and start it, returning
 * that slot index as the handle that the query and reset methods take. Lookups filter the pool by
 * status: IDLE, EXEC without a running animation ("active"), or DELETE. Reset methods keep each
 * object registered, ClearResource empties the pool, and save and load walk the pool in index
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Niku.Models.Data;
using Valtetec.Models.Data;
using RoundGimmickData = Valtetec.Models.Data.RoundGimmickData;

/// <summary>
/// IS03ドレミコレクション収録コンテンツのプレイヤー用ギミック追加対応.
/// </summary>
public class RingPlayerExObjManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to reach Start; later instances leave it unchanged.
    /// </summary>
    static RingPlayerExObjManager _instance = null;

    /// <summary>
    /// Shared by every instance and replaced with an empty list by each Awake, so anything
    /// registered before another instance wakes is dropped. Indices into this list are the slot
    /// handles that every method below takes.
    /// </summary>
    public static List<RingPlayerExObj> RingPlayerExObjList = new List<RingPlayerExObj>();

    /// <summary>リングプレイヤー用ギミック追加. singletonアクセサ</summary>
    public static RingPlayerExObjManager Instance { get { return _instance; } }


    // 登録済みオブジェクトの数
    public static int ExObjCount
    {
        get { return RingPlayerExObjList.Count; }
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    void Awake()
    {
        // インスタンスやリストの準備
        RingPlayerExObjList = new List<RingPlayerExObj>();
    }

    // Use this for initialization
    void Start()
    {
        if (_instance != null) return;
        _instance = this;
    }


    // 特殊オブジェクトを登録する
    public static int Entry(RingPlayerExObj _obj)
    {
        // 同一要素チェック
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            // A repeat registration returns the slot the object already holds and adds nothing, so
            // one object never occupies two slots.
            if (RingPlayerExObjList[i] == _obj)
            {
                Debug.LogWarning("同じ特殊オブジェクトが登録済みです：" + i);
                return i;
            }
        }
        // 配列登録
        RingPlayerExObjList.Add(_obj);

        // New entries go to the end, so with three objects already registered the new one gets
        // slot 3.
        return RingPlayerExObjList.Count - 1;
    }
    public static void SetupObject(int _id, string _name, Transform _parent)
    {
        RingPlayerExObjList[_id].name = _name;
        RingPlayerExObjList[_id].transform.parent = _parent;
        RingPlayerExObjList[_id].transform.localPosition = Vector3.one;	// 何故かシーン移動で(0,0,0)になるので…

        RingPlayerExObjList[_id].transform.localScale = Vector3.one;
    }
    public static void ClearResource()
    {
        if (RingPlayerExObjList != null)
        {
            for (int i = 0; i < RingPlayerExObjList.Count; i++)
            {
                if (RingPlayerExObjList[i] != null)
                {
                    RingPlayerExObjList[i].Clear(false);
                }
            }
            // After this every index handed out by Entry is invalid until objects are registered
            // again.
            RingPlayerExObjList.Clear();
        }
    }

    /// <summary>
    /// Clears each object but keeps it registered, so slot indices stay valid; ClearResource also
    /// empties the list.
    /// </summary>
    public static void ResetAllObj()
    {
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            ResetExObj(i);
        }
    }

    /// <summary>
    /// _obj_id must be an existing slot; only the list itself is checked for null here.
    /// </summary>
    public static void ResetExObj(int _obj_id)
    {
        if (RingPlayerExObjList != null)
        {
			RingPlayerExObjList[_obj_id].Clear(false);
		}
    }

    /// <summary>貫通フラグリセット. カラだと思っていたら既に貫通状態で使われた物が残ってしまっていたりで不具合が起こる為.</summary>
    public static void ResetHitThroughFlg()
    {
        // Only active objects are reset; objects still animating or in another state keep their
        // flag.
        var exobjList = GetActiveExObjList();
        foreach ( RingPlayerExObj exobj in exobjList )
        {
            exobj.G_HitThroughFlg = false;
        }
    }

    // 空き領域を調べる
    private static int SearchFreeObj()
    {
        // Returns the lowest-index IDLE slot. The pool does not grow here, so -1 means every
        // registered object is in use.
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            if (RingPlayerExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE)
                return i;
        }
        return -1;
    }


    /// <summary>
    /// 登録されている全てのRingPlayerExObjのリストを取得する
    /// </summary>
    public static List<RingPlayerExObj> GetAllExObjList()
    {
        // A separate list, so callers can iterate it while the registry changes.
        var list = new List<RingPlayerExObj>();
        // リスト作る
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            list.Add(RingPlayerExObjList[i]);
        }

        return list;
    }

    public static List<RingPlayerExObj> GetActiveExObjList()
    {
        var list = new List<RingPlayerExObj>();
        // リスト作る
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
			// EXEC objects whose animation is still running are left out, so callers acting on
			// this list skip objects that are still animating.
			if (RingPlayerExObjList[i].G_ObjStatus==RingExObj.EXOBJ_STS.EXEC && RingPlayerExObjList[i].G_AnimationF==false)
            {
                list.Add(RingPlayerExObjList[i]);
            }
        }

        return list;
    }

    public static List<RingPlayerExObj> GetIdleExObjList()
    {
        var list = new List<RingPlayerExObj>();
        // リスト作る
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            if (RingPlayerExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE)
            {
                list.Add(RingPlayerExObjList[i]);
            }
        }

        return list;
    }

    public static List<RingPlayerExObj> GetDeleteExObjList()
    {
        var list = new List<RingPlayerExObj>();
        // リスト作る
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            if (RingPlayerExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.DELETE)
            {
                list.Add(RingPlayerExObjList[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// リンクオブジェクトが存在しているのかをチェックします.
    /// </summary>
    /// <param name="_id">リンクオブジェクトを検索するキー.</param>
    /// <returns>true:リンクオブジェクトが存在している false:リンクオブジェクトがない.</returns>
    public static bool ChkLinkObject(int _id)
    {
        bool chkflg = false;
        for (int i = 0; i < RingPlayerExObjList.Count; i++)
        {
            // オブジェクトが生成されていない状態なら処理を行わない
            if (RingPlayerExObjList[i].G_ObjStatus == RingExObj.EXOBJ_STS.IDLE)
                continue;
            // Any non-IDLE status counts, including animating and DELETE objects, which is wider
            // than GetActiveExObjList.
            if (RingPlayerExObjList[i].G_LinkSlotID == _id)
            {
                chkflg = true;
                break;
            }
        }
        return chkflg;
    }

    /// <summary>
    /// 弾いた皿をスロ-ITEM(ID-14) 攻撃UP-ITEM(ID-13)にした場合に
    /// 取らせない回避行動時に使用.
    /// </summary>
    /// <param name="_id"></param>
    public static void EraseLinkObject(int _id)
    {
		// Only active objects are erased; an object with the same link ID that is still animating
		// is left alone.
		var list = GetActiveExObjList();
		for ( int i=0 ; i < list.Count ; i++ ){
			if ( list[i].G_LinkSlotID==_id ){
				list[i].DeleteObject();
			}
		}
    }

    public static int ChkLinkSlotID(int _obj_id)
    {
        // Returns 0 for a null list or an index outside 0..Count-1, the same value as a slot whose
        // link ID is 0.
        if (RingPlayerExObjList != null && RingPlayerExObjList.Count > _obj_id && _obj_id >= 0)
            return RingPlayerExObjList[_obj_id].G_LinkSlotID;
        else
        {
            return 0;
        }
    }

    // オブジェクトのイン処理
    public static int SetExObjIn(int _id, EnemyTrapData.Type _abltype, Vector2 _st, Vector2 _ed, int _turn = 4)
    {
        // IDの検索
        int rid = SearchFreeObj();
        // -1 is returned with a warning when no slot is IDLE; callers must check it before using
        // the index.
        if (rid == -1)
        {
            Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした ID:" + _id + " type:" + _abltype);
            return rid;
        }
        // オブジェクトの生成準備

		RingPlayerExObjList[rid].SetExObject(_abltype, _id );
        // 初期パラメータの設定
		ExtendTrapDataClasses.GetParam(_abltype).SetAnimeIN(rid, _st, _ed, _turn );

        // The object is set up before its type's parameter class applies the in-animation to the
        // same slot index. That index is what GetExObj, ChkAnimeFlag and ResetExObj take.
        return rid;
    }

    // オブジェクトのイン処理
    public static int SetRoundGimmick(RoundGimmickData roundGimmickData, Vector2 _st, Vector2 _ed)
    {
        // IDの検索
        int rid = SearchFreeObj();
        if (rid == -1)
        {
            Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした");
            return rid;
        }
        // オブジェクトの生成準備

		RingPlayerExObjList[rid].SetExRoundGimmick(roundGimmickData);
		// Passes int.MaxValue where SetExObjIn defaults _turn to 4, and takes the trap type from
		// the round gimmick data.
		ExtendTrapDataClasses.GetParam(roundGimmickData.enemyTrapType).SetAnimeIN(rid, _st, _ed, int.MaxValue );

        return rid;
    }

	public static RingPlayerExObj GetExObj(int _obj_id)
    {
        // IDLE slots give null, so a handle to a released slot reads as absent.
        if (RingPlayerExObjList[_obj_id].G_ObjStatus != RingExObj.EXOBJ_STS.IDLE)
        {
			return RingPlayerExObjList[_obj_id];
		}

		return null;
    }

   
	public static List<RingPlayerExObj> GetTypeObjID( EnemyTrapData.Type _abltype ){
		var list = GetActiveExObjList();
		var rlist = new List<RingPlayerExObj>();
		foreach ( RingPlayerExObj o in list ){
			// Matches by baseTrapType, so every active object whose type shares a base type with
			// _abltype is returned.
			if ( ExtendTrapDataClasses.GetParam( o.G_ObjType ).baseTrapType == ExtendTrapDataClasses.GetParam( _abltype ).baseTrapType ) rlist.Add( o );
		}
		return rlist;
	}


    public static bool ChkAnimeFlag(int _objid)
    {
        return RingPlayerExObjList[_objid].G_AnimationF;
    }

    //不要になったオブジェクトを放出する
    /// <summary>
    /// 丸オブジェクトと距離10.0f未満かつ一致するタイプが存在すれば削除する.
    /// </summary>
    /// <param name="type">オブジェクトタイプ.</param>
    /// <param name="position">丸オブジェクトのポジション.</param>
    public static void DeleteObject(
        EnemyTrapData.Type type
        , Vector3 position
    )
    {
        // Unlike the other lookups, this checks every registered object whatever its status and
        // matches the exact type, not the base type. The z of position is dropped by the Vector2
        // conversion. An object 6 right and 8 up is at distance 10 and is kept, because the test
        // is strictly less than 10. FindAll collects all matches before any DeleteObject runs.
        RingPlayerExObjList.FindAll(
            (aRingPlayerExObj) => {
                return
                    aRingPlayerExObj.G_ObjType == type
                    && Vector2.Distance(aRingPlayerExObj.G_Position, position) < 10.0f
                ;
            }
        ).ForEach(
            (aRingPlayerExObj) => {
                aRingPlayerExObj.DeleteObject();
            }
        );
    }

    /// <summary>
    /// PniXのオブジェクトを設置.
    /// 現在返さないと不要な処理が走る際の処理.
    /// </summary>
    public static int SetPniXObjIn()
    {
        // IDの検索
        int rid = SearchFreeObj();
        if (rid == -1)
        {
            Debug.LogWarning("特殊オブジェクトの登録に空きがありませんでした");
        }
        else 
        {
            RingPlayerExObjList[rid].SetPniXObject();
            RingPlayerExObjList[rid].G_ObjLifeFlag = false;
            // Unlike SetExObjIn, no in-animation parameters are applied and the object enters
            // directly.
            RingPlayerExObjList[rid].SetNoAnimePniXIn();
        }
        return rid;
    }

    /// <summary>
    /// ゲーム開始前のここで.
    /// </summary>
    /// <param name="readOnlyData"></param>
    public void LoadState( ByteStream readOnlyData )
    {
        // Objects read in registry order, and this loop stores no count of its own, so the
        // registry must hold the same objects in the same order as when SaveState wrote the
        // stream.
        for ( int i = 0 ; i < RingPlayerExObjList.Count ; i ++ )
        {
            RingPlayerExObjList[ i ].LoadState( readOnlyData );
        }
    }

    public void SaveState( ByteStream writeOnlyData )
    {
        for ( int i = 0 ; i < RingPlayerExObjList.Count ; i ++ )
        {
            RingPlayerExObjList[ i ].SaveState( writeOnlyData );
        }
    }

    public string GetDumpedText()
    {
        var result = new StringBuilder();
        // Objects with type None are skipped; each other object adds its text followed by a
        // newline.
        RingPlayerExObjList
        .FindAll(
            aRingPlayerExObj => aRingPlayerExObj.G_ObjType != EnemyTrapData.Type.None
        )
        .ForEach(
            aRingPlayerExObj => {
                result.Append( aRingPlayerExObj.GetDumpedText() ).Append( "\n" );
            }
        );
        return result.ToString();
    }
}
