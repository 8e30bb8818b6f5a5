/*
 * Declares the GET call to gacha/list_ticket with one required parameter, session_id.
 * parameterKeys builds its table on the first read, stores it in a field, and returns that stored
 * object afterward.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Niku.Models.Data.Request
{
	public class GachaListTicketRequest : AbstractRequest
	{
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Cache for parameterKeys; null means not built yet.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		public GachaListTicketRequest()
		{
		}

		public override string path {
			get { return "gacha/list_ticket"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get { return Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Only session_id goes in, the same key set as the other gacha list calls.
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
