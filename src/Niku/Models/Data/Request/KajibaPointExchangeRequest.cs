/*
 * Declares the POST call to kajiba_point/exchange. It needs three required names: the session,
 * exchange_item_map_id and kajiba_token. It shares the kajiba_point/ prefix with the exchange-list
 * call. The parameter table is built lazily on first read and reused afterward.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class KajibaPointExchangeRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
        /// <summary>
        /// The name is exchange_item_map_id, not an item id, so callers must use this exact string.
        /// </summary>
        public const string EXCHANGE_ITEM_MAP_ID = "exchange_item_map_id";
		public const string KAJIBA_TOKEN = "kajiba_token";


		/// <summary>
		/// Holds the cached parameter table; null before the first read.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public KajibaPointExchangeRequest() {
		}

		public override string path {
			get { return "kajiba_point/exchange"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Three Add calls follow; a duplicated constant would throw here on the first
				// read.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(EXCHANGE_ITEM_MAP_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(KAJIBA_TOKEN, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
