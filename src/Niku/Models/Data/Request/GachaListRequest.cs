/*
 * Declares the GET call to gacha/list, whose only parameter is the required session_id. The
 * parameter table is created lazily the first time parameterKeys is read, and that same dictionary
 * is returned on every later read.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request
{
	public class GachaListRequest : AbstractRequest
	{
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Null until the getter first builds it.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public GachaListRequest()
		{
		}

		public override string path {
			get { return "gacha/list"; }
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
				// A single entry is added, so the table has Count 1.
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
