/*
 * Declares the unsigned POST call to "message_box/multi_read". It requires session_id and an "ids"
 * parameter.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MessageBoxMultiReadRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// The plural "ids" key is shared with MessageBoxRemoveRequest; MessageBoxReadRequest uses
        /// the singular "id" instead.
        /// </summary>
        public const string IDS = "ids";

        public override string path
        {
            get
            {
                return "message_box/multi_read";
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
        /// Cache for the key table, null until parameterKeys is first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Builds the dictionary once per object and returns the same instance on every
                // later read.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(IDS, Requirement.Required);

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
