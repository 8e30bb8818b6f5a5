/*
 * Defines a record tying a page code string to a description string, keyed by a masked id, as an
 * abstract base over AbstractEntity. The id is XOR-ed with IntShieldValue on set and undone on
 * get, while both strings are kept plain. WriteToStream writes the id, then pageCode, then
 * description, and ReadFromStream reads them back in that order. Null and isNull give access to a
 * shared placeholder and a test for it.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class PageDescriptionDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, PageDescriptionDataEntity {
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected string _pageCode;
		protected string _description;

		public PageDescriptionDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("page_code")]
		public virtual string pageCode {
			get { return _pageCode; }
			set { _pageCode = value; }
		}

		[JsonProperty("description")]
		public virtual string description {
			get { return _description; }
			set { _description = value; }
		}

		public static PageDescriptionData Null {
			get { return GetNullObject<PageDescriptionData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, PageDescriptionData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, PageDescriptionData>();
			keyNames.Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// Null or empty strings are written as empty strings, since BinaryWriter rejects null.
			// A null pageCode is therefore read back as "".
			bw.Write(string.IsNullOrEmpty(_pageCode) ? string.Empty : _pageCode);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
		}

		/// <summary>
		/// Reads in exact write order: a 4-byte masked id, then two length-prefixed strings.
		/// </summary>
		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_pageCode = br.ReadString();
			_description = br.ReadString();
		}
	}
}
