/*
 * Runs the scythe special against every character in G_SkillHitIdList that passes isTargetChr.
 * Preparation builds all the effects and lists, then the coroutine runs these steps in order: the
 * harvest sweep, the cut-in, the drop back down, the crop, the finish, the damage-rate display,
 * and the cleanup followed by TURNEND. The sweep circles the ring center and collects targets into
 * collectedStatusList; MoveAround drags them along with the attacker, and the throw and drop steps
 * move them afterwards. The slash callbacks add into idToDamageDict, and the crop displays those
 * totals. With an empty target list only the cleanup and TURNEND run.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Holoville.HOTween;

using NORVIRIX;
using static NIKU_ENUMS;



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

	/// <summary>
	/// SKLEXECWAIT is set after preparation and before the coroutine first runs.
	/// </summary>
	void _PhaseSP_SkullHarvester_Start()
	{
		// 情報格納クラスの作成とSPユーザーIDの登録
		SkullHarvesterInfo execInfo = new SkullHarvesterInfo();

		// 処理前の初期化
		_SkullHarvester_Preparation(execInfo);

		// SPの実行フェーズ
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);

		// SP実行ルーティン
		this.StartCoroutine(_PhaseSP_SkullHarvester(execInfo));
	}

	IEnumerator _PhaseSP_SkullHarvester(SkullHarvesterInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// Skipping the whole sequence when there are no targets also keeps the harvest from
		// indexing an empty list.
		if (execInfo.skillHitIdList.Count > 0)  { 
			yield return this.WaitForFixedSeconds(0.3f);
			// SP実行本体
			yield return this.StartCoroutine(_SkullHarvester_Harvest(execInfo));

			// カットイン発動
			yield return this.StartCoroutine(StartToEndCutinCo(null, null, null));

			// The cut-in plays while the collected characters are still off-screen above the ring;
			// this step drops them back down.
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

	void _SkullHarvester_Preparation(SkullHarvesterInfo execInfo)
	{
		// Initialize receives the skill user id; every later step reads atkStatus, atkBall and the
		// ids from this info object.
		execInfo.Initialize(G_SklUseID);

		execInfo.skillEfc = new SpSkillEffect<SkullHarvesterReaper>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
		execInfo.skillEfc.script.User = execInfo.atkStatus;

		execInfo.whiteOutEff = new SpSkillEffect<ColorObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "WhiteOut");
		execInfo.whiteOutEff.script.alpha = 0f;

		execInfo.slashEff = new SpSkillEffect<SkullHarvesterRandomSlash>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Slash");

		execInfo.bloodRainEffect = new SpSkillEffect<ParticleSystemAdapter>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "BloodRain");

		// Only characters that still pass isTargetChr are kept. The three lists built here stay in
		// the same order.
		execInfo.skillHitIdList = G_SkillHitIdList.FindAll(aId => GetChrStatus(aId).isTargetChr());
		// Each target's damage total starts at 0. Every id must appear only once, because
		// Dictionary.Add throws on a repeated key.
		execInfo.skillHitIdList.ForEach(id => execInfo.idToDamageDict.Add(id, 0));

		execInfo.skillHitStatusList = execInfo.skillHitIdList.Select(_id => G_Ring.ChrList[_id]).ToList();

		TargetAimManager.StopAll();
		// Creates one blood effect per target, turned 180 degrees about Z. The loop variable is
		// needed only for the count.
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
	/// The leading fixed-step wait is the only difference from calling HarvestOne directly.
	/// </summary>
	IEnumerator _SkullHarvester_HarvestFirst(SkullHarvesterInfo execInfo, SkullHarvesterChrStatusWrapper firstTarget, bool isCW)
	{
		yield return new WaitForFixedUpdate();
		yield return _SkullHarvester_HarvestOne(execInfo, firstTarget, isCW);
	}

	IEnumerator _SkullHarvester_HarvestAllLeft(SkullHarvesterInfo execInfo, List<SkullHarvesterChrStatusWrapper> theRestOfTargets, bool isCW)
	{
		yield return new WaitForFixedUpdate();
		foreach (var target in theRestOfTargets) {
			yield return _SkullHarvester_HarvestOne(execInfo, target, isCW);
		}
	}

	/// <summary>
	/// 鎌を構え、リング中心から遠い敵から順に円を描いて刈り取り、最後に全員を中央へ放り上げる。
	/// The sweep runs clockwise when the first target lies 180 degrees or more ahead
	/// counter-clockwise of the attacker.
	/// </summary>
	IEnumerator _SkullHarvester_Harvest(SkullHarvesterInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var chrStatusWrappers = execInfo.skillHitStatusList
			.Select(_cs => new SkullHarvesterChrStatusWrapper { chrStatus = _cs })
			.ToList();
		foreach (var wrapper in chrStatusWrappers) {
			// Stores each target's distance from the ring center; the targets are ordered by this
			// distance below.
			wrapper.range = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, wrapper.chrStatus.nowpos2);
		}

		// 中心から一番遠い敵が最初の目標
		chrStatusWrappers = chrStatusWrappers.OrderByDescending(_wr => _wr.range).ToList();
		// The farthest target is always first. This index is valid because the caller ran only
		// with at least one target.
		var target = chrStatusWrappers[0];

		float targetAngle = _SkullHarvester_AngleAroundCenter(target.chrStatus.nowpos2);
		float atkerAngle  = _SkullHarvester_AngleAroundCenter(execInfo.atkStatus.nowpos2);
		float angleDiff   = targetAngle - atkerAngle;
		// Adding SD_ROT_RETURNJUMP to a negative difference keeps it between 0 and 360. For
		// example, a target at 200 and an attacker at 10 give 190, so the sweep is clockwise. A
		// target at 30 and an attacker at 300 give -270 + 360 = 90, so the sweep is
		// counter-clockwise.
		angleDiff += angleDiff < 0 ? SD_ROT_RETURNJUMP : 0f;
		bool isCW = angleDiff >= 180f;

		// The first target is removed here so that only the remaining targets are ordered.
		chrStatusWrappers.Remove(target);
		foreach (var wrapper in chrStatusWrappers) {
			float angle = _SkullHarvester_AngleAroundCenter(wrapper.chrStatus.nowpos2);
			// 刈り取りの進む向きに最初の目標から測った角度
			wrapper.angle = isCW ? targetAngle - angle : angle - targetAngle;
			wrapper.angle += wrapper.angle < 0 ? SD_ROT_RETURNJUMP : 0f;
		}
		// Distance is the main key, so angle only decides the order between targets at exactly the
		// same distance.
		chrStatusWrappers = chrStatusWrappers.OrderByDescending(_wr => _wr.range).ThenBy(_wr => _wr.angle).ToList();

		// 描画順の更新を止めて1フレーム待ってから鎌を出す
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;

		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		// The attacker is hidden while the scythe effect is shown at its position.
		execInfo.atkBall.SetCharaDispOFF();

		execInfo.skillEfc.SetActive(true);
		execInfo.skillEfc.localPosition = execInfo.AtkPos;
		execInfo.skillEfc.script.ChangeMiniCharaRenderQueue();

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		// EquipScythe is yielded directly, so its iterator runs to the end before SE_159 plays.
		yield return execInfo.skillEfc.script.EquipScythe();

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f);
		yield return this.WaitForFixedSeconds(0.5f);

		// Follow is called before the sweeps move the attacker. StopFollow in ThrowToMiddle undoes
		// it.
		execInfo.skillEfc.script.Follow();

		// Targets are harvested one at a time, so each sweep starts from where the previous one
		// ended.
		yield return this.StartCoroutine(_SkullHarvester_HarvestFirst(execInfo, target, isCW));
		yield return this.StartCoroutine(_SkullHarvester_HarvestAllLeft(execInfo, chrStatusWrappers, isCW));

		yield return this.WaitForFixedSeconds(0.1f);
		yield return this.StartCoroutine(_SkullHarvester_ThrowToMiddle(execInfo, isCW));
	}

	/// <summary>
	/// リング中心から見た角度（0～360）
	/// </summary>
	float _SkullHarvester_AngleAroundCenter(Vector2 _pos)
	{
		// The angle of the offset from the ring center; negative results are moved up into 0 to
		// 360.
		float angle = Vector2Extensions.GetAngleZ(_pos - NIKU.RING_CENTER_POS2);
		return angle + (angle < 0 ? SD_ROT_RETURNJUMP : 0f);
	}

	/// <summary>
	/// リング中心の周りを回って目標に追いつき、刈り取って連れて行く。
	/// Collected characters trail beside the attacker at 1.5 times their sizeH.
	/// </summary>
	IEnumerator _SkullHarvester_HarvestOne(SkullHarvesterInfo execInfo, SkullHarvesterChrStatusWrapper target, bool isCW)
	{
		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);

		float defaultAngle = _SkullHarvester_AngleAroundCenter(execInfo.atkStatus.nowpos2);
		float defaultRange = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, execInfo.atkStatus.nowpos2);
		float targetAngle  = _SkullHarvester_AngleAroundCenter(target.chrStatus.nowpos2);
		float targetRange  = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, target.chrStatus.nowpos2);

		// 目標を sizeH の1.5倍だけ通り過ぎる角度（最大90度）
		float targetRangeDiff = target.chrStatus.sizeH * 1.5f * SD_ROT_RETURNJUMP / (2f * Mathf.PI * targetRange);
		targetRangeDiff = Mathf.Min(targetRangeDiff, 90f);

		// 進む向きに目標がある、または90度以内なら一周足す
		float latestAngle = targetAngle;
		if (isCW) {
			// Clockwise sweeps lower the angle. For example, from 100 to a target at 60, the gap
			// of 40 is under 90, so latestAngle becomes -300 and the sweep covers 400 degrees.
			// From 100 to a target at 300, latestAngle becomes -60 and the sweep covers 160
			// degrees.
			if (defaultAngle - targetAngle < 0f || Mathf.Abs(targetAngle - defaultAngle) < 90f) {
				latestAngle -= SD_ROT_RETURNJUMP;
			}
		} else {
			if (targetAngle - defaultAngle < 0f || Mathf.Abs(defaultAngle - targetAngle) < 90f) {
				latestAngle += SD_ROT_RETURNJUMP;
			}
		}

		// 中心近くで速くなりすぎないよう半径20未満は20足す
		float normalRange = Mathf.Max(targetRange, defaultRange);
		normalRange += normalRange < 20f ? 20f : 0f;
		float perRot = 0.105f / normalRange;
		// totalTime is the arc length of the sweep. Multiplied by perRot, this gives the duration:
		// with a radius of 200 and a sweep of 400 degrees, totalTime is about 1396 and perRot is
		// 0.000525, so the sweep lasts about 0.73 seconds.
		float totalTime = 2f * Mathf.PI * normalRange * Mathf.Abs((isCW ? latestAngle - defaultAngle : defaultAngle - latestAngle) / SD_ROT_RETURNJUMP);

		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			// The angle and the radius are interpolated together, so the attacker spirals from its
			// own radius to the target's.
			_SkullHarvester_MoveAround(execInfo, NikuEase.Lerp(defaultAngle, latestAngle, _t), NikuEase.Lerp(defaultRange, targetRange, _t), isCW);
		}, totalTime * perRot, false));

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

		// 刈り取った目標は次の移動から連れて行く
		execInfo.collectedStatusList.Add(target.chrStatus);
		target.chrStatus.SetCharaPat(DISPPAT.DMAGE);
		target.chrStatus.chrBall.ChgChrIdleOFF();
		// The shadow shrinks almost instantly, in 0.01 seconds, because the target is now carried
		// along.
		this.StartCoroutine(target.chrStatus.chrBall.ShadowScaleOut(0.01f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		target.chrStatus.HideLifeGaugeIfMyClientEnemy();
		target.chrStatus.chrLife.HideDamageAnime();
		target.chrStatus.chrBall.BackFireStop();
		target.chrStatus.chrBall._DispBossFire(false);

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI, target.chrStatus.nowpos2.x, target.chrStatus.nowpos2.y, 0.1f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

		G_BoundEffect.SetBoundEx(30, 0.1f, false, 2);

		yield return this.WaitForFixedSeconds(0.02f);

		// 目標の半径のまま targetRangeDiff だけ振り抜く
		totalTime = 2f * Mathf.PI * targetRange * targetRangeDiff / SD_ROT_RETURNJUMP;
		perRot = TESLACOIL_STRETCH_MOVE / targetRange;
		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			_SkullHarvester_MoveAround(execInfo, NikuEase.Lerp(latestAngle, latestAngle + (targetRangeDiff * (isCW ? -1 : 1)), _t), targetRange, isCW);
		}, totalTime * perRot, false));
	}

	/// <summary>
	/// 攻撃者をリング中心の周り（角度・半径）に置き、刈り取ったキャラを横に連れて行く
	/// </summary>
	void _SkullHarvester_MoveAround(SkullHarvesterInfo execInfo, float _angle, float _range, bool isCW)
	{
		// Both nowpos and the ball position are set, so the status position and the drawn position
		// stay the same.
		Vector3 posVec = NIKU.RING_CENTER_POS3 + Vector3Extensions.GetZRotated(Vector3.right, _angle) * _range;
		execInfo.atkStatus.nowpos = posVec;
		execInfo.atkBall.SetPos(posVec);
		// Counter-clockwise sweeps add 180 so that the attacker faces its direction of travel.
		execInfo.atkBall.SetOffsetRotZ(_angle + (!isCW ? 180f : 0f));

		foreach (var chrStatus in execInfo.collectedStatusList) {
			// 連れて行くキャラは±5度ふらつく
			float targetRot = _angle + (isCW ? 180f : 0f) + UnityEngine.Random.Range(-5f, 5f);
			// Clockwise sweeps place the carried characters at 90 degrees from the attacker; other
			// sweeps use KMO_TURN_ROT.
			Vector3 targetVec = Vector3Extensions.GetZRotated(Vector3.right, _angle + (isCW ? 90f : KMO_TURN_ROT));
			Vector3 targetPos = posVec + targetVec * chrStatus.sizeH * 1.5f;
			chrStatus.nowpos = targetPos;
			chrStatus.chrBall.SetPos(targetPos);
			chrStatus.chrBall.SetOffsetRotZ(targetRot);
		}
	}

	/// <summary>
	/// 回転して刈り取ったキャラをリング中央の上空（画面外）へ放り上げ、鎌をしまう
	/// </summary>
	IEnumerator _SkullHarvester_ThrowToMiddle(SkullHarvesterInfo execInfo, bool isCW)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		float atkerAngle = _SkullHarvester_AngleAroundCenter(execInfo.atkStatus.nowpos2);
		float startRot   = atkerAngle + (!isCW ? 180f : 0f);
		// 90度を向くまでの回転に、進む向きへ2回転足す（360度あたり0.3秒）
		float spinRot = 90f - startRot;
		if (isCW && spinRot > 0f) { spinRot -= SD_ROT_RETURNJUMP; }
		if (!isCW && spinRot < 0f) { spinRot += SD_ROT_RETURNJUMP; }
		spinRot += isCW ? -720f : 720f;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startRot, startRot + spinRot, _t));
		}, Mathf.Abs(spinRot) / SD_ROT_RETURNJUMP * 0.3f, false));

		_DispSpChrEffectJump(false, execInfo.skillHitIdList.ToArray());

		// 中央付近の落下地点を決めて、上空へ放り上げる
		var startPosList = execInfo.collectedStatusList.Select(_cs => _cs.nowpos).ToList();
		// Each landing point is at a random angle on a circle of 1.5 sizeH around the ring center.
		// The lists share indices with collectedStatusList.
		var goalPosList  = execInfo.collectedStatusList.Select(_cs =>
			NIKU.RING_CENTER_POS3 + Vector3Extensions.GetZRotated(Vector3.up, (float)NikuMath.GetRandFLogic(0f, 360f)) * _cs.sizeH * 1.5f).ToList();
		// The throw starts without waiting, so it runs while the attacker turns back; it is
		// awaited at the end of this method.
		Coroutine throwCo = this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			for (int i = 0; i < execInfo.collectedStatusList.Count; i++) {
				var chrStatus = execInfo.collectedStatusList[i];
				chrStatus.nowpos = NikuEase.Lerp(startPosList[i], goalPosList[i], _t);
				chrStatus.chrBall.SetPos(chrStatus.nowpos);
				// QuadIn lifts the offset from 0 to 1000, so the characters start slowly and then
				// leave quickly.
				chrStatus.chrBall.SetOffsetPos(Vector3.up * NikuEase.Lerp(0f, 1000f, _t, NikuEase.EASING.QuadIn));
			}
		}, 0.3f, false));

		execInfo.skillEfc.script.StopFollow();
		execInfo.skillEfc.SetActive(false);
		execInfo.atkBall.SetCharaDispON();

		// 攻撃者の向きを戻す
		float endRot = startRot + spinRot;
		yield return this.StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => {
			execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(endRot, 0f, _t));
		}, 0.3f, false));

		yield return throwCo;
	}

	/// <summary>
	/// カットイン後、放り上げたキャラを中央へ落とし、描画順の更新を戻す
	/// </summary>
	IEnumerator _SkullHarvester_GetInPosition(SkullHarvesterInfo execInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// All drops start at once, and the group wait finishes only after the last one lands.
		var dropList = execInfo.collectedStatusList.Select(_cs => this.StartCoroutine(_SkullHarvester_DropOne(_cs))).ToList();
		yield return this.WaitForCoroutineGroup(dropList);

		SortFlag = true;
		yield return this.WaitForFixedSeconds(0.3f);
	}

	IEnumerator _SkullHarvester_DropOne(ChrStatus _chrStatus)
	{
		this.StartCoroutine(_chrStatus.chrBall.ShadowScaleIn(0.4f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
		// Each character lands facing either KMO_TURN_ROT or 90, chosen at random. The 1800 adds
		// five full turns of spin before that final angle.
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

	IEnumerator _SkullHarvester_Crop(SkullHarvesterInfo execInfo)
	{
		yield return new WaitForFixedUpdate();

		// Every related character's effects are hidden before the crop.
		_DispSpChrEffectJump(false, execInfo.AllRelatedIds.ToArray());

		// 攻撃者の向き
		Vector2 dirToCenter = (NIKU.RING_CENTER_POS2 - execInfo.atkStatus.nowpos2).normalized;
		float angleToCenter = dirToCenter.GetAngleZ();
		execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
		// Points the attacker toward the ring center, turned 90 degrees from the direction
		// vector's angle.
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
		// The first lunge moves 225 units toward the center. The second lunge, below, aims at
		// PHANTOM_JUMP_MOVE units along the same line.
		Vector3 targetPos1st  = execInfo.AtkPos + (Vector3)dirToCenter * 225f;

		{
			Vector3 targetPos2nd  = execInfo.AtkPos + (Vector3)dirToCenter * PHANTOM_JUMP_MOVE;

			// The first lunge is not awaited; it runs for the same 0.13 seconds as the first
			// scythe swing.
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

			// The white-out is activated one fixed step before its alpha change starts, then it
			// turns black.
			execInfo.whiteOutEff.SetActive(true);
			yield return new WaitForFixedUpdate();
			execInfo.whiteOutEff.script.ChangeAlpha(1f, 0.1f);

			yield return this.WaitForFixedSeconds(0.15f);

			execInfo.whiteOutEff.script.ChangeColor(Color.black, 0.1f);

			yield return this.WaitForFixedSeconds(0.2f);

			execInfo.slashEff.SetActive(true);
			yield return new WaitForFixedUpdate();
			// RandomSlash calls SlashDamage through the lambda, and each call adds damage into
			// idToDamageDict before the totals are shown below.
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

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S, onomatopePos.x, onomatopePos.y, 1.0f, _mode: HitEffect.HIT_REGIST_MODE.COMMON);

		// The flag flips after each target, so SE_33 plays for the first, third and fifth targets
		// and so on.
		bool playSound = true;
		execInfo.skillHitStatusList.ForEach(_cs => {
			_cs.SetCharaPat(DISPPAT.DMAGE);
			_cs.chrBall.ChgChrIdleOFF();
			if (playSound) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);
			}
			playSound = !playSound;
			_SetSkillHitEffect(execInfo.atkId, _cs.chrid, _cs.nowpos, 0.25f, false, false, execInfo.atkStatus, 1f, 1f, false);
		});

		// ヒットエフェクト発動＆ガシャーン音＆ダメージ計算＆ダメージ表示
		yield return this.WaitForFixedSeconds(0.2f);
		// The blood effects and the blood rain start together, 0.2 seconds after the hit effects.
		execInfo.bloodEffect.ForEach(_sp => _sp.SetActive(true));
		execInfo.bloodRainEffect.SetActive(true);
		execInfo.skillHitStatusList.ForEach(_cs => {
			int damage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_cs.chrid, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
			// The number shown is the total that the slash callbacks gathered in idToDamageDict.
			SetHitDmagePos(_cs.chrid, execInfo.atkId, execInfo.idToDamageDict[_cs.chrid]);
			execInfo.totalDamage = damage;	// 結果として最後のキャラのダメージだけ生合成されるけど、今時そんなに気にしてられん
		});

		yield return this.WaitForFixedSeconds(0.8f);
		// Only the first particle system of the blood rain is stopped; the particles it has
		// already emitted stay visible.
		execInfo.bloodRainEffect.script[0].Stop();
	}

	void _SkullHarvester_SlashDamage(SkullHarvesterInfo execInfo)
	{
		execInfo.skillHitStatusList.ForEach(_cs => {
			int dmg     = (int)this.GetSkillDmage(_cs.chrid);
			int damage  = (int)this.BKUP_SP_UpdateDmage(_cs.chrid, execInfo.atkId, dmg, 1, HIT_COUNT_TYPE.LAST);
			// Adds to the entry created during preparation, so every id in the hit list already
			// has a key.
			execInfo.idToDamageDict[_cs.chrid] += damage;	
		});
	}

	IEnumerator _SkullHarvester_Finish(SkullHarvesterInfo execInfo)
	{
		yield return new WaitForFixedUpdate();
		execInfo.skillEfc.script.StopFollow();
		execInfo.skillEfc.SetActive(false);
		execInfo.atkBall.SetCharaDispON();
		execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkBall.SetOffsetRotZ(0f, _centerF: false);
		// The attacker is shown again, set upright, given a wait jump, and the step waits until
		// its ball is ready.
		execInfo.atkBall.SetWaitJump();
		yield return this.StartCoroutine(execInfo.atkBall.WaitForConfReady());
	}

	void _SkullHarvester_CleanUp(SkullHarvesterInfo execInfo)
	{
		// 情報をクリーンアップ
		execInfo.CleanExecutionInfo();

		// Only enemies that are still alive are turned upright, given back their idle motion, back
		// fire, life gauge and effects. Large bosses also get their boss fire again.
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
