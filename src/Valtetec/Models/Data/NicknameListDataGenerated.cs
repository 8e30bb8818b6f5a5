/*
 * Defines an id and nickname pair as an abstract base over AbstractEntity, loadable from JSON or
 * binary data. The id is XOR-masked with IntShieldValue through its property, and the nickname is
 * stored as is. The stream methods write and read the masked id, then the nickname.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class NicknameListDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, NicknameListDataEntity {
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected string _nickname;

		public NicknameListDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("nickname")]
		public virtual string nickname {
			get { return _nickname; }
			set { _nickname = value; }
		}

		public static NicknameListData Null {
			get { return GetNullObject<NicknameListData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, NicknameListData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, NicknameListData>();
			keyNames.Clear();
		}

		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			// BinaryWriter.Write cannot take a null string, so null or empty is written as an
			// empty string. Because of this, a null nickname comes back from ReadFromStream as "",
			// not null.
			bw.Write(string.IsNullOrEmpty(_nickname) ? string.Empty : _nickname);
		}

		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			// Reads the length-prefixed string that BinaryWriter wrote. The id must already have
			// been read before it.
			_nickname = br.ReadString();
		}
	}
}
