/*
 * Lays a cloth rope from the receiving character's leg to the attacking character's right hand,
 * and animates a bind around that leg. SetStatus must run first, because every derived property
 * reads the two ChrStatus values it stores. Wrap shows the rope and grows the bind into place,
 * TightenBind narrows the bind step by step, and UpdateRope keeps re-aiming and re-stretching the
 * rope each fixed update. All positions are worked out in the receiver's local space: the world
 * gap between the two characters is scaled by WorldToLocalMultiplier and divided by the receiver's
 * size factor.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class DoSCloth : global::Beltelio.Scene.BaseScript
{
	/// <summary>
	/// The two multipliers are reciprocals (1 / 0.392 ≈ 2.5510204), so a value converted to local
	/// space and back returns unchanged.
	/// </summary>
	private const float WorldToLocalMultiplier     = 2.5510204f;
	private const float LocalToWorldMultiplier     = 0.392f;
	
	private const float WrapRopeTime               = 0.1f;
	private const float TightenScaleSubstraction   = 0.1f;
	
	/// <summary>
	/// Local length of the rope sprite at y scale 1; RopeClothScale divides the bind length by it,
	/// so a length of 72 gives a y scale of 0.5.
	/// </summary>
	private const float RopeClothLength            = 144f;
	
	[SerializeField]
	private GameObject clothRope;
	
	[SerializeField]
	private GameObject clothBind;
	
	private ChrStatus atkStatus;
	
	private ChrStatus rcvStatus;

	private readonly Vector2 AtkRightHandBasicLocalOffset = new Vector2(-75f, 20f);

	private readonly Vector2 RcvLegBasicLocalOffset       = new Vector2(0f, -65f);

	/// <summary>
	/// Only x changes after this, dropping by 0.1 on each TightenBind call (1 → 0.9 → 0.8), and the
	/// value carries over from one call to the next.
	/// </summary>
	private Vector3 TightenBindScale = Vector2.one;

	private Vector2 AtkOffsetPos
	{
		get                                                                                      { return atkStatus.chrBall.G_TransChara.localPosition; }
	}
	
	private Vector2 RcvLegLocalOffset
	{
		// The leg offset is raised by 10 to (0, -55), turned by the receiver's rotation and scaled
		// by the receiver's size factor.
		get { return (Vector2)(rcvStatus.chrBall.G_TransChara.localRotation * (Vector3)(RcvLegBasicLocalOffset + Vector2.up * 10f)) * RcvBodyScaleAdjustment; }
	}
	
	private Vector2 AtkRightHandLocalOffset
	{
		// The hand offset is turned by the attacker's rotation, then scaled by the
		// attacker-to-receiver size ratio so it is measured in the receiver's scale.
		get { return (Vector2)(atkStatus.chrBall.G_TransChara.localRotation * (Vector3)AtkRightHandBasicLocalOffset) * AtkToRcvScaleAdjustment; }
	}

	private float AtkBodyScaleAdjustment
	{
		// Character size relative to 0.56: a size of 0.56 gives 1 and a size of 1.12 gives 2.
		get                                                                                    { return RingCashManager.GetCharaSize(atkStatus.chrid) / 0.56f; }
	}

	private float RcvBodyScaleAdjustment
	{
		get                                                                                    { return RingCashManager.GetCharaSize(rcvStatus.chrid) / 0.56f; }
	}

	private float AtkToRcvScaleAdjustment
	{
		get                                                                                    { return AtkBodyScaleAdjustment / RcvBodyScaleAdjustment; }
	}
	
	private Vector2 RcvToAtkWorldVector
	{
		get                                                                                      { return atkStatus.nowpos2 - rcvStatus.nowpos2; }
	}
	
	private Vector2 RcvToAtkLocalVector
	{
		// Example: a world gap of (1, 0) with a receiver factor of 1 becomes (2.551, 0) in local
		// units.
		get                                                                                      { return RcvToAtkWorldVector * WorldToLocalMultiplier / RcvBodyScaleAdjustment; }
	}
	
	private Vector2 AtkRightHandLocalPos
	{
		// Hand position in receiver space: the local vector to the attacker, plus the rotated hand
		// offset, plus the attacker's own character offset.
		get                                                                                      { return RcvToAtkLocalVector + AtkRightHandLocalOffset + AtkOffsetPos; }
	}
	
	private Vector2 RcvLegLocalPos
	{
		get                                                                                      { return RcvLegLocalOffset; }
	}
	
	private float RopeClothBindLength
	{
		// Leg-to-hand distance converted back with LocalToWorldMultiplier before RopeClothScale
		// compares it with RopeClothLength.
		get                                                                                      { return Vector2.Distance(RcvLegLocalPos, AtkRightHandLocalPos) * LocalToWorldMultiplier; }
	}
	
	private Vector3 RopeClothScale
	{
		get                                                                                      { return new Vector3(clothRope.transform.localScale.x, RopeClothBindLength / RopeClothLength); }
	}
	
	private Quaternion RopeClothAngle
	{
		get
		{
			// The 90 degree offset is applied because the rope's length lies along its y axis, the
			// axis RopeClothScale stretches.
			float ang = (float)NikuMath.GetPoint2Ang(RcvLegLocalPos, AtkRightHandLocalPos) - 90;
			ang = NikuMath.ModRotValF(ang, 0);
			
			// Multiplying by the inverse of the receiver's rotation removes that rotation from the
			// result.
			return Quaternion.Inverse(rcvStatus.chrBall.G_TransChara.localRotation) * Quaternion.Euler(Vector3.forward * ang);
		}
	}
	
	public void SetStatus(ChrStatus _atkStatus, ChrStatus _rcvStatus)
	{
		this.atkStatus = _atkStatus;
		this.rcvStatus = _rcvStatus;
		
		// The rope is narrowed only when the attacker is smaller; for factors of 1 and 2 its x
		// scale becomes 0.5.
		if (AtkBodyScaleAdjustment < RcvBodyScaleAdjustment)
		{
			this.clothRope.transform.localScale = new Vector3(AtkToRcvScaleAdjustment, 1f);
		}
	}
	
	public void Reset()
	{
		this.clothRope.SetActive(false);
		this.clothBind.SetActive(false);
	}
	
	public Coroutine Wrap()                                                                      { return StartCoroutine(_Wrap()); }

	private IEnumerator _Wrap()
	{
		clothRope.SetActive(true);
		// The rope is aimed and stretched before the bind appears, so both show in place on the
		// same frame.
		clothRope.transform.localPosition = RcvLegLocalPos;
		clothRope.transform.localRotation = RopeClothAngle;
		clothRope.transform.localScale = RopeClothScale;
		
		clothBind.SetActive(true);
		clothBind.transform.localPosition = RcvLegBasicLocalOffset;
		// The bind starts 1.5 wide and shrinks to 1 over WrapRopeTime; the coroutine finishes only
		// when that tween completes, so callers can yield on Wrap.
		clothBind.transform.localScale = new Vector3(1.5f, 1f);
		
		yield return this.StartCoroutine(HOTween.To(this.clothBind.transform, WrapRopeTime, new TweenParms().Prop("localScale", Vector3.one)).WaitForCompletion());
	}
	
	public Coroutine TightenBind(float tightenTime)                                              { return StartCoroutine(_TightenBind(tightenTime)); }
	
	private IEnumerator _TightenBind(float tightenTime)
	{
		TightenBindScale = new Vector3(TightenBindScale.x - TightenScaleSubstraction, 1f);

		// tightenTime sets how long this step's shrink takes.
		yield return StartCoroutine(HOTween.To(clothBind.transform, tightenTime, new TweenParms().Prop("localScale", TightenBindScale)).WaitForCompletion());
	}
	
	public Coroutine UpdateRope()                                                                { return StartCoroutine(_UpdateRope()); }
	
	private IEnumerator _UpdateRope()
	{
		// The loop never exits by itself, so the rope follows both characters until this coroutine
		// is stopped.
		while(true)
		{
			clothRope.transform.localRotation = RopeClothAngle;
			clothRope.transform.localScale = RopeClothScale;

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
	}
}
