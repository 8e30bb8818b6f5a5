/*
 * Holds one ability record: id, name, short name, type, two values and a group id. It loads from
 * JSON by the snake_case JsonProperty names or from a binary stream. Each int property stores its
 * field XORed with IntShieldValue through the setter and decodes it in the getter, leaving 0 and
 * IntShieldValue unchanged. The two stream methods copy the encoded fields directly, in one fixed
 * order. The shared Null object from GetNullObject marks an absent ability.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class AbilityDataGenerated : AbstractEntity, IBinaryStream, AbilityDataEntity, IdentifiableEntity
    {

        #region Field

        private const int  IntShieldValue = 0x6FCED5;            // default shield value.
        private const long LongShieldValue = 52964169515137147L; // default shield value.

        /// <summary>
        /// This and the other int fields hold encoded values. Outside the stream methods, use the
        /// properties.
        /// </summary>
        protected int _id;
        protected string _name;
        protected string _shortName;
        protected int _type;
        protected int _valueA;
        protected int _valueB;
        protected int _groupId;

        #endregion Field

        #region Constructor

        public AbilityDataGenerated():base(){
            
        }

        #endregion Constructor

        #region AbilityDataEntity

        [JsonProperty( "id" )]
        public virtual int id
        {
            // Setting 0 stores 0 and reads back 0. Any other value v is stored as v XOR
            // IntShieldValue and XORed again on read, which returns v, because no other input
            // encodes to 0 or to the key.
            get { return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue; }
            set { this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        [JsonProperty( "name" )]
        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Maps the JSON key short_name. Like name, it is stored without encoding.
        /// </summary>
        [JsonProperty( "short_name" )]
        public virtual string shortName
        {
            get { return _shortName; }
            set { _shortName = value; }
        }

        [JsonProperty( "type" )]
        public virtual int type
        {
            get { return (_type == 0 || _type == IntShieldValue) ? _type : _type ^ IntShieldValue; }
            set { this._type = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        [JsonProperty( "value_a" )]
        public virtual int valueA
        {
            // Follows the same rule as id, so the raw field alone does not give the real value.
            get { return (_valueA == 0 || _valueA == IntShieldValue) ? _valueA : _valueA ^ IntShieldValue; }
            set { this._valueA = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        [JsonProperty( "value_b" )]
        public virtual int valueB
        {
            get { return (_valueB == 0 || _valueB == IntShieldValue) ? _valueB : _valueB ^ IntShieldValue; }
            set { this._valueB = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        [JsonProperty( "group_id" )]
        public virtual int groupId
        {
            get { return (_groupId == 0 || _groupId == IntShieldValue) ? _groupId : _groupId ^ IntShieldValue; }
            set { this._groupId = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        #endregion AbilityDataEntity

        #region static member

        public static AbilityData Null
        {
            get { return GetNullObject<AbilityData>(); }
        }

        public bool isNull
        {
            // True only when this is the object that Null returns.
            get { return this == Null; }
        }

        #endregion static member
        #region Custom

		// This method will be never called to avoid AOT exception concerning Generic<T> class
		private void aotCompilerHint()
		{
			SortedDictionary<int, AbilityData> hintDictIntKey = new SortedDictionary<int, AbilityData>();
			hintDictIntKey.Clear();

			SortedDictionary<string, AbilityData> hintDictStrKey = new SortedDictionary<string, AbilityData>();
			hintDictStrKey.Clear();
		}

        #endregion Custom

        #region IBinaryStream
        public void WriteToStream( BinaryWriter bw )
        {
            // Writes seven values in the order id, name, shortName, type, valueA, valueB, groupId,
            // with the ints in encoded form. ReadFromStream reads them in the same order, so a
            // reorder or an added field on one side misaligns the other.
            bw.Write( _id );
            // Null or empty strings are written as empty, since BinaryWriter.Write(string) rejects
            // null. They read back as empty strings.
            bw.Write( string.IsNullOrEmpty(_name) ? string.Empty : _name );
            bw.Write( string.IsNullOrEmpty(_shortName) ? string.Empty : _shortName );
            bw.Write( _type );
            bw.Write( _valueA );
            bw.Write( _valueB );
            bw.Write( _groupId );
        }

        public void ReadFromStream( BinaryReader br )
        {
            // Assigning the fields directly keeps the stream's encoded ints as they are. Going
            // through the setters would XOR them again.
            _id = br.ReadInt32();
            _name = br.ReadString();
            _shortName = br.ReadString();
            _type = br.ReadInt32();
            _valueA = br.ReadInt32();
            _valueB = br.ReadInt32();
            _groupId = br.ReadInt32();
        }
        #endregion IBinaryStream
    }
}
