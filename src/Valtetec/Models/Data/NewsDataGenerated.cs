/*
 * Defines a news entry for Json.NET: id, title, four description texts, platform, an image name
 * and three image URLs, popup and open flags, and start and end times. It is an abstract base over
 * AbstractEntity. Only id and platform are XOR-masked with IntShieldValue, while the strings and
 * bools are stored as given. Unlike the neighbouring records, it has no binary stream methods, so
 * JSON is its only load path here. Null and isNull give a shared placeholder from the base class
 * and a test for it.
 */
using Niku.Models.Data;
using Niku.Models.Data.Response;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;
	using Valtetec.Models.Data.Response;

	[System.Serializable]
	public abstract class NewsDataGenerated : AbstractEntity, IdentifiableEntity, NewsDataEntity {
		/// <summary>
		/// This key differs from the one in the enemy mapping, trap and overbody records. Masked
		/// fields can only be decoded within the class that stored them.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// Only _id and _platform hold masked values. Every other field stores its value directly.
		/// </summary>
		protected int _id;
		protected string _title;
		protected string _description1;
		protected string _description2;
		protected string _description3;
		protected string _description4;
		protected int _platform;
		protected string _imageName;
		protected string _imageUrl1;
		protected string _imageUrl2;
		protected string _imageUrl3;
		protected bool _popup;
		protected bool _isOpen;
		protected string _startAt;
		protected string _endAt;

		public NewsDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			// Returns 0 and IntShieldValue unchanged and XORs any other stored value back to the
			// real id.
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("title")]
		public virtual string title {
			get { return _title; }
			set { _title = value; }
		}

		[JsonProperty("description1")]
		public virtual string description1 {
			get { return _description1; }
			set { _description1 = value; }
		}

		[JsonProperty("description2")]
		public virtual string description2 {
			get { return _description2; }
			set { _description2 = value; }
		}

		[JsonProperty("description3")]
		public virtual string description3 {
			get { return _description3; }
			set { _description3 = value; }
		}

		[JsonProperty("description4")]
		public virtual string description4 {
			get { return _description4; }
			set { _description4 = value; }
		}

		[JsonProperty("platform")]
		public virtual int platform {
			// Uses the same masking as id, so a platform of 0 is stored and read as 0.
			get { return (_platform == 0 || _platform == IntShieldValue) ? _platform : (_platform ^ IntShieldValue); }
			set { _platform = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("image_name")]
		public virtual string imageName {
			get { return _imageName; }
			set { _imageName = value; }
		}

		[JsonProperty("image_url1")]
		public virtual string imageUrl1 {
			get { return _imageUrl1; }
			set { _imageUrl1 = value; }
		}

		[JsonProperty("image_url2")]
		public virtual string imageUrl2 {
			get { return _imageUrl2; }
			set { _imageUrl2 = value; }
		}

		[JsonProperty("image_url3")]
		public virtual string imageUrl3 {
			get { return _imageUrl3; }
			set { _imageUrl3 = value; }
		}

		[JsonProperty("popup")]
		[JsonConverter(typeof(BoolConverter))]
		public virtual bool popup {
			get { return _popup; }
			set { _popup = value; }
		}

		[JsonProperty("is_open")]
		[JsonConverter(typeof(BoolConverter))]
		public virtual bool isOpen {
			get { return _isOpen; }
			set { _isOpen = value; }
		}

		/// <summary>
		/// Kept as the raw JSON string. Nothing in this class parses it as a date or checks it
		/// against endAt.
		/// </summary>
		[JsonProperty("start_at")]
		public virtual string startAt {
			get { return _startAt; }
			set { _startAt = value; }
		}

		[JsonProperty("end_at")]
		public virtual string endAt {
			get { return _endAt; }
			set { _endAt = value; }
		}

		public static NewsData Null {
			// Placeholder NewsData from the base class, used by isNull.
			get { return GetNullObject<NewsData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		/// <summary>
		/// Creates and clears a SortedDictionary keyed by int and one keyed by string, both holding
		/// NewsData. Nothing is kept.
		/// </summary>
		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, NewsData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, NewsData>();
			keyNames.Clear();
		}
	}
}
