/*
 * Holds an enemy item record of five integers: id, type and three values. It is loaded from JSON
 * via the properties or from a binary stream. Every property stores its value XORed with a
 * constant, except 0 and the constant itself. The stream methods copy the stored fields unchanged,
 * 20 bytes per record. Reading and writing must therefore share one order and one constant.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EnemyItemDataGenerated : AbstractEntity, IBinaryStream, EnemyItemDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected int _type;

		protected int _valueA;

		protected int _valueB;

		protected int _valueC;
		#endregion

		#region constructor

		public EnemyItemDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// Negative values round-trip too, because XOR is its own inverse. For example, -1 is
			// stored as the bitwise complement of the constant and is restored to -1.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
			set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("value_a")]
		public virtual int valueA {
			get { return _valueA == 0 || _valueA == IntShieldValue ? _valueA : _valueA ^ IntShieldValue; }
			// 2 is stored as 7327447, because the constant's bit 1 is clear. 7327445 is stored
			// unchanged.
			set { _valueA = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("value_b")]
		public virtual int valueB {
			get { return _valueB == 0 || _valueB == IntShieldValue ? _valueB : _valueB ^ IntShieldValue; }
			set { _valueB = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("value_c")]
		public virtual int valueC {
			get { return _valueC == 0 || _valueC == IntShieldValue ? _valueC : _valueC ^ IntShieldValue; }
			set { _valueC = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new EnemyItemData Null{ get { return GetNullObject<EnemyItemData>(); } }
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
			SortedDictionary<int, EnemyItemData> hoge0 = new SortedDictionary<int, EnemyItemData>();
			hoge0.Clear();
			SortedDictionary<string, EnemyItemData> hoge1 = new SortedDictionary<string, EnemyItemData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			// Stored XORed forms are written, five Int32 values in declaration order.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_valueA);
			bw.Write(_valueB);
			bw.Write(_valueC);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Reads five Int32 values in the same order. A short stream makes ReadInt32 throw
			// part-way, leaving earlier fields already overwritten.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_valueA = br.ReadInt32();
			_valueB = br.ReadInt32();
			_valueC = br.ReadInt32();
		}

		#endregion
	}
}
