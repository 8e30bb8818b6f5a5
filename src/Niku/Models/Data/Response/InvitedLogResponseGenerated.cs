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
	public abstract class InvitedLogResponseGenerated
		: AbstractEntity, InvitedLogResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Holds the masked value; use the ok property to get the real number.
		/// </summary>
		protected int _ok;
		#endregion

		#region Constructor
		public InvitedLogResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		/// <summary>
		/// ok
		/// </summary>
		[JsonProperty("ok")]
		public virtual int ok
		{
			get
			{
				return _ok == 0 || _ok == IntShieldValue ? _ok :_ok ^ IntShieldValue; ;
			}
			set
			{
				// Masks every value except 0 and IntShieldValue. Since v ^ IntShieldValue is 0
				// only when v is the mask, and equals the mask only when v is 0, the getter can
				// always tell which case it stored.
				_ok = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, InvitedLogResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, InvitedLogResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static InvitedLogResponse Null
		{
			get
			{
				return GetNullObject<InvitedLogResponse>();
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
