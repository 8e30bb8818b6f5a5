/*
 * Runs the Wooly Hell special as a fixed chain of awaited coroutines: setup, inflate, cut-in,
 * attack, damage display and clean-up. One WoolHellInfo is the shared state for the chain. It
 * holds the bullet IDs, their spawn points, the hit IDs, the running totalDamage and the
 * electric-animation coroutines running for each character. Setup reserves pooled COMBOSHARE
 * bullets and pops them in at the spawn points. The attack then fires them outward in parallel
 * coroutines. Each bullet damages the first eligible character it reaches and is released back to
 * BulletManager afterward.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using UnityEngine;

public partial class SeqBattle
{
	/////////////// 通常行動 SP開始//////////////////////////////

	// ウーリィ・ヘル
	public void PhaseWoolyHell()
	{
		this.StartCoroutine(this._PhaseSP_WoolHell());
	}
	//スキル選択用矢印表示
	public void WoolHellSkillArrow(bool _firstFlag)
	{
		_InputAreaScale(_firstFlag, 45f, 2f);
	}

	private IEnumerator _PhaseSP_WoolHell()
	{
		var execInfo = new WoolHellInfo();
		// The attack angle is the angle between G_VectED and G_VectST plus 90 degrees.
		execInfo.Initialize(this.G_SklUseID, (float)NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST)+90f);

		yield return StartCoroutine(_WoolHell_Setup(execInfo));
		yield return StartCoroutine(_WoolHell_Inflate(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(_WoolHell_Attack(execInfo));
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		yield return StartCoroutine(this._WoolHell_CleanUp(execInfo));

		yield return YieldInstructionCache.WaitForEndOfFrame;
		// フェーズ終了
		this.SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	private IEnumerator _WoolHell_Setup(WoolHellInfo execInfo)
	{
		execInfo.atkBall.BackFireOFF();
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, false);
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectDefault(false);

		// For face-up attacks the sort is turned off for one fixed update and the attacker's
		// priority is raised above the bullets. The status flag set here is cleared in the
		// clean-up stage.
		if (execInfo.isFaceUp)
		{
			SortFlag = false;
			yield return YieldInstructionCache.WaitForFixedUpdate;

			execInfo.atkBall.SetPriority(860 + execInfo.skillProjectileCount + 10);
			execInfo.atkStatus.setStatusFlag(0x08000000ul);
		}

		//Objectを必要なだけ生成しておく
		for (int i = 0; i < execInfo.skillProjectileCount; i += 1)
		{
			BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		}

		//生成したObjectのIDを保存しておく
		int id = -1;
		float tmpcnt = 0;
		while (execInfo.skillProjectileCount > tmpcnt)
		{
			if ((id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, this.G_SklUseID)) != -1)
			{
				execInfo.WoolIDs.Add(id);
				tmpcnt += 1;
			}
			else
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		execInfo.WoolPrefab = GetSkillEffect();
		// Without a prefab, setup ends with the IDs reserved but nothing popped.
		if (execInfo.WoolPrefab == null)
		{
			yield break;
		}

		for (int i = 0; i < execInfo.WoolIDs.Count; ++i)
		{
			int bulletID = execInfo.WoolIDs[i];
		    BulletManager.SetComboGameObject(bulletID, execInfo.WoolPrefab);
			var WoolGO = BulletManager.GetBulletObj(bulletID);
			if(WoolGO != null)
			{
				WoolGO.SetActive(true);
				var WoolObject = WoolGO.GetComponentInChildren<WoolHellObject>();
				if (WoolObject != null)
				{
					// Each wool object gets a random sprite depth drawn from a range sized by the
					// bullet count.
					WoolObject.SpriteDepth = (int)NikuMath.GetRandLogic(execInfo.WoolIDs.Count, 0, true);
					if (execInfo.isFaceUp)
					{
						// The render queue depends on the count; for example, 5 bullets face-up
						// give 3952 - 10 = 3942. Otherwise the queue is fixed at 4100.
						WoolObject.RenderQueue = 3952 - (2 * execInfo.skillProjectileCount);
					}
					else
					{
						WoolObject.RenderQueue = 4100;
					}
				}
			}

			// Each pop runs without being awaited, and the wait after it staggers the bullets.
			// WoolSpawnPoint must hold at least as many entries as WoolIDs.
			this.StartCoroutine(_WoolHell_PopBullet(bulletID, execInfo.WoolSpawnPoint[i], 0.8f));
			yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
		}
	}

	//毛玉を出す演出
	private IEnumerator _WoolHell_PopBullet(int bulletID, Vector2 pos, float duration)
	{
		BulletManager.SetBulletPos(bulletID, pos);
		yield return StartCoroutine(Fade.FloatFade(
		(_t) =>
		{
			// The scale grows from 0 to 0.65 on the elastic curve over the given duration.
			BulletManager.SetBulletScale(bulletID, Vector2.one * this._WoolHell_ElasticEaseOutLerp(0f, 0.65f, _t));
		},
		duration));
	}

	private float _WoolHell_ElasticEaseOutLerp(float _from, float _to, float t)
	{
		float max = _to - _from;
		// The sine is damped by 2^(-10t), so the curve overshoots and settles. At t = 1 the
		// remaining swing is at most about 0.1% of (_to - _from).
		return (float)(_from + max * (Mathf.Sin(-20.420353f * (1 + t)) * Mathf.Pow(2, -10f * t) + 1));
	}

	private IEnumerator _WoolHell_Inflate(WoolHellInfo execInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_121);
		execInfo.WoolIDs.ForEach(
		(int bulletID) =>
		{
			var WoolGO = BulletManager.GetBulletObj(bulletID);
			WoolGO.SetActive(true);
			var WoolObject = WoolGO.GetComponentInChildren<WoolHellObject>();
			if (WoolObject != null)
			{
				WoolObject.PlayAnimation(12);
			}
		});

		this._StartSkillOnomatopoeia(this.G_SklUseID, 100f, 120f, false);

		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		float startAngle = 0f;
		execInfo.atkBall.SetOffsetRotZ(startAngle, false);

		// The tilt direction is flipped by isFaceLeft. PB_1ST_JUMP_HEIGHT is used here as the tilt
		// amount in degrees.
		var endAngle = execInfo.isFaceLeft ? startAngle - PB_1ST_JUMP_HEIGHT : startAngle + PB_1ST_JUMP_HEIGHT;

		// The pivot is the point sizeH from the centre on the side opposite the body's up
		// direction; at angle 0 it sits directly below the centre. The body rotates and grows
		// about this pivot.
		var pivotX = execInfo.atkStatus.nowpos.x + ((float)execInfo.atkStatus.sizeH * Mathf.Sin(startAngle * Mathf.Deg2Rad));
		var pivotY = execInfo.atkStatus.nowpos.y - ((float)execInfo.atkStatus.sizeH * Mathf.Cos(startAngle * Mathf.Deg2Rad));

		yield return StartCoroutine(Fade.FloatFade(
		(_t) =>
		{
			var scaleMultiplier = Fade.Lerp(1f, 2f, _t, Easing.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(scaleMultiplier, scaleMultiplier));
			var angle = Fade.Lerp(startAngle, endAngle, _t, Easing.QuadOut);
			execInfo.atkBall.SetOffsetRotZ(angle);
			// The position is recomputed each frame so the pivot stays fixed. At angle 0 and scale
			// 2, the centre sits at pivot plus 2*sizeH, which is sizeH higher than at the start.
			execInfo.atkStatus.setNowPos(new Vector3(
				x: pivotX - (execInfo.atkStatus.sizeH * scaleMultiplier  * Mathf.Sin(angle * Mathf.Deg2Rad)),
				y: pivotY + (execInfo.atkStatus.sizeH * scaleMultiplier * Mathf.Cos(angle * Mathf.Deg2Rad))
			));
		},
		0.5f));
	}

	private IEnumerator _WoolHell_Attack(WoolHellInfo execInfo)
	{
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(execInfo.attackAngle);

		execInfo.atkStatus.setNowPos(execInfo.startPos);

		// The wind and the bullet dispersal run alongside this 3-second shrink; neither is awaited
		// here.
		this.StartCoroutine(this._WoolHell_WindBlow(execInfo));
		this.StartCoroutine(this._WoolHell_DisperseBullet(execInfo));

		yield return StartCoroutine(Fade.FloatFade(
		(_t) =>
		{
			// The shrink starts from 2^1.5 (about 2.83), which differs from the scale of 2 that
			// inflate ends on.
			var scaleMultiplier = Fade.Lerp(Mathf.Pow(2f, 1.5f), 1f, _t, Easing.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(scaleMultiplier, scaleMultiplier));

			// The upward offset of (scale - 1) * sizeH keeps the base of the enlarged body in
			// place.
			execInfo.atkBall.SetBodyOnlyOffset(new Vector2(0, (scaleMultiplier - 1f) * execInfo.atkStatus.sizeH));
		},
		3f));
	}

	private IEnumerator _WoolHell_WindBlow(WoolHellInfo execInfo)
	{
		// The effect is placed 2*sizeH + 100 from the attacker along (sin, -cos) of the attack
		// angle. At angle 0 that point is straight below.
		var offbasis = 2f * execInfo.atkStatus.sizeH + 100f;

		var tmppos = new Vector3(execInfo.atkStatus.nowpos.x + (offbasis * Mathf.Sin(execInfo.attackAngle * Mathf.Deg2Rad)),  //sinが出るのは回転しているから
								 execInfo.atkStatus.nowpos.y - (offbasis * Mathf.Cos(execInfo.attackAngle * Mathf.Deg2Rad)),	//cosが出るのは回転しているから
								 0f);

		var tmpgo = Instantiate(this._GetSpOtherEffectPrefab("WindBlow", "1"), tmppos, Quaternion.LookRotation(Vector3.forward)) as GameObject;

		NGUITools.SetLayer(tmpgo, ParticleEffect.Instance.gameObject.layer);
		tmpgo.transform.parent = this.transform;
		tmpgo.transform.localScale = Vector3.one;
		tmpgo.transform.localPosition = tmppos;

		var tmpadjuster = tmpgo.GetComponentInChildren<RenderQueueAdjuster>();
		if (tmpadjuster != null)
		{
			tmpadjuster.targetWidget = execInfo.atkBall.BallWidget;
		}
		tmpgo.transform.localRotation = Quaternion.Euler(0, 0, execInfo.attackAngle-180f);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126);

		// The 3.3-second lifetime outlasts the 3-second shrink in the attack stage.
		yield return this.WaitForFixedSeconds(3.3f);
		GameObject.Destroy(tmpgo);
	}

	private IEnumerator _WoolHell_DisperseBullet(WoolHellInfo execInfo)
	{
		for (int i = execInfo.WoolIDs.Count - 1; i >= 0; i -= 1)
		{
			//プレイヤー周りに張り付いた順の逆順に飛ばしていく
			var moveDir = (execInfo.WoolSpawnPoint[i] - execInfo.atkStatus.nowpos2).normalized;
		    this.StartCoroutine(_WoolHell_ShootBullet(execInfo.WoolIDs[i], moveDir, execInfo));
			// The launches are spread over 0.5 s in total; for example, 5 bullets are fired 0.1 s
			// apart. With no bullets the loop never runs, so the division is never reached.
			yield return this.WaitForFixedSeconds(0.5f / execInfo.WoolIDs.Count);
		}
	}

	//毛玉を飛ばす演出
	private IEnumerator _WoolHell_ShootBullet(int bulletID, Vector2 direction, WoolHellInfo execInfo)
	{
		var bulletObject = BulletManager.GetBulletObj(bulletID);
	    var WoolObject = bulletObject.GetComponentInChildren<WoolHellObject>();
		var startPos = BulletManager.GetBulletPos(bulletID);
		// The bullet flies toward a point _TokkoAttackJumpHeight along the direction, over a
		// random duration between the min and max travel times.
		var destinationPos = startPos + direction * _TokkoAttackJumpHeight;
		var startTime = Time.fixedTime;

		int hitID = -1;
		float randomDuration = (float)NikuMath.GetRandFLogic(execInfo.maxBulletTravelDuration, execInfo.minBulletTravelDuration);
		while (Time.fixedTime - startTime <= randomDuration)
		{
			int damage;
			// The hit check runs before each move. The first hit adds its damage to totalDamage
			// and ends the flight, and hitIDs keeps each character only once.
			hitID = _WoolHell_CheckHit(execInfo, BulletManager.GetBulletPos(bulletID), out damage);

			if (hitID >= 0)
			{
				if (!execInfo.hitIDs.Contains(hitID))
				{
					execInfo.hitIDs.Add(hitID);
				}

				execInfo.totalDamage += damage;
				break;
			}

			var timeNow = Time.fixedTime;
			var _t = (timeNow - startTime)/randomDuration;
			var currentPos = Fade.Lerp(startPos, destinationPos, _t, Easing.CircuOut);
			BulletManager.SetBulletPos(bulletID, currentPos);
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		//光らせて消す
		if (hitID == -1)
		{
			float blinkTime = 0.5f;
			if (WoolObject != null)
			{
				WoolObject.StopAnimation();
			}
			while(blinkTime > 0)
			{
				if (bulletObject != null)
				{
					bulletObject.SetActive(true);
					yield return this.WaitForFixedSeconds(blinkTime / 2);
					bulletObject.SetActive(false);
					yield return this.WaitForFixedSeconds(blinkTime / 2);
					blinkTime -= 0.1f;
				}
				else
				{
					break;
				}
			}
		}
		// The bullet is released back to the pool whether it hit or not.
		BulletManager.StopBullet(bulletID);
	}

	private int _WoolHell_CheckHit(WoolHellInfo execInfo, Vector2 bulletPos, out int damage)
	{
		int hitChrID = -1;
		damage = 0;

		for (int i = 0; i < 20; ++i)
		{
			// The skill user and the main hit target are never struck by bullets.
			if (i == G_SklHitID || i == G_SklUseID)
			{
				continue;
			}
			var status = this.G_Ring.ChrList[i];
			if (status.isTargetChr() == false)
			{
				continue;
			}

			var distance = Vector2.Distance(status.nowpos2, bulletPos);
			// A hit is registered when the bullet is within sizeH + 30 of the character's centre.
			// Only the first such character in slot order is hit.
			if(distance - status.sizeH - 30 <= 0)
			{
				hitChrID = i;
				this._SetSkillHitEffect(G_SklUseID, i, bulletPos, 0.25f, false, false, status, 1.0f, 1.0f, false);
				SetCharaPat(i, NIKU_ENUMS.DISPPAT.DMAGE);
				Coroutine setElectricAnimCoroutine;
				// A character hit again has its running electric animation stopped and restarted,
				// so only one such animation runs per chrid.
				if (execInfo.onGoingAnimation.TryGetValue(status.chrid, out setElectricAnimCoroutine))
				{
					this.StopCoroutine(setElectricAnimCoroutine);
					execInfo.onGoingAnimation[status.chrid] = this.StartCoroutine(this._WoolHell_SetElectricAnim(status));
				}
				else
				{
					execInfo.onGoingAnimation.Add(status.chrid, this.StartCoroutine(this._WoolHell_SetElectricAnim(status)));
				}

				if (!status.isPVEComChara)
				{
					status.chrBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 3);
				}
				// Damage is calculated from the skill's damage for that character and the
				// single-skill hit count, then applied; the applied value is returned through
				// damage.
				damage = (int)this.ACTUAL_SP_UpdateDmage(i, this.G_SklUseID, (int)this.GetSkillDmage(hitChrID), (int)this._GetSingleSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
				this.SetHitDmagePos(i, this.G_SklUseID, damage, false, false, true);
				break;
			}
		}
		return hitChrID;
	}
	//感電アニメーション
	private IEnumerator _WoolHell_SetElectricAnim(ChrStatus targetStatus)
	{
		// Waiting one fixed update lets the damage pattern set by the hit take effect before the
		// electric pattern replaces it.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_51);
		targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ELECTORIC);
		float _time = 1f;
		// The display is refreshed every 0.1 s for roughly one second, and the damage pattern is
		// then restored.
		while (_time >= 0f)
		{
			yield return this.WaitForFixedSeconds(0.1f);
			targetStatus.chrBall._UpdateChrDisp();
			_time -= 0.1f;
		}

		targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
	}

	private IEnumerator _WoolHell_CleanUp(WoolHellInfo execInfo)
	{
		SortFlag = true;
		// The flag is cleared even if setup never set it, which happens when the attack was not
		// face-up.
		execInfo.atkStatus.clrStatusFlag(0x08000000ul);

		yield return StartCoroutine(Fade.FloatFade(
		(_t) =>
		{
			// Lerp from 1 to 1 holds the body at scale 1 with no offset for 0.3 s.
			var scaleMultiplier = Fade.Lerp(1f, 1f, _t, Easing.QuadOut);
			execInfo.atkBall.SetBodyOnlyScale(new Vector2(scaleMultiplier, scaleMultiplier));
			execInfo.atkBall.SetBodyOnlyOffset(new Vector2(0, (scaleMultiplier - 1f) * execInfo.atkStatus.sizeH));
		},
		0.3f));
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);

		// The attacker jumps back to startPos, and the life gauge, idle motion and other
		// characters are restored only after it is ready.
		execInfo.atkBall.SetCommonJumpTo(execInfo.startPos, 5.0f, 3.0f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		execInfo.atkBall.ChgChrIdleON();
		this._DispSpChrEffectDefault(true);
	}
}
