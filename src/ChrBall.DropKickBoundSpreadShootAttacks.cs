/*
 * Per-frame state handlers and setup methods for a player character's combo attacks: a target
 * drop, a wall-bouncing rush, a radial spread burst, an aimed three-way shot, a paired leap strike
 * and the start of a diamond dust combo. Each public SetCombo_ method primes shared fields and
 * calls SetConf with a start state, and each _ChrBallSub_ handler subtracts Time.deltaTime,
 * advances its phase and calls SetConf for the next state. G_MoveWait is the shared countdown,
 * G_AtkComIndex the sub-phase and G_AtkComCnt the bounce or wave counter. Coroutines claim bullet
 * slots or instantiate effect prefabs over several fixed updates and hand control back through
 * SetConf or a flag. Most sequences end by clearing CHR_USESTS_SPABLON and switching to
 * CONF_COMBORETST or CONF_READY.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using NORVIRIX;

//////////
//プレイヤー側の攻撃系キャラスクリプト
////////
public partial class ChrBall : UIPartsBase
{
	//--------------------------------------------------------------------------------

	#region【update】コンボドロップ


	/// <summary>
	/// コンボ共通：ドロップ１
	/// </summary>
	void _ChrBallSub_DROPAIM()
	{
		float	_x		= 0;
		float	_y		= 0;
	
		// The character is snapped to the stored end point G_MoveED before the wait starts, so the
		// drop that follows begins from there.
		_x = G_MoveED.x;
		_y = G_MoveED.y;
		//
		G_MoveWait = 0.15f;

		//ターゲットにカメラフォーカス
		if(RingCamera.ZoomGetSts()==RingCamera.RINGCAMSTS.ZOOM && RingCamera.ZoomGetID() == G_ObjIndex){
			// The camera zooms out only if it is currently zoomed and the zoom belongs to this
			// character.
			RingCamera.ZoomOUT(0.25f);
		}


		//HPゲージ
		Vector3 _vect = new Vector3(_x, _y, G_Transform.localPosition.z);
		// Writing the position into SeqBattle's record keeps the HP gauge aligned with the
		// character.
		SeqBattle.SetCharaPosi(G_ObjIndex, _vect);

		// The combo type for the current break state picks the wait state. Three types have their
		// own wait state, and every other type falls through to the generic CONF_DROPWAIT.
		ComboData.Type _type = StageDataManager.Instance.GetCharaComboDataType(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		if(_type == ComboData.Type.FlyingAttackB) SetConf(CONF_STS.CONF_DROPWAIT_B, false);
		else if(_type == ComboData.Type.AshuraGyorai) SetConf(CONF_STS.CONF_ASHURAGYORAI_DROPWAIT, false);
		else if(_type ==ComboData.Type.PoisonNeedleFlyingElbow ) SetConf(CONF_STS.CONF_POISONNEEDLE_DROPWAIT, false);
		else SetConf(CONF_STS.CONF_DROPWAIT, false);
	}
	/// <summary>
	/// Waits out the 0.15 s set by the aim step, then places the aim marker, records the drop path
	/// from the current position to the target and moves to the attack state.
	/// </summary>
	void _ChrBallSub_DROPWAIT()
	{
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0)
		{
			return;
		}

		if (G_AimTransform != null)
		{
			// 標的スプライト位置設定
			Vector3 _targetPos;
			// A G_TargetID of -1 means there is no target. The marker then goes to a fixed point,
			// which differs from the fixed drop end used below.
			if ( G_TargetID == -1 )
			{
				_targetPos = new Vector3( 0.0f, 85.0f, 0.0f );
			}
			else
			{
				_targetPos = SeqBattle.GetCharaPosi( G_TargetID );
			}
			G_AimTransform.localPosition = new Vector3( _targetPos.x, _targetPos.y, 0.0f );
		}

		// ドロップパラメータ設定
		G_MoveST = new Vector2( G_Transform.localPosition.x, G_Transform.localPosition.y );

		Vector3 posVec;
		if ( G_TargetID == -1 )
		{
			posVec = new Vector3( 0.0f, 65.0f, 0.0f );
		}
		else
		{
			posVec = SeqBattle.GetCharaPosi( G_TargetID );
		}
		G_MoveED =  new Vector2( posVec.x, posVec.y );
		G_MoveSPD = 5;
		// Progress does not start at zero. With G_MoveSPD 5 it starts at about 0.083, and
		// DROPATACK adds 5 × deltaTime on each call, so at 60 fps it reaches 1 after about 11
		// calls.
		G_MoveFRM = 0.01656659f * G_MoveSPD;

		// ジャンプでドロップ
		G_JumpBody.SetJump(64f, G_MoveSPD, 1);

		// The jump is started with the same G_MoveSPD that drives the ground progress.
		SetConf(CONF_STS.CONF_DROPATACK, false);
	}
	/// <summary>
	/// Moves linearly from G_MoveST to G_MoveED by the progress fraction G_MoveFRM. When the
	/// fraction reaches 1 it snaps to the end, registers the combo hit and starts a 0.1 s pause.
	/// </summary>
	void _ChrBallSub_DROPATACK()
	{
		float	_x		= 0;
		float	_y		= 0;

		// 時間
		if (( G_MoveFRM += Time.deltaTime * G_MoveSPD ) >= 1 )
		{
			_x = G_MoveED.x;
			_y = G_MoveED.y;

			// The hit is registered only on the landing call, because the state changes to
			// CONF_DROPEND in the same step.
			SeqBattle.SetComboAtack(G_ObjIndex);

			// ドロップしたらしばらく止める
			G_MoveWait = 0.1f;

			SetConf(CONF_STS.CONF_DROPEND, false);
		}
		else
		{
			// Example: with start (0,0), end (100,50) and progress 0.4, the character is placed at
			// (40,20).
			_x = G_MoveST.x + ( G_MoveED.x - G_MoveST.x ) * G_MoveFRM;
			_y = G_MoveST.y + ( G_MoveED.y - G_MoveST.y ) * G_MoveFRM;
		}
		
		// HPゲージの位置をデータ位置にセットしてから実移動を行う
		Vector3 _vect = new Vector3(_x, _y, G_Transform.localPosition.z);
		SeqBattle.SetCharaPosi(G_ObjIndex, _vect);
		// The movement vector always uses the full start-to-end angle, not the remaining path.
		SeqBattle.SetCharaVect(G_ObjIndex, SeqBattle.GetBaseSpd(), NikuMath.GetPoint2Ang(G_MoveST, G_MoveED));
	}
	void _ChrBallSub_DROPEND()
	{
		// G_MoveWait is reused here: it is set to 0.3 before CONF_COMBORETST, which matches the
		// leap strike's ending.
		if ((G_MoveWait -= Time.deltaTime) <= 0)
		{
			G_MoveWait = 0.3f;
			SetConf(CONF_STS.CONF_COMBORETST, false);
			SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
		}
	}

	#endregion

	//--------------------------------------------------------------------------------

	#region 【update】コンボ二段


	/// <summary>
	/// コンボ共通：二段
	/// </summary>
	/// <param name="_movedir"></param>
	/// <param name="_combotype"></param>
	public void SetCombo_BoundAtack(double _movedir, ComboData.Type _combotype)
	{
		// AURA_BASE_TIME is the delay before BOUNDSTART launches the rush.
		G_MoveWait = AURA_BASE_TIME;

		// The value sets how many wall bounces happen before deceleration. Any other combo type
		// leaves G_AtkComCntMax unchanged.
		switch(_combotype)
		{
		case ComboData.Type.BoundAttack:
			G_AtkComCntMax = 3;
			break;
		case ComboData.Type.BoundAttackB:
			G_AtkComCntMax = 4;
			break;
		case ComboData.Type.FiveBoundAttack:
			G_AtkComCntMax = 5;
			break;
		}

		// The field is cleared so that BOUNDSTART shows an effect object only when the coroutine
		// has created one.
		_BoundtmpObj = null;
		G_AtkComAngle = _movedir;
		G_StartPOS = new Vector2( G_Transform.localPosition.x, G_Transform.localPosition.y );


		// FiveBoundAttack first builds its effect object asynchronously and waits in
		// CONF_GENERALCOMBOWAIT. The coroutine then switches to CONF_BOUNDSTART on success, or to
		// CONF_BOUNDEND if no prefab is found.
		if(_combotype ==  ComboData.Type.FiveBoundAttack){
			StartCoroutine(_BoundAttackCreateEffect());
			SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
			return;
		}else{
			SetConf(CONF_STS.CONF_BOUNDSTART, false);
		}
	}
	void _ChrBallSub_BOUNDSTART()
	{
		// If G_MoveWait is already negative, the countdown is skipped and the rush launches on
		// this call.
		if ( G_MoveWait >= 0 )
		{
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0)
			{
				return;
			}
		}

		SeqBattle.SetComboAtack(G_ObjIndex);

		SeqBattle.SetCharaDir(G_ObjIndex, G_AtkComAngle);

		if( _BoundtmpObj != null )
		{
			_BoundtmpObj.SetActive(true);
		}

		// ConboB
		int _gemcount = RingCashManager.GetCharaComboValueB(G_ObjIndex,SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn)-1;
		if(_gemcount < 0){ _gemcount = 0; }else if(_gemcount > 3 ){ _gemcount = 3; }
		HeroAttribute _attr = RingCashManager.GetCharaAttribute(G_ObjIndex,SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
		StartComboRariat(PART_EFC.FRIEND_LARIATLV1+((int)_attr -1)*4 +_gemcount , G_AtkComAngle + 90 );
		// The +90 turns the sprite to match the movement angle, in the same way as after each wall
		// reflection.
		SetOffsetRotZ((float)(G_AtkComAngle + 90), false);

		// Phase 1 is acceleration. The bounce counter and speed start from zero.
		G_AtkComIndex = 1;
		G_AtkComCnt = 0;
		G_AtkComSpeed = 0;

		Vector3	_posVec2 = SeqBattle.GetCharaPosi(G_ObjIndex);
		// The sound-word effect is placed at a random offset between -40 and
		// ICON_EFFECT_N_SIZE_POS from the character, on each axis.
		float _randF_1 = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float _onoX = _posVec2.x + _randF_1;
		float _randF_2= (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
		float _onoY = _posVec2.y + _randF_2;
		HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_09, _onoX, _onoY, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

		SetConf(CONF_STS.CONF_BOUNDEXEC, false);
	}
	/// <summary>
	/// In phase 1 the speed rises by COMBO_BOUND_ADD per call up to COMBO_BOUND_SPD. Phase 2 keeps
	/// that speed, and phase 3 slows down to zero and then ends the attack. Phase 3 is entered only
	/// from the bounce counter below.
	/// </summary>
	void _ChrBallSub_BOUNDEXEC()
	{
		switch (G_AtkComIndex)
		{
		case 1:
			G_AtkComSpeed += COMBO_BOUND_ADD;
			if (G_AtkComSpeed >= COMBO_BOUND_SPD)
			{
				G_AtkComSpeed = COMBO_BOUND_SPD;
				G_AtkComIndex = 2;
			}
			SeqBattle.SetCharaSpeed(G_ObjIndex, G_AtkComSpeed );
			break;
		case 2:	// 何もしない
			break;
		case 3:
			G_AtkComSpeed -= COMBO_BOUND_ADD;
			if (G_AtkComSpeed <= 0)
			{
				G_AtkComSpeed = 0;
				G_AtkComIndex = 4;
				StopComboRariat();
				// Once the character is at rest, the lariat and combo-attack flag are cleared and
				// a 0.5 s wait runs before BOUNDEND resets it.
				SeqBattle.ClrComboAtack(G_ObjIndex);
				G_MoveWait = 0.5f;
				SetConf(CONF_STS.CONF_BOUNDEND, false);
				return;
			}
			SeqBattle.SetCharaSpeed(G_ObjIndex, G_AtkComSpeed);
			break;
		}
		Vector2 _vect;
		// While the boss KO animation flag is set, movement runs at 1/30 of the current speed.
		if(!SeqBattle.Instance.G_BossKoAnimeFlag){
			_vect = NikuMath.GetAng2Vect( G_AtkComSpeed, SeqBattle.GetCharaDir(G_ObjIndex) );
		}else{
			_vect = NikuMath.GetAng2Vect( G_AtkComSpeed/30f, SeqBattle.GetCharaDir(G_ObjIndex) );
		}
		SeqBattle.AddCharaPosi(G_ObjIndex, _vect);

		// 反射していたら向き変更
		if (SeqBattle.ChkWallBound(G_ObjIndex, false, true, NIKU_ENUMS.NIKUDIR.NONE) != 0)
		{			
			// Each reflection counts once. Example: BoundAttack has a limit of 3, so the third
			// reflection starts deceleration, and reflections during deceleration still add to the
			// counter.
			G_AtkComCnt++;
			if (G_AtkComCnt >= G_AtkComCntMax)
			{
				G_AtkComIndex = 3;
			}

			// SeqBattle has already changed the direction on reflection, so the sprite is turned
			// to the new heading.
			SetOffsetRotZ((float)(SeqBattle.GetCharaDir(G_ObjIndex) + 90), false);

			Vector3	_posVec2 = SeqBattle.GetCharaPosi(G_ObjIndex);
			float _randF_1 = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
			float _onoX = _posVec2.x + _randF_1;
			float _randF_2= (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
			float _onoY = _posVec2.y + _randF_2;
			HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_09, _onoX, _onoY, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

		}

	}
	void _ChrBallSub_BOUNDEND()
	{
		// After the wait, the pattern, facing, speed and tilt return to neutral, and the bounce
		// effect object is destroyed before the combo ends.
		if ((G_MoveWait -= Time.deltaTime) <= 0)
		{
			SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
			SeqBattle.SetCharaDir(G_ObjIndex, -90);
			SeqBattle.SetCharaSpeed(G_ObjIndex, 0);
			SetOffsetRotZ(0f, false);

			if (_BoundtmpObj != null)
			{
				Destroy(_BoundtmpObj);
				_BoundtmpObj = null;
			}

			SetConf(CONF_STS.CONF_COMBORETST, false);
		}
	}
	

	/// <summary>
	/// The coroutine waits one fixed update and fetches the combo prefab. It then tries up to 100
	/// times to instantiate it, with one fixed update between tries, and ends the combo through
	/// CONF_BOUNDEND if the prefab is missing or every try fails.
	/// </summary>
	IEnumerator _BoundAttackCreateEffect()
	{
		// １フレームだけ置く
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_BoundtmpObj = null;
		GameObject _ComboObj = null;
		_ComboObj = _getComboPrefab(false);
			
		if(_ComboObj == null){
			SetConf(CONF_STS.CONF_BOUNDEND, false);
			yield break;
		}
		
		for (int _cnt = 1; _cnt <= 100; _cnt++)
		{
			if (_BoundtmpObj == null)
			{
				_BoundtmpObj = Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
				if(_BoundtmpObj == null){
					yield return YieldInstructionCache.WaitForFixedUpdate;
				}
			}
			if (_BoundtmpObj != null)
			{
				// The instance is parented under the character base, its transform is reset and
				// its layer is matched so it renders with the character.
				_BoundtmpObj.transform.parent = G_TransChrBase;
				_BoundtmpObj.transform.localScale = Vector3.one;
				_BoundtmpObj.transform.localPosition = Vector3.zero;
				_BoundtmpObj.transform.localEulerAngles = Vector3.zero;
				// The instance stays hidden until BOUNDSTART activates it at launch.
				_BoundtmpObj.SetActive(false);
				NGUITools.SetLayer(_BoundtmpObj, G_TransChrBase.gameObject.layer);

				break;
			}
			if (_cnt >= 100)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				// とりあえず、このコンボを無視させる
				SetConf(CONF_STS.CONF_BOUNDEND, false);
				yield break;
			}

			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		SetConf(CONF_STS.CONF_BOUNDSTART, false);
	}

	#endregion

	//--------------------------------------------------------------------------------

	#region 【update】コンボ_スパークリング＆バースト


	/// <summary>
	/// コンボ指輪：スパークリング＆バースト
	/// </summary>
	public void SetCombo_SpreadAttack()
	{
		// With a zero wait, SPREADATTACKSTART finishes setup on its first call.
		G_MoveWait = 0f;

		SetConf(CONF_STS.CONF_SPREADATTACKSTART, false);
	}
	void _ChrBallSub_SPREADATTACKSTART()
	{
		if ( G_MoveWait >= 0 )
		{
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0)
			{
				return;
			}

			// プレハブ生成
			for (int _cnt = 0; _cnt < SPREAD_MAX_CNT; _cnt++)
			{
				// A pool of SPREAD_MAX_CNT bullets is created. A slot ID of -1 means not yet
				// claimed, and a false flag means not yet launched.
				BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSPREAD);
				SpreadBulletID[_cnt] = -1;
				SpreadBulletFlg[_cnt] = false;
			}

			G_AtkComCnt = 0;
			G_AtkComIndex = 0;
			SpreadSpriteAngle = 0;
			G_AtkComFrame = 0;

			SetConf(CONF_STS.CONF_SPREADATTACKEXEC, false);
		}
	}
	/// <summary>
	/// Phase 0 fixes the level, phase 1 fires waves and tracks live bullets, and phase 2 stops all
	/// bullets and returns the character to ready.
	/// </summary>
	void _ChrBallSub_SPREADATTACKEXEC()
	{
		int _combolv = RingCashManager.GetCharaComboValueB(G_ObjIndex,SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);

		switch (G_AtkComIndex)
		{
		case 0:
			// 猛威スパークリング＆バーストの表示は必ずLv.1以上
			G_AtcComLevel = _combolv;
			if( G_AtcComLevel < 1 )
				G_AtcComLevel = 1;
			else if( G_AtcComLevel > 4 )
				G_AtcComLevel = 4;

			G_AtkComIndex = 1;
			break;
		case 1:
			SpreadFinishFlg = true;
			// The row for the level lists bullets per wave, and its length is the number of waves.
			// A wave starts once 0.25 s have accumulated and no fire coroutine is pending.
			if( G_AtkComCnt < SpreadBulletFireNums[G_AtcComLevel-1].Length )
			{
				SpreadFinishFlg = false;
				if( ( G_AtkComFrame += Time.deltaTime) >= 0.25f && !SpreadFireSetFlg )
				{
					SpreadFireSetFlg = true;
					StartCoroutine( SpreadBulletFireCoroutine() );
				}
			}
			// A live bullet is stopped when its animation ends or when the hit check against it
			// succeeds. Any bullet still moving keeps the attack from finishing.
			for (int _cnt = 0; _cnt < SPREAD_MAX_CNT; _cnt++)
			{
				if( SpreadBulletID[_cnt] == -1 )
					continue;

				if (BulletManager.ChkActiveBullet(SpreadBulletID[_cnt]) == false)
					continue;

				if( BulletManager.ChkAnmEnd( SpreadBulletID[_cnt] ) )
				{
					BulletManager.StopBullet( SpreadBulletID[_cnt] );
				}
				else
				{
					SpreadFinishFlg = false;
					if( SeqBattle.Instance.ComboNowBulletPosHitCheck ( G_ObjIndex, SpreadBulletID[_cnt], 15) )
					{
						BulletManager.StopBullet( SpreadBulletID[_cnt] );
					}
				}
			}
			if ( G_AtkComCnt >= SpreadBulletFireNums[G_AtcComLevel-1].Length && SpreadFinishFlg )
			{
				G_AtkComIndex = 2;
			}
			else
			{
				// ターン毎のアルゴリズム
				SpreadSpriteAngle = (SpreadSpriteAngle + 3f) % SPREAD_BULLET_ANGLE;
			}
			break;
		case 2:
			G_AtkComFrame = 0;
			for (int _cnt = 0; _cnt < SPREAD_MAX_CNT; _cnt++)
			{
				if( SpreadBulletID[_cnt] == -1 )
					continue;

				BulletManager.StopBullet( SpreadBulletID[_cnt] );
			}

			SeqBattle.ClrComboAtack(G_ObjIndex);
			SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
			SeqBattle.SetCharaDir( G_ObjIndex, -90);
			SeqBattle.SetCharaSpeed( G_ObjIndex, 0);
			SetOffsetRotZ(0f, false);
			SeqBattle.ClrComboUse(G_ObjIndex);
			SeqBattle.ClrCharaStatus( G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
			SetConf(CONF_STS.CONF_READY, false);
			break;
		}
	}

	/// <summary>
	/// The coroutine claims free pool bullets into unclaimed slots until the count for the current
	/// wave is reached. If the pool is short, it waits a fixed update and retries, keeping the
	/// count already claimed.
	/// </summary>
	IEnumerator SpreadBulletFireCoroutine()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		SpreadFireSetFlg = true;
		int _bulletNum = 0;
		while( true )
		{
			for (int _cnt = 0; _cnt < SPREAD_MAX_CNT; _cnt++)
			{
				if( SpreadBulletID[_cnt] == -1 )
				{
					int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSPREAD, G_ObjIndex);
					if (_id != -1)
					{
						SpreadBulletID[_cnt] = _id;
						BulletManager.SetBulletScale(SpreadBulletID[_cnt], SPREAD_BULLET_SCALE);
						_bulletNum++;
						if( _bulletNum >= SpreadBulletFireNums[G_AtcComLevel-1][G_AtkComCnt] )
							break;
					}
				}
			}
			if ( _bulletNum < SpreadBulletFireNums[G_AtcComLevel-1][G_AtkComCnt] )
			{
				Debug.Log("空き番号が取れなかったYO！");
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			else
			{
				_bulletNum = 0;
				// Prefab用バースト
				SpreadAttack_Angle = SPREAD_BULLET_ANGLE / SpreadBulletFireNums[G_AtcComLevel-1][G_AtkComCnt];
				float _angle = 0;

				GameObject _BulletObj = _getComboPrefab(false);

				Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);

				float _randF_1 = (float)NikuMath.GetRandFloat(-80f, DH_SPD_BULLET2NDDOWN);
				float _onoX = _myPos.x + _randF_1;
				float _randF_2 = (float)NikuMath.GetRandFloat(-80f, DH_SPD_BULLET2NDDOWN);
				float _onoY = _myPos.y + _randF_2;
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);
				
				for (int _cnt = 0; _cnt < SPREAD_MAX_CNT; _cnt++)
				{
					if( SpreadBulletID[_cnt] == -1 )
						continue;

					// Slots launched in earlier waves keep their flag, so each wave launches only
					// its newly claimed bullets.
					if( SpreadBulletFlg[_cnt] == true )
						continue;
						
					BulletManager.SetComboGameObject( SpreadBulletID[_cnt] , _BulletObj);
					
					Vector2 _st_pos = new Vector2(GetPos().x, GetPos().y);
					Vector2 _ed_pos = _st_pos + NikuMath.GetAng2Vect(1000,_angle);
					// Each bullet travels from the character toward a point 1000 units away along
					// its angle.
					BulletManager.SetAnimeMovePos( SpreadBulletID[_cnt], _st_pos, _ed_pos, 10, Bullet.DIRTYPE.HEAD);
					
					_angle += SpreadAttack_Angle;
					_bulletNum++;
					
					SpreadBulletFlg[_cnt] = true;
					
					if( _bulletNum >= SpreadBulletFireNums[G_AtcComLevel-1][G_AtkComCnt] )
						_bulletNum--;
				}
				
				// The frame timer is reset, the wave is counted, and the flag is cleared so EXEC
				// can start the next wave.
				G_AtkComFrame = 0;
				G_AtkComCnt++;
				SpreadFireSetFlg=false;
				break;
			}
		}
	}

	#endregion

	//--------------------------------------------------------------------------------

	#region【update】コンボ_フルバースト＆ビッグバースト


	/// <summary>
	/// コンボ指輪：ショット
	/// </summary>
	public bool	SetCombo_ShootAttack(double _movedir)
	{
		G_MoveWait = 0f;

		Vector2 _st_pos = new Vector2 (G_Transform.localPosition.x, G_Transform.localPosition.y);
		// A target is chosen from the current position. If there is none, the method returns false
		// and leaves the state unchanged.
		G_TargetID = SeqBattle.GetShootAttackTarget(_st_pos);
		if (G_TargetID != -1)
		{
			Vector2 _ed_pos = new Vector2 (SeqBattle.GetCharaPosi(G_TargetID).x, SeqBattle.GetCharaPosi(G_TargetID).y);
			G_AtkComAngle = NikuMath.GetPoint2Ang(_st_pos, _ed_pos);

			SetConf(CONF_STS.CONF_SHOOTATTACKSTART, false);
			return true;
		}
		return false;
	}
	void _ChrBallSub_SHOOTATTACKSTART()
	{
		if ( G_MoveWait >= 0)
		{
			G_MoveWait -= Time.deltaTime;
			if (G_MoveWait > 0)
			{
				return;
			}

			for (int _cnt = 0; _cnt < SHOOT_MAX_CNT; _cnt++)
			{
				BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHOOT);
				ShootBulletID[_cnt] = -1;
				ShootBulletFlg[_cnt] = false;
			}

			G_AtkComCnt = 0;
			G_AtkComFrame = 0.0f;
			G_AtkComIndex = 0;
			ShootSpriteAngle = 0.0f;
			ShootFinishFlg = false; 
			ShootFireSetFlg = false;

			SetConf(CONF_STS.CONF_SHOOTATTACKEXEC, false);
		}
	}
	void _ChrBallSub_SHOOTATTACKEXEC()
	{
		switch (G_AtkComIndex)
		{
		case 0:
			// The clamped level is also the number of volleys. Example: level 3 fires three
			// volleys of three bullets.
			G_AtcComLevel = RingCashManager.GetCharaComboValueB( G_ObjIndex ,SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
			if( G_AtcComLevel < 1 )
				G_AtcComLevel = 1;
			else if( G_AtcComLevel > 4 )
				G_AtcComLevel = 4;
			G_AtkComIndex = 1;
			break;
		case 1:
			ShootFinishFlg = true;
			if( G_AtkComCnt < G_AtcComLevel )
			{
				ShootFinishFlg = false;
				if( ( G_AtkComFrame += Time.deltaTime) >= 0.25f && !ShootFireSetFlg )
				{
					StartCoroutine( ShootBulletFireCoroutine() );
				}
			}

			for (int _cnt = 0; _cnt < SHOOT_MAX_CNT; _cnt++)
			{
				if( ShootBulletID[_cnt] == -1 )
					continue;
				
				if (BulletManager.ChkActiveBullet(ShootBulletID[_cnt]) == false)
					continue;
				
				// Only bullets that have been launched are tracked. Claimed but unlaunched slots
				// are skipped.
				if( ShootBulletFlg[_cnt] == false )
					continue;
				
				if( BulletManager.ChkAnmEnd( ShootBulletID[_cnt] ) )
				{
					BulletManager.StopBullet( ShootBulletID[_cnt] );
				}
				else
				{
					ShootFinishFlg = false;

					//弾とのヒット判定、攻撃処理
					SeqBattle.CheckComboBulletHit( G_ObjIndex, ShootBulletID[_cnt], 10, RingCashManager.GetCharaComboAtackRate(G_ObjIndex,SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn) );
				}
			}
			if ( G_AtkComCnt >= G_AtcComLevel && ShootFinishFlg )
			{
				G_AtkComIndex = 2;
			}
			else
			{
				// ターン毎のアルゴリズム
				ShootSpriteAngle = (ShootSpriteAngle + SHOOT_SPRITE_ANGLE) % SPREAD_BULLET_ANGLE;
			}
			break;
		case 2:
			G_AtkComFrame = 0;
			for (int _cnt = 0; _cnt < SHOOT_MAX_CNT; _cnt++)
			{
				if( ShootBulletID[_cnt] == -1 )
					continue;
				
				BulletManager.StopBullet( ShootBulletID[_cnt] );
			}

			SeqBattle.ClrComboAtack(G_ObjIndex);
			SeqBattle.SetCharaPat( G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT );
			SeqBattle.SetCharaDir( G_ObjIndex, -90);
			SeqBattle.SetCharaSpeed( G_ObjIndex, 0);
			SetOffsetRotZ(0f, false);
			SeqBattle.ClrComboUse(G_ObjIndex);
			SeqBattle.ClrCharaStatus( G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
			SetConf(CONF_STS.CONF_READY, false);
			break;
		}
	}
	/// <summary>
	/// Each volley claims three free bullets, retrying on later fixed updates if the pool is short,
	/// and fires them at G_AtkComAngle - 45, + 0 and + 45.
	/// </summary>
	IEnumerator ShootBulletFireCoroutine()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		ShootFireSetFlg = true;
		int _bulletNum = 0;
		while( true )
		{
			for (int _cnt = 0; _cnt < SHOOT_MAX_CNT; _cnt++)
			{
				if( ShootBulletID[_cnt] == -1 )
				{
					int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHOOT, G_ObjIndex);
					if (_id != -1)
					{
						ShootBulletID[_cnt] = _id;
						BulletManager.SetBulletScale(ShootBulletID[_cnt], SHOOT_BULLET_SCALE);
						_bulletNum++;
						if( _bulletNum >= 3 ) break;
					}
				}
			}
			if ( _bulletNum < 3 )
			{
				Debug.Log("空き番号が取れなかったYO！");
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
			else
			{
				_bulletNum = 0;
				// Prefab用バースト
				float _angle = -45;

				GameObject _BulletObj = _getComboPrefab(false);


				Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);

				float _randF_1 = (float)NikuMath.GetRandFloat(DH_SPD_BULLET2NDDOWN, -80f);
				float _onoX = _myPos.x + _randF_1;
				float _randF_2 = (float)NikuMath.GetRandFloat(DH_SPD_BULLET2NDDOWN, -80f);
				float _onoY = _myPos.y + _randF_2;
				HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_08, _onoX, _onoY, 0.55f, 0.0f, 0.0f, 1.0f, 1.0f, HitEffect.HIT_REGIST_MODE.COMMON);

				for (int _cnt = 0; _cnt < SHOOT_MAX_CNT; _cnt++)
				{
					if( ShootBulletID[_cnt] == -1 )
						continue;

					if ( ShootBulletFlg[_cnt] == true )
						continue;
						
					BulletManager.SetComboGameObject(ShootBulletID[_cnt], _BulletObj);
					
					Vector2 _st_pos = new Vector2 (GetPos().x, GetPos().y);
					Vector2 _ed_pos = _st_pos + NikuMath.GetAng2Vect(1000, G_AtkComAngle + _angle );
					BulletManager.SetAnimeMovePos( ShootBulletID[_cnt], _st_pos, _ed_pos, 10, Bullet.DIRTYPE.HEAD);
					
					_angle += 45f;
					_bulletNum++;
					
					ShootBulletFlg[_cnt] = true;
					
					if( _bulletNum >= 3 )
						_bulletNum--;
				}
				
				G_AtkComFrame = 0;
				G_AtkComCnt++;
				ShootFireSetFlg = false;
				break;
			}
		}
	}

	#endregion

	//--------------------------------------------------------------------------------

	#region 【update】二人の必殺拳


	/// <summary>
	/// コンボ：二人の必殺技
	/// </summary>
	void _ChrBallSub_DropAtackB()
	{
		// When the wait is over, the state is switched first and then the leap coroutine is
		// started.
		G_MoveWait -= Time.deltaTime;
		if (G_MoveWait > 0)
			return;
		
		SetConf(CONF_STS.CONF_DROPATACK_B, false);
		StartCoroutine ( _NikuDropAtack() );
	}
	/// <summary>
	/// Over 0.3 s the character slides linearly to the target, or to (0,85) when there is none,
	/// while its offset rises with SinOut and it tilts. It then falls back over 0.2 s. A crack is
	/// placed at the target, the hit is registered, and after 0.1 s the combo ends.
	/// </summary>
	IEnumerator _NikuDropAtack()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		int myid = G_ObjIndex;
		ChrBall MyBall =  SeqBattle.GetChrBall( myid );
		ChrStatus MySts = SeqBattle.GetChrStatus( myid );
		// Both positions are copied once, so the lerp end points stay fixed while setNowPos moves
		// the character.
		Vector3 mypos = MySts.nowpos;

		int enid = G_TargetID;
		Vector3 enpos = new Vector3(0,85);
		if ( enid != -1 )
		{
			ChrStatus EnSts = SeqBattle.GetChrStatus( enid );
			enpos = EnSts.nowpos;
		}

		if (G_AimTransform != null)
		{
			// 標的スプライト位置設定
			G_AimTransform.localPosition = new Vector3( enpos.x, enpos.y, 0.0f ) ;
		}

		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			MySts.setNowPos( new Vector3( Fade.Lerp(mypos.x, enpos.x , _t, Easing.Linear), Fade.Lerp( mypos.y, enpos.y, _t, Easing.Linear), mypos.z ) , false);
			MyBall.SetOffsetPos( new Vector2(0, Fade.Lerp( 0, NKB_OFS_JUMPY, _t, Easing.SinOut)));
			
			// The tilt direction depends on which side of x = 0 the character starts.
			if( mypos.x < 0)
			{
				MyBall.SetOffsetRotZ( Fade.Lerp(0,-NKB_ROT_JUMP, _t, Easing.Linear), false );
			}else
			{
				MyBall.SetOffsetRotZ( Fade.Lerp(0,NKB_ROT_JUMP, _t, Easing.Linear), false );
			}
			
		}, 0.3f, false));
		yield return StartCoroutine(Fade.FloatFade(delegate(float _t)
		{
			MyBall.SetOffsetPos( new Vector2(0, Fade.Lerp( NKB_OFS_JUMPY, 0, _t, Easing.Linear)));
		}, 0.2f, false));
		
		GimicManager.Instance.SetGimicPrefab(enpos.x, enpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 0.5f, 0.5f, null);
		SeqBattle.SetComboAtack(G_ObjIndex);

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

		MyBall.SetOffsetRotZ( 0f, false );

		G_MoveWait = 0.3f;
		SeqBattle.ClrCharaStatus(G_ObjIndex, (ulong)ChrStatus.CHR_USESTS_SPABLON);
		SetConf(CONF_STS.CONF_COMBORETST, false);
		yield break;
	}
	#endregion

	//--------------------------------------------------------------------------------

	#region 【update】ダイアモンドダスト

	/// <summary>
	/// コンボ指輪：ダイアモンドダスト
	/// </summary>
	public void	SetCombo_DiamondDust()
	{
		// The start wait is taken from PolaNailAttackRadius.
		G_MoveWait = PolaNailAttackRadius;

		ChgChrIdleOFF();
		SetShadowOFF();
		BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);

		// _StartCombo_DiamondDust runs the combo, while the state waits in CONF_GENERALCOMBOWAIT.
		StartCoroutine(_StartCombo_DiamondDust());
		SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
	}

	#endregion

	//--------------------------------------------------------------------------------
}
