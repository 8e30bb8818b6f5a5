/*
 * Runs a scripted special attack whose phases are coroutines sharing one EducationalGuidanceInfo.
 * Preparation finds the targets inside a circle, creates the attacker's main effect, NumOfKids kid
 * effects and a crowd effect, and turns off effects on the attacker and the targets. The other
 * phases read what Preparation filled in, so it has to run first. The kids fly in, wiggle, run off
 * and come back. Kid i drop-kicks hitTargetList[i], and the NumOfFreeKids kids after those peek up
 * from below. CleanUp restores effects, poses and idle state, but only for targets that are still
 * alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Builds the kid list so that it alternates boy, girl, boy and so on, starting with a boy.
	/// Each gender draws its variant from its own shuffled list of 1, 2 and 3, indexed modulo 3.
	/// With 5 kids, the boys at i 0, 2 and 4 get boyRange[0], [1] and [2], and the girls at i 1 and
	/// 3 get girlRange[0] and [1]. A fourth kid of one gender would repeat that gender's first
	/// variant.
	/// </summary>
	private void _EducationalGuidance_Preparation( SeqBattle.EducationalGuidanceInfo execInfo ) {
		execInfo.Initialize( G_SklUseID, G_SklHitID );
		execInfo.hitTargetList = SPCircleAreaHitCheck( execInfo, execInfo.rcvPos, execInfo.hitAreaRadius );
		execInfo.skillEff = new SpSkillEffect<EducationalGuidanceMari>( execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main );
		execInfo.skillEff.script.SetMariStatus( execInfo.atkStatus );
		bool isBoy = true;
		int countGirl = 0;
		List<int> girlRange = new List<int> { 1,2,3 };
		girlRange.Shuffle();
		int countBoy = 0;
		List<int> boyRange = new List<int> { 1, 2, 3 };
		boyRange.Shuffle();
		for ( int i = 0; i < execInfo.NumOfKids; i++ ) {
			SpSkillEffect<EducationalGuidanceKids> kid = new SpSkillEffect<EducationalGuidanceKids>( BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Kids" );
			kid.script.SetGender( isBoy );
			kid.script.SetVariant( isBoy ? boyRange[ countBoy++ % boyRange.Count ] : girlRange[ countGirl++ % girlRange.Count ] );
			execInfo.kidsEff.Add( kid );
			isBoy = !isBoy;
		}
		execInfo.gayagayaEff = new SpSkillEffect<EducationalGuidanceGayaGaya>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "GayaGaya" );
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false );
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		execInfo.atkBall.SetOffsetRotZ( 0, false );
		// These effects stay off for the whole sequence and are turned back on in
		// _EducationalGuidance_CleanUp.
		execInfo.atkStatus.ToggleAllEffects( false, execInfo.param );
		execInfo.hitTargetList.ForEach( _cs => {
			_cs.ToggleAllEffects( false, execInfo.param ); 
		} );
		CommonDropOtherToFilterBack( execInfo, execInfo.hitTargetList );
	}

	/// <summary>
	/// Averages x and y only, and the result's z is always 0. For example, (0,0), (100,50) and
	/// (200,100) give (100,50). An empty list gives a float 0/0, which is NaN.
	/// </summary>
	private Vector3 _EducationalGuidance_GetSimpleMidPoint( List<Vector3> _points ) {
		float midx = _points.Sum( _v => _v.x ) / _points.Count;
		float midy = _points.Sum( _v => _v.y ) / _points.Count;
		return new Vector3( midx, midy );
	}

	/// <summary>
	/// Turns SortFlag off, then sets the attacker's priority once the current frame has ended.
	/// _EducationalGuidance_ResetPriority turns SortFlag back on but does not change this priority
	/// value.
	/// </summary>
	private IEnumerator _EducationalGuidance_ChangePriority( SeqBattle.EducationalGuidanceInfo execInfo ) {
		SortFlag = false;
		yield return new WaitForEndOfFrame();
		execInfo.atkBall.SetPriority( 4002 );
		yield return new WaitForFixedUpdate();
	}

	private IEnumerator _EducationalGuidance_ResetPriority( SeqBattle.EducationalGuidanceInfo execInfo ) {
		SortFlag = true;
		execInfo.atkStatus.clrStatusFlag( 134217728ul );
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Raises the attacker's priority, waits 0.3 s, then jumps to y 85. The x is 150 when
	/// IsStartOnRight is set and JRS_TRNS_INIT_TY otherwise. The coroutine only ends after
	/// WaitForConfReady completes.
	/// </summary>
	private IEnumerator _EducationalGuidance_MariGetInPosition( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		yield return _EducationalGuidance_ChangePriority( execInfo );
		yield return this.WaitForFixedSeconds( 0.3f );
		Vector3 targetPos = new Vector3( execInfo.IsStartOnRight ? 150 : SeqBattle.JRS_TRNS_INIT_TY, 85 );
		execInfo.atkBall.SetCommonJumpTo( targetPos, 150, 3 );
		yield return execInfo.atkBall.WaitForConfReady();
	}

	/// <summary>
	/// Kid i's RenderQueue is 3952 + NumOfKids - i, so the values fall as the index rises. With 5
	/// kids they run 3957 down to 3953. GetKidsPosition must return at least NumOfKids slots.
	/// </summary>
	private IEnumerator _EducationalGuidance_CallKids( SeqBattle.EducationalGuidanceInfo execInfo ) {
		execInfo.skillEff.SetActive( true );
		yield return new WaitForFixedUpdate();
		yield return execInfo.skillEff.script.PlayWhistle();
		yield return this.WaitForFixedSeconds( 0.5f );
		int kidsMaxRQ = execInfo.NumOfKids;
		List<Vector3> kidsPosList = execInfo.GetKidsPosition();
		List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>> animationProperty = new List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>>();
		for ( int i = 0; i < execInfo.NumOfKids; i++ ) {
			SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ i ];
			kid.script.RenderQueue = 3952 + kidsMaxRQ - i;
			Vector3 endPos = kidsPosList[ i ];
			// The start point lies 1000 units from the kid's slot, in a random direction between 0
			// and SD_ROT_RETURNJUMP.
			Vector3 startPos = endPos + Vector3.right.GetZRotated( (float)NikuMath.GetRandFloatLogic( 0, SD_ROT_RETURNJUMP ) ) * 1000;
			animationProperty.Add( SimpleTuple.Create( kid, startPos, endPos ) );
		}
		yield return _EducationalGuidance_KidsGather( execInfo, animationProperty );
		yield return this.WaitForFixedSeconds( 0.5f );
	}

	/// <summary>
	/// Starts one arrival per tuple, with a random gap of 0 to 0.2 s between starts. It then waits
	/// for every arrival and a further 0.5 s.
	/// </summary>
	private IEnumerator _EducationalGuidance_KidsGather( SeqBattle.EducationalGuidanceInfo execInfo, List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>> _animProp ) {
		yield return new WaitForFixedUpdate();
		List<Coroutine> kidCo = new List<Coroutine>();
		for ( int i = 0; i < _animProp.Count; i++ ) {
			kidCo.Add( StartCoroutine( _EducationalGuidance_SingleKidsGather( execInfo, _animProp[ i ] ) ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.2f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
		yield return this.WaitForFixedSeconds( 0.5f );
	}

	/// <summary>
	/// The kid faces along its path (angle + 90) and eases to endPos with QuadOut over
	/// KUMO_SPD_WAIT. Its rotation is then reset for the hop.
	/// </summary>
	private IEnumerator _EducationalGuidance_SingleKidsGather( SeqBattle.EducationalGuidanceInfo execInfo, SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3> _animProp ) {
		SpSkillEffect<EducationalGuidanceKids> kid = _animProp.Item1;
		Vector3 startPos = _animProp.Item2;
		Vector3 endPos = _animProp.Item3;
		float angle = NikuMath.GetPoint2AngF( startPos, endPos );
		kid.localPosition = startPos;
		kid.script.SetOffsetRot( angle + 90 );
		kid.SetActive( true );
		yield return new WaitForFixedUpdate();
		kid.script.ShowAttackPose();
		yield return new WaitForFixedUpdate();

		// 도착 동작
		yield return Fade.FloatFade( _t => {
			Vector3 movePos = NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.QuadOut );
			kid.localPosition = movePos;
		}, KUMO_SPD_WAIT );

		kid.script.ShowStayPose();
		kid.script.SetOffsetRot( 0 );
		// 착지 점프
		yield return Fade.FloatFade( _t => {
			// The hop moves only the script offset, so localPosition stays at endPos.
			// _EducationalGuidance_UzuUzu and the run-away phases later read localPosition.
			Vector3 movePos = Vector3.up * NikuEase.LerpWave( 0, PB_1ST_JUMP_HEIGHT, _t, NikuEase.EASINGWAVE.LinearWave );
			kid.script.SetOffsetPos( movePos );
		}, 0.2f );
	}

	/// <summary>
	/// Puts the crowd effect at the kids' mean localPosition. Its own coroutine is started but not
	/// tracked. It is stopped only after every kid's wiggle coroutine has finished.
	/// </summary>
	private IEnumerator _EducationalGuidance_UzuUzu( SeqBattle.EducationalGuidanceInfo execInfo ) {
		execInfo.gayagayaEff.localPosition = _EducationalGuidance_GetSimpleMidPoint( execInfo.kidsEff.Select( _sp => _sp.localPosition ).ToList() );
		execInfo.gayagayaEff.SetActive( true );
		yield return new WaitForFixedUpdate();
		List<Coroutine> kidCo = new List<Coroutine>();
		StartCoroutine( execInfo.gayagayaEff.script.PlayGayaGayaEffect() );
		for ( int i = 0; i < execInfo.kidsEff.Count; i++ ) {
			kidCo.Add( StartCoroutine( execInfo.kidsEff[ i ].script.PlayUzuUzu() ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.1f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
		execInfo.gayagayaEff.script.StopGayaGayaEffect();
		yield return new WaitForFixedUpdate();
	}

	/// <summary>
	/// All NumOfKids kids run 1000 units in a random direction from wherever they stand.
	/// </summary>
	private IEnumerator _EducationalGuidance_KidsRunAway( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>> animationProperty = new List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>>();
		for ( int i = 0; i < execInfo.NumOfKids; i++ ) {
			SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ i ];
			Vector3 startPos = kid.localPosition;
			Vector3 endPos = startPos + Vector3.right.GetZRotated( (float)NikuMath.GetRandFloatLogic( 0, SD_ROT_RETURNJUMP ) ) * 1000;
			animationProperty.Add( SimpleTuple.Create( kid, startPos, endPos ) );
		}
		
		List<Coroutine> kidCo = new List<Coroutine>();
		for ( int i = 0; i < animationProperty.Count; i++ ) {
			kidCo.Add( StartCoroutine( _EducationalGuidance_SingleKidsRunAway( execInfo, animationProperty[ i ] ) ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.1f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
		yield return this.WaitForFixedSeconds( 0.5f );
	}

	/// <summary>
	/// QuadIn makes the kid accelerate away, the reverse of the QuadOut arrival. The kid is left
	/// active at endPos.
	/// </summary>
	private IEnumerator _EducationalGuidance_SingleKidsRunAway( SeqBattle.EducationalGuidanceInfo execInfo, SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3> _animProp ) {
		SpSkillEffect<EducationalGuidanceKids> kid = _animProp.Item1;
		Vector3 startPos = _animProp.Item2;
		Vector3 endPos = _animProp.Item3;
		float angle = NikuMath.GetPoint2AngF( startPos, endPos );
		kid.localPosition = startPos;
		kid.script.SetOffsetRot( angle + 90 );
		kid.script.ShowAttackPose();
		kid.SetActive( true );
		yield return new WaitForFixedUpdate();
		yield return Fade.FloatFade( _t => {
			Vector3 movePos = NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.QuadIn );
			kid.localPosition = movePos;
		}, KUMO_SPD_WAIT );
	}

	/// <summary>
	/// Free kids peek first, and only when there are any. After that, render order is re-sorted by
	/// height.
	/// </summary>
	private IEnumerator _EducationalGuidance_DropKick( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		if ( execInfo.NumOfFreeKids > 0 ) {
			yield return _EducationalGuidance_Peek( execInfo );
		}
		_EducationalGuidance_ReSortKidsOrder( execInfo );
		Vector3 targetMid = _EducationalGuidance_GetSimpleMidPoint( execInfo.hitTargetList.Select( _cs => _cs.nowpos ).ToList() );
		// When the targets' mean x is negative, isFromRight is true. With an empty hitTargetList
		// the mean is NaN, the comparison is false, and no kick starts.
		bool isFromRight = targetMid.x < 0;
		List<Coroutine> kidCo = new List<Coroutine>();
		bool isFirst = false;
		for ( int i = 0; i < execInfo.hitTargetList.Count; i++ ) {
			// Every callback captures the same isFirst, so SetBoundEx fires only for whichever
			// kick lands first.
			kidCo.Add( StartCoroutine( _EducationalGuidance_SingleDropKick( execInfo, i, isFromRight, () => {
				if ( !isFirst ) {
					G_BoundEffect.SetBoundEx( 100, 0.7f, false, 10, false );
					isFirst = true;
				}
			} ) ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.2f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
		yield return this.WaitForFixedSeconds( 0.3f );
		yield return execInfo.skillEff.script.PlayExclamation();
		yield return this.WaitForFixedSeconds( 0.3f );
	}

	/// <summary>
	/// Pairs each target with its index, adds the attacker tagged with atkId, and sorts by nowpos.y
	/// from highest to lowest. Example: targets at y 50 and y 200, attacker at y 100. Target 1's
	/// kid gets 3952, the attacker gets priority 3953 - 3100 = 853, and target 0's kid gets 3954. A
	/// kid follows its target because kid i belongs to hitTargetList[i].
	/// </summary>
	private void _EducationalGuidance_ReSortKidsOrder( SeqBattle.EducationalGuidanceInfo execInfo ) {
		List<SimpleTuple<int, ChrStatus>> sortList = execInfo.hitTargetList.Select( ( _cs, _i ) => SimpleTuple.Create( _i, _cs ) ).ToList();
		sortList.Add( SimpleTuple.Create( execInfo.atkId, execInfo.atkStatus ) );
		sortList = sortList.OrderByDescending( _t => _t.Item2.nowpos.y ).ToList();
		for ( int i = 0; i < sortList.Count; i++ ) {
			int currentKidNumber = sortList[ i ].Item1;
			int RenderQueueNumber = 3952 + i;
			if ( sortList[ i ].Item2.chrid == execInfo.atkId ) {
				execInfo.atkBall.SetPriority( RenderQueueNumber - 3100 );
			} else {
				SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ currentKidNumber ];
				kid.script.RenderQueue = RenderQueueNumber;
			}
		}
	}

	/// <summary>
	/// Ends at once when index has no target or no kid.
	/// </summary>
	private IEnumerator _EducationalGuidance_SingleDropKick( SeqBattle.EducationalGuidanceInfo execInfo, int index, bool isFromRight, Action _action = null ) {
		if ( index >= execInfo.hitTargetList.Count || index >= execInfo.kidsEff.Count ) {
			yield break;
		}
		yield return new WaitForFixedUpdate();
		SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ index ];
		ChrStatus target = execInfo.hitTargetList[ index ];
		float kickMod = isFromRight ? 1 : -1;
		// kickVector is (-ARROW_LX3*kickMod, -500). kidStart therefore sits ARROW_LX3*kickMod from
		// the target in x, with a 500 offset above it. The kid descends to a point 30 units back
		// along the kick direction, because kickPosAdj is the unit of -kickVector times 30.
		Vector3 kickVector = new Vector3( ARROW_LX3 * kickMod, 500 ) * -1;
		float kickAngle = kickVector.GetAngleZ();
		Vector3 kickPosAdj = ( -kickVector ).normalized * 30;
		Vector3 kidEnd = target.nowpos + Vector3.right * kickPosAdj.x;
		Vector3 kidStart = target.nowpos + Vector3.left * kickVector.x;

		kid.script.ShowStayPose();
		kid.localPosition = kidStart;
		kid.script.SetOffsetPos( Vector3.up * 500 );
		kid.script.SetOffsetRot( kickAngle + 90 );
		kid.script.HideShadow();
		float kickTime = 0.3f;
		// The shadow scales in over the same kickTime as the descent.
		StartCoroutine( kid.script.ShadowScaleIn( kickTime, 1, NikuEase.EASING.Linear ) );

		yield return Fade.FloatFade( _t => {
			Vector3 movePos = NikuEase.Lerp( kidStart, kidEnd, _t, NikuEase.EASING.Linear );
			Vector3 posAdj = Vector3.up * NikuEase.Lerp( 500, kickPosAdj.y, _t, NikuEase.EASING.QuadOut );
			kid.localPosition = movePos;
			kid.script.SetOffsetPos( posAdj );
		}, kickTime );
		// Damage applies when the descent ends and before the callback runs.
		_EducationalGuidance_HitDamage( execInfo, target );
		_action.Call();
		yield return this.WaitForFixedSeconds( 0.5f );
		// After a 0.5 s pause, the kid bounces 100 units to the kick side of the target. It hops
		// 100 up and its rotation returns to 0 over 0.3 s.
		Vector3 landPos = target.nowpos + Vector3.right * kickMod * 100;
		yield return Fade.FloatFade( _t => {
			Vector3 movePos = NikuEase.Lerp( kidEnd, landPos, _t, NikuEase.EASING.Linear );
			Vector3 posAdj = Vector3.up * NikuEase.Lerp( kickPosAdj.y, 0, _t, NikuEase.EASING.Linear );
			Vector3 jump = NikuEase.LerpWave( Vector3.zero, Vector3.up * 100, _t, NikuEase.EASINGWAVE.QuadOutInWave );
			float angle = NikuEase.Lerp( kickAngle, 0, _t, NikuEase.EASING.Linear );
			kid.localPosition = movePos;
			kid.script.SetOffsetPos( posAdj + jump );
			kid.script.SetOffsetRot( angle );
		}, 0.3f );
		yield return this.WaitForFixedSeconds( 0.3f );
	}

	/// <summary>
	/// The peeking kids take indices from hitTargetList.Count to that count plus NumOfFreeKids.
	/// Each is scaled to 2 and placed at y -260, with its offset starting at JRS_TRNS_INIT_TY.
	/// </summary>
	private IEnumerator _EducationalGuidance_Peek( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		int peekStartIndex = execInfo.hitTargetList.Count;
		int peekEndIndex = peekStartIndex + execInfo.NumOfFreeKids;
		List<Coroutine> kidCo = new List<Coroutine>();
		for ( int i = peekStartIndex; i < peekEndIndex; i++ ) {
			SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ i ];
			kid.script.ShowStayPose();
			kid.script.HideShadow();
			kid.script.SetOffsetPos( Vector3.up * SeqBattle.JRS_TRNS_INIT_TY );
			kid.script.SetOffsetRot( 0 );
			Vector3 curPos = Vector3.up * ( -260 + 0 );
			// 원 위치는 아래에 나눠서
			if ( i != peekStartIndex ) {
				// The first peeker is at x 0, and the rest alternate sides. calcI 1 gives
				// (2/2)*120*-1 = -120, 2 gives 120, 3 gives -240, and 4 gives 240.
				int calcI = i - peekStartIndex;
				float mod = calcI % 2 == 0 ? 1 : -1;
				curPos.x = ( (calcI + 1) / 2 ) * 120 * mod;
			}
			kid.localPosition = curPos;
			kid.localScale = Vector3.one * 2;
			// This is one above the highest value CallKids assigned, which was 3952 + NumOfKids.
			kid.script.RenderQueue = 3952 + execInfo.NumOfKids + 1;
			kidCo.Add( StartCoroutine( _EducationalGuidance_SinglePeek( kid ) ) );
			// The gaps between starts shrink as 1/(calcI+1): 1 s, 0.5 s, about 0.33 s, and so on.
			yield return this.WaitForFixedSeconds( 1.0f / ( i - peekStartIndex + 1 ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
	}

	/// <summary>
	/// The offset rises from JRS_TRNS_INIT_TY to 0 with BackOut over 0.5 s.
	/// </summary>
	private IEnumerator _EducationalGuidance_SinglePeek( SpSkillEffect<EducationalGuidanceKids> _kid ) {
		yield return new WaitForFixedUpdate();
		yield return Fade.FloatFade( _t => {
			Vector3 movePos = Vector3.up * NikuEase.Lerp( SeqBattle.JRS_TRNS_INIT_TY, 0, _t, NikuEase.EASING.BackOut );
			_kid.script.SetOffsetPos( movePos );
		}, 0.5f );
	}

	/// <summary>
	/// Dead targets take no damage and show no effect. For alive ones, the base damage from
	/// GetSkillDmage passes through BKUP_SP_UpdateDmage, and that adjusted value is what goes into
	/// totalDamage.
	/// </summary>
	private void _EducationalGuidance_HitDamage( SeqBattle.EducationalGuidanceInfo execInfo, ChrStatus _target ) {
		if ( _target.isEnemyAlive == true ) {
			int damage = (int)GetSkillDmage( _target.chrid );
			damage = (int)BKUP_SP_UpdateDmage( _target.chrid, execInfo.atkId, damage, 10, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
			execInfo.totalDamage += damage;
			_SetSkillHitEffect( execInfo.atkId, _target.chrid, _target.nowpos, 0.5f, false, false, execInfo.atkStatus );
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_28 );
			SetHitDmagePos( _target.chrid, execInfo.atkId, damage, false, false, true );
			_target.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
			_target.chrBall.SetCharaVibeTime( 1, 0.2f );
		}
	}

	/// <summary>
	/// Once the angry animation finishes, every kid in kidsEff, peekers included, plays its
	/// exclamation in parallel.
	/// </summary>
	private IEnumerator _EducationalGuidance_MariAngry( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		yield return execInfo.skillEff.script.PlayAngry();
		List<Coroutine> kidCo = new List<Coroutine>();
		execInfo.kidsEff.ForEach( _sp => {
			kidCo.Add( StartCoroutine( _sp.script.PlayExclamation() ) );
		} );
		yield return this.WaitForCoroutineGroup( kidCo );
	}

	/// <summary>
	/// Only the kicking kids, those below hitTargetList.Count, run off here. When there are free
	/// kids, their sinking runs at the same time.
	/// </summary>
	private IEnumerator _EducationalGuidance_RunAwayAgain( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		Coroutine peekRunCo = null;
		if ( execInfo.NumOfFreeKids > 0 ) {
			peekRunCo = StartCoroutine( _EducationalGuidance_PeekRunAway( execInfo ) );
		}
		List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>> animationProperty = new List<SimpleTuple<SpSkillEffect<EducationalGuidanceKids>, Vector3, Vector3>>();
		for ( int i = 0; i < execInfo.hitTargetList.Count; i++ ) {
			SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ i ];
			Vector3 startPos = kid.localPosition;
			Vector3 endPos = startPos + Vector3.right.GetZRotated( (float)NikuMath.GetRandFloatLogic( 0, SD_ROT_RETURNJUMP ) ) * 1000;
			animationProperty.Add( SimpleTuple.Create( kid, startPos, endPos ) );
		}
		List<Coroutine> kidCo = new List<Coroutine>();
		for ( int i = 0; i < animationProperty.Count; i++ ) {
			kidCo.Add( StartCoroutine( _EducationalGuidance_SingleKidsRunAway( execInfo, animationProperty[ i ] ) ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.1f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
		// Waits for the peekers' coroutine when one was started. If there were no free kids,
		// yielding null just waits one frame.
		yield return peekRunCo;
		yield return this.WaitForFixedSeconds( 0.5f );
	}

	private IEnumerator _EducationalGuidance_PeekRunAway( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		int peekStartIndex = execInfo.hitTargetList.Count;
		int peekEndIndex = peekStartIndex + execInfo.NumOfFreeKids;
		List<Coroutine> kidCo = new List<Coroutine>();
		for ( int i = peekStartIndex ; i < peekEndIndex; i++  ) {
			SpSkillEffect<EducationalGuidanceKids> kid = execInfo.kidsEff[ i ];
			kidCo.Add( StartCoroutine( _EducationalGuidance_SinglePeekRunAway( kid ) ) );
			yield return this.WaitForFixedSeconds( (float)NikuMath.GetRandFloatLogic( 0, 0.1f ) );
		}
		yield return this.WaitForCoroutineGroup( kidCo );
	}

	/// <summary>
	/// Reverses _EducationalGuidance_SinglePeek: the offset goes from 0 back to JRS_TRNS_INIT_TY
	/// with BackIn over 0.3 s.
	/// </summary>
	private IEnumerator _EducationalGuidance_SinglePeekRunAway( SpSkillEffect<EducationalGuidanceKids> _kid ) {
		yield return new WaitForFixedUpdate();
		yield return Fade.FloatFade( _t => {
			Vector3 movePos = Vector3.up * NikuEase.Lerp( 0, SeqBattle.JRS_TRNS_INIT_TY, _t, NikuEase.EASING.BackIn );
			_kid.script.SetOffsetPos( movePos );
		}, 0.3f );
	}

	private IEnumerator _EducationalGuidance_MariSigh( SeqBattle.EducationalGuidanceInfo execInfo ) {
		yield return new WaitForFixedUpdate();
		yield return this.WaitForFixedSeconds( 0.5f );
		execInfo.skillEff.script.HideMari();
		yield return this.WaitForFixedSeconds( 1 );
		yield return execInfo.skillEff.script.PlaySigh();
		yield return this.WaitForFixedSeconds( 0.3f );
		// Jumps back to atkInitialPos using the same 150 and 3 arguments as
		// _EducationalGuidance_MariGetInPosition.
		execInfo.atkBall.SetCommonJumpTo( execInfo.atkInitialPos, 150, 3 );
		yield return execInfo.atkBall.WaitForConfReady();
	}

	/// <summary>
	/// Calls CleanExecutionInfo first. Targets that are no longer alive keep their effects off and
	/// their current pose. The attacker is restored in every case.
	/// </summary>
	private void _EducationalGuidance_CleanUp( SeqBattle.EducationalGuidanceInfo execInfo ) {
		execInfo.CleanExecutionInfo();
		execInfo.hitTargetList.ForEach( _cs => {
			if ( !_cs.isEnemyAlive ) {
				return;
			}
			_cs.ToggleAllEffects( true, execInfo.param );
			_cs.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
			_cs.chrBall.ChgChrIdleON();
		} );
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		execInfo.atkBall.SetOffsetRotZ( 0, false );
		execInfo.atkStatus.ToggleAllEffects( true, execInfo.param );
		execInfo.atkBall.ChgChrIdleON();
	}

	public void PhaseSP_ShutterChance_Start() {
		_PhaseSP_ShutterChance_Start();
	}

	public void ShutterChanceSkillArrow( bool _firstFlag ) {
		// The rank is clamped to 1 to 4, so 0 becomes 1 and 7 becomes 4. The radius for that rank
		// is divided by PHANTOM_FALL_SCALE before the arrow and area update.
		int curRank = Mathf.Clamp( StageDataManager.Instance.GetCharaSkillRank1( G_Ring.G_PhaseID ), 1, 4 );
		float radius = SeqBattle.ShutterChanceExecutionData.GetHitAreaRadiusByRank( curRank ) / SeqBattle.PHANTOM_FALL_SCALE;
		_UpdateSingleTargetArrowWithArea( _firstFlag, radius );
	}
}
