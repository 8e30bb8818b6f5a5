/*
 * Holds one ability group record (id, name, categoryId, priority), filled either from JSON through
 * the public properties or from a binary stream through ReadFromStream. Each Int32 is kept in its
 * field XORed with IntShieldValue and is unmasked only by its getter. WriteToStream and
 * ReadFromStream copy the masked fields directly in one fixed order, so a record written by one
 * reads back unchanged through the other.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class AbilityGroupDataGenerated : AbstractEntity, IBinaryStream, AbilityGroupDataEntity, IdentifiableEntity 
    {
        /// <summary>
        /// Mask for every Int32 field: the stored value is the real value XORed with this constant,
        /// except that 0 and the constant itself are stored as they are.
        /// </summary>
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected String _name;
        protected Int32 _categoryId;
        protected Int32 _priority;
    
        public AbilityGroupDataGenerated()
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
                // Example: setting 5 stores 5 ^ 7327445 = 7327440; the getter sees neither 0 nor
                // the mask and XORs it back to 5. A masked value can never equal 0 or the mask, so
                // the two pass-through cases can't be confused with masked ones.
                _id = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // name
        [Newtonsoft.Json.JsonProperty("name")]
        public virtual String name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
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
        
        // priority
        [Newtonsoft.Json.JsonProperty("priority")]
        public virtual Int32 priority
        {
            get
            {
                return (_priority == 0 || _priority == IntShieldValue)
                    ? _priority
                    : _priority ^ IntShieldValue;
            }
            set
            {
                _priority = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        public static AbilityGroupData Null { get { return AbstractEntity.GetNullObject<AbilityGroupData>(); } }
        /// <summary>
        /// isNull compares this entity with the object returned by Null using ==, so callers can
        /// test for that placeholder record rather than for a null reference.
        /// </summary>
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, AbilityGroupData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, AbilityGroupData>().Clear();
        }

        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            // A null name is written as an empty string, so after a round trip through the stream
            // it comes back as "" rather than null.
            bw.Write( string.IsNullOrEmpty(_name) ? string.Empty : _name );
            bw.Write(_categoryId);
            bw.Write(_priority);
        }
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _name = br.ReadString(); 
            _categoryId = br.ReadInt32();
            _priority = br.ReadInt32();
        }
    }
}
