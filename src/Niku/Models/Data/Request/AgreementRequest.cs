/*
 * Describes the POST "agreement" backend call to the request layer: its path, its method, the two
 * required parameter names and that no signature is needed.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class AgreementRequest : AbstractRequest
    {
        /// <summary>
        /// Callers use these constants as keys when filling in parameter values, so they must match
        /// the names registered in parameterKeys.
        /// </summary>
        public const string SESSION_ID = "session_id";
        public const string AGREEMENT_ID = "agreement_id";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "agreement"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The dictionary is built on first access and then reused, so every later read
                // returns the same instance for this request object.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(AGREEMENT_ID, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
