/*
 * Holds the news reply: a single news_data list that Newtonsoft.Json fills through the
 * JsonProperty key and that is stored without masking. Null and isNull offer the null-object check
 * based on AbstractEntity.GetNullObject.
 */
namespace Niku.Models.Data.Response {

    [System.Serializable]
    public abstract class NewsResponseGenerated :
        AbstractEntity,
        NewsResponseEntity {

        private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

        public NewsResponseGenerated(){
        }

        /// <summary>
        /// The list reference is kept as given, not copied, and stays null if the JSON has no
        /// news_data key.
        /// </summary>
        protected System.Collections.Generic.List<NewsData> _newsData;
        [Newtonsoft.Json.JsonProperty( "news_data" )]
        public virtual System.Collections.Generic.List<NewsData> newsData {
            get {
                return _newsData;
            }
            set {
                _newsData = value;
            }
        }

        public static NewsResponse Null {
            get {
                return AbstractEntity.GetNullObject<NewsResponse>();
            }
        }

        public bool isNull {
            get {
                return this == Null;
            }
        }

        private void aotCompilerHint() {
            new System.Collections.Generic.SortedDictionary<int,NewsResponse>().Clear();
            new System.Collections.Generic.SortedDictionary<string,NewsResponse>().Clear();
        }
    }
}
