/*
 * Runs the Sword Bomber special. The attacker, already given a speed and direction, slides across
 * the ring as a particle effect. Each fixed update it checks the other characters in slots 0–19
 * for contact and then advances. Contact damages each character at most once, and the damage
 * accumulates in SwordBomberInfo.totalDamage. Hitting a ring edge clamps the position, plays a
 * bounce and zeroes the speed. The loop stops after the first pass that starts with speed zero;
 * the total damage is then shown and every character's speed is reset.
 */
using System.Collections;
using UnityEngine;

public partial class SeqBattle
{
	/////////////// 通常行動 SP開始 //////////////////////////////

	// ソードバンバー 開始
	private IEnumerator _PhaseSPSwordBomber(SwordBomberInfo execInfo)
	{
		this._DispSpChrEffectDefault(false);
		this.SwordBomberShowEffect(execInfo);

		yield return this.WaitForFixedSeconds(0.35f);

		bool isMoving = true;
		var hitIdSet = new System.Collections.Generic.HashSet<int>();
		while (isMoving)
		{
			// A zero speed only marks this pass as the last one; the hit check and move below
			// still run once more.
			if (execInfo.atkStatus.getMoveSpd() == 0)
			{
				isMoving = false;
			}

			// check hit
			var myStatus = execInfo.atkStatus;
			for (int id = 0; id < 20; ++id)
			{
				// hitIdSet makes each character take the hit at most once, even when it stays
				// within range for many steps.
				if (hitIdSet.Contains(id))
				{
					continue;
				}

				var otherStatus = this.G_Ring.ChrList[id];
				if (otherStatus.isTargetChr() == false)
				{
					continue;
				}

				var dist = Vector3.Distance(myStatus.nowpos, otherStatus.nowpos);
				// The hit radius is 1.5 times the attacker's sizeH plus the target's sizeH. For
				// example, sizes 20 and 30 give a radius of 60.
				var hitRange = (myStatus.sizeH * 1.5f) + otherStatus.sizeH;
				if (dist < hitRange)
				{
					hitIdSet.Add(id);
					this.SwordBomberHit(execInfo, id);
				}
			}

			// move check
			myStatus = execInfo.atkStatus;

			var hit_x = false;
			var hit_y = false;
			var px = myStatus.nowpos.x;
			var py = myStatus.nowpos.y;
			var tmpSpeed = myStatus.getMoveSpd();
			{
				// The speed is scaled by the ratio of Time.fixedDeltaTime to a constant, so the
				// distance moved per step follows the physics step length.
				tmpSpeed *= Time.fixedDeltaTime / 0.01656659f;
				var tmpdir = myStatus.getMoveDir();
				var tmpmov = NikuMath.GetAng2Vect(tmpSpeed, tmpdir);

				px += tmpmov.x;
				// The ring is bounded to x in [-300, 300] and y in [-260, 440], measured from the
				// body edge. A clamped position is placed 2 units inside the edge; for example,
				// sizeH 20 at px 285 is moved to 300-20-2 = 278.
				if (px - myStatus.sizeH <= -300f)
				{
					px = -300f + myStatus.sizeH + 2f;
					hit_x = true;
				}
				if (px + myStatus.sizeH >= 300f)
				{
					px = 300f - myStatus.sizeH - 2f;
					hit_x = true;
				}

				py += tmpmov.y;
				if (py - myStatus.sizeH <= -260f)
				{
					py = -260f + myStatus.sizeH + 2f;
					hit_y = true;
				}
				if (py + myStatus.sizeH >= 440f)
				{
					py = 440f - myStatus.sizeH - 2f;
					hit_y = true;
				}

				// The target rope is set only while the attacker is still moving.
				if (myStatus.getMoveSpd() != 0)
				{
					this.SetHitRope(px, py, hit_x, hit_y, false);	// ターゲット紐つける
				}
			}

			var afterPos = new Vector3(px, py, myStatus.nowpos.z);
			myStatus.setNowPos(afterPos, true);
			if (hit_x || hit_y)
			{
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
				this.G_BoundEffect.SetBoundEx(60.0, 1.0f, false, 15, false);
				// A zero speed here makes the next pass the final one.
				myStatus.setMoveSpd(0);
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return this.WaitForFixedSeconds(0.2f);

		// ダメージ誘導
		yield return StartCoroutine(this.spMobAnaStart(execInfo.totalDamage));

		this.SwordBomberHideEffect(execInfo);
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, false);

		this._DispSpChrEffectDefault(true);

		// Movement speed is cleared for every character in the list, not just the attacker.
		this.G_Ring.ChrList.ForEach((aStatus) => {
			aStatus.setMoveSpd(0f);
		});

		// フェーズ終了
		this.SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// ソードバンバー攻撃
	/// </summary>
	private void SwordBomberHit(SwordBomberInfo execInfo, int _hitId)
	{
		var hitStatus = this.G_Ring.ChrList[_hitId];
		var tmphit = ChkHitWeak(_hitId, execInfo.atkId);
		// Weakness and damage are computed for each character hit, so several targets can take
		// different amounts.
		var dispDamage = this.GetSkillDamageWeakCheck(_hitId, tmphit);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

		// The hit effect is placed at the midpoint between the attacker and the target.
		var tmpmdlp = NikuMath.GetMedPoint(execInfo.atkStatus.nowpos2, hitStatus.nowpos2);
		this._SetSkillHitEffect(execInfo.atkId, _hitId, tmpmdlp, 0.2f, true, tmphit, execInfo.atkStatus);

		this._StartSkillOnomatopoeia(execInfo.atkId, 130f, 150f, false);

		hitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		// The damage amount that is actually applied is the one added to the running total that is
		// later shown.
		int _value = (int)this.ACTUAL_SP_UpdateDmage(_hitId, this.G_Ring.G_PhaseID, dispDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		this.SetHitDmagePos(_hitId, this.G_Ring.G_PhaseID, _value, false, false, true);
		execInfo.totalDamage += _value;
	}

	private void SwordBomberShowEffect(SwordBomberInfo _execInfo)
	{
		// The y coordinate is negated when it is passed to the particle effect.
		GameObject tmpprfb = ParticleEffect.Instance.SetEffect(_execInfo.atkStatus.nowpos.x, -_execInfo.atkStatus.nowpos.y, _execInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false);
		if (tmpprfb)
		{
			tmpprfb.SetParent(_execInfo.atkBall.G_BallHeadTrn.parent);	// 絵のあるモデルの子供にしてちょ(回転などを受けるように)
			tmpprfb.transform.Identify();

			// The character sprite and back fire are hidden only when an effect object was
			// actually created.
			_execInfo.effect = tmpprfb;
			if (_execInfo.effect)
			{
				_execInfo.atkBall.SetCharaDispOFF();
				_execInfo.atkBall.BackFireOFF();
			}
		}
	}
	private void SwordBomberHideEffect(SwordBomberInfo _execInfo)
	{
		if (_execInfo.effect)
		{
			// The effect is destroyed if one exists, and the character is shown again in every
			// case.
			GameObject.Destroy(_execInfo.effect);
		}

		_execInfo.atkBall.SetCharaDispON();
	}
}
