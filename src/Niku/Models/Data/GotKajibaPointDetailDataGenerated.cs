/*
 * Holds one detail row of a points result: rarity, amount and subtotal. Each is an int kept in a
 * masked field and reached through properties that mask on set and unmask on get. It has JSON
 * mapping and the null object, but no binary stream.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Niku.Models.Data.Response;

namespace Niku.Models.Data
{
	[Serializable]
	public abstract class GotKajibaPointDetailDataGenerated : AbstractEntity, GotKajibaPointDetailDataEntity
{
	// Shield Value must be < 2^31 - 1 = 2147483647;
	private const int IntShieldValue = 7327445;
	// Shield Value must be < 2^63 - 1 = 2^31 * 2^32 - 1
	private const long LongShieldValue = 52964169515137147;
	
	protected	int	_rarity;
	[JsonProperty ("rarity")]
	public virtual int rarity {
		// Example with K = IntShieldValue. Setting rarity to K stores K, and reading returns K.
		// Setting 0 stores 0. Any other v is stored as v ^ K, and reading XORs with K again, since
		// (v ^ K) ^ K = v.
		get { return _rarity == 0 || _rarity == IntShieldValue ? _rarity : _rarity ^ IntShieldValue; }
		set { _rarity = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_amount;
	[JsonProperty ("amount")]
	public virtual int amount {
		// Getter and setter must keep the same two exceptions. If only one side skipped 0 and
		// IntShieldValue, those values would be XORed once and come back changed.
		get { return _amount == 0 || _amount == IntShieldValue ? _amount : _amount ^ IntShieldValue; }
		set { _amount = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	protected	int	_subtotalKajibaPoint;
	[JsonProperty ("subtotal_kajiba_point")]
	public virtual int subtotalKajibaPoint {
		get { return _subtotalKajibaPoint == 0 || _subtotalKajibaPoint == IntShieldValue ? _subtotalKajibaPoint : _subtotalKajibaPoint ^ IntShieldValue; }
		// The class does not check that the subtotal agrees with rarity or amount; any int from
		// JSON is stored.
		set { _subtotalKajibaPoint = value == 0 || value == IntShieldValue ? value : value ^ IntShieldValue; }
	}
	
	public GotKajibaPointDetailDataGenerated ()
	{
	}

	/// <summary>
	/// Gets the null object.
	/// </summary>
	public static GotKajibaPointDetailData Null {
		get {
			return AbstractEntity.GetNullObject<GotKajibaPointDetailData> ();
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
		new System.Collections.Generic.SortedDictionary <int, GotKajibaPointDetailData> ().Clear ();
		new System.Collections.Generic.SortedDictionary <string, GotKajibaPointDetailData> ().Clear ();
	}
	
}
}
