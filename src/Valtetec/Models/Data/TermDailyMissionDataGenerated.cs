/*
 * Holds one daily mission record: seven int fields kept XOR-encoded with IntShieldValue and
 * decoded by their getters, plus title and description strings stored plainly. JSON values pass
 * through the property setters and are encoded there. WriteToStream and ReadFromStream copy the
 * backing fields directly, so the binary form carries the encoded ints. The two strings sit
 * between value and missionRewardNumber in the binary layout, and both stream methods must keep
 * that order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Valtetec.Models.Data;
using Valtetec.Models.Data.Response;
using Niku.Models.Data;

namespace Valtetec.Models.Data {
    [Serializable]
    public abstract class TermDailyMissionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TermDailyMissionDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// The int backing fields hold encoded values; only the getters turn them back into the
        /// numbers JSON supplied.
        /// </summary>
        protected int _id;
        protected int _type;
        protected int _value;
        protected string _title;
        protected string _description;
        protected int _missionRewardNumber;
        protected int _upperRankLimit;
        protected int _lowerRankLimit;
        protected int _priority;
        
        
        public TermDailyMissionDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            // For an id of 7, the setter stored 7 ^ IntShieldValue, and this getter XORs it back
            // to 7. A stored 0 stays 0.
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("type")]
        public virtual int type { 
            get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
            set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("value")]
        public virtual int value { 
            get { return _value == 0 || _value == IntShieldValue ? _value : _value ^ IntShieldValue; }
            // Here the name value means the setter argument, not this property, so the argument is
            // what gets encoded into _value.
            set { _value = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("title")]
        public virtual string title { 
            get { return _title; }
            set { _title = value; }
        }
        
        [JsonProperty("description")]
        public virtual string description { 
            get { return _description; }
            set { _description = value; }
        }
        
        [JsonProperty("mission_reward_number")]
        public virtual int missionRewardNumber { 
            get { return _missionRewardNumber == 0 || _missionRewardNumber == IntShieldValue ? _missionRewardNumber : _missionRewardNumber ^ IntShieldValue; }
            set { _missionRewardNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("upper_rank_limit")]
        public virtual int upperRankLimit { 
            // Neither setter checks upperRankLimit against lowerRankLimit; each limit is stored
            // exactly as received.
            get { return _upperRankLimit == 0 || _upperRankLimit == IntShieldValue ? _upperRankLimit : _upperRankLimit ^ IntShieldValue; }
            set { _upperRankLimit = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("lower_rank_limit")]
        public virtual int lowerRankLimit { 
            get { return _lowerRankLimit == 0 || _lowerRankLimit == IntShieldValue ? _lowerRankLimit : _lowerRankLimit ^ IntShieldValue; }
            set { _lowerRankLimit = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("priority")]
        public virtual int priority { 
            get { return _priority == 0 || _priority == IntShieldValue ? _priority : _priority ^ IntShieldValue; }
            set { _priority = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        public static TermDailyMissionData Null {
            get {
                return TermDailyMissionData.GetNullObject<TermDailyMissionData>();
            }
        }
        
        public bool isNull {
           get {
              // Reference comparison against Null, so an instance that merely has default field
              // values reports false.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TermDailyMissionData> t0 = new SortedDictionary<int, TermDailyMissionData>();
            t0.Clear();
            SortedDictionary<string, TermDailyMissionData> t1 = new SortedDictionary<string, TermDailyMissionData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// Layout: three ints, two length-prefixed strings, then four ints, with every int still
        /// encoded.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_type);
            bw.Write(_value);
            // Null and empty strings are both written as empty, because BinaryWriter throws on
            // null. A null title therefore reads back as an empty string.
            bw.Write(string.IsNullOrEmpty(_title) ? string.Empty : _title);
            bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
            bw.Write(_missionRewardNumber);
            bw.Write(_upperRankLimit);
            bw.Write(_lowerRankLimit);
            bw.Write(_priority);
        }
        
        /// <summary>
        /// Reads the fields in the order WriteToStream wrote them, directly into the backing
        /// fields, since the data is already encoded. A short stream throws EndOfStreamException
        /// partway through, after some fields have already been replaced.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            _type = br.ReadInt32();
            _value = br.ReadInt32();
            _title = br.ReadString();
            _description = br.ReadString();
            _missionRewardNumber = br.ReadInt32();
            _upperRankLimit = br.ReadInt32();
            _lowerRankLimit = br.ReadInt32();
            _priority = br.ReadInt32();
        }
        #endregion
        
    }
}
