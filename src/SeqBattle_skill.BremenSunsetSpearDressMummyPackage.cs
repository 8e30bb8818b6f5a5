/*
 * Three special-attack sequences of the battle class, each run as a coroutine stepped on fixed
 * updates: a jump-and-slam on one target, a spear charge that bounces off walls and hits whatever
 * it touches, and a wrap attack whose visuals depend on G_SkillType1. They share battle state:
 * G_SklUseID and G_SklHitID pick attacker and target, G_AtkSpWait and G_AtkSpCnt track the spear's
 * bounces, and spearSpriteMain holds the spear effect object. Most steps wait for a ChrBall to
 * report CONF_READY or for a fade coroutine to finish before moving on. All three sequences apply
 * damage through ACTUAL_SP_UpdateDmage, pass a damage total to spMobAnaStart, and finish by
 * setting PHASE_STS.TURNEND.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku;

//-----------------------------------------------------------------

// サブスキル処理 SeqBattle ------------------------------------
public partial class SeqBattle : UIBase
{
	//------
	//SP処理-ブレミシ
	IEnumerator _PhaseSP_BremenSunset()
	{	//同時にUniteStartが走る処理があるの注意
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// G_SklUseID is overwritten with the current phase owner, so the attacker is always the
		// character whose phase it is, while G_SklHitID is used as the caller set it.
		G_SklUseID	= G_Ring.G_PhaseID;
		GameObject	tmpgo			= null;
		ChrBall myball				= G_ChrBall[G_SklUseID];
		ChrBall enball				= G_ChrBall[G_SklHitID];
		ChrStatus mysts				= G_Ring.ChrList[G_SklUseID];
		ChrStatus ensts				= G_Ring.ChrList[G_SklHitID];
		Vector3	mynowpos			= mysts.nowpos;
		// startPos keeps the attacker's starting point so the return jump after the hit can bring
		// it back there.
		Vector3	startPos			= mynowpos;

		// The weak-hit result and skill damage are computed once, before any movement, and reused
		// for the hit effect and the damage update.
		bool tmpweak	= ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		int	skldmg		= GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		SetCharaPosi( G_SklUseID,mynowpos );
		yield return this.WaitForFixedSeconds( 0.2f );

		// The jump ends 20 units left of and below the target; the loop below holds the sequence
		// until the ball reports CONF_READY, meaning the jump has finished.
		Vector3	jumpEndPos		= new Vector3( -20.0f, -20.0f, 0.0f );
		myball.SetCommonJump( myball.GetPos(),
							  enball.GetPos() + jumpEndPos, 40.0f, 6.0f );
		while ( myball.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield return this.WaitForFixedSeconds( 0.2f );

		Vector3	enpos			= ensts.nowpos;
		Vector3	mypos			= mysts.nowpos;
		// Four fades run in parallel: both bodies squash to 0.75 height and both characters sink
		// 17 units over 0.1 s; yielding each Coroutine in turn resumes only once all four are
		// done.
		Coroutine[] retwk = new Coroutine[4];
		retwk[0]  		= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  myball.SetBodyScale( new Vector2(1.0f,
										NORVIRIX.Fade.Lerp( 1.0f, 0.75f, __t, NORVIRIX.Easing.QuadOut)));
								  }, 0.1f
								));
		retwk[1]  		= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  enball.SetBodyScale( new Vector2(1.0f,
										NORVIRIX.Fade.Lerp( 1.0f, 0.75f, __t, NORVIRIX.Easing.QuadOut)));
								  }, 0.1f
								));
		retwk[2]	= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  mysts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 0.0f, 17.0f, __t, NORVIRIX.Easing.QuadOut),mypos.z ));
								  }, 0.1f
								));
		retwk[3]	= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  ensts.setNowPos( new Vector3( enpos.x, enpos.y - NORVIRIX.Fade.Lerp( 0.0f, 17.0f, __t, NORVIRIX.Easing.QuadOut),enpos.z ));
								  }, 0.1f
								));
		for ( int ii = 0; ii < 4; ii++ ) {
			yield return retwk[ii];
		}
		// This mirrors the previous step, restoring scale 1.0 and rising the 17 units with QuadIn,
		// so both end exactly at the captured mypos and enpos.
		retwk[0]  		= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  myball.SetBodyScale( new Vector2(1.0f,
										NORVIRIX.Fade.Lerp( 0.75f, 1.0f, __t, NORVIRIX.Easing.QuadOut)));
								  }, 0.1f
								));
		retwk[1]  		= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  enball.SetBodyScale( new Vector2(1.0f,
										NORVIRIX.Fade.Lerp( 0.75f, 1.0f, __t, NORVIRIX.Easing.QuadOut)));
								  }, 0.1f
								));
		retwk[2]	= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  mysts.setNowPos( new Vector3( mypos.x, mypos.y - NORVIRIX.Fade.Lerp( 17.0f, 0.0f, __t, NORVIRIX.Easing.QuadIn),mypos.z ));
								  }, 0.1f
								));
		retwk[3]	= StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
									  ensts.setNowPos( new Vector3( enpos.x, enpos.y - NORVIRIX.Fade.Lerp( 17.0f, 0.0f, __t, NORVIRIX.Easing.QuadIn),enpos.z ));
								  }, 0.1f
								));
		for ( int ii = 0; ii < 4; ii++ ) {
			yield return retwk[ii];
		}
		SoundManagerUI.Instance.PlaySE( SeId.SE_58, 1.0f );
		Vector2	stpos1			= new Vector2( 0, 0 );
		// The attacker is offset half its own height left and two target-heights up, while the
		// target is offset one target-height up, so the attacker finishes stacked above the
		// target.
		Vector2	connectposMyBall = new Vector2( -mysts.sizeH * 0.5f, ensts.sizeH * 2.0f ); //北斗みたいな配置 
		Vector2	connectposEnBall = new Vector2( 0, ensts.sizeH );
		// edpos1 lifts both bodies 1000 units off screen over the move; after the cut-in they come
		// back down from it to the connect offsets.
		Vector2	edpos1			= new Vector2( 0, 1000 );

		// アイドル時のループストップ
		myball.ChgChrIdleOFF();
		myball.SetOffsetMove( stpos1, edpos1, 4.0f);
		enball.SetOffsetMove( stpos1, edpos1, 4.0f);

		StartCoroutine( myball.ShadowScaleOut( 0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );
		StartCoroutine( enball.ShadowScaleOut( 0.15f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );

		// Gauges are hidden only for characters that ChkMyClientEnemy accepts; the matching
		// SetGuageDispON calls later use the same test.
		if( ChkMyClientEnemy(G_SklUseID) == true )	{ G_ChrLife[G_SklUseID].SetGuageDispOFF(); }
		if( ChkMyClientEnemy(G_SklHitID) == true )	{ G_ChrLife[G_SklHitID].SetGuageDispOFF(); }
		AnotherEffectsDispOnOff( false, new List<int> { G_SklUseID, G_SklHitID }, true /*affectedByMummy*/ );

		while ( myball.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// The first loop retries until _StartCutin accepts the cut-in, and the second waits for
		// the cut-in to end.
		while (!_StartCutin(0, true)) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		while (!_WaitCutinEnd()) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// The landing corner follows the target's quadrant, with y = 85 as the split instead of 0;
		// the default covers x <= 0 and y <= 85. Example: a target at (100, 200) gives (315, 470).
		// The three branch values are built with two arguments, so their z is 0, unlike the
		// default's 300.
		Vector3	landingPos			= new Vector3( 315.0f * -1, 240.0f * -1, 300.0f );
		float	tmpdx				= ensts.nowpos.x;
		float	tmpdy				= ensts.nowpos.y;
		// 象限による着地位置変更
		if( tmpdx > 0.0f && tmpdy > 85.0f )	{	// 第一象限
			landingPos				= new Vector3( 315.0f * 1, 470.0f * 1.0f );	
		} else if( tmpdx <= 0.0f && tmpdy > 85.0f ) {// 第二
			landingPos				= new Vector3( 315.0f * -1, 470.0f * 1.0f );	
		} else if( tmpdx > 0.0f && tmpdy <= 85.0f ) {// 第四
			landingPos				= new Vector3( 315.0f * 1, -240.0f );	
		}
		// Both characters are moved to the corner while their bodies are still offset off screen,
		// so the fall back down appears at the corner.
		SetCharaPosi( G_SklUseID, landingPos );
		SetCharaPosi( G_SklHitID, landingPos );
		// 着地時点(減速直前)の着地点(config.pos)
		Vector3 cornerFallPos = (landingPos * 0.75f);
		RingCamera.ZoomINCHR( G_SklHitID, G_SklUseID, 0.25f );

		// Both bodies fall rotated 180 degrees; the target's rotation is reset only if it
		// survives, and the attacker's turning jump afterwards starts from 180.
		myball.SetOffsetRotZ( 180.0f, false );
		enball.SetOffsetRotZ( 180.0f, false );

		yield return this.WaitForFixedSeconds( 0.5f );
		myball.SetOffsetMove( edpos1,connectposMyBall, 4.0f);
		enball.SetOffsetMove( edpos1,connectposEnBall, 4.0f);

		StartCoroutine( myball.ShadowScaleIn( 0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );
		StartCoroutine( enball.ShadowScaleIn( 0.1f, 0.0f, 0.0f, 0.0f, NORVIRIX.Easing.Linear ) );

		// This loop covers the attacker's offset move back down; the impact effects below start
		// only once that move is over.
		while ( myball.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		enball.ChgChrIdleOFF();
		GimicManager.Instance.SetGimicPrefab( ensts.nowpos.x, ensts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f, 1.0f, 1.0f, null );
		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);

		SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		float effectWait = 0.35f;

		mynowpos = mysts.nowpos;
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, ensts.nowpos, 0.25f, false, tmpweak, mysts );
		_StartSkillOnomatopoeia( G_Ring.G_PhaseID, 30.0f, 50.0f, false );
		if( ChkMyClientEnemy(G_SklHitID) == true )	{ G_ChrLife[G_SklHitID].SetGuageDispON(); }

		// alldmg is what ACTUAL_SP_UpdateDmage returns for skldmg, and the shown number subtracts
		// getSklDmage read after the update; for example, 500 and 120 would show 380.
		int alldmg					= (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		int	_bkupDamage		= ensts.getSklDmage();
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg-_bkupDamage, false, false, true);
		// For 0.35 s of fixed steps the attacker sinks: each step offsets it from its current
		// position by (0.35 - effectWait) * -0.5, so the drop grows. With a 0.02 s step the
		// offsets run 0, -0.01, -0.02 and onward.
		while (0.0f < effectWait)
		{
			SetCharaPosi( G_SklUseID,mynowpos + new Vector3(0.0f, ((0.35f - effectWait) * -0.5f), 0.0f ));
			mynowpos = mysts.nowpos;
			effectWait -= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// 着弾エフェクトを速度が止まった瞬間に出す
		tmpgo 										= ParticleEffect.Instance.SetEffect( mysts.nowpos.x, mysts.nowpos.y, myball.BallWidget, ParticleEffect.EFCNO.CNT, false );
		G_BoundEffect.SetBoundEx(40.0f, 0.5f, false, 15);
		// The impact effect is turned to the skill direction minus 90 degrees.
		tmpgo.transform.localRotation 	= Quaternion.Euler( 0.0f, 0.0f, (float)(mysts.getSklDir() - 90) );

		yield return this.WaitForFixedSeconds( 1.0f );
		// 元の位置へ戻ります
		myball.SetCommonJumpTurn( mynowpos, startPos, 200.0f, 1.25f, 180.0f, 0.0f, 2 );

		// Only a target that is alive, not dead and not leaving is thrown toward cornerFallPos and
		// waited on; otherwise it stays where it landed.
		if ( ensts.chkAliveChara() &&
			 !ensts.chkDeadChara() &&
			 !ensts.chkLeaveChara()) {
			// 画面端へ飛ばします
			enball.SetCommonJumpTurn( enball.GetPos(), cornerFallPos, 30.0f, 4.0f, 180.0f, 90.0f, 0 );
			while ( enball.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		yield return this.WaitForFixedSeconds( 0.2f );
		RingCamera.ZoomOUT( 0.25f );
		yield return this.WaitForFixedSeconds( 0.2f ); // ズーム解除が終わるまで待つ
		// This waits for the attacker's return jump, started earlier, which may still be running
		// after the zoom out.
		while ( myball.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		if( ChkMyClientEnemy(G_SklUseID) == true ) { G_ChrLife[G_SklUseID].SetGuageDispON(); }
		myball.ChgChrIdleON();
		// The impact effect is destroyed only after spMobAnaStart has run with the total damage.
		yield return StartCoroutine( spMobAnaStart(alldmg) );
		if ( tmpgo != null ) { Destroy(tmpgo); tmpgo = null; }

		if ( ensts.chkAliveChara() &&
			 !ensts.chkDeadChara() &&
			 !ensts.chkLeaveChara()) {
			// Rotation, pose and idle loop are restored only for a surviving target, using the
			// same three-way check as the throw.
			enball.SetOffsetRotZ( 0.0f, false );
			SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
			enball.ChgChrIdleON();
		}

		// This restores the other effects hidden before the cut-in, for the same two characters.
		AnotherEffectsDispOnOff( true, new List<int> { G_SklUseID, G_SklHitID }, true /*affectedByMummy*/ );
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	//------
	//Spear DressUp Start
	public void PhaseSP_SpearDressStart()
	{
		_PhaseSP_SpearDressStart();
	}
	public void SpearDressSkillArrow(bool _firstFlag)
	{
		// The arrow preview uses the same SPEAR_BOUND_ANGLE constraint as the launch angle, so the
		// shown aim matches the real one.
		_UpdateArea1(_firstFlag, SPEAR_BOUND_ANGLE, SPEAR_BOUND_ANGLE_OFFSET);
	}

	private void _PhaseSP_SpearDressStart()
	{
		// The phase is set to SKLEXECWAIT synchronously, before the coroutine's first step.
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_SpearDress());
	}

	IEnumerator _PhaseSP_SpearDress()
	{	//同時にUniteStartが走る処理があるの注意
		yield return YieldInstructionCache.WaitForFixedUpdate;
		ChrBall myball			= G_ChrBall[G_Ring.G_PhaseID];
		ChrStatus mychr			= G_Ring.ChrList[G_Ring.G_PhaseID];

		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL );

		// The pause timer and bounce counter start at zero; _SpearDressMain reads and updates both
		// every step.
		G_AtkSpWait				= 0;
		G_AtkSpCnt				= 0;
		// A zero-length drag is nudged 1 unit down in y, so GetPoint2Ang always gets two distinct
		// points.
		if( G_VectED.x - G_VectST.x == 0.0f && G_VectED.y - G_VectST.y == 0.0f) { G_VectED = new Vector2( G_VectED.x, G_VectED.y + -1.0f ); }
		double	aimAngle			= NikuMath.GetPoint2Ang( G_VectED,G_VectST );
		// The free aim is snapped by the spear angle constants; the result becomes both skill and
		// move direction, and the ball is rotated to that angle plus 90.
		double _angZ			= NikuMath.ConvertFreeAngleToConstraintedAngle(aimAngle, SPEAR_BOUND_ANGLE, SPEAR_BOUND_ANGLE_OFFSET);

		// リソースの向き指示
		mychr.setSklDir( _angZ );
		mychr.setMoveDir( _angZ ); //panelに当たった時用
		myball.SetOffsetRotZ( (float)_angZ + 90, false );
		mychr.setSklPow(1);
		// 闘争反応系
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.ATACK );
		mychr.setMoveSpd( BLK_MOVE_SPEED );
		myball.SetBodyOffset( new Vector2(0.0f,0.0f) );

		spearSpriteMain = ParticleEffect.Instance.SetEffect( G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y,
			   G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT, false );
		GameObject	layerObj			= myball.G_TransChara.gameObject;
		// layerObj != false uses Unity's object-to-bool conversion, so the spear effect is
		// reparented and flipped only when both objects exist.
		if (layerObj != false && spearSpriteMain != null)
		{
			spearSpriteMain.transform.parent = layerObj.transform;
			var baseObj = spearSpriteMain.transform.FindChild("Base");
			baseObj.localScale		= Vector3.one;
			spearSpriteMain.transform.localEulerAngles = new Vector3(0, 0, 180);
			layerObj.transform.localEulerAngles += new Vector3(0, 0, 180);
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;

		_StartSkillOnomatopoeia( mychr.getChrid(), 130.0f, 150.0f, false );

		int dmage_sum = 0;
		// _SpearDressMain runs once per fixed step until it returns false, adding each dealt
		// damage into dmage_sum through ref.
		while( _SpearDressMain(ref dmage_sum) ) { yield return YieldInstructionCache.WaitForFixedUpdate; }

		myball.SetOffsetRotZ( 0.0f, false );
		if (spearSpriteMain != null) { Destroy(spearSpriteMain); spearSpriteMain = null; }
		yield return StartCoroutine(spMobAnaStart(dmage_sum));
		RingCamera.ZoomOUT( 0.25f );
		SetPhaseSts(PHASE_STS.TURNEND);
		yield break;
	}

	/// <summary>
	/// This method runs one step of the spear charge and returns whether it continues. While a
	/// bounce pause is pending it only counts down; otherwise it decays speed after 10 bounces,
	/// moves, counts wall bounces and applies hits.
	/// </summary>
	bool _SpearDressMain(ref int _dmage_sum)
	{
		bool		flag					= true;
		int			dmage					= 0;
		int			alllastdmage			= 0;
		bool		tmpweakflag				= false;
		double		mymovespd				= 0.0f;	

		ChrBall		myball					= G_ChrBall[G_SklUseID];
		ChrStatus	mys						= G_Ring.ChrList[G_SklUseID];

		// During the pause after a bounce the spear does not move. When the pause expires, the
		// ball is turned to the new move direction, and its fire restarts only while fewer than 10
		// bounces have happened.
		if (G_AtkSpWait > 0f) {
			G_AtkSpWait -= Time.deltaTime;	// ～分間ぶっ飛び
			if (G_AtkSpWait <= 0f) {
				G_AtkSpWait = 0f;
				myball.ShotFireOFF();
				float _angZ = (float)mys.getMoveDir() - 90;
				myball.SetOffsetRotZ(_angZ, true);
				if( G_AtkSpCnt < 10 ) { myball.ShotFireON(false); }
			}
			return flag;
		}

		mymovespd			=  mys.getMoveSpd();

		if( G_AtkSpCnt >= 10 ) {
			// From the 10th bounce on, speed loses 10 percent scaled by frame time: v - 0.1v *
			// (deltaTime / 0.01656659). Example: v = 20 with deltaTime equal to that constant
			// gives 18.
			mymovespd		=  mymovespd - ((mymovespd - (mymovespd*0.9f)) * (Time.deltaTime / 0.01656659f) );
			mys.setMoveSpd( mymovespd );
		}

		// At speed 1 or less the charge ends: speed becomes 0, an attacking pose returns to WAIT,
		// and false is returned after this step's zero move and no hit checks.
		if ( mymovespd > 1f ) { // 速度がちゃんとあったらつづくよ
			flag			= true;
		} else {
			mymovespd		=  0.0f;
			if (mys.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK) {
				SetCharaPat( G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT );
				myball.SetOffsetRotZ(0.0f, false);
			}
			flag			= false;
		}

		Vector2	angznoVect	= NikuMath.GetAng2Vect( mymovespd, GetCharaDir(G_SklUseID) );
		AddCharaPosi( G_SklUseID,angznoVect );
		// A nonzero wall result counts one bounce and starts a 0.01 s pause; the shadow animation
		// starts only on exactly the 10th bounce.
		if( ChkWallBoundNonBreak(G_SklUseID, false) != 0 ) {
			G_AtkSpCnt++;
			G_AtkSpWait	= 0.01f;
			if( G_AtkSpCnt == 10 && spearSpriteMain != null ) {
				spearSpriteMain.GetComponent<SpearDress>().StartShadowAnim();
			}
		}

		if ( flag == true ) { // HIT関数処理 

			// Slots 0 to 19 are tested by circle overlap: distance at most the sum of both sizeH.
			// Example: sizes 30 and 40 hit at distance 65 and clear the record at 75.
			for ( int i = 0; i < 20; i++ ) {
				ChrStatus endch	= G_Ring.ChrList[i];
				if ( endch.isTargetChr() == false ) { continue; } // 居ない敵だから判定とってあげないよ
				Vector2 tmplen	= endch.nowpos - mys.nowpos;
				double	tmpdst	= System.Math.Sqrt( tmplen.x * tmplen.x + tmplen.y * tmplen.y );
				if ( tmpdst <= mys.sizeH + endch.sizeH ) {
					// Targets already knocked back or already recorded for this attacker are
					// skipped, so one contact hits once; leaving the circle clears the record, so
					// contact after leaving hits again.
					if( G_ChrBall[i].GetConf() == ChrBall.CONF_STS.CONF_KNOCKBACK ||
						HitManager.chkHit(G_SklUseID, i) == true ) {
						continue; // 対象にしちゃダメなやつは対象にしないし処理しません 
					}
					dmage			= 0;
					
					SoundManagerUI.Instance.PlaySE(SeId.SE_33, 1.0f); // 飛ばされたら音が鳴るよ
					tmpweakflag		= ChkHitWeak( i, G_SklUseID, -1, true, false, false );
					dmage			= GetSkillDamageWeakCheck(i, tmpweakflag);
					Vector2		pos	= NikuMath.GetMedPoint( mys.nowpos2, endch.nowpos2);
					_SetSkillHitEffect( G_SklUseID, i, pos, 0.2f, true, tmpweakflag, mys );

					HitManager.setHit( G_SklUseID, i, mys.nowpos2 );
						// Each hit's applied damage is shown, added to the running total, and
						// followed by knockback.
						alllastdmage		= (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, dmage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
						SetHitDmagePos(i, G_SklUseID, alllastdmage, true, false, true);
						_dmage_sum += alllastdmage;

						G_ChrBall[i].SetKnockBack();				// 先にノックバック開始
				} else {
					HitManager.clrHit(G_SklUseID, i);
				}
			}
		}

		// The fire effect is turned off once the charge ends.
		if( !flag ) { myball.ShotFireOFF(); }

		return flag;
	}

	//------
	//ミイラパッケージ
	public void PhaseSP_MummyPackage()
	{
		StartCoroutine(_PhaseSP_MummyPackage());
	}

	IEnumerator _PhaseSP_MummyPackage()
	{	//同時にUniteStartが走る処理があるの注意
		// Attacker and target objects are captured before the first yield and used throughout.
		ChrStatus mys			= G_Ring.ChrList[G_SklUseID];
		ChrStatus ens			= G_Ring.ChrList[G_SklHitID];
		ChrBall myball			= G_ChrBall[G_SklUseID];
		ChrBall enball			= G_ChrBall[G_SklHitID];
		ChrLife mylife			= G_ChrLife[G_SklUseID];
		ChrLife enlife			= G_ChrLife[G_SklHitID];
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//スキル情報群
		Dictionary<string, GameObject> tmpEffectObjDic = GetMummyOtherEffect();
		bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
		int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

		//------
		// SP攻撃専用的なやつ
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 );
		RingCamera.ZoomINCHR( G_SklHitID, G_SklUseID, 0.25f );
		_DispSpChrEffectDefault( false );

		if( ChkMyClientEnemy(G_SklUseID) == true ){ mylife.SetGuageDispOFF(); }
		if( ChkMyClientEnemy(G_SklHitID) == true ){ enlife.SetGuageDispOFF(); }
		myball.ChgChrIdleOFF();
		enball.ChgChrIdleOFF();

		mys.setStatusFlag(NIKU_ENUMS.STATUS.SPSTART);
		ens.setStatusFlag(NIKU_ENUMS.STATUS.SPSTART);
		// Automatic sorting is turned off and fixed priorities are set for both balls during the
		// sequence.
		SortFlag			= false;
		myball.SetPriority(836);
		enball.SetPriority(868);

		// 自分の中心を移動する
		Vector3 mypos		= mys.nowpos;
		// Over 0.1 s the attacker slides from its position to one own-height above the target;
		// ens.nowpos is read at every fade step.
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
								  mys.setNowPos(
										NORVIRIX.Fade.Lerp( mypos,
													   ens.nowpos + Vector3.up * mys.sizeH,
									  				   __t, NORVIRIX.Easing.Linear
														)
								  );
							  }, 0.1f )
						);

		//Cutin
		yield return StartCoroutine( StartToEndCutinCo() );
		
		// The straw effect is created inactive under the attacker's base transform, handed to the
		// package coroutine, and destroyed right after it.
		GameObject tmpChrObj		= _GetMummyStrawEffect(myball);
		List<GameObject> effectObjList = new List<GameObject>{};
		int alldmg = 0;
		// An iterator cannot return values, so the two callbacks copy the effect list and damage
		// total out into these locals.
		yield return StartCoroutine( PacageDamageRecover( tmpEffectObjDic,
														  mys, myball, ens, enball, tmpChrObj,
														  tmpweak, skldmg,
														  (__t) => { effectObjList = __t; },
														  (__t2) => { alldmg = __t2; }) );
		// 地面ヒット
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, ens.nowpos2, 0.2f, false, tmpweak, mys );
		G_BoundEffect.SetBoundEx(40.0f, 0.075f, false, 15);

		// 一瞬戻す
		if ( tmpChrObj != null ) { Destroy(tmpChrObj); tmpChrObj = null; }
		myball.SetCharaDispON();
		myball.BackFireReStart();
		if(RingCashManager.ChkBossUse(-1,false) && RingCashManager.GetBossSlot() == G_SklUseID) { DispBossFire(G_SklUseID, true); } // ボス専用炎処理

		// Effects created by the package step are destroyed here, and the list is cleared.
		if (effectObjList.Count > 0) {
			foreach (GameObject effect in effectObjList) {
				GameObject.Destroy(effect);
			}
			effectObjList.Clear();
		}

		enball.SetOffsetRotZ( 180.0f, false );
		enball.BackFireReStart();
		if(RingCashManager.ChkBossUse(-1,false) && RingCashManager.GetBossSlot() == G_SklHitID) { DispBossFire(G_SklHitID, true); } //ボス専用炎処理
		enball.SetCharaDispON();

		SoundManagerUI.Instance.PlaySE(SeId.SE_29, 1.0f);

		Vector3									stpos		= ens.nowpos;
		Vector3									edpos		= Vector3.zero;
		float									strot		= 180.0f;
		float									edrot		= 0.0f;
		// The target slides three of its heights toward the centre: from the right it moves left
		// and turns to KMO_TURN_ROT, otherwise it moves right and turns to 90. Example: x = 120
		// with sizeH 30 ends at x = 30.
		if ( ens.nowpos.x >= 0.0f ) {
			edpos					= stpos - ( Vector3.right) * ( ens.sizeH * 3.0f );
			edrot					= KMO_TURN_ROT;
		} else {
			edpos					= stpos + ( Vector3.right) * ( ens.sizeH * 3.0f );
			edrot					= 90.0f;
		}
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
								  enball.SetOffsetRotZ(
										NORVIRIX.Fade.Lerp( strot,
													   edrot,
									  				   __t, NORVIRIX.Easing.Linear
														)
								  );
								  ens.setNowPos(
										NORVIRIX.Fade.Lerp( stpos,
													   edpos,
									  				   __t, NORVIRIX.Easing.Linear
														)
									);
							  }, 0.2f )
						);

		if (ChkMyClientEnemy(G_SklUseID) == true) { mylife.SetGuageDispON(); }
		if (ChkMyClientEnemy(G_SklHitID) == true) { enlife.SetGuageDispON(); }

		//ダメージ数値演出とダメージ反映
		ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg, false, false, true );

		// A computer-controlled target at 0 HP or less that is not isLBoss is flagged KATANA_WAIT.
		int _EnHp = ens.getHitpoint();
		if( ChkCharaCom(G_SklHitID) == true &&
			_EnHp <= 0 &&
			ens.isLBoss == false ) {
			ens.setStatusFlag(NIKU_ENUMS.STATUS.KATANA_WAIT);
		}
		yield return StartCoroutine( spMobAnaStart(alldmg) );

		//明示的にやっておいた方がいいだろう、なんか経験上、DAMAGE無かったことにされるっぽい
		if ( isChrAlive(G_SklHitID) == true ) {
				SetCharaPat( G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (__t) => {
								  enball.SetOffsetRotZ(
										NORVIRIX.Fade.Lerp( edrot,
													   0.0f,
									  				   __t, NORVIRIX.Easing.Linear
														)
								  );
							  }, 0.1f )
						);
		}
		_DispSpChrEffectDefault( true );
		// Move speed is cleared for all 20 slots before the turn ends.
		for ( int i = 0; i < 20; i++ ) {
			G_Ring.ChrList[i].setMoveSpd( 0.0f );
		}
		RingCamera.ZoomOUT( 0.25f );
		SetPhaseSts(PHASE_STS.TURNEND);
	}

	private GameObject _GetMummyStrawEffect(ChrBall _myball) {
		GameObject	setEffect = null;
		// The skill effect is instantiated inactive at the origin, put on the ball's layer, and
		// parented to its base with unit scale and zero offset.
		setEffect = Instantiate( GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward) ) as GameObject;
		setEffect.SetActive(false);
		NGUITools.SetLayer( setEffect, _myball.G_TransChrBase.gameObject.layer );
		setEffect.transform.parent		= _myball.G_TransChrBase;
		setEffect.transform.localScale	= new Vector3( 1.0f, 1.0f, 1.0f );
		setEffect.transform.localPosition	= Vector3.zero;

		return setEffect;
	}

	// 奴の包帯の揺れを製作します
	IEnumerator _MummyBound( GameObject _mummyobj, float _gul, float _time, float _wait = 0.06666667f )
	{
		// The object jumps to a random offset within plus or minus _gul of its start, then holds
		// for _wait seconds before the next jump. With a 0.02 s step and the default wait, it
		// moves once every five steps; when _time runs out, the start position is restored.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		bool				_bound_flg		= true;
		float				_bound_wait_time	= 0.0f;
		Transform			_mummytrans		= _mummyobj.transform;
		Vector3				_iniPos		= _mummytrans.localPosition;
		while( _time > 0.0f ) {
			if ( _bound_flg == true ) {
				float		_randx		= (float)NikuMath.GetRandF( -_gul, _gul );
				float		_randy		= (float)NikuMath.GetRandF( -_gul, _gul );
				_mummytrans.localPosition	= new Vector3( _iniPos.x + _randx, _iniPos.y + _randy, _mummytrans.localPosition.z );
				_bound_flg				= false;
			} else {
				_bound_wait_time			+= Time.fixedDeltaTime;
				if( _bound_wait_time >= _wait ) { _bound_flg = true; _bound_wait_time = 0.0f; }
			}
			_time							-= Time.fixedDeltaTime;
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		_mummytrans.localPosition		= _iniPos;
	}

	private Dictionary<string, GameObject> GetMummyOtherEffect()
	{
		// Each key is added once per call, so the dictionary never holds duplicate keys.
		Dictionary<string, GameObject> resDic = new Dictionary<string, GameObject>{};

		switch(G_SkillType1) {
		case Niku.Models.Data.SpecialData.Type.MummyPackage:
			resDic.Add("Mummy", _GetSpOtherEffectPrefab("Mummy", "1"));
			break;
		case Niku.Models.Data.SpecialData.Type.ValentinePackage:
			resDic.Add("Package", _GetSpOtherEffectPrefab("Package", "1"));
			resDic.Add("Kiss", _GetSpOtherEffectPrefab("Kiss", "1"));
			break;
		}

		return resDic;
	}

	private IEnumerator PacageDamageRecover(Dictionary<string, GameObject> _tmpEffectObjDic, ChrStatus _mySts, ChrBall _myBall, ChrStatus _enSts, ChrBall _enBall, 
		GameObject _chrEffectObj, bool _tmpWeak, int _sklDmg, Action<List<GameObject>> _callback, Action<int> _callback2)
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		List<GameObject> effectObjList = new List<GameObject>{};
		int alldmg = 0;

		switch(G_SkillType1) {
		case Niku.Models.Data.SpecialData.Type.MummyPackage:
			yield return StartCoroutine( ChangeCharaMummy(_tmpEffectObjDic, _mySts, _enSts, _enBall,
				_effectObj => { effectObjList.Add(_effectObj); }));
			// The mummy branch takes effectObjList[0], so ChangeCharaMummy must have added at
			// least one effect by this point.
			yield return StartCoroutine( MummyPackageDamageAndRecover(_mySts, _myBall, _enSts, _chrEffectObj, effectObjList[0], _tmpWeak, _sklDmg,
				_dmg => { alldmg = _dmg; }));
			break;
		case Niku.Models.Data.SpecialData.Type.ValentinePackage:
			yield return StartCoroutine( ChangeCharaChocolate(_tmpEffectObjDic, _mySts, _enSts, _enBall,
				_tmpEffectObjList => { effectObjList = _tmpEffectObjList; }));
			yield return StartCoroutine( ValentinePackageDamageAndRecover(_mySts, _myBall, _enSts, _chrEffectObj, effectObjList, _tmpWeak, _sklDmg,
				_dmg => { alldmg = _dmg; }));
			break;
		}

		// For a type matching neither case, the callbacks receive an empty list and 0.
		_callback(effectObjList);
		_callback2(alldmg);
	}
}
