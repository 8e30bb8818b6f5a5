/*
 * Holds the reply to removing message box entries. Its only data is an int result under the JSON
 * key ok, which is XOR-masked with IntShieldValue in memory and unmasked on read.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class MessageBoxRemoveResponseGenerated :
        AbstractEntity,
        MessageBoxRemoveResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public MessageBoxRemoveResponseGenerated(){
        }

        /// <summary>
        /// Masked storage. Reading the getter gives the plain value, for example 1 set comes back
        /// as 1, and 0 is stored and returned as 0.
        /// </summary>
        protected int _oK;
        [Newtonsoft.Json.JsonProperty( "ok" )]
        public virtual int oK {
            get {
                return _oK == 0 || _oK == IntShieldValue ? _oK : _oK ^ IntShieldValue;
            }
            set {
                _oK = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        /// <summary>
        /// Object from AbstractEntity.GetNullObject that callers compare against instead of a null
        /// reference.
        /// </summary>
        public static MessageBoxRemoveResponse Null {
            get {
                return AbstractEntity.GetNullObject<MessageBoxRemoveResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,MessageBoxRemoveResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,MessageBoxRemoveResponse>().Clear();
        }
    }
}
