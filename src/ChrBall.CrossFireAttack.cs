/*
 * Runs the main part of a two-character combo: two mini characters leap in from opposite ring
 * edges to flank the caster, then turn to a shared strike angle and dash along mirrored diagonals
 * while afterimages trail them and every fixed step tests enemies for hits. _CrossFireAttack_Ready
 * places and animates the pair. _CrossFireAttack_Attack aims them, launches them and waits for the
 * pair and every afterimage. _CrossFireAttack_EndCombo destroys the effects and idles the caster.
 * State passes through CrossFireAttackInfo, and the bIsUpperSide value set in Ready decides the
 * dash direction in Attack, so Ready has to run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Each object and list is null-checked before destruction, so teardown works even if some
    /// effects were never created. The caster is then put back in the waiting pose facing -90
    /// degrees with zero speed, its combo use and the SPABLON and HIGHPRI flags are cleared, and it
    /// is marked ready.
    /// </summary>
    private void _CrossFireAttack_EndCombo(CrossFireAttackInfo _execInfo)
    {
        if (_execInfo.BrokenJr != null)
        {
            _execInfo.BrokenJr.SafeDestroy();
        }
        if (_execInfo.BuffaloMan != null)
        {
            _execInfo.BuffaloMan.SafeDestroy();
        }
        if (_execInfo.BuffaloManZanzou != null)
        {
            foreach (ComboSkillEffect<CrossFire_MiniChara> buffzansou in _execInfo.BuffaloManZanzou)
            {
                buffzansou.SafeDestroy();
            }
        }
        if (_execInfo.BrokenJrZanzou != null)
        {
            foreach (ComboSkillEffect<CrossFire_MiniChara> jrzansou in _execInfo.BrokenJrZanzou)
            {
                jrzansou.SafeDestroy();
            }
        }

        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0f);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0f);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_SPABLON);
        _execInfo.myStatus.clrStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
        SetConf(ChrBall.CONF_STS.CONF_READY, false);
    }

    private IEnumerator _CrossFireAttack_Ready(CrossFireAttackInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The side is picked once, here. A caster exactly on the middle line counts as lower side.
        _execInfo.bIsUpperSide = _execInfo.myPos.y > NIKU.RingMiddleCenter.y;

        // All offsets scale with chrScale. At scale 1 the pair starts 80 units above or below the
        // caster and 450 units out, and ends 100 units to either side of it.
        float upperOffset = 80.0f * _execInfo.myStatus.chrScale;
        float sideOffset = 100.0f * _execInfo.myStatus.chrScale;
        float ringOffset = 150.0f * _execInfo.myStatus.chrScale;

        Vector2 pPos = _execInfo.myPos;

        Vector2 dir = _execInfo.bIsUpperSide ? Vector2.up : Vector2.down;

        // BrokenJr starts on the right and lands left of the caster, and BuffaloMan does the
        // reverse, so their paths cross. Example: at scale 1, with the caster at (0, 100) on the
        // upper side, BrokenJr goes from (450, 180) to (-100, 180) and BuffaloMan from (-450, 180)
        // to (100, 180).
        Vector2 brokenJRStartPos = new Vector2(300.0f + ringOffset, pPos.y + (dir * upperOffset).y);
        Vector2 buffStartPos = new Vector2(-300.0f - ringOffset, pPos.y + (dir * upperOffset).y);

        Vector2 brokenJREndPos = pPos + Vector2.left * sideOffset;
        // Landing spots are clamped to x within ±300 and to a y band shrunk by 50 * chrScale at
        // top and bottom. The landing y comes from the start height, not from the caster.
        brokenJREndPos.x = Mathf.Clamp(brokenJREndPos.x, -300.0f, 300.0f);
        brokenJREndPos.y = Mathf.Clamp(brokenJRStartPos.y, -260.0f + 50.0f * _execInfo.myStatus.chrScale, 440.0f - 50.0f * _execInfo.myStatus.chrScale);

        Vector2 buffEndPos = pPos + Vector2.right * sideOffset;
        buffEndPos.x = Mathf.Clamp(buffEndPos.x, -300.0f, 300.0f);
        buffEndPos.y = Mathf.Clamp(buffStartPos.y, -260.0f + 50.0f * _execInfo.myStatus.chrScale, 440.0f - 50.0f * _execInfo.myStatus.chrScale);

        // The hop's wave peaks 150 * chrScale above the landing height.
        float JRJumpTo = brokenJRStartPos.y + (Vector2.up * 150.0f * _execInfo.myStatus.chrScale).y;
        float BuffJumpTo = buffEndPos.y + (Vector2.up * 150.0f * _execInfo.myStatus.chrScale).y;

        _execInfo.BrokenJr.SetActive(true);
        _execInfo.BuffaloMan.SetActive(true);

        _execInfo.BrokenJr.script.changeToIdle();
        _execInfo.BuffaloMan.script.changeToIdle();

        _execInfo.BrokenJr.localPosition = brokenJRStartPos;
        _execInfo.BuffaloMan.localPosition = buffStartPos;

        // Each hop takes 0.4 s: a linear slide in x, y on a wave toward the jump height, and one
        // full spin. BuffaloMan starts 0.2 s later and spins the opposite way.
        Coroutine jr = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pos;
            pos.x = NikuEase.Lerp(brokenJRStartPos.x, brokenJREndPos.x, _t, NikuEase.EASING.Linear);
            pos.y = NikuEase.LerpWave(brokenJREndPos.y, JRJumpTo, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f);

            float rot = NikuEase.Lerp(0.0f, 360.0f, _t + 0.1f, NikuEase.EASING.Linear);

            _execInfo.BrokenJr.localPosition = pos;
            _execInfo.BrokenJr.localEulerAngles = new Vector3(0.0f, 0.0f, rot);

        }, 0.4f));

        yield return this.WaitForFixedSeconds(0.2f);

        Coroutine bf = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pos;
            pos.x = NikuEase.Lerp(buffStartPos.x, buffEndPos.x, _t, NikuEase.EASING.Linear);
            pos.y = NikuEase.LerpWave(buffEndPos.y, BuffJumpTo, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f);

            float rot = NikuEase.Lerp(0.0f, -360.0f, _t + 0.1f, NikuEase.EASING.Linear);

            _execInfo.BuffaloMan.localPosition = pos;
            _execInfo.BuffaloMan.localEulerAngles = new Vector3(0.0f, 0.0f, rot);

        }, 0.4f));

        // Both handles are awaited, so Ready ends with the later landing.
        yield return jr;
        yield return bf;
    }

    private IEnumerator _CrossFireAttack_Attack(CrossFireAttackInfo _execInfo)
    {
        // The dash goes away from the entry side. dir2 is the matching sign that mirrors the
        // strike angle between sides.
        Vector2 dir = _execInfo.bIsUpperSide ? Vector2.down : Vector2.up;
        int dir2 = _execInfo.bIsUpperSide ? -1 : 1;

        // A length of 2000 carries both characters well past the ±300 bounds used in Ready.
        float range = 2000.0f;

        yield return this.WaitForFixedSeconds(0.5f);

        _execInfo.BrokenJr.script.changeToAttack();
        _execInfo.BuffaloMan.script.changeToAttack();

        // Sprite angle and travel direction use the same rotation, so each character faces where
        // it dashes. Example: with strikeAngle 30 on the upper side (dir2 = -1), BrokenJr gets +30
        // and BuffaloMan -30. On the lower side the base angle is 180 and the signs flip.
        _execInfo.BrokenJr.localEulerAngles = new Vector3(0.0f, 0.0f, ((_execInfo.bIsUpperSide ? 0 : 180) + (-1 * _execInfo.strikeAngle * dir2)));
        _execInfo.BuffaloMan.localEulerAngles = new Vector3(0.0f, 0.0f, ((_execInfo.bIsUpperSide ? 0 : 180) + (1 * _execInfo.strikeAngle * dir2)));

        yield return this.WaitForFixedSeconds(0.25f);



        Vector2 JRSPos = _execInfo.BrokenJr.localPosition;
        Vector2 JREPos = JRSPos + (dir.GetRotated(-1 * _execInfo.strikeAngle * dir2) * range);

        Vector2 BfSPos = _execInfo.BuffaloMan.localPosition;
        Vector2 BfEPos = BfSPos + (dir.GetRotated(1 * _execInfo.strikeAngle * dir2) * range);

        _execInfo.BrokenJr.script.showBackfire();
        _execInfo.BuffaloMan.script.showBackfire();

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_145, 1.0f);

        // The afterimage lists must hold at least zanzouNumber entries.
        for (int i = 0; i < _execInfo.zanzouNumber; i++)
        {
            _execInfo.BrokenJrZanzou[i].SetActive(true);
            _execInfo.BrokenJrZanzou[i].script.changeToAttack();
            _execInfo.BrokenJrZanzou[i].localPosition = _execInfo.BrokenJr.localPosition;
            _execInfo.BrokenJrZanzou[i].localEulerAngles = new Vector3(0.0f, 0.0f, ((_execInfo.bIsUpperSide ? 0 : 180) + (-1 * _execInfo.strikeAngle * dir2)));

            _execInfo.BuffaloManZanzou[i].SetActive(true);
            _execInfo.BuffaloManZanzou[i].script.changeToAttack();
            _execInfo.BuffaloManZanzou[i].localPosition = _execInfo.BuffaloMan.localPosition;
            _execInfo.BuffaloManZanzou[i].localEulerAngles = new Vector3(0.0f, 0.0f, ((_execInfo.bIsUpperSide ? 0 : 180) + (1 * _execInfo.strikeAngle * dir2)));
        }

        List<Coroutine> movList = new List<Coroutine>();

        float movSpeed = 1.7f;

        // Both characters move on a QuadOut curve over 1.7 s, with a hit test at each new
        // position, so the whole swept path is checked.
        Coroutine mainMinichara = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 jrPos = NikuEase.Lerp(JRSPos, JREPos, _t, NikuEase.EASING.QuadOut);
            Vector2 bfPos = NikuEase.Lerp(BfSPos, BfEPos, _t, NikuEase.EASING.QuadOut);

            _execInfo.BrokenJr.localPosition = jrPos;
            _CrossFireAttack_CheckHit(_execInfo, JRSPos, dir.GetRotated(-1 * _execInfo.strikeAngle * dir2), jrPos);

            _execInfo.BuffaloMan.localPosition = bfPos;
            _CrossFireAttack_CheckHit(_execInfo, BfSPos, dir.GetRotated(_execInfo.strikeAngle * dir2), bfPos);

        }, movSpeed));

        // Afterimages start 0.075 s apart with the same path and duration, so they trail at a
        // fixed lag. The final yields wait for all of them.
        for (int i = 0; i < _execInfo.zanzouNumber; i++)
        {
            yield return this.WaitForFixedSeconds(0.075f);

            movList.Add(StartCoroutine(_CrossFireAttack_MovingZanzou(_execInfo, JRSPos, JREPos, movSpeed, _execInfo.BrokenJrZanzou[i])));
            movList.Add(StartCoroutine(_CrossFireAttack_MovingZanzou(_execInfo, BfSPos, BfEPos, movSpeed, _execInfo.BuffaloManZanzou[i])));
        }

        yield return mainMinichara;
        yield return this.WaitForCoroutineGroup(movList);
    }

    private IEnumerator _CrossFireAttack_MovingZanzou(CrossFireAttackInfo _execInfo, Vector2 stPos, Vector2 edPos, float moveSpeed, ComboSkillEffect<CrossFire_MiniChara> obj)
    {
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            obj.localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadOut);
        }, moveSpeed));
    }

    /// <summary>
    /// A target is hit when the distance minus its sizeH is at most the caster's sizeH. Example:
    /// distance 85, target sizeH 40, caster sizeH 50 gives 45 ≤ 50, a hit. Nothing remembers
    /// earlier hits, so a target is reported on every step it stays in range.
    /// </summary>
    private void _CrossFireAttack_CheckHit(CrossFireAttackInfo _execInfo, Vector2 startPos, Vector2 dir, Vector2 curPos)
    {
        RingStatus ringst = SeqBattle.Instance.RingStatus;

        ringst.ChrList.ForEach((ChrStatus checkStatus) =>
        {
            int checkID = checkStatus.chrid;

            if (checkID == _execInfo.myChrId)
            {
                return;
            }

            if (checkStatus.isTargetChr() == false)
            {
                return;
            }

            double d = Vector2.Distance(checkStatus.nowpos, curPos);

            if ((d - checkStatus.sizeH) <= _execInfo.myStatus.sizeH)
            {
                SeqBattle.Instance._CrossFireAttackHit(_execInfo.myChrId, checkStatus, curPos);
            }
        });
    }
}
