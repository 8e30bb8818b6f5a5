/*
 * Describes the unsigned GET call to "request_transfer". Its parameter table requires only
 * session_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class RequestTransferRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public override string path
        {
            get
            {
                return "request_transfer";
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
        /// Cache for parameterKeys; null before the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Built once per object; later reads return the same one-entry dictionary without
                // rebuilding it.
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
