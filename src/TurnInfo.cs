/*
 * Holds one turn's input: turn number, turn type, start and end points, skill use, deck number,
 * hit IDs and boost damage rate. It converts this to and from a byte array with ByteStream. The
 * rawBytes getter and setter go through the fields in the same order, with endPoint before
 * startPoint, so a new field must go at the same position in both. The byte-array constructor
 * decodes bytes, while the other constructor sets the values through the properties and logs the
 * result.
 */
using System;
using Beltelio.Util;

public class TurnInfo : IRawByteSerializable
{
	private int _turnCount;
	/// <summary>
	/// The turn type is stored as a byte, so only types that fit in a byte round-trip.
	/// </summary>
	private byte _turnInfoType;
	private UnityEngine.Vector2 _startPoint;
	private UnityEngine.Vector2 _endPoint;
	private bool _useSkill;
	/// <summary>
	/// 現在のスキルであればmyDeckNumber：タグスキルであればtagSkillDeckNumber、未使用であればdefaultDeckNumber
	/// </summary>
	private sbyte _tagSkillDeckNumber;
	/// <summary>
	/// The constructor's default of -1 is used when no hit ID is given.
	/// </summary>
	private int _skillHitID;
	private int _tagSkillHitID;
	private float _boostDamageRate;

	/// <summary>
	/// Decoding writes the backing fields directly, so it skips the ToSByte range check and the
	/// log.
	/// </summary>
	public TurnInfo (byte[] rawBytes)
	{
		this.rawBytes = rawBytes;
	}
	/// <summary>
	/// Inits the instance. 現在のスキルであればmyDeckNumber：タグスキルであればtagSkillDeckNumber、未使用であればdefaultDeckNumber
	/// </summary>
	public TurnInfo(int turnCount, TurnInfoType turnInfoType, UnityEngine.Vector2 startPoint, UnityEngine.Vector2 endPoint, bool useSkill, int tagSkillDeckNumber, int skillHitID = -1, int tagSkillHitID = -1, float gaugeShotDamageRate = 1)
	{
		this.turnCount = turnCount;
		this.turnInfoType = turnInfoType;
		this.startPoint = startPoint;
		this.endPoint = endPoint;
		this.useSkill = useSkill;
		// Convert.ToSByte throws OverflowException outside -128 to 127; for example, 200 throws.
		this.tagSkillDeckNumber = tagSkillDeckNumber;
		this.skillHitID = skillHitID;
		this.tagSkillHitID = tagSkillHitID;
		// The gaugeShotDamageRate argument becomes boostDamageRate, and defaults to 1.
		this.boostDamageRate = gaugeShotDamageRate;
		
        // Every instance built from values is logged, but decoded instances are not.
        UnityEngine.Debug.Log (ToString());
	}
	public int turnCount {
		get { return _turnCount; }
		set { _turnCount = value; }
	}
	public TurnInfoType turnInfoType {
		get { return (TurnInfoType)_turnInfoType; }
		private set { _turnInfoType = (byte)value; }
	}
	public UnityEngine.Vector2 startPoint {
		get { return _startPoint; }
		private set { _startPoint = value; }
	}
	public UnityEngine.Vector2 endPoint {
		get { return _endPoint; }
		private set { _endPoint = value; }
	}
	public bool useSkill {
		get { return _useSkill; }
		private set { _useSkill = value; }
	}
	/// <summary>
	/// 現在のスキルであればmyDeckNumber：タグスキルであればtagSkillDeckNumber、未使用であればdefaultDeckNumber
	/// </summary>
	public int tagSkillDeckNumber {
		get { return _tagSkillDeckNumber; }
		// This is the only setter with a range check.
		private set { _tagSkillDeckNumber = System.Convert.ToSByte(value); }
	}
	public int skillHitID{
		get { return _skillHitID; }
		set { _skillHitID = value; }	
	}
	public int tagSkillHitID {
		get { return _tagSkillHitID; }
		set { _tagSkillHitID = value; }	
	}
	public float boostDamageRate {
		get { return _boostDamageRate; }
		set {
			_boostDamageRate = value;
		}
	}
    public override string ToString()
    {
        return string.Format("[TurnInfo: turnCount={0}, turnInfoType={1}, startPoint={2}, endPoint={3}, useSkill={4}, tagSkillDeckNumber={5}, skillHitID={6}, tagSkillHitID={7}, gaugeShotDamageRate={8}]", turnCount, turnInfoType, startPoint, endPoint, useSkill, tagSkillDeckNumber, skillHitID, tagSkillHitID, boostDamageRate);
    }

	public byte[] rawBytes{
		get {
			ByteStream bs = new ByteStream();
			bs.Write(ref _turnCount);
			bs.Write(ref _turnInfoType);
			// endPoint is written before startPoint, and the setter reads in this same order, so
			// the two stay matched.
			bs.Write(ref _endPoint);
			bs.Write(ref _startPoint);
			bs.Write(ref _useSkill);
			bs.Write(ref _tagSkillDeckNumber);
			bs.Write(ref _skillHitID);
			bs.Write(ref _tagSkillHitID);
			bs.Write(ref _boostDamageRate);

			return bs.Flush();
		}
		set {
			// The input must use the getter's field order and sizes. Each field is read straight
			// into its backing field.
			ByteStream bs = new ByteStream(value);
			bs.Read(ref _turnCount);
			bs.Read(ref _turnInfoType);
			bs.Read(ref _endPoint);
			bs.Read(ref _startPoint);
			bs.Read(ref _useSkill);
			bs.Read(ref _tagSkillDeckNumber);
			bs.Read(ref _skillHitID);
			bs.Read(ref _tagSkillHitID);
			bs.Read(ref _boostDamageRate);
		}
	}
}
