/*
 * Holds a points result: a max flag, a total, and a list of GotKajibaPointDetailData, filled from
 * JSON through the property setters. Only the integer total goes through the XOR mask. There is no
 * binary stream support.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Niku.Models.Data.Response;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class GotKajibaPointDataGenerated : AbstractEntity, GotKajibaPointDataEntity
{
	// Shield Value must be < 2^31 - 1 = 2147483647;
	private const int IntShieldValue = 7327445;
	// Shield Value must be < 2^63 - 1 = 2^31 * 2^32 - 1
	private const long LongShieldValue = 52964169515137147;
	
	protected	bool	_isMax;
	/// <summary>
	/// is_max is parsed through BoolConverter, so the accepted JSON forms are whatever that
	/// converter reads, not just a plain JSON boolean.
	/// </summary>
	[JsonConverter (typeof(BoolConverter))]
	[JsonProperty ("is_max")]
	public virtual bool isMax {
		get { return _isMax; }
		set { _isMax = value; }
	}
	
	protected	int	_totalKajibaPoint;
	[JsonProperty ("total_kajiba_point")]
	public virtual int totalKajibaPoint {
		// Always go through the property, never _totalKajibaPoint. The field holds the masked
		// form, so reading it directly gives value ^ IntShieldValue for anything but 0 and
		// IntShieldValue.
		get { return _totalKajibaPoint == 0 || _totalKajibaPoint == IntShieldValue ? _totalKajibaPoint : _totalKajibaPoint ^ IntShieldValue; }
		set { _totalKajibaPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	System.Collections.Generic.List<GotKajibaPointDetailData>	_detail;
	[JsonProperty ("detail")]
	public virtual System.Collections.Generic.List<GotKajibaPointDetailData> detail {
		get { return _detail; }
		// The detail list reference is stored unchanged, and null stays null.
		set { _detail = value; }
	}
	
	public GotKajibaPointDataGenerated ()
	{
	}

	/// <summary>
	/// Gets the null object.
	/// </summary>
	public static GotKajibaPointData Null {
		get {
			return AbstractEntity.GetNullObject<GotKajibaPointData> ();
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
		new System.Collections.Generic.SortedDictionary <int, GotKajibaPointData> ().Clear ();
		new System.Collections.Generic.SortedDictionary <string, GotKajibaPointData> ().Clear ();
	}
	
}
}
