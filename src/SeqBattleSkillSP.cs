/*
 * Runs two special-skill sequences as chains of Unity coroutines. For GodKinnikuDriver, every step
 * reads and updates one GodKinnikuDriverInfo: its hit list, ring, shadow, background and character
 * effects, and running totalDamage. The ring moves to the receiver, grows, then shrinks and drags
 * caught characters inward. They are launched off screen, restacked above the ring centre and
 * driven down by the attacker; the landing applies damage and everyone comes back. For
 * GarlicCologne, the start method launches the main coroutine, which sets up, animates, deals
 * damage after the parallel squirm and return jump, and ends the turn. Each step starts from the
 * positions the previous one left, so the order matters.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

partial class SeqBattle
{
	/// <summary>
	/// 御角力獣固有スキル
	/// </summary>
	IEnumerator _PhaseSP_GodKinnikuDriver( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// When setup fails, Exit still runs because setup builds every effect before its check,
		// and ending the turn hands control back to the phase loop.
		if( !GodKinnikuDriverSetUp( _sklInfo ) )
		{
			GodKinnikuDriverExit( _sklInfo );
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}

		// 敵がリングに引き摺られる
		yield return StartCoroutine( GodKinnikuDriverTargetToRing( _sklInfo ) );

		// リングが大きくなる
		yield return StartCoroutine( GodKinnikuDriverRingScaleUp( _sklInfo ) );
		yield return this.WaitForFixedSeconds( 0.2f );

		// リングが小さくなる、ダメージや黒化解除など
		yield return StartCoroutine( GodKinnikuDriverRingScaleDown( _sklInfo ) );

		// リング外側へのジャンプ
		yield return StartCoroutine( GodKinnikuDriverRingOutJump( _sklInfo ) );

		// 動き出す前に最後の敵をジャンプさせる
		yield return StartCoroutine( GodKinnikuDriverHitCharacterSet( _sklInfo ) );

		// 御角力獣がリングから飛び出る
		yield return StartCoroutine( GodKinnikuDriverAtkRize( _sklInfo ) );

		// カットイン描画中に HIT キャラを画面外に落とす処理
		yield return StartCoroutine( StartToEndCutinCo( null, null, null ) );

		// 画面外に落としたハメられた敵の揺れ
		yield return StartCoroutine( GodKinnikuDriverHitCharaFallDown( _sklInfo ) );

		// リング類を画面外に落とす
		yield return StartCoroutine( GodKinnikuDriverFallDownRing( _sklInfo ) );

		// 天使輪を戻る
		yield return StartCoroutine( GodKinnikuDriverSetAngelRing( _sklInfo ) );

		// The return jump runs alongside spMobAnaStart, so the attacker drops back while the
		// damage total plays. Waiting on the saved handle then ensures both have finished before
		// cleanup.
		var returnJumpCo = StartCoroutine( GodKinnikuDriverReturnJump( _sklInfo ) );
		yield return StartCoroutine( spMobAnaStart( _sklInfo.totalDamage ) );
		yield return returnJumpCo;

		// Exit follows SetAngelRing, so the caught characters are already upright with shadows,
		// and only the survivors among them get their pose and effects restored.
		GodKinnikuDriverExit( _sklInfo );

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	/// <summary>
	/// SP技SETUP
	/// </summary>
	private void GodKinnikuDriverFilterBackOutsideOfCircle( GodKinnikuDriverInfo _sklInfo )
	{
		// リスト上のボスと生きているキャラを絞る
		var targetCharaList = G_Ring.ChrList.FindAll( ( aChrStatus ) => aChrStatus.isTargetChr() );

		// 中心からフィールド内の敵を算出
		_sklInfo.hitChrList = targetCharaList.FindAll( (aChrStatus) =>
			{
				// Capture radius is 190 units plus the character's own sizeH. For example, sizeH
				// 40 catches anything closer than 230 to rcvPos. The receiver itself is always
				// counted inside.
				float size = 190f + aChrStatus.sizeH;
				bool inside;
				if( aChrStatus.getChrid() == _sklInfo.rcvId )
				{
					inside = true;
				}
				else
				{
					inside = NikuMath.GetPoint2Dist( _sklInfo.rcvPos, aChrStatus.nowpos ) < size;
				}
				return inside;
			}
		);

		// Fills hitChrList, which setup, exit and every later GodKinnikuDriver step iterate over.
		// StartSP runs only after the list is built.
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true );
		// その他カットインの処理
		CommonDropOtherToFilterBack( _sklInfo, _sklInfo.hitChrList );
	}
	
	/// <summary>
	/// SP技SETUPし、失敗した場合はreturnする
	/// </summary>
	private bool GodKinnikuDriverSetUp( GodKinnikuDriverInfo _sklInfo )
	{
		// The attacker is reset to its wait pose and zero rotation before any ring animation moves
		// it.
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_sklInfo.atkBall.SetOffsetRotZ( 0.0f, false );

		_DispSpChrEffectJump( false, _sklInfo.atkId );
		GodKinnikuDriverAllEffectsOnOff( false, _sklInfo.atkId );

		// Each caught character loses its jump effects, boss fire, idle effects, weak marks, back
		// fire and life gauge, and its damage animation is stopped. Exit reverses this later.
		foreach( var _chrStatus in _sklInfo.hitChrList )
		{
			_DispSpChrEffectJump( false, _chrStatus.getChrid() );
			GodKinnikuDriverAllEffectsOnOff( false, _chrStatus.getChrid() );
			_chrStatus.chrLife.DispDamageAnime( false );
		}

		// All four effects are built before the check below, so Exit can destroy each of them on
		// both the success and the failure path.
		_sklInfo.angelRingEffect = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main, null );
		_sklInfo.angelRingShadowEffect = new SpSkillEffect<GameObject>( G_Transform.FindChild( "LayerMove/LayerBOT/R3000" ).gameObject, SpSkillEffectPrefabType.Other, "RingShadow" );
		_sklInfo.BGEffect = new SpSkillEffect<BackGroundLineAnim>( G_Transform.FindChild( "LayerMove/LayerTOP/R3500" ).gameObject, SpSkillEffectPrefabType.Other, "BackGround" );
		_sklInfo.charaEffect = new SpSkillEffect<GameObject>( _sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Zeus" );
		// Only the background effect is checked, through its BackGroundLineAnim component. Without
		// it the LineAnimationStart call in GodKinnikuDriverHitCharacterSet would have no script
		// to run.
		if( _sklInfo.BGEffect.script == null ) return false;

		return true;
	}

	/// <summary>
	/// 作ったEffect系を削除
	/// </summary>
	private void GodKinnikuDriverExit( GodKinnikuDriverInfo _sklInfo )
	{
		// Effects are destroyed first. Then the attacker's display is restored, jump effects
		// return for every caught character, and the remaining effects return only for those still
		// alive.
		_sklInfo.angelRingEffect.SafeDestroy();
		_sklInfo.angelRingShadowEffect.SafeDestroy();
		_sklInfo.BGEffect.SafeDestroy();
		_sklInfo.charaEffect.SafeDestroy();

		_DispSpChrEffectJump( true, _sklInfo.atkId );
		GodKinnikuDriverAllEffectsOnOff( true, _sklInfo.atkId );

		foreach( var _chrStatus in _sklInfo.hitChrList )
		{
			_DispSpChrEffectJump( true, _chrStatus.getChrid() );
		}

		foreach( var _chrStatus in _sklInfo.hitChrList )
		{
			if( isChrAlive( _chrStatus.getChrid() ) )
			{
				_chrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
				_chrStatus.chrBall.SetOffsetRotZ( 0.0f, false );
				GodKinnikuDriverAllEffectsOnOff( true, _chrStatus.getChrid() );
			}
		}
	}

	/// <summary>
	/// Characters are looked up in G_Ring.ChrList and G_ChrBall by id, so each id is used directly
	/// as a list index. With _b false every per-character effect is switched off, and with true it
	/// is switched back on.
	/// </summary>
	private void GodKinnikuDriverAllEffectsOnOff( bool _b, params int[] _ids )
	{
		foreach( var chrid in _ids )
		{
			var chrstatus = G_Ring.ChrList[chrid];
			var chrball = G_ChrBall[chrid];
			chrball._DispBossFire( _b );//ボス火ON/OFF
			if( _b )
			{
				chrstatus.ShowLifeGaugeIfMyClientEnemy();
				chrball.ChgChrIdleON();//idle用エフェクトの開始
				chrball.SetWeakON();
				chrball.BackFireReStart();
			}
			else
			{
				chrstatus.HideLifeGaugeIfMyClientEnemy();
				chrball.ChgChrIdleOFF();//idle用エフェクトの停止
				chrball.SetWeakOFF();
				chrball.BackFireStop();
			}
		}
	}

	/// <summary>
	/// 敵がリングに引き摺られる
	/// </summary>
	private IEnumerator GodKinnikuDriverTargetToRing( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// The attacker's sprite is hidden and the effect attached to its character base is shown
		// for the rest of the sequence, until GodKinnikuDriverReturnJump switches them back.
		_sklInfo.atkBall.SetCharaDispOFF();
		_sklInfo.charaEffect.SetActive( true );

		var stPos = _sklInfo.atkPos;
		var edPos = _sklInfo.rcvPos;

		_sklInfo.angelRingEffect.localPosition = stPos;
		_sklInfo.angelRingShadowEffect.localPosition = stPos;
		_sklInfo.angelRingEffect.localScale = GodKinnikuDriverConst.AngelRingMinScale;
		_sklInfo.angelRingShadowEffect.localScale = GodKinnikuDriverConst.AngelRingMinScale;
		_sklInfo.angelRingEffect.SetActive( true );
		_sklInfo.angelRingShadowEffect.SetActive( true );

		// Over 0.4 s the ring travels from the attacker to the receiver, and the shadow stays 20
		// units below the ring.
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				var p = NikuEase.Lerp( stPos, edPos, _t );
				_sklInfo.angelRingEffect.localPosition = p;
				_sklInfo.angelRingShadowEffect.localPosition = p + Vector3.down * 20f;
			},
			0.4f )
		);
	}

	/// <summary>
	/// リングを大きくする
	/// </summary>
	private IEnumerator GodKinnikuDriverRingScaleUp( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		SoundManagerUI.Instance.PlaySE( SeId.SE_170, 1.00f );

		// The scale-up overshoots. It reaches 1.8 over 0.4 s, then moves to AngelRingMaxScale in a
		// further 0.1 s.
		var ringMaxScale = new Vector3( 1.8f, 1.8f, 1.0f );
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				var s = NikuEase.Lerp( GodKinnikuDriverConst.AngelRingMinScale, ringMaxScale, _t );
				_sklInfo.angelRingEffect.localScale = s;
				_sklInfo.angelRingShadowEffect.localScale = s;
			},
			0.4f )
		);

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				var s = NikuEase.Lerp( ringMaxScale, GodKinnikuDriverConst.AngelRingMaxScale, _t );
				_sklInfo.angelRingEffect.localScale = s;
				_sklInfo.angelRingShadowEffect.localScale = s;
			},
			0.1f )
		);
	}

	/// <summary>
	/// リングを小さくする
	/// </summary>
	private IEnumerator GodKinnikuDriverRingScaleDown( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var ringEdScale = new Vector3( 0.3f, 0.3f, 1.0f );
		var moveChrList = new List<ChrStatus>();
		// The end radius scales 190 by the same factor the ring scale shrinks by, 0.3 /
		// AngelRingMaxScale.x. For example, a max x of 3 gives an end radius of 19.
		var edAreaSize = 190f / GodKinnikuDriverConst.AngelRingMaxScale.x * 0.3f; // AreaSizeとAngelRingMaxScaleで調整した
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				var ringScale = NikuEase.Lerp( GodKinnikuDriverConst.AngelRingMaxScale, ringEdScale, _t );
				_sklInfo.angelRingEffect.localScale = ringScale;
				_sklInfo.angelRingShadowEffect.localScale = ringScale;

				// The capture radius shrinks from 190 to edAreaSize in step with the ring scale,
				// so dragged characters follow the visible ring edge each frame.
				var ringDist = NikuEase.Lerp( 190f, edAreaSize, _t );
				GodKinnikuDriverHitCharaMove( _sklInfo, ringDist, moveChrList );
			},
			0.3f )
		);

		// The hit sound and the receiver's damage pose come only after the shrink has finished.
		SoundManagerUI.Instance.PlaySE( SeId.SE_25, 1.00f );

		// 今グロッキー演出はないのでダメージアクション
		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
	}

	/// <summary>
	/// moveChrList persists across frames, so each character is captured once and then repositioned
	/// on every later frame.
	/// </summary>
	private void GodKinnikuDriverHitCharaMove( GodKinnikuDriverInfo _sklInfo, double _ringDist, List<ChrStatus> _moveChrList )
	{
		foreach( var hitChrStatus in _sklInfo.hitChrList )
		{
			if( hitChrStatus.chrid == _sklInfo.rcvId ) continue;
			if( _moveChrList.Contains(hitChrStatus) ) continue;

			var dist = ( hitChrStatus.nowpos2 - (Vector2)_sklInfo.rcvPos ).magnitude;
			// A character is captured when its far edge, distance plus sizeH, reaches the current
			// radius. For example, at distance 150 with sizeH 40, capture happens once the radius
			// falls to 190.
			if( _ringDist <= dist + hitChrStatus.sizeH )
			{
				_moveChrList.Add(hitChrStatus);
				hitChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
			}
		}

		foreach( var moveChrStatus in _moveChrList )
		{
			// Each captured character keeps its angle from rcvPos but is set to radius minus sizeH
			// from it, which keeps its body inside the shrinking ring.
			var deg = NikuMath.GetPoint2Ang( _sklInfo.rcvPos, moveChrStatus.nowpos2 );
			var offsetPos = (Vector3)NikuMath.GetAng2Vect( _ringDist-moveChrStatus.sizeH, deg );
			moveChrStatus.setNowPos( _sklInfo.rcvPos + offsetPos );
		}
	}
	
	/// <summary>
	/// リング外側へのジャンプ
	/// </summary>
	private IEnumerator GodKinnikuDriverRingOutJump( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// A 0.1 s crouch of 30 units down, with the ring dipping 50, comes before a 0.4 s SinOut
		// launch to 1000 units up.
		var edPos = Vector2.down * 30f;
		var stRingPos = _sklInfo.angelRingEffect.localPosition;
		var edRingPos = stRingPos + Vector3.down * 50f;

		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				foreach( var hitChrStatus in _sklInfo.hitChrList )
				{
					hitChrStatus.chrBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, edPos, _t ) );
				}
				_sklInfo.angelRingEffect.localPosition = NikuEase.Lerp( stRingPos, edRingPos, _t );
			},
			0.1f )
		);

		// All caught characters launch from the receiver's offset. edRingPos is taken from the
		// pre-dip ring position before stRingPos is overwritten, so the ring ends 1000 above where
		// it started while its launch begins from the dipped spot.
		var stPos = _sklInfo.rcvBall.GetOffsetPos();
		edPos = Vector2.up * 1000f;
		edRingPos = stRingPos + Vector3.up * 1000f;
		stRingPos = _sklInfo.angelRingEffect.localPosition;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				foreach( var hitChrStatus in _sklInfo.hitChrList )
				{
					hitChrStatus.chrBall.SetOffsetPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.SinOut ) );
				}
				_sklInfo.angelRingEffect.localPosition = NikuEase.Lerp( stRingPos, edRingPos, _t, NikuEase.EASING.SinOut );
			},
			0.4f )
		);

		yield return this.WaitForFixedSeconds( 0.1f );

		// The attacker makes the same crouch and launch after a 0.1 s gap, so it leaves the screen
		// after its targets.
		edPos = Vector2.down * 30f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( Vector2.zero, edPos, _t ) );
			},
			0.1f )
		);

		stPos = _sklInfo.atkBall.GetOffsetPos();
		edPos = Vector2.up * 1000f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.SinOut ) );
			},
			0.4f )
		);
	}

	/// <summary>
	/// 画面外のキャラ配置
	/// </summary>
	private IEnumerator GodKinnikuDriverHitCharacterSet( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// SortFlag stays false until GodKinnikuDriverSetAngelRing sets it back, which spans all
		// the manual SetPriority calls in between. The end-of-frame wait lets that change apply
		// before priorities are set.
		SortFlag = false;
		yield return YieldInstructionCache.WaitForEndOfFrame;

		_sklInfo.atkBall.SetPriority( 500 );
		foreach( var hitChrStatus in _sklInfo.hitChrList )
		{
			hitChrStatus.chrBall.SetShadowOFF();
			hitChrStatus.chrBall.SetPriority( 510 );
		}

		_sklInfo.angelRingShadowEffect.SetActive( false );
		_sklInfo.BGEffect.SetActive( true );
		StartCoroutine( _sklInfo.BGEffect.script.LineAnimationStart() );

		SoundManagerUI.Instance.PlaySE( SeId.SE_171, 1.0f );

		// The boss HP bar is hidden only when a boss slot exists, and GodKinnikuDriverSetAngelRing
		// shows it again under the same test.
		if( RingCashManager.GetBossSlot() != -1 )
		{
			G_IngameUIManager.HideBossHpBar();
		}

		// Everyone is placed around the ring centre but kept 1000 units below the screen through
		// their offsets.
		_sklInfo.atkBall.SetOffsetPos( Vector2.down * 1000f );
		_sklInfo.atkStatus.setNowPos( NIKU.RING_CENTER_POS3 );
		foreach( var hitChrStatus in _sklInfo.hitChrList )
		{
			if( hitChrStatus.chrid == _sklInfo.rcvId ) continue;

			// Each non-receiver is placed at the centre plus (rcvPos minus its own position). For
			// example, receiver at (100,0) and character at (130,0) gives the centre plus (-30,0).
			var diffPos = _sklInfo.rcvPos - hitChrStatus.nowpos;
			hitChrStatus.chrBall.SetOffsetPos( Vector2.down * 1000f );
			hitChrStatus.setNowPos( NIKU.RING_CENTER_POS3+diffPos );
		}
		_sklInfo.rcvBall.SetOffsetPos( Vector2.down * 1000f );
		_sklInfo.rcvStatus.setNowPos( NIKU.RING_CENTER_POS3 );
		_sklInfo.angelRingEffect.localPosition = NIKU.RING_CENTER_POS3 + Vector3.down * 1000f;

		var moveStopChrList = new List<ChrStatus>();
		var stRingScale = _sklInfo.angelRingEffect.localScale;
		var edRingScale = GodKinnikuDriverConst.AngelRingMinScale;
		var edChrScale = (Vector2)( new Vector3( 0.3f, 0.3f, 1.0f ) );
		Vector2 stOffsetPos = Vector2.down * 1000f;
		Vector2 edOffsetPos = Vector2.up * 1000f;
		int diffCount = 1;
		// With one caught character, Count - 1 would be zero and the division would fail, so the
		// divisor stays 1.
		if( _sklInfo.hitChrList.Count > 1 )	// 1匹だけでは 0 ﹣1 に成るので
		{
			diffCount = _sklInfo.hitChrList.Count - 1;
		}
		// diffYPos is the vertical gap between stacked characters. For example, four caught
		// characters split PHANTOM_JUMP_MOVE into three gaps.
		float diffYPos = PHANTOM_JUMP_MOVE / diffCount;
		float diffYAddPos = 0f;
		float diffYOldPos = _sklInfo.rcvBall.GetOffsetPos().y;
		int tmpPriority = 10;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
		{
			foreach( var hitChrStatus in _sklInfo.hitChrList )
			{
				if( moveStopChrList.Contains( hitChrStatus ) ) continue;

				hitChrStatus.chrBall.SetOffsetPos( NikuEase.Lerp( stOffsetPos, edOffsetPos, _t ) );
				hitChrStatus.chrBall.SetNonScaleOffset( NikuEase.Lerp( Vector2.one, edChrScale, _t ) );

				// Once the receiver has risen past CharaSetStartPos, a non-receiver is frozen into
				// the stack each time the receiver's accumulated rise reaches diffYPos. This
				// continues until all but one are stacked.
				if( _sklInfo.rcvBall.GetOffsetPos().y >= GodKinnikuDriverConst.CharaSetStartPos.y && moveStopChrList.Count < _sklInfo.hitChrList.Count - 1 )
				{
					if( diffYAddPos >= diffYPos && hitChrStatus.chrid != _sklInfo.rcvId )
					{
						hitChrStatus.chrBall.SetNonScaleOffset( Vector3.one );
						hitChrStatus.chrBall.SetOffsetRotZ( 180.0f, false );
						hitChrStatus.setNowPos( NIKU.RING_CENTER_POS3 );
						// The first frozen character sits at CharaSetStartPos, and each later one
						// sits diffYPos above the previous one. All are flipped upside down at
						// full scale.
						if( moveStopChrList.Count == 0 )
						{
							hitChrStatus.chrBall.SetOffsetPos( GodKinnikuDriverConst.CharaSetStartPos );
						}
						else
						{
							hitChrStatus.chrBall.SetOffsetPos( moveStopChrList[moveStopChrList.Count-1].chrBall.GetOffsetPos() + Vector2.up * diffYPos );
						}
						moveStopChrList.Add( hitChrStatus );
						hitChrStatus.chrBall.SetPriority( 500 + tmpPriority );
						tmpPriority++;
						diffYAddPos = 0f;
					}
				}
				else if( _sklInfo.rcvBall.GetOffsetPos().y >= GodKinnikuDriverConst.CharaSetEndPos.y )
				{
					hitChrStatus.chrBall.SetNonScaleOffset( Vector3.one );
					hitChrStatus.chrBall.SetOffsetRotZ( 180.0f, false );
					hitChrStatus.chrBall.SetOffsetPos( GodKinnikuDriverConst.CharaSetEndPos );
					moveStopChrList.Add( hitChrStatus );
					hitChrStatus.chrBall.SetPriority( 500 + tmpPriority );
				}
			}
			_sklInfo.angelRingEffect.localScale = NikuEase.Lerp( stRingScale, edRingScale, _t );
			_sklInfo.angelRingEffect.localPosition = NIKU.RING_CENTER_POS3 + NikuEase.Lerp( stOffsetPos, edOffsetPos, _t );
			// The accumulator grows by the receiver's rise this frame and is reset to zero
			// whenever a character is frozen.
			diffYAddPos += _sklInfo.rcvBall.GetOffsetPos().y - diffYOldPos;
			diffYOldPos = _sklInfo.rcvBall.GetOffsetPos().y;
		},
		GOUKARIN_FIRE_FEATHER_WAIT_TIME ) );

		// hitChrList is replaced by the stack in freezing order. GodKinnikuDriverHitCharaFallDown
		// indexes it from the end, and damage and exit use this list.
		_sklInfo.hitChrList.Clear();
		_sklInfo.hitChrList = moveStopChrList;
	}

	/// <summary>
	/// 危ないヤツが持ち上がる
	/// </summary>
	private IEnumerator GodKinnikuDriverAtkRize( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stPos = _sklInfo.atkBall.GetOffsetPos();
		// The attacker rises over 0.5 s to 150 units above CharaSetEndPos, which puts it over the
		// top of the stack.
		var edPos = GodKinnikuDriverConst.CharaSetEndPos + Vector2.up*150f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stPos, edPos, _t ) );
			},
			0.5f )
		);
	}

	/// <summary>
	/// 画面外のキャラが落っこちる演出
	/// </summary>
	private IEnumerator GodKinnikuDriverHitCharaFallDown( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stPos = _sklInfo.atkBall.GetOffsetPos();
		// The attacker drops onto the receiver's offset plus 80% of their combined sizes, then the
		// receiver shakes after the hit sound.
		var edPos = _sklInfo.rcvBall.GetOffsetPos() + Vector2.up * ((_sklInfo.atkSize + _sklInfo.rcvSize)*0.8f);
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stPos, edPos, _t, NikuEase.EASING.QuadIn ) );
			},
			0.1f )
		);

		SoundManagerUI.Instance.PlaySE( SeId.SE_25, 1.00f );
		yield return StartCoroutine( _sklInfo.rcvBall.SetCharaVibeTime( 1.0f, 0.2f ) );

		stPos = _sklInfo.atkBall.GetOffsetPos();
		edPos = Vector2.down * 1000f;
		float OldOffSetYPos = stPos.y;
		int FallDownCount = 1;
		int tmpPriority = 11;
		_sklInfo.rcvBall.SetPriority(500 + tmpPriority);

		// The attacker falls 1000 units below the screen, and the stack is gathered from the end
		// of hitChrList downward.
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stPos, edPos, _t ) );

				// FallDownCount counts the characters already carried. When the next one below is
				// reached by the lowest carried one, it snaps beneath at half their combined
				// sizeH, takes a lower priority and joins.
				if( FallDownCount < _sklInfo.hitChrList.Count )
				{
					//ひっかかるHitチャラ
					var chr = _sklInfo.hitChrList[_sklInfo.hitChrList.Count - FallDownCount];
					//引っ掛けられてるチャラ
					var battlechr = _sklInfo.hitChrList[_sklInfo.hitChrList.Count - FallDownCount - 1];

					float chrposy = battlechr.chrBall.GetOffsetPos().y + battlechr.sizeH;
					if( chrposy >= chr.chrBall.GetOffsetPos().y )
					{
						battlechr.chrBall.SetOffsetPos( chr.chrBall.GetOffsetPos() + Vector2.down * ((chr.sizeH+battlechr.sizeH)*0.5f) );
						tmpPriority --;
						battlechr.chrBall.SetPriority(500 + tmpPriority);
						FallDownCount ++;
					}
				}

				float diff = OldOffSetYPos - _sklInfo.atkBall.GetOffsetPos().y;

				// Every carried character moves down by exactly the attacker's drop this frame.
				// For example, with three in the list and FallDownCount 2, indices 2 and 1 move.
				for( int i = _sklInfo.hitChrList.Count - 1; i >= _sklInfo.hitChrList.Count - FallDownCount; i-- )
				{
					ChrBall btChr = _sklInfo.hitChrList[i].chrBall;
					Vector2 chrpos = btChr.GetOffsetPos() - ( Vector2.up * diff );

					btChr.SetOffsetPos( chrpos );
				}
				OldOffSetYPos = _sklInfo.atkBall.GetOffsetPos().y;

			},
			0.5f )
		);
	}

	/// <summary>
	/// リング類を画面外に落とす
	/// </summary>
	private IEnumerator GodKinnikuDriverFallDownRing( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		var stRingPos = _sklInfo.angelRingEffect.localPosition;
		var edRingPos = NIKU.RING_CENTER_POS3 + Vector3.down * 1000f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.angelRingEffect.localPosition = NikuEase.Lerp( stRingPos, edRingPos, _t, NikuEase.EASING.QuadIn );
			},
			0.3f )
		);
		_sklInfo.BGEffect.SetActive( false );

		// The pile hits the ground below the screen: every caught character takes its damage at once.
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1.00f );
		// Damage is calculated per character. Each value adds to totalDamage, which is later
		// handed to spMobAnaStart.
		G_BoundEffect.SetBoundEx( 40.0, 0.5f, false, 15, false );
		foreach( var hitChrStatus in _sklInfo.hitChrList )
		{
			int skillDamage = (int)GetSkillDmage( hitChrStatus.chrid );
			int damage = (int)ACTUAL_SP_UpdateDamageWithAddStatus( hitChrStatus.chrid, _sklInfo.atkId, skillDamage, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
			_sklInfo.totalDamage += damage;
			SetHitDmagePos( hitChrStatus.chrid, _sklInfo.atkId, damage, false, false, true );
		}
		yield return this.WaitForFixedSeconds( 0.3f );
	}

	/// <summary>
	/// 天使輪を戻る
	/// </summary>
	private IEnumerator GodKinnikuDriverSetAngelRing( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Sorting is turned back on before the caught characters return to normal scale, rotation
		// and shadow.
		SortFlag = true;

		// The caught characters come back down into the ring upright, and the small ring closes over them.
		foreach( var hitChrStatus in _sklInfo.hitChrList )
		{
			hitChrStatus.chrBall.SetNonScaleOffset( Vector3.one );
			hitChrStatus.chrBall.SetOffsetRotZ( 0.0f, false );
			hitChrStatus.chrBall.SetShadowON();
		}
		var stRingPos = NIKU.RING_CENTER_POS3 + Vector3.up * 1000f;
		var edRingPos = NIKU.RING_CENTER_POS3;
		_sklInfo.angelRingEffect.localScale = GodKinnikuDriverConst.AngelRingMinScale;
		Vector2 stOffsetPos = Vector2.up * 1000f;
		// Over 0.3 s the characters drop from 1000 above back to zero offset, and the small ring
		// falls onto the ring centre.
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				foreach( var hitChrStatus in _sklInfo.hitChrList )
				{
					hitChrStatus.chrBall.SetOffsetPos( NikuEase.Lerp( stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn ) );
				}
				_sklInfo.angelRingEffect.localPosition = NikuEase.Lerp( stRingPos, edRingPos, _t, NikuEase.EASING.QuadIn );
			},
			0.3f )
		);
		SoundManagerUI.Instance.PlaySE( SeId.SE_25, 1.00f );
		_sklInfo.angelRingEffect.SetActive( false );

		if( RingCashManager.GetBossSlot() != -1 )
		{
			G_IngameUIManager.ShowBossHpBar();
		}
	}

	/// <summary>
	/// 元の位置へ戻る
	/// </summary>
	private IEnumerator GodKinnikuDriverReturnJump( GodKinnikuDriverInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.charaEffect.SetActive( false );
		// The attacker is moved back to its starting position off screen before being shown again,
		// so it drops in from 1000 above.
		_sklInfo.atkStatus.setNowPos( _sklInfo.atkInitialPos );
		_sklInfo.atkBall.SetCharaDispON();
		Vector2 stOffsetPos = Vector2.up * 1000f;
		yield return StartCoroutine( Fade.FloatFade( ( _t ) =>
			{
				_sklInfo.atkBall.SetOffsetPos( NikuEase.Lerp( stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn ) );
			},
			0.3f )
		);
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_sklInfo.atkBall.SetWaitJump();
		// The coroutine ends only once the attacker's ball reports ready after its wait jump.
		yield return StartCoroutine( _sklInfo.atkBall.WaitForConfReady() );
	}

	/// <summary>
	/// ガーリック・コロンの覚醒スキル
	/// </summary>
	public void PhaseGarlicCologneStart()
	{
		GarlicCologneStart();
	}

	/// <summary>
	/// ガーリック・コロンのターゲット矢印更新
	/// </summary>
	public void GarlicCologneSkillArrow( bool _firstFlag )
	{
		_UpdateTagergetArrow( _firstFlag );
	}

	private void GarlicCologneStart()
	{
		// When no skill user is set, the character whose phase it is becomes the user.
		if( G_SklUseID == -1 )
		{
			G_SklUseID = G_Ring.G_PhaseID;
		}

		var spinfo = new GarlicCologneInfo( G_SklUseID, G_SklHitID );

		spinfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		spinfo.atkBall.SetOffsetRotZ( 0.0f, false );

		// StartCoroutine runs GarlicCologneMain only up to its first fixed-update wait, so
		// SKLEXECWAIT is set before setup, and the main coroutine replaces it with TURNEND.
		StartCoroutine( GarlicCologneMain( spinfo ) );

		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
	}

	private IEnumerator GarlicCologneMain( GarlicCologneInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		if( !GarlicCologneSetup( _spInfo ) )
		{
			GarlicCologneAssetDestroy( _spInfo );
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}

		// ガーリック・コロンのガーリック演出
		yield return StartCoroutine( GarlicCologneGarlicAction( _spInfo ) );

		// ガーリック・コロンが敵に向かってジャンプする
		yield return StartCoroutine( GarlicCologneJumpToTarget( _spInfo ) );

		// ガーリック・コロンがランダム移動する
		yield return StartCoroutine( GarlicCologneJumpRandom( _spInfo ) );

		// ガーリック・コロンがガスを放出する暗転前移動
		yield return StartCoroutine( GarlicCologneGassStandbyJump( _spInfo ) );

		// カットインを所定の場所まで等倍のスピードで流す
		yield return StartCoroutine( StartToEndCutinCo( null/*Billing*/, null/*vs*/, null ) );

		// ガーリック・コロンがガスを放出するガス放出
		yield return StartCoroutine( GarlicCologneGassRelease( _spInfo ) );

		// Squirm and return jump run in parallel, and damage waits until both have finished.
		var coList = new List<Coroutine>();

		// 敵がもがく
		coList.Add( StartCoroutine( GarlicCologneSquirm( _spInfo ) ) );

		// ガーリック・コロンが元の位置に戻る
		coList.Add( StartCoroutine( GarlicCologneReturnJump( _spInfo ) ) );

		// 終了まで待つ
		yield return this.WaitForCoroutineGroup( coList );

		// ダメージ
		GarlicCologneDamageAction( _spInfo );

		yield return StartCoroutine( spMobAnaStart( _spInfo.totalDamage ) );

		GarlicCologneExit( _spInfo );

		SetPhaseSts( PHASE_STS.TURNEND );
	}
	/// <summary>
	/// ガーリックコローンSP技 SETUP
	/// </summary>
	private bool GarlicCologneSetup( GarlicCologneInfo _spInfo )
	{
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true );

		// スキル専用エフェクト生成
		_spInfo.GassEffect = new SpSkillEffect<Combo_6601>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main, null );
		// A missing Combo_6601 component makes setup fail, and the main coroutine then destroys
		// the assets and ends the turn.
		if( !_spInfo.GassEffect.script )
		{
			return false;
		}

		_spInfo.GassEffect.script.SetScale( MIXER_SCA_UP_MOVE );

		_spInfo.SmellEffect = new SpSkillEffect<GameObject>( _spInfo.atkBall.G_BallHeadTrn.gameObject, SpSkillEffectPrefabType.Other, "Smell" );
		_spInfo.GarlicEffect = new SpSkillEffect<GameObject>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Garlic" );

		// The predicate also collects ids as a side effect, so TargetCharaIds holds the attacker
		// first and then every target.
		var ids = new List<int>() { _spInfo.atkId };
		_spInfo.TargetCharaList = G_Ring.ChrList.FindAll( ( aChrStatus ) =>
			{
				if( aChrStatus.isTargetChr() )
					ids.Add( aChrStatus.chrid );

				return aChrStatus.isTargetChr();
			}
		);
		_spInfo.TargetCharaIds = ids.ToArray();

		_DispSpChrEffectDefault( false );
		GarlicCologneAllEffectsOnOff( false, _spInfo.TargetCharaIds );

		// スキルダメージを保持
		_spInfo.skillDamage = ( int )GetSkillDmage( _spInfo.rcvId );

		return true;
	}

	private void GarlicCologneAllEffectsOnOff( bool _b, params int[] _ids )
	{
		foreach( var chrid in _ids )
		{
			var chrstatus = G_Ring.ChrList[chrid];
			var chrball = G_ChrBall[chrid];

			// Unlike the GodKinnikuDriver version, the weak state is passed straight through with
			// SetWeakStatus rather than switched by separate on and off calls.
			chrball._DispBossFire( _b );
			chrball.SetWeakStatus( _b );
			if( _b )
			{
				chrstatus.ShowLifeGaugeIfMyClientEnemy();
				chrball.ChgChrIdleON();
				chrball.BackFireReStart();
			}
			else
			{
				chrstatus.HideLifeGaugeIfMyClientEnemy();
				chrball.ChgChrIdleOFF();
				chrball.BackFireStop();
			}
		}
	}
}
