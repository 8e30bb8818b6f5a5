/*
 * Describes the unsigned GET call to "photon_appkey". Its parameter table requires only
 * session_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class PhotonAppkeyRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public override string path
        {
            get
            {
                return "photon_appkey";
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
        /// Null until the getter first runs; afterwards it holds the one-entry table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The first read builds and stores the table, and later reads reuse it. A caller
                // that edits the returned dictionary changes it for every later reader of this
                // object.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);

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
