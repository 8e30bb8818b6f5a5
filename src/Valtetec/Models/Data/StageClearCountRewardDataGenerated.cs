/*
 * Holds one reward entry tied to a stage and a clear count, built on the inherited item fields,
 * and moves it between JSON, memory and a binary stream. Each int property stores its field XORed
 * with IntShieldValue, so JSON sees plain numbers while the fields and the stream hold masked
 * ones. WriteToStream and ReadFromStream copy the fields directly, in one order that both must
 * share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	[Serializable]
	public class StageClearCountRewardDataGenerated : RewardData, IBinaryStream, IdentifiableEntity, RewardDataEntity, StageClearCountRewardDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		protected int _id;
		protected int _stageId;
		protected int _clearCount;
		
		public StageClearCountRewardDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// The setter stores 0 and IntShieldValue unchanged and stores any other v as v ^
			// IntShieldValue. That result is 0 or the constant only when v was the constant or 0,
			// so the getter's test always takes the setter's branch. Setting 5 stores 5 ^
			// IntShieldValue, and reading it XORs again to return 5.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_id")]
		public virtual int stageId {
			get { return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : (int)(_stageId ^ IntShieldValue); }
			set { _stageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("clear_count")]
		public virtual int clearCount {
			get { return (_clearCount == 0 || _clearCount == IntShieldValue) ? _clearCount : (int)(_clearCount ^ IntShieldValue); }
			set { _clearCount = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		/// <summary>
		/// Copies only the four item properties; id, stageId and clearCount keep their values. A
		/// null data throws NullReferenceException.
		/// </summary>
		public virtual void Merge (RewardData data)
		{
						this.itemType = data.itemType;
			this.itemId = data.itemId;
			this.itemAmount = data.itemAmount;
			this.itemOptJson = data.itemOptJson;
		}
		public static StageClearCountRewardData Null {
			get { return AbstractEntity.GetNullObject<StageClearCountRewardData>(); }
		}

		public bool isNull {
			get {
				return this == Null;
			}
		}

		void aotCompilerHint ()
		{
			SortedDictionary<int, StageClearCountRewardData> sortedDictionaryOfintStageClearCountRewardData = new SortedDictionary<int, StageClearCountRewardData> ();
			sortedDictionaryOfintStageClearCountRewardData.Clear ();
			SortedDictionary<string, StageClearCountRewardData> sortedDictionaryOfstringStageClearCountRewardData = new SortedDictionary<string, StageClearCountRewardData> ();
			sortedDictionaryOfstringStageClearCountRewardData.Clear ();
		}
		
		public void WriteToStream (BinaryWriter bw)
		{
									// The inherited item fields go between _id and _stageId; a
									// null option string is written as empty and reads back as "".
									bw.Write (_id);
			bw.Write (_itemType);
			bw.Write (_itemId);
			bw.Write (_itemAmount);
			bw.Write (string.IsNullOrEmpty (_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write (_stageId);
			bw.Write (_clearCount);
		}
		
		public void ReadFromStream (BinaryReader br)
		{
						_id = br.ReadInt32 ();
			_itemType = br.ReadInt32 ();
			_itemId = br.ReadInt32 ();
			_itemAmount = br.ReadInt32 ();
			_itemOptJson = br.ReadString ();
			_stageId = br.ReadInt32 ();
			_clearCount = br.ReadInt32 ();
		}
		
	}
}
