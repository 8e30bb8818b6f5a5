/*
 * Holds one monthly mission record with the same field set and binary layout as the daily mission
 * model. There are seven int fields, kept XOR-encoded with IntShieldValue and decoded by their
 * getters, and two plain strings, title and description. JSON values are encoded by the property
 * setters. WriteToStream and ReadFromStream copy the encoded backing fields in a fixed order, with
 * the strings between value and missionRewardNumber, so the two methods must change together.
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
    public abstract class TermMonthlyMissionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TermMonthlyMissionDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// The ints here are encoded in memory; debugging or copying them directly gives different
        /// numbers from what the getters return.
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
        
        
        public TermMonthlyMissionDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            // A stored 0 or IntShieldValue comes back unchanged; any other stored value is XORed
            // with the key to recover what the setter received.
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
            // value on the right of this line is the setter argument, not the property, so the
            // argument is encoded and stored in _value.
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
            // Stored as received, with no check against lowerRankLimit, so any ordering between
            // the two limits comes from the source data.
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
        
        public static TermMonthlyMissionData Null {
            get {
                return TermMonthlyMissionData.GetNullObject<TermMonthlyMissionData>();
            }
        }
        
        public bool isNull {
           get {
              // True only when this is the very object Null returns, because the comparison is by
              // reference.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TermMonthlyMissionData> t0 = new SortedDictionary<int, TermMonthlyMissionData>();
            t0.Clear();
            SortedDictionary<string, TermMonthlyMissionData> t1 = new SortedDictionary<string, TermMonthlyMissionData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// Writes three ints, two strings and four ints in declaration order. The ints are written
        /// still encoded, and a null string is written as empty, because BinaryWriter rejects null.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_type);
            bw.Write(_value);
            bw.Write(string.IsNullOrEmpty(_title) ? string.Empty : _title);
            bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
            bw.Write(_missionRewardNumber);
            bw.Write(_upperRankLimit);
            bw.Write(_lowerRankLimit);
            bw.Write(_priority);
        }
        
        /// <summary>
        /// Fills the backing fields without the setters, because the stream already carries encoded
        /// ints. Each read must match the type and position of the corresponding write.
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
