/*
 * Describes the POST "coliseum/create_success" call, which takes a session id and a key, both
 * required, and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ColiseumCreateSuccessRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";
        public const string KEY = "key";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "coliseum/create_success"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // Filled on the first read and cached, so both required entries are registered
                // once and shared by later reads.
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(KEY, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
