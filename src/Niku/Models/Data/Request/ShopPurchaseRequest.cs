/*
 * Describes a POST to "shop/purchase" with seven keys. The session ID and the three flag keys are
 * Required, while the receipt, signed data and signature are Optional. The key map is built once
 * on the first read of parameterKeys and cached in _parameterKeys. It is the only map shown here
 * with more than one Optional entry.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// 購入処理
    /// </summary>
    public class ShopPurchaseRequest : AbstractRequest
    {
        /// <summary>
        /// セッションID
        /// </summary>
        public const string SESSION_ID = "session_id";
        /// <summary>
        /// Google Playの購入レシート
        /// </summary>
        public const string RECEIPT = "receipt";
        /// <summary>
        /// Signed Data
        /// </summary>
        public const string SIGNED_DATA = "signed_data";
        /// <summary>
        /// Signature
        /// </summary>
        public const string SIGNATURE = "signature";
        /// <summary>
        /// 選択済み4鬼人
        /// </summary>
        public const string IS_PROTECTED_FOUR = "is_protected_four";
        /// <summary>
        /// 選択済み5鬼人
        /// </summary>
        public const string IS_PROTECTED_FIVE = "is_protected_five";
        /// <summary>
        /// リストアフラグ
        /// </summary>
        public const string IS_RESTORE = "is_restore";

        /// <summary>
        /// Cached key map, null until first use.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "shop/purchase"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the existing map without rebuilding it.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                _parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                // These three entries are marked Optional, unlike every other key in this map.
                // This map does not decide which of them a caller fills.
                _parameterKeys.Add(RECEIPT, Requirement.Optional);
                _parameterKeys.Add(SIGNED_DATA, Requirement.Optional);
                _parameterKeys.Add(SIGNATURE, Requirement.Optional);
                // The two selection flags and the restore flag are Required alongside the session
                // ID.
                _parameterKeys.Add(IS_PROTECTED_FOUR, Requirement.Required);
                _parameterKeys.Add(IS_PROTECTED_FIVE, Requirement.Required);
                _parameterKeys.Add(IS_RESTORE, Requirement.Required);
                // Seven entries: four Required and three Optional.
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
