/*
 * Rebuilds a boss character's battle values from stage data, loads the ability effects those
 * values call for, and draws the ring's link lines and aiming arrows. _ChangeOverBodyChrParame
 * first calls RestoreSetOverBodyChrParame to reload attack, skills, turn counts and ability limits
 * into G_Ring.ChrList. It then resets hit points, refreshes the boss HP bar and restarts either
 * the skill or the fire display. Each _LoadOverBody...Effects coroutine waits one fixed update and
 * then starts a ball effect only when the values written by the restore allow it. The link-line
 * and arrow methods share the RingArrowManager singleton and the G_DispCursor flag. _UpdateArrow
 * shows the reflect arrow on its first call and, on each call, turns the arrow and charge display
 * from G_VectST and G_VectED.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Beltelio;

using Niku.Models.Data;
using System.Linq;

public partial class SeqBattle : UIBase {

    //---------------------------------------------------------------
    // 発動ﾎﾞﾝ抹消数ｺﾝﾄﾛｰﾙ
    //---------------------------------------------------------------
    public void UpdateBombNumGrayColor(int _chrId)
    {
        // 発動ﾎﾞﾝ加算ｽﾃｰﾀｽでないときは抜ける
        if (!G_Ring.ChrList[_chrId].chkStatusFlag(1099511627776ul)) return;

        // ﾎﾞﾝ抹消数のﾃﾞｨｽﾌﾟﾚｲﾊﾟﾀｰﾝを変更する
        G_ChrBall[_chrId].ChangeBombNumGrayOut(ChkCharaStop(_chrId));
    }

    //---------------------------------------------------------------
    // 盾エフェクト正面フラッシュ
    //---------------------------------------------------------------
    private void AntiExplosionDirection(int _chrid) {
        // Only switches on the shield effect of the ball; _chrid must be a valid index into
        // G_ChrBall.
        G_ChrBall[_chrid].SetShieldEffectON();       // 盾フラッシュON
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの肉すだれ/肉まんﾊﾟﾗﾒｰﾀを再取得する
    //---------------------------------------------------------------
    private void _ChangeOverBodyChrParame(int _boss_slot=-1)
    {
        // 指定ｽﾛｯﾄが範囲外ならば抜ける
        if( G_Ring.ChrList.Count <= _boss_slot || _boss_slot < 0 ){
            // The slot must index G_Ring.ChrList, so with the default of -1 a call without an
            // argument returns at once and changes nothing.
            return ;
        }

        // The break state is read once, and the same value goes to every StageDataManager lookup
        // below, so HP, bar count and attribute all match.
        bool _isBreak = G_Ring.ChrList[_boss_slot].isBreakOn;
        // Called with _isRestore left false, so the armor, evasion, stun evasion, initial attack
        // buff, justice and speed-boost counts are all reset to stage values before the HP reset
        // below.
        RestoreSetOverBodyChrParame(_boss_slot);

        // _boss_slot の 体力変更
        int _bossHp = StageDataManager.Instance.GetCharaHP(_boss_slot, -1, _isBreak);
        // The bar count lookup takes no slot, only the break state.
        int _bossHpBarNum = StageDataManager.Instance.GetBossHpBarNum(-1, _isBreak);
        // Current HP is set to the full stage value; RestoreSetOverBodyChrParame only set the
        // maximum, so this is where current HP actually changes.
        G_Ring.ChrList[_boss_slot].setHitpoint((shielded_int)_bossHp);
        G_Ring.ChrList[_boss_slot].setEnemyAliveTurn(1);
        // Accumulated damage is cleared, so any damage recorded before the reload no longer
        // counts.
        G_Ring.ChrList[_boss_slot].setMyDamageAll((shielded_int)0);

        // ﾎﾞｽﾊﾟﾗﾒｰﾀをﾌﾟﾚｲﾔｰに表示
        G_IngameUIManager.LaunchBossHpBar(_bossHp, _bossHpBarNum);
        // The same HP value is passed twice, so with HP just reset the bar starts full.
        G_IngameUIManager.SetBossNowHP(_bossHpBarNum, _bossHp, _bossHp);
        G_IngameUIManager.ShowBossHpBar(false);
        // The attribute icon is looked up with the same _isBreak as the HP, keeping icon and
        // values in step.
        G_IngameUIManager.ChgAttributeIcon(RingCashManager.GetCharaAttribute(_boss_slot, _isBreak));

        // 差分表示更新
        G_ChrBall[_boss_slot]._UpdateChrDisp();

        // スキル発動待機の場合発動済みのスキル起動
        if( GetChrStatus(_boss_slot).getEmNextSp() ){
            // getEmNextSp decides which display restarts: with a skill waiting, the skill attack
            // is switched on; otherwise the boss fire effect is.
            SetSkillAttackON( _boss_slot );
        }else {
            SetBossFireON( _boss_slot );
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰのﾊﾟﾗﾒｰﾀを再設定する
    // _isRestore が true のときは使用回数系の残数を維持する
    //---------------------------------------------------------------
    public void RestoreSetOverBodyChrParame(int _boss_slot, bool _isRestore=false)
    {
        // 指定ｽﾛｯﾄが範囲外ならば抜ける
        if( G_Ring.ChrList.Count <= _boss_slot || _boss_slot < 0 ){
            // Same range guard as _ChangeOverBodyChrParame; an out-of-range slot leaves every
            // value untouched.
            return ;
        }

        bool _isBreak = G_Ring.ChrList[_boss_slot].isBreakOn;

        // 手番ｷｬﾗならｽｷﾙｴﾌｪｸﾄを読み込む
        if( _boss_slot == G_Ring.G_PhaseID ){
            // Only the character whose turn it is (G_Ring.G_PhaseID) reloads its skill effect
            // prefab; this runs as a separate coroutine, so it may finish after this method
            // returns.
            StartCoroutine(StageDataManager.Instance.GetSkillEffectPrefab(_boss_slot));
        }

        // 基本ﾊﾟﾗﾒｰﾀ
        G_Ring.ChrList[_boss_slot].setAtkPow((shielded_int)StageDataManager.Instance.GetCharaAtkPow(_boss_slot, -1, _isBreak));
        // These basic values are overwritten on every call, restore or not; only the usage-count
        // values further down honor _isRestore.
        G_Ring.ChrList[_boss_slot].setSkillType1(StageDataManager.Instance.GetCharaSkillType1(_boss_slot, -1));
        G_Ring.ChrList[_boss_slot].setSkillType2(StageDataManager.Instance.GetCharaSkillType2(_boss_slot, -1, false));
        G_Ring.ChrList[_boss_slot].setSkillRate1((shielded_float)StageDataManager.Instance.GetCharaSkillRate1(_boss_slot, -1));
        G_Ring.ChrList[_boss_slot].setSkillRate2((shielded_float)StageDataManager.Instance.GetCharaSkillRate2(_boss_slot, -1));
        G_Ring.ChrList[_boss_slot].setPatturnMax((shielded_int)StageDataManager.Instance.GetCharaPatternCnt(_boss_slot, false, -1, _isBreak));
        G_Ring.ChrList[_boss_slot].setMovturnMax((shielded_int)StageDataManager.Instance.GetCharaMovturnCnt(_boss_slot, false, -1, _isBreak, 1));
        G_Ring.ChrList[_boss_slot].setSklturnMax((shielded_int)StageDataManager.Instance.GetCharaSklturnCnt(_boss_slot, false, -1, _isBreak));
        G_Ring.ChrList[_boss_slot].setDefence((shielded_int)StageDataManager.Instance.GetChrDefence(_boss_slot, _isBreak));
        // Only the maximum HP is set here; this method never changes current hit points.
        G_Ring.ChrList[_boss_slot].setHitmax((shielded_int)StageDataManager.Instance.GetCharaHP(_boss_slot, -1, _isBreak));
        G_Ring.ChrList[_boss_slot].setCombo(StageDataManager.Instance.GetCharaComboType(_boss_slot));
        G_Ring.ChrList[_boss_slot].setComboRate((shielded_float)StageDataManager.Instance.GetCharaComboAtackRate(_boss_slot));

        // 肉のカーテン(アーマー)
        AbilityData.Type _armorType = AbilityData.Type.None;
        // GetChrArmor returns the amount and writes the ability type through ref; an amount of
        // zero or less counts as no armor.
        shielded_int _armor = StageDataManager.Instance.GetChrArmor(_boss_slot, ref _armorType);
        bool _hasArmor = (int)_armor > 0;
        if( !_isRestore ){
            // On restore the remaining armor is kept; otherwise it becomes the stage amount, or 0
            // when the lookup gives zero or less (for example -5 stores 0).
            G_Ring.ChrList[_boss_slot].setArmor( _hasArmor ? _armor : (shielded_int)0 );
        }
        // The type is written even on restore and is None whenever the stage amount is not
        // positive; _LoadOverBodyNikuNoCutainEffects needs both a positive armor and a non-None
        // type.
        G_Ring.ChrList[_boss_slot].ability_armor_type = _hasArmor ? _armorType : AbilityData.Type.None;

        // 被ダメージ攻撃力アップ
        AbilityData.Type _attackUpType = AbilityData.Type.None;
        // The rate starts at 0 and is filled through ref together with the type by
        // GetDamageAttackUpData.
        shielded_float _attackUpRate = (shielded_float)0f;
        shielded_int _attackUp = StageDataManager.Instance.GetDamageAttackUpData(_boss_slot, ref _attackUpType, ref _attackUpRate);
        // Amount and rate are stored on every call, including restores.
        G_Ring.ChrList[_boss_slot].setDamageAttackUp(_attackUp);
        G_Ring.ChrList[_boss_slot].setDamageAttackUpRate(_attackUpRate);
        // The type is kept only when the amount is positive; the effect loader also requires the
        // rate to be above 1.
        G_Ring.ChrList[_boss_slot].ability_damage_attackup_type = ((int)_attackUp > 0) ? _attackUpType : AbilityData.Type.None;

        // 回避
        AbilityData.Type _evasionType = AbilityData.Type.None;
        // The lookup returns the limit and writes the evasion type through ref.
        shielded_int _evasionLimit = (shielded_int)StageDataManager.Instance.GetEvasionUsageLimit(_boss_slot, ref _evasionType);
        // The evasion type is written even on restore; only the remaining limit below is protected
        // by _isRestore.
        G_Ring.ChrList[_boss_slot].abilityEvasionType = _evasionType;
        if( !_isRestore ){
            // A limit of zero or less is stored as 0, for example -1 gives 0.
            G_Ring.ChrList[_boss_slot].EvasionUsageLimit = ((int)_evasionLimit > 0) ? (int)_evasionLimit : 0;
        }

        // 回避(ｽﾀﾝ)
        shielded_int _stunEvasionLimit = (shielded_int)StageDataManager.Instance.GetStunEvasionUsageLimit(_boss_slot);
        // Stun evasion has only a limit here; its effect loader is gated by the abilityEvasionType
        // set just above.
        if( !_isRestore ){
            G_Ring.ChrList[_boss_slot].StunEvasionUsageLimit = ((int)_stunEvasionLimit > 0) ? (int)_stunEvasionLimit : 0;
        }

        // 停止
        G_Ring.ChrList[_boss_slot].stopAbilityType = StageDataManager.Instance.GetStopAbility(_boss_slot);
        // Stop ability type and count are overwritten on every call, restore or not.
        G_Ring.ChrList[_boss_slot].ability_stop_cnt = (shielded_int)StageDataManager.Instance.GetStopAbilityParam(_boss_slot);

        // 開始後アタックブースト
        G_Ring.ChrList[_boss_slot].abilityInitialAttackBuffType = StageDataManager.Instance.GetInitialAttackBuffAbility(_boss_slot);
        // The limit is read on every call but only used when not restoring.
        int _initialBuffLimit = StageDataManager.Instance.GetInitialAttackBuffUsageLimit(_boss_slot);
        if( !_isRestore ){
            // A positive limit fills both the maximum and remaining usage, e.g. 3 gives max 3 and
            // left 3, and loads the stage rate; otherwise all three fields are zeroed so no old
            // rate is left behind.
            if( _initialBuffLimit > 0 ){
                G_Ring.ChrList[_boss_slot].initialAttackBuffMaxTurnUsage = (shielded_int)_initialBuffLimit;
                G_Ring.ChrList[_boss_slot].initialAttackBuffTurnUsageLeft = (shielded_int)_initialBuffLimit;
                G_Ring.ChrList[_boss_slot].initialAttackBuffRawRate = (shielded_int)StageDataManager.Instance.GetInitialAttackBuffMaxBuff(_boss_slot);
            } else {
                G_Ring.ChrList[_boss_slot].initialAttackBuffMaxTurnUsage = (shielded_int)0;
                G_Ring.ChrList[_boss_slot].initialAttackBuffTurnUsageLeft = (shielded_int)0;
                G_Ring.ChrList[_boss_slot].initialAttackBuffRawRate = (shielded_int)0;
            }
        }

        // 正義の務め
        int _justiceLimit = G_Ring.ChrList[_boss_slot].DutyOfJusticeLimitCount();
        // The count is reset to 0 first, except on a restore, where the old remaining count is
        // kept, like the armor and evasion values.
        if( !_isRestore ) G_Ring.ChrList[_boss_slot].SetNumberOfJusticeToServe(0);
        // The limit is read from the character object rather than from StageDataManager.
        if( !_isRestore && _justiceLimit > 0 ){
            G_Ring.ChrList[_boss_slot].SetNumberOfJusticeToServe(_justiceLimit);
        }

        // 超人パワーコントロール(初速ブースト)
        int _speedBoostLimit = G_Ring.ChrList[_boss_slot].ChoujinPowerControlUsageLimit();
        // This also resets first, except on a restore, where the remaining count is kept.
        if( !_isRestore ) G_Ring.ChrList[_boss_slot].InitialSpeedBoostUsageLimit = 0;
        // As with justice, the limit comes from the character object, and a limit of zero or less
        // leaves the reset value of 0.
        if( !_isRestore && _speedBoostLimit > 0 ){
            G_Ring.ChrList[_boss_slot].InitialSpeedBoostUsageLimit = _speedBoostLimit;
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの肉すだれ/肉まんﾊﾟﾗﾒｰﾀを 再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyNikuNoCutainEffects( int _boss_slot ){

        // Each loader yields one fixed update first, then reads the character's values and starts
        // the ball's effect coroutine, waiting for it to finish.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        AbilityData.Type _ability_type = G_Ring.ChrList[_boss_slot].ability_armor_type;
        // Needs both a positive armor and a non-None type; after a restore the kept armor value
        // decides.
        if( G_Ring.ChrList[_boss_slot].armor > 0 && _ability_type != AbilityData.Type.None ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitNikuNoCutainEffects( _ability_type ));
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの被ダメージ攻撃力アップパラメータを再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyAttackBuffEffects( int _boss_slot ){

        yield return YieldInstructionCache.WaitForFixedUpdate;
        AbilityData.Type _ability_type = G_Ring.ChrList[_boss_slot].ability_damage_attackup_type;
        // The rate must be strictly above 1, so a rate of exactly 1, or the initial 0, shows no
        // effect even with a type set.
        if( G_Ring.ChrList[_boss_slot].damage_attackup_rate > 1f && _ability_type != AbilityData.Type.None ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitAbilityDamageAttackUpEffects( _ability_type ));
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの回避発生パラメータを再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyEvasionEffects( int _boss_slot ){

        yield return YieldInstructionCache.WaitForFixedUpdate;
        AbilityData.Type _ability_type = G_Ring.ChrList[_boss_slot].abilityEvasionType;
        // The type is checked before ChkEvasionLimit, and the character object is passed so the
        // effect can read its own values.
        if( _ability_type != AbilityData.Type.None && G_Ring.ChrList[_boss_slot].ChkEvasionLimit() ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitAbilityEvasionEffects( _ability_type, G_Ring.ChrList[_boss_slot] ));
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの回避(ｽﾀﾝ)パラメータを再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyStunEvasionEffects( int _boss_slot ){

        yield return YieldInstructionCache.WaitForFixedUpdate;
        AbilityData.Type _ability_type = G_Ring.ChrList[_boss_slot].abilityEvasionType;
        // Gated by the regular evasion type, so stun evasion effects also need abilityEvasionType
        // set; the effect call itself takes no type.
        if( _ability_type != AbilityData.Type.None && G_Ring.ChrList[_boss_slot].ChkStunEvasionLimit() ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitAbilityStunEvasionEffects());
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの停止パラメータを再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyStopAbilityEffects( int _boss_slot ){

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Gated by isStopAbility alone, and the stopAbilityType set by RestoreSetOverBodyChrParame
        // is passed on.
        if( G_Ring.ChrList[_boss_slot].isStopAbility ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitAbilityStopEffects( G_Ring.ChrList[_boss_slot].stopAbilityType ));
        }
    }
    //---------------------------------------------------------------
    // 指定ｷｬﾗｸﾀｰの開始後アタックブーストパラメータを再取得エフェクト
    //---------------------------------------------------------------
    private IEnumerator _LoadOverBodyInitialAttackBuffEffects( int _boss_slot ){

        yield return YieldInstructionCache.WaitForFixedUpdate;
        AbilityData.Type _ability_type = G_Ring.ChrList[_boss_slot].abilityInitialAttackBuffType;
        // Needs a non-None type and ChkInitialAttackBuffLimit to pass; the character object is
        // handed to the effect.
        if( _ability_type != AbilityData.Type.None && G_Ring.ChrList[_boss_slot].ChkInitialAttackBuffLimit() ){
            yield return StartCoroutine(G_ChrBall[_boss_slot].InitAbilityInitialAttackBuffEffects( _ability_type, G_Ring.ChrList[_boss_slot] ));
        }
    }

    //---------------------------------------------------------------
    // リンク線表示
    //---------------------------------------------------------------
    private void _SetLinkLineON( int _srcid, int _dstid, int _lineix, bool _deadF=false ) {
        // 指定対象なし
        if( (_srcid == -1) || (_dstid == -1) || (_lineix == -1) ) { return; }
        // リンク線を有効化
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].gameObject.SetActive(true);

        // 生存状況により表示を切り替え
        if( _deadF == false ) {
            // A live link starts both sprites at alpha 0 with a yellow base and white core and
            // enables their color animators; a dead link gets fixed colors using LINK_LINE_UNABLE
            // and LINK_CORE_UNABLE, a base alpha of 0, and disabled animators.
            RingArrowManager.Instance.G_SprLinkLineBase[_lineix].alpha = 0.0f;
            RingArrowManager.Instance.G_SprLinkLineCore[_lineix].alpha = 0.0f;
            RingArrowManager.Instance.G_SprLinkLineBase[_lineix].color = new Color( 1.0f, 1.0f, 0.0f, 1.0f );
            RingArrowManager.Instance.G_SprLinkLineCore[_lineix].color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
            RingArrowManager.Instance.G_AnimeColorLinkLineBase[_lineix].enabled = true;
            RingArrowManager.Instance.G_AnimeColorLinkLineCore[_lineix].enabled = true;
        } else {
            RingArrowManager.Instance.G_SprLinkLineBase[_lineix].color = new Color( LINK_LINE_UNABLE, LINK_LINE_UNABLE, LINK_LINE_UNABLE, 0.0f );
            RingArrowManager.Instance.G_SprLinkLineCore[_lineix].color = new Color( 1.0f, 1.0f, LINK_CORE_UNABLE, 1.0f );
            RingArrowManager.Instance.G_AnimeColorLinkLineBase[_lineix].enabled = false;
            RingArrowManager.Instance.G_AnimeColorLinkLineCore[_lineix].enabled = false;
        }

        // 始点終点を算出
        Vector3 _forceCenterPos = G_Ring.ChrList[_srcid].nowpos;
        // Both end points are raised by JRS_ATKSTAND1_X times the character size, so a larger
        // character links from higher up; x and z are unchanged.
        _forceCenterPos = new Vector3( _forceCenterPos.x, _forceCenterPos.y + JRS_ATKSTAND1_X * RingCashManager.GetCharaSize( _srcid ), _forceCenterPos.z );
        Vector3 _vtPos = G_Ring.ChrList[_dstid].nowpos;
        _vtPos = new Vector3( _vtPos.x, _vtPos.y + JRS_ATKSTAND1_X * RingCashManager.GetCharaSize( _dstid ), _vtPos.z );

        // 始点終点間隔を算出
        double _Dist = NikuMath.GetPoint2Dist( (Vector2)_forceCenterPos, (Vector2)_vtPos );

        // サイズを調整
        RingArrowManager.Instance.G_SprLinkLineBase[_lineix].SetDimensions( 32 + (int)_Dist, 32 );
        // Both sprites grow by the distance from fixed base widths, 32 for the base and 10 for the
        // core; a distance of 100.7 gives widths 132 and 110, with the fraction dropped by the int
        // cast.
        RingArrowManager.Instance.G_SprLinkLineCore[_lineix].SetDimensions( 10 + (int)_Dist, LINK_CORE_SIZEY );

        // 位置を調整
        double _Ang = NikuMath.GetPoint2Ang( (Vector2)_forceCenterPos, (Vector2)_vtPos );
        // The line is turned by the angle from source to destination, then moved back from the
        // raised source by the 16-length vector from GetAng2Vect, so it starts slightly behind the
        // source.
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (float)( _Ang ));
        Vector2 _Vect = NikuMath.GetAng2Vect( 16.0f, _Ang );
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].transform.localPosition = new Vector3((float)(_forceCenterPos.x - _Vect.x), (float)(_forceCenterPos.y - _Vect.y), _forceCenterPos.z );
    }
    //---------------------------------------------------------------
    // リンク線消去
    //---------------------------------------------------------------
    private void _SetLinkLineOFF( int _lineix ) {
        // Puts back the base sizes that _SetLinkLineON adds the distance to, zero rotation, and an
        // origin position that keeps the existing z, then hides the object.
        RingArrowManager.Instance.G_SprLinkLineBase[_lineix].SetDimensions( 32, 32 );
        RingArrowManager.Instance.G_SprLinkLineCore[_lineix].SetDimensions( 10, LINK_CORE_SIZEY );
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].transform.localPosition = new Vector3( 0.0f, 0.0f, RingArrowManager.Instance.G_TrnLinkLine[_lineix].transform.localPosition.z );
        RingArrowManager.Instance.G_SprLinkLineBase[_lineix].alpha = 0.0f;
        RingArrowManager.Instance.G_SprLinkLineCore[_lineix].alpha = 0.0f;
        RingArrowManager.Instance.G_TrnLinkLine[_lineix].gameObject.SetActive(false);
    }
    //---------------------------------------------------------------
    // リンク線全消去
    //---------------------------------------------------------------
    private void _SetLinkLineAllOFF() {
        // The loop runs over the core sprite array's length, so the base sprite and transform
        // arrays must be at least as long.
        for(int i = 0; i < RingArrowManager.Instance.G_SprLinkLineCore.Length; ++i) {
            _SetLinkLineOFF( i );
        }
    }

    //---------------------------------------------------------------
    // 矢印全て消去
    //---------------------------------------------------------------
    private void _SetArrowAllOFF() {

        ((UnityEngine.Component)BoostGauge.instance).gameObject.SetActive(false);
        // Each reflect and pierce OFF call also clears G_DispCursor.
        _SetReflecArrowOFF1();      // 反射矢印1消去
        _SetReflecArrowOFF2();      // 反射矢印2消去
        _SetPierceArrowOFF1();      // 貫通矢印1消去
        _SetPierceArrowOFF2();      // 貫通矢印2消去
        _SetAreaArrowOFF();         // 範囲矢印消去
        _SetTagTargetAimOFF();      // ﾀｯｸﾞﾀｰｹﾞｯﾄ照準消去

        // Lock-on arrows are cleared on a fixed 20 balls, so G_ChrBall must hold at least 20
        // entries.
        for( int _ball_id = 0; _ball_id < 20; _ball_id ++ ){
            G_ChrBall[_ball_id].ClrLockonArrow();
        }
    }
    //---------------------------------------------------------------
    // 反射矢印表示1
    //---------------------------------------------------------------
    private void _SetReflecArrowON1( int chrix ) {
        if(chrix == -1) { return; }       // 指定対照なし

        // G_DispCursor is set for both player and enemy arrows, and any of the OFF methods clears
        // it.
        G_DispCursor = true;
        // ChkMyClientPlayer chooses between the player's arrow, shown through DispON, and a plain
        // GameObject arrow for every other character.
        if(ChkMyClientPlayer( chrix ) ) {
            // 自キャラ
            RingArrowManager.Instance.G_ArrowReflec1.DispON( 0 );
            // Only x and y follow the character; the arrow keeps its own z.
            RingArrowManager.Instance.G_ArrowReflec1.transform.localPosition = new Vector3( G_Ring.ChrList[ chrix ].nowpos.x, G_Ring.ChrList[ chrix ].nowpos.y, RingArrowManager.Instance.G_ArrowReflec1.transform.localPosition.z );
        } else {
            // 敵キャラ
            RingArrowManager.Instance.G_EneArrowReflec1.SetActive(true);
            RingArrowManager.Instance.G_EneArrowReflec1.transform.localPosition = new Vector3( G_Ring.ChrList[ chrix ].nowpos.x, G_Ring.ChrList[ chrix ].nowpos.y, RingArrowManager.Instance.G_EneArrowReflec1.transform.localPosition.z );
            // Enemy arrow scale grows at half the rate of the size ratio to 0.56: size 0.56 gives
            // 1.0, size 1.12 gives 1.5, size 0.28 gives 0.75.
            float      _fval = 1.0f + ((RingCashManager.GetCharaSize( chrix ) / 0.56f) - 1.0f) / 2.0f;
            RingArrowManager.Instance.G_EneArrowReflec1.transform.localScale = new Vector3( _fval, _fval, 1.0f );
        }
    }
    //---------------------------------------------------------------
    // 反射矢印消去1
    //---------------------------------------------------------------
    private void _SetReflecArrowOFF1() {
        // Hides both the player and enemy forms of the first reflect arrow, whichever one was
        // shown.
        G_DispCursor = false;
        RingArrowManager.Instance.G_ArrowReflec1.DispOFF();
        RingArrowManager.Instance.G_EneArrowReflec1.SetActive(false);
    }
    //---------------------------------------------------------------
    // 反射矢印消去2
    //---------------------------------------------------------------
    private void _SetReflecArrowOFF2() {
        G_DispCursor = false;
        RingArrowManager.Instance.G_ArrowReflec2.DispOFF();
        RingArrowManager.Instance.G_EneArrowReflec2.SetActive(false);
    }

    //---------------------------------------------------------------
    // 矢印初期化
    //---------------------------------------------------------------
    private void _InitArrow() {
        // Resets rotation and scale on every arrow transform, including the enemy ones scaled by
        // the ON methods, before _SetArrowAllOFF hides them.
        RingArrowManager.Instance.G_ArrowReflec1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_ArrowReflec1.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_ArrowReflec2.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_ArrowReflec2.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_ArrowPierce1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_ArrowPierce1.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_ArrowPierce2.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_ArrowPierce2.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_EneArrowReflec1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_EneArrowReflec1.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_EneArrowReflec2.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_EneArrowReflec2.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_EneArrowPierce1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_EneArrowPierce1.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_EneArrowPierce2.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_EneArrowPierce2.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        RingArrowManager.Instance.G_ArrowArea.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, 0.0f );
        RingArrowManager.Instance.G_ArrowArea.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
        _SetArrowAllOFF();
    }

    //---------------------------------------------------------------
    // 矢印更新
    //---------------------------------------------------------------
    private void _UpdateArrow( bool _first ) {
        // そもそも未設定だったら出る
        if( G_Ring.G_PhaseID == -1 ) {
            return;
        }

        // On the first call G_ChargeCurCnt is reset to 1 and the reflect arrow is shown at the
        // turn character.
        if( _first == true ) {          // 初回時
            // カウンタ初期化
            G_ChargeCurCnt = 1;
            _SetReflecArrowON1( G_Ring.G_PhaseID );

            // 表示パターン変更
            if( ChkMyClientPlayer( G_Ring.G_PhaseID ) || isPvpMode ) {
                // 自キャラとPVP用
                SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
                // In PvP the turn character gets the attack pose, shot pivot and evasion flag even
                // when it is not the local player.
                G_ChrBall[G_Ring.G_PhaseID].SetShotPivot( G_VectST, G_VectED );
                G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
            } else {
                // エネミーの場合
                if( G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x < 0 ) {
                    // An enemy on the left half (x < 0) starts with an extra arrow angle of +90,
                    // otherwise -90; later calls turn this toward 0.
                    G_EneCurAng1 = 90.0f;
                } else {
                    G_EneCurAng1 = -90.0f;
                }
            }
        }

        // もし、ベクトルが0，0になったら、補正（下方向を矢印向きとする）
        if( ( G_VectED.x - G_VectST.x ) == 0.0f && ( G_VectED.y - G_VectST.y ) == 0.0f ) {
            // A zero-length drag vector has no angle, so the end point is moved down by 1; the
            // change is written back into G_VectED itself.
            G_VectED =  new Vector2( G_VectED.x, G_VectED.y - 1 );
        }
        // 矢印向き、チャージパワーを計算
        double _Rot = NikuMath.GetPoint2Ang( G_VectED, G_VectST );
        // _Rot is the angle from G_VectED to G_VectST, and _Com is the drag strength from
        // _GetPoint2NormSpd.
        float _Com = (float)_GetPoint2NormSpd( G_VectED, G_VectST );

        // 矢印表示
        G_ChrBall[G_Ring.G_PhaseID].UpdateShotOffset(_Rot);
        // The shot offset gets the raw angle; the display angle is then shifted by 90 and wrapped,
        // e.g. 300 becomes 390 and then 30.
        if( ( _Rot += 90.0 ) >= 360.0 ){
            _Rot %= 360.0;
        }

        // Sound pitch follows the strength as 1 + (_Com - 0.5) * 2, so _Com 0.5 keeps pitch 1 and
        // _Com 1 gives 2.
        Beltelio.Singleton<SoundManagerUI>.Instance.SEChangePitch(SeId.SE_56, 1f + (_Com - 0.5f) * 2, 0, false);
        if( ChkMyClientPlayer( G_Ring.G_PhaseID ) ) {
            // 自キャラ
            RingArrowManager.Instance.G_ArrowReflec1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (float)(( _Rot + 180.0 ) % 360.0 ));
            // The player's arrow is drawn turned a further 180 and gets the raw strength for its
            // animation, while the ball charge uses ModNormVal of _Com with 0.5.
            RingArrowManager.Instance.G_ArrowReflec1.AnimePower = _Com;
            G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( (float)_Rot, true );
            G_ChrBall[G_Ring.G_PhaseID].Charge( NikuMath.ModNormVal(_Com, 0.5f) );
        } else {
            // 敵キャラ
            if( isPvpMode && ChkMyClientEnemy( G_Ring.G_PhaseID ) ) {
                // PVP て 相手管理なら 敵と同様
                RingArrowManager.Instance.G_EneArrowReflec1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (float)(( _Rot + 180.0 ) % 360.0 ));
                // When PvP is on and ChkMyClientEnemy holds, the opponent's arrow follows the drag
                // like the player's, but without AnimePower.
                G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( (float)_Rot, true );
                G_ChrBall[G_Ring.G_PhaseID].Charge( NikuMath.ModNormVal(_Com, 0.5f) );
            }
            else if( G_EneCurAng1 != 0.0f ) {
                // The extra angle moves toward 0 at 540 degrees per second (90 * 6 * deltaTime)
                // and is clamped at 0, so ±90 takes about a sixth of a second.
                if( G_EneCurAng1 < 0.0f ) {
                    G_EneCurAng1 += 90.0 * Time.deltaTime * 6.0;
                    if( G_EneCurAng1 > 0.0f ) {
                        G_EneCurAng1 = 0;
                    }
                } else {
                    G_EneCurAng1 -= 90.0 * Time.deltaTime * 6.0;
                    if( G_EneCurAng1 < 0.0f ) {
                        G_EneCurAng1 = 0;
                    }
                }
                // On the call where the angle reaches 0, boss fire is switched off for the boss
                // slot, facing and attack pose are set and charge is applied; this branch does not
                // run again while G_EneCurAng1 stays 0.
                if( G_EneCurAng1 == 0.0f ) {
                    if( RingCashManager.ChkBossUse( -1, false ) == true && RingCashManager.GetBossSlot() == G_Ring.G_PhaseID ) {
                        SetBossFireOFF( G_Ring.G_PhaseID );
                    }
                    // Only when setMoveDir returns true is the ball's display direction updated
                    // from getDispDir.
                    if( G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir( _Rot ) == true ) {
                        G_ChrBall[G_Ring.G_PhaseID].ChgChrDir( G_Ring.ChrList[G_Ring.G_PhaseID].getDispDir() );
                    }
                    SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );

                    // Charge runs first with 1, then again with the real strength once the
                    // rotation has been set.
                    G_ChrBall[G_Ring.G_PhaseID].Charge( 1f );        // 球の表示
                    G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ( (float)_Rot, true );       // 矢印向きをキャラへ設定
                    G_ChrBall[G_Ring.G_PhaseID].Charge( NikuMath.ModNormVal(_Com, 0.5f) );      // 球の表示
                    G_ChrBall[G_Ring.G_PhaseID].PlayEvasionFlagBeforeAttack();
                }
                // The enemy arrow adds the remaining G_EneCurAng1 to the usual +180, so it sweeps
                // into the aim direction as the offset shrinks.
                RingArrowManager.Instance.G_EneArrowReflec1.transform.localRotation = Quaternion.Euler( 0.0f, 0.0f, (float)(( _Rot + 180.0 + G_EneCurAng1 ) % 360.0 ));
            }
        }
    }
    //---------------------------------------------------------------
    // 貫通矢印表示1
    //---------------------------------------------------------------
    private void _SetPierceArrowON1( int chrix ) {
        // Works like _SetReflecArrowON1 for the pierce arrows, with the same 0.56-based enemy
        // scale rule.
        if(chrix == -1) { return; }       // 指定対照なし

        G_DispCursor = true;
        if(ChkMyClientPlayer( chrix ) ) {
            // 自キャラ
            RingArrowManager.Instance.G_ArrowPierce1.DispON( 0 );
            RingArrowManager.Instance.G_ArrowPierce1.transform.localPosition = new Vector3( G_Ring.ChrList[ chrix ].nowpos.x, G_Ring.ChrList[ chrix ].nowpos.y, RingArrowManager.Instance.G_ArrowPierce1.transform.localPosition.z );
        } else {
            // 敵キャラ
            RingArrowManager.Instance.G_EneArrowPierce1.SetActive(true);
            RingArrowManager.Instance.G_EneArrowPierce1.transform.localPosition = new Vector3( G_Ring.ChrList[ chrix ].nowpos.x, G_Ring.ChrList[ chrix ].nowpos.y, RingArrowManager.Instance.G_EneArrowPierce1.transform.localPosition.z );
            float      _fval = 1.0f + ((RingCashManager.GetCharaSize( chrix ) / 0.56f) - 1.0f) / 2.0f;
            RingArrowManager.Instance.G_EneArrowPierce1.transform.localScale = new Vector3( _fval, _fval, 1.0f );
        }
    }
    //---------------------------------------------------------------
    // 貫通矢印消去1
    //---------------------------------------------------------------
    private void _SetPierceArrowOFF1() {
        // Clears the shared G_DispCursor flag no matter which other arrows are still shown.
        G_DispCursor = false;
        RingArrowManager.Instance.G_ArrowPierce1.DispOFF();
        RingArrowManager.Instance.G_EneArrowPierce1.SetActive(false);
    }
    //---------------------------------------------------------------
    // 貫通矢印消去2
    //---------------------------------------------------------------
    private void _SetPierceArrowOFF2() {
        // Hides both forms of the second pierce arrow and also clears G_DispCursor.
        G_DispCursor = false;
        RingArrowManager.Instance.G_ArrowPierce2.DispOFF();
        RingArrowManager.Instance.G_EneArrowPierce2.SetActive(false);
    }

}
