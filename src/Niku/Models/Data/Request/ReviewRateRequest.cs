/*
 * Declares the unsigned POST call to "review_rate". It requires session_id, store_review_term_id
 * and rate.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class ReviewRateRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string STORE_REVIEW_TERM_ID = "store_review_term_id";

        /// <summary>
        /// The field that sets this call apart from ReviewMessageRequest, which takes "message" in
        /// the same place.
        /// </summary>
        public const string RATE = "rate";

        public override string path
        {
            get
            {
                return "review_rate";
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
        /// Null until the getter first runs; it then caches the three-entry table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The first read builds the table and later reads return the same instance. A
                // duplicate key among the Add calls would make Dictionary.Add throw.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(STORE_REVIEW_TERM_ID, Requirement.Required);
                _parameterKeys.Add(RATE, Requirement.Required);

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
