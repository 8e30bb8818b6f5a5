/*
 * Defines a panel record with an id, a description, a reward number and a URL, as an abstract base
 * over AbstractEntity filled from JSON or binary data. The two ints are XOR-masked with
 * IntShieldValue by their properties, and the strings are stored plain. The binary form mixes ints
 * and strings in declaration order, and both stream methods must follow it.
 */
using Niku.Models.Data;
namespace Valtetec.Models.Data {
	using Newtonsoft.Json;
	using System;
	using System.Collections.Generic;

	[System.Serializable]
	public abstract class PanelDataGenerated : AbstractEntity, IBinaryStream, IdentifiableEntity, PanelDataEntity {
		/// <summary>
		/// Mask for id and panelRewardNumber. The binary data carries both in masked form, so they
		/// depend on this key.
		/// </summary>
		private const int IntShieldValue = 7327445;
		private const long LongShieldValue = 52964169515137147L;

		protected int _id;
		protected string _description;
		protected int _panelRewardNumber;
		protected string _url;

		public PanelDataGenerated() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return (_id == 0 || _id == IntShieldValue) ? _id : (_id ^ IntShieldValue); }
			set { _id = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("description")]
		public virtual string description {
			get { return _description; }
			set { _description = value; }
		}

		[JsonProperty("panel_reward_number")]
		public virtual int panelRewardNumber {
			// Like id, this returns 0 and the key unchanged and XORs any other stored value.
			get { return (_panelRewardNumber == 0 || _panelRewardNumber == IntShieldValue) ? _panelRewardNumber : (_panelRewardNumber ^ IntShieldValue); }
			set { _panelRewardNumber = (value == 0 || value == IntShieldValue) ? value : (value ^ IntShieldValue); }
		}

		[JsonProperty("url")]
		public virtual string url {
			get { return _url; }
			set { _url = value; }
		}

		public static PanelData Null {
			get { return GetNullObject<PanelData>(); }
		}

		public bool isNull {
			get { return this == Null; }
		}

		private void aotCompilerHint() {
			var keyValues = new SortedDictionary<int, PanelData>();
			keyValues.Clear();

			var keyNames = new SortedDictionary<string, PanelData>();
			keyNames.Clear();
		}

		/// <summary>
		/// Writes id, description, panelRewardNumber, url. Null or empty strings are written as "",
		/// because BinaryWriter throws on a null string.
		/// </summary>
		public void WriteToStream(System.IO.BinaryWriter bw) {
			bw.Write(_id);
			bw.Write(string.IsNullOrEmpty(_description) ? string.Empty : _description);
			bw.Write(_panelRewardNumber);
			bw.Write(string.IsNullOrEmpty(_url) ? string.Empty : _url);
		}

		/// <summary>
		/// Follows the write order field for field. If a string and an int are swapped, the reader
		/// would read string bytes as an int, and everything after it would be misaligned.
		/// </summary>
		public void ReadFromStream(System.IO.BinaryReader br) {
			_id = br.ReadInt32();
			_description = br.ReadString();
			_panelRewardNumber = br.ReadInt32();
			_url = br.ReadString();
		}
	}
}
