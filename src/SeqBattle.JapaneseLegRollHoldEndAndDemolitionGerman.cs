/*
 * Stages two two-character tag attacks on a single target as coroutines on the battle sequence.
 * For the leg roll hold, _FallIn drops one partner onto a point above the target and squashes it
 * and the target, and _StartReturn plays those squashes back in reverse, spins the balls upright
 * and jumps the dropped partner home. SetChrPriority sets a fixed draw priority for the three
 * balls in between. For the demolition German, a whirlwind effect flies at the target, all three
 * balls launch upward, the pair is placed stacked above the target, and after a cut-in all three
 * drop together for a single damage hit before returning to their recorded start positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase {
	/// <summary>
	/// Drops the partner chosen by G_SkillType2 onto the target and squashes both on landing. With
	/// JapaneselegrollholdMain the dropped ball is the G_TagRunID character and the skill user is
	/// the reference partner; otherwise the roles swap. The whole coroutine finishes when all four
	/// squash tweens are done.
	/// </summary>
	private System.Collections.IEnumerator _FallIn()
	{
		yield return new WaitForFixedUpdate();

		Coroutine[] retwk = new Coroutine[4];

		ChrBall	_EnBall = G_ChrBall[G_SklHitID];
		ChrStatus _EnSts = G_Ring.ChrList[G_SklHitID];

		ChrBall	_MyBall;
		ChrStatus _MySts, _SubSts;

		if (G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.JapaneselegrollholdMain) {
			_MyBall = G_ChrBall[G_TagRunID];
			_MySts = G_Ring.ChrList[G_TagRunID];

			_SubSts = G_Ring.ChrList[G_SklUseID];
		}else{
			_MyBall = G_ChrBall[G_SklUseID];
			_MySts = G_Ring.ChrList[G_SklUseID];

			_SubSts = G_Ring.ChrList[G_TagRunID];
		}
		// The landing x is the x of NikuMath.GetMedPoint of the target's ball position and the
		// partner's nowpos, and the landing y is the target's height sizeH above the target. For
		// example, a target at y 200 with sizeH 40 gives y 240.
		float rootX = NikuMath.GetMedPoint( _EnBall.GetPos(), _SubSts.nowpos ).x;
		float y = G_ChrBall[G_SklHitID].GetPos().y + G_Ring.ChrList[G_SklHitID].sizeH;
		Vector3 tmppos = new Vector3( rootX, y, 0f );
		_MyBall.SetPos( tmppos );
		SetCharaPosi( _MyBall.G_ObjIndex, tmppos);

		Vector3 _mypos = _MySts.nowpos;
		Vector3 _enpos = _EnBall.GetPos();

		Vector2 _stpos = new Vector2(0f, 1000f);
		Vector2 _edpos = new Vector2(0f, 0f);
		// Offset starts 1000 above the landing point and runs to zero at speed 4, so the ball
		// appears to fall onto the spot set just above.
		_MyBall.SetOffsetMove(_stpos, _edpos, 4f);

		StartCoroutine(_MyBall.ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

		// The squash must not start before the fall has finished, so this polls each fixed step
		// until the ball reports CONF_READY.
		while(_MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		SetChrPriority();

		// Each tween runs over 0.1 with the delegate's _t eased by QuadOut: the dropped ball
		// shrinks to 0.75 of its height and sinks 17 units.
		retwk[0] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
			_MyBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut) ) );
		}, 0.1f ) );

		retwk[1] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
			// The base is _mypos, captured before the tween, so each step sets an absolute
			// position rather than adding to the last one.
			_MySts.setNowPos( new Vector3( _mypos.x, _mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), _mypos.z), false); 
		}, 0.1f ) );

		// The target is squashed to 0.9 and sunk 0.9 units only while it is alive, not dead and
		// not leaving. Otherwise retwk[2] and retwk[3] stay null, and yielding null only waits one
		// frame.
		if(_EnSts.chkAliveChara( false ) && !_EnSts.chkDeadChara( false ) && !_EnSts.chkLeaveChara() ){
			retwk[2] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				_EnBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp(1f, 0.9f, _t, NORVIRIX.Easing.QuadOut)));
			}, 0.1f ) );

			retwk[3] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				_EnSts.setNowPos( new Vector3(_enpos.x, _enpos.y - NORVIRIX.Fade.Lerp(0f, 0.9f, _t, NORVIRIX.Easing.QuadOut), _enpos.z), false); 
			}, 0.1f ) );

		}

		SetChrPriority();

		// Waits on the tweens in slot order. Every tween is 0.1 long, so the loop ends after the
		// longest of them.
		for( int ii=0; ii<retwk.Length; ++ii){
			yield return retwk[ii];
		}

		_MyBall.ChgChrIdleOFF();
		_EnBall.ChgChrIdleOFF();

		yield break;

	}

	/// <summary>
	/// Undoes the _FallIn squash and sends the dropped partner home to startpos. DefBall is the
	/// same character _FallIn dropped, and ExecBall is the other partner. Finishes only once
	/// DefBall's jump reports CONF_READY.
	/// </summary>
	private System.Collections.IEnumerator _StartReturn(Vector2 startpos)
	{
		yield return new WaitForFixedUpdate();

		Coroutine[] retwk = new Coroutine[5];

		ChrBall	_EnBall = G_ChrBall[G_SklHitID];
		ChrStatus _EnSts = G_Ring.ChrList[G_SklHitID];

		ChrBall ExecBall;
		ChrBall DefBall;
		ChrStatus DefSts;

		if (G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.JapaneselegrollholdMain) {
			ExecBall = G_ChrBall[G_SklUseID];
			DefBall = G_ChrBall[G_TagRunID];
			DefSts = G_Ring.ChrList[G_TagRunID];
		} else {
			ExecBall = G_ChrBall[G_TagRunID];
			DefBall = G_ChrBall[G_SklUseID];
			DefSts = G_Ring.ChrList[G_SklUseID];
		}

		Vector3 execpos = ExecBall.GetPos();
		Vector3 subpos = DefBall.GetPos();
		Vector3 enpos = _EnBall.GetPos();

		// Mirror image of _FallIn's squash: scale 0.75 back to 1, and the 17-unit sink eased back
		// to 0 with QuadIn.
		retwk[0] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
			DefBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp(0.75f, 1f, _t, NORVIRIX.Easing.QuadOut) ) );
			}, 0.1f ) );

		retwk[1] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
			DefSts.setNowPos( new Vector3( subpos.x, subpos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), subpos.z), false);
			}, 0.1f ) );

		// Same liveness test as in _FallIn, so the target is un-squashed only when it was
		// squashed.
		if(_EnSts.chkAliveChara( false ) && !_EnSts.chkDeadChara( false ) && !_EnSts.chkLeaveChara() ){
			retwk[2] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				_EnBall.SetBodyScale( new Vector2( 1.0f, NORVIRIX.Fade.Lerp(0.9f, 1f, _t, NORVIRIX.Easing.QuadOut)));
			}, 0.1f ) );

			retwk[3] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				_EnSts.setNowPos( new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0.9f, 0f, _t, NORVIRIX.Easing.QuadIn), enpos.z), false);
			}, 0.1f ) );

			_EnBall.ChgChrIdleOFF();
		}

		_EnBall.ChgChrIdleOFF();

		// The spin direction depends on which side of ExecBall the target is. If the target is to
		// the right, ExecBall turns from 90 and the target from 180. Otherwise ExecBall turns from
		// KMO_TURN_ROT and the target from -180. Both end at 0 over 0.2.
		if (enpos.x > execpos.x) {
			retwk[4] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				ExecBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(90f, 0f, _t, NORVIRIX.Easing.QuadOut), false);
				ExecBall.ChgChrIdleOFF();
				// The liveness check sits inside the delegate, so it is re-tested on every tween
				// step.
				if (_EnSts.chkAliveChara( false ) && !_EnSts.chkDeadChara( false ) && !_EnSts.chkLeaveChara() ){
					_EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(180f, 0f, _t, NORVIRIX.Easing.QuadOut), false);
					_EnBall.ChgChrIdleOFF();
				}
			}, 0.2f ) );
		}else{
			retwk[4] = StartCoroutine( NORVIRIX.Fade.FloatFade( delegate(float _t) {
				ExecBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(KMO_TURN_ROT, 0f, _t, NORVIRIX.Easing.QuadOut), false);
				ExecBall.ChgChrIdleOFF();
				if (_EnSts.chkAliveChara( false ) && !_EnSts.chkDeadChara( false ) && !_EnSts.chkLeaveChara() ){
					_EnBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(-180f, 0f, _t, NORVIRIX.Easing.QuadOut), false);
					_EnBall.ChgChrIdleOFF();
				}
			}, 0.2f ) );
		}
		_EnBall.ChgChrIdleOFF();

		for( int ii=0; ii<retwk.Length; ++ii){
			yield return retwk[ii];
		}

		// Starts only after every tween has finished. It jumps DefBall from its current nowpos
		// back to startpos with arguments 160 and 4.
		DefBall.SetCommonJump(DefSts.nowpos, startpos, 160f, 4f);

		// Clears, on all three characters, the status flag that _PhaseSP_DemolitionGerman sets on
		// its characters while they fall and clears at its end.
		G_Ring.ChrList[G_SklUseID].clrStatusFlag( 134217728ul );
		G_Ring.ChrList[G_TagRunID].clrStatusFlag(134217728ul);
		G_Ring.ChrList[G_SklHitID].clrStatusFlag(134217728ul);
		RingCamera.ZoomOUT(0.25f);

		G_ChrBall[G_SklUseID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_TagRunID].SetStatusEffectBaseDisp(true);
		G_ChrBall[G_SklHitID].SetStatusEffectBaseDisp(true);

		G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[G_TagRunID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[G_SklHitID].SetBatStatusEffectBaseDisp(true, true);

		G_ChrBall[G_SklUseID].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[G_TagRunID].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[G_SklHitID].SetStatusIconEffectBaseDisp(true);

		// Idle and zero rotation are restored for G_Ring.G_PhaseID and G_TagRunID. The target only
		// gets them back if it is still alive, not dead and not leaving.
		G_ChrBall[G_Ring.G_PhaseID].ChgChrIdleON();
		G_ChrBall[G_TagRunID].ChgChrIdleON();
		G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f, false);
		G_ChrBall[G_TagRunID].SetOffsetRotZ(0f, false);

		if(_EnSts.chkAliveChara( false ) && !_EnSts.chkDeadChara( false ) && !_EnSts.chkLeaveChara() ){
			_EnBall.SetOffsetRotZ(0f, false);
			SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT );
			_EnBall.ChgChrIdleON();
		}

		// The caller resumes only after DefBall's return jump completes.
		while(DefBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		yield break;
	}

	/// <summary>
	/// Sets draw priorities by role. The partner picked as _SubBall gets 856, the other partner 852
	/// and the target 848, so the three values are always distinct. Roles follow the same
	/// G_SkillType2 test used in _StartReturn.
	/// </summary>
	private void SetChrPriority() {
		ChrBall _MainBall, _SubBall;
		ChrBall _HitBall = G_ChrBall[G_SklHitID];

		if (G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.JapaneselegrollholdMain) {
			_MainBall = G_ChrBall[G_SklUseID];
			_SubBall = G_ChrBall[G_TagRunID];
		} else {
			_MainBall = G_ChrBall[G_TagRunID];
			_SubBall = G_ChrBall[G_SklUseID];
		}

		_MainBall.SetPriority(852);
		_SubBall.SetPriority(856);
		_HitBall.SetPriority(848);
	}

	/// <summary>
	/// Public entry point that just forwards to the private starter.
	/// </summary>
	public void PhaseDemolitionGermanStart() { _PhaseDemolitionGermanStart(); }

	/// <summary>
	/// Public forwarder that passes _firstFlag to _UpdateTagergetArrow.
	/// </summary>
	public void DemorisionGermanSkillArrow(bool _firstFlag) { _UpdateTagergetArrow(_firstFlag); }

	/// <summary>
	/// Sets the phase to SKLEXECWAIT first; the coroutine below sets TURNEND when the whole
	/// sequence ends.
	/// </summary>
	private void _PhaseDemolitionGermanStart() {
		SetPhaseSts(PHASE_STS.SKLEXECWAIT);
		StartCoroutine(_PhaseSP_DemolitionGerman());
	}
	/// <summary>
	/// デモリションゲルマンのSPスキル
	/// </summary>
	/// <returns></returns>
	private System.Collections.IEnumerator _PhaseSP_DemolitionGerman() {
		yield return new WaitForFixedUpdate();

		int dmage_sum = 0;
		int skldmg = 0;
		bool weakchk = false;
		// MainID defaults to the skill user. With DemorisionGermanSub the skill user becomes SubID
		// and the tag runner becomes MainID.
		int MainID = G_SklUseID;
		int SubID = G_TagRunID;
		int HitID = G_SklHitID;

		if (G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.DemorisionGermanSub) {
			SubID = G_SklUseID;
			MainID = G_TagRunID;

		}

		StartSP(NIKU_ENUMS.SP_STARTMODE.MODE2VS1);

		SetCharaPat(MainID, NIKU_ENUMS.DISPPAT.WAIT);

		G_ChrBall[MainID].SetOffsetRotZ(0f, false);
		G_ChrBall[SubID].SetOffsetRotZ(0f, false);

		G_ChrBall[MainID].SetStatusEffectBaseDisp(false);
		G_ChrBall[SubID].SetStatusEffectBaseDisp(false);
		G_ChrBall[HitID].SetStatusEffectBaseDisp(false);

		G_ChrBall[MainID].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[SubID].SetBatStatusEffectBaseDisp(false, true);
		G_ChrBall[HitID].SetBatStatusEffectBaseDisp(false, true);

		G_ChrBall[MainID].SetStatusIconEffectBaseDisp(false);
		G_ChrBall[SubID].SetStatusIconEffectBaseDisp(false);
		G_ChrBall[HitID].SetStatusIconEffectBaseDisp(false);

		// Start positions are recorded before any movement; the final return jumps use them.
		Vector2 _startposA = G_Ring.ChrList[MainID].nowpos2;
		Vector2 _startposB = G_Ring.ChrList[SubID].nowpos2;
		Vector2 _startposC = G_Ring.ChrList[HitID].nowpos2;

		// If MainID is on ChkMyClientEnemy's side, the attackers' gauges are hidden; otherwise, if
		// the target is, only its gauge is. They are shown again after the hit.
		if (ChkMyClientEnemy(MainID) == true) {
			G_ChrLife[MainID].SetGuageDispOFF();
			G_ChrLife[SubID].SetGuageDispOFF();
		}
		else if (ChkMyClientEnemy(HitID) == true) {
			G_ChrLife[HitID].SetGuageDispOFF();
		}

		SetCharaPat(SubID, NIKU_ENUMS.DISPPAT.WAIT);

		// Zeroes move speed on ChrList entries 0 to 19, so ChrList must hold at least 20 entries.
		for(int ii=0; ii< 20; ++ii ){
			G_Ring.ChrList[ii].setMoveSpd(0.0);
		}

		//ボールごとにエフェクトを出したいがエフェクトの都合上を普通に表示できる方法をあるかが疑問

		GameObject layerTop = GameObject.Find("LayerTOP").gameObject;
		int effectUIPanelIDLayer = 400;

		if (layerTop == null ){
			Debug.LogError("しまった。GameObjectは存在ないため、SP_HELL_CANNONBALLのエフェクトやめた");
			yield break;
		}

		Vector3 startPos = G_Ring.ChrList[MainID].nowpos;
		// The whirlwind is spawned at the main character's position, and SE_45 plays only if an
		// object came back.
		GameObject whirlWind = ParticleEffect.Instance.SetEffect(startPos.x, startPos.y, G_ChrBall[MainID].BallWidget, ParticleEffect.EFCNO.CNT);

		if (whirlWind != null ){
			Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_45, 1f);
		}

		UISprite[] whirlwindList = whirlWind.GetComponentsInChildren<UISprite>();

		Vector3 enemyPos = G_Ring.ChrList[HitID].nowpos;
		// A unit vector from the main character toward the target gives the flight direction of
		// the whirlwind.
		Vector3 bulletAngleVec = new Vector3 (enemyPos.x - startPos.x, enemyPos.y - startPos.y, 0).normalized;
		
        // The whirlwind gets its own UIPanel with depth 400 and is reparented under LayerTOP with
        // unit scale. It then starts PB_1ST_JUMP_HEIGHT along the flight direction from the main
        // character.
        UIPanel panel = whirlWind.gameObject.AddComponent<UIPanel>();
		if (panel) {
			panel.depth = effectUIPanelIDLayer;
		}

		whirlWind.transform.parent = layerTop.transform;
		whirlWind.transform.localScale = Vector3.one;
		whirlWind.transform.localPosition = Vector3.zero;

		whirlWind.transform.localPosition = startPos + (bulletAngleVec * PB_1ST_JUMP_HEIGHT);

		float shotSpeed = 500f;
		float explodeOffset = 100;

		// sqrMagnitude is compared with 100, so flight stops within 10 units of the target. Each
		// step moves 500 times Time.deltaTime; at a deltaTime of 0.02 that is 10 units.
		while ((whirlWind.transform.localPosition - enemyPos).sqrMagnitude > explodeOffset ) {
			float before = (whirlWind.transform.localPosition - enemyPos).sqrMagnitude;
			
			whirlWind.transform.localPosition += bulletAngleVec * Time.deltaTime * shotSpeed;

			float after = (whirlWind.transform.localPosition - enemyPos).sqrMagnitude;
			// If a step increases the distance, the whirlwind has passed the target, so the loop
			// stops rather than running on.
			if (after > before) {
				break;
			}

			yield return new WaitForFixedUpdate();
		}

		Coroutine[] retwk = new Coroutine[2];

		// The balls launch one after another: the target first at speed 2, then main and sub at
		// speed 5. With moveTimer advancing speed times deltaTime, that is about 0.5 and 0.2 time
		// units.
		int[] pointer = new int[] { HitID, MainID, SubID };
		float[] speed = new float[] { 2f, 5f,5f};

		for (int i = 0; i < pointer.Length; ++i) {
			ChrBall MyBall = G_ChrBall[pointer[i]];
			ChrStatus MySts = G_Ring.ChrList[pointer[i]];
			Vector3 mypos = MySts.nowpos;
			// The two attackers, but not the target, crouch before launching (squash to 0.75 and
			// sink 17, then back) and play SE_58.
			if (i > 0) {
				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
					MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
				}, 0.1f));

				retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
					MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0f, 17f, _t, NORVIRIX.Easing.QuadOut), mypos.z), false);
				}, 0.1f));

				for (int ii=0; ii< 2; ++ii) {
					yield return retwk[ii];
				}

				retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
					MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
				}, 0.1f));

				retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade(delegate(float _t) {
					MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17f, 0f, _t, NORVIRIX.Easing.QuadIn), mypos.z), false);
				}, 0.1f));

				for (int ii = 0; ii < 2; ++ii) {
					yield return retwk[ii];
				}
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1f);

			}


			float moveTimer = 0;
			StartCoroutine(MyBall.ShadowScaleOut(0.1f, 0, 0, 0, Easing.Linear));

			Vector3 myStartPos = mypos;
			Vector3 myAirPos = myStartPos + new Vector3(0, 1000, 0);

			moveTimer = 0;

			float animSpeed = speed[i];

			// moveTimer is clamped to 1 so the lerp ends exactly 1000 units above the start and
			// the equality test below can trigger.
			while (moveTimer < 1f) {
				moveTimer += Time.deltaTime * animSpeed;
				if (moveTimer > 1) {
					moveTimer = 1;
				}
				MySts.setNowPos(Vector3.Lerp(myStartPos, myAirPos, moveTimer), false);
				// Only during the target's launch does it rotate 0 to 180 while the whirlwind
				// sprites fade by alpha 1 minus moveTimer. The effect is destroyed at moveTimer 1.
				if (i == 0) {

					Vector3 startAngle = Vector3.zero;
					Vector3 endAngle = new Vector3(0f, 0f, 180f);
					float currentAngle = Vector3.Lerp(startAngle, endAngle, moveTimer).z;
				
					MyBall.SetOffsetRotZ(currentAngle, false);
                    
					if (moveTimer == 1f) {
						if (whirlWind != null) {
							whirlwindList = null;
							Destroy(whirlWind);
							whirlWind = null;
						}
					}else if (whirlwindList != null){
						for (int w=0;w< whirlwindList.Length;++w) {
							whirlwindList[w].color = new Color(whirlwindList[w].color.r, whirlwindList[w].color.g, whirlwindList[w].color.b, 1 - moveTimer);
						}
					}
				}
				yield return new WaitForFixedUpdate();

			}
		}

		float myBallGrappleRot = 135f;
		float myBallSubGrappleRot = 135f;

		// Grab positions stack the pair above the target. The target's offset is 0.75 of its
		// sizeH, and each attacker counts 1.1 of its own. For example, sizeH 40, 50 and 60 give
		// 30, 55 and 66, so main goes to (+25,+55) and sub to (+91,+121) from the target.
		float SklHitBallOffsetSizeH = G_Ring.ChrList[HitID].sizeH * 0.75f; //敵はよりちかづく
		float myBallSizeH = G_Ring.ChrList[MainID].sizeH * 1.1f;
		float myBallSubSizeH = G_Ring.ChrList[SubID].sizeH * 1.1f;
		Vector3 myBallGrabPos = G_Ring.ChrList[HitID].nowpos + new Vector3(myBallSizeH - SklHitBallOffsetSizeH, myBallSizeH, 0f);
		Vector3 myBallSubGrabPos = G_Ring.ChrList[HitID].nowpos + new Vector3(myBallSizeH + myBallSubSizeH - SklHitBallOffsetSizeH, myBallSizeH + myBallSubSizeH, 0f);

		G_Ring.ChrList[MainID].setNowPos(myBallGrabPos, false);
		G_Ring.ChrList[SubID].setNowPos(myBallSubGrabPos, false);
		G_ChrBall[MainID].SetOffsetRotZ(myBallGrappleRot, false);
		G_ChrBall[SubID].SetOffsetRotZ(myBallSubGrappleRot, false);

		G_ChrBall[MainID].ChgChrIdleOFF();
		G_ChrBall[SubID].ChgChrIdleOFF();

		while (G_ChrBall[MainID].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[SubID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		// The camera zooms on the target's recorded start position, then the sequence waits 0.25.
		RingCamera.ZoomInFree(_startposC.x, _startposC.y, 0.25f);
		yield return this.WaitForFixedSeconds(0.25f);


		// First polls until the cut-in agrees to start, then polls until it has ended.
		while (_StartCutin(0, true) == false) {
			yield return new WaitForFixedUpdate();;
		}

		while (!_WaitCutinEnd()) {
			yield return new WaitForFixedUpdate();;
		}

		Vector2 _stpos1 = new Vector2(0f, 1000f);
		Vector2 _edpos1 = new Vector2(0f, 0f);
		// For each ball, nowpos drops by 1000 while its offset runs from (0,1000) to 0 at speed 4.
		// The target is also turned to 180 with the second argument true.
		G_ChrBall[MainID].SetOffsetMove(_stpos1, _edpos1, 4f);
		G_Ring.ChrList[MainID].setNowPos(G_Ring.ChrList[MainID].nowpos + new Vector3(0f, -1000f, 0f), false);
		StartCoroutine(G_ChrBall[MainID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

		Vector2 _stpos3 = new Vector2(0f, 1000f);
		Vector2 _edpos3 = new Vector2(0f, 0f);
		G_ChrBall[HitID].SetOffsetRotZ(180f, true);
		G_Ring.ChrList[HitID].setNowPos(G_Ring.ChrList[HitID].nowpos + new Vector3(0f, -1000f, 0f), false);
		G_ChrBall[HitID].SetOffsetMove(_stpos3, _edpos3, 4f);
		StartCoroutine(G_ChrBall[HitID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));

		Vector2 _stpos2 = new Vector2(0f, 1000f);
		Vector2 _edpos2 = new Vector2(0f, 0f);
		G_ChrBall[SubID].SetOffsetMove(_stpos2, _edpos2, 4f);
		G_Ring.ChrList[SubID].setNowPos(G_Ring.ChrList[SubID].nowpos + new Vector3(0f, -1000f, 0f), false);
		StartCoroutine(G_ChrBall[SubID].ShadowScaleIn(0.1f, 0f, 0f, 0f, Easing.Linear));
		// Until the main ball lands, the status flag and the priorities 852, 872 and 892 for
		// target, main and sub are re-applied every step, with SortFlag off.
		while (G_ChrBall[MainID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			SortFlag = false;
			G_Ring.ChrList[HitID].setStatusFlag( 134217728ul );
			G_Ring.ChrList[MainID].setStatusFlag( 134217728ul );
			G_Ring.ChrList[SubID].setStatusFlag( 134217728ul );
			G_ChrBall[HitID].SetPriority(852);
			G_ChrBall[MainID].SetPriority(872);
			G_ChrBall[SubID].SetPriority(892);
			yield return new WaitForFixedUpdate();
		}

		float boundFlightSpeed = 40f;
		int boundHitFrame = 15;
		const float bundleFlightSpeedOffset = 0.5f;

		G_BoundEffect.SetBoundEx(boundFlightSpeed, bundleFlightSpeedOffset, false, boundHitFrame, false);

		GimicManager.Instance.SetGimicPrefab(G_Ring.ChrList[HitID].nowpos.x, G_Ring.ChrList[HitID].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f);

		HitStop.Instance.SetHitStop(MainID, NIKU_ENUMS.HITTYPE.SKILL, true);

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);

		// 擬音を出す
		_StartSkillOnomatopoeia(HitID, 30f,50, false);
		
		SetCharaPat(HitID, NIKU_ENUMS.DISPPAT.DMAGE);
		// The weak check and skill damage are computed before the 0.1 wait, and the damage is
		// applied after it. The attacker passed is always G_SklUseID, whichever role it plays.
		weakchk = ChkHitWeak(HitID, G_SklUseID, -1, true);
		skldmg = GetSkillDamageWeakCheck(HitID, weakchk);

		yield return this.WaitForFixedSeconds(0.1f);

		int alldmg = (int)ACTUAL_SP_UpdateDmage(HitID, G_SklUseID, skldmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		_SetSkillHitEffect(G_SklUseID, HitID, (Vector2)(G_Ring.ChrList[HitID].nowpos), 0.25f, false, weakchk, G_Ring.ChrList[G_SklUseID]);


		SetHitDmagePos(HitID, G_SklUseID, alldmg, false, false, true);
		// The skill has a single hit, so dmage_sum equals alldmg when passed to spMobAnaStart.
		dmage_sum += alldmg;

		G_ChrBall[MainID].ResetSpShadowPos();
		G_ChrBall[SubID].ResetSpShadowPos();
		G_ChrBall[HitID].ResetSpShadowPos();

		for (int ii = 0; ii < 20; ++ii) {
			G_Ring.ChrList[ii].setMoveSpd(0.0);
		}

		// Gauges are shown again only for characters whose ball has no dead effect flag set.
		if (ChkMyClientEnemy(MainID) == true) {
			if (!G_ChrBall[MainID].G_DeadEffectFlg) {
				G_ChrLife[MainID].SetGuageDispON();
			}
			if (!G_ChrBall[SubID].G_DeadEffectFlg) {
				G_ChrLife[SubID].SetGuageDispON();
			}
		}
		else if (ChkMyClientEnemy(HitID) == true) {
			if (!G_ChrBall[HitID].G_DeadEffectFlg) {
				G_ChrLife[HitID].SetGuageDispON();
			}
		}

		yield return StartCoroutine(spMobAnaStart(dmage_sum));

		G_ChrBall[MainID].SetStatusEffectBaseDisp(true);
		G_ChrBall[SubID].SetStatusEffectBaseDisp(true);
		G_ChrBall[HitID].SetStatusEffectBaseDisp(true);

		G_ChrBall[MainID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[SubID].SetBatStatusEffectBaseDisp(true, true);
		G_ChrBall[HitID].SetBatStatusEffectBaseDisp(true, true);

		G_ChrBall[MainID].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[SubID].SetStatusIconEffectBaseDisp(true);
		G_ChrBall[HitID].SetStatusIconEffectBaseDisp(true);

		G_ChrBall[MainID].ChgChrIdleON();
		// A target with its dead effect flag set is left as it is: no idle, no rotation reset and
		// no return jump.
		if (!G_ChrBall[HitID].G_DeadEffectFlg) {
			G_ChrBall[HitID].SetOffsetRotZ(0f, false);
			G_ChrBall[HitID].ChgChrIdleON();
			SetCharaPat(HitID, NIKU_ENUMS.DISPPAT.WAIT);
		}
		G_ChrBall[SubID].ChgChrIdleON();


		// The attackers jump back to their recorded starts while turning from the 135 grab
		// rotation to 0, and the target jumps back to its recorded start.
		G_ChrBall[MainID].SetCommonJumpTurn(G_Ring.ChrList[MainID].nowpos, _startposA, 160f, 2f, myBallGrappleRot, 0f, 0);
		G_ChrBall[SubID].SetCommonJumpTurn(G_Ring.ChrList[SubID].nowpos, _startposB, 160f, 2f, myBallSubGrappleRot, 0f, 0);
		if (!G_ChrBall[HitID].G_DeadEffectFlg) {
			G_ChrBall[HitID].SetCommonJump(G_Ring.ChrList[HitID].nowpos, _startposC, 160f, 4f);
		}


		// Only the two attackers' jumps are waited on; the target's jump may still be running when
		// the phase ends.
		while (G_ChrBall[MainID].GetConf() != ChrBall.CONF_STS.CONF_READY || G_ChrBall[SubID].GetConf() != ChrBall.CONF_STS.CONF_READY) {
			yield return new WaitForFixedUpdate();
		}

		RingCamera.ZoomOUT(0.25f);

		// Re-enables sorting and clears the fall-time flags before ending the turn.
		SortFlag = true;
		G_Ring.ChrList[MainID].clrStatusFlag(134217728ul);
		G_Ring.ChrList[SubID].clrStatusFlag(134217728ul);
		G_Ring.ChrList[HitID].clrStatusFlag(134217728ul);
		SetPhaseSts(PHASE_STS.TURNEND);

		yield break;
	}

	/// <summary>
	/// Public forwarder to _PhaseBochanzColabolateStart.
	/// </summary>
	public void PhaseBochanzColabolateStart() { _PhaseBochanzColabolateStart(); }

	/// <summary>
	/// Public forwarder that passes _firstFlag to _UpdateTagTargetAim.
	/// </summary>
	public void BochanzColabolateSkillArrow(bool _firstFlag) { _UpdateTagTargetAim(_firstFlag); }
}
