/*
 * Declares the POST call whose route is invite_code, taking a required session_id and invite_code.
 * The route is returned through the INVITE_CODE parameter-name constant rather than a literal, so
 * the route and one key share a string. The name table is built lazily and cached.
 */
namespace Niku.Models.Data.Request
{
	using Beltelio.Logic.Backend;
	using System.Collections.Generic;

	/// <summary>
	/// 招待コード
	/// </summary>
	public class InviteCodeRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";
		public const string INVITE_CODE = "invite_code";


		/// <summary>
		/// Cache for parameterKeys; null means not built yet.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public InviteCodeRequest() {
		}

		/// <summary>
		/// パス
		/// </summary>
		public override string path {
			get {
				// Reuses the parameter-name constant, giving the route "invite_code"; editing
				// INVITE_CODE changes both the route and the key name.
				return INVITE_CODE;
			}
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
				// Two Required entries follow, giving Count 2.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(INVITE_CODE, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
