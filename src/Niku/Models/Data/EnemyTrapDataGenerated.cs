/*
 * Holds an enemy trap record of four integers: id, type, value and trap type. It is filled from
 * JSON through the properties or from a binary stream. Each property keeps its field XORed with a
 * constant, leaving 0 and the constant itself as they are. The stream methods write and read the
 * stored fields directly as 16 bytes, in one fixed order.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EnemyTrapDataGenerated : AbstractEntity, IBinaryStream, EnemyTrapDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected int _type;

		protected int _value;

		protected int _trapType;
		#endregion

		#region constructor

		public EnemyTrapDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// A value of 1 is stored as 7327444, and the getter XORs it back to 1.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
			set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("value")]
		public virtual int value {
			get { return _value == 0 || _value == IntShieldValue ? _value : _value ^ IntShieldValue; }
			// Inside this setter, value is the incoming argument, not the property of the same
			// name. The backing field is _value.
			set { _value = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("trap_type")]
		public virtual int trapType {
			get { return _trapType == 0 || _trapType == IntShieldValue ? _trapType : _trapType ^ IntShieldValue; }
			set { _trapType = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new EnemyTrapData Null{ get { return GetNullObject<EnemyTrapData>(); } }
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
			SortedDictionary<int, EnemyTrapData> hoge0 = new SortedDictionary<int, EnemyTrapData>();
			hoge0.Clear();
			SortedDictionary<string, EnemyTrapData> hoge1 = new SortedDictionary<string, EnemyTrapData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			// The XORed fields go out as four Int32 values. ReadFromStream depends on this order.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_value);
			bw.Write(_trapType);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Mirrors the write order. Reading these bytes through a class with a different
			// constant would give different property values.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_value = br.ReadInt32();
			_trapType = br.ReadInt32();
		}

		#endregion
	}
}
