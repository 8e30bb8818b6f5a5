/*
 * Declares the GET call to quest/helpers, which needs session_id and stage_id, both required. The
 * parameter table is created on the first read of parameterKeys and kept in a field, so later
 * reads return the same dictionary.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class HelpersRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string STAGE_ID = "stage_id";


		/// <summary>
		/// Cached table; null until first built.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public HelpersRequest() {
		}
		// パス
		public override string path {
			get { return "quest/helpers"; }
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
                // stage_id is the only key here besides the session, so it is what distinguishes
                // one helpers lookup from another.
                _parameterKeys.Add(STAGE_ID, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
