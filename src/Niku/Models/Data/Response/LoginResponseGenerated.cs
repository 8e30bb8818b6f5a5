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
	public abstract class LoginResponseGenerated
		: AbstractEntity, LoginResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// A plain string with no masking, unlike the int and long values in other responses; null
		/// if never assigned.
		/// </summary>
		protected string _sessionId;
		/// <summary>
		/// Lists are kept by reference and stay null if their keys are absent and nothing assigns
		/// them.
		/// </summary>
		protected List<RewardData> _rewards;
		/// <summary>
		/// A whole response object nested in this one; Newtonsoft.Json builds it from the
		/// "transfer" JSON object.
		/// </summary>
		protected RequestTransferResponse _transfer;
		protected List<LoadingMessageData> _loadingMessages;
		protected List<DailyCampaignPushNotificationData> _dailyCampaignPushNotifications;
		#endregion

		#region Constructor
		public LoginResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// session_id
		/// </summary>
		[JsonProperty("session_id")]
		public virtual string sessionId
		{
			get
			{
				return _sessionId;
			}
			set
			{
				_sessionId = value;
			}
		}
		/// <summary>
		/// rewards
		/// </summary>
		[JsonProperty("rewards")]
		public virtual List<RewardData> rewards
		{
			get
			{
				return _rewards;
			}
			set
			{
				_rewards = value;
			}
		}
		/// <summary>
		/// transfer
		/// </summary>
		[JsonProperty("transfer")]
		public virtual RequestTransferResponse transfer
		{
			get
			{
				// May be null when the reply has no transfer object, so check it before reading
				// its members.
				return _transfer;
			}
			set
			{
				_transfer = value;
			}
		}
		/// <summary>
		/// loading_messages
		/// </summary>
		[JsonProperty("loading_messages")]
		public virtual List<LoadingMessageData> loadingMessages
		{
			get
			{
				return _loadingMessages;
			}
			set
			{
				_loadingMessages = value;
			}
		}
		/// <summary>
		/// daily_campaign_push_notifications
		/// </summary>
		[JsonProperty("daily_campaign_push_notifications")]
		public virtual List<DailyCampaignPushNotificationData> dailyCampaignPushNotifications
		{
			get
			{
				return _dailyCampaignPushNotifications;
			}
			set
			{
				_dailyCampaignPushNotifications = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			// Only creates and clears two dictionaries of LoginResponse; no state changes.
			var aot0 = new SortedDictionary<int, LoginResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, LoginResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static LoginResponse Null
		{
			get
			{
				return GetNullObject<LoginResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Throws on a null reference; check for null first.
				return this == Null;
			}
		}
		#endregion
	}
}
