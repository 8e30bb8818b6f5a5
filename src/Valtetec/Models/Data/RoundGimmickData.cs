/*
 * Represents one round gimmick type and its turn-based action schedule taken from
 * RoundGimmickActionData. turnActionDict indexes that gimmick's actions by turn, and
 * GetActionByRoundTurn maps a round turn onto the schedule as a repeating cycle.
 * GetStateByRoundTurn looks back through the cycle for the latest real action, and
 * GetTurnToNextAction scans forward with it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Valtetec.Models;
using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public class RoundGimmickData : RoundGimmickDataGenerated
	{		
		public RoundGimmickData()
		{
		}
		public RoundGimmickData ( int id, int type)
		{
			this.id = id;
			this.type = type;
		}
		public static void SetDataList( List<RoundGimmickData> dataList )
		{
			MasterDataManager.instance.SetDataListById( dataList );
		}

		public static List<RoundGimmickData> GetDataList()
		{
			return MasterDataManager.instance.GetIdDataList<RoundGimmickData>();
		}

		public static RoundGimmickData GetDataById( int id )
		{
			return MasterDataManager.instance.GetDataById<RoundGimmickData>( id );
		}
		public Type typeEnum
		{
			get { return ( Type ) this.type; }
		}

		public EnemyTrapData.Type enemyTrapType
		{
			// Resolved through the Type enum's GetParam table on each read.
			get { return this.typeEnum.GetParam().enemyTrapType; }
		}

		public List<RoundGimmickActionData> actionList
		{
			// Fetched from master data on every read; turnActionDict caches only its first result.
			get { return RoundGimmickActionData.GetActionListByRoundGimmickId( this.id ); }
		}

		/// <summary>
		/// Built once from actionList; if two actions share a turn, the later one in the list wins.
		/// </summary>
		public Dictionary<int, RoundGimmickActionData> _turnActionDict;
		public Dictionary<int, RoundGimmickActionData> turnActionDict
		{
			get
			{
				if( _turnActionDict == null )
				{
					_turnActionDict = new Dictionary<int, RoundGimmickActionData>();
					actionList.ForEach( ( aAction ) => {
						_turnActionDict[ aAction.turn ] = aAction;
					});
				}
				return _turnActionDict;
			}
		}

		public RoundGimmickActionData GetActionByRoundTurn( int roundTurn )
		{
			// Shifts to zero-based so the schedule repeats from turn 1; for example, with a
			// highest turn of 3, round turns 1, 3, 4 and 7 map to 1, 3, 1 and 1, and a turn with
			// no action gives the Null object.
			var adjustedRoundTurn = roundTurn - 1;
			var result = RoundGimmickActionData.Null;
			if( actionList.Count > 0 )
			{
				var maxActionTurn = actionList.Max( aData => aData.turn );
				var searchTurn = adjustedRoundTurn % maxActionTurn + 1;

				if( this.turnActionDict.ContainsKey( searchTurn ) )
				{
					result = this.turnActionDict[ searchTurn ];
				}
			}
			return result;
		}

		/// <summary>
		/// Checks round turns roundTurn+max down to roundTurn+1, which cyclically is the current
		/// turn and then each earlier turn of the cycle; adding max keeps the argument positive.
		/// For example, with max 3 and one action at turn 1, roundTurn 5 checks 8 (slot 2) and then
		/// 7 (slot 1), so it returns that action.
		/// </summary>
		public RoundGimmickActionData GetStateByRoundTurn( int roundTurn )
		{
			var result = RoundGimmickActionData.Null;
			if( actionList.Exists( aData => aData.actionTypeEnum != RoundGimmickActionData.ActionType.None ) )
			{
				var maxActionTurn 		= actionList.Max( aData => aData.turn );
				for( var i = 0; i < maxActionTurn; i++ )
				{
					var action 				= this.GetActionByRoundTurn( roundTurn + maxActionTurn - i );
					if( action.actionTypeEnum != RoundGimmickActionData.ActionType.None )
					{
						result = action;
						break;
					}
				}
			}
			// Logs on every call, including each step of GetTurnToNextAction.
			Debug.Log( "GetStateByRoundTurn roundTurn=" + roundTurn + " result.id=" + result.id );
			return result;
		}

		public int GetTurnToNextAction( int roundTurn, RoundGimmickActionData.ActionType _actionType )
		{
			// Checks the next ten turns; the result stays 9 when none of them matches.
			var forMaxCount = 9 + 1; // 敵キャラの攻撃間隔から10ターン先までを探索
			var turnToNextAction = 9; // そのターン先に攻撃しない
			for( var i = 1; i <= forMaxCount; i++ )
			{
				var searchTurn = roundTurn + i;
				// Compares the state in effect on that turn, meaning the latest non-None action,
				// rather than only the action scheduled exactly then.
				var searchAction = GetStateByRoundTurn( searchTurn );
				if( searchAction.actionTypeEnum == _actionType )
				{
					turnToNextAction = i;
					break;
				}
			}
			return turnToNextAction;
		}

		public enum Type
		{
			None				= 0,
			DirectionalFloor	= 1,
			GyudonFloor			= 2,
			BlackWidowCurse		= 3,
			Kenzan				= 4,
			EvilGod				= 5,
			AbyssGuardian		= 6,
			Block				= 7,
			PopEnemyGimmick 	= 8
		}
	}
}
