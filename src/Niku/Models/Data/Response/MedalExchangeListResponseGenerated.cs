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
	public abstract class MedalExchangeListResponseGenerated
		: AbstractEntity, MedalExchangeListResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Both lists stay null if their keys are missing and nothing assigns them.
		/// </summary>
		protected List<MedalExchangeItemData> _medalExchangeItems;
		protected List<PlayerMedalExchangeHistoryData> _playerMedalExchangeHistories;
		/// <summary>
		/// Masked store; its raw contents differ from the amount except when the amount is 0 or
		/// IntShieldValue.
		/// </summary>
		protected int _todayAcquirableMedalAmount;
		#endregion

		#region Constructor
		public MedalExchangeListResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// medal_exchange_items
		/// </summary>
		[JsonProperty("medal_exchange_items")]
		public virtual List<MedalExchangeItemData> medalExchangeItems
		{
			get
			{
				return _medalExchangeItems;
			}
			set
			{
				_medalExchangeItems = value;
			}
		}
		/// <summary>
		/// player_medal_exchange_histories
		/// </summary>
		[JsonProperty("player_medal_exchange_histories")]
		public virtual List<PlayerMedalExchangeHistoryData> playerMedalExchangeHistories
		{
			get
			{
				return _playerMedalExchangeHistories;
			}
			set
			{
				_playerMedalExchangeHistories = value;
			}
		}
		/// <summary>
		/// today_acquirable_medal_amount
		/// </summary>
		[JsonProperty("today_acquirable_medal_amount")]
		public virtual int todayAcquirableMedalAmount
		{
			get
			{
				// Example: an amount of 30 is stored as 30 ^ 7327445 and XORed back to 30 here.
				return _todayAcquirableMedalAmount == 0 || _todayAcquirableMedalAmount == IntShieldValue ? _todayAcquirableMedalAmount :_todayAcquirableMedalAmount ^ IntShieldValue; ;
			}
			set
			{
				// Newtonsoft.Json calls this setter, so the field is masked from the moment the
				// reply is parsed.
				_todayAcquirableMedalAmount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, MedalExchangeListResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, MedalExchangeListResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static MedalExchangeListResponse Null
		{
			get
			{
				// Static and typed to the concrete response, so all instances compare against one
				// placeholder.
				return GetNullObject<MedalExchangeListResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// A null reference cannot call this, so test for null before checking for the
				// placeholder.
				return this == Null;
			}
		}
		#endregion
	}
}
