/*
 * Places a round gimmick on a block position within a round. Rows are registered by id and also
 * grouped under the gimmick id as a string key, so GetMapListByRoundGimmickId returns every
 * placement of one gimmick. The trap type comes from a RoundGimmickData lookup on each read.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtetec.Models;
using System;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public class RoundGimmickMapData : RoundGimmickMapDataGenerated
	{
		private const string KeyName = "RoundGimmickId";
		public RoundGimmickMapData ()
		{
		}
		/// <summary>
		/// Sets position, gimmick and round but not id, so rows built here rely on the id they
		/// already have for SetDataListById.
		/// </summary>
		public RoundGimmickMapData ( int blockX, int blockY, int gimmickId, int roundId)
		{
			this.positionX = blockX;
			this.positionY = blockY;
			this.roundGimmickId = gimmickId;
			this.roundId = roundId;
		}
		public string key
		{
			// Grouping key; it must match the roundGimmickId.ToString() lookup in
			// GetMapListByRoundGimmickId.
			get { return this.roundGimmickId.ToString(); }
		}

		public static void SetDataList( List<RoundGimmickMapData> dataList )
		{
			MasterDataManager.instance.SetDataListMultiByStrKey( KeyName, dataList, aData => aData.key );
			MasterDataManager.instance.SetDataListById( dataList );
		}

		public static List<RoundGimmickMapData> GetDataList()
		{
			return MasterDataManager.instance.GetIdDataList<RoundGimmickMapData>();
		}

		public static RoundGimmickMapData GetDataById( int id )
		{
			return MasterDataManager.instance.GetDataById<RoundGimmickMapData>( id );
		}

		public static List<RoundGimmickMapData> GetMapListByRoundGimmickId( int roundGimmickId )
		{
			return MasterDataManager.instance.GetDataListByStrKey<RoundGimmickMapData>( KeyName, roundGimmickId.ToString() );
		}

		public EnemyTrapData.Type enemyTrapType
		{
			// Goes through roundGimmickData, which looks up the gimmick again on every read.
			get{ return this.roundGimmickData.enemyTrapType; }
		}

		public RoundGimmickData roundGimmickData
		{
			get{ return RoundGimmickData.GetDataById( this.roundGimmickId ); }
		}
	}
}
