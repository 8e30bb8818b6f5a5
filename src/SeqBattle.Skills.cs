/*
 * Plays the scripted movement, hits and cleanup of several special skills as coroutines, each
 * keeping its participants in a per-run info object (DeathPenaltyInfo, HellWindmillInfo,
 * TenshoJizainoZyutsuInfo) that every step reads and writes. Each step animates positions, offsets
 * and rotations through Fade.FloatFade callbacks and applies damage through the SP damage helpers.
 * The Hell Windmill and Tensho runs chain their steps with yield return, so each step starts only
 * after the previous one finishes. Both end by passing their damage total to spMobAnaStart and
 * then setting PHASE_STS.TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;
using DISPPAT = NIKU_ENUMS.DISPPAT;
using ITEM_TYPE = NIKU_ENUMS.ITEM_TYPE;
using GIMIC_OBJ_ID = GimicManager.GIMIC_OBJ_ID;

public partial class SeqBattle {

	// デスペナルティ
	//============================================================================ */
	// 右の体でアッパー
	private IEnumerator _DeathPenalty_Uppercut(DeathPenaltyInfo execInfo) {
		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		// Initialize is re-run after SetCharaPat so the right body takes the attack pattern; the
		// starting tilt of -135 is the value the rotation lerp below begins from.
		execInfo.RightBody.script.Initialize(execInfo.atkStatus, true);
		execInfo.RightBody.script.SetOffsetRotZ(-135f);
		Vector2 rightStartPos = execInfo.RightBody.localPosition;
		// This end point, 150 right of ring centre, is the same point _DeathPenalty_EnemyKnockedUp
		// starts the receiver from, so the uppercut lands where the launch begins.
		Vector2 rightEndPos = NIKU.RING_CENTER_POS2 + Vector2.right * 150f;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			execInfo.RightBody.localPosition = NikuEase.Lerp((Vector3)rightStartPos, (Vector3)rightEndPos, _t, NikuEase.EASING.QuadIn);
			var rotZ = NikuEase.Lerp(-135f, -180f, _t, NikuEase.EASING.CircuIn);
			execInfo.RightBody.script.SetOffsetRotZ(rotZ);
		}, 0.3f));

		// ヒット
		SetCharaPat(execInfo.rcvId, DISPPAT.DMAGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
		// Damage comes from GetSkillDmage, truncated to int, then passed through
		// BKUP_SP_UpdateDmage; the integer result is what SetHitDmagePos displays.
		var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, G_SklUseID, (int)GetSkillDmage(execInfo.rcvId), 5, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);

		// 右の体は後ろに跳んで下がる
		Vector2 jumpBackPos = new Vector2(200f, 85f);
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.RightBody.script.Initialize(execInfo.atkStatus, true);
		execInfo.RightBody.script.SetOffsetRotZ(0f);
		// This jump-back coroutine is started but not awaited, so the method returns at once and
		// the hop overlaps whatever the caller runs next.
		StartCoroutine(Fade.FloatFade(_t => {
			execInfo.RightBody.localPosition = NikuEase.Lerp((Vector3)rightEndPos, (Vector3)jumpBackPos, _t, NikuEase.EASING.QuadIn);
			// The hop height goes into the offset, separate from localPosition, so the ground path
			// and the vertical arc are animated independently.
			var height = NikuEase.LerpWave(0f, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.RightBody.script.SetOffsetPos(Vector2.up * height);
		}, 0.3f));
	}

	// 敵が打ち上げられる
	private IEnumerator _DeathPenalty_EnemyKnockedUp(DeathPenaltyInfo execInfo) {
		Vector2 rcvStartPos = NIKU.RING_CENTER_POS2 + Vector2.right * 150f;
		Vector2 rcvEndPos = NIKU.RING_CENTER_POS2;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			Vector2 posNow = NikuEase.Lerp((Vector3)rcvStartPos, (Vector3)rcvEndPos, _t, NikuEase.EASING.Linear);
			// The ground position goes through setNowPos while the launch height is only a ball
			// offset, so the receiver's status position stays on the ring floor during the launch.
			execInfo.rcvStatus.setNowPos(posNow);
			var height = NikuEase.LerpWave(0f, 500f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
			var rotZ = NikuEase.Lerp(KMO_TURN_ROT, 450f, _t, NikuEase.EASING.Linear);
			execInfo.rcvBall.SetOffsetRotZ(rotZ);
		}, 0.4f));
	}

	// 左右の体で敵を掴む
	private IEnumerator _DeathPenalty_GrabEnemy(DeathPenaltyInfo execInfo) {
		var atkSize = execInfo.atkStatus.sizeH;
		var rcvSize = execInfo.rcvStatus.sizeH;
		// Each body stops half its own height beyond the receiver's height from centre; with
		// atkSize 100 and rcvSize 80 the bodies end 130 to each side.
		var atkRcvDistance = rcvSize + atkSize * 0.5f;
		Vector2 leftStartPos = NIKU.RING_CENTER_POS2 + Vector2.left * 200f;
		Vector2 leftEndPos = NIKU.RING_CENTER_POS2 + Vector2.left * atkRcvDistance;
		Vector2 rightStartPos = NIKU.RING_CENTER_POS2 + Vector2.right * 200f;
		Vector2 rightEndPos = NIKU.RING_CENTER_POS2 + Vector2.right * atkRcvDistance;
		var tiltAngle = 40f;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			var tilt = NikuEase.Lerp(0f, tiltAngle, _t, NikuEase.EASING.ExpoIn);
			// The two bodies tilt in opposite directions by the same angle so they lean in
			// symmetrically toward the receiver.
			execInfo.LeftBody.script.SetOffsetRotZ(-tilt);
			execInfo.RightBody.script.SetOffsetRotZ(tilt);
			execInfo.LeftBody.localPosition = NikuEase.Lerp((Vector3)leftStartPos, (Vector3)leftEndPos, _t, NikuEase.EASING.QuadInOut);
			execInfo.RightBody.localPosition = NikuEase.Lerp((Vector3)rightStartPos, (Vector3)rightEndPos, _t, NikuEase.EASING.QuadInOut);
		}, 0.4f));

		// 持ち上げる
		var liftHeight = atkSize * 0.7f;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			var tilt = NikuEase.Lerp(tiltAngle, 0f, _t, NikuEase.EASING.BackOut);
			execInfo.LeftBody.script.SetOffsetRotZ(-tilt);
			execInfo.RightBody.script.SetOffsetRotZ(tilt);
			var height = NikuEase.Lerp(0f, liftHeight, _t, NikuEase.EASING.BackOut);
			execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
		}, 0.2f));
	}

	// 本体でドロップキック
	private IEnumerator _DeathPenalty_DropKick(DeathPenaltyInfo execInfo) {
		execInfo.atkBall.headSprite.alpha = 1f;
		execInfo.atkBall.bodySprite.alpha = 1f;
		// The real head and body are made fully opaque and a frame passes before the dummy is
		// hidden, so there is no frame where neither is drawn.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		execInfo.DummyBody.SetActive(false);

		var atkSize = execInfo.atkStatus.sizeH;
		Vector2 startPos = execInfo.atkStatus.nowpos2;
		// The Vector3 sum is cut to a Vector2; the landing point sits atkSize above ring centre,
		// presumably on top of the held receiver.
		Vector2 endPos = NIKU.RING_CENTER_POS3 + Vector3.up * atkSize;
		Vector2 direction = (endPos - startPos).normalized;
		// Sign of the horizontal travel: moving right or straight up gives 1, moving left gives
		// -1, so the spin turns toward the direction of travel.
		int directionMod = direction.x >= 0f ? 1 : -1;
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		yield return StartCoroutine(Fade.FloatFade(_t => {
			Vector2 posNow = NikuEase.Lerp((Vector3)startPos, (Vector3)endPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(posNow);
			var height = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.atkBall.SetOffsetPos(Vector2.up * height);
			// 落ちてきたら掴まれている敵も一緒に下ろす
			if (_t > 0.5f && height <= atkSize * 0.7f) {
				execInfo.rcvBall.SetOffsetPos(Vector2.up * height);
			}
			var rotZ = NikuEase.Lerp(0f, KUMO_ROT_DOWNPC * directionMod, _t, NikuEase.EASING.CubicOut);
			execInfo.atkBall.SetOffsetRotZ(rotZ);
		}, KUMO_SPD_WAIT));

		// 着地
		GimicManager.Instance.SetGimicPrefab(0f, 85f, GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f, null);
		_StartSkillOnomatopoeia(execInfo.rcvId, 0f, 0f, false, 1f, 1f);
		G_BoundEffect.SetBoundEx(100.0, 0.1f, false, 10);
		SetCharaPat(execInfo.rcvId, DISPPAT.DMAGE);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus, 1f, 1f);
		// Same damage path as the uppercut, but with 10 passed where the uppercut passes 5.
		var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, G_SklUseID, (int)GetSkillDmage(execInfo.rcvId), 10, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
	}

	// 元の位置に戻る
	private IEnumerator _DeathPenalty_Resolve(DeathPenaltyInfo execInfo) {
		// Start points are captured once before the fade so every frame lerps from fixed origins
		// rather than from positions already moved.
		Vector2 originPos = execInfo.atkStatus.nowpos2;
		Vector2 leftOriginPos = execInfo.LeftBody.localPosition;
		Vector2 rightOriginPos = execInfo.RightBody.localPosition;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			var height = NikuEase.LerpWave(0f, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
			execInfo.atkBall.SetOffsetPos(Vector2.up * height);
			Vector2 posNow = NikuEase.Lerp((Vector3)originPos, execInfo.atkInitialPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(posNow);
			// Both side bodies move apart by the same moveX and share the attacker's hop height,
			// so all three jump together.
			var moveX = NikuEase.Lerp(0f, PHANTOM_JUMP_MOVE, _t, NikuEase.EASING.Linear);
			execInfo.LeftBody.localPosition = Vector2.left * moveX + leftOriginPos;
			execInfo.LeftBody.script.SetOffsetPos(Vector2.up * height);
			execInfo.RightBody.localPosition = Vector2.right * moveX + rightOriginPos;
			execInfo.RightBody.script.SetOffsetPos(Vector2.up * height);
		}, 0.4f));
	}

	// 終了処理
	private void _DeathPenalty_Cleanup(DeathPenaltyInfo execInfo) {
		execInfo.DestroyEffects();
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(true, execInfo.atkId);
		// The receiver's gauge, effects, shadow, weak point, back fire and rotation are restored
		// only if it survived; a defeated receiver is left as it is.
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			_DispSpChrEffectJump(true, execInfo.rcvId);
			execInfo.rcvBall.SetShadowON();
			if (execInfo.rcvStatus.isLBoss) {
				execInfo.rcvBall._DispBossFire(true);
			}
			execInfo.rcvBall.SetWeakON();
			execInfo.rcvBall.BackFireReStart();
			execInfo.rcvBall.SetOffsetRotZ(0f);
		}
	}

	// セラーマリナのスキル
	//============================================================================ */
	// ターボトルネード
	public void PhaseSPHellWindmill() {
		// Only starts the coroutine; the phase reaches TURNEND when PhaseSPHellWindmillCo
		// finishes.
		StartCoroutine(PhaseSPHellWindmillCo());
	}

	private IEnumerator PhaseSPHellWindmillCo() {
		var execInfo = new HellWindmillInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		StartSP(SP_STARTMODE.MODE1VS1, true);

		// The main effect is parented under the attacker's head transform and the move particles
		// under its base transform; both are destroyed in HellWindmillCleanup.
		execInfo.skillEffect = new SpSkillEffect<HellWindmillEffect>(execInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main);
		execInfo.skillEffect.script.SetChrStatus(execInfo.atkStatus, execInfo.rcvStatus);
		execInfo.moveEffect = new SpSkillEffect<GameObject>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "MovePaticle");
		execInfo.moveEffect.SetActive(false);

		// 弱点判定をする
		execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);

		// カットインが動いている間、キャラクターの表示を消す
		_DispSpChrEffectJump(false, execInfo.atkId, execInfo.rcvId);

		// ライフゲージを隠す
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		// カットイン
		yield return StartCoroutine(StartToEndCutinCo());

		// 攻撃
		yield return StartCoroutine(HellWindmillAttack(execInfo));
		
		// 回転
		yield return StartCoroutine(HellWindmillRolling(execInfo));

		// 結果画面
		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

		// 終了処理
		yield return StartCoroutine(HellWindmillCleanup(execInfo));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private IEnumerator HellWindmillAttack(HellWindmillInfo execInfo) {
		yield return this.WaitForFixedSeconds(0.4f);

		// 必殺のゲージ非表示
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
		// 待機オフ
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.rcvBall.ChgChrIdleOFF();

		yield return this.WaitForFixedSeconds(0.15f);

		// 移動と回転
		Vector3 atkStartPos = execInfo.atkStatus.nowpos;
		// The attacker ends directly under the receiver, lowered by its own height; with the
		// receiver at (100, 200) and sizeH 60 the target is (100, 140), keeping the attacker's z.
		Vector3 atkTargetPos = new Vector3(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y - execInfo.atkStatus.sizeH, atkStartPos.z);
		Vector3 rcvPos = execInfo.rcvStatus.nowpos;
		// If the attacker is left of the receiver both are turned +90, otherwise -90; equal x
		// falls to -90.
		var isRight = execInfo.atkStatus.nowpos.x < execInfo.rcvStatus.nowpos.x;
		var targetAngle = isRight ? 90f : -90f;
		const float height = 10f;
		yield return StartCoroutine(Fade.FloatFade(_t => {
			var atkPos = Fade.Lerp(atkStartPos, atkTargetPos, _t);
			execInfo.atkStatus.setNowPos(atkPos);
			var rcvPosY = Fade.Lerp(0, height, _t);
			// nowpos is assigned directly from the captured rcvPos plus a rise of up to 10, so the
			// receiver is lifted by 10 over the fade.
			execInfo.rcvStatus.nowpos = rcvPos + Vector3.up * rcvPosY;
			execInfo.rcvBall.SetOffsetRotZ(Fade.Lerp(0, targetAngle, _t));
			execInfo.atkBall.SetOffsetRotZ(Fade.Lerp(0, targetAngle, _t));
		}, 0.15f));

		// ちょっと待つ
		yield return this.WaitForFixedSeconds(0.5f);

		// 地味にヒット数は2ヒットある
		for (int i = 0; i < 2; ++i) {
			execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_31);
			_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus, 0.5f, 0.5f);
			G_BoundEffect.SetBoundEx(40.0, 0.3f, false, 15);
			StartCoroutine(execInfo.atkBall.MixerShake(2, 5.0));
			StartCoroutine(execInfo.rcvBall.MixerShake(2, 5.0));
			yield return this.WaitForFixedSeconds(0.6f);
		}

		// 最後のヒット
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
		_SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus, 1f, 1f);
		G_BoundEffect.SetBoundEx(60.0, 0.5f, false, 15);
		StartCoroutine(execInfo.atkBall.MixerShake(2, 5.0));
		StartCoroutine(execInfo.rcvBall.MixerShake(2, 5.0));

		// ダメージを与える
		var skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);
		// The final hit's damage uses the weak-point result taken at the start of the skill.
		var allDamage = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, 10, HIT_COUNT_TYPE.LAST);
		SetHitDmagePos(execInfo.rcvId, G_SklUseID, allDamage, false, false, true);

		yield return this.WaitForFixedSeconds(1f);
	}

	private IEnumerator HellWindmillRolling(HellWindmillInfo execInfo) {
		// The damage animation is hidden here and shown again near the end of this method, after
		// both characters are visible.
		execInfo.rcvLife.HideDamageAnime();

		execInfo.atkBall.SetCommonJumpTo(execInfo.atkStatus.nowpos, 60, 4);
		execInfo.rcvBall.SetCommonJumpTo(execInfo.rcvStatus.nowpos, 60, 4);
		
		yield return this.WaitForFixedSeconds(0.15f);

		execInfo.atkBall.BackFireStop();
		execInfo.atkBall._BossBackFireOff();
		execInfo.moveEffect.SetActive(true);

		{
			// アタッカーを突進させる方向に向ける
			var targetAngle = Vector2Extensions.GetAngle(execInfo.hitVector);
			execInfo.atkStatus.setMoveDir(targetAngle);
			// アタッカーをスパートダッシュ開始時のスピードに更新する
			var startSpeed = RingCashManager.GetCharaBaseSpd(execInfo.atkId, execInfo.atkStatus.isBreakOn);
			execInfo.atkStatus.setMoveSpd(startSpeed);
			
			// アタッカーをダッシュ方向へ向ける
			execInfo.atkBall.SetOffsetRotZ((float)targetAngle + 90f);

			// 残像エフェクトが映るように、本体を見えなくする
			// ※EmissionModule.enabled=FALSEで残像エフェクトを止める前に本体キャラを消してしまうとトレイルが表示されたままになるようだ。勉強になりました
			execInfo.atkBall.SetCharaDispOFF();
			execInfo.rcvBall.SetCharaDispOFF();

			// 突進SPの主役演出
			execInfo.skillEffect.SetActive(true);
			execInfo.skillEffect.script.chrChargeEffectObj.SetActive(true);
		}

		// 残像エフェクトが映るように、残像エフェクトのオブジェクトもこのタイミングでアクティブにする
		yield return YieldInstructionCache.WaitForFixedUpdate;

		StartSP(SP_STARTMODE.MODE1VSALL, false);
		yield return this.WaitForFixedSeconds(1.5f);

		var moveInfo = new SPMovementInfo() {
			ExecInfo = execInfo,
			MovingChrStatus = execInfo.atkStatus,
			IsAffectedByRingFriction = false,
			IsAffectedByStopAbility = false,
			CanGetItem = false,
			CanGetSpBall = false,
			IsDamagedByPunishmentX = false,
			IsComConsidered = false,
			IsAffectedBySlowdownExObject = false,
			IsAffectedByDamageExObject = false,
			isAffectedByBoundExObject = false,
			isAffectedByStopExObject = false,
			isAffectedByKizunaExObject = false,
			isAffectedByWarpExObject = false,
			isAffectedByPlayerDamageExObject = false,
			IsDamagedByRope = false,
			IsImageDirectionChanged = true,
			UsedAttackType = AttackType.Normal
		};
		// The receiver is excluded from the dash's collisions so the attacker does not hit the
		// character it is carrying.
		moveInfo.ignoreChrIdSet.Add(execInfo.rcvId);

		// 動き始める時のバウンド演出
		Beltelio.Singleton<SoundManagerUI>.Instance.PlayLoopSE(SeId.SE_42);
		// The looping SE and endless bound started here are stopped only after _SPMovement
		// returns, so both must stay paired around that call.
		G_BoundEffect.SetBoundEndless(5f);

		// チャージエフェクトを消す、発射エフェクトを出す
		execInfo.skillEffect.script.chrChargeEffectObj.SetActive(false);
		execInfo.skillEffect.script.ShowLaunchEffect();

		// アタッカーを突進させる
		yield return StartCoroutine(_SPMovement(moveInfo));

		// バウンド演出終了
		G_BoundEffect.SetBoundFinish();
		Beltelio.Singleton<SoundManagerUI>.Instance.StopLoopSE();

		// Emission is switched off rather than deactivating the objects, so existing trail
		// particles can fade out during the wait below.
		var particles = execInfo.moveEffect.obj.GetComponentsInChildren<ParticleSystem>();
		particles.ForEach((aParticle) => {
			var emmision = aParticle.emission;
			emmision.enabled = false;
		});

		yield return this.WaitForFixedSeconds(1.5f);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 最後の攻撃に使うものの用意
		execInfo.rcvStatus.nowpos = execInfo.atkStatus.nowpos;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Vector3.up rotated by the attacker's rotation plus 180, meaning opposite its facing; the
		// receiver is thrown 70 units that way.
		var dir = Vector3Extensions.GetZRotated(Vector3.up, execInfo.atkBall.GetOffsetRotZ() + 180f);

		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkStatus.nowpos, 40, 3, 0, 0);
		execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos + (dir * 70f), 200, 1, -90, 3);
		
		yield return this.WaitForFixedSeconds(0.2f);

		// 盛り上げエフェクトを非表示にする
		execInfo.skillEffect.SetActive(false);

		// 見えなくしたキャラ達を見えるようにする
		execInfo.atkBall.SetCharaDispON();
		execInfo.rcvBall.SetCharaDispON();

		// Both balls must report ready before the damage is applied and the effects shown again.
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
		yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		_DispSpChrEffectJump(true, execInfo.atkId, execInfo.rcvId);
		execInfo.rcvLife.ShowDamageAnime();

		// Damage 0 is passed, so the value added here comes from the helper's own status-based
		// result.
		execInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
		// 画面更新
		SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
	}

	private IEnumerator HellWindmillCleanup(HellWindmillInfo execInfo) {
		// 星座ゲージ表示
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		// 待機オン
		execInfo.atkBall.ChgChrIdleON();

		// カメラを元に戻す
		RingCamera.ZoomOUT(0.25f);

		// 誰かを殴ったから時間経過によるエフェクトの表示切り替えが入る、それをとめる
		// それから、誰も動かないはずだけど止める
		G_Ring.ChrList.ForEach((aChrStatus) => {
			// Every character on the ring is stopped, not only the two in the skill.
			aChrStatus.setMoveSpd(0f);
		});
		
		// Only a surviving receiver is returned to idle and waited for; the attacker's return jump
		// is not waited on here.
		if (execInfo.rcvStatus.isEnemyAlive) {
			execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40, 4, 0, 0);
			execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
			yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
		} 
		// アタッカーは戻るタイミングがかぶってるのでここでは待たない

		// SP演出解除
		execInfo.skillEffect.Destroy();
		execInfo.moveEffect.Destroy();

		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	//============================================================================*/
	//テンショ・ジャイノ・ジュツ
	public void BranchPhaseTenshoJizainoZyutsuStart() {
		PhaseTenshoJizainoZyutsuStart();
	}

	//スキルフェイズ必須相当
	public void TenshoJizainoZyutsuSkillArrow(bool _firstFlag) {
		// Passes the flag through to _UpdateArea1 with zero for both remaining arguments.
		_UpdateArea1(_firstFlag, 0, 0);
	}

	private void PhaseTenshoJizainoZyutsuStart() {
		G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
		SetCharaPat(G_SklUseID, DISPPAT.WAIT);

		// StartSP runs before the phase change and the coroutine so the SP gauge appears first.
		StartSP(SP_STARTMODE.MODE1VSALL, false); // 先にSPゲージを出しておきたい
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);


		//作成コルーチンのスタート
		StartCoroutine(PhaseTenshoJizainoZyutsuMain());
	}

	// 天翔の術の本体: ポストへ跳び、火を吹いてリングを油の海に変え、爆発で範囲内の全員にダメージを与える
	private IEnumerator PhaseTenshoJizainoZyutsuMain() {
		// Waiting one fixed update lets the SKLEXECWAIT phase set by the caller take effect before
		// the skill begins.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		TenshoJizainoZyutsuInfo execInfo = new TenshoJizainoZyutsuInfo();
		execInfo.Initialize(G_SklUseID);
		// The targets are fixed here, before any movement, and the same list is used for damage
		// and for restoring idle at the end.
		List<int> hitCharaList = TenshoJizainoZyutsuGetHitCharaList();

		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_DispSpChrEffectJump(false, execInfo.atkId);

		// ポストへ移動
		yield return StartCoroutine(_TenshoJizainoJutsu_MoveToRingPost(execInfo));
		// The scale and offset left by the post jump are reset so the cut-in and fire breath start
		// from a plain pose.
		execInfo.atkBall.SetBodyScale(Vector2.one);
		execInfo.atkBall.SetOffsetPos(Vector2.zero);

		yield return StartCoroutine(StartToEndCutinCo());

		// 水の背景を出し、火を吹きながら油の背景へ切り替える
		execInfo.BG.SetActive(true);
		yield return StartCoroutine(execInfo.BG.script.ShowBG(0.5f));
		// The oil switch is not awaited and lasts 2, the same as the fire breath, so the two run
		// together.
		StartCoroutine(execInfo.BG.script.SwitchToOilBG(2f));
		yield return StartCoroutine(_TenshoJizainoJutsu_Firebreath(execInfo));
		execInfo.Flame.SetActive(false);

		// リング中央で爆発させ、爆発の連鎖が終わるのを待ってからダメージ
		execInfo.ExplosionEffect.localPosition = NIKU.RING_CENTER_POS3;
		execInfo.ExplosionEffect.SetActive(true);
		G_BoundEffect.SetBoundEx(60.0, 0.5f);
		yield return execInfo.ExplosionEffect.script.Explode();
		// Damage is applied between the explosion and its wear-off, so numbers appear while the
		// blast is still on screen.
		execInfo.totalDamage = TenshoJizainoZyutsuGetDamage(execInfo, hitCharaList);
		yield return execInfo.ExplosionEffect.script.WearOff();

		// ポストから元の位置へ戻る
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.SetOffsetRotZ(0f);
		// The attacker jumps back to the position stored in execInfo at initialization.
		execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300f, 2.5f);
		yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

		execInfo.ClearEffect();
		foreach (var chrId in hitCharaList) {
			// Targets defeated by the blast are skipped; survivors go back to WAIT and idle.
			if (isChrAlive(chrId)) {
				SetCharaPat(chrId, DISPPAT.WAIT);
				G_ChrBall[chrId].ChgChrIdleON();
			}
		}
		execInfo.atkBall.ChgChrIdleON();
		_DispSpChrEffectJump(true, execInfo.atkId);
		execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

		yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	//攻撃範囲内に存在するキャラIDをリストにして返す
	private List<int> TenshoJizainoZyutsuGetHitCharaList() {
		// 攻撃対象範囲取得するよ
		List<int> resultChrIdList = new List<int>();
		// Character ids 0 to 19 are checked; matching ones are also switched out of idle as a side
		// effect.
		for (int chrId = 0; chrId < 20; ++chrId) {
			if (isTargetChr(chrId)) {
				resultChrIdList.Add(chrId);
				G_ChrBall[chrId].ChgChrIdleOFF();
			}
		}

		return resultChrIdList;
	}

	//0105ヤンヌルの攻撃ダメージ処理
	private int TenshoJizainoZyutsuGetDamage(TenshoJizainoZyutsuInfo _params, List<int> _hitCharaList) {
		int totalDamage = 0;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		foreach (var chrId in _hitCharaList) {
			var target = G_Ring.ChrList[chrId];

			//ダメージ計算
			var allDamage = (int)GetSkillDmage(chrId);
			// The base skill damage is passed through ACTUAL_SP_UpdateDamageWithAddStatus with -1,
			// and that result is both summed and displayed.
			allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrId, _params.atkId, allDamage, -1, HIT_COUNT_TYPE.LAST);

			totalDamage += allDamage;

			_SetSkillHitEffect(_params.atkId, chrId, target.nowpos, 0.25f, false, false, _params.atkStatus, 1f, 1f);

			// ダメージの画面表示
			SetHitDmagePos(chrId, G_SklUseID, allDamage, false, false, true);
		}

		return totalDamage;
	}

	// SPスキルの共通移動処理を使って天翔の術の１ヒット目の移動処理をするやつ
	private IEnumerator _TenshoJizainoJutsu_MoveToRingPost(TenshoJizainoZyutsuInfo execInfo) {
		var startPos = execInfo.atkStatus.nowpos;
		// The jump is split at the midpoint into two 0.3 fades that share this point as end and
		// start.
		var midPos = (execInfo.RingPostPosition + startPos) / 2;	// 中継地点
		var endPos = execInfo.RingPostPosition;
		var sizeH = execInfo.atkStatus.sizeH;

		// 上半分移動。体を後ろに反らしながらぴゅーん
		// 上に＋100動いて赤点から半身が出る程度にし、下は回転で隠れている、左右反転はdirecitonを考えて決める
		// timelaps 0秒で移動開始
		yield return StartCoroutine(Fade.FloatFade(_t => {
			var posNow = NikuEase.Lerp(startPos, midPos, _t, NikuEase.EASING.Linear);
			execInfo.atkStatus.setNowPos(posNow);
			// HorizontalModifier sets the spin direction; over both phases the rotation goes 0 to
			// -180 to -360 times it, one full turn.
			var offsetRotZ = NikuEase.Lerp(0f, execInfo.HorizontalModifier * -180f, _t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(offsetRotZ);
			// 良い感じの腰あたりで切り取られてる感じにしたいので、resizeもするよ
			var bodyYScale = NikuEase.Lerp(1f, 0.7f, _t*5 - 4f, NikuEase.EASING.QuadOut);
			execInfo.atkBall.SetBodyScale(new Vector2(1f, bodyYScale));
			// The head is lowered by the squashed part of the height; at scale 0.7 with sizeH 100
			// that is 30 down.
			var headOffsetPosDownwards = Vector2.down * (1f - bodyYScale) * sizeH;
			// 浮き上がらせる、前より高度低め
			var baseHeight = NikuEase.LerpWave(0, 100f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0f);
			execInfo.atkBall.SetOffsetPos(Vector2.up * baseHeight + headOffsetPosDownwards);
		}, 0.3f));

		// 半分到達から0.3秒
		yield return StartCoroutine(Fade.FloatFade(_t => {
			// Here _t*5 reaches 1 at _t 0.2, so the body returns to full height in the first fifth
			// of the second half.
			var bodyYScale = NikuEase.Lerp(0.7f, 1f, _t*5, NikuEase.EASING.QuadIn);
			execInfo.atkBall.SetBodyScale(new Vector2(1f, bodyYScale));
			var headOffsetPosDownwards = Vector2.down * (1f - bodyYScale) * sizeH;
			var posNow = NikuEase.Lerp(midPos, endPos, _t, NikuEase.EASING.Linear);
			var baseHeight = NikuEase.LerpWave(0, 300f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1, 0f);
			execInfo.atkStatus.setNowPos(posNow);
			execInfo.atkBall.SetOffsetPos(Vector2.up * baseHeight + headOffsetPosDownwards);
			var offsetRotZ = NikuEase.Lerp(execInfo.HorizontalModifier * -180f, execInfo.HorizontalModifier * -360f, _t, NikuEase.EASING.Linear);
			execInfo.atkBall.SetOffsetRotZ(offsetRotZ);
		}, 0.3f));

	}

	private IEnumerator _TenshoJizainoJutsu_Firebreath(TenshoJizainoZyutsuInfo execInfo) {
		// 左右の判定も考慮する
		var direction = (execInfo.RingPostPosition - NIKU.RING_CENTER_POS3).normalized;
		var angle = Vector2Extensions.GetAngleZ(direction);
		
		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		// Subtracting 90 turns the ball image to line up with the flame angle, as in the sway
		// below.
		execInfo.atkBall.SetOffsetRotZ(angle - 90);
		execInfo.Flame.SetActive(true);
		// 首振り挙動
		yield return StartCoroutine(Fade.FloatFade(_t => {
			// The head sways 30 either side of the angle over 2; with an angle of 45 the flame
			// sweeps from 15 to 75.
			var angleNow = NikuEase.LerpWave(angle - 30f, angle + 30f, _t, NikuEase.EASINGWAVE.LinearWave, 1f, 0.5f);
			execInfo.atkBall.SetOffsetRotZ(angleNow - 90);
		}, 2f));
	}

	// 10 / 超越兵器・ラビラトリンス
	public void PhaseSP_HellSeal() {
		// Only starts HellSealMain as a coroutine.
		StartCoroutine(HellSealMain());
	}
}
