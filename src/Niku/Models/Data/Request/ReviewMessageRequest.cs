/*
 * Declares the unsigned POST call to "review_message". It requires session_id,
 * store_review_term_id and message.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class ReviewMessageRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// The same key string as in ReviewRateRequest; both review calls require it alongside
        /// session_id.
        /// </summary>
        public const string STORE_REVIEW_TERM_ID = "store_review_term_id";

        public const string MESSAGE = "message";

        public override string path
        {
            get
            {
                return "review_message";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        /// <summary>
        /// Lazily built key table; null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached dictionary after the first read, so the three Add calls run
                // once per instance.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(STORE_REVIEW_TERM_ID, Requirement.Required);
                _parameterKeys.Add(MESSAGE, Requirement.Required);

                return _parameterKeys;
            }
        }

        public override bool isSignatureRequired
        {
            get
            {
                return false;
            }
        }

    }
}
