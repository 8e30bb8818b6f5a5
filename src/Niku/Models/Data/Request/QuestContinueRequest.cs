/*
 * Declares the unsigned POST call to "quest/continue". Its parameter table requires four keys:
 * session_id, quest_hash, continue_token and round_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class QuestContinueRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// quest_hash is also required by QuestStartRequest and QuestGiveupRequest, and round_id is
        /// shared with QuestGiveupRequest.
        /// </summary>
        public const string QUEST_HASH = "quest_hash";

        public const string CONTINUE_TOKEN = "continue_token";

        public const string ROUND_ID = "round_id";

        public override string path
        {
            get
            {
                return "quest/continue";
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
        /// Null until parameterKeys is first read; it then caches the four-entry table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached table when present, so the four Add calls below run once per
                // object. A duplicated key among them would make Dictionary.Add throw on that
                // first read.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(QUEST_HASH, Requirement.Required);
                _parameterKeys.Add(CONTINUE_TOKEN, Requirement.Required);
                _parameterKeys.Add(ROUND_ID, Requirement.Required);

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
