/*
 * Runs two special-skill sequences as coroutines stepped on fixed updates, both reading and
 * writing the shared ball tables G_Ring.ChrList, G_ChrBall and G_ChrLife. _PhaseBakuretu launches
 * the skill user along a shot angle. The first ball it touches is pushed along that angle and can
 * knock up to a rank-based number of further balls. Every moving ball is clamped to the ring
 * bounds, and wall contact stops a ball and deals damage. _PhaseSP_CurseRoller pulls the hit
 * target in front of the user, plays a cut-in, shrinks and restores the target to one side, then
 * applies damage. Both finish by stopping all movement, awaiting spMobAnaStart with the damage
 * total and setting TURNEND.
 */
using UnityEngine;
using System.Collections;
using Beltelio;

using System.Collections.Generic;
using System;
using System.Xml.Serialization;






public partial class SeqBattle : UIBase
{
	//------------------------------------------------------------------------------------------
	/// <summary>
	/// 爆裂
	/// </summary>
	IEnumerator _PhaseBakuretu()
	{
		// Waits one fixed step before any positions are read.
		yield return YieldInstructionCache.WaitForFixedUpdate;


		//ラインの長さ
		double hitlen=0;

		//経路途中で移動を継続するか否か
		bool	move_f=true;

		int skldmg=0;
		int alldmg=0;
		// Only damage from wall contacts is added here, and this total is what spMobAnaStart
		// receives at the end.
		int dmage_sum=0;

		// Seconds left in the pause after a hit; while positive, the loop skips both hit checks
		// and movement, so every ball freezes briefly.
		float hitwait=0;
		int hitctmax=0;
		int hitct=0;
		// Ids of the balls chained by the pushed ball, in hit order; hitct counts the filled slots
		// and -1 marks an empty one.
		int[] hitidlist=null;

		bool tmpweak=false;

		float dx = 0;
		float dy = 0;
		double dist = 0;
		// Stays 0 until the user touches its first ball, then 1; partS holds that ball's id from
		// then on.
		int firstCHK = 0;
		int partA = G_SklUseID;
		int partS = -1;

		double ShotAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
		G_Ring.ChrList[partA].setMoveDir(ShotAng);
		// The user travels at the speed from entry 4 of the speed table; pushed and chained balls
		// later use entry 0.
		G_Ring.ChrList[partA].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[4].Range);
		G_ChrBall[partA].SetOffsetRotZ(0);
		SetCharaPat(partA, NIKU_ENUMS.DISPPAT.WAIT);

		int _rank = StageDataManager.Instance.GetCharaSkillRank1(partA);
		// The skill rank is read as 1-based, so rank 3 selects entry 2 of QuarrelBombAtackCnt.
		hitctmax = QuarrelBombAtackCnt[_rank - 1];
		// Twenty slots match the twenty balls scanned below, and hitct never passes hitctmax
		// because of the check in the hit loop.
		hitidlist = new int[20];
		for (int i = 0; i < 20; i++)
		{
			hitidlist[i] = -1;
		}

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

		// Collects the visible, living opponents that lie on the line from the user at ShotAng,
		// each with its distance, only to size the kick animation.
		List<NikuValueSort> tmplist = new List<NikuValueSort>();
		tmplist.Clear();
		for (int id = 0; id < 20; id++)
		{
			if (id == G_SklUseID) continue;
			if (ChkTeamAtack(id)) continue;
			ChrStatus tmpball = G_Ring.ChrList[id];
			if (!tmpball.chkUseChara() || !tmpball.chkAliveChara() || !tmpball.chkAliveChara() || tmpball.chkDeadChara()) continue;
			if (tmpball.IsInvisible) continue;
			// Balls that the beam test along ShotAng, using both sizes, does not report are left
			// out.
			if (!NikuMath.ChkBeamHit(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[id].nowpos2, ShotAng, G_Ring.ChrList[G_SklUseID].sizeH, G_Ring.ChrList[id].sizeH, -1f)) continue;

			NikuValueSort valtmp = new NikuValueSort();
			valtmp.BallID = id;
			valtmp.ValueF = (float)NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[id].nowpos2);
			tmplist.Add(valtmp);
		}

		if (tmplist.Count > 0)
		{
			tmplist.Sort();
			// After sorting, the first entry's distance becomes the travel length.
			hitlen = NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos2, G_Ring.ChrList[tmplist[0].BallID].nowpos2);
		}
		else
		{
			// With nothing in line, the travel length runs to the point where the user would reach
			// the wall.
			Vector2 tmpwall = NikuMath.GetWallHitPos(G_Ring.ChrList[G_SklUseID].nowpos2, ShotAng, G_Ring.ChrList[G_SklUseID].sizeH);
			hitlen = NikuMath.GetPoint2Dist(G_Ring.ChrList[G_SklUseID].nowpos2, tmpwall);
		}

		// Converts the length into a duration at 0.02 seconds per step, halves it and keeps a
		// floor of 0.02: length 200 at speed 10 gives 20 steps, 0.4 seconds, then 0.2.
		float movframe = (float)(hitlen / G_Ring.ChrList[G_SklUseID].getMoveSpd2Val(0, 0));
		float movtime = 0.02f * movframe;
		movtime /= 2;
		if (movtime <= 0.02f)
		{
			movtime = 0.02f;
		}
		Vector3 tmppos = G_Ring.ChrList[G_SklUseID].nowpos;
		// Squashes the user to 0.75 height while dropping 17 units over 0.08 seconds, then
		// restores both over 0.1 seconds, always from the saved tmppos.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(1, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
			G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x, tmppos.y - NORVIRIX.Fade.Lerp(0, 17f, _t, NORVIRIX.Easing.QuadOut), tmppos.z), false);
		}, 0.08f));

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			G_ChrBall[G_SklUseID].SetBodyScale(new Vector2(1, NORVIRIX.Fade.Lerp(0.75f, 1, _t, NORVIRIX.Easing.QuadIn)));
			G_Ring.ChrList[G_SklUseID].setNowPos(new Vector3(tmppos.x, tmppos.y - NORVIRIX.Fade.Lerp(17f, 0, _t, NORVIRIX.Easing.QuadIn), tmppos.z), false);
		}, 0.1f));

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
		// Not awaited, so the tilt runs alongside the movement loop for movtime seconds.
		StartCoroutine(_PhaseBakuretu_KickTurn(ShotAng, movtime, false));

		ChrStatus _myball1 = G_Ring.ChrList[partA];
		ChrStatus _atkball = null;

		while (move_f)
		{
			if (hitwait > 0)
			{
				hitwait -= Time.fixedDeltaTime;
			}
			else
			{
				ChrStatus _othball;
				for (int id = 0; id < 20; id++)
				{
					_othball = G_Ring.ChrList[id];
					if (id == partA) continue;
					// After the first contact, the pushed ball is no longer a hit candidate.
					if (firstCHK != 0 && id == partS) continue;
					if (!_othball.isTargetChr()) continue;
					if (hitct >= hitctmax) continue;
					// The same check decides below which balls move, so a ball it accepts is
					// already chained and is not hit again.
					if (_QuarrelChkMoveID(id, hitct, hitidlist)) continue;

					Vector2 medpos;
					if (firstCHK == 0)
					{
						dx = _othball.nowpos.x - _myball1.nowpos.x;
						dy = _othball.nowpos.y - _myball1.nowpos.y;
						dist = Math.Sqrt(dx * dx + dy * dy);
						// Contact means the centre distance is at most the sum of both sizeH
						// values.
						if (dist <= _othball.sizeH + _myball1.sizeH)
						{
							firstCHK = 1;
						}
						if (firstCHK != 0)
						{
							// The user stops dead on contact and its tilt is played in reverse.
							G_Ring.ChrList[partA].setMoveSpd(0);
							StartCoroutine(_PhaseBakuretu_KickTurn(ShotAng, 0.1f, true));

							partS = id;
							_atkball = G_Ring.ChrList[partS];
							SetCharaPat(partS, NIKU_ENUMS.DISPPAT.DMAGE);
							G_Ring.ChrList[partS].setMoveDir(ShotAng);
							G_Ring.ChrList[partS].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);

							tmpweak = ChkHitWeak(partS, partA);
							skldmg = GetSkillDamageWeakCheck(id, tmpweak);
							// The contact hit goes through BKUP_SP_UpdateDmage, while wall hits
							// below use ACTUAL_SP_UpdateDmage and display the difference from
							// getSklDmage.
							alldmg = (int)BKUP_SP_UpdateDmage(partS, partA, skldmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
							SetHitDmagePos(partS, partA, alldmg, false, false, true);

							medpos = NikuMath.GetMedPoint(_myball1.nowpos2, _othball.nowpos2);
							_SetSkillHitEffect(partA, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[partA]);
							hitwait = 0.06626636f;
							_StartSkillOnomatopoeia(partS, 60f, 60f);
						}
					}
					else
					{
						if (id == partS) continue;

						// Chained hits are measured against the pushed ball, not the user.
						dx = _othball.nowpos.x - _atkball.nowpos.x;
						dy = _othball.nowpos.y - _atkball.nowpos.y;
						dist = Math.Sqrt(dx * dx + dy * dy);
						if (dist > _atkball.sizeH + _othball.sizeH) continue;

						Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
						G_Ring.ChrList[id].setMoveDir(ShotAng);
						G_Ring.ChrList[id].setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);

						tmpweak = ChkHitWeak(id, partA);
						skldmg = GetSkillDamageWeakCheck(id, tmpweak);
						alldmg = (int)BKUP_SP_UpdateDmage(id, partA, skldmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
						SetHitDmagePos(id, partA, alldmg, false, false, true);

						medpos = NikuMath.GetMedPoint(_atkball.nowpos2, _othball.nowpos2);
						_SetSkillHitEffect(partA, id, medpos, 0.2f, true, tmpweak, G_Ring.ChrList[partA]);
						G_ChrBall[id].ChgChrFace(NIKU_ENUMS.DISPPAT.DMAGE);
						hitwait = 0.06626636f;
						hitidlist[hitct] = id;
						hitct++;
					}
				}

				// The loop continues only while at least one moving ball finishes this step
				// without touching a wall.
				move_f = false;
				for (int a = 0; a < 20; a++)
				{
					_othball = G_Ring.ChrList[a];
					if (!_othball.chkUseChara()) continue;
					if (_othball.chkDeadChara()) continue;
					if (!_othball.chkAliveChara()) continue;
					if (_othball.chkLeaveChara()) continue;
					if (_othball.chkSummonsChara()) continue;
					// Apart from the user and the pushed ball, only the chained balls are moved.
					if (a != partA && a != partS && !_QuarrelChkMoveID(a, hitct, hitidlist)) continue;
					if (_othball.getMoveSpd() == 0) continue;

					float px = _othball.nowpos.x;
					float py = _othball.nowpos.y;
					double tmpspd = _othball.getMoveSpd2Val(0, 0);
					double tmpdir = _othball.getMoveDir();
					Vector2 tmpmov = NikuMath.GetAng2Vect(tmpspd, tmpdir);
					float mx = tmpmov.x;
					float my = tmpmov.y;
					bool hit_x = false;
					bool hit_y = false;

					px += mx;
					// The ring spans x from -300 to 300 and y from -260 to 440. A touching ball is
					// set 2 units inside: sizeH 30 reaching x 280 is placed at 268.
					if (px - _othball.sizeH <= -300f)
					{
						px = -300f + _othball.sizeH + 2f;
						hit_x = true;
					}
					if (px + _othball.sizeH >= 300f)
					{
						px = 300f - _othball.sizeH - 2f;
						hit_x = true;
					}
					py += my;
					if (py - _othball.sizeH <= -260f)
					{
						py = -260f + _othball.sizeH + 2f;
						hit_y = true;
					}
					if (py + _othball.sizeH >= 440f)
					{
						py = 440f - _othball.sizeH - 2f;
						hit_y = true;
					}
					if (_othball.getMoveSpd() != 0)
					{
						SetHitRope(px, py, hit_x, hit_y, false);
					}
					_othball.setNowPos(new Vector3(px, py, _othball.nowpos.z), false);

					if (hit_y || hit_x)
					{
						if (a == partA)
						{
							G_Ring.ChrList[partA].setMoveSpd(0);
							// Before any contact, this break ends the movement pass, leaving
							// move_f as the balls already processed set it.
							if (firstCHK == 0) break;
						}
						else
						{
							// A pushed or chained ball that hits a wall takes damage, stops, shows
							// knockback and adds its damage to dmage_sum.
							tmpweak = ChkHitWeak(a, partA);
							skldmg = GetSkillDamageWeakCheck(a, tmpweak);
							_SetSkillHitEffect(partA, a, _othball.nowpos, 0.5f, false, tmpweak, _othball);
							alldmg = (int)ACTUAL_SP_UpdateDmage(a, partA, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
							int _bkupDamage = G_Ring.ChrList[a].getSklDmage();
							SetHitDmagePos(a, partA, alldmg - _bkupDamage, false, false, true);
							G_Ring.ChrList[a].setMoveSpd(0);
							Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34);
							G_ChrBall[a].SetKnockBack();
							dmage_sum += alldmg;
						}
					}
					else
					{
						move_f = true;
					}
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// A user that never touched a ball still has its tilt open, so it is reversed here;
		// otherwise a bounce effect is played.
		if (firstCHK == 0)
		{
			StartCoroutine(_PhaseBakuretu_KickTurn(ShotAng, 0.1f, true));
		}
		else
		{
			//反動で少し浮かせる
			G_BoundEffect.SetBoundEx(40, 0.5f, true);
		}
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		//念の為、移動を止める
		for(int i=0;i<20;i++){
			// Clears any speed left over before the follow-up sequence runs.
			G_Ring.ChrList[i].setMoveSpd(0);
		}

		yield return StartCoroutine(spMobAnaStart(dmage_sum));

		SetCharaPat(partA,NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall[partA].SetOffsetRotZ(0);
		SetPhaseSts(PHASE_STS.TURNEND);
	}


	/// <summary>
	/// 武器投げキック
	/// </summary>
	/// <param name="_revflg">Revflg.</param>
	IEnumerator _PhaseBakuretu_KickTurn(double _kickang, float _kicktime, bool _revflg = false)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if (_revflg)
		{
			// The reverse tilt first waits DEVIL_WAIT_TIME.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);
		}

		_kickang = NikuMath.ModRotVal(_kickang, 0);
		// Turns the normalised shot angle a quarter turn and wraps values past 180: angle 120
		// gives 210, then 210 % 180 - 180 = -150.
		float kicktmp = (float)_kickang + 90.0f;
		if (kicktmp > 180.0f)
		{
			kicktmp = kicktmp % 180.0f - 180.0f;
		}
		if (_revflg)
		{
			// Both branches animate the ball at G_SklUseID, not a passed id: reverse rotates from
			// kicktmp back to 0 and lowers 30 units, forward does the opposite.
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				G_ChrBall[G_SklUseID].SetOffsetRotZ(NORVIRIX.Fade.Lerp(kicktmp, 0, _t, NORVIRIX.Easing.Linear));
				G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0, NORVIRIX.Fade.Lerp(30, 0, _t, NORVIRIX.Easing.QuadIn)));
			}, _kicktime));
		}
		else
		{
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				G_ChrBall[G_SklUseID].SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, kicktmp, _t, NORVIRIX.Easing.Linear));
				G_ChrBall[G_SklUseID].SetOffsetPos(new Vector2(0, NORVIRIX.Fade.Lerp(0, 30, _t, NORVIRIX.Easing.QuadOut)));
			}, _kicktime));
		}
	}

	#region カースローラー
	//------------------------------------------------------------------------------------------

	/// <summary>
	/// カースローラー
	/// </summary>
	public void PhaseSP_CurseRoller()
	{
		// Starts the sequence without waiting for it; the coroutine sets TURNEND itself.
		StartCoroutine(_PhaseSP_CurseRoller());
	}

	/// <summary>
	/// カースローラー(顔)
	/// </summary>
	IEnumerator _PhaseSP_CurseRoller()
	{
		//ID及びレジストを再取得
		G_SklUseID = G_Ring.G_PhaseID;

		//顔スキル発動者と対象のID
		ChrBall EnBall = G_ChrBall[G_SklHitID];
		// Caches the user's and the target's ball, status and gauge objects for the whole
		// sequence.
		ChrBall MyBall = G_ChrBall[G_SklUseID];
		ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
		ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
		ChrLife EnLife = G_ChrLife[G_SklHitID];
		ChrLife MyLife = G_ChrLife[G_SklUseID];
		Vector3 EnPos = EnSts.nowpos;
		Vector3 MyPos = MySts.nowpos;

		bool _leftside_flg = false;

		yield return YieldInstructionCache.WaitForFixedUpdate;

		//敵をノーダメージで前方に表示
		MySts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);
		// Both balls get CHR_USESTS_EXPRI before the target is moved in front of the user.
		EnSts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

		EnBall.ClrCounterEffect();
		// Gauges are hidden only for balls where ChkMyClientEnemy holds, and the same test
		// restores them later.
		if (ChkMyClientEnemy(G_SklHitID)) EnLife.SetGuageDispOFF();
		if (ChkMyClientEnemy(G_SklUseID)) MyLife.SetGuageDispOFF();
		_SetSingleTargetAimOFF();
		MyBall.SetBatStatusEffectBaseDisp(false, true);

		AnotherEffectsDispOnOff(false, new List<int> { G_SklHitID }, true);

		EnPos = EnSts.nowpos;
		MyPos = MySts.nowpos;
		// The front spot is 80 units below the user and keeps the target's own z.
		Vector3 _sklhit_frontpos = new Vector3(MyPos.x, MyPos.y - 80f, EnPos.z);
		MySts.setStatusFlag(SP_TARGET_FLAG);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(NORVIRIX.Fade.Lerp(EnPos, _sklhit_frontpos, _t, NORVIRIX.Easing.Linear), false);
		}, 0.1f));

		while (!_StartCutin(0, true)) yield return YieldInstructionCache.WaitForFixedUpdate;

		while (!_WaitCutinEnd()) yield return YieldInstructionCache.WaitForFixedUpdate;

		//衝撃エフェクト
		G_BoundEffect.SetBoundEndless(5);

		//溜めエフェクト
		GameObject tmpgo = null;

		// The charge effect is placed on the user and destroyed once the shrink finishes.
		tmpgo = ParticleEffect.Instance.SetEffect(MySts.nowpos.x, MySts.nowpos.y, MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0.0f, null);

		//オノマトペ
		_StartSkillOnomatopoeia(G_SklUseID, 30);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119);

		//喰らいモーション
		SetCharaPat(G_SklHitID,NIKU_ENUMS.DISPPAT.DMAGE);
		// Hides the target's shadow, weak mark, armour, stop and counter displays while it is
		// shrunk; they are shown again after it reappears.
		EnBall.SetShadowOFF();
		EnBall.SetWeakOFF();
		if (EnSts.ChkArmor()) DispArmorEffect(G_SklHitID, false);
		if (EnSts.isStopAbility) DispStopAbilityEffect(G_SklHitID, false);
		if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(EnSts)) DispCounterAbilityEffect(G_SklHitID, false);
		EnPos = EnSts.nowpos;
		// Shrinks the target to zero scale while lifting it 80 units over 0.8 seconds.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector2.one, Vector2.zero, _t));
			EnSts.setNowPos(new Vector3(EnPos.x, NORVIRIX.Fade.Lerp(EnPos.y, EnPos.y + 80, _t), EnPos.z), false);
		}, 0.8f));

		if (tmpgo != null)
		{
			GameObject.Destroy(tmpgo);
			tmpgo = null;
		}

		//衝撃エフェクト解除
		G_BoundEffect.SetBoundFinish();

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

		EnPos = EnSts.nowpos;
		// Lifts the still invisible target another 60 units before it regrows.
		EnSts.setNowPos(new Vector3(EnPos.x, EnPos.y + 60, EnPos.z), false);

		//復帰
		EnPos = EnSts.nowpos;
		Vector3 _sklhit_backpos=Vector3.zero;
		MySts.setStatusFlag(ChrStatus.CHR_USESTS_EXPRI);

		if (EnSts.ChkArmor()) DispArmorEffect(G_SklHitID, true);
		if (EnSts.isStopAbility) DispStopAbilityEffect(G_SklHitID, true);
		if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(EnSts)) DispCounterAbilityEffect(G_SklHitID, true);

		// A target at x 0 or right of centre slides left by the user's sizeH plus 40 and rotates
		// to 90. Otherwise it slides right and rotates to KMO_TURN_ROT: sizeH 30 moves it 70
		// units. The y path follows LerpWave toward sizeH / 1.5 above.
		if (EnPos.x >= 0.0f)
		{
			_leftside_flg = true;

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				EnBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.one, _t, NORVIRIX.Easing.QuadOut));
				EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, 90.0f, _t, NORVIRIX.Easing.Linear));

				_sklhit_backpos = new Vector3
					(
					NORVIRIX.Fade.Lerp(EnPos.x, EnPos.x - (MySts.sizeH + 40f), _t, NORVIRIX.Easing.Linear),
					NikuMath.LerpWave(EnPos.y, EnPos.y + MySts.sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave),
					EnPos.z
					);
				EnSts.setNowPos(_sklhit_backpos, false);
			}, 0.25f));
		}
		else
		{
			_leftside_flg = false;

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
			{
				EnBall.SetBodyScale(NORVIRIX.Fade.Lerp(Vector3.zero, Vector3.one, _t));
				EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0, KMO_TURN_ROT, _t, NORVIRIX.Easing.Linear));

				_sklhit_backpos = new Vector3
					(
						NORVIRIX.Fade.Lerp(EnPos.x, EnPos.x + (MySts.sizeH + 40f), _t, NORVIRIX.Easing.Linear),
						NikuMath.LerpWave(EnPos.y, EnPos.y + MySts.sizeH / 1.5f, _t, NikuMath.EASINGWAVE.LinearWave),
						EnPos.z
					);
				EnSts.setNowPos(_sklhit_backpos, false);
			}, 0.25f));
		}

		EnBall.SetShadowON();
		EnBall.SetWeakON();
		if (ChkMyClientEnemy(G_SklHitID)) EnLife.SetGuageDispON();
		if (ChkMyClientEnemy(G_SklUseID)) MyLife.SetGuageDispON();

		//ダメージ計算
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
		// Damage is computed after the target is back in place so the hit effect plays at its
		// restored position.
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
		//顔エフェクト再生
		_SetSkillHitEffect(G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, MySts);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		G_BoundEffect.SetBoundEx(10.0f, 0.5f, true);

		//霊吸収
		int alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID,
						skldmg,
						-1,
						NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

		int _EnHp = EnSts.getHitpoint();
		// When ChkCharaCom holds, a target at zero HP that is not isLBoss is flagged
		// CHR_USESTS_DOWNDEAD.
		if (ChkCharaCom(G_SklHitID) && _EnHp <= 0 && !EnSts.isLBoss) EnSts.setStatusFlag(ChrStatus.CHR_USESTS_DOWNDEAD);

		int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
		// The shown number is the damage minus the value getSklDmage returns for the target.
		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, alldmg - _bkupDamage, false, false, true);
		EnPos = EnSts.nowpos;
		// A short 20-unit hop on LerpWave over 0.2 seconds.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			EnSts.setNowPos(new Vector3(EnPos.x, NikuMath.LerpWave(EnPos.y, EnPos.y + 20f, _t, NikuMath.EASINGWAVE.LinearWave), EnPos.z), false);
		},0.2f));

		//移動を止める
		for (int i = 0; i < 20; i++)
		{
			// Stops every ball before spMobAnaStart runs.
			G_Ring.ChrList[i].setMoveSpd(0);
		}
		yield return StartCoroutine(spMobAnaStart(alldmg));

		// Only a target still alive and on the ring gets its gauge, idle pose and jump-turn back,
		// using the rotation that matches the side chosen earlier.
		if(EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
		{
			if (ChkMyClientEnemy(G_SklHitID)) G_ChrLife[G_SklHitID].SetGuageDispON();
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			if (_leftside_flg)
			{
				EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64 * RingCashManager.GetCharaSize(EnSts.getChrid()), 5, 90, 0, 0);
			}
			else
			{
				EnBall.SetCommonJumpTurn(EnSts.nowpos2, EnSts.nowpos2, 64 * RingCashManager.GetCharaSize(EnSts.getChrid()), 5, KMO_TURN_ROT, 0, 0);
			}
		}
		// Restores the user's status effects and the other effects hidden at the start.
		MyBall.SetBatStatusEffectBaseDisp(true, true);

		AnotherEffectsDispOnOff(true, new List<int> { G_SklHitID }, true);

		//カメラを戻す
		RingCamera.ZoomOUT(0.25f);
		//終了
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
		// Ends the turn after the camera zooms out and a half-second wait.
		SetPhaseSts(PHASE_STS.TURNEND);
	}
	#endregion
}
