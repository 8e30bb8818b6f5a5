/*
 * Shows and clears a battle character's status visuals: timed buff and debuff displays, and the
 * start and end of ailments such as poison, electric shock, stop, stun, petrify and freeze. The
 * buff and debuff "On" coroutines share one sequence: wait one fixed update, place the icon
 * effect, show a status effect, play a sound, show status text, set icon flags, start a separate
 * icon refresh, wait 1.5 seconds, then remove the text and the short-lived effect. Their "Off"
 * methods clear the effect and the icon flags the caller names. Ailment methods read and write
 * BatStatsInfo entries in RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary, and
 * most skip repeated visuals when the entry's FLAG is already set. The electric shake coroutine
 * runs while the ELECTRIC entry is set and is guarded by G_ElectricShakeF and _ElectricShakeBreak.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using Beltelio;

public partial class ChrBall : UIPartsBase
{
	//ボール点描画
	//--------------------------------------------------------

    /// <summary>
    /// PowerUpエフェクトキャラ情報アイコン表示
    /// </summary>
    [Obsolete("引数が無尽蔵に増えていくので、改修した別のオーバーロードのメソッド使ってね")]
	public IEnumerator PowerUpEffectOn(bool _comboFlag, bool _itemFlag, bool _abilityFlag, float _size, bool _kkdFlag=false, bool _superBoost = false, float _rotZ = 0f)
	{
	    //虚偽されるので必要
	    yield return YieldInstructionCache.WaitForFixedUpdate;
	    // Height scales with _size relative to 0.56: a _size of 0.56 gives exactly
	    // ICON_EFFECT_N_SIZE_POS, and 1.12 gives twice that, while x stays fixed at
	    // ICON_EFFECT_N_SIZE_POS.
	    float _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
		G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS, _pos, 0f);
        
        // A super boost uses the SUPERPOWERUP effect and passes _rotZ through, while a plain
        // power-up always passes a rotation of 0.
        if (!_superBoost)
        {
            SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP, 0f);
        }
        else
        {
            SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP, _rotZ);
        }

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);
		// The returned text object is kept so that the same object can be passed to TextEffectOff
		// after the wait.
		GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.TOP);

        // Each flag adds its own attack-up icon on its own, so one call can set several icons at
        // once.
        if (_comboFlag)
        {
            SetIcnFlag(IcnStsType.COMBO_ATK_UP);
        }
        if (_itemFlag)
        {
            SetIcnFlag(IcnStsType.ITEM_ATK_UP);
        }
        if (_kkdFlag)
        {
            SetIcnFlag(IcnStsType.KKD_ATK_UP);
        }
        
        // The ability icon needs both the caller's flag and a true result from
        // CheckAbilityPowerUpIconDisp.
        if (_abilityFlag && CheckAbilityPowerUpIconDisp())
        {
            SetIcnFlag(IcnStsType.ABILITY_ATK_UP);
        }
        // The refresh starts after all flags are set and runs as its own coroutine, so this
        // coroutine goes on to its 1.5 second wait without waiting for the refresh.
        StartCoroutine(SetStatusIconEffect());

		// Only POWERUP is cleared after the wait, so a SUPERPOWERUP effect stays shown after this
		// coroutine ends.
		yield return this.WaitForFixedSeconds(1.5f);
		TextEffectOff(_obj);
        if (!_superBoost)
        {
            ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP);
        }
	}

    /// <summary>
    /// PowerUpエフェクトキャラ情報アイコン表示簡易式
    /// </summary>
    public IEnumerator PowerUpEffectOn(IcnStsType _icnStsType, float _size, bool _isNoIcon = false, bool _superBoost = false, float _rotZ = 0f)
    {
        //虚偽されるので必要
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
        G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS,_pos,0f);

        if (!_superBoost)
        {
            SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP, 0f);
        }
        else
        {
            SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERPOWERUP, _rotZ);
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);
        GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.TOP);


        // When _isNoIcon is false the icon is always set; when it is true, the icon is set only if
        // CheckAbilityPowerUpIconDisp returns true.
        if (!_isNoIcon || CheckAbilityPowerUpIconDisp())
        {
            SetIcnFlag(_icnStsType);
        }
        StartCoroutine(SetStatusIconEffect());

        yield return this.WaitForFixedSeconds(1.5f);
        TextEffectOff(_obj);

        // As in the flag-based overload, a super boost keeps its SUPERPOWERUP effect after the
        // wait.
        if (!_superBoost)
        {
            ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP);
        }
    }

    /// <summary>
    /// PowerUpエフェクトキャラ情報アイコン非表示
    /// </summary>
    [Obsolete("引数が無尽蔵に増えていくので、改修した別のオーバーロードのメソッド使ってね")]
    public void PowerUpEffectOff(bool _comboFlag, bool _itemFlag, bool _kkdFlag, bool _abilityFlag)
    {
        // The POWERUP effect is always cleared, then only the icons whose flags are true; a call
        // with every flag false just clears the effect.
        ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP);

        if (_comboFlag)
        {
            ClrIcnFlag(IcnStsType.COMBO_ATK_UP);
        }
        if (_itemFlag)
        {
            ClrIcnFlag(IcnStsType.ITEM_ATK_UP);
        }
        if (_kkdFlag)
        {
            ClrIcnFlag(IcnStsType.KKD_ATK_UP);
        }
        if (_abilityFlag)
        {
            ClrIcnFlag(IcnStsType.ABILITY_ATK_UP);
        }
    }

    /// <summary>
    /// 簡易式
    /// </summary>
    public void PowerUpEffectOff(IcnStsType _icnStsType)
    {
        // Clears the POWERUP effect and exactly one icon type; a SUPERPOWERUP effect is not
        // touched here.
        ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.POWERUP);
        ClrIcnFlag(_icnStsType);
    }

    /// <summary>
    /// ダメージアビリティのアタックアップを表示有無を返す
    /// </summary>
    private bool CheckAbilityPowerUpIconDisp()
    {
        // Starts as true, and only a character whose ability_damage_attackup_type is None turns it
        // to false, so any other type returns true.
        bool showIcon = true;

        //ダメージ付加分のアタックアップを、ステータスにて無視して計算している場合は外す
        //(このツリーではダメージアタックアップのアビリティはどれも全攻撃の倍率に乗るので、アビリティが無い時だけ)
        if(SeqBattle.GetChrStatus(G_ObjIndex).ability_damage_attackup_type == Niku.Models.Data.AbilityData.Type.None)
        {
            showIcon = false;
        }

        return showIcon;
    }

	/// <summary>
	/// SpeedUPエフェクトキャラ情報アイコン表示
	/// </summary>
	public IEnumerator SpeedUpEffectOn(bool _comboFlag, bool _itemFlag, float _size = 0.56f, float _rotZ = 0f, bool _superBoost = false)
	{

	    //虚偽されるので必要
	    yield return YieldInstructionCache.WaitForFixedUpdate;
		// With the default _size of 0.56 the ratio is 1, so the icon sits at
		// ICON_EFFECT_N_SIZE_POS on both axes.
		var _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
		G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS,_pos,0f);

	    // Unlike the power-up overloads, the normal SPEEDUP effect also receives _rotZ.
	    if(!_superBoost) {
			SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SPEEDUP, _rotZ);
        }
        else
        {
            SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SUPERSPEEDUP, _rotZ);

        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_26);
		// Speed-up uses the SPDFRIEND text type with the same sound as power-up.
		GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPDFRIEND);

		if (_comboFlag)
		{
			SetIcnFlag(IcnStsType.COMBO_SPD_UP);
		}
		if (_itemFlag)
		{
			SetIcnFlag(IcnStsType.ITEM_SPD_UP);
		}
		StartCoroutine(SetStatusIconEffect());

		yield return this.WaitForFixedSeconds(1.5f);
		TextEffectOff(_obj);
		// Only SPEEDUP is cleared after the wait, so a SUPERSPEEDUP effect stays shown after this
		// coroutine ends.
		if(!_superBoost) {
			ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SPEEDUP);
        }
	}

	/// <summary>
	/// SpeedUPエフェクトキャラ情報アイコン表示終了
	/// </summary>
	public void SpeedUpEffectOff(bool _comboFlag, bool _itemFlag)
	{
		// Clears SPEEDUP and only the speed icons whose flags are true; SUPERSPEEDUP is not
		// cleared here.
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SPEEDUP);

		if (_comboFlag)
		{
			ClrIcnFlag(IcnStsType.COMBO_SPD_UP);
		}
		if (_itemFlag)
		{
			ClrIcnFlag(IcnStsType.ITEM_SPD_UP);
		}
	}

	/// <summary>
	/// ステータスアイコンエフェクトを復帰させるための関数
	/// </summary>
	public void RestoreAttrCoefUpEffect()
	{
		// Sets the icon again only while buff_attrcoef_count is positive; the icon refresh is
		// started either way.
		if(SeqBattle.GetChrStatus(G_ObjIndex).buff_attrcoef_count > 0)
		{
			SetIcnFlag(IcnStsType.ATTR_COEF_UP);
		}
		StartCoroutine(SetStatusIconEffect());
	}

	/// <summary>
	/// 攻撃属性の相性を無視する場合のエフェクト
	/// </summary>
	public IEnumerator AttrCoefUpEffectOn(float _size = 0.56f)
	{
		//虚偽されるので必要
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
		G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS,_pos,0f);
		
		// The attribute effect reuses the HEAL status effect type, and AttrCoefUpEffectOff clears
		// that same type.
		SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
		
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_113);
		GameObject _obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.ATTRCOEFUP);
		
		SetIcnFlag(IcnStsType.ATTR_COEF_UP);
		
		StartCoroutine(SetStatusIconEffect());
		
		// After the wait the text and the HEAL effect go, but the ATTR_COEF_UP icon flag stays
		// until AttrCoefUpEffectOff clears it.
		yield return this.WaitForFixedSeconds(1.5f);
		TextEffectOff(_obj);
		
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
	}

	/// <summary>
	/// 攻撃属性の相性を無視する場合のエフェクト終了
	/// </summary>
	public void AttrCoefUpEffectOff()
	{
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.HEAL);
		
		ClrIcnFlag(IcnStsType.ATTR_COEF_UP);
	}

	/// <summary>
	/// ステータスアイコンエフェクトを復帰させるための関数
	/// </summary>
	public void RestoreSpeedDownEffect()
	{
		// The flag is true exactly when debuff_speed_count is above zero; a count of 0 sets no
		// icon.
		bool _flag = (SeqBattle.GetChrStatus(G_ObjIndex).debuff_speed_count > 0) ? true : false;

		if (_flag)
		{
			SetIcnFlag(IcnStsType.SP_SPD_DOWN);
		}
		StartCoroutine(SetStatusIconEffect());
	}

	/// <summary>
	/// SpeedDownエフェクトキャラ情報アイコン表示
	/// </summary>
	public IEnumerator SpeedDownEffectOn(bool _iconFlag, bool _textFlag, bool _spFlag = false, bool _trapFlag = false, float _size = 0.56f)
	{
	    //虚偽されるので必要
	    yield return YieldInstructionCache.WaitForFixedUpdate;
		var _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
		G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS,_pos,0f);

		// Speed-down and power-down both show the SP_DOWN effect and play SE_103.
		SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_103);

		// Starts as null so that TextEffectOff is only called when text was actually shown.
		GameObject _obj = null;
		if (_textFlag)
		{
			_obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.SPEEDDOWN);
		}

		// _iconFlag gates both icon types and the refresh; with _iconFlag true and both sub-flags
		// false, only the refresh starts.
		if (_iconFlag)
		{
			//デバフアスコン表示設定
			if (_spFlag)
			{
				SetIcnFlag(IcnStsType.SP_SPD_DOWN);
			}
			if (_trapFlag)
			{
				SetIcnFlag(IcnStsType.TRAP_SPD_DOWN);
			}
			StartCoroutine(SetStatusIconEffect());
		}

		yield return this.WaitForFixedSeconds(1.5f);
		if (_textFlag)
		{
			TextEffectOff(_obj);
		}

		// SP_DOWN is cleared after the wait whether or not text or icons were shown.
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);
	}

	/// <summary>
	/// SpeedDownエフェクトキャラ情報アイコン非表示
	/// </summary>
	public void SpeedDownEffectOff(bool _iconFlag, bool _spFlag = false, bool _trapFlag = false)
	{
		// The icon flags are only cleared when _iconFlag is true, even if _spFlag or _trapFlag is
		// passed as true.
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);

		if (_iconFlag)
		{
			if (_spFlag)
			{
				ClrIcnFlag(IcnStsType.SP_SPD_DOWN);
			}
			if (_trapFlag)
			{
		 		ClrIcnFlag(IcnStsType.TRAP_SPD_DOWN);
		  	}
		}
	}

	/// <summary>
	/// PowerDownエフェクトキャラ情報アイコン表示
	/// </summary>
	public IEnumerator PowerDownEffectOn(bool _textFlag, float _size = 0.56f)
	{
	    //虚偽されるので必要
	    yield return YieldInstructionCache.WaitForFixedUpdate;
		var _pos = ICON_EFFECT_N_SIZE_POS * (_size/0.56f);
		G_IconEffectTrans.localPosition = new Vector3(ICON_EFFECT_N_SIZE_POS,_pos,0f);

		SetStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_103);

		GameObject _obj = null;
		if (_textFlag)
		{
			_obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.POWERDOWN);
		}

		// Unlike speed-down, the SP_ATK_DOWN icon and the refresh do not depend on any flag.
		SetIcnFlag(IcnStsType.SP_ATK_DOWN);
		StartCoroutine(SetStatusIconEffect());

		yield return this.WaitForFixedSeconds(1.5f);
		if (_textFlag)
		{
			TextEffectOff(_obj);
		}

		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);
	}

	/// <summary>
	/// PowerDownエフェクトキャラ情報アイコン非表示
	/// </summary>
	public void PowerDownEffectOff()
	{
		// Because both PowerDownEffectOn and SpeedDownEffectOn use SP_DOWN, this clears the effect
		// that either of them set.
		ClrStatusEffect(NIKU_ENUMS.CHR_STS_EFECT_TYPE.SP_DOWN);

		ClrIcnFlag(IcnStsType.SP_ATK_DOWN);
	}

    /// <summary>
	/// 毒状態時の条件振り分け
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_damage">ダメージ</param>
	/// <param name="_updatef">特性効果の毒かどうか</param>
	/// <param name="_attack_id">特性発動スロット</param>
	private void _poisonConditionalBranch(int _turn, int _damage, bool _updatef, int _attack_id)
	{
		// A character that is not protected gets the poison visuals; a protected one shows the
		// shield only for a new poison, and a protected update does nothing.
		if (!SeqBattle.Instance._IsAntiPoison(G_ObjIndex))
	    {
	      const int POISON_ICONINDEX = 1;
	      // Turning the object off first when it is already active makes SetActive(true) enable it
	      // again, so its enable-time behaviour runs again.
	      if(G_StatusIconEffects[POISON_ICONINDEX].activeSelf) G_StatusIconEffects[POISON_ICONINDEX].SetActive(false);
	      G_StatusIconEffects[POISON_ICONINDEX].SetActive(true);
	      // A new poison passes its turn count; an update passes 0, but StartPoisonEffect skips
	      // writing the entry on updates, so the stored turn count stays as it was.
	      if (!_updatef)
	      {
	      StartPoisonEffect(_damage, _turn, false, _attack_id);
	      }
	      else
	      {
	      StartPoisonEffect(_damage, 0, _updatef, _attack_id);
	      }
	    }
	    //特性更新処理出なければ
	    else if (!_updatef)
	    {
	      SetShieldEffectON();
	    }
	}

	/// <summary>
	/// 毒状態エフェクト
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_damage">ダメージ</param>
	/// <param name="_updatef">更新するかのフラグ</param>
	/// <param name="_slotno">特性発動スロット</param>
	private void StartPoisonEffect(int _damage, int _turn, bool _updatef = false, int _slotno = -1)
	{
		//更新時以外は色を変更（多重エフェクト防止）
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON].FLAG || _updatef)
		{
			// Sprites 1 and 2 take the poison colour on a new poison or on an update, so an update
			// colours them again even while the poison flag is set.
			G_SprList[1].color = NIKU.ColorPoison;
			G_SprList[2].color = NIKU.ColorPoison;

			// 自分のキャラ
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
			{
				// キャラ情報毛色変更をガード
				if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG
						&& !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
						&& !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
						&& !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
						&& !RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG)
					G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.PURPLE);
			}
		}

		// Only a new poison writes the entry; an update leaves the stored turn, damage and slot as
		// they are.
		if (!_updatef)
		{
			// The slot defaults to -1 when the caller gives none, the same value the clear methods
			// store.
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON] = new BatStatsInfo(true, _turn, _damage, _slotno);
		}
	}

	/// <summary>
	/// 毒状態終了
	/// </summary>
	private void ClrPoisonEffect()
	{

		// The colour goes back to the petrify tint if the character is still petrified, else to
		// normal; ClrPetrifiedEffect makes the same choice the other way round.
		if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG)
		{
			G_SprList[1].color = NIKU.ColorPetrify;
			G_SprList[2].color = NIKU.ColorPetrify;
		}
		else
		{
			G_SprList[1].color = NIKU.ColorNormal;
			G_SprList[2].color = NIKU.ColorNormal;
		}

		// Every clear in this class writes the same empty entry: FLAG false, 0 turns, 0 damage,
		// slot -1.
		RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON] = new BatStatsInfo(false, 0,0,-1);

		// Here the common icon clear runs only for the local player's character, while the other
		// ailment clears call it every time.
		if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
		{
			_ClrCommonEffectIcon();
		}
	}

	/// <summary>
	/// 電撃状態エフェクト
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_updatef">更新かどうか</param>
	private void StartElectricEffect(int _turn, bool _updatef = false)
	{
		Debug.Log(this.name+"#StartElectricEffect -in-");
		//new電気エフェクト処理時にエフェクト準備処理込み
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG)//多重エフェクト防止
		{
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))//■■自分のキャラ
			{
					// The gray icon mask is set only when ELECTRIC was not already set, so a
					// repeated shock does not set the mask again.
					G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY);
			}
		}

		if (!_updatef)
		{
			// An update keeps the stored turn count; only a new shock writes it.
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC] = new BatStatsInfo(true, _turn, 0,-1);
		}

		// G_ElectricShakeF keeps a second ElectricShake from starting; it is started by name so
		// that StopElectricShake can stop it by name.
		if (!G_ElectricShakeF)
		{
			G_ElectricShakeF = true;
			StartCoroutine("ElectricShake");
		}
	}

	/// <summary>
	/// 電撃状態終了
	/// </summary>
	private void ClrElectricEffect()
	{

		// Clears only when ELECTRIC is set and its TURN has reached 0 or below; for example, a
		// stored TURN of 2 leaves everything unchanged.
		if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG && RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].TURN <= 0)
		{
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC] = new BatStatsInfo(false, 0,0,-1);

			_ClrCommonEffectIcon();
		}
	}

	/// <summary>
	/// 電撃揺れ動作
	/// </summary>
	public IEnumerator ElectricShake()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The character base swings 5 units right and 5 units left along local x.
		Vector3 _endPos = new Vector3(5.0f,0,0);
		Vector3 _Re_endPos = new Vector3(-5.0f, 0, 0);

		// Each of the four legs lasts KNOCKBACK_FRAME, so one cycle moves 0 to +5 to 0 to -5 to 0.
		float _time = KNOCKBACK_FRAME;

		// The break flag is reset at the start, so an earlier BreakElectricShake does not halt
		// this run at once.
		_ElectricShakeBreak = false;
		var tmpfade = new Fade();

		// The ELECTRIC flag is checked only between full four-leg cycles, so clearing it ends the
		// shake once the current cycle is done.
		while (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC].FLAG)
		{
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable((val) =>
			{
				// While _ElectricShakeBreak is set, the callback stops the current fade instead of
				// moving the character; the loop still depends only on the ELECTRIC flag.
				if (_ElectricShakeBreak)
				{
					tmpfade.StopCurrentFade();
				}
				else
				{
					G_TransChrBase.localPosition = Fade.Lerp(Vector3.zero, _endPos, val, Easing.Linear);
				}
			}, _time, false));
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable((val) =>
			{
				if (_ElectricShakeBreak)
				{
					tmpfade.StopCurrentFade();
				}
				else
				{
					G_TransChrBase.localPosition = Fade.Lerp(_endPos, Vector3.zero, val, Easing.Linear);
				}
			}, _time, false));
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable((val) =>
			{
				if (_ElectricShakeBreak)
				{
					tmpfade.StopCurrentFade();
				}
				else
				{
					G_TransChrBase.localPosition = Fade.Lerp(Vector3.zero, _Re_endPos, val, Easing.Linear);
				}
			}, _time, false));
			yield return StartCoroutine(tmpfade.FloatFade_Stoppable((val) =>
			{
				if (_ElectricShakeBreak)
				{
					tmpfade.StopCurrentFade();
				}
				else
				{
					G_TransChrBase.localPosition = Fade.Lerp(_Re_endPos, Vector3.zero, val, Easing.Linear);
				}
			}, _time, false));
		}

		// The character snaps back to the origin and the guard is released, so a later
		// StartElectricEffect can start a new shake.
		G_TransChrBase.localPosition = Vector3.zero;
		G_ElectricShakeF = false;
	}

	//電撃揺れ止める
	public void StopElectricShake()
	{
		// Stopping by name only stops a coroutine that was started by name, and G_ElectricShakeF
		// is released here so a later shock can start a new shake.
		StopCoroutine("ElectricShake");
		// The character is put back at zero, because the coroutine may have been stopped partway
		// through a leg.
		G_TransChrBase.localPosition = Vector3.zero;
		G_ElectricShakeF = false;
	}
	
	//電撃揺れ止まるかのフラグ止める
	public void BreakElectricShake()
	{
		// Halts the motion through the fade callbacks without ending the coroutine;
		// RestartElectricShake lets the motion go on.
		_ElectricShakeBreak = true;
	}
	//電撃揺れ止めるのもう一回使えるようにする
	public void RestartElectricShake()
	{
		_ElectricShakeBreak = false;
	}

	/// <summary>
	/// 停止状態開始
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_updatef">更新かどうか</param>
	private void StartStopEffect(int _turn, bool _updatef = false)
	{
		// Stop and petrify shut each other out: starting stop clears petrify first, and
		// StartPetrifiedEffect clears stop.
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG || _updatef)
		{
			if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG)
			{
				ClrPetrifiedEffect();
			}

			// The life display takes the character's cached size so that its stop visual fits the
			// character.
			SeqBattle.GetChrLife(G_ObjIndex).SetStopTimeOnOff(true, RingCashManager.GetCharaSize(G_ObjIndex));

			// 自分のキャラ
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
			{
				G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY);

				G_MyChrInfo.SkillCounterChgGrayout(true);
			}

			// Idle animation is switched off here and switched back on by ClrStopEffect.
			ChgChrIdleOFF();
		}

		if (!_updatef)
		{
			// An update keeps the stored turn count; only a new stop writes it.
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP] = new BatStatsInfo(true, _turn, 0,-1);
		}
	}

	/// <summary>
	/// 停止状態終了
	/// </summary>
	private void ClrStopEffect()
	{
		RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP] = new BatStatsInfo(false, 0,0,-1);
		// Passing false with a size of 0 turns the stop visual off on the life display.
		SeqBattle.GetChrLife(G_ObjIndex).SetStopTimeOnOff(false, 0.0f);

		ChgChrIdleON();
		_ClrCommonEffectIcon();
	}

	/// <summary>
	/// スタン状態開始
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_updatef">更新かどうか</param>
	private void StartStunEffect(int _turn, bool _updatef = false)
	{
		// Evasion is checked only when stun is not already active, and an evaded stun returns
		// before any entry is written, even when _updatef is false.
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG)
		{

			if (SeqBattle.Instance._IsStunEvaded(G_ObjIndex))
			{
				isStunEvaded = true;
				return;
			}

			// The stun grayout on the life display is turned on only for a new stun that was not
			// evaded.
			SeqBattle.GetChrLife(G_ObjIndex).SetStunGrayoutOnOff(true);
			//淡くする所


			// 自分のキャラ
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
			{
				G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY);

				G_MyChrInfo.SkillCounterChgGrayout(true);
			}
		}

		if (!_updatef)
		{
			// An update keeps the stored turn count; only a new stun writes it.
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN] = new BatStatsInfo(true, _turn, 0,-1);
		}
	}

	/// <summary>
	/// Set by StartStunEffect when the stun is evaded, and reset by ClearStunEvadedFlag or
	/// PlayStunEvadedEffectIfNeeded.
	/// </summary>
	public bool isStunEvaded
	{
		get; private set;
	}
	/// <summary>
	/// True for the whole of PlayStunEvadedAnimation, from its start to its last step.
	/// </summary>
	public bool inStunEvadedAnimation
    {
		get; private set;
    }
	
	public void ClearStunEvadedFlag()
    {
		isStunEvaded = false;
		inStunEvadedAnimation = false;
	}

	/// <summary>
	/// The flag is reset even when the character is not alive, so a pending evasion is not played
	/// later.
	/// </summary>
	public void PlayStunEvadedEffectIfNeeded()
    {
		if (isStunEvaded && chrStatus.chkAliveChara())
		{
			StartCoroutine(PlayStunEvadedAnimation());
		}
		isStunEvaded = false;
    }

	IEnumerator PlayStunEvadedAnimation()
	{
		chrLife.HideDamageAnime();

		inStunEvadedAnimation = true;
        // NOCONF_FLAG stays set for the whole animation and is cleared at its last step.
        chrStatus.setStatusFlag(NIKU_ENUMS.STATUS_FLAGS.NOCONF_FLAG);

		yield return this.WaitForFixedSeconds(1.0f);
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_163);

		// The timing is 1.0 seconds, then the first sound, then KNOCKBACK_FRAME seconds, then the
		// hop.
		yield return this.WaitForFixedSeconds(KNOCKBACK_FRAME);
		//ちょっと上に浮く
		ChgChrIdleOFF();
		// Start and end are both nowpos2, so the character hops in place.
		SetCommonJump(chrStatus.nowpos2, chrStatus.nowpos2, 50f, 4f);
		ClrBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, false);

		// The evasion effect script may be unset, so it only starts when present.
		if (G_StunEvasionEffectScript != null)
		{
			G_StunEvasionEffectScript.EffectStart();
		}
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_114);

		//ハート割れて、ハート落下演出
		RingStatus.Instance.ChrList[G_ObjIndex].SetStunEvade(G_ObjIndex);

		// Waits for WaitForConfReady before the last 0.5 second pause and the cleanup.
		yield return StartCoroutine(WaitForConfReady());

		yield return this.WaitForFixedSeconds(0.5f);
		ChgChrIdleON();
		inStunEvadedAnimation = false;
		chrStatus.clrStatusFlag(NIKU_ENUMS.STATUS_FLAGS.NOCONF_FLAG);
	}

	/// <summary>
	/// スタン状態終了
	/// </summary>
	private void ClrStunEffect()
	{
		// Clearing a stun resets its entry and the common icon only; the stun grayout is not
		// turned off here.
		RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN] = new BatStatsInfo(false, 0,0,-1);

		_ClrCommonEffectIcon();
	}

	/// <summary>
	/// 石化状態開始
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_updatef">更新かどうか</param>
	private void StartPetrifiedEffect(int _turn, bool _updatef = false)
	{
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG)
		{

			// The petrify tint is applied only for a new petrify, before any stop effect is
			// cleared.
			G_SprList[1].color = NIKU.ColorPetrify;
			G_SprList[2].color = NIKU.ColorPetrify;

			if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG)
			{
				ClrStopEffect();
			}

			// The life display gets the character's cached size, as with the stop visual.
			SeqBattle.GetChrLife(G_ObjIndex).SetPetrifiedOnOff(true, RingCashManager.GetCharaSize(G_ObjIndex));

			// 自分のキャラ
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
			{
				G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY);

				G_MyChrInfo.SkillCounterChgGrayout(true);
			}

			ChgChrIdleOFF();
		}

		// An update keeps the stored turn count; only a new petrify writes it.
		if (!_updatef)
		{
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED] = new BatStatsInfo(true, _turn, 0,-1);
		}
	}

	/// <summary>
	/// 石化状態終了
	/// </summary>
	private void ClrPetrifiedEffect()
	{
		RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED] = new BatStatsInfo(false, 0,0,-1);

		// The poison tint comes back if the character is still poisoned, otherwise the normal
		// colour.
		if (RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON].FLAG)
		{
			G_SprList[1].color = NIKU.ColorPoison;
			G_SprList[2].color = NIKU.ColorPoison;
		}
		else
		{
			G_SprList[1].color = NIKU.ColorNormal;
			G_SprList[2].color = NIKU.ColorNormal;
		}
		// Passing false with a size of 0 turns the petrify visual off, and idle animation resumes.
		SeqBattle.GetChrLife(G_ObjIndex).SetPetrifiedOnOff(false, 0.0f);

		ChgChrIdleON();

		_ClrCommonEffectIcon();
	}

	/// <summary>
	/// デバフ回復状態をオン
	/// </summary>
	public IEnumerator RecoveryStatusEffectOn(bool _textFlag = true)
	{
	   //虚偽されるので必要
	   yield return YieldInstructionCache.WaitForFixedUpdate;
		// The ailments are cleared first, then the recovery effect object is shown.
		RecoveryStatusEffect();

		G_RecoverEffect.SetActive(true);

		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_114);

		GameObject _obj = null;
		// The text is optional; with _textFlag false the coroutine still waits the full 1.5
		// seconds.
		if (_textFlag)
		{
			_obj = SeqBattle.ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.RECOVERY_STATUS);
		}

		yield return this.WaitForFixedSeconds(1.5f);
		if (_textFlag)
		{
			TextEffectOff(_obj);
		}
	}

	/// <summary>
	/// デバフ回復状態エフェクト
	/// </summary>
	private void RecoveryStatusEffect()
	{
        // Stat debuffs and debuff icon flags are reset first, then every ailment effect.
        ClearBadStatusDeBuff();


		ClrBatStatusEffectAll();
	}

    /// <summary>
    /// デバフの状態異常やステータスダウンをクリアする
    /// </summary>
    public void ClearBadStatusDeBuff()
    {
        var state = SeqBattle.GetChrStatus(G_ObjIndex);

        // Resets the debuffs stored in the character's battle status, not just what is shown.
        state.ResetAllStatusDebuff();

		ClrDebuffIcnFlagAll();
		// The icon refresh runs as its own coroutine after the debuff flags are cleared.
		StartCoroutine(ClrStatusIconEffect());
	}

	/// <summary>
	/// 凍結状態エフェクト
	/// </summary>
	/// <param name="_turn">ターン数</param>
	/// <param name="_updatef">更新かどうか</param>
	private void StartFreezeEffect(int _turn, bool _updatef = false, bool _forceF = false)
	{
		// _forceF applies the visuals again even when already frozen, while _updatef only decides
		// whether the entry is rewritten.
		if (!RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG || _forceF)
		{
			// 自分のキャラ
			if (SeqBattle.ChkMyClientPlayer(G_ObjIndex))
			{
				G_MyChrInfo.SetIconMask(ChrInfo.IconMaskNames.GRAY);

				G_MyChrInfo.SkillCounterChgGrayout(true);
			}

			ChgChrIdleOFF();
		}

		if (!_updatef)
		{
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE] = new BatStatsInfo(true, _turn, 0,-1);
		}
	}

	/// <summary>
	/// 凍結状態エフェクト
	/// </summary>
	/// <param name="_turn">ターン数</param>
	private void StartFreezeNonEffect(int _turn)
	{
		// Records a frozen state with no mask, grayout or idle change.
		RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE] = new BatStatsInfo(true, _turn, 0, -1);
	}

	/// <summary>
	/// 凍結状態終了
	/// </summary>
	private void ClrFreezeEffect()
	{
		// Does nothing unless FREEZE is set, so a second call has no effect.
		if(RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG)
		{
			RingStatus.Instance.ChrList[G_ObjIndex].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE] = new BatStatsInfo(false, 0, 0, -1);
			// Index 5 of G_StatusIconEffects is the freeze icon object, which receives the
			// AnimationMelt message.
			const int FREEZE_ICONINDEX = 5;
			G_StatusIconEffects[FREEZE_ICONINDEX].SendMessage("AnimationMelt");


			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);	// 次ターンからイコン再開

			ChgChrIdleON();

			// Idle animation resumes and the common icon is cleared only when a freeze was
			// actually active.
			_ClrCommonEffectIcon();
		}
	}
}
