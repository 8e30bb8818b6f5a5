/*
 * Holds one record pairing a bombe rank with a player rank under an id, all three as XOR-masked
 * ints exposed through unmasking properties. The binary methods write and read the raw fields as
 * three 32-bit integers in the order id, bombe rank, player rank.
 */
using System;
using System.Collections.Generic;

namespace Niku.Models.Data
{
	[System.Serializable]
	public abstract class EquipmentRateRankMapDataGenerated : AbstractEntity, global::IBinaryStream, global::Niku.Models.Data.EquipmentRateRankMapDataEntity, global::Niku.Models.Data.IdentifiableEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		protected int _id;
		protected int _bombeRank;
		protected int _playerRank;
		public EquipmentRateRankMapDataGenerated()
		{
		}
		[Newtonsoft.Json.JsonProperty("id")]
		public virtual int id 
		{
			get 
			{
				// Example: a stored 7327446 is neither 0 nor the mask, so the getter returns
				// 7327446 ^ 7327445 = 3.
				return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue;
			} 
			set 
			{
				// Stores 0 and the mask unchanged, so the default field value 0 reads as 0.
				this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("bombe_rank")]
		public virtual int bombeRank 
		{
			get 
			{
				return (_bombeRank == 0 || _bombeRank == IntShieldValue) ? _bombeRank : _bombeRank ^ IntShieldValue;
			} 
			set 
			{
				this._bombeRank = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		[Newtonsoft.Json.JsonProperty("player_rank")]
		public virtual int playerRank 
		{
			get 
			{
				return (_playerRank == 0 || _playerRank == IntShieldValue) ? _playerRank : _playerRank ^ IntShieldValue;
			} 
			set 
			{
				this._playerRank = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue;
			}
		}
		public static new EquipmentRateRankMapData Null 
		{
			get 
			{
				return (EquipmentRateRankMapData)GetNullObject<EquipmentRateRankMapData>();
			}
		}
		public bool isNull
		{
			get
			{
				// True only for the exact object returned by Null. It compares references, not
				// field values, so an all-zero instance built separately returns false.
				return (object)this == (object)Null;
			}
		}
		void aotCompilerHint()
		{
		    var dictIntegerTEnumEquipmentRateRankMapData = new SortedDictionary<int,global::Niku.Models.Data.EquipmentRateRankMapData>();
		    dictIntegerTEnumEquipmentRateRankMapData.Clear();
		
		    var dictStringTEnumEquipmentRateRankMapData = new SortedDictionary<string,global::Niku.Models.Data.EquipmentRateRankMapData>();
		    dictStringTEnumEquipmentRateRankMapData.Clear();
		}
		/// <summary>
		/// The field order here fixes the layout. Reordering it without changing ReadFromStream
		/// would swap values on load.
		/// </summary>
		public void WriteToStream (System.IO.BinaryWriter bw)
		{
		    bw.Write (this._id);
		    bw.Write (this._bombeRank);
		    bw.Write (this._playerRank);
		}
		
		public void ReadFromStream (System.IO.BinaryReader br)
		{
		    _id = br.ReadInt32();
		    _bombeRank = br.ReadInt32();
		    _playerRank = br.ReadInt32();
		}

	}
}
