/*
 * Scripted skill animations for the battle sequence, run as coroutines that play effects, animate
 * character balls and apply damage. The somersault slam runs init, kick, blow-off and fall in
 * strict order, sharing positions, facing and damage through sgsData and the G_SklUseID/G_SklHitID
 * fields. The spin-and-stab attack holds both characters in a HaitenDengakuInfo; its attacker and
 * receiver hit animations run alongside the hit effect and damage and are awaited before exit.
 * Drop-skill helpers handle landing, damage and cleanup, and two arrow helpers size the targeting
 * area from skill rank. Each full sequence ends by setting TURNEND.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

public partial class SeqBattle
{

	/// <summary>
	/// After 0.4 s both balls fall from the start offset to the end offset at speed 4 while their
	/// shadows scale in. The method polls every fixed update until both report ready, then fires
	/// the landing bound, a crack gimmick at the target, hit stop, sound, onomatopoeia and the
	/// damage pose, and re-shows the life gauges that ChkMyClientEnemy selects.
	/// </summary>
	IEnumerator _Makkinri_DropSecond (ChrBall MyBall, ChrStatus EnSts, ChrBall EnBall, bool tmpweak)
	{
		yield return this.WaitForFixedSeconds (0.4f);
		MyBall.SetOffsetMove (KMO_FALL_OFFSET_EDPOS, KMO_FALL_OFFSET_STPOS, 4.0f);
		StartCoroutine (MyBall.ShadowScaleIn (0.1f));
		EnBall.SetOffsetMove (KMO_FALL_OFFSET_EDPOS, KMO_FALL_OFFSET_STPOS, 4.0f);
		StartCoroutine (EnBall.ShadowScaleIn (0.1f));

		// Both balls must report CONF_READY; if either never does, this loop never exits and the
		// landing effects never play.
		while (MyBall.GetConf () != ChrBall.CONF_STS.CONF_READY || EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY ) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		G_BoundEffect.SetBoundEx ((double)40, 0.5f, false, 15, false);
		GimicManager.Instance.SetGimicPrefab (EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1, null);
		HitStop.Instance.SetHitStop (G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_28, 1.0f);
		_StartSkillOnomatopoeia (G_SklHitID, 30, 50, false);
		SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		// The user's status is passed, so the hit effect gets the attacker as well as the target.
		_SetSkillHitEffect (G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, G_Ring.ChrList [G_SklUseID]);
		if (ChkMyClientEnemy (G_SklUseID)) {
			G_ChrLife [G_SklUseID].SetGuageDispON ();
		}
		if (ChkMyClientEnemy (G_SklHitID)) {
			G_ChrLife [G_SklHitID].SetGuageDispON ();
		}
	}

	/// <summary>
	/// Writes the total damage into _alldmg and returns whether this blow finishes a boss. The
	/// shown amount takes off the part of the stored skill damage beyond the first hit; for example
	/// _alldmg 500, getSklDmage 300 and first hit 120 give a difference of 180, so 320 is shown.
	/// </summary>
	bool _Makkinri_Damage(ChrStatus EnSts, int skldmg, int _firsthit_dmg, ref int _alldmg){
		_alldmg = (int)ACTUAL_SP_UpdateDmage (G_SklHitID, G_SklUseID, skldmg, (int)_GetSkillHitNum (), NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		bool _BossLastF = false;
		int _EnHp = EnSts.getHitpoint ();
		// HP is read after ACTUAL_SP_UpdateDmage, so the boss flag needs ChkCharaCom, HP already
		// at or below zero, and isLBoss.
		if(ChkCharaCom(G_SklHitID) && _EnHp <= 0 && EnSts.isLBoss){
			_BossLastF = true;
		}
		int _bkupDamage = EnSts.getSklDmage ();
		int _sisaDamage = _bkupDamage - _firsthit_dmg;
		SetHitDmagePos (G_SklHitID, G_SklUseID, _alldmg - _sisaDamage, false, false);
		return _BossLastF;
	}


	/// <summary>
	/// Both balls rotate back from KMO_TURN_ROT to 0 over 0.3 s, but the enemy's rotation is
	/// skipped on a boss finish, which leaves retwk[1] null. Yielding a null element only waits one
	/// frame, so the final loop waits on whatever was started.
	/// </summary>
	IEnumerator _Makkinri_Crush_Ruturn (bool _BossLastF, ChrBall MyBall, ChrBall EnBall)
	{
		UnityEngine.Coroutine[] retwk = new Coroutine[2];
		yield return this.WaitForFixedSeconds (0.2f);
		retwk [0] = StartCoroutine( NORVIRIX.Fade.FloatFade (
			(_t)=>{
				MyBall.SetOffsetRotZ (Fade.Lerp (KMO_TURN_ROT, 0, _t, Easing.QuadOut) , false);
			}, 0.3f));
		if (!_BossLastF)
		{
			retwk [1] = StartCoroutine (NORVIRIX.Fade.FloatFade (
				(_t) => {
					EnBall.SetOffsetRotZ (Fade.Lerp (KMO_TURN_ROT, 0, _t, Easing.QuadOut) , false);
				}, 0.3f));
		}
		// Indexes 0 to 19 directly, so ChrList needs at least 20 entries or the list indexer
		// throws.
		for (int ii = 0; ii < 20; ii+=1) {
			G_Ring.ChrList [ii].setMoveSpd (0);
		}
		RingCamera.ZoomOUT (0.25f);
		foreach (Coroutine cr in retwk) {
			yield return cr;
		}
	}

	/// <summary>
	/// The hit character is reset to its waiting pose only while alive; the special effect jump is
	/// turned back on for both IDs in every case.
	/// </summary>
	void _Makkinri_Cleanup()
	{
		if (isChrAlive (G_SklHitID)) {			
			G_ChrBall [G_SklHitID].SetOffsetRotZ (0, false);
			SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			G_ChrBall [G_SklHitID].ChgChrIdleON ();
		}
		_DispSpChrEffectJump (_b: true, _idList: new int[]{ G_SklUseID, G_SklHitID });
	}

	public void		PhaseSP_SomersaultGrandSlam ()
	{
		StartCoroutine (_PhaseSP_SomersaultGrandSlam ());
	}


	/// <summary>
	/// Waits one fixed update, then takes the attacker from the phase ID; G_SklHitID must already
	/// hold the target. direction (+1 or -1) mirrors every later rotation and offset, so one set of
	/// numbers serves both facings.
	/// </summary>
	public IEnumerator  _PhaseSP_SomersaultGrandSlam ()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		G_SklUseID = G_Ring.G_PhaseID;
		var myStatus = G_Ring.ChrList [G_SklUseID];
		var enStatus = G_Ring.ChrList [G_SklHitID];
		sgsData = new SomersaultGrandSlamData ();
		sgsData.mypos = myStatus.nowpos;
		sgsData.enpos = enStatus.nowpos;
		// Equal x counts as facing left, giving direction -1.
		sgsData.isRight = sgsData.enpos.x > sgsData.mypos.x;
		sgsData.direction = sgsData.isRight ? 1 : -1;
		sgsData.dirVector = sgsData.isRight ? Vector3.right : Vector3.left;
		yield return StartCoroutine( _SGS_Initialize (myStatus, enStatus) );
		yield return StartCoroutine( _SGS_UpperKickMotion (myStatus, enStatus) );
		yield return StartCoroutine( _SGS_BlowOffMotion (myStatus, enStatus) );
		yield return StartCoroutine( _SGS_TargetFallMotion (myStatus, enStatus) );
		G_Ring.ChrList.ForEach ((ChrStatus aChrStatus) => {
			aChrStatus.setMoveSpd (0);
		});
		// allDamage is only set inside _SGS_TargetFallMotion, so this step has to come after it.
		yield return StartCoroutine( spMobAnaStart (sgsData.allDamage) );
		_SGS_Restore (myStatus, enStatus);
		SetPhaseSts (SeqBattle.PHASE_STS.TURNEND);
	}

	IEnumerator	_SGS_Initialize (ChrStatus myStatus, ChrStatus enStatus)
	{		
		// skillType, HP DAMAGE
		sgsData.skillDamage = (int)GetSkillDmage (G_SklHitID);
		sgsData.isHitWeak = ChkHitWeak (G_SklHitID, G_SklUseID);
		// The weak-hit flag is kept in sgsData so the landing hit effect in the fall step uses the
		// same result.
		sgsData.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, sgsData.isHitWeak);

		// Places the target right next to the attacker; with mypos.x 0, sizeH 40 and 50, facing
		// right, enpos.x becomes 90. This replaces the enpos recorded by the caller.
		sgsData.enpos = sgsData.mypos + sgsData.dirVector * (myStatus.sizeH + enStatus.sizeH);

		enStatus.nowpos = sgsData.enpos;
		myStatus.chrBall.ChgChrIdleOFF ();
		enStatus.chrBall.ChgChrIdleOFF ();
		
		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
		RingCamera.ZoomInFree (sgsData.enpos.x, sgsData.enpos.y, 0.25f);

		// The cut-in plays to its end before any kick motion starts.
		yield return StartCoroutine( StartToEndCutinCo() );
	}
	/// <summary>
	/// The attacker crouches (tilt to -direction×15°, height squashed to 0.8) over 0.15 s, then
	/// kicks, lifting the target to 80 and then 100, with a hit effect and sound at each of the two
	/// contacts.
	/// </summary>
	IEnumerator		_SGS_UpperKickMotion (ChrStatus myStatus, ChrStatus enStatus)
	{
		_DispSpChrEffectJump (_b: false , _idList: new int[]{ G_SklUseID, G_SklHitID });
		if (ChkMyClientEnemy (G_SklHitID)) {
			enStatus.chrLife.SetGuageDispOFF ();
		}
		bool isRight = sgsData.isRight;
		int direction = sgsData.direction;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t) => {
				myStatus.chrBall.SetOffsetRotZ( Fade.Lerp (0, -direction*15, _t, Easing.QuadOut), false);
				myStatus.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1.0f, 0.8f, _t, Easing.QuadOut)));
				myStatus.chrBall.SetOffsetPos(new Vector2 (0, Fade.Lerp(0f, KUMO_ROT_MOVERT2Z, _t, Easing.QuadOut)));
			}, 0.15f));

		yield return this.WaitForFixedSeconds (0.1f);

		// The effect sits 40 units above the target plus half its height, near the top of the
		// lifted body.
		Vector3 effectPos1 = enStatus.nowpos + Vector3.up*(40f+(enStatus.sizeH/2f));
		HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, effectPos1.x, effectPos1.y, 0.02f, 0f, 0f, 0.8f, 0.8f, HitEffect.HIT_REGIST_MODE.COMMON);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_20, 1.0f);
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				myStatus.chrBall.SetOffsetRotZ(Fade.Lerp( direction * (-15), direction * (-10), _t, Easing.QuadOut), false);
				myStatus.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.8f, 1.0f, _t, Easing.QuadOut)));
				myStatus.chrBall.SetOffsetPos(Fade.Lerp(new Vector2(0, KUMO_ROT_MOVERT2Z), new Vector2(direction * 15f, 50f), _t, Easing.QuadOut));
				enStatus.chrBall.SetOffsetRotZ(direction * Fade.Lerp(0f, -10, _t, Easing.QuadOut), false);
				enStatus.chrBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(0f, 80f, _t, Easing.QuadOut)));
			}, 0.08f));
		// Not awaited, so this settle motion runs while the target keeps rising in the next fade.
		StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				myStatus.chrBall.SetOffsetRotZ (Fade.Lerp(direction * (-10), direction * (-5), _t, Easing.QuadOut) ,false);
				myStatus.chrBall.SetOffsetPos(Fade.Lerp(new Vector2(direction * 15, 50f), new Vector2(direction * 20f, 60f), _t, Easing.QuadOut));
				enStatus.chrBall.SetOffsetRotZ(direction * Fade.Lerp(-10, -15, _t, Easing.QuadOut), false);
			}, KUMO_SPD_WAIT));
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				enStatus.chrBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(80f, 100f, _t, Easing.QuadOut)));
			}, 0.4f));
		// The 0.35 s drop back to 80 outlasts the 0.2 s wait after it, so it overlaps the second
		// contact effect.
		StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				enStatus.chrBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(100f, 80f, _t, Easing.QuadIn)));
			}, 0.35f));
		yield return this.WaitForFixedSeconds (0.2f);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_20, 1.0f);
		Vector3 effectPos2 = enStatus.nowpos + Vector3.up*(80f+(enStatus.sizeH/2f));
		HitEffectManager.Instance.SetHitEffectPos (HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, effectPos2.x, effectPos2.y, 0.1f, 0f, 0f, 0.8f, 0.8f, HitEffect.HIT_REGIST_MODE.COMMON);

		// The spin to direction×335° takes 0.4 s but only 0.15 s is waited, so it is still running
		// when _SGS_BlowOffMotion picks up from 335°.
		StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				myStatus.chrBall.SetOffsetRotZ (Fade.Lerp(direction * (-5), direction* 335, _t, Easing.QuadOut),false);
				myStatus.chrBall.SetOffsetPos(Fade.Lerp(new Vector2(direction*20f, 60f), new Vector2(direction*20f, 120f), _t, Easing.QuadOut));
			}, 0.4f));

		yield return this.WaitForFixedSeconds (0.15f);

	}
		
	/// <summary>
	/// The target is launched from offset zero to 1000 upward at speed 4 while its shadow fades
	/// out. After 0.25 s it flips from -10° to -180° over 0.1 s, in parallel with the attacker
	/// finishing its turn to 360° and landing with a squash from 0.75 height back to 1. The method
	/// then waits for the flip and for the target's offset move to report ready.
	/// </summary>
	IEnumerator	_SGS_BlowOffMotion (ChrStatus myStatus, ChrStatus enStatus)
	{
		int direction = sgsData.direction;
		enStatus.chrLife.HideDamageAnime ();
		enStatus.chrBall.ChgChrIdleOFF ();
		enStatus.chrBall.SetOffsetMove (Vector2.zero, Vector2.up*1000f, 4.0f);
		StartCoroutine (enStatus.chrBall.ShadowScaleOut (0.5f));
		yield return this.WaitForFixedSeconds (0.25f);

		UnityEngine.Coroutine cr = StartCoroutine (NORVIRIX.Fade.FloatFade(
			(_t)=>{
				enStatus.chrBall.SetOffsetRotZ (direction * Fade.Lerp(-10, -180, _t, Easing.Linear),false);
			}, 0.1f));

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(
			(_t)=>{
				myStatus.chrBall.SetOffsetRotZ(direction * Fade.Lerp(335, 360, _t, Easing.QuadOut), false);
				myStatus.chrBall.SetOffsetPos(Fade.Lerp(new Vector2(direction*20f, 120f), new Vector2(0f, 80f), _t, Easing.QuadIn));
			}, 0.2f));
		myStatus.chrBall.SetBodyScale(new Vector2(1f, 0.75f));
		myStatus.chrBall.SetBodyOffset(new Vector2(0f, -5f));
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade(
			(_t)=>{
				myStatus.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
				myStatus.chrBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(-5f, 0f, _t, Easing.QuadOut)));
			}, 0.125f));

		yield return cr;
		yield return StartCoroutine (enStatus.chrBall.WaitForConfReady ());
	}
	/// <summary>
	/// The target is teleported to stage block (10,10), keeping its z, then after 1 s falls upside
	/// down from offset 1000 to zero. On landing it gets the bound, crack, hit stop and hit effect,
	/// squashes to 0.75 height while sinking 13 units, and only then is damage applied.
	/// </summary>
	IEnumerator	_SGS_TargetFallMotion (ChrStatus myStatus, ChrStatus enStatus)
	{
		Vector2 centerPos = NikuMath.StageBlocktoPos (10, 10);
		Vector3 enpos = new Vector3 (centerPos.x, centerPos.y, sgsData.enpos.z);
		enStatus.setNowPos (enpos, false);
		enStatus.chrBall.SetBodyOffset (Vector2.zero);


		RingCamera.ZoomOUT (0.25f);



		yield return this.WaitForFixedSeconds (1.0f);

		// Rotation is set to 180 so the target comes down in the flipped state left by the
		// blow-off.
		enStatus.chrBall.SetOffsetRotZ(180, true);
		enStatus.chrBall.SetOffsetMove (Vector2.up*(1000), Vector2.zero, 4.0f);
		StartCoroutine (enStatus.chrBall.ShadowScaleIn (0.1f));
		yield return StartCoroutine (enStatus.chrBall.WaitForConfReady () );

		G_BoundEffect.SetBoundEx ((double)40, 0.5f, false, 15, false);
		GimicManager.Instance.SetGimicPrefab (enStatus.nowpos.x, enStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1, null);
		HitStop.Instance.SetHitStop (G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true, 0f);
		if (ChkMyClientEnemy (G_SklUseID)) {
			myStatus.chrLife.SetGuageDispON ();
		}
		if (ChkMyClientEnemy (G_SklHitID)) {
			enStatus.chrLife.SetGuageDispON ();
		}
		myStatus.chrBall.ChgChrIdleON ();

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_28, 1.0f);
		_StartSkillOnomatopoeia (G_SklHitID, 30, 50, false);
		SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
		_SetSkillHitEffect (G_SklUseID, G_SklHitID, enStatus.nowpos, 0.25f, false, sgsData.isHitWeak, myStatus);
		// Damage
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
			(_t)=>{
				enStatus.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
				enStatus.setNowPos(enpos + Vector3.down * Fade.Lerp(0f, 13f, _t, Easing.QuadOut), false);
			}, 0.1f));
		yield return this.WaitForFixedSeconds (0.1f);

		sgsData.allDamage = (int)ACTUAL_SP_UpdateDmage (G_SklHitID, G_SklUseID, sgsData.skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		bool _BossLastF = false;
		int _EnHp = enStatus.getHitpoint ();
		// The boss flag compares the total damage with the HP read after ACTUAL_SP_UpdateDmage,
		// and also needs a PVE computer character with isLBoss.
		if (enStatus.isPVEComChara && sgsData.allDamage >= _EnHp && enStatus.isLBoss) {
			_BossLastF = true;
		}
		int _bkupDamage = enStatus.getSklDmage ();
		// The shown amount is the total damage minus the skill damage already stored on the
		// target.
		SetHitDmagePos (G_SklHitID, G_SklUseID, (sgsData.allDamage - _bkupDamage), false, false);

		yield return this.WaitForFixedSeconds (0.2f);

		// On a boss finish the target stays squashed and 13 units low; otherwise it springs back
		// over 0.1 s.
		if (!_BossLastF) {
			yield return StartCoroutine( NORVIRIX.Fade.FloatFade(
				(_t)=>{
					enStatus.chrBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
					enStatus.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(13f, 0f, _t, Easing.QuadIn), enpos.z), false);
				}, 0.1f));
		}

	}
	/// <summary>
	/// Poses are reset only for a target that is alive, not dead and not left; the effect jump is
	/// turned back on regardless.
	/// </summary>
	void		_SGS_Restore (ChrStatus myStatus, ChrStatus enStatus)
	{
		if (enStatus.chkAliveChara () && !enStatus.chkDeadChara () && !enStatus.chkLeaveChara ()) 
		{
			enStatus.chrBall.SetOffsetRotZ(0, false);
			SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			myStatus.chrBall.ChgChrIdleON ();
			enStatus.chrBall.ChgChrIdleON ();
		}
		_DispSpChrEffectJump (_b: true , _idList: new int[]{ G_SklUseID, G_SklHitID });
	}

	public void HaitenDengakusashiSkillArrow(bool _firstFlag)
	{
		_UpdateTagergetArrow (_firstFlag);
	}

	public void BranchPhaseHaitenDengakusashiStart()
	{
		PhaseHaitenDengakusashiStart ();
	}
	/// <summary>
	/// The phase is set to SKLEXECWAIT before the main coroutine starts, and that coroutine sets
	/// TURNEND when the skill finishes.
	/// </summary>
	void PhaseHaitenDengakusashiStart()
	{
		StartSP (NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false);

		SetCharaPat (G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
		G_ChrBall [G_SklUseID].SetOffsetRotZ (0f, false);
		SetPhaseSts (SeqBattle.PHASE_STS.SKLEXECWAIT);

		StartCoroutine (PhaseHaitenDengakusashiMain ());
	}

	/// <summary>
	/// Holds both characters' IDs, statuses and balls for the spin-and-stab skill. Initialize must
	/// run first, because every other property reads statuses it sets from SeqBattle.Instance.
	/// </summary>
	private class HaitenDengakuInfo
	{
		public int atk {
			get;
			private set;
		}

		public void Initialize (int atkID, int rcvID)
		{
			atk = atkID;
			rcv = rcvID;
			atkStatus = SeqBattle.Instance.G_Ring.ChrList [atkID];
			rcvStatus = SeqBattle.Instance.G_Ring.ChrList [rcvID];
			atkBall = SeqBattle.Instance.G_ChrBall [atkID];
			rcvBall = SeqBattle.Instance.G_ChrBall [rcvID];
		}

		/// <summary>
		/// Rounds rotSize up into one of four buckets: 30 becomes 40, 55 becomes 60, 79 becomes 80,
		/// and 80 or more becomes 100.
		/// </summary>
		float _GetChrSize (ChrStatus chr)
		{
			float val = chr.rotSize;
			if (val >= 80f) {
				val = 100f;
			} else if (val >= 60f) {
				val = 80f;
			} else if (val >= 40f) {
				val = 60f;
			} else {
				val = 40f;
			}
			return val;
		}

		public int rcv {
			get;
			private set;
		}

		public ChrStatus atkStatus {
			get;
			private set;
		}
		/// <summary>
		/// Recomputed on every read, so it follows any change to rotSize during the animation.
		/// </summary>
		public float atkChrSize {
			get {
				return _GetChrSize (atkStatus);
			}
		}

		public ChrStatus rcvStatus {
			get;
			private set;
		}
		public float rcvChrSize {
			get {
				return _GetChrSize (rcvStatus);
			}
		}

		public ChrBall atkBall {
			get;
			private set;
		}
		public ChrBall rcvBall {
			get;
			private set;
		}

		/// <summary>
		/// A twist of zero or less maps to -1; the rotation directions flip to -1 when the display
		/// is reversed.
		/// </summary>
		public int AttackerMoveDir { get { return atkStatus.GetAttackSpdTwist()>0?1:-1; } }
		public int ReceiverMoveDir { get { return rcvStatus.GetAttackSpdTwist()>0?1:-1; } }
		public int AttackerRotDir { get { return atkStatus.isReverseDisp ? -1 : 1; } }
		public int ReceiverRotDir { get { return rcvStatus.isReverseDisp ? -1 : 1; } }
	}
	/// <summary>
	/// The attacker and receiver hit animations are started together and run while the hit effect
	/// and damage play. Both are awaited before exit; since they are already running, the order
	/// they are awaited in does not change when the exit starts.
	/// </summary>
	IEnumerator PhaseHaitenDengakusashiMain ()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		#region Preparation

		// Do initializations
		HaitenDengakuInfo sklInfo = new HaitenDengakuInfo ();
		sklInfo.Initialize (G_SklUseID, G_SklHitID);

		// Setup SP-Wait waiting effect
		PhaseHaitenDengakuSetup (sklInfo);

		#endregion

		// Attack-Jump!
		yield return StartCoroutine (PhaseHaitenAttackJumpAnime (sklInfo));

		// Concurrent with hitting
		var atkFinishSts = StartCoroutine (PhaseHaitenHitAttakerAnime (sklInfo));
		var rcvFinishSts = StartCoroutine (PhaseHaitenHitReciverAnime (sklInfo));

		// Hit effect
		yield return StartCoroutine (PhaseHaitenAttackHitEffect (sklInfo));

		// Damage
		yield return StartCoroutine (PhaseHaitenAttackDamage (sklInfo));

		yield return rcvFinishSts;
		yield return atkFinishSts;

		yield return StartCoroutine(PhaseHaitenDengakuExit(sklInfo));
	}

	void PhaseHaitenDengakuSetup (HaitenDengakuInfo sklInfo)
	{
		_DispSpChrEffectJump (_b: false, _idList: new int[]{ G_SklUseID });
		sklInfo.atkBall.ChgChrIdleOFF ();
		sklInfo.rcvBall.ChgChrIdleOFF ();
		_SetSingleTargetAimOFF ();
	}

	/// <summary>
	/// A 0.4 s slide to one unit below the receiver runs alongside two 0.2 s arc halves. The
	/// attacker rises to 3× its size while spinning 180°, then drops to 0.4× the receiver's size
	/// above it while turning to SD_ROT_RETURNJUMP; for atkChrSize 60 the peak is 180.
	/// </summary>
	IEnumerator PhaseHaitenAttackJumpAnime (HaitenDengakuInfo sklInfo)
	{
		RingCamera.ZoomINCHR (G_SklHitID, G_SklUseID, 0.25f);
		// Translation is runnning with hit-jump-offsets

		// Move horizontally
		var srcPos = sklInfo.atkStatus.nowpos;
		var dstPos = (sklInfo.rcvStatus.nowpos) - Vector3.up * 1f;

		// Move to receiving side
		var footMoveSts = StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkStatus.setNowPos (Fade.Lerp (srcPos, dstPos, _t, Easing.Linear), false);
			}, 0.4f));

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkBall.SetOffsetPos (Fade.Lerp (Vector2.zero, Vector2.up * (sklInfo.atkChrSize * 3f), _t, Easing.SinOut));
				sklInfo.atkBall.SetOffsetRotZ (Fade.Lerp (0f, 180f * sklInfo.AttackerRotDir, _t, Easing.Linear), false);
			}, 0.2f));
		// side-front
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkBall.SetOffsetPos (Fade.Lerp (Vector2.up * (sklInfo.atkChrSize * 3f), Vector2.up * ((sklInfo.rcvChrSize / 2f) * 0.8f), _t, Easing.SinIn));
				sklInfo.atkBall.SetOffsetRotZ (Fade.Lerp (180f * sklInfo.AttackerRotDir, SD_ROT_RETURNJUMP * sklInfo.AttackerRotDir, _t, Easing.Linear), false);
			}, 0.2f));

		yield return footMoveSts;
	}

	IEnumerator PhaseHaitenAttackHitEffect (HaitenDengakuInfo sklInfo)
	{
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE (SeId.SE_28, 1.0f);
		GimicManager.Instance.SetGimicPrefab (sklInfo.rcvStatus.nowpos.x, sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1, null);
		G_BoundEffect.SetBoundEx ((double)40, 0.5f, false, 15, false);
		_StartSkillOnomatopoeia (G_Ring.G_PhaseID, 30, 50, false);
		// The weak-hit flag is passed as false here, so no weak check applies to this hit effect.
		_SetSkillHitEffect (G_SklUseID, G_SklHitID, G_Ring.ChrList [G_SklHitID].nowpos, 0.25f, false, false, G_Ring.ChrList[G_SklUseID]);
		yield return this.WaitForFixedSeconds (0.3f);
	}

	/// <summary>
	/// Damage is applied and flag 1024 is set on the receiver when isDownDead holds, before the
	/// damage number is placed. The method then waits for spMobAnaStart with the total damage.
	/// </summary>
	IEnumerator PhaseHaitenAttackDamage (HaitenDengakuInfo sklInfo)
	{
		int alldmg = (int)ACTUAL_SP_UpdateDmage (G_SklHitID, G_SklUseID, (int)GetSkillDmage (G_SklHitID), -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		// Down check
		if (isDownDead(G_SklHitID))
		{
			sklInfo.rcvStatus.setStatusFlag(1024ul);
		}
		SetHitDmagePos (G_SklHitID, G_SklUseID, alldmg, false, false);

		yield return StartCoroutine (spMobAnaStart (alldmg));
	}

	/// <summary>
	/// The attacker steps forward by its own size in AttackerMoveDir, clamped inside the ring. At x
	/// 250 with size 60 and direction +1 the target point is 310, which is clamped to 300 - 30 =
	/// 270. A bounce and spin to 720° run alongside the step.
	/// </summary>
	IEnumerator PhaseHaitenHitAttakerAnime (HaitenDengakuInfo sklInfo)
	{
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkBall.SetOffsetRotZ (Fade.Lerp (0f, SD_ROT_RETURNJUMP * sklInfo.AttackerRotDir, _t, Easing.Linear), false);
			}, 0.15f));

		// Move forward
		var srcPos = sklInfo.atkStatus.nowpos;
		var dstPos = srcPos + Vector3.right * sklInfo.atkChrSize * (float)sklInfo.AttackerMoveDir * 1f;

		// Clamp the moving point into ring area
		dstPos = ModifyRingInsidePosition (dstPos, sklInfo.atkChrSize / 2);

		var footMoveSts = StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkStatus.setNowPos (Fade.Lerp (srcPos, dstPos, _t, Easing.Linear), false);
			}, 0.4f));

		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkBall.SetOffsetPos (Fade.Lerp (Vector2.up * ((sklInfo.rcvChrSize / 2f) * 0.8f), Vector2.up * (sklInfo.atkChrSize * 1.2f), _t, Easing.SinOut));
				sklInfo.atkBall.SetOffsetRotZ (Fade.Lerp (0f, SD_ROT_RETURNJUMP * sklInfo.AttackerRotDir, _t, Easing.Linear), false);
			}, 0.2f));
		// Calm down
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.atkBall.SetOffsetPos (Fade.Lerp (Vector2.up * (sklInfo.atkChrSize * 1.2f), Vector2.zero, _t, Easing.SinIn));
				sklInfo.atkBall.SetOffsetRotZ (Fade.Lerp (SD_ROT_RETURNJUMP * sklInfo.AttackerRotDir, 720f * sklInfo.AttackerRotDir, _t, Easing.Linear), false);
			}, 0.2f));

		yield return footMoveSts;
	}


	/// <summary>
	/// The receiver is pushed 0.7× its size in ReceiverMoveDir, clamped inside the ring, while
	/// turning 90°, then plays a 4-count bound scaled to 0.4× its size.
	/// </summary>
	IEnumerator PhaseHaitenHitReciverAnime (HaitenDengakuInfo sklInfo)
	{
		// Move backward
		var srcPos = sklInfo.rcvStatus.nowpos;
		var dstPos = srcPos + Vector3.right * sklInfo.rcvChrSize * (float)sklInfo.ReceiverMoveDir * 0.7f;
		dstPos = ModifyRingInsidePosition (dstPos, sklInfo.rcvChrSize / 2);
		yield return StartCoroutine (NORVIRIX.Fade.FloatFade (
			_t => {
				sklInfo.rcvBall.SetOffsetRotZ (Fade.Lerp (0f, 90 * sklInfo.ReceiverRotDir, _t, Easing.Linear), false);
				sklInfo.rcvStatus.setNowPos (Fade.Lerp (srcPos, dstPos, _t, Easing.Linear), false);
			}, 0.15f));

		// Slam anime and running
		yield return StartCoroutine (sklInfo.rcvBall._ChrBallSub_BoundAnime(4, (sklInfo.rcvChrSize * 0.4f)));
	}

	/// <summary>
	/// All movement is stopped first so nothing drifts during the 0.5 s wait before TURNEND.
	/// </summary>
	IEnumerator PhaseHaitenDengakuExit (HaitenDengakuInfo sklInfo)
	{
		foreach (ChrStatus chr in G_Ring.ChrList) {
			chr.setMoveSpd (0d);
		}
		// The jump back to idle is only played when the hit character is still a valid target.
		if (isTargetChr (G_SklHitID)) {
			SetCharaPat (G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
			sklInfo.rcvBall.SetCommonJumpTurn (sklInfo.rcvStatus.nowpos2, sklInfo.rcvStatus.nowpos2, sklInfo.rcvChrSize, 5f, 90f, 0f, 0);
		}
		_DispSpChrEffectJump (true, new int[] { G_SklUseID });
		sklInfo.atkBall.ChgChrIdleON ();
		sklInfo.rcvBall.ChgChrIdleON ();
		RingCamera.ZoomOUT (0.25f);
		yield return this.WaitForFixedSeconds (0.5f);
		SetPhaseSts (PHASE_STS.TURNEND);
	}

	// Clamp the position into Ring area
	Vector3 ModifyRingInsidePosition (Vector3 _srcPos, float _size)
	{
		// Keeps the whole body inside the ring box: x within -300 to 300 and y within -260 to 440,
		// each shrunk by _size on both sides.
		Vector3 _val = new Vector3 (Mathf.Clamp (_srcPos.x, -300f + _size, 300f - _size),
			              Mathf.Clamp (_srcPos.y, -260f + _size, 440f - _size),
			              _srcPos.z);
		return _val;
	}

	public void PhaseSP_MountainDropKai_Start ()
	{
		_PhaseSP_MountainDropKai_Start ();
	}

	public void MountainDrop2SkillArrow(bool _firstFlag)
	{
		// The rank is clamped to 1..4, so out-of-range ranks still give a bounded area.
		int _lv = Mathf.Clamp( StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID) , 1 , 4);

		// Gives 70 × (1 + 0.5 × rank) before scaling: 105 at rank 1, 140 at rank 2 and 210 at rank
		// 4, then divided by PHANTOM_FALL_SCALE.
		float _area = 70f * ( 1f + (0.5f * _lv) ) / PHANTOM_FALL_SCALE;

		_UpdateSingleTargetArrowWithArea (_firstFlag, _area);
	}


	public void GaonRideSkillArrow(bool _firstFlag)
	{
		int _lv = Mathf.Clamp( StageDataManager.Instance.GetCharaSkillRank1(G_Ring.G_PhaseID) , 1 , 4);

		// Gives 70 × (0.5 + 0.5 × rank) before scaling: 70 at rank 1 and 175 at rank 4, so this
		// area is always 35 smaller than MountainDrop2's at the same rank.
		float _area = 70f * ( 0.5f + (0.5f * _lv) ) / PHANTOM_FALL_SCALE;

		_UpdateSingleTargetArrowWithArea (_firstFlag, _area);
	}

}
