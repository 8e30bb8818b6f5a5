/*
 * Holds one comic record: an id, a start and end time and a title. It is filled either from JSON
 * through the attributed properties or from a binary stream. The id field holds an XORed form, and
 * only the id getter and setter convert it. WriteToStream and ReadFromStream copy the field as
 * stored, so the binary form carries the converted id. ReadFromStream must take the fields in the
 * same order and widths that WriteToStream puts them.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class ComicDataGenerated : AbstractEntity, IBinaryStream, ComicDataEntity, IdentifiableEntity, TermEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected DateTime _startAt;

		protected DateTime _endAt;

		protected string _title;
		#endregion

		#region constructor

		public ComicDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// 0 and the constant itself are stored unchanged, and any other value is XORed. For
			// example, 1 is stored as 7327444 and comes back as 1. The XOR branch never produces 0
			// or the constant, so the getter can tell which branch was taken.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("start_at")]
		[JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime startAt {
			get { return _startAt; }
			set { _startAt = (value); }
		}

		[JsonProperty("end_at")]
		[JsonConverter(typeof(Niku.Models.Data.Response.DateTimeConverter))]
		public virtual DateTime endAt {
			get { return _endAt; }
			set { _endAt = (value); }
		}

		[JsonProperty("title")]
		public virtual string title {
			get { return _title; }
			set { _title = value; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new ComicData Null{ get { return GetNullObject<ComicData>(); } }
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
			SortedDictionary<int, ComicData> hoge0 = new SortedDictionary<int, ComicData>();
			hoge0.Clear();
			SortedDictionary<string, ComicData> hoge1 = new SortedDictionary<string, ComicData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Only Ticks is written, so ReadFromStream rebuilds each DateTime with Kind
			// Unspecified.
			bw.Write(_startAt.Ticks);
			bw.Write(_endAt.Ticks);
			// A null title is written as an empty string, so it reads back as empty rather than
			// null.
			bw.Write(string.IsNullOrEmpty(_title) ? string.Empty : _title);
		}

		public void ReadFromStream(BinaryReader br)
		{
			_id = br.ReadInt32();
			_startAt = new DateTime(br.ReadInt64());
			_endAt = new DateTime(br.ReadInt64());
			_title = br.ReadString();
		}

		#endregion
	}
}
