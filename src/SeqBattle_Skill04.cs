/*
 * Runs two special-move sequences for the battle. For the tornado move, PhaseTatsumakiStart resets
 * the per-use state and aims the skill. It then starts _PhaseAttackTatsumaki, which reserves a
 * COMBOSHARE bullet and moves it. On every fixed update it runs the hit check, the wall check and
 * the animation-end check. Each new hit starts _PhaseTatsumakiAnimeOn, which lifts, spins and
 * drops the target, adds its damage to tj_damage_sum and lowers _TatusmakiNowAnimeCnt. The attack
 * waits for that count to reach zero before passing the total to spMobAnaStart. For the leg
 * lariat, _PhaseSP_Area damages every target inside a circle limited by two edges 45 degrees
 * either side of the skill direction.
 */
using NORVIRIX;
using Beltelio;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//	SeqBattleクラス　Skill追加分03
//--------------------------------------------------------------------------------------
//	必殺技演出用シーケンス
//--------------------------------------------------------------------------------------
public partial class SeqBattle
{
	/// <summary>
	/// 必殺技演出-２フェイズ
	/// </summary>
	public	void	PhaseTatsumakiStart()
	{
		// The public entry only forwards to the private setup so both share one body.
		_PhaseTatsumakiStart();
	}
	private	void	_PhaseTatsumakiStart()
	{
		// These fields are shared with _TatsumakiHitChk and every _PhaseTatsumakiAnimeOn, so they
		// must be reset before the attack coroutine starts.
		_TatsumakiLastChrId	= new List<int>();
		_TatsumakiFirstHit	= true;
		_TatsumakiLastHitId	= -1;

		// Counts target animations still running: raised once per new hit in _TatsumakiHitChk and
		// lowered at the end of each _PhaseTatsumakiAnimeOn.
		_TatusmakiNowAnimeCnt = 0;
		if(G_SklUseID == -1) {
			G_SklUseID	= G_Ring.G_PhaseID;
		}
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
		SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_SklUseID	= G_Ring.G_PhaseID;

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		// Start and end are taken the other way round here: _st comes from G_VectED and _ed from
		// G_VectST.
		var	_st		= new Vector2(G_VectED.x, G_VectED.y);
		var	_ed		= new Vector2(G_VectST.x, G_VectST.y);
		// Identical points would give no direction, so the end is moved down by 1 to keep the
		// angle defined.
		if (((_ed.x - _st.x) == 0) && ((_ed.y - _st.y) == 0))
		{
			_ed	= new Vector2(_ed.x, _ed.y - 1);
		}
		// The angle gains 90 and is wrapped only when it reaches 360, e.g. 300 becomes 390 and
		// then 30.
		double	ang	= NikuMath.GetPoint2Ang(_ed, _st) + 90.0;
		if(ang >= 360.0) {
			ang		%= 360.0;
		}
		float	_dist	= (float)_GetPoint2NormSpd(_st, _ed);
		float	_powwait	= _dist - 0.5f;
		if(_powwait < DEVIL_WAIT_TIME){
			_powwait	= DEVIL_WAIT_TIME;
		}

		G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir((float)((ang) % 360));
		G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1);	// パワー決まりなし

		// The coroutine runs only up to its first WaitForFixedUpdate here, so the phase status
		// below is already SKLEXECWAIT when its real work begins.
		base.StartCoroutine( _PhaseAttackTatsumaki() );

		//------
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
	}

	private	IEnumerator _PhaseAttackTatsumaki()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//	たつまき必殺
		tj_damage_sum   = 0;
		var	_bulletType	= BulletManager.BULLETTYPE.COMBOSHARE;
		BulletManager.CreateBullet(_bulletType);

		GameObject _BulletObj	= null;

		// The bullet travels from G_VectED toward G_VectST, without the +90 used for the stored
		// skill direction.
		var	_zang		= NikuMath.GetPoint2Ang(G_VectED, G_VectST);

		int		_ShtBulletID	= -1;

		_BulletObj				= GetSkillEffect();
		// Without an effect object the move ends the turn at once.
		if(_BulletObj == null)
		{
			SetPhaseSts(PHASE_STS.TURNEND);
			yield break;
		}

		// Retry budget in fixed updates; it is reset and reused for each of the three waiting
		// loops below.
		var _G_MoveWait			= 100.0f;

		//------
		var	_prefab_scale		= Vector3.one;
		// A rank missing from Tatsumaki_prefab_scale keeps the bullet at Vector3.one.
		var	_rank				= StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
		if(Tatsumaki_prefab_scale.ContainsKey(_rank)) {
			_prefab_scale		= Tatsumaki_prefab_scale[_rank];
		}
		while (true)
		{
			int	ct;
			// Polls for a free bullet of this type for the user, giving up with TURNEND after 100
			// tries.
			if((ct = BulletManager.SerchFreeBullet(_bulletType, G_SklUseID)) != -1)
			{
				_ShtBulletID	= ct;
				BulletManager.SetBulletScale(_ShtBulletID, _prefab_scale);
				break;
			}
			--_G_MoveWait;
			if (_G_MoveWait <= 0)
			{
				Debug.LogError("prefabみつからないんじゃぁ～～");
				SetPhaseSts(PHASE_STS.TURNEND);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The user's status icons are hidden while the tornado moves and shown again only after
		// every hit animation ends.
		G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(false);
		G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(false);
		G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleOFF();

		//------
		BulletManager.SetComboGameObject(_ShtBulletID, _BulletObj);

		// The path runs AS_SHOT_RANGE from the user's current position along _zang.
		var _st_pos		= new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
		var	_ed_pos 	= _st_pos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, _zang);
		BulletManager.SetAnimeMovePos(_ShtBulletID, _st_pos, _ed_pos, 12.75f, Bullet.DIRTYPE.NONE);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_45, 1.0f);

		_StartSkillOnomatopoeia(G_SklUseID, 100, 120);
		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

 		// Per frame the hit check runs before the end check, so the last frame can still register
 		// hits.
 		_G_MoveWait	= 100.0f;
		var endchk_f		= false;
		while(!endchk_f)
		{
			_TatsumakiHitChk(_ShtBulletID, _rank);
			_hideTatsumaki(_ShtBulletID, _zang, _rank);
			endchk_f	= (_TatsumakiAnmChk(_ShtBulletID));

			--_G_MoveWait;
			if (_G_MoveWait <= 0)
			{
				Debug.LogError("弾の移動がおわらないんじゃぁ～～");
				SetPhaseSts(PHASE_STS.TURNEND);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// A longer pause (KUMO_SPD_WAIT) follows only if something was hit; otherwise 0.2 seconds.
		if(_TatsumakiLastHitId != -1){
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, KUMO_SPD_WAIT);
		}
		else{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		}

		_G_MoveWait	= 100.0f;
		// If the hit animations do not finish within 100 fixed updates, the turn ends without
		// restoring the icons or running spMobAnaStart.
		while (_TatusmakiNowAnimeCnt != 0)
		{
			--_G_MoveWait;
			if (_G_MoveWait <= 0)
			{
				Debug.LogError("落下移動終了待ちがおわらないんじゃぁ～～");
				SetPhaseSts(PHASE_STS.TURNEND);
				yield break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		G_ChrBall[G_Ring.G_PhaseID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_Ring.G_PhaseID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[G_Ring.G_PhaseID].SetStatusIconEffectBaseDisp(true);

		yield return base.StartCoroutine(spMobAnaStart(tj_damage_sum));

		G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleON();
		// The gauge is shown again only when ChkMyClientEnemy is true for the user.
		if(ChkMyClientEnemy(G_Ring.G_PhaseID)) {
			G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
		}
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	/// <summary>
	/// Runs once per hit target. The target is lifted 1000 units over 2.5 while TatsumakiBrow spins
	/// it. It then drops back upside down over 4.0, takes damage and returns to idle only if still
	/// active.
	/// </summary>
	private	IEnumerator _PhaseTatsumakiAnimeOn(int _Str)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//------
		G_ChrBall[_Str].ChgChrIdleOFF();
		//------

		var	_stpos		= new Vector2(0, (0));
		var	_edpos		= new Vector2(0, (1000f));
		G_ChrBall[_Str].SetOffsetMove(_stpos, _edpos, 2.5f);

		if(ChkMyClientEnemy(_Str)) {
			G_ChrLife[_Str].SetGuageDispOFF();
		}
		G_ChrBall[_Str].SetStatusEffectBaseDisp(false);
		G_ChrBall[_Str].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[_Str].SetStatusIconEffectBaseDisp(false);
		base.StartCoroutine( TatsumakiBrow(_Str) );
		base.StartCoroutine( G_ChrBall[_Str].ShadowScaleOut(0.2f, 0, 0, 0) );

		// A CONF_READY result marks the end of the offset move; these loops have no timeout.
		while (G_ChrBall[_Str].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, .15f);

		_stpos		= new Vector2(0, (1000f));
		_edpos		= new Vector2(0, 0);
		G_ChrBall[_Str].SetOffsetRotZ(180f, true);
		G_ChrBall[_Str].SetOffsetMove(_stpos, _edpos, 4.0f);
		base.StartCoroutine(G_ChrBall[_Str].ShadowScaleIn(0.1f, 0, 0, 0));

		while (G_ChrBall[_Str].GetConf() != ChrBall.CONF_STS.CONF_READY)
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// Only the first target to land during this use shakes the screen, because the flag is
		// reset in the setup.
		if(_TatsumakiFirstHit) {
			G_BoundEffect.SetBoundEx(60, 0.3f, false, 15, false);
			_TatsumakiFirstHit	= false;
		}

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

		if(ChkMyClientEnemy(_Str)) {
			G_ChrLife[_Str].SetGuageDispON();
		}
		// The first target to land becomes G_SklHitID when none is set yet.
		if(G_SklHitID == -1) {
			G_SklHitID	= _Str;
		}

		// Damage starts from the weak-point check and is then adjusted by ACTUAL_SP_UpdateDmage as
		// the LAST hit.
		var _tmpweak = ChkHitWeak(_Str, G_Ring.G_PhaseID, -1, true, false, false);
		var _dmage	= GetSkillDamageWeakCheck(_Str, _tmpweak);
		_dmage		= (int)ACTUAL_SP_UpdateDmage(
			_Str,
			G_SklUseID,
			_dmage,
			-1,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST
		);
		SetCharaPat(_Str, NIKU_ENUMS.DISPPAT.DMAGE);

		_SetSkillHitEffect(
			G_Ring.G_PhaseID,
			_Str,
			G_Ring.ChrList[_Str].nowpos,
			0.25f,
			false,
			_tmpweak,
			G_Ring.ChrList[G_Ring.G_PhaseID],
			1f,
			1f,
			false);
		SetHitDmagePos(_Str, -1, (int)_dmage, false, false, true);

		//  HIT LOG DATA SET
		tj_damage_sum   += _dmage;

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_34, 1.0f);

		G_ChrBall[_Str].SetStatusEffectBaseDisp(true);
		G_ChrBall[_Str].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[_Str].SetStatusIconEffectBaseDisp(true);

		// Targets that are dead, not alive or gone stay in the damage pose and are not rotated
		// back.
		if(G_Ring.ChrList[_Str].chkAliveChara(false) && !G_Ring.ChrList[_Str].chkDeadChara(false) &&
			 !G_Ring.ChrList[_Str].chkLeaveChara())
		{
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

			//------
			G_ChrBall[_Str].SetOffsetRotZ(0, false);
			G_ChrBall[_Str].ChgChrIdleON();
			SetCharaPat(_Str, NIKU_ENUMS.DISPPAT.WAIT);
			//------

		}
		// Lowered on every path that reaches here, so the attack coroutine can stop waiting.
		--_TatusmakiNowAnimeCnt;
	}

	/// <summary>
	/// Returns true once the bullet's move animation has ended, which ends the attack's per-frame
	/// loop.
	/// </summary>
	private bool _TatsumakiAnmChk(int _ShtBulletID)
	{
		var	_ret	= true;

		//------
		if(!BulletManager.ChkAnmEnd(_ShtBulletID)) {
			_ret	= false;
		}
		return _ret;
	}

	const float TATUMAKI_HIDE_RANGE	= 40f;
	/// <summary>
	/// The walls are x at -300 and 300 and y at -260 and 440, and the bullet's edge is taken 40
	/// units out. For example, x = 270 gives 310 ≥ 300, which counts as a wall touch and starts
	/// StopTatsumaki.
	/// </summary>
	private void _hideTatsumaki(int _ShtBulletID, double _zang, int _rank)
	{
		var	_ofset	= TATUMAKI_HIDE_RANGE;

		//------
		var	_dang	= _zang;
		var	_posx	= BulletManager.GetBulletPos(_ShtBulletID).x;
		var _posy	= BulletManager.GetBulletPos(_ShtBulletID).y;
		var		_hitf	= false;
		if((_posx - _ofset) <= -300f)
		{
			_posx	= -300f + _ofset + 2f;
			_dang	= NikuMath.ChkTurnDir(_dang, NIKU_ENUMS.NIKUDIR.RT);
			_hitf	= true;
		}
		else
		if((_posx + _ofset) >= 300f)
		{
			_posx	= 300f - _ofset - 2f;
			_dang	= NikuMath.ChkTurnDir(_dang, NIKU_ENUMS.NIKUDIR.LT);
			_hitf	= true;
		}

		if((_posy - _ofset) <= -260f)
		{
			_posy	= -260f + _ofset + 2f;
			_dang	= NikuMath.ChkTurnDir(_dang, NIKU_ENUMS.NIKUDIR.UP);
			_hitf	= true;
		}
		else
		if((_posy + _ofset) >= 440f)
		{
			_posy	= 440f - _ofset - 2f;
			_dang	= NikuMath.ChkTurnDir(_dang, NIKU_ENUMS.NIKUDIR.DW);
			_hitf	= true;
		}
		if(_hitf)
		{
			base.StartCoroutine( StopTatsumaki ( _ShtBulletID ));
		}
	}
	/// <summary>
	/// Pauses all COMBOSHARE bullets and fades this one out over 0.15. It then stops them and
	/// restores alpha to 1 so the pooled bullet is visible when reused.
	/// </summary>
	private IEnumerator StopTatsumaki (int _ShtBulletID)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		BulletManager.PoseTypeBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		yield return base.StartCoroutine (Fade.FloatFade(t =>
		{
			var _a = Fade.Lerp(1f, 0f, t, Easing.Linear);
			BulletManager.Instance.SetBaseBulletAlpha (_ShtBulletID, _a);
		}, 0.15f));
		BulletManager.StopTypeBullet(BulletManager.BULLETTYPE.COMBOSHARE);
		BulletManager.Instance.SetBaseBulletAlpha (_ShtBulletID, 1f);
		yield break;
	}
	/// <summary>
	/// Spins the target from 0 to 540 degrees, one and a half turns, over 0.25.
	/// </summary>
	private IEnumerator TatsumakiBrow (int _Str)
	{
        yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return base.StartCoroutine (Fade.FloatFade(t =>
		{
			G_ChrBall[_Str].SetOffsetRotZ (Fade.Lerp (0f, 540f, t, Easing.Linear), false);
		}, 0.25f));
		yield break;
	}

	private	void	_TatsumakiHitChk(int _ShtBulletID, int _rank)
	{
		var	_pstrnum = 0;

		// The hit radius is the user's sizeH times the rank factor. With sizeH 30 and factor 2 it
		// is 60, and a target with sizeH 20 is hit within 80.
		var	_hitarea = G_Ring.ChrList[G_Ring.G_PhaseID].sizeH;
		var	_hitsize = 0f;
		if(Tatsumaki_hit_area.ContainsKey(_rank)) {
			_hitarea *= Tatsumaki_hit_area[_rank];
		}
		// Scans character slots 0 to 19.
		for(var ii = 0; ii < 20; ii++)
		{
			var _chrSts	= G_Ring.ChrList[ii];
			if(!_chrSts.isTargetChr()) {
				continue;
			}
			// After the bullet's animation ends, no new hits are taken.
			if(BulletManager.ChkAnmEnd(_ShtBulletID)) {
				continue;
			}

			_hitsize	= _chrSts.sizeH;
			var	_shtpos	= BulletManager.GetBulletPos(_ShtBulletID);
			// Hits are recorded under 20 plus the bullet id, so each target is hit once per
			// bullet.
			_pstrnum	= (20 + _ShtBulletID);

			var	_distx	= _chrSts.nowpos.x - _shtpos.x;
			var	_disty	= _chrSts.nowpos.y - _shtpos.y;
			var	_dist	= System.Math.Sqrt((_distx * _distx) + (_disty * _disty));

			if(_dist <= (_hitsize + _hitarea))
			{
				if(HitManager.chkHit(_pstrnum, ii))
				{
					continue;
				}

				_TatsumakiLastChrId.Add(ii);
				_TatsumakiLastHitId	= ii;
				// Raised before the coroutine starts, so the attack's wait cannot see zero in
				// between.
				++_TatusmakiNowAnimeCnt;
				StartCoroutine( _PhaseTatsumakiAnimeOn(ii) );
				HitManager.setHit(_pstrnum, ii, _shtpos);
			}
		}
	}
}



/// <summary>
/// あしらりあっとなう
/// </summary>
public partial class SeqBattle
{
    public void PhaseSP_LegRariat()
    {
        StartCoroutine(_PhaseSP_LegRariat());
    }
    /// <summary>
    /// Sets the user to wait, stores the direction from G_VectED to G_VectST (no +90 or wrap), sets
    /// SKLEXECWAIT and starts the area attack.
    /// </summary>
    private void _PhaseSkill03Start()
    {
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0, false);
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);

        G_SklUseID = G_Ring.G_PhaseID;
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        var _st = new Vector2(G_VectED.x, G_VectED.y);
        var _ed = new Vector2(G_VectST.x, G_VectST.y);
        // The end point is moved down by 1 when both points coincide so the angle is defined.
        if (((_ed.x - _st.x) == 0) && ((_ed.y - _st.y) == 0))
        {
            _ed = new Vector2(_ed.x, _ed.y - 1);
        }
        var _yang     = NikuMath.GetPoint2Ang(_st, _ed);

        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(_yang);
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1); // パワー決まりなし

        //------
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_Area());
        return;
    }

    //------------------------------------------------------
    private IEnumerator _PhaseSP_Area()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject tmpgo = null;
        // The camera zooms in on the user for 0.5 seconds, then the effect appears for 1.5
        // seconds.
        RingCamera.ZoomINCHR(G_Ring.G_PhaseID, G_Ring.G_PhaseID, 0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        tmpgo           = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y, G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        var _effect_angle = (float)G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() - 90f;
        // A negative effect angle is raised by SD_ROT_RETURNJUMP.
        if (_effect_angle < 0)
        {
            _effect_angle += SD_ROT_RETURNJUMP;
        }
        tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, _effect_angle);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 1.5f);

        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        //------
        var _st     = new Vector2(G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.x, G_Ring.ChrList[G_Ring.G_PhaseID].nowpos.y);
        var _angC   = G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir();
        var _angL   = 0.0;
        var _angR   = 0.0;

        if (_angC < 0)
        {
            _angC += 360;
        }
        // The edges lie 45 degrees either side; C# % keeps the sign. For example, 10 gives 55 and
        // -35, and 200 gives 245 and 155, with 245 then becoming -115.
        _angL   = _angC + 45.0;
        _angL %= 360;
        _angR   = _angC - 45.0;
        _angR %= 360;
        if(_angL > 180.0f)
        {
            _angL -= 360.0f;
        }
        if(_angR > 180.0f)
        {
            _angR -= 360.0f;
        }
        // Each edge point lies AS_SHOT_RANGE from the user along its edge angle.
        var _edL    = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_angL / 180.0 * System.Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_angL / 180.0 * System.Math.PI)) + _st.y);
        var _edR    = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_angR / 180.0 * System.Math.PI)) + _st.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_angR / 180.0 * System.Math.PI)) + _st.y);

        var _rank       = StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID);
        // The radius is 70 unless the rank is listed in ao_atak_area.
        var _hitarea    = 70f;
        if(ao_atak_area.ContainsKey(_rank))
        {
            _hitarea    = ao_atak_area[_rank];
        }
        var _damage_sum = 0;
        for(var ii = 0; ii < 20; ii++)
        {
            if (!isTargetChr(ii))
            {
                continue;
            }
            var _chrSts      = G_Ring.ChrList[ii];
            var _chrNowPos   = _chrSts.nowpos;

            //  範囲チェック
            var _area        = _hitarea + _chrSts.sizeH;
            // A target must be within the radius plus its own sizeH of the user.
            if (!NikuMath.ChkHitPosition(_st.x, _st.y, _chrNowPos.x, _chrNowPos.y, _area))
            {
                continue;
            }

            //  頂点チェック
            if (NikuMath.ChkSide(_chrNowPos, _st, _edL) > 0)
            {
                continue;
            }
            if (NikuMath.ChkSide(_chrNowPos, _st, _edR) < 0)
            {
                continue;
            }
            //------
            bool tmpweak    = false;
            var _weakpos    = _chrSts.GetWeakHitPos();
            var _wDist      = float.MaxValue;
            // When ChkHitWeak holds, each weak point passing the same circle and edge tests marks
            // a weak hit. The one nearest the user becomes the effect target; otherwise
            // GetWeakHitPos is kept.
            _chrSts.AllWeakHitPos.ForEach(ct => {
                if(ChkHitWeak(ii, G_Ring.G_PhaseID, -1, true, false, false))
                {
                    if(NikuMath.ChkHitPosition(_st.x, _st.y, ct.x, ct.y, _area)
                       && NikuMath.ChkSide(ct, _st, _edL) <= 0
                       && NikuMath.ChkSide(ct, _st, _edR) >= 0)
                    {
                        tmpweak        = true;
                        float tmpDist  = (float)NikuMath.GetPoint2Dist(_st, ct);
                        if(tmpDist < _wDist)
                        {
                            _weakpos   = ct;
                            _wDist     = tmpDist;
                        }
                    }
                }
            });
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33, 1.0f);

            var _efcpos = (Vector2)_chrNowPos;
            var _skill_damage = GetSkillDamageWeakCheck(ii, tmpweak);
            // Weak hits draw the weak effect toward the chosen point; others draw the normal hit
            // effect at the target.
            if (tmpweak){
                _SetSkillEffectWeak(G_Ring.G_PhaseID, ii, _st, _efcpos, _weakpos, 0.2f);
            }
            else{
                _SetSkillHitEffect (G_Ring.G_PhaseID, ii, _efcpos, 0.2f, false, tmpweak, G_Ring.ChrList[G_Ring.G_PhaseID], 1f, 1f, false);
            }

            var _damage     = (int)ACTUAL_SP_UpdateDmage(
                ii,
                G_Ring.G_PhaseID,
                _skill_damage,
                -1,
                NIKU_ENUMS.HIT_COUNT_TYPE.LAST
            );

            SetHitDmagePos(ii, G_Ring.G_PhaseID, (int)_damage, false, false, true);
            // Each target's damage is added to the sum passed to spMobAnaStart, and the target is
            // knocked back.
            _damage_sum     += (int)_damage;
            G_ChrBall[ii].SetKnockBack();
        }

        yield return base.StartCoroutine(spMobAnaStart(_damage_sum));

        // The camera zooms out and waits 0.5 seconds before the turn ends.
        RingCamera.ZoomOUT(0.25f);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        SetPhaseSts(PHASE_STS.TURNEND);
    }
}
// EOF
