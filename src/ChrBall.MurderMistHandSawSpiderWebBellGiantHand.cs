/*
 * Runs several combo attacks for the battle character identified by G_ObjIndex, plus helpers that
 * set up, aim and fire a shared combo bullet. Each public SetCombo_ method builds a per-run data
 * object, clears CONF_GENERALCOMBOWAIT and starts a coroutine. That coroutine waits, checks that
 * preparation or target lookup succeeded, plays the effect while calling SeqBattle hit checks, and
 * then runs an end routine. The end routines reset the character through SeqBattle (combo flags,
 * WAIT pattern, direction -90, speed 0, status bit 0x800000), turn idle back on, release spawned
 * objects where there are any, and set CONF_READY false. G_MoveWait and the G_AtkCom counters are
 * member state that these routines set, count down or reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ロボットの中心(弾等のエフェクトで使用)
/// </summary>
public partial class ChrBall : UIPartsBase {

	// 乱れ突き用の弾をセットする.
	IEnumerator GroundImpactSetBullet(Action<int> _callback)
	{
		// The bullet is not taken from this call; after one fixed update it is found by type and
		// owner through SerchFreeBullet.
		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int bulletId = -1;
		// Polls for a free COMBOSHARE bullet owned by G_ObjIndex for at most 100 fixed updates;
		// bulletId stays -1 if none appears.
		int i = 100;
		while (i-- > 0) {
			int freeBulletId = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
			if (freeBulletId != -1) {
				bulletId = freeBulletId;
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		if (i <= 0 || bulletId == -1) {
			Debug.LogError("弾の生成ができんなかったか、作った弾が見つからないんや");
		}
		else {
			// A found bullet is stopped before it is handed over; GroundImpactShootBullet later
			// positions and activates it.
			BulletManager.StopBullet(bulletId);
		}
		// The callback always runs and receives -1 on failure, so the caller has to check the id
		// before shooting.
		_callback(bulletId);
	}
	// 乱れ突きでの発射角度.
	float GroundImpactGetBulletAngle(Vector2 _myPos, int _targetId, ref Vector2 _bulletPos)
	{
		// The bullet starts to the right of the character by its height divided by 1.5; for
		// example, sizeH 60 gives an offset of 40 units. The start point is written back through
		// _bulletPos.
		float _w = SeqBattle.GetChrStatus(G_ObjIndex).sizeH / 1.5f;
		_bulletPos = _myPos + Vector2.right * _w;
		if (_targetId != -1) {
			return (float)NikuMath.GetPoint2Ang(_bulletPos, SeqBattle.GetChrStatus(_targetId).nowpos2);
		}
		// With no target (-1), the angle is aimed at the fixed point (0, 85) instead.
		return (float)NikuMath.GetPoint2Ang(_bulletPos, new Vector2(0f, 85f));
	}
	// 乱れ突きでの弾撃ち出し.
	IEnumerator GroundImpactShootBullet(int _bulletId, Vector2 _bulletPos, float _angleZ, float _bulletLength, float _bulletWidth)
	{
		BulletManager.SetBulletPos(_bulletId, _bulletPos);
		BulletManager.SetBulletRot (_bulletId, _angleZ, Bullet.DIRTYPE.NONE, 0);
		// The end point lies _bulletLength away from the start, along _angleZ.
		Vector2 endPos = _bulletPos + NikuMath.GetAng2Vect(_bulletLength, _angleZ);
		BulletManager.Instance.SetBulletActive(_bulletId);
		double _prefabAngleZ = _angleZ;
		if ((_prefabAngleZ += 90) >= 360) _prefabAngleZ %= 360;
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Over 0.15 seconds the bullet moves linearly from start to end, and a hit check using
		// half the bullet width runs on every step, so hits are taken along the whole path.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			(_t) => {
				BulletManager.SetBulletPos(_bulletId, NORVIRIX.Fade.Lerp(_bulletPos, endPos, _t, NORVIRIX.Easing.Linear));
				SeqBattle.CheckComboBulletHit(G_ObjIndex, _bulletId, _bulletWidth / 2, 1f);
			}, 0.15f
		));
		yield return YieldInstructionCache.WaitForFixedUpdate;
		BulletManager.StopBullet(_bulletId);
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}
	// 乱れ突きのコンボを終了する.
	void GroundImpactEndCombo()
	{
		// Follows the same reset order as the other end routines, but unlike
		// _MurderMist_CleanUpSelf it leaves the offset rotation untouched.
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex , NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex , -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex , 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
		SetConf(CONF_STS.CONF_READY, false);
	}
	/// <summary>
	/// マーダーミストを発動する
	/// </summary>
	public void SetCombo_MurderMist()
	{
		// Preparation runs synchronously before the coroutine starts, so a failed prefab load is
		// already recorded in isPreparationOk when the coroutine checks it.
		var execData = new MurderMistExecutionData();
		_MurderMist_Preparation(execData);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_MurderMist(execData));
	}
	IEnumerator _StartCombo_MurderMist(MurderMistExecutionData execData)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// When preparation failed, the combo still holds the character for half a second and then
		// goes through the normal finish path.
		if (!execData.isPreparationOk) {
			yield return this.WaitForFixedSeconds(0.5f);
			_MurderMist_Finish(execData);
			yield break;
		}

		// Turns toward the target, pauses half a second, and blows the mist, which applies hits at
		// the end of the blow. It then waits for the effect's fade before finishing.
		_MurderMist_AttackPosition(execData);
		yield return this.WaitForFixedSeconds(0.5f);
		yield return StartCoroutine(_MurderMist_BlowMist(execData));
		yield return execData.skillBase.Fade();
		_MurderMist_Finish(execData);
	}

	void _MurderMist_Preparation(MurderMistExecutionData execData)
	{
		// Initialize runs first with G_ObjIndex; the animation setup then reads myBall, myStatus
		// and BodyScaleFromDefault from the data.
		execData.Initialize(G_ObjIndex);
		_MurderMist_PrepareAnimation(execData);

		// Resets the movement wait and the combo counters, with G_AtkComIndex starting at 1.
		G_MoveWait = 0;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	void _MurderMist_PrepareAnimation(MurderMistExecutionData execData)
	{
		// A missing prefab or a failed instantiate marks isPreparationOk false and returns early,
		// so the coroutine only runs the finish path.
		execData.skillPrefab = execData.myBall._getComboPrefab();
		if (execData.skillPrefab == null) {
			execData.isPreparationOk = false;
			return;
		}
		execData.skillObject = UnityEngine.Object.Instantiate(execData.skillPrefab) as GameObject;
		if (execData.skillObject == null) {
			execData.isPreparationOk = false;
			return;
		}
		NGUITools.SetLayer(execData.skillObject, execData.myBall.gameObject.layer);
		// Parented under the character base with an identity local transform.
		execData.skillObject.transform.parent = execData.myStatus.chrBall.G_TransChrBase;
		execData.skillObject.transform.Identify();
		// Local scale is the inverse of BodyScaleFromDefault * 0.392; for a body scale of 1 this
		// is 1 / 0.392, about 2.55.
		var thing = 1.0f / (execData.BodyScaleFromDefault * 0.392f);
		execData.skillObject.transform.localScale = Vector3.one * thing;
		// Offset downward by 140 units times the body scale: scale 1 gives (0, -140, 0) and scale
		// 2 gives (0, -280, 0).
		var heightThing = -Vector3.up * 140 * execData.BodyScaleFromDefault;
		execData.skillObject.transform.localPosition = heightThing;
		execData.skillBase = execData.skillObject.GetComponent<Combo_5501>();
		// Effect size follows BlowRadius relative to 280; for example, a radius of 420 gives a
		// scale of 1.5.
		execData.skillBase.SetScale(execData.BlowRadius / 280);
		// Kept hidden until _MurderMist_BlowMist activates it.
		execData.skillObject.SetActive(false);
	}

	void _MurderMist_AttackPosition(MurderMistExecutionData execData)
	{
		// Falls back to the ring center when no shoot target is found (-1); targetPosition is set
		// before AngleToTarget is read below.
		var targetID = SeqBattle.GetShootAttackTarget((Vector2)execData.myStatus.nowpos);
		execData.targetPosition = NIKU.RING_CENTER_POS2;
		if (targetID != -1) {
			execData.targetPosition = SeqBattle.GetChrStatus(targetID).nowpos2;
		}
		SeqBattle.SetCharaPat(execData.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
		execData.myBall.SetOffsetRotZ(execData.AngleToTarget, false);//攻撃対象を向く
	}

	IEnumerator _MurderMist_BlowMist(MurderMistExecutionData execData)
	{
		execData.skillObject.SetActive(true);
		yield return execData.skillBase.Blow();
		// The mist origin sits ahead of the character along DirectionToTarget by 140 * body scale
		// * 0.392, about 54.9 units at scale 1.
		Vector2 poisonMistSourcePos = execData.myStatus.nowpos2 + execData.DirectionToTarget * 140 * execData.BodyScaleFromDefault * 0.392f;
		// Collects enemies in a fan from that origin, with angle AR_BULLET_ANGLE and reach
		// BlowRadius; this check runs once, only after Blow() finishes.
		var hitInfo = SeqBattle.GetAllEnemyInfoInFanShapedArea(execData.myStatus.chrid, poisonMistSourcePos, execData.DirectionToTarget, AR_BULLET_ANGLE, execData.BlowRadius, true, true, false);
		// The distance stored for each hit is measured from the character's own position, not from
		// the mist origin.
		execData.hitInfoList = hitInfo.Select(hi => new SeqBattle.MurderMistHitInfo(hi.RcvStatus, Vector2.Distance(hi.RcvStatus.nowpos2, execData.myStatus.nowpos2))).ToList();
		execData.hitInfoList.ForEach(hi => SeqBattle.Instance._MurderMist_ApplyHit(execData.myStatus, hi));
	}

	void _MurderMist_Finish(MurderMistExecutionData execData)
	{
		// Shared by both the success path and the failure path.
		G_AtkComFrame = 0;
		_MurderMist_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}
	
	void _MurderMist_CleanUp(MurderMistExecutionData execData)
	{
		_MurderMist_CleanUpSelf();
		// Character state is reset before the execution data is cleaned.
		execData.CleanExecutionData();
	}

	void _MurderMist_CleanUpSelf()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		// Also clears the offset rotation that _MurderMist_AttackPosition set toward the target.
		SetOffsetRotZ(0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
	}
	/// <summary>
	/// ハンドソー。
	/// </summary>
	public void SetCombo_HandSaw()
	{
		var execData = new HandSawExecutionData();
		_HandSaw_Preparation(execData);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_HandSaw(execData));
	}
	IEnumerator _StartCombo_HandSaw(HandSawExecutionData execData)
	{
		// The opening wait is AURA_BASE_TIME, after which preparation is checked; a failed
		// preparation then holds 0.7 seconds before finishing.
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
		if (!execData.isPreparationOk) {
			yield return this.WaitForFixedSeconds(0.7f);
			_HandSaw_Finish(execData);
			yield break;
		}

		// Shows the effect with one downward hit check, spins with hit checks, then hides it, with
		// 0.2-second gaps between stages.
		yield return StartCoroutine(_HandSaw_ShowSkillAnimation(execData));
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(_HandSaw_Rotate(execData));
		yield return this.WaitForFixedSeconds(0.2f);
		yield return StartCoroutine(_HandSaw_HideSkillAnimation(execData));
		_HandSaw_Finish(execData);
	}

	void _HandSaw_Preparation(HandSawExecutionData execData)
	{
		execData.Initialize(G_ObjIndex);
		_HandSaw_PrepareAnimation(execData);

		G_MoveWait = 0;
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	void _HandSaw_PrepareAnimation(HandSawExecutionData execData)
	{
		execData.skillPrefab = execData.myBall._getComboPrefab();
		if (execData.skillPrefab == null) {
			execData.isPreparationOk = false;
			return;
		}
		execData.skillObject = UnityEngine.Object.Instantiate(execData.skillPrefab) as GameObject;
		if (execData.skillObject == null) {
			execData.isPreparationOk = false;
			return;
		}
		NGUITools.SetLayer(execData.skillObject, execData.myBall.gameObject.layer);
		execData.skillObject.transform.parent = execData.myStatus.chrBall.G_TransChrBase;
		execData.skillObject.transform.Identify();
		execData.skillBase = execData.skillObject.GetComponent<Combo_5601>();
		// Effect scale is the inverse of BodyScaleFromDefault * 0.392, about 2.55 at body scale 1;
		// the combo rank is passed to the effect as well.
		execData.skillBase.SetScale(1.0f / (execData.BodyScaleFromDefault * 0.392f));
		execData.skillBase.Rank = execData.comboRank;
		execData.skillObject.SetActive(false);
	}

	IEnumerator _HandSaw_ShowSkillAnimation(HandSawExecutionData execData)
	{
		// Back fire and idle are stopped before the attack pose. The 180 rotation matches the
		// value the spin starts from (0 + 180).
		execData.myBall.BackFireStop();
		execData.myBall.ChgChrIdleOFF();
		
		SeqBattle.SetCharaPat(execData.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
		execData.myBall.SetOffsetRotZ(180);
		execData.skillObject.SetActive(true);
		yield return execData.skillBase.Show();
		// One hit check runs along a line pointing straight down from the character, length
		// SpinRadius, once the show animation has finished.
		SeqBattle.Instance._HitCheckAroundLine(execData.myStatus, execData.myStatus.nowpos2, -Vector2.up, execData.SpinRadius, 45);
	}

	IEnumerator _HandSaw_HideSkillAnimation(HandSawExecutionData execData)
	{
		// The rotation is reset to 0 here because _HandSaw_CleanUpSelf does not reset it; the
		// failure path never reaches the rotation steps.
		yield return execData.skillBase.Hide();
		execData.skillObject.SetActive(false);
		SeqBattle.SetCharaPat(execData.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
		execData.myBall.SetOffsetRotZ(0);
		execData.myBall.ChgChrIdleON();
	}

	IEnumerator _HandSaw_Rotate(HandSawExecutionData execData)
	{
		// Over 1.5 seconds the angle eases from 0 to 360 with QuadInOut. Each step rotates the
		// downward vector by that angle, turns the body to angle + 180 and runs a hit check along
		// the rotated line; at _t = 0.5 the angle is 180 and the line points straight up.
		execData.skillBase.StartMovement();
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			float addAngle     = NORVIRIX.Fade.Lerp(0, 360, _t, NORVIRIX.Easing.QuadInOut);
			Vector2 targetPos  = -Vector2.up.GetRotated(addAngle);
			execData.myBall.SetOffsetRotZ(addAngle + 180.0f);
			SeqBattle.Instance._HitCheckAroundLine(execData.myStatus, execData.myStatus.nowpos2, targetPos, execData.SpinRadius, 45);
		}, 1.5f));
	}

	void _HandSaw_Finish(HandSawExecutionData execData)
	{
		G_AtkComFrame = 0;
		_HandSaw_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}
	
	void _HandSaw_CleanUp(HandSawExecutionData execData)
	{
		_HandSaw_CleanUpSelf();
		execData.CleanExecutionData();
	}

	void _HandSaw_CleanUpSelf()
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
	}
	/// <summary>
	/// スパイダーウェブベルを登録する
	/// </summary>
	public void SetCombo_SpiderWebBell()
	{
		ChgChrIdleOFF();
		// The combo rank comes from the params and is stored in G_AtcComLevel, which
		// CreateSpiderEffect later uses to pick the effect scale.
		var param = new SpiderWebBellParams(G_ObjIndex);
		G_AtcComLevel = param.comboRank;
		G_MoveWait = AURA_BASE_TIME;
		StartCoroutine(_StartCombo_SpiderWebBell(param));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	IEnumerator _StartCombo_SpiderWebBell(SpiderWebBellParams _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Counts G_MoveWait down by Time.deltaTime after each fixed update until it is no longer
		// positive.
		while (G_MoveWait > 0.0f) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The effect coroutine is started without being awaited, so this coroutine ends right
		// away.
		StartCoroutine(CreateSpiderEffect(_param));
		yield break;
	}
	void _EndCombo_SpiderWebBell(SpiderWebBellParams _param)
	{
		G_AtkComFrame = 0;
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex , NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex , -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex , 0);
		// The effect reference is cleared and the object destroyed, so both fields end up null.
		_param.EffectScript = null;
		if (_param.EffectObject != null) {
			UnityEngine.Object.Destroy(_param.EffectObject);
			_param.EffectObject = null;
		}
		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
		ChgChrIdleON();
		SetConf(CONF_STS.CONF_READY, false);
	}
	/// <summary>
	/// エフェクトを生成する
	/// </summary>
	/// <returns>The spider effect.</returns>
	/// <param name="_param">Parameter.</param>
	IEnumerator CreateSpiderEffect(SpiderWebBellParams _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		GameObject comboObj = _getComboPrefab();
		// Makes up to 100 attempts, one fixed update apart, to instantiate the combo prefab; it
		// stops as soon as an object exists and has been set up.
		for (int moveWaitCount = 0; moveWaitCount < 100; moveWaitCount++) {
			if (_param.EffectObject == null) {
				if ((_param.EffectObject = UnityEngine.Object.Instantiate(comboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_param.EffectObject != null) {
				_param.EffectObject.transform.parent = GimicManager.Instance.transform;
				// Placed under the gimmick manager at the character's current position, in that
				// parent's local space.
				_param.EffectObject.transform.localPosition = SeqBattle.GetChrStatus(_param.myChrId).nowpos;
				var _sca = 1.0f;
				// Scales by G_AtcComLevel from prefabScaleDic, defaulting to 1 when the level has
				// no entry; z stays 1.
				if (SpiderWebBellConst.prefabScaleDic.ContainsKey(G_AtcComLevel)) _sca = SpiderWebBellConst.prefabScaleDic[G_AtcComLevel];
				_param.EffectObject.transform.localScale           = new Vector3(_sca, _sca, 1.0f);
				_param.EffectObject.transform.localRotation        = Quaternion.identity;
				_param.EffectScript = _param.EffectObject.GetComponent<SpiderWebBell>();
				NGUITools.SetLayer(_param.EffectObject, GimicManager.Instance.transform.gameObject.layer);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			//待機
		}
	}
	/// <summary>
	/// ビックハンド予約する
	/// </summary>
	public void SetCombo_GiantHand()
	{
		var param = new GiantHandParams();
		// Only the delay is set here; the target is chosen after the wait ends.
		G_MoveWait = AURA_BASE_TIME;
		StartCoroutine(_StartCombo_GiantHand(param));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	/// <summary>
	/// コンボを開始する
	/// </summary>
	/// <returns>The i enumerator.</returns>
	/// <param name="_handParams">Hand parameters.</param>
	IEnumerator _StartCombo_GiantHand(GiantHandParams _handParams)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (G_MoveWait > 0.0f) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The target is picked from this character's position after the delay; -1 ends the combo
		// without creating the hand.
		if ((_handParams.targetID = SeqBattle.GetHumanizationRayTarget((Vector2)SeqBattle.GetCharaPosi(G_ObjIndex))) == -1) {
			_EndCombo_GiantHand(_handParams);
			yield break;
		}
		// Creates the hand, moves it onto the target, plays the sound and applies the hit, then
		// waits for the attack animation.
		yield return StartCoroutine(_CreateObject_GiantHand(_handParams));
		yield return StartCoroutine(_MoveAnimation_GiantHand(_handParams));
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);
		// The rank is clamped to 1..4, so a value of 6 becomes 4; the hit is applied only when
		// PowerDownRate has an entry for that rank.
		var comboRank = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) , 1 , 4);
		if (GiantHandConst.PowerDownRate.ContainsKey(comboRank)) {
			SeqBattle.Instance._GiantHandAttackHitCheck(G_ObjIndex, _handParams.targetID, 3, GiantHandConst.PowerDownRate[comboRank]);
		}
		yield return StartCoroutine(_AttackAnimation_GiantHand(_handParams));
		_EndCombo_GiantHand(_handParams);
	}
	/// <summary>
	/// 必要オブジェクトを生成する
	/// </summary>
	/// <returns>The object gianthand.</returns>
	/// <param name="_handParams">Hand parameters.</param>
	IEnumerator _CreateObject_GiantHand(GiantHandParams _handParams)
	{
		GameObject HandPrefab = _getComboPrefab();
		// A null prefab returns with handObject still null, which makes the move and attack steps
		// skip themselves.
		if (HandPrefab == null) {
			yield break;
		}
		// Makes up to 100 attempts one fixed update apart. The object is parented under the
		// overlay effect with an identity local transform and kept inactive until the move starts.
		for (int retryCnt = 0; retryCnt < 100; retryCnt++) {
			if (_handParams.handObject == null) {
				if ((_handParams.handObject = UnityEngine.Object.Instantiate(HandPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_handParams.handObject != null) {
				var handTrans = _handParams.handObject.transform;
				handTrans.parent = OverParticleEffect.Instance.transform;
				handTrans.Identify();
				_handParams.handObject.SetActive(false);
				NGUITools.SetLayer(_handParams.handObject, OverParticleEffect.Instance.transform.gameObject.layer);
				_handParams.handScript = _handParams.handObject.GetComponent<Combo_5801>();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			//待機
		}
	}
	/// <summary>
	/// ハンドを攻撃エフェクトを移動する
	/// </summary>
	/// <returns>The animation gianthand.</returns>
	/// <param name="_handParams">Hand parameters.</param>
	IEnumerator _MoveAnimation_GiantHand(GiantHandParams _handParams)
	{
		// Requires both the object and its Combo_5801 script; if either is missing, nothing is
		// shown.
		if (_handParams.handObject == null || _handParams.handScript == null) {
			yield break;
		}
		var startPos = SeqBattle.GetChrStatus(G_ObjIndex).nowpos;
		var endPos   = SeqBattle.GetChrStatus(_handParams.targetID).nowpos;
		var handTrans = _handParams.handObject.transform;
		handTrans.localPosition = startPos;
		_handParams.handObject.SetActive(true);
		// sideF is true when the target lies to the right, and it is passed to SetupHand.
		bool sideF = (endPos.x > startPos.x);
		_handParams.handScript.SetupHand(sideF);
		var startScale = Vector3.forward;
		// For 0.3 seconds the hand moves linearly toward the target's position, re-read on each
		// step so it tracks a moving target. It grows from scale (0, 0, 1) to (1, 1, 1); at _t =
		// 0.5 it is halfway, with scale (0.5, 0.5, 1).
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			endPos = SeqBattle.GetChrStatus(_handParams.targetID).nowpos;
			handTrans.localPosition = NORVIRIX.Fade.Lerp(startPos, endPos, _t, NORVIRIX.Easing.Linear);
			handTrans.localScale    = NORVIRIX.Fade.Lerp(startScale, Vector3.one, _t, NORVIRIX.Easing.Linear);
		}, 0.3f));
	}
	/// <summary>
	///  アタックエフェクトを攻撃する
	/// </summary>
	/// <returns>The animation gianthand.</returns>
	/// <param name="_handParams">Hand parameters.</param>
	IEnumerator _AttackAnimation_GiantHand(GiantHandParams _handParams)
	{
		if (_handParams.handScript == null) {
			yield break;
		}
		_handParams.handScript.AttackAnimation();
		var timeoutCnt = 0;
		// Waits while the script reports its animation running, capped at about 200 fixed updates.
		while (_handParams.handScript.IsAnimationExec) {
			if (timeoutCnt++ > 200) break;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
	}
	/// <summary>
	/// コンボを終了する
	/// </summary>
	/// <param name="_handParams">Hand parameters.</param>
	void _EndCombo_GiantHand(GiantHandParams _handParams)
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
		ChgChrIdleON();
		// Also covers the no-target path, where handObject was never created.
		if (_handParams.handObject != null) {
			UnityEngine.Object.Destroy(_handParams.handObject);
			_handParams.handObject = null;
		}
		_handParams.handScript = null;
		SetConf(CONF_STS.CONF_READY, false);
	}
	/// <summary>
	/// 各コンボを発動させる
	/// </summary>
	public void SetCombo_WeaponAttack()
	{
		var execData = new WeaponAttackExecutionData();
		// The weapon attack runs through the Crow Beak preparation and coroutine, using a
		// WeaponAttackExecutionData.
		_CrowBeak_Preparation(execData);
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
		StartCoroutine(_StartCombo_CrowBeak(execData));
	}
	
	void _WeaponAttack_AnimPrepWithTarget(CrowBeakExecutionData execData)
	{
		_CrowBeak_AnimPrepWithTarget(execData);
		// After the Crow Beak setup, animation objects on boss targets are raised to the boss's
		// sizeH in local space; other targets keep their setup.
		execData.enemyIndexToAnimationObjectDictionary.ForEach(kvp => {
			var targetStatus = SeqBattle.GetChrStatus(kvp.Key);
			if (!targetStatus.isBoss) return;
			float enemyScale    = RingCashManager.GetCharaSize(kvp.Key);
			Vector3 enemyHeight = Vector3.up * targetStatus.sizeH;
			kvp.Value.gameObject.transform.localPosition = enemyHeight;
		});
	}

	IEnumerator _WeaponAttack_PostExecution(CrowBeakExecutionData execData)
	{
		// After half a second, ClearUp starts on every animation object at once, and the coroutine
		// waits for all of them to finish.
		yield return this.WaitForFixedSeconds(0.5f);
		var coList = new List<Coroutine>();
		execData.enemyIndexToAnimationObjectDictionary.ForEach(kvp => coList.Add(kvp.Value.ClearUp()));
		yield return this.WaitForCoroutineGroup(coList);
	}
	
	/// <summary>
	/// 影法師ボディプレスを発動させる
	/// </summary>
	public void SetCombo_KagehoushiBodyPress()
	{
		ChgChrIdleOFF();
		var param = new KagehoushiBodyPressParams();
		// G_MoveWait again holds the start delay, which _StartCombo_KagehoushiBodyPress counts
		// down.
		G_MoveWait = AURA_BASE_TIME;
		StartCoroutine(_StartCombo_KagehoushiBodyPress(param));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	/// <summary>
	/// コンボを開始する
	/// </summary>
	/// <returns>The i enumerator.</returns>
	/// <param name="param">Parameter.</param>
	IEnumerator _StartCombo_KagehoushiBodyPress(KagehoushiBodyPressParams _param)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (G_MoveWait > 0.0f) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The thunder prefab is fetched before targeting and later passed to the effect creation.
		var thunderEffect = SeqBattle.Instance._GetSpCommonEffectPrefab("MagnetPowerThunder");
		// Asks for up to two targets; a first entry of -1 means there are none and ends the combo.
		if ((_param.targetIDList = SeqBattle.GetKagehoushiTarget(2, (Vector2)SeqBattle.GetCharaPosi(G_ObjIndex)))[0] == -1) {
			_EndCombo_KagehoushiBodyPress(_param);
			yield break;
		}
		// With a single target, that target is added twice so both moves below have an entry; for
		// example, [5] becomes [5, 5].
		if (_param.targetIDList.Count < 2) {
			_param.targetIDList.Add(_param.targetIDList[0]);
		}
		yield return StartCoroutine(CreateKagehoushiBodyPressEffect(_param, thunderEffect));
		var coList = new List<Coroutine>();
		// Starts the two moves 0.12 seconds apart without awaiting each one, then waits for both
		// before ending.
		for (var i = 0; i < 2; i++) {
			coList.Add(StartCoroutine(KagehoushiBodyPressMove(_param, i)));
			yield return this.WaitForFixedSeconds(0.12f);
		}
		yield return this.WaitForCoroutineGroup(coList);
		coList.Clear();
		_EndCombo_KagehoushiBodyPress(_param);
	}
	/// <summary>
	/// コンボを終了する
	/// </summary>
	/// <param name="param">Param.</param>
	void _EndCombo_KagehoushiBodyPress(KagehoushiBodyPressParams _param)
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		// The script and sprite lists are only cleared, while the effect and thunder objects are
		// destroyed before their lists are cleared.
		_param.charaEffectScriptList.Clear();
		_param.charaEffectSpriteList.Clear();
		foreach (var o in _param.charaEffectObjectList) UnityEngine.Object.Destroy(o);
		_param.charaEffectObjectList.Clear();
		_param.thunderEffectSpriteList.Clear();
		foreach (var o in _param.thunderEffectObjectList) UnityEngine.Object.Destroy(o);
		_param.thunderEffectObjectList.Clear();
		SeqBattle.ClrComboUse(G_ObjIndex);
		SeqBattle.ClrCharaStatus(G_ObjIndex, 0x800000);
		ChgChrIdleON();
		SetConf(CONF_STS.CONF_READY, false);
	}
}
