/*
 * Stores four Int32 values (id, heroId, categoryId, groupId), each held XORed with IntShieldValue
 * in its field and unmasked by its property getter. JSON deserialization goes through the setters,
 * which apply the mask. WriteToStream and ReadFromStream copy the already-masked fields as raw
 * 4-byte integers, so the stream holds masked numbers. The read order must mirror the write order
 * field for field.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class AbilityInfoMapDataGenerated : AbstractEntity, IBinaryStream, AbilityInfoMapDataEntity, IdentifiableEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected Int32 _heroId;
        protected Int32 _categoryId;
        protected Int32 _groupId;
    
        public AbilityInfoMapDataGenerated()
        {
        }
    
        // id
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id
        {
            get
            {
                return (_id == 0 || _id == IntShieldValue)
                    ? _id
                    : _id ^ IntShieldValue;
            }
            set
            {
                // Zero passes through unmasked. An id absent from the JSON leaves the field at its
                // default 0, so it reads back as 0 exactly like an explicit 0.
                _id = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // hero_id
        [Newtonsoft.Json.JsonProperty("hero_id")]
        public virtual Int32 heroId
        {
            get
            {
                return (_heroId == 0 || _heroId == IntShieldValue)
                    ? _heroId
                    : _heroId ^ IntShieldValue;
            }
            set
            {
                _heroId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // category_id
        [Newtonsoft.Json.JsonProperty("category_id")]
        public virtual Int32 categoryId
        {
            get
            {
                return (_categoryId == 0 || _categoryId == IntShieldValue)
                    ? _categoryId
                    : _categoryId ^ IntShieldValue;
            }
            set
            {
                _categoryId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // group_id
        [Newtonsoft.Json.JsonProperty("group_id")]
        public virtual Int32 groupId
        {
            get
            {
                return (_groupId == 0 || _groupId == IntShieldValue)
                    ? _groupId
                    : _groupId ^ IntShieldValue;
            }
            set
            {
                _groupId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        public static AbilityInfoMapData Null { get { return AbstractEntity.GetNullObject<AbilityInfoMapData>(); } }
        /// <summary>
        /// Compares against the AbilityInfoMapData object that AbstractEntity.GetNullObject
        /// returns, using ==.
        /// </summary>
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, AbilityInfoMapData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, AbilityInfoMapData>().Clear();
        }

        /// <summary>
        /// Writes exactly 16 bytes: four masked Int32 values in the order id, heroId, categoryId,
        /// groupId.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            bw.Write(_heroId);
            bw.Write(_categoryId);
            bw.Write(_groupId);
        }
        /// <summary>
        /// Assigns the fields directly, bypassing the setters, because the stream already holds
        /// masked values; passing them through the setters would mask them a second time. Changing
        /// the order of these reads would shift every later field.
        /// </summary>
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _heroId = br.ReadInt32(); 
            _categoryId = br.ReadInt32();
            _groupId = br.ReadInt32();
        }
    }
}
