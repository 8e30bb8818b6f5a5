/*
 * Declares the unsigned POST call to "quest/clear". It requires session_id and clear_data.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class QuestClearRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// The only key specific to this call; unlike the other quest calls here, it takes no
        /// quest_hash or round_id.
        /// </summary>
        public const string CLEAR_DATA = "clear_data";

        public override string path
        {
            get
            {
                return "quest/clear";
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
        /// Cache for parameterKeys, null until first built.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // First read builds the two-entry table; later reads return that same dictionary.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(CLEAR_DATA, Requirement.Required);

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
