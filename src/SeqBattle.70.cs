using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Holoville.HOTween;

using NORVIRIX;
using static NIKU_ENUMS;

using SkullHarvesterExecInfo  = SeqBattle.SkullHarvesterInfo;
using SkullHarvesterChrStatus = SeqBattle.SkullHarvesterChrStatusWrapper;


/// <summary>
/// SP「世界を覆う死神の鎌」のルーティンをまとめたクラス
/// </summary>
public partial class SeqBattle : UIBase
{
	//============================================================
	// SP内部仕様変数
	//============================================================
	#region SP:魂刈り
	
	/// <summary>
	/// 魂刈りルーティン
	/// </summary>
	public void PhaseSkullHarvesterStart()
	{
		_PhaseSP_SkullHarvester_Start();
	}

	void _PhaseSP_SkullHarvester_Start()
	{
		// 情報格納クラスの作成とSPユーザーIDの登録
		SkullHarvesterExecInfo execInfo = new SkullHarvesterExecInfo();

		// 処理前の初期化
		_SkullHarvester_Preparation(execInfo);

		// SPの実行フェーズ
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// SP実行ルーティン
		this.StartCoroutine(_PhaseSP_SkullHarvester(execInfo));
	}

	IEnumerator _PhaseSP_SkullHarvester(SkullHarvesterExecInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// With no living targets the whole sequence is skipped, but cleanup and the turn-end phase
		// still run below.
		if (execInfo.skillHitIdList.Count > 0)  { 
			yield return this.WaitForFixedSeconds(0.3f);
			// SP実行本体
			yield return this.StartCoroutine(_SkullHarvester_Harvest(execInfo));

			// カットイン発動
			yield return this.StartCoroutine(StartToEndCutinCo(null, null, null));

			yield return this.StartCoroutine(_SkullHarvester_GetInPosition(execInfo));

			yield return this.StartCoroutine(_SkullHarvester_Crop(execInfo));

			yield return this.StartCoroutine(_SkullHarvester_Finish(execInfo));

			// ダメージレート表示
			yield return this.StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		}

		// 一連の処理終了
		// 実行フェーズ終了
		_SkullHarvester_CleanUp(execInfo);

		// 終了処理
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	void _SkullHarvester_Preparation(SkullHarvesterExecInfo execInfo)
	{
		execInfo.Initialize(G_SklUseID);

		execInfo.skillEfc = new SpSkillEffect<SkullHarvesterReaper>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
		execInfo.skillEfc.script.User = execInfo.atkStatus;

		execInfo.whiteOutEff = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
		execInfo.whiteOutEff.script.alpha = 0f;

		execInfo.slashEff = new SpSkillEffect<SkullHarvesterRandomSlash>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Slash");

		execInfo.bloodRainEffect = new SpSkillEffect<ParticleSystemAdapter>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "BloodRain");

		// Only ids whose status reports isTargetChr are kept, and each starts with zero damage in
		// the dictionary so the slash callback can add to it with +=.
		execInfo.skillHitIdList = G_SkillHitIdList.FindAll(aId => GetChrStatus(aId).isTargetChr());
		execInfo.skillHitIdList.ForEach(id => execInfo.idToDamageDict.Add(id, 0));

		// Statuses are kept in the same order as skillHitIdList, so index-based lookups and the
		// per-target blood effects line up.
		execInfo.skillHitStatusList = execInfo.skillHitIdList.Select(_id => G_Ring.ChrList[_id]).ToList();

		TargetAimManager.StopAll();
		// One blood effect per hit target, created here so they can all be switched on at once
		// when the damage lands in _SkullHarvester_Crop.
		foreach (var unused in execInfo.skillHitStatusList) {
			var spSkillEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, _blood_effect_name);
			spSkillEffect.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
			execInfo.bloodEffect.Add(spSkillEffect);
		}

		StartSP(SP_STARTMODE.MODE1VSALL);

		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, _centerF: false);
		execInfo.atkBall.BackFireStop();
		execInfo.atkBall._BossBackFireOff();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();

		// 関係のあるキャラエフェクトを消去
		_DispSpChrEffectDefaultChrId(false, execInfo.AllRelatedIds.ToArray());

		// 敵を全てボールを背景の下に移動
		CommonDropOtherToFilterBack(execInfo, execInfo.skillHitStatusList);
	}


	/// <summary>
	/// _SkullHarvester_HarvestOne is yielded directly rather than through StartCoroutine, so it
	/// runs nested in this coroutine.
	/// </summary>
	IEnumerator _SkullHarvester_HarvestFirst(SkullHarvesterExecInfo execInfo, SkullHarvesterChrStatus firstTarget, bool isCW)
	{
		yield return new WaitForFixedUpdate();
		yield return _SkullHarvester_HarvestOne(execInfo, firstTarget, isCW);
	}

	IEnumerator _SkullHarvester_HarvestAllLeft(SkullHarvesterExecInfo execInfo, List<SkullHarvesterChrStatus> theRestOfTargets, bool isCW)
	{
		yield return new WaitForFixedUpdate();
		foreach (var target in theRestOfTargets) {
			yield return _SkullHarvester_HarvestOne(execInfo, target, isCW);
		}
	}

	IEnumerator _SkullHarvester_DropOne(ChrStatus _chrStatus)
	{
		this.StartCoroutine(_chrStatus.chrBall.ShadowScaleIn(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// The final rotation is 1800 degrees (five full turns) plus this facing, so the ball lands
		// at either KMO_TURN_ROT or 90 degrees.
		float facingDir = NikuMath.GetRandBoolLogic() ? KMO_TURN_ROT : 90f;

		yield return this.StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => {
					Vector3 offsetPos = NikuEase.Lerp(Vector3.up * 1000f, Vector3.zero, t, NikuEase.EASING.Linear);
					float   rotZ      = NikuEase.Lerp(0f, 1800f + facingDir, t, NikuEase.EASING.Linear);
					_chrStatus.chrBall.SetOffsetPos(offsetPos);
					_chrStatus.chrBall.SetOffsetRotZ(rotZ, _centerF: false);
				},
				0.5f + UnityEngine.Random.Range(-0.1f, 0.2f)
			)
		);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_23, 1f);
	}

	IEnumerator _SkullHarvester_Crop(SkullHarvesterExecInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		_DispSpChrEffectJump(false, execInfo.AllRelatedIds.ToArray());

		// 攻撃者の向き
		Vector2 dirToCenter = (NIKU.RING_CENTER_POS2 - execInfo.atkStatus.nowpos2).normalized;
		float angleToCenter = dirToCenter.GetAngleZ();
		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		execInfo.atkBall.SetOffsetRotZ(angleToCenter + 90, _centerF: false);
		execInfo.atkBall.SetCharaDispOFF();

		execInfo.skillEfc.SetActive(true);
		execInfo.skillEfc.localPosition = execInfo.AtkPos;
		execInfo.skillEfc.script.ChangeMiniCharaRenderQueue();
		execInfo.skillEfc.script.GetInAttackPosition();
		execInfo.skillEfc.script.Follow();

		yield return new WaitForFixedUpdate();

		execInfo.atkBall.SetCharaVibe(0.5f);
		yield return this.WaitForFixedSeconds(0.5f);
		execInfo.atkBall.ClrCharaVibe();

		Vector3 curPos        = execInfo.AtkPos;
		Vector3 targetPos1st  = execInfo.AtkPos + (Vector3)dirToCenter * 225f;

		{
			// The first lunge covers 225 units in 0.13 seconds; the second carries on from there
			// to PHANTOM_JUMP_MOVE after the slashes.
			Vector3 targetPos2nd  = execInfo.AtkPos + (Vector3)dirToCenter * PHANTOM_JUMP_MOVE;

			// This coroutine is not awaited, so the lunge and SwingScythePhase1 run at the same
			// time.
			this.StartCoroutine(
				NORVIRIX.Fade.FloatFade(
					t => {
						Vector3 nextPos = NikuEase.Lerp(curPos, targetPos1st, t, NikuEase.EASING.QuadOut);
						execInfo.atkStatus.nowpos = nextPos;
					},
					0.13f
				)
			);

			execInfo.skillEfc.script.SwingScythePhase1(0.13f);

			yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

			execInfo.whiteOutEff.SetActive(true);
			yield return new WaitForFixedUpdate();
			// The white-out is raised to full alpha, then turned black, and faded back out only
			// after RandomSlash has finished.
			execInfo.whiteOutEff.script.ChangeAlpha(1f, 0.1f);

			yield return this.WaitForFixedSeconds(0.15f);

			execInfo.whiteOutEff.script.ChangeColor(Color.black, 0.1f);

			yield return this.WaitForFixedSeconds(0.2f);

			execInfo.slashEff.SetActive(true);
			yield return new WaitForFixedUpdate();
			// RandomSlash calls back into _SkullHarvester_SlashDamage, which adds each slash's
			// damage into idToDamageDict.
			yield return execInfo.slashEff.script.RandomSlash(() => this._SkullHarvester_SlashDamage(execInfo));

			execInfo.whiteOutEff.script.ChangeAlpha(0f, 0.2f);

			execInfo.skillEfc.script.SwingScythePhase2(0.2f);

			yield return this.StartCoroutine(
				NORVIRIX.Fade.FloatFade(
					t => {
						Vector3 nextPos = NikuEase.Lerp(targetPos1st, targetPos2nd, t, NikuEase.EASING.QuadOut);
						execInfo.atkStatus.nowpos = nextPos;
					},
					0.2f
				)
			);

			yield return this.WaitForFixedSeconds(0.3f);
		}

		Vector2 onomatopePos = NIKU.RING_CENTER_POS2 + new Vector2(30f, 50f);

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S, onomatopePos.x, onomatopePos.y, _mode: HitEffect.HIT_REGIST_MODE.COMMON);

		bool playSound = true;
		execInfo.skillHitStatusList.ForEach(_cs => {
			_cs.SetCharaPat(DISPPAT.DMAGE);
			_cs.chrBall.ChgChrIdleOFF();
			// playSound is flipped for every target, so the hit sound plays for every other target
			// only (the 1st, 3rd and so on).
			if (playSound) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
			}
			playSound = !playSound;
			_SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		});

		// ヒットエフェクト発動＆ガシャーン音＆ダメージ計算＆ダメージ表示
		yield return this.WaitForFixedSeconds(0.2f);
		execInfo.bloodEffect.ForEach(_sp => _sp.SetActive(true));
		execInfo.bloodRainEffect.SetActive(true);
		execInfo.skillHitStatusList.ForEach(_cs => {
			int damage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
			// The number shown is the damage added up over the slashes, not the value returned by
			// the line above.
			SetHitDmagePos(_cs.chrid, execInfo.atkId, execInfo.idToDamageDict[_cs.chrid]);
			// totalDamage is overwritten on each pass, so only the last target's damage goes to
			// spMobAnaStart.
			execInfo.totalDamage = damage;	// 結果として最後のキャラのダメージだけ生合成されるけど、今時そんなに気にしてられん
		});

		yield return this.WaitForFixedSeconds(0.8f);
		// Stopping the rain lets the particles already emitted finish, instead of cutting them
		// off.
		execInfo.bloodRainEffect.script[0].Stop();
	}

	void _SkullHarvester_SlashDamage(SkullHarvesterExecInfo execInfo)
	{
		execInfo.skillHitStatusList.ForEach(_cs => {
			int dmg     = (int)this.GetSkillDmage(_cs.chrid);
			// Each slash is counted as one hit through BKUP_SP_UpdateDmage, and the result is
			// added to the running total for that target.
			int damage  = (int)this.BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, dmg, 1, HIT_COUNT_TYPE.LAST);
			execInfo.idToDamageDict[_cs.chrid] += damage;	
		});
	}

	IEnumerator _SkullHarvester_Finish(SkullHarvesterExecInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		execInfo.skillEfc.script.StopFollow();
		execInfo.skillEfc.SetActive(false);
		execInfo.atkBall.SetCharaDispON();
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetOffsetRotZ(0f, _centerF: false);
		execInfo.atkBall.SetWaitJump();
		// Waits for the attacker's jump back to finish before the damage-rate display starts.
		yield return this.StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}

	void _SkullHarvester_CleanUp(SkullHarvesterExecInfo execInfo)
	{
		// 情報をクリーンアップ
		execInfo.CleanExecutionInfo();

		// Targets that died are left in their hit pose; only living ones are reset and get their
		// effects back.
		execInfo.skillHitIdList.ForEach(
			_id => {
				ChrStatus _chrStatus = G_Ring.ChrList[_id];
				if (_chrStatus.isEnemyAlive) {
					_chrStatus.chrBall.SetOffsetRotZ(0f, _centerF: false);
					_chrStatus.SetCharaPat(DISPPAT.WAIT);
					_chrStatus.chrBall.ChgChrIdleON();
					_chrStatus.chrBall.BackFireReStart();
					if (_chrStatus.isLBoss) {
						_chrStatus.chrBall._DispBossFire(_b:true);
					}
					_chrStatus.ShowLifeGaugeIfMyClientEnemy();

					// 関係のあるキャラエフェクトを出現
					_DispSpChrEffectJump(true, new int[]{ _id });
				}
			}
		);

		// ここよりしたは自分だけ戻す
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f, _centerF: false);
		// 関係のあるキャラエフェクトを出現
		_DispSpChrEffectJump(true, new int[]{ execInfo.atkId });
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		execInfo.atkBall.ChgChrIdleON();
	}


	#endregion
}
