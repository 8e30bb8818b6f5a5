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
	public abstract class LoginBonusResponseGenerated
		: AbstractEntity, LoginBonusResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// All four int fields below hold masked values, so subclasses get the real numbers only
		/// through the properties.
		/// </summary>
		protected int _loginBonusId;
		protected int _cycle;
		protected int _totalLoginDays;
		protected int _nextLoginBonusId;
		/// <summary>
		/// Not masked; stays DateTime.MinValue until set.
		/// </summary>
		protected DateTime _lastLoginBonusAt;
		#endregion

		#region Constructor
		public LoginBonusResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// login_bonus_id
		/// </summary>
		[JsonProperty("login_bonus_id")]
		public virtual int loginBonusId
		{
			get
			{
				// Example: an id of 12 is stored as 12 ^ 7327445 and restored here by the same
				// XOR.
				return _loginBonusId == 0 || _loginBonusId == IntShieldValue ? _loginBonusId :_loginBonusId ^ IntShieldValue; ;
			}
			set
			{
				_loginBonusId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		/// <summary>
		/// cycle
		/// </summary>
		[JsonProperty("cycle")]
		public virtual int cycle
		{
			get
			{
				// Same rule as loginBonusId: a cycle of 0 is stored as 0 and read back as 0 with
				// no XOR.
				return _cycle == 0 || _cycle == IntShieldValue ? _cycle :_cycle ^ IntShieldValue; ;
			}
			set
			{
				_cycle = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		/// <summary>
		/// total_login_days
		/// </summary>
		[JsonProperty("total_login_days")]
		public virtual int totalLoginDays
		{
			get
			{
				// A total equal to 7327445 matches the mask, so it is stored unmasked and returned
				// unchanged.
				return _totalLoginDays == 0 || _totalLoginDays == IntShieldValue ? _totalLoginDays :_totalLoginDays ^ IntShieldValue; ;
			}
			set
			{
				_totalLoginDays = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		/// <summary>
		/// next_login_bonus_id
		/// </summary>
		[JsonProperty("next_login_bonus_id")]
		public virtual int nextLoginBonusId
		{
			get
			{
				return _nextLoginBonusId == 0 || _nextLoginBonusId == IntShieldValue ? _nextLoginBonusId :_nextLoginBonusId ^ IntShieldValue; ;
			}
			set
			{
				// Masking keeps the full int range: any value, negatives included, comes back
				// unchanged because XOR with the same mask undoes itself.
				_nextLoginBonusId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		/// <summary>
		/// last_login_bonus_at
		/// </summary>
		[JsonConverter(typeof(DateTimeConverter))]
		[JsonProperty("last_login_bonus_at")]
		public virtual DateTime lastLoginBonusAt
		{
			get
			{
				// Returns the stored DateTime without conversion; DateTimeConverter acts only when
				// Newtonsoft.Json reads or writes JSON.
				return _lastLoginBonusAt;
			}
			set
			{
				_lastLoginBonusAt = value;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, LoginBonusResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, LoginBonusResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static LoginBonusResponse Null
		{
			get
			{
				return GetNullObject<LoginBonusResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				return this == Null;
			}
		}
		#endregion
	}
}
