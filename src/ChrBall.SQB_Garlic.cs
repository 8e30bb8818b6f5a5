/*
 * Runs several combo skills for a battle character as Unity coroutines, each begun by a public
 * SetCombo_ method that builds a per-run info object for G_ObjIndex and starts a staged coroutine.
 * Stages run strictly in sequence through yield return StartCoroutine and hand results to one
 * another through fields of that info object, alongside the G_ fields of this class. Setup steps
 * report failure through a bool callback or a return value, and the sequence then jumps straight
 * to the skill's end routine. Each end routine sets the character to the WAIT pattern, direction
 * -90 and speed 0, clears the combo-use flag, turns idle back on and sets CONF_READY.
 */
using Beltelio;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	#region NIKU_GARLIC
	/// <summary>
	/// StartCoroutine runs the coroutine at once up to its first yield, and that first statement is
	/// a yield, so the SetConf below takes effect before any jump step runs.
	/// </summary>
	public void SetCombo_Garlic()
	{
		G_MoveWait = PolaNailAttackRadius;
		ChgChrIdleOFF();

		// The info object is bound to this character's index; its myStatus supplies the drop
		// position once the jump is under way.
		var ri = new GarlicInfo();
		ri.Initialize(G_ObjIndex);

		// ジャンプアウェイ
		StartCoroutine(_StartCombo_Garlic(ri));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	IEnumerator _StartCombo_Garlic(GarlicInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SetCommonJump(2.0f * 30, 4.0f);
		// The short wait lets the jump begin before the sound plays and the item is placed.
		yield return this.WaitForFixedSeconds(0.05f);

		// ニンニクジャンプSE
		SoundManagerUI.Instance.PlaySE(SeId.SE_70);

		// ニンニク固定で出す
		ItemStatus.Instance.RingInItem(NIKU_ENUMS.ITEM_TYPE.NINNIKU_S, execInfo.myStatus.nowpos);

		// The end routine below only runs once this nested wait coroutine has finished.
		yield return StartCoroutine(WaitForConfReady());

		_EndCombo_Garlic(execInfo);
	}

	void _EndCombo_Garlic(GarlicInfo execInfo)
	{
		SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir (G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed (G_ObjIndex, 0);
		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		// 自分を攻撃する状態フラグ降ろし
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);

		// 通常移動に戻す
		SetConf(CONF_STS.CONF_READY, false);		
	}
	#endregion

	#region NIKU_CHEER
	/// <summary>
	/// The coroutine's first statement is a wait, so CONF_GENERALCOMBOWAIT is set before any cheer
	/// step runs.
	/// </summary>
	public void SetCombo_Cheer()
	{
		var ri = new CheerInfo(G_ObjIndex);
		ChgChrIdleOFF();

		StartCoroutine(StartCombo_Cheer(ri));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	IEnumerator StartCombo_Cheer(CheerInfo _execInfo)
	{
		// 演出文章番号の仮算出ミスが起きないように
		// 演出前ディレイ入れる
		yield return this.WaitForFixedSeconds(0.4f);

		// 開始文伝え
		bool createEffectFlg = false;
		// A coroutine cannot return a value, so the lambda writes the setup result into the local
		// flag, which is read only after the nested coroutine has completed.
		yield return StartCoroutine(CheerCreateEffect(_execInfo, _t => createEffectFlg = _t));

		// A failed setup skips the shot but still runs EndCombo_Cheer, so the combo and status
		// flags are restored on both paths.
		if (!createEffectFlg) {
			EndCombo_Cheer(_execInfo);
			yield break;
		}
		
		// 飛ばす
		yield return StartCoroutine(CheerTextShoot(_execInfo));

		EndCombo_Cheer(_execInfo);
	}

	/// <summary>
	/// チアー演出を用意し、弾のセットアップをする。
	/// </summary>
	private IEnumerator CheerCreateEffect(CheerInfo _execInfo, System.Action<bool> _callback)
	{
		// The effect is created under the BulletManager object, and preparation is checked before
		// it is used.
		_execInfo.CheerEffect = new ComboSkillEffect<Cheer>(BulletManager.Instance.gameObject, this);
		if (!_execInfo.CheerEffect.isPreparationOk || _execInfo.CheerEffect.script == null) {
			_callback(false);
			yield break;
		}

		// Requests six bullets into BulletIdSet; the count is checked next because the request can
		// yield fewer.
		yield return StartCoroutine(CommonGetComboBullet(_execInfo, 6));

		// For example, if only four bullets were obtained, 4 < 6 reports false and the caller goes
		// straight to the end routine.
		if (_execInfo.BulletIdSet.Count() < 6) {
			_callback(false);
			yield break;
		}

		_callback(true);
	}

	/// <summary>
	/// 通常コンボとは違い、横に飛ばす
	/// </summary>
	IEnumerator CheerTextShoot(CheerInfo _execInfo)
	{
		// Every bullet gets the same angle from the facing table, so after the loop moveAngle
		// holds that angle; with an empty bullet set it stays 0.
		float moveAngle = 0;

		foreach (var bulletID in _execInfo.BulletIdSet) {
			// 矢印の向きを正面に
			BulletManager.SetBulletRot(bulletID, (float)ChrBall_dash.ArrowAngleTable[_execInfo.myStatus.muki]);
			// 飛んでいく方向
			moveAngle = ChrBall_dash.ArrowAngleTable[_execInfo.myStatus.muki];
		}
		// 移動処理
		yield return StartCoroutine(CheerTextMove(_execInfo, moveAngle));
	}

	/// <summary>
	/// 演出と弾を移動させる
	/// </summary>
	IEnumerator CheerTextMove(CheerInfo _execInfo, float _moveAngle)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// One displacement built from 1500 and the move angle is added to the effect and to every
		// bullet, so they all travel together.
		Vector2 moveDistVec = NikuMath.GetAng2Vect(1500, _moveAngle);

		Vector2 stPos = _execInfo.CheerEffect.localPosition;
		Vector2 edPos = stPos + moveDistVec;

		// Start and end points are captured once before the fade, so each step lerps between fixed
		// points; the list indexes match idList because both come from enumerating BulletIdSet in
		// the same order.
		List<Vector2> bulletStPosList = new List<Vector2>();
		List<Vector2> bulletEdPosList = new List<Vector2>();
		foreach (int bulletID in _execInfo.BulletIdSet) {
			bulletStPosList.Add(BulletManager.GetBulletPos(bulletID));
			bulletEdPosList.Add((BulletManager.GetBulletPos(bulletID) + moveDistVec));
		}

		var idList = _execInfo.BulletIdSet.ToList();
		// The callback receives progress _t over 1.5 seconds; with linear easing the effect is
		// halfway along its path at _t = 0.5.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_execInfo.CheerEffect.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear);

			for (int listnum = 0; listnum < idList.Count; listnum++) {
				int _bulletID = idList[listnum];
				Vector2 movePos = NikuEase.Lerp(bulletStPosList[listnum], bulletEdPosList[listnum], _t, NikuEase.EASING.Linear);
				// Each bullet is moved before its hit check runs, and every check also receives
				// the first id in the list.
				BulletManager.SetBulletPos(_bulletID, movePos);

                // ヒットチェック
				SeqBattle.Instance.CheerTextHitCheck(
                    _execInfo.myChrId,
                    _bulletID,
                    65f,
                    idList[0]);
			}
		}, 1.5f, false));

		// Once the fade has finished, every bullet that was moved is stopped.
		foreach (var _bulletID in idList) {
			BulletManager.StopBullet(_bulletID);
		}
	}

	/// <summary>
	/// チアー終了演出
	/// </summary>
	void EndCombo_Cheer(CheerInfo _execInfo)
	{
		// This runs after both a successful shot and a failed setup, so CheerEffect may be an
		// effect whose preparation did not succeed.
		_execInfo.CheerEffect.SafeDestroy();
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		_execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SetOffsetRotZ(0);
		
		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		ChgChrIdleON();
		// 自分を攻撃する状態フラグ降ろし
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, (ulong)ChrStatus.CHR_USESTS_SPABLON);

		// 通常移動に戻す
		SetConf(CONF_STS.CONF_READY, false);
	}

	#endregion

	#region コンボ : 大洪水
	/// <summary>
	/// 改修後、大洪水
	/// </summary>
	public void SetCombo_AtlantisMist()
	{
		// The data is left uninitialized here; the coroutine calls Initialize before its first
		// yield, so that is done before this method returns.
		var execData = new AtlantisMistExecutionData();
		
		StartCoroutine(_StartCombo_AtlantisMist(execData));
	}

	/// <summary>
	/// 改修後、大洪水_コルーチン
	/// </summary>
	IEnumerator _StartCombo_AtlantisMist(AtlantisMistExecutionData execData)
	{
		// Preparation must run first, because it fills execData, which myBall, effect and Radius
		// are later read from.
		_AtlantisMist_Preparation(execData);

		yield return this.WaitForFixedSeconds(0.1f);

		// よーいドン
		yield return StartCoroutine(_AtlantisMist_Animation(execData));

		_AtlantisMist_Finish(execData);
	}

	/// <summary>
	/// 改修後、大洪水の準備。
	/// </summary>
	private void _AtlantisMist_Preparation(AtlantisMistExecutionData execData)
	{
		// Initialize must run before myBall is used on the next line.
		execData.Initialize(G_ObjIndex);
		execData.myBall.ChgChrIdleOFF();

		// Resets the attack counters; this combo sets G_AtkComIndex to 1.
		G_MoveWait = 0;
		G_AtkComCnt   = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// 改修後、大洪水の演出と範囲ダメージ。
	/// </summary>
	private IEnumerator _AtlantisMist_Animation(AtlantisMistExecutionData execData)
	{
		// The total run is about 0.1 + AURA_BASE_TIME + 0.3 + 0.9 seconds before Finish clears the
		// effects.
		yield return this.WaitForFixedSeconds(AURA_BASE_TIME);

		execData.myBall.BackFireStop();

		// スパークウインドウ
		SoundManagerUI.Instance.PlaySE(SeId.SE_36);

		// The effect is shown 0.3 seconds before the single area-damage call centred on nowpos2
		// with execData.Radius.
		execData.effect.SetActive(true);
		yield return this.WaitForFixedSeconds(0.3f);

		// ぶわー
		SeqBattle.Instance.ComboDamageAreaWithAddStatus(
			execData.myChrId,
			execData.myStatus.nowpos2,
			execData.Radius,
			true,
			SeId.SE_40,
			false
		);

		// This wait keeps the effect on screen until Finish clears it.
		yield return this.WaitForFixedSeconds(0.9f);
	}

	/// <summary>
	/// 改修後、大洪水の後始末。
	/// </summary>
	private void _AtlantisMist_Finish(AtlantisMistExecutionData execData)
	{
		// CONF_READY is set last, after cleanup has cleared the combo flags.
		G_AtkComFrame = 0;
		execData.ClearEffects();

		_AtlantisMist_CleanUp(execData);
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// 改修後、大洪水の終了処理。
	/// </summary>
	private void _AtlantisMist_CleanUp(AtlantisMistExecutionData execData)
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);

		// 待機にして
		SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir (G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed (G_ObjIndex, 0);
		SetOffsetRotZ(0);

		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		// 自分を攻撃する状態フラグ降ろし
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
	}
	#endregion

	#region コンボ : 筋骨土下座

	/// <summary>
	/// 筋骨土下座を実行する。
	/// </summary>
	public void SetCombo_MuscleInferno()
	{
		// Here CONF_GENERALCOMBOWAIT is set before the coroutine starts, and Preparation runs
		// before its first yield.
		var execData = new MuscleInfernoExecutionData();

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine(_StartCombo_MuscleInferno(execData));
	}

	/// <summary>
	/// 筋骨土下座演出開始。
	/// </summary>
	IEnumerator _StartCombo_MuscleInferno(MuscleInfernoExecutionData execData)
	{
		_MuscleInferno_Preparation(execData);

		yield return this.WaitForFixedSeconds(0.1f);

		yield return StartCoroutine(_MuscleInferno_Animation(execData));

		_MuscleInferno_Finish(execData);
	}

	/// <summary>
	/// 筋骨土下座が何かを行う前の処理。
	/// </summary>
	private void _MuscleInferno_Preparation(MuscleInfernoExecutionData execData)
	{
		// Initialize fills the EvilGods list, BlastEffect, myBall and Radius that the animation
		// reads.
		execData.Initialize(G_ObjIndex);

		execData.myBall.ChgChrIdleOFF();

		G_MoveWait = 0.0f;
		G_AtkComCnt   = 0;
		G_AtkComFrame = 0;
		G_AtkComIndex = 1;
	}

	/// <summary>
	/// 土下座最終演出。
	/// ここに召喚された土下座(エビルゴッド)が入っている。
	/// </summary>
	private IEnumerator _MuscleInferno_Animation(MuscleInfernoExecutionData execData)
	{
		float startAngle = 0.0f;
		// Directions are evenly spaced: if the spread were 360 with four gods, they would start at
		// 0, 90, 180 and 270. With no gods the float division gives infinity, but the loop never
		// uses it.
		float angleIncrement = SPREAD_BULLET_ANGLE / execData.EvilGods.Count;

		var crList  = new List<Coroutine>();

		for (int i = 0; i < execData.EvilGods.Count; ++i) {
			// Each god starts 0.05 seconds after the previous one, and all of them run at the same
			// time.
			crList.Add(StartCoroutine(_MuscleInferno_EvilGodAnimation(execData, execData.EvilGods[i], startAngle + angleIncrement * i)));
			yield return this.WaitForFixedSeconds(0.05f);
		}

		// The blast does not begin until every god coroutine in the group has finished.
		yield return this.WaitForCoroutineGroup(crList);

		execData.EvilGods.ForEach(evilGod => {
			evilGod.SafeDestroy();
		});

		// The blast effect is reset and activated, and its alpha is zeroed one fixed update later.
		execData.BlastEffect.script.Init();
		execData.BlastEffect.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		execData.BlastEffect.script.FaceAlpha = 0.0f;

		// This 0.3-second horizontal shake is not awaited, so it runs alongside the blast
		// animation.
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			var rawX = NikuEase.LerpWave(-30.0f, 30.0f, _t,
										 NikuEase.EASINGWAVE.QuadOutInWave,
										 5.0f,
										 (1.0f - Mathf.Sqrt(0.5f)) / 2.0f);

			execData.myBall.SetOffsetPos(Vector2.right * rawX);
		}, 0.3f));

		// Area damage is applied from the blast animation's callback rather than at a fixed delay.
		yield return execData.BlastEffect.script.PlayBlastAnimation(() => {
			SeqBattle.Instance.ComboDamageAreaWithAddStatus(
				execData.myChrId,
				execData.myStatus.nowpos2,
				execData.Radius,
				true,
				SeId.SE_40,
				true
			);
		});

		execData.BlastEffect.SafeDestroy();
	}

	/// <summary>
	/// 土下座1体分の演出。
	/// 自分の周りをぐるぐるします。
	/// </summary>
	private IEnumerator _MuscleInferno_EvilGodAnimation(MuscleInfernoExecutionData execData, ComboSkillEffect<EvilGodPossession> evilGod, float directionAngle)
	{
		// The centre is captured once when the god starts, so it circles where the character stood
		// at that moment.
		var myPos   = execData.myStatus.nowpos2;
		var startX  = 800.0f;

		evilGod.script.Init();
		// The god is placed at (800, 0) until the first fade step moves it onto its path.
		evilGod.localPosition = Vector2.right * startX;
		evilGod.SetActive(true);

		yield return YieldInstructionCache.WaitForFixedUpdate;

		evilGod.script.FaceAlpha = 1.0f;
		evilGod.script.ShowTrail(true);

		// この土下座が当てて、まだ範囲内にいる相手
		var hitTargets = new HashSet<int>();

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// QuartOut makes the approach fast at first and slow at the end; for example, at
			// internalT 0.5 rawX is 400 of the starting 800.
			var internalT = NikuEase.Lerp(0.0f, 1.0f, _t, NikuEase.EASING.QuartOut);

			var rawX = NikuEase.Lerp(startX, 0.0f, internalT, NikuEase.EASING.Linear);
			var rawY = NikuEase.LerpWave(-35.0f, 35.0f, internalT, NikuEase.EASING.QuadInOut, NikuEase.EASING.QuadInOut, 5.0f, Mathf.Sqrt(0.5f));
			// The local (rawX, rawY) path is rotated by this god's direction angle, so each god
			// closes in on the centre from its own side.
			var hitPos = myPos + new Vector2(rawX, rawY).GetRotated(directionAngle);

			evilGod.localPosition = hitPos;

			// The check runs on every step with this god's own hitTargets set.
			_MuscleInferno_HitCheck(execData, hitPos, hitTargets);
		}, 0.7f));

		// After the approach, the god fades from alpha 1 to 0 over 0.4 seconds, and its trail is
		// hidden once the fade ends.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			evilGod.script.FaceAlpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadIn);
		}, 0.4f));

		evilGod.script.ShowTrail(false);
	}

	/// <summary>
	/// 土下座1体分のヒットチェック。hitTargets はその土下座が当てた相手。
	/// </summary>
	private void _MuscleInferno_HitCheck(MuscleInfernoExecutionData execData, Vector2 hitPos, HashSet<int> hitTargets)
	{
		var ringStatus = SeqBattle.Instance.RingStatus;

		// Every character in the ring is checked on every step of every god.
		ringStatus.ChrList.ForEach(checkStatus => {
			var checkID = checkStatus.chrid;

			if (checkID == execData.myChrId) {
				return;
			}

			if (!checkStatus.isTargetChr()) {
				return;
			}

			// Pairs for which chkHit reports a hit are skipped before the distance test.
			if (HitManager.chkHit(execData.myChrId, checkID)) {
				return;
			}

			var dist = Vector2.Distance(checkStatus.nowpos, hitPos);

			// A hit counts when the distance minus the target's sizeH is within ProjectileSize:
			// for example, a distance of 100 with sizeH 40 and ProjectileSize 60 gives 60 <= 60,
			// which is a hit.
			if ((dist - checkStatus.sizeH) <= execData.ProjectileSize) {
				SeqBattle.Instance._MuscleInferno_ApplyHit(execData.myStatus, checkStatus, hitPos);
				// The mark is keyed by the attacking character and the target, not by the
				// individual god.
				HitManager.setHit(execData.myChrId, checkID, hitPos);
				hitTargets.Add(checkID);
			}
			else if (hitTargets.Remove(checkID)) {
				// Clearing the mark once the target is out of range of the god that hit it lets the
				// same god, or the next one, hit that target again later.
				HitManager.clrHit(execData.myChrId, checkID);
			}
		});
	}

	/// <summary>
	/// 筋骨土下座の終了時の処理。
	/// </summary>
	private void _MuscleInferno_Finish(MuscleInfernoExecutionData execData)
	{
		// The sequence is the same as Atlantis Mist: the frame is reset, cleanup clears the flags,
		// and CONF_READY is set last.
		G_AtkComFrame = 0;

		_MuscleInferno_CleanUp(execData);

		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// 筋骨土下座の残骸。
	/// </summary>
	private void _MuscleInferno_CleanUp(MuscleInfernoExecutionData execData)
	{
		SeqBattle.ClrComboAtack(G_ObjIndex);

		// 待機にして
		SeqBattle.SetCharaPat (G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir (G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed (G_ObjIndex, 0);
		SetOffsetRotZ(0);

		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();
		// 自分を攻撃する状態フラグ降ろし
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
	}
	#endregion

	#region NIKU_SUICIDEDROP
	/// <summary>
	/// 玉ねぎスイサイドドロップを実行する。
	/// </summary>
	public void SetCombo_SuicideDrop()
	{
		// Setup is checked inside the coroutine; the flag is set before its first statement, a
		// yield, completes.
		var ri = new SuicideDropInfo(G_ObjIndex);
		ChgChrIdleOFF();

		// ジャンプアウェイ
		StartCoroutine(StartCombo_SuicideDrop(ri));
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	/// <summary>
	/// 玉ねぎスイサイドドロップ演出開始。
	/// </summary>
	IEnumerator StartCombo_SuicideDrop(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 演出に必要なものを用意する
		bool createEffectFlg = false;
		yield return StartCoroutine(SuicideDropCreateEffect(_execInfo, _t => createEffectFlg = _t));

		// 用意できなかったら中止する
		if (!createEffectFlg) {
			// A failed setup waits 1.2 seconds before the end routine restores the character.
			yield return this.WaitForFixedSeconds(1.2f);
			EndCombo_SuicideDrop(_execInfo);
			yield break;
		}

		// 最寄りのポストに飛び移る
		yield return StartCoroutine(SuicideDropJumpToPost(_execInfo));

		// ターゲット決める
		yield return StartCoroutine(SuicideDropDecideTarget(_execInfo));

		// ターゲットに飛びかかる
		yield return StartCoroutine(SuicideDropAttackToTarget(_execInfo));

		// ターゲット攻撃後、クラックを出す
		yield return StartCoroutine(SuicideDropDispCrack(_execInfo));

		// 元に戻る
		yield return StartCoroutine(CuicideDropAtkReturnJump(_execInfo));
		EndCombo_SuicideDrop(_execInfo);
	}

	/// <summary>
	/// クラック演出と弾を用意する。
	/// </summary>
	private IEnumerator SuicideDropCreateEffect(SuicideDropInfo _execInfo, System.Action<bool> _callback)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 使うオブジェクトを指定
		GameObject ringObject = SeqBattle.Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject;

		// クラック演出作成
		_execInfo.CrackEffect = new ComboSkillEffect<GameObject>(ringObject, this);
		// Without a prepared crack effect, the combo is cancelled before any bullets are
		// requested.
		if (!_execInfo.CrackEffect.isPreparationOk) {
			_callback(false);
			yield break;
		}

		// 弾未取得の場合、取得
		yield return StartCoroutine(CommonGetComboBullet(_execInfo, 2));

		// Two bullets are required; with fewer, the combo is cancelled.
		if (_execInfo.BulletIdSet.Count() < 2) {
			_callback(false);
			yield break;
		}

		_callback(true);
	}
	
	/// <summary>
	/// 最寄りのポストへ飛び移る。
	/// </summary>
	IEnumerator SuicideDropJumpToPost(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The status position moves in a straight line to the nearest post over 0.3 seconds, while
		// the display offset rises and falls by up to 160 units.
		Vector3 targetPostPos = NikuMath.GetNearestPostPos(_execInfo.myPos);
		Vector3 stPos = _execInfo.myPos;
		Vector2 edOffsetPos = Vector2.up * 160;

		// 飛びあがって
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, targetPostPos, _t, NikuEase.EASING.Linear), false);
			SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1));
		}, 0.3f));

		// 待機
		yield return this.WaitForFixedSeconds(0.2f);
	}

	/// <summary>
	/// ターゲット決める。
	/// </summary>
	IEnumerator SuicideDropDecideTarget(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ターゲットとなる相手の決定
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();


		// ターゲット対象への角度を計算
		_execInfo.CrackAngle = NikuMath.ModRotValF(NikuMath.GetPoint2AngF(_execInfo.myPos, _execInfo.TargetPos), 1);

		// カーソルを大きい方から出す
		_execInfo.TargetCursor = TargetAimManager.GetIdleObj(_execInfo.myChrId);
		// With no idle cursor, this step does no animation and takes only a single fixed update.
		if(_execInfo.TargetCursor != null){
			// 出現
			_execInfo.TargetCursor.ManualActive();
			_execInfo.TargetCursor.transform.localPosition = _execInfo.myPos;

			Vector3 stPos = _execInfo.myPos;
			Vector3 edPos = _execInfo.TargetPos;
			yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
				_execInfo.TargetCursor.transform.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadOut);
			}, 0.4f, false));
		}
	}

	/// <summary>
	/// ターゲットに向けて攻撃する。
	/// </summary>
	IEnumerator SuicideDropAttackToTarget(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// HIGH PRI stays set through the attack and is cleared at the end of the return jump.
		_execInfo.myStatus.setStatusFlag((ulong)ChrStatus.CHR_USESTS_HIGHPRI);
		// The spin runs 0 to -180 when the target is at or to the right, for example from x 100
		// toward x 300, and 0 to 180 otherwise.
		float edAngle = _execInfo.myPos.x <= _execInfo.TargetPos.x ? -180.0f : 180.0f;

		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.TargetPos;
		Vector2 edOffsetPos = Vector2.up * 400;

		// 突撃
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			// Because the end point is re-read on each step, the dash follows a target that moves
			// during these 0.3 seconds.
			edPos = _execInfo.TargetPos;	// 移動時に狙いが動く可能性があるので随時更新

			// 相手のところに攻撃
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadOut), false);
			SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1));
			SetOffsetRotZ(NikuEase.Lerp(0, edAngle, _t));
		}, 0.3f));

		// カーソルを小さくして表示を消す
		if (_execInfo.TargetCursor != null && _execInfo.TargetCursor.IsActive) {
			_execInfo.TargetCursor.Stop();
		}

		// ヒットチェック
		if (_execInfo.TargetId != -1) {
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			SeqBattle.Instance.ComboSuicideDropUpdateDamage(_execInfo.myStatus, targetStatus);
		}
	}

	/// <summary>
	/// 本体振動: _duration 秒のあいだ、表示位置を _pos を中心に x は _freqX 回、y は _freqY 回ゆらす。
	/// 振れ幅は経過率 (0..1) から _amplitude で決め、最後は _pos に戻す (ステータスの座標は変えない)
	/// </summary>
	public void vibeCharaPostDuration(Vector3 _pos, System.Func<float, float> _amplitude, float _freqX, float _freqY, float _duration)
	{
		StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			float amp = _amplitude(_t);
			// With the drop's amplitude of 300*(1-t), at t = 0.5 the amplitude is 150, x is
			// sin(3.25π)*150, about -106, and y is sin(2π)*150, which is 0.
			Vector3 offset = new Vector3(Mathf.Sin(_t * _freqX * 2f * Mathf.PI), Mathf.Sin(_t * _freqY * 2f * Mathf.PI), 0f) * amp;
			// On the final step the offset is dropped, so the position ends exactly at _pos
			// whatever the frequencies and amplitude function are.
			SetPos(_t < 1f ? _pos + offset : _pos);
		}, _duration));
	}

	/// <summary>
	/// 玉ねぎスイサイドドロップ攻撃による
	/// クラック演出。
	/// </summary>
	IEnumerator SuicideDropDispCrack(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The crack is rotated toward the target and placed at the target's position before it is
		// shown.
		_execInfo.CrackEffect.localRotationAngle = _execInfo.CrackAngle;
		_execInfo.CrackEffect.localPosition = _execInfo.TargetPos;
		_execInfo.CrackEffect.SetActive(true);
		_execInfo.CrackEffect.SafePlayAnimation(0.25f, 0);

		// 本体振動
		_execInfo.myBall.vibeCharaPostDuration(_execInfo.TargetPos, 
			(_t => { return 300 * (1 - _t); }),
			3.25f,
			2.00f, 
			0.4f);

		// This 0.35-second wait is shorter than the 0.4-second vibration, which is not awaited and
		// so overlaps the start of the return jump.
		yield return this.WaitForFixedSeconds(0.35f);
	}

	/// <summary>
	/// 元の位置に戻る
	/// </summary>
	IEnumerator CuicideDropAtkReturnJump(SuicideDropInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The spin starts at -180 when the start point is at or left of the current x, otherwise
		// at 180, and unwinds to 0.
		bool returnRotLeftFlg = _execInfo.initialPos.x <= _execInfo.myPos.x ? true : false;
		float stAngle = returnRotLeftFlg ? -180.0f : 180.0f;

		Vector3 stPos = _execInfo.myPos;
		Vector3 edPos = _execInfo.initialPos;
		Vector2 edOffsetPos = Vector2.up * 200;

		// クラックスプライトを取得
		UISprite crackSprite = _execInfo.CrackEffect.transform.GetComponentInChildren<UISprite>();

		// 戻る
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			SetOffsetRotZ(NikuEase.Lerp(stAngle, 0, _t));
			SetOffsetPos(NikuEase.LerpWave(Vector2.zero, edOffsetPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1));

			// クラックの表示を消す
			if (crackSprite != null) {
				crackSprite.alpha = NikuEase.Lerp(1, 0, _t);
			}
		}, 0.15f));
		// Clears the HIGH PRI flag that was set at the start of the attack step.
		_execInfo.myStatus.clrStatusFlag((ulong)ChrStatus.CHR_USESTS_HIGHPRI);
	}

	/// <summary>
	/// 玉ねぎスイサイドドロップの終了処理
	/// </summary>
	void EndCombo_SuicideDrop(SuicideDropInfo _execInfo)
	{
		// Runs after both a completed drop and a failed setup.
		_execInfo.CrackEffect.SafeDestroy();
		SeqBattle.ClrComboAtack(_execInfo.myChrId);
		_execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

		SeqBattle.SetCharaDir(_execInfo.myChrId, -90);
		SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
		SetOffsetRotZ(0);

		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(_execInfo.myChrId);
		ChgChrIdleON();
		// 自分を攻撃する状態フラグ降ろし
		SeqBattle.ClrCharaStatus(_execInfo.myChrId, (ulong)ChrStatus.CHR_USESTS_SPABLON);

		// 通常移動に戻す
		SetConf(CONF_STS.CONF_READY, false);
	}
	#endregion

	#region NIKU_PIPECHAIRSTRIKE
	/// <summary>
	/// 物干し竿と椅子を構えて対象へ滑空する。
	/// </summary>
	public void SetCombo_PipeChairStrike()
	{
		// The target is chosen here; a result of -1 is rejected later in ResourceSetup.
		var execInfo = new PipeChairStrikeInfo(G_ObjIndex, SeqBattle.GetHomingAttackTarget());

		_PipeChairStrike_Preparation(execInfo);

		// 共通コルーチン
		StartCoroutine(_PipeChairStrike_StartCombo(execInfo));
	}

	/// <summary>
	/// 物干し竿と椅子を構えて対象へ滑空する。
	/// </summary>
	IEnumerator _PipeChairStrike_StartCombo(PipeChairStrikeInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// On a failed setup, Unity runs the yielded IEnumerator as a nested coroutine, so the
		// forced end waits 1.2 seconds before cleanup.
		if (!_PipeChairStrike_ResourceSetup(execInfo)) {
			yield return _PipeChairStrike_ForceEndCombo(execInfo);
			yield break;
		}

		yield return StartCoroutine(_PipeChairStrike_Ready(execInfo));

		yield return StartCoroutine(_PipeChairStrike_Attack(execInfo));

		yield return StartCoroutine(_PipeChairStrike_Return(execInfo));

		_PipeChairStrike_EndCombo(execInfo);
	}

	/// <summary>
	/// 物干し竿と椅子を構えてd．r．u．n．
	/// 滑走の準備。
	/// </summary>
	private void _PipeChairStrike_Preparation(PipeChairStrikeInfo execInfo)
	{
		G_MoveWait    = 0.0f;
		G_AtkComCnt   = 0;
		G_AtkComFrame = 0;
		// Unlike the other combos, G_AtkComIndex is reset to 0 here; HIGH PRI is set before the
		// coroutine starts.
		G_AtkComIndex = 0;

		execInfo.myStatus.setStatusFlag((ulong)ChrStatus.CHR_USESTS_HIGHPRI);

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	private bool _PipeChairStrike_ResourceSetup(PipeChairStrikeInfo _execInfo)
	{
		// ターゲットがいなければ中止
		if (_execInfo.TargetId == -1) {
			return false;
		}

		// The combo-attack state is cleared only after a target has been confirmed.
		SeqBattle.ClrComboAtack(G_ObjIndex);

		// 物干し竿＆椅子セットをParticleEffectから召喚する。
		_execInfo.PipeChairObject = new ComboSkillEffect<PipeChairStrikeEffect>(ParticleEffect.Instance.gameObject, this);
		if (!_execInfo.PipeChairObject.isPreparationOk) {
			return false;
		}

		if (_execInfo.PipeChairObject.script == null) {
			return false;
		}

		// The effect is scaled to the character's chrScale before it is shown.
		_execInfo.PipeChairObject.script.Setup(_execInfo.myStatus.chrScale);

		return true;
	}

	private IEnumerator _PipeChairStrike_ForceEndCombo(PipeChairStrikeInfo _execInfo)
	{
		yield return this.WaitForFixedSeconds(1.2f);

		_PipeChairStrike_EndCombo(_execInfo);
	}

	/// <summary>
	/// 物干し竿と椅子を構えてd．r．u．n．
	/// 滑走が終了したので後片付け。
	/// </summary>
	private void _PipeChairStrike_EndCombo(PipeChairStrikeInfo _execInfo)
	{
		// 基盤に仕込む前から置いてあるからクリーンアップするときにぶっ壊す。
		_execInfo.PipeChairObject.SafeDestroy();

		// 待機にして
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);

		// コンボ使用中フラグOFF
		SeqBattle.ClrComboUse(G_ObjIndex);
		ChgChrIdleON();

		// 自分を攻撃する状態フラグ降ろし
		_execInfo.myStatus.clrStatusFlag((ulong)ChrStatus.CHR_USESTS_SPABLON);
		// HIGH PRI, set in Preparation, is cleared here on both the normal path and the forced-end
		// path.
		_execInfo.myStatus.clrStatusFlag((ulong)ChrStatus.CHR_USESTS_HIGHPRI);

		// 通常移動に戻す
		SetConf(CONF_STS.CONF_READY, false);
	}

	/// <summary>
	/// 物干し竿と椅子を構えてd．r．u．n．
	/// 攻撃準備。
	/// ターゲットのいる場所に移動し始める。
	/// </summary>
	IEnumerator _PipeChairStrike_Ready(PipeChairStrikeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The start point is fixed, but the target position plus StandOffset is re-read on each
		// step of the 0.2-second move.
		var _stpos = _execInfo.myStatus.nowpos;

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
			_execInfo.myStatus.setNowPos(NikuEase.Lerp(_stpos, _execInfo.TargetPos + _execInfo.StandOffset, _t, NikuEase.EASING.Linear), false);
		}, 0.2f));
	}

	/// <summary>
	/// 物干し竿と椅子を構えてd．r．u．n．
	/// 物干し竿と椅子を楽しそうにぶんぶん振り回す。
	/// </summary>
	IEnumerator _PipeChairStrike_Attack(PipeChairStrikeInfo _execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 物干し竿演出オン
		_execInfo.PipeChairObject.SetActive(true);

		// 物干し竿をぶんぶん回す
		for (int i = 0; i < 4; ++i) {
			// Four swings alternate direction, passing true for i = 0 and 2; with the waits, the
			// step takes about 4 × (0.2 + 0.15) + 0.25 = 1.65 seconds.
			yield return StartCoroutine(_PipeChairStrike_SwingAttack(_execInfo, 0.2f, i % 2 == 0));

			// The vibration is not awaited; only the fixed 0.15-second wait separates the swings.
			StartCoroutine(_execInfo.myBall.SetCharaVibeTime(DH_SCA_1STDOWN, 0.1f));
			yield return this.WaitForFixedSeconds(0.15f);
		}

		yield return this.WaitForFixedSeconds(0.25f);

		// 物干し竿演出オフ
		_execInfo.PipeChairObject.SetActive(false);
	}
	#endregion
}
