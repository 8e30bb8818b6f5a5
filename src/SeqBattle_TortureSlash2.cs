/*
 * Stages of a special attack in which both fighters are placed at ring centre and the receiver is
 * hit four times while being swung around that centre. Both then drop out of view and fall back in
 * for a final heavy hit. Every method works on the shared TortureSlash2Info, which holds ids,
 * statuses, ball objects, directionModifier and the effect objects. BloodTrail is switched on in
 * _TortureSlash2_EnterBG, stopped in _TortureSlash2_FalloutBG, replayed in
 * _TortureSlash2_FallMotion and deactivated at its end. _TortureSlash2_RevertBG restores rope
 * display and the background. _TortureSlash2_Finish re-enables status effects and sends the
 * attacker back to its initial position.
 */
using System.Collections;
using UnityEngine;
using Beltelio;

public partial class SeqBattle : UIBase
{
    private IEnumerator _TortureSlash2_EnterBG(TortureSlash2Info execInfo)
    {
        var atkSize = execInfo.atkStatus.sizeH;
        var rcvSize = execInfo.rcvStatus.sizeH;
        // Example: with sizes 100 and 80 the receiver sits 100 above centre and the attacker 80
        // below, so they meet at the centre. atkRcvDistance is 180.
        var atkRcvDistance = atkSize + rcvSize;

        execInfo.rcvStatus.setNowPos(NIKU.RING_CENTER_POS2 + Vector2.up * rcvSize);
        execInfo.atkStatus.setNowPos(NIKU.RING_CENTER_POS2 + Vector2.down * atkSize);
        // The receiver's slide-in from -1000 is not awaited. The attacker's slide starts 0.3 s
        // later and is awaited, so the first hit waits for the attacker to arrive.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
                        {
                            var posOffset = NikuEase.Lerp(-1000, 0, _t, NikuEase.EASING.QuadOut);
                            execInfo.rcvBall.SetOffsetPos(Vector2.up * posOffset);
                        },
                        KUMO_SPD_WAIT));

        yield return this.WaitForFixedSeconds(.30f);

        yield return NORVIRIX.Fade.FloatFade(_t =>
                        {
                            var posOffset = NikuEase.Lerp(-1000, 0, _t, NikuEase.EASING.QuadIn);
                            execInfo.atkBall.SetOffsetPos(Vector2.up * posOffset);
                        },
                        KUMO_SPD_WAIT);

        // Every hit in these stages follows the same steps: hit effect, sound, damage pose, damage
        // for one hit of type LAST, then the damage number. This stage repeats them four times.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29 );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        int headbuttDmg = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, headbuttDmg, false, false, true);

        yield return NORVIRIX.Fade.FloatFade(_t =>
                        {
                            var p = NikuEase.LerpWave(0, 200, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);
                            execInfo.rcvBall.SetOffsetPos(Vector2.up * p);
                            // directionModifier multiplies the head rotation, mirroring the 90° to
                            // -180° turn for the other side.
                            var headRotZ = NikuEase.Lerp(90 , -180 , _t, NikuEase.EASING.QuadOut) * execInfo.directionModifier;
                            execInfo.rcvBall.SetOffsetRotZ(headRotZ);
                        }, 0.3f);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29 );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        int catchDamage = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDamage, false, false, true);

        //	拘束体
        yield return this.WaitForFixedSeconds(0.40f);
        yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                // Both fighters orbit the centre together from 0° to 210°, and the receiver's
                // rotation is offset by 180°. Each frame, rotated up and down vectors scaled by
                // each size keep them on opposite sides of the centre. Status and ball positions
                // are both set so the stored position and the drawn one agree.
                var rotZ = NikuEase.Lerp(0, 210, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetRotZ(rotZ);
                execInfo.rcvBall.SetOffsetRotZ(rotZ + 180);
                var rotOffset = NikuEase.LerpWave(60, -60, _t, NikuEase.EASINGWAVE.QuadOutInWave, 0.75f, .25f);
                execInfo.rcvBall.SetBodyOnlyAngle(rotOffset);

                var rcvCharaPos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, rotZ) * rcvSize;
                execInfo.rcvStatus.setNowPos(rcvCharaPos);
                execInfo.rcvBall.SetPos(rcvCharaPos);

                var atkCharaPos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.down, rotZ) * atkSize;
                execInfo.atkStatus.setNowPos(atkCharaPos);
                execInfo.atkBall.SetPos(atkCharaPos);
            }, 0.5f);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_30 );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        int chokeDamage = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, chokeDamage, false, false, true);
        // The body angle is set to 60 because the next swing starts its body lerp from 60.
        execInfo.rcvBall.SetBodyOnlyAngle(60);

        //	羽交い締め
        yield return this.WaitForFixedSeconds(0.40f);
        yield return NORVIRIX.Fade.FloatFade(_t =>
            {
                // The receiver swings back from 210° to 0° while its radius grows from rcvSize to
                // atkRcvDistance. The attacker only turns from 210° to 180° at radius atkSize.
                // With sizes 100 and 80, the receiver ends 180 above centre and the attacker 80
                // above, directly under it and touching.
                var rotZ = NikuEase.Lerp(210, 0, _t, NikuEase.EASING.QuadIn);
                execInfo.rcvBall.SetOffsetRotZ(rotZ + 180);
                var rotOffset = NikuEase.Lerp(60, 0, _t, NikuEase.EASING.QuadIn);
                execInfo.rcvBall.SetBodyOnlyAngle(rotOffset);
                var distance = NikuEase.Lerp((rcvSize), atkRcvDistance, _t, NikuEase.EASING.Linear);
                var rcvCharaPos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.up, rotZ) * distance;
                execInfo.rcvStatus.setNowPos(rcvCharaPos);
                execInfo.rcvBall.SetPos(rcvCharaPos);

                var atkZ = NikuEase.Lerp(210, 180, _t, NikuEase.EASING.QuadIn);
                execInfo.atkBall.SetOffsetRotZ(atkZ);
                var atkCharaPos = NIKU.RING_CENTER_POS2 + Vector2Extensions.GetRotated(Vector2.down, atkZ) * atkSize;
                execInfo.atkStatus.setNowPos(atkCharaPos);
                execInfo.atkBall.SetPos(atkCharaPos);
            }, 0.5f);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_30 );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        int grappleDamage = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, grappleDamage, false, false, true);

        // 気絶
        yield return this.WaitForFixedSeconds(0.4f);
        // The blood burst is parented to the BulletManager object at the receiver's position,
        // turned 180° about z and scaled to 0.392. It is destroyed after the final one-second
        // wait.
        var blood = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L");
        blood.localPosition = execInfo.rcvStatus.nowpos;
        blood.localRotation = Quaternion.Euler(Vector3.forward * 180);
        blood.localScale = Vector3.one * 0.392f;
        blood.SetActive(true);
        execInfo.BloodTrail.SetActive(true);
        execInfo.BloodTrail.script.PlayParticle();

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, false, execInfo.atkStatus);
        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_29 );
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        int bleedDmg = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, bleedDmg, false, false, true);
        yield return this.WaitForFixedSeconds(1f);
        blood.Destroy();
    }

    private IEnumerator _TortureSlash2_FalloutBG(TortureSlash2Info execInfo)
    {
        execInfo.rcvLife.HideDamageAnime();
        // Both fighters share one offset that falls 545 units with QuadIn easing over 0.35 s. They
        // leave the view together, and the trail stops only after the fall.
        var endOffsetPos = Vector2.down * 545;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
                        {
                            var offsetPos = NikuEase.Lerp(Vector2.zero, endOffsetPos, _t, NikuEase.EASING.QuadIn);
                            execInfo.atkBall.SetOffsetPos(offsetPos);
                            execInfo.rcvBall.SetOffsetPos(offsetPos);
                        },
                        0.35f));
        execInfo.BloodTrail.script.StopParticle();
    }

    private IEnumerator _TortureSlash2_RevertBG(TortureSlash2Info execInfo)
    {
        // Rope display on side 2 + directionModifier is turned back on before the background
        // revert is awaited. The background object is hidden only after that revert completes.
        execInfo.RingRope.SetActive(false);
        execInfo.Spring.SetActive(false);
        RingRope.Instance.SetRopeDisp((NIKU_ENUMS.NIKUDIR)(2 + execInfo.directionModifier), true);
        yield return execInfo.Background.script.RevertBG();
        execInfo.Background.obj.SetActive(false);
    }

    private IEnumerator _TortureSlash2_FallMotion(TortureSlash2Info execInfo)
    {
        // Both fighters start 900 units above their positions with the trail playing. Their
        // shadows scale in alongside the 0.3 s fall.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        var startOffsetPos = Vector2.up * 900;
        execInfo.atkBall.SetOffsetPos(startOffsetPos);
        execInfo.rcvBall.SetOffsetPos(startOffsetPos);
        execInfo.BloodTrail.script.PlayParticle();

        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.3f, 0, 0, 0));
        StartCoroutine(execInfo.rcvBall.ShadowScaleIn(0.3f, 0, 0, 0));

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
                        {
                            var offsetPos = NikuEase.Lerp(startOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn);
                            execInfo.atkBall.SetOffsetPos(offsetPos);
                            execInfo.rcvBall.SetOffsetPos(offsetPos);
                        },
                        0.3f));

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        SetBoundEffect(150, 0.5f, false);

        // The shock wave is placed at the attacker's feet, its position lowered by sizeH.
        ShowCommonShockWaveEffect(execInfo, execInfo.atkStatus.nowpos + Vector3.down * execInfo.atkStatus.sizeH, 150);

        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x,
                                            execInfo.rcvStatus.nowpos.y,
                                            GimicManager.GIMIC_OBJ_ID.CRACK,
                                            5.0f,1.0f,1.0f);

        var blood = new SpSkillEffect<GameObject>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L");
        blood.localPosition = execInfo.rcvStatus.nowpos;
        blood.localRotation = Quaternion.Euler(Vector3.forward * 180);
        blood.localScale = Vector3.one * 0.392f;
        blood.SetActive(true);
        execInfo.BloodTrail.script.StopParticle();

        Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28 );
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);
        // This impact uses 12 where the earlier hits used 1. After a one-second wait, the blood
        // burst is destroyed and the trail is deactivated.
        int fallDamage = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, (int) GetSkillDmage(execInfo.rcvId), 12, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, fallDamage, false, false, true);
        yield return this.WaitForFixedSeconds(1);
        blood.Destroy();
        execInfo.BloodTrail.SetActive(false);
    }
    private void _TortureSlash2_Finish(TortureSlash2Info execInfo)
    {
        // Status effects come back for the attacker, which jumps to atkInitialPos. The receiver
        // gets its effects and zero rotation back only if isEnemyAlive is true.
        SortFlag = true;
        execInfo.ClearEffects();
        RingRope.Instance.SetRopeDisp((NIKU_ENUMS.NIKUDIR)(2 + execInfo.directionModifier), true);
        execInfo.atkStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);
        execInfo.atkBall.SetCommonJumpTurnTo(execInfo.atkInitialPos, 300, 3, 0);
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.ToggleAllEffects(true, execInfo.AtkEffectsParam);
            execInfo.rcvBall.SetOffsetRotZ(0);
        }
    }
}
