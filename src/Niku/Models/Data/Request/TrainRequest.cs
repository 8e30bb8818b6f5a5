/*
 * Describes the hero training call: a POST to "hero/train" that needs session_id, player_hero_id
 * and resources, all marked required, and is sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class TrainRequest : AbstractRequest
	{

		public const string SESSION_ID = "session_id";
		public const string PLAYER_HERO_ID = "player_hero_id";
		public const string RESOURCES = "resources";



		public TrainRequest ()
		{
		}

		public override string path {
			get { return "hero/train"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Built once and cached; Add would throw on a repeated key, so the three distinct
		/// constants keep this safe to build, and later reads return the cached dictionary
		/// unchanged.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( SESSION_ID, Requirement.Required );
				_parameterKeys.Add( PLAYER_HERO_ID,  Requirement.Required );
				_parameterKeys.Add( RESOURCES,  Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
