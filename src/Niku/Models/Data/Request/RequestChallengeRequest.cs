/*
 * Describes the unsigned GET call to "request_challenge", the one call in this set with an empty
 * parameter table. It defines no SESSION_ID constant.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class RequestChallengeRequest : AbstractRequest
    {
        public override string path
        {
            get
            {
                return "request_challenge";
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
        /// Null until parameterKeys is first read; it then holds an empty dictionary.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                if (_parameterKeys != null)
                    return _parameterKeys;

                // No keys are added, so a read of parameterKeys returns a dictionary with a Count
                // of zero rather than null.
                _parameterKeys = new Dictionary<string, Requirement>();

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
