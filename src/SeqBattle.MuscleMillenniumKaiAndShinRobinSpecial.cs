/*
 * Runs special-skill battle sequences as coroutines on SeqBattle, plus an area-damage helper for
 * the altar-drop skill. Each public phase entry starts one coroutine and returns at once. That
 * coroutine chains the steps with yield return StartCoroutine, so each step finishes before the
 * next, and it ends by setting PHASE_STS.TURNEND. A per-use info object carries ids, positions,
 * effects, the hit list and the damage total between the steps. Characters are read from
 * G_Ring.ChrList and G_ChrBall by ids 0 to 19. Setup must run before any step that touches the
 * effects or the rope.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using NORVIRIX;
using Niku;
using Niku.Common;

public partial class SeqBattle : UIBase
{
	#region Mantaro祭壇
	/// <summary>
	/// Scans ids 0 to 19, skips _sklInfo.rcvId and non-targets, and damages each character inside
	/// the hit distance. It returns the sum of damage dealt, or 0 when nothing is in range.
	/// Example: a rank missing from the dictionary gives 70; with rcvStatus.sizeH 40 and a target
	/// sizeH 60, the hit distance is 70 + 40 + 30 = 140, so a target 150 away is skipped.
	/// </summary>
	private int MantaroAltarDropDamageArea(MantaroAltarDropInfo _sklInfo, int _count)
	{
		int sumDamage = 0;

		// Default used when the skill rank has no entry in ShockWaveHitSizeDict.
		float baseDamageArea = 70.0f;
		if (MantaroAltarDropConst.ShockWaveHitSizeDict.ContainsKey(_sklInfo.skillRank))
		{
			baseDamageArea = MantaroAltarDropConst.ShockWaveHitSizeDict[_sklInfo.skillRank];
		}

		for (int rcv = 0; rcv < 20; ++rcv)
		{
			// 攻撃者にはダメージ入れない
			if (rcv == _sklInfo.rcvId)
			{
				continue;
			}

			// 生きている敵のみ攻撃する
			if (!isTargetChr(rcv))
			{
				continue;
			}

			ChrStatus rcvChr = G_Ring.ChrList[rcv];

			// 落下地点からキャラの中心までの距離が、（ヒットサイズ + 受け手の半径）より小さかったら、当たり。
			float hitDistance = baseDamageArea + _sklInfo.rcvStatus.sizeH + rcvChr.sizeH * 0.5f;
			// The centre of the test is the attacker's current 2D position.
			float distance = Vector2.Distance(_sklInfo.atkStatus.nowpos2, rcvChr.nowpos2);
			// Only distances strictly greater than the hit distance miss, so a target at exactly
			// the hit distance is hit.
			if (distance > hitDistance)
			{
				continue;
			}

			// ヒットエフェクト
			_SetSkillHitEffect(_sklInfo.atkId, rcv, rcvChr.nowpos, 0.25f, false, false, _sklInfo.atkStatus);

			// ダメージ計算
			int damage = (int)(ACTUAL_SP_UpdateDamageWithAddStatus(rcv, _sklInfo.atkId, (int)GetSkillDmage(rcv), _count, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
			SetHitDmagePos(rcv, _sklInfo.atkId, damage);
			rcvChr.chrBall.SetKnockBack();

			// ダメージ集計
			sumDamage += damage;
		}

		return sumDamage;
	}

	#endregion

	#region 億万筋肉
	/// <summary>
	/// Returns at once; the turn ends only when the started coroutine sets TURNEND.
	/// </summary>
	public void PhaseSP_MuscleMillenniumKai()
	{
		StartCoroutine(_PhaseSP_MuscleMillenniumKai());
	}

	/// <summary>
	/// The steps run strictly in this order. The damage step fills sklInfo.allDamage before
	/// spMobAnaStart reads it, and Exit is last because it clears effects the earlier steps use.
	/// </summary>
	private IEnumerator _PhaseSP_MuscleMillenniumKai()
	{
		yield return this.WaitForFixedSeconds(0.5f);

		// Built after the 0.5 s wait, so G_SklUseID and G_SklHitID are read at that moment rather
		// than when the phase was entered.
		var sklInfo = new MuscleMillenniumKaiInfo(G_SklUseID, G_SklHitID);

		MuscleMillenniumKaiSetUp(sklInfo);

		yield return StartCoroutine(MuscleMillenniumKaiRcvRingOut(sklInfo));

		yield return StartCoroutine(MuscleMillenniumKaiBackChangeSpace(sklInfo, true, 0.15f));

		yield return StartCoroutine(MuscleMillenniumKaiAtkJumpRope(sklInfo));

		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(MuscleMillenniumKaiAtkCharge(sklInfo));

		yield return StartCoroutine(MuscleMillenniumKaiDamage(sklInfo));

		yield return StartCoroutine(MuscleMillenniumKaiReturnJump(sklInfo));

		yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

		yield return StartCoroutine(MuscleMillenniumKaiExit(sklInfo));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Works out the weak-hit flag and damage before any motion. It then hides both life gauges,
	/// stops back fire and idle motion, and creates the three effects inactive so that later steps
	/// can enable them when needed.
	/// </summary>
	private void MuscleMillenniumKaiSetUp(MuscleMillenniumKaiInfo _sklInfo)
	{
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		_sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
		_sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);

		_sklInfo.atkBall.BackFireStop();
		_sklInfo.atkBall.ChgChrIdleOFF();
		_sklInfo.rcvBall.ChgChrIdleOFF();

		// The space backdrop sits under LayerMove/LayerTOP/R3500, the same parent the rope object
		// is attached to later.
		_sklInfo.spaceEffect = new SpSkillEffect<GameObject>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Main);
		_sklInfo.shineLineEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "ShineLine");
		_sklInfo.AfterImageEffect = new SpSkillEffect<AfterImageChara>(_sklInfo.atkBall.transform.FindChild("Layer1").gameObject, SpSkillEffectPrefabType.Other, "AfterImage");

		_sklInfo.spaceEffect.SetActive(false);
		_sklInfo.shineLineEffect.SetActive(false);
		_sklInfo.AfterImageEffect.SetActive(false);
	}

	/// <summary>
	/// Moves both fighters to ring-out type and removes their shadows. It then fades the shine-line
	/// sprite from alpha 1 to 0 over 0.15 s and waits 0.4 s before SpOutFinishing restores their
	/// idle state.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiExit(MuscleMillenniumKaiInfo _sklInfo)
	{
		G_Ring.ChrTypeRingOut(_sklInfo.atkId);
		this.G_Ring.ChrTypeRingOut(_sklInfo.rcvId);

		_sklInfo.atkBall.SetShadowOFF();
		_sklInfo.rcvBall.SetShadowOFF();

		var shineLineSprite = _sklInfo.shineLineEffect.obj.GetComponentInChildren<UISprite>();
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			shineLineSprite.alpha = NikuEase.Lerp(1.0f, 0.0f, _t, NikuEase.EASING.QuadInOut);
		}, 0.15f, false));

		yield return this.WaitForFixedSeconds(0.4f);

		SpOutFinishing(_sklInfo.atkId, _sklInfo.rcvId);
	}

	/// <summary>
	/// 1vs1 スペシャルの後始末: SetUp で隠した表示を戻し、攻撃側と（生きていれば）受け側を待機に戻す
	/// </summary>
	private void SpOutFinishing(int _atkId, int _rcvId)
	{
		_DispSpChrEffectJump(true, _atkId, _rcvId);

		// The attacker is always restored. A dead receiver is skipped, so it keeps its pose,
		// shadow and hidden gauge.
		foreach (int id in new int[] { _atkId, _rcvId })
		{
			if (id == _rcvId && !isChrAlive(id)) continue;

			SetCharaPat(id, NIKU_ENUMS.DISPPAT.WAIT);
			G_ChrBall[id].SetOffsetRotZ(0.0f, false);
			G_ChrBall[id].SetShadowON();
			G_ChrBall[id].ChgChrIdleON();
			G_ChrBall[id].BackFireReStart();
			G_Ring.ChrList[id].ShowLifeGaugeIfMyClientEnemy();
		}

		// The camera zooms out only after both fighters have been reset.
		RingCamera.ZoomOUT(0.25f);
	}

	/// <summary>
	/// Tilts the attacker toward the receiver over 0.1 s. It then lifts the receiver's offset from
	/// 0 to 1000 upward over 0.4 s, which takes the receiver off screen, and leaves it in the
	/// damage pose for the later fall.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiRcvRingOut(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.2f);

		// When the attacker is left of or level with the receiver the tilt ends at 90 degrees;
		// otherwise it ends at KMO_TURN_ROT.
		float edAngle = _sklInfo.atkPos.x <= _sklInfo.rcvPos.x ? 90.0f : KMO_TURN_ROT;

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0.0f, edAngle, _t, NikuEase.EASING.Linear), false);
		}, 0.1f, false));

		G_BoundEffect.SetBoundEx(30, 0.3f, false, 7);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);
		// Not awaited, so the shadow shrinks while the receiver rises.
		StartCoroutine(_sklInfo.rcvBall.ShadowScaleOut(0.4f));
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			_sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.up * 1000.0f, _t, NikuEase.EASING.Linear));
		}, 0.4f, false));

		// Set while the receiver is off screen, so it is already in the damage pose when AtkCharge
		// drops it back.
		_sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
		_sklInfo.rcvBall.ChgChrIdleOFF();
	}


	/// <summary>
	/// With dispFlg true the backdrop fades in from alpha 0 to 1; with false it fades out from 1 to
	/// 0. The object is activated in both cases and is not deactivated here, so a fade-out leaves
	/// it active at alpha 0.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiBackChangeSpace(MuscleMillenniumKaiInfo _sklInfo, bool dispFlg, float _changeTime = 0.15f)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 背景黒線のフェード変化
		var spaceSprite = _sklInfo.spaceEffect.obj.GetComponentInChildren<UISprite>();

		// 引数によって、演出の開始、終了をコントロールする。
		float stAlpha = dispFlg ? 0.0f : 1.0f;
		// The start alpha is set before SetActive so the backdrop never shows a frame at a stale
		// alpha.
		float edAlpha = dispFlg ? 1.0f : 0.0f;

		spaceSprite.alpha = stAlpha;

		_sklInfo.spaceEffect.SetActive(true);


		yield return StartCoroutine(Fade.FloatFade((_t) =>
		{
			// A linear blend, so halfway through a fade-out (t = 0.5) gives alpha 0.5. Each step
			// also moves the backdrop to the camera's local position so it follows zooms.
			spaceSprite.alpha = stAlpha + (edAlpha - stAlpha) * _t;
			_sklInfo.spaceEffect.localPosition = MainSystem.G_RingCamera.transform.localPosition;
		}, _changeTime, false));
	}

	/// <summary>
	/// The attacker leaps to the rope on the far side while spinning and arcing, leaving
	/// after-images. The camera zooms in and the backdrop fades out while the leap runs. The rope
	/// object is then created and pulled, and the after-image coroutine is awaited last.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiAtkJumpRope(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.AfterImageEffect.script.ChrImageSet(_sklInfo.atkBall, "MuscleMillenniumKai");
		_sklInfo.AfterImageEffect.SetActive(true);

		// An attacker exactly at x 0 counts as starting on the left.
		_sklInfo.ringLeftFlg = _sklInfo.atkPos.x <= 0f ? true : false;
		// A start on the left targets the rope at x 300, and a start on the right targets x -300.
		Vector3 ropePos = _sklInfo.ringLeftFlg ? new Vector2(300.0f, 85.0f) : new Vector2(-300.0f, 85.0f);
		float stAngle = _sklInfo.atkBall.GetOffsetRotZ();
		// 630 degrees is one and three-quarter turns. The spin starts from the tilt left by
		// RcvRingOut, not from 0.
		float edAngle = _sklInfo.ringLeftFlg ? -630.0f : 630.0f;
		var stPos = _sklInfo.atkPos;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1.0f);

		// アクションのフェード
		// ジャンプしてフェードイン
		var crList = new List<Coroutine>();

		crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuadInOut), false);
			 _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, ropePos, _t, NikuEase.EASING.Linear), false);
			 // The ball is placed at _sklInfo.atkPos after the status update in the same step, so
			 // the drawn position follows the lerp.
			 _sklInfo.atkBall.SetPos(_sklInfo.atkPos);
			 _sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, Vector2.up * 200.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f));
			 // Each step records ground position, offset and rotation for the after-image trail.
			 _sklInfo.AfterImageEffect.script.SetAfteraImageBuffer(_sklInfo.atkPos, _sklInfo.atkBall.GetOffsetPos(), Vector3.forward * _sklInfo.atkBall.GetOffsetRotZ());
		 }, 1.0f, false)));

		// Kept out of crList and awaited only after the rope pull, so the trail keeps running
		// through CreateRopeObj and PullRope.
		var afterImageCr = StartCoroutine(_sklInfo.AfterImageEffect.script.SetAfterImage(_sklInfo.atkStatus));

		yield return this.WaitForFixedSeconds(0.3f);

		RingCamera.ZoomInFree(ropePos.x, 0.0f, 0.2f);

		// Starts 0.3 s into the 1.0 s jump and lasts 0.75 s, so the group wait ends about 1.05 s
		// after the jump began.
		crList.Add(StartCoroutine(MuscleMillenniumKaiBackChangeSpace(_sklInfo, false, 0.75f)));

		yield return this.WaitForCoroutineGroup(crList);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);

		MuscleMillenniumKaiCreateRopeObj(_sklInfo);

		yield return StartCoroutine(MuscleMillenniumKaiPullRope(_sklInfo));

		// Yielding a Coroutine handle in Unity waits until that coroutine has finished.
		yield return afterImageCr;

		_sklInfo.AfterImageEffect.SetActive(false);
	}

	/// <summary>
	/// Instantiates the rope prefab under R3500 and copies that parent's layer onto it. Its
	/// KumoRope component is stored for PullRope and CharaMove, and setup is skipped when the
	/// component is absent.
	/// </summary>
	private void MuscleMillenniumKaiCreateRopeObj(MuscleMillenniumKaiInfo _sklInfo)
	{
		// ロープを作る
		_sklInfo.kumoRopeObj = GameObject.Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.KUMOROPE));

		var ropeParent = G_Transform.FindChild("LayerMove/LayerTOP/R3500");

		NGUITools.SetLayer(_sklInfo.kumoRopeObj, ropeParent.gameObject.layer);

		_sklInfo.kumoRopeObj.transform.parent = ropeParent;

		_sklInfo.kumoRopeObj.transform.Identify();

		_sklInfo.kumoRopeObj.SetActive(true);

		_sklInfo.kumoRopeEffect = _sklInfo.kumoRopeObj.GetComponent<KumoRope>();

		if (_sklInfo.kumoRopeEffect != null)
		{
			_sklInfo.kumoRopeEffect.SetupKumoRope();
		}
	}
	/// <summary>
	/// Hides the ring rope on the chosen side and pulls the new rope outward with the attacker for
	/// 0.3 s. The attacker is moved by offset first; at the end the offset is folded into its real
	/// position so nothing jumps.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiPullRope(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//ロープの回転
		var ropeDir = _sklInfo.ringLeftFlg ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT;

		RingRope.Instance.SetRopeDisp(ropeDir, false);

		Vector2 stPos = Vector2.zero;
		Vector2 edPos = _sklInfo.ringLeftFlg ? Vector3.right * (_sklInfo.atkStatus.sizeH * 1.5f) : Vector3.left * (_sklInfo.atkStatus.sizeH * 1.5f);

		// アクションをロープ後ろに下げる。
		Vector2 ropeStPos = _sklInfo.atkPos;
		// Example: starting on the left with the attacker at (300, 85) and sizeH 40, edPos is (60,
		// 0) and ropeEdPos is (360, 85).
		Vector2 ropeEdPos = edPos + ropeStPos;

		// アクションのフェード
		// ジャンプしてフェードイン
		yield return StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));

			 _sklInfo.kumoRopeEffect.PullKumoRope(ropeDir, NikuEase.Lerp(ropeStPos, ropeEdPos, _t, NikuEase.EASING.Linear));
		 }, 0.3f, false));

		// The offset is cleared and the status and ball are set to the end point in the same step,
		// keeping the on-screen position unchanged.
		_sklInfo.atkBall.SetOffsetPos(Vector2.zero);
		_sklInfo.atkStatus.setNowPos(ropeEdPos, false);
		_sklInfo.atkBall.SetPos(ropeEdPos);
	}

	/// <summary>
	/// Drops the receiver back to the ring centre and launches the attacker off the rope at a fixed
	/// speed. Each fixed step, CharaMove advances everything until a carried character reaches the
	/// wall. The method then waits for the receiver's drop to finish.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiAtkCharge(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3, false);
		// rcvPos is read after setNowPos, so the ball is placed at the new centre position.
		_sklInfo.rcvBall.SetPos(_sklInfo.rcvPos);

		var crList = new List<Coroutine>();

		StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.45f));

		// アクションのフェード
		// ジャンプしてフェードイン
		crList.Add(StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.up * 1000.0f, Vector2.zero, _t, NikuEase.EASING.SinIn));
		 }, 0.45f, false)));

		// 0.45 × 0.75 = 0.3375 s, so the camera starts moving while the last quarter of the fall
		// is still playing.
		yield return this.WaitForFixedSeconds(0.45f * 0.75f);

		// フェードが戻りきる直前に画面もカメラを近くに戻す
		RingCamera.ZoomInFree(_sklInfo.ringLeftFlg ? -300.0f : 300.0f, 0.0f, 0.3f);

		//速度を+X%に
		double moveAngle = NikuMath.GetPoint2Ang(_sklInfo.atkPos, _sklInfo.ringLeftFlg ? new Vector2(-300.0f, 85.0f) : new Vector2(-300.0f, 85.0f));
		_sklInfo.atkStatus.setMoveDir(moveAngle);
		_sklInfo.atkStatus.setMoveSpd(8972.8f);

		// 移動ライン
		_sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
		// X scale starts at 0, and StartLineEffect grows it. The line is rotated 180 degrees when
		// ringLeftFlg is set.
		_sklInfo.shineLineEffect.localScale = new Vector3(0.0f, _sklInfo.atkStatus.chrScale, 1.0f);
		_sklInfo.shineLineEffect.localRotation = Quaternion.Euler(Vector3.forward * (_sklInfo.ringLeftFlg ? 180.0f : 0.0f));
		_sklInfo.shineLineEffect.SetActive(true);

		// 移動ラインの伸びる動きをスタートする。
		StartCoroutine(MuscleMillenniumKaiStartLineEffect(_sklInfo));

		// ropeAnimFlg is passed by ref so the rope bounce fires only once across all steps of the
		// loop.
		bool moveFlg = true;
		bool ropeAnimFlg = false;

		// The loop ends only when CharaMove returns false, which happens when a carried character
		// touches the wall.
		while (moveFlg)
		{
			moveFlg = MuscleMillenniumKaiCharaMove(_sklInfo, ref ropeAnimFlg);

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return this.WaitForCoroutineGroup(crList);
	}


	/// <summary>
	/// Performs one fixed step of the charge. It moves the attacker, adds new hits, bounces the
	/// rope once after the attacker crosses the rope line, then moves each hit character and clamps
	/// it at the wall. If any character hit the wall, every hit character and the attacker are
	/// stopped and the method returns false.
	/// </summary>
	private bool MuscleMillenniumKaiCharaMove(MuscleMillenniumKaiInfo _sklInfo, ref bool _ropeAnimFlg)
	{
		bool reflectOn = false;

		// 攻撃側のクモロープ起動！
		_UpdateMovePosition(_sklInfo.atkId, 0);
		MuscleMillenniumKaiHitCheck(_sklInfo);
		// On a left start the rope is at x 300 and the attacker begins beyond it, so x ≤ 300 means
		// the attacker has passed the rope line.
		bool mucsleOut = (_sklInfo.ringLeftFlg ? _sklInfo.atkPos.x <= 300.0f : _sklInfo.atkPos.x >= -300.0f);
		if (mucsleOut && !_ropeAnimFlg)
		{
			_sklInfo.kumoRopeEffect.BoundOneKumoRope(_sklInfo.ringLeftFlg ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT);
			_ropeAnimFlg = true;
		}

		// HitCheck has already run this step, so the list cannot grow during this loop.
		for (int i = 0, loopCount = _sklInfo.hitIDList.Count; i < loopCount; i++)
		{
			var id = _sklInfo.hitIDList[i];

			_UpdateMovePosition(id, 0);
			if (MucsleMillenniumKaiWallHitCheck(_sklInfo, G_Ring.ChrList[id]))
			{
				reflectOn = true;
			}
		}


		// 移動処理を仕上げる
		if (reflectOn)
		{
			for (int i = 0, loopCount = _sklInfo.hitIDList.Count; i < loopCount; i++)
			{
				var id = _sklInfo.hitIDList[i];
				G_Ring.ChrList[id].setMoveSpd(0.0);
			}
			_sklInfo.atkStatus.setMoveSpd(0.0);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Checks living targets not yet in hitIDList. A target overlaps when its distance to the
	/// attacker is at most the sum of both full sizeH values. Each new hit is stored once, put in
	/// the damage pose, hidden from special effects, and set moving toward the same wall at the
	/// attacker's current speed, so it is carried along.
	/// </summary>
	private void MuscleMillenniumKaiHitCheck(MuscleMillenniumKaiInfo _sklInfo)
	{
		for (int i = 0; i < 20; i++)
		{
			if (!isTargetChr(i))
			{
				continue;
			}
			if (_sklInfo.hitIDList.Contains(i))
			{
				continue;
			}

			ChrStatus hitChrStatus = G_Ring.ChrList[i];
			// Example: sizeH 40 and 50 means a hit at 90 units or less.
			if ((_sklInfo.atkPos - hitChrStatus.nowpos).magnitude <= _sklInfo.atkStatus.sizeH + hitChrStatus.sizeH)
			{
				_sklInfo.hitIDList.Add(i);

				// 被弾したキャラを処理中キャラ登録＆ダメージ動作に。
				hitChrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

				// 被弾キャラに移動を設定
				double moveAngle = NikuMath.GetPoint2Ang(hitChrStatus.nowpos2, _sklInfo.ringLeftFlg ? new Vector2(-300.0f, 85.0f) : new Vector2(300.0f, 85.0f));
				hitChrStatus.setMoveDir(moveAngle);
				hitChrStatus.setMoveSpd(_sklInfo.atkStatus.getMoveSpd()); //速度を０ではなく攻撃チャーと同じにする。

				// 非表示キャラにもさせる
				G_ChrBall[i].ChgChrIdleOFF();

				hitChrStatus.HideLifeGaugeIfMyClientEnemy();

				_DispSpChrEffectJump(false, i);
			}
		}

	}

	/// <summary>
	/// Clamps the character's x just inside the wall it is heading for and reports whether it
	/// reached it. Example, left start: sizeH 40 at x -270 gives -310 ≤ -300, so x becomes -300 +
	/// 40 + 2 = -258. The position is written back even when nothing is hit.
	/// </summary>
	private bool MucsleMillenniumKaiWallHitCheck(MuscleMillenniumKaiInfo _sklInfo, ChrStatus _checkChrStatus)
	{
		// 移動処理して、リングにあたるかチェック！
		var moveChrPos = _checkChrStatus.nowpos;

		float posX = moveChrPos.x;

		bool reflectFlg = false;

		if (_sklInfo.ringLeftFlg)
		{
			if (posX - _checkChrStatus.sizeH <= -300.0f)	// リング左端判定
			{
				posX = -300.0f + _checkChrStatus.sizeH + 2.0f;
				reflectFlg = true;
			}
		}
		else
		{
			// On the right side the test adds the attacker's sizeH, while the clamp below uses the
			// checked character's own sizeH.
			if (posX + _sklInfo.atkStatus.sizeH >= 300.0f)	// リング右端判定
			{
				posX = 300.0f - _checkChrStatus.sizeH - 2.0f;
				reflectFlg = true;
			}
		}

		_checkChrStatus.setNowPos(new Vector3(posX, moveChrPos.y, moveChrPos.z), false);

		return reflectFlg;
	}

	/// <summary>
	/// Runs unawaited beside the charge loop. It stretches the line to full width in 0.3 s while
	/// following the attacker, holds for 0.3 s without following, then thins it to zero height in
	/// 0.2 s and hides it.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiStartLineEffect(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
			 _sklInfo.shineLineEffect.localScale = new Vector3(_t, _sklInfo.atkStatus.chrScale, 1.0f);
		 }, 0.3f, false));

		yield return this.WaitForFixedSeconds(0.3f);

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
			 _sklInfo.shineLineEffect.localScale = new Vector3(1.0f, _sklInfo.atkStatus.chrScale * (1.0f - _t), 1.0f);
		 }, 0.2f, false));

		_sklInfo.shineLineEffect.SetActive(false);
	}


	/// <summary>
	/// Damage is applied first. A shock wave sized by the receiver's sizeV then appears at the
	/// attacker's position, and the receiver and every carried character are knocked back, with the
	/// method waiting for all knockbacks to finish.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiDamage(MuscleMillenniumKaiInfo _sklInfo)
	{
		MuscleMillenniumKaiUpdateDamage(_sklInfo);

		ShowCommonShockWaveEffect(_sklInfo, _sklInfo.atkPos, G_Ring.ChrList[_sklInfo.rcvId].sizeV);

		var crList = new List<Coroutine>();

		// ダメージ
		_sklInfo.rcvBall.SetKnockBack();
		crList.Add(StartCoroutine(_sklInfo.rcvBall.WaitKnockBack()));

		// 相手方の吹き飛び
		foreach (var id in _sklInfo.hitIDList)
		{
			G_ChrBall[id].SetKnockBack();
			crList.Add(StartCoroutine(G_ChrBall[id].WaitKnockBack()));
		}

		yield return this.WaitForCoroutineGroup(crList);
	}

	/// <summary>
	/// The receiver takes the weak-checked hitDamage over _GetSkillHitNum hits, and each other
	/// carried character takes one hit of its own GetSkillDmage. allDamage is the total. Example:
	/// 1200 + 300 + 300 = 1800.
	/// </summary>
	private void MuscleMillenniumKaiUpdateDamage(MuscleMillenniumKaiInfo _sklInfo)
	{
		// エフェクト類
		G_BoundEffect.SetBoundEx(75, 0.5f, false, 15);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);
		_StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f, true);
		_SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, true, _sklInfo.hitWeak, _sklInfo.atkStatus);
		_sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

		_sklInfo.allDamage = (int)(BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
		SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.allDamage);

		// 巻き込まれた敵へのダメージ
		foreach (var id in _sklInfo.hitIDList)
		{
			// The receiver may also be in hitIDList; skipping it here stops it from being damaged
			// twice.
			if (id == _sklInfo.rcvId) continue;

			G_Ring.ChrList[id].ShowLifeGaugeIfMyClientEnemy();
			int dmg = (int)(BKUP_SP_UpdateDmage(id, _sklInfo.atkId, (int)GetSkillDmage(id), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST));
			_sklInfo.allDamage += dmg;
			SetHitDmagePos(id, _sklInfo.atkId, dmg);
		}
	}

	/// <summary>
	/// Runs the attacker's and receiver's return moves in parallel and waits for both to finish.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiReturnJump(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var crList = new List<Coroutine>();
		crList.Add(StartCoroutine(MuscleMillenniumKaiAtkReturnJump(_sklInfo)));
		crList.Add(StartCoroutine(MuscleMillenniumKaiRcvReturnJump(_sklInfo)));

		yield return this.WaitForCoroutineGroup(crList);
	}

	private IEnumerator MuscleMillenniumKaiAtkReturnJump(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;


		Vector3 stPos = _sklInfo.atkPos;
		// The attacker returns to the side it started from, four sizeH inside the wall. Example: a
		// left start with sizeH 40 gives x -140.
		float edPosX = _sklInfo.ringLeftFlg ? -300.0f + _sklInfo.atkStatus.sizeH * 4 : 300.0f - _sklInfo.atkStatus.sizeH * 4;
		Vector3 edPos = new Vector3(edPosX, _sklInfo.atkPos.y, _sklInfo.atkPos.z);
		
		float stRot = _sklInfo.atkBall.GetOffsetRotZ();
		// 1440 degrees is four full turns, made over 0.3 s while the attacker arcs 200 units up
		// and back down.
		float edRot = _sklInfo.ringLeftFlg ? -1440.0f : 1440.0f;

		yield return StartCoroutine(Fade.FloatFade((_t) =>
		 {
			 _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
			 _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t, NikuEase.EASING.Linear), false);
			 _sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, Vector2.up * 200.0f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0.0f));
		 }, 0.3f, false));
	}

	/// <summary>
	/// The receiver jumps back one sizeH from its current position and leaves the ring. A dead
	/// receiver then tips over and falls 1000 units below the ring. The receiver is then moved to
	/// the return point, put back in the ring there with no offset, and has its idle motion, back
	/// fire and life gauge restored.
	/// </summary>
	private IEnumerator MuscleMillenniumKaiRcvReturnJump(MuscleMillenniumKaiInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var addPos = _sklInfo.ringLeftFlg ? (Vector2.left * G_Ring.ChrList[_sklInfo.rcvId].sizeH) : (Vector2.right * G_Ring.ChrList[_sklInfo.rcvId].sizeH);
		var backPos = G_Ring.ChrList[_sklInfo.rcvId].nowpos + (Vector3)addPos;

		// 壁から跳ね返る
		G_ChrBall[_sklInfo.rcvId].SetCommonJumpTurnTo((Vector2)backPos, 80.0f, 5.0f);

		// Waits for the jump before the rcv fighter leaves the ring.
		yield return StartCoroutine(G_ChrBall[_sklInfo.rcvId].WaitForConfReady());

		G_Ring.ChrTypeRingOut(_sklInfo.rcvId);

		G_ChrBall[_sklInfo.rcvId].SetOffsetPos(_sklInfo.rcvBall.GetOffsetPos());
		G_ChrBall[_sklInfo.rcvId].SetPos(_sklInfo.rcvBall.GetPos());

		//やられたフラグチェック
		bool nowStopFlg = false;

		if (!isChrAlive(_sklInfo.rcvId))
		{
			//リング外へ
			float endAngle = _sklInfo.rcvPos.x <= _sklInfo.rcvPos.x ? 90.0f : KMO_TURN_ROT;

			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				G_ChrBall[_sklInfo.rcvId].SetOffsetRotZ(NikuEase.Lerp(0.0f, endAngle, _t, NikuEase.EASING.Linear), false);
			}, 0.5f, false));

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1.0f);

			StartCoroutine(G_ChrBall[_sklInfo.rcvId].ShadowScaleOut(0.4f));
			// リングの下へ落ちて消える
			yield return StartCoroutine(Fade.FloatFade((_t) =>
			{
				G_ChrBall[_sklInfo.rcvId].SetOffsetPos(NikuEase.Lerp(Vector2.zero, Vector2.down * 1000.0f, _t, NikuEase.EASING.SinIn));
			}, 0.4f, false));
		}

		if (!nowStopFlg)
		{
			//戻り位置へ移動
			_sklInfo.backFlg = true;
			yield return StartCoroutine(G_ChrBall[_sklInfo.rcvId].ChargeToPos((Vector2)backPos, 0.25f));
			_sklInfo.backFlg = false;
		}

		// Puts the rcv fighter back at backPos with no offset.
		G_Ring.ChrTypeRingIn(_sklInfo.rcvId);
		G_ChrBall[_sklInfo.rcvId].SetPos((Vector2)backPos);
		G_ChrBall[_sklInfo.rcvId].SetOffsetPos(Vector2.zero);

		G_ChrBall[_sklInfo.rcvId].ChgChrIdleON();

		//射線ON
		G_ChrBall[_sklInfo.rcvId].BackFireReStart();

		G_Ring.ChrList[_sklInfo.rcvId].ShowLifeGaugeIfMyClientEnemy();
	}
	#endregion

	#region 新ロビンスペシャル
	/// <summary>
	/// Both entries build a different info type on the current ids at once, before the 0.7 s wait.
	/// They share one coroutine through BaseRobinSpecialInfo.
	/// </summary>
	public void PhaseSP_ShinRobinSpecial()
	{
		var sklInfo = new ShinRobinSpecialInfo(G_SklUseID, G_SklHitID);
		StartCoroutine(_PhaseSP_ShinRobinSpecial(sklInfo));
	}

	public void PhaseRobinSpecial()
	{
		var sklInfo = new RobinSpecialInfo(G_SklUseID, G_SklHitID);
		StartCoroutine(_PhaseSP_ShinRobinSpecial(sklInfo));
	}

	/// <summary>
	/// The steps run in this order, each awaited. The camera zooms onto the attacker between the
	/// shoot-up and the rotation, allDamage feeds spMobAnaStart, and Exit comes last.
	/// </summary>
	private IEnumerator _PhaseSP_ShinRobinSpecial(BaseRobinSpecialInfo sklInfo)
	{
		yield return this.WaitForFixedSeconds(0.7f);

		ShinRobinSpecialSetup(sklInfo);

		yield return StartCoroutine(ShinRobinSpecialRcvShootUp(sklInfo));

		RingCamera.ZoomINCHR(sklInfo.atkId, sklInfo.atkId, 0.25f);

		yield return this.WaitForFixedSeconds(0.5f);

		yield return StartCoroutine(ShinRobinSpecialRotShootUp(sklInfo));

		yield return StartCoroutine(ShinRobinSpecialAtkJump(sklInfo));

		yield return StartCoroutine(ShinRobinSpecialFallDownReady(sklInfo));

		yield return StartCoroutine(StartToEndCutinCo());

		yield return StartCoroutine(ShinRobinSpecialFallDownAttack(sklInfo));

		yield return this.WaitForFixedSeconds(0.5f);

		yield return StartCoroutine(ShinRobinSpecialReturnJump(sklInfo));

		yield return StartCoroutine(spMobAnaStart(sklInfo.allDamage));

		yield return StartCoroutine(ShinRobinSpecialExit(sklInfo));

		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Computes the weak-hit flag and damage. Area-damage variants push other characters outside a
	/// circle of shockWaveRadius around the receiver; other variants start 1-vs-1 special mode. It
	/// then hides both fighters' effects and the receiver's damage animation.
	/// </summary>
	private void ShinRobinSpecialSetup(BaseRobinSpecialInfo _sklInfo)
	{
		_sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
		_sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

		if (_sklInfo.IsAreaDamage)
		{
			CommonDropToFilterBackOutsideOfCircle(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius);
		}
		else
		{
			StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
		}

		ShinRobinSpecialAllEffectsOnOff(false, _sklInfo.atkId, _sklInfo.rcvId);
		_sklInfo.rcvLife.HideDamageAnime();
	}

	/// <summary>
	/// Restores the attacker's effects right away. A living receiver is first set to the wait pose
	/// and jumps in place from its current tilt back to 0 before its effects return; a dead
	/// receiver keeps its effects off. The camera then zooms out, followed by a 0.5 s pause.
	/// </summary>
	private IEnumerator ShinRobinSpecialExit(BaseRobinSpecialInfo _sklInfo)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ShinRobinSpecialAllEffectsOnOff(true, _sklInfo.atkId);

		// 受け手が生きているときだけ行う
		if (isChrAlive(_sklInfo.rcvId))
		{
			SetCharaPat(_sklInfo.rcvId, NIKU_ENUMS.DISPPAT.WAIT);
			var stAngle = _sklInfo.rcvBall.GetOffsetRotZ();
			_sklInfo.rcvBall.SetCommonJumpTurn(_sklInfo.rcvPos, _sklInfo.rcvPos, 80.0f, 5.0f, stAngle, 0.0f, 0);
			yield return StartCoroutine(_sklInfo.rcvBall.WaitForConfReady());
			ShinRobinSpecialAllEffectsOnOff(true, _sklInfo.rcvId);
		}

		RingCamera.ZoomOUT(0.25f);
		yield return this.WaitForFixedSeconds(0.5f);
	}
	#endregion
}
