/*
 * Describes the stamina heal call: a POST to "stamina_heal" that needs session_id and
 * stamina_token and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class StaminaHealRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string STAMINA_TOKEN = "stamina_token";



		public StaminaHealRequest ()
		{
		}

		public override string path {
			get { return "stamina_heal"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Created once on the first read and then reused, so callers share one dictionary per
		/// request instance, and edits made through it are kept.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( STAMINA_TOKEN,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
