/*
 * Holds a message entry with an id, title, description, status, importance flag, creation time and
 * a list of RewardData. It is bound only to JSON and has no binary stream methods. The id and
 * status go through the same IntShieldValue masking as in the other entities, and the remaining
 * fields are stored as given.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Newtonsoft.Json;
using Valtetec.Models.Data;

namespace Niku.Models.Data {
	[Serializable]
	public abstract class MessageBoxDataGenerated : AbstractEntity
		, IdentifiableEntity
		, MessageBoxDataEntity
	{
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;



		protected int _id;

		protected string _title;

		protected string _description;

		protected int _status;

		protected bool _isImportant;

		protected DateTime _createdAt;

		/// <summary>
		/// The list is held by reference: the getter returns the same list the setter received, so
		/// callers' changes to it show here, and it stays null until set.
		/// </summary>
		protected List<RewardData> _rewards;


		public MessageBoxDataGenerated()
		{
		}

		// id
		[JsonProperty( "id" )]
		public virtual int id
		{
			get
			{
				return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue;
			}
			set
			{
				_id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// title
		[JsonProperty( "title" )]
		public virtual string title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		// description
		[JsonProperty( "description" )]
		public virtual string description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		// status
		[JsonProperty( "status" )]
		public virtual int status
		{
			get
			{
				// A status of 0 is stored and returned as 0, so an entity whose status was never
				// set reads 0.
				return _status == 0 || _status == IntShieldValue ? _status : _status ^ IntShieldValue;
			}
			set
			{
				_status = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue;
			}
		}

		// isImportant
		[JsonProperty( "is_important" )]
		[JsonConverter( typeof( BoolConverter ) )]
		public virtual bool isImportant
		{
			get
			{
				return _isImportant;
			}
			set
			{
				_isImportant = value;
			}
		}

		// createdAt
		[JsonProperty( "created_at" )]
		[JsonConverter( typeof( DateTimeConverter ) )]
		public virtual DateTime createdAt
		{
			// DateTimeConverter applies only on the JSON path; the getter returns the stored value
			// with whatever Kind it was given.
			get
			{
				return _createdAt;
			}
			set
			{
				_createdAt = value;
			}
		}

		// rewards
		[JsonProperty( "rewards" )]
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
		/// This Entity's Null-Object
		/// </summary>
		public static MessageBoxData Null {
			get {
				return GetNullObject<MessageBoxData>();
			}
		}

		public bool isNull {
			get {
				return ReferenceEquals(this, Null);      //== が override されているため ReferenceEquals を使う
			}
		}

		// for AOT compile hint
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1801", Justification = "for AOT Compile only")]
		void aotCompilerHint() {
			new SortedDictionary<int, MessageBoxData>().Clear();
			new SortedDictionary<string, MessageBoxData>().Clear();
		}

	}
}
