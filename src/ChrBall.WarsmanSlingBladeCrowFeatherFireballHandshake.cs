/*
 * Drives several scripted combo attacks of a battle character as chains of Unity coroutines: a
 * pipe-chair swing with its return, plus the Warsman, SlingBlade, CrowFeatherFireball and
 * Handshake combos. Each public SetCombo_ method builds a per-run info object from G_ObjIndex,
 * prepares the character's state, starts a main coroutine and sets the general combo-wait conf.
 * The main coroutine runs its phases strictly one after another, each phase yielding until its
 * Fade.FloatFade tween or timed wait finishes. Phases share the info object (positions, target id,
 * cursor, effects) and this ball's offset position and rotation, and targets are looked up in
 * RingStatus.Instance.ChrList by id, with -1 meaning no target.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using NORVIRIX;

// 弾に関わるクラス
 public partial class ChrBall : UIPartsBase
{
	// ピペスト---------------------------------------

	#region PipeChairStrike
	private IEnumerator _PipeChairStrike_SwingAttack( PipeChairStrikeInfo _execInfo, float _time, bool _isLeftSwing )
	{
		// Starts at 90 so the first frame's swept fan runs from the swing's start angle to the
		// first eased angle; afterwards it holds the previous frame's angle.
		float LastAngle = 90.0f;

		// For the whole tween, the character, its ball and the pipe chair are pinned to the
		// target's current position plus StandOffset, so a moving target is followed. Every other
		// character in the ring is tested against the area swept since the last frame. After the
		// swing, the designated target's hit record is cleared and it is hit unconditionally,
		// because the per-frame check always excludes it.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// Recomputed each frame rather than captured once, so the stand position
					// tracks the target while the chair swings.
					Vector3 TargetPos = _execInfo.TargetPos + _execInfo.StandOffset;

					// ポジション変更
					_execInfo.myStatus.setNowPos( TargetPos );
					// The status, the ball and the pipe-chair transform all get the same position
					// so the logic position and the visuals stay together.
					_execInfo.myBall.SetPos( TargetPos );
					// The chair's localPosition is set in the same space as the status position,
					// so its pivot sits on the character.
					_execInfo.PipeChairObject.localPosition = TargetPos;

					// 攻撃モーションで角度を回している。
					float nowAngle = 90.0f + ValtetecEase.Lerp( 0.0f , ( _isLeftSwing ) ? 180.0f : -180.0f, _t , ValtetecEase.EASING.Linear );
					// The angle is linear in _t from 90 to 270 for a left swing or to -90 for a
					// right swing; for example, a left swing at _t = 0.5 gives 90 + 90 = 180.
					_execInfo.PipeChairObject.localRotation = Quaternion.Euler( Vector3.forward * nowAngle );

					// すでにあったてた奴は除外する
					SeqBattle.Instance.RingStatus.ChrList.ForEach( (hitCheckStatus) =>
					{
						// A character outside the swept fan has its hit record against this
						// attacker cleared, so it can be hit again if a later frame's fan reaches
						// it; a character inside the fan goes to SeqBattle's pipe-chair hit
						// handler.
						bool isHitFlag = _PipeChairStrike_HitCheckOne( _execInfo , hitCheckStatus , LastAngle , nowAngle , _isLeftSwing );

						// This branch runs on every frame for every character, so the hit record
						// only survives while the character stays inside the sweep.
						if( !isHitFlag )
						{
							// HITしてねーよ？
							HitManager.clrHit( _execInfo.myChrId , hitCheckStatus.chrid );
						}
						else
						{
							// 当たり判定に引っかかってる。
							SeqBattle.Instance._PipeChairStrikeHit( _execInfo.myChrId , hitCheckStatus );
						}
					} );

					// 角度を更新しておこう
					LastAngle = nowAngle;

				} , _time )
			);
	
		// あたったことにしていくか
		HitManager.clrHit( _execInfo.myChrId , _execInfo.TargetId );

		// ターゲットになっているIDも、当たったことにしておこう
		SeqBattle.Instance._PipeChairStrikeHit(_execInfo.myChrId , _execInfo.targetStatus);

		// Control returns to the caller only after the swing tween and the guaranteed hit on the
		// designated target have both happened.
		yield break;
	}

	/// <summary>
	/// 判定をチェック
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <param name="_target"></param>
	/// <param name="_lastAngle"></param>
	/// <param name="_nowAngle"></param>
	/// <param name="_isLeftSwing"></param>
	/// <returns></returns>
	private bool _PipeChairStrike_HitCheckOne( PipeChairStrikeInfo _execInfo , ChrStatus _target , float _lastAngle , float _nowAngle , bool _isLeftSwing )
	{
		// The reach is the swing's HitLength plus the target's sizeH, so larger characters are
		// caught from further away. The fan lies between the previous and current angles in the
		// swing direction. The designated TargetId is always rejected here and is hit separately
		// once the swing ends.
		return ( ValtetecMath.ChkFanAreaHit( _target.nowpos2, _execInfo.myPos , _lastAngle , _nowAngle , _execInfo.HitLength + _target.sizeH , _isLeftSwing ) && _target.chrid != _execInfo.TargetId);// 当たり判定
	}

	/// <summary>
	/// Waits one fixed update, then slides the character from wherever it stands back to initialPos
	/// over 0.15 seconds.
	/// </summary>
	private IEnumerator _PipeChairStrike_Return( PipeChairStrikeInfo _execInfo )
	{
		// 少し休む
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// もとの位置まで戻る
		Vector3 startPos = _execInfo.myStatus.nowpos;
		// initialPos is captured in the info object when the combo starts, so the return does not
		// depend on where the swing left the character.
		Vector3 endPos = _execInfo.initialPos;

		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( startPos , endPos , _t , ValtetecEase.EASING.Linear ) );
				} , 0.15f )
			);

		yield break;
	}
	#endregion

	// ヘルプのコンボ------------------------------------------------------
	// Warsman 試作 -----------------------------------

	#region Warsman
	public void SetCombo_Warsman()
	{
		// The info object is built from this ball's G_ObjIndex and carries all per-run state
		// through the coroutine chain.
		var _execInfo = new WarsmanInfo( G_ObjIndex );

		// 必要なステートを廃止しておく
		ChgChrIdleOFF();

		// The coroutine's first step waits one fixed update, so the SetConf below always runs
		// before any combo phase does.
		StartCoroutine( StartCombo_Warsman( _execInfo ) );

		// Marks the character as waiting in a general combo while the coroutine chain plays out.
		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT , false );
	}

	/// <summary>
	/// Creates the claw effect, then jumps, places the claw and aims, flies the claw to the target,
	/// deals the damage and lands, each phase finishing before the next starts.
	/// </summary>
	private IEnumerator StartCombo_Warsman( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Created before any movement, so a failed effect aborts the combo before the character
		// leaves its spot.
		bool createEffectFlg = WarsmanCreateEffect( _execInfo );

		// エフェクトのクリエイトに失敗したなら、強制終了
		if( !createEffectFlg )
		{
			// On failure the combo still lasts 1.2 seconds before ending, then runs the same end
			// routine as a normal finish.
			yield return this.WaitForFixedSeconds( 1.2f );

			// EndCombo_Warsman destroys the effect wrapper even when its preparation failed.
			EndCombo_Warsman( _execInfo );

			// Stops here so none of the phases below touch a failed effect.
			yield break;
		}

		// ジャンプ
		yield return StartCoroutine( WarsmanAtkJump( _execInfo ) );

		// クロー設置
		yield return StartCoroutine( WarsmanSetBearClow( _execInfo ) );

		// クローを飛ばす
		yield return StartCoroutine( WarsmanTargetToBaerClow( _execInfo ) );

		// クローでタゲが当たる
		yield return StartCoroutine( WarsmanBearClowHitDamage( _execInfo ) );

		// 着地しよう
		yield return StartCoroutine( WarsmanAtkLanding( _execInfo ) );

		// Reached only after the landing phase, so the effect is destroyed after the damage has
		// been dealt.
		EndCombo_Warsman( _execInfo );

		yield break;
	}

	/// <summary>
	/// Returns false as soon as the wrapper reports that preparation failed; otherwise it scales
	/// the effect by chrScale on x and y, keeps z at 1, and returns true.
	/// </summary>
	private bool WarsmanCreateEffect( WarsmanInfo _execInfo )
	{
		// 必要なオブジェクトを、生成
		_execInfo.BearClowEffect = new ComboSkillEffect<GameObject>( ParticleEffect.Instance.gameObject , this , ComboSkillEffectPrefabType.Main , null );

		// 生成に失敗した
		if( !_execInfo.BearClowEffect.isPreparationOk ) return false;

		// 入力する
		_execInfo.BearClowEffect.localScale = new Vector3( _execInfo.myStatus.chrScale , _execInfo.myStatus.chrScale , 1f );

		// Success here only means the effect wrapper was prepared; the effect stays inactive until
		// WarsmanSetBearClow enables it.
		return true;
	}

	/// <summary>
	/// Crouches down by sizeH over 0.1 seconds, then rises back up by sizeH while the ball's offset
	/// eases up to a fixed height over 0.25 seconds. The high-priority status flag is set before
	/// any movement.
	/// </summary>
	private IEnumerator WarsmanAtkJump( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// フラグを設定する
		_execInfo.myStatus.setStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

		// タックル開始地点
		Vector3 stPos1 = _execInfo.myPos;
		// The crouch depth is the character's own sizeH, so bigger characters dip further.
		Vector3 edPos1 = stPos1 + Vector3.down * _execInfo.myStatus.sizeH;

		// QuadOut easing makes the dip fast at first and slow toward the bottom.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( stPos1 , edPos1 , _t , ValtetecEase.EASING.QuadOut ) );
				} , 0.1f ) );

		// ジャンプポジション
		Vector3 stPos2 = _execInfo.myPos;
		// Starts from the crouched position, so this rise only undoes the dip, and the visible
		// height comes from the offset.
		Vector3 edPos2 = stPos2 + Vector3.up * _execInfo.myStatus.sizeH;

		// ジャンプの空中の位置
		Vector2 offsetEdPos = Vector2.up * ( 700 + ( -260 - stPos2.y ) );

		// The body position and the ball offset share the same _t and easing, so they reach their
		// end values together.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// The body rises by sizeH while the offset below lifts the sprite much higher.
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( stPos2 , edPos2 , _t , ValtetecEase.EASING.QuadOut ) );

					// 上昇上限いかないといかない。
					SetOffsetPos( ValtetecEase.Lerp( Vector2.zero , offsetEdPos , _t , ValtetecEase.EASING.QuadOut ) );
				} , 0.25f ) );

		// The offset is left at its peak; WarsmanAtkLanding later eases it back to zero.
		yield break;
	}

	/// <summary>
	/// Shows the claw effect beside the airborne character, picks the homing target, moves the
	/// target cursor if one is free, then pauses 0.3 seconds.
	/// </summary>
	private IEnumerator WarsmanSetBearClow( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 自分の一の上にだす
		Vector3 myJumpPos = _execInfo.myPos + (Vector3)GetOffsetPos();

		// 予備動作、常に上右向きに弾を吐き出す
		_execInfo.BearClowEffect.localPosition = myJumpPos + new Vector3( _execInfo.myStatus.sizeH , -_execInfo.myStatus.sizeH , 0f );
		// The starting rotation is fixed at -90 degrees; WarsmanTargetToBaerClow later turns the
		// claw toward the target.
		_execInfo.BearClowEffect.localEulerAngles = Vector3.forward * (-90);

		// The effect first appears here, after its position and rotation have been set.
		_execInfo.BearClowEffect.SetActive( true );

		// 攻撃対象を探す
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		// ターゲットカーソル位置を設定する。
		if( ( _execInfo.TargetCursor = TargetAimManager.GetIdleObj(_execInfo.myChrId) ) != null )
		{
			// Runs only when TargetAimManager handed out an idle cursor; with no cursor the combo
			// goes on without aiming visuals.
			yield return StartCoroutine( WarsmanMoveTargetCusor( _execInfo ) );
		}

		// ちょっと休憩
		yield return this.WaitForFixedSeconds( 0.3f );

		yield break;
	}

	/// <summary>
	/// Places the cursor at the character's airborne position, moves it to the target over 0.3
	/// seconds, then hands it to homing on the target's ball when a target exists.
	/// </summary>
	private IEnumerator WarsmanMoveTargetCusor( WarsmanInfo _execInfo )
	{
		// The start point adds the jump offset, so the cursor leaves from the airborne sprite
		// rather than from the body position.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 移動するー
		Vector2	stPos = (Vector2)_execInfo.myPos + GetOffsetPos();
		// The transform is cached once and reused inside the tween callback on every frame.
		var targetTrans = _execInfo.TargetCursor.transform;

		// 場所設定
		targetTrans.localPosition = stPos;
		// ManualActive is called before the tween, so the cursor is already visible when it starts
		// to move.
		_execInfo.TargetCursor.ManualActive();	// 一時発動

		// 移動
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// TargetPos is read on every frame, so the cursor's end point follows a moving
					// target during the glide.
					targetTrans.localPosition = ValtetecEase.Lerp( (Vector3)stPos , _execInfo.TargetPos , _t , ValtetecEase.EASING.Linear );
				} , 0.3f )
			);

		// 最後にホーミングしていく
		if( _execInfo.TargetId != -1 )
		{
			// ChrList is indexed directly by character id.
			var targetBall = RingStatus.Instance.ChrList[_execInfo.TargetId].chrBall;
			// Once homing, the cursor follows the target's transform by itself until
			// WarsmanTargetToBaerClow stops it.
			_execInfo.TargetCursor.Homing( targetBall.transform );
		}

		yield break;
	}

	/// <summary>
	/// Turns the claw toward the target and flies it over 0.15 seconds to a point 40 units short of
	/// the target along the line of approach. The angle and end point are recomputed each frame,
	/// and the cursor is stopped afterwards.
	/// </summary>
	private IEnumerator WarsmanTargetToBaerClow( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 再度計算し直し
		float bearClowAngle = ValtetecMath.GetPoint2AngF( _execInfo.BearClowEffect.localPosition , _execInfo.TargetPos );
		// A length-40 vector along the aim angle; subtracting it from TargetPos stops the claw 40
		// units in front of the target instead of on its centre.
		var bearClowDist	= ValtetecMath.GetAng2Vect( 40 , bearClowAngle );

		// 貝を傾けよう
		_execInfo.BearClowEffect.localEulerAngles = Vector3.forward * bearClowAngle;

		// The start is fixed, while edPos below is reassigned inside the tween so the endpoint can
		// move.
		Vector3 stPos = _execInfo.BearClowEffect.localPosition;
		// For example, with an aim angle that makes the vector (40, 0), the claw ends at TargetPos
		// minus (40, 0).
		Vector3 edPos = _execInfo.TargetPos - (Vector3)bearClowDist;

		// タゲ位置まで移動させていく
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// 線形補間で動かしていくよ
					_execInfo.BearClowEffect.localPosition =
						ValtetecEase.Lerp( stPos , edPos , _t , ValtetecEase.EASING.SinIn );

					// 再度計算し直し
					bearClowAngle = ValtetecMath.GetPoint2AngF( stPos , _execInfo.TargetPos );
					// The angle inside the tween is measured from the fixed start point to the
					// target's current position, not from the claw's current position.
					bearClowDist = ValtetecMath.GetAng2Vect( 40 , bearClowAngle );

					// 貝を傾けよう
					_execInfo.BearClowEffect.localEulerAngles = Vector3.forward * bearClowAngle;

					// Updating edPos here changes the end point that the next frame's Lerp uses.
					edPos = _execInfo.TargetPos - (Vector3)bearClowDist;
				} , 0.15f )
			);

		// ターゲットカーソルを削除する
		if( _execInfo.TargetCursor != null && _execInfo.TargetCursor.IsActive )
		{
			// Stopped only when a cursor was obtained and is still active, so a run without a
			// cursor skips this.
			_execInfo.TargetCursor.Stop();
		}

		yield break;
	}

	/// <summary>
	/// Applies direct damage to the target if there is one, then shows a shock wave and runs area
	/// damage around TargetPos, waiting for the area coroutine before hiding the claw.
	/// </summary>
	private IEnumerator WarsmanBearClowHitDamage( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 目標地と位置にいるものに、吹き飛ばしダメージ
		if( _execInfo.TargetId != -1 )
		{
			// The guard above keeps a -1 id from being used as an index into ChrList.
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];

			// 必中スーパーアーマー貫通ダメージ
			SeqBattle.Instance.ComboTargetSurehitDamage( _execInfo.myStatus , targetStatus , 3);
		}

		// どーんエフェクト
		SeqBattle.Instance.ShowCommonShockWaveEffect( _execInfo.TargetPos , 117.5f );

		// Uses the same 117.5 value as the shock-wave effect, and yields until SeqBattle's
		// area-damage coroutine completes.
		yield return StartCoroutine( SeqBattle.Instance.ComboDamageAreaWithAddStatus( _execInfo.myChrId , _execInfo.TargetPos , 117.5f , 0.1f, SeId.SE_20) );

		// エフェクトをけす
		_execInfo.BearClowEffect.SetActive( false );

		yield break;
	}

	/// <summary>
	/// Brings the sprite down by easing the jump offset back to zero over 0.25 seconds, then moves
	/// the body toward a point sizeH below over 0.1 seconds using the wave easing.
	/// </summary>
	private IEnumerator WarsmanAtkLanding( WarsmanInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Yの高さでな、タイムラグを作ろう
		Vector2 stOffsetPos = GetOffsetPos();

		// The start offset is whatever WarsmanAtkJump left, so the drop covers the full jump
		// height.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ジャンプポジションを調整していこう
					SetOffsetPos( ValtetecEase.Lerp( stOffsetPos , Vector2.zero , _t , ValtetecEase.EASING.QuadOut ) );
				} , 0.25f ) );

		// 本体を叩こう
		Vector3 stPos = _execInfo.myPos;
		// The end point is computed from the position after the offset has returned to zero.
		Vector3 edPos = _execInfo.myPos + Vector3.down * _execInfo.myStatus.sizeH;

		// LerpWave with QuadOutInWave is used here instead of the plain Lerp used by the other
		// moves.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.LerpWave( stPos , edPos , _t , ValtetecEase.EASINGWAVE.QuadOutInWave ) );
				} , 0.1f )
			);

		// The body position is whatever the wave easing yields at _t = 1.
		yield break;
	}

	/// <summary>
	/// Destroys the claw effect and hands the rest of the cleanup to SetComboEnd.
	/// </summary>
	private void EndCombo_Warsman( WarsmanInfo _execInfo )
	{
		// 使ったエフェクトを削除しておこう
		_execInfo.BearClowEffect.SafeDestroy();

		// コンボ終了
		SetComboEnd( _execInfo );
	}
	#endregion

	// SlingBlade ----
	#region SlingBlade
	public void SetCombo_SlingBlade()
	{
		// Follows the same setup order as the Warsman combo: idle off, start the coroutine, then
		// the combo-wait conf.
		var _execInfo = new SlingBladeInfo( G_ObjIndex );

		// 必要なステートを廃止しておく
		ChgChrIdleOFF();

		// As with Warsman, the coroutine waits one fixed update first, so SetConf below runs
		// before any phase.
		StartCoroutine( StartCombo_SlingBlade( _execInfo ) );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT , false );
	}

	/// <summary>
	/// Picks a target, aims the cursor, dashes to the target, spins half around it while hitting
	/// nearby characters, jump-presses onto it, and returns home. Unlike the effect-based combos,
	/// this one has no failure path.
	/// </summary>
	private IEnumerator StartCombo_SlingBlade( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// アタッターゲット
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		// ターゲットカーソルの設定
		yield return StartCoroutine( SlingBladeTargetToCursor( _execInfo ) );

		// ターゲットに向かってスライディング
		yield return StartCoroutine( SlingBladeDashToTarget( _execInfo ) );

		// スライディングの回転終わり
		yield return StartCoroutine( SlingBladeHalfSpin( _execInfo ) );

		// ハイジャンプでプレス
		yield return StartCoroutine( SlingBladeJumpingPress( _execInfo ) );

		// 終了
		yield return StartCoroutine( SlingBladeAtkReturnPosition( _execInfo ) );

		// Reached only after the return to initialPos, so the character is back home when the
		// state is reset.
		EndCombo_SlingBlade( _execInfo );

		yield break;
	}

	private void EndCombo_SlingBlade( SlingBladeInfo _execInfo )
	{
		// Resets combo attack and use, the display pattern, direction -90, speed 0 and the
		// rotation offset. It turns idle back on, clears the literal status flag 8388608ul (the
		// same literal the Handshake end routine clears) and sets the ready conf.
		SeqBattle.ClrComboAtack( _execInfo.myChrId );
		// Sets the wait pattern again after SlingBladeAtkReturnPosition already did, so the
		// pattern is guaranteed at the end.
		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		SeqBattle.SetCharaDir( _execInfo.myChrId , -90 );
		SeqBattle.SetCharaSpeed( _execInfo.myChrId , 0 );
		// Zeroes the tilt that the dash and spin applied through SetOffsetRotZ.
		SetOffsetRotZ(0f);
		SeqBattle.ClrComboUse( _execInfo.myChrId );
		// Idle is turned back on only after speed and direction are reset, undoing the
		// ChgChrIdleOFF from the start.
		ChgChrIdleON();
		// Cleared here directly through SeqBattle; the Handshake combo clears the same value
		// through its own status object.
		SeqBattle.ClrCharaStatus( _execInfo.myChrId , 8388608ul );
		// CONF_READY replaces the combo-wait conf set in SetCombo_SlingBlade.
		SetConf( CONF_STS.CONF_READY , false );
	}

	/// <summary>
	/// Aims only when both an idle cursor and a target exist; otherwise it does nothing after the
	/// one-frame wait.
	/// </summary>
	private IEnumerator SlingBladeTargetToCursor( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// ターゲットカーソル位置を設定する。
		if( ( _execInfo.TargetCursor = TargetAimManager.GetIdleObj(_execInfo.myChrId) ) != null && _execInfo.TargetId != -1 )
		{
			// Looked up only after the TargetId != -1 check in the same condition, so the index is
			// valid.
			ChrStatus targetStartus = RingStatus.Instance.ChrList[_execInfo.TargetId];

			// CommonCursorAim runs for 0.2 seconds with the flag set to true.
			yield return StartCoroutine( CommonCursorAim( _execInfo , targetStartus , true , 0.2f ) );
		}
	}

	/// <summary>
	/// Tilts the character toward the target and slides it over 0.2 seconds with SinIn easing to a
	/// point targetDist short of the target, then stops the cursor and waits 0.1 seconds.
	/// </summary>
	private IEnumerator SlingBladeDashToTarget( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 向かう角度を計算する
		float targetAngle = ValtetecMath.GetPoint2AngF( _execInfo.myPos , _execInfo.TargetPos );
		// Stays 0 when there is no target, so the slide then ends exactly at TargetPos.
		float targetDist = 0;

		// スライディングの距離を計算
		if( _execInfo.TargetId != -1 )
		{
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			// The stop distance is 1.2 times the two sizeH values combined; for example, sizes 50
			// and 40 give (50 + 40) * 1.2 = 108.
			targetDist = ( _execInfo.myStatus.sizeH + targetStatus.sizeH ) * 1.2f;
		}

		// 角度を送る
		_execInfo.myBall.SetOffsetRotZ( targetAngle + 90f );

		// The attack pattern stays on until SlingBladeAtkReturnPosition sets WAIT again.
		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.ATACK );

		Vector3 stPos = _execInfo.myPos;
		// The end point lies on the line from the target back toward the start, targetDist away
		// from the target.
		Vector3 edPos = _execInfo.TargetPos - (Vector3)ValtetecMath.GetAng2Vect( targetDist , targetAngle );

		// Each frame moves the character and then recomputes the end point and angle from the
		// target's current position, so the next frame's Lerp aims at the moved target.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( stPos , edPos , _t , ValtetecEase.EASING.SinIn ) );

					// 向かう角度を更新する
					edPos = _execInfo.TargetPos - (Vector3)ValtetecMath.GetAng2Vect( targetDist , targetAngle );
					// The angle is always measured from the fixed start point, not from the
					// character's current position.
					targetAngle = ValtetecMath.GetPoint2AngF( stPos , _execInfo.TargetPos );

					// 角度を送る
					_execInfo.myBall.SetOffsetRotZ( targetAngle + 90f );
				} , 0.2f )
			);

		// ターゲットカーソルを削除する
		if( _execInfo.TargetCursor != null && _execInfo.TargetCursor.IsActive )
		{
			// The cursor is stopped only after the dash, so it stays on screen while the character
			// closes in.
			_execInfo.TargetCursor.Stop();
		}

		// A short pause between the dash and the spin.
		yield return this.WaitForFixedSeconds( 0.1f );

		yield break;
	}

	/// <summary>
	/// Orbits the target at targetDist for 0.4 seconds, sweeping SPREAD_BULLET_ANGLE in a randomly
	/// chosen direction while the character's tilt turns by the same amount. Area hits run on every
	/// frame of the sweep.
	/// </summary>
	private IEnumerator SlingBladeHalfSpin( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// フラグを設定する
		_execInfo.myStatus.setStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

		// 向かう角度を計算する
		float targetDist = 0;

		// スライディングの距離を計算
		if( _execInfo.TargetId != -1 )
		{
			// Computed the same way as in the dash, so the orbit radius matches the distance the
			// dash stopped at.
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];
			// With no target the radius stays 0, and the orbit collapses onto TargetPos.
			targetDist = ( _execInfo.myStatus.sizeH + targetStatus.sizeH ) * 1.2f;
		}

		// ランダムで右回り分け
		float randomRot = ( ValtetecMath.GetRandBoolLogic() ) ? SPREAD_BULLET_ANGLE : -SPREAD_BULLET_ANGLE;

		// 向かう角度を計算する
		float stAngle = ValtetecMath.GetPoint2AngF( _execInfo.myPos , _execInfo.TargetPos );
		// The angle sweep and the tilt sweep both use randomRot, so the character turns by exactly
		// the angle it travels around the target.
		float edAngle = stAngle + randomRot;

		// The sweep starts from the tilt the dash left, and the tilt is not reset until the return
		// phase.
		float stRot = GetOffsetRotZ();
		float edRot = stRot + randomRot;

		// QuadIn easing makes the sweep start slowly and speed up toward the end.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ENDする位置から角度から算出して送だす。
					var ang2Vect = (Vector3)ValtetecMath.GetAng2Vect( targetDist , ValtetecEase.Lerp( stAngle , edAngle , _t , ValtetecEase.EASING.QuadIn ) );

					// The position is placed relative to TargetPos on every frame, so the orbit
					// follows a moving target.
					_execInfo.myStatus.setNowPos( _execInfo.TargetPos - ang2Vect );
					// The tilt is applied with the same _t and easing as the position.
					SetOffsetRotZ( ValtetecEase.Lerp( stRot , edRot , _t , ValtetecEase.EASING.QuadIn ) );

					// 周囲攻撃
					SeqBattle.Instance.SlingBladeAraundHitDamage( _execInfo.myChrId , _execInfo.TargetId );
				} , 0.4f ) );

		// The high-priority flag set here stays on until SlingBladeAtkReturnPosition clears it.
		yield break;
	}

	/// <summary>
	/// Moves linearly onto TargetPos over 0.2 seconds while the offset runs a wave toward 125 units
	/// up, then deals the drop damage to the target if there is one and pauses 0.3 seconds.
	/// </summary>
	private IEnumerator SlingBladeJumpingPress( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 移動
		Vector3 stPos = _execInfo.myPos;
		// 125 is the wave's peak height for the offset.
		Vector2 edJumpPos = Vector2.up * 125f;

		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// TargetPos is read each frame, so the press lands on the target's current
					// position.
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( stPos , _execInfo.TargetPos , _t , ValtetecEase.EASING.Linear ) );

					// ジャンプポジションを調整していこう
					SetOffsetPos( ValtetecEase.LerpWave( Vector2.zero , edJumpPos , _t , ValtetecEase.EASINGWAVE.QuadOutInWave ) );
				} , 0.2f ) );

		// ここで必中ダメージを殴るよ
		if( _execInfo.TargetId != -1 )
		{
			// Applied once, after the tween finishes.
			SeqBattle.Instance.ComboSuicideDropUpdateDamage( _execInfo.myStatus , RingStatus.Instance.ChrList[_execInfo.TargetId] );
		}

		// 少し後ろでとめましょう。
		yield return this.WaitForFixedSeconds( 0.3f );

		// The offset is left at whatever LerpWave returned at _t = 1.
		yield break;
	}

	/// <summary>
	/// Clears the high-priority flag and the attack pattern and removes the tilt before walking
	/// back to initialPos over 0.3 seconds.
	/// </summary>
	private IEnumerator SlingBladeAtkReturnPosition( SlingBladeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// フラグを設定する
		_execInfo.myStatus.clrStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );
		// The wait pattern is set before the move, so the character shows WAIT on its way home.
		_execInfo.myStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );

		// 角度を送る
		ClearOffsetRotZ();

		// もとの位置まで戻る
		Vector3 stPos = _execInfo.myPos;
		// initialPos comes from the info object built when the combo started.
		Vector3 edPos = _execInfo.initialPos;

		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( stPos , edPos , _t , ValtetecEase.EASING.Linear ) );
				} , 0.3f )
			);

		// The end routine runs only after this tween has finished.
		yield break;
	}

	#endregion

	// CrowFeatherFireball
	#region CrowFeatherFireball
	public void SetCombo_CrowFeatherFireball()
	{
		// Follows the same setup order as the other combos.
		var _execInfo = new CrowFeatherFireballInfo( G_ObjIndex );

		// 必要なステートを廃止しておく
		ChgChrIdleOFF();

		// The coroutine waits one fixed update first, so SetConf below runs before any phase.
		StartCoroutine( StartCombo_CrowFeatherFireball( _execInfo ) );

		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT , false );
	}

	/// <summary>
	/// Creates the fireball and bomb effects and the bullets, shows the fireball on the character,
	/// then chooses the target, flies the fireball there and scatters feathers.
	/// </summary>
	private IEnumerator StartCombo_CrowFeatherFireball( CrowFeatherFireballInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 1. リソース生成
		bool createEffectFlg = false;

		// A coroutine cannot return a value, so the callback writes the result into the captured
		// local before the check below.
		yield return StartCoroutine( CrowFeatherFireballCreateEffect( _execInfo , (_t) => createEffectFlg = _t ) );

		// 自動で、弾用のエフェクトの生成に失敗したら、強制終了
		if( !createEffectFlg )
		{
			// A failed setup takes a separate end path instead of the normal end routine.
			yield return StartCoroutine( _EndCombo_CrowFeatherFireball( _execInfo ) );
			// Stops here so no phase runs with a failed effect.
			yield break;
		}

		// 2-1.  自分から火の玉が生成されたことにする
		yield return StartCoroutine( CrowFeatherFireballApperFireball( _execInfo ) );

		// 2-2. 火の玉(大)を敵に向かって飛ばす

		// アタッターゲット
		_execInfo.TargetId = SeqBattle.GetHomingAttackTarget();

		// The target is chosen only after the 1 second appearance pause, so it reflects the field
		// at that moment.
		yield return StartCoroutine( CrowFeatherFireballAttackFireball( _execInfo ) );

		// 3. 擬似的に、羽を散らばせる
		yield return StartCoroutine( CrowFeatherFireballShootCrowFeather( _execInfo ) );

		// 終了
		EndCombo_CrowFeatherFireball( _execInfo );

		yield break;
	}

	/// <summary>
	/// クロウ・フェザー・ファイヤーボールのリソース生成
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <returns></returns>
	private IEnumerator CrowFeatherFireballCreateEffect( CrowFeatherFireballInfo _execInfo , Action< bool > _callback )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 必要なオブジェクトを、生成
		_execInfo.FireballEffect = 
			new ComboSkillEffect< CrowFeatherFireBall >( ParticleEffect.Instance.gameObject , this , ComboSkillEffectPrefabType.Other , "FireBall" );

		// 生成に失敗した
		if( !_execInfo.FireballEffect.isPreparationOk || _execInfo.FireballEffect.script == null )
		{
			// Reports failure if the fireball wrapper failed to prepare or has no script; the bomb
			// is not created in that case.
			_callback.Invoke( false );
			yield break;
		}

		// 必要なオブジェクトを、生成
		_execInfo.BombEffect =
			new ComboSkillEffect< CrowFeatherFireBallBomb >( ParticleEffect.Instance.gameObject , this , ComboSkillEffectPrefabType.Other , "CrowFeatherBomb" );

		// 生成に失敗した
		if( !_execInfo.BombEffect.isPreparationOk || _execInfo.BombEffect.script == null )
		{
			// Fails under the same test for the bomb effect.
			_callback.Invoke( false );
			yield break;
		}

		// バレットのゲット
		yield return StartCoroutine( CommonGetComboBullet( _execInfo , 5 ) );

		// 生成に失敗した
		if( _execInfo.BulletIdSet.Count() < 2 )
		{
			// Five bullets are requested; fewer than two obtained counts as failure.
			_callback.Invoke( false );
			yield break;
		}

		// True is reported only after both effects and at least two bullets are ready.
		_callback.Invoke( true );
		yield break;
	}

	/// <summary>
	/// 自分からファイヤーボールを召喚する
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <returns></returns>
	private IEnumerator CrowFeatherFireballApperFireball( CrowFeatherFireballInfo _execInfo )
	{
		// Shows the fireball at the character's position and holds for 1 second before the attack
		// phase.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Positioned before SetActive, so it does not appear at a stale position.
		_execInfo.FireballEffect.localPosition = _execInfo.myPos;
		_execInfo.FireballEffect.SetActive( true );

		// The only pause before the target is chosen.
		yield return this.WaitForFixedSeconds( 1.0f );

		yield break;
	}

	// ファイヤーボールが相手に向かって飛ぶ
	private IEnumerator CrowFeatherFireballAttackFireball( CrowFeatherFireballInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Flies the fireball linearly from the character to TargetPos over 0.2 seconds. It then
		// shows the bomb there and damages the target if there is one, and hides the fireball
		// after another 0.2 seconds.
		Vector3	stPos = _execInfo.myPos;

		// TargetPos is read each frame, so the fireball follows a moving target.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.FireballEffect.localPosition = ValtetecEase.Lerp( stPos , _execInfo.TargetPos , _t , ValtetecEase.EASING.Linear );
				} , 0.2f )
			);

		// 爆弾を表示してダメージを出す
		_execInfo.BombEffect.localPosition = _execInfo.TargetPos;
		// The bomb is shown even with no target; only the damage below is skipped.
		_execInfo.BombEffect.SetActive( true );

		// ダメージ
		if( _execInfo.TargetId != -1 )
		{
			// Guarded by the -1 check above before indexing ChrList.
			ChrStatus targetStatus = RingStatus.Instance.ChrList[_execInfo.TargetId];

			// ダメージを出す
			SeqBattle.Instance.ComboCrowFeatherFireballUpdateDamage( _execInfo.myStatus , targetStatus );
		}

		// The fireball stays visible alongside the bomb for this pause before it is hidden.
		yield return this.WaitForFixedSeconds( 0.2f );

		// The fireball is only hidden here, not destroyed.
		_execInfo.FireballEffect.SetActive( false );

		yield break;
	}
	#endregion

	// ハンドシェイクのコンボ---------------------------------------------
	#region HandShakeFunction
	public void SetCombo_Handshake()
	{
		// The target is the strongest attack target, fixed when the info object is built and not
		// re-picked later.
		var _execInfo = new HandshakeInfo( G_ObjIndex , SeqBattle.GetStrongestAttackTarget() );

		// コンボの準備を行います
		_Handshake_Preparation( _execInfo );

		// Preparation runs first and synchronously, so the counters, the flag and the conf are set
		// before the coroutine's first wait.
		StartCoroutine( _Handshake_StartCombo( _execInfo ) );
	}

	#region process
	/// <summary>
	/// メインプロセスです。
	/// </summary>
	/// <returns></returns>
	private IEnumerator _Handshake_StartCombo( HandshakeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// リソースの登録について
		bool isResourceSetupFlag = _Handshake_ResourceSetup( _execInfo );

		// 失敗したら、コンボを打ち切ります
		if( !isResourceSetupFlag )
		{
			// コンボを強制的に打ち切ります
			yield return _Handshake_ForceEndCombo( _execInfo );

			// Stops here so no movement or attack runs after a failed setup.
			yield break;
		}

		// 移動を行います
		yield return StartCoroutine( _Handshake_Ready( _execInfo ) );

		// 攻撃モーションを行います
		yield return StartCoroutine( _Handshake_Attack( _execInfo ) );

		// もとの位置に戻ります
		yield return StartCoroutine( _Handshake_Return( _execInfo ) );

		// コンボの終了を判定します。
		_Handshake_EndCombo( _execInfo );

		// The end routine has already run, so this only ends the coroutine.
		yield break;
	}
	#endregion

	/// <summary>
	/// コンボの準備を行います。
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <returns></returns>
	private void _Handshake_Preparation( HandshakeInfo _execInfo )
	{
		// Zeroes the movement wait and the attack command counters, frame and index before the
		// combo starts.
		G_MoveWait		= 0.0f;
		G_AtkComCnt		= 0;
		G_AtkComFrame	= 0.0f;
		G_AtkComIndex	= 0;

		// おじゃまキャラですよっと
		_execInfo.myStatus.setStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

		// 汎用待ち状態を入れときましょう。
		SetConf( CONF_STS.CONF_GENERALCOMBOWAIT , false );
	}

	/// <summary>
	/// リソースを準備します。
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <returns></returns>
	private bool _Handshake_ResourceSetup( HandshakeInfo _execInfo )
	{
		// 射出対象が存在しないなら、失敗です。
		if( _execInfo.targetStatus == null ) return false;

		// 必要なオブジェクトを、生成
		_execInfo.HandshakeObject =
			new ComboSkillEffect< HandshakeEffect >( ParticleEffect.Instance.gameObject, this, ComboSkillEffectPrefabType.Main , null );

		// 生成に失敗した
		if( !_execInfo.HandshakeObject.isPreparationOk || _execInfo.HandshakeObject.script == null ) return false;

		// データを更新しましょう
		_execInfo.HandshakeObject.script.SetupHand( _execInfo.isLeftStand , _execInfo.myStatus.chrScale );

		// True only when there is a target and the hand effect's script is ready and has been
		// configured.
		return true;
	}

	/// <summary>
	/// Keeps the failed combo going for 1.2 seconds, then ends it normally. It is yielded as a
	/// nested coroutine from the main routine.
	/// </summary>
	private IEnumerator _Handshake_ForceEndCombo( HandshakeInfo _execInfo )
	{
		// 少しまってから終了
		yield return this.WaitForFixedSeconds( 1.2f );

		// 終了
		_Handshake_EndCombo( _execInfo );

		// The caller returns right after this finishes.
		yield break;
	}

	/// <summary>
	/// コンボの終了を判定します。
	/// </summary>
	/// <param name="_execInfo"></param>
	/// <returns></returns>
	private void _Handshake_EndCombo( HandshakeInfo _execInfo )
	{
		// 使ったエフェクトを削除しておこう
		if( _execInfo.HandshakeObject != null ) _execInfo.HandshakeObject.SafeDestroy();

		// Resets the pattern, direction -90, speed 0 and combo use, then turns idle on; the flags
		// are cleared after that.
		SeqBattle.SetCharaPat( G_ObjIndex , NIKU_ENUMS.DISPPAT.WAIT );
		// The same direction value the SlingBlade end routine uses.
		SeqBattle.SetCharaDir( G_ObjIndex , -90 );
		SeqBattle.SetCharaSpeed( G_ObjIndex , 0 );
		// Frees the combo slot before the idle state resumes.
		SeqBattle.ClrComboUse( G_ObjIndex );
		// Placed before the flag clears; the order only matters if the idle switch reads them.
		ChgChrIdleON();

		// おじゃまキャラの終了です。
		_execInfo.myStatus.clrStatusFlag( 8388608ul );
		// This undoes the setStatusFlag from _Handshake_Preparation, even on the forced-end path.
		_execInfo.myStatus.clrStatusFlag( ChrStatus.CHR_USESTS_HIGHPRI );

		// コンボ状態を打ち切りましょう
		SetConf( CONF_STS.CONF_READY , false );
	}

	/// <summary>
	/// Moves from the current position to the target's position plus standOffset over 0.3 seconds,
	/// re-reading the target each frame.
	/// </summary>
	private IEnumerator _Handshake_Ready( HandshakeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// 移動開始の位置を取ります。
		Vector3	myStartPos = _execInfo.myStatus.nowpos;

		// The end point is recomputed inside the callback, so a moving target is followed.
		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// standOffset keeps the character beside the target rather than on top of it.
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( myStartPos , _execInfo.TargetPos + _execInfo.standOffset , _t , ValtetecEase.EASING.Linear ) );
				} , 0.3f ) );

		// Ends at the stand position that _Handshake_Attack then holds every frame.
		yield break;
	}

	/// <summary>
	/// After 0.1 seconds it shows the hand at the midpoint between the two characters and keeps
	/// both pinned there until the grasp animation ends. It then applies the hit and hides the hand
	/// 0.25 seconds later.
	/// </summary>
	private IEnumerator _Handshake_Attack( HandshakeInfo _execInfo )
	{
		// 攻撃モーションです
		yield return this.WaitForFixedSeconds( 0.1f );

		// エフェクトを有効にする
		_execInfo.HandshakeObject.SetActive( true );

		// 攻撃をすることを伝える
		_execInfo.HandshakeObject.script.StartGraspAnime();

		// 少しした座標を、ターゲットの座標に設定する。
		_execInfo.HandshakeObject.localPosition = ValtetecMath.GetMedPoint( _execInfo.myPos , _execInfo.TargetPos );

		// Exits only when the effect script reports that the grasp animation is over; the
		// character and hand are repositioned on each fixed update until then.
		while( _execInfo.HandshakeObject.script.IsGraspAnime )
		{
			// こうげき中
			_execInfo.myStatus.setNowPos( _execInfo.TargetPos + _execInfo.standOffset );

			// 少しした座標を、ターゲットの座標に設定する。
			_execInfo.HandshakeObject.localPosition = ValtetecMath.GetMedPoint( _execInfo.myPos , _execInfo.TargetPos );

			// One fixed update per loop, so positions refresh at physics rate.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}

		// ダメージを殴る
		SeqBattle.Instance._HandshakeHit( _execInfo.myChrId , _execInfo.targetStatus );

		// The hand stays visible briefly after the hit before it is hidden.
		yield return this.WaitForFixedSeconds( 0.25f );

		// エフェクトを無効にする
		_execInfo.HandshakeObject.SetActive( false );

		// The effect is only deactivated here; _Handshake_EndCombo destroys it.
		yield break;
	}

	/// <summary>
	/// Waits one fixed update, then slides from the current position back to initialPos over 0.15
	/// seconds.
	/// </summary>
	private IEnumerator _Handshake_Return( HandshakeInfo _execInfo )
	{
		// 少し休み
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// もとの位置まで戻る
		Vector3 startPos = _execInfo.myPos;
		// Same return as the pipe-chair return, but starting from myPos instead of nowpos.
		Vector3 endPos = _execInfo.initialPos;

		yield return StartCoroutine(
			Fade.FloatFade(
				( _t ) =>
				{
					// ポジション変更
					_execInfo.myStatus.setNowPos( ValtetecEase.Lerp( startPos , endPos , _t , ValtetecEase.EASING.Linear ) );
				} , 0.15f )
			);

		// _Handshake_StartCombo calls the end routine right after this returns.
		yield break;
	}
	#endregion
}
