/*
 * Holds one row of a weight table: an id, a rate rank map id, a result rank and four weights. It
 * is loaded from JSON through the properties or from a binary stream. All seven integer properties
 * store their value XORed with a constant, except 0 and the constant itself. Getters apply the
 * same XOR again to return the original. WriteToStream and ReadFromStream copy the stored fields
 * as seven Int32 values, 28 bytes per record. No weight is checked or normalised in the code
 * shown, so any int, including 0 or a negative, is held as given.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EquipmentCutInWeightMapDataGenerated : AbstractEntity, IBinaryStream, EquipmentCutInWeightMapDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected int _equipmentRateRankMapId;

		protected int _resultRank;

		protected int _cutInWeight1;

		protected int _cutInWeight2;

		protected int _cutInWeight3;

		protected int _noCutInWeight;
		#endregion

		#region constructor

		public EquipmentCutInWeightMapDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// Example: setting 10 stores 10 ^ 7327445 = 7327455, and reading returns 10.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("equipment_rate_rank_map_id")]
		public virtual int equipmentRateRankMapId {
			get { return _equipmentRateRankMapId == 0 || _equipmentRateRankMapId == IntShieldValue ? _equipmentRateRankMapId : _equipmentRateRankMapId ^ IntShieldValue; }
			// The same XOR rule applies. This field holds only a number, not a reference to any
			// loaded object.
			set { _equipmentRateRankMapId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("result_rank")]
		public virtual int resultRank {
			get { return _resultRank == 0 || _resultRank == IntShieldValue ? _resultRank : _resultRank ^ IntShieldValue; }
			set { _resultRank = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("cut_in_weight1")]
		public virtual int cutInWeight1 {
			get { return _cutInWeight1 == 0 || _cutInWeight1 == IntShieldValue ? _cutInWeight1 : _cutInWeight1 ^ IntShieldValue; }
			// A weight of 0 is stored as 0, not XORed, so a zero weight stays zero in the field
			// and in the binary output.
			set { _cutInWeight1 = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("cut_in_weight2")]
		public virtual int cutInWeight2 {
			get { return _cutInWeight2 == 0 || _cutInWeight2 == IntShieldValue ? _cutInWeight2 : _cutInWeight2 ^ IntShieldValue; }
			set { _cutInWeight2 = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("cut_in_weight3")]
		public virtual int cutInWeight3 {
			get { return _cutInWeight3 == 0 || _cutInWeight3 == IntShieldValue ? _cutInWeight3 : _cutInWeight3 ^ IntShieldValue; }
			set { _cutInWeight3 = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("no_cut_in_weight")]
		public virtual int noCutInWeight {
			get { return _noCutInWeight == 0 || _noCutInWeight == IntShieldValue ? _noCutInWeight : _noCutInWeight ^ IntShieldValue; }
			// The constant itself is also stored unchanged. For example, 7327445 is written and
			// read back as 7327445.
			set { _noCutInWeight = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		/// <summary>
		/// Hides the inherited Null with a typed one from GetNullObject; isNull compares this
		/// instance to it with ==.
		/// </summary>
		public static new EquipmentCutInWeightMapData Null{ get { return GetNullObject<EquipmentCutInWeightMapData>(); } }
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
			SortedDictionary<int, EquipmentCutInWeightMapData> hoge0 = new SortedDictionary<int, EquipmentCutInWeightMapData>();
			hoge0.Clear();
			SortedDictionary<string, EquipmentCutInWeightMapData> hoge1 = new SortedDictionary<string, EquipmentCutInWeightMapData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			// Writes the seven stored fields in declaration order. This order is the binary layout
			// that ReadFromStream expects.
			bw.Write(_id);
			bw.Write(_equipmentRateRankMapId);
			bw.Write(_resultRank);
			bw.Write(_cutInWeight1);
			bw.Write(_cutInWeight2);
			bw.Write(_cutInWeight3);
			bw.Write(_noCutInWeight);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Reads seven Int32 values back into the fields in the same order. The properties then
			// undo the XOR on access.
			_id = br.ReadInt32();
			_equipmentRateRankMapId = br.ReadInt32();
			_resultRank = br.ReadInt32();
			_cutInWeight1 = br.ReadInt32();
			_cutInWeight2 = br.ReadInt32();
			_cutInWeight3 = br.ReadInt32();
			_noCutInWeight = br.ReadInt32();
		}

		#endregion
	}
}
