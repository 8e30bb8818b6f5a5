/*
 * Coroutines and damage helpers for the later stages of a headlock attack. In one stage the
 * attacker lands beside the receiver. In another the receiver is shaken and swung, the attacker
 * charges in, and the receiver is flung 1000 units up and dropped back at the ring centre. In the
 * drop stage both characters are carried to a bottom corner post and a hit lands. Every step
 * shares one BullDockingHeadlockAttackInfo and reads the current nowpos values when it starts.
 * Each step must therefore run after the one before it has finished moving the characters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	IEnumerator BullDockingHeadlockAttackPostDrop(BullDockingHeadlockAttackInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<Coroutine> coList = new List<Coroutine>();

		// The stand distance is shortened for this move, for example 100 becomes 70.
		float standLength = _sklInfo.standLength * 0.7f;

		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		Vector3 medPos = _sklInfo.rcvStatus.nowpos + Vector3.up * standLength;
		// With isLeftStand set, the attacker ends to the right of the receiver by the shortened
		// stand length. Otherwise it ends to the left.
		Vector3 endPos = _sklInfo.rcvStatus.nowpos + Vector3.right * (_sklInfo.isLeftStand ? standLength : -standLength);
		// The hop height scales with the attacker's size, so a chrScale of 1.5 gives 180.
		float JumpHeight = 120f * _sklInfo.atkStatus.chrScale;

		// 落下開始
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// The world position moves straight toward a point above the receiver. The sprite
			// offset rises separately with QuadOut easing, so the hop stays on the ball and not on
			// nowpos.
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, medPos, _t), false);
			float ballJumpHeight = NikuEase.Lerp(0f, JumpHeight, _t, NikuEase.EASING.QuadOut);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * ballJumpHeight);

		}, 0.2f, false));

		yield return this.WaitForFixedSeconds(0.05f);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(medPos, endPos, _t), false);
		}, 0.05f, false));

		// This clears the flag on the shared info object that marks the receiver as rotating,
		// before the receiver is set upside down.
		_sklInfo.isEnemyRotating = false;

		yield return YieldInstructionCache.WaitForFixedUpdate;
		_sklInfo.rcvBall.SetOffsetRotZ(180f,false);

		yield return this.WaitForFixedSeconds(0.1f);

		Vector3 rcvStartPos = _sklInfo.rcvStatus.nowpos;
		Vector3 atkStartPos = _sklInfo.atkStatus.nowpos;
		// The receiver is taken to the bottom post on the side opposite its stand side.
		Vector3 rcvPostPos = _sklInfo.isLeftStand ? NIKU.PostPosBottomRight : NIKU.PostPosBottomLeft;
		// The attacker keeps the same shortened stand gap from the receiver at the post, so both
		// keep their layout while moving.
		Vector3 atkPostPos = rcvPostPos + Vector3.right * (_sklInfo.isLeftStand ? standLength : -standLength);

		RingCamera.ZoomInFree(rcvPostPos.x, rcvPostPos.y, 0.175f, true, null);

		// 下降と着地
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// Both balls fall together from JumpHeight to zero with QuadIn easing while their
			// nowpos slides to the post. They land at the end of the 0.35 s tween.
			float ballJumpHeight = NikuEase.Lerp(JumpHeight, 0f, _t, NikuEase.EASING.QuadIn);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * ballJumpHeight);
			_sklInfo.rcvBall.SetOffsetPos(Vector2.up * ballJumpHeight);

			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(atkStartPos, atkPostPos, _t),false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(rcvStartPos, rcvPostPos, _t),false);

		}, 0.35f, false));

		#region 時間余ったら追撃するか
		_StartSkillOnomatopoeia(_sklInfo.atkId, 80f, 200f, false, 1f, 1f);
		// This is one hit with count 5, SE_28 and a bound strength of 50 for 0.1 s.
		this.BullDockingHeadlockAttackDamageOther(_sklInfo, 5, SeId.SE_28, 50f, 0.1f);
		yield return this.WaitForFixedSeconds(1f);
		#endregion
	}
	IEnumerator BullDockingHeadlockAttackAtkLanding(BullDockingHeadlockAttackInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _sklInfo.atkStatus.nowpos;

		// The landing offset is 4.5 body heights, so a sizeH of 20 puts the end point 90 to the
		// side and 90 above the receiver.
		float landLength = _sklInfo.atkStatus.sizeH * 4.5f;
		Vector3 endPos = _sklInfo.rcvStatus.nowpos + new Vector3(_sklInfo.isLeftStand ? -landLength : landLength, landLength, 0f);
		// The attacker turns one full circle, and the sign follows the stand side.
		float endAngle = _sklInfo.isLeftStand ? 360f : -360f;
		
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			// The vertical sprite offset is driven by a SinWave between 0 and 150 over the 0.3 s
			// flight.
			float ballJumpHeight = NikuMath.LerpWave(0f, 150f, _t, NikuMath.EASINGWAVE.SinWave);
			_sklInfo.atkBall.SetOffsetPos(Vector2.up * ballJumpHeight);

			float ballRotAngle = NikuEase.Lerp(0f, endAngle, _t);
			_sklInfo.atkBall.SetOffsetRotZ(ballRotAngle,false);

			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t),false);

		}, 0.3f, false));
	}

	IEnumerator BullDockingHeadlockAttackThrownUp(BullDockingHeadlockAttackInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The timing is a 0.5 s pause, 0.5 s of vibration on the receiver, then another 0.5 s
		// pause.
		yield return this.WaitForFixedSeconds(0.5f );

		// vib
		_sklInfo.rcvBall.SetCharaVibe(1f);

		yield return this.WaitForFixedSeconds(0.5f );
		_sklInfo.rcvBall.ClrCharaVibe();

		yield return this.WaitForFixedSeconds(0.5f );

		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		float standLength = _sklInfo.isLeftStand ? -_sklInfo.standLength : _sklInfo.standLength;
		Vector3 endPos = _sklInfo.rcvStatus.nowpos + Vector3.right * standLength;

		// rotZ
		float atkStartAngle = _sklInfo.isLeftStand ? -30f : 30f;
		float atkEndAngle = _sklInfo.isLeftStand ? 30f : -30f;

		// pullup
		float rcvStartAngle = _sklInfo.isLeftStand ? 180f : -180f;
		float rcvEndAngle = _sklInfo.isLeftStand ? 225f : -225f;
		// The pivot sits one body height below the receiver. Offsets from it are taken along
		// Vector3.down rotated by the swing angle and scaled by sizeH, which places the receiver
		// relative to this point.
		Vector3 rcvHeadPos = _sklInfo.rcvStatus.nowpos + Vector3.down * _sklInfo.rcvStatus.sizeH;

		// The swing from 180 to 225 degrees is not awaited. It keeps running through the 0.3 s
		// wait and into the attacker's charge.
		StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float angle = NikuEase.Lerp(rcvStartAngle, rcvEndAngle, _t, NikuEase.EASING.QuadIn);
			Vector3 rcvOffsetPos = Vector3Extensions.GetZRotated(Vector3.down, angle) * _sklInfo.rcvStatus.sizeH;

			_sklInfo.rcvBall.SetOffsetRotZ(angle, false);
			_sklInfo.rcvStatus.nowpos = rcvHeadPos + rcvOffsetPos;

		}, 0.5f, false));

		yield return this.WaitForFixedSeconds(0.3f );

		// main
		_sklInfo.atkBall.SetOffsetRotZ(atkStartAngle,false);
		_sklInfo.hornObject.script.StartAnime(BullDockingHeadlockAttackEffect.HORN_ANIME.OPEN);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, endPos, _t),false);

		}, 0.15f, false));

		yield return this.WaitForFixedSeconds(0.1f );

		_sklInfo.rcvLife.HideDamageAnime();

		List<Coroutine> coList = new List<Coroutine>();

		Vector2 ThrowHeight = Vector2.up * 1000f;
		// rcvEndAngle is reused for the throw spin, which is three full turns with the opposite
		// sign to the swing.
		rcvEndAngle = _sklInfo.isLeftStand ? -1080f : 1080f;
		_sklInfo.rcvBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear);
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.zero, ThrowHeight, _t));
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, rcvEndAngle, _t),false);

		}, 0.3f, false)));

		bool soundCheckFlag = false;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float angle = NikuEase.Lerp(atkStartAngle, atkEndAngle, _t);
			_sklInfo.atkBall.SetOffsetRotZ(angle,false);

			// The flag makes SE_33 play once, on the first frame after t passes 0.0125, and not on
			// every frame.
			if(!soundCheckFlag
			&& _t > 0.0125f)
			{
				SoundManagerUI.Instance.PlaySE(SeId.SE_33);
				soundCheckFlag = true;
			}
		}, 0.1f, false));

		// The attacker's return to 0 degrees is started without waiting. It is added to coList so
		// that the wait below covers both the throw and this return.
		coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float angle = NikuEase.Lerp(atkEndAngle, 0f, _t);
			_sklInfo.atkBall.SetOffsetRotZ(angle,false);

		}, 0.07f, false)));

		yield return this.WaitForCoroutineGroup(coList);

		yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.2f));

		yield return this.WaitForFixedSeconds(0.1f);

		// While the receiver is off screen it is reset upside down at the ring centre. It then
		// falls from the same 1000 height back to a zero offset.
		_sklInfo.rcvBall.SetOffsetRotZ(180f,false);
		_sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
		_sklInfo.rcvBall.ShadowScaleIn(0.3f, 0f, 0f, 0f, NORVIRIX.Easing.Linear);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.Lerp(ThrowHeight, Vector2.zero, _t));
		}, 0.3f, false));
	}

	void BullDockingHeadlockAttackDamageOther(BullDockingHeadlockAttackInfo _sklInfo,int _count, SeId _se, float _gul, float _time)
	{
		// A _gul of zero skips the screen bounce, and sound, hit effect and damage still apply.
		if (_gul != 0)
		{
			G_BoundEffect.SetBoundEx(_gul, _time, false);
		}

        SoundManagerUI.Instance.PlaySE(_se);

		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, true);

		// The hit count and LAST type go to BKUP_SP_UpdateDmage. The damage it returns is what
		// gets displayed.
		shielded_int tmpDamage = BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage);
	}

	void BullDockingHeadlockAttackDamageLast(BullDockingHeadlockAttackInfo _sklInfo)
	{
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(50, 0.1f, false);

		// The receiver's skill damage is sampled before the update, so the number shown is only
		// this hit's increase. For example, 300 before and 450 total shows 150.
		int hpBefore = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.totalDamage = ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 7, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - hpBefore);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1f, 1f, false);
	}
}
