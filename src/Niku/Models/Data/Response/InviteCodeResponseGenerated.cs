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
	public abstract class InviteCodeResponseGenerated
		: AbstractEntity, InviteCodeResponseEntity
	{
		#region Obfuscation
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Var
		/// <summary>
		/// Masked store for oK; reading it directly gives value ^ IntShieldValue for anything other
		/// than 0 or the mask.
		/// </summary>
		protected int _oK;
		#endregion

		#region Constructor
		public InviteCodeResponseGenerated()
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
		public virtual int oK
		{
			get
			{
				// Example: setting 1 stores 1 ^ 7327445, and this XOR restores 1; 0 and the mask
				// are stored unchanged.
				return _oK == 0 || _oK == IntShieldValue ? _oK :_oK ^ IntShieldValue; ;
			}
			set
			{
				_oK = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;;
			}
		}
		#endregion

		private void aotCompilerHint()
		{
			var aot0 = new SortedDictionary<int, InviteCodeResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, InviteCodeResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static InviteCodeResponse Null
		{
			get
			{
				return GetNullObject<InviteCodeResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Compares against the placeholder from Null; it cannot be called through a null
				// reference.
				return this == Null;
			}
		}
		#endregion
	}
}
