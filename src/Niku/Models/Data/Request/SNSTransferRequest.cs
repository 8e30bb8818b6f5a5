/*
 * Describes a POST to "sns_transfer" with two Required keys: an SNS type and a unique ID on that
 * SNS. Unlike most requests here, it lists no session ID. The key map is filled on the first read
 * and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// アカウント引き継ぎ
    /// </summary>
    public class SNSTransferRequest : AbstractRequest
    {
        /// <summary>
        /// SNS種別
        /// </summary>
        public const string SNS_TYPE = "sns_type";
        /// <summary>
        /// SNSでのユニークID
        /// </summary>
        public const string SNS_ID = "sns_id";

        /// <summary>
        /// Cached key map, null until first use.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "sns_transfer"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Later reads get the same dictionary instance.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // No SESSION_ID entry is added, so the finished map holds exactly these two keys.
                _parameterKeys.Add(SNS_TYPE, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(SNS_ID, AbstractRequest.Requirement.Required);
                // Count 2, both Required.
                return _parameterKeys;
            }
        }
        /// <summary>
        /// Returns false for this request.
        /// </summary>
        public override bool isSignatureRequired { get { return false; } }

        #endregion AbstractRequest members
    }
}
