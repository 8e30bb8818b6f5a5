/*
 * Holds one scheduled action of a round gimmick: the turn it fires, its action type and up to five
 * generic int values. SetDataList registers rows both by id and grouped under the gimmick id as a
 * string key, so GetActionListByRoundGimmickId returns every action of one gimmick. The accessors
 * read valueA as a boost flag, valueB as a percent rate and valueC as a direction index into
 * intAngleDict.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models;
using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public class RoundGimmickActionData : RoundGimmickActionDataGenerated
	{	
		/// <summary>
		/// Name of the grouping that SetDataList fills and GetActionListByRoundGimmickId reads;
		/// both must use the same string.
		/// </summary>
		private const string KeyName = "RoundGimmickId";
		public RoundGimmickActionData()
		{

		}

		public RoundGimmickActionData( int id
			, int roundGimmickId
			, int turn
			, int actiontype
			, int valueA
			, int valueB
			, int valueC )
		{
			this.id = id;
			this.roundGimmickId = roundGimmickId;
			this.turn = turn;
			this.actionType = actiontype;
			this.valueA = valueA;
			this.valueB = valueB;
			this.valueC = valueC;
		}

		/// <summary>
		/// Each longer constructor chains to the shorter one and then sets only its extra value.
		/// </summary>
		public RoundGimmickActionData( int id
			, int roundGimmickId
			, int turn
			, int actiontype
			, int valueA
			, int valueB
			, int valueC
			, int valueD
		)
			: this( id , roundGimmickId , turn , actiontype , valueA , valueB , valueC )
		{
			this.valueD = valueD;
		}

		public RoundGimmickActionData( int id
			, int roundGimmickId
			, int turn
			, int actiontype
			, int valueA
			, int valueB
			, int valueC
			, int valueD
			, int valueE
		)
			: this( id , roundGimmickId , turn , actiontype , valueA , valueB , valueC , valueD )
		{
			this.valueE = valueE;
		}

		/// <summary>
		/// Maps direction codes 1 to 9 to angles in degrees; codes 5 and 6 both give 0.
		/// </summary>
		public static readonly Dictionary<int, float> intAngleDict = new Dictionary<int, float>(){
			{1,-135.0f}, {2,-90.0f}, {3,-45.0f},
			{4,180.0f} , {5, 0.0f} , {6,0.0f},
			{7, 135.0f}, {8, 90.0f}, {9,45.0f}
		};

		public string key
		{
			// Grouping key for SetDataList; it must match the roundGimmickId.ToString() lookup in
			// GetActionListByRoundGimmickId.
			get { return this.roundGimmickId.ToString(); }
		}

		public static void SetDataList( List<RoundGimmickActionData> dataList )
		{
			MasterDataManager.instance.SetDataListMultiByStrKey( KeyName, dataList, aData => aData.key );
			MasterDataManager.instance.SetDataListById( dataList );
		}

		public static List<RoundGimmickActionData> GetDataList()
		{
			return MasterDataManager.instance.GetIdDataList<RoundGimmickActionData>();
		}

		public static RoundGimmickActionData GetDataById( int id )
		{
			return MasterDataManager.instance.GetDataById<RoundGimmickActionData>( id );
		}

		public static List<RoundGimmickActionData> GetActionListByRoundGimmickId( int roundGimmickId )
		{
			return MasterDataManager.instance.GetDataListByStrKey<RoundGimmickActionData>( KeyName, roundGimmickId.ToString() );
		}

		public ActionType actionTypeEnum
		{
			get { return ( ActionType ) this.actionType; }
		}

		public bool valueAAsIsBoost
		{
			get { return this.valueA == 1; }
		}

		public float valueBAsRate
		{
			// Casting before dividing keeps the fraction, so 150 gives 1.5 and 5 gives 0.05.
			get { return (float) this.valueB / 100; }
		}

		public float valueCAsDirection
		{
			// Codes outside the table give 0 degrees instead of throwing.
			get { return intAngleDict.ContainsKey( this.valueC ) ? intAngleDict[ this.valueC ] : 0.0f ; }
		}
		public enum ActionType
		{
			None						= 0,		// 01-none
			DirectionalFloorTurn		= 101,		// 進路床-矢印方向を変える
			GyudonFloorPopupGyudon		= 201,		// 牛丼床-牛丼出現
			BlackWidowCursePopUp		= 301,		// 黒後家蜘蛛の呪い
			KenzanEnable				= 401,		// 剣山-剣山箇所設定
			EvilGodTurn					= 501,		// 邪神の回転床
			AbyssGuardianActive			= 601,		// 深淵の守護神-攻撃状態に切り替わる
			BlockActive					= 701,      // ブロック移動
			PopEnemyGimmickWait			= 801,      // ギミックのアクションを表示しない
			PopEnemyGimmickPopUp		= 802,      // 敵出現ギミックアクション
		}

	}
}
