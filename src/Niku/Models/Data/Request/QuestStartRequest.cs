/*
 * Declares the unsigned POST call to "quest/start". It requires session_id, quest_hash and
 * start_token.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class QuestStartRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string QUEST_HASH = "quest_hash";

        /// <summary>
        /// QuestContinueRequest carries a continue_token in the same slot, alongside quest_hash.
        /// </summary>
        public const string START_TOKEN = "start_token";

        public override string path
        {
            get
            {
                return "quest/start";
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
        /// Cache for the key table; null means it has not been built yet.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The first read fills the dictionary with three required keys; every later read
                // returns that same instance unchanged.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(QUEST_HASH, Requirement.Required);
                _parameterKeys.Add(START_TOKEN, Requirement.Required);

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
