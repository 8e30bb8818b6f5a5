/*
 * Links a stage id to a sub-event type under its own id, filled from JSON or from a fixed binary
 * record. The three int properties XOR their fields with IntShieldValue on each set and get. The
 * stream methods move the masked fields unchanged, in the order id, stageId, type.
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
	public abstract class StageSubEventDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, StageSubEventDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		protected int _id;
		protected int _stageId;
		protected int _type;
		
		public StageSubEventDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// A stored 0 or IntShieldValue is returned as it is. Any other field value is XORed
			// back, so the setter and getter undo each other for every int.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_id")]
		public virtual int stageId {
			get { return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : (int)(_stageId ^ IntShieldValue); }
			set { _stageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("type")]
		public virtual int type {
			get { return (_type == 0 || _type == IntShieldValue) ? _type : (int)(_type ^ IntShieldValue); }
			set { _type = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		public static StageSubEventData Null {
			// Gives the placeholder StageSubEventData; isNull reports whether this instance is
			// that same object, compared with ==.
			get { return AbstractEntity.GetNullObject<StageSubEventData>(); }
		}

		public bool isNull {
			get {
				return this == Null;
			}
		}

		/// <summary>
		/// Names the int-keyed and string-keyed SortedDictionary types of StageSubEventData so that
		/// ahead-of-time compilation produces code for them.
		/// </summary>
		void aotCompilerHint ()
		{
			SortedDictionary<int, StageSubEventData> sortedDictionaryOfintStageSubEventData = new SortedDictionary<int, StageSubEventData> ();
			sortedDictionaryOfintStageSubEventData.Clear ();
			SortedDictionary<string, StageSubEventData> sortedDictionaryOfstringStageSubEventData = new SortedDictionary<string, StageSubEventData> ();
			sortedDictionaryOfstringStageSubEventData.Clear ();
		}
		
		public void WriteToStream (BinaryWriter bw)
		{
						// Each record is exactly 12 bytes, three little-endian int32s, with no
						// length or version marker. A reader must know the layout in advance.
						bw.Write (_id);
			bw.Write (_stageId);
			bw.Write (_type);
		}
		
		public void ReadFromStream (BinaryReader br)
		{
						// Reads straight into the fields because the bytes are already masked. A
						// stream holding fewer than 12 bytes throws EndOfStreamException after the
						// first fields are set.
						_id = br.ReadInt32 ();
			_stageId = br.ReadInt32 ();
			_type = br.ReadInt32 ();
		}
		
	}
}
