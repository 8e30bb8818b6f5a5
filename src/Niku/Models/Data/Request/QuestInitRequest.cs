/*
 * Declares the unsigned POST call to "quest/init". It requires five keys: session_id,
 * current_deck_id, stage_id, helper_id and return_match.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class QuestInitRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string CURRENT_DECK_ID = "current_deck_id";

        public const string STAGE_ID = "stage_id";

        public const string HELPER_ID = "helper_id";

        /// <summary>
        /// The last of the five keys. Every key in this table is marked Required, including
        /// helper_id and return_match.
        /// </summary>
        public const string RETURN_MATCH = "return_match";

        public override string path
        {
            get
            {
                return "quest/init";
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
        /// Null until parameterKeys is first read; from then on it holds the five-entry table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return the cached dictionary, so the five Add calls run only once
                // per instance. Adding a sixth key means a new constant plus one more Add line
                // below; reusing an existing key string would make Dictionary.Add throw.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(CURRENT_DECK_ID, Requirement.Required);
                _parameterKeys.Add(STAGE_ID, Requirement.Required);
                _parameterKeys.Add(HELPER_ID, Requirement.Required);
                _parameterKeys.Add(RETURN_MATCH, Requirement.Required);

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
