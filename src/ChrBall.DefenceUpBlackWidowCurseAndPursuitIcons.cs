/*
 * Drives the on-screen side of several battle states for one character ball: defence-up buffs, the
 * combo seal, the knocked-down look, a pose-and-recover animation, an underground electric move,
 * the black widow curse countdown, and the pursuit icons. Start and clear methods write
 * BatStatsInfo entries into the status dictionaries on chrStatus or
 * RingStatus.Instance.ChrList[G_ObjIndex], then turn sprites, masks and effect objects on or off
 * to match. Clear paths call _ClrCommonEffectIcon, which rebuilds gray and purple masks from all
 * remaining flags, so removing one state never hides another that still applies. Animations run as
 * coroutines paced by fixed-update waits. All three pursuit kinds share one icon object, which is
 * hidden only when IsAnyPursuitActive reports nothing left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using UnityEngine;
using static NIKU_ENUMS;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Anyone can read this, but only this class sets it: true once the countdown animation starts,
    /// and false again on both the reduced and the reached-zero paths.
    /// </summary>
    public bool IsBlackWidowCurseOngoing { get { return isBlackWidowCurseOngoing; } private set { isBlackWidowCurseOngoing = value; } }

    #region パッシブ効果

    /// <summary>
    /// 援護無効化の視覚効果の開始
    /// </summary>
    private void StartComboSealEffect(int _turn, bool _updatef = false, bool _forceF = false)
    {
        // With _updatef true, the stored COMBOSEAL entry is kept as is and only the icon is
        // refreshed. Otherwise it is replaced by a flagged entry lasting _turn turns, with 0
        // damage and slot -1.
        if (!_updatef)
        {
            chrStatus.BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.COMBOSEAL] = new BatStatsInfo(true, (shielded_int)_turn, (shielded_int)0, -1);

        }
        // The icon is switched on in both cases, so an update call also restores a hidden icon.
        chrStatus.chrLife.FriendComboIconOnOffAndKeep(true, true);
    }
    /// <summary>
    /// 援護無効化の視覚効果の終了
    /// </summary>
    private void ClrComboSealEffect()
    {
        // Does nothing unless the seal is flagged, so repeated clears neither rewrite the entry
        // nor toggle the icon.
        if (chrStatus.BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.COMBOSEAL].FLAG)
        {
            chrStatus.BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.COMBOSEAL] = new BatStatsInfo(false, 0, 0, -1);
            chrStatus.chrLife.FriendComboIconOnOffAndKeep(false);
        }
    }
    #endregion


    //全ての状態異常の共通の視覚効果の消去
    private void _ClrCommonEffectIcon()
    {
        //視覚効果
        if (SeqBattle.ChkMyClientEnemy(G_ObjIndex))
        {
            // On the enemy side, grayout comes off only when none of STUN, STOP, PETRIFIED or
            // FREEZE is set. Clearing one of them while another remains keeps the gray.
            if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG
                )
            {
                SeqBattle.GetChrLife(G_ObjIndex).SetStunGrayoutOnOff(false);
            }
            else
            {
                SeqBattle.GetChrLife(G_ObjIndex).SetStunGrayoutOnOff(true);
            }
        }
        // This check is separate from the enemy check, not an else branch. The counter and the
        // icon mask are decided independently below.
        if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
        {
            if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG
                )
            {
                // Only ever brightened here, never grayed. Graying is left to the code that
                // applies the states.
                G_MyChrInfo.SkillCounterChgGrayout(false);      //バトル用カウンターの透明度変更 異常状態になっていなければ明るく表示
            }
            // The mask is chosen by priority. No state at all clears it. Any of the four stopping
            // states gives GRAY. The last branch is reached only when POISON alone remains, which
            // gives PURPLE. Example: POISON plus FREEZE gives GRAY.
            if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.POISON].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
                && !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG
                )
            {
                G_MyChrInfo.ClrIconMask();                      //ステータス効果：敵専用 バトル用アイコンの色を戻す
            }
            else if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
                || RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
                || RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
                || RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG)
            {
                G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY); //ステータス効果：敵専用 バトル用アイコンを灰色に
            }
            else
            {
                G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.PURPLE);  //ステータス効果：敵専用 バトル用アイコンを紫に
            }
        }
    }

    //★基礎ステータス系 ///////////////////////

    public void RestoreDefenceUpEffect()
    {
        // Rebuilds icons from the stored counters, for example after the display was reset. Combo
        // count 2 with SP count 0 sets only COMBO_DEF_UP.
        ChrStatus _chr = SeqBattle.GetChrStatus(G_ObjIndex);
        int _cnt = (int)_chr.buff_defenceup_combo_count;
        bool _comboFlag = (_cnt > 0) ? true : false;

        int _cntsp = (int)_chr.buff_defence_sp_count;
        bool _spFlag = _cntsp > 0;

        if (_comboFlag)
        {
            SetIcnFlag(IcnStsType.COMBO_DEF_UP);
        }
        if (_spFlag)
        {
            SetIcnFlag(IcnStsType.SP_DEF_UP);
        }

        // Only the super effect is re-applied here, and only while a defence buff is counted. The
        // plain DEFENCEUP effect is temporary and is cleared by the coroutines below.
        if (_comboFlag || _spFlag)
        {
            if (chrStatus.isSuperDefenseBoost)
            {
                SetStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP, 0);
            }
        }
        // The icon refresh runs even when no flag was set.
        StartCoroutine(SetStatusIconEffect());
    }


    public IEnumerator DefenceUpEffectOn(bool _comboFlag, float _size)
    {
        // Waits one fixed update before touching transforms.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //演出アイコンの位置を調整
        float _pos = ICON_EFFECT_N_SIZE_POS * (_size / 0.56f);
        // Y scales with _size relative to 0.56. Example: _size 0.56 gives y =
        // ICON_EFFECT_N_SIZE_POS, and _size 1.12 gives twice that. X is always
        // ICON_EFFECT_N_SIZE_POS.
        G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS, _pos, 0);

        if (chrStatus.isSuperDefenseBoost)
        {
            SetStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP, 0f);
        }
        else
        {
            SetStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP, 0);
        }


        SoundManagerUI.Instance.PlaySE(SeId.SE_26);
        // The returned text object is kept so it can be turned off after the wait.
        GameObject _obj = SeqBattle.ShowStatusChangeText(CHRBUFFTYPE.DEFFRIEND);
        if (_comboFlag)
        {
            SetIcnFlag(IcnStsType.COMBO_DEF_UP);
        }
        StartCoroutine(SetStatusIconEffect());


        yield return this.WaitForFixedSeconds(1.5f);

        // After 1.5 s the text goes away. Plain DEFENCEUP is cleared, but SUPERDEFENCEUP stays
        // until DefenceUpEffectOff.
        TextEffectOff(_obj);
        if (!chrStatus.isSuperDefenseBoost)
        {
            ClrStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP);
        }

        yield break;

    }

    /// <summary>
    /// Same sequence, but the caller picks the icon type. _isNoIcon skips setting the flag, yet the
    /// icon refresh still runs.
    /// </summary>
    public IEnumerator DefenceUpEffectOn(IcnStsType _icnStsType, float _size, bool _isNoIcon = false)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //演出アイコンの位置を調整
        float _pos = ICON_EFFECT_N_SIZE_POS * (_size / 0.56f);
        G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS, _pos, 0);

        if (chrStatus.isSuperDefenseBoost)
        {
            SetStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP, 0f);
        }
        else
        {
            SetStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP, 0);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_26);
        GameObject _obj = SeqBattle.ShowStatusChangeText(CHRBUFFTYPE.DEFFRIEND);
        if (!_isNoIcon)
        {
            SetIcnFlag(_icnStsType);
        }
        StartCoroutine(SetStatusIconEffect());

        yield return this.WaitForFixedSeconds(1.5f);

        TextEffectOff(_obj);
        if (!chrStatus.isSuperDefenseBoost)
        {
            ClrStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP);
        }

        yield break;

    }

    public void DefenceUpEffectOff(bool _comboFlag)
    {
        // The super effect lives at G_StatusEffects[8]. When it has a SuperDefenceBoostEffect, it
        // is cleared only after its stop animation's coroutine ends; otherwise it is cleared at
        // once.
        if (chrStatus.isSuperDefenseBoost)
        {
            SuperDefenceBoostEffect script = G_StatusEffects[8].GetComponent<SuperDefenceBoostEffect>();
            if (script != null)
            {
                Coroutine effectCoroutine = script.StopAnimation();
                this.DoActionAfterCoroutine(effectCoroutine, () => ClrStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP));
            }
            else
            {
                ClrStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP);
            }

            // The flag is reset right away, even when the clear is deferred, so the next call
            // takes the plain DEFENCEUP path.
            chrStatus.isSuperDefenseBoost = false;  //場にいる間は、擬音演出固定にするためこのタイミングで変更
        }
        else
        {
            ClrStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP);
        }
        // The combo icon is removed only when the caller says the buff came from a combo.
        if (_comboFlag)
        {
            ClrIcnFlag(IcnStsType.COMBO_DEF_UP);
        }
    }

    public void DefenceUpEffectOff(IcnStsType _icnStatusType)
    {
        if (chrStatus.isSuperDefenseBoost)
        {
            SuperDefenceBoostEffect script = G_StatusEffects[8].GetComponent<SuperDefenceBoostEffect>();
            if (script != null)
            {
                Coroutine effectCoroutine = script.StopAnimation();
                this.DoActionAfterCoroutine(effectCoroutine, () => ClrStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP));
            }
            else
            {
                ClrStatusEffect(CHR_STS_EFECT_TYPE.SUPERDEFENCEUP);
            }

            chrStatus.isSuperDefenseBoost = false;  //場にいる間は、擬音演出固定にするためこのタイミングで変更
        }
        else
        {
            ClrStatusEffect(CHR_STS_EFECT_TYPE.DEFENCEUP);
        }
        // This overload always clears the given icon flag.
        ClrIcnFlag(_icnStatusType);
    }

    //HP0に向けた対応↓


    public void StartKnockedDownEffect()
    {
        // Does nothing unless the status already reports knocked out, so the status must be
        // updated before this is called.
        if (chrStatus.IsKnockedOut)
        {
            // Only sprites 1 and 2 are tinted; sprite 0 is left as it is.
            G_SprList[1].color = NIKU.ColorPetrify; //透過させる
            G_SprList[2].color = NIKU.ColorPetrify; //透過させる
            SetOffsetRotZ(90);
            chrStatus.SetCharaPat(DISPPAT.DMAGE);
            ChgChrIdleOFF();
            // Wボスの場合は守る表現はNGにする
            if (SeqBattle.GetMBossCount() > 0 && (SeqBattle.GetMBossSlot() == G_ObjIndex))
            {
                SetWeakOFF();
            }
            SeqBattle.GetChrLife(G_ObjIndex).SetStunGrayoutOnOff(true);
            if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
            {
                G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY); //ステータス効果：敵専用 バトル用アイコンを灰色に
                G_MyChrInfo.SkillCounterChgGrayout(true);      //バトル用カウンターの透明度変更
            }

            // Hides every per-status display while down; ClearKnockedDownEffect passes true to
            // restore them.
            KnockedDownChrEffectDisp(false);
        }
    }

    public void ClearKnockedDownEffect()
    {
        // Mirror of StartKnockedDownEffect; it acts only once the status no longer reports knocked
        // out.
        if (!chrStatus.IsKnockedOut)
        {
            G_SprList[1].color = NIKU.ColorNormal; //復活！
            G_SprList[2].color = NIKU.ColorNormal; //復活！
            SetOffsetRotZ(0);
            chrStatus.SetCharaPat(DISPPAT.WAIT);
            ChgChrIdleON();
            SeqBattle.GetChrLife(G_ObjIndex).SetStunGrayoutOnOff(false);
            if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
            {
                G_MyChrInfo.ClrIconMask();                      //ステータス効果：敵専用 バトル用アイコンの色を戻す
                G_MyChrInfo.SkillCounterChgGrayout(false);      //バトル用カウンターの解除
            }

            KnockedDownChrEffectDisp(true);
        }
    }


    /// <summary>
    /// KD解除(戦闘不能解除)で解除された場合、処理中の各ステータス表示も一部更新する
    /// </summary>
    /// <param name="_show"></param>
    private void KnockedDownChrEffectDisp(bool _show)
    {
        //バトルステータス解除
        //トドメ弾以外は disp off を一旦呼び出し弾も消去を必ずonoffの時と同じになるように
        DispPoisonShade(_show);
        // The same _show value goes to every display helper, so hiding and reshowing stay
        // symmetric.
        SetBatStatusEffectBaseDisp(_show, true);
        SetStatusEffectBaseDisp(_show);
        SetStatusIconEffectBaseDisp(_show);

        //バフ解除
        if (chrStatus.ChkArmor())
        {
            DispNikuNoCutainEffect(_show);
        }
        if (chrStatus.getDamageAttackUp() > 0)
        {
            DispGoukanoKusodikaraEffect(_show);
        }
        if (chrStatus.ChkEvasionLimit())
        {
            DispEvasionEffect(_show);
        }
        if (chrStatus.ChkInitialAttackBuffLimit())
        {
            DispInitialAttackBuffEffect(_show);
        }


        // Stop-time and petrified displays follow _show only while their flags are set.
        if (chrStatus.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG)
        {
            chrLife.SetStopTimeOnOff(_show);
        }

        if (chrStatus.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG)
        {
            chrLife.SetPetrifiedOnOff(_show);
        }

        SeqBattle.Instance.DispSpIconOnOff(G_ObjIndex, _show);

        // Foot circles are toggled only in PvP mode.
        if (SeqBattle.isPvpMode)
        {
            if (_show)
            {
                FootCircleDispON();
            }
            else
            {
                FootCircleDispOFF();
            }
        }

        // Called with false whatever _show is.
        this.chrLife.FriendComboIconTempHide(false);

        // The multi icon is only ever shown here, even when _show is false. Outside PvP it needs
        // multiplayer mode and ChkCharaPlayer; in PvP it needs ChkMyClientPlayer.
        if (SeqBattle.isNotPvpMode)
        {
            //通信対戦時のプレイヤーのマルチアイコン
            if (SeqBattle.Instance.K_IsMultiplayerMode && SeqBattle.ChkCharaPlayer(G_ObjIndex))
            {
                this.chrLife.MultiIconDisp(true);
            }
        }
        else
        {
            if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
            {
                this.chrLife.MultiIconDisp(true);
            }
        }
    }

    #region 突進トドメ

    /// <summary>
    /// Sequence: stop idle, wait AURA_BASE_TIME, then over 0.3 s move the head down 50 and the body
    /// up 15 and tilt toward SPREAD_BULLET_ANGLE. During this the ball fades out and the pose
    /// widget fades in. Then hide, play sound, shake, start recovery, show again and run a 0.2 s
    /// fade back. Idle resumes last.
    /// </summary>
    public IEnumerator YogaPoseCo()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChgChrIdleOFF();
        // The effect is created here but stays inactive until after the aura wait.
        var effect = new SeqBattle.SpSkillEffect<YogaPose>(this.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "YogaPose");
        yield return this.WaitForFixedSeconds(AURA_BASE_TIME);
        effect.SetActive(true);
        effect.script.yogaPoseWidget.alpha = 0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                //Translate
                G_BallHeadTrn.localPosition = NikuEase.Lerp( Vector3.zero, Vector3.down * 50f, t, NikuEase.EASING.QuadOut);
                G_TransBodyImg.localPosition = NikuEase.Lerp( Vector3.zero, Vector3.up * 15f, t, NikuEase.EASING.QuadOut);
                //Rotate
                SetOffsetRotZ( NikuEase.Lerp( 0f, SPREAD_BULLET_ANGLE, t, NikuEase.EASING.QuadOut) );
                //Alpha
                alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.Linear);
                effect.script.yogaPoseWidget.alpha = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.Linear);
            },0.3f, true ));
        SetCharaDispOFF();
        yield return this.WaitForFixedSeconds(0.4f);
        SoundManagerUI.Instance.PlaySE(SeId.SE_30);
        StartCoroutine(MixerShake(2, 5.0));
        yield return this.WaitForFixedSeconds(0.4f);
        StartCoroutine(RecoveryStatusEffectOn(true));
        yield return this.WaitForFixedSeconds(0.4f);
        SetCharaDispON();
        // Alpha is forced to 0 so the fade-in after SetCharaDispON starts from invisible.
        alpha = 0f;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                //Translate
                G_BallHeadTrn.localPosition = NikuEase.Lerp(Vector3.down * 50f, Vector3.zero, t, NikuEase.EASING.QuadOut);
                G_TransBodyImg.localPosition = NikuEase.Lerp(Vector3.up * 15f, Vector3.zero, t, NikuEase.EASING.QuadOut);
                //Rotate
                SetOffsetRotZ(NikuEase.Lerp(0f, SPREAD_BULLET_ANGLE, t, NikuEase.EASING.QuadOut));
                //Alpha
                alpha = NikuEase.Lerp(0f, 1f, t, NikuEase.EASING.Linear);
                // Shadow alpha is pinned on every step, whatever the body alpha is.
                shadowSprite.alpha = 0.5f;

                effect.script.yogaPoseWidget.alpha = NikuEase.Lerp(1f, 0f, t, NikuEase.EASING.Linear);
            }, 0.2f, true));

        // The effect is deactivated and destroyed before the final wait, so it is gone before idle
        // resumes.
        effect.SetActive(false);
        effect.Destroy();
        yield return this.WaitForFixedSeconds(0.2f);
        ChgChrIdleON();
    }
    #endregion

    #region スラッシュLv3定点トドメ

    /// <summary>
    /// スラッシュLv3定点エフェクトを開始する
    /// </summary>
    private void StartSlashAreaPursuitEffect(int _damage, int _turn, bool _updatef = false, int _slotno = -1)
    {
        // The icon effect object is indexed by the enum value cast to int.
        CHR_STS_ICON_EFECT_TYPE icon_type = CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT;

        int _num = (int)icon_type;
        // The icon object is switched on only when the state is not yet flagged and the object is
        // inactive.
        if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[icon_type].FLAG && !G_StatusIconEffects[_num].activeSelf)
        {
            G_StatusIconEffects[_num].SetActive(true);
        }

        // With _updatef true the stored entry is kept; only the icon is ensured.
        if (!_updatef)
        {
            RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[icon_type] = new BatStatsInfo(true, (shielded_int)_turn, (shielded_int)_damage, _slotno);
        }
    }

    /// <summary>
    /// スラッシュLv3定点エフェクトを解除する
    /// </summary>
    private void ClrSlashAreaPursuitEffect()
    {
        CHR_STS_ICON_EFECT_TYPE icon_type = CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT;
        // Only a flagged entry is reset; the shared masks are then rebuilt from the remaining
        // states.
        if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[icon_type].FLAG)
        {
            RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[icon_type] = new BatStatsInfo(false, 0, 0, -1);
            _ClrCommonEffectIcon();    //全ての状態異常の共通の視覚効果の消去
        }
    }
    #endregion

    #region ネイルスラッシュ電撃

    /// <summary>
    /// ネイルスラッシュ電撃
    /// </summary>
    public IEnumerator ElectricCurrentUndergroundReserveCo()
    {
        // The shadow turns black and shrinks to 0 over PolaNailSlashSpeed, then grows to 1.2 in
        // the background. Next the ball rises with a spin effect and drops below its origin. It
        // hides there with effects off, rises back with a fill reveal, and finally triggers the
        // ELECTRIC status.
        var myStatus = RingStatus.Instance.ChrList[G_ObjIndex];
        var myBall = myStatus.chrBall;
        var defaultShadowColor = new Color( 0, 0, 0, 0.5f); //影は半透明
        var effect = new ComboSkillEffect<SpinEffect>(myBall.G_TransChrBase.gameObject, myBall, ComboSkillEffectPrefabType.Common, "SpinEffect");
        var initialPos = myStatus.nowpos2;
        // Example: sizeH 40 gives maxHeight 80. The ball rises to +80, drops to -80, then returns
        // to 0.
        var maxHeight = myStatus.sizeH * 2f;
        G_SprList[0].color = Color.black;
        yield return ShadowScale(PolaNailSlashSpeed, 0f, NikuEase.EASING.Linear);
        StartCoroutine( ShadowScale(0.3f, 1.2f, NikuEase.EASING.BackOut));
        effect.localRotation = Quaternion.Euler(Vector3.forward * 180f);
        effect.SetActive(true);
        myStatus.SetCharaPat(DISPPAT.ATACK);

        // The ball starts upside down. During the rise it turns from 180 to 270 over 0.25 s.
        myBall.SetOffsetRotZ(180);
        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                var height = NikuEase.Lerp(0f, maxHeight, t, NikuEase.EASING.QuadOut);
                myBall.SetOffsetPos(Vector2.up * height);
                var rota = NikuEase.Lerp(180f, 270f, t, NikuEase.EASING.SinIn);
                myBall.SetOffsetRotZ(rota);
            }, 0.25f);

        // The spin sprite is switched to a vertical fill so it can be cut off as it sinks.
        effect.script.SpinSprite.type = UIBasicSprite.Type.Filled;
        effect.script.SpinSprite.fillDirection = UIBasicSprite.FillDirection.Vertical;
        effect.script.SpinSprite.invert = false;
        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                var height = NikuEase.Lerp(maxHeight, -maxHeight, t, NikuEase.EASING.QuadIn );
                myBall.SetOffsetPos(Vector2.up * height);
                var rota = NikuEase.Lerp( -90, 0, t*2, NikuEase.EASING.SinOut );
                myBall.SetOffsetRotZ(rota);
                // Below the origin, fill = (maxHeight + height) / maxHeight. Height 0 gives 1, -40
                // of 80 gives 0.5, and -80 gives 0, so the ball and spin sprite vanish as they
                // sink.
                if (height <= 0f)
                {
                    SetFill((maxHeight + height) / maxHeight, false, UIBasicSprite.FillDirection.Vertical);
                    effect.script.SpinSprite.fillAmount = (maxHeight + height) / maxHeight;
                }

            }, 0.35f);

        // All effects stay hidden while the ball is under ground; they are turned back on once it
        // has risen.
        myStatus.ToggleAllEffects(false);
        effect.SafeDestroy();
        myStatus.SetCharaPat(DISPPAT.WAIT);

        yield return this.WaitForFixedSeconds(0.2f);
        StartCoroutine(ShadowScale(0.2f, 1, NikuEase.EASING.BackIn));
        yield return NORVIRIX.Fade.FloatFade(
            (t) =>
            {
                // Same fill formula on the way up. Once height goes above 0, fill is held at 1.
                var height = NikuEase.Lerp(-maxHeight, 0f, t, NikuEase.EASING.BackOut );
                myBall.SetOffsetPos(Vector2.up * height);
                if( height <= 0 )
                {
                    SetFill((maxHeight + height) / maxHeight, true, UIBasicSprite.FillDirection.Vertical, true);
                }
                else
                {
                    SetFill(1, true, UIBasicSprite.FillDirection.Vertical, true);
                }

            }, 0.2f);

        myStatus.ToggleAllEffects(true);
        // Restores the half-transparent black shadow defined at the start.
        G_SprList[0].color = defaultShadowColor;
        SetFillModeOff();

        // After the end of frame, ELECTRIC is set and then cleared straight away, and the recovery
        // text plays for 1.5 s.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.ELECTRIC, 0);
        ClrBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.ELECTRIC, true);
        StartCoroutine(SeqBattle.PlayStatusChangeText(CHRBUFFTYPE.RECOVERY_STATUS, 1.5f));
    }
    #endregion

    #region ブラックウィドウの呪い

    /// <summary>
    /// Unless _updatef is set, a new curse entry is stored with turn, damage, slot and _strength.
    /// RestoreBlackWidowCurseEffect later reads that last value as OPTIONAL_VALUE. The counter is
    /// set 0.1 s later, and only if the enemy is still alive and the curse still applies then.
    /// </summary>
    public void StartBlackWidowCurseEffect(int _turn, int _damage, bool _updatef = false, int _slotno = -1, int _strength = 1)
    {
        if (!_updatef)
        {
            RingStatus.Instance.ChrList[G_ObjIndex].blackWidowCurse = new BatStatsInfo(true, (shielded_int)_turn, (shielded_int)_damage, _slotno, _strength);
        }

        _UpdateBlackWidowDisp();
        G_BlackWidowObj.SetActive(true);
        this.DoActionAfterSeconds(0.1f, () =>
        {
            if (chrStatus.isEnemyAlive && chrStatus.IsBlackWidowCurse())
            {
                G_BlackWidowScript.SetCounter(_turn, _strength, chrStatus.chrScale);
            }
        });
    }

    public void BlackWidowCurseCountDown(int _cur, int _next)
    {
        // Equal values mean nothing to animate. The ongoing flag is left untouched.
        if (_cur == _next)
        {
            return;
        }

        StartCoroutine(BlackWidowCurseCountDownAnimation(_cur, _next));
    }

    private IEnumerator BlackWidowCurseCountDownAnimation(int _cur, int _next)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The flag is raised only after one fixed update, so it stays false during the first frame
        // after the call.
        IsBlackWidowCurseOngoing = true;

        yield return G_BlackWidowScript.PlayCountDown(_cur, _next, null);

        //カウントダウンの数値がゼロになった
        if (_next == 0)
        {
            // Reached zero. Example: _cur 1 and _next 0 runs the damage below, while _cur 2 and
            // _next 1 only counts down. isInBlackWidowDamageAnim stays true for the whole damage
            // sequence.
            isInBlackWidowDamageAnim = true;
            SeqBattle.StartExFilter();
            yield return YieldInstructionCache.WaitForFixedUpdate;
            // This status flag is set once the filter starts and cleared only after the filter
            // ends, bracketing the whole damage animation.
            chrStatus.setStatusFlag(33554432ul);
            DisplayBlackWidowCurseEffect(false);
            G_BlackWidowScript.DisplayCounter(false, (int)chrStatus.blackWidowCurse.OPTIONAL_VALUE);
            chrLife.HideDamageAnime();
            chrStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

            DisplayBlackWidowCurseEffect(false);
            if (chrStatus.isPVEComChara)
            {
                // The enemy cursor is hidden for PVE computer characters during the animation. It
                // is restored afterwards only if they are still alive.
                chrLife.SetEnemyCursorOnOff(false);
            }
            yield return G_BlackWidowScript.PlayAnimation(() =>
            {
                // Damage is read from the stored entry when the animation's callback fires, not
                // when the countdown started.
                int _dmg = (int)chrStatus.blackWidowCurse.DAMAGE;
                Vector2 pos = chrStatus.nowpos2;
                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_FA_DARK, pos.x, pos.y, 0.2f);
                StartCoroutine(SetCharaVibeTime(1.0f, 0.4f));
                SeqBattle.SetCharaExDmage(chrStatus.chrid, _dmg);
            }, (int)chrStatus.blackWidowCurse.OPTIONAL_VALUE);

            if (chrStatus.isEnemyAlive && chrStatus.isPVEComChara)
            {
                chrLife.SetEnemyCursorOnOff(true);
            }
            SeqBattle.EndExFilter();
            yield return YieldInstructionCache.WaitForFixedUpdate;
            chrStatus.clrStatusFlag(33554432ul);

            // Resets the curse entry and hides its objects before the flags drop, so the counter
            // cannot reappear.
            ClrBlackWidowCurseEffect();
            isInBlackWidowDamageAnim = false;
            IsBlackWidowCurseOngoing = false;
        }
        //丁度0になるのではなく減った
        else
        {
            IsBlackWidowCurseOngoing = false;
        }
    }

    //視覚効果の消去
    public void ClrBlackWidowCurseEffect()
    {
        //視覚効果
        if (chrStatus.blackWidowCurse.FLAG)
        {
            chrStatus.blackWidowCurse = new BatStatsInfo(false, 0, 0, -1, 1);
            _ClrCommonEffectIcon();    //全ての状態異常の共通の視覚効果の消去
            _UpdateBlackWidowDisp();
            G_BlackWidowObj.SetActive(false);
        }
    }

    public void DisplayBlackWidowCurseEffect(bool _isShow)
    {
        // Showing re-derives the display from state. Hiding only turns off the back and front
        // objects and leaves G_BlackWidowObj active.
        if (_isShow)
        {
            _UpdateBlackWidowDisp();
        }
        else
        {
            G_BackBlackWidowObj.SetActive(false);
            G_FrontBlackWidowObj.SetActive(false);
        }
    }

    public void RestoreBlackWidowCurseEffect()
    {
        var _bw = chrStatus.blackWidowCurse;
        // Unlike StartBlackWidowCurseEffect, the delayed counter reset does not check whether the
        // enemy is alive.
        if (_bw != null && _bw.FLAG)
        {
            G_BlackWidowObj.SetActive(true);
            this.DoActionAfterSeconds(0.1f, () =>
            {
                G_BlackWidowScript.SetCounter((int)_bw.TURN, (int)_bw.OPTIONAL_VALUE, chrStatus.chrScale);
            });
        }
    }

    #endregion

    /// <summary>
    /// Clears the three pursuit states on chrStatus only; the shared icon is not touched here.
    /// </summary>
    public void ClearAllSpecialStatus()
    {
        chrStatus.ClearSmashPursuit();
        chrStatus.ClearSlashPursuit();
        chrStatus.ClearDingPursuit();
    }

    //突進Lv3 アイコンエフェクト
    public void StartSmashPursuitIconEffect()
    {
        // Shows the shared pursuit icon; the ding and slash variants do exactly the same.
        if (!G_PursuitIconEffect.activeSelf)
        {
            G_PursuitIconEffect.SetActive(true);
        }
    }

    public void ClearSmashPursuitIconEffect()
    {
        if (G_PursuitIconEffect.activeSelf)
        {
            // The icon is hidden only when no pursuit of any kind remains. Clearing smash while
            // slash still runs keeps it visible.
            if (!IsAnyPursuitActive())
            {
                G_PursuitIconEffect.SetActive(false);
            }
        }
    }

    public void RestoreSmashPursuitIconEffect()
    {
        BatStatsInfo _info = chrStatus.smashPursuitStatusInfo;
        // Chooses start or clear from the stored FLAG, so the icon matches the status after a
        // redraw.
        if (_info.FLAG)
        {
            StartSmashPursuitIconEffect();
        }
        else
        {
            ClearSmashPursuitIconEffect();
        }
    }
    //叩きLv3 アイコンエフェクト
    public void StartDingPursuitIconEffect()
    {
        if (!G_PursuitIconEffect.activeSelf)
        {
            G_PursuitIconEffect.SetActive(true);
        }
    }

    public void ClearDingPursuitIconEffect()
    {
        if (G_PursuitIconEffect.activeSelf)
        {
            if (!IsAnyPursuitActive())
            {
                G_PursuitIconEffect.SetActive(false);
            }
        }
    }

    public void RestoreDingPursuitIconEffect()
    {
        BatStatsInfo _info = chrStatus.dingPursuitStatusInfo;
        if (_info.FLAG)
        {
            StartDingPursuitIconEffect();
        }
        else
        {
            ClearDingPursuitIconEffect();
        }
    }
    //スラッシュ アイコンエフェクト
    public void StartSlashPursuitIconEffect()
    {
        if (!G_PursuitIconEffect.activeSelf)
        {
            G_PursuitIconEffect.SetActive(true);
        }
    }

    public void ClearSlashPursuitIconEffect()
    {
        if (G_PursuitIconEffect.activeSelf)
        {
            if (!IsAnyPursuitActive())
            {
                G_PursuitIconEffect.SetActive(false);
            }
        }
    }

    public void RestoreSlashPursuitIconEffect()
    {
        BatStatsInfo _info = chrStatus.slashPursuitStatusInfo;
        if (_info.FLAG)
        {
            StartSlashPursuitIconEffect();
        }
        else
        {
            ClearSlashPursuitIconEffect();
        }
    }

    public bool IsAnyPursuitActive()
    {
        CHR_STS_ICON_EFECT_TYPE icon_type = CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT;
        BatStatsInfo _info = chrStatus.BatStatusFlagDictionary[icon_type];
        // The fixed-area pursuit counts only when flagged with turns left. FLAG true with TURN 0
        // counts as inactive.
        bool areaProcFlag = _info.FLAG && (int)_info.TURN > 0;

        return areaProcFlag
            || chrStatus.IsInSmashPursuit()
            || chrStatus.IsInSlashPursuit()
            || chrStatus.IsInDingPursuit();
    }
}
