/*
 * Drives a battle character's status visuals. Buff and debuff bits collected in IcnStsFlag become
 * an ordered _names list of icon kinds. One kind is shown directly, and two or more are cycled
 * with fades by _BlinkIcon, with G_BlinkFlag marking that cycle as running. Per-type effect
 * objects and ailment icons are switched on and off, and ailments are sent to their own start and
 * clear routines. The file also tints the head and body sprites, shakes the character's position
 * and manages the launch effect object. Callers set flag bits first and then start
 * SetStatusIconEffect or ClrStatusIconEffect, which wait one fixed step before reading the flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

public partial class ChrBall : UIPartsBase
{
    public void startFreezeEffectTurnEnd()
    {
        // The slot returned here is passed through to the common rope-damage setup as the freeze
        // effect's slot.
        var _freezeSlot = SeqBattle.chkRopeDmageEffectTurn(G_ObjIndex, 1);

        _SetExDmageRopeCommon(0.35f, SeId.None, 0.75f, NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE, _freezeSlot, NIKU_ENUMS.DISPPAT.DMAGE);


        // Turn count 0 with the update flag on, and a third argument of true, where
        // SetBatStatusEffect's FREEZE path passes false.
        StartFreezeEffect(0, true, true);
        G_SaveBallDispPat = NIKU_ENUMS.DISPPAT.WAIT; // ダメージ受けた時専用の値を作っていないので流用

        // Zeroes the character's velocity so the frozen character stops where it is.
        SeqBattle.SetCharaVect(G_ObjIndex, 0f, 0f);
        ChgChrIdleOFF();

        _ChrBallSub_EndExDmage(); // ゴリ押ししないとターゲットに割り込まれたタイミングで上手く戻らない場合がある
    }

    /// <summary>
    /// Alternately shifts the character left and right along x around the position read after the
    /// first fixed step, then puts it back there. Offsets are absolute (origin ± _gulMove), not
    /// cumulative, so the character never drifts. With fixedDeltaTime 0.02 and _gulTime 0.01, each
    /// step reaches the threshold, so moves happen on every second step: -3, +3, -3 and so on until
    /// _moveTime runs out. A _moveTime of 0 or less skips the loop but still restores the position.
    /// </summary>
    public IEnumerator _CharaMoveVibration(float _moveTime, float _gulMove = 3f, float _gulTime = 0.01f)
    { // synchronized with fixed update
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChrStatus chrSts = SeqBattle.GetChrStatus(G_ObjIndex);
        Vector3 _nowpos = chrSts.nowpos;
        Single GulTime = 0f;
        Boolean _gulflg = false;
        Boolean _side_flg = false;
        while (_moveTime > 0)
        {
            // A move happens on the step after the timer sets _gulflg, and the timer does not
            // advance on that step.
            if (_gulflg == true)
            {
                // _side_flg starts false, so the first move is to the left (x - _gulMove).
                if (_side_flg == true)
                {
                    chrSts.setNowPos(new Vector3( _nowpos.x + _gulMove, _nowpos.y, _nowpos.z),  false);
                    _side_flg = false;
                    _gulflg = false;
                } 
                else
                {
                    chrSts.setNowPos(new Vector3(_nowpos.x - _gulMove, _nowpos.y, _nowpos.z),  false);
                    _side_flg = true;
                    _gulflg = false;
                }
            }
            else
            {
                GulTime = GulTime + Time.fixedDeltaTime;
                if (GulTime >= _gulTime)
                {
                    _gulflg = true;
                    GulTime = 0f;
                }
            }
            // _moveTime counts down every fixed step, whether or not a move happened.
            _moveTime = _moveTime - Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The origin is written back with the same false argument used for the shake moves.
        chrSts.setNowPos(_nowpos,  false);
    }

    #region ステータスエフェクト系

    #region GeneralStatus

    public void SetIcnFlag(IcnStsType _flag)
    {
        // IcnStsType is used as a bit set: OR adds a bit, and adding one already present changes
        // nothing.
        IcnStsFlag = IcnStsFlag | _flag;
    }
    public void ClrIcnFlag(IcnStsType _flag)
    {
        // AND with the complement removes only the given bits and leaves the others set.
        IcnStsFlag = IcnStsFlag & ~_flag;
    }
    public void ClrIcnFlagAll()
    {
        IcnStsFlag = 0;
    }

    public void ClrDebuffIcnFlagAll()
    {
        // Only these three debuff bits are removed, and every buff bit stays as it was.
        IcnStsFlag = IcnStsFlag & ~IcnStsType.SP_ATK_DOWN;
        IcnStsFlag = IcnStsFlag & ~IcnStsType.SP_SPD_DOWN;
        IcnStsFlag = IcnStsFlag & ~IcnStsType.TRAP_SPD_DOWN;
    }
    public void SetStatusIconEffectBaseDisp(bool _b)
    {
        G_BaseFixIconEffectObj.SetActive(_b);
    }
    
    /// <summary>
    /// アイコンを複数用意して描画をローテーション表示させます
    /// </summary>
    /// <returns></returns>
    public IEnumerator SetStatusIconEffect()
    {
        //フラグの起動が終わる前に実行されるためフレーム送り
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //deleteの後やっている人がいると引っかかる
        _CountIconSetList();

        
        // With no icon kinds this returns without hiding anything, unlike ClrStatusIconEffect,
        // which disables both sprites in this case.
        if (_names.Count == 0)
        {
            yield break;
        }
        else if (_names.Count == 1)
        {
            // The single-icon path sets the sprites directly and does not touch their alpha.
            SingleStatusIconEffectOn();
        }
        else
        {
            //現在起動中かで分ける
            while (G_BlinkFlag)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // Started by name so that StopCoroutine("_BlinkIcon") in _CountIconSetList can stop
            // it. _CountIconSetList has just cleared G_BlinkFlag, so the wait above only lasts
            // while another _BlinkIcon has set it again.
            StartCoroutine("_BlinkIcon");
        }

    }

    /// <summary>
    /// 攻撃上昇の際にオーラのサイズに比例し表示位置をずらす
    /// </summary>
    /// <param name="_size"></param>
    public void KKDPowerUpOn(float _size)
    {
        // The y offset scales with the aura size relative to 0.56. A size of 0.56 gives y equal to
        // ICON_EFFECT_N_SIZE_POS, and 1.12 gives twice that. The x offset is the constant itself.
        var _posy = ICON_EFFECT_N_SIZE_POS * (_size / 0.56f);
        G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS, _posy, 0);
        SetIcnFlag(IcnStsType.KKD_ATK_UP);
        StartCoroutine(SetStatusIconEffect());
    }

    /// <summary>
    /// command_holderでコマンドが選択されるとき
    /// ゲージを消費してステータスが変わるたびにアイコン表示を更新する
    /// </summary>
    void StartStatusIconEffect( IconEffectNames _name)
    {
            // Both sprite-name arrays are indexed by the enum's integer value, so their entries
            // must follow IconEffectNames order.
            G_IconEffectArrowSprite.enabled = true;
            G_IconEffectArrowSprite.spriteName = ArrowSpriteNames[(int)_name];
            G_IconEffectArrowSprite.MakePixelPerfect();
            G_IconEffectIconSprite.enabled = true;
            G_IconEffectIconSprite.spriteName = IconSpriteNames[(int)_name];
            G_IconEffectIconSprite.MakePixelPerfect();
    }

    /// <summary>
    /// ステージを開始時アイコン表示が1つだけの場合は画像切り替え無しで表示する
    /// </summary>
    void SingleStatusIconEffectOn()
    {
        // Branches are checked in the same order _CountIconSetList fills _names, so when exactly
        // one kind exists, that kind is the branch that fires.
        if (IcnStsFlag.HasFlag(IcnStsType.SP_ATK_DOWN))
        {
            StartStatusIconEffect(IconEffectNames.POWER_DOWN);
        }
        else if (IcnStsFlag.HasFlag(IcnStsType.COMBO_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.ITEM_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.KKD_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.ABILITY_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.RAKURAI_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.GIANT_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.MAKIBISHI_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.SP_ATK_UP))
        {
            StartStatusIconEffect(IconEffectNames.POWER_UP);
        }
        else if (
            IcnStsFlag.HasFlag(IcnStsType.SP_SPD_DOWN) ||
            IcnStsFlag.HasFlag(IcnStsType.TRAP_SPD_DOWN))
        {
            StartStatusIconEffect(IconEffectNames.SPEED_DOWN);
        }
        else if (IcnStsFlag.HasFlag(IcnStsType.COMBO_SPD_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.ITEM_SPD_UP))
        {
            StartStatusIconEffect(IconEffectNames.SPEED_UP);
        }
        else if (IcnStsFlag.HasFlag(IcnStsType.ATTR_COEF_UP))
        {
            StartStatusIconEffect(IconEffectNames.ATTR_COEF_UP);
        }
        else if (IcnStsFlag.HasFlag(IcnStsType.COMBO_DEF_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.SP_DEF_UP))
        {
            StartStatusIconEffect(IconEffectNames.DEFENCE_UP);
        }
    }

    /// <summary>
    /// command_holderでステータス異常がなくなったとき
    /// アイコン表示を更新する
    /// </summary>
    public IEnumerator ClrStatusIconEffect()
    {
        //フラグの起動が終わる前に実行されるためフレーム送り
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Stops any running cycle and rebuilds _names before choosing between hiding, single
        // display and blinking.
        _CountIconSetList();

        // No flags left means both sprites are disabled and their alpha is reset to 1.
        if (_names.Count == 0)
        {
            DeleteStatusIconEffect();
        }
        else if (_names.Count == 1)
        {
            SingleStatusIconEffectOn();
        }
        else
        {
            while (G_BlinkFlag)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            // Restarted by name so a later _CountIconSetList can stop it again.
            StartCoroutine("_BlinkIcon");
        }
    }

    /// <summary>
    /// Stops any blink cycle, then rebuilds _names in a fixed order with at most one entry per
    /// kind: power down, power up, speed down, speed up, attribute coefficient up, defence up.
    /// Several source bits fold into one entry, so ITEM_ATK_UP together with KKD_ATK_UP adds
    /// POWER_UP once. SP_ATK_DOWN plus COMBO_SPD_UP gives [POWER_DOWN, SPEED_UP], a count of 2,
    /// which leads to blinking.
    /// </summary>
    private void _CountIconSetList()
    {
        StopCoroutine("_BlinkIcon");
        G_BlinkFlag = false;
        _names = new List<IconEffectNames>();
        if (IcnStsFlag.HasFlag(IcnStsType.SP_ATK_DOWN))
        {
            _names.Add(IconEffectNames.POWER_DOWN);
        }
        if (IcnStsFlag.HasFlag(IcnStsType.COMBO_ATK_UP) ||
            IcnStsFlag.HasFlag(IcnStsType.ITEM_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.KKD_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.ABILITY_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.RAKURAI_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.GIANT_ATK_UP) ||
                 IcnStsFlag.HasFlag(IcnStsType.MAKIBISHI_ATK_UP) ||
            IcnStsFlag.HasFlag(IcnStsType.SP_ATK_UP))
        {
            _names.Add(IconEffectNames.POWER_UP);
        }
        if (IcnStsFlag.HasFlag(IcnStsType.SP_SPD_DOWN) ||
            IcnStsFlag.HasFlag(IcnStsType.TRAP_SPD_DOWN))
        {
            _names.Add(IconEffectNames.SPEED_DOWN);
        }
        if (IcnStsFlag.HasFlag(IcnStsType.ITEM_SPD_UP) ||
            IcnStsFlag.HasFlag(IcnStsType.COMBO_SPD_UP))
        {
            _names.Add(IconEffectNames.SPEED_UP);
        }
        if (IcnStsFlag.HasFlag(IcnStsType.ATTR_COEF_UP))
        {
            _names.Add(IconEffectNames.ATTR_COEF_UP);
        }
        if (IcnStsFlag.HasFlag(IcnStsType.COMBO_DEF_UP) ||
            IcnStsFlag.HasFlag(IcnStsType.SP_DEF_UP))
        {
            _names.Add(IconEffectNames.DEFENCE_UP);
        }
        // Sprites are enabled here only for the multi-icon case. The single case enables them in
        // StartStatusIconEffect.
        if (_names.Count > 1)
        {
            if (!G_IconEffectArrowSprite.enabled)
            {
                G_IconEffectArrowSprite.enabled = true;
            }
            if (!G_IconEffectIconSprite.enabled)
            {
                G_IconEffectIconSprite.enabled = true;
            }
        }
    }

    private void _ClerIconList()
    {
        // Replaces the list rather than clearing it, so a list already captured elsewhere keeps
        // its contents.
        _names = new List<IconEffectNames>();
    }
    /// <summary>
    /// アイコンのフェードアウトインを順番に切り替えて表示する関数
    /// </summary>
    /// <returns></returns>
    private IEnumerator _BlinkIcon()
    {
        // Each pass walks _names: wait 0.2 s, fade both sprites from 1 to 0 over 0.15 s, switch to
        // entry i, then fade back in over 0.15 s. That is about 0.5 s per icon, so three icons
        // repeat roughly every 1.5 s. The loop runs until G_BlinkFlag is cleared, here or by
        // _CountIconSetList.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        G_BlinkFlag = true;
        while (G_BlinkFlag)
        {
            // The count is taken once per pass, and the check below catches a _names that shrank
            // during the waits.
            var _cnt = _names.Count;
            if (_names.Count > 1)
            {
                for (int i = 0; i < _cnt; i++)
                {
                    yield return this.WaitForFixedSeconds(0.2f);

                    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        G_IconEffectArrowSprite.alpha = G_IconEffectIconSprite.alpha = NORVIRIX.Fade.Lerp(1, 0, _t, NORVIRIX.Easing.Linear);
                    }, 0.15f, false));

                    // When the list is now shorter than i, the sprites are left fully visible and
                    // the cycle ends instead of indexing past the end.
                    if(_names.Count > i)
                    {
                        G_IconEffectArrowSprite.spriteName = ArrowSpriteNames[(int)_names[i]];
                        G_IconEffectArrowSprite.MakePixelPerfect();

                        G_IconEffectIconSprite.spriteName = IconSpriteNames[(int)_names[i]];
                        G_IconEffectIconSprite.MakePixelPerfect();

                        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                        {
                            G_IconEffectIconSprite.alpha = G_IconEffectArrowSprite.alpha = NORVIRIX.Fade.Lerp(0, 1, _t, NORVIRIX.Easing.Linear);
                        }, 0.15f, false));
                    }
                    else
                    {
                        G_IconEffectIconSprite.alpha = G_IconEffectArrowSprite.alpha = 1;
                        G_BlinkFlag = false;
                        break;
                    }
                }
            }
            else
            {
                // One entry or none means nothing to cycle, so the loop ends and the sprites stay
                // as they are.
                G_BlinkFlag = false;
            }
        }
    }
    /// <summary>
    /// Empties the icon list and disables both sprites. Alpha is set back to 1 so a later enable is
    /// not left invisible after a fade.
    /// </summary>
    private void DeleteStatusIconEffect()
    {
        _ClerIconList();
        if(G_IconEffectArrowSprite.enabled)
        {
            G_IconEffectArrowSprite.enabled = false;
            G_IconEffectArrowSprite.alpha = 1;
        }
        if(G_IconEffectIconSprite.enabled)
        {
            G_IconEffectIconSprite.enabled = false;
            G_IconEffectIconSprite.alpha = 1;
        }
    }
    public void ReStartDefaultStatusIconPos()
    {
        var _charSize= RingCashManager.GetCharaSize(G_ObjIndex);
        // Same formula as KKDPowerUpOn, using the size stored for this character instead of an
        // aura size.
        var _posy = ICON_EFFECT_N_SIZE_POS * (_charSize / 0.56f);
        G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS, _posy, 0);
    }
    #endregion

    /// <summary>
    /// Creates the launch effect once. While G_MMLaunchEffectObj exists, further calls do nothing,
    /// and nothing is created when SeqBattle supplies no effect. The effect takes this object's
    /// layer, is parented under G_TransEffect, is rotated about z by the character's direction and
    /// sits _h along its local x. The character's current local x and y are recorded in
    /// G_ShotG_StartPOS.
    /// </summary>
    public void SetMMLaunchEffect(float _h)
    {
        if (G_MMLaunchEffectObj == null)
        {
            GameObject _skill = null;
            _skill = SeqBattle.GetSkillEffect();

            if (_skill != null)
            {
                G_MMLaunchEffectObj = Instantiate(_skill, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                // NGUITools.SetLayer applies the layer to the whole instantiated hierarchy, so it
                // draws with this character's UI layer.
                NGUITools.SetLayer(G_MMLaunchEffectObj, gameObject.layer);
                G_MMLaunchEffectObj.transform.parent = G_TransEffect;
                G_ShotG_StartPOS = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
                var _dir = SeqBattle.GetCharaDir(G_ObjIndex);
                G_MMLaunchEffectObj.transform.localRotation = Quaternion.Euler(0f, 0f, (float)_dir);
                G_MMLaunchEffectObj.transform.localPosition = new Vector3(_h, 0f, 0f);

                Single _size = 1.0f;
                G_MMLaunchEffectObj.transform.localScale = new Vector3(_size, _size, 1f);
            }
        }
    }

    public void ClrMMLaunchEffect()
    {
        if (G_MMLaunchEffectObj != null)
        {
            // Nulling the field after Destroy lets SetMMLaunchEffect create a fresh effect next
            // time.
            Destroy(G_MMLaunchEffectObj);
            G_MMLaunchEffectObj = null;
        }
    }

    /// <summary>
    /// Tints sprites 1 and 2, the pair the HeadOnly and BodyOnly overloads colour separately, with
    /// the poison colour or the normal colour. This only happens while the poison flag is set.
    /// </summary>
    public void DispPoisonShade(Boolean _b)
    {
        // チャー坊の時は毒は外す
        if (SeqBattle.ChkCharaPlayer(G_ObjIndex) == false) { return; }

        //人狼の場合は判定をスルー
        if(SeqBattle.isPvpMode && SeqBattle.ChkMyClientEnemy(G_ObjIndex))
        {
            return;
        }

        // Without an active poison status, neither true nor false changes the colour.
        if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON].FLAG)
        {
            Color _clr ; // 色情報
            _clr= (_b)?NIKU.ColorPoison:NIKU.ColorNormal;
            G_SprList[1].color = _clr;
            G_SprList[2].color = _clr;
        }
    }

    public void DispElectricShake(Boolean _b)
    {
        // Acts only while the electric status is active. Other characters are unaffected by either
        // value.
        if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG)
        {
            if (!_b)
            {
                BreakElectricShake();
                // Pausing the shake alone could leave the base transform at a shaken offset, so it
                // is put back at zero.
                G_TransChrBase.localPosition = Vector3.zero;
            }
            else
            {
                RestartElectricShake();
            }
        }
    }

    /// <summary>
    /// Components are given on a 0–255 scale and divided down. (255,128,0) gives about (1, 0.502,
    /// 0), and the defaults give white with alpha 1.
    /// </summary>
    public void ChangeCharacterColor(float _r = 255f, float _g = 255f, float _b = 255f)
    {
        Color clr = new Color(_r/255f, _g/255f,_b/255f); // 色情報
        G_SprList[1].color = clr;
        G_SprList[2].color = clr;
    }

    public void ChangeCharacterColor(Color _color)
    {
        G_SprList[1].color = _color;
        G_SprList[2].color = _color;
    }
    
    public void ChangeCharacterColorHeadOnly(float _r = 255f, float _g = 255f, float _b = 255f)
    {
        Color clr = new Color(_r / 255f, _g / 255f, _b / 255f); // 色情報
        G_SprList[1].color = clr;
    }

    public void ChangeCharacterColorHeadOnly(Color _color)
    {
        G_SprList[1].color = _color;
    }
    public void ChangeCharacterColorBodyOnly(float _r = 255f, float _g = 255f, float _b = 255f)
    {
        Color clr = new Color(_r / 255f, _g / 255f, _b / 255f); // 色情報
        G_SprList[2].color = clr;
    }

    public void ChangeCharacterColorBodyOnly(Color _color)
    {
        G_SprList[2].color = _color;
    }

    /// <summary>
    /// Restores the normal colour on the same two sprites the tint methods change.
    /// </summary>
    public void ClearCharacterColor()
    {
        G_SprList[1].color = NIKU.ColorNormal;
        G_SprList[2].color = NIKU.ColorNormal;
    }

    public void SetStatusEffectBaseDisp(bool _b)
    {
        G_BaseStatusEffectObj.SetActive(_b);
    }
    /// <summary>
    /// While electric is active and _shake is true, hiding pauses the shake and showing restarts
    /// it. Unlike DispElectricShake, this does not reset the base position.
    /// </summary>
    public void SetBatStatusEffectBaseDisp(bool _b, bool _shake = true)
    {
        if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG && _shake)
        {
            if (!_b)
            {
                BreakElectricShake();
            }
            else
            {
                RestartElectricShake();
            }
        }

        G_BaseStatusIconEffectObj.SetActive(_b);
        // The friend combo icon is hidden while the base is hidden, because it receives the
        // inverse of _b.
        chrLife.FriendComboIconTempHide(!_b);
    }

    /// <summary>
    /// Turns off the first nine effect objects, except that the three super-boost effects are left
    /// running unless _type is that same effect. Direction-dependent types get a z angle of _rotZ.
    /// The chosen effect is then activated. Because it was deactivated just before, a repeated call
    /// re-enables it instead of leaving it untouched.
    /// </summary>
    public void SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE _type, float _rotZ = 0)
    {
        for (int i = 0; i < 9; i++)
        {
            if ((i == (int)NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP && _type != NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP) ||
                (i == (int)NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERSPEEDUP && _type != NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERSPEEDUP) ||
                (i == (int)NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERDEFENCEUP && _type != NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERDEFENCEUP))
            {
                continue;
            }
            // Only objects 0 to 8 are handled by this loop, so G_StatusEffects needs at least nine
            // entries.
            if (G_StatusEffects[i].activeSelf) { G_StatusEffects[i].SetActive(false); }
        }

        foreach(NIKU_ENUMS.CHR_STS_EFECT_TYPE _statuEffectType in NIKU_ENUMS.G_DirectionStatusEffectList)
        {
            if(_statuEffectType == _type)
            {
                G_StatusEffects[(int)_type].transform.localRotation = Quaternion.Euler(G_StatusEffects[(int)_type].transform.localRotation.x, G_StatusEffects[(int)_type].transform.localRotation.y, _rotZ);
            }
        }

        G_StatusEffects[(int)_type].SetActive(true);

    }

    public void ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE _type)
    {
        // Rotation is reset before hiding so a later direction-less activation does not inherit
        // the old angle.
        G_StatusEffects[(int)_type].transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        if (G_StatusEffects[(int)_type].activeSelf) { G_StatusEffects[(int)_type].SetActive(false); }
    }

    public void ClrStatusEffectBoostExit(NIKU_ENUMS.CHR_STS_EFECT_TYPE _type)
    {
        // Only the super power and super speed effects fade out. Other types, and inactive
        // effects, are left alone here.
        if(_type != NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP && _type != NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERSPEEDUP) { return; }

        if (G_StatusEffects[(int)_type].activeSelf)
        {
            StartCoroutine(ClrStatusEffectFadeExitCoroutine(_type));
        }
    }

    private IEnumerator ClrStatusEffectFadeExitCoroutine(NIKU_ENUMS.CHR_STS_EFECT_TYPE _type)
    {
        // Without a SuperBoostEffect component the object is hidden at once. Otherwise hiding
        // waits for the exit animation to finish.
        SuperBoostEffect tmpEffect = G_StatusEffects[(int)_type].GetComponent<SuperBoostEffect>();
        if(tmpEffect != null)
        {
            yield return StartCoroutine(tmpEffect.AnimationExitCoroutine());
        }
        G_StatusEffects[(int)_type].SetActive(false);
        G_StatusEffects[(int)_type].transform.localEulerAngles = Vector3.zero;
        yield break;
    }

    void TextEffectOff(GameObject _obj)
    {
        StatusChangeEffect.Instance.ClrTextEffect(_obj);
    }

    public void SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type, Int32 _turn, Int32 _damage = 0, Boolean _updatef = false,Int32 _slotno = -1,Int32 _option = -1)
    {
        Debug.Log(this.name + "#SetBatStatusEffect _type=" + _type);
        // STOP, PETRIFIED, POISON and COMBOSEAL icon objects are not switched here. Their start
        // routines below are the only code this method runs for them.
        if (_type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL)
        {
            // Switching off before on restarts an already active icon object. FREEZE is the
            // exception: it is only switched on, so an active freeze icon keeps running.
            if (G_StatusIconEffects[(int)_type].activeSelf && _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE)
            {
                G_StatusIconEffects[(int)_type].SetActive(false);
            }
            G_StatusIconEffects[(int)_type].SetActive(true);
        }
        switch (_type)
        {
            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC:
                StartElectricEffect(_turn,_updatef);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON:
                _poisonConditionalBranch(_turn, _damage, _updatef, _slotno);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN:
                StartStunEffect(_turn,_updatef);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP:
                StartStopEffect(_turn, _updatef);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED:
                StartPetrifiedEffect(_turn, _updatef);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE:
                StartFreezeEffect(_turn,_updatef,false);
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL:
                StartComboSealEffect(_turn, _updatef, false);
                break;
            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT:
                StartSlashAreaPursuitEffect(_damage,_turn,_updatef,_slotno);
                break;
        }
        // The bomb count colour is refreshed after every change, since status effects can affect
        // it.
        SeqBattle.Instance.UpdateBombNumGrayColor(G_ObjIndex);
    }
    
    public void ClrBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type, Boolean _effecton = true)
    {
        // STOP, PETRIFIED, FREEZE and COMBOSEAL keep their icon objects here, and only their clear
        // routines run.
        if (_type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE &&
            _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL)
        {
            if (G_StatusIconEffects[(int)_type].activeSelf)
            {
                // 重複複合デバフアイコンの場合はステータスエフェクトオブジェクトをアクティブ解除しない
                if( _type != NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT ||
                    IsAnyPursuitActive() == false)
                G_StatusIconEffects[(int)_type].SetActive(false);
            }
        }
        // Pass false to clear silently, as ResetBatStatusEffectALL does. Otherwise the recovery
        // effect is shown and SE_114 plays.
        if (_effecton)
        {
            G_RecoverEffect.SetActive(true);
            //SE再生 状態異常解除
			Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_114);
        }
        
        switch (_type)
        {
            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC:
                ClrElectricEffect();
                break;
            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON:
                ClrPoisonEffect();
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN:
                ClrStunEffect();
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP:
                ClrStopEffect();
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED:
                ClrPetrifiedEffect();
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE:
                ClrFreezeEffect();
                break;

            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL:
                ClrComboSealEffect();
                break;
            case NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT:
                ClrSlashAreaPursuitEffect();
                break;
        }
        SeqBattle.Instance.UpdateBombNumGrayColor(G_ObjIndex);
    }

    /// <summary>
    /// Resets ailment types 0 to 7. FREEZE goes through ClrFreezeEffect, STOP and PETRIFIED icon
    /// objects are left as they are, and the other icons are hidden. Every one of the eight
    /// dictionary entries is then replaced with an inactive BatStatsInfo.
    /// </summary>
    public void ClrBatStatusEffectAll()
    {
        for (int i = 0; i < 8; i++)
        {
            if (i == (int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE)
            {
                ClrFreezeEffect();
            }
            else if (i != (int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP)
            {
                if (i != (int)NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED)
                {
                    if (G_StatusIconEffects[i].activeSelf)
                    {
                        G_StatusIconEffects[i].SetActive(false);
                    }
                }
            }
            RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)i] = new BatStatsInfo(false, 0, 0, -1);
        }
        // Stop time, petrification and the friend combo icon are switched off on the life display,
        // and the tint is set back to white.
        SeqBattle.GetChrLife(G_ObjIndex).SetStopTimeOnOff(false);
        SeqBattle.GetChrLife(G_ObjIndex).SetPetrifiedOnOff(false);
        SeqBattle.GetChrLife(G_ObjIndex).FriendComboIconOnOffAndKeep(false, false);
        Color _clr = new Color(1f, 1f, 1f);
        G_SprList[1].color = _clr;
        G_SprList[2].color = _clr;
        SeqBattle.Instance.UpdateBombNumGrayColor(G_ObjIndex);

        // The icon mask lives on the own-client info panel, so it is cleared only for the player
        // this client controls.
        if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
        {
            G_MyChrInfo.ClrIconMask();
        }
    }

    /// <summary>
    /// Re-syncs the visuals of ailment types 0 to 7 with the status counters. Types without a count
    /// are cleared silently, and the rest are set again with turn 0, damage 0 and the update flag
    /// on.
    /// </summary>
    public void ResetBatStatusEffectALL()
    {
        for (int i = 0; i < 8; i++)
        {
            if (!SeqBattle.GetChrStatus(G_ObjIndex).CheckBatStatusCnt((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)i))
            {
                ClrBatStatusEffect((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)i, false);
            } else
            {
                SetBatStatusEffect((NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE)i,0,0,true);
            }
        }
    }
    public void ResetStatusEffectALL()
    {
        // With every buff and debuff reset and all icon bits cleared, ClrStatusIconEffect finds no
        // icon kinds and hides the icon sprites.
        SeqBattle.GetChrStatus(G_ObjIndex).ResetAllStatusBuffDebuff();
        ClrIcnFlagAll();
        StartCoroutine(ClrStatusIconEffect());
    }

    /// <summary>
    /// Rebuilds the attack icon bits from the counters in ChrStatus. A positive count sets its bit,
    /// and the giant bit needs a coefficient above 1, since 1 means no change. Ability power-up
    /// also requires CheckAbilityPowerUpIconDisp. Bits are only added, never removed, so bits set
    /// earlier stay set.
    /// </summary>
    public void RestorePowerUpDownEffect()
    {
        Int32 _power = (Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_item_count;
        Boolean _b = (_power > 0) ? true : false;

        Int32 _power_kkd = (Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_kkd_count;
        Boolean _b_kkd = (_power_kkd > 0) ? true : false;

        Int32 _power_ability = (Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_ability_count;
        Boolean _b_ability = (_power_ability > 0) ? true : false;

        Int32 _power_debuff = (Int32)SeqBattle.GetChrStatus(G_ObjIndex).debuff_power_count;
        Boolean _b_debuff = (_power_debuff > 0) ? true : false;

        Int32 buff_power_rakurai_count = (Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_rakurai_count;
        Boolean buff_power_rakurai_count_b = (buff_power_rakurai_count > 0) ? true : false;

        Single buff_power_giant_coef = (Single)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_giant_coef;
        Boolean buff_power_giant_coef_b = (buff_power_giant_coef > 1) ? true : false;

        if (_b) { SetIcnFlag(IcnStsType.ITEM_ATK_UP); }
        if (_b_kkd) { SetIcnFlag(IcnStsType.KKD_ATK_UP); }
        if (_b_ability && CheckAbilityPowerUpIconDisp()) { SetIcnFlag(IcnStsType.ABILITY_ATK_UP); }
        if (_b_debuff) { SetIcnFlag(IcnStsType.SP_ATK_DOWN); }
        if (buff_power_rakurai_count_b) { SetIcnFlag(IcnStsType.RAKURAI_ATK_UP); }
        if (buff_power_giant_coef_b) { SetIcnFlag(IcnStsType.GIANT_ATK_UP); }
        if ((Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_makibishi_count > 0) { SetIcnFlag(IcnStsType.MAKIBISHI_ATK_UP); }
        if ((Int32)SeqBattle.GetChrStatus(G_ObjIndex).buff_power_sp_count > 0) { SetIcnFlag(IcnStsType.SP_ATK_UP); }

        // Runs after all bits are set, because the coroutine reads IcnStsFlag only after its first
        // fixed-step wait.
        StartCoroutine(SetStatusIconEffect());
    }

    #endregion
}
