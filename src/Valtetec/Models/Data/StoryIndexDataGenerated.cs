/*
 * Records where a story number falls, keyed by stage id and stage timing, and loads it from JSON
 * or from a fixed 16-byte binary record. Its four int properties mask their fields with XOR
 * against IntShieldValue. The stream methods copy those masked fields as they are, in the order
 * id, storyNumber, stageId, stageTiming.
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
	public abstract class StoryIndexDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, StoryIndexDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;
		
		protected int _id;
		protected int _storyNumber;
		protected int _stageId;
		protected int _stageTiming;
		
		public StoryIndexDataGenerated ()
		{
		}
		
		[JsonPropertyAttribute("id")]
		public virtual int id {
			// The setter leaves 0 and the constant as they are and XORs every other value, so the
			// getter's test sees the same two cases and reverses the rest exactly.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (int)(_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("story_number")]
		public virtual int storyNumber {
			get { return (_storyNumber == 0 || _storyNumber == IntShieldValue) ? _storyNumber : (int)(_storyNumber ^ IntShieldValue); }
			set { _storyNumber = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_id")]
		public virtual int stageId {
			get { return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : (int)(_stageId ^ IntShieldValue); }
			set { _stageId = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		[JsonPropertyAttribute("stage_timing")]
		public virtual int stageTiming {
			get { return (_stageTiming == 0 || _stageTiming == IntShieldValue) ? _stageTiming : (int)(_stageTiming ^ IntShieldValue); }
			set { _stageTiming = (value == 0 || value == IntShieldValue) ? value : (int)(value ^ IntShieldValue); }
		}

		public static StoryIndexData Null {
			// Returns the placeholder StoryIndexData from AbstractEntity.GetNullObject; isNull
			// checks this instance against it with ==.
			get { return AbstractEntity.GetNullObject<StoryIndexData>(); }
		}

		public bool isNull {
			get {
				return this == Null;
			}
		}

		/// <summary>
		/// Refers to the int-keyed and string-keyed SortedDictionary types of StoryIndexData so
		/// ahead-of-time compilation generates them.
		/// </summary>
		void aotCompilerHint ()
		{
			SortedDictionary<int, StoryIndexData> sortedDictionaryOfintStoryIndexData = new SortedDictionary<int, StoryIndexData> ();
			sortedDictionaryOfintStoryIndexData.Clear ();
			SortedDictionary<string, StoryIndexData> sortedDictionaryOfstringStoryIndexData = new SortedDictionary<string, StoryIndexData> ();
			sortedDictionaryOfstringStoryIndexData.Clear ();
		}
		
		public void WriteToStream (BinaryWriter bw)
		{
						// Writes four little-endian int32s, 16 bytes, from the masked fields. The
						// values need no conversion, since ReadFromStream puts them back in the
						// same form.
						bw.Write (_id);
			bw.Write (_storyNumber);
			bw.Write (_stageId);
			bw.Write (_stageTiming);
		}
		
		public void ReadFromStream (BinaryReader br)
		{
						// Reads in the order WriteToStream wrote. If the stream ends early, the
						// EndOfStreamException leaves the fields read so far changed.
						_id = br.ReadInt32 ();
			_storyNumber = br.ReadInt32 ();
			_stageId = br.ReadInt32 ();
			_stageTiming = br.ReadInt32 ();
		}
		
	}
}
