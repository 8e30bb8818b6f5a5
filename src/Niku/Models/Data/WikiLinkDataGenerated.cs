// Generated from CsSpreadSheetGenerator's Data.txt internal generation logic.
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Niku.Models.Data.Response;
    using Newtonsoft.Json;



    [Serializable]
    public abstract class WikiLinkDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, WikiLinkDataEntity {
        /// <summary>
        /// Masks the three int columns; url is a string and is stored as given.
        /// </summary>
        const int    IntShieldValue  = 7327445;
        const long   LongShieldValue = 52964169515137147L;

        /// <summary>
        /// _id, _questId and _stageId hold masked values; _url holds plain text.
        /// </summary>
        protected int    _id;     
        protected int    _questId;
        protected int    _stageId;
        protected string _url;    

        [JsonProperty("id")]
        public virtual int id {
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("quest_id")]
        public virtual int questId {
            // questId and stageId use the same XOR round-trip as id: 0 and IntShieldValue stay
            // unchanged, anything else is flipped on set and flipped back on get.
            get { return (_questId == 0 || _questId == IntShieldValue) ? _questId : (_questId ^ IntShieldValue); }
            set { _questId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("stage_id")]
        public virtual int stageId {
            get { return (_stageId == 0 || _stageId == IntShieldValue) ? _stageId : (_stageId ^ IntShieldValue); }
            set { _stageId = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("url")]
        public virtual string url {
            // No masking or null handling in this property; url may be null until WriteToStream
            // writes it as an empty string.
            get { return _url; }
            set { _url = value; }
        }

        public static WikiLinkData Null { get { return GetNullObject<WikiLinkData>(); } }
        public bool isNull { get { return (this == Null); } }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
        private void aotCompilerHint() {
            new SortedDictionary<int   , WikiLinkData>().Clear();
            new SortedDictionary<string, WikiLinkData>().Clear();
        }

        /// <summary>
        /// Writes three Int32s then a length-prefixed string, matching the read order below.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(             _id);
            bw.Write(             _questId);
            bw.Write(             _stageId);
            // BinaryWriter.Write(string) throws on null, so a null url is written as an empty
            // string and reads back as empty, not null.
            bw.Write(string.IsNullOrEmpty(_url) ? string.Empty : _url);
        }

        /// <summary>
        /// Reads fields in write order; the ints come back still in masked form.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id =      br.ReadInt32();
            _questId = br.ReadInt32();
            _stageId = br.ReadInt32();
            _url =     br.ReadString();
        }
    }
}
