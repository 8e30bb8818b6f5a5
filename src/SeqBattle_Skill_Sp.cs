/*
 * Runs three special-skill sequences as Unity coroutines on the battle controller, using the
 * shared battle state (G_SklUseID, G_SklHitID, G_Ring.ChrList, G_ChrBall). Each sequence builds a
 * per-use info object and runs a setup step. It then chains its animation stages with yield return
 * StartCoroutine, so each stage starts from the positions the previous one left behind, and ends
 * by setting the phase to TURNEND. Hurricane Cross Drop tosses one target through several
 * multi-hit passes and a final slam. Fight Settlement applies a status to every eligible character
 * after a head-tilt animation. Dinosaur Back Breaker runs a chain of background-swap stages before
 * its damage is resolved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	#region [--- SP：大ダメージ技様式Ａ 「ハリケーンクロスドロップ」 ---]
	/// <summary>
	/// Waits one fixed update, then runs the stages strictly in order. AttackV reads
	/// atkStatus.nowpos where AttackH left the attacker, so the stages cannot be reordered or run
	/// in parallel.
	/// </summary>
	IEnumerator HurricaneCrossDropMain()
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Attacker G_SklUseID and receiver G_SklHitID; every stage shares this object, including
		// the loopStopF flag that stops the spin and the totalDamage result.
		HurricaneCrossDropInfo sklInfo = new HurricaneCrossDropInfo( G_SklUseID, G_SklHitID );

		// Must run before ThrowUP, because hitWeak, hitDamage and crossObject are filled here and
		// read by the damage calls and by AttackDrop.
		HurricaneCrossDropSetup( sklInfo );
		yield return StartCoroutine( HurricaneCrossDropThrowUP( sklInfo ) );
		yield return StartCoroutine( HurricaneCrossDropAttackH( sklInfo ) );
		yield return StartCoroutine( HurricaneCrossDropAttackV( sklInfo ) );
		yield return StartCoroutine( HurricaneCrossDropAttackDrop( sklInfo ) );

		yield return this.WaitForFixedSeconds( 1f );

		// Return is started but not awaited, so the attacker's recovery overlaps the result
		// animation, which needs the totalDamage set in AttackDrop; yielding tmpStatus afterwards
		// keeps Exit from running while Return may still be moving the attacker.
		Coroutine tmpStatus = StartCoroutine( HurricaneCrossDropReturn( sklInfo ) );
		yield return StartCoroutine( spMobAnaStart( sklInfo.totalDamage ) );
		yield return tmpStatus;

		HurricaneCrossDropExit( sklInfo );

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	private void HurricaneCrossDropSetup( HurricaneCrossDropInfo _sklInfo )
	{
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, false );

		// hitWeak is computed once and passed to every hit effect, and hitDamage is the base value
		// reused by each intermediate and final hit.
		_sklInfo.hitWeak = ChkHitWeak( _sklInfo.rcvId, _sklInfo.atkId, -1, true, false, false );
		_sklInfo.hitDamage = GetSkillDamageWeakCheck( _sklInfo.rcvId, _sklInfo.hitWeak );

		// 発動キャラと被弾キャラの演出切り替え
		HurricaneCrossDropAuraChange( false, _sklInfo.atkId, _sklInfo.rcvId );

		// CROSSオブジェクト生成
		_sklInfo.crossObject = new SpSkillEffect<HurricaneCrossDropEffect>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main, null, null, null );
		// Ring center raised by AttackHeight is the same offset the receiver reaches at the end of
		// AttackV, so the cross sits on the receiver when it is shown.
		_sklInfo.crossObject.localPosition = NIKU.RING_CENTER_POS3 + ( Vector3 )HurricaneCrossDropConst.AttackHeight;
		float tmpScale = _sklInfo.rcvStatus.chrScale;
		// Scaled in x and y by the receiver's chrScale, with z left at 1.
		_sklInfo.crossObject.localScale = new Vector3( tmpScale, tmpScale, 1f );
	}

	private void HurricaneCrossDropExit( HurricaneCrossDropInfo _sklInfo )
	{
		// CROSSオブジェクト削除
		if( _sklInfo.crossObject != null )
		{
			// Nulling the reference makes a repeated Exit skip the destroy.
			_sklInfo.crossObject.Destroy();
			_sklInfo.crossObject = null;
		}

		// 発動キャラの演出を戻す
		HurricaneCrossDropAuraChange( true, _sklInfo.atkId );

		// 被弾キャラ情報を戻す
		if( isChrAlive( _sklInfo.rcvId ) == true )
		{
			// Only done while the receiver is alive: this clears the 180 degree rotation Loop
			// leaves on it and resets its pose and aura.
			_sklInfo.rcvBall.SetOffsetRotZ( 0f, false );
			_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );

			HurricaneCrossDropAuraChange( true, _sklInfo.rcvId );
		}
	}


	/// <summary>
	/// With _b false, it hides the enemy life gauge, stops idle animation and back fire for each
	/// given id; with _b true it restores them. Setup passes both ids together, while Exit passes
	/// them separately so the receiver is restored only if alive.
	/// </summary>
	private void HurricaneCrossDropAuraChange( bool _b, params int[] _ids )
	{
		foreach( int _chrId in _ids )
		{
			ChrStatus _checkStatus = G_Ring.ChrList[ _chrId ];
			ChrBall _chrball = G_ChrBall[ _chrId ];

			_DispSpChrEffectJump( _b, _chrId );

			if( _b )
			{
				_checkStatus.ShowLifeGaugeIfMyClientEnemy();
				_chrball.ChgChrIdleON();
				_chrball.BackFireReStart();
			}
			else
			{
				_checkStatus.HideLifeGaugeIfMyClientEnemy();
				_chrball.ChgChrIdleOFF();
				_chrball.BackFireStop();
			}

			_chrball._DispBossFire( _b );
		}
	}

	/// <summary>
	/// After 0.7s the attacker shakes sideways for 0.1s. The first hit then lands and the spin loop
	/// starts. The receiver rises to JumpHeight over 0.4s while the attacker, after 0.06s, slides
	/// to its side attack point over 0.3s. The jump (0.4s) outlasts the slide (0.06 + 0.3 = 0.36s),
	/// so the group wait ends when the receiver peaks.
	/// </summary>
	private IEnumerator HurricaneCrossDropThrowUP( HurricaneCrossDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return this.WaitForFixedSeconds( 0.7f );
		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		// The shake direction is negated when the attacker stands on the left.
		float tmpWidth = _sklInfo.isLeftStand ? -_sklInfo.atkWidth : _sklInfo.atkWidth;

		// 横に揺らす
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector3 tmpAngle = Vector3.right * NikuMath.LerpWave( 0f, tmpWidth, _t, NikuMath.EASINGWAVE.SinWave );
			_sklInfo.atkStatus.setNowPos( startPos + tmpAngle, false );
		}, 0.1f ) );

		// 被弾キャラを上に投げ始める
		HurricaneCrossDropDamageOther( _sklInfo, 2 );
		// Not awaited: the spin runs alongside every later stage until AttackDrop sets loopStopF.
		StartCoroutine( HurricaneCrossDropLoop( _sklInfo ) );
		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

		// 取得
		List<Coroutine> coList = new List<Coroutine>();

		// 被弾キャラをジャンプさせる
		StartCoroutine( _sklInfo.rcvBall.ShadowScaleOut( 0.4f, 0f, 0f, 0f, Easing.Linear ) );
		// Only tweens added to coList are waited on; the shadow fade beside it has the same 0.4s
		// length.
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector2 tmpPos = NikuEase.Lerp( Vector2.zero, HurricaneCrossDropConst.JumpHeight, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpPos );
		}, 0.4f ) ) );

		// 少し待つ
		yield return this.WaitForFixedSeconds( 0.06f );

		// 攻め側を横に移動させる
		Vector3 endPos = _sklInfo.isLeftStand ? _sklInfo.attackPosLT : _sklInfo.attackPosRT;
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.QuadOut ), false );
		}, 0.3f ) ) );

		// 待機
		yield return this.WaitForCoroutineGroup( coList );
	}

	/// <summary>
	/// The attacker is turned ±90 degrees and dashes from its side point to the center in 0.175s.
	/// Meanwhile the receiver is placed at the center and falls from JumpHeight to the ground in
	/// the same 0.175s, so both meet there. A 3-hit strike follows, then the attacker carries on to
	/// the opposite side while the receiver is relaunched to JumpHeight.
	/// </summary>
	private IEnumerator HurricaneCrossDropAttackH( HurricaneCrossDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// アタッカーをぶん回す
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );
		// Rotation sign follows the side the attacker stands on: +90 from the left, -90 from the
		// right.
		_sklInfo.atkBall.SetOffsetRotZ( _sklInfo.isLeftStand ? 90f : -90f, false );

		// 少しだけ待つ
		yield return this.WaitForFixedSeconds( 0.2f );

		// 取得
		List<Coroutine> coList = new List<Coroutine>();

		// アタッカーを画面の横を突っ切って移動させる
		Vector3 startPos = _sklInfo.isLeftStand ? _sklInfo.attackPosLT : _sklInfo.attackPosRT;
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, _sklInfo.attackPosCT, _t, NikuEase.EASING.Linear ), false );
		}, 0.175f ) ) );

		// 被弾キャラを中央に配置
		_sklInfo.rcvStatus.setNowPos( _sklInfo.attackPosCT , false );
		// Shadow fade-in matches the 0.175s fall.
		StartCoroutine( _sklInfo.rcvBall.ShadowScaleIn( 0.175f, 0f, 0f, 0f, Easing.Linear ) );

		// 被弾キャラを戻す
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector2 tmpPos = NikuEase.Lerp( HurricaneCrossDropConst.JumpHeight, Vector2.zero, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpPos );
		}, 0.175f ) ) );

		// 待機
		yield return this.WaitForCoroutineGroup( coList );
		// Applied only after both tweens finish, so the hit lands when attacker and receiver meet
		// at the center.
		HurricaneCrossDropDamageOther( _sklInfo, 3 );

		// アタッカーを反対側へ移動させる
		_sklInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );
		// The list is reused for the second pair of tweens.
		coList.Clear();
		// Ends on the side opposite to the start: right when isLeftStand, left otherwise.
		Vector3 endPos = _sklInfo.isLeftStand ? _sklInfo.attackPosRT : _sklInfo.attackPosLT;
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( _sklInfo.attackPosCT, endPos, _t, NikuEase.EASING.Linear ), false );
		}, 0.175f ) ) );

		// 被弾キャラを飛ばす
		StartCoroutine( _sklInfo.rcvBall.ShadowScaleOut( 0.175f, 0f, 0f, 0f, Easing.Linear ) );
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector2 tmpPos = NikuEase.Lerp( Vector2.zero, HurricaneCrossDropConst.JumpHeight, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpPos );
		}, 0.175f ) ) );

		// 待機
		yield return this.WaitForCoroutineGroup( coList );

		// 少し待機
		yield return this.WaitForFixedSeconds( 0.2f );

	}

	/// <summary>
	/// Starting from wherever AttackH left it, the attacker flies to attackPosUP in 0.15s, then
	/// both come back to center and ground over 0.2s for a 3-hit strike. After that the attacker
	/// drops to attackPosDW while the receiver rises to AttackHeight, where the cross will appear.
	/// </summary>
	private IEnumerator HurricaneCrossDropAttackV( HurricaneCrossDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _sklInfo.atkStatus.nowpos;

		// Rotation is taken from the angle between the start point and attackPosUP, plus 90; it is
		// reset to 0 once the flight ends.
		_sklInfo.atkBall.SetOffsetRotZ( ( float )NikuMath.GetPoint2Ang( ( Vector2 )startPos, ( Vector2 )_sklInfo.attackPosUP ) + 90f, false );
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, _sklInfo.attackPosUP, _t, NikuEase.EASING.Linear ), false );
		}, 0.15f ) );
		_sklInfo.atkBall.SetOffsetRotZ( 0f, false );

		// 少し待機
		yield return this.WaitForFixedSeconds( 0.2f );

		// 取得
		List<Coroutine> coList = new List<Coroutine>();

		// アタッカーを中央に戻す
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( _sklInfo.attackPosUP, _sklInfo.attackPosCT, _t, NikuEase.EASING.Linear ), false );
		}, 0.2f ) ) );

		// 被弾キャラを戻す
		StartCoroutine( _sklInfo.rcvBall.ShadowScaleIn( 0.2f, 0f, 0f, 0f, Easing.Linear ) );
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector2 tmpPos = NikuEase.Lerp( HurricaneCrossDropConst.JumpHeight, Vector2.zero, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpPos );
		}, 0.2f ) ) );

		// 待機
		yield return this.WaitForCoroutineGroup( coList );
		// Second 3-hit strike, applied after both tweens land at the center.
		HurricaneCrossDropDamageOther( _sklInfo, 3 );

		// 取得
		coList.Clear();

		// アタッカーを下に落とす
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( _sklInfo.attackPosCT, _sklInfo.attackPosDW, _t, NikuEase.EASING.Linear ), false );
		}, 0.2f ) ) );

		// 被弾キャラを攻撃位置の高さへ移動
		coList.Add( StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			// The rise takes 0.2 * 2 / 3, about 0.133s, so the receiver reaches AttackHeight
			// before the attacker's 0.2s drop ends; the group wait lasts the longer 0.2s.
			Vector2 tmpPos = NikuEase.Lerp( Vector2.zero, HurricaneCrossDropConst.AttackHeight, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpPos );
		}, 0.2f * 2f / 3f ) ) );

		// 待機
		yield return this.WaitForCoroutineGroup( coList );

		// 少し待機
		yield return this.WaitForFixedSeconds( 0.2f );

	}

	/// <summary>
	/// The attacker goes idle, then swings from attackPosDW to the center over 0.3s, rising to
	/// atkHeight and turning 0 to 180 degrees so it ends upside down above the receiver. The spin
	/// then stops, the cut-in plays, and the cross is shown and held 1.5s. Both characters and the
	/// cross then fall to the ground together over 0.15s before the final hit.
	/// </summary>
	private IEnumerator HurricaneCrossDropAttackDrop( HurricaneCrossDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 待機状態に戻す
		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_sklInfo.atkBall.ChgChrIdleOFF();
		_sklInfo.atkBall.SetOffsetRotZ( 0f, false );

		// 少し待機
		yield return this.WaitForFixedSeconds( 0.7f );

		// 取得
		float atkHeight = HurricaneCrossDropConst.AttackHeight.y + _sklInfo.atkWidth;

		// ぶん回し
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( _sklInfo.attackPosDW, _sklInfo.attackPosCT, _t, NikuEase.EASING.Linear ), false );

			float tmpPosY = NikuEase.Lerp( 0f, atkHeight, _t, NikuEase.EASING.Linear );
			// Adds a wave term with amplitude 150 on top of the linear climb to give the swing an
			// arc.
			tmpPosY += NikuMath.LerpWave( 0f, 150f, _t, NikuMath.EASINGWAVE.QuadWave );
			_sklInfo.atkBall.SetOffsetPos( Vector2.up * tmpPosY );
			_sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( 0f, 180f, _t, NikuEase.EASING.QuadIn ), false );
		}, 0.3f ) );
		// Loop reads this flag on its next fixed update, leaves its while loop and sets the
		// receiver to 180 degrees, matching the attacker's upside-down pose.
		_sklInfo.loopStopF = true;

		// カットイン再生
		yield return StartCoroutine( StartToEndCutinCo(null, null, null));

		// CROSSオーラを表示
		SoundManagerUI.Instance.PlaySE( SeId.SE_159, 1f );
		// Activated before Show runs on its script.
		_sklInfo.crossObject.SetActive( true );
		yield return StartCoroutine( _sklInfo.crossObject.script.Show() );

		// 溜め時間
		yield return this.WaitForFixedSeconds( 1.5f );

		// 吹き飛ばし取得
		Vector2 atkOffset = Vector2.up * _sklInfo.atkWidth;

		// 揺らして飛ばす
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			Vector2 tmpOffset = NikuEase.Lerp( HurricaneCrossDropConst.AttackHeight, Vector2.zero, _t, NikuEase.EASING.Linear );
			_sklInfo.rcvBall.SetOffsetPos( tmpOffset );
			// The attacker keeps a fixed atkWidth above the receiver for the whole fall.
			_sklInfo.atkBall.SetOffsetPos( tmpOffset + atkOffset );
			// The cross follows the receiver's offset down to the ring center.
			_sklInfo.crossObject.localPosition = NIKU.RING_CENTER_POS3 + ( Vector3 )tmpOffset;
		}, 0.15f ) );

		// Final damage is applied only after the fall has finished.
		HurricaneCrossDropDamageLast( _sklInfo );

		// Not awaited; Main's 1s wait that follows covers the hide.
		StartCoroutine( _sklInfo.crossObject.script.Hide() );
	}

	/// <summary>
	/// Moves the attacker away from its landing point by standLen on each axis, toward the center
	/// side of zero. For example, with sizeH values 60 and 40, standLen is 100, and a start of
	/// (120, -30) ends at (20, 70). A start coordinate of exactly 0 moves in the positive
	/// direction.
	/// </summary>
	private IEnumerator HurricaneCrossDropReturn( HurricaneCrossDropInfo _sklInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		_sklInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );

		Vector3 startPos = _sklInfo.atkStatus.nowpos;
		float standLen = _sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH;
		Vector3 endPos = new Vector3(
			( startPos.x > 0f ) ? -standLen : standLen,
			( startPos.y > 0f ) ? -standLen : standLen,
			0
		) + startPos;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_sklInfo.atkStatus.setNowPos( NikuEase.Lerp( startPos, endPos, _t, NikuEase.EASING.Linear ), false );
			// Rotation runs from -180, the same pose as the 180 left by AttackDrop, back to 0.
			_sklInfo.atkBall.SetOffsetRotZ( NikuEase.Lerp( -180f, 0f, _t, NikuEase.EASING.Linear ), false );

			float tmpPosY = NikuEase.Lerp( _sklInfo.atkWidth, 0f, _t, NikuEase.EASING.Linear );
			// Offset falls from atkWidth to 0, with a wave term of amplitude 200 giving the hop.
			tmpPosY += NikuMath.LerpWave( 0f, 200f, _t, NikuMath.EASINGWAVE.QuadWave );
			_sklInfo.atkBall.SetOffsetPos( Vector2.up * tmpPosY );
		}, 0.3f ) );

	}

	/// <summary>
	/// On every fixed update it applies tmpAngle and then adds 32 degrees (-32 when isLeftStand),
	/// so the first frame sets 0. The angle accumulates without wrapping until loopStopF becomes
	/// true.
	/// </summary>
	private IEnumerator HurricaneCrossDropLoop( HurricaneCrossDropInfo _sklInfo )
	{
		float tmpAngle = 0f;
		float addAngle = _sklInfo.isLeftStand ? -32f : 32f;
		while( _sklInfo.loopStopF == false )
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			_sklInfo.rcvBall.SetOffsetRotZ( tmpAngle, false );
			tmpAngle += addAngle;
		}
		_sklInfo.rcvBall.SetOffsetRotZ( 180f, false );
	}

	/// <summary>
	/// Intermediate hit: plays a sound, applies a short bound shake (30, 0.06s), spawns a hit
	/// effect at the receiver, then updates damage with the given hit count (2, then 3, then 3) and
	/// shows the number.
	/// </summary>
	private void HurricaneCrossDropDamageOther( HurricaneCrossDropInfo _sklInfo, int _hitcnt )
	{
		SoundManagerUI.Instance.PlaySE( SeId.SE_29, 1f );
		G_BoundEffect.SetBoundEx( 30d, 0.06f, false, 15, false );

		_SetSkillHitEffect( _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1, 1 );

		int tmpDamage = ( int )BKUP_SP_UpdateDmage( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _hitcnt, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, tmpDamage, true );
	}

	private void HurricaneCrossDropDamageLast( HurricaneCrossDropInfo _sklInfo )
	{
		// Final hit: uses a stronger and longer bound shake (50, 0.2s) than the intermediate hits,
		// and adds a crack gimmick and an onomatopoeia at the receiver.
		SoundManagerUI.Instance.PlaySE( SeId.SE_28, 1f );
		G_BoundEffect.SetBoundEx( 50d, 0.2f, false, 15, false );

		_SetSkillHitEffect( _sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus, 1, 1 );
		GimicManager.Instance.SetGimicPrefab( _sklInfo.rcvStatus.nowpos.x, _sklInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5 );
		_StartSkillOnomatopoeia( _sklInfo.rcvId, 30f, 50f );

		// The receiver's skill damage is read before the final update, so the popup shows only the
		// difference: if it was 300 and the update returns 1000, the popup shows 700. totalDamage
		// is also passed to spMobAnaStart.
		int tmpDmage = _sklInfo.rcvStatus.getSklDmage();
		_sklInfo.totalDamage = ( int )ACTUAL_SP_UpdateDamageWithAddStatus( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, 12, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( _sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDmage, false );
	}
	#endregion

	#region [--- SP：全体状態異常技 「ファイトセトルメント」 ---]
	/// <summary>
	/// Public entry point that only forwards to Execute.
	/// </summary>
	public void FightSettlementStart()
	{
		FightSettlementExecute();
	}

	/// <summary>
	/// Built from the user id alone. Setup runs synchronously, so the phase is already SKLEXECWAIT
	/// before the coroutine's first frame.
	/// </summary>
	private void FightSettlementExecute()
	{
		FightSettlementInfo sklInfo = new FightSettlementInfo( G_SklUseID );

		FightSettlementSetup( sklInfo );
		StartCoroutine( FightSettlementMain( sklInfo ) );
	}

	/// <summary>
	/// Stages are chained, so the cut-in plays only after the attacker reaches the ring center.
	/// </summary>
	private IEnumerator FightSettlementMain( FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		yield return StartCoroutine( FightSettlementRingCenterMove( _spInfo ) );
		yield return StartCoroutine( StartToEndCutinCo(null, null, null));
		yield return StartCoroutine( FightSettlementAction( _spInfo ) );
		yield return StartCoroutine( FightSettlementDirection( _spInfo ) );
		yield return StartCoroutine( FightSettlementExit( _spInfo ) );

		// スキル終了
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	private void FightSettlementSetup( FightSettlementInfo _spInfo )
	{
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODEALL, false );

		// The wave effect is attached to the attacker's BallWidget and later moved to the
		// attacker's position in Action.
		_spInfo.effectObject = ParticleEffect.Instance.SetEffect( Vector2.zero, _spInfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1 );
		_spInfo.effectScript = _spInfo.effectObject.GetComponent<SingDemolitionWaveEffect>();
		// Only the template object is kept here. Incline clones it per target, and Exit destroys
		// the template and every clone.
		_spInfo.BaseHatenaObject = new SpSkillEffect<GameObject>( this.gameObject, SpSkillEffectPrefabType.Other, "Hatena" ).obj;

		// キャラ情報を戻す（ガードなどを解除）
		_spInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		_spInfo.atkBall.SetOffsetRotZ( 0f, false );

		// 全てのキャラのエフェクトを一時的にOFFにする
		FightSettlementAllEffectsOnOff( false, _spInfo.atkId );

		// Holds the phase in SKLEXECWAIT until Main sets TURNEND.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
	}

	/// <summary>
	/// Switches the shared SP effects with _DispSpChrEffectDefault, but changes the life gauge and
	/// idle animation only for the given id.
	/// </summary>
	private void FightSettlementAllEffectsOnOff( bool _b, int _id )
	{
		ChrStatus _checkStatus = G_Ring.ChrList[ _id ];
		ChrBall _chrball = G_ChrBall[ _id ];

		_DispSpChrEffectDefault( _b );
		if( _b )
		{
			_checkStatus.ShowLifeGaugeIfMyClientEnemy();
			_chrball.ChgChrIdleON();
		}
		else
		{
			_checkStatus.HideLifeGaugeIfMyClientEnemy();
			_chrball.ChgChrIdleOFF();
		}
	}

	/// <summary>
	/// Moves from the current position to the ring center in 0.25s. Exit returns the attacker to
	/// atkInitialPos rather than to this start point.
	/// </summary>
	private IEnumerator FightSettlementRingCenterMove( FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		Vector3 startPos = _spInfo.atkStatus.nowpos;
		Vector3 endPos = NIKU.RING_CENTER_POS3;

		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NORVIRIX.Fade.Lerp( startPos, endPos, _t, Easing.QuadOut ), false );
		}, 0.25f ) );
	}

	/// <summary>
	/// The wave is placed at the attacker with radius 247.5 and animated. After 0.25s a looped
	/// sound plays for 1.5s. The animation is then stopped and given 1.25s to wind down, the object
	/// is destroyed, and a 0.7s pause follows. Without an effect script, the 1.25s wait is skipped.
	/// </summary>
	private IEnumerator FightSettlementAction( FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 擬音エフェクト発生
		_StartSkillOnomatopoeia( _spInfo.atkId, 30f, 50f );
		_spInfo.effectObject.transform.localPosition = _spInfo.atkStatus.nowpos;

		// 波エフェクトのアニメ開始
		if( _spInfo.effectScript != null )
		{
			_spInfo.effectScript.SetRadius( 247.5f );
			_spInfo.effectScript.AnimationStart();
		}

		// 待機
		yield return this.WaitForFixedSeconds( 0.25f );

		SoundManagerUI.Instance.PlayLoopSE( SeId.SE_133 );
		yield return this.WaitForFixedSeconds( 1.5f );
		SoundManagerUI.Instance.StopLoopSE();

		if( _spInfo.effectScript  != null )
		{
			// 波エフェクトのアニメ停止
			_spInfo.effectScript.AnimationStop();
			yield return this.WaitForFixedSeconds( 1.25f );
		}

		if( _spInfo.effectObject != null )
		{
			// The effect object is destroyed whether or not it had the wave script.
			Destroy( _spInfo.effectObject );
		}

		// 待機
		yield return this.WaitForFixedSeconds( 0.7f );
	}

	/// <summary>
	/// Checks ids 0 to 19, starts the tilt for every eligible character at once, and waits until
	/// all have finished.
	/// </summary>
	private IEnumerator FightSettlementDirection( FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		List<Coroutine> coList = new List<Coroutine>();

		for( int id = 0; id < 20; id++ )
		{
			ChrStatus _checkStatus = G_Ring.ChrList[ id ];
			ChrBall _chrball = G_ChrBall[ id ];
			ChrLife _chrlife = G_ChrLife[ id ];

			if( IsFightSettlementTarget( _checkStatus ) == false )
			{
				continue;
			}

			// 首を傾げる演出
			coList.Add( StartCoroutine( FightSettlementIncline( _chrball, _spInfo ) ) );
		}

		yield return this.WaitForCoroutineGroup( coList );
	}

	/// <summary>
	/// Destroys all clones and the template, then applies the status to every target. It then moves
	/// the attacker back to its initial position and re-enables effects.
	/// </summary>
	private IEnumerator FightSettlementExit( FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ?マークを消す
		foreach( GameObject aHatena in _spInfo.hatenaObjects )
		{
			if( aHatena != null ) Destroy( aHatena );
		}
		// Clearing the list drops the destroyed clones, so a repeated Exit does nothing more.
		_spInfo.hatenaObjects.Clear();
		if( _spInfo.BaseHatenaObject != null )
		{
			Destroy( _spInfo.BaseHatenaObject );
			_spInfo.BaseHatenaObject = null;
		}

		// 首を傾げた全員に状態異常を付与
		FightSettlementAddBadStatus();

		// リング中央から元の位置へ戻る
		Vector3 startPos = _spInfo.atkStatus.nowpos;
		// atkInitialPos is the position recorded in the info object, not the position before
		// RingCenterMove.
		Vector3 endPos = _spInfo.atkInitialPos;
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_spInfo.atkStatus.setNowPos( NORVIRIX.Fade.Lerp( startPos, endPos, _t, Easing.QuadOut ), false );
		}, 0.25f ) );

		// 全てのキャラのエフェクトを戻す
		FightSettlementAllEffectsOnOff( true, _spInfo.atkId );
	}

	/// <summary>
	/// Excludes the user, unused slots, characters that are not alive, dead, left or summoned, and
	/// invisible ones. Direction and AddBadStatus share this predicate, so the tilted characters
	/// and the status targets match while no state changes.
	/// </summary>
	private bool IsFightSettlementTarget( ChrStatus _checkStatus )
	{
		if( _checkStatus.getChrid() == G_SklUseID ) return false;
		if( _checkStatus.chkUseChara() == false ) return false;
		if( _checkStatus.chkAliveChara( false ) == false ) return false;
		if( _checkStatus.chkDeadChara( false ) ) return false;
		if( _checkStatus.chkLeaveChara() ) return false;
		if( _checkStatus.chkSummonsChara() ) return false;
		if( _checkStatus.IsInvisible ) return false;

		return true;
	}

	/// <summary>
	/// The head tilts 0 to 15 degrees over 0.2s. After a 0.2s hold, a question-mark clone is
	/// attached above the head and kept for 1.75s, then the head is straightened and idle resumes.
	/// </summary>
	private IEnumerator FightSettlementIncline( ChrBall _chrball, FightSettlementInfo _spInfo )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 表情アニメ停止
		_chrball.ChgChrIdleOFF();

		// 傾ける
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( ( _t ) =>
		{
			_chrball.SetHeadOnlyAngle( NikuEase.Lerp( 0f, 15f, _t, NikuEase.EASING.QuadOut ) );
		}, 0.2f ) );
		yield return this.WaitForFixedSeconds( 0.2f );

		// ?マーク
		if( _spInfo.firstSeFlag )
		{
			// firstSeFlag is shared by all parallel Incline runs, so only the first to get here
			// plays the sound.
			SoundManagerUI.Instance.PlaySE( SeId.SE_154, 1f );
			_spInfo.firstSeFlag = false;
		}

		// Cloned from the template; the clone is tracked so Exit can destroy it.
		GameObject aHatena = Instantiate( _spInfo.BaseHatenaObject );
		if( aHatena != null )
		{
			// Parented to the head's parent so it follows the ball, then reset and lifted 225
			// units.
			aHatena.transform.parent = _chrball.G_BallHeadTrn.parent;
			aHatena.transform.Identify();

			aHatena.transform.localPosition = Vector3.up * 225f;
			aHatena.transform.NormalizeChrBaseScale();

			aHatena.SetActive( true );

			_spInfo.hatenaObjects.Add( aHatena );
		}

		// 遅延
		yield return this.WaitForFixedSeconds( 1.75f );

		// まっすぐ戻す
		_chrball.ChgChrIdleON();
		_chrball.SetHeadOnlyAngle( 0f );
	}

	/// <summary>
	/// Calls UpdateDamageWithAddStatus with a zero damage value for each target id from 0 to 19.
	/// </summary>
	private void FightSettlementAddBadStatus()
	{
		for( int id = 0; id < 20; id++ )
		{
			ChrStatus _checkStatus = G_Ring.ChrList[ id ];

			if( !IsFightSettlementTarget( _checkStatus ) ) continue;

			UpdateDamageWithAddStatus( id, G_SklUseID, 0, false, 1, 0, 0, NIKU_ENUMS.BOSS_KO_TYPE.DOWN, NIKU_ENUMS.HIT_COUNT_TYPE.SIMPLE );
		}
	}
	#endregion

	#region [--- SP：「ダイナソーバックブレイカー」 ---]
	/// <summary>
	/// 野生の恐竜を召喚
	/// </summary>
	public void PhaseSP_DinosaurBackBreaker()
	{
		// The phase is set before the coroutine starts, so the wait state applies from this call
		// onward.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );
		StartCoroutine( _PhaseSP_DinosaurBackBreaker() );
	}

	/// <summary>
	/// Every stage is awaited in order. The damage update runs after the fall motion, and its
	/// totalDamage is passed to the result animation before cleanup.
	/// </summary>
	private IEnumerator _PhaseSP_DinosaurBackBreaker()
	{
		DinosaurBackBreakerInfo execInfo = new DinosaurBackBreakerInfo();
		execInfo.Initialize( G_SklUseID, G_SklHitID );

		// 被弾情報取得
		execInfo.isWeakHit = ChkHitWeak( G_SklHitID, G_SklUseID, -1, true, false, false );
		execInfo.skillDamage = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakHit );

		// 起き上がる前の設定
		_DinosaurBackBreaker_Preparation( execInfo );
		// リングアウトのポジションに移動
		yield return StartCoroutine( _DinosaurBackBreaker_ReadyPosition( execInfo ) );
		// リングアウト時放り投げ処理
		yield return StartCoroutine( _DinosaurBackBreaker_Throw( execInfo ) );
		// 画面端へジャンプして消える
		yield return CommonOffsetJumpOutOfScreen( execInfo.atkStatus );

		// テレビが切り替わる(ハウスからサバンナ)
		yield return StartCoroutine( DinosaurBackBreakerChangeBG( execInfo ) );
		// リングセンターにマンモスと恐竜飛んでくる
		yield return StartCoroutine( _DinosaurBackBreaker_ShowEffect( execInfo, false ) );
		// Short pause between the effect entry and the background push.
		yield return this.WaitForFixedSeconds( 0.2f );

		// 一気に背景が画面下に押し込まれる(恐竜とマンモスも)
		yield return StartCoroutine( DinosaurBackBreakerEnterBG( execInfo ) );
		// リングセンターにテレビが落ちてくるのを待つ
		yield return this.WaitForFixedSeconds( 0.2f );

		// カットイン入る
		yield return StartCoroutine( StartToEndCutinCo(null, null, null) );
		// カットイン終了～テレビが落ちてくる間の待機
		yield return this.WaitForFixedSeconds( 0.1f );

		// テレビが落ちてくる間の処理
		yield return StartCoroutine( DinosaurBackBreakerFalloutBG( execInfo ) );
		// もとの背景にもどる(サバンナからハウスへ)
		yield return StartCoroutine( DinosaurBackBreakerRevertBG( execInfo ) );
		// リングイン演出開始
		yield return StartCoroutine( DinosaurBackBreakerFallMotion( execInfo ) );


		// ダメージの寄せ集め
		execInfo.totalDamage += ( int )ACTUAL_SP_UpdateDamageWithAddStatus( execInfo.rcvId, execInfo.atkId, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		// The popup is called with an amount of 0 and extra flags, after the damage total has been
		// accumulated.
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0, false, false, true );

		// 行動終わりの処理
		yield return StartCoroutine( _DinosaurBackBreaker_Resolve( execInfo ) );
		// リザルトへ
		yield return StartCoroutine( spMobAnaStart( execInfo.totalDamage ) );

		// 後処理
		_DinosaurBackBreaker_Cleanup( execInfo );
		// Set only after cleanup, ending the turn.
		SetPhaseSts( PHASE_STS.TURNEND );

	}
	#endregion
}
