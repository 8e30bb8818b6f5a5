/*
 * Declares the unsigned POST call to "message_box/read". It requires session_id and a single "id".
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MessageBoxReadRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// Singular key; the multi-read and remove calls take "ids" instead.
        /// </summary>
        public const string ID = "id";

        public override string path
        {
            get
            {
                return "message_box/read";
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
        /// Null until the first read of parameterKeys; it then keeps the built table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Lazy build: the first read creates and fills the table, and later reads return
                // that same dictionary without adding again.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(ID, Requirement.Required);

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
