/*
 * Starts a special attack against all targets and runs its early stages. The start method builds
 * one RockingKoushienStadiumInfo, prepares its effects and target list, and sets the phase to
 * SKLEXECWAIT. It then launches a coroutine that runs each stage in a fixed order, then the mob
 * animation with totalDamage, then cleanup, and finally sets TURNEND. Preparation must come before
 * the coroutine because the stages read the attacker and target list it fills.
 */
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;
using Niku;
using UnityEngine;

// セクション 必殺技（ロッキング甲子園スタジアム）
public partial class SeqBattle
{
    #region 技発動

    public void PhaseRockingKoushienStadiumStart()
    {
        _PhaseSP_RockingKoushienStadium_Start();
    }

    private void _PhaseSP_RockingKoushienStadium_Start()
    {
        var execInfo = new RockingKoushienStadiumInfo();

        _RockingKoushienStadium_Preparation(execInfo);

        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_RockingKoushienStadium(execInfo));
    }

    private IEnumerator _PhaseSP_RockingKoushienStadium(RockingKoushienStadiumInfo execInfo)
    {
        yield return new WaitForFixedUpdate();

        yield return _RockingKoushienStadium_JumpOut(execInfo);

        yield return _RockingKoushienStadium_SignsOfOnslaught(execInfo);

        yield return _RockingKoushienStadium_HitRing(execInfo);

        yield return _RockingKoushienStadium_ShowHead(execInfo);

        yield return _RockingKoushienStadium_Slam(execInfo);

        yield return _RockingKoushienStadium_EnemyPop(execInfo);

        yield return base.StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        yield return _RockingKoushienStadium_ReturnToRing(execInfo);

        _RockingKoushienStadium_CleanUp(execInfo);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
    }

    private void _RockingKoushienStadium_Preparation(RockingKoushienStadiumInfo execInfo)
    {
        // Initialize receives the active skill user's ID before any other execInfo field here is
        // used.
        execInfo.Initialize(G_SklUseID);

        execInfo.headEff = new SpSkillEffect<KoushienYurashiHead>(
            BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);

        execInfo.leftHandFromSide = new SpSkillEffect<GameObject>(
            BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "HandFromSide");

        execInfo.rightHandFromSide = new SpSkillEffect<GameObject>(
            BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "HandFromSide");
        // The right-side hands reuse the left-side prefabs, mirrored by a negative x scale.
        execInfo.rightHandFromSide.localScale = new Vector3(-1, 1);

        execInfo.leftHandFromTop = new SpSkillEffect<ColorObject>(
            BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "HandFromTop");

        execInfo.rightHandFromTop = new SpSkillEffect<ColorObject>(
            BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "HandFromTop");
        execInfo.rightHandFromTop.localScale = new Vector3(-1, 1);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);

        // The target list is every ring character that passes isTargetChr at this moment; later
        // stages use this snapshot.
        G_Ring.ChrList.ForEach(_cs =>
        {
            if (_cs.isTargetChr())
            {
                execInfo.targetList.Add(_cs);
            }
        });

        // Effects are hidden with separate parameter sets for the attacker and for the targets.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.mainParam);

        execInfo.targetList.ForEach(_cs =>
        {
            _cs.ToggleAllEffects(false, execInfo.subParam);
        });
    }

    private IEnumerator _RockingKoushienStadium_JumpOut(RockingKoushienStadiumInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        // The attacker takes the attack pose rotated 180 degrees before the jump.
        execInfo.atkBall.SetOffsetRotZ(180f);

        // ふわりと浮き上がる
        yield return this.WaitForFixedSeconds(0.2f);      // 必殺技ボタン押してから少し待つ

        yield return CommonOffsetJumpPreliminaryMove(execInfo.atkStatus);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);
        execInfo.atkBall.G_BossBottomSmoke.SetActive(true);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.3f, 0f, 0f, 0f, Easing.Linear));

        // The attacker rises 1000 units over 0.3 seconds while its shadow shrinks alongside in a
        // separate coroutine.
        yield return Fade.FloatFade(
        _t =>
        {
            execInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, Vector3.up * 1000, _t, NikuEase.EASING.Linear));
        }
        , 0.3f);

        yield return this.WaitForFixedSeconds(0.5f);
    }

    private IEnumerator _RockingKoushienStadium_SignsOfOnslaught(RockingKoushienStadiumInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(0.3f);

        // Three build-up steps, numbered 1 to 3 for _RockingKoushienStadium_OneStep, each followed
        // by a 0.8-second pause.
        for (int i = 0; i < 3; i++)
        {
            yield return _RockingKoushienStadium_OneStep(execInfo, i + 1);
            yield return this.WaitForFixedSeconds(0.8f);
        }

        yield return this.WaitForFixedSeconds(0.5f);
    }
    #endregion
}
