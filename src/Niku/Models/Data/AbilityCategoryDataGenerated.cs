/*
 * Holds one ability-category record (id, name, priority). The record can be filled from JSON
 * through the JsonProperty names or from a binary stream. The int properties keep their backing
 * fields XORed with IntShieldValue: the setter encodes and the getter decodes. WriteToStream and
 * ReadFromStream move the encoded fields directly. A shared object from GetNullObject stands for a
 * missing record, and isNull tests against it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Niku.Models.Data
{
    [Serializable]
    public abstract class AbilityCategoryDataGenerated : AbstractEntity, IBinaryStream, AbilityCategoryDataEntity, IdentifiableEntity
    {

        #region Field

        private const int  IntShieldValue = 0x6FCED5;            // default shield value.
        private const long LongShieldValue = 52964169515137147L; // default shield value.

        /// <summary>
        /// Holds the encoded form. Read it through id, except in the stream methods.
        /// </summary>
        protected int _id;
        protected string _name;
        protected int _priority;

        #endregion Field

        #region Constructor

        public AbilityCategoryDataGenerated():base(){
            
        }

        #endregion Constructor

        #region AbilityCategoryDataEntity

        [JsonProperty( "id" )]
        public virtual int id
        {
            // 0 and IntShieldValue are kept as they are, and every other value is XORed with
            // IntShieldValue. XOR with the same key undoes itself, and no other input encodes to 0
            // or to the key, so the setter and getter round-trip every int. For example, setting 0
            // stores 0 and reads back 0.
            get { return (_id == 0 || _id == IntShieldValue) ? _id : _id ^ IntShieldValue; }
            set { this._id = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        [JsonProperty( "name" )]
        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        [JsonProperty( "priority" )]
        public virtual int priority
        {
            // Uses the same encoding as id, so a priority of 0 is stored as 0.
            get { return (_priority == 0 || _priority == IntShieldValue) ? _priority : _priority ^ IntShieldValue; }
            set { this._priority = (value == 0 || value == IntShieldValue) ? value : value ^ IntShieldValue; }
        }

        #endregion AbilityCategoryDataEntity

        #region static member

        public static AbilityCategoryData Null
        {
            get { return GetNullObject<AbilityCategoryData>(); }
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
			SortedDictionary<int, AbilityCategoryData> hintDictIntKey = new SortedDictionary<int, AbilityCategoryData>();
			hintDictIntKey.Clear();

			SortedDictionary<string, AbilityCategoryData> hintDictStrKey = new SortedDictionary<string, AbilityCategoryData>();
			hintDictStrKey.Clear();
		}

        #endregion Custom

        #region IBinaryStream
        public void WriteToStream( BinaryWriter bw )
        {
            // Fields are written raw, so the stream carries the encoded ints. ReadFromStream must
            // read them in this same order: int, string, int.
            bw.Write( _id );
            // BinaryWriter.Write(string) throws on null, so a null name is written as an empty
            // string and reads back as empty, not null.
            bw.Write( string.IsNullOrEmpty(_name) ? string.Empty : _name );
            bw.Write( _priority );
        }

        public void ReadFromStream( BinaryReader br )
        {
            // Assigning the field directly keeps the stream value as it is. Going through the
            // setter would XOR it a second time.
            _id = br.ReadInt32();
            _name = br.ReadString();
            _priority = br.ReadInt32();
        }
        #endregion IBinaryStream
    }
}
