/*
 * Describes a GET call to "medal/exchange_list" that needs no signature. It requires two
 * parameters, session_id and medal_exchange_type.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MedalExchangeListRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string MEDAL_EXCHANGE_TYPE = "medal_exchange_type";

        public override string path
        {
            get
            {
                return "medal/exchange_list";
            }
        }

        /// <summary>
        /// MedalExchangeRequest, the exchange call itself, uses POST; this listing call uses GET.
        /// </summary>
        public override BackendRequest.RequestMethod requestMethod
        {
            get
            {
                return BackendRequest.RequestMethod.GET;
            }
        }

        /// <summary>
        /// Lazily filled cache for parameterKeys; null means the table has not been built yet.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // The table is created on the first read and reused afterwards, so every caller of
                // this object sees one shared dictionary.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MEDAL_EXCHANGE_TYPE, Requirement.Required);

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
