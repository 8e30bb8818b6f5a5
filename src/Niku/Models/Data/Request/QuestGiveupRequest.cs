/*
 * Declares the unsigned POST call to "quest/giveup". It requires session_id, quest_hash and
 * round_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class QuestGiveupRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string QUEST_HASH = "quest_hash";

        /// <summary>
        /// The same key and string as in QuestContinueRequest; QuestStartRequest does not require
        /// it.
        /// </summary>
        public const string ROUND_ID = "round_id";

        public override string path
        {
            get
            {
                return "quest/giveup";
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
        /// Lazily built key table; null before the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built on first access and reused afterwards, so the three entries are added
                // once. Callers share the returned dictionary for the life of this object.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(QUEST_HASH, Requirement.Required);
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
