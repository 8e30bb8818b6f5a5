// Generated from CsSpreadSheetGenerator's Data.txt internal generation logic.
namespace Niku.Models.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using Niku.Models.Data.Response;
    using Newtonsoft.Json;



    [Serializable]
    public abstract class TrapDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, TrapDataEntity {
        /// <summary>
        /// Same XOR mask as the other generated entities; id, trapType, x, y and turn all go
        /// through it.
        /// </summary>
        const int    IntShieldValue  = 7327445;
        const long   LongShieldValue = 52964169515137147L;

        /// <summary>
        /// These fields hold the masked form; the properties undo the mask, while the stream
        /// methods copy the fields raw.
        /// </summary>
        protected int _id;       
        protected int _trapType; 
        protected int _x;        
        protected int _y;        
        protected int _turn;     

        [JsonProperty("id")]
        public virtual int id {
            // A set followed by a get round-trips every int: 0 and IntShieldValue pass through as
            // is, and any other value is XORed in and out.
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("trap_type")]
        public virtual int trapType {
            get { return (_trapType == 0 || _trapType == IntShieldValue) ? _trapType : (_trapType ^ IntShieldValue); }
            set { _trapType = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("x")]
        public virtual int x {
            // Coordinates use the same masking, so apart from IntShieldValue itself, 0 is the only
            // coordinate whose stored form equals its value.
            get { return (_x == 0 || _x == IntShieldValue) ? _x : (_x ^ IntShieldValue); }
            set { _x = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("y")]
        public virtual int y {
            get { return (_y == 0 || _y == IntShieldValue) ? _y : (_y ^ IntShieldValue); }
            set { _y = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        [JsonProperty("turn")]
        public virtual int turn {
            get { return (_turn == 0 || _turn == IntShieldValue) ? _turn : (_turn ^ IntShieldValue); }
            set { _turn = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }

        public static TrapData Null { get { return GetNullObject<TrapData>(); } }
        /// <summary>
        /// True only when this instance compares == to the object Null returns from
        /// GetNullObject&lt;TrapData&gt;().
        /// </summary>
        public bool isNull { get { return (this == Null); } }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811")]
        private void aotCompilerHint() {
            new SortedDictionary<int   , TrapData>().Clear();
            new SortedDictionary<string, TrapData>().Clear();
        }

        /// <summary>
        /// Five Int32 values in field order, 20 bytes per record, written in masked form.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_trapType);
            bw.Write(_x);
            bw.Write(_y);
            bw.Write(_turn);
        }

        /// <summary>
        /// Must read in the same order and width WriteToStream used; a stream positioned anywhere
        /// else yields shifted fields.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id =       br.ReadInt32();
            _trapType = br.ReadInt32();
            _x =        br.ReadInt32();
            _y =        br.ReadInt32();
            _turn =     br.ReadInt32();
        }
    }
}
