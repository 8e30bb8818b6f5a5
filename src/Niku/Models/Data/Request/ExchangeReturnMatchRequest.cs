/*
 * Describes the POST request to exchange_return_match, which requires a session id and a return
 * match token and needs no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	public class ExchangeReturnMatchRequest : AbstractRequest
	{
		public override string path { get { return "exchange_return_match"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		
		private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if (_parameterKeys != null)
				{
					return _parameterKeys;
				}
				// Built lazily on the first read and cached, so repeated reads share one
				// dictionary.
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add(SESSION_ID, Requirement.Required);
				_parameterKeys.Add(RETURN_MATCH_TOKEN, Requirement.Required);
				return _parameterKeys;
			}
		}

		public const string SESSION_ID = "session_id";
		/// <summary>
		/// The key is return_match_token, which differs from the return_match key in
		/// CoopQuestInitRequest.
		/// </summary>
		public const string RETURN_MATCH_TOKEN = "return_match_token";
		public override bool isSignatureRequired { get { return false; } }
	}
}
