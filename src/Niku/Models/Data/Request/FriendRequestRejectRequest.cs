/*
 * Declares the POST call to friend/request/reject with two required parameters, session_id and
 * player_id. The name table is built the first time parameterKeys is read, is stored in a field,
 * and is returned unchanged on later reads; signing stays off.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class FriendRequestRejectRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string PLAYER_ID = "player_id";


		/// <summary>
		/// Cache for parameterKeys; null means not built yet.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FriendRequestRejectRequest() {
		}

		public override string path {
			get { return "friend/request/reject"; }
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
				_parameterKeys = new Dictionary<string, Requirement>();

				// Key set matches the accept call; only the route decides which action runs.
				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
                _parameterKeys.Add(PLAYER_ID, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
