/*
 * Drives a left and a right punch sprite, each built from a rotation, position and scale transform
 * chain. The UserStatus and TargetStatus setters must run before any punch: the first sizes the
 * arms and the second picks which side faces the target. Punch and Pull each play a single extend
 * or retract on that side. PunchCombo alternates the arms from a random start, aims every punch at
 * the target with some random spread, and shrinks each punch's time geometrically so that the
 * whole combo fits totalDuration. After each extension the hit callback receives the midpoint
 * between the two characters.
 */
using System;
using System.Collections;
using NORVIRIX;
using Beltelio;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// [NMT・カジノ]インダストリアルデビル（全滅）
/// </summary>
public class DemonicPunch : BaseScript {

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
	#endregion

	private ChrStatus userStatus;
	/// <summary>
	/// The arm's local x is multiplied by the current value rather than set from a stored base, so
	/// assigning twice compounds. For example, an x of 100 with chrScale 1.5 becomes 150, and
	/// assigning again makes it 225.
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
			// A target at x exactly 0 counts as being on the left.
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
	/// Wraps the Inspector references for the left arm the first time they are read and reuses that
	/// wrapper afterwards.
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

	// 使われていない
	private int punchNumber = 6;
	public int PunchNumber { set { punchNumber = value; } }

	#endregion

	public Coroutine Punch() {
		// The reach is twice the user's sizeH along local down. The rotation transform then turns
		// it: 180° for the left arm and 0° for the right.
		Vector3 initialMax = Vector3.down * userStatus.sizeH * 2;

		if (!isTargetOnRight) {
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(initialMax, LeftPunch, 0.1f));
		} else {
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			return StartCoroutine(PunchAnim_Punch(initialMax, RightPunch, 0.1f));
		}
	}

	public Coroutine Pull() {
		Vector3 initialMax =  Vector3.down * userStatus.sizeH * 2;

		if (!isTargetOnRight) {
			LeftPunch.rotation.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(initialMax, LeftPunch, 0.05f));
		} else {
			RightPunch.rotation.localRotation = Quaternion.AngleAxis(0, Vector3.forward);
			return StartCoroutine(PunchAnim_Pull(initialMax, RightPunch, 0.05f));
		}
	}

	/// <summary>
	/// The Coroutine is returned so that callers can yield until the whole combo has finished.
	/// </summary>
	public Coroutine PunchCombo(int punchCount, Action<Vector3> hitEffect, float totalDuration) {
		return StartCoroutine(PunchCombo_Inner(punchCount, hitEffect, totalDuration));
	}

	public IEnumerator PunchCombo_Inner(int punchCount, Action<Vector3> hitEffect, float totalDuration) {
		var isRight = NikuMath.GetRandBoolLogic();
		// The aim angle is taken once from the two positions at the start, so later movement of
		// either character is not followed.
		var angle = Vector2Extensions.GetAngleZ(targetStatus.nowpos2 - userStatus.nowpos2);

		// 演出時間調整
		var scaleFactor = 0.8f;
		// 調整した結果、手の出る間隔が0になるときの残時間の総和（ duration + a + b + ... ）
		var infiniteDuration = totalDuration / (1 - Mathf.Pow(scaleFactor, punchCount));
		var baseDuration = infiniteDuration * (1 - scaleFactor);


		// The loop counts punchCount down to zero and swaps arms after each punch.
		while (punchCount-- > 0) {
			if (isRight) {
				yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, RightPunch, baseDuration));
			} else {
				yield return StartCoroutine(PunchAnim(angle, 20, hitEffect, LeftPunch, baseDuration));
			}
			isRight = !isRight;
			baseDuration *= scaleFactor;
		}
	}

	private IEnumerator PunchAnim(float _angle, float _maxRandom, Action<Vector3> _hitEffect, PunchInfo _punchInfo, float duration = 0.15f) {
		// The spread limit takes its sign from the arm, +20 for right and −20 for left, and is
		// passed with 0 to GetRandFLogic.
		float _maxRndAngle = (_punchInfo.isRightPunch ? 1 : -1) * _maxRandom;
		var randomizeAngle = NikuMath.GetRandFLogic(_maxRndAngle, 0f);

		Vector3 punchMaxPos = Vector3.down * userStatus.sizeH * 2;

		// Alpha is zeroed before the arm is rotated and activated, so it does not appear at full
		// opacity in its old pose.
		_punchInfo.sprite.alpha = 0;

		_punchInfo.rotation.localRotation = Quaternion.AngleAxis(_angle + randomizeAngle, Vector3.forward);

		// Two thirds of the duration go to the extension and one third to the retraction. The
		// default of 0.15 gives 0.1 and 0.05.
		yield return StartCoroutine(PunchAnim_Punch(punchMaxPos, _punchInfo, duration * 2 / 3));
		_hitEffect.Call(NikuMath.GetMedPoint(targetStatus.nowpos2, userStatus.nowpos2));
		yield return StartCoroutine(PunchAnim_Pull(punchMaxPos, _punchInfo, duration / 3));
	}

	/// <summary>
	/// The position uses BackOut easing, which overshoots punchMaxPos slightly before settling.
	/// </summary>
	private IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo, float duration) {
		_punchInfo.rotation.gameObject.SetActive(true);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
			float alpha = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.ExpoOut);
			Vector3 pos = NikuEase.Lerp(Vector3.zero, punchMaxPos, _t, NikuEase.EASING.BackOut);

			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos;

		}, duration));
	}

	private IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo, float duration) {
		yield return StartCoroutine(Fade.FloatFade((_t) => {
			float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.ExpoIn);
			Vector3 pos = NikuEase.Lerp(punchMaxPos, Vector3.zero, _t, NikuEase.EASING.Linear);

			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos;
		}, duration));

		// The arm is deactivated after each retraction, so every punch has to start with
		// PunchAnim_Punch, which reactivates it.
		_punchInfo.rotation.gameObject.SetActive(false);
	}

	private IEnumerator PunchAnim_Uppercut(PunchInfo _punchInfo, float duration) {
		_punchInfo.rotation.gameObject.SetActive(true);

		yield return StartCoroutine(Fade.FloatFade((_t) => {
		}, duration));
	}
}
