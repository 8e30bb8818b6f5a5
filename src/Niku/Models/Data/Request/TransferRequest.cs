/*
 * Describes the transfer call: a POST to "transfer" that needs only transfer_session_id and is
 * sent without a signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{

	public class TransferRequest : AbstractRequest
	{

		public const string TRANSFER_SESSION_ID = "transfer_session_id";



		public TransferRequest ()
		{
		}

		public override string path {
			get { return "transfer"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}
		
		private Dictionary<string, Requirement> _parameterKeys;
		/// <summary>
		/// Created on the first read and cached in _parameterKeys, so every later read returns that
		/// one-entry dictionary.
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if( _parameterKeys != null ) {
					return _parameterKeys;
				}

				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add( TRANSFER_SESSION_ID, Requirement.Required );
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}

}
