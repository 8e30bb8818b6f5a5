/*
 * Extends RewardData with an id, a missionRewardNumber and a missionType. These three ints are
 * kept XOR-encoded with IntShieldValue and decoded by their getters. Merge copies the reward item
 * values from another RewardData onto this record and leaves those three fields alone. The stream
 * methods place the inherited item backing fields between id and the two mission fields, and both
 * methods must keep that interleaved order.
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
    public class TermMissionRewardDataGenerated : RewardData, IBinaryStream, IdentifiableEntity
        , TermMissionRewardDataEntity
        
         , RewardDataEntity
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        protected int _id;
        protected int _missionRewardNumber;
        protected int _missionType;
        
        
        public TermMissionRewardDataGenerated() { 
        }
        
        

        [JsonProperty("id")]
        public virtual int id { 
            // Same rule as the other int properties: 0 and IntShieldValue are stored raw, and any
            // other value is XORed in the setter and again in the getter.
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        

        [JsonProperty("mission_reward_number")]
        public virtual int missionRewardNumber { 
            get { return _missionRewardNumber == 0 || _missionRewardNumber == IntShieldValue ? _missionRewardNumber : _missionRewardNumber ^ IntShieldValue; }
            set { _missionRewardNumber = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        

        [JsonProperty("mission_type")]
        public virtual int missionType { 
            get { return _missionType == 0 || _missionType == IntShieldValue ? _missionType : _missionType ^ IntShieldValue; }
            set { _missionType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        
        /// <summary>
        /// Copies through the RewardData properties, so whatever those accessors do applies on both
        /// the read side and the write side. Passing null throws NullReferenceException at the
        /// first read, before anything has been changed.
        /// </summary>
        public virtual void Merge(RewardData data) {
            
            itemType = data.itemType;
            itemId = data.itemId;
            itemAmount = data.itemAmount;
            itemOptJson = data.itemOptJson;
        }
        
        public static TermMissionRewardData Null {
            get {
                return TermMissionRewardData.GetNullObject<TermMissionRewardData>();
            }
        }
        
        public bool isNull {
           get {
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TermMissionRewardData> t0 = new SortedDictionary<int, TermMissionRewardData>();
            t0.Clear();
            SortedDictionary<string, TermMissionRewardData> t1 = new SortedDictionary<string, TermMissionRewardData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// Layout: id, the inherited _itemType, _itemId and _itemAmount, then _itemOptJson,
        /// missionRewardNumber and missionType. The backing fields are written as they are stored,
        /// and a null _itemOptJson becomes an empty string.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(_itemType);
            bw.Write(_itemId);
            bw.Write(_itemAmount);
            bw.Write(string.IsNullOrEmpty(_itemOptJson) ? string.Empty : _itemOptJson);
            bw.Write(_missionRewardNumber);
            bw.Write(_missionType);
        }
        
        /// <summary>
        /// Mirrors WriteToStream step for step, including the inherited fields in the middle.
        /// Reordering either method alone misaligns every value after the change.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            _itemType = br.ReadInt32();
            _itemId = br.ReadInt32();
            _itemAmount = br.ReadInt32();
            _itemOptJson = br.ReadString();
            _missionRewardNumber = br.ReadInt32();
            _missionType = br.ReadInt32();
        }
        #endregion
        
    }
}
