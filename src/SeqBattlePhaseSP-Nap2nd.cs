/*
 * Runs the later stages of a rope-and-charge special attack as Unity coroutines inside the battle
 * sequence class. The attacker spins and hops to a point beside one ring edge, a rope object is
 * set up and pulled taut, and the attacker then charges across the ring toward the opposite edge.
 * Actors it touches are carried along until one of them, or the attacker, reaches that wall;
 * damage and the return jump follow. All steps share one RopeWorkTowerBridgeInfo: positions,
 * effects, ReplaceRopeObj, hitIDList and totalDamage. ringLeftFlg mirrors every x coordinate, and
 * the rope object must exist before the pull and move steps use it.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// バトルのフェーズ管理
/// </summary>
public partial class SeqBattle : UIBase
{
    // 縄張りタワーブリッジ後編
    // ----------------------------------------------------------
    private IEnumerator RopeWorkTowerBridgeAtkJumpRope(RopeWorkTowerBridgeInfo _sklInfo)
    {
        // Waits one fixed step so the jump starts on the physics tick, like every other coroutine
        // here.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // アフターイメージON
        _sklInfo.AfterImageEffect.SetActive(true);
        // The after-image buffer is filled by the fade lambda below and drained by the
        // SetAfterImage coroutine started after it.
        _sklInfo.AfterImageEffect.script.ChrImageSet(_sklInfo.atkBall, "RopeWorkTowerBridge");

        SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);
        
        // The target sits on the side named by ringLeftFlg: x is +300 when the flag is set. The
        // later charge heads for the opposite wall at x -300.
        Vector2 ropePos = new Vector2((_sklInfo.ringLeftFlg) ? 300 : -300, 85);
        float stAngle = _sklInfo.atkBall.GetOffsetRotZ();
        // 630 degrees is one and three quarter turns. The spin direction flips with the side so
        // the turn matches the travel direction.
        float edAngle = (_sklInfo.ringLeftFlg) ? -630f : 630f;
        Vector3 stPos = _sklInfo.atkPos;
        Vector2 jumpPos = Vector2.up * 200.0f;
        // The one-second fade is not awaited here. It keeps running while the camera zoom below
        // plays, and it is joined later by yielding jumpTurnCo.
        Coroutine jumpTurnCo = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
        {
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stAngle, edAngle, _t, NikuEase.EASING.QuadInOut));
            // The status position is written first and the ball is then placed from atkPos, so the
            // drawn ball follows the updated logical position on the same step.
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, ropePos, _t, NikuEase.EASING.Linear));
            _sklInfo.atkBall.SetPos(_sklInfo.atkPos);

            // bound
            Vector2 jumpOfsPos = NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            _sklInfo.atkBall.SetOffsetPos(jumpOfsPos);

            // アフターイメージの更新
            _sklInfo.AfterImageEffect.script.SetAfteraImageBuffer(_sklInfo.atkPos, _sklInfo.atkBall.GetOffsetPos(),
                                                                  Vector3.forward * _sklInfo.atkBall.GetOffsetRotZ());
        }, 1));
        // Kept in afterImageCr so the after-image is switched off only after this coroutine ends,
        // at the end of the method.
        Coroutine afterImageCr = StartCoroutine(_sklInfo.AfterImageEffect.script.SetAfterImage(_sklInfo.atkStatus));

        // The zoom starts 0.3 s into the one-second jump and lasts 0.2 s, so it finishes well
        // before the landing.
        yield return this.WaitForFixedSeconds(0.3f);
        // 中央へズーム
        yield return StartCoroutine(RingCamera.Instance.zoomInFreeCoroutine(ropePos.x, 0, 0.2f));
        // Waits for the remaining part of the jump before the rope is created.
        yield return jumpTurnCo;

        SoundManagerUI.Instance.PlaySE(SeId.SE_25, 1f);

        // SDクモ作成
        RopeWorkTowerBridgeCreateRopeObj(_sklInfo);

        // Must run after RopeWorkTowerBridgeCreateRopeObj, because the pull drives
        // ReplaceRopeObj.script.
        yield return StartCoroutine(RopeWorkTowerBridgePullRope(_sklInfo));

        // アフターイメージOFF
        yield return afterImageCr;
        // Turned off only after SetAfterImage has finished, so its last frames are not cut short.
        _sklInfo.AfterImageEffect.SetActive(false);
    }

    /// <summary>
    /// 端にくっつけるロープを準備
    /// </summary>
    private void RopeWorkTowerBridgeCreateRopeObj(RopeWorkTowerBridgeInfo _sklInfo)
    {
        // 未使用時起動させる
        var ropeObj = G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
        // Wraps the child found under LayerMove/LayerTOP as a KumoRope battle object. This
        // replaces any earlier ReplaceRopeObj held in the shared info.
        _sklInfo.ReplaceRopeObj = new SpSkillEffect<KumoRope>(ropeObj,
                                                              SpSkillEffectPrefabType.BattleObject,
                                                              null, null, ModelManager.BATTLEOBJID.KUMOROPE);
        _sklInfo.ReplaceRopeObj.SetActive(true);
        // SetupKumoRope is skipped when the wrapper has no script.
        if (_sklInfo.ReplaceRopeObj.script != null)
        {
            _sklInfo.ReplaceRopeObj.script.SetupKumoRope();
        }
    }

    /// <summary>
    /// 壁にぶつけてひっぱる
    /// </summary>
    IEnumerator RopeWorkTowerBridgePullRope(RopeWorkTowerBridgeInfo _sklInfo)
    {
        // Starts on the next fixed step, after the rope object has been activated.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 端へ移動しているロープをピンと引っ張っている感じにする
        var ropeDir = (_sklInfo.ringLeftFlg) ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT;
        // Hides the ring's own rope on this side so that only the pulled KumoRope is visible
        // there.
        RingRope.Instance.SetRopeDisp(ropeDir, false);
        Vector2 stPos = Vector2.zero;
        // The pull runs away from the centre, 1.5 body widths outward. Example: right side with
        // sizeH 40 gives an offset of (60, 0).
        Vector2 edPos = (((_sklInfo.ringLeftFlg) ? Vector3.right : Vector3.left) * (_sklInfo.atkStatus.sizeH * 1.5f));
        Vector2 ropeStPos = _sklInfo.atkPos;
        Vector2 ropeEdPos = edPos + ropeStPos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
        {
            var data = NikuEase.Lerp(stPos, edPos, _t);
            _sklInfo.atkBall.SetOffsetPos(data);

            // The rope end follows the same path as the ball, so the rope appears stretched by the
            // attacker.
            _sklInfo.ReplaceRopeObj.script.PullKumoRope(ropeDir, NikuEase.Lerp(ropeStPos, ropeEdPos, _t));
            
        }, 0.3F));

        // Clears the offset and moves the real position to its end point in one step, so the ball
        // does not jump on screen. Later hit and wall checks then use the pulled-back position.
        _sklInfo.atkBall.ClrOffsetPos();
        _sklInfo.atkStatus.setNowPos(ropeEdPos);
        _sklInfo.atkBall.SetPos(ropeEdPos);
    }

    /// <summary>
    /// 突進
    /// </summary>
    IEnumerator RopeWorkTowerBridgeAtkCharge(RopeWorkTowerBridgeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Puts the receiver at the ring centre, then raises it 1000 units through a display offset
        // so it can fall in over 0.45 s.
        _sklInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS3);
        _sklInfo.rcvBall.SetPos(_sklInfo.rcvPos);
        
        Vector2 offsetPos = Vector2.up * 1000;
        StartCoroutine(_sklInfo.rcvBall.ShadowScaleIn(0.45f, 0,0,0, NORVIRIX.Easing.Linear));
        var fallDownCo = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
        {
            var data = NikuEase.Lerp(offsetPos, Vector2.zero, _t, NikuEase.EASING.SinIn);
            _sklInfo.rcvBall.SetOffsetPos(data);
        }, 0.45F));

        // Waits three quarters of the fall (0.3375 s) before the camera pans toward the wall the
        // charge is heading for.
        yield return this.WaitForFixedSeconds(0.45f * 0.75f);
        RingCamera.ZoomInFree((_sklInfo.ringLeftFlg) ? -300f : 300f, 0f, 0.3f);

        // The charge aims at (∓300, 85), the mirror of the rope point used in the jump.
        double moveAngle = NikuMath.GetPoint2Ang(_sklInfo.atkPos, new Vector2((_sklInfo.ringLeftFlg) ? -300f : 300f, 85f));
        _sklInfo.atkStatus.setMoveDir(moveAngle);
        _sklInfo.atkStatus.setMoveSpd(8972.8f);

        // 残像処理の開始.
        _sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
        // The line starts with zero x scale and is stretched by
        // RopeWorkTowerBridgeStartLineEffect. A rotation of 180 degrees points it left when the
        // charge goes left.
        _sklInfo.shineLineEffect.localScale = new Vector3(0f, _sklInfo.atkStatus.chrScale, 1.0f);
        _sklInfo.shineLineEffect.localEulerAngles = Vector3.forward * ((_sklInfo.ringLeftFlg) ? 180f : 0f);
        _sklInfo.shineLineEffect.SetActive(true);
        // 伸びていく残像演出
        StartCoroutine(RopeWorkTowerBridgeStartLineEffect(_sklInfo));

        bool moveFlg = true;
        bool ropeAnimFlg = false;
        while (moveFlg)
        {
            // Steps once per fixed update until the move function reports a wall contact.
            // ropeAnimFlg persists across calls so the rope bounce plays only once.
            moveFlg = RopeWorkTowerBridgeAtkMove(_sklInfo, ref ropeAnimFlg);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The charge can end before the 0.45 s fall does, so the fall is joined here.
        yield return fallDownCo;
    }

    /// <summary>
    /// 移動
    /// </summary>
    private bool RopeWorkTowerBridgeAtkMove(RopeWorkTowerBridgeInfo _sklInfo, ref bool _ropeAnimFlg)
    {
        bool breakFlg = false;
        // Advances the attacker along the direction and speed set in RopeWorkTowerBridgeAtkCharge.
        _UpdateMovePosition(_sklInfo.atkId, 0);

        // 当たり判定
        RopeWorkTowerBridgeHitCheck(_sklInfo);

        // 横端判定
        if ((_sklInfo.ringLeftFlg && _sklInfo.atkPos.x <= 300) ||
            (!_sklInfo.ringLeftFlg && _sklInfo.atkPos.x >= -300))
        {
            if (!_ropeAnimFlg)
            {
                // ロープを跳ね返すアニメを再生
                _sklInfo.ReplaceRopeObj.script.BoundOneKumoRope((_sklInfo.ringLeftFlg) ? NIKU_ENUMS.NIKUDIR.LT : NIKU_ENUMS.NIKUDIR.RT);
                _ropeAnimFlg = true;
            }
        }

        int id = 0;
        // Every carried actor is moved and clamped on each step, even after an earlier one has
        // already hit the wall.
        foreach (var hit in _sklInfo.hitIDList)
        {
            id = hit;
            _UpdateMovePosition(id, 0);
            // 横端判定
            if (RopeWorkTowerBridgeWallHitCheck(_sklInfo, G_Ring.ChrList[id]))
            {
                breakFlg = true;
            }

        }

        // 敵アクターも判定
        if (!breakFlg && RopeWorkTowerBridgeWallHitCheck(_sklInfo, _sklInfo.atkStatus))
        {
            breakFlg = true;
        }

        // Stops the attacker and every carried actor at once and returns false, which ends the
        // charge loop.
        if (breakFlg)
        {
            _sklInfo.atkStatus.setMoveSpd(0);
            foreach (var hit in _sklInfo.hitIDList)
            {
                id = hit;
                G_Ring.ChrList[id].setMoveSpd(0);
            }
            return false;
        }

        return true;
    }

    /// <summary>
    /// 当たり判定
    /// </summary>
    private void RopeWorkTowerBridgeHitCheck(RopeWorkTowerBridgeInfo _sklInfo)
    {
        int rcvId = 0;
        // Scans slots 0 to 19 and skips those isTargetChr rejects and those already in hitIDList,
        // so each actor is caught at most once per charge.
        for (rcvId = 0; rcvId < 20; ++rcvId)
        {
            if (!isTargetChr(rcvId))
            {
                continue;
            }

            // 当たり判定済みならスルー
            if (_sklInfo.hitIDList.Contains(rcvId))
            {
                continue;
            }


            ChrStatus rcvChr = G_Ring.ChrList[rcvId];

            float atkRcvSizeH = _sklInfo.atkSize +  rcvChr.sizeH; 
            // Compares squared distances to avoid a square root. Example: atkSize 40 and sizeH 30
            // give a limit of 4900; an offset of (50, 50) gives 5000, so there is no hit.
            if (((Vector2)_sklInfo.atkPos - rcvChr.nowpos2).sqrMagnitude <= (atkRcvSizeH * atkRcvSizeH))
            {
                _sklInfo.hitIDList.Add(rcvId);

                rcvChr.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

                // マジックナンバー(縄張りタワーブリッジ固定値)
                double moveAngle = NikuMath.GetPoint2Ang(rcvChr.nowpos2, new Vector2((_sklInfo.ringLeftFlg) ? -300f : 300f, 85f));
                rcvChr.setMoveDir(moveAngle);
                // ※念の為atkのスピードを代入
                rcvChr.setMoveSpd(_sklInfo.atkStatus.getMoveSpd());

                G_ChrBall[rcvId].ChgChrIdleOFF();
                rcvChr.HideLifeGaugeIfMyClientEnemy();

                // エフェクト
                _DispSpChrEffectJump(false, rcvId);
            }
        }
    }

    /// <summary>
    /// 縄張りタワーブリッジ用の壁判定
    /// </summary>
    private bool RopeWorkTowerBridgeWallHitCheck(RopeWorkTowerBridgeInfo _sklInfo, ChrStatus _checkChrStatus)
    {
        // Only the wall the charge heads toward is checked: -300 when ringLeftFlg is set, +300
        // otherwise.
        float posX = _checkChrStatus.nowpos.x;
        var bounceFlg = false;

        // 壁判定
        if (_sklInfo.ringLeftFlg)
        {
            // 端超え判定
            if (posX - _checkChrStatus.sizeH <= -300)
            {
                // Clamps the actor 2 units inside the wall. Example: sizeH 30 at x -275 gives -305
                // ≤ -300, so x becomes -268.
                posX = -300 + (float)_checkChrStatus.sizeH + 2;
                bounceFlg = true;
            }
        }
        else
        {
            // 端超え判定
            if (posX + _checkChrStatus.sizeH >= 300)
            {
                posX = 300 - (float)_checkChrStatus.sizeH - 2;
                bounceFlg = true;
            }
        }

        // The position is written back whether or not it was clamped. y and z are kept.
        _checkChrStatus.setNowPos(new Vector3(posX, _checkChrStatus.nowpos.y, _checkChrStatus.nowpos.z));

        return bounceFlg;
    }

    /// <summary>
    /// アタックライン
    /// 伸びていく残像演出
    /// </summary>
    IEnumerator RopeWorkTowerBridgeStartLineEffect(RopeWorkTowerBridgeInfo _sklInfo)
    {
        // 1F遅らせる.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The line grows to full length in 0.3 s, stays for 0.3 s, then thins out in 0.2 s.
        float time = 0.3f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // Moves with the attacker while growing. During the hold that follows, its position is
            // not updated.
            _sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
            float data = NikuEase.Lerp(0f, 1.0f, _t);
            _sklInfo.shineLineEffect.localScale = new Vector3(data, _sklInfo.atkStatus.chrScale, 1.0f);
        }, time, false));

        // 消さずに残す
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _sklInfo.shineLineEffect.localPosition = _sklInfo.atkPos;
            // The second phase shrinks the thickness (y) back from chrScale to 0 at full length.
            float data = NikuEase.Lerp(_sklInfo.atkStatus.chrScale, 0f, _t);
            _sklInfo.shineLineEffect.localScale = new Vector3(1.0f, data, 1.0f);
        }, 0.2f, false));

        _sklInfo.shineLineEffect.SetActive(false);
    }

    /// <summary>
    /// ダメージ
    /// </summary>
    private void RopeWorkTowerBridgeUpdateDamage(RopeWorkTowerBridgeInfo _sklInfo)
    {
        // ビブレーション
        G_BoundEffect.SetBoundEx(75, 0.5f, false,15,false);

        // SE 打撃
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);

        // おたまじゃくしメッセージ
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f, true);

        // ヒットエフェクト
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, (Vector2)_sklInfo.rcvPos, 0.2f,
                           true, _sklInfo.hitWeak, _sklInfo.atkStatus);

        // The main receiver is damaged with firstHitDamage and the skill's hit count. Every value
        // returned is added to totalDamage.
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        int realDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.firstHitDamage, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        _sklInfo.totalDamage += realDamage;
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, realDamage);

        // 当たり判定済みの相手へ
        foreach (var hitId in _sklInfo.hitIDList)
        {
            // Skips rcvId so the main receiver is not damaged twice when it is also in the hit
            // list. Other caught actors take one hit of their own skill damage.
            if (hitId != _sklInfo.rcvId)
            {
                G_Ring.ChrList[hitId].ShowLifeGaugeIfMyClientEnemy();
                realDamage = (int)BKUP_SP_UpdateDmage(hitId, _sklInfo.atkId, (int)GetSkillDmage(hitId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                _sklInfo.totalDamage += realDamage;
                SetHitDmagePos(hitId, _sklInfo.atkId, realDamage);
            }
        }
    }

    /// <summary>
    /// 本体の位置を戻してリターンジャンプ
    /// </summary>
    IEnumerator RopeWorkTowerBridgeReturnJump(RopeWorkTowerBridgeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var coList = new List<Coroutine>();

        // The attacker and receiver returns start together, and the step ends when both coroutines
        // have finished.
        coList.Add(StartCoroutine(RopeWorkTowerBridgeAtkReturnJump(_sklInfo)));
        coList.Add(StartCoroutine(RopeWorkTowerBridgeRcvReturnJump(_sklInfo)));

        yield return this.WaitForCoroutineGroup(coList);
    }

    /// <summary>
    /// 攻撃側リターンジャンプ
    /// </summary>
    IEnumerator RopeWorkTowerBridgeAtkReturnJump(RopeWorkTowerBridgeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector3 stPos = _sklInfo.atkPos;
        var edMoveSize = _sklInfo.atkSize * 4.0f;
        // Lands four body widths away from the charge wall. Example: left side with atkSize 40
        // gives x = -300 + 160 = -140.
        var edPosX = (_sklInfo.ringLeftFlg) ? -300.0f + edMoveSize : 300.0f - edMoveSize;
        Vector3 edPos = new Vector3(edPosX, _sklInfo.atkPos.y, _sklInfo.atkPos.z);

        float stRot = _sklInfo.atkBall.GetOffsetRotZ();
        // The end angle is a class constant multiplied by 4, chosen by side.
        float edRot = ((_sklInfo.ringLeftFlg) ? KUMO_ROT_DOWNPC : SD_ROT_RETURNJUMP) * 4;

        Vector2 jumpPos = Vector2.up * 200.0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
        {
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            _sklInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t));

            // bound
            Vector2 data = NikuEase.LerpWave(Vector2.zero, jumpPos, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            _sklInfo.atkBall.SetOffsetPos(data);
            
        }, 0.3F));
    }

    /// <summary>
    /// ジャンプにより押し出されたアクターの戻り
    /// </summary>
    IEnumerator RopeWorkTowerBridgeRcvReturnJump(RopeWorkTowerBridgeInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 当たり判定済みの相手へ
        foreach (var hitId in _sklInfo.hitIDList)
        {
            var rcvStatus = G_Ring.ChrList[hitId];
            var atkStatus = _sklInfo.atkStatus;
            var rcvBall = G_ChrBall[hitId];

            Vector3 stPos = rcvStatus.nowpos;
            float edMoveSize = rcvStatus.sizeH * 4;
            float edPosX = (_sklInfo.ringLeftFlg) ? -300f + edMoveSize : 300f - edMoveSize;
            // x comes from each actor's own size, but y and z are taken from the main receiver, so
            // every caught actor lands on that row.
            Vector3 edPos = new Vector3(edPosX, _sklInfo.rcvPos.y, _sklInfo.rcvPos.z);

            // These 0.3 s fades are started and not awaited. This coroutine therefore completes
            // right after starting them, and the group wait in RopeWorkTowerBridgeReturnJump does
            // not wait for their end.
            StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
            {
                rcvStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t));
            }, 0.3F));

            // jump
            Vector2 jumpPos = Vector2.up * 100.0f;
            // Caught actors hop 100 units high, half the attacker's hop.
            StartCoroutine(NORVIRIX.Fade.FloatFade((_t) => 
            {
                Vector2 data = NikuEase.LerpWave(Vector2.zero, jumpPos ,_t, NikuEase.EASINGWAVE.QuadOutInWave);
                rcvBall.SetOffsetPos(data);
            }, 0.3F));
        }
    }

    public void PhaseSP_NAPALSTRETCH()
    {
        // Starts the _PhaseSP_NAPALSTRETCH coroutine and returns at once without waiting for it.
        StartCoroutine(_PhaseSP_NAPALSTRETCH());
    }
}
