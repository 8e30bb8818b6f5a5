/*
 * Holds one weighted reward entry, with a type and weight added to the inherited item fields, and
 * reads and writes it through JSON or a binary stream. The int properties mask their fields with
 * XOR against IntShieldValue. Both stream methods handle the raw fields in the same order, with
 * the inherited item fields between _id and _type.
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
	public class StageRewardDataGenerated : RewardData, IBinaryStream, IdentifiableEntity, RewardDataEntity, StageRewardDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		protected int _id;
		protected int _type;
		protected int _weight;
		
		public StageRewardDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// A value of 0 or IntShieldValue is stored unchanged. Any other value is stored XORed
			// with the constant and XORed back on read, so any int returns unchanged.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("type")]
		public virtual int type {
			get { return (_type == 0 || _type == IntShieldValue) ? _type : (int)(_type ^ IntShieldValue); }
			set { _type = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("weight")]
		public virtual int weight {
			get { return (_weight == 0 || _weight == IntShieldValue) ? _weight : (int)(_weight ^ IntShieldValue); }
			set { _weight = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		/// <summary>
		/// Replaces only the four item properties from data; id, type and weight stay. A null data
		/// throws NullReferenceException.
		/// </summary>
		public virtual void Merge (RewardData data)
		{
						this.itemType = data.itemType;
			this.itemId = data.itemId;
			this.itemAmount = data.itemAmount;
			this.itemOptJson = data.itemOptJson;
		}
		public static StageRewardData Null {
			get { return AbstractEntity.GetNullObject<StageRewardData>(); }
		}

		public bool isNull {
			get {
				return this == Null;
			}
		}

		void aotCompilerHint ()
		{
			SortedDictionary<int, StageRewardData> sortedDictionaryOfintStageRewardData = new SortedDictionary<int, StageRewardData> ();
			sortedDictionaryOfintStageRewardData.Clear ();
			SortedDictionary<string, StageRewardData> sortedDictionaryOfstringStageRewardData = new SortedDictionary<string, StageRewardData> ();
			sortedDictionaryOfstringStageRewardData.Clear ();
		}
		
		public void WriteToStream (BinaryWriter bw)
		{
									bw.Write (_id);
			bw.Write (_itemType);
			bw.Write (_itemId);
			bw.Write (_itemAmount);
			// A null option string becomes empty here; after ReadFromStream it is "" rather than
			// null.
			bw.Write (string.IsNullOrEmpty (_itemOptJson) ? string.Empty : _itemOptJson);
			bw.Write (_type);
			bw.Write (_weight);
		}
		
		public void ReadFromStream (BinaryReader br)
		{
						// The order must mirror WriteToStream: _id, the four item fields, then
						// _type and _weight. The values arrive already masked, so they go straight
						// into the fields.
						_id = br.ReadInt32 ();
			_itemType = br.ReadInt32 ();
			_itemId = br.ReadInt32 ();
			_itemAmount = br.ReadInt32 ();
			_itemOptJson = br.ReadString ();
			_type = br.ReadInt32 ();
			_weight = br.ReadInt32 ();
		}
		
	}
}
