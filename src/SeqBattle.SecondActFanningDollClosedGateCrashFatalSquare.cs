/*
 * Drives three special-skill sequences on the battle screen, plus two helpers for a fist jab, as
 * Unity coroutines. Each Phase entry method builds a per-skill info object from G_SklUseID and,
 * for the single-target skills, G_SklHitID. It then starts a coroutine that runs setup, movement,
 * cutin, hit and damage steps one after another by yielding on each nested coroutine. Every
 * sequence sends its summed damage to spMobAnaStart and ends by setting PHASE_STS.TURNEND.
 * ClosedGateCrash and FatalSquare both switch SortFlag off and set draw priorities and a status
 * flag by hand, and restore them afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class SeqBattle : UIBase
{

    #region Bronco
    /// <summary>
    /// Winds up for 0.15s, then strikes and knocks the receiver back. The strike tween is started
    /// but not awaited, so the hit lands 0.075s into it, while the attacker is still moving
    /// forward.
    /// </summary>
    IEnumerator BroncoFistJabMotion(BroncoFistInfo execInfo, bool isFirst)
    {
        // Captured once so every tween frame offsets from the same origin instead of compounding
        // on the moving position.
        var atkPos = execInfo.atkStatus.nowpos;

        // Windup: the attacker pulls back 28 units along frontVector and tilts by frontValue*12
        // degrees.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(0f, execInfo.frontValue * 12f, _t, NikuEase.EASING.QuadOut));
            execInfo.atkStatus.setNowPos(atkPos + execInfo.frontVector * NikuEase.Lerp(0f, -28f, _t, NikuEase.EASING.QuadOut));
            // On the first jab the fist effect starts already at JRS_TRNS_INIT_TY and holds there.
            // On later jabs it slides out from 0.
            var ty = isFirst ? JRS_TRNS_INIT_TY : 0f;
            execInfo.fistEffectObj.transform.localPosition = execInfo.frontVector * NikuEase.Lerp(ty, JRS_TRNS_INIT_TY, _t, NikuEase.EASING.QuadOut);
        }, .15f));
        // Strike: the attacker moves from -28 to +24 and untilts, while the fist effect bounces
        // back to 0.
        var jabCo = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.atkBall.SetOffsetRotZ(NikuEase.Lerp(execInfo.frontValue * 12f, 0f, _t, NikuEase.EASING.QuadOut));
            execInfo.atkStatus.setNowPos(atkPos + execInfo.frontVector * NikuEase.Lerp(-28f, 24f, _t, NikuEase.EASING.QuadOut));
            execInfo.fistEffectObj.transform.localPosition = execInfo.frontVector * NikuEase.Lerp(JRS_TRNS_INIT_TY, 0f, _t, NikuEase.EASING.BounceOut);
        }, .15f));

        // Half of the 0.15s strike, so the hit reaction, sound and effect begin mid-swing.
        yield return this.WaitForFixedSeconds(0.075f);
        _StartSkillOnomatopoeia(execInfo.rcvId, 100f, 120f, false);
        SetCharaPat(execInfo.rcvId, global::NIKU_ENUMS.DISPPAT.DMAGE);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, .1f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);
        // Receiver origin read after the hit so the knockback is relative to where it stands now.
        var rcvPos = execInfo.rcvStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.rcvStatus.setNowPos(rcvPos + execInfo.frontVector * NikuEase.Lerp(0f, 40f, _t, NikuEase.EASING.CubicOut));
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, execInfo.frontValue * KUMO_POS_MOVERT2X, _t, NikuEase.EASING.CubicOut));
        }, .15f));
        // Knockback eases out to 40 units, then eases back to a resting offset of 24 over
        // DEVIL_WAIT_TIME. The receiver ends displaced, not returned to rcvPos.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            execInfo.rcvStatus.setNowPos(rcvPos + execInfo.frontVector * NikuEase.Lerp(40f, 24f, _t, NikuEase.EASING.QuadIn));
            execInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(execInfo.frontValue * KUMO_POS_MOVERT2X, 0f, _t, NikuEase.EASING.QuadIn));
        }, DEVIL_WAIT_TIME));
    }

    /// <summary>
    /// Zooms out, stops all movement and puts a surviving receiver back to idle. Defeated receivers
    /// are left as they are.
    /// </summary>
    IEnumerator BroncoFistCleanup(BroncoFistInfo execInfo)
    {
        RingCamera.ZoomOUT(.25f);
        // Movement speed is zeroed for every ring character, not only the two in the exchange.
        G_Ring.ChrList.ForEach((ChrStatus aChrStatus) => { aChrStatus.setMoveSpd(0); });
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            // Jump-turns to its own current position, which re-seats it in place. WaitForConfReady
            // then blocks until that motion reports ready.
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40f, 4f);
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }
	#endregion



    #region SecondActFanningDoll
	
    /// <summary>
    /// Fire-and-forget; the coroutine itself moves the phase to SKLEXECWAIT and later TURNEND.
    /// </summary>
    public void PhaseSecondActFanningDollStart()
    {
        StartCoroutine(SecondActFanningDollMain());
    }


	/// <summary>
	/// Passes the first-call flag to _InputAreaScale with 45, the same value used as the fan
	/// argument to SPFanAreaHitCheck in setup.
	/// </summary>
	public void SecondActFanningDollSkillArrow( bool _firstFlag )
	{
		_InputAreaScale( _firstFlag, 45f, 2f );	
	}


	/// <summary>
	/// Order matters: setup fills hitInfoList and the two effects before the doll is shown, the
	/// cutin plays and damage is summed. Exit reverses the visual changes only after spMobAnaStart
	/// finishes.
	/// </summary>
	IEnumerator SecondActFanningDollMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		var sklInfo = new SecondActFanningDollInfo( G_SklUseID );
		SecondActFanningDollSetup( sklInfo );
        yield return StartCoroutine(SecondActFanningDollStart( sklInfo ));
        yield return StartCoroutine(StartToEndCutinCo());
        yield return StartCoroutine(_SecondActFanningDoll( sklInfo ));
		// An empty hit list yields 0 here, so spMobAnaStart still runs with zero damage.
		int allDamage = SecondActFanningDollDamage( sklInfo );
		yield return StartCoroutine(spMobAnaStart( allDamage ));
		SecondActFanningDollExit( sklInfo );
		SetPhaseSts(PHASE_STS.TURNEND);
	}


	/// <summary>
	/// Puts the attacker into a neutral pose, resolves the fan-shaped hit set, hides per-character
	/// effects for the attacker and every target, and creates the wind and doll effects on the
	/// attacker's head.
	/// </summary>
	void SecondActFanningDollSetup( SecondActFanningDollInfo _sklInfo )
    {
		StartSP(global::NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
		_sklInfo.atkBall.SetOffsetRotZ(0f);
		_sklInfo.atkStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
		SecondActFanningDollEffectChange( false, _sklInfo.atkId );

        // The skill direction is the angle of ArrowVector, the same vector used to aim the fan
        // check below.
        _sklInfo.atkStatus.setSklDir(Vector2Extensions.GetAngle(ArrowVector));

        _sklInfo.atkStatus.setSklPow(1);
		// Targets are whatever falls inside a 45 fan from nowpos2 along ArrowVector with ARROW_LX3
		// reach. The resulting list is reused by damage and exit.
		_sklInfo.hitInfoList = SPFanAreaHitCheck( _sklInfo.atkId, _sklInfo.atkStatus.nowpos2, ArrowVector, 45.0f, ARROW_LX3 );
		// Passes only the hit characters' statuses, projected from hitInfoList.
		this.CommonDropOtherToFilterBack( _sklInfo, _sklInfo.hitInfoList.Select<SPHitInfo, ChrStatus>( tmpInfo => { return tmpInfo.HitStatus; } ).ToList() );
		foreach( SPHitInfo info in _sklInfo.hitInfoList )
		{
			SecondActFanningDollEffectChange( false, info.HitId );
		}
		// Both effects parent to G_BallHeadTrn, so they follow the attacker's head. The doll uses
		// the "Doll" variant of the Other prefab.
		_sklInfo.windEffect = new SpSkillEffect<GameObject>( _sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Main );
		_sklInfo.dollEffect = new SpSkillEffect<GameObject>( _sklInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Doll" );
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
	}


	/// <summary>
	/// Destroys and nulls each effect once, so a second call skips them. Effects are restored for
	/// the attacker unconditionally, but for targets only if still alive, whose tilt and pose are
	/// also reset.
	/// </summary>
	void SecondActFanningDollExit( SecondActFanningDollInfo _sklInfo )
    {
		if( _sklInfo.windEffect != null )
		{
			_sklInfo.windEffect.Destroy();
			_sklInfo.windEffect = null;
		}
		if( _sklInfo.dollEffect != null )
		{
			_sklInfo.dollEffect.Destroy();
			_sklInfo.dollEffect = null;
		}
		SecondActFanningDollEffectChange( true, _sklInfo.atkId );
		// Defeated targets keep their hidden effects and damage pose.
		foreach( SPHitInfo info in _sklInfo.hitInfoList )
		{
			if( info.HitStatus.isEnemyAlive )
			{
				info.HitBall.SetOffsetRotZ(0);
				info.HitStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
				SecondActFanningDollEffectChange( true, info.HitId );
			}
		}
	}


	/// <summary>
	/// Shows the doll at its fixed offset and scale, then waits 0.3s. If the doll effect or its
	/// object is missing, it returns at once with no wait.
	/// </summary>
	IEnumerator SecondActFanningDollStart( SecondActFanningDollInfo _sklInfo )
	{
		if( _sklInfo.dollEffect != null && _sklInfo.dollEffect.obj != null )
		{
			_sklInfo.dollEffect.obj.SetActive(true);
			_sklInfo.dollEffect.localPosition 	= SecondActFanningDollConst.DollOffsetPos;
			_sklInfo.dollEffect.localScale 		= SecondActFanningDollConst.DollScale;
			yield return this.WaitForFixedSeconds(0.3f);
		}
	}

	/// <summary>
	/// Sums per-target damage after ACTUAL_SP_UpdateDamageWithAddStatus adjusts it. For example,
	/// targets adjusted to 120 and 80 return 200. With no targets it returns 0 before the sound
	/// plays.
	/// </summary>
	int SecondActFanningDollDamage( SecondActFanningDollInfo _sklInfo )
	{
		int allDamage = 0;
        // Early exit avoids playing the hit sound when nothing was hit.
        if( _sklInfo.hitInfoList.Count == 0 )
        {
            return 0;
        }
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
		foreach( SPHitInfo info in _sklInfo.hitInfoList )
		{
			// The base damage is truncated to int before adjustment, and the adjusted value is
			// truncated again.
			int dmgValue = (int)this.GetSkillDmage(info.HitId);
			dmgValue = (int)ACTUAL_SP_UpdateDamageWithAddStatus( info.HitId, _sklInfo.atkId, dmgValue );
			allDamage += dmgValue;
			SetHitDmagePos( info.HitId, _sklInfo.atkId, dmgValue, false, false, true );
			info.HitStatus.ShowLifeGaugeIfMyClientEnemy();
			info.HitStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.DMAGE);
			_SetSkillHitEffect( _sklInfo.atkId, info.HitId, info.HitStatus.nowpos , 0.25f, false, false, _sklInfo.atkStatus );
		}
		return allDamage;
	}

	/// <summary>
	/// true restores a character's effects, life gauge, idle animation and back fire; false hides
	/// or stops the same set. The _id indexes both G_Ring.ChrList and G_ChrBall, so it must be
	/// valid for both.
	/// </summary>
	void SecondActFanningDollEffectChange(bool _status, int _id)
    {
		var sts = G_Ring.ChrList[ _id ];
		var ballChr = this.G_ChrBall[ _id ];
		_DispSpChrEffectJump( _status, new int[]{ _id } );
		G_ChrBall[ _id ]._DispBossFire( _status );
		if( _status == true )
		{
			sts.ShowLifeGaugeIfMyClientEnemy();
			ballChr.ChgChrIdleON();
			ballChr.BackFireReStart();
		}
		else
		{
			sts.HideLifeGaugeIfMyClientEnemy();
			ballChr.ChgChrIdleOFF();
			ballChr.BackFireStop();
		}
		// The aura effect follows the same on/off state, but only in PVP sessions.
		if ( GetBattleMode() == SessionMode.PVP )
		{
			ballChr.SetSpKkdAuraEffect( _status );
		}
	}
	#endregion



    #region ClosedGateCrash / FatalSquare

    public void PhaseClosedGateCrashStart()
    {
        _PhaseSP_ClosedGateCrash_Start();
    }

    /// <summary>
    /// The phase is set to SKLEXECWAIT before the coroutine starts, so callers see it immediately.
    /// The coroutine itself first waits a fixed update.
    /// </summary>
    private void _PhaseSP_ClosedGateCrash_Start()
    {
        var execInfo = new ClosedGateCrashInfo();
        _ClosedGateCrash_Preparation(execInfo);
        
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_ClosedGateCrash(execInfo));
    }

    /// <summary>
    /// Camera zoom, approach, spin, jump onto the head, cutin, crush, damage, exit jump, zoom out,
    /// damage display, priority reset and cleanup run strictly in this order.
    /// </summary>
    private IEnumerator _PhaseSP_ClosedGateCrash(ClosedGateCrashInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, 0.25f);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return StartCoroutine(_ClosedGateCrash_GetInPosition(execInfo));
        yield return StartCoroutine(_ClosedGateCrash_SpinAroundEnemy(execInfo));
        yield return StartCoroutine(_ClosedGateCrash_JumpToPosition(execInfo));
		yield return StartCoroutine(StartToEndCutinCo());
		yield return StartCoroutine(_ClosedGateCrash_Execute(execInfo));
        _ClosedGateCrash_ApplyDamage(execInfo);
        yield return StartCoroutine(_ClosedGateCrash_Finishing(execInfo));


        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.3f);

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        yield return StartCoroutine(_ClosedGateCrash_ResetPriority(execInfo));
        _ClosedGateCrash_CleanUp(execInfo);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Initialize must run first: the effect scripts below read atkStatus and rcvStatus from it.
    /// </summary>
    private void _ClosedGateCrash_Preparation(ClosedGateCrashInfo execInfo)
    {
        // Both effect instances start at scale 1. The main effect is parented to BulletManager,
        // and the body effect to the attacker's character base transform.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        execInfo.skillEfc = new SpSkillEffect<ClosedGateCrashEffect>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.skillEfc.script.UserStatus     = execInfo.atkStatus;
        execInfo.skillEfc.script.TargetStatus   = execInfo.rcvStatus;
        execInfo.skillEfc.script.SetPositionScale(1f);

        execInfo.stomach = new SpSkillEffect<ClosedGateCrashBodyEffect>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Body");
        execInfo.stomach.script.UserStatus      = execInfo.atkStatus;
        execInfo.stomach.script.TargetStatus    = execInfo.rcvStatus;
        execInfo.stomach.script.SetBodyScale(1f);

        // Hides the attacker's gauge and per-character effects and stops its back fire. The
        // receiver's boss fire goes off until cleanup turns it back on for a survivor.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);

        execInfo.atkStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new int[]{execInfo.atkId});
        _DispSpChrEffectDefaultChrId(false, new int[]{execInfo.rcvId});
        execInfo.atkBall.BackFireStop();
        execInfo.rcvBall._DispBossFire(false);
    }

    /// <summary>
    /// Turns automatic sorting off, then waits to the end of the frame before writing priorities.
    /// When the flag is true the attacker gets 856 and the receiver 848, and false swaps them.
    /// </summary>
    private IEnumerator _ClosedGateCrash_ChangePriority(bool _isAtkInFront, ClosedGateCrashInfo execInfo)
    {
        SortFlag = false;
        // The priorities are applied only after this frame's rendering work.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        if (_isAtkInFront)
        {
            execInfo.atkBall.SetPriority(856);
            execInfo.rcvBall.SetPriority(848);
        }
        else
        {
            execInfo.atkBall.SetPriority(848);
            execInfo.rcvBall.SetPriority(856);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Turns sorting back on and clears the same status flag value that the FatalSquare sequence
    /// sets on both characters.
    /// </summary>
    private IEnumerator _ClosedGateCrash_ResetPriority(ClosedGateCrashInfo execInfo)
    {
        SortFlag = true;
        execInfo.atkStatus.clrStatusFlag(134217728ul);
        execInfo.rcvStatus.clrStatusFlag(134217728ul);
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// The attacker's body sprite is hidden while the two effects are shown.
    /// </summary>
    private void _ClosedGateCrash_ShowEffect(ClosedGateCrashInfo execInfo)
    {
        execInfo.skillEfc.SetActive(true);
        execInfo.stomach.SetActive(true);
        execInfo.atkBall.SetBodyDispOFF();
    }

    private void _ClosedGateCrash_HideEffect(ClosedGateCrashInfo execInfo)
    {
        execInfo.atkBall.SetBodyDispON();
        execInfo.skillEfc.SetActive(false);
        execInfo.stomach.SetActive(false);
    }

    /// <summary>
    /// Moves over 0.3s to just beside the first spin point, offset by the attacker's half width
    /// toward the side away from the enemy.
    /// </summary>
    private IEnumerator _ClosedGateCrash_GetInPosition(ClosedGateCrashInfo execInfo)
    {
        var atkPos      = execInfo.AtkPos;
        // For example, with the enemy on the right, a spin point x of 100 and sizeH of 20, the
        // target x is 80.
        var targetPos   = execInfo.spinPos[execInfo.Path[0]] + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * execInfo.atkStatus.sizeH;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => 
        {
            var _nextPos = NikuEase.Lerp(atkPos, targetPos, _t, NikuEase.EASING.CubicOut);
            execInfo.atkStatus.nowpos = _nextPos;
        }, .3f));

    }

    /// <summary>
    /// Sets both attack and damage poses, tilts the attacker to face along its side, snaps onto
    /// spin point Path[0] in 0.1s, then steps through the path.
    /// </summary>
    private IEnumerator _ClosedGateCrash_SpinAroundEnemy(ClosedGateCrashInfo execInfo)
    {
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);
        execInfo.atkBall.ChgChrIdleOFF();

        var atkPos      = execInfo.AtkPos;
        var targetPos   = execInfo.spinPos[execInfo.Path[0]];

        // 90 degrees when the enemy is on the right, otherwise KMO_TURN_ROT.
        var targetAngle = execInfo.IsEnemyOnRight ?  90f : KMO_TURN_ROT;

        execInfo.atkBall.SetOffsetRotZ(targetAngle);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => 
        {
            var _nextPos = NikuEase.Lerp(atkPos, targetPos, _t, NikuEase.EASING.Linear);
            execInfo.atkStatus.nowpos = _nextPos;
        }, .1f));

        var path        = execInfo.Path;
        // Runs Path.Count-1 steps, so with 5 path entries it moves 0→1, 1→2, 2→3, 3→4. The sound
        // plays from the second step on, three times in that case.
        for(int i = 0; i < path.Count-1; i++)
        {
            if(i>0)
            {
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_122);
            }
            yield return StartCoroutine(_ClosedGateCrash_SpinAroundEnemy_OneAction(execInfo, i));
        }

        

    }


    /// <summary>
    /// Moves from one spin point to the next in 0.1s using that step's easing from PathEase.
    /// </summary>
    private IEnumerator _ClosedGateCrash_SpinAroundEnemy_OneAction(ClosedGateCrashInfo execInfo, int startPath)
    {
        var path        = execInfo.Path;
        var pathEase    = execInfo.PathEase[startPath];
        // Even steps draw the attacker with the higher priority and odd steps draw the receiver
        // higher, so the attacker alternates between the two.
        var isAttackInFront = (startPath%2 == 0) ? true : false;
        // The modulo would wrap to 0 after the last entry, but the caller's loop stops one step
        // short, so it never wraps there.
        var targetPath  = (startPath+1) % path.Count;

        var _stPath     = execInfo.spinPos[path[startPath]];
        var _edPath     = execInfo.spinPos[path[targetPath]];


        execInfo.atkBall.SetOffsetRotZ(execInfo.GetOffsetRotForMovement(path[startPath], path[targetPath]));
        // Not awaited, so the priority change lands during the movement tween.
        StartCoroutine(_ClosedGateCrash_ChangePriority(isAttackInFront, execInfo));
        

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => 
        {
            var _nextPos = NikuEase.Lerp(_stPath, _edPath, _t, pathEase);
            execInfo.atkStatus.nowpos = _nextPos;
        }, .1f));            

         

    }

    /// <summary>
    /// Jump-turns onto EnemyHeadPos with a 90 degree finish. The turn count is 2 or -2 depending on
    /// which side the enemy is on.
    /// </summary>
    private IEnumerator _ClosedGateCrash_JumpToPosition(ClosedGateCrashInfo execInfo)
    {
        var targetPos           = execInfo.EnemyHeadPos;
        var targetAngle         = 90f;
        var loopCount           = (execInfo.IsEnemyOnRight) ? 2 : -2;

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 200, 2, targetAngle, loopCount);

        // The receiver is given the higher priority before the landing.
        yield return StartCoroutine(_ClosedGateCrash_ChangePriority(false, execInfo));

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // Effects appear only after the jump reports ready, placed at the enemy head position.
        execInfo.skillEfc.localPosition = execInfo.EnemyHeadPos;
        _ClosedGateCrash_ShowEffect(execInfo);

        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        execInfo.rcvBall.ChgChrIdleOFF();

    }

    /// <summary>
    /// Vibrates the crush effect for 1s, waits 0.4s, then squashes it and the receiver's head to
    /// 0.8. Hit effect, onomatopoeia, hit stop, sound and screen bound all fire together.
    /// </summary>
    private IEnumerator _ClosedGateCrash_Execute(ClosedGateCrashInfo execInfo)
    {   
        execInfo.rcvBall.SetCharaVibe(.8f);
        yield return StartCoroutine(_ClosedGateCrash_MainEffectVibration(execInfo, 1f));
        execInfo.rcvBall.ClrCharaVibe();
        yield return this.WaitForFixedSeconds(0.4f);
        
        execInfo.skillEfc.script.SetPositionScale(.8f);
        execInfo.stomach.script.SetBodyScale(.8f);
        // Squashes the head horizontally only. Finishing resets it to Vector3.one.
        execInfo.rcvBall.headSprite.transform.localScale = new Vector3(.8f, 1f, 1f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, .25f, false, execInfo.isHitWeak, execInfo.atkStatus);
        _StartSkillOnomatopoeia(execInfo.rcvId, 30f, 50f, false);
		
		HitStop.Instance.SetHitStop( execInfo.atkId, NIKU_ENUMS.HITTYPE.SKILL, true, 0 );
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_30);

		G_BoundEffect.SetBoundEx( 40f, 1, false, 15 );
		yield return this.WaitForFixedSeconds(0.3f);
    }

    /// <summary>
    /// Alternates both effect scales between 0.95 and 1 every 0.02s. With _time 1 that is about 50
    /// toggles, since the elapsed time is summed from 0.02 steps rather than measured.
    /// </summary>
    private IEnumerator _ClosedGateCrash_MainEffectVibration(ClosedGateCrashInfo execInfo, float _time)
    {
        float curTime = 0f;
        bool crush = true;
        while(curTime < _time)
        {
            float scale = (crush) ? .95f : 1f;
            execInfo.skillEfc.script.SetPositionScale(scale);
            execInfo.stomach.script.SetBodyScale(scale);
            yield return this.WaitForFixedSeconds(0.02f);
            curTime += 0.02f;
            crush = !crush;
        }
    }

    /// <summary>
    /// Adjusts oneHitDamage as the LAST hit and shows only the part not already counted in
    /// totalDamage. For example, if totalDamage is 200 and the adjusted value is 500, 300 is
    /// displayed and totalDamage becomes 500.
    /// </summary>
    private void _ClosedGateCrash_ApplyDamage(ClosedGateCrashInfo execInfo)
    {
        int dmgValue = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, execInfo.oneHitDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        // Uses the global hit and use ids rather than execInfo, and both are the same ids passed
        // to Initialize in preparation.
        SetHitDmagePos(G_SklHitID, G_SklUseID, dmgValue - execInfo.totalDamage, false, false, true);
        execInfo.totalDamage = dmgValue;        
    }

    /// <summary>
    /// Lingers 0.5s on a surviving receiver, undoes the head squash and effects, then jumps the
    /// attacker to its side of the receiver.
    /// </summary>
    private IEnumerator _ClosedGateCrash_Finishing(ClosedGateCrashInfo execInfo)
    {
        if (execInfo.rcvStatus.isEnemyAlive)
        {
            yield return this.WaitForFixedSeconds(0.5f);
        }

        execInfo.rcvBall.headSprite.transform.localScale = Vector3.one;
        _ClosedGateCrash_HideEffect(execInfo);

        // The offset is the receiver's width plus twice the attacker's, placed on the side away
        // from the receiver's facing.
        var targetPos   = execInfo.rcvStatus.nowpos + (execInfo.IsEnemyOnRight ? Vector3.left : Vector3.right) * (execInfo.rcvStatus.sizeH + 2f * execInfo.atkStatus.sizeH);
        // Keeps the landing inside ±300 minus the receiver's sizeH. For example, with sizeH 20, a
        // target x of 300 is clamped to 280.
        targetPos.x     = Mathf.Clamp(targetPos.x, -300f + execInfo.rcvStatus.sizeH, 300f - execInfo.rcvStatus.sizeH);
        int loopCount   = (execInfo.IsEnemyOnRight) ? 3 : -3;

        execInfo.atkBall.SetCommonJumpTurnTo(targetPos, 150, 3.5f, 0f, loopCount);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// Clears the info first. The receiver's tilt, pose, idle and boss fire are restored only if it
    /// survived, while the attacker is always restored.
    /// </summary>
    private void _ClosedGateCrash_CleanUp( ClosedGateCrashInfo execInfo )
    {
        execInfo.CleanExecutionInfo();

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            execInfo.rcvStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall._DispBossFire(true);
        }

        execInfo.atkStatus.SetCharaPat(global::NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0f);
        _DispSpChrEffectJump(true, new int[] { execInfo.atkId });
        _DispSpChrEffectDefaultChrId(true, new int[] { execInfo.rcvId });
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();

    }





    public void PhaseSP_FatalSquare()
    {
        StartCoroutine(_PhaseSP_FatalSquare());
    }
    /// <summary>
    /// Single-target sequence: checks the weak point and damage up front, hides effects, fixes draw
    /// priorities, moves onto the enemy, and runs the damage coroutine. It then tidies up, shows
    /// the total and ends the turn.
    /// </summary>
    IEnumerator _PhaseSP_FatalSquare()
    {
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrLife MyLife = G_ChrLife[G_SklUseID];
        ChrLife EnLife = G_ChrLife[G_SklHitID];
        // Stores the attacker's starting position in a field for later use.
        returnPCharaPos = MySts.nowpos;
        FatalSquareInfo execInfo = new FatalSquareInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // Weak-point status and skill damage are fixed here, before the first yield.
        var isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        int skldmg         = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);

        // A weak hit calls PvpWeakHitCountUp twice for the same pair.
        if (isHitWeakPoint)
        {
            PvpWeakHitCountUp(execInfo.atkId, execInfo.rcvId, -1);
            PvpWeakHitCountUp(execInfo.atkId, execInfo.rcvId, -1);
        }

        // Everything below runs one fixed update after the entry call.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Dictionary<string, GameObject> tmpEffectObj = GetFatalSquareOtherEffect();

        StartSP(global::NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID, 0.25f);
        _DispSpChrEffectDefault(false);
        _DispSpChrEffectJump(false, new int[] { G_SklUseID, G_SklHitID });
        MySts.HideLifeGaugeIfMyClientEnemy();
        EnSts.HideLifeGaugeIfMyClientEnemy();
        EnBall.SetWeakOFF();
        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();
		EnSts.chrBall.ChgChrIdleOFF();
        // The flag is set on both characters here and cleared by _ClosedGateCrash_ResetPriority,
        // which uses the same value.
        MySts.setStatusFlag(134217728ul);
        EnSts.setStatusFlag(134217728ul);
        // With sorting off, the enemy at 868 stays above the attacker at 836 until
        // _FatalSquare_ChangePriority runs.
        SortFlag = false;
        MyBall.SetPriority(836);
        EnBall.SetPriority(868);
		EnSts.chrBall.ChgChrIdleOFF();
        EnSts.SetCharaPat(global::NIKU_ENUMS.DISPPAT.DMAGE);


        // The target re-reads EnSts.nowpos every frame, so the attacker tracks the enemy while
        // rising to sizeH above it over 0.1s.
        Vector3 mypos = MySts.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(t =>
        {
            MySts.setNowPos((NORVIRIX.Fade.Lerp(mypos, EnSts.nowpos + Vector3.up * MySts.sizeH, t, NORVIRIX.Easing.Linear)));
        }, 0.1f));


        tmpChrObj = _GetFatalSquareStrawEffect(MyBall);
        execInfo.tmpChrObj = tmpChrObj;
        List<GameObject> effectObjList = new List<GameObject>();
        int alldmg = 0;
        // The two callbacks hand back the spawned effect list and the summed damage; both locals
        // stay empty or 0 if they are never invoked.
        yield return StartCoroutine(CoDamageFatalSquare(execInfo, tmpEffectObj, MySts, MyBall, EnSts, EnBall, tmpChrObj, isHitWeakPoint, skldmg, t => effectObjList = t, t2 => alldmg = t2));


        // Uses scaled-time WaitForSeconds, unlike the fixed waits elsewhere in this sequence.
        yield return new WaitForSeconds(0.5f);

        // Destroys every effect the damage coroutine returned, then empties the list.
        if (effectObjList.Count != 0)
        {
            foreach (GameObject effect in effectObjList)
            {
                Destroy(effect);
            }
            effectObjList.Clear();
        }

        EnBall.BackFireReStart();

        // Boss fire is re-shown only when a boss is in use and its slot is the hit character.
        if (RingCashManager.ChkBossUse(-1, false) && RingCashManager.GetBossSlot() == G_SklHitID)
        {
            DispBossFire(G_SklHitID, true);
        }

        EnBall.SetCharaDispON();
        yield return StartCoroutine(_FatalSquare_ChangePriority(true, execInfo));

        yield return StartCoroutine(_FatalSquare_Attack(execInfo, MySts, EnSts, isHitWeakPoint));

        _FatalSquare_Cleanup(MySts, EnSts);

        yield return StartCoroutine(_FatalSquare_MyChr_Cleanup(MySts, EnSts));

        yield return StartCoroutine(spMobAnaStart(alldmg));

        _DispSpChrEffectDefault(true);


        // Zeroes movement for ChrList indices 0 to 19.
        for (int ii = 0; ii < 20; ii++)
            G_Ring.ChrList[ii].setMoveSpd(0f);

        RingCamera.ZoomOUT(0.25f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
}
