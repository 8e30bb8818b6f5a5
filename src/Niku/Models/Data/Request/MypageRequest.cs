/*
 * Describes the unsigned GET call to "mypage". Its parameter table requires only session_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MypageRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public override string path
        {
            get
            {
                return "mypage";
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
        /// Null until parameterKeys is first read; it then keeps the one-entry dictionary.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is built once per object; repeated reads return the same instance
                // instead of building a new one.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);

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
