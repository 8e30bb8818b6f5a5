/*
 * Animates a punch combo from a user toward a target. The base is turned to face the target, then
 * one fist sprite is thrust out and pulled back once per punch, each time with a random swing
 * angle, and the hit effect fires between the two halves. Both UserStatus and TargetStatus must be
 * set before PunchCombo, because the facing angle, the reach and the hit point all come from them.
 * Setting UserStatus also resizes the fist by the character's scale and multiplies its x offset by
 * that scale.
 */
using System.Collections.Generic;
using System.Collections;
using System;

using Beltelio;
using Beltelio.Scene;

using UnityEngine;

public class BroncoKnuckleCombo : MonoBehaviour
{
	[SerializeField]
	Transform BaseTransform;

	[SerializeField]
	Transform leftPunchRotation;

	[SerializeField]
	Transform leftPunchPos;

	[SerializeField]
	Transform leftPunchScale;

	[SerializeField]
	UISprite leftPunchSprite;

	ChrStatus userStatus;
	public ChrStatus UserStatus
	{
		set
		{
			userStatus = value;

			var scale = userStatus.chrScale;

			var scaleSize = new Vector3(scale, scale, 1);
			leftPunchScale.localScale = scaleSize;

			var localPosition = leftPunchScale.localPosition;
			{
				localPosition.x *= scale;
			}

			leftPunchScale.localPosition = localPosition;
		}
	}

	ChrStatus targetStatus;
	public ChrStatus TargetStatus
	{
		set
		{
			targetStatus = value;
		}
	}

	internal class PunchInfo
	{
		public Transform rotation;
		public Transform position;
		public Transform scale;
		public UISprite sprite;
	}


	PunchInfo leftPunch;
	/// <summary>
	/// Built from the serialized fist fields on first access, then reused by every punch.
	/// </summary>
	PunchInfo LeftPunch
	{
		get
		{
			if( leftPunch == null)
			{
				leftPunch = new PunchInfo();
				leftPunch.rotation = this.leftPunchRotation;
				leftPunch.position = this.leftPunchPos;
				leftPunch.scale = this.leftPunchScale;
				leftPunch.sprite = this.leftPunchSprite;
			}
			return leftPunch;
		}
	}
	

	public Coroutine PunchCombo(int punchCount, Action<Vector3> hitEffect)
	{
		return StartCoroutine( PunchCombo_Inner(punchCount, hitEffect) );
	}

	public IEnumerator PunchCombo_Inner(int punchCount, Action<Vector3> hitEffect)
	{
		var angle =Vector2Extensions.GetAngleZ(targetStatus.nowpos2 - userStatus.nowpos2);
		// Rotating by the angle plus 90 degrees turns the local down axis toward the angle
		// GetAngleZ returns; punches travel along that axis.
		BaseTransform.localRotation = Quaternion.Euler(Vector3.forward * (angle + 90));

		// The post-decrement runs the loop exactly punchCount times; zero or a negative count
		// plays no punch.
		while(punchCount-- > 0)
		{
			yield return StartCoroutine(PunchAnim(60f, hitEffect, LeftPunch)) ;
		}
	}

	IEnumerator PunchAnim(float _maxRandom, Action<Vector3> _hitEffect, PunchInfo _punchInfo)
	{
		// The pull is given the negated angle, which is where the punch's rotation ends, so the
		// fist does not jump between the two phases while the angle stays inside the ±60 clamp.
		shielded_float randomizeAngle = NikuMath.GetRandFLogic(_maxRandom, -_maxRandom);
		// The reach is the sum of both heights, so the fist stops where the two bodies meet.
		var punchMaxPos = Vector3.down * (userStatus.sizeH + targetStatus.sizeH );

		_punchInfo.sprite.alpha = 0;

		// ★パンチ
		yield return StartCoroutine(PunchAnim_Punch(punchMaxPos, _punchInfo, randomizeAngle));

		// 当てたエフェクト
		_hitEffect.Call(NikuMath.GetMedPoint(targetStatus.nowpos2, userStatus.nowpos2));
		// ★引く

		yield return StartCoroutine(PunchAnim_Pull(punchMaxPos, _punchInfo, -randomizeAngle));

	}

	IEnumerator PunchAnim_Punch(Vector3 punchMaxPos, PunchInfo _punchInfo, float rotation = 20)
	{
		float rotationValue = Mathf.Clamp(rotation, -60, 60);

		_punchInfo.position.gameObject.SetActive(true);

		var distance = Vector2.Distance(Vector2.zero, punchMaxPos);
		// Sets the size of the sideways arc: a 90-unit reach at 45 degrees gives 90 / 3 × tan 45°
		// = 30 units.
		var peakHeight = distance / 3 * Mathf.Tan( rotationValue * Mathf.Deg2Rad );

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

			var alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.ExpoOut);
			var pos = NikuEase.Lerp((Vector3)Vector2.zero, punchMaxPos, _t, NikuEase.EASING.Linear);

			float rot = 0;
			// The first half of progress rotates from the swing angle to 0, and the second half
			// from 0 to its negative, so the fist points straight at the midpoint.
			if(_t <= 0.5f ) rot = NikuEase.Lerp(rotationValue, 0, _t * 2 , NikuEase.EASING.SinOut);
			else            rot = NikuEase.Lerp(0, -rotationValue, (_t - 0.5f) * 2 , NikuEase.EASING.SinIn);

			var z = NikuEase.LerpWave(0f, peakHeight, _t, NikuEase.EASINGWAVE.SinOutInWave, 1, 0);

			_punchInfo.rotation.localRotation = Quaternion.Euler(Vector3.forward * rot);
			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos + Vector3.right * z;
		}, 0.1f));
	}


	IEnumerator PunchAnim_Pull(Vector3 punchMaxPos, PunchInfo _punchInfo, float rotation = -20)
	{
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {

			var alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.ExpoIn);
			var pos = NikuEase.Lerp(punchMaxPos, Vector3.zero, _t, NikuEase.EASING.Linear);

			var rot = NikuEase.Lerp(rotation, 0, _t * 2 , NikuEase.EASING.QuadOut);

			_punchInfo.rotation.localRotation = Quaternion.Euler(Vector3.forward * rot);
			_punchInfo.sprite.alpha = alpha;
			_punchInfo.position.localPosition = pos;
		}, 0.05f));

		// The fist stays hidden until the next punch reactivates it.
		_punchInfo.position.gameObject.SetActive(false);
	}
}
