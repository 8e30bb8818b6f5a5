/*
 * Runs special-skill sequences for the battle class as coroutines that read and write the shared
 * skill slots (G_SklUseID as the user, G_SklHitID as the target), the ring's character list, the
 * ball views, SortFlag and the phase status. The package pair works in two steps: a ChangeChara*
 * coroutine tilts and hides the struck character, attaches effect objects to it and hands them out
 * by callback, then the matching *DamageAndRecover coroutine takes those objects, deals damage,
 * applies rank-based HP recovery and reports the damage by callback. The Devil Tomboy and Angel
 * Wing start methods set skill direction and power, set the phase to SKLEXECWAIT and launch a
 * coroutine. The Devil Tomboy and Brain Buster coroutines set TURNEND when they finish. Between
 * those points each sequence runs a fixed order of jumps, waits for each ball to report
 * CONF_READY, hit effects and damage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;

/*
	デビルトムボウスキルシークエンス
  devil tombstone brain buster angel wing area
*/

public partial class SeqBattle : UIBase
{
	#region パッケージスキル関数

	/// <summary> キャラ規正オフ </summary>
	private IEnumerator PackageCharaDispOff(ChrBall _enBall)
	{
		// Waits one physics step before the tilt starts.
		yield return new WaitForFixedUpdate();

		// Yielding on the started fade holds this coroutine until the 0.075 s fade ends; the Z
		// offset goes linearly from 0 to 90, so at t = 0.5 the character is tilted 45 degrees.
		yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
			_t => { _enBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 90f, _t, NORVIRIX.Easing.Linear), false); },
			0.075f, false));

		// Hidden only after the tilt has finished, so the full rotation plays.
		_enBall.SetCharaDispOFF();

		_enBall.BackFireStop();
		// Here the boss fire is switched off for the hit character (G_SklHitID), while the damage
		// coroutines below test the user slot instead.
		if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
		{
			DispBossFire(G_SklHitID, false);
		}
	}

  private void PackageChrRecover(ChrStatus _mySts){
    // Uses the user's skill rank as the key; a rank missing from MP_RECOVERHP_LIST gives no
    // recovery at all.
    int rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);   
    if( MP_RECOVERHP_LIST.ContainsKey(rank) ){
      // A boss user heals the boss life; otherwise only a user for which ChkCharaCom is false
      // heals player life, so a non-boss slot with ChkCharaCom true gets nothing.
      if(RingCashManager.GetBossSlot() == G_SklUseID)      UpdateBOSSLife(MP_RECOVERHP_LIST[rank], true);
      else if ( !ChkCharaCom(G_SklUseID) ) UpdatePlayerLife(MP_RECOVERHP_LIST[rank], G_SklUseID, SeqBattle_LogConst.RecoverType.SpecialAttack, true);
    }
  }
  private void PackageChrRecoverPvP(ChrStatus _mySts){
    int rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);   
    if( MP_RECOVERHP_LIST.ContainsKey(rank) ){
      // In PvP the side is chosen by team: a user on a team other than this client's heals the
      // enemy life, anything else heals player life.
      if(GetCharaTeam(G_SklUseID) != GetMyClientTeam()) UpdateEnemyLifePvP(MP_RECOVERHP_LIST[rank], true);
      else UpdatePlayerLife(MP_RECOVERHP_LIST[rank], G_SklUseID, SeqBattle_LogConst.RecoverType.SpecialAttack, true);
    }
  }

	#endregion

  #region ミイラパッケージ
  
  /// <summary>
	/// ミイラ生成 
	/// </summary>
  private IEnumerator ChangeCharaMummy(
    Dictionary<string, GameObject> _tmpEffectObjDic,
    ChrStatus _mySts,
    ChrStatus _enSts,
    ChrBall _enBall,
    Action<GameObject> callback
  ){
    GameObject effectObj = null;

    yield return new WaitForFixedUpdate();

    // The enemy must be fully hidden before the display flags are cleared and sorting is turned
    // back on.
    yield return StartCoroutine(PackageCharaDispOff(_enBall));
    SortFlag = true;
    _mySts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    _enSts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    
    // ミイラエフェクト生成
    effectObj = Instantiate(_tmpEffectObjDic["Mummy"], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
    // Parented under the enemy's character base so the mummy takes the place of the hidden
    // character.
    effectObj.transform.parent = _enBall.G_TransChrBase;
    effectObj.transform.Identify();
    // Puts the effect on the same layer as the character base so it renders with it.
    NGUITools.SetLayer(effectObj, _enBall.G_TransChrBase.gameObject.layer);
    effectObj.SetActive(true);

    // A coroutine cannot return a value, so the effect goes back by callback; the caller later
    // passes it in as _mummyeffectObj.
    callback(effectObj);
  }
  
  /// <summary>
  /// ミイラパッケージスキルダメージとHP回復
  /// </summary>
  private IEnumerator MummyPackageDamageAndRecover(
    ChrStatus _mySts,
    ChrBall _myBall,
    ChrStatus _enSts,
    
    GameObject _chreffectObj,
    GameObject _mummyeffectObj,
    
    bool _tmpweak,
    int _skldmg,
    Action<int> _callback
  ){
    yield return new WaitForFixedUpdate();
    
    // The user is hidden for the hit as well, and its boss fire goes off only if the user holds
    // the boss slot.
    _myBall.SetCharaDispOFF();
    _myBall.BackFireStop();
    if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklUseID)
    {
      DispBossFire(G_SklUseID, false);
    }
    
    // ヒット減り演出
    _chreffectObj.SetActive(true);
    SoundManagerUI.Instance.PlaySE(SeId.SE_25);
    _SetSkillHitEffect(G_SklUseID, G_SklHitID, _enSts.nowpos2, 0.2f, false, _tmpweak, _mySts, 1.0f, 1.0f);
    
    // 画面演出
    G_BoundEffect.SetBoundEx(40, 0.075f, false, 15);
    // Waits exactly the 0.075 s given to the bound effect before damage is applied.
    yield return this.WaitForFixedSeconds(0.075f);
    
    // アクション流すよ
    _StartSkillOnomatopoeia(G_SklUseID, 100f, 120f);
    
    // ダメージと回復
    int alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _skldmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// Recovery runs after the damage; the battle mode decides between the team-based PvP path
		// and the boss/player path.
		if(GetBattleMode() == SessionMode.PVP){
			PackageChrRecoverPvP(_mySts);
		}else {
			PackageChrRecover(_mySts);
		}
    
    // ミイラバウンド
    SoundManagerUI.Instance.PlaySE(SeId.SE_127);
    // Without a mummy object the bounce is skipped and the damage is reported at once.
    if (_mummyeffectObj != null) {
      yield return StartCoroutine(_MummyBound(_mummyeffectObj, 5.0f, 1.5f, Effect38_WAIT));
    }
    
    // The damage goes out by callback because the coroutine cannot return it.
    _callback(alldmg);
  }
  
  #endregion
  
  #region チョコレートパッケージ
  
  /// <summary>
	/// チョコ生成 
	/// </summary>
  private IEnumerator ChangeCharaChocolate(
    Dictionary<string, GameObject> _tmpEffectObjDic,
    ChrStatus _mySts,
    ChrStatus _enSts,
    ChrBall _enBall,
    Action<List<GameObject>> callback
  ){
    yield return new WaitForFixedUpdate();

    yield return StartCoroutine(PackageCharaDispOff(_enBall));
    SortFlag = true;
    _mySts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    _enSts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    
    // チョコレートエフェクト生成
    var chocoEffectObj = Instantiate(_tmpEffectObjDic["Package"], Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
    chocoEffectObj.transform.parent = _enBall.G_TransChrBase;
    chocoEffectObj.transform.Identify();
    NGUITools.SetLayer(chocoEffectObj, _enBall.G_TransChrBase.gameObject.layer);
    chocoEffectObj.SetActive(true);
    
    // ハートエフェクト生成
    var kissEffectObj = ParticleEffect.Instance.SetOhertEffect(_tmpEffectObjDic["Kiss"], 0f);
    // The heart effect starts hidden at the enemy's position and is only shown by
    // ValentinePackageDamageAndRecover at the hit.
    kissEffectObj.SetActive(false);
    kissEffectObj.transform.Identify();
    kissEffectObj.transform.localPosition = _enSts.nowpos;
    
    // Order matters: index 0 is the chocolate and index 1 the heart, and the damage coroutine
    // relies on these indices.
    var effectObjList = new List<GameObject>(){chocoEffectObj, kissEffectObj};
    
    callback(effectObjList);
  }
  
  /// <summary>
  /// チョコレートパッケージスキルダメージとHP回復
  /// </summary>
  private IEnumerator ValentinePackageDamageAndRecover(
    ChrStatus _mySts,
    ChrBall _myBall,
    ChrStatus _enSts,
    
    GameObject _chreffectObj,
    List<GameObject> _effectObjList,
    
    bool _tmpweak,
    int _skldmg,
    Action<int> _callback
  ){
    yield return new WaitForFixedUpdate();
    
    _myBall.SetCharaDispOFF();
    _myBall.BackFireStop();
    if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklUseID)
    {
      DispBossFire(G_SklUseID, false);
    }
    
    // ヒット減り演出
    _chreffectObj.SetActive(true);
    // Shows the heart only when the list holds a second, non-null entry.
    if (_effectObjList.Count > 1 && _effectObjList[1] != null) {
      _effectObjList[1].SetActive(true);
    }
    _SetSkillHitEffect(G_SklUseID, G_SklHitID, _enSts.nowpos2, 0.2f, false, _tmpweak, _mySts, 1.0f, 1.0f);
    
    // 画面演出
    G_BoundEffect.SetBoundEx(40, 0.075f, false, 15);
    yield return this.WaitForFixedSeconds(0.075f);
    
    // ダメージと回復
    int alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _skldmg, (int)_GetSkillHitNum(), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		if(GetBattleMode() == SessionMode.PVP){
			PackageChrRecoverPvP(_mySts);
		}else {
			PackageChrRecover(_mySts);
		}
    
    // ハートバウンド
    SoundManagerUI.Instance.PlaySE(SeId.SE_139);
    // The chocolate at index 0 bounces with the same routine and timings as the mummy.
    if (_effectObjList.Count > 0 && _effectObjList[0] != null) {
      yield return StartCoroutine(_MummyBound(_effectObjList[0], 5.0f, 1.5f, Effect38_WAIT));
    }
    
    _callback(alldmg);
  }
  
  #endregion

	#region デビルトムボーススキル

	//////////////////////////////////////////////
	/// デビルトムボーススキル 
	//////////////////////////////////////////////
	
	public void PhaseDeviltomBStart() {
    _PhaseDeviltomBStart();
  }

	public void DevilTomboyBSkillArrow(bool _firstFlag)
	{
    _UpdateTagergetArrow(_firstFlag);
	}
	
	private void _PhaseDeviltomBStart(){
		// The phase character becomes the user only when no user is set yet (-1).
		if(G_SklUseID == -1){
			G_SklUseID = G_Ring.G_PhaseID;
		}

    G_ChrBall[G_SklUseID].SetOffsetRotZ(0f, false);
    SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
    G_ChrBall[G_SklUseID].BottomFireON();
		
    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

    AnotherEffectsDispOnOff(false, new List<int>(){G_SklUseID});
    
    // If start and end vectors coincide the angle is undefined, so the end is moved down by 1; for
    // example ST = ED = (10, 20) gives ED = (10, 19).
    if(G_VectED.x - G_VectST.x == 0 && G_VectED.y - G_VectST.y == 0) G_VectED = new Vector2(G_VectED.x,G_VectED.y-1);
    // The same angle becomes both skill direction and move direction.
    double tmpang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
    G_Ring.ChrList[ G_SklUseID ].setSklDir(tmpang);
    G_Ring.ChrList[ G_SklUseID ].setSklPow(1);
	  // Dash speed is 0.2 of the base speed; the factor 1.0 leaves it unchanged.
	  double myspd = GetBaseSpd() * 0.2 * 1.0;
    G_Ring.ChrList[ G_SklUseID ].setMoveSpd(myspd);
    // The facing sprite changes only when setMoveDir returns true.
    if (G_Ring.ChrList[ G_SklUseID ].setMoveDir(tmpang)){
      G_ChrBall[ G_SklUseID ].ChgChrDir(G_Ring.ChrList[ G_SklUseID ].getDispDir());
    }
    
    // The phase waits in SKLEXECWAIT while the dash coroutine runs; the coroutine sets TURNEND at
    // its end.
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DevilTomB());
	}

	public IEnumerator _PhaseSP_DevilTomB(){
		int     dmage_sum    = 0;       // ダメージ合計
		int     skldmg       = 0;       // チェックなしダメージ計算
		int     alldmg       = 0;       // チェックありダメージ計算
		bool    weakchk      = false;                    // 弱点チェック
		ChrStatus MySts  = G_Ring.ChrList[G_SklUseID];
		ChrStatus EnSts  = G_Ring.ChrList[G_SklHitID];
		ChrBall MyBall   = G_ChrBall[G_SklUseID];

    yield return new WaitForFixedUpdate();
    yield return this.WaitForFixedSeconds(0.25f);
		
    _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 130f, 150f);
    SoundManagerUI.Instance.PlaySE(SeId.SE_61);
    
		MyBall.SetBoundKick();
		
		// ジャンプする位置の決定
		Vector3 _stpos = MySts.nowpos;
		Vector3 _edpos = EnSts.nowpos;
    
		MySts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    
		// The dash reports its multi-hit damage through the callback, which seeds dmage_sum before
		// the final hit.
		yield return StartCoroutine(_DeviltomB_JumpMoveHitCheck(_stpos, _edpos,
		  (int r) => { dmage_sum = r; }
		));
		
		/////
		// チェックあり
		bool _enhit_flg = true;
		// The closing hit on the main target happens only if it is still alive; unlike the dash
		// hits it uses the weakness check.
		if (!isChrAlive( G_SklHitID )) _enhit_flg = false;
		if (_enhit_flg){
		  SoundManagerUI.Instance.PlaySE(SeId.SE_29);
			weakchk  = ChkHitWeak( G_SklHitID, G_SklUseID, -1);
			skldmg = GetSkillDamageWeakCheck(G_SklHitID, weakchk);
      Vector2 medpos;
      // The hit effect sits at the midpoint between user and target.
      medpos = NikuMath.GetMedPoint(MySts.nowpos2, EnSts.nowpos2);
			_SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, medpos, 0.2f, true, weakchk, MySts);
			HitManager.setHit( G_SklUseID, G_SklHitID, MySts.nowpos2 );
			
			// The final hit passes -1 as its hit count, where the dash hits pass 1; its damage is
			// added to the dash total.
			alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skldmg , -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
			dmage_sum += alldmg;
			SetHitDmagePos( G_SklHitID, G_SklUseID, alldmg, true, false );
		}
		
    // The total of dash and final hits is passed on to spMobAnaStart.
    yield return StartCoroutine(spMobAnaStart(dmage_sum));

    SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
    AnotherEffectsDispOnOff(true, new List<int>(){G_SklUseID});
		
		MyBall.ClrBoundKick();
		MyBall.BottomFireOFF();
		
		///// 速度初期化
		for(int ii=0; ii<20; ii++){
			// Every one of the 20 slots has its move speed reset, not only the user.
			G_Ring.ChrList[ ii ].setMoveSpd(0);
		}
		
    SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// デビルトムボウダッシュスキルの移動/多重HIT処理
	/// </summary>
	/// <param name="_stpos">移動開始の座標</param>
	/// <param name="_edpos">移動終了の座標</param>
	private IEnumerator _DeviltomB_JumpMoveHitCheck(Vector2 _stpos, Vector2 _edpos, Action<int> callback){
		yield return new WaitForFixedUpdate();
		ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
		ChrBall _myball = G_ChrBall[G_SklUseID];

		int   _damage_sum  = 0;
		int   _atkcnt   = 0;
		float _atkwait  = 0.0f;
    
    float frametime = 0.0f;
		
		// One pass per physics step until _atkcnt reaches 5. The count only rises while
		// STS_FLAG_ENAB_ATK is set and _atkwait has reached DEVIL_WAIT_TIME, so there are five
		// attack windows.
		while(_atkcnt<5){
			if(_mysts.chkStatusFlag(NIKU_ENUMS.STS_FLAG_ENAB_ATK)){
				_mysts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
				_atkwait += UnityEngine.Time.deltaTime;
				if(_atkwait >= DEVIL_WAIT_TIME){
					_atkwait = 0;
					_atkcnt++;
					
					if(_atkcnt<5){
						// For counts 1 to 4 the flag is cleared and a new kick starts. While it is
						// clear the else branch wipes the hit records, so the same characters can
						// be hit again in the next window.
						_mysts.clrStatusFlag(NIKU_ENUMS.STS_FLAG_ENAB_ATK);
						_myball.SetBoundKick();
					}
				}
				Vector2 medpos  = Vector2.zero;      // 中点位置
				
				int id=0;
				for(; id<20; id++){
					ChrStatus _othsts = G_Ring.ChrList[ id ];
					
					if(!isChrAlive(id)) continue;
					if(ChkTeamAtack(id)) continue;
          if(_othsts.IsInvisible) continue;
          // After the fifth window the main target is skipped, since _PhaseSP_DevilTomB deals its
          // final hit separately.
          if(_atkcnt>=5 && id==G_SklHitID) continue;
					
					float dx = _othsts.nowpos.x - _mysts.nowpos.x;
					float dy = _othsts.nowpos.y - _mysts.nowpos.y;
					double dist = System.Math.Sqrt((dx * dx) + (dy * dy));

					// Hit range is twice the user's sizeH plus the other's sizeH; sizeH 10 and 8
					// give 28. Out of range, the hit record is cleared so a character can be hit
					// again when it comes back into range.
					if(dist > _mysts.sizeH * 2D + _othsts.sizeH){
						HitManager.clrHit( G_SklUseID, id );
					}else{
						// Knocked-back characters and those already recorded as hit are skipped,
						// so each one takes at most one hit per pass through range.
						if(G_ChrBall[ id ].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK){ continue; }
					  if(HitManager.chkHit( G_SklUseID, id )){ continue; }
            SoundManagerUI.Instance.PlaySE(SeId.SE_33);
						int _skldmg;
						bool _weakchk;
						
						// Dash hits take GetSkillDmage with weakness forced off.
						_skldmg = (int)GetSkillDmage(id);
						
						_weakchk = false;
						medpos  = NikuMath.GetMedPoint(_mysts.nowpos2, _othsts.nowpos2);
						_SetSkillHitEffect(G_Ring.G_PhaseID, id, medpos, 0.2f, true, _weakchk, _mysts);
						HitManager.setHit( G_SklUseID, id, _mysts.nowpos2 );
						
						int _tmpdmg = (int)ACTUAL_SP_UpdateDmage( id, G_SklUseID, _skldmg , 1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
						_damage_sum += _tmpdmg;
						SetHitDmagePos(id, G_SklUseID, _tmpdmg, true, false);
					  
						// The knockback keeps the character out of further dash hits until its
						// state changes.
						G_ChrBall[id].SetKnockBack();
					}
				}
			}else{
				int id=0;
				while(id<20){
					HitManager.clrHit( G_SklUseID, id );
					id++;
				}
			}
			
			// The start-to-end distance is the full length of the dash.
			double _tmpspd = NikuMath.GetPoint2Dist( _stpos, _edpos);
			
      // Progress rises by 1.2 times deltaTime per pass while the tested status bit is clear, and
      // it is clamped at 1.
      if(!_mysts.chkStatusFlag(65536ul)){
        frametime += UnityEngine.Time.deltaTime*1.2f;
        if(frametime >= 1.0f) frametime = 1.0f;
      }
			
      double _tmpdir = _mysts.getMoveDir();
			Vector2 tmpmov = NikuMath.GetAng2Vect( _tmpspd , _tmpdir);
      tmpmov = new Vector2(tmpmov.x * frametime , tmpmov.y * frametime);
			// Position is start plus a vector of the dash length along the move direction, scaled
			// by progress; a length of 100 with progress 0.5 puts the user 50 units out.
			_mysts.setNowPos( new Vector3( _stpos.x + tmpmov.x , _stpos.y + tmpmov.y, _mysts.nowpos.z), false);

			yield return new WaitForFixedUpdate();
		}
    
		// Reports only the dash hits; the caller adds the final hit.
		callback(_damage_sum);
	}

	#endregion
	
  #region ブレーンバ
  /// <summary>ブレーンバスター</summary>
  public void PhaseSP_BrainBuster(){
    StartCoroutine(_PhaseSP_BrainBuster());
  }

  private IEnumerator BackDropAnimSlide(Vector2 nowPos, float enemySizeH, ChrBall MyBall, float throwDir, float slideTurnSpeed)
  {
    // Sideways jump-turn by enemySizeH in the throw direction; each step waits for CONF_READY
    // before the next.
    MyBall.SetCommonJumpTurn(nowPos, nowPos + new Vector2(enemySizeH * throwDir, 0), 0.1f, slideTurnSpeed, 0, throwDir * 90, 0);
    while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    yield return this.WaitForFixedSeconds(0.25f);
    // 180度回転
    MyBall.SetCommonRot(throwDir*90, 0, slideTurnSpeed);
    while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    yield return this.WaitForFixedSeconds(0.5f);
  }

  /// <summary>ブレーンバスター</summary>
  private IEnumerator _PhaseSP_BrainBuster(){
    yield return new WaitForFixedUpdate();
    
    GameObject tmpgo  = null;

    ChrBall   MyBall  = G_ChrBall[G_SklUseID];
    ChrBall   EnBall  = G_ChrBall[G_SklHitID];
    ChrStatus MySts   = G_Ring.ChrList[G_SklUseID];
    ChrStatus EnSts   = G_Ring.ChrList[G_SklHitID];

    // The grab point is twice the user's sizeH above the enemy.
    Vector3 grabOffset = new Vector3(0, MySts.sizeH*2.0f);

    float throwDir = 1.0f;
    // Enemies at x <= 0 are thrown to the left (-1), all others to the right.
    if(EnSts.nowpos.x <= 0) throwDir = -1.0f;

    MyBall.BackFireOFF();
    MyBall.ChgChrIdleOFF();

    AnotherEffectsDispOnOff(false, new List<int>(){G_SklUseID, G_SklHitID}, true);

    int     alldmg       = 0;       // ダメージ合計
    bool    tmpweak      = false;                    // 弱点チェック
    int     skldmg       = 0;                        // ダメージ
    
    // Damage and weakness are fixed before the animation, and applied only after the throw.
    tmpweak     = ChkHitWeak( G_SklHitID, G_SklUseID, -1);
    skldmg      = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
    
    Vector3 enpos = EnSts.nowpos;
    Vector3 mypos = MySts.nowpos;

    // ジャンプ移動ターン
    MyBall.SetCommonJump(mypos, (enpos - grabOffset * 0.2f), 0.0f, PB_1ST_JUMP_HEIGHT);
    while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    
    // Zooms in on the enemy position captured before the jump.
    RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f); 
    // 少し待つよ
    yield return this.WaitForFixedSeconds(0.25f);
    // Automatic sorting is off while explicit priorities hold, and the enemy gets the larger
    // value. Sorting comes back on later, before damage is applied.
    SortFlag = false;
    MyBall.SetPriority(852);
    EnBall.SetPriority(872);

    MySts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    EnSts.setStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    
    EnBall.ChgChrIdleOFF();
    
    // Lifts the enemy by the grab offset and flips it 180 degrees.
    EnBall.SetCommonJumpTurn(enpos, (enpos + grabOffset), 0, 8.0f, 0, 180, 0);
    while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    
    yield return this.WaitForFixedSeconds(0.1f);
    
    while(!_StartCutin(0)) yield return new WaitForFixedUpdate();
    // Idle is forced off on every frame while the cut-in plays.
    while(!_WaitCutinEnd()){
      EnBall.ChgChrIdleOFF();
      yield return new WaitForFixedUpdate();
    }

    // Positions are read again because both characters moved before the cut-in.
    enpos = EnSts.nowpos;
    mypos = MySts.nowpos;
    
    EnBall.SetShadowOFF();
    EnBall.ChgChrIdleOFF();
    // The user's slide is not awaited and runs alongside the enemy's throw; a later loop waits for
    // MyBall to report ready.
    StartCoroutine(BackDropAnimSlide(MySts.nowpos2, EnSts.sizeH * 1.5f, MyBall, throwDir, PB_1ST_JUMP_HEIGHT));
    // The enemy is thrown from its own position onto the user's.
    EnBall.SetCommonJumpTurn(enpos, mypos, DEVIL_WAIT_TIME, PB_1ST_JUMP_HEIGHT, 180, 180, 0);
    while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    SoundManagerUI.Instance.PlaySE(SeId.SE_29);
    SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
    #region hiyoko draw
    // The effect is placed at the user's position and rotated further down by the skill direction
    // minus 90 degrees.
    tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[ G_SklUseID ].nowpos.x, G_Ring.ChrList[ G_SklUseID ].nowpos.y,
      MyBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f);
    #endregion
    _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[ G_SklHitID ].nowpos, 0.25f, false, tmpweak, G_Ring.ChrList[ G_SklUseID ]);
    _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 30f, 50f);
    G_BoundEffect.SetBoundEx(40, 0.5f, false, 15);
    tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() - 90.0d));
    
    yield return this.WaitForFixedSeconds(1.0f);
    EnBall.SetCommonRot(180, 180 + throwDir * 90, PB_1ST_JUMP_HEIGHT);
    while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    MyBall.ChgChrIdleON();
    EnBall.ChgChrIdleON();
    EnBall.SetShadowON();

    while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    SortFlag = true;
    MySts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    EnSts.clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
    charaDispUpdate();
    
    // Only the BrainBuster type uses plain damage; every other type goes through the add-status
    // variant.
    if(G_SkillType1 == Niku.Models.Data.SpecialData.Type.BrainBuster) {
      alldmg = (int)ACTUAL_SP_UpdateDmage( G_SklHitID, G_SklUseID, skldmg , -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }
    else {
      alldmg = (int)ACTUAL_SP_UpdateDamageWithAddStatus( G_SklHitID, G_SklUseID, skldmg , -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
    }

    // The number shown is the damage minus the enemy's stored skill damage; 500 with 200 stored
    // shows 300.
    int _bkupDamage = G_Ring.ChrList[ G_SklHitID ].getSklDmage();
    SetHitDmagePos( G_SklHitID, G_SklUseID, alldmg - _bkupDamage, false, false);
    yield return this.WaitForFixedSeconds(1.0f);
    
    while(G_ChrBall[ G_SklHitID ].GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
    
    yield return this.WaitForFixedSeconds(0.1f);
    MyBall.ChgChrIdleON();
    RingCamera.ZoomOUT(0.25f);
    
    yield return this.WaitForFixedSeconds(0.1f);
    
		///// 速度初期化
		for(int ii=0; ii<20; ii++){
			G_Ring.ChrList[ ii ].setMoveSpd(0);
		}
    
    // Mobage掛け算演出
    yield return StartCoroutine(spMobAnaStart(alldmg));
    // エフェクトを消す
    if(tmpgo != null) {
      // The effect is destroyed only after the Mobage multiplier display has finished.
      Destroy(tmpgo);
      tmpgo = null;
    }

    while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();

    // Rotation and pose are reset only for an enemy that is alive, not dead and not gone.
    if(EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara()){
      while(EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY) yield return new WaitForFixedUpdate();
			EnBall.SetOffsetRotZ(0f, false);
      SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
    }
    EnBall.ChgChrIdleON();

    // Other effects come back for both characters, matching the earlier call that hid them.
    AnotherEffectsDispOnOff(true, new List<int>(){G_SklUseID, G_SklHitID}, true);
    
    SetPhaseSts(PHASE_STS.TURNEND);
  }
  #endregion

	#region エンジェルウィングスキル

  public void PhaseAngelWingStart() {
    _PhaseAngelWingStart();
  }

	public void AngelWingCloseSkillArrow(bool _firstFlag)
	{
    _InputAreaScale(_firstFlag, 45f, 2f);
	}

  private void _PhaseAngelWingStart(){
    // Unlike the Devil Tomboy start, the phase character always becomes the user here.
    G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ(0f, false);
    SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		
		G_SklUseID = G_Ring.G_PhaseID;
    
    /////
    StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
    
    Vector2 tmppos = new Vector2(G_VectED.x, G_VectED.y);
    Vector2 spos = new Vector2(G_VectST.x, G_VectST.y);
    // Here the start vector, not the end, is moved down by 1 when the two coincide.
    if(spos.x - tmppos.x == 0 && spos.y - tmppos.y == 0)  spos = new Vector2(spos.x, spos.y - 1);
    G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklDir(NikuMath.GetPoint2Ang(tmppos, spos));
    G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklPow(1);

    // The phase waits in SKLEXECWAIT while __FireFlower_AngelWing_Once runs.
    SetPhaseSts(PHASE_STS.SKLEXECWAIT);
    // 本体は __FireFlower_AngelWing_Once (SeqBattle_FireRayBossAndFireFlowerAngelWing.cs)
    StartCoroutine(__FireFlower_AngelWing_Once());
  }

	/// <summary>
	/// Shakes the character for 0.3 s. Each time GulTime reaches 0.01 s, the next pass puts it 8
	/// units right or left of its saved x, alternating. The offsets do not add up, and the saved
	/// position is restored at the end.
	/// </summary>
	private IEnumerator _AngelWingReadyMove(int _id){
    yield return new WaitForFixedUpdate();

		G_ChrBall[ _id ].ChgChrIdleOFF();
    // The life gauge is hidden only for characters that are enemies of this client.
    if(ChkMyClientEnemy(_id)) G_ChrLife[ _id ].SetGuageDispOFF();

    Vector3 _nowpos = G_Ring.ChrList[_id].nowpos;
    float ReadyMoveTime = 0.3f;
    float GulTime = 0;
    bool _gulflg = false;
    bool _side_flg = false;
    while(ReadyMoveTime > 0){
      if(_gulflg){
        if(_side_flg){
          G_Ring.ChrList[ _id ].setNowPos(new Vector3( _nowpos.x + 8.0f , _nowpos.y, _nowpos.z), false);
        }else{
          G_Ring.ChrList[ _id ].setNowPos(new Vector3( _nowpos.x - 8.0f , _nowpos.y, _nowpos.z), false);
        }
        _side_flg = !_side_flg;
        _gulflg = false;
      }else{
        GulTime += Time.fixedDeltaTime;
        if(GulTime >= 0.01f){
          _gulflg = true;
          GulTime = 0;
        }
      }
      ReadyMoveTime -= Time.fixedDeltaTime;
      yield return new WaitForFixedUpdate();
    }
    // Restores the exact position saved before the shake.
    G_Ring.ChrList[ _id ].setNowPos(_nowpos, false);
  }
	
	private IEnumerator _AngelWingUpMove(int _id){
    yield return new WaitForFixedUpdate();
		// The path angle comes from the user's skill direction, while the start point comes from
		// _id.
		ChrStatus _mysts = G_Ring.ChrList[ G_SklUseID ];
		double  _angle   = _mysts.getSklDir();
		
    Vector3 _stpos1 = G_Ring.ChrList[ _id ].nowpos;
    // The end point is offset from the start point by a vector of length AS_SHOT_RANGE along the
    // skill angle.
    Vector3 _edpos1 = _stpos1 + (Vector3)NikuMath.GetAng2Vect( AS_SHOT_RANGE , _angle);
    
    var cr = StartCoroutine(NORVIRIX.Fade.FloatFade(
      _t => {
				// Over 0.5 s the character spins 1080 degrees (three turns) at linear speed while
				// its position eases in and out along the path.
				G_ChrBall[ _id ].SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, 1080f, _t, NORVIRIX.Easing.Linear), false);
        G_Ring.ChrList[ _id ].setNowPos(
          NORVIRIX.Fade.Lerp(_stpos1, _edpos1, _t, NORVIRIX.Easing.QuadInOut), false);
			},
		  0.5f, false));
    // The shadow fade is not awaited; only the movement fade is.
    StartCoroutine(G_ChrBall[ _id ].ShadowScaleOut(0.15f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
    yield return cr;
	}
	
	#endregion
	
}
