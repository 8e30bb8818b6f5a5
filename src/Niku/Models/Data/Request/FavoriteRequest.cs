/*
 * Describes the POST call to the hero/make_favorite route: a fixed route and method, plus a table
 * of three required parameter names (session, player hero and status). The table is built the
 * first time parameterKeys is read and is reused after that, and request signing is switched off.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class FavoriteRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string PLAYER_HERO_ID = "player_hero_id";
		public const string STATUS = "status";


		/// <summary>
		/// Starts null and is filled once by the parameterKeys getter, then kept for the life of
		/// this object.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FavoriteRequest() {
		}

		public override string path {
			get { return "hero/make_favorite"; }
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
				// Keys are added with Dictionary.Add, so listing the same constant twice would
				// throw on the first read.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(PLAYER_HERO_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(STATUS, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
