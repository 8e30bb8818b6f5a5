// Generated from CsSpreadSheetGenerator's Data.txt internal generation logic.
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Niku.Models.Data.Response;
    using Newtonsoft.Json;



    [Serializable]
    public abstract class TrainEventDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, TermEntity, TrainEventDataEntity {
        /// <summary>
        /// Mask applied to each int column: the backing field holds the value XOR this constant,
        /// except that 0 and the constant itself are stored unchanged.
        /// </summary>
        const int    IntShieldValue  = 7327445;
        const long   LongShieldValue = 52964169515137147L;

        protected int      _id;     
        protected DateTime _startAt;
        protected DateTime _endAt;  
        protected int      _rate;   

        [JsonProperty("id")]
        public virtual int id {
            // Because the stored form of any other value is never 0 or the mask, the getter can
            // tell the two pass-through cases apart and undo the XOR on the rest; setting 5 stores
            // 5 ^ IntShieldValue and reading returns 5.
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        /// <summary>
        /// Dates go through DateTimeConverter for JSON and are kept unmasked in their fields.
        /// </summary>
        [JsonProperty("start_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime startAt {
            get { return _startAt; }
            set { _startAt = value; }
        }

        [JsonProperty("end_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime endAt {
            get { return _endAt; }
            set { _endAt = value; }
        }

        [JsonProperty("rate")]
        public virtual int rate {
            get { return (_rate == 0 || _rate == IntShieldValue) ? _rate : (_rate ^ IntShieldValue); }
            set { _rate = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        public static TrainEventData Null { get { return GetNullObject<TrainEventData>(); } }
        public bool isNull { get { return (this == Null); } }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
        private void aotCompilerHint() {
            new SortedDictionary<int   , TrainEventData>().Clear();
            new SortedDictionary<string, TrainEventData>().Clear();
        }

        /// <summary>
        /// Writes the raw backing fields, so the ints go out in masked form; the field order here
        /// must match ReadFromStream exactly.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(        _id);
            bw.Write(_startAt.Ticks);
            bw.Write(_endAt.Ticks);
            bw.Write(        _rate);
        }

        public void ReadFromStream(BinaryReader br) {
            _id =      br.ReadInt32();
            // Only Ticks were written, so the DateTime rebuilt here has Kind Unspecified whatever
            // kind it had before.
            _startAt = new DateTime(br.ReadInt64());
            _endAt =   new DateTime(br.ReadInt64());
            _rate =    br.ReadInt32();
        }
    }
}
