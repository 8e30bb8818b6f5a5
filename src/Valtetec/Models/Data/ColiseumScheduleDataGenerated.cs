/*
 * Holds one coliseum schedule entry: an id, a start and end time, a coliseum id and a solo-match
 * flag. The two ints are XOR-masked with IntShieldValue in their fields, while the DateTime and
 * bool values are stored plainly. WriteToStream writes the masked ints, the two times as 64-bit
 * tick counts and the flag, and ReadFromStream rebuilds them in the same order, so together they
 * round-trip every field.
 */
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data.Response;
using Valtetec.Models.Data;
using System.Collections.Generic;
using System;
using System.IO;
using Niku.Models.Data;
using Niku.Models.Data.Response;


namespace Valtetec.Models.Data
{
    [Serializable]
    public abstract class ColiseumScheduleDataGenerated: AbstractEntity
        	, IBinaryStream
            , ColiseumScheduleDataEntity
            , IdentifiableEntity
            , TermEntity
    {
        private const int IntShieldValue = 7327445;
        private const long LongShieldValue = 52964169515137147L;
        protected int _id;
            		/// <summary>
            		/// _startAt and _endAt are not masked. They hold the DateTime exactly as set or
            		/// as rebuilt from ticks.
            		/// </summary>
            		protected DateTime _startAt;
            		protected DateTime _endAt;
            		protected int _coliseumId;
            		protected bool _isSoloMatch;
        
        public ColiseumScheduleDataGenerated()
        {
        }
        
        [JsonProperty("id")]
        public virtual int id
        {
            get
            {
                // A value is XORed with 7327445 unless it is 0 or 7327445. For example, id 5 is
                // stored as 7327440 and read back as 5.
                return _id == 0 || _id == IntShieldValue ? this._id : (int)(this._id ^ IntShieldValue);
            }
            set
            {
                this._id = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("start_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime startAt
        {
            get
            {
                return _startAt;
            }
            set
            {
                this._startAt = value;
            }
        }
        [JsonConverter(typeof(DateTimeConverter))]
        [JsonProperty("end_at")]
        public virtual DateTime endAt
        {
            get
            {
                return _endAt;
            }
            set
            {
                this._endAt = value;
            }
        }
        [JsonProperty("coliseum_id")]
        public virtual int coliseumId
        {
            get
            {
                // coliseumId is masked like id, so match it against another record's id through
                // the getters, not by comparing the raw fields.
                return _coliseumId == 0 || _coliseumId == IntShieldValue ? this._coliseumId : (int)(this._coliseumId ^ IntShieldValue);
            }
            set
            {
                this._coliseumId = value == 0 || value == IntShieldValue ? value : (int)(value ^ IntShieldValue);
            }
        }
        [JsonProperty("is_solo_match")]
        [JsonConverter(typeof(BoolConverter))]
        public virtual bool isSoloMatch
        {
            get
            {
                return _isSoloMatch;
            }
            set
            {
                this._isSoloMatch = value;
            }
        }
        
        public static ColiseumScheduleData Null {
            get { return GetNullObject<ColiseumScheduleData>(); }
        }
        
        public bool isNull {
            // Compares references through the object cast, so a default-valued entry is not
            // treated as null.
            get { return (object)this == Null; }
        }
        private void aotCompilerHint()
        {
            // Only creates and clears SortedDictionary instances keyed by int and string with this
            // type as value, so an ahead-of-time build includes these generic types.
            SortedDictionary<int, ColiseumScheduleData> a = new SortedDictionary<int, ColiseumScheduleData>();
            a.Clear();
            SortedDictionary<string, ColiseumScheduleData> b = new SortedDictionary<string, ColiseumScheduleData>();
            b.Clear();
        }
        
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Only Ticks is written, so a DateTime's Kind is not kept. Each time takes 8 bytes,
			// and the whole record is 4 + 8 + 8 + 4 + 1 = 25 bytes.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			bw.Write(_coliseumId);
			// BinaryWriter writes the bool as a single byte.
			bw.Write(_isSoloMatch);
		}
        
		public void ReadFromStream(BinaryReader br)
		{
			_id = (int)br.ReadInt32();
			// new DateTime(ticks) yields a value whose Kind is Unspecified, whatever Kind the
			// original had when written. An unset time was written as 0 ticks and comes back as
			// the default DateTime.
			_startAt = new DateTime(br.ReadInt64());
			_endAt = new DateTime(br.ReadInt64());
			// The masked coliseum id is assigned directly without passing through the setter, so
			// it is not XORed a second time.
			_coliseumId = (int)br.ReadInt32();
			_isSoloMatch = (bool)br.ReadBoolean();
		}

	}
}
