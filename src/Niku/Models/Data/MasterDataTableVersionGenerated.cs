/*
 * Stores two strings under the JSON keys table_name and version, using plain string properties
 * with no masking and no binary stream methods, so it is filled only through its setters or JSON.
 * Null returns the placeholder instance from the base class, and isNull tells that instance apart
 * by reference.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MasterDataTableVersionGenerated : AbstractEntity
		, MasterDataTableVersionEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected string _tableName;

		protected string _version;


		public MasterDataTableVersionGenerated()
		{
		}

		
		// tableName
		[JsonProperty( "table_name" )]
		public virtual string tableName
		{
			get
			{
				return _tableName;
			}
			set
			{
				_tableName = value;
			}
		}
		
		// version
		[JsonProperty( "version" )]
		public virtual string version
		{
			get
			{
				return _version;
			}
			set
			{
				_version = value;
			}
		}
		

		/// <summary>
		/// This Entity's Null-Object
		/// </summary>
		public static MasterDataTableVersion Null {
			get {
				return GetNullObject<MasterDataTableVersion>();
			}
		}

		/// <summary>
		/// True only when Null hands back this very object, so it relies on GetNullObject returning
		/// the same instance on every call.
		/// </summary>
		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MasterDataTableVersion>().Clear();
			new SortedDictionary<string, MasterDataTableVersion>().Clear();
		}

	}
}
