/*
 * Runs a two-versus-two special skill. PhaseNewDeathWatchBrandingStart builds the execution info
 * and starts the core coroutine. The core first fixes the weak-point result and skill damage, then
 * runs the steps in a fixed order with short waits between them: preparation, moving the attackers
 * beside the targets, launching the targets and dropping them together, carrying them into the
 * backdrop, and the main attacker's jump with the blades, followed by the cut-in, the formation
 * switch and the branding. Every step reads and writes positions and offsets on the shared
 * execInfo, so each depends on where the step before left the characters. At the end the damage
 * from both targets is summed, the attackers jump back and their offsets are cleared, the enemy
 * attack runs and the turn ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Beltelio;
using UnityEngine;

public partial class SeqBattle : UIBase
{

    #region 公開関数
	/// <summary>
	/// [矢印情報を更新]
	/// 新・デスウォッチ・ブランディング
	/// </summary>
	public void NewDeathWatchBrandingSkillArrow(bool _firstFlag)
	{
		// Only forwards the first-call flag to the shared tag aim update.
		_UpdateTagTargetAim(_firstFlag);
	}

    /// <summary>
    /// [SPフェイズ開始]
    /// 新・デスウォッチ・ブランディング
    /// </summary>
    public void PhaseNewDeathWatchBrandingStart()
    {
        var execInfo = new NewDeathWatchBrandingInfo();
        // Fills the info from the current skill user, tag partner, main hit target and sub hit
        // target IDs, plus the skill type.
        execInfo.Initialize(G_SklUseID, G_TagRunID, G_SklHitID, G_SklHitIDSub, G_SkillType2);
        StartCoroutine(PhaseSPNewDeathWatchBranding(execInfo));
    }
    #endregion

    /// <summary>
    /// [コア]
    /// 新・デスウォッチ・ブランディング
    /// </summary>
    private IEnumerator PhaseSPNewDeathWatchBranding(NewDeathWatchBrandingInfo execInfo)
	{
        // HITチェック(ブースト対策)
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        // The weak-point result sets the skill damage used for the main target's hits and is
        // reused for the main target's hit effects. The sub target's hit effects always pass false
        // instead.
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        // フェイズ用の処理
        yield return StartCoroutine(_NewDeathWatchBranding_Preparation(execInfo));
		yield return StartCoroutine(_NewDeathWatchBranding_InitialPosition(execInfo));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		yield return StartCoroutine(_NewDeathWatchBranding_Backdrop(execInfo));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		yield return StartCoroutine(_NewDeathWatchBranding_JumpToThunder(execInfo));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

		// カットイン
        yield return StartCoroutine(StartToEndCutinCo());
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

		yield return StartCoroutine(_NewDeathWatchBranding_SwitchToStandingFormation(execInfo));
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		yield return StartCoroutine(_NewDeathWatchBranding_Branding(execInfo));

		// ダメージ決定
        execInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvMainId, execInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvSubId, execInfo.skillUseId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // Damage positions are set with a value of 0 for both targets.
        SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, 0, false, false, true);
        SetHitDmagePos(execInfo.rcvSubId, execInfo.skillUseId, 0, false, false, true);

		// 移動時にオフセットしていたので、最後にその値を戻す必要がある
		execInfo.atkMainBall.SetCommonJumpTurnTo(execInfo.atkMainInitialPos, 150, 2f, 0f, 2);
		execInfo.atkMainBall.SetOffsetPos(Vector2.zero);
		execInfo.atkMainBall.SetHeadOnlyAngle(0f);
		execInfo.atkMainBall.SetBodyOnlyAngle(0f);
		execInfo.atkSubBall.SetCommonJumpTurnTo(execInfo.atkSubInitialPos, 150, 2f, 0f, 2);
		execInfo.atkSubBall.SetOffsetPos(Vector2.zero);
		execInfo.atkSubBall.SetHeadOnlyAngle(0f);
		execInfo.atkSubBall.SetBodyOnlyAngle(0f);

		// 敵攻撃開始
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		// フェイズ終了
		_NewDeathWatchBranding_Cleanup(execInfo);
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// [準備]
	/// 新・デスウォッチ・ブランディング
	/// </summary>
    private IEnumerator _NewDeathWatchBranding_Preparation(NewDeathWatchBrandingInfo execInfo)
	{
		// Clears leftover rotation and puts both attackers in the wait pattern, yielding a frame
		// between groups of changes.
		execInfo.atkMainBall.ClearOffsetRotZ();
		execInfo.atkMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		execInfo.atkSubBall.ClearOffsetRotZ();
		execInfo.atkSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
		yield return YieldInstructionCache.WaitForEndOfFrame;

		// 必殺サイズ
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS2, true);
		yield return YieldInstructionCache.WaitForEndOfFrame;
		
		// ダメージアニメ停止
        execInfo.rcvMainBall.StopDamagedAnim();
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
		
		// 表示プライオリティ
		execInfo.atkMainBall.SetPriority(530);
		execInfo.atkMainBall.ChgChrIdleOFF();
		execInfo.atkMainStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.atkMainBall.BackFireOFF();
        
        execInfo.atkSubBall.SetPriority(510);
		execInfo.atkSubBall.ChgChrIdleOFF();
		execInfo.atkSubStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.atkSubBall.BackFireOFF();

		execInfo.rcvMainBall.SetPriority(520);
		execInfo.rcvMainBall.ChgChrIdleOFF();
		execInfo.rcvMainStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvMainLife.HideDamageAnime();
        // Both targets are put in the damage pattern before they are moved.
        execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

		execInfo.rcvSubBall.SetPriority(520);
		execInfo.rcvSubBall.ChgChrIdleOFF();
        execInfo.rcvSubStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvSubLife.HideDamageAnime();
        execInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // 【受けたダメージ】のために外側キャラIDを伝え渡し
		_DispSpChrEffectJump(false, execInfo.atkMainId, execInfo.atkSubId, execInfo.rcvMainId, execInfo.rcvSubId);
		
		// プレハブ取得
		execInfo.bloodPrefab = _GetSpCommonEffectPrefab("Particle_Blood_L");
		// A missing prefab is only logged and the phase goes on with a null prefab.
		if (execInfo.bloodPrefab == null)
		{
			Debug.LogError("Particle_Blood_L not found.");
		}

		// 他のキャラをフィルターの後ろに下げる
		yield return YieldInstructionCache.WaitForEndOfFrame;
		// All characters except these four are sent behind the filter.
		CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>()
		{
			execInfo.atkMainStatus, execInfo.atkSubStatus, execInfo.rcvMainStatus, execInfo.rcvSubStatus,
		});
	}

	/// <summary>
	/// [移動: デフォルト位置]
	/// 新・デスウォッチ・ブランディング
	/// </summary>
	private IEnumerator _NewDeathWatchBranding_InitialPosition(NewDeathWatchBrandingInfo execInfo)
	{
		// 攻撃キャラを対象の横に移動
		// ===========================================
		Vector2 adjustPos = execInfo.rcvMainStatus.nowpos2 + (Vector2.left * (float)execInfo.HorizontalSideModifier * execInfo.atkRcvDistance); 
		// The skill user jumps beside the main target, shifted by atkRcvDistance toward -x times
		// the modifier, while the partner goes the opposite way from the sub target. With modifier
		// 1, distance 100 and the main target at (0,0), the user lands at (-100,0).
		execInfo.skillUseBall.SetCommonJumpTurnTo(adjustPos, 200f, 2.5f);

		Vector2 adjustSubPos = execInfo.rcvSubStatus.nowpos2 + (Vector2.right * (float)execInfo.HorizontalSideModifier * execInfo.atkRcvDistance);
		execInfo.tagRunBall.SetCommonJumpTurnTo(adjustSubPos, 200f, 2.5f);

		// 移動処理
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		// Both jumps are awaited in turn before the swing begins.
		yield return execInfo.skillUseBall.WaitForConfReady();
		yield return execInfo.tagRunBall.WaitForConfReady();

        // mod is -1 when the main target is to the right of the skill user, otherwise 1, and sets
        // which way the wind-up tilts.
        int mod = execInfo.rcvMainStatus.nowpos2.x > execInfo.skillUseStatus.nowpos2.x ? -1 : 1;

		// 振りかぶりの動き
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// The user tilts from 0 to 45*mod degrees and shifts by sin(angle)*sizeH, so at 45
			// degrees with sizeH 100 it moves about 70.7 units. The partner mirrors it.
			float v = NikuEase.Lerp(0f, 45f * mod, _t, NikuEase.EASING.QuadOut);
			execInfo.skillUseBall.SetOffsetRotZ(v);
			execInfo.skillUseBall.SetOffsetPos(Vector2.left * Mathf.Sin(v * Mathf.Deg2Rad) * (float)execInfo.skillUseStatus.sizeH);
			
			execInfo.tagRunBall.SetOffsetRotZ(-v);
			execInfo.tagRunBall.SetOffsetPos(Vector2.right * Mathf.Sin(v * Mathf.Deg2Rad) * (float)execInfo.tagRunStatus.sizeH);
		}, 0.3f));

		// 対象キャラの影を縮小し、打ち上げる
		StartCoroutine(execInfo.rcvMainBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		StartCoroutine(execInfo.rcvSubBall.ShadowScaleOut(KUMO_SPD_WAIT, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// This fade feeds _t * 2 to the swing-back ease but plain _t to the targets' rise.
			float v = NikuEase.Lerp(45 * mod, 0, _t * 2, NikuEase.EASING.BackOut);
			execInfo.skillUseBall.SetOffsetRotZ(v);
			execInfo.skillUseBall.SetOffsetPos(Vector2.left * Mathf.Sin(v * Mathf.Deg2Rad) * (float)execInfo.skillUseStatus.sizeH);

			execInfo.tagRunBall.SetOffsetRotZ(-v);
			execInfo.tagRunBall.SetOffsetPos(Vector2.right * Mathf.Sin(v * Mathf.Deg2Rad) * (float)execInfo.tagRunStatus.sizeH);

			// 対象キャラを回転させながら上昇
			float positionY = NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadOut);
			// The targets rise 1000 units while spinning 450 degrees times the modifier, with the
			// main and sub targets turning in opposite directions.
			float rotations = NikuEase.Lerp(0f, 450 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
			execInfo.rcvMainBall.SetOffsetPos(Vector2.up * positionY);
			execInfo.rcvMainBall.SetOffsetRotZ(rotations);
			execInfo.rcvSubBall.SetOffsetPos(Vector2.up * positionY);
			execInfo.rcvSubBall.SetOffsetRotZ(-rotations);
		}, KUMO_SPD_WAIT));

		// 攻撃キャラの移動
		execInfo.atkSubBall.SetCommonJumpTo(execInfo.TargetSubPosition, 300f, 2f);
		execInfo.atkMainBall.SetCommonJumpTo(new Vector2(300f * execInfo.HorizontalSideModifier, 85f), 300f, 2f);
        yield return StartCoroutine(execInfo.atkSubBall.WaitForConfReady());
        yield return StartCoroutine(execInfo.atkMainBall.WaitForConfReady());

		// 対象キャラを落としてまとめる
		execInfo.rcvMainStatus.setNowPos((execInfo.TargetSubPosition + (Vector2.up * execInfo.atkRcvDistance) + (Vector2.left * Mathf.Min(execInfo.atkSubSize, execInfo.atkMainSize))));
		// Before the fall, both targets' real positions are set atkRcvDistance above
		// TargetSubPosition and spread left and right by the smaller attacker size. For
		// TargetSubPosition (0,0), distance 100 and sizes 40 and 60, they are placed at (-40,100)
		// and (40,100), and the offset then drops from 1000 onto those points.
		execInfo.rcvSubStatus.setNowPos((execInfo.TargetSubPosition + (Vector2.up * execInfo.atkRcvDistance) + (Vector2.right * Mathf.Min(execInfo.atkSubSize, execInfo.atkMainSize))));
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			float positionY = NikuEase.Lerp(1000f, 0, _t, NikuEase.EASING.QuadIn);
			// During the fall the spin reaches 540 degrees times the modifier.
			float rotations = NikuEase.Lerp(0f, 540 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.Linear);
			execInfo.rcvMainBall.SetOffsetPos(Vector2.up * positionY);
			execInfo.rcvMainBall.SetOffsetRotZ(rotations);
			execInfo.rcvSubBall.SetOffsetPos(Vector2.up * positionY);
			execInfo.rcvSubBall.SetOffsetRotZ(-rotations);
		}, KUMO_SPD_WAIT));

		// ダメージ表示
		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2,
			0.25f, false, execInfo.isWeakPoint, execInfo.skillUseStatus);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		// First hit: the main target takes skillDmg and the sub target GetSkillDmage, both with 3
		// as the fourth argument; the backdrop hit passes 6.
		int catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, catchDmg, false, false, true);

		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvSubId, execInfo.rcvSubStatus.nowpos2,
			0.25f, false, false, execInfo.skillUseStatus);
		catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvSubId, execInfo.skillUseId, (int)GetSkillDmage(execInfo.rcvSubId), 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvSubId, execInfo.skillUseId, catchDmg, false, false, true);

		// 対象キャラをダメージモーションに
		execInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		execInfo.rcvMainBall.ChgChrIdleOFF();
	}

	/// <summary>
	/// [移動: 背景に移動]
	/// 新・デスウォッチ・ブランディング
	/// </summary>
	private IEnumerator _NewDeathWatchBranding_Backdrop(NewDeathWatchBrandingInfo execInfo)
	{
		// 基準位置の記録
		Vector2 atkSubPos = execInfo.atkSubStatus.nowpos2;
		// Over 0.45 seconds the sub attacker tilts to 60 and its head to 30 degrees, each
		// multiplied by the modifier, with a BackIn ease. The saved atkSubPos is the pivot for
		// both targets.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
		{
			// サブアタッカーを移動
			float subHori = NikuEase.Lerp(0f, 60 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.BackIn);
			float subVert = NikuEase.Lerp(0f, 30 * execInfo.HorizontalSideModifier, _t, NikuEase.EASING.BackIn);
			execInfo.atkSubBall.SetOffsetRotZ(subHori);
			execInfo.atkSubBall.SetHeadOnlyAngle(subVert);
			// The offset rotates an upward vector of length atkSubSize and takes away the same
			// length straight down, so the attacker pivots about its base; at 0 degrees the offset
			// is zero.
			Vector2 vOff = (Vector2.down * execInfo.atkSubSize) + ((Vector2.up * execInfo.atkSubSize).GetRotated(subHori));
			execInfo.atkSubBall.SetOffsetPos(vOff);

			// 対象キャラ: メイン
			Vector2 mainPos = atkSubPos + vOff +
				((Vector2.up * execInfo.atkRcvDistance) + (Vector2.left * Mathf.Min(execInfo.atkSubSize, execInfo.atkMainSize))).
				GetRotated(subHori + subVert);
			// Each target keeps the stacked layout from the drop, rotated by the combined tilt
			// around the sub attacker, and is turned 180 degrees plus that tilt. The status
			// position and the ball position are both written every frame.
			execInfo.rcvMainBall.SetOffsetRotZ(180 + subHori + subVert);
			execInfo.rcvMainBall.SetBodyOnlyAngle(subVert);
			execInfo.rcvMainStatus.setNowPos(mainPos, false);
			execInfo.rcvMainBall.SetPos(mainPos);

			// 対象キャラ: サブ
			Vector2 subPos = atkSubPos + vOff +
				((Vector2.up * execInfo.atkRcvDistance) + (Vector2.right * Mathf.Min(execInfo.atkSubSize, execInfo.atkMainSize))).
				GetRotated(subHori + subVert);
			execInfo.rcvSubBall.SetOffsetRotZ(180 + subHori + subVert);
			execInfo.rcvSubBall.SetBodyOnlyAngle(-subVert);
			execInfo.rcvSubStatus.setNowPos(subPos, false);
			execInfo.rcvSubBall.SetPos(subPos);
		}, 0.45f));

		// 対象キャラの影スケールを戻す
		StartCoroutine(execInfo.rcvMainBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));

		// バウンドエフェクトON
		G_BoundEffect.SetBoundEx(150d, DEVIL_WAIT_TIME, false, 4, false);

		// ダメージ値演出
		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvMainId, execInfo.rcvMainStatus.nowpos2,
			0.25f, false, execInfo.isWeakPoint, execInfo.skillUseStatus);
		// Second hit for each target, using the same damage sources as the first.
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		int dropDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvMainId, execInfo.skillUseId, execInfo.skillDmg, 6, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvMainId, execInfo.skillUseId, dropDmg, false, false, true);

		_SetSkillHitEffect(execInfo.skillUseId, execInfo.rcvSubId, execInfo.rcvSubStatus.nowpos2,
			0.25f, false, false, execInfo.skillUseStatus);
		dropDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvSubId, execInfo.skillUseId, (int)GetSkillDmage(execInfo.rcvSubId), 6, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvSubId, execInfo.skillUseId, dropDmg, false, false, true);
	}

	/// <summary>
	/// [移動: 雷上ジャンプ]
	/// 新・デスウォッチ・ブランディング
	/// </summary>
	private IEnumerator _NewDeathWatchBranding_JumpToThunder(NewDeathWatchBrandingInfo execInfo)
	{
		// 開始位置とターゲット位置
		Vector2 atkStartPos = execInfo.atkMainStatus.nowpos2;
		// The main attacker jumps to TargetMainPosition, turning -180 degrees times the modifier,
		// and the blades appear only after it lands.
		execInfo.atkMainBall.SetCommonJumpTurnTo(execInfo.TargetMainPosition, 100f, 3f, execInfo.HorizontalSideModifier * -180f, 0);
		yield return StartCoroutine(execInfo.atkMainBall.WaitForConfReady());

		// ブレードを表示
		execInfo.LeftBlade.localScale = Vector3.zero;
		// Scales are zeroed before activation so the blades do not appear at full size for a
		// frame.
		execInfo.RightBlade.localScale = Vector3.zero;
		execInfo.LeftBlade.SetActive(true);
		execInfo.RightBlade.SetActive(true);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159);

		// ブレードを拡大
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
		{
			float sclBase = NikuEase.Lerp(0f, 1f, _t, NikuEase.EASING.BackOut);
			// x and y scale by the square of the eased value times 1.7857143, so they end at
			// 1.7857143 and may briefly pass it while BackOut overshoots; z stays 0.
			Vector3 scale = new Vector3((float)sclBase * sclBase * 1.7857143f, (float)sclBase * sclBase * 1.7857143f);
			execInfo.LeftBlade.localScale = scale;
			execInfo.RightBlade.localScale = scale;
		}, 0.2f));
		
		// ブレードを揺らす
		execInfo.LeftBlade.script.StartAnimation(1, 2, 24, true);
		execInfo.RightBlade.script.StartAnimation(1, 2, 24, true);
	}
}
