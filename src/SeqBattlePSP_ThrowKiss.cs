/*
 * Three stages of the Throw Kiss move, all working on one ThrowKissInfo. The damage stage tints
 * and shakes the hit targets, then deals damage and applies a status to survivors. Finish clears
 * both kiss mark lists in parallel, and cleanup resets the surviving targets and the attacker.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	
	#region "コマンド：投げキッス"
	
	// 敵単体に絆属性ダメージ（ちから依存）+解除済み中ステータス増減 (kiz_3)
	private IEnumerator _ThrowKiss_Damage(ThrowKissInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		
		// 開始待ち
		yield return this.WaitForFixedSeconds(0.3f);
		// Hit targets' heads fade from white to green over 0.3 seconds.
		yield return NORVIRIX.Fade.FloatFade(_t => {
			var colorLerp = NikuEase.Lerp(Color.white, Color.green, _t);
			execInfo.hitList.ForEach(_cs => _cs.chrBall.ChangeCharacterColorHeadOnly(colorLerp));
		}, 0.3f);
		
		yield return this.WaitForFixedSeconds(0.3f);
		
		// 敵　先制攻撃……
		var coList = new List<Coroutine>();
		execInfo.hitList.ForEach(_cs => {
			coList.Add(StartCoroutine(_cs.chrBall.SetCharaVibeTime(1.0f, 0.5f)));
		});
		yield return this.WaitForCoroutineGroup(coList);
		
		// 招来待ち
		yield return this.WaitForFixedSeconds(0.3f);

		var addStatusData = execInfo.atkStatus.specialData;
		// The status amount shrinks as more targets are hit: with addStatusValue 3 and three
		// targets it is KIZUNA_DROPITEM_ROTVAL minus 9, and 0 if that is negative.
		var powerdown = Math.Max(0, KIZUNA_DROPITEM_ROTVAL - addStatusData.addStatusValue * execInfo.hitList.Count);
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		execInfo.hitList.ForEach(_cs => {
			bool hitWeak = ChkHitWeak(_cs.chrid, execInfo.atkId);
			int productHit = GetSkillDamageWeakCheck(_cs.chrid, hitWeak);
			_SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25F, false, hitWeak, execInfo.atkStatus);
			// 直殴りSP
			var hitDmg = (int)ACTUAL_SP_UpdateDmage(_cs.chrid, execInfo.atkId, productHit, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			// The number shown subtracts the target's getSklDmage, while totalDamage adds the full
			// hit.
			SetHitDmagePos(_cs.chrid, execInfo.atkId, hitDmg - _cs.getSklDmage(), false);
			execInfo.totalDamage += hitDmg;

			// The status applies only to targets still alive after the hit.
			if (_cs.isEnemyAlive) {
				AddStatus(_cs.chrid, execInfo.atkId,
					addStatusData.addStatusType, addStatusData.addStatusTurn,
					powerdown, false);
			}
		});
	}
	
	// 投げキッス終了演出
	private IEnumerator _ThrowKiss_Finish(ThrowKissInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		
		var coList = new List<Coroutine>();
		execInfo.throwKissMarkList.ForEach(_km => {
			coList.Add(StartCoroutine(_km.script.ClearKiss()));
		});
		execInfo.kissMarkList.ForEach(_km => {
			coList.Add(StartCoroutine(_km.script.ClearKiss()));
		});
		yield return this.WaitForCoroutineGroup(coList);
	}
	
	// 終了時処理
	private void _ThrowKiss_CleanUp(ThrowKissInfo execInfo)
	{
		execInfo.CleanExecutionInfo();
		execInfo.hitList.ForEach(_cs => {
			// Defeated targets are skipped, so only survivors get their color, pose, rotation and
			// idle reset.
			if (!_cs.isEnemyAlive) return;
			
			_cs.chrBall.ChangeCharacterColorHeadOnly(Color.white);
			_cs.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
			_cs.chrBall.ClearOffsetRotZ();
			_cs.chrBall.ChgChrIdleON();
			
			_cs.ShowLifeGaugeIfMyClientEnemy();
		});
		
		// 攻撃キャラクタ演出終了
		execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkBall.ClearOffsetRotZ();
		_DispSpChrEffectDefaultChrId(false, execInfo.atkId);
		
		// ゲージ
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		execInfo.atkBall.DispBackFire(true);
		execInfo.atkBall._DispBossFire(true);
		execInfo.atkBall.ChgChrIdleON();
	}
	#endregion
}
