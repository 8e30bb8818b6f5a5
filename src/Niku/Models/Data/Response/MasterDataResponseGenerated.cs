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
	public abstract class MasterDataResponseGenerated
		: AbstractEntity, MasterDataResponseEntity
	{
		#region Obfuscation
		/// <summary>
		/// No property in this class uses these masks.
		/// </summary>
		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;
		#endregion

		#region Constructor
		public MasterDataResponseGenerated()
		{
		}
		#endregion

		#region Methods
		#endregion

		#region Properties
		#endregion

		private void aotCompilerHint()
		{
			// Creates and empties int-keyed and string-keyed dictionaries of MasterDataResponse;
			// it has no other effect.
			var aot0 = new SortedDictionary<int, MasterDataResponse>();
			aot0.Clear();
			var aot1 = new SortedDictionary<string, MasterDataResponse>();
			aot1.Clear();
		}
		#region Null
		/// <summary>
		/// NullObject
		/// </summary>
		public static MasterDataResponse Null
		{
			get
			{
				return GetNullObject<MasterDataResponse>();
			}
		}

		/// <summary>
		/// NullObject
		/// </summary>
		public bool isNull
		{
			get
			{
				// Compares with the placeholder; it cannot be called through a null reference.
				return this == Null;
			}
		}
		#endregion
	}
}
