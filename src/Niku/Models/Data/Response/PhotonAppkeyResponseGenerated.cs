/*
 * Holds an appkey and a token as strings, each filled by Newtonsoft.Json from its JsonProperty key
 * and stored exactly as received. No XOR masking is applied, because the class has no int members.
 * Null and isNull compare against the AbstractEntity.GetNullObject instance.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class PhotonAppkeyResponseGenerated :
        AbstractEntity,
        PhotonAppkeyResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public PhotonAppkeyResponseGenerated(){
        }

        /// <summary>
        /// The string is kept as assigned, and it is null when the key is missing from the JSON.
        /// </summary>
        protected string _appkey;
        [Newtonsoft.Json.JsonProperty( "appkey" )]
        public virtual string appkey {
            get {
                return _appkey;
            }
            set {
                _appkey = value;
            }
        }

        protected string _token;
        [Newtonsoft.Json.JsonProperty( "token" )]
        public virtual string token {
            get {
                return _token;
            }
            set {
                _token = value;
            }
        }

        public static PhotonAppkeyResponse Null {
            get {
                return AbstractEntity.GetNullObject<PhotonAppkeyResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,PhotonAppkeyResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,PhotonAppkeyResponse>().Clear();
        }
    }
}
