/*
 * Runs a special skill that hits every target character inside a circle around the attacker. The
 * start call builds a SanzaruAnkokuNoJutsuInfo and runs preparation, which creates the outfit,
 * smoke-bomb and smoke effects and picks the hit list; it then sets SKLEXECWAIT and starts the
 * coroutine. That coroutine plays the outfit change, the bomb throw and smoke, applies a
 * SlashPursuit status to each hit character, stops the smoke, runs spMobAnaStart and cleans up
 * before TURNEND. Cleanup rebuilds the same id list as preparation, so what preparation hid is
 * shown again.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    #region sp_三蛇暗黒の術
    public void PhaseSanzaruAnkokuNoJutsuStart()
    {
        _PhaseSP_SanzaruAnkokuNoJutsu_Start();
    }

    public void SanzaruAnkokuNoJutsuSkillArrow(bool _firstFlag)
    {
        // Rank is clamped to 1..4 before the dictionary lookup, e.g. 6 reads key 4 and 0 reads key
        // 1; the drawn radius is that entry divided by 1.75.
        var rank = Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID), 1, 4);
        _InputAreaRadius(_firstFlag, 360f, SanzaruAnkokuNoJutsuInfo.RankHitAreaRadiusDict[rank] / 1.75f);
    }

    void _PhaseSP_SanzaruAnkokuNoJutsu_Start()
    {
        var execInfo = new SanzaruAnkokuNoJutsuInfo();

        _SanzaruAnkokuNoJutsu_Preparation(execInfo);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_SanzaruAnkokuNoJutsu(execInfo));
    }

    IEnumerator _PhaseSP_SanzaruAnkokuNoJutsu(SanzaruAnkokuNoJutsuInfo execInfo)
    {
        yield return new WaitForFixedUpdate();
        yield return this.WaitForFixedSeconds(0.5f);
        yield return _SanzaruAnkokuNoJutsu_ChangeOutfit(execInfo);
        yield return _SanzaruAnkokuNoJutsu_SmokeScreen(execInfo);
        yield return _SanzaruAnkokuNoJutsu_Dissappear(execInfo);
        yield return execInfo.smokeEff.script.StopSmoke();
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        _SanzaruAnkokuNoJutsu_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    void _SanzaruAnkokuNoJutsu_Preparation(SanzaruAnkokuNoJutsuInfo execInfo)
    {
        execInfo.Initialize(G_SklUseID);

        execInfo.skillEff = new SpSkillEffect<SanzaruBody>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.skillEff.script.Setup(execInfo.atkStatus);

        execInfo.enmakudanEff = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "SmokeBomb");
        // The smoke bomb starts at zero scale, so it is not seen until
        // _SanzaruAnkokuNoJutsu_ChangeOutfit grows it.
        execInfo.enmakudanEff.localScale = Vector3.zero;

        execInfo.smokeEff = new SpSkillEffect<SanzaruSmoke>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, ARABIAN_SMOKE_SMOKE_EFFECT);
        // The smoke is set up 30 units wider than the hit radius.
        execInfo.smokeEff.script.Setup(execInfo.Radius + 30f);

        var targetGroup = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
        // A target counts as hit when its distance from the attacker is under Radius plus its own
        // sizeH, e.g. Radius 200 and sizeH 40 reach up to 240.
        execInfo.hitCharaList = targetGroup.FindAll(aChrStatus => {
            var offsetY = execInfo.Radius + aChrStatus.sizeH;
            return (execInfo.atkPos - aChrStatus.nowpos).magnitude < offsetY;
        });

        StartSP(SP_STARTMODE.MODE1VSALL);
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.DispBackFire(false);
        execInfo.atkBall._DispBossFire(false);

        execInfo.hitCharaList.ForEach(_cs => _cs.HideLifeGaugeIfMyClientEnemy());

        var hitTargetsIdList = execInfo.hitCharaList.Select(_cs => _cs.chrid).ToList();
        // The attacker's id joins the hit ids, so it goes to _DispSpChrEffectDefaultChrId with
        // false here; cleanup passes the same set with true.
        hitTargetsIdList.Add(execInfo.atkStatus.chrid);

        _DispSpChrEffectDefaultChrId(false, hitTargetsIdList.ToArray());
        CommonDropToFilterBackOutsideOfCircle(execInfo, execInfo.Radius);
    }

    IEnumerator _SanzaruAnkokuNoJutsu_ChangeOutfit(SanzaruAnkokuNoJutsuInfo execInfo)
    {

        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.skillEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        yield return execInfo.skillEff.script.ChangeOutfit();

        execInfo.enmakudanEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.enmakudanEff.localPosition = execInfo.atkPos;
        // The bomb grows from zero to full scale over 0.2 s while moving from the attacker's
        // position out to the EnmakudanHoldPos offset.
        var posTuple = SimpleTuple.Create(execInfo.atkPos, execInfo.atkPos + execInfo.EnmakudanHoldPos);

        yield return Fade.FloatFade(_t =>
        {
            execInfo.enmakudanEff.localScale = NikuEase.Lerp(Vector3.zero, Vector3.one, _t, NikuEase.EASING.QuadOut);
            execInfo.enmakudanEff.localPosition = NikuEase.Lerp(posTuple.Item1, posTuple.Item2, _t);
        }, 0.2f);
        yield return this.WaitForFixedSeconds(0.3f);
    }

    IEnumerator _SanzaruAnkokuNoJutsu_SmokeScreen(SanzaruAnkokuNoJutsuInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector3 jumpPos = Vector3.up * 100;

        yield return Fade.FloatFade(_t =>
        {
            var move = NikuEase.Lerp(Vector3.zero, jumpPos, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(move);
            var rotZ = Mathf.Lerp(0, 30, _t);
            execInfo.atkBall.SetOffsetRotZ(rotZ);

            // Rotating EnmakudanHoldPos by the attacker's current rotZ keeps the bomb turning with
            // the attacker's 0 to 30 degree tilt during the 100-unit hop.
            var newPos = execInfo.atkPos + (Vector3)execInfo.AtkOffsetPos + execInfo.EnmakudanHoldPos.GetZRotated(rotZ);
            execInfo.enmakudanEff.localPosition = newPos;
            execInfo.enmakudanEff.localRotation = Quaternion.AngleAxis(rotZ, Vector3.forward);
        }, 0.1f);
        yield return this.WaitForFixedSeconds(0.3f);
        // The throw starts wherever the bomb ended the hop and ends atkSize below the attacker's
        // position, untilting back to 0.
        var posTuple2 = SimpleTuple.Create(execInfo.enmakudanEff.localPosition, execInfo.atkPos + Vector3.down * execInfo.atkSize);
        yield return Fade.FloatFade(_t =>
        {
            var pos = NikuEase.Lerp(posTuple2.Item1, posTuple2.Item2, _t, NikuEase.EASING.QuadOut);
            execInfo.enmakudanEff.localPosition = pos;
            execInfo.enmakudanEff.localRotation = Quaternion.AngleAxis(Mathf.Lerp(30, 0, _t), Vector3.forward);

        }, 0.1f);
        // The bomb is hidden at the end of the throw, and the smoke is placed at the attacker's
        // position in its place.
        execInfo.enmakudanEff.SetActive(false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25);

        execInfo.smokeEff.localPosition = execInfo.atkPos;
        execInfo.smokeEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return this.WaitForFixedSeconds(0.3f);
        yield return Fade.FloatFade(_t =>
        {
            var move = NikuEase.Lerp(jumpPos, Vector3.zero, _t, NikuEase.EASING.QuadOut);
            execInfo.atkBall.SetOffsetPos(move);
            var rotZ = Mathf.Lerp(30, 0, _t);
            execInfo.atkBall.SetOffsetRotZ(rotZ);
        }, 0.3f);
        // The outfit is removed only after the attacker has dropped back and untilted; a 2 s wait
        // follows.
        execInfo.skillEff.script.RemoveOutfit();

        yield return this.WaitForFixedSeconds(2);
    }

    IEnumerator _SanzaruAnkokuNoJutsu_Dissappear(SanzaruAnkokuNoJutsuInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The status is added to the attacker itself first; after 0.5 s its specialData supplies
        // the turn count for the pursuits below.
        SpAddStatus(execInfo.atkId, execInfo.atkId);
        yield return this.WaitForFixedSeconds(0.5f);

        var addStatusData = execInfo.atkStatus.specialData;
        var coList = new List<Coroutine>();
        for (int i = 0; i < execInfo.hitCharaList.Count; i++)
        {
            // Cursor aims for all hit characters start together and are awaited as one group; with
            // an empty hit list no aim or pursuit is added.
            coList.Add(StartCoroutine(execInfo.atkBall.CommonCursorAim(execInfo.atkId, execInfo.hitCharaList[i].nowpos, 0.3f)));
            var id = execInfo.hitCharaList[i].chrid;
            // Each pursuit stores the target's skill damage times 5 and lasts one turn less than
            // addStatusTurn, e.g. 120 damage and 3 turns give 600 for 2 turns.
            var damage = (int)NikuMath.MulIntFloat((int)GetSkillDmage(id), 5f);
            AddStatusExecuterExtensions.AddStatusExecute(AddStatusType.SlashPursuit, id, execInfo.atkId, addStatusData.addStatusTurn - 1, damage, false);
        }
        yield return this.WaitForCoroutineGroup(coList);
        yield return this.WaitForFixedSeconds(0.5f);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    void _SanzaruAnkokuNoJutsu_CleanUp(SanzaruAnkokuNoJutsuInfo execInfo)
    {
        // Reverses preparation for the attacker and each hit character: pose, rotation, life
        // gauge, idle and the effect display, now passed true.
        execInfo.CleanExecutionInfo();

        execInfo.hitCharaList.ForEach(_cs =>
        {
            _cs.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            _cs.chrBall.ClearOffsetRotZ();
            _cs.ShowLifeGaugeIfMyClientEnemy();
            _cs.chrBall.ChgChrIdleON();
        });

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);

        var hitTargetsIdList = execInfo.hitCharaList.Select(_cs => _cs.chrid).ToList();
        hitTargetsIdList.Add(execInfo.atkStatus.chrid);

        _DispSpChrEffectDefaultChrId(true, hitTargetsIdList.ToArray());
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        execInfo.atkBall.ChgChrIdleON();
    }
    #endregion
}
