/*
 * Declares the GET call to kajiba_point/exchange_list with one required parameter, session_id. The
 * parameter table is created the first time parameterKeys is read and is cached in a field for
 * later reads.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class KajibaPointExchangeListRequest : AbstractRequest
	{
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Cached table; null until first built.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public KajibaPointExchangeListRequest()
		{
		}

		public override string path {
			get { return "kajiba_point/exchange_list"; }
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
				// One entry is added, so the table has Count 1; the exchange call uses the same
				// route prefix but more keys.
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
