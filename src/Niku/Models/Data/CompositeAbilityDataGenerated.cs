/*
 * Holds an ability record with an id, a name and a short name, loaded from JSON or from a binary
 * stream. The id is kept XORed with a constant in its field and converted only by the property.
 * The stream methods copy that stored form directly and must keep one field order.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class CompositeAbilityDataGenerated : AbstractEntity, IBinaryStream, CompositeAbilityDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected string _name;

		protected string _shortName;
		#endregion

		#region constructor

		public CompositeAbilityDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// Values other than 0 and the constant are stored XORed. The getter applies the same
			// XOR to undo it; for example, 1 is stored as 7327444.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("name")]
		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		[JsonProperty("short_name")]
		public virtual string shortName {
			get { return _shortName; }
			set { _shortName = value; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new CompositeAbilityData Null{ get { return GetNullObject<CompositeAbilityData>(); } }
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
			SortedDictionary<int, CompositeAbilityData> hoge0 = new SortedDictionary<int, CompositeAbilityData>();
			hoge0.Clear();
			SortedDictionary<string, CompositeAbilityData> hoge1 = new SortedDictionary<string, CompositeAbilityData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Strings go out length-prefixed by BinaryWriter. This prefix lets ReadString know
			// where name ends and shortName begins, with no separator. Null becomes an empty
			// string.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(string.IsNullOrEmpty(_shortName) ? string.Empty : _shortName);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Reads back in the same order: a 4-byte id, then two length-prefixed strings.
			_id = br.ReadInt32();
			_name = br.ReadString();
			_shortName = br.ReadString();
		}

		#endregion
	}
}
