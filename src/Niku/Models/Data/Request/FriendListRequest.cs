/*
 * Declares the GET call to friend/list, whose only parameter name, session_id, is required. The
 * name table is created on first access, and the same dictionary object is returned on every later
 * access.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class FriendListRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Null until parameterKeys is first read.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public FriendListRequest() {
		}

		public override string path {
			get { return "friend/list"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// After the first read this returns early, so any change a caller makes to the
				// returned dictionary stays visible to later reads.
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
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
