/*
 * Describes a GET of "android/required_version.json" that takes no parameters and needs no
 * signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    public class AndroidRequiredVersionRequest : AbstractRequest
    {

        private Dictionary<string, Requirement> _parameterKeys;

        public override string path { get { return "android/required_version.json"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                {
                    return _parameterKeys;
                }
                // The dictionary stays empty, so this request declares no keys at all. It is still
                // created once and cached like the parameter sets of the other requests.
                _parameterKeys = new Dictionary<string, Requirement>();
                return _parameterKeys; 
            }
        } 
        public override bool isSignatureRequired { get { return false; } }
    }
}
