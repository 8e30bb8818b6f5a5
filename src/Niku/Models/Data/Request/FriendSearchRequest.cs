/*
 * Declares the GET call to friend/search, which looks players up by player_code rather than by
 * player_id. Both that code and session_id are required. The name table is built lazily and kept
 * in a field for every later read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request {
	public class FriendSearchRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string PLAYER_CODE = "player_code";


		/// <summary>
		/// Cached parameter table; null until parameterKeys is first read.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FriendSearchRequest() {
		}

		public override string path {
			get { return "friend/search"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				// The key is player_code, not player_id, so the two kinds of friend calls do not
				// share this name.
				_parameterKeys.Add(PLAYER_CODE, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
