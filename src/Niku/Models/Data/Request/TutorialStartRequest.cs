/*
 * Describes the tutorial start call: a POST to "tutorial/start" that needs session_id, quest_hash
 * and start_token and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class TutorialStartRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string QUEST_HASH = "quest_hash";
		public const string START_TOKEN = "start_token";



		public TutorialStartRequest ()
		{
		}

		public override string path {
			get { return "tutorial/start"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Filled on the first read and cached; the three keys are distinct constants, so Add never
		/// meets a duplicate, and each later read returns this same dictionary.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( QUEST_HASH,  Requirement.Required );
				_parameterKeys.Add( START_TOKEN,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
