/*
 * Describes the GET "check_secret_password" call, which requires a session id and needs no
 * signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class CheckSecretPasswordRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "check_secret_password"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Lazily builds the key set once per instance; later calls return the stored
                // dictionary holding just the session id requirement.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
