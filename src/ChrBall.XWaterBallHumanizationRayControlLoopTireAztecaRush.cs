/*
 * Runs several combo attacks for one battle character, either as per-frame state handlers that
 * SetConf switches between (water ball volleys, the Azteca rush drop kicks) or as coroutines that
 * hold the character in CONF_GENERALCOMBOWAIT until they finish (humanization ray, control loop
 * tire). Most combos read the ring combo value, clamp it to a level of 1–4 in G_AtcComLevel, and
 * use G_MoveWait as a start-up delay. The G_AtkCom* and G_Move* fields carry progress between
 * frames, so each handler relies on the setup step that came before it. Each combo ends by
 * clearing the combo attack and combo-use flags, facing the character to -90 at speed 0, and
 * switching to CONF_READY, or to CONF_COMBORETST for the rush.
 */
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	/// <summary>
	/// Counts G_MoveWait down each frame and does nothing if it is already negative. Once the wait
	/// runs out it creates eight COMBOSHARE bullets, empties all eight slots (ID -1, not fired),
	/// resets the volley counters and moves to the execute state.
	/// </summary>
	private void _ChrBallSub_XWATERBALLSTART() {
		if (G_MoveWait >= 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0f)	return;
			for (int i=0;i<8;i++) {
				BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
				WaterballBulletID[i]	= -1;
				WaterballBulletFlg[i]	= false;
			}
			G_AtkComCnt			=  0;
			G_AtkComIndex		=  0;
			G_AtkComFrame		=  0f;
			SetConf(CONF_STS.CONF_XWATERBALLEXEC, false);
		}
	}

	/// <summary>
	/// Three-step state machine keyed on G_AtkComIndex: 0 fixes the level, 1 fires volleys and
	/// tracks live bullets, 2 tears down. The combo value is read every frame but only used in step
	/// 0.
	/// </summary>
	private void _ChrBallSub_XWATERBALLEXEC() {
		//連撃倍率
		bool BreakValue = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		int ComboValue = RingCashManager.GetCharaComboValueB(G_ObjIndex, BreakValue);

		switch(G_AtkComIndex) {
		case 0:
			G_AtcComLevel = ComboValue;
			if( G_AtcComLevel < 1) {
				G_AtcComLevel = 1;
			}
			else
			if( G_AtcComLevel > 4) {
				G_AtcComLevel = 4;
			}
			//倍率変更
			G_AtkComIndex	= 1;
			break;
		// The volley count is _WB_BulletNum[level] / 4, because each volley fires four bullets;
		// for example, a table value of 12 gives 3 volleys. The frame timer only advances while
		// volleys remain. A new volley coroutine starts once 0.2 s have built up and none is
		// pending, which WaterballFireSetFlg tracks.
		case 1:
			WaterballFinishFlg =true;
			if(_WB_BulletNum.ContainsKey(G_AtcComLevel) && G_AtkComCnt < _WB_BulletNum[G_AtcComLevel] / 4){
				WaterballFinishFlg =false;
				if((G_AtkComFrame += Time.deltaTime) >= 0.2f && !WaterballFireSetFlg) {
					StartCoroutine( XWaterballBulletFireCoroutine() );
				}
			}
			// Checks each occupied slot: a bullet whose animation has ended is stopped, and a live
			// one keeps the attack from finishing and is stopped as soon as it hits something
			// within a 32-unit radius.
			for(int i=0;i<8;i++) {
				if (WaterballBulletID[i] != -1) {
					if (BulletManager.ChkActiveBullet(WaterballBulletID[i]) == true) {
						if (BulletManager.ChkAnmEnd(WaterballBulletID[i]) == true) {
							BulletManager.StopBullet(WaterballBulletID[i]);
						}
						else
						{
							WaterballFinishFlg	= false;
							//ヒットチェックます
							if(SeqBattle.Instance.ComboNowBulletPosHitCheck(G_ObjIndex, WaterballBulletID[i], 32f))
							{
								BulletManager.StopBullet(WaterballBulletID[i]);
							}
						}
					}
				}
			}
			// Teardown only begins once every volley has been counted and no slot bullet is still
			// animating.
			if(G_AtkComCnt >= _WB_BulletNum[G_AtcComLevel] / 4 && WaterballFinishFlg){
				G_AtkComIndex	=  2;
			}
			break;
		// Stops any bullet still in a slot, then puts the character back to waiting, facing -90,
		// with zero speed and no rotation offset, before it becomes ready again.
		case 2:
			G_AtkComFrame		=  0f;
			for(int i=0;i<8;i++) {
				if (WaterballBulletID[i] != -1) {
					BulletManager.StopBullet(WaterballBulletID[i]);
				}
			}

			SeqBattle.ClrComboAtack(G_ObjIndex);
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
			SeqBattle.SetCharaDir(G_ObjIndex, -90);
			SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
			SetOffsetRotZ( 0f, false);
			SeqBattle.ClrComboUse( G_ObjIndex );
			//ステータス解除
			SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);
			SetConf(CONF_STS.CONF_READY, false);
			break;
		}
	}

	//現在出て無いやつを探して登録処理するコルーチン
	private IEnumerator XWaterballBulletFireCoroutine() {
		// Waits one fixed update before setting the pending flag. Until then, step 1 could start a
		// second coroutine if the 0.2 s check passes again.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		WaterballFireSetFlg = true;
		
		int _bulletNum = 0;
		while(true) {
			// Claims free COMBOSHARE bullets for empty slots until four are held. _bulletNum is
			// not reset between retries, so slots claimed in earlier passes still count toward the
			// four.
			for(int i=0;i<8;i++) {
				if(WaterballBulletID[i] == -1) {
					int	_id	= BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
					if (_id != -1) {
						WaterballBulletID[i] = _id;
						_bulletNum++;
						if (_bulletNum >= 4) {
							break;
						}
					}
				}
			}
			if(_WB_BulletNum.ContainsKey(G_AtcComLevel)) {
				// With fewer than four bullets it logs and retries on the next fixed update.
				if (_bulletNum < 4) {
					Debug.Log("空き番号が取れなかったYO！");
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
				else
				{
					_bulletNum						= 0;
					// The first bullet goes at 45° and each next one turns 90° more, so a volley
					// of four covers 45°, 135°, 225° and 315°.
					WaterballAttack_Angle			= 90f;
					float _angle					= 45f;

					GameObject _BulletObj = _getComboPrefab();

					//オノマトペ出す
					Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);

					//位置決めのためにランダムを使う
					float _randF_1 = (float)NikuMath.GetRandFloat(-1f * DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);
					var	_onoX = _myPos.x + _randF_1;
					float _randF_2 = (float)NikuMath.GetRandFloat(-1f * DH_SPD_BULLET2NDDOWN, DH_SPD_BULLET2NDDOWN);
					var	_onoY = _myPos.y + _randF_2;

					HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f, 0f, 0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

					// Only slots that hold a bullet and have not fired yet are launched, and each
					// one is then marked as fired. Each flies from the character toward a point
					// 1000 units away along its angle.
					for (int i=0;i<8;i++) {
						if (WaterballBulletID[i] != -1 && WaterballBulletFlg[i] == false) {
							BulletManager.SetComboGameObject(WaterballBulletID[i], _BulletObj);

							Vector2	_st_pos = new Vector2(GetPos().x, GetPos().y);
							Vector2	_ed_pos = _st_pos + NikuMath.GetAng2Vect(1000f, _angle );

							BulletManager.SetAnimeMovePos(WaterballBulletID[i], _st_pos, _ed_pos, 10f, Bullet.DIRTYPE.HEAD);
							_angle += WaterballAttack_Angle;
							_bulletNum++;
							WaterballBulletFlg[i]		= true;
							if (_bulletNum >= _WB_BulletNum[G_AtcComLevel]) {
								_bulletNum--;
							}
						}
					}
					// Resetting the frame timer makes the next volley wait another 0.2 s.
					// Incrementing G_AtkComCnt is what step 1 counts against the volley total.
					G_AtkComFrame	=  0f;
					G_AtkComCnt++;
					WaterballFireSetFlg = false;
					break;
				}
			}
		}
	}

	#region Combo_HumanizationRay

	/// <summary>
	/// Clamps the level to 1–4 and sets the start-up wait. The coroutine yields before doing
	/// anything, so the CONF_GENERALCOMBOWAIT switch below takes effect first.
	/// </summary>
	public void SetCombo_HumanizationRay() {
		// コンボ倍率取得
		//連撃倍率
		bool BreakValue = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		//連撃倍率
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, BreakValue);
		G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

		// モーション
		G_MoveWait	= AURA_BASE_TIME;

		StartCoroutine(_StartCombo_HumanizationRay());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	/// <summary>
	/// Sequence: wait out G_MoveWait, pick the target nearest the character's position, spawn the
	/// effect, show it for one second, run the hit check, then clean up. Every exit path, failures
	/// included, calls _EndCombo_HumanizationRay.
	/// </summary>
	private IEnumerator _StartCombo_HumanizationRay() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		Vector3 _mypos_3d = SeqBattle.GetCharaPosi(G_ObjIndex);
		Vector2 _mypos = new Vector2(_mypos_3d.x, _mypos_3d.y);

		// 標的決め
		HR_TargetID	= SeqBattle.GetHumanizationRayTarget(_mypos);

		// 演出エフェクト作成
		GameObject _ComboObj = _getComboPrefab();
		if (_ComboObj == null) {
			_EndCombo_HumanizationRay();
			yield break;
		}

		// 演出エフェクト生成
		float _G_MoveWait = PolaNailAttackRadius;
		GameObject _tmpObj = null;
		while(true) {
			if (_tmpObj == null) {
				_tmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				if (_tmpObj == null) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_tmpObj != null) {
				_tmpObj.transform.parent = OverParticleEffect.Instance.transform;
				_tmpObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				_tmpObj.transform.localPosition = Vector3.zero;
				_tmpObj.transform.localEulerAngles = Vector3.one;
				_tmpObj.transform.gameObject.SetActive(false);
				NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer );
				break;
			}
			if ((_G_MoveWait -= 1f) <= 0f) {
				Debug.LogError("prefabみつからないんじゃぁ～～");
				_EndCombo_HumanizationRay();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 演出エフェクト表示
		if (_tmpObj != null) {
			Vector2 _enpos;
			if (HR_TargetID != -1) {
				Vector3 _enpos_3d = SeqBattle.GetCharaPosi(HR_TargetID);
				_enpos = new Vector2(_enpos_3d.x, _enpos_3d.y);
			}
			else {
				// With no target, the effect aims at the fixed point (0, 85).
				_enpos = new Vector2(0f, 85f);
			}
			// The -270 + 180 adds up to a -90° offset on the angle from the character to the
			// target.
			double _efcang = NikuMath.GetPoint2Ang(_mypos, _enpos)-270+180;
			_tmpObj.transform.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);
			_tmpObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)_efcang);
			_tmpObj.SetActive(true);
			yield return this.WaitForFixedSeconds(1.0f);
			_tmpObj.SetActive(false);
		}

		//ヒットチェック
		if(HR_TargetID != -1) {
			// The hit check only runs when a target was found, and it passes 270 along with both
			// indices.
			SeqBattle.Instance._HumanizationRayHitCheck(G_ObjIndex, HR_TargetID, 270);
		}

		// 演出エフェクト破棄
		if (_tmpObj != null) {
			Object.Destroy(_tmpObj);
			_tmpObj = null;
		}

		_EndCombo_HumanizationRay();
	}
	/// <summary>
	/// Shared exit that resets the frame timer, clears the combo flags and the status bit, sets the
	/// idle pose and returns to CONF_READY.
	/// </summary>
	private void _EndCombo_HumanizationRay() {
		G_AtkComFrame = 0f;
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse( G_ObjIndex );
		//ステータス解除
		SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);
		ChgChrIdleON();
		SetConf(CONF_STS.CONF_READY, false);
	}
	#endregion

	#region コンボ：リニアモーターカー

	public void SetCombo_ControlLoopTire() {
		// コンボ倍率取得
		//連撃倍率
		bool BreakValue = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		int ComboValue = RingCashManager.GetCharaComboValueB(G_ObjIndex, BreakValue);

		G_AtcComLevel = ComboValue;
		if( G_AtcComLevel < 1) {
			G_AtcComLevel = 1;
		}
		else
		if( G_AtcComLevel > 4) {
			G_AtcComLevel = 4;
		}

		// モーション
		G_MoveWait		= AURA_BASE_TIME;

		StartCoroutine(_StartCombo_ControlLoopTire());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}
	/// <summary>
	/// Same spawn-and-retry pattern as the humanization ray, except the effect is placed on the
	/// character. The ControlLoopTire component is optional, and its animation is skipped when the
	/// component is missing.
	/// </summary>
	private IEnumerator _StartCombo_ControlLoopTire() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		while (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 演出エフェクト作成
		GameObject _ComboObj = _getComboPrefab();
		if (_ComboObj == null) {
			_EndCombo_ControlLoopTire();
			yield break;
		}

		// 演出エフェクト生成
		float _G_MoveWait = PolaNailAttackRadius;
		GameObject _tmpObj = null;
		ControlLoopTire _tmpTire = null;
		while(true) {
			if (_tmpObj == null) {
				_tmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				if (_tmpObj == null) {
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_tmpObj != null) {
				_tmpObj.transform.parent = OverParticleEffect.Instance.transform;
				_tmpObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				_tmpObj.transform.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);
				_tmpObj.transform.localEulerAngles = Vector3.zero;
				_tmpObj.transform.gameObject.SetActive(false);
				NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer );
				_tmpTire = _tmpObj.GetComponent<ControlLoopTire>();
				break;
			}
			if ((_G_MoveWait -= 1f) <= 0f) {
				Debug.LogError("prefabみつからないんじゃぁ～～");
				_EndCombo_ControlLoopTire();
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 演出エフェクト表示
		if (_tmpObj != null) {
			_tmpObj.SetActive( true );
			if(_tmpTire != null) {
				_tmpTire.StartLoopTireAnime(G_AtcComLevel);
			}
			// Up to four hits within 2 s of fixed time. The first hit lands on the first frame
			// because _loop_time starts at 0. A frame either hits or counts down, so hits are
			// about CLT_LOOPDAMAGE_TIME plus one fixed step apart. With 0.5 and a step of 0.02
			// they land near 0, 0.52, 1.04 and 1.56 s, and any hit that would fall after 2 s is
			// dropped.
			int _loop_cnt		=  4;
			float _loop_time	=  0f;
			float _anim_time	=  2f;
			// The hit-size table is indexed from 0, hence level - 1. The miss length stays 0 when
			// the level has no entry.
			float _hitlen		= SeqBattle.Instance.GetComboHitSize(ComboData.Type.ControlLoopTire, G_AtcComLevel-1);
			float _misslen		=  0f;
			if( _CLT_HitMissLength.ContainsKey(G_AtcComLevel) ) {
				_misslen		= _CLT_HitMissLength[G_AtcComLevel];
			}

			while(_anim_time > 0f) {
				if(_loop_cnt > 0) {
					if(_loop_time <= 0f) {
						SeqBattle.Instance._ControlLoopTireHitCheck(G_ObjIndex, _hitlen, _misslen);
						Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
						_loop_cnt--;
						_loop_time = CLT_LOOPDAMAGE_TIME;
					}
					else
					{
						_loop_time -= Time.fixedDeltaTime;
					}
				}

				_anim_time -= Time.fixedDeltaTime;
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

		}

		// 演出エフェクト破棄
		if (_tmpObj != null) {
			Object.Destroy(_tmpObj);
			_tmpObj = null;
		}

		_EndCombo_ControlLoopTire();
	}
	/// <summary>
	/// Same as the other exits, but also turns the body display back on.
	/// </summary>
	private void _EndCombo_ControlLoopTire() {
		SeqBattle.ClrComboAtack(G_ObjIndex);
		SetBodyDispON();
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		SeqBattle.SetCharaDir(G_ObjIndex, -90);
		SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
		SeqBattle.ClrComboUse( G_ObjIndex );
		ChgChrIdleON();
		//ステータス解除
		SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);
		SetConf(CONF_STS.CONF_READY, false);

	}
	#endregion

	#region コンボ：ドロップキック

	/// <summary>
	/// Resets the rush counters and replaces the target list with the homing-attack targets. The
	/// first move goes from the current position to the top of the chosen rope post, at speed 3.
	/// </summary>
	public void SetCombo_AztecaRush_DropKick(int comboid, NIKU_ENUMS.ROPEINF _postid) {
		aztecaRushIDIndex = 0;
		aztecaRusHitCount = 0;
		if(G_TargetIDList == null){
			G_TargetIDList = new List<int>();
		}

		if(G_TargetIDList != null){
			G_TargetIDList.Clear();
			G_TargetIDList = SeqBattle.GetHomingAttackTargetList();
		}

		G_MoveWait		= AURA_BASE_TIME;
		G_MoveST		= new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
		G_StartPOS		= G_MoveST;
		G_MoveED		= NIKU_DATA.ComboPostTop[(int)_postid];
		G_MoveSPD		= 3f;
		G_MoveFRM		= 0f;
		G_MoveRopePost	= _postid;
		SetConf(CONF_STS.CONF_AZTECARUSH_DROPJUMP, false);
	}
	/// <summary>
	/// When the wait expires, starts a 250 jump and moves to aiming, setting status bit 131072 for
	/// the length of the rush.
	/// </summary>
	private void _ChrBallSub_AZTECARUSH_DROPJUMP() {
		if (G_MoveWait > 0f) {
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait <= 0f) {
				SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
				SeqBattle.SetCharaDir(G_ObjIndex, -90);
				G_JumpBody.SetJump(250, G_MoveSPD, 1);
				SetConf(CONF_STS.CONF_AZTECARUSH_DROPAIMING, false);
				SeqBattle.SetCharaStatus(G_ObjIndex, 131072ul);
			}
		}
	}
	/// <summary>
	/// G_MoveFRM rises by deltaTime × speed, so at speed 3 the move to the post takes about a third
	/// of a second. When it reaches 1, the next live target is chosen and, after a 0.05 s pause,
	/// the dive begins.
	/// </summary>
	private void _ChrBallSub_AZTECARUSH_DROPAIMING() {
		float	_x		= 0f;
		float	_y		= 0f;
		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1f) {
			if(aztecaRushIDIndex == 0) {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_24);
			}

			// Targets that are gone or dead are skipped by moving the index forward. Reaching the
			// end of the list goes straight to DROPEND.
			if(aztecaRushIDIndex >= G_TargetIDList.Count) {
				SetConf(CONF_STS.CONF_AZTECARUSH_DROPEND, false);
				return;
			}
			G_TargetID	= G_TargetIDList[aztecaRushIDIndex];

			for(int i = 0, j = G_TargetIDList.Count; i < j; i++){
				if(isEnemyAlive(G_TargetID)){
					break;
				}
				aztecaRushIDIndex++;
				if(aztecaRushIDIndex == G_TargetIDList.Count){
					SetConf(CONF_STS.CONF_AZTECARUSH_DROPEND, false);
					return;
				}
				G_TargetID = G_TargetIDList[aztecaRushIDIndex];
			}

			if(G_AimTransform != null){
				Vector3 _char_posi		= G_Transform.localPosition;
				Vector3 _enm_posi;

				if(G_TargetID == -1){
					_enm_posi = new Vector3(0, 85f, 0);
				}else{
					_enm_posi	= SeqBattle.GetCharaPosi(G_TargetID);
				}

				// The sound and the 0.1 s aim-marker tween only play for the first target. Later
				// targets snap the marker in DROPWAIT instead.
				if(aztecaRushIDIndex == 0){
					TweenPosition _tween = G_AimTransform.GetComponent<TweenPosition>();
					if (_tween != null) {
						_tween.from = new Vector3(_char_posi.x, _char_posi.y, 0);
						_tween.to = new Vector3(_enm_posi.x, _enm_posi.y, 0);
						_tween.duration = 0.1f;
						_tween.eventReceiver = gameObject;
						_tween.callWhenFinished = "FinishedAim";
						_tween.ResetToBeginning();
						_tween.PlayForward();
					}
				}
			}

			G_MoveWait = 0.05f;

			SetConf(CONF_STS.CONF_AZTECARUSH_DROPWAIT, false);
			return;
		}

		_x			= G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
		_y			= G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		Vector3 _pos = new Vector3(_x, _y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _pos);
	}
	/// <summary>
	/// Sets up the dive from the current position to the target. With no target, the marker aims at
	/// (0, 85) but the dive ends at (0, 65). The dive starts already about 5% along (0.01656659 × 3
	/// ≈ 0.0497).
	/// </summary>
	private void _ChrBallSub_AZTECARUSH_DROPWAIT() {
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0f)	return;

		Vector3 _enm_posi;
		if(G_AimTransform != null){
			if(G_TargetID == -1){
				_enm_posi = new Vector3(0, 85f, 0);
			}else{
				_enm_posi	= SeqBattle.GetCharaPosi(G_TargetID);
			}
			G_AimTransform.localPosition = new Vector3(_enm_posi.x, _enm_posi.y, 0);
		}
		G_MoveST		= new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);

		if(G_TargetID == -1){
			_enm_posi = new Vector3(0, 65f, 0);
		}else{
			_enm_posi	= SeqBattle.GetCharaPosi(G_TargetID);
		}
		G_MoveED		= new Vector2(_enm_posi.x, _enm_posi.y);

		G_MoveSPD		= 3f;
		G_MoveFRM		= 0.01656659f * G_MoveSPD;
		G_JumpBody.SetJump(250, G_MoveSPD, 1);
		SetConf(CONF_STS.CONF_AZTECARUSH_DROPATACK, false);
	}
	/// <summary>
	/// Moves along the dive line each frame and sets the velocity direction from start to end. On
	/// arrival it snaps to the end point, switches the combo attack on and gives it 0.1 s before
	/// DROPEND.
	/// </summary>
	private void _ChrBallSub_AZTECARUSH_DROPATACK() {
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0f)	return;

		float	_x, _y;

		if ((G_MoveFRM += Time.deltaTime * G_MoveSPD) >= 1f) {
			_x = G_MoveED.x;
			_y = G_MoveED.y;
			SeqBattle.SetComboAtack(G_ObjIndex);
			G_MoveWait = 0.1f;
			SetConf(CONF_STS.CONF_AZTECARUSH_DROPEND, false);
		}
		else {
			_x	= G_MoveST.x + (G_MoveED.x - G_MoveST.x) * G_MoveFRM;
			_y	= G_MoveST.y + (G_MoveED.y - G_MoveST.y) * G_MoveFRM;
		}
		Vector3 _pos = new Vector3(_x, _y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _pos);
		SeqBattle.SetCharaVect(G_ObjIndex, SeqBattle.GetBaseSpd(), NikuMath.GetPoint2Ang( G_MoveST, G_MoveED ) );
	}

	/// <summary>
	/// After the 0.1 s, advances to the next target and clears the hit records in both directions,
	/// so the same pair can collide again later. The rush ends after three hits or when the list
	/// runs out. Otherwise G_MoveFRM = 1 makes the aiming step pick the next target on its very
	/// first frame.
	/// </summary>
	private void _ChrBallSub_AZTECARUSH_DROPEND() {
		if ((G_MoveWait -= Time.deltaTime) <= 0f) {
			aztecaRushIDIndex++;
			aztecaRusHitCount++;
			SeqBattle.ClrComboAtack(G_ObjIndex);

			HitManager.clrHit(G_ObjIndex, G_TargetID);
			HitManager.clrHit(G_TargetID, G_ObjIndex);

			if(aztecaRusHitCount >= 3 || aztecaRushIDIndex >= G_TargetIDList.Count){
				G_MoveWait = 1f;
				SetConf(CONF_STS.CONF_COMBORETST, false);
				SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
			}else{
				SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
				SeqBattle.SetCharaDir(G_ObjIndex, -90);
				G_MoveFRM		= 1f;
				SetConf(CONF_STS.CONF_AZTECARUSH_DROPAIMING, false);
				SeqBattle.SetCharaStatus(G_ObjIndex, 131072ul);
			}
		}
	}

	/// <summary>
	/// A target counts only if it is alive, not dead and has not left.
	/// </summary>
	private bool isEnemyAlive(int targetID){
		if(SeqBattle.GetChrStatus(targetID).chkAliveChara(false)
		&& !SeqBattle.GetChrStatus(targetID).chkDeadChara(false)
		&& !SeqBattle.GetChrStatus(targetID).chkLeaveChara()){
			return true;
		}
		return false;
	}
	#endregion

	#region コンボ：鉄塔柱
	/// <summary>
	/// Clamps the level to 1–4 with no start-up wait, and sets the wait state before starting the
	/// coroutine.
	/// </summary>
	public void SetCombo_IronPoleAttack()
	{
		G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		if( G_AtcComLevel < 1) {
			G_AtcComLevel = 1;
		}
		else if( G_AtcComLevel > 4) {
			G_AtcComLevel = 4;
		}

		G_MoveWait = 0f;

		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

		StartCoroutine( _StartCombo_IronPoleAttack() );
	}
	#endregion

}
