/*
 * Describes a POST to "signup" with six keys. It carries no session ID. ADID is the only Optional
 * key, while challenge, response, platform, version and initial hero ID are Required. The key map
 * is built on the first read of parameterKeys and cached for later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
    /// <summary>
    /// ユーザ登録
    /// </summary>
    public class SignupRequest : AbstractRequest
    {
        /// <summary>
        /// RISOS要求
        /// </summary>
        public const string CHALLENGE = "challenge";
        /// <summary>
        /// RISOS応答
        /// </summary>
        public const string RESPONSE = "response";
        /// <summary>
        /// iOS AdID
        /// </summary>
        public const string ADID = "adid";
        /// <summary>
        /// プラットフォーム
        /// </summary>
        public const string PLATFORM = "platform";
        /// <summary>
        /// アプリバージョン
        /// </summary>
        public const string VERSION = "version";
        /// <summary>
        /// 最初に選んだHERO_ID
        /// </summary>
        public const string INITIAL_HERO_ID = "initial_hero_id";

        /// <summary>
        /// Null until the first read of parameterKeys.
        /// </summary>
        private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

        #region AbstractRequest members

        public override string path { get { return "signup"; } }
        public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
        public override Dictionary<string, AbstractRequest.Requirement> parameterKeys
        {
            get
            {
                // Returns the existing map on later reads.
                if (_parameterKeys != null) return _parameterKeys;
                _parameterKeys = new Dictionary<string, Requirement>();
                // CHALLENGE and RESPONSE are added as a Required pair.
                _parameterKeys.Add(CHALLENGE, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(RESPONSE, AbstractRequest.Requirement.Required);
                // ADID is marked Optional, so this map lets a signup request be described without
                // it.
                _parameterKeys.Add(ADID, AbstractRequest.Requirement.Optional);
                _parameterKeys.Add(PLATFORM, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(VERSION, AbstractRequest.Requirement.Required);
                // Same "initial_hero_id" string as the INITIAL_HERO_ID constant; it differs from
                // the "hero_id" key in ShopStartRequest.
                _parameterKeys.Add(INITIAL_HERO_ID, AbstractRequest.Requirement.Required);
                // Six entries: five Required and one Optional.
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
