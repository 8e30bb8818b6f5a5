/*
 * Declares the unsigned POST call to "photon_error". Its parameter table lists four keys, all
 * required: session_id, status, error_message and operation_code.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class PhotonErrorRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string STATUS = "status";

        public const string ERROR_MESSAGE = "error_message";

        /// <summary>
        /// The last of the four keys; the getter below adds all four with the same Required mark.
        /// </summary>
        public const string OPERATION_CODE = "operation_code";

        public override string path
        {
            get
            {
                return "photon_error";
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
        /// Lazily built key table; null before parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Returns the cached dictionary when it exists, so the four Add calls run only on
                // the first read. Repeating a key among them would make Dictionary.Add throw
                // there.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(STATUS, Requirement.Required);
                _parameterKeys.Add(ERROR_MESSAGE, Requirement.Required);
                _parameterKeys.Add(OPERATION_CODE, Requirement.Required);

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
