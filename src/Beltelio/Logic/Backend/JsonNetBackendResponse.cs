/*
 * Maps the JSON envelope the backend returns, with error fields, status, timestamp, master data
 * version and a typed result. BackendLogic deserializes into JsonNetBackendResponse<T>, keeps the
 * source text in sourceJson, and uses ToObject to convert it to the object-typed form stored on
 * BackendResult. resultJson re-parses sourceJson to recover the result as JSON text.
 */
using Newtonsoft.Json;

namespace Beltelio.Logic.Backend
{
    /// <summary>
    /// AGRISAPI JSONレスポンスクラス
    /// </summary>
    public class JsonNetBackendResponse<T> : BackendResponse
    {

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public JsonNetBackendResponse()
        {
            // When the JSON omits these fields, a zero error_code and timestamp read as success
            // and no server time.
            error_code = 0;
            timestamp = 0;
            result = default(T);
            _resultJson = string.Empty;
        }

        private JsonNetBackendResponse(T result)
        :this()
        {
            this.result = result;
        }

        [JsonProperty("error_action")]
        public int error_action
        {
            get;
            set;
        }

        [JsonProperty("error_message")]
        public string error_message
        {
            get;
            set;
        }

        [JsonProperty("status")]
        public int status
        {
            get;
            set;
        }

        [JsonProperty("error_code")]
        public int error_code
        {
            get;
            set;
        }

        [JsonProperty("timestamp")]
        public long timestamp
        {
            get;
            set;
        }

        [JsonProperty("master_data_version")]
        public string masterDataVersion
        {
            get;
            set;
        }

        [JsonProperty("result")]
        public T result
        {
            get;
            set;
        }

        /// <summary>
        /// Set by BackendLogic after deserializing; resultJson parses it.
        /// </summary>
        public string sourceJson
        {
            get;
            set;
        }

        private string _resultJson = string.Empty;

        public string resultJson
        {
            get{
                // Computed on first read and cached, but an absent result caches an empty string,
                // so every read parses sourceJson again; for an object or array result the token's
                // ToString gives its JSON text.
                if(string.IsNullOrEmpty(_resultJson)){
                    object parsedResult = JsonConvert.DeserializeObject<JsonNetBackendResponse<object>>(sourceJson).result;
                    _resultJson = parsedResult != null ? parsedResult.ToString() : string.Empty; 
                }
                return _resultJson;             
            }
        }

        public T GetContent()
        {
            return result;            
        }

        public override string ToString()
        {
            // Serializes every public property, so sourceJson and resultJson appear in the output
            // and the resultJson getter runs.
            return JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
        }

        public JsonNetBackendResponse<object> ToObject(){
            // _resultJson is not copied, so the copy computes resultJson again from sourceJson on
            // first use.
            return new JsonNetBackendResponse<object>(){
                error_action = this.error_action,
                error_message = this.error_message,
                status = this.status,
                error_code = this.error_code,
                timestamp = this.timestamp,
                result = this.result,
                sourceJson = this.sourceJson,
                masterDataVersion = this.masterDataVersion,
            };            
        }

    }
}
