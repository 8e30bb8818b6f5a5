/*
 * Describes the solo coliseum start call: a POST to "solo_coliseum/start" that needs session_id
 * and player_id and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class SoloColiseumStartRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string PLAYER_ID = "player_id";



		public SoloColiseumStartRequest ()
		{
		}

		public override string path {
			get { return "solo_coliseum/start"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Built on the first read and cached, so each later read returns the same dictionary, and
		/// any change a caller makes to it stays for this instance.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( PLAYER_ID,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
