/*
 * Declares the unsigned POST call to "register_sns_transfer". It requires session_id, sns_type and
 * sns_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class RegisterSNSTransferRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string SNS_TYPE = "sns_type";

        /// <summary>
        /// Paired with SNS_TYPE; both are listed as Required in the table below.
        /// </summary>
        public const string SNS_ID = "sns_id";

        public override string path
        {
            get
            {
                return "register_sns_transfer";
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
        /// Null until parameterKeys is first read, then keeps the built table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Lazy build: the three Add calls run on the first read only, and later reads get
                // the cached dictionary. Edits a caller makes to it persist for this request
                // object.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(SNS_TYPE, Requirement.Required);
                _parameterKeys.Add(SNS_ID, Requirement.Required);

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
