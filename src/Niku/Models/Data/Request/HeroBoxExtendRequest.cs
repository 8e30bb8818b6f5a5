/*
 * Declares the POST call to hero_box_extend with three required parameters: session, extend_token
 * and crystal_amount. Its route is a single segment, not under hero/ like the favorite and kizuna
 * calls. The parameter table is built once and reused.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	public class HeroBoxExtendRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string EXTEND_TOKEN = "extend_token";
		public const string CRYSTAL_AMOUNT = "crystal_amount";


		/// <summary>
		/// Holds the cached parameter table; null before the first read.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public HeroBoxExtendRequest() {
		}

		// パス
		public override string path {
			// A single segment with no slash, unlike hero/make_favorite.
			get { return "hero_box_extend"; }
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
				// Three Required entries are added, so the table has Count 3.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(EXTEND_TOKEN, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(CRYSTAL_AMOUNT, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
