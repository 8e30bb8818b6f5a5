/*
 * Extends RewardData with an id and a reward number, both masked int properties. It adds a Merge
 * that copies the item fields from another RewardData and a binary layout that also carries the
 * base class's item fields. Unlike the other entities here, it is not abstract.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public class MissionRewardDataGenerated : RewardData, IBinaryStream
		, IdentifiableEntity
		, MissionRewardDataEntity
		, RewardDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected int _missionRewardNumber;


		public MissionRewardDataGenerated()
		{
		}

		// id
		[JsonProperty( "id" )]
		public virtual int id
		{
			get
			{
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// missionRewardNumber
		[JsonProperty( "mission_reward_number" )]
		public virtual int missionRewardNumber
		{
			get
			{
				return _missionRewardNumber == 0 || _missionRewardNumber == IntShieldValue ? _missionRewardNumber : _missionRewardNumber ^ IntShieldValue;
			}
			set
			{
				_missionRewardNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}


		/// <summary>
		/// Copies itemType, itemId, itemAmount and itemOptJson through the properties and leaves id
		/// and missionRewardNumber as they were; a null data throws NullReferenceException on the
		/// first read.
		/// </summary>
		public virtual void Merge(RewardData data)
		{
			itemType = data.itemType;
			itemId = data.itemId;
			itemAmount = data.itemAmount;
			itemOptJson = data.itemOptJson;
		}


		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MissionRewardData Null {
			get {
				return GetNullObject<MissionRewardData>();
			}
		}

		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MissionRewardData>().Clear();
			new SortedDictionary<string, MissionRewardData>().Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// These item fields belong to RewardData and are written straight from its backing
			// fields, so they go out in whatever form the base class stores them.
			bw.Write(_itemType);
			bw.Write(_itemId);
			bw.Write(_itemAmount);
			bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
			// missionRewardNumber comes last, after the item fields, and ReadFromStream reads in
			// the same order.
			bw.Write(_missionRewardNumber);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_itemType = br.ReadInt32();
			_itemId = br.ReadInt32();
			_itemAmount = br.ReadInt32();
			_itemOptJson = br.ReadString();
			_missionRewardNumber = br.ReadInt32();
		}
	}
}
