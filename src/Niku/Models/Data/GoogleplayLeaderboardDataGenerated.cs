/*
 * Holds a leaderboard record made of a masked integer id and two plain strings. It is filled from
 * JSON through the property setters and written to or read from a binary stream field by field.
 * The stream methods copy the masked _id directly, so a stream written here reads back correctly
 * only through ReadFromStream.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Niku.Models.Data.Response;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class GoogleplayLeaderboardDataGenerated : AbstractEntity, IBinaryStream, GoogleplayLeaderboardDataEntity, IdentifiableEntity
{
	// Shield Value must be < 2^31 - 1 = 2147483647;
	private const int IntShieldValue = 7327445;
	// Shield Value must be < 2^63 - 1 = 2^31 * 2^32 - 1
	private const long LongShieldValue = 52964169515137147;
	
	protected	int	_id;
	[JsonProperty ("id")]
	public virtual int id {
		// 0 and IntShieldValue are stored unmasked. Any other v is stored as v ^ IntShieldValue,
		// which is never 0 or IntShieldValue, so the getter takes the XOR branch and returns v.
		get { return _id == 0 || _id == IntShieldValue ? _id : _id ^ IntShieldValue; }
		set { _id = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	string	_code;
	[JsonProperty ("code")]
	public virtual string code {
		get { return _code; }
		set { _code = value; }
	}
	
	protected	string	_keyName;
	[JsonProperty ("key_name")]
	public virtual string keyName {
		get { return _keyName; }
		set { _keyName = value; }
	}
	
	public GoogleplayLeaderboardDataGenerated ()
	{
	}

	/// <summary>
	/// Gets the null object.
	/// </summary>
	public static GoogleplayLeaderboardData Null {
		get {
			return AbstractEntity.GetNullObject<GoogleplayLeaderboardData> ();
		}
	}
	/// <summary>
	/// Gets a value indicating the entity is the null object.
	/// </summary>
	public bool isNull {
		get {
			return (object) this == (object) Null; 
		}
	}
	
	private void aotCompilerHint ()
	{
		new System.Collections.Generic.SortedDictionary <int, GoogleplayLeaderboardData> ().Clear ();
		new System.Collections.Generic.SortedDictionary <string, GoogleplayLeaderboardData> ().Clear ();
	}
	
public void WriteToStream(System.IO.BinaryWriter bw) {
	bw.Write(_id);
	// A null _code is written as an empty string, so after ReadFromStream it comes back empty, not
	// null.
	bw.Write(string.IsNullOrEmpty(_code) ? string.Empty : _code);
	bw.Write(string.IsNullOrEmpty(_keyName) ? string.Empty : _keyName);
}
public void ReadFromStream(System.IO.BinaryReader br) {
	// Assigns the field directly, not through the id setter, because the stream already holds the
	// masked form and the setter would mask it a second time.
	_id = br.ReadInt32();
	_code = br.ReadString();
	_keyName = br.ReadString();
}
}
}
