/*
 * Declares the GET call to master_data.json, which takes no parameters and is unsigned.
 * parameterKeys returns an empty, non-null dictionary that is created on first read and cached.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;


namespace Niku.Models.Data.Request
{
	/// <summary>
	/// マスターデータファイル取得
	/// </summary>
	public class MasterDataRequest : AbstractRequest
	{
		/// <summary>
		/// Null until parameterKeys runs; afterward it holds an empty table.
		/// </summary>
		Dictionary<string, AbstractRequest.Requirement> _parameterKeys;


		public MasterDataRequest()
		{
		}

		public override string path {
			get { return "master_data.json"; }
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
				// No keys are added, so the table has Count 0, and no session_id is listed.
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
