/*
 * Describes the POST "check_name" call, which needs no signature and, unlike most requests here,
 * takes only a name and no session id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class ChecknameRequest : AbstractRequest
    {
        public const string NAME = "name";

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "check_name"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The parameter set is built on the first read and kept, so the required name key
                // is registered once per instance.
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(NAME, Requirement.Required);
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
