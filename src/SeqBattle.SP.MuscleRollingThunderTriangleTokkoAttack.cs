/*
 * Runs three special-phase skill sequences for the battle sequencer. Each one is a coroutine that
 * steps on fixed updates and drives character balls, ring statuses, effects and damage. In the
 * rolling sequence one character is launched onto its partner. The skill user's status then moves
 * along the input angle, and on every fixed update the main routine moves the characters. For each
 * character it rebuilds the shared G_SortIdWork list and resolves bounces, pushes and damage,
 * until _PhaseSmashStopCheck ends the loop. HitManager pair flags limit damage to one hit per pair
 * until the two separate. The thunder sequence flanks the hit target, plays a stretch and a return
 * jump, applies damage and ends the turn, and the last region starts the tokko coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;

public partial class SeqBattle{

	/// <summary>
	/// フェーズ特殊の筋肉隆々
	/// </summary>
	public	IEnumerator	_PhaseSP_MuscleRolling()
	{
		//ここからスキルコマンド入力してから発動までスローでタメ演出
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// These lookups come after one fixed update, so they read positions and statuses as they
		// are once the skill has been committed.
		ChrBall skillUserBall	= this.G_ChrBall[this.G_SklUseID];
		ChrBall skillTagBall	= this.G_ChrBall[this.G_TagRunID];
		ChrStatus skillUserStatus	= this.G_Ring.ChrList[this.G_SklUseID];
		ChrStatus skillTagStatus	= this.G_Ring.ChrList[this.G_TagRunID];

		// IsMain decides the roles. For the main type the skill user is the suguru side and the
		// tag character is the great side; otherwise the two swap. The starting positions saved
		// just below are where survivors jump back to at the end.
		int suguruCharaId		= this.G_SkillType2.IsMain() ? this.G_SklUseID : this.G_TagRunID;
		int greatCharaId		= this.G_SkillType2.IsMain() ? this.G_TagRunID : this.G_SklUseID;

		ChrBall suguruBall		= this.G_ChrBall[suguruCharaId];
		ChrBall greatBall		= this.G_ChrBall[greatCharaId];
		ChrLife suguruLife		= this.G_ChrLife[suguruCharaId];
		ChrStatus suguruStatus	= this.G_Ring.ChrList[suguruCharaId];
		ChrStatus greatStatus	= this.G_Ring.ChrList[greatCharaId];
		Vector2 suguruInitialPos = suguruStatus.nowpos2;
		Vector2 greatInitialPos = greatStatus.nowpos2;

		int dmageSum			= 0;	// ダメージ合計

		// Idle stays off for both participants and is switched back on only at the end, and only
		// for those still alive.
		G_ChrBall[ this.G_SklUseID].ChgChrIdleOFF();
		G_ChrBall[ this.G_TagRunID].ChgChrIdleOFF();
		_DispSpChrEffectJump(false, new[] { this.G_SklUseID, this.G_TagRunID });

		// The flag set on the suguru side here is cleared only after the return jumps have all
		// finished.
		suguruStatus.setStatusFlag(134217728ul);	// 無敵

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);	// スキル代入の／主のみ

		// Only in the main type does the great side first jump onto suguru's position. The
		// coroutine then waits until that ball reports CONF_READY, plus 0.2 s. In the other type
		// the launch starts from where both already stand.
		if (this.G_SkillType2 == TagSpecialData.Type.MuscleRollingMain)
		{
			Vector2 jumpStartPos		= greatStatus.nowpos2;
			Vector2 jumpEndPos		= suguruStatus.nowpos2;
			greatBall.SetCommonJump(jumpStartPos, jumpEndPos, 160.0f, 4.0f);

			//ジャンプ終了待ち
			while (greatBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			yield return	this.WaitForFixedSeconds(0.2f);
		}

		// スキル方向ベクトルをセット
		double	angle = NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
		// The shot runs from G_VectED toward G_VectST, and the sign of its x picks the side. An x
		// of exactly 0 counts as left.
		Vector2	shotVector	= (this.G_VectST - this.G_VectED).normalized;	//撃ち出したい方向取得(このベクトル方向に筋肉撃ち出したい) 

		bool rightshot		= shotVector.x > 0 ? true : false;			//打つ方向が右か左か 
		Vector2	rightOrLeft	= rightshot ? Vector2.right : -Vector2.right;

		// The gauge is hidden only when suguru is an enemy of this client;
		// ShowLifeGaugeIfMyClientEnemy restores it near the end.
		if ( ChkMyClientEnemy( suguruStatus.getChrid()))
		{
			suguruLife.SetGuageDispOFF();
		}

		// すぐる君を飛ばす
		Vector2	startPos	= suguruStatus.nowpos2;

		// The first jump lands 1.5 sizeH above the great side. For example, a sizeH of 40 puts the
		// end point 60 units straight up.
		Vector2	endPos		= greatStatus.nowpos2 + Vector2.up * greatStatus.sizeH * 1.5f;

		suguruBall.SetCommonJump(startPos, endPos, 160.0f,	4.0f );

		yield return WaitForFixedSeconds(0.3f);

		yield return WaitForFixedSeconds(0.3f);

		// The cut-in plays while suguru is still airborne, and the coroutine does not continue
		// until it finishes.
		yield return StartCoroutine(StartToEndCutinCo());

		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return	this.WaitForFixedSeconds(0.3f);

		startPos	= suguruStatus.nowpos2;

		// The second jump drops suguru one sizeH beside the great side, on the shot side. The turn
		// argument is -179 when shooting right and 179 when shooting left.
		endPos		= greatStatus.nowpos2 + rightOrLeft * greatStatus.sizeH;

		// Only this turning jump is awaited before firing. The earlier jump is covered by the
		// fixed waits and the cut-in.
		suguruBall.SetCommonJumpTurn(startPos, endPos, 0.0f, 10.0f, 0.0f, rightshot ? -(180.0f - 1.0f) : (180.0f - 1.0f), 0);

		//ジャンプ終了待ち
		while (!suguruBall.IsConfReady())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		//ここから発射準備完了

		//プレイヤーの演出開始位置へNikuStatus上の移動だけ瞬間移動					
		skillUserStatus.setNowPos((suguruStatus.nowpos + greatStatus.nowpos) / 2, false);

		// 発射用の装飾エフェクトを表示させる
		GameObject skillEffectPrefab = GetSkillEffect();
		GameObject skillEffectObj;
		// The effect lives under the skill user's head parent for the whole roll and is destroyed
		// once the roll is over.
		skillEffectObj = (GameObject)GameObject.Instantiate(skillEffectPrefab);




		// エフェクトを再生させるために、レイヤーを再設定
		NGUITools.SetLayer(skillEffectObj, this.gameObject.layer);
		skillEffectObj.SetParent(skillUserBall.G_BallHeadTrn.parent);
		skillEffectObj.transform.Identify();

		// スキル発動者とTAGキャラを非表示に
		skillUserBall.SetCharaDispOFF();
		skillTagBall.SetCharaDispOFF();

		//ここから攻撃演出開始
		skillTagBall.BackFireStop();

		// Direction and base speed are set before the loop. The speed comes from the phase
		// character's cached base speed and its break state. The rotation is updated at once so
		// the ball faces the shot angle on the first frame.
		skillUserStatus.setMoveDir(angle);
		double	startska = RingCashManager.GetCharaBaseSpd(this.G_Ring.G_PhaseID, G_Ring.ChrList[this.G_Ring.G_PhaseID].isBreakOn);
		skillUserStatus.setMoveSpd(startska);
		_MuscleRollingUpdateBallAngle(this.G_SklUseID);

		// Start and end are the same point, so this is a hop in place with height 100.
		skillUserBall.SetCommonJump(skillUserStatus.nowpos2, skillUserStatus.nowpos2, 100.0f, 4.0f);

		//ジャンプ終了待ち
		while (!skillUserBall.IsConfReady())
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// バウンド演出を開始する
		this.G_BoundEffect.SetBoundEndless(0.5);

		yield return	this.WaitForFixedSeconds(0.4f);

		_StartSkillOnomatopoeia(skillUserStatus.getChrid(), 130, 150, false);
		this.G_BoundEffect.SetBoundEndless(1.0);

		yield return	this.WaitForFixedSeconds(0.8f);

		this.G_BoundEffect.SetBoundValue(0.5f);

		//ここから筋肉隆々
		while (_MuscleRollingMain(this.G_SklUseID))
		{
			//ここからループ前の処理 毎フレーム実行処理
			yield return YieldInstructionCache.WaitForFixedUpdate;

			if (skillUserStatus.getMoveSpd() < 2000.0)
			{
				this.G_BoundEffect.SetBoundValue(0.2f);	// バウンド演出を減速させる
			}
		}
		G_BoundEffect.SetBoundFinish();	// バウンド演出を終了する
		//ここから筋肉隆々終了の処理

		yield return	this.WaitForFixedSeconds(1.0f);

		// 位置を初期位置に戻す
		if (suguruStatus.isEnemyAlive)
		{
			// A surviving participant is first placed where the roller stopped, with its rotation
			// reset. It then jumps back to its saved start. The great side jumps back only in the
			// main type; otherwise it just stays at the stopping point.
			suguruStatus.setNowPos( skillUserStatus.nowpos, false);
			suguruBall.SetOffsetRotZ(0f);
			suguruBall.SetCommonJump(suguruStatus.nowpos2, suguruInitialPos, 160.0f, 4.0f);
		}

		if (greatStatus.isEnemyAlive)
		{
			greatStatus.setNowPos( skillUserStatus.nowpos, false);
			greatBall.SetOffsetRotZ(0f);
			if (this.G_SkillType2.IsMain())
			{
				greatBall.SetCommonJump(greatStatus.nowpos2, greatInitialPos, 160.0f, 4.0f);
			}
		}

		// 発射用の装飾エフェクトを破棄する
		GameObject.Destroy(skillEffectObj);

		// スキル発動者とTAGキャラの表示を戻す
		skillUserBall.SetCharaDispON();
		skillTagBall.SetCharaDispON();

		// バックファイアを戻す
		skillTagBall.BackFireReStart();

		//ジャンプ終了待ち
		while ((suguruStatus.isEnemyAlive && !suguruBall.IsConfReady())
			|| (greatStatus.isEnemyAlive && !greatBall.IsConfReady()))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The flag set at the start is cleared only here, after the return jumps.
		suguruStatus.clrStatusFlag(134217728ul);
		suguruStatus.ShowLifeGaugeIfMyClientEnemy();

		_DispSpChrEffectJump(true, new[] { this.G_SklUseID, this.G_TagRunID });

		// 全キャラを停止
		int Ltmpch	= 0;
		// The first 20 ring entries get speed 0, so nothing keeps sliding into the next phase.
		while( Ltmpch < 20)
		{
			G_Ring.ChrList[ Ltmpch].setMoveSpd( 0.0);
			Ltmpch++;
		}

		// The mob analysis coroutine finishes before idle is restored and the turn ends.
		yield return	StartCoroutine ( spMobAnaStart(dmageSum) );

		//ここから発射演出終了後の処理
		if (skillUserStatus.isEnemyAlive)
		{
			skillUserBall.ChgChrIdleON();
		}
		if (skillTagStatus.isEnemyAlive)
		{
			skillTagBall.ChgChrIdleON();
		}

		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// 筋肉隆々のメイン部分　スキル使用者が停止する場合終了する
	/// </summary>
	private	bool _MuscleRollingMain(int rollingCharaId)
	{
		// One frame of rolling. The shared smash update moves everyone first. Then, for each
		// character not ignored, the routine builds its neighbour list, resolves character
		// bounces, then item and wall bounces. The result of _PhaseSmashStopCheck becomes the loop
		// condition in the caller.
		_PhaseSmashMoveUpdate();	// 移動

		// すぐる君と敵との団子との当たり判定処理をする
		ChrStatus rollingCharaStatus	= this.G_Ring.ChrList[rollingCharaId];
		foreach (var target2Status in this.G_Ring.ChrList)
		{
			if (_ChkNonTargetChara(target2Status))
			{
				continue;		// 衝突無視
			}

			_MuscleRollingMakeBoundChkCharList(target2Status, rollingCharaStatus);	// あたり判定リスト作成

			_MuscleRollingBoundCheck(target2Status);//バウンドチェック

			// アイテムのバウンド
			_ChkBoundItem(target2Status);
			// 壁のバウンド
			_ChkBoundWall(target2Status, false);

		}

		_MuscleRollingUpdateBallAngle(rollingCharaId);

		return	_PhaseSmashStopCheck();
	}

	/// <summary>
	/// バウンドリストを作る
	/// </summary>
	private void _MuscleRollingMakeBoundChkCharList(ChrStatus target1Status, ChrStatus skillUserStatus)
	{
		// バウンド判定をチェックの対象をワークに格納する
		G_SortIdWork.Clear();

		// Only IDs above target1's are collected, so each pair is examined once, from its lower
		// ID. For example, for ID 2 only IDs 3 and up are checked. Ignored characters and the
		// skill user's teammates are dropped, but the skill user itself is always kept.
		for (int target2Id = target1Status.getChrid() + 1;
			target2Id < this.G_Ring.ChrList.Count;
			target2Id++)	// 自分以降のキャラのみチェックする
		{
			ChrStatus target2Status = this.G_Ring.ChrList[target2Id];
			if (target2Status.getChrid() != skillUserStatus.getChrid()
				&& ( _ChkNonTargetChara(target2Status)
				|| target2Status.team == skillUserStatus.team))
			{
				continue;//スキル使用者以外で、無視キャラか、同じチームを除外
			}

			// Distance uses the last positions. The entries are then ordered by NikuValueSort's
			// own comparison, and _MuscleRollingBoundCheck walks them in that order.
			float	dist	= (float)NikuMath.GetPoint2Dist(
				target1Status.getLastPos2(),
				target2Status.getLastPos2());
			G_SortIdWork.Add(new NikuValueSort(target2Id, dist));	// ワークリストに物理衝突の判定をするキャラのIDと物理的距離を登録
		}
		G_SortIdWork.Sort();
	}

	/// <summary>
	/// キャラの進行方向に合わせて回転させる
	/// </summary>
	private void _MuscleRollingUpdateBallAngle(int rollingCharId)
	{
		ChrBall rollingBall	= this.G_ChrBall[rollingCharId];

		ChrStatus rollingStatus	= this.G_Ring.ChrList[rollingCharId];

		// Adds 90 to the move direction to get the ball rotation; a direction of 0 gives a
		// rotation of 90.
		rollingBall.SetOffsetRotZ((float)rollingStatus.getMoveDir() + 90f);

	}

	/// <summary>
	/// バウンドチェック
	/// </summary>
	private	void	_MuscleRollingBoundCheck(ChrStatus myStatus)
	{
		// Walks the shared work list, so this call must follow _MuscleRollingMakeBoundChkCharList
		// for the same character.
		int myChrid		= myStatus.getChrid();
		for (int count	= 0;
			count < G_SortIdWork.Count;
			count++)
		{

			int target1Id			= G_SortIdWork[count].BallID;

			ChrStatus target1Status	= G_Ring.ChrList[target1Id];

			if (_ChkNonTargetChara(target1Status) || _ChkCounterPass(myChrid, target1Id))
			{
				continue;//衝突無視 返し技チェック
			}

			// Clearing both hit directions when the two no longer overlap lets the pair deal
			// damage again on a later contact.
			if (!_ChkBoundHit(myStatus, target1Status))
			{
				HitManager.clrHit(myChrid, target1Id);
				HitManager.clrHit(target1Id, myChrid);
			}
			else
			{
				// The overlap push runs first, with -1 meaning the phase character counts as the
				// attacker.
				_MuscleRollingChkOverlapClear(myStatus, target1Status, -1);

				// Speeds and directions are copied to locals that the reflection and hit code
				// change by ref. They are written back together after both steps. The cdir copies
				// keep the direction from before any reflection.
				double	oldspd1 = myStatus.getMoveSpd();
				double	olddir1 = myStatus.getMoveDir();
				double	cdir1olddir = olddir1;

				double	oldspd2 = target1Status.getMoveSpd();
				double	olddir2 = target1Status.getMoveDir();
				double cdir2olddir = olddir2;
				// When team defence reflects a collision involving the phase character, that
				// character's shot fire is stopped.
				if (ChkTeamDefence(myChrid) || ChkTeamDefence(target1Id))
				{
					if (ChkReflectForceBound(myChrid, target1Id, myStatus, target1Status, ref oldspd1, ref olddir1, ref oldspd2, ref olddir2, -1))
					{
						if (myChrid == this.G_Ring.G_PhaseID || target1Id == this.G_Ring.G_PhaseID)
						{
							this.G_ChrBall[this.G_Ring.G_PhaseID].ShotFireOFF();//入力キャラの動きを止める
						}
					}
				}
				if (myChrid == this.G_Ring.G_PhaseID || target1Id == this.G_Ring.G_PhaseID)
				{
					// numFlag makes the phase character the attacker in either slot. Damage needs
					// that attacker not to be in knockback and the pair to be enemies.
					bool numFlag = target1Id == this.G_Ring.G_PhaseID ? true : false;
					int atkId = numFlag ? target1Id : myChrid;
					if (!G_instance.G_Ring.ChrList[atkId].isInKnockback
						&& ChkTeamEnemy(myChrid, target1Id))
					{//ダメージ判定
						bool chk = false;	// ヒットストップ効果判定
						if (numFlag)
						{
							chk = _MuscleRolling_ChkHit_AtkToEnemy(target1Id, myChrid,
								cdir2olddir, ref olddir2, ref oldspd2);
						}
						else
						{
							chk = _MuscleRolling_ChkHit_AtkToEnemy(myChrid, target1Id,
								cdir1olddir, ref olddir1, ref oldspd1);
						}

						// A knockback stop zeroes both speeds, so the roller halts on that hit.
						if (chk)
						{
							oldspd1 = 0f;
							oldspd2 = 0f;
						}
					}
				}

				// Hit flags are set for every overlapping pair, even with no damage. While both
				// stay set, later frames of the same contact skip damage.
				HitManager.setHit(myChrid, target1Id, this.G_Ring.ChrList[myChrid].nowpos2);
				HitManager.setHit(target1Id, myChrid, this.G_Ring.ChrList[target1Id].nowpos2);
				myStatus.setMoveSpd(oldspd1);
				target1Status.setMoveSpd(oldspd2);
				// setMoveDir's result gates the facing update. Only an attacking pattern, outside
				// a combo and without a death effect, is turned to face its path.
				if (myStatus.setMoveDir(olddir1)
					&& myStatus.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK
					&& !myStatus.isInCombo && !G_ChrBall[myChrid].G_DeadEffectFlg)
				{//進行向きに向かせる
					G_ChrBall[myChrid].SetOffsetRotZ(
						(float)G_Ring.ChrList[myChrid].getMoveDir() + 90f, true);
				}
				if (target1Status.setMoveDir(olddir2)
					&& target1Status.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK
					&& !target1Status.isInCombo && !G_ChrBall[target1Id].G_DeadEffectFlg)
				{//進行向きに向かせる
					G_ChrBall[target1Id].SetOffsetRotZ(
						(float)G_Ring.ChrList[target1Id].getMoveDir() + 90f, true);
				}
			}
		}
	}

	/// <summary>
	/// TRUEでダメージ 筋肉隆々SP版
	/// </summary>
	private bool _MuscleRolling_ChkHit_AtkToEnemy(int _atkid, int _hitid, double _atkdirold, ref double _atkdir, ref double _atkspd)
	{
		ChrStatus atkBallStatus = this.G_Ring.ChrList[_atkid];

		bool	saveKnockFlag = false; // ノックバックの保存フラグ
		// Damage happens only while no hit flag exists for this attacker–target direction. After
		// the weak check and damage calculation, CanStopMove decides whether both balls enter the
		// stop animation.
		if (!HitManager.chkHit(_atkid, _hitid))
		{//ヒットフラグが立っていない 
			// 弱点属性攻撃かチェック
			bool weakPointCheck	= ChkHitWeak(_hitid, _atkid, -1, false);

			// 実ダメージ算出
			int	daemage	= GetSkillDamageWeakCheck(_hitid, weakPointCheck);
			if (CanStopMove(_atkid, _hitid, true, true))
			{//ノックバックを起こす
				this.G_ChrBall[_atkid].SetStopAtk(_hitid, _atkid);
				this.G_ChrBall[_hitid].SetStopRcv(_hitid, _atkid);
				this.G_ChrBall[_atkid].PlayEvasionFlagAfterAttack();
				saveKnockFlag	= true;
			}

			// エフェクト表示
			MuscleRollingSetHitEffect(_hitid, _atkid, daemage, weakPointCheck, saveKnockFlag);

			// Recording the hit here blocks repeat damage for the rest of the overlap. The return
			// value tells the caller whether to zero both speeds.
			HitManager.setHit( _atkid, _hitid, atkBallStatus.nowpos2);

		}
		return	saveKnockFlag;
	}

	private	void	MuscleRollingSetHitEffect(int rcvId, int atkId,
		int damage = 100, bool isHisWeak = false, bool isStopF = false)
	{
		NIKU_ENUMS.BOSS_KO_TYPE	bosskotype	= NIKU_ENUMS.BOSS_KO_TYPE.DOWN;	//攻撃属性と状態異常属性を持たないので、撃破モードはダウンで固定とする

		ChrStatus	atkStatus	= G_Ring.ChrList[atkId];
		ChrStatus	rcvStatus	=	G_Ring.ChrList[rcvId];

		// 撃破属性モードかチェック
		bool		atkBreak	= (atkId >= 0) ?
			atkStatus.isBreakOn : false;
		bool		rcvBreak	= (rcvId >= 0) ?
			rcvStatus.isBreakOn : false;
		// The killer result picks both the onomatopoeia type and the killer hit effect below.
		bool 		isInvokeKiller = RingCashManager.IsActiveAnyKiller(atkId, rcvId, atkBreak, rcvBreak); // 撃破属性モードならtrue

		// The midpoint of the two positions anchors the onomatopoeia and all hit effects.
		Vector2	medpos2 = NikuMath.GetMedPoint(rcvStatus.nowpos2, atkStatus.nowpos2);
		MuscleRollingShowHitOnomatopeia(medpos2, isInvokeKiller);

		bool chrIdMy = ChkMyClientPlayer(atkId);

		//SEを発音する
		SeId se;
		// SE_01 plays when the attacker is this client's player; otherwise SE_19 plays.
		if (chrIdMy)
		{
			se = SeId.SE_01;
		}
		else
		{
			se = SeId.SE_19;
		}
		SoundManagerUI.Instance.PlaySE(se, 1.0f);

		// UpdateDmage gets fixed arguments and a simple hit-count type. Its returned total is what
		// SetHitDmagePos displays.
		bool	damageAlign = false;

		// ダメージ処理
		int	sum = (int)UpdateDmage(
			rcvId, atkId, damage,
			damageAlign, 1, 0, 0,
			bosskotype,
			NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE);

		// 当たり表示の位置
		SetHitDmagePos(rcvId, atkId, sum);

		// The receiver is knocked back only when the stop animation was not started for this hit.
		if (!isStopF)
		{
			this.G_ChrBall[rcvId].SetKnockBack();
		}

		//各エフェクト表示
		MuscleRollingShowHitEffect(
			medpos2,
			atkStatus,
			rcvStatus,
			isHisWeak,
			isInvokeKiller);

	}

	private	void	MuscleRollingShowHitOnomatopeia(Vector3 pos, bool isInvokeKiller)
	{
		// 位置の調整
		float x	= pos.x + (float)NikuMath.GetRandFloat(60.0f, 80.0f);
		float y	= pos.y + (float)NikuMath.GetRandFloat(80.0f, 100.0f);

		HitEffectManager.HIT_TYPE_STS type	= HitEffectManager.HIT_TYPE_STS.ONOMATOPE_01;
		if (isInvokeKiller)	// 撃破属性なら
		{
			type	= HitEffectManager.HIT_TYPE_STS.ONOMATOPE_10;
		}
		else
		{
			// A roll above 50 picks ONOMATOPE_05. For example, 51 gives 05 and 50 gives 02.
			int rand	= (int)NikuMath.GetRand(100, 0, true);	// 0から100(除外)の間でランダム値を取得

			type	= (50 < rand) ?
				HitEffectManager.HIT_TYPE_STS.ONOMATOPE_05 :
				HitEffectManager.HIT_TYPE_STS.ONOMATOPE_02;
		}

		HitEffectManager.Instance.SetHitEffectPos(type, x, y, 0.55f);
	}

	private	void	MuscleRollingShowHitEffect(
		Vector3	pos,
		ChrStatus atkStatus,
		ChrStatus rcvStatus,
		bool isHisWeak,
		bool isInvokeKiller)
	{

		// ダメージエフェクトを表示させる
		HitEffectHelper.ShowReductionHitEffectIfNeeded(atkStatus.chrid, rcvStatus.chrid);

		// The killer and weak-point effects can both appear. The plain effect shows only when
		// neither applies.
		if (isInvokeKiller)
		{//撃破エフェクト
			HitEffectManager.Instance.SetHitEffectPos(
				HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
				pos.x,
				pos.y,
				0.5f);
		}

		if (isHisWeak)
		{//弱点エフェクト
			// A move direction of 180 gives an effect angle of 90.
			float angle = (float)(atkStatus.getMoveDir() - 90f);	// 適当に角度を調整し、画像の向きに合わせる
			CallWeakPointHitEffect(atkStatus.chrid, rcvStatus.chrid, pos.x, pos.y, 0.15f, angle);
		}

		if (!isInvokeKiller && !isHisWeak)
		{//通常エフェクト
			HitEffectManager.Instance.SetHitEffectPos(
				HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
				pos.x,
				pos.y,
				0.15f);
		}
	}

	/// <summary>
	/// 筋肉隆々時の特殊な団子衝突処理をする
	/// </summary>
	private	void	_MuscleRollingChkOverlapClear(ChrStatus _mysts, ChrStatus _otsts, int _attackId = -1)
	{
		// Passing -1 makes the phase character the attacker, as the bounce check does.
		int		rolchrId = _attackId == -1 ? this.G_Ring.G_PhaseID : _attackId;	// 攻撃者のキャラIDを設定
		ChrStatus	rolSts	= this.G_Ring.ChrList[rolchrId];

		int		mychid	= _mysts.getChrid();
		int		otchid	= _otsts.getChrid();
		// Between teammates, an attacker moving at 5 or faster passes through without any push.
		if(ChkTeamFriend(mychid, otchid))
		{//味方チーム間「攻撃者が速ければ」処理をしない
			if ((mychid == rolchrId && _mysts.getMoveSpd() >= 5.0)
				|| (otchid == rolchrId && _otsts.getMoveSpd() >= 5.0)){
					return;
			}
		}

		if(_mysts.chkComboUse() || _otsts.chkComboUse())
		{//どちらかが、コンボ中なら衝突処理を無視する
			return;
		}

		if( ChkCounterExec(mychid) && ChkSkillExec(otchid)
			|| ChkCounterExec(otchid) && ChkSkillExec(mychid)){
			return;
		}

		// Two stationary characters are never separated here.
		if(_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() == 0){
			return;
		}

		bool attackerCondition	= (mychid == rolchrId || otchid == rolchrId);	// 攻撃者がいるかチェック
		// Pierce branch: when either character is on the attacking team with a Pierce attack type,
		// and either no counter hit applies or the attacker is executing a skill, a pair that does
		// not include the attacker returns without a push. A pair that includes the attacker falls
		// through to the normal handling.
		if( ChkTeamAtack(mychid)
			&& RingCashManager.GetAttackType(mychid, _mysts.isBreakOn) == AttackType.Pierce
			|| ChkTeamAtack(otchid)
			&& RingCashManager.GetAttackType(otchid, _otsts.isBreakOn) == AttackType.Pierce)
		{	//以下、貫通攻撃時
			if(!_ChkCounterHit(mychid, otchid)
				|| ChkSkillExec(rolchrId))
			{// 攻撃者がいない場合は押し出さない
				if( attackerCondition == false)
				{//以下は、攻撃者が情報として無効な場合
					int	hitchid	= -1;	// 攻撃者が当てに行く対象キャラ
					if(mychid == rolchrId)
					{
						hitchid	= otchid;
					}
					else if (otchid == rolchrId)
					{
						hitchid = mychid;
					}

					if (hitchid != -1	// 攻撃者が当てに行く対象キャラがいるなら
						&& !HitManager.chkHit(rolchrId, hitchid))
					{
						float	tmpSpeed	= (float)rolSts.getMoveSpd();
						float	pierceRate	= StageDataManager.Instance.GetPierceDecelerationRate();	// バウンド（遅くなる）割合
						tmpSpeed *= pierceRate;
						rolSts.setMoveSpd(tmpSpeed);
					}
					return;
				}
			}
		}

		//以下通常処理
		float posx1	= 0;		// 押し出し後のX座標
		float posz1	= 0;		// 押し出し後のY座標
		int ch_slow	= -1;		// 速度を落とすキャラの番号
		int	ch_push	= -1;		// 押し出しているキャラの番号

		// Between teammates, an attacker at 5 or slower pushes. Otherwise the faster character
		// pushes, and equal speeds leave both IDs at -1, so nothing moves.
		if(ChkTeamFriend(mychid, otchid))
		{
			if ((mychid == rolchrId) && (_mysts.getMoveSpd() <= 5.0)) // mychidが攻撃者、且つ5.0以下
			{
				ch_push	= mychid;
				ch_slow	= otchid;
			}
			else if ((otchid == rolchrId) && (_otsts.getMoveSpd() <= 5.0))	// otchidが攻撃者、且つ5.0以下
			{
				ch_push	= otchid;
				ch_slow	= mychid;
			}
			else if (_mysts.getMoveSpd() > _otsts.getMoveSpd()) // mychidが早い
			{
				ch_push	= mychid;
				ch_slow	= otchid;
			}
			else if (_otsts.getMoveSpd() > _mysts.getMoveSpd()) // otchidが早い
			{
				ch_push	= otchid;
				ch_slow	= mychid;
			}

			// Teammates move the slow side, so a boss in that slot is swapped into the pusher role
			// and stays put.
			if (ch_slow == G_Ring.GetBossSlotL())
			{//ボスを動かさない
				int tmp = ch_push;
				ch_push = ch_slow;
				ch_slow = tmp;
			}

			if (ch_push != -1 && ch_slow != -1)
			{
				ChrStatus	pshsts	= G_Ring.ChrList[ch_push];
				ChrStatus	slsts	= G_Ring.ChrList[ch_slow];

				float	slz		= slsts.nowpos.z;

				// The slow side is set a full summed size away from the pusher. For example, sizes
				// 30 and 40 put it 70 units from the pusher's centre.
				Vector2 outpos	= NikuMath.GetFarPos(slsts.nowpos2, pshsts.nowpos2, slsts.sizeH + pshsts.sizeH);
				slsts.setNowPos( new Vector3(outpos.x, outpos.y, slz), false);
			}
		}
		else
		{
			// Between enemies the moving one pushes a stopped one. Otherwise the attacker's
			// teammate pushes.
			if(_mysts.getMoveSpd() != 0 && _otsts.getMoveSpd() == 0)
			{//片方だけが止まっているか
				ch_push	= mychid;
				ch_slow	= otchid;
			}
			else if(_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() != 0)
			{
				ch_push	= otchid;
				ch_slow	= mychid;
			}
			else if(ChkTeamFriend(mychid, rolchrId))
			{
				ch_push	= mychid;
				ch_slow	= otchid;
			}
			else
			{
				ch_push	= otchid;
				ch_slow	= mychid;
			}

			// Here it is the pusher that GetBackPosBall relocates, so a boss found in the pusher
			// slot is swapped out.
			if (ch_push == G_Ring.GetBossSlotL())
			{//ボスを動かさない
				int tmp = ch_push;
				ch_push = ch_slow;
				ch_slow = tmp;
			}

			if(ch_push != -1 && ch_slow != -1)
			{
				ChrStatus	pshsts	= G_Ring.ChrList[ch_push];
				ChrStatus	slsts	= G_Ring.ChrList[ch_slow];

				//押し出し処理
				Vector3 pshpos	= pshsts.nowpos;
				GetBackPosBall(pshsts, slsts, ref posx1, ref posz1);
				pshsts.setNowPos( new Vector3(posx1, posz1, pshpos.z), false);
			}

			// The attacker slows once per contact, before the hit flag is set. For example, speed
			// 3000 with a rate of 0.8 drops to 2400.
			if (mychid == rolchrId || otchid == rolchrId)
			{//以下、どちらかがユーザーのキャラの場合
				if ( !HitManager.chkHit(rolchrId, mychid == rolchrId ? otchid : mychid))
				{
					float	tmpSpeed	= (float)rolSts.getMoveSpd();
					float	kabeRate	= StageDataManager.Instance.GetReflectionDecelerationRate();	// バウンド（遅くなる）割合
					tmpSpeed *= kabeRate;
					rolSts.setMoveSpd(tmpSpeed);
				}
			}	// ここまで、どちらかがユーザーのキャラの場合
		}
	}

	#region	タイトル、説明、処理追加分

	/// <summary>
	/// フェーズ特殊の雷が大嫌い
	/// </summary>
	public	void PhaseThunderTriangleStart()
	{
		// Public entry; the sequence runs as a coroutine owned by this component.
		StartCoroutine(_PhaseThunderTriangleStart());
	}
	private IEnumerator _PhaseThunderTriangleStart()
	{
		var MySts	= G_Ring.ChrList[G_SklUseID];
		var TagSts	= G_Ring.ChrList[G_TagRunID];
		ChrBall MyBall	= G_ChrBall[ G_SklUseID];
		ChrBall TagBall	= G_ChrBall[ G_TagRunID];

		var EnSts	= G_Ring.ChrList[G_SklHitID];
		ChrBall EnBall = G_ChrBall[ G_SklHitID];

		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The weak check and damage are fixed before the animation. ACTUAL_SP_UpdateDmage applies
		// them after the return jump.
		bool weakchk		= ChkHitWeak(G_SklHitID, G_Ring.G_PhaseID, -1, true, false);	// 弱点属性攻撃かチェック
		int	_skldamage		= this.GetSkillDamageWeakCheck(G_SklHitID, weakchk);	// 実ダメージ算出

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1, false);	// スキル代入の／主のみ
		
		RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
		yield return WaitForFixedSeconds(0.25f);
		
		MyBall.ChgChrIdleOFF();		// 相手と自分を見合わせたいのでIDLE禁止
		TagBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();		// 相手と自分を見合わせたいのでIDLE禁止

		// キャラ演出(=パンチ演出)スキルで入力したキャラ以外を非表示にする
		_DispSpChrEffectDefault(false);
		_DispSpChrEffectJump(false, new[] { this.G_SklHitID });

		MySts.setStatusFlag(134217728ul);		// 入力したキャラTAGを見合わせたいので無敵にする
		TagSts.setStatusFlag(134217728ul);

		// 敵の左右どちらに立つかを決める
		float	_mypos_x = EnSts.nowpos.x+EnSts.sizeH*1.5f;
		float	_enpos_x = EnSts.nowpos.x-EnSts.sizeH*1.5f;
		if( EnSts.nowpos.x > MySts.nowpos.x)
		{
			_mypos_x = EnSts.nowpos.x-EnSts.sizeH*1.5f;
			_enpos_x = EnSts.nowpos.x+EnSts.sizeH*1.5f;
		}

		// 自キャラをボスの真正面に移動する
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade( ( _t)=>{

			// Each fade tick writes the same end position, so the user snaps there and the fade
			// only sets the 0.2 s wait.
			MySts.setNowPos(new Vector3(_mypos_x, EnSts.nowpos.y, MySts.nowpos.z), false);

		}, 0.2f));// 移動し終わるまで待つ

		//行って→落ちる
		Vector2	_stpos	= TagSts.nowpos2;
		Vector2	_edpos	= new Vector2(_enpos_x, EnSts.nowpos.y);
		// The tag jumps to the far side with height 64, and the coroutine waits for CONF_READY.
		TagBall.SetCommonJump( _stpos, _edpos, 64, 4.0f);

		//ジャンプ終了待ち
		while(TagBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;

		}

		// キャラの回転を行う
		float	_myrot_ed	= 90.0f;
		float	_tagrot_ed	= -90.0f;
		if( EnSts.nowpos.x < MySts.nowpos.x)
		{
			_myrot_ed	*= -1;
			_tagrot_ed	*= -1;
		}
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade( ( _t)=>{

			MyBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0, _myrot_ed, _t, NORVIRIX.Easing.Linear));
			TagBall.SetOffsetRotZ( NORVIRIX.Fade.Lerp( 0, _tagrot_ed, _t, NORVIRIX.Easing.Linear));

		}, 0.15f));

		yield return StartCoroutine(StartToEndCutinCo());

		// 敵との位置関係によって自キャラとTAGキャラの左右を変更
		if( EnSts.nowpos.x > MySts.nowpos.x)
		{
			// The left and right arguments follow which side the user stands on, so each character
			// is pushed outward on its own side.
			yield return StartCoroutine (EnemyStretch( this.G_SklUseID, this.G_TagRunID));		// 敵キャラのストレッチ演出
		}
		else
		{
			yield return StartCoroutine (EnemyStretch( this.G_TagRunID, this.G_SklUseID));		// 敵キャラのストレッチ演出
		}
		
		yield return	WaitForFixedSeconds(0.4f);

		// 攻撃(SE、エフェクト表示)
		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);	// 被弾状態に移項させる
		SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);
		_SetSkillHitEffect( G_Ring.G_PhaseID, G_SklHitID, EnSts.nowpos2, 0.25f, false, weakchk, MySts);	// エフェクト表示

		if(EnSts.nowpos.x > MySts.nowpos.x)
		{
			yield return StartCoroutine(_ReturnJump(this.G_SklUseID, this.G_TagRunID));	// 戻る演出
		}
		else
		{
			yield return StartCoroutine(_ReturnJump(this.G_TagRunID, this.G_SklUseID));	// 戻る演出
		}
		// ダメージ算出
		int		_alldmg		= (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_Ring.G_PhaseID, _skldamage, -1,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);	// 敵に与えるダメージ算出

		// The displayed number subtracts the target's stored skill damage, read after the update.
		int		_bkupDamage = EnSts.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, (int)(_alldmg - _bkupDamage));	// ダメージ印の表示

		// 敵が倒れていたら再キャッチ扱いにする
		int		_EnHp	= EnSts.getHitpoint();
		// A computer-controlled target that is not a large boss and has 0 HP or less gets flag
		// 1024.
		if( ChkCharaCom( G_SklHitID) && _EnHp <= 0 && EnSts.isLBoss == false)
		{
			EnSts.setStatusFlag(1024ul);
		}
		
		// スキルSPモブ分析
		yield return StartCoroutine( spMobAnaStart(_alldmg));

		// 表示を元に戻す
		RingCamera.ZoomOUT(0.25f);
		// A surviving target returns to the wait pattern and rotates back from -90 to 0 over 0.1
		// s.
		if( isChrAlive( G_SklHitID))
		{	// 敵キャラが生きていたら
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);//セットキャラパット

			yield return StartCoroutine(NORVIRIX.Fade.FloatFade( ( _t)=>{

				EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp( -90.0f, 0, _t, NORVIRIX.Easing.Linear));

			}, 0.1f));

		}

		// キャラ演出(=パンチ演出)非表示にしていた表示を戻す
		_DispSpChrEffectDefault(true);
		_DispSpChrEffectJump(true, new[] { this.G_SklHitID });

		MyBall.ChgChrIdleON();
		TagBall.ChgChrIdleON();
		EnBall.ChgChrIdleON();

		// 状態異常処理が終わったあとに動き出す対策　まとめて止める
		int Ltmpch	= 0;
		// Every one of the first 20 ring entries is stopped before the turn ends.
		while( Ltmpch < 20)
		{
			G_Ring.ChrList[ Ltmpch].setMoveSpd( 0.0);
			Ltmpch++;
		}

		// ターン終了へ
		SetPhaseSts( PHASE_STS.TURNEND);
	}

	/// <summary>
	/// フェーズ特殊の雷が大嫌い 敵のストレッチ演出
	/// </summary>
	/// <param name="_left_id">左側に立つキャラの番号</param>
	/// <param name="_right_id">右側に立つキャラの番号</param>
	/// <returns></returns>
	private IEnumerator	EnemyStretch( int _left_id, int _right_id)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var	_leftsts	= G_Ring.ChrList[ _left_id];
		var	_rightsts	= G_Ring.ChrList[ _right_id];
		var	_ensts		= G_Ring.ChrList[ G_SklHitID];
		ChrBall	_enball = G_ChrBall[G_SklHitID];

		// 敵キャラのスケール取得 横方向だけ伸ばす
		Vector2	_stscl	= _enball.GetBodyScale();
		// Only the width stretches, to 1.2, keeping the current height.
		Vector2	_edscl	= new Vector2( 1.2f, _stscl.y);

		// 左右の自分の移動位置を得る
		Vector3	_left_stpos	= _leftsts.nowpos;
		// The two flankers slide outward by half the target's sizeH each, over the same 0.3 s as
		// the stretch.
		Vector3	_left_edpos	= new Vector3(_leftsts.nowpos.x - _ensts.sizeH*0.5f, _leftsts.nowpos.y, _leftsts.nowpos.z);

		Vector3	_right_stpos	= _rightsts.nowpos;
		Vector3	_right_edpos	= new Vector3(_rightsts.nowpos.x + _ensts.sizeH*0.5f, _rightsts.nowpos.y, _rightsts.nowpos.z);

		// バウンド演出を開始する
		this.G_BoundEffect.SetBoundEx(40, 0.3f, false, 15, false);
		SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);
		_StartSkillOnomatopoeia(G_SklHitID, 30, 50, false);

		yield return StartCoroutine(NORVIRIX.Fade.FloatFade( ( _t)=>{

			_leftsts.setNowPos( NORVIRIX.Fade.Lerp( _left_stpos, _left_edpos, _t, NORVIRIX.Easing.Linear), false);
			_rightsts.setNowPos( NORVIRIX.Fade.Lerp( _right_stpos, _right_edpos, _t, NORVIRIX.Easing.Linear), false);

			_enball.SetBodyOnlyScale(NORVIRIX.Fade.Lerp( _stscl, _edscl, _t, NORVIRIX.Easing.Linear));

		}, 0.3f));
	}

	/// <summary>
	/// フェーズ特殊の雷が大嫌い 戻るジャンプ演出
	/// </summary>
	/// <param name="_left_id">左側に立つキャラの番号</param>
	/// <param name="_right_id">右側に立つキャラの番号</param>
	/// <returns></returns>
	private IEnumerator	_ReturnJump( int _left_id, int _right_id)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var	_leftsts	= G_Ring.ChrList[ _left_id];
		var	_rightsts	= G_Ring.ChrList[ _right_id];
		ChrBall	_leftball	= G_ChrBall[ _left_id];
		ChrBall	_rightball	= G_ChrBall[ _right_id];

		// The scale resets to 1 right away, before the 0.3 s fade.
		ChrBall	_enball = G_ChrBall[G_SklHitID];
		// ストレッチを元に戻す(スケールを元に戻す)
		_enball.SetBodyScale(new Vector2( 1.0f, 1.0f));

		// バウンドっぽい演出をする
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade( ( _t)=>{

			// 片方向に倒す
			_leftball.SetOffsetRotZ(NORVIRIX.Fade.Lerp( 90.0f, SD_ROT_RETURNJUMP, _t, NORVIRIX.Easing.Linear));
			// Each flanker tips from its ±90 pose toward its end angle, with a vertical offset
			// from LerpWave between 0 and 100. The target tips from 0 to -90.
			_leftball.SetOffsetPos( new Vector2(0, NikuMath.LerpWave(0, 100, _t, NikuMath.EASINGWAVE.LinearWave)) );

			// もう片方向に倒す
			_rightball.SetOffsetRotZ(NORVIRIX.Fade.Lerp( -90.0f, KUMO_ROT_DOWNPC, _t, NORVIRIX.Easing.Linear));
			_rightball.SetOffsetPos( new Vector2(0, NikuMath.LerpWave(0, 100, _t, NikuMath.EASINGWAVE.LinearWave)) );

			// 敵を倒す
			_enball.SetOffsetRotZ(NORVIRIX.Fade.Lerp( 0, -90.0f, _t, NORVIRIX.Easing.Linear));

		}, 0.3f));

		// Clears the flag both flankers received at the start of the thunder sequence.
		_leftsts.clrStatusFlag(134217728ul);
		_rightsts.clrStatusFlag(134217728ul);
	}
	#endregion
	#region 兎跳ねる

	/// <summary>
	/// フェーズ特殊の特異飛行開始
	/// </summary>
	public void PhaseTokkoAttackStart()
	{
		// Public entries forward to private routines; the arrow call passes its first-time flag
		// straight through.
		_PhaseTokkoAttackStart();
	}
	public void TokkoAttackArrowSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow(_firstFlag);
	}

	/// <summary>
	/// "フェーズ開始ターゲット[スキル]特殊飛行"
	/// </summary>
	private	void	_PhaseTokkoAttackStart()
	{
		// The phase character is set to WAIT with zero rotation, and the phase status becomes
		// SKLEXECWAIT before the tokko coroutine starts.
		int		chrid	= this.G_Ring.G_PhaseID;

		SetCharaPat(chrid, NIKU_ENUMS.DISPPAT.WAIT);

		// 向きを変える
		this.G_ChrBall[chrid].SetOffsetRotZ( 0.0f);
		// フェーズ待ち状態に設定
		SetPhaseSts( PHASE_STS.SKLEXECWAIT);
		StartCoroutine( this._PhaseSP_TokkoAttack() );
	}
	#endregion
}
