/*
 * 
 * SeqBattle.cs
 * 
 * 戦闘
 * 
 * 
 */

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Beltelio;
using NORVIRIX;
using Niku.Models.Data;


public partial class SeqBattle : UIBase
{
	/// <summary>
	/// Coroutine that pairs one attacker with one victim, squashes both, carries the victim over
	/// the attacker with a type-specific path, squashes again, then launches both upward. It reads
	/// its pair from the main/sub ids, and _DockingDriver uses the opposite pairing.
	/// </summary>
	private IEnumerator _DockingBuster() {
		// Waits one fixed update before any position is read, so the snapshots below are taken on
		// a physics step.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//----------
		Coroutine[] retwk = new Coroutine[4];
		
		ChrBall		EnBall, MyBall;
		ChrStatus	EnSts, MySts;
		Vector3		mypos, enpos;
		
		// Main pairs the phase character (attacker) with G_SklHitID; sub pairs the tag runner with
		// G_SklHitIDSub.
		if( G_SkillType2.IsMain() )
		{
			EnBall = G_ChrBall[G_SklHitID];	MyBall = G_ChrBall[G_Ring.G_PhaseID];
			EnSts = G_Ring.ChrList[G_SklHitID]; MySts  = G_Ring.ChrList[G_Ring.G_PhaseID];
			// Positions are captured once, and every later tween computes from these snapshots
			// rather than from the live position, so repeated steps do not accumulate drift.
			mypos = MySts.nowpos;
			enpos = EnSts.nowpos;
		}
		else
		{
			EnBall = G_ChrBall[G_SklHitIDSub];	MyBall = G_ChrBall[G_TagRunID];
			EnSts = G_Ring.ChrList[G_SklHitIDSub]; MySts  = G_Ring.ChrList[G_TagRunID];
			mypos = MySts.nowpos;
			enpos = EnSts.nowpos;
		}

		// Both balls leave idle before the scale and position tweens begin; MyBall is switched
		// again just before the launch.
		MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();
		
		// 二人密着
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
				// Squash phase: four parallel 0.1 s tweens take body Y scale from 1 to 0.75 and
				// lower both characters by up to 17 units with QuadOut. Yielding on each slot in
				// order ends when the slowest one finishes.
				MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(1,   0.75f,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
				EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(1,   0.75f,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[2] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), mypos.z ),false);	}, 0.1f));
		retwk[3] = StartCoroutine(Fade.FloatFade(_t=>{
			EnSts.setNowPos(new Vector3( enpos.x, enpos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), enpos.z ),false);	}, 0.1f));
		for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }
		
		// Rebound phase: scale returns to 1 and the 17-unit dip eases back to 0 with QuadIn. These
		// four are not awaited here, so the rebound runs at the same time as the victim's carry
		// started below.
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
				MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f,   1,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
				EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f,   1,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[2] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), mypos.z ),false);	}, 0.1f));	
		retwk[3] = StartCoroutine(Fade.FloatFade(_t=>{
			EnSts.setNowPos(new Vector3( enpos.x, enpos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), enpos.z ),false);	}, 0.1f));	
		
		//====================
		Coroutine	cr = null;

		// PressureCooker: the victim turns from 0 to 90 degrees while sliding linearly from enpos
		// to a point one EnSts.sizeH left of mypos.
		if( G_SkillType2 == TagSpecialData.Type.PressureCookerMain ||
			G_SkillType2 == TagSpecialData.Type.PressureCookerSub )
		{
			// The victim is placed on mypos, and its recorded position is updated through
			// SetCharaPosi before the tween starts writing both on each step.
			Vector3	_tmppos = mypos;
					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );

			cr = StartCoroutine(Fade.FloatFade(_t=>{// EnBall,
					EnBall.SetOffsetRotZ(Fade.Lerp(0f,90,	_t, Easing.Linear),	false );
					
					// Example: enpos (200,0), mypos (100,0), sizeH 40 gives an end point of
					// (60,0).
					_tmppos = Fade.Lerp(enpos, mypos + Vector3.left * EnSts.sizeH,
							_t, Easing.Linear );
					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );
					}, 0.2f));
		}
		else
		{
			Vector3	_tmppos = mypos;
					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );

			// If the victim stands right of the attacker, X shifts by -25; otherwise it shifts by
			// SD_HIT_PHOTOSIZE.
			float	offsetX	= enpos.x > mypos.x ? -25f : SD_HIT_PHOTOSIZE;


			cr = StartCoroutine(Fade.FloatFade(_t=>{// EnBall,
					// Every other type turns the victim a full 0 to 180 degrees over 0.2 s.
					EnBall.SetOffsetRotZ(Fade.Lerp(0f,180f,	_t, Easing.Linear),	false );
					
					// X follows LinearWave between enpos.x and enpos.x+offsetX. Y rises linearly
					// by 1.6 times the attacker's sizeH, and Z is forced to 0. Example: enpos.y 0
					// and sizeH 50 end at y 80.
					var		_x	= NikuMath.LerpWave( enpos.x, enpos.x+offsetX, _t, NikuMath.EASINGWAVE.LinearWave );
					
					var		_y	= Fade.Lerp(enpos.y, enpos.y+(MySts.sizeH * 1.6f),
													_t, Easing.Linear );
					
					
					_tmppos = new Vector3( _x, _y, 0f );

					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );
					}, 0.2f));
		}

		//====================
		for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }

		// Waits for the rebound tweens and then the carry, then holds for 0.2 s of fixed time.
		yield return cr;

		yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);


		//一人吹き飛ばす
		Vector3 _nowEnPos = EnSts.nowpos;

		// Second squash: only MyBall changes scale, but one coroutine dips both characters by 17
		// units, so just two slots are used.
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
			MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(1,   0.75f,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), mypos.z ),false);
			EnSts.setNowPos(new Vector3( _nowEnPos.x, _nowEnPos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), _nowEnPos.z ),false);
																																		}, 0.1f));
		for( int ii = 0 ; ii < 2 ; ii++ )	{ yield return retwk[ii]; }
		
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
			MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f,   1,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), mypos.z ),false);
			EnSts.setNowPos(new Vector3( _nowEnPos.x, _nowEnPos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), _nowEnPos.z ),false);	
																																									}, 0.1f));	
		for( int ii = 0 ; ii < 2 ; ii++ )	{ yield return retwk[ii]; }
		
		
		// The Vector2 values become Vector3 with z 0. Both balls are offset from (0,0) to (0,1000)
		// with 4 as the third argument.
		Vector3		_stPos = new Vector2(0,0);
		Vector3		_edPos = new Vector2(0,1000);

		// SE_58 plays at volume 1.0 as the launch begins.
		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);//弾く音

		MyBall.ChgChrIdleOFF();
		MyBall.SetOffsetMove( _stPos, _edPos, 4);
		// Shadow scale-out runs over 0.2 s and is not awaited, so this coroutine returns while the
		// launch and shadows are still animating.
		StartCoroutine( MyBall.ShadowScaleOut( 0.2f, 0f, 0f, 0f, Easing.Linear ));
		
		EnBall.ChgChrIdleOFF();
		EnBall.SetOffsetMove( _stPos, _edPos, 4);
		StartCoroutine( EnBall.ShadowScaleOut( 0.2f, 0f, 0f, 0f, Easing.Linear));
	}

	/// <summary>
	/// Coroutine running the same squash, carry and launch sequence as _DockingBuster, but with the
	/// pairing reversed. Main uses the tag runner against G_SklHitIDSub; sub uses the phase
	/// character against G_SklHitID. The carry path is chosen from three docking types.
	/// </summary>
	private IEnumerator _DockingDriver() {
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		//----------
		Coroutine[] retwk = new Coroutine[4];
		
		ChrBall		EnBall, MyBall;
		ChrStatus	EnSts, MySts;
		Vector3		mypos, enpos;
		// Holds the victim's slot id; only the MuscleDocking branch passes it to SetCharaPosi, and
		// the other branches use EnSts.getChrid().
		int enSlotId = 0;
		
		if( G_SkillType2.IsMain() )
		{
			EnBall = G_ChrBall[G_SklHitIDSub];	MyBall = G_ChrBall[G_TagRunID];
			EnSts = G_Ring.ChrList[G_SklHitIDSub]; MySts  = G_Ring.ChrList[G_TagRunID];
			mypos = MySts.nowpos;
			enpos = EnSts.nowpos;
			enSlotId = G_SklHitIDSub;
		}
		else
		{
			EnBall = G_ChrBall[G_SklHitID];	MyBall = G_ChrBall[G_Ring.G_PhaseID];
			EnSts = G_Ring.ChrList[G_SklHitID]; MySts  = G_Ring.ChrList[G_Ring.G_PhaseID];
			mypos = MySts.nowpos;
			enpos = EnSts.nowpos;
			enSlotId = G_SklHitID;
		}
		
		
		// 二人密着
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
				MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(1,   0.75f,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
				EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(1,   0.75f,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[2] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), mypos.z ),false);	}, 0.1f));
		retwk[3] = StartCoroutine(Fade.FloatFade(_t=>{
			EnSts.setNowPos(new Vector3( enpos.x, enpos.y - Fade.Lerp(0f,17f,				_t, Easing.QuadOut), enpos.z ),false);	}, 0.1f));
		// Squash phase: yields on all four 0.1 s tweens. The rebound tweens that follow are
		// awaited inside each type branch, so they overlap the carry.
		for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }
		
		retwk[0] = StartCoroutine(Fade.FloatFade(_t=>{
				MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f,   1,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[1] = StartCoroutine(Fade.FloatFade(_t=>{
				EnBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f,   1,	_t, Easing.QuadOut)));											}, 0.1f));
		retwk[2] = StartCoroutine(Fade.FloatFade(_t=>{
			MySts.setNowPos(new Vector3( mypos.x, mypos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), mypos.z ),false);	}, 0.1f));	
		retwk[3] = StartCoroutine(Fade.FloatFade(_t=>{
			EnSts.setNowPos(new Vector3( enpos.x, enpos.y - Fade.Lerp(17f,0f,				_t, Easing.QuadIn ), enpos.z ),false);	}, 0.1f));
		//====================
		if( G_SkillType2 == TagSpecialData.Type.MuscleDockingMain ||
			G_SkillType2 == TagSpecialData.Type.MuscleDockingSub )
		{
			// MuscleDocking: the victim rises straight up from enpos.y by 1.6 times the attacker's
			// sizeH, with no snap to mypos, no rotation and no 0.2 s hold afterwards.
			Coroutine	cr = StartCoroutine(Fade.FloatFade(_t=>{
							var		_y = Fade.Lerp(enpos.y, enpos.y+(MySts.sizeH * 1.6f),
															_t, Easing.Linear );
							Vector3	_tmppos = new Vector3( enpos.x, _y, 0f );
							EnBall.SetPos( _tmppos );
							SetCharaPosi( enSlotId, _tmppos );
						}, 0.2f));

			for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }
			yield return cr;
		}
		else if( G_SkillType2 == TagSpecialData.Type.BustersDockingMain ||
				 G_SkillType2 == TagSpecialData.Type.BustersDockingSub )
		{
			// A one-element array holds whichever direction's coroutine is started, so a single
			// yield can follow both branches.
			Coroutine[]	cr = new Coroutine[1];

			Vector3	_tmppos = mypos;
					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );

			// BustersDocking: if the victim is right of the attacker, X waves toward enpos.x minus
			// SD_HIT_PHOTOSIZE; otherwise toward enpos.x plus it. Both directions turn the victim
			// 0 to 180 degrees and raise it by 1.6 times the attacker's sizeH.
			if( enpos.x > mypos.x )
			{
				cr[0] = StartCoroutine(Fade.FloatFade(_t=>{// EnBall,
						EnBall.SetOffsetRotZ(Fade.Lerp(0f,180f,	_t, Easing.Linear),	false );
					
						var		_x	= NikuMath.LerpWave( enpos.x,
															enpos.x - SD_HIT_PHOTOSIZE,
															_t, NikuMath.EASINGWAVE.LinearWave );
					
						var		_y	= Fade.Lerp(enpos.y, enpos.y+(MySts.sizeH * 1.6f),
														_t, Easing.Linear );
					
					
						_tmppos = new Vector3( _x, _y, 0f );

						EnBall.SetPos( _tmppos );
						SetCharaPosi( EnSts.getChrid(), _tmppos );
						}, 0.2f));
			}
			else
			{
				cr[0] = StartCoroutine(Fade.FloatFade(_t=>{// EnBall,
						EnBall.SetOffsetRotZ(Fade.Lerp(0f,180f,	_t, Easing.Linear),	false );
					
						var		_x	= NikuMath.LerpWave( enpos.x,
															enpos.x + SD_HIT_PHOTOSIZE,
															_t, NikuMath.EASINGWAVE.LinearWave );
					
						var		_y	= Fade.Lerp(enpos.y, enpos.y+(MySts.sizeH * 1.6f),
														_t, Easing.Linear );
					
					
						_tmppos = new Vector3( _x, _y, 0f );

						EnBall.SetPos( _tmppos );
						SetCharaPosi( EnSts.getChrid(), _tmppos );
						}, 0.2f));
			}
		
			for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }
			yield return cr[0];
			// Holds 0.2 s of fixed time after the carry, as the PressureCooker branch also does.
			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		}
		else if( G_SkillType2 == TagSpecialData.Type.PressureCookerMain ||
				 G_SkillType2 == TagSpecialData.Type.PressureCookerSub )
		{
			Vector3	_tmppos = mypos;
					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );

			
			// PressureCooker here keeps X at enpos.x and moves Y to mypos.y plus MySts.sizeH,
			// without rotation. This differs from the _DockingBuster path for the same type.
			Coroutine				cr = StartCoroutine(Fade.FloatFade(_t=>{// EnBall,
					var		_y	= Fade.Lerp(enpos.y, mypos.y+MySts.sizeH,
											_t, Easing.Linear );
					
					
					_tmppos = new Vector3( enpos.x, _y, 0f );

					EnBall.SetPos( _tmppos );
					SetCharaPosi( EnSts.getChrid(), _tmppos );
					}, 0.2f));
			

			for( int ii = 0 ; ii < 4 ; ii++ )	{ yield return retwk[ii]; }
			yield return cr;

			yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);
		}


	
		//====================
		Vector3		_stPos = new Vector2(0,0);
		// For a type matching none of the three branches, the launch follows straight after the
		// squash, without awaiting the rebound tweens.
		Vector3		_edPos = new Vector2(0,1000);

		SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1.0f);//弾く音

		MyBall.ChgChrIdleOFF();
		MyBall.SetOffsetMove( _stPos, _edPos, 4);
		// The shadows shrink over 0.15 s here, against 0.2 s in _DockingBuster.
		StartCoroutine( MyBall.ShadowScaleOut( 0.15f, 0f, 0f, 0f, Easing.Linear ));
		
		EnBall.ChgChrIdleOFF();
		EnBall.SetOffsetMove( _stPos, _edPos, 4);
		StartCoroutine( EnBall.ShadowScaleOut( 0.15f, 0f, 0f, 0f, Easing.Linear));
	}
	
	/// <summary>
	/// Places all four balls into a fixed formation around one anchor point according to the
	/// docking type, and gives each a draw priority. Both SetPos and SetCharaPosi are updated, so
	/// the ball and the recorded character position agree. In sub mode the phase/tag and
	/// hit/sub-hit roles swap.
	/// </summary>
	private void _DockingSort()
	{
		ChrBall		PhaseBall, TagBall, SkillBall, SkillBallSub;
		ChrStatus	PhaseSts, TagSts, SkillSts, SkillStsSub;
		Vector3		_wkpos;
		float		_wkf = 0f;

		SortFlag = false;

		// Main: the phase character, tag runner, G_SklHitID and G_SklHitIDSub fill the four roles
		// in that order; sub swaps each pair.
		if( G_SkillType2.IsMain() )
		{
			PhaseBall    = G_ChrBall[ G_Ring.G_PhaseID ];
			TagBall      = G_ChrBall[ G_TagRunID ];
			SkillBall    = G_ChrBall[ G_SklHitID ];
			SkillBallSub = G_ChrBall[ G_SklHitIDSub ];
			
			PhaseSts    = G_Ring.ChrList[ G_Ring.G_PhaseID ];
			TagSts      = G_Ring.ChrList[ G_TagRunID ];
			SkillSts    = G_Ring.ChrList[ G_SklHitID ];
			SkillStsSub = G_Ring.ChrList[ G_SklHitIDSub ];
		}
		else
		{
			PhaseBall    = G_ChrBall[ G_TagRunID ];
			TagBall      = G_ChrBall[ G_Ring.G_PhaseID ];
			SkillBall    = G_ChrBall[ G_SklHitIDSub ];
			SkillBallSub = G_ChrBall[ G_SklHitID ];
			
			PhaseSts    = G_Ring.ChrList[ G_TagRunID ];
			TagSts      = G_Ring.ChrList[ G_Ring.G_PhaseID ];
			SkillSts    = G_Ring.ChrList[ G_SklHitIDSub ];
			SkillStsSub = G_Ring.ChrList[ G_SklHitID ];
		}

		
		//----------
		
		float	xxx = PhaseBall.GetPos().x;
		// The anchor is the phase ball's X and the sub-hit ball's Y, read before any ball moves.
		// Later moves therefore cannot shift the anchor.
		float	yyy = SkillBallSub.GetPos().y;

		if( G_SkillType2 == TagSpecialData.Type.MuscleDockingMain ||
			G_SkillType2 == TagSpecialData.Type.MuscleDockingSub )
		{
			//------------------------------
			_wkf	= yyy;
			// MuscleDocking builds a tower on the anchor with SkillBallSub at the bottom. Each
			// level reads the Y of the level below, so the order of these blocks matters.
			_wkpos	= new Vector3( xxx, _wkf, SkillBallSub.GetPos().z );
			SkillBallSub.SetPos( _wkpos );
			SetCharaPosi( SkillBallSub.G_ObjIndex, _wkpos );

			// Priorities fall 856, 852, 848, 844 going up the tower.
			SkillBallSub.SetPriority(856);
			//------------------------------
			_wkf	= SkillBallSub.GetPos().y + (SkillStsSub.sizeH * GOUKARIN_BOMB_WAIT_TIME );
			// TagBall sits above SkillBallSub by SkillStsSub.sizeH scaled by
			// GOUKARIN_BOMB_WAIT_TIME.
			_wkpos	= new Vector3( xxx, _wkf, TagBall.GetPos().z );
			TagBall.SetPos( _wkpos );
			SetCharaPosi( TagBall.G_ObjIndex, _wkpos );

			TagBall.SetPriority(852);
			// The shadow offset is the anchor Y minus this ball's Y; a ball at y 180 over anchor
			// 100 gets -80.
			TagBall.SetSpShadowPos(0, yyy-_wkpos.y );
			//------------------------------
			_wkf	= TagBall.GetPos().y + (TagSts.sizeH * 1.6f);
			_wkpos	= new Vector3( xxx, _wkf, PhaseBall.GetPos().z );
			PhaseBall.SetPos( _wkpos );
			SetCharaPosi( PhaseBall.G_ObjIndex, _wkpos );

			PhaseBall.SetPriority(848);
			PhaseBall.SetSpShadowPos(0, yyy-_wkpos.y );
			//------------------------------
			_wkf	= PhaseBall.GetPos().y + (PhaseSts.sizeH * 1.7f );
			_wkpos	= new Vector3( xxx, _wkf, SkillBall.GetPos().z );
			SkillBall.SetPos( _wkpos );
			SetCharaPosi( SkillBall.G_ObjIndex, _wkpos );

			SkillBall.SetPriority(844);
			SkillBall.SetSpShadowPos(0, yyy-_wkpos.y );
		}
		else if( G_SkillType2 == TagSpecialData.Type.BustersDockingMain ||
				 G_SkillType2 == TagSpecialData.Type.BustersDockingSub )
		{
			//------------------------------
			_wkf = yyy;
			// BustersDocking: PhaseBall and TagBall both sit exactly on the anchor and differ only
			// in priority (856 and 844).
			_wkpos = new Vector3( xxx, _wkf, PhaseBall.GetPos().z );
			PhaseBall.SetPos( _wkpos );
			SetCharaPosi( PhaseBall.G_ObjIndex, _wkpos );

			PhaseBall.SetPriority(856);
			//------------------------------
			_wkf	= PhaseBall.GetPos().y + (SkillSts.sizeH * 1.6f);
			// SkillBall sits 1.6 sizeH above PhaseBall and half a sizeH to the right. Example:
			// anchor (0,0) and sizeH 40 give (20,64). SkillBallSub mirrors it to the left using
			// its own sizeH.
			_wkpos	= new Vector3( xxx + SkillSts.sizeH/2, _wkf, SkillBall.GetPos().z );
			SkillBall.SetPos( _wkpos );
			SetCharaPosi( SkillBall.G_ObjIndex, _wkpos );

			SkillBall.SetPriority(852);
			//------------------------------
			_wkf	= PhaseBall.GetPos().y + (SkillStsSub.sizeH * 1.6f );
			_wkpos	= new Vector3( xxx - SkillStsSub.sizeH/2, _wkf, SkillBallSub.GetPos().z );
			SkillBallSub.SetPos( _wkpos );
			SetCharaPosi( SkillBallSub.G_ObjIndex, _wkpos );

			SkillBallSub.SetPriority(848);
			//------------------------------
			_wkf = yyy;
			_wkpos = new Vector3( xxx, _wkf, TagBall.GetPos().z );
			TagBall.SetPos(  _wkpos );
			SetCharaPosi( TagBall.G_ObjIndex, _wkpos );

			TagBall.SetPriority(844);
		}
		else if( G_SkillType2 == TagSpecialData.Type.PressureCookerMain ||
		         G_SkillType2 == TagSpecialData.Type.PressureCookerSub )
		{
			//--------------------
			Vector3	_offs = new Vector3(KUMO_SPD_WAIT, 0.2f, 0f) * SkillSts.sizeH;

			_wkpos = new Vector3( xxx, yyy, SkillBall.GetPos().z ) + _offs;
			SkillBall.SetPos( _wkpos );
			SetCharaPosi( SkillBall.G_ObjIndex, _wkpos );

			SkillBall.SetPriority(852);
			//--------------------
			_offs = new Vector3(-0.5f, KUMO_SPD_WAIT, 0f) * SkillStsSub.sizeH;

			_wkpos = new Vector3( xxx, yyy, SkillBallSub.GetPos().z ) + _offs;
			SkillBallSub.SetPos( _wkpos );
			SetCharaPosi( SkillBallSub.G_ObjIndex, _wkpos );

			SkillBallSub.SetPriority(856);
			//--------------------
			_offs = new Vector3(1.8f, 0.7f, 0f) * SkillSts.sizeH;

			// Example: sizeH 50 gives PhaseBall an offset of (90,35) from the anchor; it is also
			// turned 45 degrees.
			_wkpos = new Vector3( xxx, yyy, PhaseBall.GetPos().z ) + _offs;
			PhaseBall.SetPos( _wkpos );
			PhaseBall.SetOffsetRotZ(45, false);
			SetCharaPosi( PhaseBall.G_ObjIndex, _wkpos );

			PhaseBall.SetPriority(848);
			//--------------------
			_offs = new Vector3(-1.6f, 1.1f, 0f) * SkillStsSub.sizeH;

			_wkpos = new Vector3( xxx, yyy, TagBall.GetPos().z ) + _offs;
			TagBall.SetPos( _wkpos );
			// TagBall is turned by JRS_TRNS_INIT_TY and gets the highest priority in this
			// formation, 860.
			TagBall.SetOffsetRotZ(JRS_TRNS_INIT_TY, false);
			SetCharaPosi( TagBall.G_ObjIndex, _wkpos );

			TagBall.SetPriority(860);
			//--------------------
		}
	}

#region _PhaseHellCombiStart
	/// <summary>
	/// Public entry that forwards to _PhaseHellCombiStart.
	/// </summary>
	public void PhaseHellCombiStart()
	{
		_PhaseHellCombiStart();
	}

	/// <summary>
	/// Forwards the first-call flag to _UpdateTagTargetAim.
	/// </summary>
	public void JigokuNoCombinationSkillArrow(bool _firstFlag)
	{
		_UpdateTagTargetAim(_firstFlag);
	}

	/// <summary>
	/// Makes the phase character the skill user, starts the 2v2 special mode, and aims each
	/// attacker at its own target. It then halts phase processing and starts the _PhaseSP_HellCombi
	/// sequence.
	/// </summary>
	private void _PhaseHellCombiStart()
	{
		G_SklUseID = G_Ring.G_PhaseID;

		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VS2, false );

		//------------------------------
		Vector2	_Src = new Vector2( G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.x, G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos.y );
		Vector2	_Dst = new Vector2( G_Ring.ChrList[ G_SklHitID ].nowpos.x,       G_Ring.ChrList[ G_SklHitID ].nowpos.y       );
		// The angle from the attacker's current position to its target drives both the skill
		// direction and the move direction. The ball's facing is changed only when setMoveDir
		// returns true.
		double	_ang = NikuMath.GetPoint2Ang( _Src, _Dst );


		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklDir(_ang);
		if( G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveDir(_ang) )	G_ChrBall[ G_Ring.ChrList[ G_Ring.G_PhaseID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_Ring.G_PhaseID ].getDispDir() );
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setSklPow(1);													// スキルの進む割合(ダッシュ攻撃抑止)
		// Speed is two thirds of GetBaseSpd; a base of 9 gives 6.
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setMoveSpd(GetBaseSpd() * 2d / 3d);				// 空中に跳ね上げられると底辺スピードが変わるので固定にしておきます
																				// 攻撃ボールの回転の掛け直し
		G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0f ,false);
		// 攻撃ボールの画像を待機に戻しておきます
		SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );

		//----------
		Vector2	_Src_2 = new Vector2( G_Ring.ChrList[ G_TagRunID ].nowpos.x, G_Ring.ChrList[ G_TagRunID ].nowpos.y );
		Vector2	_Dst_2 = new Vector2( G_Ring.ChrList[ G_SklHitIDSub ].nowpos.x,       G_Ring.ChrList[ G_SklHitIDSub ].nowpos.y       );
		// The tag runner is aimed at the sub target with the same steps as the phase character
		// above.
		double	_ang_2 = NikuMath.GetPoint2Ang( _Src_2, _Dst_2 );
		
		
		G_Ring.ChrList[ G_TagRunID ].setSklDir(_ang_2);
		if( G_Ring.ChrList[ G_TagRunID ].setMoveDir(_ang_2) )	G_ChrBall[ G_Ring.ChrList[ G_TagRunID ].getChrid() ].ChgChrDir( G_Ring.ChrList[ G_TagRunID ].getDispDir() );
		G_Ring.ChrList[ G_TagRunID ].setSklPow(1);													// スキルの進む割合(ダッシュ攻撃抑止)
		G_Ring.ChrList[ G_TagRunID ].setMoveSpd(GetBaseSpd() * 2d / 3d);				// 空中に跳ね上げられると底辺スピードが変わるので固定にしておきます
																				// 攻撃ボールの回転の掛け直し
		G_ChrBall[ G_TagRunID ].SetOffsetRotZ( 0f,false );
		// 攻撃ボールの画像を待機に戻しておきます
		SetCharaPat( G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT );

		//------------------------------

		SetPhaseSts( PHASE_STS.SKLEXECWAIT );			// 一定時間処理を止めます

		// The coroutine starts only after the status is set to SKLEXECWAIT, so its first
		// synchronous step already sees the waiting status.
		StartCoroutine( _PhaseSP_HellCombi() );
	}
#endregion
}
