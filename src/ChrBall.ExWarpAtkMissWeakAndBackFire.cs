/*
 * Drives a battle ball through a warp, an attack miss, counter and stop exchanges, and its
 * shot-fire, weak-point and aura effects. The warp coroutine spirals the ball into its warp hole
 * while shrinking it, moves it to another warp hole picked at random, and ends by setting
 * CONF_EXWARPEND. _ChrBallSub_EXWARPEND then undoes the warp's changes, using the scale saved in
 * G_WarpDefScale and the state saved in G_ConfStateSave. The aura methods share G_BackFireObject
 * and its cached components: _BackFireON creates the aura, BackFireStop and BackFireReStart hide
 * and show it, and BackFireOFF destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using System;
using Niku.Models.Data;

public partial class ChrBall : UIPartsBase {
	#region ChrBall 制御関係
	/// <summary>
	/// Every exit path sets CONF_EXWARPEND, including the early exits for a negative id, a missing
	/// hole or an empty warp list, so the end step is always requested.
	/// </summary>
	private IEnumerator _ChrBallSub_EXWARP(int _obj_id) {
		// Waits one fixed update before reading the ball's position.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if(_obj_id < 0) {
			SetConf(CONF_STS.CONF_EXWARPEND);
			yield break;
		}

		// 初期化
		Vector2	_my_pos  = new Vector2( SeqBattle.GetCharaPosi( G_ObjIndex ).x, SeqBattle.GetCharaPosi( G_ObjIndex ).y );

		// 自分が乗っているブラックホールを検出
		RingExObj _my_obj = RingExObjManager.GetExObj(_obj_id);
		// A stale id with no matching object ends the warp before the ball's face, shadow or scale
		// have been changed.
		if(_my_obj == null) {
			SetConf(CONF_STS.CONF_EXWARPEND);
			yield break;
		}

		// ワールド探索
		List<RingExObj> _black_holelist = RingExObjManager.GetTypeObjID(EnemyTrapData.Type.Warp);// Warp

		// With no warp holes registered there is nowhere to exit, so the warp ends before any
		// visual change.
		if(_black_holelist == null || _black_holelist.Count <= 0) {
			SetConf(CONF_STS.CONF_EXWARPEND);
			yield break;
		}

		ChgChrFace(DISPPAT.DMAGE);
		SetShadowOFF();

		// 元のブラックホールの吸収
		double ene_len = NikuMath.GetPoint2Dist(new Vector2(_my_obj.G_Position.x, _my_obj.G_Position.y), _my_pos);
		double ene_ang = NikuMath.ModRotVal(NikuMath.GetPoint2Ang(new Vector2(_my_obj.G_Position.x, _my_obj.G_Position.y), _my_pos), 1);
		// The scale saved here is the start of the shrink and is what _ChrBallSub_EXWARPEND
		// restores.
		G_WarpDefScale = GetBodyScale();

		// ワープホールの種類によって挙動が違う
		if(_my_obj.G_ObjType == EnemyTrapData.Type.WarpAddDamage) {
			// 一定時間後にダメージを与えるタイプ
			StartCoroutine(WarpHoleDamage(_obj_id));
		} else if(_my_obj.G_ObjType == EnemyTrapData.Type.WarpRandomAppear) {
			// ワープ後に球体がランダムな方向に動くタイプ
			double dstDir = (int) NikuMath.GetRandLogic(180, -180);
			SeqBattle.GetChrStatus(G_ObjIndex).setMoveDir(dstDir);
		}

		// Over 0.75 s the radius is ene_len minus a lerp from 0 to ene_len. At t = 0 the offset is
		// the full ene_len, and at t = 1 it is 0, leaving the ball on the hole centre. The angle
		// advances by NKB_ROT_JUMP at the same time, so the path is an inward spiral.
		yield return StartCoroutine(Fade.FloatFade(_t => {
			double _setVal = Fade.Lerp(0f, (float) ene_len, _t, Easing.SinOut);
			double _setAngVal = Fade.Lerp(0f, (float) NKB_ROT_JUMP, _t, Easing.SinOut);
			var ene_ofs  = NikuMath.GetAng2Vect(ene_len - _setVal, (ene_ang + _setAngVal) % 360);
			var _pos = new Vector3(_my_obj.G_Position.x + ene_ofs.x, _my_obj.G_Position.y + ene_ofs.y,
			                       _my_obj.G_Position.z);
			SeqBattle.SetCharaPosi(G_ObjIndex, _pos);
			// 回転
			var _rotation = Fade.Lerp(0f, (float) NKB_ROT_JUMP, _t, Easing.Linear);
			// The body spin uses linear easing, unlike the SinOut orbit, so spin and orbit are not
			// in step.
			SetOffsetRotZ(((float) _rotation % 360), true);
			// 徐々に縮小
			Vector2 _anpo_scale = Fade.Lerp(G_WarpDefScale, Vector2.zero, _t, Easing.SinIn);
			SetBodyScale(_anpo_scale);
			// The penetration MP object, when present, is kept at the same scale as the body.
			if(SeqBattle.CheckPenetMPObj()) {
				SeqBattle.SetPenetMPScale(_anpo_scale);
			}
			// エフェクト無効
			if(_anpo_scale.x <= 0.3f) {
				BackFireStop();
			}
		}, 0.75f, false));

		// 別のワープホールをランダムに探す
		int _other_obj_num = -1;
		RingExObj _other_obj;
		// Retries until it draws a hole whose entry id differs from the current one. With exactly
		// one hole in the list, that hole is accepted even though it is the same one. Example:
		// with 3 holes, drawing the ball's own hole just loops again.
		while(true) {
			_other_obj_num = (int) NikuMath.GetRandLogic(_black_holelist.Count, 0);
			// ワールドにワープホールが登録されていない場合
			if(_black_holelist == null || _other_obj_num < 0) {
				SetOffsetRotZ(0f, true);
				SetConf(CONF_STS.CONF_EXWARPEND);
				yield break;
			}
			// 同じ場所が出てしまった場合は何もせず
			if(_black_holelist[_other_obj_num].G_MyEntryID != _my_obj.G_MyEntryID) {
				_other_obj = _black_holelist[_other_obj_num];
				break;
			} else if(_black_holelist.Count == 1) {
				// 同じ場所しかなくて既に探したら何もせず
				_other_obj = _black_holelist[_other_obj_num];
				break;
			}
		}
		// The ball is placed directly on the exit hole's centre.
		SeqBattle.SetCharaPosi(G_ObjIndex, _other_obj.G_Position);
		_other_obj.G_HitThroughFlg = true; // ワープアウト時にそのオブジェクトに当たらないためのフラグ

		if(G_TrailPart != null) {
			// The warp does not end until ComboTrailReset has finished.
			yield return StartCoroutine(ComboTrailReset());
		}

		SetOffsetRotZ(0f, true);
		SetConf(CONF_STS.CONF_EXWARPEND);
	}

	/// <summary>
	/// Restores the scale, MP scale, aura and shadow changed during the warp, and clears the
	/// ex-damage status.
	/// </summary>
	private void _ChrBallSub_EXWARPEND() {
		SetBodyScale(G_WarpDefScale);
		if(SeqBattle.CheckPenetMPObj()) {
			SeqBattle.SetPenetMPScale(G_WarpDefScale);
		}
		// エフェクト有効
		BackFireReStart();
		SetShadowON();
		SeqBattle.ResetCharaExDmageStatus(G_ObjIndex);
		// A ball saved mid-attack resumes the attack pattern, facing its current direction plus 90
		// degrees, at half its move speed. Resetting G_SaveBallDispPat to WAIT means a repeated
		// call will not halve the speed again.
		if(G_SaveBallDispPat == DISPPAT.ATACK) {
			G_SaveBallDispPat = DISPPAT.WAIT;
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.ATACK);
			SetOffsetRotZ(((float) SeqBattle.GetNowDir(G_ObjIndex) + 90), true);
			ChrStatus _status = SeqBattle.GetChrStatus(G_ObjIndex);
			_status.setMoveSpd(_status.getMoveSpd() / 2);
		} else {
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		}
		// The saved state is applied before the save slot is cleared; reversing these two lines
		// would apply CONF_NONE.
		SetConf(G_ConfStateSave);
		G_ConfStateSave = CONF_STS.CONF_NONE;
	}

	/// <summary>
	/// WarpHoleDamage
	/// </summary>
	/// <param name="_objId">_obj identifier.</param>
	private IEnumerator WarpHoleDamage(int _objId) {
		// The hole is looked up again because it may have been removed since the warp began; a
		// missing hole means no damage.
		RingExObj _holeObj = RingExObjManager.GetExObj(_objId);
		if(_holeObj == null) {
			yield break;
		}
		// After 0.3 s the ball takes the hole's G_GimickValue as damage, with the effect at the
		// entry hole's position.
		yield return this.WaitForFixedSeconds(0.3f);

		// 球体にダメージ
		SetExDmage(EXDMAGE.DAMAGEHOLE, _holeObj.G_GimickValue, 0, false, -1);
		ParticleEffect.Instance.SetEffect(_holeObj.G_Position.x, _holeObj.G_Position.y, null, ParticleEffect.EFCNO.DAMAGEHOLE, false, 0f);
	}

	/// <summary>
	/// Clears the hop counter and blink timer, starts the first hop and moves to the ATKMISS state.
	/// </summary>
	private void _ChrBallSub_ATKMISSST() {
		G_AtkComCnt = 0;
		G_AtkComFrame = 0;
		G_JumpBody.SetJump(48.0f, 4.0f);
		SetConf(CONF_STS.CONF_ATKMISS);
	}

	private void _ChrBallSub_ATKMISS() {
		// Each finished hop counts once. After the third hop ends the state becomes ATKMISSED;
		// otherwise another identical hop starts, so a miss is three hops in all.
		if(G_JumpBody.ChkJumpEnd()) {
			G_AtkComCnt++;
			if(G_AtkComCnt >= 3) {
				SetConf(CONF_STS.CONF_ATKMISSED);
			} else {
				G_JumpBody.SetJump(48.0f, 4.0f);
			}
		}
		// The blink timer advances 3 units per second. _val is folded into a 0–511 cycle: the
		// first half fades green and blue from 1 down to about 0.25, and the second half raises
		// them from 0 to about 0.75. Example: _val 128 becomes 96, giving cval (255 − 96) / 255 ≈
		// 0.62, a pink tint.
		G_AtkComFrame += Time.deltaTime * 3;
		int _val = (int) NikuMath.MulIntFloat(256, G_AtkComFrame);
		float _cval = 0.0f;
		_val = _val % (256 * 2);
		if(_val < 256) {
			_val = (_val * 3) / 4;
			_cval = (255 - _val) / 255.0f;
			G_SprList[1].color = new Color(1, _cval, _cval);
			G_SprList[2].color = new Color(1, _cval, _cval);
		} else {
			_val -= 256;
			_val = (_val * 3) / 4;
			_cval = _val / 255.0f;
			G_SprList[1].color = new Color(1, _cval, _cval);
			G_SprList[2].color = new Color(1, _cval, _cval);
		}
	}

	/// <summary>
	/// Clears the red tint left by the blink before returning to READY.
	/// </summary>
	private void _ChrBallSub_ATKMISSED() {
		G_SprList[1].color = new Color(1, 1, 1);
		G_SprList[2].color = new Color(1, 1, 1);
		SetConf(CONF_STS.CONF_READY);
	}

	/// <summary>
	/// The attacker lunges COUNTER_ATK_MOVE along the angle between the two balls and returns, each
	/// leg taking 0.08 s, before any damage is applied.
	/// </summary>
	private IEnumerator ChrBallCounter_ATK(int _atkid, int _rcvid) {
		UnityEngine.Vector3 atkpos = SeqBattle.GetChrBall(_atkid).G_Transform.localPosition;
		UnityEngine.Vector3 rcvpos = SeqBattle.GetChrBall(_rcvid).G_Transform.localPosition;
		double atkang = NikuMath.GetPoint2Ang(atkpos, rcvpos);
		Vector2 movvec = NikuMath.GetAng2Vect(COUNTER_ATK_MOVE, atkang);

		yield return StartCoroutine(Fade.FloatFade(_t => {
			SeqBattle.GetChrBall(_atkid).G_Transform.localPosition = new Vector3(atkpos.x + Fade.Lerp(0, movvec.x, _t, Easing.Linear), atkpos.y + Fade.Lerp(0, movvec.y, _t, Easing.Linear), atkpos.z);
		}, 0.08f, false));

		yield return StartCoroutine(Fade.FloatFade(_t => {
			SeqBattle.GetChrBall(_atkid).G_Transform.localPosition = new Vector3(atkpos.x + Fade.Lerp(movvec.x, 0, _t, Easing.Linear), atkpos.y + Fade.Lerp(movvec.y, 0, _t, Easing.Linear), atkpos.z);
		}, 0.08f, false));

		bool tmpweak = false;
		int tmpdmage = 0;
		tmpdmage = (int) SeqBattle.GetAttackCounterDamageAccess(_rcvid, _atkid, ref tmpweak);
		// The counter damage is the base counter damage multiplied by the counter ability value
		// divided by PolaNailAttackRadius.
		float tmprate = StageDataManager.Instance.GetSpecialAbilityValue(_atkid, Niku.Models.Data.EnemyTrapData.Type.Counter, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) / PolaNailAttackRadius;
		int cntdmage = (int) NikuMath.MulIntFloat(tmpdmage, tmprate);
		SeqBattle.SetHitEffectAccess(_rcvid, _atkid, HitEffectManager.HIT_TYPE_STS.HITEFFECT_01, 0.15f, cntdmage, tmpweak);
		SoundManagerUI.Instance.PlaySE(SeId.SE_20);
	}

	private IEnumerator ChrBallCounter_RCV(int _atkid, int _rcvid) {
		// The 0.16 s wait equals the two 0.08 s legs of ChrBallCounter_ATK.
		yield return this.WaitForFixedSeconds(0.16f);
		UnityEngine.Vector3 atkpos = SeqBattle.GetChrBall(_atkid).G_Transform.localPosition;
		UnityEngine.Vector3 rcvpos = SeqBattle.GetChrBall(_rcvid).G_Transform.localPosition;
		double atkang = NikuMath.GetPoint2Ang(atkpos, rcvpos);
		// The receiver is knocked 40 units along the angle between the balls and brought back,
		// 0.06 s each way, then held for 0.2 s before returning to WAIT.
		Vector2 movvec = NikuMath.GetAng2Vect(40.0, atkang);
		SetOffsetRotZ(0.0f, false); // 回転をリセットしておく (バグ予防)
		SeqBattle.SetCharaPat(_rcvid, NIKU_ENUMS.DISPPAT.DMAGE);
		SetCharaVibe(DH_SCA_1STDOWN);
		yield return StartCoroutine(Fade.FloatFade(_t => {
			SeqBattle.GetChrBall(_rcvid).G_Transform.localPosition = new Vector3(rcvpos.x + Fade.Lerp(0, movvec.x, _t, Easing.Linear), rcvpos.y + Fade.Lerp(0, movvec.y, _t, Easing.Linear), rcvpos.z);
		}, 0.06f, false));
		yield return StartCoroutine(Fade.FloatFade(_t => {
			SeqBattle.GetChrBall(_rcvid).G_Transform.localPosition = new Vector3(rcvpos.x + Fade.Lerp(movvec.x, 0, _t, Easing.Linear), rcvpos.y + Fade.Lerp(movvec.y, 0, _t, Easing.Linear), rcvpos.z);
		}, 0.06f, false));
		yield return this.WaitForFixedSeconds(0.2f);
		SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
		ClrCharaVibe();
	}

	private IEnumerator ChrBallStop_ATK(int _atkid, int _rcvid) {
		// Starts the stop effect, then holds for 0.5 s before zeroing the attacker's speed.
		SeqBattle.Instance.ActionStopEffect(_atkid);
		yield return this.WaitForFixedSeconds(0.5f);
		SeqBattle.GetChrStatus(_atkid).setMoveSpd(0);
	}

	private IEnumerator ChrBallStop_RCV(int _atkid, int _rcvid) {
		float tmpx = 0.0f;
		float tmpy = 0.0f;
		// The receiver's new position comes from GetBackPosBall. It is written to both the status
		// and the transform so the two agree.
		SeqBattle.Instance.GetBackPosBall(SeqBattle.GetChrStatus(_rcvid), SeqBattle.GetChrStatus(_atkid), ref tmpx, ref tmpy);
		Vector3 rcvpos = new Vector3(tmpx, tmpy, SeqBattle.GetChrStatus(_rcvid).nowpos.z);
		SeqBattle.GetChrStatus(_rcvid).setNowPos(rcvpos);
		SeqBattle.GetChrBall(_rcvid).G_Transform.localPosition = rcvpos;
		yield return this.WaitForFixedSeconds(0.5f);
		SeqBattle.GetChrStatus(_rcvid).setMoveSpd(0);
		SetOffsetRotZ(0.0f, false); // 回転をリセットしておく (バグ予防)
		SeqBattle.SetCharaPat(_rcvid, NIKU_ENUMS.DISPPAT.WAIT);
	}
	#endregion

	#region ChrBall UI制御関係
	/// <summary>
	/// Hides shot-fire sprite 3 and clears the launch effect.
	/// </summary>
	public void ShotFireOFF() {
		G_ShotFireFlag = false;
		G_SprList[3].enabled = false;
		ClrLaunchEffect();
	}

	/// <summary>
	/// With _neweffect set, only the launch effect is shown and sprite 3 is left untouched.
	/// </summary>
	public void ShotFireON(bool _neweffect = false, float _rot = 0f) {
		G_ShotFireFlag = true;
		if(_neweffect) {
			SetLaunchEffect();
		} else {
			G_SprList[3].enabled = true;
			G_ShotG_StartPOS = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
			double workAngle;
			// A rotation of exactly 0 cannot be requested; it falls back to the character's
			// current direction.
			if(_rot != 0f) {
				// 回転値を直接反映
				workAngle = _rot;
				G_SprList[3].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float) _rot);
			} else {
				workAngle = SeqBattle.GetCharaDir(G_ObjIndex);
				G_SprList[3].transform.localRotation = Quaternion.Euler(0.0f, 0.0f, (float) workAngle);
			}
			// The flame sprite sits 144 units out along its own angle, so it always points away
			// from the ball's centre. It is sized to 597×248.
			var _vect = NikuMath.GetAng2Vect(144.0, workAngle);
			G_SprList[3].transform.localPosition = new Vector3(_vect.x, _vect.y, G_SprList[3].transform.localPosition.z);
			G_SprList[3].SetDimensions(597, 248);
		}
	}

	public void ShotFireSetRot(float _rot = 0f) {
		// Does nothing unless ShotFireON has set the flag, so a hidden flame is never
		// repositioned.
		if(!G_ShotFireFlag) {
			return;
		}
		var _sprite = G_SprList[3];
		_sprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, _rot);
		var _vect = NikuMath.GetAng2Vect(144.0, _rot);
		_sprite.transform.localPosition = new Vector3(_vect.x, _vect.y, _sprite.transform.localPosition.z);
		_sprite.SetDimensions(597, 248);
	}

	public void SetWeakON() {
		bool flgDisplay = false;

		// Outside PvP, the marker shows for a large boss with WEAKON, or for the mid-boss slot
		// with WEAKON while the ball is not considered dead. In PvP, WEAKON alone is enough.
		if(SeqBattle.isNotPvpMode) {
			// 非pvp
			if(SeqBattle.ChkCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_LBOSS) &&
			              SeqBattle.ChkCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_WEAKON)) {
				flgDisplay = true;
			} else if(SeqBattle.GetMBossCount() > 0 && SeqBattle.GetMBossSlot() == G_ObjIndex &&
			          SeqBattle.ChkCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_WEAKON) == true && !chrStatus.IsConsideredDead) {
				// ボスが攻撃準備中かつ生存している場合
				flgDisplay = true;
			}
		} else {
			// pvp
			if(SeqBattle.ChkCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_WEAKON)) {
				// 攻撃準備状態のキャラが居る時
				flgDisplay = true;
			}
		}
		// During a team attack the markers are hidden, but the position and angle below are still
		// refreshed.
		if(flgDisplay) {
			ChrStatus status = RingStatus.Instance.ChrList[G_ObjIndex];
			// チーム攻撃中は表示しない
			if(SeqBattle.ChkTeamAtack(G_ObjIndex)) {
				SetWeakOFF();
			} else {
				G_ObjWeak.SetActive(true);
				// Assumes G_TransAdditionalWeak holds at least AdditionalWeakNumber transforms.
				for(int i = 0; i < status.AdditionalWeakNumber; i++) {
					G_TransAdditionalWeak[i].gameObject.SetActive(true);
				}
			}
			UnityEngine.Vector2 pos = status.GetWeakDispPos();
			G_TransWeak.localPosition = new Vector3(pos.x, pos.y, G_TransWeak.localPosition.z);
			// The main marker's angle comes from WeekPointAngle, indexed by the character's weak
			// ID.
			G_TransWeak.localEulerAngles = new Vector3(G_TransWeak.localEulerAngles.x, G_TransWeak.localEulerAngles.y, NIKU_DATA.WeekPointAngle[(int)RingStatus.Instance.ChrList[G_ObjIndex].GetWeakID()]);

			List<Vector2> _additionalWeakPos = status.AdditionalWeakDispPos;
			List<float> _additionalWeakRot = status.AdditionalWeakDispRot;
			for(int i = 0; i < status.AdditionalWeakNumber; i++) {
				Vector3 _position = G_TransAdditionalWeak[i].localPosition;
				Vector3 _rotation = G_TransAdditionalWeak[i].localEulerAngles;
				pos = _additionalWeakPos[i];
				G_TransAdditionalWeak[i].localPosition = new Vector3(pos.x, pos.y, _position.z);
				G_TransAdditionalWeak[i].localEulerAngles = new Vector3(_rotation.x, _rotation.y, _additionalWeakRot[i]);
			}
		}
	}

	public void SetWeakOFF() {
		G_ObjWeak.SetActive(false);
		SetAdditionalWeakOFF();
	}

	public void SetAdditionalWeakOFF() {
		G_TransAdditionalWeak.ForEach(tr => tr.gameObject.SetActive(false));
	}

	public void SetWeakStatus(bool _statusF) {
		if(_statusF) {
			SetWeakON();
		} else {
			SetWeakOFF();
		}
	}

	public void InitWeakSize() {
		// PvP markers use a fixed 1.95 scale instead of BASE_WEAK_SIZE, applied to the main marker
		// and every additional marker.
		Vector3 _scale = new Vector3(BASE_WEAK_SIZE, BASE_WEAK_SIZE, 1.0f);
		if(SeqBattle.isPvpMode) {
			_scale = new Vector3(1.95f, 1.95f, 1.0f);
		}
		G_TransWeak.localScale = _scale;
		G_TransAdditionalWeak.ForEach(tr => { tr.localScale = _scale; });
	}

	/// <summary>
	/// 追加弱点のみをフェードアウトさせる
	/// pvp限定
	/// </summary>
	/// <param name="_onFinish"></param>
	public void AdditionalWeakPointFadesOut(Action _onFinish) {
		// Every additional marker is shown first, so the fade can find each one active.
		G_ObjWeak.SetActive(true);
		for(int i = 0; i < chrStatus.AdditionalWeakNumber; i++) {
			G_TransAdditionalWeak[i].gameObject.SetActive(true);
		}
		StartCoroutine(AdditionalWeakPointFadesOut_Inner(_onFinish));
	}

	private IEnumerator AdditionalWeakPointFadesOut_Inner(Action _onFinish) {
		var coList = new List<Coroutine>();

		// The fades run in parallel, and the code waits for all of them plus 0.2 s before hiding
		// everything.
		var activeWeak = G_TransAdditionalWeak.Where(_tr => _tr.gameObject.activeInHierarchy);
		activeWeak.ForEach(_tr => {
			var fader = _tr.gameObject.SafeGetComponent<WeakTargetAnimation>();
			coList.Add(StartCoroutine(fader.FadeOut()));
		});
		yield return this.WaitForCoroutineGroup(coList);
		yield return this.WaitForFixedSeconds(0.2f);
		SetWeakOFF();
		// 追加弱点なしでキャラの弱点を表示させたくないのでステータスでOFF
		SeqBattle.ClrCharaStatus(G_ObjIndex, ChrStatus.CHR_USESTS_WEAKON);
		_onFinish.Call();
	}

	public void BottomFireON() {
		bool brkon = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
		HeroAttribute _charaAttr = RingCashManager.GetCharaAttribute(G_ObjIndex, brkon);
		// Attributes map to consecutive effect entries, with attribute value 1 at
		// HOMINGTRAIL_FIRE. Example: an attribute value of 3 selects HOMINGTRAIL_FIRE + 2.
		int efcnotrail = (int) PART_EFC.HOMINGTRAIL_FIRE + ((int) _charaAttr - 1);
		StartComboTrail((PART_EFC) efcnotrail);
	}
	public void BottomFireOFF() {
		StopComboTrail();
	}
	public bool ChkBottomFire() {
		// Reports true if any of the three trail parts exists.
		if(G_TrailPart != null ||
				G_TrailRenderAdjuster != null ||
				G_TrailObject != null) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// SkillAttackによるBackFire表示
	/// </summary>
	/// <param name="_attr"></param>
	public void BackFireSkillAttackON(HeroAttribute _attr) {
		_BackFireON(AURA_STS.SKLATACK, ComboData.Type.None, _attr);
	}

	/// <summary>
	/// SkillChargeによるBackFire表示
	/// </summary>
	/// <param name="_attr"></param>
	public void BackFireSkillChargeON(HeroAttribute _attr) {
		_BackFireON(AURA_STS.SKLREADY, ComboData.Type.None, _attr);
	}

	/// <summary>
	/// ComboAttackによるBackFire表示
	/// </summary>
	/// <param name="_combo_type"></param>
	/// <param name="_attr"></param>
	public void BackFireComboAttackON(Niku.Models.Data.ComboData.Type _combo_type, HeroAttribute _attr) {
		_BackFireON(AURA_STS.COMBO, _combo_type, _attr);
	}

	/// <summary>
	/// スキル演出追加でのBackFire表示
	/// </summary>
	public void BackFireComboAttackExecute() {
		_BackFireON(AURA_STS.COMBO_EX, ComboData.Type.RushAttack);
	}

	/// <summary>
	/// Only one aura exists at a time; a call while one exists is ignored, so changing mode needs
	/// BackFireOFF first. For COMBO with aura type None, no object is created and G_BackFireObject
	/// stays null.
	/// </summary>
	public void _BackFireON(AURA_STS _aurmode = AURA_STS.SKLATACK, ComboData.Type _combo_type = ComboData.Type.RushAttack, HeroAttribute _heroattr = HeroAttribute.Fire) {
		if(G_BackFireObject != null) {
			return;
		}
		if(_aurmode == AURA_STS.COMBO) {
			int _effect_index = 0;
			UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
			ComboSetting.BackAuraEffectType _setType = SeqBattle.Instance.GetBackAuraEffectType(_combo_type);
			switch(_setType) {
				case ComboSetting.BackAuraEffectType.Default:
					_effect_index = (int) PART_EFC.SHOT_BACKLIGHT_FIRE + ((int) _heroattr - 1);
					// オーラエフェクト
					G_BackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
					G_BackFireObject.transform.parent = G_TransChara;
					G_BackFireObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					G_BackFireObject.transform.localPosition = _pos;
					G_BackFireObject.transform.localRotation = Quaternion.identity;
					break;
				case ComboSetting.BackAuraEffectType.Trail: {
						_effect_index = (int) PART_EFC.SHOT_BACKLIGHT_FIRE + ((int) _heroattr - 1);
						// オーラエフェクト
						G_BackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
						G_BackFireObject.transform.parent = G_TransChara;
						G_BackFireObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						G_BackFireObject.transform.localPosition = _pos;
						G_BackFireObject.transform.localRotation = Quaternion.identity;

						// The Trail aura type also starts a skill trail, indexed by attribute in
						// the same way as the aura.
						int efcnotrail = (int) PART_EFC.SKILLTRAIL_FIRE + ((int) _heroattr - 1);
						StartComboTrail((PART_EFC) efcnotrail);
					}
					break;
				case ComboSetting.BackAuraEffectType.None:
					// 何もしないのでbreak;
					break;
			}
		} else if(_aurmode == AURA_STS.SKLREADY) {
			int _effect_index = (int) PART_EFC.SKILLCHARGE_FIRE + ((int) _heroattr - 1);
			// The skill charge and skill attack auras sit 70 units below the centre. Their
			// RenderQueueAdjuster targets the body sprite, which ties their draw order to the
			// body.
			UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0.0f, -70.0f, 1.0f);
			G_BackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			G_BackFireObject.transform.parent = G_TransChara;
			G_BackFireObject.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
			G_BackFireObject.transform.localPosition = _pos;
			G_BackFireObject.transform.localRotation = Quaternion.identity;

			G_BackFireRender = G_BackFireObject.GetComponentInChildren<RenderQueueAdjuster>();
			G_BackFireRender.targetWidget = G_TransBodyImg.gameObject.GetComponent<UISprite>();
		} else if(_aurmode == AURA_STS.SKLATACK) {
			int _effect_index = (int) PART_EFC.SKILLBACK_FIRE + ((int) _heroattr - 1);
			UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0.0f, -70.0f, 1.0f);
			G_BackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			G_BackFireObject.transform.parent = G_TransChara;
			G_BackFireObject.transform.localScale = new UnityEngine.Vector3(1.0f, 1.0f, 1.0f);
			G_BackFireObject.transform.localPosition = _pos;
			G_BackFireObject.transform.localRotation = Quaternion.identity;

			G_BackFireRender = G_BackFireObject.GetComponentInChildren<RenderQueueAdjuster>();
			G_BackFireRender.targetWidget = G_TransBodyImg.gameObject.GetComponent<UISprite>();
			BackFireScaleChg(1.0f);
		} else if(_aurmode == AURA_STS.COMBO_EX) {
			// COMBO_EX uses one fixed effect whatever the attribute, and keeps its ExecuteFA so
			// BackFireStop and BackFireReStart can toggle it.
			int _effect_index = (int) PART_EFC.FRIEND_ATTACK_EXECUTE;
			// オーラエフェクト
			UnityEngine.Vector3 _pos = new UnityEngine.Vector3(0.0f, 0.0f, 1.0f);
			G_BackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], _pos, Quaternion.LookRotation(Vector3.forward)) as GameObject;
			G_BackFireObject.transform.parent = G_TransChara;
			G_BackFireObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			G_BackFireObject.transform.localPosition = _pos;
			G_BackFireObject.transform.localRotation = Quaternion.identity;
			G_FAttackHitEffect = G_BackFireObject.GetComponent<ExecuteFA>();
		}
	}

	/// <summary>
	/// 現在表示しているBackFireを実際に消す
	/// </summary>
	public void BackFireOFF() {
		// Releases the adjuster and the ExecuteFA reference before destroying the object. The
		// combo trail is stopped even when no aura exists.
		if(G_BackFireObject != null) {
			if(G_BackFireRender != null) {
				G_BackFireRender.OnDisable();
				G_BackFireRender = null;
			}
			if(G_FAttackHitEffect != null) {
				G_FAttackHitEffect = null;
			}
			UnityEngine.Object.Destroy(G_BackFireObject);
			G_BackFireObject = null;
		}
		StopComboTrail();
	}

	/// <summary>
	/// 現在表示しているBackFireを見えなくしている
	/// </summary>
	public void BackFireStop() {
		// Keeps the object and its references so BackFireReStart can bring back the same aura.
		if(G_BackFireObject != null) {
			if(G_BackFireRender != null) {
				G_BackFireRender.OnDisable();
			}
			if(G_FAttackHitEffect != null) {
				G_FAttackHitEffect.enabled = false;
			}
			G_BackFireObject.SetActive(false);
		}
	}

	/// <summary>
	/// 現在表示しているBackFireを見えなくしている処理の逆
	/// </summary>
	public void BackFireReStart() {
		if(G_BackFireObject != null) {
			if(G_BackFireRender != null) {
				G_BackFireRender.OnEnable();
			}
			if(G_FAttackHitEffect != null) {
				G_FAttackHitEffect.enabled = true;
			}
			G_BackFireObject.SetActive(true);
		}
	}

	/// <summary>
	/// 現在表示しているBackFireのSetTargetWidgetを変更する
	/// </summary>
	/// <param name="_setTargetWidget"></param>
	public void BackFireSetRenderQueueAdjuster(UISprite _setTargetWidget) {
		// Retargets only when an aura with an adjuster exists, so a COMBO or COMBO_EX aura is left
		// unchanged.
		if(G_BackFireObject != null && G_BackFireRender != null) {
			G_BackFireRender.targetWidget = _setTargetWidget;
		}
	}

	public void DispBackFire(bool _mode) {
		if(_mode) {
			BackFireReStart();
		} else {
			BackFireStop();
		}
	}

	public void _BossBackFireOn(HeroAttribute _heroattr = HeroAttribute.Fire) {
		// The boss aura is a separate object from G_BackFireObject and is likewise created only
		// once. It sits at the centre, with attribute indexing from BOSS_BACKFIRE_FIRE.
		if(G_BossBackFireObject != null) {
			return;
		}

		int _effect_index = (int) PART_EFC.BOSS_BACKFIRE_FIRE + ((int) _heroattr - 1);

		G_BossBackFireObject = GameObject.Instantiate(G_EffectObjects[_effect_index], new Vector3(0.0f, 0.0f, 1.0f), Quaternion.LookRotation(Vector3.forward)) as GameObject;
		G_BossBackFireObject.transform.parent = G_TransChara;
		G_BossBackFireObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		G_BossBackFireObject.transform.localPosition = new Vector3(0.0f, 0.0f, 1.0f);
		G_BossBackFireObject.transform.localRotation = Quaternion.identity;

		G_BossBackFireRender = G_BossBackFireObject.GetComponentInChildren<RenderQueueAdjuster>();
		G_BossBackFireRender.targetWidget = G_TransBodyImg.gameObject.GetComponent<UISprite>();
	}
	#endregion
}
