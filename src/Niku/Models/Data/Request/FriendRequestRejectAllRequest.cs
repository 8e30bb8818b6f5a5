/*
 * Declares a POST to friend/request/reject_all. Unlike the single-reject call, it takes no
 * player_id, only the required session_id. The parameter table is created lazily on first read and
 * cached for later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class FriendRequestRejectAllRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Cached parameter table; null until first built.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FriendRequestRejectAllRequest() {
		}

		public override string path {
			get { return "friend/request/reject_all"; }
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

				// This is the only entry, so a player_id is not part of this call's key set.
				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
