/*
 * Describes one unsigned POST call to the relative path "master_data_version_error". Its parameter
 * table requires two keys, session_id and table_name.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MasterDataVersionErrorRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string TABLE_NAME = "table_name";

        public override string path
        {
            get
            {
                return "master_data_version_error";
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
        /// Stays null until parameterKeys is first read, then keeps the built table for the life of
        /// this object.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Later reads return the cached instance, so the Add calls below run once per
                // object. Any change a caller makes to the returned dictionary is seen by every
                // later reader.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(TABLE_NAME, Requirement.Required);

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
