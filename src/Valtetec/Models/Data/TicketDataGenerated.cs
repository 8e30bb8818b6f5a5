/*
 * Holds a ticket record: an id and a questId, kept XOR-encoded with IntShieldValue and decoded by
 * their getters, plus a plain name string. JSON sets the properties and so encodes the ints on the
 * way in. The stream methods copy the backing fields in the order id, name, questId.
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
    public abstract class TicketDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity
        , TicketDataEntity
        
         
    {
        const int IntShieldValue = 7327445;
        const long LongShieldValue = 52964169515137147L;
        
        protected int _id;
        protected string _name;
        protected int _questId;
        
        
        public TicketDataGenerated() { 
        }
        
        [JsonProperty("id")]
        public virtual int id { 
            get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
            set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        [JsonProperty("name")]
        public virtual string name { 
            get { return _name; }
            set { _name = value; }
        }
        
        /// <summary>
        /// 
        /// ・チケット利用で始まるクエストのid
        /// 
        /// </summary>
        [JsonProperty("quest_id")]
        public virtual int questId { 
            // A questId of 0 is stored and returned as 0 without encoding; any other value is
            // XORed in both directions.
            get { return _questId == 0 || _questId == IntShieldValue ? _questId : _questId ^ IntShieldValue; }
            set { _questId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
        }
        
        public static TicketData Null {
            get {
                return TicketData.GetNullObject<TicketData>();
            }
        }
        
        public bool isNull {
           get {
              // Reference comparison, so only the object Null returns counts as null here.
              return object.ReferenceEquals(this, Null);
           }
        }
        
        private void aotCompilerHint() {
            SortedDictionary<int, TicketData> t0 = new SortedDictionary<int, TicketData>();
            t0.Clear();
            SortedDictionary<string, TicketData> t1 = new SortedDictionary<string, TicketData>();
            t1.Clear();
        }
        
        #region IBinaryStream
        /// <summary>
        /// A null name is written as an empty string and reads back as empty. The two ints are
        /// written in their encoded form.
        /// </summary>
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(_id);
            bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
            bw.Write(_questId);
        }
        
        /// <summary>
        /// Reads id, name and questId in the write order, straight into the backing fields, so no
        /// second encoding takes place.
        /// </summary>
        public void ReadFromStream(BinaryReader br) {
            _id = br.ReadInt32();
            _name = br.ReadString();
            _questId = br.ReadInt32();
        }
        #endregion
        
    }
}
