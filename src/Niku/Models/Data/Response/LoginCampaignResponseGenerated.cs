using System;
using System.Collections.Generic;
using Niku.Models;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Util;
using Newtonsoft.Json;

namespace Niku.Models.Data.Response
{
	[Serializable]
	public abstract class LoginCampaignResponseGenerated
		: AbstractEntity, LoginCampaignResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Null until assigned; a JSON empty array gives an empty list, not null, so callers may
		/// see either.
		/// </summary>
		protected List<PlayerLoginCampaignData> _playerLoginCampaigns;
		#endregion

		#region Constructor
		public LoginCampaignResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// player_login_campaigns
		/// </summary>
		[JsonProperty("player_login_campaigns")]
		public virtual List<PlayerLoginCampaignData> playerLoginCampaigns
		{
			get
			{
				return _playerLoginCampaigns;
			}
			set
			{
				_playerLoginCampaigns = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			// Builds and clears dictionaries of LoginCampaignResponse keyed by int and string;
			// nothing is stored.
			var aot0 = new SortedDictionary<int, LoginCampaignResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, LoginCampaignResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static LoginCampaignResponse Null
		{
			get
			{
				return GetNullObject<LoginCampaignResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so check for null before testing for the
				// placeholder.
				return this == Null;
			}
		}
		#endregion
	}
}
