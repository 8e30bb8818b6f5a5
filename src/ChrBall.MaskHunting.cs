using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class ChrBall : UIPartsBase
{
    #region scaffolding
    /// <summary>
    /// Preparation zeroes the move and attack counters and raises HIGHPRI before the coroutine
    /// starts. EndCombo clears HIGHPRI on both the normal and failed paths.
    /// </summary>
    public void SetCombo_MaskHunting()
    {
        MaskHuntingInfo _execInfo = new MaskHuntingInfo(G_ObjIndex);
        _MaskHunting_Preparation(_execInfo);

        StartCoroutine(_MaskHunting_StartCombo(_execInfo));

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
    /// <summary>
    /// If the arm cannot be prepared, the combo still lasts 1.2 s, with no attack, before ending.
    /// </summary>
    private IEnumerator _MaskHunting_StartCombo(MaskHuntingInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        if (!_MaskHunting_ResourceSetup(_execInfo))
        {
            yield return _MaskHunting_ForceEndCombo(_execInfo);
            yield break;
        }

        yield return StartCoroutine(_MaskHunting_Ready(_execInfo));
        yield return StartCoroutine(_MaskHunting_StartRotateAttack(_execInfo));
        yield return StartCoroutine(_MaskHunting_Return(_execInfo));

        _MaskHunting_EndCombo(_execInfo);
    }

    private void _MaskHunting_Preparation(MaskHuntingInfo _execInfo)
    {
        G_MoveWait = 0.0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0.0f;
        G_AtkComIndex = 0;

        _execInfo.myStatus.setStatusFlag(ChrStatus.CHR_USESTS_HIGHPRI);
    }

    /// <summary>
    /// Only the arm is checked here. Mask objects are built later, one per hit, and each is skipped
    /// if its own preparation fails.
    /// </summary>
    private bool _MaskHunting_ResourceSetup(MaskHuntingInfo _execInfo)
    {
        _execInfo.Arm = new ComboSkillEffect<GameObject>(_execInfo.myBall.G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Other, "Arm");
        if (_execInfo.Arm.isPreparationOk == false)
        {
            return false;
        }

        return true;
    }

    private IEnumerator _MaskHunting_ForceEndCombo(MaskHuntingInfo _execInfo)
    {
        yield return this.WaitForFixedSeconds(1.2f);
        _MaskHunting_EndCombo(_execInfo);
    }

    private void _MaskHunting_EndCombo(MaskHuntingInfo _execInfo)
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);

        // 回転をリセット
        _execInfo.myBall.SetOffsetRotZ(0.0f, false);

        if (_execInfo.Arm != null)
        {
            _execInfo.Arm.SafeDestroy();
        }

        // FaceHuman
        foreach (ComboSkillEffect<CommonBodyDouble> destroyobj in _execInfo.FaceHumanList)
        {
            if (destroyobj != null)
            {
                destroyobj.SafeDestroy();
            }
        }
        // マスク本体
        foreach (ComboSkillEffect<CommonBodyDouble> destroyobj in _execInfo.FaceList)
        {
            if (destroyobj != null)
            {
                destroyobj.SafeDestroy();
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

    /// <summary>
    /// Squashes a character to 75% body height and lowers it by up to 17 units over 0.2 s, both
    /// eased with QuadOut on a wave-shaped t. nowpos is captured first and written back at the end,
    /// so the dip leaves no drift.
    /// </summary>
    private IEnumerator _MaskHunting_JumpPreliminaryMove(ChrStatus jumpChr)
    {
        Vector3 curAtkPos = jumpChr.nowpos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float t = NikuMath.LerpWave(0.0f, 1.0f, _t, NikuMath.EASINGWAVE.LinearWave);

            float scaleY = NORVIRIX.Fade.Lerp(1.0f, 0.75f, t, NORVIRIX.Easing.QuadOut);
            jumpChr.chrBall.SetBodyScale(new Vector2(1.0f, scaleY));

            float scaleH = NORVIRIX.Fade.Lerp(0.0f, 17.0f, t, NORVIRIX.Easing.QuadOut);
            jumpChr.nowpos = curAtkPos - (Vector3.up * scaleH);

        }, 0.2f));

        jumpChr.nowpos = curAtkPos;
    }
}
#endregion

// Startup
public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// The wind-up takes one fixed step plus 1 s. The arm appears after the first 0.5 s.
    /// </summary>
    private IEnumerator _MaskHunting_Ready(MaskHuntingInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.ATACK);
        //  アーム有り（横）：90.0f	アーム有り（縦）：180.0f	アーム無し:0.0f
        float rot = 90.0f;
        _execInfo.myBall.SetOffsetRotZ(rot, false);

        //ここから振りかぶり動作
        yield return this.WaitForFixedSeconds(0.50f);

        // 腕 
        _execInfo.Arm.SetActive(true);

        yield return this.WaitForFixedSeconds(0.50f);
    }

    private IEnumerator _MaskHunting_StartRotateAttack(MaskHuntingInfo _execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 回転初期値
        float startAngle = _execInfo.myBall.GetOffsetRotZ() - 180.0f;

        // 回転１回目
        float endAngle = startAngle - 360.0f * 2;

        // ２回目描画開始角
        float Angle = (NIKU.RingBottomLeft - NIKU.RING_CENTER_POS2).normalized.GetAngleZ();
        float startOffsetRot = _execInfo.myBall.GetOffsetRotZ() - Angle;

        Vector2 lastPos = _execInfo.myStatus.nowpos2;

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_54, 1.0f);

        // １回目円描画
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                // Over 1.2 s the caster makes two full turns around initialPos. The radius follows
                // a wave between 0 and 40% of xRange, for example up to 200 when xRange is 500.
                // The body faces the step direction plus 90 degrees, so lastPos has to be seeded
                // with the real position before the first step.
                float rot = NikuEase.Lerp(0.0f, -360.0f * 2, _t, NikuEase.EASING.Linear);
                float offsetPos = NikuEase.LerpWave(0.0f, _execInfo.xRange * 0.40f, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f);

                Vector2 rotPos = (Vector2)_execInfo.initialPos + Vector2.up.GetRotated(rot) * offsetPos;
                float doCharaRot = (rotPos - lastPos).GetAngleZ() + 90.0f;

                _execInfo.myBall.SetOffsetRotZ(doCharaRot);

                _execInfo.myStatus.setNowPos(rotPos);
                lastPos = rotPos;

                // Hit tests run after each move, against the new position.
                _MaskHunting_checkHit(_execInfo);

            }, 1.2f));

        // The spin ends with the arm hidden and rotation zeroed. The caster stays where the spiral
        // stopped until Return.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 回転が終わらないんだ
        SeqBattle.SetCharaPat(_execInfo.myChrId, NIKU_ENUMS.DISPPAT.WAIT);
        // アーム消す
        _execInfo.Arm.SetActive(false);

        // 回転をリセット
        _execInfo.myBall.SetOffsetRotZ(0.0f);
    }

    /// <summary>
    /// Waits for every mask flight, so a late hit can delay the end by its full 1.8 s flight. The
    /// caster then slides back to initialPos in 0.15 s.
    /// </summary>
    private IEnumerator _MaskHunting_Return(MaskHuntingInfo _execInfo)
    {
        // マスクの動きが終わったらキャラが帰ってくる
        yield return this.WaitForCoroutineGroup(_execInfo.maskMovement);

        Vector2 nPos = _execInfo.myPos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 pos = NikuEase.Lerp(nPos, _execInfo.initialPos, _t, NikuEase.EASING.Linear);
            _execInfo.myStatus.setNowPos(pos);
        }, 0.15f));
    }
}

// SubMethods
public partial class ChrBall : UIPartsBase
{
    private void _MaskHunting_createMask(MaskHuntingInfo _execInfo, ChrStatus targetStat)
    {
        // 一つ目はマスクにかける顔
        ComboSkillEffect<CommonBodyDouble> human = new ComboSkillEffect<CommonBodyDouble>(targetStat.chrBall.G_TransChrBase.gameObject, this, ComboSkillEffectPrefabType.Common, "BodyDouble");

        if (human.isPreparationOk)
        {
            human.localPosition = Vector2.zero;

            human.SetActive(true);
            human.script.Initialize(targetStat, true);

            _execInfo.FaceHumanList.Add(human);
        }

        // 二つ目が移動エフェクト
        ComboSkillEffect<CommonBodyDouble> face = new ComboSkillEffect<CommonBodyDouble>(ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Common, "BodyDouble");

        if (face.isPreparationOk)
        {
            face.localScale = Vector2.one * 0.56f * 0.70f * targetStat.chrScale;
            face.localPosition = targetStat.nowpos2;

            face.SetActive(true);
            face.script.Initialize(targetStat, true);

            _execInfo.FaceList.Add(face);
            _execInfo.maskMovement.Add(StartCoroutine(_MaskHunting_MaskFlying(_execInfo, targetStat, face, human)));
        }
    }

    private IEnumerator _MaskHunting_MaskFlying(MaskHuntingInfo _execInfo, ChrStatus targetStat, ComboSkillEffect<CommonBodyDouble> bdObj, ComboSkillEffect<CommonBodyDouble> face)
    {
        yield return this.WaitForFixedSeconds(0.05f);

        face.script.SetBodyFill(0.0f, true);
        face.script.ChangeHeadColor(new Color32(90, 90, 90, 255));
        bdObj.script.SetBodyFill(0f, true);

        Vector2 startPos = bdObj.localPosition;
        // The landing point is initialPos shifted in x by up to 20 units either way. The spin
        // total and arc height come from GetRand with bounds 1800/1400 and 600/700, and the spin's
        // sign is random.
        Vector2 endPos = (Vector2)_execInfo.initialPos + Vector2.right * (float)NikuMath.GetRandF(20.0f, -20.0f);

        float totalRot = (int)NikuMath.GetRand(1800, 1400, true) * (NikuMath.GetRandBool() ? 1 : -1);
        float height = (int)NikuMath.GetRand(600, 700, true);

        Vector2 startScale = bdObj.localScale;
        Vector2 endScale = Vector2.one * 0.25f;

        float flyTime = 1.8f;
        float scalingStartTime = 0.80f; // 縮小に入る時間

        // キャラ移動
        StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float rot = NikuEase.Lerp(0.0f, totalRot, _t, NikuEase.EASING.SinOut);
            float offsetHeigt = NikuEase.LerpWave(0.0f, height, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1.0f, 0f);

            Vector2 offsetPos = NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear);

            // The position is a linear slide, plus the arc height, plus an offset of 0.30 * sizeH
            // that rotates with the spin, so the copy tumbles around a point on its path.
            bdObj.localPosition = offsetPos + (Vector2.up * offsetHeigt) + (Vector2.down.GetRotated(rot) * (0.30f * targetStat.sizeH));
            bdObj.localEulerAngles = new Vector3(0.0f, 0.0f, rot);

        }, flyTime));

        // 縮小
        yield return this.WaitForFixedSeconds(scalingStartTime * flyTime);

        // Shrinking starts at 0.80 * 1.8 = 1.44 s and lasts 0.36 s, ending with the flight, whose
        // fade is not awaited.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            Vector2 curScale = NikuEase.Lerp(startScale, endScale, _t, NikuEase.EASING.Linear);

            bdObj.localScale = curScale;
        }, (1.0f - scalingStartTime) * flyTime));

        // 削除して回復処理
        bdObj.SetActive(false);
        // Healing is applied once per landed mask: three hits give addStatusValue three times.
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_135, 1.0f);
        SeqBattle.Instance.CommonChrRecover(_execInfo.myStatus, _execInfo.myStatus.comboData.addStatusValue);
    }

    private void _MaskHunting_checkHit(MaskHuntingInfo _execInfo)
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

            Vector2 craPos = _execInfo.myStatus.nowpos2;

            double d = Vector2.Distance(checkStatus.nowpos, craPos);

            // The reach is 70 * chrScale, not the caster's size. The return only leaves the lambda
            // for this target, so the loop continues with the others.
            if ((d - checkStatus.sizeH) <= (70.0f * _execInfo.myStatus.chrScale))
            {
                if (SeqBattle.Instance._MaskHuntingHit(_execInfo.myChrId, checkStatus))
                {
                    _MaskHunting_createMask(_execInfo, checkStatus);
                    return;
                }
            }
        });
    }
}
