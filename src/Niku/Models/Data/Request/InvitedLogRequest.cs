/*
 * Declares the POST call to invited_log with two required parameters, session_id and app. The
 * parameter table is created on the first read of parameterKeys and is then returned unchanged on
 * every later read.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Niku.Models.Data.Request {
	public class InvitedLogRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string APP = "app";


		/// <summary>
		/// Null until the getter first builds it.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public InvitedLogRequest() {
		}

		public override string path {
			get { return "invited_log"; }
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

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				// The app key has no counterpart in the other calls shown here; like session_id,
				// it is Required.
				_parameterKeys.Add(APP, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
