/*
 * Plays punch combos with a left and a right punch sprite that can be switched between a weak and
 * a strong graphic. UserStatus sizes and spaces the arms, and TargetStatus picks the side facing
 * the target; both must be set before any punch runs. Punch and Pull extend or retract the arm on
 * the target's side on their own. PunchCombo sets the sprite graphic and then alternates the arms
 * at a fixed 0.15 s per punch, calling the hit callback between extension and retraction.
 */
using System;
using System.Collections;
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// [NMT][BOSS][Sp] ぶち抜きエフェクト
/// </summary>
public class ThoroughbredPunchCombo : BaseScript {

	#region Varables

	#region Inspector
	[SerializeField] private Transform leftPunchRotation;
	[SerializeField] private Transform leftPunchPos;
	[SerializeField] private Transform leftPunchScale;
	[SerializeField] private UISprite leftPunchSprite;
	[SerializeField] private Transform rightPunchRotation;
	[SerializeField] private Transform rightPunchPos;
	[SerializeField] private Transform rightPunchScale;
	[SerializeField] private UISprite rightPunchSprite;
	/// <summary>
	/// These names are applied only inside PunchCombo, so Punch and Pull use whatever graphic was
	/// set last.
	/// </summary>
	[SerializeField] protected string weakSpriteName = "Punch_White";
	[SerializeField] protected string strongSpriteName = "Punch_Black";

	#endregion

	private ChrStatus userStatus;
	/// <summary>
	/// Assigning this again multiplies each arm's local x a second time instead of recomputing it
	/// from an original value.
	/// </summary>
	public ChrStatus UserStatus {
		set {
			userStatus = value;
			float scaler = userStatus.chrScale;
			Vector3 scaleVec = new Vector3(scaler, scaler, 1);
			leftPunchScale.localScale = scaleVec;
			Vector3 vLeftPos = leftPunchScale.localPosition;
			vLeftPos.x *= scaler;
			leftPunchScale.localPosition = vLeftPos;

			rightPunchScale.localScale = scaleVec;
			Vector3 vRigthPos = rightPunchScale.localPosition;
			vRigthPos.x *= scaler;
			rightPunchScale.localPosition = vRigthPos;
		}
	}

	private bool isTargetOnRight;
	private ChrStatus targetStatus;
	public ChrStatus TargetStatus {
		set {
			targetStatus = value;
			// A target at x 0 is treated as being on the left.
			this.isTargetOnRight = (targetStatus.nowpos.x > 0);
		}
	}
	
	internal class PunchInfo {
		public bool isRightPunch;
		public Transform rotation;
		public Transform position;
		public Transform scale;
		public UISprite sprite;
	}

	private PunchInfo leftPunch;
	/// <summary>
	/// Built lazily from the Inspector fields on first read and cached in leftPunch after that.
	/// </summary>
	private PunchInfo LeftPunch {
		get {
			if (leftPunch == null) {
				leftPunch = new PunchInfo() {
					isRightPunch = false,
					rotation = leftPunchRotation,
					position = leftPunchPos,
					scale = leftPunchScale,
					sprite = leftPunchSprite
				};
			}

			return leftPunch;
		}
	}

	private PunchInfo rightPunch;
	private PunchInfo RightPunch {
		get {
			if (rightPunch == null) {
				rightPunch = new PunchInfo() {
					isRightPunch = true,
					rotation = rightPunchRotation,
					position = rightPunchPos,
					scale = rightPunchScale,
					sprite = rightPunchSprite
				};
			}

			return rightPunch;
		}
	}

	/// <summary>
	/// 使われていない
	/// </summary>
	private int punchNumber = 6;
	public int PunchNumber { set { punchNumber = value; } }

	#endregion

	public Coroutine Punch() {
		// The reach is twice the user's sizeH downward in the rotation's local space. The left arm
		// is flipped 180° and the right arm is left at 0°.
		Vector3 initialMax = Vector3.down * userStatus.sizeH * 2;

		if (!isTargetOnRight) {
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(initialMax, LeftPunch));
		} else {
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(initialMax, RightPunch));
		}
	}

	public Coroutine Pull() {
		Vector3 initialMax = Vector3.down * userStatus.sizeH * 2;

		if (!isTargetOnRight) {
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(initialMax, LeftPunch));
		} else {
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(initialMax, RightPunch));
		}
	}

	/// <summary>
	/// Both arms get the same sprite name, so one combo never mixes the weak and strong graphics.
	/// </summary>
	public Coroutine PunchCombo(int punchCount, Action<Vector3> hitEffect, bool isStrongPunch = false) {
		if (isStrongPunch) {
			leftPunchSprite.spriteName = strongSpriteName;
			rightPunchSprite.spriteName = strongSpriteName;
		} else {
			leftPunchSprite.spriteName = weakSpriteName;
			rightPunchSprite.spriteName = weakSpriteName;
		}
		return StartCoroutine(PunchCombo_Inner(punchCount, hitEffect));
	}

	public IEnumerator PunchCombo_Inner(int punchCount, Action<Vector3> hitEffect) {
		bool isRight = NikuMath.GetRandBoolLogic();
		var angle = Vector2Extensions.GetAngleZ(targetStatus.nowpos2 - userStatus.nowpos2);

		// Each punch takes 0.1 s out and 0.05 s back, so 4 punches last about 0.6 s, split two per
		// arm, with a random arm going first.
		while (punchCount-- > 0) {
			if (isRight) {
				yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, RightPunch));
			} else {
				yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, LeftPunch));
			}
			isRight = !isRight;
		}
	}

	private IEnumerator PunchAnim(float _angle, float _maxRandom, Action<Vector3> _hitEffect, PunchInfo _punchInfo) {
		// The spread limit is +20 for the right arm and −20 for the left, each passed with 0 to
		// GetRandFLogic.
		float _maxRndAngle = (_punchInfo.isRightPunch ? 1 : -1) * _maxRandom;
		var randomizeAngle = NikuMath.GetRandFLogic(_maxRndAngle, 0f);

		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 2;

		_punchInfo.sprite.alpha = 0;

		_punchInfo.rotation.localRotation = Quaternion.AngleAxis(_angle + randomizeAngle, Vector3.forward);

		yield return StartCoroutine(PunchAnim_Punch(punchMaxPos, _punchInfo));
		// The hit point is the midpoint of the target and user positions, reported after the
		// extension finishes.
		_hitEffect.Call(NikuMath.GetMedPoint(targetStatus.nowpos2, userStatus.nowpos2));
		yield return StartCoroutine(PunchAnim_Pull(punchMaxPos, _punchInfo));
	}

	private IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo) {
		_punchInfo.rotation.gameObject.SetActive(true);

		// Alpha rises ExpoOut while the position eases BackOut from the origin to the full reach.
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			float alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.ExpoOut);
			Vector3 pos = NikuEase.Lerp(Vector3.zero, punchMaxPos, _t, NikuEase.EASING.BackOut);

			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos;

		}, 0.1f));
	}

	private IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo) {
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);
			Vector3 pos = NikuEase.Lerp(punchMaxPos, Vector3.zero, _t, NikuEase.EASING.Linear);

			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos;
		}, 0.05f));

		// Hiding the arm here means the next punch relies on PunchAnim_Punch to turn it back on.
		_punchInfo.rotation.gameObject.SetActive(false);
	}
}
