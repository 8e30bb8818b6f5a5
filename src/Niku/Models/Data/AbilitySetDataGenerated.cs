/*
 * Holds three Int32 values (id, compositeAbilityId, abilityId), each stored XORed with
 * IntShieldValue and unmasked on get. JSON input goes through the masking setters. The binary
 * methods move the masked fields unchanged, so the stream layout is three 4-byte integers in
 * declaration order.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class AbilitySetDataGenerated : AbstractEntity, IBinaryStream, AbilitySetDataEntity, IdentifiableEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected Int32 _compositeAbilityId;
        protected Int32 _abilityId;
    
        public AbilitySetDataGenerated()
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
                // A value equal to IntShieldValue is stored unchanged, and the getter also returns
                // it unchanged, so it round-trips like any other number.
                _id = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // composite_ability_id
        [Newtonsoft.Json.JsonProperty("composite_ability_id")]
        public virtual Int32 compositeAbilityId
        {
            get
            {
                return (_compositeAbilityId == 0 || _compositeAbilityId == IntShieldValue)
                    ? _compositeAbilityId
                    : _compositeAbilityId ^ IntShieldValue;
            }
            set
            {
                _compositeAbilityId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // ability_id
        [Newtonsoft.Json.JsonProperty("ability_id")]
        public virtual Int32 abilityId
        {
            get
            {
                return (_abilityId == 0 || _abilityId == IntShieldValue)
                    ? _abilityId
                    : _abilityId ^ IntShieldValue;
            }
            set
            {
                _abilityId = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder AbilitySetData from AbstractEntity.GetNullObject; isNull
        /// tests this instance against it with ==.
        /// </summary>
        public static AbilitySetData Null { get { return AbstractEntity.GetNullObject<AbilitySetData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, AbilitySetData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, AbilitySetData>().Clear();
        }

        /// <summary>
        /// Writes 12 bytes of masked integers. ReadFromStream must consume them in the same order
        /// or every value after the first mismatch lands in the wrong field.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            bw.Write(_compositeAbilityId);
            bw.Write(_abilityId);
        }
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _compositeAbilityId = br.ReadInt32(); 
            _abilityId = br.ReadInt32();
        }
    }
}
