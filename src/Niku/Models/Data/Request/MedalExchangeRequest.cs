/*
 * Describes the unsigned POST call to "medal/exchange". It requires session_id and
 * medal_exchange_item_id.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MedalExchangeRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        /// <summary>
        /// This call is keyed by an item id, whereas MedalExchangeListRequest takes
        /// medal_exchange_type instead.
        /// </summary>
        public const string MEDAL_EXCHANGE_ITEM_ID = "medal_exchange_item_id";

        public override string path
        {
            get
            {
                return "medal/exchange";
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
        /// Null until the getter below runs for the first time; after that it holds the two-entry
        /// table.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is built on first access and the cached reference is returned
                // afterwards, so both Add calls run once per object.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MEDAL_EXCHANGE_ITEM_ID, Requirement.Required);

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
