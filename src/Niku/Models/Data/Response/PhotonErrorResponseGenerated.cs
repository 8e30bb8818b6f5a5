/*
 * Holds an error reply whose only data is an int ok. The value is XOR-masked with IntShieldValue
 * in its field and unmasked on read, and Null and isNull give the null-object check.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class PhotonErrorResponseGenerated :
        AbstractEntity,
        PhotonErrorResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public PhotonErrorResponseGenerated(){
        }

        /// <summary>
        /// Masked storage. Reading it gives the plain value, for example 1 set reads back as 1,
        /// while 0 and IntShieldValue are kept unmasked.
        /// </summary>
        protected int _ok;
        [Newtonsoft.Json.JsonProperty( "ok" )]
        public virtual int ok {
            get {
                return _ok == 0 || _ok == IntShieldValue ? _ok : _ok ^ IntShieldValue;
            }
            set {
                _ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
            }
        }

        public static PhotonErrorResponse Null {
            get {
                return AbstractEntity.GetNullObject<PhotonErrorResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,PhotonErrorResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,PhotonErrorResponse>().Clear();
        }
    }
}
