/*
 * Describes the unsigned GET call to "mission". It requires session_id and mission_type.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MissionRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// The same mission_type key is also required by MissionAchieveRequest and
        /// MissionRewardRequest.
        /// </summary>
        public const string MISSION_TYPE = "mission_type";

        public override string path
        {
            get
            {
                return "mission";
            }
        }

        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        /// <summary>
        /// Null until the getter first runs, after which it holds the two required keys.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // First read creates and fills the dictionary; every later read returns that same
                // instance.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MISSION_TYPE, Requirement.Required);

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
