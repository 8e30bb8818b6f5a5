/*
 * Declares the unsigned POST call to "mission/reward". It requires session_id, mission_type and a
 * key named "id".
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MissionRewardRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string MISSION_TYPE = "mission_type";

        /// <summary>
        /// The key string is "id", not "mission_id" as in MissionAchieveRequest.
        /// </summary>
        public const string ID = "id";

        public override string path
        {
            get
            {
                return "mission/reward";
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
        /// Lazily built key table; null before the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached table when present, so the three entries are added only on
                // the first read.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MISSION_TYPE, Requirement.Required);
                _parameterKeys.Add(ID, Requirement.Required);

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
