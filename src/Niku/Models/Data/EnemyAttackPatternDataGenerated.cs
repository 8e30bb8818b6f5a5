/*
 * Holds one enemy attack pattern step as four integers: id, type, turn number and action. It is
 * loaded from JSON through the properties or from a binary stream. Each property XORs its value
 * with a constant before storing it, except 0 and the constant itself. WriteToStream and
 * ReadFromStream move the stored fields directly, 16 bytes per record. Data written here reads
 * back to the same property values only if both sides use the same constant and field order.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EnemyAttackPatternDataGenerated : AbstractEntity, IBinaryStream, EnemyAttackPatternDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected int _type;

		protected int _attackTurnNo;

		protected int _attackAction;
		#endregion

		#region constructor

		public EnemyAttackPatternDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// Example: setting 5 stores 5 ^ 7327445, and the getter XORs again to return 5.
			// Setting 0 stores 0 and skips the XOR.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
			set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("attack_turn_no")]
		public virtual int attackTurnNo {
			get { return _attackTurnNo == 0 || _attackTurnNo == IntShieldValue ? _attackTurnNo : _attackTurnNo ^ IntShieldValue; }
			set { _attackTurnNo = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("attack_action")]
		public virtual int attackAction {
			get { return _attackAction == 0 || _attackAction == IntShieldValue ? _attackAction : _attackAction ^ IntShieldValue; }
			set { _attackAction = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		/// <summary>
		/// Hides the inherited Null with one typed as the concrete class, obtained from
		/// GetNullObject.
		/// </summary>
		public static new EnemyAttackPatternData Null{ get { return GetNullObject<EnemyAttackPatternData>(); } }
		/// <summary>
		/// True when this instance equals Null under ==.
		/// </summary>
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
			SortedDictionary<int, EnemyAttackPatternData> hoge0 = new SortedDictionary<int, EnemyAttackPatternData>();
			hoge0.Clear();
			SortedDictionary<string, EnemyAttackPatternData> hoge1 = new SortedDictionary<string, EnemyAttackPatternData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			// Writes the four fields in their stored XORed form, 4 bytes each. The order here
			// fixes the record layout.
			bw.Write(_id);
			bw.Write(_type);
			bw.Write(_attackTurnNo);
			bw.Write(_attackAction);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Must follow the write order exactly. Swapping two reads would put one field's bytes
			// into another field with no error.
			_id = br.ReadInt32();
			_type = br.ReadInt32();
			_attackTurnNo = br.ReadInt32();
			_attackAction = br.ReadInt32();
		}

		#endregion
	}
}
