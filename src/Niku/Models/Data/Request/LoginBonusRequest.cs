/*
 * Declares the POST call to login_bonus, whose only parameter is the required session_id. Like the
 * other calls, it fills its parameter table on the first read of parameterKeys, returns the same
 * table afterward, and does not request a signature.
 */
using Beltelio.Logic.Backend;
using System.Collections.Generic;


namespace Niku.Models.Data.Request
{
	/// <summary>
	/// ログインボーナス
	/// </summary>
	public class LoginBonusRequest : AbstractRequest {
		public const string SESSION_ID = "session_id";


		/// <summary>
		/// Null until the first read of parameterKeys.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LoginBonusRequest() {
		}

		/// <summary>
		/// パス
		/// </summary>
		public override string path {
			get {
				// Unlike the hero and friend calls, this is a single segment with no slash.
				return "login_bonus";
			}
		}

		/// <summary>
		/// リクエストのメソッド
		/// </summary>
		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// Keyの規定
		/// ここに記載のキー以外をリクエストパラメーターに
		/// つけたときにはbuildのときにExceptionが発生する
		/// </summary>
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// cache を使用
				if (_parameterKeys != null) {
					return _parameterKeys;
				}
				// Only one key is added, so any other key is outside this table.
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
