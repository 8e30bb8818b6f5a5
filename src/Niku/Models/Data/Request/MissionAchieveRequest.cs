/*
 * Declares the unsigned POST call to "mission/achieve". It requires three keys: session_id,
 * mission_type and mission_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MissionAchieveRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string MISSION_TYPE = "mission_type";

        /// <summary>
        /// This call names the mission with mission_id, while MissionRewardRequest uses a plain
        /// "id" key next to the same mission_type.
        /// </summary>
        public const string MISSION_ID = "mission_id";

        public override string path
        {
            get
            {
                return "mission/achieve";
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
        /// Cache for parameterKeys; null means not yet built.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built on first access, then returned unchanged, so the three Add calls run once
                // for this object.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MISSION_TYPE, Requirement.Required);
                _parameterKeys.Add(MISSION_ID, Requirement.Required);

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
