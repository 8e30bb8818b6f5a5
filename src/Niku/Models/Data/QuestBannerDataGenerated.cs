/*
 * Holds one quest banner entry: an id, an icon string, a type, a priority and a quest id. It can
 * be filled from JSON through the properties or from a binary stream through ReadFromStream. The
 * four ints are stored XORed with IntShieldValue. WriteToStream and ReadFromStream copy the
 * backing fields directly, so the stream holds the stored form and a round trip keeps the same
 * property values. The write order and the read order must match field for field.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Valtetec.Models.Data;
namespace Niku.Models.Data
{
    /// <summary>
    /// クエストバナーデータ
    /// </summary>
    [Serializable]
    public abstract class QuestBannerDataGenerated : AbstractEntity,IBinaryStream
,IdentifiableEntity,QuestBannerDataEntity    {

#region shield
        /// <summary>
        /// XOR key for id, type, priority and questId. Setters store value ^ IntShieldValue,
        /// getters undo it, and the binary stream carries the XORed form.
        /// </summary>
        private readonly static int IntShieldValue = 7327445;
        private readonly static long LongShieldValue = 52964169515137147L;
#endregion

#region Property ( backingField )
        protected int _id;
        protected string _icon;
        protected int _type;
        protected int _priority;
        protected int _questId;
#endregion

#region Constructor
        public QuestBannerDataGenerated()
        {
#region Property initialize
#endregion
        }
		
#endregion

#region Property (accessor)
        [JsonProperty("id")]
        virtual public int id { 
            get {
                // 0 and IntShieldValue are returned unchanged and all other values are XORed.
                // Because the setter follows the same rule, get returns exactly what set received.
                return _id == 0 || _id == IntShieldValue ?
                     _id  :
                     _id ^IntShieldValue;
            }
            set {
                // Example: setting 4 stores 4 ^ IntShieldValue, which is the number WriteToStream
                // later writes for _id.
                _id = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        /// <summary>
        /// Stored plainly. It is null until it is set or deserialized, and WriteToStream writes a
        /// null as an empty string.
        /// </summary>
        [JsonProperty("icon")]
        virtual public string icon { 
            get {
                return _icon;
            }
            set {
                _icon = value;
            }
        }

        [JsonProperty("type")]
        virtual public int type { 
            get {
                // Uses the same encoding as id; comparisons by banner type must use the property.
                return _type == 0 || _type == IntShieldValue ?
                     _type  :
                     _type ^IntShieldValue;
            }
            set {
                _type = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("priority")]
        virtual public int priority { 
            get {
                // Uses the same encoding. Sorting banners by priority must read the property,
                // because ordering by _priority would follow the XORed numbers.
                return _priority == 0 || _priority == IntShieldValue ?
                     _priority  :
                     _priority ^IntShieldValue;
            }
            set {
                _priority = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

        [JsonProperty("quest_id")]
        virtual public int questId { 
            get {
                // Uses the same encoding as id, applied to _questId.
                return _questId == 0 || _questId == IntShieldValue ?
                     _questId  :
                     _questId ^IntShieldValue;
            }
            set {
                _questId = value == 0 || value == IntShieldValue ?
                    value:
                    value ^IntShieldValue;
            }
        }

#endregion
        /// <summary>
        /// Placeholder object for QuestBannerData, fetched from AbstractEntity.GetNullObject on
        /// each read.
        /// </summary>
        public static QuestBannerData Null
        {
            get
            {
                return AbstractEntity.GetNullObject<QuestBannerData>();
            }
        }

        /// <summary>
        /// True when this compares == to the Null object.
        /// </summary>
        public bool isNull
        {
            get
            {
                return this == Null;
            }
        }
		private void aotCompilerHint()
		{
           System.Collections.Generic.SortedDictionary<int, QuestBannerData> dicId = new System.Collections.Generic.SortedDictionary<int, QuestBannerData>();
           dicId.Clear();
           System.Collections.Generic.SortedDictionary<string, QuestBannerData> dicUuId = new System.Collections.Generic.SortedDictionary<string, QuestBannerData>();
           dicUuId.Clear();
		}


        /// <summary>
        /// Writes five values in a fixed order: the int _id, the length-prefixed string _icon, then
        /// _type, _priority and _questId, each as a 4-byte int. The ints are written as stored, in
        /// XORed form, not as the property values.
        /// </summary>
        public void WriteToStream(BinaryWriter bw)
		{
			
			bw.Write( _id ); 
			
			// BinaryWriter.Write(string) throws on null, so a null icon is written as an empty
			// string. After a round trip, a banner that had a null icon reads back "".
			bw.Write( string.IsNullOrEmpty(_icon) ? string.Empty : _icon); 
			
			bw.Write( _type ); 
			
			bw.Write( _priority ); 
			
			bw.Write( _questId ); 
			
		}

        /// <summary>
        /// Reads the values in the same order WriteToStream wrote them and assigns the backing
        /// fields directly, skipping the setters. The XORed ints therefore come back already
        /// encoded, and the getters decode them as usual. Changing this order or the field types
        /// without changing WriteToStream to match misaligns every value after the change.
        /// </summary>
        public void ReadFromStream(BinaryReader br)
		{
			
			_id = br.ReadInt32(); 
			
			// Reads the length-prefixed string written for _icon; this is never null, even if the
			// icon was null when written.
			_icon = br.ReadString(); 
			
			_type = br.ReadInt32(); 
			
			_priority = br.ReadInt32(); 
			
			_questId = br.ReadInt32(); 
			
		}
	}
}
