/*
 * Declares the unsigned POST call to "panel_mission/achieve". It requires session_id and
 * panel_mission_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class PanelMissionAchieveRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// This call uses its own panel_mission_id key rather than the mission_type/mission_id pair
        /// of MissionAchieveRequest.
        /// </summary>
        public const string PANEL_MISSION_ID = "panel_mission_id";

        public override string path
        {
            get
            {
                return "panel_mission/achieve";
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
        /// Cache for the key table; null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built once on first access, then the same dictionary is returned on every later
                // read.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(PANEL_MISSION_ID, Requirement.Required);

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
