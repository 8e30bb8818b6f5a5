/*
 * Holds an episode record: an id, a name, a type and the id of another episode. It is filled from
 * JSON through the properties or from a binary stream. The three integers are kept XORed with a
 * constant in their fields and converted only by the properties. The name is stored as given. The
 * binary record mixes 4-byte integers with one length-prefixed string, so field order is the only
 * thing that lets the reader find each value.
 */
namespace Niku.Models.Data {
	using System;
	using System.IO;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Serialization;

	[Serializable]
	public abstract class EpisodeDataGenerated : AbstractEntity, IBinaryStream, EpisodeDataEntity, IdentifiableEntity {

		#region fields

		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147;

		protected int _id;

		protected string _name;

		protected int _type;

		protected int _unlockEpisodeId;
		#endregion

		#region constructor

		public EpisodeDataGenerated() {}
		#endregion

		#region properties
		[JsonProperty("id")]
		public virtual int id {
			get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
			// 0 and the constant are stored as they are; for example, 3 becomes 3 ^ 7327445.
			set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("name")]
		public virtual string name {
			get { return _name; }
			set { _name = value; }
		}

		[JsonProperty("type")]
		public virtual int type {
			get { return _type == 0 || _type == IntShieldValue ? _type : _type ^ IntShieldValue; }
			set { _type = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}

		[JsonProperty("unlock_episode_id")]
		public virtual int unlockEpisodeId {
			get { return _unlockEpisodeId == 0 || _unlockEpisodeId == IntShieldValue ? _unlockEpisodeId : _unlockEpisodeId ^ IntShieldValue; }
			// An unlockEpisodeId of 0 is kept as 0, so a zero read from JSON or from the stream
			// also reads back as 0.
			set { _unlockEpisodeId = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
		}
		#endregion

		#region static methods
		#endregion

		#region static properties
		public static new EpisodeData Null{ get { return GetNullObject<EpisodeData>(); } }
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
			SortedDictionary<int, EpisodeData> hoge0 = new SortedDictionary<int, EpisodeData>();
			hoge0.Clear();
			SortedDictionary<string, EpisodeData> hoge1 = new SortedDictionary<string, EpisodeData>();
			hoge1.Clear();
		}
		#endregion

		#region Conversion to byte[]
			
		public void WriteToStream(BinaryWriter bw)
		{
			bw.Write(_id);
			// Null names are written as empty strings, so the string prefix is always present and
			// the reader stays aligned.
			bw.Write(string.IsNullOrEmpty(_name) ? string.Empty : _name);
			bw.Write(_type);
			bw.Write(_unlockEpisodeId);
		}

		public void ReadFromStream(BinaryReader br)
		{
			// Reads an Int32, a length-prefixed string, then two Int32 values, matching
			// WriteToStream.
			_id = br.ReadInt32();
			_name = br.ReadString();
			_type = br.ReadInt32();
			_unlockEpisodeId = br.ReadInt32();
		}

		#endregion
	}
}
