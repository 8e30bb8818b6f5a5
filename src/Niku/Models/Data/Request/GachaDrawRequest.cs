/*
 * Declares the POST call to gacha/draw with six required parameter names: session, gacha id, draw
 * token, two protection flags and a result. The table is built on the first read of parameterKeys
 * and cached. The step variant of this call uses the same keys except for its id.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request
{
	public class GachaDrawRequest : AbstractRequest
	{
		public const string SESSION_ID = "session_id";
		public const string GACHA_ID = "gacha_id";
		public const string DRAW_TOKEN = "draw_token";
		/// <summary>
		/// The four and five flags are separate keys, and both are Required.
		/// </summary>
		public const string IS_PROTECTED_FOUR = "is_protected_four";
		public const string IS_PROTECTED_FIVE = "is_protected_five";
		public const string GACHA_RESULT = "gacha_result";


		/// <summary>
		/// Cached table; null until the first read of parameterKeys.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		// コンストラクタ
		public GachaDrawRequest()
		{
		}

		public override string path {
			get { return "gacha/draw"; }
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		public override Dictionary<string, Requirement> parameterKeys {
			get {
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Six Add calls follow, so the finished table has Count 6; a duplicated constant
				// would make Add throw.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(GACHA_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(DRAW_TOKEN, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(IS_PROTECTED_FOUR, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(IS_PROTECTED_FIVE, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(GACHA_RESULT, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
