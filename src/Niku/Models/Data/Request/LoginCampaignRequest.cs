/*
 * Declares the POST call to login_campaign, which takes two required parameters: session_id and
 * login_campaign_ids. Only the ids key differs from the login bonus call. The parameter table is
 * built once on first access and the same dictionary is returned after that.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request {
	/// <summary>
	/// ログインキャンペーン報酬受け取り
	/// </summary>
	public class LoginCampaignRequest : AbstractRequest {
		/// <summary>セッションID</summary>
		public const string SESSION_ID = "session_id";
		/// <summary>
		/// The constant is plural, login_campaign_ids, so the key must match that exact spelling.
		/// </summary>
		public const string LOGIN_CAMPAIGN_IDS = "login_campaign_ids";


		/// <summary>
		/// Cache for parameterKeys; null until built.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public LoginCampaignRequest() {
		}

		/// <summary>
		/// パス
		/// </summary>
		public override string path {
			get {
				return "login_campaign";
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
				// Two Required entries follow, giving Count 2.
				_parameterKeys = new Dictionary<string, Requirement>();

				_parameterKeys.Add(SESSION_ID, AbstractRequest.Requirement.Required);
				_parameterKeys.Add(LOGIN_CAMPAIGN_IDS, AbstractRequest.Requirement.Required);

				return _parameterKeys;
			}
		}

		/// <summary>
		/// リクエストパラメータに署名(sn)が必要かどうか
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}

}
