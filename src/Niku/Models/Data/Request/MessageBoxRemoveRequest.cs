/*
 * Declares the unsigned POST call to "message_box/remove". It requires session_id and "ids", the
 * same two keys MessageBoxMultiReadRequest requires.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MessageBoxRemoveRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string IDS = "ids";

        public override string path
        {
            get
            {
                return "message_box/remove";
            }
        }

        /// <summary>
        /// POST, like the other message box changes; only the plain message box listing uses GET.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.POST;
            }
        }

        /// <summary>
        /// Holds the key table once built; null before the first read.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // After the first read the cached instance is returned, so the entries are added
                // once per object.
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
