/*
 * Drives the shared presentation and bookkeeping for special skills in battle. The hit-effect
 * methods look up the attacker's and receiver's break state, their ukemi and killer state, and
 * then queue effects on HitEffectManager in a fixed order. The prefab getters choose a
 * single-skill or tag-skill folder and key from G_SkillTagFlag, try the battle memory cache, then
 * Resources, and finally fall back to a blank prefab. The status setters, the face-copy chain, the
 * area damage and fan hit tests all read and write the per-slot ChrStatus entries in
 * G_Ring.ChrList and the matching G_ChrBall views.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	#region SPフレームワーク共通
	/// <summary>
	/// Queues the ukemi, killer and main hit effects for one skill hit at _pos. An id of -1 on
	/// either side returns before G_Ring.ChrList is indexed. On a weak hit, CallWeakPointHitEffect
	/// always runs, even when a killer effect was queued. On a normal hit, a killer effect replaces
	/// the SP or piercing effect.
	/// </summary>
	private void _SetSkillHitEffect(int _atkid, int _recid, Vector2 _pos, float _wait, bool _peneFlag, bool _weakFlag, ChrStatus _chrSts, float scaleX = 1.0f, float scaleY = 1.0f, bool _isIgnoreUkemi = false)
	{
		if (_atkid == -1 || _recid == -1)
		{
			return;
		}
		bool _atkidBreak = G_Ring.ChrList[_atkid].isBreakOn;
		bool _recidBreak = G_Ring.ChrList[_recid].isBreakOn;
		//軽減BREAKなどで受け身演出が表示されなくなる場合の考慮
		bool _flgStop = G_Ring.ChrList[_atkid].chkStatusFlag((ulong)RingStatus.BIT.IS_STOP_ABILITY);

		// Because of the short-circuit, _isUkemi is never called when _isIgnoreUkemi is set.
		bool tmp_ukemi = !_isIgnoreUkemi && _isUkemi(_atkid, _recid);
		bool _IsActiveAnyKiller = RingCashManager.IsActiveAnyKiller(_atkid, _recid, _atkidBreak, _recidBreak);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(_atkid, _recid, 0.5f);
		float Angle;
		if (_weakFlag)
		{
			if (tmp_ukemi && !_flgStop)
			{
				// The ukemi mark sits 30 units below the hit point, with a fixed 0.5 wait. Here it
				// is also suppressed while the attacker has IS_STOP_ABILITY; the other hit-effect
				// methods in this class do not check that flag.
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.UKEMI, _pos.x, _pos.y - 30, 0.5f, 0.0f, 0.0f, scaleX, scaleY);
			}
			if (_IsActiveAnyKiller)
			{
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _pos.x, _pos.y, 0.5f, 0.0f, 0.0f, scaleX, scaleY);
			}

			Angle = 0;
			if (_chrSts != null)
			{
				Angle = (float)(_chrSts.getMoveDir() - 90);
			}

			CallWeakPointHitEffect(_atkid, _recid, _pos.x, _pos.y, _wait, 0, 0.0f, scaleX, scaleY);
		}
		else
		{
			if (tmp_ukemi && !_flgStop)
			{
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.UKEMI, _pos.x, _pos.y - 30, 0.5f, 0.0f, 0.0f, scaleX, scaleY);
			}
			if (_IsActiveAnyKiller)
			{
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _pos.x, _pos.y, 0.5f, 0.0f, 0.0f, scaleX, scaleY);
			}
			else if (!_peneFlag)
			{
				// A plain non-piercing hit uses the SP effect with no rotation and the caller's
				// _wait.
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, _pos.x, _pos.y, _wait, 0.0f, 0.0f, scaleX, scaleY);
			}
			else
			{
				// The piercing effect is rotated to the character's move direction minus 90. It
				// stays at 0 when no ChrStatus is given.
				Angle = 0f;
				if (_chrSts != null)
				{
					Angle = (float)(_chrSts.getMoveDir() - 90);
				}

				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, _pos.x, _pos.y, _wait, Angle, 0.0f, scaleX, scaleY);
			}
		}
	}

	/// <summary>
	/// Shows a weak-point hit whose rotation follows the line from the character position to the
	/// weak point. The ukemi and killer marks are placed at _efecpos, while the weak effect itself
	/// goes to _weakpos.
	/// </summary>
	private void _SetSkillEffectWeak(int _atkid, int _recid, Vector2 _chrpos, Vector2 _efecpos, Vector2 _weakpos, float _wait)
	{
		bool _atkidBreak = G_Ring.ChrList[_atkid].isBreakOn;
		bool _recidBreak = G_Ring.ChrList[_recid].isBreakOn;
		bool tmp_ukemi = _isUkemi(_atkid, _recid);
		bool _IsActiveAnyKiller = RingCashManager.IsActiveAnyKiller(_atkid, _recid, _atkidBreak, _recidBreak);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(_atkid, _recid, 0.5f);
		if (tmp_ukemi)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.UKEMI, _efecpos.x, _efecpos.y - 30, 0.5f, 0.0f, 0.0f);
		}

		if (_IsActiveAnyKiller)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _efecpos.x, _efecpos.y, 0.5f, 0.0f, 0.0f);
		}
		float Angle = (float)NikuMath.GetPoint2Ang(_chrpos, _weakpos);


		// 回転角度を0から360度の間になおす
		Angle = (Angle - 90) % SD_ROT_RETURNJUMP;
		if (Angle < 0)
		{
			Angle += SD_ROT_RETURNJUMP;
		}
		CallWeakPointHitEffect(_atkid, _recid, _weakpos.x, _weakpos.y, _wait, Angle, 0.0f);
	}

	/// <summary>
	/// 物体ヒットの演出を表示する直接的な指示発行関数
	/// </summary>
	/// <param name="_atkid">攻撃側のキャラクタインデックス</param>
	/// <param name="_recid">被ダメ側のキャラクタインデックス</param>
	/// <param name="_efecpos">エフェクトを表示させる位置</param>
	/// <param name="_wait">ダメージ数値を表示させるまで待機させる時間</param>
	/// <param name="_peneflg">貫通効果を使用したかのフラグ</param>
	/// <param name="_weakflg">弱点ヒットを出すフラグ</param>
	/// <param name="_tmprot">"弱点補正済み"オブジェクト角度</param>
	/// <param name="_weakpos">"弱点補正済み"オブジェクト位置</param>
	private void _SetSkillObjectHitEffect(int _atkid, int _recid, Vector2 _efecpos, float _wait, bool _peneflg, bool _weakflg, float _tmprot, Vector2 _weakpos)
	{
		bool _atkidBreak = G_Ring.ChrList[_atkid].isBreakOn;
		bool _recidBreak = G_Ring.ChrList[_recid].isBreakOn;
		bool tmp_ukemi = _isUkemi(_atkid, _recid);
		bool _IsActiveAnyKiller = RingCashManager.IsActiveAnyKiller(_atkid, _recid, _atkidBreak, _recidBreak);
		HitEffectHelper.ShowReductionHitEffectIfNeeded(_atkid, _recid, 0.5f);
		if (tmp_ukemi)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.UKEMI, _efecpos.x, _efecpos.y - 30, 0.5f, 0.0f, 0.0f);
		}

		if (_IsActiveAnyKiller)
		{
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER, _efecpos.x, _efecpos.y, 0.5f, 0.0f, 0.0f);
		}

		if (_weakflg)
		{
			// 回転角度を0から360度の間になおす
			_tmprot = (_tmprot - 90) % SD_ROT_RETURNJUMP;
			if (_tmprot < 0)
			{
				_tmprot += SD_ROT_RETURNJUMP;
			}

			CallWeakPointHitEffect(_atkid, _recid, _weakpos.x, _weakpos.y, _wait, _tmprot, 0.0f);
		}
		else if (_peneflg)
		{
			// 回転角度を0から360度の間になおす
			_tmprot = (_tmprot - 90) % SD_ROT_RETURNJUMP;
			if (_tmprot < 0)
			{
				_tmprot += SD_ROT_RETURNJUMP;
			}
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_02, _efecpos.x, _efecpos.y, _wait, _tmprot, 0.0f);
		}
		else
		{
			// A non-weak, non-piercing object hit shows the SP effect unrotated.
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, _efecpos.x, _efecpos.y, _wait, 0.0f, 0.0f);
		}
	}

	// スキル専用エフェクト情報を取得する(キャラクタ毎に呼び出す為各キャラクタが使用するスキル取得はコレ通します)
	private GameObject _GetSkillEffect()
	{
		GameObject tmp_Effect = null;
		if (!G_SkillTagFlag)
		{//シングル
			if (StageDataManager.Instance.SpecialEffectObj != null)
			{
				tmp_Effect = StageDataManager.Instance.SpecialEffectObj;
			}
		}
		else
		{// タッグ
			if (StageDataManager.Instance.TagSpecialEffectObj != null)
			{
				tmp_Effect = StageDataManager.Instance.TagSpecialEffectObj;
			}
		}

		return tmp_Effect;
	}
	/// <summary>
	/// Same single/tag selection as _GetSkillEffect, but for the onomatopoeia object.
	/// </summary>
	public GameObject GetSkillOnomatopoeia()
	{
		GameObject tmp_Effect = null;
		if (!G_SkillTagFlag)
		{//シングル
			if (StageDataManager.Instance.SpecialOnomatopoeiaObj != null)
			{
				tmp_Effect = StageDataManager.Instance.SpecialOnomatopoeiaObj;
			}
		}
		else
		{// タッグ
			if (StageDataManager.Instance.TagSpecialOnomatopoeiaObj != null)
			{
				tmp_Effect = StageDataManager.Instance.TagSpecialOnomatopoeiaObj;
			}
		}
		return tmp_Effect;
	}

	/// <summary>
	/// Only x and y of _corPos are used; z is dropped.
	/// </summary>
	private void _StartSkillOnomatopoeia(int _slotNo, Vector3 _corPos, bool _fixflg = false, float _onoScaleX = 1.0f, float _onoScaleY = 1.0f)
	{
		_StartSkillOnomatopoeia(_slotNo, _corPos.x, _corPos.y, _fixflg, _onoScaleX, _onoScaleY);
	}
	/// <summary>
	/// Places the onomatopoeia relative to the character in slot _slotNo. Without _fixflg, the
	/// correction is subtracted when the position is at or past a threshold (x &gt;= 0, y &gt;= 85)
	/// and added otherwise. For example, a character at (120, 40) with correction (20, 10) gives
	/// (100, 50). With _fixflg, the correction is always added.
	/// </summary>
	private void _StartSkillOnomatopoeia(int _slotNo, float _corX = 0.0f, float _corY = 0.0f, bool _fixflg = false, float _onoScaleX = 1.0f, float _onoScaleY = 1.0f)
	{
		float tmp_cPosX = 0.0f;
		float tmp_cPosY = 0.0f;

		if (!_fixflg)
		{
			if (G_Ring.ChrList[_slotNo].nowpos.x >= 0f) { tmp_cPosX = G_Ring.ChrList[_slotNo].nowpos.x - _corX; }
			else { tmp_cPosX = G_Ring.ChrList[_slotNo].nowpos.x + _corX; }
			if (G_Ring.ChrList[_slotNo].nowpos.y >= 85f) { tmp_cPosY = G_Ring.ChrList[_slotNo].nowpos.y - _corY; }
			else { tmp_cPosY = G_Ring.ChrList[_slotNo].nowpos.y + _corY; }
		}
		else
		{
			tmp_cPosX = G_Ring.ChrList[_slotNo].nowpos.x + _corX;
			tmp_cPosY = G_Ring.ChrList[_slotNo].nowpos.y + _corY;
		}
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S, tmp_cPosX, tmp_cPosY, 1.0f, 0.0f, 0.0f, _onoScaleX, _onoScaleY);
	}

	// 演出オノマト用の座標を指定できる
	// PassiveSkillで演出が再生したい場合はここを使う
	private void _StartSkillOnomatopoeiaPosAssign(Vector2 pos, float _corX = 0.0f, float _corY = 0.0f, float _onoScaleX = 1.0f, float _onoScaleY = 1.0f)
	{
		_StartSkillOnomatopoeiaPosAssign(pos.x, pos.y, _corX, _corY, _onoScaleX, _onoScaleY);
	}

	/// <summary>
	/// Uses the same threshold rule as _StartSkillOnomatopoeia, but on a caller-given point instead
	/// of a character slot. For example, (-50, 100) with correction (10, 10) gives (-40, 90).
	/// </summary>
	private void _StartSkillOnomatopoeiaPosAssign(float _x, float _y, float _corX = 0.0f, float _corY = 0.0f, float _onoScaleX = 1.0f, float _onoScaleY = 1.0f)
	{
		float tmp_cPosX = 0.0f;
		float tmp_cPosY = 0.0f;

		if (_x >= 0.0f)
		{
			tmp_cPosX = _x - _corX;
		}
		else
		{
			tmp_cPosX = _x + _corX;
		}

		if (_y >= 85.0f)
		{
			tmp_cPosY = _y - _corY;
		}
		else
		{
			tmp_cPosY = _y + _corY;
		}

		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S, tmp_cPosX, tmp_cPosY, 1.0f, 0.0f, 0.0f, _onoScaleX, _onoScaleY);
	}

	/// <summary>
	/// The int hit count for the current mode is converted to shielded_int on return.
	/// </summary>
	private shielded_int _GetSkillHitNum()
	{
		if (!G_SkillTagFlag)
		{//シングル
			return (int)_GetSingleSkillHitNum();
		}
		else
		{// タッグ
			return (int)_GetTagSkillHitNum();
		}
	}

	/// <summary>
	/// Builds the key from the skill type, plus a main-sub pair in tag mode. For example, type 12
	/// with _effectNum 1 gives "12_1", and main 3, sub 5, number 2 gives "3-5_2". The key is looked
	/// up first in the battle memory cache, then under the mode's Resources folder.
	/// </summary>
	public GameObject _GetSpEffectPrefab(int _effectNum = 1)
	{
		string tmp_loadText = string.Empty;
		string updatedKey = string.Empty;
		if (!G_SkillTagFlag)
		{//シングル時
			tmp_loadText = "102_SpecialEffectPrefabs/";
			updatedKey = string.Format("{0}_{1}", (int)G_SkillType1, _effectNum);
		}
		else
		{// タッグ時
			tmp_loadText = "103_TagSpecialEffectPrefabs/";
			updatedKey = string.Format("{0}-{1}_{2}", (int)G_SkillType2.GetMainType(), (int)G_SkillType2.GetSubType(), _effectNum);
		}
		GameObject tmpSpEffectPrefab = UnityAssetBundleLoader.instance.GetBattlePrefabFromMemoryCache(updatedKey);
			if (tmpSpEffectPrefab == null)
			{
			tmpSpEffectPrefab = Resources.Load(tmp_loadText + updatedKey) as GameObject;
			}
		// If neither source has the prefab, the CommonEffect/blank prefab is returned and an error
		// is logged. Callers therefore get a non-null object as long as blank itself loads.
		if (tmpSpEffectPrefab == null)
		{
			tmpSpEffectPrefab = Resources.Load("CommonEffect/blank") as GameObject;
			Debug.LogError("なかったYO");
		}

		return tmpSpEffectPrefab;
	}

	[System.Obsolete("基本方針は_DispSpChrEffectDefaultを。色々設定したいなら各自で設定")]
	public void AnotherEffectsDispOnOff(bool _b, List<int> _ids,bool _CoopIconDispFlag = false,bool _nikuCurtainF = false)
	{
		//ここにOn/Offさせたいスキルを追加
		foreach (int ii in _ids)
		{
			{	//バフ状態オーラ　デバフ状態オーラ　回復状態　不屈状態演出
				G_ChrBall[ii].SetStatusEffectBaseDisp(_b);

				//コマンド選択時のみ表示演出
				G_ChrBall[ii].SetBatStatusEffectBaseDisp(_b,true);

				//アイコン演出
				G_ChrBall[ii].SetStatusIconEffectBaseDisp(_b);
			}

			// Outside PvP, the co-op icon is toggled only in multiplayer, for player characters,
			// and only when _CoopIconDispFlag is set. In PvP it is toggled only for this client's
			// own player.
			if(isNotPvpMode)
			{
				if(K_IsMultiplayerMode && ChkCharaPlayer(ii) && _CoopIconDispFlag)
				{
						G_ChrLife[ii].MultiIconDisp(_b);
				}
			}
			else
			{
				if(_CoopIconDispFlag && ChkMyClientPlayer(ii))
				{
					G_ChrLife[ii].MultiIconDisp(_b);
				}
			}


			//お肉カーテン
			if (_nikuCurtainF && G_Ring.ChrList[ii].ChkArmor() == true)
			{
				DispArmorEffect(ii,_b);
			}
			if (G_Ring.ChrList[ii].ChkEvasionLimit() == true)
			{
				DispEvasionEffect(ii,_b);
			}
			if (_nikuCurtainF && G_Ring.ChrList[ii].isStopAbility)
			{
				DispStopAbilityEffect(ii,_b);
			}
			if (G_Ring.ChrList[ii].ChkInitialAttackBuffLimit() == true)
			{
				DispInitialAttackBuffEffect(ii,_b);
			}
			if (StageDataManager.Instance.CheckAbilityCounterWithFixedDisplay(G_Ring.ChrList[ii]))
			{
				DispCounterAbilityEffect(ii,_b);
			}
			//SP攻撃演出キラキラ
			if (GetBattleMode() == SessionMode.PVP)
			{
				G_ChrBall[ii].SetSpKkdAuraEffect(_b);
			}
		}
	}

	/// <summary>
	/// Loads CommonEffect/_effectName directly from Resources, with no cache lookup. A missing name
	/// falls back to the blank prefab and logs the name.
	/// </summary>
	public GameObject _GetSpCommonEffectPrefab(string _effectName)
	{
		string tmp_loadText = "CommonEffect/";

		GameObject tmpSpEffectPrefab = Resources.Load(tmp_loadText + _effectName) as GameObject;
		if (tmpSpEffectPrefab == null)
		{
			tmpSpEffectPrefab = Resources.Load("CommonEffect/blank") as GameObject;
			Debug.LogError(_effectName + "というものはなかった");
		}
		return tmpSpEffectPrefab;
	}

	public GameObject _GetSpOtherEffectPrefabByNameOnly(string _effectName)
	{
		// The effect number comes from the current skill user's special data in single mode, or
		// from its tag special data in tag mode. The "1" default is always overwritten before use.
		ChrStatus _MainSts = GetChrStatus(G_SklUseID);

		string _effectNum = "1";
		if (!G_SkillTagFlag)
		{//シングル時
			_effectNum = _MainSts.specialData.effectName;
		}
		else
		{//タッグ時
			_effectNum = _MainSts.tagSpecialData.effectName;
		}
		return _GetSpOtherEffectPrefab(_effectName,_effectNum);
	}

	/// <summary>
	/// Same lookup chain as _GetSpEffectPrefab, but in the Other folders and with _subName appended
	/// to the key. For example, type 12, number "1" and sub name "aura" give "12_1_aura".
	/// </summary>
	public GameObject _GetSpOtherEffectPrefab(string _subName, string _effectNum = "1")
	{
		string tmp_loadText = string.Empty;
		string updatedKey = string.Empty;
		if (!G_SkillTagFlag)
		{//シングル時
			tmp_loadText = "102_SpecialEffectPrefabsOther/";
			updatedKey = string.Format("{0}_{1}_{2}", (int)G_SkillType1, _effectNum, _subName);
		}
		else
		{// タッグ時
			tmp_loadText = "103_TagSpecialEffectPrefabsOther/";
			updatedKey = string.Format("{0}-{1}_{2}_{3}", (int)G_SkillType2.GetMainType(), (int)G_SkillType2.GetSubType(), _effectNum, _subName);
		}

		GameObject tmpSpEffectPrefab = UnityAssetBundleLoader.instance.GetBattlePrefabFromMemoryCache(updatedKey);
			if (tmpSpEffectPrefab == null)
			{
			tmpSpEffectPrefab = Resources.Load(tmp_loadText + updatedKey) as GameObject;
			}
		if (tmpSpEffectPrefab == null)
		{
			tmpSpEffectPrefab = Resources.Load("CommonEffect/blank") as GameObject;
			Debug.LogError("なかったYO");
		}

		return tmpSpEffectPrefab;
	}

	/// <summary>
	/// Waits for any mob sequence to finish, then starts the commentator if the hits call for it.
	/// The trailing pause is 0.5 s after a mob sequence and 1.0 s without one.
	/// </summary>
	private IEnumerator spMobAnaStart(int _dmage_sum)
	{
		// Waits one fixed update before asking RingMob to start.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// StartMobIN reports whether a mob sequence actually began. Only then is FinishedChk
		// polled once per fixed update for the current phase id.
		bool tmpmob_use = RingMob.Instance.StartMobIN(_dmage_sum, G_Ring.G_PhaseID);
		if (tmpmob_use)
		{
			while (!RingMob.Instance.FinishedChk(G_Ring.G_PhaseID))
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}

		// Runs in both branches, after any mob sequence has finished.
		ChkStartNakano();
		if (tmpmob_use)
		{
			yield return this.WaitForFixedSeconds(0.5f);
		}
		else
		{
			yield return this.WaitForFixedSeconds(1.0f);
		}
	}


	// 属性補正強化処理
	public void _SetAttrCoefUpStatus(int targetCharId, int attrCoefUpTurn, float attrCoefUp)
	{
		G_Ring.ChrList[targetCharId].buff_attrcoef_count = attrCoefUpTurn;
		G_Ring.ChrList[targetCharId].SetBuffAttrCoefCoef(attrCoefUp);
		StartCoroutine(G_ChrBall[targetCharId].AttrCoefUpEffectOn(RingCashManager.GetCharaSize(targetCharId)));
	}


	// 攻撃ダウンステータスをセットする処理
	public void _SetPowerDownStatus(int targetCharId, int powerDownTurn, float powerCoef)
	{
		G_Ring.ChrList[targetCharId].debuff_power_count = powerDownTurn;
		G_Ring.ChrList[targetCharId].SetDebuffPowerCoef(powerCoef);
		StartCoroutine(G_ChrBall[targetCharId].PowerDownEffectOn(true,RingCashManager.GetCharaSize(targetCharId)));

	}

	// 素早さダウンステータスをセットする処理
	public void _SetSpeedDownStatus(int targetCharId, int speedDownTurn, float speedCoef = 0.1f)
	{
		G_Ring.ChrList[targetCharId].debuff_speed_count = speedDownTurn;
		G_Ring.ChrList[targetCharId].SetDebuffSpeedCoef(speedCoef);
		StartCoroutine(G_ChrBall[targetCharId].SpeedDownEffectOn(true, true ,true,false,RingCashManager.GetCharaSize(targetCharId)));
	}

	/// <summary>
	/// 攻撃力強化ステータスを設定する
	/// </summary>
	/// <param name="targetCharId">強化が設定されるキャラクタのID</param>
	/// <param name="powerUpTurn">強化期間(ターン数)</param>
	/// <param name="powerCoef">強化値(係数相当のfloat)</param>
	public void SetPowerUpStatus(int targetCharId, int powerUpTurn, float powerCoef)
	{
		G_Ring.ChrList[targetCharId].buff_power_sp_count = powerUpTurn;
		G_Ring.ChrList[targetCharId].buff_power_sp_coef = powerCoef;
		StartCoroutine(G_ChrBall[targetCharId].PowerUpEffectOn(ChrBall.IcnStsType.SP_ATK_UP, RingCashManager.GetCharaSize(targetCharId)));
	}

	/// <summary>
	/// 防御力強化ステータスを設定する
	/// </summary>
	/// <param name="targetCharId">強化が設定されるキャラクタのID</param>
	/// <param name="powerUpTurn">強化期間(ターン数)</param>
	/// <param name="powerCoef">強化値(係数相当のfloat)</param>
	public void SetDefenceUpStatus(int targetCharId, int powerUpTurn, float powerCoef)
	{
		G_Ring.ChrList[targetCharId].buff_defence_sp_count = powerUpTurn;
		G_Ring.ChrList[targetCharId].buff_defence_sp_coef = powerCoef;
		StartCoroutine(G_ChrBall[targetCharId].DefenceUpEffectOn(ChrBall.IcnStsType.SP_DEF_UP, RingCashManager.GetCharaSize(targetCharId)));
	}

	/// <summary>
	/// Routes the skill's status change type, turn count and coefficient to the matching setter for
	/// one target.
	/// </summary>
	public void SetStatusChange(SpAttackVar1vsBase _sklInfo, int _targetCharaId)
	{
		switch (_sklInfo.StatusChangeType)
		{
			case NIKU_ENUMS.SpStatusChangeType.PowerUp:
				SetPowerUpStatus(_targetCharaId, _sklInfo.StatusChangeTurn, _sklInfo.StatusChangeCoef);
				break;
			case NIKU_ENUMS.SpStatusChangeType.SpeedUp:
				break;
			case NIKU_ENUMS.SpStatusChangeType.PowerDown:
				_SetPowerDownStatus(_targetCharaId, _sklInfo.StatusChangeTurn, _sklInfo.StatusChangeCoef);
				break;
			case NIKU_ENUMS.SpStatusChangeType.SpeedDown:
				_SetSpeedDownStatus(_targetCharaId, _sklInfo.StatusChangeTurn, _sklInfo.StatusChangeCoef);
				break;
			case NIKU_ENUMS.SpStatusChangeType.AdvantageAttributeUp:
				_SetAttrCoefUpStatus(_targetCharaId, _sklInfo.StatusChangeTurn, _sklInfo.StatusChangeCoef);
				break;
			case NIKU_ENUMS.SpStatusChangeType.DefenceUp:
				SetDefenceUpStatus(_targetCharaId, _sklInfo.StatusChangeTurn, _sklInfo.StatusChangeCoef);
				break;
		}
	}

		/// <summary>
		/// Stores the copied face data first, so the FaceSwapExec chain started next sees it when
		/// it refreshes the display and parameters.
		/// </summary>
		public void _SetFacecopyInfo(int targetChrId, int heroId, int sdCharacterId)
		{
			ChrStatus chrStatus = this.G_Ring.ChrList[targetChrId];
			chrStatus.SetFaceCopyInfo(heroId, sdCharacterId);
			StartCoroutine(this.FaceSwapExec(targetChrId));
		}

		/// <summary>
		/// Returns true, clears the copied face and plays the swap only when facecopyHeroId is
		/// non-zero. A character with no copied face is left untouched and false is returned.
		/// </summary>
		public bool _ClearFacecopyIfNeeded(int targetChrId)
		{
			bool ret = false;
			ChrStatus chrStatus = this.G_Ring.ChrList[targetChrId];
			if (chrStatus.facecopyHeroId != 0)
			{
				ret = true;
				chrStatus.ClearFaceCopyHeroId();
				StartCoroutine(this.FaceSwapExec(targetChrId));
			}
			return ret;
		}

		/// <summary>
		/// The animation coroutine is started but not awaited. After one fixed update the data
		/// refresh runs while the animation is still playing.
		/// </summary>
		private IEnumerator FaceSwapExec(int targetChrId)
		{
			StartCoroutine(this.FaceSwapAnimation(targetChrId));
			yield return YieldInstructionCache.WaitForFixedUpdate;
			StartFacecopyDataUpdate(targetChrId);
		}

		/// <summary>
		/// Detaches the curtain, evasion and related attached objects first. It then plays the
		/// vanish effect forward, redraws the character once the forward pass ends, and plays it in
		/// reverse. The effect is destroyed one fixed update after the reverse pass ends.
		/// </summary>
		private IEnumerator FaceSwapAnimation(int targetChrId)
		{
			ChrStatus chrStatus = global::RingStatus.Instance.ChrList[targetChrId];
			chrStatus.chrBall.ClearNikuNoCutainObject();
			chrStatus.chrBall.ClearGoukanoKusodikaraObject();
			chrStatus.chrBall.ClearEvasionObject();
			var effect = new SpSkillEffect<CommonAcceleration>(chrStatus.chrBall.G_TransChara.gameObject, SpSkillEffectPrefabType.Common, "FacecopyVanish");
			effect.script.Setup(chrStatus);
			effect.SetActive(true);
			effect.script.AnimateForward();
			while (effect.script.isAnimationRunning)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			chrStatus.chrBall._UpdateChrDisp();
			// Setup is called again after the redraw so the reverse pass uses the updated
			// character state.
			effect.script.Setup(chrStatus);
			effect.script.AnimateReverse();
			while (effect.script.isAnimationRunning)
			{
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
			effect.Destroy();
		}

		/// <summary>
		/// Rebuilds everything that depends on the character's current face. The combo icon and
		/// combo assets come first, then skill effect and onomatopoeia prefab loads (started as
		/// coroutines, not awaited), and finally character parameters and cached data.
		/// </summary>
		public void StartFacecopyDataUpdate(int targetChrId)
		{
			ChrStatus chrStatus = G_Ring.ChrList[targetChrId];
			chrStatus.chrLife.FriendComboIconInitialize();
			stageDataManager.UpdateComboAssetPrefab(targetChrId);
			StartCoroutine(StageDataManager.Instance.GetSkillEffectPrefab(targetChrId));
			StartCoroutine(StageDataManager.Instance.GetSkillOnomatopoeiaPrefab(targetChrId));
			global::RingStatus.Instance._setCharaParameter(targetChrId,false);
			RingCashManager.SetupCashDataChr(targetChrId);
		}

		/// <summary>
		/// 顔コピー状態終了時に行うエフェクト類のリソース読み込みを行います。
		/// こちらは、中断コンティニューの途中でしか使わないため、関数型にしています。
		/// </summary>
		public IEnumerator StartFacecopyEffectLoad()
		{
			// Each loader is awaited in turn, so later loads start only after earlier ones finish.
			yield return StartCoroutine(this._LoadNikuNoCutainEffects());
			yield return StartCoroutine(this._LoadGoukanoKusodikaraEffects());
			yield return StartCoroutine(this._LoadEvasionEffects());
			yield return StartCoroutine(this._LoadStunEvasionEffects());
			yield return StartCoroutine(this._LoadStopAbilityEffects());
			yield return StartCoroutine(this._LoadCounterEffects());
			yield return StartCoroutine(stageDataManager._LoadFaceCopyResources());
	}

	#endregion

	#region SPフレームワークPvE用

	/// <summary>
	/// 使用SPスキルからタグランを特定
	/// </summary>
	private void _setTagRunId()
	{
		if(isNotPvpMode)
		{
			_setTagRunIdPvE();
		}
		else
		{
			_setTagRunIdPvP();
		}
	}

	/// <summary>
	/// Takes the first of slots 0 to 3 that is in a skill and is not the phase character. If none
	/// matches, G_TagRunID keeps its previous value.
	/// </summary>
	private void _setTagRunIdPvE()
	{
		//スキル放った人がタグに変身していた場合
		for (int ii = 0; ii < 4; ii++)
		{
			if (G_Ring.ChrList[ii].isInSkill && ii != G_Ring.G_PhaseID)
			{
				G_TagRunID = ii;
				break;
			}
		}
	}

	/// <summary>
	/// 範囲型の周囲ダメージ計算
	/// </summary>
	/// <param name="_hitarea"></param>
	/// <param name="_MainSts"></param>
	/// <param name="dmage_sum"></param>
	/// <returns></returns>
	private int GetSpAroundDamage(float _hitarea, ChrStatus _MainSts, int dmage_sum, int _around_hit_num)
	{
		for (int ii = 0; ii < 20; ii++)
		{
			if (ii == G_SklHitID) continue;
			if (!isTargetChr(ii)) continue;

			ChrStatus _TrgSts = G_Ring.ChrList[ii];
			Vector3 tmphitpos = _TrgSts.nowpos;

			float adjustedAreaRadius = _hitarea + _TrgSts.sizeH * 1.5f;

			if (!NikuMath.ChkHitPosition(_MainSts.nowpos.x, _MainSts.nowpos.y, tmphitpos.x, tmphitpos.y, adjustedAreaRadius)) continue;

			this._SetSkillHitEffect(G_SklUseID, ii, _TrgSts.nowpos, 0.25f, false, false, _MainSts);
			G_ChrBall[ii].SetKnockBack();


			//追加ダメージ算出に渡す
			int tmp_around_dmage = (int)GetSkillDmage(ii);

			int tmp_around_dmage_fin = (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, tmp_around_dmage, _around_hit_num, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

			this.SetHitDmagePos(ii, G_SklUseID, tmp_around_dmage_fin, false, false, true);

			dmage_sum += tmp_around_dmage_fin;
		}

		return dmage_sum;
	}

	/// <summary>
	/// 演出中にソート対象から外すキャラを制御
	/// </summary>
	/// <param name="_flag"></param>
	/// <param name="_list"></param>
	private void ControlSpCharaPriority(bool _flag, params int[] _list)
	{
		if (_flag)
		{ SortFlag = false; }

		foreach (var _item in _list)
		{
			if (_flag)
			{
				G_Ring.ChrList[_item].setStatusFlag((ulong)RingStatus.BIT.NOT_SORT);
			}
			else
			{
				G_Ring.ChrList[_item].clrStatusFlag((ulong)RingStatus.BIT.NOT_SORT);
			}
		}

		if (!_flag)
		{ SortFlag = true; }
	}

	#endregion 以上

	#region Spkk_Framework_Arrow
	//【★必須】ボトム用処理　
	public void DefaultInputSkillBranch()
	{
		_PhaseSmashStart();//デフォルト
		G_ChrBall[G_Ring.G_PhaseID].BottomFireON();//ボトム炎

	}
	//【★必須】ターンエンド直前時
	public void DefaultSkillBranch()
	{
		SetPhaseSts(PHASE_STS.TURNEND);//デフォルト
	}
	//【★必須】スキルで使う矢印用 引数：first_flg＝この矢印数字の生成イベントが最初に発生しているならtrue
	public void DefaultSkillArrow(bool first_flg)
	{
		// The break state is passed so GetAttackType reflects the attack type used while broken.
		bool tmpBreakFlg = G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn;
		//貫通
		if (RingCashManager.GetAttackType(G_Ring.G_PhaseID, tmpBreakFlg) == AttackType.Pierce)
		{
			//前方に１マス
			_UpdateArea1(first_flg, 0, 0);
		}
		else
		{
			// Non-piercing attacks use the ordinary arrow update; piercing ones use a one-cell
			// area ahead.
			_UpdateArrow(first_flg);
		}
	}
	#endregion Spkk_Framework_Arrow

	#region SpセクターAreaChk
	/// <summary>
	/// 扇形範囲のヒット判定
	/// </summary>
	/// <param name="_start">Start.</param>
	/// <param name="_direction">Direction.</param>
	/// <param name="_angle">Angle.</param>
	/// <param name="_radius">Radius.</param>
	private List<SPHitInfo> SPFanAreaHitCheck(int _atkId, Vector2 _start, Vector2 _direction, float _angle, float _radius)
	{
		Vector2 _stWeak = _start;

		_direction = _direction.normalized;
		//ANGLE
		double angle = new double();
		double _ANGLE_POS = new double();
		double _ANGLE_NEG = new double();
		// Sine of the half angle, used below to push the fan apex back per target.
		float _ANGLE = (float)System.Math.Sin((_angle / 2.0f) / 180.0 * System.Math.PI);

		angle = _direction.GetAngle();
		double _L = _angle / 2.0f;
		if (angle < 0)
		{
			angle += 360.0f;
		}
		// The fan edges are the direction angle plus and minus half the width, wrapped into -180
		// to 180. For example, direction 170 with width 60 gives edges 200 and 140, and 200
		// becomes -160.
		_ANGLE_POS = angle + _L;
		_ANGLE_POS %= 360.0f;

		_ANGLE_NEG = angle - _L;
		_ANGLE_NEG %= 360.0f;

		//180°を超えたら-360°
		if (_ANGLE_POS > 180.0f)
		{
			_ANGLE_POS -= 360.0f;
		}

		//180°を超えたら-360°
		if (_ANGLE_NEG > 180.0f)
		{
			_ANGLE_NEG -= 360.0f;
		}

		float _LEFT_SIN = (float)System.Math.Sin((_ANGLE_POS / 180.0 * System.Math.PI));
		float _LEFT_COS = (float)System.Math.Cos((_ANGLE_POS / 180.0 * System.Math.PI));
		float _RIGHT_SIN = (float)System.Math.Sin((_ANGLE_NEG / 180.0 * System.Math.PI));
		float _RIGHT_COS = (float)System.Math.Cos((_ANGLE_NEG / 180.0 * System.Math.PI));

		// These edge end points come from the unshifted apex and are used only for the weak-point
		// test.
		Vector2 _edLWeak = (_stWeak + new Vector2(_LEFT_COS, _LEFT_SIN) * 1000.0f);
		Vector2 _edRWeak = (_stWeak + new Vector2(_RIGHT_COS, _RIGHT_SIN) * 1000.0f);

		List<SPHitInfo> _hitInfoList = new List<SPHitInfo>();

		for (int ii = 0; ii < 20; ii++)
		{
			ChrStatus _TrgSts = G_instance.G_Ring.ChrList[ii];
			bool isWeakPointHit = false;
			Vector2 weakPointHit = _TrgSts.GetWeakHitPos();

			// Moving the apex back by sizeH divided by the half-angle sine moves each edge outward
			// by exactly sizeH, so a body touching the edge counts. For example, a 60-degree fan
			// gives a sine of 0.5, so the apex moves back by 2 × sizeH.
			Vector2 st = _stWeak - (_direction * (_TrgSts.sizeH / System.Math.Abs(_ANGLE)));
			Vector2 edLWeak = (st + new Vector2(_LEFT_COS, _LEFT_SIN) * 1000.0f);
			Vector2 edRWeak = (st + new Vector2(_RIGHT_COS, _RIGHT_SIN) * 1000.0f);

			if (!_TrgSts.isTargetChr()) continue;

			if (_TrgSts.isInCounterExe) continue;

			float adjustedAreaRadius = _radius + _TrgSts.sizeH;
			float _DIST = Vector2.Distance(_start, _TrgSts.nowpos2);

			// When ChkHitWeak returns true, every weak point of the target is tested within the
			// range and between the unshifted edges. The one nearest _start becomes the reported
			// weak-point hit.
			if (ChkHitWeak(ii, _atkId, (int)_radius, true, false))
			{
				// 弱点も含めて当たり判定を行うのみで、角度分岐は行わないので、弱点判定のみ、普通にここでヒットさせておき、角度判定の際に、弱点かどうかを同時に行う
				float minDistance = float.MaxValue;
				_TrgSts.AllWeakHitPos.ForEach(_wPos =>
				{
					if (NikuMath.ChkHitPosition(_start.x, _start.y, _wPos.x, _wPos.y, (int)adjustedAreaRadius))
					{
						if (NikuMath.ChkSide(_wPos, _stWeak, _edLWeak) <= 0 &&
							NikuMath.ChkSide(_wPos, _stWeak, _edRWeak) >= 0)
						{
							isWeakPointHit = true;
							float currentDistance = (float)NikuMath.GetPoint2Dist(_start, _wPos);
							if (currentDistance < minDistance)
							{
								weakPointHit = _wPos;
								minDistance = currentDistance;
							}
						}
					}
				});

				// A weak-point hit admits the target even when its body is outside the shifted
				// edges or beyond the range. Without one, both body tests must pass.
				if (!isWeakPointHit && ((NikuMath.ChkSide(_TrgSts.nowpos2, st, edLWeak) > 0 ||
					NikuMath.ChkSide(_TrgSts.nowpos2, st, edRWeak) < 0) ||
					_DIST > adjustedAreaRadius))
				{
					continue;
				}
				Vector2 _spstWeak = (_TrgSts.nowpos2 + _direction.normalized * _TrgSts.sizeH);

				// Vector2.Angle is unsigned, so this drops targets whose front point lies behind
				// _start. The shifted apex would otherwise let such targets in.
				if (Vector2.Angle(_direction, _spstWeak - _start) > 90)
				{
					continue;
				}

				_hitInfoList.Add(new SPHitInfo(ii, isWeakPointHit, weakPointHit));
			}
			else
			{
				// Targets that fail ChkHitWeak are judged by body only: range first, then the
				// shifted edges, then the same behind-the-apex test.
				if (_DIST > adjustedAreaRadius)
				{
					continue;
				}

				if (NikuMath.ChkSide(_TrgSts.nowpos2, st, edLWeak) > 0 ||
					NikuMath.ChkSide(_TrgSts.nowpos2, st, edRWeak) < 0)
				{
					continue;
				}

				Vector2 _spstWeak = (_TrgSts.nowpos2 + _direction.normalized * _TrgSts.sizeH);
				if (Vector2.Angle(_direction, _spstWeak - _start) > 90)
				{
					continue;
				}

				_hitInfoList.Add(new SPHitInfo(ii, isWeakPointHit, weakPointHit));
			}
		}

		return _hitInfoList;
	}
	#endregion SpセクターAreaChk
}
