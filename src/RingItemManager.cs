/*
 * Holds a static pool of item objects and spawns items by handing a request to the first inactive
 * pooled item. Items join the pool through Entry, and SetupObject then parents and initialises
 * each one. ThrowInItem, DropItem and SetItem each start a different entry motion on a free item.
 * The query methods decide which active items can be picked up at a given position. When every
 * pooled item is active, a spawn request does nothing and gives no warning.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アイテムオブジェクトを管理するクラス。
/// </summary>
public class RingItemManager : MonoBehaviour
{
  const float THROW_IN_SPEED = 1.5f;                                 // アイテム登場時の移動スピード
	const float THROW_IN_HEIGHT = 300.0f;                              // アイテム登場時の高さ
	const float THROW_IN_SCALE  = 1.0f;                                // アイテム登場時の拡大率
	const float THROW_IN_ANGLE  = 720.0f;                              // アイテム登場時の回転角度

	/// <summary>
	/// Null until Awake creates it, so every static method here needs Awake to have run first.
	/// </summary>
	internal static List<RingItem> RingItemList = null;			       // アイテムオブジェクトの配列

	//==========================================================================
	//   外部から参照するプロパティ群
	//==========================================================================

	/// <summary>
	/// アイテムの個数
	/// </summary>
	public static int ItemCount
	{
		get
		{
			return RingItemList.Count;
		}
	}



	/// <summary>
	/// イニシャライズ
	/// </summary>
	void Awake()
	{
		RingItemList = new List<RingItem>();
		// Reset together with the pool, so each new manager repeats the one-time type setup in
		// SetupObject.
		IsWarmupTextureAssetDone = false;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start ()
	{
	}

  /// <summary>
	/// 更新
	/// </summary>
	void Update ()
	{
	
	}

	/// <summary>
	/// リングアイテムクラスのエントリー（プールに追加する）
	/// </summary>
	/// <returns> リングアイテムクラスのエントリーID
	///         リンク反映用
	///         </returns>
	/// <param name="_obj">エントリーするインスタンス</param>
	public static shielded_int Entry(RingItem _obj)
	{
		// Registering the same instance twice logs a warning and returns the existing index
		// instead of adding a duplicate.
		for(int ii=0;ii<RingItemList.Count;ii++){
			if(RingItemList[ii] == _obj){
				Debug.LogWarning("同じリングアイテムが登録済みです："+ii);
				return (shielded_int)ii;
			}
		}

		RingItemList.Add(_obj);

		// Like the duplicate case, this returns the item's index in the pool.
		return (shielded_int)(RingItemList.Count - 1);
	}

	static bool IsWarmupTextureAssetDone = false;

	/// <summary>
	/// オブジェクトのセットアップ
	/// </summary>
	/// <param name="_id">_id セットするオブジェクト</param>
	/// <param name="_name">_name 設定する名前</param>
	/// <param name="_parent">_parent 親オブジェクトのTransform</param>
	public static void SetupObject(int _id,string _name,Transform _parent)
	{
		RingItem _ringItem = RingItemList[_id];
		_ringItem.name = _name;
		_ringItem.transform.parent = _parent;
		// The item starts at local position (1,1,1) under its parent, not at the origin.
		_ringItem.transform.localPosition = Vector3.one;
		_ringItem.transform.localScale = Vector3.one;

		// Only the first item set up after Awake goes through this step. It is given each of these
		// ten types in turn and keeps GYUDON, the last one set.
		if (IsWarmupTextureAssetDone == false)
		{
			IsWarmupTextureAssetDone = true;
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.SPEED_UP);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.POWER_UP_L);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.POWER_UP);

			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.NINNIKU_L);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.NINNIKU_M);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.NINNIKU_S);

			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI);
			_ringItem.SetItemType(NIKU_ENUMS.ITEM_TYPE.GYUDON);
		}
	}

	/// <summary>
	/// プレイヤーの人参に向かってアイテムを移動させる
	/// </summary>
	/// <param name="_itemType">移動させたいアイテムのアイテムタイプ</param>
	public static void ThrowInItem
	(
		NIKU_ENUMS.ITEM_TYPE _itemType,
		Vector3 _toPos,
		bool noBattleLog = false
	)
	{
		Vector3 _fromPos;
		// Items come in from the side opposite the target. Example: a target with x = 120 starts
		// at (-500,-160), while x = 0 or less starts at (500,-160).
		if (_toPos.x > 0)
		{
			_fromPos = new Vector3(-500.0f, -160.0f, 0.0f);
		}
		else
		{
			_fromPos = new Vector3(500.0f, -160.0f, 0.0f);
		}

		ThrowInItem 
		(
			_itemType,
		  _fromPos,
		  _toPos,
		  noBattleLog
		);
	}

	
	/// <summary>
	/// プレイヤーの人参に向かってアイテムを移動させる
	/// </summary>
	/// <param name="_itemType">移動させたいアイテムのアイテムタイプ</param>
	public static void ThrowInItem
	(
		NIKU_ENUMS.ITEM_TYPE _itemType,
		Vector3 _fromPos,
		Vector3 _toPos,
		bool noBattleLog = false
  )
	{
		for (int ii = 0; ii < RingItemList.Count; ++ii)
		{
		  if (RingItemList [ii].IsActive == true)
		  {
		    continue;
		  }
		  
			// Only the first inactive item is used. The spin angle is passed as negative 720, and
			// the start and end scale come from Vector3.one and THROW_IN_SCALE.
			RingItemList[ii].MoveIn(_itemType, _fromPos, _toPos, Vector3.one, Vector3.zero, THROW_IN_SPEED, THROW_IN_HEIGHT, THROW_IN_SCALE, -THROW_IN_ANGLE, noBattleLog);
		  break;
		}
	}

	/// <summary>
	/// 指定したアイテムを敵から離して配置する
	/// </summary>
	/// <param name="_itemType">アイテムのタイプ</param>
	/// <param name="_toPos">位置</param>
	public static void DropItem
	(
		NIKU_ENUMS.ITEM_TYPE _itemType,
		Vector3 _toPos
	)
	{
		for (int ii = 0; ii < RingItemList.Count; ++ii)
		{
			if (RingItemList [ii].IsActive)
			{
				continue;
			}
		
			// Same first-free-item rule as ThrowInItem, with a fixed drop value of 400.
			RingItemList [ii].Drop (_itemType, _toPos, 400f);
			break;
		}
	}
	/// <summary>
	/// 指定したアイテムを配置する
	/// </summary>
	/// <param name="_itemType">アイテムのタイプ</param>
	/// <param name="_toPos">位置</param>
	public static void SetItem
	(
		NIKU_ENUMS.ITEM_TYPE _itemType,
		Vector3 _toPos
	)
	{
		for (int ii = 0; ii < RingItemList.Count; ++ii)
		{
			if (RingItemList [ii].IsActive)
			{
				continue;
			}
			RingItemList[ii].SetItem(_itemType, _toPos);
			break;
		}
	}

	#region public
	/// <summary>
	/// 取得可能なアイテムを選択しているかどうか
	/// _charaPos 　プレイヤーの位置
	/// _charaRadius 　プレイヤーの当たり判定の大きさ
	/// </summary>
	public static bool HasCanCatchItem(Vector2 _charaPos, float _charaRadius)
	{
		for (int i = 0; i < RingItemList.Count; ++i) 
		{
			// An item is catchable only while it is active, not playing an animation and not being
			// knocked away, and it must overlap the player's hit area.
			if(RingItemList [i].IsActive == false) continue; //		演出中
			if(RingItemList [i].IsPlaying) continue; //		演出中
			if(RingItemList [i].IsDrop) continue; //		飛ばされ中

			if (NikuMath.ChkHitRect (_charaPos, _charaRadius, new Vector2 (RingItemList [i].Position.x, RingItemList [i].Position.y), RingItemList [i].HitRadius)) { 
				return true; //  当たりを見てたら取れる者として選択
			}
		}
		return false;
	}
	
	public static bool CheckThrowItem()
	{
 		for (int i = 0; i < RingItemList.Count; ++i) 
		{
			// True while any active item is still in its movement phase.
			if(RingItemList[i].IsActive && RingItemList[i].IsMovement)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 取得可能なアイテムリストを返す
	/// _charaPos 　プレイヤーの位置
	/// _charaRadius 　プレイヤーの当たり判定の大きさ
	/// </summary>
	public static List<RingItem> GetCanCatchItemList(Vector2 _charaPos, float _charaRadius)
	{
		List<RingItem> hitItems = new List<RingItem> ();
		for (int i = 0; i < RingItemList.Count; ++i) 
		{
			if(RingItemList [i].IsActive == false) continue; //		演出中
			if(RingItemList [i].IsPlaying) continue; //		演出中
			if(RingItemList [i].IsDrop) continue; //		飛ばされ中
				
			if(NikuMath.ChkHitRect(_charaPos,_charaRadius,new Vector2 (RingItemList[i].Position.x, RingItemList[i].Position.y), RingItemList[i].HitRadius)){
				hitItems.Add (RingItemList[i]);	//	当たりを見てたら取れる者として選択
			}
		}
		return hitItems;
	}
	
	/// <summary>
	/// 出現しているアイテムリストを返す
	/// </summary>
	public static List<RingItem> GetActiveItemList()
	{
		List<RingItem> _nowItems = new List<RingItem> ();
		for(int ii = 0; ii < RingItemList.Count; ++ii) 
		{
			if (RingItemList[ii].IsActive == true) 
			{				
				_nowItems.Add (RingItemList[ii]);	//アイテムが出現しているならリストに入れる
			}
		}
		return _nowItems;
	}
	#endregion
	

	/// <summary>
	/// Catch the item.
	/// </summary>
	/// <param name="_id">アイテムID</param>
	public static void CatchItem(int _id)
	{
		for (int ii = 0; ii < RingItemList.Count; ii++) {
			// Matches the item's ID property, not its index in the pool, and plays the catch
			// animation on every item with that ID.
			if (RingItemList [ii].ID == _id) 
			{
				RingItemList [ii].PlayCatchedAnime();
			}
		}
	}
	
	/// <summary>
	/// リソースのクリア
	/// </summary>
	public static void ClearResorce()
	{
		if(RingItemList != null){
			for(int ii=0;ii<RingItemList.Count;ii++){
				RingItemList[ii].Clear(false);
			}

			// After this the pool is empty, so items must go through Entry again before anything
			// can spawn.
			RingItemList.Clear();
		}
	}
	/// <summary>
	/// 全てのアイテムをクリアする
	/// </summary>
	public static void ResetAllItem()
	{
		for(int ii=0;ii<RingItemList.Count;ii++){
			ResetItem(ii);
		}
	}
	
	/// <summary>
	/// 指定したアイテムをクリアする
	/// </summary>
	/// <param name="_obj_id">_obj_id クリアするアイテムのインデックス</param>
	public static void ResetItem(int _obj_id)
	{
		// An index at or beyond the pool size is ignored.
		if(RingItemList.Count> _obj_id){
			RingItemList[_obj_id].Clear(false);
		}
	}

	/// <summary>
	/// アイテムの非表示
	/// </summary>
	public static void ResetAll()
	{
		for(int ii=0;ii<RingItemList.Count;ii++){
			RingItemList[ii].Clear(false);
		}
	}

	/// <summary>
	/// アイテムの解放
	/// </summary>
	public static void ReleaseAll()
	{
		// Empties the pool without calling Clear on the items, unlike ClearResorce.
		RingItemList.Clear();
	}
}
