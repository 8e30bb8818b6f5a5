/*
 * Runs a drop-kick special in which the attacker slides along a shot angle, kicks the first
 * character it touches and sends each struck character flying along the same angle into others.
 * DropKickSunshineMain runs setup, then a jump timed from the distance to the first character (or
 * the wall) in the path. After that a fixed-step loop calls DropKickSunshineMoving every frame
 * until DropKickSunshineStopCheck returns false or SD_ROT_RETURNJUMP seconds pass. All steps share
 * one DropKickBaseInfo, which holds the first-hit id, the list of characters hit, the pause after
 * each hit and the per-target weak-hit results. DropKickSunshineWallCheck both detects the walls
 * and moves each character it checks by one step, so the stop check is also what advances them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{   // ドロップキック陽光

    public void PhaseStartBranchDropKickSunshine()
    {
        DropKickSunshineInfo spInfo = new DropKickSunshineInfo(G_SklUseID);

        // Starting the coroutine before setting the phase is fine here, because
        // DropKickSunshineMain yields before doing any work.
        StartCoroutine(DropKickSunshineMain(spInfo));

        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    }

    private IEnumerator DropKickSunshineMain(DropKickBaseInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        DropKickSunshineSetup(_spInfo);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);
        double hitRange = DropKickSunshineFirstHitRange(_spInfo);
        yield return StartCoroutine(DropKickSunshineJumping(_spInfo, hitRange));
        yield return StartCoroutine(DropKickSunshineMoveAction(_spInfo));
        // A FirstHitCharaId of -1 means the attacker never touched anyone, so the return motion
        // that a first hit would have started is played here.
        if (_spInfo.FirstHitCharaId == -1)
        {   // MovingでHit対象がいなかった場合は、復帰動作をしてない
            yield return StartCoroutine(DropKickSunshineMotion(_spInfo, 0.1f, true));
        }
        else
        {   // バウンド演出
            // Only when a first hit happened, the bound effect plays and gets 0.5 s before the
            // ending sequence.
            G_BoundEffect.SetBoundEx(40, 0.5f, true, 15, false);
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
        }
        yield return StartCoroutine(spMobAnaStart(_spInfo.totalDamage));

        DropKickSunshineExit(_spInfo);

        SetPhaseSts(PHASE_STS.TURNEND);

        // Redundant at the end of an iterator; the coroutine would end here anyway.
        yield break;
    }

    private void DropKickSunshineSetup(DropKickBaseInfo _spInfo)
    {
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        // The shot angle comes from G_VectED and G_VectST, and the attacker is set moving along it
        // at a speed of 560.8.
        _spInfo.ShotAngle = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        _spInfo.atkStatus.setMoveDir(_spInfo.ShotAngle);
        _spInfo.atkStatus.setMoveSpd(560.8f);
        _DispSpChrEffectDefault(false);

        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.atkBall.ClearOffsetRotZ();
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
    }

    /// <summary>
    /// Finds the distance the attacker will travel before its first contact, and the jump timing is
    /// based on it.
    /// </summary>
    private double DropKickSunshineFirstHitRange(DropKickBaseInfo _spInfo)
    {   // 飛ばしていく方向と、最初に当たるキャラの距離の取得
        List<NikuValueSort> sortList = new List<NikuValueSort>();
        double range = 0;

        // Scans the 20 character slots, skipping the attacker and any slot that fails isTargetChr.
        for (int i = 0; i < 20; i++)
        {
            if (i == _spInfo.atkId) continue;

            ChrStatus currentChar = G_Ring.ChrList[i];
            if (currentChar.isTargetChr() == false)
            {
                continue;
            }

            // Keeps only characters that ChkBeamHit, given both sizes, reports as crossing the
            // path along ShotAngle.
            if (NikuMath.ChkBeamHit(_spInfo.atkPos, currentChar.nowpos2, _spInfo.ShotAngle, _spInfo.atkSize, currentChar.sizeH) == false)
            {
                continue;
            }

            var temp = new NikuValueSort();
            temp.BallID = i;
            temp.ValueF = (float)NikuMath.GetPoint2Dist(_spInfo.atkPos, currentChar.nowpos2);
            sortList.Add(temp);
        }

        if (sortList.Count > 0)
        {
            // After sorting, the first entry is used as the nearest character in the path.
            sortList.Sort();
            range = NikuMath.GetPoint2Dist(_spInfo.atkPos, G_Ring.ChrList[sortList[0].BallID].nowpos2);
        }
        else
        {   // 何とも当たらない場合は、スペシャルキャラが退避するはずの壁までの距離を取得
            // With nothing in the path, the distance to the wall along the shot angle is used
            // instead.
            Vector2 wallDist = NikuMath.GetWallHitPos(_spInfo.atkPos, _spInfo.ShotAngle, _spInfo.atkSize);
            range = NikuMath.GetPoint2Dist(_spInfo.atkPos, wallDist);
        }

        return range;
    }

    private IEnumerator DropKickSunshineJumping(DropKickBaseInfo _spInfo, double _hitRange)
    {   // ジャンプとムーブ　最初の1体目に当たるまでの時間の算出
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // moveFrame is the number of steps needed to cover the range at the attacker's per-step
        // speed.
        float moveFrame = (float)(_hitRange / _spInfo.atkStatus.getMoveSpd2Val());
        // Converts half of those steps into seconds at 0.02 s per step. For example, 400 units at
        // 20 per step gives 20 steps and a time of 0.2 s.
        float moveTime = 0.02f * moveFrame / 2;
        if (moveTime <= 0.02f)
        {   //最低で1フレーム分は確保したい
            moveTime = 0.02f;
        }

        yield return base.StartCoroutine(CommonOffsetJumpPreliminaryMove(_spInfo.atkStatus));
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);

        // Not awaited, so the kick pose plays while DropKickSunshineMoveAction starts moving the
        // attacker.
        StartCoroutine(DropKickSunshineMotion(_spInfo, moveTime));
    }

    /// <summary>
    /// Tilts the attacker to the kick angle and lifts it 30 units. When _isRevert is true it plays
    /// the same motion backwards, returning to no tilt and no offset.
    /// </summary>
    private IEnumerator DropKickSunshineMotion(DropKickBaseInfo _spInfo, float _time, bool _isRevert = false)
    {   // キックモドリと、キック動作の管理
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_isRevert)
        {   // 復帰後に物体に当たるとアカンので、1まんせかんど。ウエイトする
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, DEVIL_WAIT_TIME);
        }

        // Turns the shot angle into a tilt a quarter turn from it, and folds values above 180 into
        // the negative range. For example, 210 becomes 300, and 300 % 180 - 180 gives -60.
        float kickAngle = (float)(NikuMath.ModRotVal(_spInfo.ShotAngle) + 90);
        if (kickAngle > 180f)
        {   // 時計回りなのか逆時計回りなのか、ここで分ける事も出来そうだが、加工しない
            kickAngle = kickAngle % 180f - 180f;
        }

        float startAngle = (!_isRevert) ? 0f : kickAngle;
        float endAngle = (!_isRevert) ? kickAngle : 0f;
        Vector2 moveOffsetPos = Vector2.up * 30f;
        Vector2 startOffsetPos = (!_isRevert) ? Vector2.zero : moveOffsetPos;
        Vector2 endOffsetPos = (!_isRevert) ? moveOffsetPos : Vector2.zero;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
        {
            _spInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(startAngle, endAngle, t, NikuEase.EASING.Linear));
            _spInfo.atkBall.SetOffsetPos(NikuEase.Lerp(startOffsetPos, endOffsetPos, t, NikuEase.EASING.QuadIn));
        }, _time));
    }

    private IEnumerator DropKickSunshineMoveAction(DropKickBaseInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool isMoving = true;
        float maxWait = SD_ROT_RETURNJUMP;

        // The loop stops when the step returns false or when SD_ROT_RETURNJUMP seconds of fixed
        // steps have run out, whichever comes first.
        while (isMoving && (maxWait -= Time.fixedDeltaTime) > 0f)
        {
            // While HitWait is above 0 after a blow, no movement or collision checks run, which
            // gives a short hit pause.
            if (_spInfo.HitWait > 0f)
            {
                _spInfo.HitWait -= Time.fixedDeltaTime;
                yield return YieldInstructionCache.WaitForFixedUpdate;
                continue;
            }

            isMoving = DropKickSunshineMoving(_spInfo);

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Runs once per fixed step. Before any hit it tests the attacker against each character; after
    /// the first hit it tests against shotBallStatus. Either way it ends with the stop check.
    /// </summary>
    private bool DropKickSunshineMoving(DropKickBaseInfo _spInfo)
    {   // 動いている最中の当たり判定
        for (int i = 0; i < 20; i++)
        {
            ChrStatus currentChar = G_Ring.ChrList[i];
            // The first character kicked is never tested again.
            if ((_spInfo.FirstHitCharaId != -1) && (i == _spInfo.FirstHitCharaId))
            {
                continue;
            }

            if (currentChar.isTargetChr() == false)
            {
                continue;
            }

            // Once HitEnemyList holds InvolveNum entries, no further character can be hit.
            if (_spInfo.HitEnemyList.Count >= _spInfo.InvolveNum)
            {   // 必殺技に関わる味方が十分揃ってたら当たり判定を取らない
                continue;
            }

            if (_spInfo.HitEnemyList.Exists(checkId => checkId == i))
            {
                continue;
            }

            if (_spInfo.FirstHitCharaId == -1)
            {   // 一体目の当たり判定の有無
                float hitRange = Vector2.Distance(_spInfo.atkStatus.nowpos2, currentChar.nowpos2);
                // Contact happens when the centres are no farther apart than the two sizes added
                // together.
                if (hitRange <= (currentChar.sizeH + _spInfo.atkSize))
                {   // 一体目
                    _spInfo.FirstHitCharaId = i;
                    // The attacker stops, starts its return pose and sends the first character
                    // flying. Later characters in this same pass are then tested through the else
                    // branch.
                    _spInfo.atkStatus.setMoveSpd(0);
                    StartCoroutine(DropKickSunshineMotion(_spInfo, 0.1f, true));
                    DropKickSunshineBlowAction(_spInfo, _spInfo.atkStatus, currentChar);
                    _StartSkillOnomatopoeia(_spInfo.FirstHitCharaId, 60f, 60f, false);
                }
            }
            else
            {   // 二体目以降の当たり判定
                float hitRange = Vector2.Distance(_spInfo.shotBallStatus.nowpos2, currentChar.nowpos2);
                if (hitRange > (currentChar.sizeH + _spInfo.shotBallStatus.sizeH))
                {
                    continue;
                }

                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);
                DropKickSunshineBlowAction(_spInfo, _spInfo.shotBallStatus, currentChar);
                // Recorded here so the same character cannot be hit twice. The first character is
                // not added to this list.
                _spInfo.HitEnemyList.Add(i);
            }

        }

        return DropKickSunshineStopCheck(_spInfo);
    }

    /// <summary>
    /// Sends the target along the shot angle at a speed of 4486.4, works out weak-point damage
    /// against the character that hit it, and shows the damage and a hit effect at their midpoint.
    /// </summary>
    private void DropKickSunshineBlowAction(DropKickBaseInfo _spInfo, ChrStatus _shotBallStatus, ChrStatus _targetStatus)
    {   // 与ダメージ、次のキャラへ飛んでいく処理
        int rcvId = _targetStatus.chrid;
        _targetStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _targetStatus.setMoveDir(_spInfo.ShotAngle);
        _targetStatus.setMoveSpd(4486.4f);

        bool isWeak = ChkHitWeak(rcvId, _shotBallStatus.chrid, -1, true, false, false);
        int dmg = SeqBattle.Instance.GetSkillDamageWeakCheck(rcvId, isWeak);
        int disp_dmg = (int)BKUP_SP_UpdateDmage(rcvId, _spInfo.atkId, dmg, 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(rcvId, _spInfo.atkId, disp_dmg, false);

        Vector2 pos = NikuMath.GetMedPoint(_shotBallStatus.nowpos2, _targetStatus.nowpos2);
        _SetSkillHitEffect(_spInfo.atkId, rcvId, pos, 0.2f, false, isWeak, _targetStatus);

        // Pauses the collision loop for this many seconds after every blow.
        _spInfo.HitWait = 0.06626636f;
        _spInfo.WeakHitList.Add(rcvId, isWeak);
    }

    /// <summary>
    /// Returning false ends the move loop. Hitting a wall before any kick returns false at once.
    /// </summary>
    private bool DropKickSunshineStopCheck(DropKickBaseInfo _spInfo)
    {   // 動くの止める判断
        bool isAllStop = true;
        if (DropKickSunshineWallCheck(_spInfo.atkStatus))
        {   // スペシャルキャラ本体が、壁とぶつかったら、移動を止める
            _spInfo.atkStatus.setMoveSpd(0);
            if (_spInfo.FirstHitCharaId == -1)
            {   // 一体目にぶつかる前は、壁にぶつかったら停止する
                return false;
            }
        }

        // Before any kick the result starts true. After a kick it becomes true only if at least
        // one moving, struck character has not reached a wall.
        isAllStop = (_spInfo.FirstHitCharaId == -1) ? true : false;
        for (int i = 0; i < 20; i++)
        {
            ChrStatus currentChar = G_Ring.ChrList[i];
            if (currentChar.isTargetChr() == false)
            {
                continue;
            }

            bool isExistHitList = _spInfo.HitEnemyList.Exists(checkId => checkId == i);
            // Only the first kicked character and those in HitEnemyList are checked here.
            if (i != _spInfo.FirstHitCharaId && isExistHitList == false)
            {   // 一度でも、吹き飛ばしたヒットリストと最初に蹴られた人以外の味方は除外
                continue;
            }

            if (currentChar.getMoveSpd() == 0)
            {
                continue;
            }

            if (DropKickSunshineWallCheck(currentChar))
            {
                // A struck character that reaches a wall takes impact damage and does not count
                // toward keeping the loop going.
                DropKickSunshineImpactDamageAction(_spInfo, currentChar);
            }
            else
            {   // 1人でも動いているキャラが居たらフラグを立てる
                isAllStop = true;
            }
        }

        return isAllStop;
    }

    /// <summary>
    /// Works out the next position from one step of the current speed and direction, clamps it
    /// inside the ring with a margin of 2, and writes it back even when no wall was hit.
    /// </summary>
    private bool DropKickSunshineWallCheck(ChrStatus _checkStatus)
    {   // 味方も壁判定を取る
        float newPosX = _checkStatus.nowpos.x;
        float newPosY = _checkStatus.nowpos.y;
        var moveSpeed = _checkStatus.getMoveSpd2Val();
        var moveDir = _checkStatus.getMoveDir();
        Vector2 movePos = NikuMath.GetAng2Vect(moveSpeed, moveDir);

        bool isHitX = false;
        bool isHitY = false;

        #region X
        newPosX += movePos.x;
        // For example, x = 280 with size 30 and a step of 0 gives a right edge of 310, which is
        // past 300, so x becomes 300 - 30 - 2 = 268.
        if ((newPosX - _checkStatus.sizeH) <= -300f)
        {
            newPosX = -300f + _checkStatus.sizeH + 2;// 2 = はみ出さないオフセット
            isHitX = true;
        }
        if ((newPosX + _checkStatus.sizeH) >= 300f)
        {
            newPosX = 300f - _checkStatus.sizeH - 2;
            isHitX = true;
        }
        #endregion

        #region Y
        // The vertical limits are -260 and 440, unlike the symmetric ±300 used for x.
        newPosY += movePos.y;
        if ((newPosY - _checkStatus.sizeH) <= -260f)
        {
            newPosY = -260f + _checkStatus.sizeH + 2;
            isHitY = true;
        }
        if ((newPosY + _checkStatus.sizeH) >= 440f)
        {
            newPosY = 440f - _checkStatus.sizeH - 2;
            isHitY = true;
        }
        #endregion

        // The rope reaction runs only for a character that is moving, even though the position is
        // written in both cases.
        if (_checkStatus.getMoveSpd() != 0)
        {
            SetHitRope(newPosX, newPosY, isHitX, isHitY);
        }

        _checkStatus.setNowPos(new Vector3(newPosX, newPosY, _checkStatus.nowpos.z));

        return isHitX || isHitY;
    }
}
