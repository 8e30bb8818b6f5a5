/*
 * Declares the GET call to friend/received_requests with one required parameter, session_id. Its
 * parameter table is created the first time parameterKeys is read and is cached in a field, which
 * is the only state the class holds.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class FriendRecievedRequestsRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Cache for parameterKeys; null means it has not been built yet.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FriendRecievedRequestsRequest() {
		}

		public override string path {
			get { return "friend/received_requests"; }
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
				// Gets a single entry below, so the finished table has Count 1.
				_parameterKeys = new Dictionary<string, Requirement>();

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
