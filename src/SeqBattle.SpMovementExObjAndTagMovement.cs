/*
 * Runs the per-frame collision and gimmick checks for special-skill movement and tag-team movement
 * in the battle ring, plus a few shared skill-effect helpers. Special movement first screens the
 * character, then runs the common gimmick-object checks, each gated by a flag on SPMovementInfo,
 * and then the player-damage objects. Tag movement is a coroutine that calls _TagMovement_Inner
 * once per fixed update. Each call advances every character's speed and position, then for each
 * target character fills the shared G_SortIdWork list with distance-sorted partners, resolves
 * overlap, reflection and attack hits against them, and checks items, objects and walls. Because
 * G_SortIdWork is shared, _TagMovement_CreateBoundCheckList must run immediately before
 * _TagMovement_BoundCheck for the same character, and the loop ends once
 * _TagMovement_PhaseSmashStopCheck returns false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku;
using System.Linq;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	#region BattleCalculation

	#region ExObject

	/// <summary>
	/// Skips all gimmick checks for a character that is in a combo, carries the tested status flag,
	/// or is executing a skill whose type is in NeverHitExObjSpecialTypeSet. Otherwise it runs the
	/// common checks first and the player-damage checks second.
	/// </summary>
	private void _SpMovement_ChkBoundExObj(ChrStatus _mysts, SPMovementInfo info)
	{
		int nId	= _mysts.getChrid();
		// For the moving character, the skill-execution test uses the attack id from ExecInfo
		// instead of its own id, so the moving partner is judged by the skill that drives it.
		int nSkillUseId = nId == info.MovingChrStatus.getChrid() ? info.ExecInfo.atkId : nId;
		if (_mysts.chkComboUse() ||
			_mysts.chkStatusFlag(2147483648ul) ||
			(ChkSkillExec(nSkillUseId) && NeverHitExObjSpecialTypeSet.Contains(G_SkillType1)))
		{
			return;
		}
		_SpMovement_ChkBoundComExObj(_mysts, info);
		_SpMovement_ChkBoundPlayerExObj(_mysts, info);
	}

	/// <summary>
	/// The pierce-floor check runs before the computer-character early return, so computer
	/// characters still meet it even when IsComConsidered is set. The later checks each run only
	/// when the matching SPMovementInfo flag is true.
	/// </summary>
	private void _SpMovement_ChkBoundComExObj(ChrStatus _mysts, SPMovementInfo info)
	{
		int nId = _mysts.getChrid();

		// 刺突減速床
		bool bIgnoreDirection = info.IsDamagedByPunishmentX == false;
		int nSkillUseId = info.ExecInfo.atkId;
		_ChkPnixObj(nId, false, false, bIgnoreDirection, nSkillUseId);

		// When IsComConsidered is set and this is a computer character, every check below is
		// skipped.
		if (info.IsComConsidered && ChkCharaCom(nId)) {
			return;
		}


		// 妨害系ギミック
		if (info.IsAffectedBySlowdownExObject) {
    		_ChkBoundExObj_SlowDown(_mysts);
		}

		// ダメージ系ギミック
		if (info.IsAffectedByDamageExObject) {
    		_ChkBoundExObj_Dmage(_mysts);
		}

		// The loop-floor and warp checks at the end run unconditionally; each receives the
		// negation of its info flag rather than being skipped.
		if( info.isAffectedByBoundExObject){
    		_ChkBoundExObj_Bound(_mysts);
		}

		if( info.isAffectedByStopExObject){
    		_SpMovement_ChkBoundExObj_Stop(_mysts, info);
		}

		//共鳴体
		if( info.isAffectedByKizunaExObject ){
			_ChkBoundExObj_Kizuna( _mysts);
		}

		//ループ床
		_ChkBoundExObj_RoundGimmick(_mysts, info.isAffectedByDirectionalFloorExObject == false, false);
		//ワープ
		_ChkBoundExObj_Warp(_mysts,info.isAffectedByWarpExObject == false);
	}

	/// <summary>
	/// A stop object turns the sprite to face the movement direction, plus 90 degrees, but only
	/// when the character is shown in its attack pattern.
	/// </summary>
	private void _SpMovement_ChkBoundExObj_Stop(ChrStatus _mysts, SPMovementInfo info)
	{
		int nrcvid = _mysts.getChrid();
		int replyid = -1;
		AttackType atkType = info.UsedAttackType;

		if (_SpMovement_ChkExObjStop(nrcvid, ref replyid, false, false, false, atkType)) {
			if (_mysts.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK) {
				G_ChrBall[nrcvid].SetOffsetRotZ((float)(_mysts.getMoveDir() + 90), true);
			}
		}
	}

	/// <summary>
	/// Forwards every argument unchanged to _ChkExObjStop_Inner.
	/// </summary>
	private bool _SpMovement_ChkExObjStop(int _chkchrid, ref int _retobjid, bool _stackF = false, bool _chkOnlyF = false, bool _firstFlag = false, AttackType _atkType = AttackType.None)
	{
		return _ChkExObjStop_Inner(_chkchrid, ref _retobjid, _stackF, _chkOnlyF, _firstFlag, _atkType);
	}

	private void _SpMovement_ChkBoundPlayerExObj(ChrStatus _mysts, SPMovementInfo info)
	{
		if( info.isAffectedByPlayerDamageExObject) {
			_ChkBoundPlayerExObj_Dmage(_mysts);
		}
	}

	#endregion

    /// <summary>
    /// Picks a random area cell other than the one containing startPos and returns that cell's
    /// position. If the U..D and L..R ranges span three by three cells, eight candidates remain. If
    /// startPos lies outside those ranges, no cell is excluded.
    /// </summary>
    private Vector2 CommonSerchOtherBlockPos(Vector2 startPos)
    {
        var areaX = NikuMath.PostoAreaNumX(startPos.x);
        var areaY = NikuMath.PostoAreaNumY(startPos.y);
        var areaList = new List<Vector2>();
        {
            // all area for each direction
            for (int nu = (int)NIKU_ENUMS.AREA_NUMBER.U; nu <= (int)NIKU_ENUMS.AREA_NUMBER.D; ++nu) {
                for (int nv = (int)NIKU_ENUMS.AREA_NUMBER.L; nv <= (int)NIKU_ENUMS.AREA_NUMBER.R; ++nv) {
                    // straight remove
                    if (nv == areaX && nu == areaY) {
                        continue;
                    }
                    // Each Vector2 stores the column in x and the row in y, which matches the
                    // argument order of AreaNumtoPos below.
                    areaList.Add(new Vector2(nv, nu));
                }
            }
            // The random value is cast to int and used directly as an index into areaList.
            var v = areaList[(int)NikuMath.GetRandLogic(areaList.Count)];
            return NikuMath.AreaNumtoPos((int)v.x, (int)v.y);
        }
    }

	#region SkillEffect

	/// <summary>
	/// Builds a new SpSkillEffect wrapper on every call, attached to the R3500 object under
	/// LayerMove/LayerTOP.
	/// </summary>
	public SpSkillEffect<CommonBGChange> GommonBgChangeObject()
	{
		var retSpObj = new SpSkillEffect<CommonBGChange>(G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject, SpSkillEffectPrefabType.Common, "CommonBgChange");
		return retSpObj;
	}

    /// <summary>
    /// Both jumps are started before either wait, so the two partners travel at the same time. A
    /// partner already at its initial position gets no jump, and only the readiness wait applies to
    /// it. Idle is switched on only after both balls report ready.
    /// </summary>
    IEnumerator TagSpecialReturnJumpMotion(SpAttackVar2vsBase _execInfo)
    {
        // move to original position
        if (_execInfo.atkMainStatus.nowpos != _execInfo.atkMainInitialPos) {
            _execInfo.atkMainBall.SetCommonJumpTo(_execInfo.atkMainInitialPos, 160f, 4);
        }
        if (_execInfo.atkSubStatus.nowpos != _execInfo.atkSubInitialPos) {
            _execInfo.atkSubBall.SetCommonJumpTo(_execInfo.atkSubInitialPos, 160f, 4);
        }
        yield return StartCoroutine(_execInfo.atkMainBall.WaitForConfReady());
        yield return StartCoroutine(_execInfo.atkSubBall.WaitForConfReady());

        _execInfo.atkMainBall.ChgChrIdleON();
        _execInfo.atkSubBall.ChgChrIdleON();
    }

    /// <summary>
    /// Plays a 0.2 second squash in which the body's y scale eases from 1 to 0.75 while the
    /// character sinks 17 units. Then it launches upward 1000 units with the shadow shrinking, and
    /// waits for the ball to become ready.
    /// </summary>
    IEnumerator SkillSuperJumpMotion(ChrStatus _myStatus)
    {

        // action
        Vector3 curPos = _myStatus.nowpos2;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) => {
            var st = NikuMath.LerpWave(0f, 1f, t, NikuMath.EASINGWAVE.LinearWave);
            var scale = NORVIRIX.Fade.Lerp(1f, 0.75f, st, NORVIRIX.Easing.QuadOut);
            var pos = NORVIRIX.Fade.Lerp(0f, 17f, st, NORVIRIX.Easing.QuadOut);
            _myStatus.chrBall.SetBodyScale(new Vector2(1f, scale));
            _myStatus.setNowPos(curPos - Vector3.up * pos);
        }, 0.2f));

        // se
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58/*ジャンプ*/);

        // jump
        _myStatus.chrBall.ChgChrIdleOFF();
        _myStatus.chrBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000f, 3);
        StartCoroutine(_myStatus.chrBall.ShadowScaleOut(0.15f, 0f, 0, 0, NORVIRIX.Easing.Linear));

        yield return StartCoroutine(_myStatus.chrBall.WaitForConfReady());
    }

    /// <summary>
    /// Spawns a white shockwave prefab that lives for five seconds. When _color is null, white is
    /// used. When isOnTop is false, the effect goes under the BOT layer's R3000 object instead of
    /// the particle-effect root.
    /// </summary>
    public void ShowCommonShockWaveEffect(Vector3 position, float radius, Color? _color = null, bool isOnTop = true)
    {

        GameObject obj_original = _GetSpCommonEffectPrefab("Shockwave_White_L");

        if (obj_original) {
            GameObject obj = (GameObject)GameObject.Instantiate(obj_original);
            NGUITools.SetLayer(obj, ParticleEffect.Instance.gameObject.layer);
            if (isOnTop) {

                obj.transform.parent = ParticleEffect.Instance.transform;
            } else {
                obj.transform.parent = Instance.G_Transform.FindChild("LayerMove/LayerBOT/R3000");

            }
            obj.transform.Identify();
            obj.transform.localPosition = position;
            // The prefab is scaled relative to a 78-unit radius, so radius 156 gives a scale of 2
            // and radius 39 gives 0.5.
            obj.transform.localScale = Vector3.one * (radius / 78f);
            ShockWaveEffect shockWaveEffect = obj.GetComponent<ShockWaveEffect>();
            if (shockWaveEffect != null) {
                shockWaveEffect.ChangeColor(_color != null ? (Color)_color : Color.white);
            }
            obj.SetActive(true);
            GameObject.Destroy(obj, 5);
        }
	}

    /// <summary>
    /// Selects target characters whose centre is closer to center than circleRadius plus their own
    /// sizeH, so anyone touching the circle counts. It passes them to CommonDropOtherToFilterBack
    /// after clearing the tested flag on both attackers and starting the effect.
    /// </summary>
    void CommonDropToFilterBackOutsideOfCircle(SpAttackVar2vsBase _execInfo, Vector3 center, float circleRadius)
    {
        var targetList = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
        var insideList = targetList.FindAll(aChrStatus => {
            var rd = circleRadius + aChrStatus.sizeH;
            return NikuMath.GetPoint2Dist(center, aChrStatus.nowpos) < rd;
        });
        SortFlag = true;
        _execInfo.atkMainStatus.clrStatusFlag(134217728ul);
        _execInfo.atkSubStatus.clrStatusFlag(134217728ul);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, true);//エフェクト再生
        CommonDropOtherToFilterBack(_execInfo, insideList);
	}

    /// <summary>
    /// Does the same work as the method above and also returns the selected list. _excludeTarget is
    /// removed only after the drop call, so it is still dropped but is left out of the returned
    /// list.
    /// </summary>
    List<ChrStatus> CommonDropToFilterBackOutsideOfCircleAndGetList(SpAttackVar2vsBase _execInfo, Vector3 center, float circleRadius, ChrStatus _excludeTarget = null)
    {
        var targetList = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
        var insideList = targetList.FindAll(aChrStatus => {
            var rd = circleRadius + aChrStatus.sizeH;
            return NikuMath.GetPoint2Dist(center, aChrStatus.nowpos) < rd;
        });
        SortFlag = true;
        _execInfo.atkMainStatus.clrStatusFlag(134217728ul);
        _execInfo.atkSubStatus.clrStatusFlag(134217728ul);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, true);//エフェクト再生
        CommonDropOtherToFilterBack(_execInfo, insideList);
        if (_excludeTarget != null) {
            insideList.Remove(_excludeTarget);
        }
        return insideList;
    }

	#endregion



	#region TagMovement

	/// <summary>
	/// The first _TagMovement_Inner call happens before any wait, and each further step waits one
	/// fixed update. Once the moving character's speed falls below 2000, the bound effect is set to
	/// lastBound on every remaining iteration.
	/// </summary>
	IEnumerator _TagMovement(TagMovementInfo info, float lastBound = 0.2f)
	{
		while (_TagMovement_Inner(info))
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			if (info.MovingChrStatus.getMoveSpd() < 2000) {
				G_BoundEffect.SetBoundValue(lastBound);
			}
		}
    }

	bool _TagMovement_Inner(TagMovementInfo info)
	{
		// Positions are advanced before any collision test, so all checks in this frame see the
		// updated positions.
		_TagMovement_PhaseSmashMoveUpdate(info);
        foreach (ChrStatus chkStatus1 in G_Ring.ChrList) {
			if (_ChkNonTargetChara(chkStatus1, false))
			{
				continue;
			}

			// Fills G_SortIdWork for chkStatus1, and _TagMovement_BoundCheck consumes it right
			// away. Reversing these two calls would test against the previous character's partner
			// list.
			_TagMovement_CreateBoundCheckList(chkStatus1, info);
			_TagMovement_BoundCheck(chkStatus1, info);

			if(info.CanGetItem) {
				_ChkBoundItem(chkStatus1);
			}
			if (info.CanGetSpBall) {
				_ChkBoundSpBall(chkStatus1);//Sp進化ボールとの接触チェック
			}

			if (info.IsAffectedByExObject) {
				_TagMovement_ChkBoundExObj(chkStatus1, info);
			}
    		// The wall check runs for every target character regardless of the info flags; its
    		// flag argument is true when rope damage is off.
    		_ChkBoundWall(chkStatus1, info.IsDamagedByRope == false);
    	}

    	if (info.IsImageDirectionChanged) {
			info.MovingChrStatus.chrBall.SetOffsetRotZ((float)(info.MovingChrStatus.getMoveDir() + 90), false);
    	}

		// The coroutine keeps looping while this stop check returns true.
		return _TagMovement_PhaseSmashStopCheck(info);
    }

	/// <summary>
	/// ボス倒す最後のアニメ中は無いことにしようのぅ・・・
	/// </summary>
	void _TagMovement_PhaseSmashMoveUpdate(TagMovementInfo info)
	{
		//ボス倒すアニメ中に禁止
		if(G_BossKoAnimeFlag){
			return;
		}
		// The loop index is passed as the character id, so ChrList position and id are treated as
		// the same. Unused or leaving characters keep their speed and position this frame.
		for(int i = 0; i < G_Ring.ChrList.Count; i++)
		{
			ChrStatus aChara = G_Ring.ChrList[i];
			if( ! aChara.chkUseChara() || aChara.chkLeaveChara()	) {
				continue;
			}
			// The second argument is true when ring friction does not apply to this movement.
			_UpdateMoveSpeed(i, !info.IsAffectedByRingFriction);
			_UpdateMovePosition(i, 0);
		}

    	// Unless a gimmick is active, the moving character's speed is capped at the Range of the
    	// first normal speed table row.
    	if (!(GimicManager.Instance.GimicActive) &&
    		 info.MovingChrStatus.getMoveSpd() > NIKU_DATA.G_NomalSpeed2MovTbl[0].Range) {
			info.MovingChrStatus.setMoveSpd(NIKU_DATA.G_NomalSpeed2MovTbl[0].Range);
		}
	}

	/// <summary>
	/// 担当が対象(敵orアライ)すべての配下キャラとの距離をリストを作る
	/// </summary>
	void _TagMovement_CreateBoundCheckList(ChrStatus chkStatus1, TagMovementInfo info)
	{
		// Only ids above chkStatus1's id are collected, so each pair is examined once per frame,
		// by the lower id.
		G_SortIdWork.Clear();
        for (int k = chkStatus1.getChrid() + 1; k < G_Ring.ChrList.Count; ++k) {
			ChrStatus chkStatus2 = G_Ring.ChrList[k];

    		// ドロワーとそうでないもの、*以下のそうでないものを除く
			if ((chkStatus2.getChrid() != info.ExecInfo.skillUseStatus.getChrid()) &&
				(chkStatus2.getChrid() != info.MovingChrStatus.getChrid()) &&
				(_ChkNonTargetChara(chkStatus2, false) || chkStatus2.team == info.ExecInfo.skillUseStatus.team)
			) {
    			continue;
			}

			// The distance uses last-frame positions. The list is ordered by NikuValueSort's
			// comparison of these distances.
			float distance = (float)NikuMath.GetPoint2Dist(chkStatus1.getLastPos2(), chkStatus2.getLastPos2());
            G_SortIdWork.Add(new NikuValueSort(k, distance));
        }
        G_SortIdWork.Sort();
	}

	/// <summary>
	/// 移動担当キャラの配下から
	/// </summary>
	void _TagMovement_BoundCheck(ChrStatus chkStatus1, TagMovementInfo info)
	{
   		int id1 = chkStatus1.getChrid();
   		// When this character is the moving partner, team and attack checks use the skill user's
   		// id, so the tag pair acts as one attacker.
   		int id1trg = (id1 == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : id1;
   		ChrBall chkBall1 = chkStatus1.chrBall;

        for (int i = 0; i < G_SortIdWork.Count; ++i) {
            int id2 = G_SortIdWork[i].BallID;
            int id2trg = (id2 == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : id2;
            ChrStatus chkStatus2 = G_Ring.ChrList[id2];
            ChrBall chkBall2 = chkStatus2.chrBall;

            if (_ChkNonTargetChara(chkStatus2, false) || _ChkCounterPass(id1, id2))	{
                continue;
            }

            // Once two characters separate, their hit records are cleared in both directions, so
            // the next contact counts as a new hit and can deal damage again.
            if (!_ChkBoundHit(chkStatus1, chkStatus2))
            {
            	HitManager.clrHit(id1, id2);
                HitManager.clrHit(id2, id1);
                continue;
            }

            // めり込み解消処理
            _TagMovement_ChkOverlapClear(info, chkStatus1, chkStatus2);

            // Speeds and directions are copied here, modified by ref in the checks below, and
            // written back only after all checks for the pair.
            var mid1SkillDirSpd = chkStatus1.getMoveSpd();
            var mid1SkillDirDir = chkStatus1.getMoveDir();
            var mid1SkillDirDirOld = mid1SkillDirDir;

            var mid2SkillDirSpd = chkStatus2.getMoveSpd();
            var mid2SkillDirDir = chkStatus2.getMoveDir();
            var mid2SkillDirDirOld = mid2SkillDirDir;
            //味方同士の当たり判定 反射かフォースバウンドの再計算
            if (ChkTeamDefence(id1trg) || ChkTeamDefence(id2trg))
            {
            	if (_TagMovement_ChkReferect2(info, id1, id2, chkStatus1, chkStatus2,
                                        ref mid1SkillDirSpd, ref mid1SkillDirDir, ref mid2SkillDirSpd, ref mid2SkillDirDir
                                    ))
                {
                	if (info.ExecInfo.skillUseId == id1trg || info.ExecInfo.skillUseId == id2trg)
                    {
                    	info.MovingChrStatus.chrBall.ShotFireOFF();
                    }
                }
            }

            //アタック間の当たり判定
            if ((id1trg == info.ExecInfo.skillUseId) ||
                (id2trg == info.ExecInfo.skillUseId)    )
            {
                bool fromId2 = (id2trg == info.ExecInfo.skillUseId);
                if (!(fromId2 ? chkStatus2 : chkStatus1).isInKnockback && (ChkTeamEnemy(id1trg, id2trg))) {
                    if (fromId2) {
                   		_TagMovement_ChkHit_AtkToEnemy(info, id2, id1, mid2SkillDirDirOld, ref mid2SkillDirDir, ref mid2SkillDirSpd);
                    } else {
                   		_TagMovement_ChkHit_AtkToEnemy(info, id1, id2, mid1SkillDirDirOld, ref mid1SkillDirDir, ref mid1SkillDirSpd);
                   	}
                }
            }

            // Contact is recorded after the attack check, so the check above still sees whether
            // this is the first contact.
            HitManager.setHit(id1, id2, chkStatus1.nowpos2);
            HitManager.setHit(id2, id1, chkStatus2.nowpos2);

            chkStatus1.setMoveSpd(mid1SkillDirSpd);
            chkStatus2.setMoveSpd(mid2SkillDirSpd);

            // The sprite is turned only when setMoveDir reports a change and the character is
            // shown attacking, is not in a combo, and is not playing its death effect.
            if (chkStatus1.setMoveDir(mid1SkillDirDir)) {//ALTER
            	if(chkStatus1.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK &&
            		!(chkStatus1.isInCombo) && !chkBall1.G_DeadEffectFlg) {
            		chkBall1.SetOffsetRotZ((float)(chkStatus1.getMoveDir() + 90), true);
            	}
            }

            if (chkStatus2.setMoveDir(mid2SkillDirDir)) {//ALTER
            	if(chkStatus2.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK &&
            		!(chkStatus2.isInCombo) && !chkBall2.G_DeadEffectFlg) {
            		chkBall2.SetOffsetRotZ((float)(chkStatus2.getMoveDir() + 90), true);
            	}
            }
        }
	}

	/// <summary>
	/// 味方(♂)スキル中の敵に対する味方(♀)のヒット判定
	/// </summary>
	void _TagMovement_ChkHit_AtkToEnemy(TagMovementInfo info, int _atkid, int _hitid, double _atkdirold, ref double _atkdir, ref double _atkspd)
	{
		// Both ids are mapped the same way as in the bound check, so damage is calculated as if
		// the skill user struck.
		int atktrg = (_atkid == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _atkid;
		int hittrg = (_hitid == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _hitid;
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        ChrStatus hitStatus = G_Ring.ChrList[_hitid];
        ChrBall hitBall = G_ChrBall[_hitid];

		// The stop-ability branch is not gated by chkHit, so while the stop condition holds it
		// deals damage on every call, not once per contact.
		if (info.IsAffectedByStopAbility && _TagMovement_CanStopMove(info, _atkid, _hitid)) {
			G_ChrBall[_hitid].SetStopAtk(_hitid, _atkid);
			G_ChrBall[_atkid].SetStopRcv(_hitid, _atkid);

			// The attacker keeps its direction from before the collision and its speed drops to
			// zero, which halts it on the receiver.
			_atkdir = _atkdirold;
			_atkspd	= 0;

			if (!HitManager.chkHit(_atkid, _hitid)) {
				HitManager.setHit(_atkid, _hitid, atkStatus.nowpos2);
			}
			bool bWeak = ChkHitWeak(_hitid, _atkid, -1);
			int nActualDamage = GetSkillDamageWeakCheck(_hitid, bWeak);
			Vector2 MedPos = NikuMath.GetMedPoint(atkStatus.nowpos2, hitStatus.nowpos2);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(atkStatus.isPVEComChara ? SeId.SE_19 : SeId.SE_01);

			//ダメージ実測値を取る
			int dmg_pryvalue_atack = (int)ACTUAL_SP_UpdateDamageWithAddStatus(hittrg, atktrg, nActualDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			//ソニックストレートに使われるよ
			SetHitDmagePos(_hitid, _atkid, dmg_pryvalue_atack, false, false, true);
			// Each hit adds its actual damage to the skill's running total in ExecInfo.
			info.ExecInfo.totalDamage += dmg_pryvalue_atack;	//累積ダメージ計測を記録

			//これ複数いたら問題有りだな
			hitBall.SetKnockBack();
			_SetSkillHitEffect(atktrg, hittrg, MedPos, 0.25f, info.UsedAttackType == AttackType.Pierce, bWeak, info.MovingChrStatus);

		} else if (!HitManager.chkHit(_atkid, _hitid)) {
			bool bWeak = ChkHitWeak(_hitid, _atkid, -1);
			int nActualDamage = GetSkillDamageWeakCheck(_hitid, bWeak);
			Vector2 MedPos = NikuMath.GetMedPoint(atkStatus.nowpos2, hitStatus.nowpos2);

			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(atkStatus.isPVEComChara ? SeId.SE_19 : SeId.SE_01);

			//ダメージ実測値を取る
			int dmg_pryvalue_atack = (int)ACTUAL_SP_UpdateDamageWithAddStatus(hittrg, atktrg, nActualDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			//ソニックストレートに使われるよ
			SetHitDmagePos(_hitid, _atkid, dmg_pryvalue_atack, false, false, true);
			info.ExecInfo.totalDamage += dmg_pryvalue_atack;	//累積ダメージ計測を記録

			//これ複数いたら問題有りだな
			hitBall.SetKnockBack();
			_SetSkillHitEffect(atktrg, hittrg, MedPos, 0.25f, info.UsedAttackType == AttackType.Pierce, bWeak, info.MovingChrStatus);

			HitManager.setHit(_atkid, _hitid, atkStatus.nowpos2);
		}
    }

    /// <summary>
    /// Separates two overlapping characters, or slows the moving partner when pierce or reflection
    /// applies. Characters in a combo, counter-versus-skill pairs and pairs at rest are left alone.
    /// </summary>
    void _TagMovement_ChkOverlapClear(TagMovementInfo info, ChrStatus _mysts, ChrStatus _otsts)
    {
    	int id1 = _mysts.getChrid();
        int id1trg = (id1 == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : id1;
        int id2 = _otsts.getChrid();
        int id2trg = (id2 == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : id2;
        ChrStatus chrStatusMovingChar = info.MovingChrStatus;

		// Friendly pairs are left overlapping while the phase character is one of them and moves
		// at speed 5 or more.
		if (ChkTeamFriend(id1trg, id2trg)) {
			if ((id1trg == G_Ring.G_PhaseID && _mysts.getMoveSpd() >= 5) ||
				(id2trg == G_Ring.G_PhaseID && _otsts.getMoveSpd() >= 5)) {
				return;
			}
		}

    	if (!_mysts.chkComboUse() && !_otsts.chkComboUse()) {
    		// The two empty branches mean that a counter meeting an executing skill gets no
    		// correction here.
    		if (ChkCounterExec(id1) && ChkSkillExec(id2trg)) {
    		} else if (ChkCounterExec(id2) && ChkSkillExec(id1trg)) {
    		} else {
				if (_mysts.getMoveSpd() != 0 || _otsts.getMoveSpd() != 0) {

					// When either attacking side pierces, there is no positional correction. Only
					// the first contact slows the moving partner, for example speed 100 at a rate
					// of 0.8 becomes 80.
					if ((ChkTeamAtack(id1trg) && _TagMovement_AttackTypeCheck(info, id1, AttackType.Pierce)) ||
					    (ChkTeamAtack(id2trg) && _TagMovement_AttackTypeCheck(info, id2, AttackType.Pierce))) {
						//少なくてもどっちか片方が刺突であることが分かった
						if (!_ChkCounterHit(id1, id2) || ChkSkillExec(G_Ring.G_PhaseID)) {
							int nHitId = -1;
							if (id1 == info.MovingChrStatus.getChrid()) {
								nHitId = id2;
							} else if (id2 == info.MovingChrStatus.getChrid()) {
								nHitId = id1;
							}
							if (nHitId != -1 && ! HitManager.chkHit(info.MovingChrStatus.getChrid(), nHitId)) {
								float newSpeed = (float)chrStatusMovingChar.getMoveSpd();
								float decelerationRate = StageDataManager.Instance.GetPierceDecelerationRate();
								newSpeed *= decelerationRate;
	                        	chrStatusMovingChar.setMoveSpd(newSpeed);
							}
							return;
						}

					}

					float newPosX = 0.0f;
					float newPosY = 0.0f;
					int nRefObjId = -1;
					int nOtObjId = -1;

					// For friends, the character stored in nRefObjId is pushed out to exactly the
					// sum of both sizeH from the other. That is the partner when the moving
					// character is nearly stopped, otherwise the slower one. With equal speeds
					// both ids stay -1 and nothing moves.
					if (ChkTeamFriend(id1trg, id2trg)) {
						// 反射でぶつかった目の前のキャラに対して 動いてるほうが 少ないほうのキャラのいる位置に補正をかける
						if (id1 == info.MovingChrStatus.getChrid() && _mysts.getMoveSpd() <= 5) {
							nOtObjId = id1;
							nRefObjId = id2;
						} else if (id2 == info.MovingChrStatus.getChrid() && _otsts.getMoveSpd() <= 5) {
							nOtObjId = id2;
							nRefObjId = id1;
						} else if (_mysts.getMoveSpd() > _otsts.getMoveSpd()) {
							nOtObjId = id1;
							nRefObjId = id2;
						} else if (_otsts.getMoveSpd() > _mysts.getMoveSpd()) {
							nOtObjId = id2;
							nRefObjId = id1;
						}
						// When the character to be moved is in the boss slot, the roles swap so
						// the boss stays in place.
						if (nRefObjId == G_Ring.GetBossSlotL()) {
							// 同値とボス側は無視する
							(nOtObjId, nRefObjId) = (nRefObjId, nOtObjId);
						}

						if (nOtObjId != -1 && nRefObjId != -1) {
							ChrStatus psts = G_Ring.ChrList[nRefObjId];
							ChrStatus rsts = G_Ring.ChrList[nOtObjId];
							float posZ = psts.nowpos.z;
							Vector2 fPos = NikuMath.GetFarPos(psts.nowpos, rsts.nowpos, psts.sizeH + rsts.sizeH);
							psts.setNowPos(new Vector3(fPos.x, fPos.y, posZ));
						}
					} else {
						// 味方のスキル発動者と 敵のスキル発動者や 移動してないほうのキャラのいる位置に補正をかける
						if (_mysts.getMoveSpd() != 0 && _otsts.getMoveSpd() == 0) {
							nOtObjId = id2;
							nRefObjId = id1;
						} else if (_mysts.getMoveSpd() == 0 && _otsts.getMoveSpd() != 0) {
							nOtObjId = id1;
							nRefObjId = id2;
						} else if (ChkTeamFriend(id1trg, G_Ring.G_PhaseID)) {
							nOtObjId = id2;
							nRefObjId = id1;
						} else {
							nOtObjId = id1;
							nRefObjId = id2;
						}
						if (nRefObjId == G_Ring.GetBossSlotL()) {
							// 同値とボス側は無視する
							(nOtObjId, nRefObjId) = (nRefObjId, nOtObjId);
						}

						if (nOtObjId != -1 && nRefObjId != -1) {
							ChrStatus psts = G_Ring.ChrList[nRefObjId];
							ChrStatus rsts = G_Ring.ChrList[nOtObjId];
							float posZ = psts.nowpos.z;
							GetBackPosBall(psts, rsts, ref newPosX, ref newPosY);
							psts.setNowPos(new Vector3(newPosX, newPosY, posZ));
						}

                		// The reflection slowdown applies only on the moving partner's first
                		// contact with the other character.
                		if (id1 == info.MovingChrStatus.getChrid()
                    	|| id2 == info.MovingChrStatus.getChrid()) {
                    		if (!HitManager.chkHit(info.MovingChrStatus.getChrid(), (id1 == info.MovingChrStatus.getChrid()) ? id2 : id1)) {
                    			float newSpeed = (float)chrStatusMovingChar.getMoveSpd();
                    			float decelerationRate = StageDataManager.Instance.GetReflectionDecelerationRate();
                    			newSpeed *= decelerationRate;
	                        	chrStatusMovingChar.setMoveSpd(newSpeed);
	                    	}
	                	}
					}

				}

			}
		}
    }

	/// <summary>
	/// 自分の配下ステータスに対し、対象にしたキャラの配下ステータスを従える　ヒットを見る
	/// id1 自分内でのループカウント
	/// id2 ターゲッティングするキャラ内でのループカウント
	/// </summary>
	bool _TagMovement_ChkReferect2(TagMovementInfo info, int _MyID, int _OtID,ChrStatus _MyBall, ChrStatus _OtBall,
		ref double _MySPD ,ref double _MyDIR , ref double _OtSPD,ref double _OtDIR)
	{
		int id1trg = (_MyID == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _MyID;
		int id2trg = (_OtID == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _OtID;
		// No reflection happens when an attacking-team side is piercing or in a combo. Returning
		// false also keeps the caller from turning off shot fire.
		if ((ChkTeamAtack(id1trg) && (_TagMovement_AttackTypeCheck(info, _MyID, AttackType.Pierce) || G_Ring.ChrList[_MyID].chkComboUse())) ||
			(ChkTeamAtack(id2trg) && (_TagMovement_AttackTypeCheck(info, _OtID, AttackType.Pierce) || G_Ring.ChrList[_OtID].chkComboUse()))) {
			return false;
		}

		return _TagMovement_ChkReflectForceBound(info, _MyID, _OtID, _MyBall, _OtBall, ref _MySPD ,ref _MyDIR, ref _OtSPD, ref _OtDIR);
	}

	/// <summary>
	/// 以前は個別に計測していたジャスカしてた
	/// 対象にしたキャラの配下ステータスを従える　ヒットを見る
	/// id1 自分内でのループカウント
	/// id2 ターゲッティングするキャラ内でのループカウント
	/// </summary>
	bool _TagMovement_ChkReflectForceBound(TagMovementInfo info, int _MyID, int _OtID, ChrStatus _MyBall, ChrStatus _OtBall,
		ref double _MySPD ,ref double _MyDIR , ref double _OtSPD,ref double _OtDIR)
	{
		// When neither side moves, nothing is recalculated and false is returned.
		if (_MySPD == 0 && _OtSPD == 0) {
			return false;
		}

		int id1trg = (_MyID == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _MyID;
		int id2trg = (_OtID == info.MovingChrStatus.getChrid()) ? info.ExecInfo.skillUseId : _OtID;

		int c1;

		bool mobeF	= true;		//味方が対象
		bool teamF	= true;		//味方が対象

		double mo_in= 0.0f;		//相手に跳ね返されるForceBoundVal
		double ot_in= 0.0f;		//味方に跳ね返されるForceBoundVal

		double mo_tg= 0.0f;
		double ot_tg= 0.0f;

		Vector2 mNowPos = _MyBall.nowpos2;
		Vector2 oNowPos = _OtBall.nowpos2;

		// Directions are normalised first so that the angle comparisons below work on one range.
		_MyDIR = NikuMath.ModRotVal(_MyDIR);
		_OtDIR = NikuMath.ModRotVal(_OtDIR);
		mo_tg = _MyDIR;
		ot_tg = _OtDIR;

		//-----------リンクワールドの初期化---------
		Vector2 mlpos;
		Vector2 olpos;

		//加速前の角度を持っておく必要がある
		double M2Oang	= NikuMath.GetPoint2Ang(mNowPos, oNowPos);
		double O2Mang	= NikuMath.GetPoint2Ang(oNowPos, mNowPos);

		// A stationary side uses the angle toward the other as its travel direction for the side
		// test and is marked as not moving.
		if (_MySPD == 0.0) {
			mo_tg = M2Oang;
			mobeF = false;
		} else {
		}
		if (_OtSPD == 0.0) {
			ot_tg = O2Mang;
			teamF = false;
		} else {
		}
		// Probe points are placed AS_SHOT_RANGE ahead along each travel direction; ChkSide uses
		// them to decide which way to turn.
		mlpos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, mo_tg);
		mlpos = new Vector2(mNowPos.x + mlpos.x, mNowPos.y + mlpos.y);

		olpos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, ot_tg);
		olpos = new Vector2(oNowPos.x + olpos.x, oNowPos.y + olpos.y);
		//-----------リンクワールドの初期化---------

		//---------ここから味方への計算---------
		if (ChkTeamFriend(id1trg, id2trg))
		{
			//殴られていない場合相手の方向をむく
			if (_MySPD == 0.0) {
				if ((oNowPos.x == mNowPos.x) && (oNowPos.y == mNowPos.y)) {
					_MyDIR = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0);
				} else {
					_MyDIR = NikuMath.GetPoint2Ang(oNowPos, mNowPos);
				}
			} else {
			}
		} else if (!mobeF) {
			//相手の方向のちょっと後ろ側に戻る
			_MyDIR = NikuMath.ModRotVal(M2Oang + 180, 0);
		} else {
			//動いていた場合、どちらかの方向が同じならとばされず 跳ね返す
			if ( ! NikuMath.ChkEqualDir(mo_tg, ot_tg, mNowPos, oNowPos)) {
				//味方プレイヤーの現在地を延長線上まで飛ばした点の左右を判定、
				//移動方向を反転、方向に新しい値を取る、
				c1 = NikuMath.ChkSide(oNowPos, mNowPos, mlpos);
				if (c1 == 0) {
					_MyDIR = NikuMath.ModRotVal(M2Oang + 180, 0);
				}else {
					_MyDIR = NikuMath.ChkTurnDir3(mo_tg, mNowPos, oNowPos);
				}
			}
		}

		//味方は跳ね返されるが跳ね返さない場合、すなわちペナルティでとばされない場合は　味方からの相手通知があれば0　ただし３
		if (_ChkPushEnable(id1trg, id2trg))
		{
			ot_in	= StageDataManager.Instance.GetCharaKnockback(_OtID, G_Ring.ChrList[_OtID].isBreakOn);
			ot_in	*= G_Ring.ChrList[_MyID].getMoveSpd2Val(0, 0) / BLK_MOVE_SPEED;

			if(_isCanvasGuard(_OtID)){
				ot_in *= StageDataManager.Instance.GetNormalRingBound();
			} else {
				ot_in *= StageDataManager.Instance.GetRingBound(G_Ring.G_RingType);
			}

			if (ChkTeamFriend(id1trg, id2trg))
			{
				if (_MySPD == 0.0f || _OtSPD != 0.0f) {
					ot_in = 0.0f;
				}
			}
		}

		//---------ここから敵への計算---------
		if (ChkTeamFriend(id1trg, id2trg))
		{
			//殴られていない場合相手の方向をむく
			if (_OtSPD == 0.0) {
				if ((oNowPos.x == mNowPos.x) && (oNowPos.y == mNowPos.y)) {
					_OtDIR = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0);
				} else {
					_OtDIR = NikuMath.GetPoint2Ang(mNowPos, oNowPos);
				}
			} else {
			}
		} else if (!teamF) {
			//さらにちょっと飛ばしておく
			_OtDIR = NikuMath.ModRotVal(O2Mang + 180, 0);
		} else {
			//動いていた場合、どちらかの方向が同じならとばされず 跳ね返す
			if (!NikuMath.ChkEqualDir(ot_tg, mo_tg, oNowPos, mNowPos)) {
				//味方プレイヤーの現在地を延長線上まで飛ばした点の左右を判定、
				//移動方向を反転、方向に新しい値を取る、
				c1 = NikuMath.ChkSide(mNowPos, oNowPos, olpos);
				if (c1 == 0) {
					_OtDIR = NikuMath.ModRotVal(O2Mang + 180, 0);
				}else {
					_OtDIR = NikuMath.ChkTurnDir3(ot_tg, mNowPos, oNowPos);
				}
			}
		}

		//相手は跳ね返されるが跳ね返さない場合、すなわちペナルティでとばされない場合は　味方からの相手通知があれば0　ただし３
		if (_ChkPushEnable(id2trg, id1trg))
		{
			mo_in	= StageDataManager.Instance.GetCharaKnockback(_MyID, G_Ring.ChrList[_MyID].isBreakOn);
			mo_in	*= G_Ring.ChrList[_OtID].getMoveSpd2Val(0, 0) / BLK_MOVE_SPEED;
			if(_isCanvasGuard(_MyID)){
				mo_in *= StageDataManager.Instance.GetNormalRingBound();
			} else {
				mo_in *= StageDataManager.Instance.GetRingBound(G_Ring.G_RingType);
			}

			if (ChkTeamFriend(id1trg, id2trg))
			{
				if (_OtSPD == 0.0f || _MySPD != 0.0f) {
					mo_in = 0.0f;
				}
			}
		}
		// The push is added only when the skill user id is valid, the side is not the skill user,
		// the moving character is still moving, and the current speed is below the push. For
		// example, speed 3 with push 8 becomes 11.
		int non_checker = info.ExecInfo.skillUseId;
		if (ChkCharaID(non_checker)) {
			//自分が反発する場合、したの条件をつけて　反発する
			if(_MySPD < mo_in && id1trg != non_checker && G_Ring.ChrList[info.MovingChrStatus.getChrid()].getMoveSpd() > 0)
			{
				_MySPD = _MySPD + mo_in;
			}

			if(_OtSPD < ot_in && id2trg != non_checker && G_Ring.ChrList[info.MovingChrStatus.getChrid()].getMoveSpd() > 0)

			{
				_OtSPD = _OtSPD + ot_in;
			}

		}
		// Returns true whenever either speed was nonzero, even if no direction or speed changed.
		return true;
	}

	/// <summary>
	/// Stops the attacker only while it is moving and the receiver has an active stop ability. A
	/// pierce attack stops on JellyBody, and a normal attack stops on SunaJigoku, in each case
	/// unless the attacker has the matching anti-gimmick.
	/// </summary>
	bool _TagMovement_CanStopMove(TagMovementInfo info, int _atkid, int _rcvid, bool _nonstop = false, bool _skillIgnore = false, bool _attackIgnore = false)
	{
        ChrStatus atkStatus = G_Ring.ChrList[_atkid];
        ChrStatus rcvStatus = G_Ring.ChrList[_rcvid];
		AttackType atkType = RingCashManager.GetAttackType(_atkid, atkStatus.isBreakOn);
		bool bStopMove = false;

		if (atkStatus.getMoveSpd() > 0 && rcvStatus.isStopAbilityActive)
		{
			bool bDummy = false;
			if (_TagMovement_AttackTypeCheck(info, _atkid, AttackType.Pierce) &&
				rcvStatus.stopAbilityType == AbilityData.Type.JellyBody &&
				!_isAntiGimmick(_atkid, EnemyTrapData.Type.SoltemexBody, ref bDummy, true)) {
				bStopMove = true;
			} else if (_TagMovement_AttackTypeCheck(info, _atkid, AttackType.Normal) &&
					   rcvStatus.stopAbilityType == AbilityData.Type.SunaJigoku &&
					   !_isAntiGimmick(_atkid, EnemyTrapData.Type.SunaJigoku, ref bDummy, true)) {
				bStopMove = true;
			}
		}

        return bStopMove;
	}

	#endregion

	#endregion
}
