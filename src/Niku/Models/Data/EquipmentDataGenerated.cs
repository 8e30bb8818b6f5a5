/*
 * Holds one equipment record of integer fields and several text fields. It is filled from JSON
 * through the properties or from a binary stream. Integer properties keep their fields XORed with
 * a constant, except 0 and the constant itself, while strings are stored as given. The binary
 * record interleaves 4-byte integers and length-prefixed strings. ReadFromStream must repeat
 * WriteToStream's exact order to stay aligned.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EquipmentDataGenerated : AbstractEntity, IBinaryStream, EquipmentDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected int _type;

		protected string _name;

		protected string _description;

		protected int _money;

		protected int _priority;

		protected int _category;

		protected string _detailDescription;
		#endregion

		#region constructor

		public EquipmentDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// 0 and the constant stay unchanged. Other ids, such as 1, are stored XORed as 7327444
			// and restored by the getter.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
			set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("name")]
		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		[JsonProperty("description")]
		public virtual string description {
			get { return _description; }
			set { _description = value; }
		}

		[JsonProperty("money")]
		public virtual int money {
			get { return _money == 0 || _money == IntShieldValue ? _money : _money ^ IntShieldValue; }
			// A money value of 100 is stored as 100 ^ 7327445 and reads back as 100. Negative
			// amounts round-trip in the same way.
			set { _money = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("priority")]
		public virtual int priority {
			get { return _priority == 0 || _priority == IntShieldValue ? _priority : _priority ^ IntShieldValue; }
			set { _priority = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("category")]
		public virtual int category {
			get { return _category == 0 || _category == IntShieldValue ? _category : _category ^ IntShieldValue; }
			set { _category = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("detail_description")]
		public virtual string detailDescription {
			get { return _detailDescription; }
			set { _detailDescription = value; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new EquipmentData Null{ get { return GetNullObject<EquipmentData>(); } }
		public bool isNull { get { return this == Null; } }
		#endregion

		#region AOT compiler

		private void aotCompilerHint()
		{
			// AOT(Ahead-Of-Time)コンパイル対策
			// iOS 64bit(IL2CPPによるネイティブコンパイル)環境で
			// 	New<Type>() 時に以下のエラーで落ちる。
			// 	"ExecutionEngineException: Attempting to JIT compile method"
			//
			// 事前に IL2CPPコンパイラ に型情報を食わせる
			SortedDictionary<int, EquipmentData> hoge0 = new SortedDictionary<int, EquipmentData>();
			hoge0.Clear();
			SortedDictionary<string, EquipmentData> hoge1 = new SortedDictionary<string, EquipmentData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			// Order is id, type, name, description, money, priority, category, detailDescription.
			// Integers are written in stored form.
			bw.Write(_id);
			bw.Write(_type);
			// Null or empty strings become empty strings, so each string slot has a length prefix
			// and a null reads back as empty.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_money);
			bw.Write(_priority);
			bw.Write(_category);
			bw.Write(string.IsNullOrEmpty(_detailDescription) ? string.Empty : _detailDescription);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Follows the write order. Reading a string where an Int32 was written would misalign
			// every field after it.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_name = br.ReadString();
			_description = br.ReadString();
			_money = br.ReadInt32();
			_priority = br.ReadInt32();
			_category = br.ReadInt32();
			_detailDescription = br.ReadString();
		}

		#endregion
	}
}
