/*
 * Animates two special attacks in the battle sequence as coroutines on this partial class. The
 * FanKhunBuster steps build a burger around the receiver. A bottom bun appears while the receiver
 * tips over, and the attacker swings out a top bun, jumps onto the receiver and presses it. The
 * stack is then lifted, carried off screen into a swapped background and dropped back before
 * damage is dealt. The steps read current positions from the shared FKBusterInfo instead of
 * recomputing them, so each depends on where earlier calls left characters and buns, and
 * _FKBuster_Cleanup destroys the spawned objects. Super Hot Curry Breath prepares hit targets and
 * effect objects synchronously, then runs a fixed, timed coroutine timeline that ends the turn.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region Phase SP_FanKhunBuster
	/// <summary>
	/// Zooms on the receiver, then places the bottom bun one receiver size sideways (mirrored by
	/// DirectionModifier) and one size below a pivot that is itself one size below the receiver.
	/// For example, with sizeH 40, nowpos (100,0) and DirectionModifier 1, the pivot is (100,-40)
	/// and the bun (140,-80). The receiver then tips around that pivot over 0.3s.
	/// </summary>
	private IEnumerator _FKBuster_ReadyPosition(FKBusterInfo execInfo)
	{
		RingCamera.ZoomINCHR(execInfo.rcvId, RingCamera.ZoomGetID(), 0.25f);
		yield return StartCoroutine(_FKBuster_SetRenderQueue(execInfo));

		execInfo.rcvBall.SetShadowOFF();
		float rcvSize = execInfo.rcvStatus.sizeH;
		Vector3 rcvPivotPos = execInfo.rcvStatus.nowpos + Vector3.down * rcvSize;
		Vector3 BottomBunPosition = rcvPivotPos + Vector3.right * rcvSize * execInfo.DirectionModifier + Vector3.down * rcvSize;
		execInfo.BottomBun.obj.transform.localPosition = BottomBunPosition;
		execInfo.BottomBun.obj.SetActive(true);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float angle = NikuEase.Lerp(0f, KMO_TURN_ROT * execInfo.DirectionModifier, _t, NikuEase.EASING.QuadIn);
			// At angle 0 this is the receiver's original position, so the receiver orbits its base
			// point. setNowPos stores the tilted position, and later steps read that stored value.
			Vector3 pos = rcvPivotPos + (Vector3.up * rcvSize).GetZRotated(angle);
			execInfo.rcvBall.SetOffsetRotZ(angle);
			execInfo.rcvStatus.setNowPos(pos);
		}, 0.3f));
	}
	/// <summary>
	/// Starts the top bun below a pivot at the attacker's top and swings it 180 degrees (mirrored)
	/// around that pivot. With atkSize 60 and HeightReference 20, the radius is 50 and the pivot is
	/// 30 above nowpos, so the bun moves from 20 below to 80 above the attacker and ends upside
	/// down.
	/// </summary>
	private IEnumerator _FKBuster_PullOutTopBun(FKBusterInfo execInfo)
	{
		float atkSize = execInfo.atkStatus.sizeH;
		float radius = atkSize / 2f + execInfo.TopBun.script.HeightReference;
		Vector3 relativePosition = Vector3.down * radius;
		Vector3 bunPivotPosition = execInfo.atkStatus.nowpos + Vector3.up * (atkSize / 2f);
		execInfo.TopBun.localPosition = bunPivotPosition + relativePosition;
		execInfo.TopBun.obj.SetActive(true);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float angle = NikuEase.Lerp(0f, -180f * execInfo.DirectionModifier, _t, NikuEase.EASING.QuadOut);
			execInfo.TopBun.localPosition = bunPivotPosition + relativePosition.GetZRotated(angle);
			execInfo.TopBun.localRotation = Quaternion.Euler(Vector3.forward * angle);
		}, 0.3f));
	}
	/// <summary>
	/// A short squash, then a 0.7s jump that carries the attacker over the receiver while the top
	/// bun stays attached at bunDistance and is turned underneath.
	/// </summary>
	private IEnumerator _FKBuster_PutTopBun(FKBusterInfo execInfo)
	{
		ChrBall atkBall = execInfo.atkBall;
		Vector3 atkStartPos = execInfo.atkStatus.nowpos;
		float atkSize = execInfo.atkStatus.sizeH;
		float bunDistance = execInfo.atkStatus.sizeH + execInfo.TopBun.script.HeightReference;
		Vector3 bunDirection = Vector3.up * bunDistance;

		// Squash
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float sX = NikuEase.Lerp(1f, 0.75f, _t, NikuEase.EASING.QuadOut); // Scale level on Y
			float diff = (1f - sX) * atkSize;      // Drawing diff based on Scale level
			atkBall.SetBodyScale(new Vector2(1f, sX));
			// The body is lowered by the height the squash removes (60 × 0.25 = 15 at atkSize 60),
			// and the bun is moved by the same amount so it stays on top.
			Vector3 yRiser = Vector3.down * diff;
			execInfo.atkBall.SetOffsetPos(yRiser);
			execInfo.TopBun.localPosition = atkStartPos + yRiser + bunDirection;
		}, 0.1f));

		// The bun must end on the receiver's stored position, so the attacker's end point is one
		// bunDirection above it.
		Vector3 topBunDestinationPos = execInfo.rcvStatus.nowpos;
		Vector3 atkDestinationPos = topBunDestinationPos + bunDirection;
		bool hasChangedPose = false;

		// Not awaited: the shadow fade runs alongside the jump.
		StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.35f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
				{
					// Scaling _t by PB_1ST_JUMP_HEIGHT sets how fast the body recovers from the
					// squash relative to the jump.
					float sX = NikuEase.Lerp(0.75f, 1f, _t * PB_1ST_JUMP_HEIGHT, NikuEase.EASING.QuadIn); // Scale level on Y
					float diff = (1f - sX) * atkSize;                // Drawing diff based on Scale level
					atkBall.SetBodyScale(new Vector2(1f, sX));

					// Jump
					float interval = NikuMath.LerpWave(0f, 1f, _t);
					float height = NikuEase.Lerp(0f, 500, interval, NikuEase.EASING.QuadOut);
					Vector3 yRiser = Vector3.up * (height - diff);
					execInfo.atkBall.SetOffsetPos(yRiser);

					// Movement
					var atkPos = NikuEase.Lerp(atkStartPos, atkDestinationPos, _t, NikuEase.EASING.Linear);
					execInfo.atkStatus.setNowPos(atkPos, false);

					// Rotation
					float angle = NikuEase.Lerp(0f, -180f * execInfo.DirectionModifier, _t, NikuEase.EASING.Linear);
					// Past the midpoint the attack pose is set once, guarded by hasChangedPose,
					// and the ball's rotation is shifted by 180 so the attacker turns back upright
					// for the landing.
					if (_t > 0.5f)
					{
						if (!hasChangedPose)
						{
							execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
							hasChangedPose = true;
						}
						execInfo.atkBall.SetOffsetRotZ(angle + 180f);
					}
					else
					{
						execInfo.atkBall.SetOffsetRotZ(angle);
					}

					// Put Top Bun
					execInfo.TopBun.localPosition = atkPos + yRiser + bunDirection.GetZRotated(angle);
					execInfo.TopBun.localRotation = Quaternion.Euler(Vector3.forward * (angle - 180f));
				}, 0.7f));

	}

	/// <summary>
	/// Plays the hit effect and sound, then flattens the receiver and buns for 0.3s while keeping
	/// the attacker on top. Afterwards the receiver takes the damage pose, and the attacker
	/// jump-turns onto the top bun and is waited on until ready.
	/// </summary>
	private IEnumerator _FKBuster_Press(FKBusterInfo execInfo)
	{
		float rcvSize = execInfo.rcvStatus.sizeH;
		Vector3 rcvStartPos = execInfo.rcvStatus.nowpos;
		float bunSize = execInfo.TopBun.script.HeightReference;

		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId], 1f, 1f, false);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float interval = NikuMath.LerpWave(0f, 1f, _t);
			float sX = NikuEase.Lerp(1f, 0.5f, interval, NikuEase.EASING.CubicOut);
			execInfo.rcvBall.SetBodyScale(new Vector2(sX, 1f));

			// At the deepest point, sX 0.5, the receiver's body is half as wide, it sinks by half
			// its size, and both buns widen to 1.5.
			Vector3 yRiser = Vector3.down * (1f - sX) * rcvSize;
			execInfo.rcvBall.SetOffsetPos(yRiser);

			Vector3 bunPos = rcvStartPos + yRiser;
			execInfo.TopBun.localPosition = bunPos;
			execInfo.TopBun.localScale = new Vector3(1f + (1f - sX), sX);
			execInfo.BottomBun.localScale = new Vector3(1f + (1f - sX), 1f);

			// The attacker's height follows the squashed bun thickness (bunSize * sX), so it rides
			// down with the press.
			float aboveDistance = execInfo.atkStatus.sizeH + bunSize * sX;
			Vector3 atkPos = bunPos + Vector3.up * aboveDistance;
			execInfo.atkStatus.setNowPos(atkPos, false);
		}, 0.3f));

		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		// Jump off
		Vector3 landingPos = execInfo.TopBun.localPosition + Vector3.up * execInfo.TopBun.script.HeightReference;
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetCommonJumpTurn(execInfo.atkStatus.nowpos, landingPos, 50f, 4f, -179f * execInfo.DirectionModifier);
		execInfo.atkBall.SetPriority(500);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		execInfo.atkBall.ChgChrIdleOFF();
	}
	/// <summary>
	/// Moves the bottom bun from beside the receiver to just above the attacker's head, using one
	/// sixth of the bun height as a gap, with an elastic ease over 1s.
	/// </summary>
	private IEnumerator _FKBuster_LiftBurger(FKBusterInfo execInfo)
	{
		float rcvSize = execInfo.rcvStatus.sizeH;
		Vector3 rcvToBunRelativePos = Vector3.up * rcvSize;
		Vector3 bottomBunStartPos = execInfo.BottomBun.localPosition;
		Vector3 bottomBunEndPos = execInfo.atkStatus.nowpos + Vector3.up * (execInfo.atkStatus.sizeH + execInfo.BottomBun.script.HeightReference / 6f);
		Vector3 rcvPos = execInfo.rcvStatus.nowpos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			Vector3 bottomBunRelativePos = NikuEase.Lerp(bottomBunStartPos, bottomBunEndPos, _t, NikuEase.EASING.ElasticOut);
			execInfo.BottomBun.localPosition = bottomBunRelativePos;

			// The offset is taken relative to the receiver's stored nowpos, which stays fixed
			// here, so the drawn receiver sits exactly one receiver size above the bottom bun,
			// with the top bun at the same point.
			execInfo.rcvBall.SetOffsetPos(bottomBunRelativePos + rcvToBunRelativePos - rcvPos);
			execInfo.TopBun.localPosition = bottomBunRelativePos + rcvToBunRelativePos;
		}, 1f));
	}
	/// <summary>
	/// Squashes the attacker for 0.1s, then launches it 1000 units up over KUMO_SPD_WAIT. The
	/// shadow fades over the same time and the bun, receiver and top bun stack rides on its head
	/// the whole way.
	/// </summary>
	private IEnumerator _FKBuster_Jump(FKBusterInfo execInfo)
	{
		ChrBall atkBall = execInfo.atkBall;
		Vector3 atkStartPos = execInfo.atkStatus.nowpos;
		float atkSize = execInfo.atkStatus.sizeH;
		Vector3 rcvToBunPos = Vector3.up * execInfo.rcvStatus.sizeH;
		Vector3 rcvPos = execInfo.rcvStatus.nowpos;

		// Squash
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float sX = NikuEase.Lerp(1f, 0.75f, _t, NikuEase.EASING.QuadOut); // Scale level on Y
			float diff = (1f - sX) * atkSize;      // Drawing diff based on Scale level
			atkBall.SetBodyScale(new Vector2(1f, sX));
			Vector3 yRiser = Vector3.down * diff;
			execInfo.atkBall.SetOffsetPos(yRiser);

			// Put Top Bun
			Vector3 atkUpPos = atkStartPos + yRiser + 
				Vector3.up * (atkSize * sX + execInfo.BottomBun.script.HeightReference / 6f);
			execInfo.BottomBun.localPosition = atkUpPos;
			Vector3 topBunPos = atkUpPos + rcvToBunPos;
			execInfo.rcvBall.SetOffsetPos(topBunPos - rcvPos);
			execInfo.TopBun.localPosition = topBunPos;

		}, 0.1f));

		StartCoroutine(execInfo.atkBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float sX = NikuEase.Lerp(0.75f, 1f, _t * PB_1ST_JUMP_HEIGHT, NikuEase.EASING.QuadIn); // Scale level on Y
			float diff = (1f - sX) * atkSize;                // Drawing diff based on Scale level
			atkBall.SetBodyScale(new Vector2(1f, sX));

			// Jump
			float height = NikuEase.Lerp(0f, 1000, _t, NikuEase.EASING.QuadOut);
			Vector3 yRiser = Vector3.up * (height - diff);
			execInfo.atkBall.SetOffsetPos(yRiser);

			// Put Top Bun
			Vector3 atkUpPos = atkStartPos + yRiser +
				Vector3.up * (atkSize * sX + execInfo.BottomBun.script.HeightReference / 6f);
			execInfo.BottomBun.localPosition = atkUpPos;
			Vector3 topBunPos = atkUpPos + rcvToBunPos;
			execInfo.rcvBall.SetOffsetPos(topBunPos - rcvPos);
			execInfo.TopBun.localPosition = topBunPos;
		}, KUMO_SPD_WAIT));
	}
	/// <summary>
	/// Zooms out almost instantly, then yields the background's ChangeBG enumerator, which Unity
	/// runs as a nested coroutine.
	/// </summary>
	private IEnumerator _FKBuster_ChangeBG(FKBusterInfo execInfo)
	{
		RingCamera.ZoomOUT(0.01f);

		execInfo.Background.script.Reset();
		execInfo.Background.obj.SetActive(true);
		yield return execInfo.Background.script.ChangeBG();
	}
	/// <summary>
	/// Re-enters in the swapped background. The attacker is moved to the fixed point (0,85) and
	/// hidden 1000 below. The receiver is pushed far off by a 7000 offset for one frame before its
	/// nowpos is assigned directly, which avoids showing it at a stale position.
	/// </summary>
	private IEnumerator _FKBuster_JumpInBG(FKBusterInfo execInfo)
	{
		Vector3 atkStartPos = new Vector3(0f, 85f);
		execInfo.atkBall.SetOffsetPos(Vector3.down * 1000f);
		execInfo.atkStatus.setNowPos(atkStartPos);
		float atkSize = execInfo.atkStatus.sizeH;
		Vector3 rcvToBunPos = Vector3.up * execInfo.rcvStatus.sizeH;
		Vector3 rcvStartPos = atkStartPos +
			rcvToBunPos + Vector3.up * atkSize;
		execInfo.rcvBall.SetOffsetPos(Vector3.one * 7000f);

		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.rcvStatus.nowpos = rcvStartPos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// k is 0.5 × (1 + √0.2), about 0.724, so only that fraction of the wave input range is
			// covered by _t 0..1.
			float k = 0.5f * (1f + Mathf.Pow(0.2f, 0.5f));
			float interval = NikuMath.LerpWave(0f, 1f, _t * k);
			float height = NikuEase.Lerp(-1000f, 250f, interval, NikuEase.EASING.QuadOut);
			// The attacker drifts in horizontally from 200 × DirectionModifier to 0 while rising
			// from -1000 to a peak of 250.
			float forwardMark = NikuEase.Lerp(200f * execInfo.DirectionModifier, 0f, _t, NikuEase.EASING.Linear);
			Vector3 offset = new Vector3(forwardMark, height);
			execInfo.atkBall.SetOffsetPos(offset);

			// Put Top Bun
			Vector3 atkUpPos2 = atkStartPos + offset + 
				Vector3.up * (atkSize + execInfo.BottomBun.script.HeightReference / 6f);
			execInfo.BottomBun.localPosition = atkUpPos2;
			Vector3 topBunPos = atkUpPos2 + rcvToBunPos;
			// rcvStartPos now equals the receiver's stored nowpos, so this offset draws the
			// receiver one receiver size above the bottom bun.
			execInfo.rcvBall.SetOffsetPos(topBunPos - rcvStartPos);
			execInfo.TopBun.localPosition = topBunPos;
		}, 1f));
	}

	/// <summary>
	/// Over 0.5s the attacker drops 1000 units with QuadIn, the bottom bun and receiver falling
	/// with it, while the top bun rises up to 300 above its stacked place and separates from the
	/// stack.
	/// </summary>
	private IEnumerator _FKBuster_FallOutBG(FKBusterInfo execInfo)
	{
		Vector3 atkStartPos = execInfo.atkStatus.nowpos;
		float atkSize = execInfo.atkStatus.sizeH;
		Vector3 rcvToBunPos = Vector3.up * execInfo.rcvStatus.sizeH;
		Vector3 bottomBunToAtkPos = Vector3.up * (atkSize + execInfo.BottomBun.script.HeightReference / 6f);
		Vector3 rcvLandingPos = execInfo.rcvStatus.nowpos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			var height = NikuEase.Lerp(0f, -1000f, _t, NikuEase.EASING.QuadIn);
			Vector3 pos = Vector3.right * 0f + Vector3.up * height;
			execInfo.atkBall.SetOffsetPos(pos);

			Vector3 bottomBunPos = atkStartPos + pos + bottomBunToAtkPos;
			execInfo.BottomBun.localPosition = bottomBunPos;
			Vector3 topBunPos2 = bottomBunPos + rcvToBunPos;
			execInfo.rcvBall.SetOffsetPos(topBunPos2 - rcvLandingPos);

			// height is reused for the top bun's upward drift.
			height = NikuEase.Lerp(0f, 300f, _t, NikuEase.EASING.QuadIn);
			execInfo.TopBun.localPosition = topBunPos2 + Vector3.up * height;
		}, 0.5f));
	}
	private IEnumerator _FKBuster_RevertBG(FKBusterInfo execInfo)
	{
		// Waits for the background to revert before hiding it.
		yield return execInfo.Background.script.RevertBG();
		execInfo.Background.obj.SetActive(false);
	}
	/// <summary>
	/// Sets the receiver's stored position to its resting place on the stack, so every offset below
	/// reaches zero when the fall ends.
	/// </summary>
	private IEnumerator _FKBuster_Fall(FKBusterInfo execInfo)
	{
		Vector3 atkStartPos = execInfo.atkStatus.nowpos;
		float atkSize = execInfo.atkStatus.sizeH;
		Vector3 rcvToBunPos = Vector3.up * execInfo.rcvStatus.sizeH;
		Vector3 bottomBunToAtkPos = Vector3.up * (atkSize + execInfo.BottomBun.script.HeightReference / 6f);
		Vector3 rcvLandingPos = atkStartPos + bottomBunToAtkPos + rcvToBunPos;
		execInfo.rcvStatus.setNowPos(rcvLandingPos, false);
		StartCoroutine(execInfo.atkBall.ShadowScaleIn(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

		Vector3 bottomBunPos = Vector3.up * 1000f;
		// Started without waiting so the stack's 0.5s fall overlaps the top bun's drop below.
		// bottomBunPos is shared by both lambdas, so the top bun tracks the stack's latest
		// position.
		var tFall = NORVIRIX.Fade.FloatFade(_t =>
		{
			var height = NikuEase.Lerp(1000f, 0f, _t, NikuEase.EASING.QuadIn);
			Vector3 pos = Vector3.up * height;
			execInfo.atkBall.SetOffsetPos(pos);

			bottomBunPos = atkStartPos + pos + bottomBunToAtkPos;
			execInfo.BottomBun.localPosition = bottomBunPos;
			Vector3 topBunPos = bottomBunPos + rcvToBunPos;
			execInfo.rcvBall.SetOffsetPos(topBunPos - rcvLandingPos);

		}, 0.5f);
		StartCoroutine(tFall);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			// (_t - 5/6) × 6 reaches the 0..1 range only in the final sixth, so the top bun drops
			// from three receiver sizes in that last stretch.
			float height = NikuEase.Lerp(3f * execInfo.rcvStatus.sizeH, 0f, (_t - 1f * 5f / 6f) * 6, NikuEase.EASING.ExpoOut);
			execInfo.TopBun.localPosition = bottomBunPos + Vector3.up * height;
		}, KUMO_SPD_WAIT));

		// Emotion of defeat
		HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.5f, false, execInfo.isWeakPoint, G_Ring.ChrList[execInfo.atkId], 1f, 1f, false);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

		// Cook damage
		int dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDmg, (int)_GetSkillHitNum());
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
		G_BoundEffect.SetBoundEx(100, 0.5f, false, 15);
	}

	/// <summary>
	/// Restores the camera and the attacker's gauge and effects. The receiver's gauge, shadow and
	/// rotation are restored only if it is still alive. It destroys the background and both buns,
	/// and sets SortFlag.
	/// </summary>
	private void _FKBuster_Cleanup(FKBusterInfo execInfo)
	{
		RingCamera.ZoomOUT(0.25f);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(true, execInfo.atkId);

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, execInfo.rcvId);
			execInfo.rcvBall.SetShadowON();
			execInfo.rcvBall.SetOffsetRotZ(0f);
		}

		execInfo.Background.Destroy();
		execInfo.TopBun.Destroy();
		execInfo.BottomBun.Destroy();

		SortFlag = true;
	}
	#endregion

	#region Super Hot Curry Breath
	public void PhaseSuperHotCurryBreathStart()
	{
		_PhaseSP_SuperHotCurryBreath_Start();
	}

	/// <summary>
	/// The 45-degree arrow area matches the fan angle used by the hit check.
	/// </summary>
	public void SuperHotCurryBreathSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 45f, 2f);
	}

	/// <summary>
	/// Targets and objects are prepared synchronously, and the phase is set to SKLEXECWAIT before
	/// the timeline starts. It stays there until the coroutine sets TURNEND.
	/// </summary>
	private void _PhaseSP_SuperHotCurryBreath_Start()
	{
		SuperHotCurryBreathInfo execInfo = new SuperHotCurryBreathInfo();
		_SuperHotCurryBreath_Preparation(execInfo);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SuperHotCurryBreath(execInfo));
	}

	/// <summary>
	/// A fixed-time sequence of zoom, potato, eating, recovery, turning red, cut-in, flamethrower,
	/// damage and mob animation. totalDamage is read only after _SuperHotCurryBreath_ApplyDamage
	/// has run, so that order must be kept.
	/// </summary>
	private IEnumerator _PhaseSP_SuperHotCurryBreath(SuperHotCurryBreathInfo execInfo)
	{
        yield return YieldInstructionCache.WaitForFixedUpdate;
		RingCamera.ZoomINCHR(execInfo.atkId, execInfo.atkId, 0.25f);
		yield return this.WaitForFixedSeconds(0.65f);
		yield return this.StartCoroutine(_SuperHotCurryBreath_ShowPotato(execInfo));
		yield return this.WaitForFixedSeconds(0.1f);
		yield return this.StartCoroutine(_SuperHotCurryBreath_EatPotato(execInfo));
		yield return this.WaitForFixedSeconds(0.5f);
		CommonChrRecover(execInfo.atkStatus, execInfo.RecoverAmount);
		yield return this.WaitForFixedSeconds(1.0f);
		yield return this.StartCoroutine(_SuperHotCurryBreath_GettingRed(execInfo));
		yield return this.StartCoroutine(StartToEndCutinCo());
		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.4f);
		yield return this.StartCoroutine(_SuperHotCurryBreath_FlameThrower(execInfo));
		yield return this.WaitForFixedSeconds(0.8f);
		_SuperHotCurryBreath_ApplyDamage(execInfo);
		yield return this.WaitForFixedSeconds(0.3f);
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		_SuperHotCurryBreath_CleanUp(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private void _SuperHotCurryBreath_Preparation(SuperHotCurryBreathInfo execInfo)
	{
		// Hit check
		execInfo.Initialize(G_SklUseID);
		execInfo.targetList = SPFanAreaHitCheck(execInfo.atkId, execInfo.AtkPos, ArrowVector.normalized, 45f, execInfo.AtkRadius);


		// Animation
		_SuperHotCurryBreath_PrepareAnimation(execInfo);
		_SuperHotCurryBreath_PrepareMiniCharaAnimation(execInfo);
		_SuperHotCurryBreath_PreparePotatoObject(execInfo);

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectDefaultChrId(false, execInfo.atkId);
		execInfo.atkBall.BackFireOFF();
		// Passes the hit targets' statuses to CommonDropOtherToFilterBack.
		CommonDropOtherToFilterBack(execInfo, execInfo.targetList.Select(_hi => _hi.HitStatus).ToList());
	}
	/// <summary>
	/// Instantiates the skill effect under BulletManager on the attacker's layer, inactive. If the
	/// prefab is missing or the cast fails, it returns early and skillObj stays unset.
	/// </summary>
	private void _SuperHotCurryBreath_PrepareAnimation(SuperHotCurryBreathInfo execInfo)
	{
		// Animation
		var skillObjAssetRef = GetSkillEffect();
		if (skillObjAssetRef == null)
			return;

		var skillObjTmp = Instantiate(skillObjAssetRef, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (skillObjTmp == null)
			return;

		NGUITools.SetLayer(skillObjTmp, execInfo.atkBall.gameObject.layer);

		skillObjTmp.transform.parent = BulletManager.Instance.transform;
		skillObjTmp.transform.Identify();
		skillObjTmp.SetActive(false);

		execInfo.skillObj = skillObjTmp;
	}
	/// <summary>
	/// Parented to the attacker's G_TransChrBase so it moves with the character. It gets the
	/// attacker ball as BaseChrBall and starts hidden. An early return leaves both redMiniCharaObj
	/// and redMiniCharaEff unset.
	/// </summary>
	private void _SuperHotCurryBreath_PrepareMiniCharaAnimation(SuperHotCurryBreathInfo execInfo)
	{
		var redMiniCharaAssetRef = _GetSpOtherEffectPrefabByNameOnly("RedMiniChara");
		if (redMiniCharaAssetRef == null)
			return;

		var redMiniCharaObjTmp = Instantiate(redMiniCharaAssetRef, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (redMiniCharaObjTmp == null)
			return;

		NGUITools.SetLayer(redMiniCharaObjTmp, execInfo.atkBall.gameObject.layer);

		redMiniCharaObjTmp.transform.parent = execInfo.atkBall.G_TransChrBase;
		redMiniCharaObjTmp.transform.Identify();
		execInfo.redMiniCharaEff = redMiniCharaObjTmp.GetComponent<SuperHotCurryMiniChara>();
		execInfo.redMiniCharaEff.BaseChrBall = execInfo.atkBall;

		redMiniCharaObjTmp.SetActive(false);

		execInfo.redMiniCharaObj = redMiniCharaObjTmp;
	}
	/// <summary>
	/// Same pattern as the skill effect. potatoObj stays unset if loading fails.
	/// </summary>
	private void _SuperHotCurryBreath_PreparePotatoObject(SuperHotCurryBreathInfo execInfo)
	{
		var potatoAssetRef = _GetSpOtherEffectPrefabByNameOnly("Potato");
		if (potatoAssetRef == null)
			return;

		var potatoObjTmp = Instantiate(potatoAssetRef, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if (potatoObjTmp == null)
			return;

		NGUITools.SetLayer(potatoObjTmp, execInfo.atkBall.gameObject.layer);

		potatoObjTmp.transform.parent = BulletManager.Instance.transform;
		potatoObjTmp.transform.Identify();
		potatoObjTmp.SetActive(false);

		execInfo.potatoObj = potatoObjTmp;
	}

	/// <summary>
	/// The potato pops up from the hand to 0.75 × sizeH above it (45 at sizeH 60) while growing
	/// from zero over 0.15s, then drops back over 0.15s. It ends with a 0.2s bounce 17 units down,
	/// stretching toward (1.2, 0.8) and back.
	/// </summary>
	private IEnumerator _SuperHotCurryBreath_ShowPotato(SuperHotCurryBreathInfo execInfo)
	{
		// Show up a potato
		Vector3 popPos = execInfo.HandPos + Vector3.up * execInfo.atkStatus.sizeH * 0.75f;
        execInfo.potatoObj.transform.localPosition = execInfo.HandPos;
        execInfo.potatoObj.transform.localScale = Vector3.zero;
		execInfo.potatoObj.SetActive(true);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			Vector3 objPos = NikuEase.Lerp(execInfo.HandPos, popPos, _t, NikuEase.EASING.QuadOut);
			Vector3 objScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
			execInfo.potatoObj.transform.localPosition = objPos;
			execInfo.potatoObj.transform.localScale = objScale;
		}, 0.15f));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			Vector3 objPos = NikuEase.Lerp(popPos, execInfo.HandPos, _t, NikuEase.EASING.QuadIn);
			execInfo.potatoObj.transform.localPosition = objPos;
		}, 0.15f));


		// Throw a potato like a ball
		Vector3 scalePos = execInfo.HandPos + Vector3.down * 17f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
		{
			float wave_t = NikuMath.LerpWave(0f, 1f, _t);
			Vector3 objPos = NikuEase.Lerp(execInfo.HandPos, scalePos, wave_t, NikuEase.EASING.QuadOut);
			Vector3 scaleRate = NikuEase.Lerp(Vector3.one, new Vector3(1.2f, 0.8f, 1f), wave_t, NikuEase.EASING.QuadOut);
			execInfo.potatoObj.transform.localPosition = objPos;
			execInfo.potatoObj.transform.localScale = scaleRate;
		}, 0.2f));
	}
	#endregion
}
