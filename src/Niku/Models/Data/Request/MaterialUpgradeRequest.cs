/*
 * Declares the POST call at "material/upgrade", sent without a signature. Its parameter table
 * names three required keys: session_id, material_id and exchange_amount.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;

namespace Niku.Models.Data.Request
{
    public class MaterialUpgradeRequest : AbstractRequest
    {
        public const string SESSION_ID = "session_id";

        public const string MATERIAL_ID = "material_id";

        public const string EXCHANGE_AMOUNT = "exchange_amount";

        public override string path
        {
            get
            {
                return "material/upgrade";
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
        /// Null until parameterKeys is first read; from then on it holds the table built there.
        /// </summary>
        private Dictionary<string, Requirement> _parameterKeys;
        public override Dictionary<string, Requirement> parameterKeys
        {
            get
            {
                // Once built, the same dictionary is handed back as is, so the three Add calls
                // below run at most once per instance. Listing one key twice there would make
                // Dictionary.Add throw on that first read.
                if (_parameterKeys != null)
                    return _parameterKeys;

                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, Requirement.Required);
                _parameterKeys.Add(MATERIAL_ID, Requirement.Required);
                _parameterKeys.Add(EXCHANGE_AMOUNT, Requirement.Required);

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
