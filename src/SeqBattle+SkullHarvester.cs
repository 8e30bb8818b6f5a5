/*
 * Runs a sweeping grab skill in which the attacker circles the ring center, catches the hit
 * characters one by one and carries each caught one beside it. The character farthest from the
 * center is taken first, and its angle relative to the attacker fixes the sweep direction for
 * every later step. Each sweep is a fade whose callback rebuilds the attacker and carried
 * positions from an angle and a radius every frame. Characters carried are those already in
 * collectedStatusList, which grows after each catch. Angles are made non-negative by adding
 * SD_ROT_RETURNJUMP once, and the timing formulas treat that constant as a full turn.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using NORVIRIX;
using UnityEngine;

public partial class SeqBattle
{
    private IEnumerator SkullHarvester(SkullHarvesterInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Wrappers store each character's distance from the center and, later, its sweep angle for
        // sorting, and an empty hit list makes the [0] lookup below throw.
        var chrStatusWrappers = _execInfo.skillHitStatusList
            .Select(x => new SkullHarvesterChrStatusWrapper {
                chrStatus = x
            })
            .ToList();
        foreach (var chrStatusWrapper in chrStatusWrappers)
        {
            chrStatusWrapper.range = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, chrStatusWrapper.chrStatus.nowpos2);
        }

        chrStatusWrappers = chrStatusWrappers.OrderByDescending(_wr => _wr.range).ToList();
        var target = chrStatusWrappers[0];

        var targetAngle = Vector2Extensions.GetAngleZ(target.chrStatus.nowpos2 - NIKU.RING_CENTER_POS2);
        // angleDiff is how far the target lies past the attacker in increasing angle, and 180 or
        // more selects the clockwise sweep. With the attacker at 60, a target at 300 gives 240 and
        // isCW is true, while a target at 100 gives 40 and isCW is false.
        targetAngle += targetAngle < 0 ? SD_ROT_RETURNJUMP : 0f;
        var atkerAngle = Vector2Extensions.GetAngleZ(_execInfo.atkStatus.nowpos2 - NIKU.RING_CENTER_POS2);
        atkerAngle += atkerAngle < 0 ? SD_ROT_RETURNJUMP : 0f;
        var angleDiff = targetAngle - atkerAngle;
        angleDiff += angleDiff < 0 ? SD_ROT_RETURNJUMP : 0f;
        var isCW = angleDiff >= 180f;

        chrStatusWrappers.Remove(target);
        foreach (var chrStatusWrapper in chrStatusWrappers)
        {
            // For the rest, angle becomes the distance from the first target measured in the sweep
            // direction, so clockwise with the target at 300 and a character at 250 gives 50.
            chrStatusWrapper.angle = Vector2Extensions.GetAngleZ(chrStatusWrapper.chrStatus.nowpos2 - NIKU.RING_CENTER_POS2);
            chrStatusWrapper.angle += chrStatusWrapper.angle < 0 ? SD_ROT_RETURNJUMP : 0f;
            if (isCW)
            {
                chrStatusWrapper.angle = targetAngle - chrStatusWrapper.angle;
            }
            else
            {
                chrStatusWrapper.angle = chrStatusWrapper.angle - targetAngle;
            }
            chrStatusWrapper.angle += chrStatusWrapper.angle < 0 ? SD_ROT_RETURNJUMP : 0f;
        }
        // Range is the primary key, so angle only breaks ties between equal distances and farther
        // characters are caught first.
        chrStatusWrappers = chrStatusWrappers.OrderByDescending(_wr => _wr.range).ThenBy(_wr => _wr.angle).ToList();

        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;

        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        _execInfo.atkBall.SetCharaDispOFF();

        _execInfo.skillEfc.SetActive(true);
        _execInfo.skillEfc.localPosition = _execInfo.AtkPos;
        _execInfo.skillEfc.script.ChangeMiniCharaRenderQueue();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
        // Yielding the returned enumerator holds the sequence until EquipScythe completes.
        yield return _execInfo.skillEfc.script.EquipScythe();

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159, 1f);
        yield return this.WaitForFixedSeconds(0.5f);

        _execInfo.skillEfc.script.Follow();

        // Each step is yielded, so the next one starts only after the previous coroutine finishes.
        yield return StartCoroutine(_SkullHarvester_HarvestFirst(_execInfo, target, isCW));
        yield return StartCoroutine(_SkullHarvester_HarvestAllLeft(_execInfo, chrStatusWrappers, isCW));

        yield return this.WaitForFixedSeconds(0.1f);
        yield return StartCoroutine(_SkullHarvester_ThrowToMiddle(_execInfo, isCW));
    }

    private IEnumerator _SkullHarvester_HarvestFirst(SkullHarvesterInfo _execInfo, SkullHarvesterChrStatusWrapper target, bool isCW)
    {
        float perRot = 0.0003f;
        _execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        float defaultAngle = Vector2Extensions.GetAngleZ(_execInfo.atkStatus.nowpos2 - NIKU.RING_CENTER_POS2);
        defaultAngle = defaultAngle + (defaultAngle < 0 ? SD_ROT_RETURNJUMP : 0f);

        float defaultRange = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, _execInfo.atkStatus.nowpos2);

        float targetAngle = Vector2Extensions.GetAngleZ(target.chrStatus.nowpos2 - NIKU.RING_CENTER_POS2);
        targetAngle = targetAngle + (targetAngle < 0 ? SD_ROT_RETURNJUMP : 0f);

        float targetRange = (float)NikuMath.GetPoint2Dist(NIKU.RING_CENTER_POS2, target.chrStatus.nowpos2);

        // This turns an arc of 1.5 sizeH at the target's radius into an angle, capped at 90, and
        // it is the extra sweep made after the catch.
        float targetRangeDiff = (float)target.chrStatus.sizeH * 1.5f * SD_ROT_RETURNJUMP / (2f * Mathf.PI * targetRange);
        targetRangeDiff = Mathf.Min(targetRangeDiff, 90f);

        float latestAngle = targetAngle;
        // Clockwise sweeps run toward lower angles. A target at a larger angle is reached at
        // target minus a full turn. A target less than 90 below the attacker is also shifted,
        // giving more than one full turn. A target 90 or more below is reached directly.
        bool isGoCw = defaultAngle - targetAngle < 0f;
        bool isIgnoreCw = Mathf.Abs(targetAngle - defaultAngle) < 90f;
        if (isCW)
        {
            if (isGoCw || (!isGoCw && isIgnoreCw))
            {
                latestAngle -= SD_ROT_RETURNJUMP;
            }
        }
        bool isGoCcw = targetAngle - defaultAngle < 0f;
        bool isIgnoreCcw = Mathf.Abs(defaultAngle - targetAngle) < 90f;
        // The counter-clockwise case mirrors this by adding a full turn toward higher angles.
        if (!isCW)
        {
            if (isGoCcw || (!isGoCcw && isIgnoreCcw))
            {
                latestAngle += SD_ROT_RETURNJUMP;
            }
        }

        // Because perRot is 0.105 / normalRange and totalTime is the circumference times the swept
        // fraction, the radius cancels. fadeSec = 0.105 × 2π × fraction, about 0.66 s per full
        // turn at any radius.
        var normalRange =       Mathf.Max(targetRange, defaultRange);
        normalRange += normalRange < 20f ? 20f : 0f;
        perRot = 0.105f / normalRange;

        float circumference = 2f * Mathf.PI * normalRange;
        float totalTime = circumference * Mathf.Abs((isCW ? latestAngle - defaultAngle : defaultAngle - latestAngle) / SD_ROT_RETURNJUMP);
        float fadeSec = totalTime * perRot;

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // Both angle and radius are lerped, so the attacker spirals from its own radius to the
            // target's.
            float angle = NikuEase.Lerp(defaultAngle, latestAngle, _t);
            float range = NikuEase.Lerp(defaultRange, targetRange, _t);

            Vector3 vec = Vector3Extensions.GetZRotated(Vector3.right, angle);
            var atkerRot = angle + (!isCW ? 180f : 0f);

            Vector3 posVec = NIKU.RING_CENTER_POS3 + vec * range;
            _execInfo.atkStatus.nowpos = posVec;
            _execInfo.atkBall.SetPos(posVec);
            _execInfo.atkBall.SetOffsetRotZ(atkerRot);

            // Each carried character sits 1.5 sizeH from the attacker, offset from the sweep angle
            // by 90 or KMO_TURN_ROT, and its rotation is jittered by up to 5 degrees every frame.
            foreach (var chrStatus in _execInfo.collectedStatusList)
            {
                var targetRot = angle + (isCW ? 180f : 0f) + Random.Range(-5f, 5f);
                var targetVec = Vector3Extensions.GetZRotated(Vector3.right, angle + (isCW ? 90f : KMO_TURN_ROT));
                var targetPos = posVec + targetVec * chrStatus.sizeH * 1.5f;
                chrStatus.nowpos = targetPos;
                chrStatus.chrBall.SetPos(targetPos);
                chrStatus.chrBall.SetOffsetRotZ(targetRot);
            }
        }, fadeSec, false));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1f);

        // The target joins the carried list only after the approach fade, so it is carried only in
        // the follow-up sweep.
        _execInfo.collectedStatusList.Add(target.chrStatus);
        target.chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        target.chrStatus.chrBall.ChgChrIdleOFF();
        StartCoroutine(target.chrStatus.chrBall.ShadowScaleOut(0.01f, 0f, 0f, 0f, Easing.Linear));
        target.chrStatus.HideLifeGaugeIfMyClientEnemy();
        target.chrStatus.chrLife.HideDamageAnime();
        target.chrStatus.chrBall.BackFireStop();
        target.chrStatus.chrBall._DispBossFire(false);

        HitEffectManager.Instance.SetHitEffectPos(
            HitEffectManager.HIT_TYPE_STS.HITEFFECT_MAKIBISHI,
            target.chrStatus.nowpos2.x,
            target.chrStatus.nowpos2.y,
            0.1f,
            0f,
            0f,
            1f,
            1f,
            HitEffect.HIT_REGIST_MODE.COMMON);

        // The radius cancels again, giving fadeSec = 2π × TESLACOIL_STRETCH_MOVE × targetRangeDiff
        // / SD_ROT_RETURNJUMP.
        totalTime = 2f * Mathf.PI * targetRange * targetRangeDiff / SD_ROT_RETURNJUMP;
        perRot = TESLACOIL_STRETCH_MOVE / targetRange;
        fadeSec = totalTime * perRot;

        G_BoundEffect.SetBoundEx(30, 0.1f, false, 2);

        yield return this.WaitForFixedSeconds(0.02f);

        yield return StartCoroutine(Fade.FloatFade((_t) =>
        {
            // The sweep continues past latestAngle by targetRangeDiff in the sweep direction at
            // the target's radius, dragging the caught target along.
            float angle = NikuEase.Lerp(latestAngle, latestAngle + (targetRangeDiff * (isCW ? -1 : 1)), _t);
            Vector3 vec = Vector3Extensions.GetZRotated(Vector3.right, angle);
            var atkerRot = angle + (!isCW ? 180f : 0f);

            Vector3 posVec = NIKU.RING_CENTER_POS3 + vec * targetRange;
            _execInfo.atkStatus.nowpos = posVec;
            _execInfo.atkBall.SetPos(posVec);
            _execInfo.atkBall.SetOffsetRotZ(atkerRot);

            foreach (var chrStatus in _execInfo.collectedStatusList)
            {
                var targetRot = angle + (isCW ? 180f : 0f) + Random.Range(-5f, 5f);
                var targetVec = Vector3Extensions.GetZRotated(Vector3.right, angle + (isCW ? 90f : KMO_TURN_ROT));
                var targetPos = posVec + targetVec * chrStatus.sizeH * 1.5f;
                chrStatus.nowpos = targetPos;
                chrStatus.chrBall.SetPos(targetPos);
                chrStatus.chrBall.SetOffsetRotZ(targetRot);
            }
        }, fadeSec, false));
    }

    private sealed partial class apq : System.IDisposable, IEnumerator, IEnumerator<object>
    {
        /// <summary>
        /// MoveNext reads execInfo and isCW as inputs, keeps its state in abhv and hands out abhw
        /// as Current.
        /// </summary>
        internal SkullHarvesterInfo execInfo;
        internal float abho;
        internal bool isCW;
        internal float abhp;
        internal float abhq;
        internal bool abhr;
        internal Coroutine abhs;
        internal bool abht;
        internal float abhu;
        internal int abhv;
        internal object abhw;
        internal SkullHarvesterInfo abhx;
        internal bool abhy;
        internal SeqBattle abhz;

        public apq()
        {
        }

        object IEnumerator<object>.Current
        {
            get { return abhw; }
        }

        object IEnumerator.Current
        {
            get { return abhw; }
        }

        public bool MoveNext()
        {
            // Setting abhv to -1 first means any unmatched state ends iteration with false.
            var _state = abhv;
            abhv = -1;
            switch (_state)
            {
                case 0:
                    abhw = YieldInstructionCache.WaitForFixedUpdate;
                    abhv = 1;
                    return true;
                case 1:
                    // abho is the attacker's angle made non-negative, and abhp adds 180 when
                    // counter-clockwise, as the attacker rotation does in the sweeps.
                    abho = Vector2Extensions.GetAngleZ(execInfo.atkStatus.nowpos2 - NIKU.RING_CENTER_POS2);
                    abho = abho + (abho < 0f ? SD_ROT_RETURNJUMP : 0f);
                    abhp = abho + (!isCW ? 180f : 0f);
                    // abhq is the turn from abhp to 90, wrapped to be negative clockwise and
                    // positive otherwise, then lengthened by 720 in that direction. Clockwise with
                    // abhp 30, the turn of 60 first becomes 60 minus a full turn.
                    abhq = 90f - abhp;
                    if (isCW && abhq > 0f)
                    {
                        abhq -= SD_ROT_RETURNJUMP;
                    }
                    if (!isCW && abhq < 0f)
                    {
                        abhq += SD_ROT_RETURNJUMP;
                    }
                    if (isCW)
                    {
                        abhq -= 720f;
                    }
                    else
                    {
                        abhq += 720f;
                    }
                    Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122, 1f);
                    abhr = false;
                    // The fade lasts 0.3 s for each SD_ROT_RETURNJUMP of abhq's size.
                    abhw = abhz.StartCoroutine(Fade.FloatFade(abia, Mathf.Abs(abhq) / SD_ROT_RETURNJUMP * 0.3f, false));
                    abhv = 2;
                    return true;
                case 2:
                    abhz._DispSpChrEffectJump(false, execInfo.skillHitIdList.ToArray());
                    // abib's 0.3 s fade is kept in abhs and runs alongside abic's 0.3 s fade,
                    // which is the one yielded, and abhu records the final angle abho + abhq.
                    abhs = abhz.StartCoroutine(Fade.FloatFade(abib, 0.3f, false));
                    execInfo.skillEfc.script.StopFollow();
                    execInfo.skillEfc.SetActive(false);
                    execInfo.atkBall.SetCharaDispON();
                    abht = false;
                    abhu = abho + abhq;
                    abhw = abhz.StartCoroutine(Fade.FloatFade(abic, 0.3f, false));
                    abhv = 3;
                    return true;
                case 3:
                    // Yielding abhs ends the enumerator only after abib's fade is done as well,
                    // and the next call finds state 4 and returns false.
                    abhw = abhs;
                    abhv = 4;
                    return true;
            }
            return false;
        }
    }
}
