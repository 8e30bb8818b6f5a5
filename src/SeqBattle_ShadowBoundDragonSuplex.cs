/*
 * Holds the stages of a special move in which the attacker shrinks down into its shadow,
 * resurfaces at the receiver, lifts and slams it, swings it, and hops back to its start. Every
 * stage takes a ShadowBoundDragonSuplexInfo and reads positions, sizes, the side flag and the ball
 * and status objects from it. The stages move characters through setNowPos and the ball offset and
 * rotation setters, and only write totalDamage and ringDivePosList back into the info.
 * ShadowBoundDragonSuplexRcvBehindPos drives ShadowBoundDragonSuplexDiveMove. Each coroutine stage
 * first waits one fixed update, and its motion is driven by NORVIRIX.Fade.FloatFade callbacks that
 * receive the progress _t.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	// シャドウバウンド・ドラゴンスープレックスの演出情報
	private void ShadowBoundDragonSuplexGetDivePosList(ShadowBoundDragonSuplexInfo _sklInfo)
	{
		// Clearing first means each call rebuilds the list instead of adding to spots from an
		// earlier use.
		_sklInfo.ringDivePosList.Clear();

		// ダイブするリング座標を求めて格納
		Vector3 atkPos = _sklInfo.atkPos - NIKU.RING_CENTER_POS3;
		Vector3 rcvPos = _sklInfo.rcvPos - NIKU.RING_CENTER_POS3;
		// A quadrant gets a dive spot only if neither character is in it. Each character is in
		// exactly one quadrant, so the list ends with two to four entries; an attacker upper-left
		// and a receiver lower-right leave the upper-right and lower-left spots.
		if (!(atkPos.x < 0f && atkPos.y > 0f) && !(rcvPos.x < 0f && rcvPos.y > 0f))
		{
			// Each spot is the midpoint of a fixed point and the ring center, pushed by a random
			// offset so repeated uses vary.
			_sklInfo.ringDivePosList.Add(0.5f * (new Vector3(-300f, 440f) + NIKU.RING_CENTER_POS3) + ShadowBoundDragonSuplexGetRandomPosOffset());
		}
		if (!(atkPos.x >= 0f && atkPos.y > 0f) && !(rcvPos.x >= 0f && rcvPos.y > 0f))
		{
			_sklInfo.ringDivePosList.Add(0.5f * (new Vector3(300f, 440f) + NIKU.RING_CENTER_POS3) + ShadowBoundDragonSuplexGetRandomPosOffset());
		}
		if (!(atkPos.x >= 0f && atkPos.y <= 0f) && !(rcvPos.x >= 0f && rcvPos.y <= 0f))
		{
			_sklInfo.ringDivePosList.Add(0.5f * (new Vector3(300f, -260f) + NIKU.RING_CENTER_POS3) + ShadowBoundDragonSuplexGetRandomPosOffset());
		}
		if (!(atkPos.x < 0f && atkPos.y <= 0f) && !(rcvPos.x < 0f && rcvPos.y <= 0f))
		{
			_sklInfo.ringDivePosList.Add(0.5f * (new Vector3(-300f, -260f) + NIKU.RING_CENTER_POS3) + ShadowBoundDragonSuplexGetRandomPosOffset());
		}
		// Shuffling randomizes which free quadrant comes first in the list.
		_sklInfo.ringDivePosList.Shuffle(true);
	}
	/// <summary>
	/// Builds a random offset: the up vector turned about Z by a random angle between 0 and 360,
	/// scaled by a random length between 20 and 100.
	/// </summary>
	private Vector3 ShadowBoundDragonSuplexGetRandomPosOffset()
	{
		return Vector3Extensions.GetZRotated(Vector3.up, (float)NikuMath.GetRandFLogic(0f, 360f)) * (float)NikuMath.GetRandFLogic(20f, 100f);
	}
	
	// シャドウバウンド・ドラゴンスープレックスの演出 ダイブ移動
	private System.Collections.IEnumerator ShadowBoundDragonSuplexDiveMove(ShadowBoundDragonSuplexInfo _sklInfo, Vector3 _movePos)
	{
		// The attacker sinks, travels to _movePos while sunk, and rises there; the camera zoom and
		// the last shadow scale run alongside and are awaited together at the end.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(_sklInfo.atkBall.ShadowScale(0.1f, 1.7f, 1.2f, 1f, NikuEase.EASING.Linear));

		SoundManagerUI.Instance.PlaySE(SeId.SE_145);

		// Sink depth is twice the attacker size, and the fill ratio (maxHeight - height) /
		// maxHeight runs from 1 to 0 as the ball drops; with atkSize 50, a 50-unit drop leaves
		// half of the 100-unit depth filled.
		float maxHeight = _sklInfo.atkSize * 2f;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float height = NikuEase.Lerp(0f, maxHeight, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(Vector2.down * height);
			_sklInfo.atkBall.SetFill((maxHeight - height) / maxHeight, true, UIBasicSprite.FillDirection.Vertical, true);
		}, 0.1f, false));

		List<Coroutine> crList = new List<Coroutine>();

		// The camera zoom is started without waiting and kept in crList, so it runs during the 0.4
		// s slide that follows.
		crList.Add(StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(_movePos.x, _movePos.y, 0.4f, true, null)));

		// Only the status position slides here; the ball's offset and fill stay where the sink
		// left them until the rise below.
		Vector3 stPos = _sklInfo.atkPos;
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, _movePos, _t, NikuEase.EASING.Linear), false);
		}, 0.4f, false));

		// フェード終了に合わせて落下する
		crList.Add(StartCoroutine(_sklInfo.atkBall.ShadowScale(0.1f, 1f, 1f, 1f, NikuEase.EASING.Linear)));

		// The rise mirrors the sink: height goes from maxHeight back to 0 and fill from 0 to 1
		// over 0.1 s.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			float height = NikuEase.Lerp(maxHeight, 0f, _t, NikuEase.EASING.Linear);
			_sklInfo.atkBall.SetOffsetPos(Vector2.down * height);
			_sklInfo.atkBall.SetFill((maxHeight - height) / maxHeight, true, UIBasicSprite.FillDirection.Vertical, true);
		}, 0.1f, false));

		// すべての演出が終わるまで待つ
		yield return this.WaitForCoroutineGroup(crList);
	}
	
	// シャドウバウンド・ドラゴンスープレックスの演出 ランディングした後、リングイン
	private System.Collections.IEnumerator ShadowBoundDragonSuplexRcvBehindPos(ShadowBoundDragonSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkStatus.setStatusFlag(268435456ul);
		_sklInfo.rcvStatus.setStatusFlag(134217728ul);

		// The dive target is half the receiver size above the receiver's position; the receiver
		// takes the damage pose and shakes only after the attacker has landed.
		Vector3 divePos = _sklInfo.rcvPos + Vector3.up * (_sklInfo.rcvSize * 0.5f);
		yield return StartCoroutine(ShadowBoundDragonSuplexDiveMove(_sklInfo, divePos));
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		yield return StartCoroutine(_sklInfo.rcvBall.SetCharaVibeTime(0.5f, 0.2f));
	}

	// シャドウバウンド・ドラゴンスープレックスの演出 リフトアップ・マットにスローイン
	private System.Collections.IEnumerator ShadowBoundDragonSuplexRcvLiftUpThrow(ShadowBoundDragonSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Lift: over 0.1 s the attacker rises by half its size and the receiver by 2.5 times the
		// attacker size, both as ball offsets.
		Vector2 edAtkOffsetPos = Vector2.up * (_sklInfo.atkSize * 0.5f);
		Vector2 edRcvOffsetPos = Vector2.up * (_sklInfo.atkSize * 2.5f);
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.zero, edAtkOffsetPos, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.Lerp(Vector2.zero, edRcvOffsetPos, _t, NikuEase.EASING.Linear));
		}, 0.1f, false));

		yield return this.WaitForFixedSeconds(0.3f);

		// 振り回しの移動座標情報
		Vector3 stAtkPos = _sklInfo.atkPos;
		// The attacker moves onto the receiver's spot while the receiver is carried sideways by
		// twice the attacker size, right when rcvRingLeftFlg is set and left otherwise.
		Vector3 edAtkPos = _sklInfo.rcvPos;

		Vector3 stRcvPos = _sklInfo.rcvPos;
		Vector3 edRcvPos = stRcvPos + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * (_sklInfo.atkSize * 2f);

		// 振り回しの回転情報
		Vector2 stAtkOffsetPos = _sklInfo.atkBall.GetOffsetPos();
		Vector2 stRcvOffsetPos = _sklInfo.rcvBall.GetOffsetPos();

		// The same flag picks the end rotations: the receiver turns half a circle, -180 or 180,
		// and the attacker turns to KMO_TURN_ROT or 90.
		float edAtkRot = _sklInfo.rcvRingLeftFlg ? KMO_TURN_ROT : 90f;
		float edRcvRot = _sklInfo.rcvRingLeftFlg ? -180f : 180f;

		// During this 0.1 s swing the lift offsets return to zero, so both come down while
		// rotating.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
		{
			_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stAtkPos, edAtkPos, _t, NikuEase.EASING.Linear), false);
			_sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(stRcvPos, edRcvPos, _t, NikuEase.EASING.Linear), false);

			_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.Lerp(stAtkOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear));
			_sklInfo.rcvBall.SetOffsetPos((Vector2)NikuEase.Lerp(stRcvOffsetPos, Vector2.zero, _t, NikuEase.EASING.Linear));

			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, edAtkRot, _t, NikuEase.EASING.Linear), false);
			_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRcvRot, _t, NikuEase.EASING.Linear), false);
		}, 0.1f, false));

		// ヒット演出
		SoundManagerUI.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15, false);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus, 1f, 1f, false);
		GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);

		// Damage for this slam is recorded with the hit count from _GetSkillHitNum, and the
		// returned value is shown at the receiver.
		float damageAmount = GetSkillDmage(_sklInfo.rcvId);
		int numberOfDamage = (int)_GetSkillHitNum();
		int backupDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, (int)damageAmount, numberOfDamage, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, backupDamage, false, false, true);

		yield return this.WaitForFixedSeconds(0.5f);
	}

	// シャドウバウンド・ドラゴンスープレックスの演出 振り回しアタック
	private System.Collections.IEnumerator ShadowBoundDragonSuplexRcvBendAttack(ShadowBoundDragonSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 演出１
		{
			// 回転情報
			Vector3 stPos = _sklInfo.atkPos;
			// The attacker ends beside the receiver at 0.7 times their combined size, on the right
			// when rcvRingLeftFlg is set, and turns 450 degrees, one and a quarter turns, in the
			// matching direction.
			float standDist = (_sklInfo.atkSize + _sklInfo.rcvSize) * 0.7f;
			Vector3 edPos = _sklInfo.rcvPos + (_sklInfo.rcvRingLeftFlg ? Vector3.right : Vector3.left) * standDist;

			float stRot = _sklInfo.atkBall.GetOffsetRotZ();
			float edRot = stRot + (_sklInfo.rcvRingLeftFlg ? -450f : 450f);

			// 移動・回転演出（攻撃側）
			Vector2 edOffsetPos = Vector2.up * (_sklInfo.rcvSize * 2.5f);
			// The 0.3 s attacker move is kept as a Coroutine and awaited later, so the receiver's
			// bend can start halfway through it.
			Coroutine atkRotCo = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t, NikuEase.EASING.Linear), false);
				_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0f));
			}, 0.3f, false));

			// 少し経ってから体を曲げる
			yield return this.WaitForFixedSeconds(0.15f);
			// The bend starts 0.15 s in and lasts 0.15 s, ending with the attacker's move; its
			// angle is KUMO_ROT_MOVERT2Z or 30 depending on the side flag.
			float edRcvBodyRot = _sklInfo.rcvRingLeftFlg ? KUMO_ROT_MOVERT2Z : 30f;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				_sklInfo.rcvBall.SetBodyOnlyAngle(NikuEase.Lerp(0f, edRcvBodyRot, _t, NikuEase.EASING.Linear));
			}, 0.15f, false));

			yield return atkRotCo;

			// 振動演出
			yield return StartCoroutine(_sklInfo.rcvBall.SetCharaVibeTime(0.7f, 0.4f));

			// ヒット演出
			SoundManagerUI.Instance.PlaySE(SeId.SE_29);
			G_BoundEffect.SetBoundEx(30.0, 0.5f, false, 15, false);
			_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, false, _sklInfo.atkStatus, 1f, 1f, false);
			_StartSkillOnomatopoeia(_sklInfo.atkId, 100f, 70f, true);

			// The receiver's damage so far is read before the update so the popup shows only this
			// hit's share: if it was 300 and the new total is 1000, 700 is shown.
			int backupDamage = _sklInfo.rcvStatus.getSklDmage();
			int numberOfDamage = -1;
			float damageAmount = GetSkillDmage(_sklInfo.rcvId);
			// The total is kept in _sklInfo.totalDamage for use after this stage; -1 is passed as
			// the hit count.
			_sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, (int)damageAmount, numberOfDamage, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - backupDamage, false, false, true);

			yield return this.WaitForFixedSeconds(0.2f);
		}
	}

	// シャドウバウンド・ドラゴンスープレックスの演出 戻り移動
	private System.Collections.IEnumerator ShadowBoundDragonSuplexAtkReturnMove(ShadowBoundDragonSuplexInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// 演出２
		{
			// 死亡していなければ、体を曲げるのを戻す
			if (isChrAlive(_sklInfo.rcvId))
			{
				_sklInfo.rcvBall.SetBodyOnlyAngle(0f);

				float stRcvRot = _sklInfo.rcvBall.GetOffsetRotZ();
				float edRcvRot = _sklInfo.rcvRingLeftFlg ? -270f : 270f;
				StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
				{
					_sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stRcvRot, edRcvRot, _t, NikuEase.EASING.Linear), false);
				}, 0.1f, false));
			}

			// カメラズームアウト
			Coroutine cameraCo = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.4f));

			// 攻撃側、戻る
			Vector2 edOffsetPos = Vector2.up * 200f;

			Vector3 stPos = _sklInfo.atkPos;
			Vector3 edPos = _sklInfo.atkInitialPos;

			float stRot = _sklInfo.atkBall.GetOffsetRotZ();
			
			// The half turn is +180 when atkInitialPos.x is at or left of the receiver's x, and
			// -180 otherwise.
			bool returnRotLeftFlg = _sklInfo.atkInitialPos.x <= _sklInfo.rcvPos.x;
			float edRot = stRot + (returnRotLeftFlg ? 180f : -180f);

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				// The ball offset moves toward 200 along QuadOutInWave while the status position
				// slides back to atkInitialPos over 0.4 s.
				_sklInfo.atkBall.SetOffsetPos((Vector2)NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f));
				_sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
				_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t, NikuEase.EASING.Linear), false);
			}, 0.4f, false));

			// Waiting on the camera coroutine last keeps the stage from ending before the 0.4 s
			// zoom out has finished.
			yield return cameraCo;
		}
	}
}
