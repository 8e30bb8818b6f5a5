/*
 * Pairs a parameterName string with a masked Int32 value under a masked id. JSON fills it through
 * the setters, and the binary methods write and read id, name and value in that order. The
 * integers travel masked and the string is length-prefixed.
 */
using System;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class BattleValueDataGenerated : AbstractEntity, IBinaryStream, BattleValueDataEntity, IdentifiableEntity 
    {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147;
    
        protected Int32 _id;
        protected String _parameterName;
        protected Int32 _value;
    
        public BattleValueDataGenerated()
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
                _id = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        // parameter_name
        [Newtonsoft.Json.JsonProperty("parameter_name")]
        public virtual String parameterName
        {
            get
            {
                return _parameterName;
            }
            set
            {
                _parameterName = value;
            }
        }
        
        // value
        [Newtonsoft.Json.JsonProperty("value")]
        public virtual Int32 value
        {
            get
            {
                return (_value == 0 || _value == IntShieldValue)
                    ? _value
                    : _value ^ IntShieldValue;
            }
            set
            {
                // Inside this setter the keyword value is the incoming argument, not the property,
                // so _value receives the masked argument without calling the property again.
                _value = (value == 0 || value == IntShieldValue)
                    ? value
                    : value ^ IntShieldValue;
            }
        }
        
        /// <summary>
        /// Null returns the placeholder BattleValueData; isNull tests this instance against it with
        /// ==.
        /// </summary>
        public static BattleValueData Null { get { return AbstractEntity.GetNullObject<BattleValueData>(); } }
        public bool isNull { get { return this == Null; }}

        private void aotCompilerHint()
        {
            // Dictionaryを使ったジェネリック型の手動AOT
            new System.Collections.Generic.SortedDictionary<Int32, BattleValueData>().Clear();
            new System.Collections.Generic.SortedDictionary<String, BattleValueData>().Clear();
        }

        /// <summary>
        /// Writes 4 bytes for id, a length-prefixed parameterName (empty when null) and 4 bytes for
        /// the masked value.
        /// </summary>
        public void WriteToStream(System.IO.BinaryWriter bw)
        {
            bw.Write(_id);
            bw.Write( string.IsNullOrEmpty(_parameterName) ? string.Empty : _parameterName );
            bw.Write(_value);
        }
        /// <summary>
        /// Must read in the same id, name, value order; the masked integers go straight into the
        /// fields.
        /// </summary>
        public void ReadFromStream(System.IO.BinaryReader br)
        {
            _id = br.ReadInt32();
            _parameterName = br.ReadString(); 
            _value = br.ReadInt32();
        }
    }
}
