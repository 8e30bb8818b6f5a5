/*
 * Finds which characters fall inside circular, fan-shaped and rectangular attack areas, builds
 * target id lists (random, strongest, team members, attack-power order), and runs the boss
 * over-body sequence. The area queries walk the character slots on G_instance.G_Ring.ChrList. The
 * circle and line queries read per attacker/target hit records through HitManager.chkHit and clear
 * them with clrHit when a target is outside the area, so a target is reported again only after
 * leaving and re-entering. Weak-point results come from ChkHitWeak plus a position test on the
 * target's AllWeakHitPos. The over-body coroutines flag every character, play bounce and flash
 * effects, open the OverOverBody scene, wait for it to end, then refresh parameter caches and undo
 * the flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Holoville.HOTween;
using Niku.Models.Data;
using Beltelio;
using Valtetec.Models.Data;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Circle test whose radius is padded by each target's sizeH. Example: _radius 100, sizeH 30,
    /// target 120 away gives 120 &lt;= 130, so it is a candidate. A target outside the padded
    /// circle has its hit record cleared. A target already recorded in HitManager is skipped, and
    /// this method never sets the record itself. The counter and knock-back filters can each be
    /// turned off. The weak flag comes from ChkHitWeak with the radius rounded to an int.
    /// </summary>
    public static List<SimpleHitInformation> GetAllEnemyInfoInRange(
        int atkId,
        Vector2 _center,
        float _radius,
        bool _checkCounter = true,
        bool _checkKnockBack = true,
        bool _skillFlag = false)
    {
        List<SimpleHitInformation> HitInfoList = new List<SimpleHitInformation>();

        // Indexes the first 20 slots directly, so ChrList must hold at least 20 entries.
        for(int ix = 0; ix < 20; ix++)
        {
            ChrStatus targetChr = G_instance.G_Ring.ChrList[ix];
            if(!targetChr.isTargetChr()) { continue; }
            if((_checkCounter) && (targetChr.isInCounterExe)) { continue; }
            if((_checkKnockBack) && (targetChr.chrBall.IsConfKnockBack())) { continue; }

            float dis = Vector2.Distance(_center, targetChr.nowpos2);
            if(dis > (_radius + targetChr.sizeH))
            {
                HitManager.clrHit(atkId, targetChr.chrid);
                continue;
            }
            // This check runs only after the range test, so only targets inside the circle keep
            // their hit record.
            if(HitManager.chkHit(atkId, targetChr.chrid))
            {
                continue;
            }
            bool weakHit = ChkHitWeak(targetChr.chrid, atkId, Mathf.RoundToInt(_radius), _skillFlag, false, false);
            HitInfoList.Add(new SimpleHitInformation(targetChr, weakHit));
        }

        return HitInfoList;
    }

    /// <summary>
    /// Returns only the RcvId of each result. It has the same side effects as the full query,
    /// including the PvP weak-hit count.
    /// </summary>
    public static List<int> GetAllEnemyIdInFanShapedArea(
        int centerId,
        Vector2 center,
        Vector2 fanCenterDirection,
        float spreadAngle,
        float areaRadius,
        bool _considerTargetForFanShape = true,
        bool _considerTargetForRadius = true,
        bool _IsPvpWeakHitManual = false)
    {
        return GetAllEnemyInfoInFanShapedArea(centerId, center, fanCenterDirection, spreadAngle, areaRadius, _considerTargetForFanShape, _considerTargetForRadius, _IsPvpWeakHitManual).Select(info => info.RcvId).ToList();
    }

    /// <summary>
    /// Uses the attacker's chrid as the centre id and its nowpos2 as the apex. ToList returns a new
    /// list built from the query's results.
    /// </summary>
    public static List<SimpleHitInformation> GetAllEnemyInfoInFanShapedArea(
        ChrStatus atkStatus,
        Vector2 fanCenterDirection,
        float spreadAngle,
        float areaRadius,
        bool _considerTargetForFanShape = true,
        bool _considerTargetForRadius = true,
        bool _IsPvpWeakHitManual = false)
    {
        return GetAllEnemyInfoInFanShapedArea(atkStatus.chrid, atkStatus.nowpos2, fanCenterDirection, spreadAngle, areaRadius, _considerTargetForFanShape, _considerTargetForRadius, _IsPvpWeakHitManual).ToList();
    }

    /// <summary>
    /// Builds the fan as two boundary rays at the direction's angle plus and minus half of
    /// spreadAngle, in degrees, each 1000 units long. Example: direction angle -90 becomes 270;
    /// spread 60 gives ang 30; ang1 = 300 becomes -60 and ang2 = 240 becomes -120. Unlike the
    /// circle and line queries, this one never consults or clears HitManager, so the same target is
    /// returned on every call while it stays inside.
    /// </summary>
    public static List<SimpleHitInformation> GetAllEnemyInfoInFanShapedArea(
        int centerId,
        Vector2 center,
        Vector2 fanCenterDirection,
        float spreadAngle,
        float areaRadius,
        bool _considerTargetForFanShape = true,
        bool _considerTargetForRadius = true,
        bool _IsPvpWeakHitManual = false)
    {
        List<SimpleHitInformation> HitInfoList = new List<SimpleHitInformation>();

        // 中心の座標と中心ベクトルをもとに、直線2本の傾きを求める計算です

        // 中心
        Vector2 chrPosWeak = center;

        // 中心ベクトルの角度
        double cngle = fanCenterDirection.GetAngle();

        // 中心軸から何度ずつ開いているかの角度（度数法）
        double ang = (double)spreadAngle / 2.0;

        // 直線の角度
        double ang1 = 0.0;
        double ang2 = 0.0;

        // b is the sine of the half angle. Later the apex is pulled back along the direction by
        // sizeH*2/|b|, which widens the wedge for larger targets. Example: spread 60 gives b =
        // 0.5, so sizeH 30 gives a factor of 120. fanCenterDirection is used as given, so the
        // shift also scales with that vector's length.
        float b = (float)Math.Sin((ang / 180.0) * Math.PI);

        if (cngle < 0)
        {
            cngle += 360;
        }

        // 角度を加算して角度 : 0 ～ 720
        ang1 = (cngle + ang);

        // 360度を超えていたら丸める
        ang1 = ang1 % 360.0;

        // C# % keeps the sign of the dividend, so a negative ang2 such as 10 - 40 = -30 stays -30,
        // which is already in range. Only values above 180 need wrapping.
        ang2 = cngle - ang;
        ang2 = ang2 % 360.0;

        if (ang1 > 180.0)
        {
            // 180度より足していたら引く
            ang1 -= 360.0;
        }
        if (ang2 > 180.0)
        {
            ang2 -= 360.0;
        }

        // 二本の直線を求める計算の流れです。

        // 直線 1
        float y = (float)Math.Sin((ang1 / 180.0) * Math.PI);
        float x = (float)Math.Cos((ang1 / 180.0) * Math.PI);
        // The unshifted rays (ed1Weak, ed2Weak) are used only for the weak-point position test.
        // The body test uses the per-target shifted rays.
        Vector2 ed1Weak = chrPosWeak + new Vector2(x, y) * 1000;

        // 直線 2
        float y2 = (float)Math.Sin((ang2 / 180.0) * Math.PI);
        float x2 = (float)Math.Cos((ang2 / 180.0) * Math.PI);
        Vector2 ed2Weak = chrPosWeak + new Vector2(x2, y2) * 1000;

        for (int i = 0; i < 20; i++)
        {
            ChrStatus targetChr = G_instance.G_Ring.ChrList[i];
            bool weakHit = false;

            // The shift depends on each target's sizeH, so the shifted apex and rays are rebuilt
            // on every iteration.
            Vector2 shiftedCenterForFanShape =
                _considerTargetForFanShape
                    ? fanCenterDirection * (targetChr.sizeH * 2 / Math.Abs(b))
                    : Vector2.zero;
            Vector2 shiftedStPos = chrPosWeak - shiftedCenterForFanShape;
            Vector2 shiftedLineLeft = shiftedStPos + new Vector2(x, y) * 1000;
            Vector2 shiftedLineRight = shiftedStPos + new Vector2(x2, y2) * 1000;

            if (targetChr.isTargetChr() == false) { continue; }
            if (targetChr.isInCounterExe) { continue; }
            // Pads the radius by the target's size when _considerTargetForRadius is set. For
            // example, 200 plus sizeH 30 gives 230.
            var adjustedAreaRadius = areaRadius + (_considerTargetForRadius ? targetChr.sizeH : 0);
            // When ChkHitWeak passes, weakHit is true if any weak position is within the padded
            // radius of the apex and lies between the unshifted rays (ChkSide <= 0 against ray 1
            // and >= 0 against ray 2). If no weak position qualifies, the target falls back to the
            // same body test as the else branch.
            float dis = Vector2.Distance(center, targetChr.nowpos2);
            // 弱点ヒットかどうか
            if (ChkHitWeak(i, centerId, (int) areaRadius, false, false, true))
            {
                // 弱点ヒットだったらcld.sizeHどうこうしない
                // & 1個でも弱点の座標が入ってたらtrue
                weakHit = targetChr.AllWeakHitPos.Exists(_wPos =>
                    NikuMath.ChkHitPosition(chrPosWeak.x, chrPosWeak.y, _wPos.x, _wPos.y, (int) adjustedAreaRadius)
                    && NikuMath.ChkSide(_wPos, chrPosWeak, ed1Weak) <= 0
                    && NikuMath.ChkSide(_wPos, chrPosWeak, ed2Weak) >= 0);
                // もし一つも入ってなかったら、
                if (!weakHit && (NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineLeft) > 0
                    || NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineRight) < 0
                    || dis > adjustedAreaRadius))
                {
                    continue;
                }
                // Pushes the target centre forward by sizeH and rejects it if that point is more
                // than 90 degrees off the direction, so targets behind the apex fail even though
                // the shifted apex lies behind it. Example: direction (1,0), apex (0,0). A target
                // at (-50,0) with sizeH 30 gives a point at (-20,0), 180 degrees off, so it is
                // rejected. A target at (-20,0) gives (10,0), so it is kept.
                Vector2 child = targetChr.nowpos2 + (fanCenterDirection.normalized * targetChr.sizeH);
                if (Vector2.Angle(fanCenterDirection, child - center) > 90.0f)
                {
                    continue;
                }
            }
            else
            {
                // The non-weak path runs the distance test first, then the two shifted side tests,
                // then the behind-apex test. Any failure skips the target.
                if (dis > adjustedAreaRadius)
                {
                    continue;
                }
                if (NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineLeft) > 0 || NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineRight) < 0)
                {
                    continue;
                }
                Vector2 child2 = targetChr.nowpos2 + (fanCenterDirection.normalized * targetChr.sizeH);
                if (Vector2.Angle(fanCenterDirection, child2 - center) > 90.0f)
                {
                    continue;
                }
            }

            // Counts once for each weak target added. Passing _IsPvpWeakHitManual as true leaves
            // the counting to the caller.
            if (weakHit && !_IsPvpWeakHitManual)
            {
                // HitInfoListに入る場合はヒット処理が呼ばれる前提でPvpWeakHitCountUpを行う
                PvpWeakHitCountUp(centerId, i, (int)adjustedAreaRadius);
            }
            // The result is built from the slot index here, whereas the circle and line queries
            // build it from the ChrStatus.
            HitInfoList.Add(new SimpleHitInformation(i, weakHit));
        }

        return HitInfoList;
    }

    /// <summary>
    /// Same algorithm as the overload above, except that the weak branch also requires
    /// G_instance._isHitWeakComboType to accept _combotype. When it does not, every target goes
    /// through the body test and weakHit stays false. A change to either overload's geometry should
    /// be made in both.
    /// </summary>
    public static List<SimpleHitInformation> GetAllEnemyInfoInFanShapedArea(
        int _centerId,
        Vector2 _center,
        Vector2 _fanCenterDirection,
        float _spreadAngle,
        float _areaRadius,
        ComboData.Type _combotype,
        bool _considerTargetForFanShape = true,
        bool _considerTargetForRadius = true,
        bool _IsPvpWeakHitManual = false)
    {
        List<SimpleHitInformation> HitInfoList = new List<SimpleHitInformation>();
        // 中心の座標と中心ベクトルをもとに、直線2本の傾きを求める計算です

        // 中心
        Vector2 chrPosWeak = _center;

        // 中心ベクトルの角度
        double cngle = _fanCenterDirection.GetAngle();

        // 中心軸から何度ずつ開いているかの角度（度数法）
        double ang = (double)_spreadAngle / 2.0;

        // 直線の角度
        double ang1 = 0.0;
        double ang2 = 0.0;

        float b = (float)Math.Sin((ang / 180.0) * Math.PI);

        if (cngle < 0)
        {
            cngle += 360;
        }

        // 角度を加算して角度 : 0 ～ 720
        ang1 = (cngle + ang);

        // 360度を超えていたら丸める
        ang1 = ang1 % 360.0;

        ang2 = cngle - ang;
        ang2 = ang2 % 360.0;

        if (ang1 > 180.0)
        {
            // 180度より足していたら引く
            ang1 -= 360.0;
        }
        if (ang2 > 180.0)
        {
            ang2 -= 360.0;
        }

        // 二本の直線を求める計算の流れです。

        // 直線 1
        float y = (float)Math.Sin((ang1 / 180.0) * Math.PI);
        float x = (float)Math.Cos((ang1 / 180.0) * Math.PI);
        Vector2 ed1Weak = chrPosWeak + new Vector2(x, y) * 1000;

        // 直線 2
        float y2 = (float)Math.Sin((ang2 / 180.0) * Math.PI);
        float x2 = (float)Math.Cos((ang2 / 180.0) * Math.PI);
        Vector2 ed2Weak = chrPosWeak + new Vector2(x2, y2) * 1000;


        for (int i = 0; i < 20; i++)
        {
            ChrStatus targetChr = G_instance.G_Ring.ChrList[i];
            bool weakHit = false;

            Vector2 shiftedCenterForFanShape =
                _considerTargetForFanShape
                    ? _fanCenterDirection * (targetChr.sizeH * 2 / Math.Abs(b))
                    : Vector2.zero;
            Vector2 shiftedStPos = chrPosWeak - shiftedCenterForFanShape;
            Vector2 shiftedLineLeft = shiftedStPos + new Vector2(x, y) * 1000;
            Vector2 shiftedLineRight = shiftedStPos + new Vector2(x2, y2) * 1000;

            if (targetChr.isTargetChr() == false) { continue; }
            if (targetChr.isInCounterExe) { continue; }
            var adjustedAreaRadius = _areaRadius + (_considerTargetForRadius ? targetChr.sizeH : 0);
            // ChkHitWeak below receives the unpadded _areaRadius, while the weak position test
            // uses the padded radius.
            float dis = Vector2.Distance(_center, targetChr.nowpos2);

            // 4000の行列のなんかの条件を満たすコンボだったら
            if (G_instance._isHitWeakComboType(_combotype)
                // 弱点ヒットかどうか
                && ChkHitWeak(i, _centerId, (int)_areaRadius, false, false, true))
            {
                // 弱点ヒットだったらcld.sizeHどうこうしない
                // & 1個でも弱点の座標が入ってたらtrue
                weakHit = targetChr.AllWeakHitPos.Exists(_wPos =>
                    NikuMath.ChkHitPosition(chrPosWeak.x, chrPosWeak.y, _wPos.x, _wPos.y, (int) adjustedAreaRadius)
                    && NikuMath.ChkSide(_wPos, chrPosWeak, ed1Weak) <= 0
                    && NikuMath.ChkSide(_wPos, chrPosWeak, ed2Weak) >= 0);
                // もし一つも入ってなかったら、
                if (!weakHit && (NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineLeft) > 0
                    || NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineRight) < 0
                    || dis > adjustedAreaRadius))
                {
                    continue;
                }
                Vector2 child = targetChr.nowpos2 + (_fanCenterDirection.normalized * targetChr.sizeH);
                if (Vector2.Angle(_fanCenterDirection, child - _center) > 90.0f)
                {
                    continue;
                }
            }
            else
            {
                if (dis > adjustedAreaRadius)
                {
                    continue;
                }
                if (NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineLeft) > 0
                || NikuMath.ChkSide(targetChr.nowpos2, shiftedStPos, shiftedLineRight) < 0)
                {
                    continue;
                }
                Vector2 child2 = targetChr.nowpos2 + (_fanCenterDirection.normalized * targetChr.sizeH);
                if (Vector2.Angle(_fanCenterDirection, child2 - _center) > 90.0f)
                {
                    continue;
                }
            }

            if (weakHit && !_IsPvpWeakHitManual)
            {
                // HitInfoListに入る場合はヒット処理が呼ばれる前提でPvpWeakHitCountUpを行う
                PvpWeakHitCountUp(_centerId, i, (int) adjustedAreaRadius);
            }
            HitInfoList.Add(new SimpleHitInformation(i, weakHit));
        }

        return HitInfoList;
    }

    /// <summary>
    /// Tests each target circle (nowpos, sizeH) against a rectangle whose start edge runs through
    /// lineStartPos. Corner A is offset 90 degrees from the direction by half of areaWidth, and
    /// corner B is offset by KMO_TURN_ROT. D and C extend A and B by lineLength. This query walks
    /// the whole ChrList rather than 20 slots. A missed target has its hit record cleared only when
    /// isHitCleared is set.
    /// </summary>
    public static List<SimpleHitInformation> GetAllEnemyInfoInLineArea(
        ChrStatus atkStatus,
        Vector2 lineStartPos,
        float lineLength,
        float areaWidth,
        Vector2 direction,
        bool isHitCleared = true,
        bool checkWeakPoint = true,
        bool bIsPvpWeakHitManual = false)
    {
        var enemyInRange = new List<SimpleHitInformation>();
        // 範囲の選択の仕方は4点とって範囲指定
        var areaCornerA = lineStartPos + direction.normalized.GetRotated(90f) * areaWidth / 2;
        var areaCornerB = lineStartPos + direction.normalized.GetRotated(KMO_TURN_ROT) * areaWidth / 2;
        var areaCornerC = areaCornerB + direction.normalized * lineLength;
        var areaCornerD = areaCornerA + direction.normalized * lineLength;

        // These names mirror the fan query: stL→edL is the A→D edge and stR→edR is the B→C edge.
        Vector2 stLWeak = areaCornerA;
        Vector2 stRWeak = areaCornerB;
        Vector2 edLWeak = areaCornerD;
        Vector2 edRWeak = areaCornerC;

        G_instance.G_Ring.ChrList.ForEach(rcvStatus =>
        {
            if(!rcvStatus.isTargetChr()) { return; }
            if((rcvStatus.isInCounterExe)) { return; }

            // キャラの中心点と半径を求める
            var rcvPos = rcvStatus.nowpos;
            var rcvSize = rcvStatus.sizeH;
            // 四つの点で作られた四角形と円の当たり判定（この四角形は傾いてても問題なし）
            var isHit = NikuMath.ChkRectCircleIntersect(areaCornerA, areaCornerB, areaCornerC, areaCornerD, rcvPos, rcvSize);

            if (!isHit)
            {
                if (isHitCleared)
                {
                    HitManager.clrHit(atkStatus.chrid, rcvStatus.chrid);
                }
                return;
            }
            //PvPは同じ攻撃判定があたる当たらないはStatusで決める
            if (HitManager.chkHit(atkStatus.chrid, rcvStatus.chrid))
            {
                return;
            }

            var isWeakHit = false;
            if (checkWeakPoint)
            {
                // The reach is the attacker's distance to the line start plus the length. Example:
                // attacker at (0,0), start at (50,0), length 200 gives 250, which is rounded for
                // ChkHitWeak. Adding sizeH 30 gives 280 for the test against weak positions
                // measured from corner A.
                var toLineEndPosDist = Vector2.Distance(lineStartPos, atkStatus.nowpos2) + lineLength;
                if (ChkHitWeak(rcvStatus.chrid, atkStatus.chrid, Mathf.RoundToInt(toLineEndPosDist), false,
                    bIsPvpWeakHitManual))
                {
                    // 走ってくるエフェクト攻撃の場合は、
                    //   線の長さに攻撃側と受け側のサイズを足したものを計算時の半径に入れる
                    var adjustedAreaRadius = toLineEndPosDist + rcvStatus.sizeH;

                    // 弱点ヒットだった場合
                    // 受け側の弱点の座標が1つでも四角形と円の交差する領域内だったらtrue
                    isWeakHit = rcvStatus.AllWeakHitPos.Exists(
                        WeakHitPos => NikuMath.ChkHitPosition(stLWeak.x, stLWeak.y, WeakHitPos.x, WeakHitPos.y, (int) adjustedAreaRadius)
                                      && NikuMath.ChkSide(WeakHitPos, stLWeak, edLWeak) <= 0
                                      && NikuMath.ChkSide(WeakHitPos, stRWeak, edRWeak) >= 0);
                }
            }

            enemyInRange.Add(new SimpleHitInformation(rcvStatus, isWeakHit));
        });
        return enemyInRange;
    }

    /// <summary>
    /// Takes the enemy team of the current phase character, shuffled, and drops members that are
    /// considered dead or are invisible. It then cycles the remainder to _cnt entries. Example:
    /// survivors [3,7] and _cnt 5 give [3,7,3,7,3]. The result is null if nobody survives.
    /// </summary>
    public static List<int> GetRandomTarget(int _cnt)
    {
        List<int> memList = null;
        if(isPvpMode)
        {
            memList = GetMemberListPVP(GetChkIdEnemyTeam(G_instance.G_Ring.G_PhaseID), true);
        }
        else
        {
            memList = GetMemberListPVE(GetChkIdEnemyTeam(G_instance.G_Ring.G_PhaseID), true);
        }

        memList = memList.Where(_id => !Instance.G_Ring.ChrList[_id].IsConsideredDead).ToList();
        memList = memList.Where(_id => !Instance.G_Ring.ChrList[_id].IsInvisible).ToList();

        return GetDuplicateList(memList, _cnt, true);
    }

    /// <summary>
    /// 最大攻撃力を持つキャラのchrIdを取得
    /// </summary>
    public static int GetStrongestAttackTarget()
    {
        // Keeps living targetable characters and ranks them by the attack power StageDataManager
        // reports for their break state. OrderByDescending is stable, so ties go to the earliest
        // slot. Returns -1 if nobody qualifies.
        List<ChrStatus> targetList = new List<ChrStatus>();
        G_instance.G_Ring.ChrList.ForEach(_cs =>
        {
            if(!_cs.isTargetChr() || !_cs.isEnemyAlive) { return; }

            targetList.Add(_cs);
        });

        if(targetList.Count > 0)
        {
            targetList = targetList.OrderByDescending(_cs => StageDataManager.Instance.GetCharaAtkPow(_cs.chrid, -1, _cs.isBreakOn)).ToList();
            return targetList[0].chrid;
        }
        return -1;
    }

    /// <summary>
    /// Chooses the PvP or PvE member list for the team opposing the current phase character.
    /// </summary>
    public static List<int> GetMemberList(bool _shuffleF = false)
    {
        List<int> memList = null;
        if (isPvpMode)
        {
            memList = GetMemberListPVP(GetChkIdEnemyTeam(G_instance.G_Ring.G_PhaseID), _shuffleF);
        }
        else
        {
            memList = GetMemberListPVE(GetChkIdEnemyTeam(G_instance.G_Ring.G_PhaseID), _shuffleF);
        }

        return memList;
    }

    /// <summary>
    /// PvP teams occupy fixed slots: TEAM_B gets 4 to 7 and any other team gets 0 to 3. Alive state
    /// is not checked.
    /// </summary>
    public static List<int> GetMemberListPVP(NIKU_ENUMS.BTL_TEAM _team, bool _shuffleF = false)
    {
        int startId = 0;
        if(_team == NIKU_ENUMS.BTL_TEAM.TEAM_B) { startId = 4; }
        List<int> memList = new List<int>();
        for(int ix = 0; ix < 4; ix++)
        {
            memList.Add(startId + ix);
        }

        if (_shuffleF)
        {
            memList = GetShuffleList(memList);
        }
        return memList;
    }

    /// <summary>
    /// Scans the 20 slots and keeps those isTeamChr assigns to _team, in slot order unless
    /// shuffled.
    /// </summary>
    public static List<int> GetMemberListPVE(NIKU_ENUMS.BTL_TEAM _team, bool _shuffleF = false)
    {
        List<int> memList = new List<int>();

        for (int ix = 0; ix < 20; ix++)
        {
            if (isTeamChr(ix, _team))
            {
                memList.Add(ix);
            }
        }

        if(_shuffleF)
        {
            memList = GetShuffleList(memList);
        }

        return memList;
    }

    /// <summary>
    /// Shuffles in place and returns the same list. Each position swaps with the index GetRandLogic
    /// returns, which is used directly as a list index. A null list or one with a single entry
    /// comes back unchanged.
    /// </summary>
    public static List<int> GetShuffleList(List<int> _list)
    {
        if (_list == null || _list.Count <= 1)
        {
            return _list;
        }

        for (int ix = 0; ix < _list.Count; ix++)
        {
            int rnd = (int)NikuMath.GetRandLogic(_list.Count, 0, true);
            int keep = _list[rnd];
            _list[rnd] = _list[ix];
            _list[ix] = keep;
        }
        return _list;
    }

    /// <summary>
    /// Returns null for a null or empty source. _cnt &lt; 1 means one entry per source item.
    /// Without _loopF the count is capped at the source size; with it, indices wrap. Example:
    /// source [1,2,3] and _cnt 5 give [1,2,3] without looping and [1,2,3,1,2] with it.
    /// </summary>
    public static List<int> GetDuplicateList(List<int> _srclist, int _cnt = -1, bool _loopF = false)
    {
        if (_srclist == null || _srclist.Count < 1)
        {
            return null;
        }

        int dispcnt = _cnt < 1 ? _srclist.Count : _cnt;
        if(!_loopF && dispcnt > _srclist.Count)
        {
            dispcnt = _srclist.Count;
        }
        List<int> displist = new List<int>();

        for(int ix = 0; ix < dispcnt; ix++)
        {
            displist.Add(_srclist[ix % _srclist.Count]);
        }

        return displist;
    }

    /// <summary>
    /// Gives the first id of the power ordering, or -1 when there are no targetable characters.
    /// </summary>
    public static int GetPowerSortID(bool _type = true) // _type:true..大きい順
    {
        int[] retSortList = GetPowerSortList(_type);

        if(retSortList == null || retSortList.Length <= 0) { return -1; }
        return retSortList[0];
    }

    /// <summary>
    /// Collects targetable slots and sorts their ids by atkpow truncated to int, using
    /// Array.Sort(keys, items). Example: slot 2 has 50, slot 5 has 80, slot 9 has 30; ascending ids
    /// are [9,2,5], and reversed for descending they are [5,2,9]. Array.Sort is not stable, so
    /// equal powers have no fixed order. Returns null when the list is empty.
    /// </summary>
    public static int[] GetPowerSortList(bool _sortDir = true) // _sortDir:true..大きい順
    {
        List<int> teamlist = new List<int>();
        int[] retSortList = null;

        for (int ix = 0; ix < 20; ix++)
        {
            if (isTargetChr(ix))
            {
                teamlist.Add(ix);
            }
        }

        if (teamlist.Count > 0)
        {
            int[] sortbuf = new int[teamlist.Count];
            retSortList = new int[teamlist.Count];

            for (int ix = 0; ix < teamlist.Count; ix++)
            {
                retSortList[ix] = teamlist[ix];
                sortbuf[ix] = (int)G_instance.G_Ring.ChrList[teamlist[ix]].atkpow; // canmovepowerは取れないので
            }

            Array.Sort(sortbuf, retSortList);
            if(_sortDir) // 高い順
            {
                Array.Reverse(retSortList);
            }
        }
        return retSortList;
    }

    /// <summary>
    /// Builds the four rectangle points from center and direction. The side offset is
    /// Cross(forward, direction), which for (x,y) gives (-y,x). The weak flag is always false. The
    /// second chkHit runs whatever _isHitManaged is, so already-hit pairs are never returned.
    /// Nothing is cleared here.
    /// </summary>
    public List<SimpleHitInformation> GetTargetAroundLine(
        ChrStatus atkStatus, Vector2 center, Vector2 direction, float length, float width, bool _isHitManaged = true)
    {
        List<SimpleHitInformation> hitInfos = new List<SimpleHitInformation>();
        G_Ring.ChrList.ForEach(
            (cd) =>
            {
                if(!atkStatus.isEnemyTargetChr(cd)) { return; }
                if(_isHitManaged && HitManager.chkHit(atkStatus.chrid, cd.chrid)) { return; }
                Vector3 target = cd.nowpos;
                float chrSize = cd.sizeH;

                Vector2 p0 = center;
                Vector2 p1 = (Vector2)p0 + (direction * width);
                Vector2 p2 = (Vector2)p0 + (direction * length);
                Vector2 p3 = (Vector2)p2 + ((Vector2)(Vector3.Cross(Vector3.forward, direction))).normalized * width;

                bool IsHitAround = NikuMath.ChkRectCircleIntersect(p0, p1, p2, p3, target, chrSize);

                if ((IsHitAround == true) && (!HitManager.chkHit(atkStatus.chrid, cd.chrid)))
                {
                    hitInfos.Add(new SimpleHitInformation(cd, false));
                }
            }
        );
        return hitInfos;
    }

    /// <summary>
    /// Starts the current phase character's combo after one fixed update. It turns boss fire off
    /// first when this character is the boss in use. It then polls every fixed update while that
    /// character's status flag is set and while ChkMoveEnd returns true. Only after both waits does
    /// it end the turn.
    /// </summary>
    public IEnumerator _PhaseSpecialAbilityCombo()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        int tmpmyid = G_Ring.G_PhaseID;
        if((RingCashManager.ChkBossUse(-1, false)) && (RingCashManager.GetBossSlot() == tmpmyid))
        {
            SetBossFireOFF(tmpmyid);
        }

        ComboData.Type combo_type = StageDataManager.Instance.GetCharaComboDataType(tmpmyid, G_Ring.ChrList[tmpmyid].isBreakOn);
        isEnemyComboStartBranch(tmpmyid, combo_type);
        while (G_Ring.ChrList[tmpmyid].chkStatusFlag(8388608ul))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while(ChkMoveEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }


    /// <summary>
    /// Picks the KKD-specific or default sequence for the boss slot. G_PhaseSub is set to _nextsts
    /// after the sequence, or at once when there is no boss (-1).
    /// </summary>
    private IEnumerator OverBodyAnime(int _nextsts)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        int _boss_id = RingCashManager.GetBossSlot();

        if (_boss_id != -1)
        {
            Valtetec.Models.Data.RoundEnemyData.OverBodyType _type = StageDataManager.Instance.GetOverBodyPos(_boss_id);
            if (_type == Valtetec.Models.Data.RoundEnemyData.OverBodyType.KKD)
            {
                // カイワレ固有の演出
                yield return StartCoroutine(_OverBodyAnimeType3(_boss_id));
            }
            else
            {
                // 通常の演出
                yield return StartCoroutine(_OverBodyAnimeDefault(_boss_id, _type));
            }
        }

        G_PhaseSub = _nextsts;
    }

    /// <summary>
    /// The boss's position is captured before any effect plays and is used for the over-body
    /// effect. The boss gets one status flag and every other filled slot another, and both are
    /// cleared at the end. Timeline: 0.5 s, endless bounce, 0.1 s, bounce finish, effect, then the
    /// parameter coroutine runs alongside a 3.5 s wait.
    /// </summary>
    private IEnumerator _OverBodyAnimeDefault(int _boss_id, Valtetec.Models.Data.RoundEnemyData.OverBodyType _type)
    {
        Vector3 _BossPos = G_ChrBall[_boss_id].GetPos();
        for (int _ix = 0; _ix < 20; _ix++)
        {
            if (G_Ring.ChrList.Count > _ix && G_Ring.ChrList[_ix] != null)
            {
                if (_boss_id == _ix)
                {
                    G_Ring.ChrList[_boss_id].setStatusFlag(134217728ul);
                }
                else
                {
                    G_Ring.ChrList[_ix].setStatusFlag(268435456ul);
                }
            }
        }
        SetBossFireOFF(_boss_id);
        SetNextSpFireOff(_boss_id, false);
        G_IngameUIManager.HideBossHpBar();
        SetSpFilterON(false);
        G_ChrBall[_boss_id].ChgChrIdleOFF();
        SetCharaStatus(_boss_id, 16777216ul);

        yield return this.WaitForFixedSeconds(0.5f);

        G_BoundEffect.SetBoundEndless(_value: 5);

        yield return this.WaitForFixedSeconds(0.1f);

        G_BoundEffect.SetBoundFinish();

        OverBodyEffect.Instance.SetEffect(_BossPos, _type);

        Coroutine crStatus = StartCoroutine(_ChangeParamEffectDefault(_boss_id));

        yield return this.WaitForFixedSeconds(3.5f);

        // Retries opening the scene every fixed update until NextScene returns a non-null result,
        // then waits for the common end check.
        while (!_StartOverBodyDefault())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitOverBodyEndCommon())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Yielding on the Coroutine waits for the parameter changes to finish if they are still
        // running, so the cache refresh sees them.
        yield return crStatus;

        // The parameter cache is refreshed once the boss parameters have changed, so later reads
        // see the new status.
        UpdateStatusParamCache(_boss_id);

        SetSpFilterOFF();
        for (int _ix = 0; _ix < 20; _ix++)
        {
            if (G_Ring.ChrList.Count > _ix && G_Ring.ChrList[_ix] != null)
            {
                if (_boss_id == _ix)
                {
                    G_Ring.ChrList[_ix].clrStatusFlag(134217728ul);
                }
                else
                {
                    G_Ring.ChrList[_ix].clrStatusFlag(268435456ul);
                }
            }
        }
        G_ChrBall[_boss_id].ChgChrIdleON();

        yield break;
    }

    /// <summary>
    /// Recomputes the given character's parameters, then rebuilds cached data for all 20 slots,
    /// because other slots' cached data may depend on the changed character.
    /// </summary>
    private void UpdateStatusParamCache(int chrId)
    {
        global::RingStatus.Instance._setCharaParameter(chrId, false);
        for(int i = 0; i < 20; i++)
        {
            RingCashManager.SetupCashDataChr(i);
        }
    }

    /// <summary>
    /// For 1.5 s the boss carries the flag the other characters have, then its own flag returns.
    /// After that its over-body parameters change and six effect sets load one after another. A
    /// boss id of -1 does nothing after the first fixed update.
    /// </summary>
    private IEnumerator _ChangeParamEffectDefault(int _boss_id)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (_boss_id != -1)
        {
            yield return this.WaitForFixedSeconds(0.1f);

            G_Ring.ChrList[_boss_id].clrStatusFlag(134217728ul);
            G_Ring.ChrList[_boss_id].setStatusFlag(268435456ul);

            yield return this.WaitForFixedSeconds(1.5f);

            G_Ring.ChrList[_boss_id].clrStatusFlag(268435456ul);
            G_Ring.ChrList[_boss_id].setStatusFlag(134217728ul);

            // オーバーボディエフェクトのパワー取得
            // 6180
            _ChangeOverBodyChrParame(_boss_id);
            yield return StartCoroutine(_LoadOverBodyNikuNoCutainEffects(_boss_id));
            yield return StartCoroutine(_LoadOverBodyAttackBuffEffects(_boss_id));
            yield return StartCoroutine(_LoadOverBodyEvasionEffects(_boss_id));
            yield return StartCoroutine(_LoadOverBodyStunEvasionEffects(_boss_id));
            yield return StartCoroutine(_LoadOverBodyStopAbilityEffects(_boss_id));
            yield return StartCoroutine(_LoadOverBodyInitialAttackBuffEffects(_boss_id));
        }
    }

    private bool _StartOverBodyDefault()
    {
        // over_bodysts is reset to 0 on every attempt. A false result makes the caller try again
        // on the next fixed update.
        AuthModel.PlayData.over_bodysts = 0;
        if (UIManager.NextScene("OverOverBody", false, false) == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Creates a flash-fade object under "LayerMove/LayerTOP/R4300" and gives it that layer. If the
    /// parent, the prefab instance or the component is missing, flashEfc stays null and each flash
    /// plays only its sound. The effect and status-change coroutines run alongside the flashes and
    /// scene, and are joined before cleanup.
    /// </summary>
    private IEnumerator _OverBodyAnimeType3(int _boss_id)
    {
        List<Coroutine> coList = new List<Coroutine>();

        //暗幕フェード
        Transform flashBase = null;
        GameObject flashObj = null;
        BtlFlashEffect flashEfc = null;

        flashBase = G_Transform.FindChild("LayerMove/LayerTOP/R4300");
        if (flashBase != null)
        {
            flashObj = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.FLASHFADE), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (flashObj != null)
            {
                flashEfc = flashObj.GetComponent<BtlFlashEffect>();
                if (flashEfc != null)
                {
                    flashEfc.transform.parent = flashBase;
                    flashEfc.transform.gameObject.SetActive(true);
                    NGUITools.SetLayer(flashObj, flashBase.gameObject.layer);
                }
            }
        }

        // 開始
        _OverBodyEffectType3Start(_boss_id);

        yield return this.WaitForFixedSeconds(0.5f);

        G_BoundEffect.SetBoundEndless(_value: 5);

        yield return StartCoroutine(_OverBodyEffectType3Flash(_boss_id, flashEfc, 1));

        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(_OverBodyEffectType3Flash(_boss_id, flashEfc, 1));

        // エフェクト表示
        coList.Add(StartCoroutine(_OverBodyEffectType3Effect(_boss_id)));

        yield return StartCoroutine(_OverBodyEffectType3Flash(_boss_id, flashEfc, 1));

        yield return this.WaitForFixedSeconds(0.5f);

        G_BoundEffect.SetBoundFinish();

        // ステータス更新
        coList.Add(StartCoroutine(_OverBodyEffectType3Change(_boss_id, flashEfc)));

        yield return this.WaitForFixedSeconds(0.5f);

        while (!_StartOverBodyDefault())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitOverBodyEndCommon())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The flash object is destroyed only after both side coroutines finish, since the change
        // coroutine holds flashEfc.
        yield return this.WaitForCoroutineGroup(coList);

        if (flashObj != null)
        {
            Destroy(flashObj);
            flashObj = null;
        }

        // Unlike the default sequence, the cache refresh here runs before the end step, which is
        // left to _OverBodyEffectType3End.
        UpdateStatusParamCache(_boss_id);
        _OverBodyEffectType3End(_boss_id);
    }

    /// <summary>
    /// Same setup as the default sequence, except that non-boss slots also have the boss's flag
    /// cleared.
    /// </summary>
    private void _OverBodyEffectType3Start(int _boss_id)
    {
        for (int _ix = 0; _ix < 20; _ix++)
        {
            if (G_Ring.ChrList.Count > _ix && G_Ring.ChrList[_ix] != null)
            {
                if (_boss_id == _ix)
                {
                    G_Ring.ChrList[_boss_id].setStatusFlag(134217728ul);
                }
                else
                {
                    G_Ring.ChrList[_ix].setStatusFlag(268435456ul);
                    G_Ring.ChrList[_ix].clrStatusFlag(134217728ul);
                }
            }
        }

        SetBossFireOFF(_boss_id);
        SetNextSpFireOff(_boss_id, false);
        G_IngameUIManager.HideBossHpBar();
        SetSpFilterON(false);
        G_ChrBall[_boss_id].ChgChrIdleOFF();
        SetCharaStatus(_boss_id, 16777216ul);
    }

    /// <summary>
    /// Each round plays the sound effect, fades white over DEVIL_WAIT_TIME, fades back in over 0.15
    /// s, and waits while AnimetionF is true after each fade. With no effect object the rounds
    /// finish without waiting.
    /// </summary>
    private IEnumerator _OverBodyEffectType3Flash(int _boss_id, BtlFlashEffect _flashEffect, int _flashCount)
    {
        int ii = 0;
        while (ii < _flashCount)
        {
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_80, 1f);
            if (_flashEffect != null)
            {
                _flashEffect.SetWhiteFadeOut(DEVIL_WAIT_TIME);
                yield return new WaitWhile(() => { return _flashEffect.AnimetionF; });

                _flashEffect.SetFadeIn(0.15f);
                yield return new WaitWhile(() => { return _flashEffect.AnimetionF; });
            }
            ii++;
        }

        yield break;
    }
}
