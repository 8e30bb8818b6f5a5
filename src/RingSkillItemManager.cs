/*
 * Keeps a static pool of SkillItem objects and uses the first inactive one whenever an item is
 * thrown in, popped up or stolen. Items register once through Entry and are placed with
 * SetupObject. The query methods scan active items for ones that are playing, moving or within
 * catch range of a character. Reset methods clear each item but keep it registered, while
 * ClearResorce and ReleaseAll empty the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class RingSkillItemManager : MonoBehaviour
{
	/// <summary>
	/// Motion settings passed to MoveIn by ThrowInItem; PopUpItem also uses THROW_IN_HEIGHT, and
	/// the sign of the spin angle is chosen per side.
	/// </summary>
	private const float THROW_IN_SPEED = 1.5f;
	private const float THROW_IN_HEIGHT = 300;
	private const float THROW_IN_SCALE = 1f;
	private const float THROW_IN_ANGLE = 720;
	/// <summary>
	/// Replaced with an empty list by each Awake; every method here assumes it has been created.
	/// </summary>
	internal static List<SkillItem> SkillItemList;

	public static int ItemCount{ get { return SkillItemList.Count; } }

    void Awake()
	{
		SkillItemList = new List<SkillItem>();
	}
	
	void Start () 
	{
	
	}
	
	void Update () 
	{

	}

	public static int Entry(SkillItem _obj)
	{
		for (int i = 0; i < SkillItemList.Count; i++) // 同一要素チェック
		{
			// A repeat registration returns the existing index and adds nothing.
			if (SkillItemList[i] == _obj)
			{
				Debug.LogWarning("同じ必殺玉アイテムが登録済みです：" + i);
				return i;
			}
		}
		SkillItemList.Add(_obj);

		return SkillItemList.Count;
	}

	public static void SetupObject(int _id, string _name, Transform _parent )
	{
		SkillItemList[_id].name = _name;
		SkillItemList[_id].transform.parent = _parent;
		SkillItemList[_id].transform.localPosition = Vector3.one;
		SkillItemList[_id].transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 入場アイテム処理
	/// </summary>
	public static void ThrowInItem( Vector3 _toPos )
	{
		for(int i=0; i < SkillItemList.Count ; i++){
			if ( SkillItemList[i].IsActive==false )
			{
				// Items enter from the side opposite the target. For x > 0 they start at
				// (-500,-160) with -720 degrees; otherwise they start at (500,-160) with +720, so
				// a target at x = 0 comes from the right.
				if ( _toPos.x>0 ) SkillItemList[i].MoveIn( new Vector3(-500,-160,0), _toPos, Vector3.one, Vector3.zero, THROW_IN_SPEED, THROW_IN_HEIGHT ,THROW_IN_SCALE, -THROW_IN_ANGLE );
				else SkillItemList[i].MoveIn( new Vector3(500,-160,0), _toPos, Vector3.one, Vector3.zero, THROW_IN_SPEED, THROW_IN_HEIGHT ,THROW_IN_SCALE, THROW_IN_ANGLE );
				// One item per call; if no item is inactive, the call does nothing.
				break;
			}
		}
	}

	public static void PopUpItem( Vector3 _toPos )
	{
		for(int i=0; i < SkillItemList.Count ; i++){
			if ( SkillItemList[i].IsActive==false )
			{
				SkillItemList[i].PopUp( _toPos, THROW_IN_HEIGHT);
				break;
			}
		}
	}

	public enum ANIMEPAT{
		DROP = 0,
		MOVE,
		CNT,
	}
	/// <summary>
	/// DROP uses only _srcid and MOVE uses both IDs. Any other pattern, such as CNT, leaves the
	/// loop without using an item and returns -1, as does a pool with no inactive item.
	/// </summary>
	public static int StealItem( ANIMEPAT _anmpat, int _srcid=-1, int _dstid=-1 )
	{
		for(int i=0; i < SkillItemList.Count ; i++){
			if ( SkillItemList[i].IsActive==false )
			{
				if ( _anmpat==ANIMEPAT.DROP ) SkillItemList[i].SetDropItem( _srcid );
				else if ( _anmpat==ANIMEPAT.MOVE ) SkillItemList[i].SetMoveItem( _srcid, _dstid );
				else break;
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// 奪い取られているアイテムがあるかを調べます<br>
	/// （拾ったものをキープするため）
	/// </summary>
	/// <returns>奪われているアイテムがあればtrue</returns>
	public static bool CheckStealItem()
	{
		for(int i=0; i < SkillItemList.Count ; i++ )
		{
			if ( SkillItemList[i].IsActive == false )
				continue;
			
			// Returns at the first active item that reports IsPlaying.
			if ( SkillItemList[i].IsPlaying )
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// アイテムを獲得する処理
	/// </summary>
	public static bool HasCanCatchItem(Vector2 _charaPos, float _charaRadius)
	{
		for(int i=0; i < SkillItemList.Count ; i++)
		{
			if ( SkillItemList[i].IsActive == false )
				continue;
			
			if ( SkillItemList[i].IsPlaying == false )
			{
				// Only active items that are not playing can be caught, and the item's z is
				// dropped for the hit test. This returns at the first hit, while
				// GetCanCatchItemList collects every hit.
				if ( NikuMath.ChkHitRect(_charaPos, _charaRadius
				                         , new Vector2(SkillItemList[i].Position.x, SkillItemList[i].Position.y), SkillItemList[i].HitRadius) == true )
				{
					return true;
				}
			}
		}
		return false;
	}

	public static bool CheckThrowItem()
	{
		for(int i=0; i < SkillItemList.Count ; i++)
		{
			if ( SkillItemList[i].IsActive == false )
				continue;

			if ( SkillItemList[i].IsMovement )
			{
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// アイテムを獲得する処理
	/// </summary>
	public static List<SkillItem> GetCanCatchItemList(Vector2 _charaPos, float _charaRadius)
	{
		List<SkillItem> list = new List<SkillItem>();
		for(int i=0; i < SkillItemList.Count ; i++)
		{
			if ( SkillItemList[i].IsActive == false )
				continue;
			
			if ( SkillItemList[i].IsPlaying == false )
			{
				if ( NikuMath.ChkHitRect(_charaPos, _charaRadius
				                         , new Vector2(SkillItemList[i].Position.x, SkillItemList[i].Position.y), SkillItemList[i].HitRadius) == true )
				{
					list.Add(SkillItemList[i]);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// アイテムを獲得する処理
	/// </summary>
	public static List<SkillItem> GetActiveItemList()
	{
		List<SkillItem> list = new List<SkillItem>();
		for(int i=0; i < SkillItemList.Count ; i++)
		{
			if ( SkillItemList[i].IsActive == true )
			{
				list.Add(SkillItemList[i]);
			}
		}
		return list;
	}

	/// <summary>
	/// アイテムを獲得アニメを実行
	/// </summary>
	public static void CatchItem(int _id)
	{
		for(int i=0; i < SkillItemList.Count ; i++)
		{
			// Matches SkillItem.ID, not the list index, and plays the animation on every item with
			// that ID.
			if ( SkillItemList[i].ID == _id ) SkillItemList[i].PlayCatchedAnime();
		}
	}

	/// <summary>
	/// Clears each item, then empties the pool; ReleaseAll empties it without calling Clear.
	/// </summary>
	public static void ClearResorce()
	{
		if (SkillItemList != null) {
			for ( int i = 0; i < SkillItemList.Count; i++  ){
				SkillItemList[i].Clear(false);
			}
			SkillItemList.Clear();
		}
	}

	/// <summary>
	/// ResetAllItem and ResetAll both clear every item and keep it registered.
	/// </summary>
	public static void ResetAllItem(){
		for ( int i = 0; i < SkillItemList.Count; i++  ){
			ResetItem(i);
		}
	}
	public static void ResetItem( int _obj_id ){
		// Indices at or past Count are ignored.
		if ( SkillItemList.Count > _obj_id ){
			SkillItemList[_obj_id].Clear(false);
		}
	}

	/// <summary>
	/// 全てのアイテムをリセットします.
	/// </summary>
	public static void ResetAll()
	{
		for (int i = 0; i < SkillItemList.Count; i++)
		{
            SkillItemList[i].Clear(false);
		}
	}

	/// <summary>
	/// スキルアイテムリストを解放する.
	/// </summary>
	public static void ReleaseAll()
	{
		SkillItemList.Clear();
	}
}
