/*
 * Animates a character's fists. Each side's rotation, position and scale transforms and its sprite
 * are bundled lazily into a PunchInfo. UserStatus scales both fists to the character, and
 * TargetStatus picks the right fist when the target's X is positive. Punch and Pull play one jab
 * out and back. PunchCombo alternates fists punchNumber times, calling hitEffect after each jab.
 * GazellePunchPrep, GazellePunch and GazellePull wind up, strike further and retract. UserStatus
 * must be set before any animation, since every one reads sizeH or chrScale from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

using UnityEngine;

public class SavannahPunchEffect : Beltelio.Scene.BaseScript
{
	#region Serialize Variables
	[SerializeField]
	private Transform leftPunchRotation;
	[SerializeField]
	private Transform leftPunchPos;
	// (*^^)ノ<ツ<ツ<ツ  <Go  PUNCH  &  PULL !
	[SerializeField]
	private Transform leftPunchScale;
	[SerializeField]
	private UISprite leftPunchSprite;
	[SerializeField]
	private Transform rightPunchRotation;
	[SerializeField]
	private Transform rightPunchPos;
	[SerializeField]
	private Transform rightPunchScale;
	[SerializeField]
	private UISprite rightPunchSprite;
	#endregion Serialize Variables

	#region Normal Variables
	private ChrStatus userStatus;
	/// <summary>
	/// Set only by TargetStatus; while unset it stays false, so the left fist is used.
	/// </summary>
	private bool isTargetOnRight;
	private ChrStatus targetStatus;
	private PunchInfo leftPunch;
	private PunchInfo rightPunch;
	/// <summary>
	/// Jabs per PunchCombo; 3 until PunchNumber assigns another count.
	/// </summary>
	private int punchNumber = 3;
	#endregion Normal Variables

	#region Properties
	public ChrStatus UserStatus
	{
		set 
		{
			userStatus = value;
			// 位置等をそろえる
			float scale = userStatus.chrScale;
			Vector3 scaleVec3 = new Vector3(scale, scale, 1f);
			leftPunchScale.localScale = scaleVec3;
			Vector3 posVec3 = leftPunchScale.localPosition;
			// Only X of the offset is scaled, so the fists' sideways spread follows the
			// character's size while Y stays as authored. With scale 1.5, an X of 40 becomes 60.
			posVec3.x *= scale;
			leftPunchScale.localPosition = posVec3;
			rightPunchScale.localScale = scaleVec3;
			posVec3 = rightPunchScale.localPosition;
			posVec3.x *= scale;
			rightPunchScale.localPosition = posVec3;
		}
	}
	public ChrStatus TargetStatus
	{
		set
		{
			targetStatus = value;
			// ターゲットの左右を検出//
			isTargetOnRight = targetStatus.nowpos.x > 0.0f; // Right  :  Left
		}
	}
	public int PunchNumber
	{
		set
		{
			punchNumber = value;
		}
	}
	private PunchInfo LeftPunch
	{
		get
		{
			// Built on first use from the serialized fields, so later changes to those transforms
			// show through this PunchInfo.
			if (leftPunch == null)
			{
				leftPunch = new PunchInfo();
				leftPunch.isRightPunch = false;
				leftPunch.rotation = leftPunchRotation;
				leftPunch.position = leftPunchPos;
				leftPunch.scale = leftPunchScale;
				leftPunch.sprite = leftPunchSprite;
			}
			return leftPunch;
		}
	}
	private PunchInfo RightPunch
	{
		get
		{
			if (rightPunch == null)
			{
				rightPunch = new PunchInfo();
				rightPunch.isRightPunch = true;
				rightPunch.rotation = rightPunchRotation;
				rightPunch.position = rightPunchPos;
				rightPunch.scale = rightPunchScale;
				rightPunch.sprite = rightPunchSprite;
			}
			return rightPunch;
		}
	}
	#endregion Properties

	#region Unity Methods

	#endregion Unity Methods

	#region Own Methods
	public Coroutine Punch()
	{
		// The jab reaches twice the user's sizeH along local down; for example, sizeH 50 gives (0,
		// -100, 0).
		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 2.0f;
		if (isTargetOnRight)
		{
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(punchMaxPos, RightPunch));
		}
		else
		{
			// The left fist is turned 180 degrees about Z while the right uses 0, so the two sides
			// mirror each other.
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180.0f, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(punchMaxPos, LeftPunch));
		}
	}
	public Coroutine Pull()
	{
		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 2.0f;
		if (isTargetOnRight)
		{
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0.0f, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(punchMaxPos, RightPunch));
		}
		else
		{
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180.0f, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(punchMaxPos, LeftPunch));
		}
	}

	public Coroutine PunchCombo(Action<Vector3> hitEffect)
	{
		return StartCoroutine(PunchCombo_Inner(hitEffect));
	}
	public IEnumerator PunchCombo_Inner(Action<Vector3> hitEffect)
	{
		// The starting fist is random and then sides alternate, so a combo of 3 goes
		// right-left-right or left-right-left.
		bool isRight = NikuMath.GetRandBoolLogic();
		// The aim is the Z angle of the user-to-target vector. It is read once, so it stays fixed
		// for the whole combo even if either character moves.
		float angle = (targetStatus.nowpos2 - userStatus.nowpos2).GetAngleZ();
		int punchCount = punchNumber;
		// The post-decrement runs the body exactly punchNumber times; zero or a negative count
		// plays nothing.
		while (punchCount-- > 0)
		{
			if (isRight)
			{
				yield return StartCoroutine(PunchAnim(angle, 20f, hitEffect, RightPunch));
			}
			else
			{
				yield return StartCoroutine(PunchAnim(angle, 20f, hitEffect, LeftPunch));
			}
			isRight = !isRight;
		}
	}
	private IEnumerator PunchAnim(float _angle, float _maxRandom, Action<Vector3> _hitEffect, PunchInfo _punchInfo)
	{
		// With the combo's 20, this argument is +20 for the right fist and -20 for the left, so
		// the random tilt leans to opposite sides for each fist.
		float _maxRndAngle = (_punchInfo.isRightPunch ? 1f : -1f) * _maxRandom;
		shielded_float randomizeAngle = NikuMath.GetRandFLogic(_maxRndAngle, 0f);
		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 2.0f;
		// The jab fades in from zero alpha, which PunchAnim_Punch raises again.
		_punchInfo.sprite.alpha = 0.0f;
		_punchInfo.rotation.localRotation = Quaternion.AngleAxis(_angle + randomizeAngle, Vector3.forward);
		yield return StartCoroutine(PunchAnim_Punch(punchMaxPos, _punchInfo));
		// The hit fires between punch-out and pull-back, at the midpoint between the two
		// characters rather than at the target.
		ActionExtensions.Call(_hitEffect, (Vector3)NikuMath.GetMedPoint(targetStatus.nowpos2, userStatus.nowpos2));
		yield return StartCoroutine(PunchAnim_Pull(punchMaxPos, _punchInfo));
	}
	/// <summary>パンチを打つ（一瞬のみ）</summary>
	private IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo)
	{
		// Activating the rotation object shows the fist. PunchAnim_Pull deactivates it, so a jab
		// is visible only for the two FloatFade durations, 0.1 out and 0.05 back.
		_punchInfo.rotation.gameObject.SetActive(true);
		// !!!!
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			float alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.ExpoOut);
			Vector3 punchPos = NikuEase.Lerp(Vector3.zero, punchMaxPos, _t, NikuEase.EASING.BackOut);

			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = punchPos;
		}, 0.1f, false));
	}
	private IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo)
	{
		// おいこい
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.ExpoIn);
				// The pull returns in a straight line to the origin while the fist fades out.
				Vector3 punchPos = NikuEase.Lerp(punchMaxPos, Vector3.zero, _t, NikuEase.EASING.Linear);

				_punchInfo.sprite.alpha = alpha;
				_punchInfo.position.localPosition = punchPos;
			}, 0.05f, false));
		// The fist stays hidden until a later punch or windup activates it again.
		_punchInfo.rotation.gameObject.SetActive(false);
	}

	public Coroutine GazellePunchPrep()
	{
		return StartCoroutine(GazellePunchPrep_Inner());
	}
	private IEnumerator GazellePunchPrep_Inner()
	{
		if (isTargetOnRight)
		{
			yield return StartCoroutine(GazellePunchPrepAnim(RightPunch));
		}
		else
		{
			yield return StartCoroutine(GazellePunchPrepAnim(LeftPunch));
		}
	}
	private IEnumerator GazellePunchPrepAnim(PunchInfo _punchInfo)
	{
		// ガゼルパンチ前の溜めはこれね
		float rotation = _punchInfo.isRightPunch ? 45f : 135f;
		Vector3 gazelleOffset = (_punchInfo.isRightPunch ? Vector3.left : Vector3.right) * userStatus.sizeH * 0.5f;
		Vector3 punchPosBeforePull = Vector3.down * userStatus.sizeH;

		_punchInfo.rotation.localRotation = Quaternion.AngleAxis(rotation, Vector3.forward);
		_punchInfo.position.localPosition = gazelleOffset + punchPosBeforePull;
		_punchInfo.sprite.alpha = 0.0f;
		_punchInfo.rotation.gameObject.SetActive(true);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.ExpoOut);
				// The fist rises from one sizeH down to the offset point. With sizeH 40, the right
				// fist goes from (-20, -40) to (-20, 0) while fading in.
				Vector3 punchPos = NikuEase.Lerp(punchPosBeforePull, Vector3.zero, _t, NikuEase.EASING.BackOut);

				_punchInfo.sprite.alpha = alpha;
				_punchInfo.position.localPosition = gazelleOffset + punchPos;
			}, 0.2f, false));
	}

	public Coroutine GazellePunch(Action<Vector3> hitEffect)
	{
		return StartCoroutine(GazellePunch_Inner(hitEffect));
	}
	private IEnumerator GazellePunch_Inner(Action<Vector3> hitEffect)
	{
		if (isTargetOnRight)
		{
			yield return StartCoroutine(GazellePunchAnim(hitEffect, RightPunch));
		}
		else
		{
			yield return StartCoroutine(GazellePunchAnim(hitEffect, LeftPunch));
		}
	}
	private IEnumerator GazellePunchAnim(Action<Vector3> hitEffect, PunchInfo _punchInfo)
	{
		// The gazelle strike reaches three sizeH instead of two. It keeps the windup's rotation,
		// but its Lerp starts from the origin, not from gazelleOffset.
		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 3.0f;

		// !!!!
		_punchInfo.rotation.gameObject.SetActive(true);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				float alpha = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.ExpoOut);
				Vector3 punchPos = NikuEase.Lerp(Vector3.zero, punchMaxPos, _t, NikuEase.EASING.BackOut);

				_punchInfo.sprite.alpha = alpha;
				_punchInfo.position.localPosition = punchPos;
			}, 0.2f, false));
		// Unlike the combo, the hit is reported at the target's position, and the fist stays out
		// and visible until GazellePull.
		ActionExtensions.Call(hitEffect, targetStatus.nowpos);
	}
	public Coroutine GazellePull()
	{
		// Uses the same three-sizeH reach as GazellePunchAnim, so the pull starts where the strike
		// ended.
		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 3.0f;

		if (isTargetOnRight)
		{
			return StartCoroutine(PunchAnim_Pull(punchMaxPos, RightPunch));
		}
		else
		{
			return StartCoroutine(PunchAnim_Pull(punchMaxPos, LeftPunch));
		}
	}
	#endregion Own Methods

	#region Nested Classes
	/// <summary>
	/// Groups one fist's transforms and sprite so the same coroutines can drive either side.
	/// </summary>
	internal class PunchInfo
	{
		public bool isRightPunch;
		public Transform rotation;
		public Transform position;
		public Transform scale;
		public UISprite sprite;
	}
	#endregion Nested Classes
}
