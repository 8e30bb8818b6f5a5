/*
 * Describes the POST "client_error" call, which sends a session id and an error message, both
 * required, without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ClientErrorRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string ERROR_MESSAGE = "error_message";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "client_error"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Built on the first access only; the cached dictionary then holds both required
                // keys for every later read.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(ERROR_MESSAGE, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
