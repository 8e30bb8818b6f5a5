/*
 * Declares the GET call to ios/required_version.json, which takes no parameters and has signing
 * off. parameterKeys still returns a dictionary rather than null, built once and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Niku.Models.Data.Request
{
	/// <summary>
	/// IOS の requiredversion 取得
	/// </summary>
	public class IOSRequiredVersionRequest : AbstractRequest
	{
		/// <summary>
		/// Null until parameterKeys first runs; afterward it holds an empty table.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		public IOSRequiredVersionRequest()
		{
		}

		public override string path {
			get { return "ios/required_version.json"; }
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
				// Nothing is added, so callers get an empty table (Count 0), not null; unlike most
				// calls here, no session_id is listed.
				_parameterKeys = new Dictionary<string, Requirement>();

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
