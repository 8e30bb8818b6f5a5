/*
 * Holds one secret-question entry: an id kept XOR-masked like the other generated entities, and a
 * plain question string. It is loaded from JSON or from a binary stream whose field order
 * WriteToStream and ReadFromStream share.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Niku.Models.Data;


namespace Valtetec.Models.Data {
    [System.Serializable]
    public abstract class SecretQuestionDataGenerated: AbstractEntity, IBinaryStream, IdentifiableEntity, SecretQuestionDataEntity {
        const Int32 IntShieldValue = 7327445;
        const Int64 LongShieldValue = 52964169515137147L;
        
        /// <summary>
        /// id
        /// </summary>
        protected Int32 _id;
        
        /// <summary>
        /// id
        /// </summary>
        [Newtonsoft.Json.JsonProperty("id")]
        public virtual Int32 id {
            get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
            set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
        }
        
        /// <summary>
        /// 秘密の質問
        /// </summary>
        protected String _question;
        
        /// <summary>
        /// 秘密の質問
        /// </summary>
        [Newtonsoft.Json.JsonProperty("question")]
        public virtual String question {
            get { return _question; }
            set { _question = value; }
        }
        
        public static SecretQuestionData Null {
            get {
                return GetNullObject<SecretQuestionData>();
            }
        }
        
        public bool isNull {
            get {
                return this == Null;
            }
        }
        
        private void aotCompilerHint(){
            new SortedDictionary<int, SecretQuestionData>().Clear();
            new SortedDictionary<string, SecretQuestionData>().Clear();
        }
        
        public void WriteToStream(BinaryWriter bw) {
            bw.Write(this._id);
            // A null question is written as an empty string, so after a round trip the field reads
            // back as empty rather than null. BinaryWriter length-prefixes the UTF-8 bytes; for
            // example, "abc" takes 1 + 3 bytes after the 4-byte id.
            bw.Write(string.IsNullOrEmpty(_question) ? string.Empty : this._question);
        }
        
        public void ReadFromStream(BinaryReader br){
            this._id = br.ReadInt32();
            // The id is read as the raw masked value that WriteToStream stored, so it needs no
            // unmasking here.
            this._question = br.ReadString();
        }
    }
}
