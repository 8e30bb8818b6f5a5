/*
 * Runs three special skills inside the battle sequence. The LonelyCrossBomber helpers aim a charge
 * at a corner post, move the attacker each fixed update, and drag every character it hits along
 * the same step vector until the attacker reaches a corner. Once the charge ends, they apply
 * damage to the collected hit IDs and show the line and cross effects. The 3D Crush coroutine
 * chain runs in a fixed order: setup, jump onto the receiver's head, cut-in, grapple and swing,
 * spinning jump, and finally cleanup, which restores render sorting and both characters. The Hell
 * Revelation start runs an area drop and a carpet-bombing motion, then ends the turn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
	#region LonelyCrossBomber
	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// </summary>
	private void LonelyCrossBomberSetUp( LonelyCrossBomberInfo _sklinfo )
	{
		// 使用者モーションOFF.
		_sklinfo.atkBall.ChgChrIdleOFF( );
		// エフェクトを一時OFFへ.
		_DispSpChrEffectDefault( false );
		// パターンを一時払い出し状態へ.
		SetCharaPat( _sklinfo.atkId, NIKU_ENUMS.DISPPAT.ATACK );
		//-----------------------------------
		// 攻撃先アドレス.
		_sklinfo.atkPostPos = NIKU_DATA.ComboPostTop[G_SklHitID];
		// 攻撃角度を設定.
		double sklDir = NikuMath.GetPoint2Ang( (Vector2)_sklinfo.atkPos, _sklinfo.atkPostPos );
		// The skill direction stored here is read again later: the charge loop gives it to each
		// hit target, and the line effect uses it for its Z rotation.
		_sklinfo.atkStatus.setSklDir( sklDir );
		// 攻撃威力補正設定.
		_sklinfo.atkStatus.setSklPow( 1.0 );
		// 移動速度急加速力を設定.
		double cspd = GetBaseSpd( ) * 1.0 * 0.7;
		// 移動速度設定.
		_sklinfo.atkStatus.setMoveSpd( cspd );
		// 移動方向設定.
		if ( _sklinfo.atkStatus.setMoveDir( sklDir ) )
		{
			// The character sprite direction is refreshed from getDispDir only when setMoveDir
			// reports true.
			_sklinfo.atkBall.ChgChrDir( _sklinfo.atkStatus.getDispDir( ) );
		}
		// 角度逆算合わせ.
		_sklinfo.atkBall.SetOffsetRotZ( (float)sklDir + 90.0f );
	}
	
	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 突撃中の処理
	/// </summary>
	private IEnumerator LonelyCrossBomberAllMove( LonelyCrossBomberInfo _sklinfo, Action<List<int>> _callback )
	{
		// Waits one fixed step first, so the setup done by LonelyCrossBomberSetUp is in place
		// before the first move.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// ヒット済みを格納するリスト
		List<int> hitIDList = new List<int>( );

		// 初回ヒットフラグ
		bool firstHitFlg = false;
		// The charge ends only when LonelyCrossBomberAttackerWallCheck clamps the attacker on an X
		// bound and a Y bound in the same check, i.e. at a corner. Touching a single edge does not
		// end it.
		while ( LonelyCrossBomberAttackerWallCheck( _sklinfo ) == false )
		{
			// アタッカー側の移動処理.
			LonelyCrossBomberAttackerMove( _sklinfo, hitIDList );
			// 当たり判定チェック.
			for ( int id = 0; id < 20; id++ )
			{
				// ターゲットでない場合次へ進める.
				if ( isTargetChr( id ) == false )
					continue;
				// ノックバック中の場合次へ進める.
				if ( G_ChrBall[id].IsConfKnockBack( ) == true )
					continue;
				// 当たり判定チェック.
				// 既に当たった対象に対する処理は避ける.
				if ( HitManager.chkHit( _sklinfo.atkId, id ) == true )
					continue;
				// 当たり判定
				if ( LonelyCrossBomberEnemyHitCheck( _sklinfo, id, ref firstHitFlg ) == true )
				{
					// ヒット判定
					G_Ring.ChrList[id].setMoveDir( _sklinfo.atkStatus.getSklDir( )  );
					// A newly hit target takes the attacker's direction and speed. From the next
					// step on, LonelyCrossBomberAttackerMove also shifts it by the same vector as
					// the attacker. HitManager.chkHit above keeps a target from being hit twice.
					G_Ring.ChrList[id].setMoveSpd( _sklinfo.atkStatus.getMoveSpd( ) );
					// ヒットしたID格納
					hitIDList.Add( id );
				}
			}
			// Each pass of the loop is one fixed update, so one attacker step and one round of hit
			// checks happen per fixed step.
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		//ヒットしたキャラの移動停止.
		foreach ( int hitID in hitIDList )
		{
			// Speeds were copied from the attacker on hit, so they are zeroed here to stop the
			// dragged targets once the charge is over.
			G_Ring.ChrList[hitID].setMoveSpd( 0.0 );
		}

		// The list holds IDs in the order they were hit and may be empty. The caller uses it for
		// LonelyCrossBomberDamage.
		_callback( hitIDList );
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 攻撃者の移動処理
	/// </summary>
	private void LonelyCrossBomberAttackerMove( LonelyCrossBomberInfo _sklinfo, List<int> hitIDList )
	{
		// 基礎移動速度
		double dist = _sklinfo.atkStatus.getMoveSpd( );
		// Scales the per-step distance by frame time against a fixed reference, so the distance
		// covered per second stays steady. When deltaTime equals that reference, the step is
		// exactly the move speed.
		dist *= Time.deltaTime / 0.01656659f;// 移動量はブレない
		// 移動方向算出.
		double dir = _sklinfo.atkStatus.getMoveDir( );
		// This one vector is applied to the attacker and to every hit character, so dragged
		// targets keep their offset from the attacker.
		Vector2 vect = NikuMath.GetAng2Vect( dist, dir );
		// 座標移動
		Vector2 getPOS = (Vector2)_sklinfo.atkPos;
		getPOS += vect;
		// 座標更新.
		_sklinfo.atkStatus.setNowPos( (Vector3)getPOS );

		// ヒットした敵キャラを一緒に移動させる.
		foreach ( int id in hitIDList )
		{
			// ステージ端の移動範囲を比較.
			LonelyCrossBomberWallCheck( id );
			// 座標更新
			Vector2 tmpPos = G_Ring.ChrList[id].nowpos2;
			// Each dragged target is clamped inside the ring from its previous position first, and
			// then this step's vector is added.
			tmpPos += vect;
			// 一緒に座標移動
			G_Ring.ChrList[id].setNowPos( (Vector3)tmpPos );
		}
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 攻撃者の壁ワープチェック.
	/// </summary>
	private bool LonelyCrossBomberAttackerWallCheck( LonelyCrossBomberInfo _sklinfo )
	{
		// The ring bounds are x in -300..300 and y in -260..440, tested with the attacker's radius
		// sizeH. An overlapping axis is pushed back to 2 units inside. Example: sizeH 40 and x
		// -265 give -305 <= -300, so x becomes -258.
		Vector3 getNowPos = _sklinfo.atkPos;
		bool XSET = false;
		if ( getNowPos.x - _sklinfo.atkStatus.sizeH <= -300.0f )
		{
			// はみ出している
			getNowPos.x = -300.0f + _sklinfo.atkStatus.sizeH + 2.0f;
			XSET = true;
		}
		if ( getNowPos.x + _sklinfo.atkStatus.sizeH >= 300.0f )
		{
			// はみ出している
			getNowPos.x = 300.0f - _sklinfo.atkStatus.sizeH - 2.0f;
			XSET = true;
		}
		bool YSET = false;
		if ( getNowPos.y - _sklinfo.atkStatus.sizeH <= -260.0f )
		{
			// はみ出している
			getNowPos.y = -260.0f + _sklinfo.atkStatus.sizeH + 2.0f;
			YSET = true;
		}
		if ( getNowPos.y + _sklinfo.atkStatus.sizeH >= 440.0f )
		{
			// はみ出している
			getNowPos.y = 440.0f - _sklinfo.atkStatus.sizeH - 2.0f;
			YSET = true;
		}
		// 左右上下完全にはみ出した場合はワープ完了.
		if ( XSET && YSET )
		{
			// 攻撃側の座標を補正する.
			_sklinfo.atkStatus.setNowPos( getNowPos );
			// The corrected position is written only in the corner case. If just one axis
			// overlaps, the attacker keeps moving unchanged and the method returns false.
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 防衛側の壁チェック
	/// </summary>
	private void LonelyCrossBomberWallCheck( int chrID )
	{
		// Uses the same bounds and 2-unit margin as the attacker check, but writes the position
		// back when either axis overlaps, so a dragged target slides along an edge.
		ChrStatus chklist = G_Ring.ChrList[chrID];
		// 座標チェック.
		Vector3 getNowPos = chklist.nowpos;
		bool XSET = false;
		if ( getNowPos.x - chklist.sizeH <= -300.0f )
		{
			// はみ出している
			getNowPos.x = -300.0f + chklist.sizeH + 2.0f;
			XSET = true;
		}

		if ( getNowPos.x + chklist.sizeH >= 300.0f )
		{
			// はみ出している
			getNowPos.x = 300.0f - chklist.sizeH - 2.0f;
			XSET = true;
		}

		bool YSET = false;
		if ( getNowPos.y - chklist.sizeH <= -260.0f )
		{
			// はみ出している
			getNowPos.y = -260.0f + chklist.sizeH + 2.0f;
			YSET = true;
		}

		if ( getNowPos.y + chklist.sizeH >= 440.0f )
		{
			// はみ出している
			getNowPos.y = 440.0f - chklist.sizeH - 2.0f;
			YSET = true;
		}

		if (XSET || YSET)
		{
			// 座標更新.
			chklist.setNowPos( getNowPos );
		}
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 防衛側のヒットチェック
	/// </summary>
	private bool LonelyCrossBomberEnemyHitCheck( LonelyCrossBomberInfo _sklinfo, int _chkID, ref bool _firstHitFlg )
	{
		// A hit is a circle overlap. With radii 30 and 25, a distance of 50 hits and 56 misses.
		ChrStatus chksta = G_Ring.ChrList[_chkID];
		// 対象との距離を計算.
		float dist = Vector3.Distance( _sklinfo.atkPos, (Vector3)chksta.nowpos2 );
		// 距離が攻撃領域の大きさ以下ならヒット.
		if ( dist <= _sklinfo.atkStatus.sizeH + chksta.sizeH )
		{
			// ヒット情報を格納.
			HitManager.setHit( _sklinfo.atkId, _chkID, (Vector2)_sklinfo.atkPos );
			// ヒット音再生
			SoundManagerUI.Instance.PlaySE( SeId.SE_33, 1.0f );
			// 効果音（擬音）表示
			if ( ! _firstHitFlg )
			{
				// 初回ヒットのみ.
				_StartSkillOnomatopoeia( _sklinfo.atkId, 130.0f, 150.0f, false );
				// 初回ヒットフラグを立てる.
				_firstHitFlg = true;
			}
			// 敵をノックバックさせる
			G_ChrBall[_chkID].ChgChrIdleOFF( );
			// パターン調整
			SetCharaPat( _chkID, NIKU_ENUMS.DISPPAT.DMAGE );
			// On a hit the sound plays for every target. The onomatopoeia appears only once per
			// charge, because the ref flag is shared across all calls made by
			// LonelyCrossBomberAllMove.
			return true;
		}
		return false;
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// 攻撃時に発生する線エフェクトを登場させる.
	/// </summary>
	private IEnumerator LonelyCorssBomberStartLineEffect( LonelyCrossBomberInfo _sklinfo, Action<GameObject> _callback )
	{
		// Waits one fixed step before spawning, so the effect appears at the attacker's starting
		// position.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 攻撃突撃エフェクトを表示.
		GameObject lineEffect = ParticleEffect.Instance.SetEffect( _sklinfo.atkPos.x, _sklinfo.atkPos.y,
		                                              _sklinfo.atkBall.BallWidget, ParticleEffect.EFCNO.CNT, false );
		// 移動方向を反映
		if ( lineEffect != null )
		{
			// Rotates the effect about Z to the stored skill direction, so it lines up with the
			// charge.
			lineEffect.transform.localEulerAngles = Vector3.forward * (float)_sklinfo.atkStatus.getSklDir( );
		}

		// The line effect stays visible for 0.35 seconds and is then only deactivated, not
		// destroyed. The callback passes the object on, possibly null, to the caller.
		yield return this.WaitForFixedSeconds( 0.35f );
		// 攻撃突撃エフェクトを非活性化.
		if ( lineEffect != null )
		{
			lineEffect.SetActive(false);
		}
		_callback(lineEffect);
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// クロスエフェクト登場
	/// </summary>
	private IEnumerator LonelyCorssBomberStartParticleEffect( LonelyCrossBomberInfo _sklinfo, GameObject _otherEffectObj, Action<GameObject> _callback )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// 突撃の際のその他演出.
		GameObject particleEffect = UnityEngine.Object.Instantiate( _otherEffectObj, Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
		if ( particleEffect != null )
		{
			particleEffect.SetParent( ParticleEffect.Instance.transform );
			particleEffect.transform.Identify( );
			particleEffect.transform.localPosition = _sklinfo.atkPos;
		}

		// The callback runs after one second and receives the clone, possibly null. This method
		// does not destroy it.
		yield return this.WaitForFixedSeconds( 1.0f );
		_callback( particleEffect );
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// ヒットした対象に対してダメージを入れるメソッド
	/// </summary>
	private int LonelyCrossBomberDamage( LonelyCrossBomberInfo _sklinfo, List<int> _hitIDList )
	{
		// Characters that are no longer targets are skipped. The returned total is the sum of the
		// per-target results of ACTUAL_SP_UpdateDmage, and it is 0 for an empty list.
		int totalDamage = 0;
		// ヒットした対象のみダメージを入れる.
		foreach ( int id in _hitIDList )
		{
			if ( isTargetChr( id ) == false )
				continue;
			// ダメージ処理.
			int tmpDmg = (int)GetSkillDmage( id );
			// ヒットEF.
			_SetSkillHitEffect( _sklinfo.atkId, id,
			                    G_Ring.ChrList[id].nowpos2, 0.2f, false, false, _sklinfo.atkStatus );
			// ダメージ計算(加算なし)
			int dmg = (int)ACTUAL_SP_UpdateDmage( id, _sklinfo.atkId, tmpDmg,
			                                      -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
			// ダメージ表示.
			SetHitDmagePos( id, _sklinfo.atkId, dmg, false, false, true );
			totalDamage += dmg;
		}

		return totalDamage;
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// ターゲットの直近の座標を受け取って攻撃先を決める.
	/// </summary>
	private NIKU_ENUMS.ROPEINF GetEnemyLonelyCrossBomberPostID( )
	{
		// Picks a corner post. Targets are sorted by distance from the phase character, and for
		// each target, nearest first, the posts are tried in the order LU, RU, RD, LD. The first
		// post whose corridor contains that target wins. If no target fits any corridor, the
		// nearest post is used. -1 means no post has been chosen yet.
		int getTargetID = -1;
		List<NIKU_ENUMS.ROPEINF> postinf = new List<NIKU_ENUMS.ROPEINF> { NIKU_ENUMS.ROPEINF.POST_LU, NIKU_ENUMS.ROPEINF.POST_RU, NIKU_ENUMS.ROPEINF.POST_RD, NIKU_ENUMS.ROPEINF.POST_LD, };
		List<NikuValueSort> LIST = new List<NikuValueSort>();
		
		ChrStatus SelfData = G_Ring.ChrList[ G_Ring.G_PhaseID ];
		for ( int id = 0; id < 20; id++ )
		{
			// 敵対象でなければ次に進める.
			if ( isTargetChr( id ) == false )
				continue;
			ChrStatus chkData = G_Ring.ChrList[id];
			float getDist = (float)NikuMath.GetPoint2Dist( SelfData.nowpos2, chkData.nowpos2 );
			LIST.Add( new NikuValueSort( id, getDist ) );
			
		}
		// キャラ同士で近い順に並び変える
		LIST.Sort( );
		
		// 近い順にチェック
		for ( int listIndex = 0; listIndex < LIST.Count; ++listIndex )
		{
			int chkSelf = LIST[listIndex].BallID;
			ChrStatus chkData = G_Ring.ChrList[chkSelf];
			// 重なり判定が高く、且つ近いポストを判定
			foreach ( NIKU_ENUMS.ROPEINF postID in postinf )
			{
				// ポストアドレス.
				double setOutDir = NikuMath.GetPoint2Ang( SelfData.nowpos2, NIKU_DATA.ComboPostTop[(int)postID] );
				// 幅補正.
				Vector2 offsetPos = _ArrowParallelPos( SelfData.nowpos2, NIKU_DATA.ComboPostTop[(int)postID],
				                                      SelfData.sizeH, chkData.sizeH );
				// 支点となる座標初期値
				Vector2 stPos = SelfData.nowpos2 + offsetPos;
				Vector2 stPosMinus = SelfData.nowpos2 - offsetPos;
				// Each corridor edge starts at the phase character's position shifted by the width
				// offset to one side or the other, and runs AS_SHOT_RANGE units along the angle
				// toward the post.
				Vector2 edPos = (Vector2)( Quaternion.Euler( 0, 0, (float)setOutDir ) * Vector3.right * (float)AS_SHOT_RANGE ) + stPos;
				Vector2 edPosMinus = (Vector2)( Quaternion.Euler( 0, 0, (float)setOutDir ) * Vector3.right * (float)AS_SHOT_RANGE ) + stPosMinus;

				// ポスト前チェック(その1)
				if ( CheckEnemyLonelyCrossBomberArea( chkSelf, SelfData.nowpos2,
				                                      NIKU_DATA.ComboPostTop[(int)postID],
				                                      stPos, edPos, stPosMinus, edPosMinus ) == true )
				{
					getTargetID = (int)postID;
					// The first matching post ends the search through the posts for this target.
					break;
				}
			}
			// Stops at the nearest target that has a matching post, so farther targets never
			// decide the result.
			if ( getTargetID != -1 )
			{
				break;
			}
		}
		
		
		// 近距離に誰もいない場合こちらへ
		if ( getTargetID == -1 )
		{
			// Fallback for when no target fits a corridor: the four posts are ranked by their
			// distance from the phase character.
			List<NikuValueSort> tmpLIST = new List<NikuValueSort>();
			// ポスト最大数分繰り返し。
			foreach ( NIKU_ENUMS.ROPEINF postID in postinf )
			{
				float chkDist = (float)NikuMath.GetPoint2Dist( SelfData.nowpos2, NIKU_DATA.ComboPostTop[(int)postID] );
				tmpLIST.Add( new NikuValueSort( (int)postID, chkDist ) );
			}
			
			// 距離順にポストをソートする.
			tmpLIST.Sort( );
			
			// 一番近い物を格納.
			getTargetID = tmpLIST[0].BallID;
		}
		
		// The chosen value is always one of the four post enums, because the fallback never leaves
		// it at -1.
		return (NIKU_ENUMS.ROPEINF)getTargetID;
	}

	/// <summary>
	/// ひとりじゃない時のクロスボンバー専用実装.
	/// ターゲット先チェック
	/// </summary>
	private bool CheckEnemyLonelyCrossBomberArea( int _chrid, Vector2 _st, Vector2 _ed, Vector2 _stR, Vector2 _edR, Vector2 _stL, Vector2 _edL )
	{
		// チェック位置.
		Vector2 chkPos = new Vector2( G_Ring.ChrList[_chrid].nowpos.x, G_Ring.ChrList[_chrid].nowpos.y );
		// 基点座標.
		Vector2 vec01 = _st;
		// 法線ベクトル算出
		double jmp = NikuMath.GetPoint2Ang( _st, _ed ) - 90.0;
		// 法線方向にAS_SHOT_RANGE延ばした座標から制限線が引かれ、内側判定必須.
		Vector2 vec03 = NikuMath.GetAng2Vect( AS_SHOT_RANGE, jmp );
		// Three side tests on the target position. It must not be negative against the base line
		// through _st, must not be negative against the first corridor edge, and must not be
		// positive against the second edge. A zero result counts as inside for all three.
		if ( NikuMath.ChkSide( chkPos, vec01, vec03 ) < 0 )
		{
			return false;
		}
		// 左右V字で同じ事やる.
		if ( NikuMath.ChkSide( chkPos, _stR, _edR ) < 0 )
		{
			return false;
		}
		// V字左
		if ( NikuMath.ChkSide( chkPos, _stL, _edL ) > 0 )
		{
			return false;
		}
		return true;
	}
	#endregion
	
	#region 3Dクラッシュ
	/// <summary>
	/// 3D クラッシュ
	/// </summary>
	public void PhaseSP_3DCrush( )
	{
		// The public entry starts the whole sequence as a coroutine and returns immediately.
		StartCoroutine( _PhaseSP_3DCrush() );
	}
	private IEnumerator _PhaseSP_3DCrush()
	{
		// Collects the attacker and receiver IDs and their ball, status and life objects, so each
		// step of the sequence shares the same data.
		var execInfo = new ThreeDimensionCrushInfo();
		execInfo.Initialize(G_SklUseID, G_SklHitID);

		// The weak-point check is done once, before anything moves, and the damage value computed
		// from it is used later in _3DCrush_Grapple.
		execInfo.isWeakPoint = ChkHitWeak( G_SklHitID, G_SklUseID, -1, true );
		execInfo.skillDmg = GetSkillDamageWeakCheck( G_SklHitID, execInfo.isWeakPoint );

		_3DCrush_Setup(execInfo);

		yield return this.WaitForFixedSeconds(0.5f);

		//---------------------------
		// 1vs1のカットインセット
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true );
		//---------------------------

		yield return StartCoroutine( _3DCrush_JumpToHead( execInfo ) );

		//---------------------------
		// カットインタイム
		yield return StartCoroutine( StartToEndCutinCo( null, null, null ) );
		//---------------------------

		yield return StartCoroutine( _3DCrush_Grapple(execInfo) );

		// Short pause between the swing and the spinning jump.
		yield return this.WaitForFixedSeconds(0.2f);

		yield return StartCoroutine( _3DCrush_SpinningJump(execInfo) );

		// The real damage was already applied and shown at the end of _3DCrush_Grapple. This call
		// passes 0 damage and displays 0, and its result goes to spMobAnaStart.
		var totalDamage = (int)ACTUAL_SP_UpdateDmage(
			G_SklHitID, G_SklUseID, 0, 0,
			NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, 0, false, false, true );
		yield return StartCoroutine( spMobAnaStart( totalDamage ) );

		// Cleanup must run before TURNEND, because it restores SortFlag, the camera and both
		// characters.
		_3DCrush_Cleanup(execInfo);

		SetPhaseSts( PHASE_STS.TURNEND );
	}

	private void _3DCrush_Setup(ThreeDimensionCrushInfo execInfo)
	{
		execInfo.atkBall.BackFireOFF();
		execInfo.atkBall.ChgChrIdleOFF();
		execInfo.atkLife.SetGuageDispOFF( );
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		execInfo.atkBall.SetOffsetRotZ( 0.0f );
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.SetGuageDispOFF( );
		_DispSpChrEffectJump( false, new int[]{ G_SklHitID, G_SklUseID } );		// エフェクトを一時OFFへ.

		// If the blood prefab is not found, setup simply ends. _3DCrush_Grapple checks for null
		// and skips the blood effect.
		if ( (execInfo.bloodPrefab = _GetSpCommonEffectPrefab( "Particle_Blood_L" ))  == null )
			return;
	}

	private IEnumerator _3DCrush_JumpToHead(ThreeDimensionCrushInfo execInfo)
	{
		var rcvPos2 = execInfo.rcvStatus.nowpos2;

		// カメラを受け手に寄せる
		RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);

		// The landing point is above the receiver by the attacker's radius plus 0.9 of the
		// receiver's radius. With sizes 40 and 50, that is 85 units up.
		var jumpTarget = rcvPos2 + ( Vector2.up * ( execInfo.atkStatus.sizeH + ( execInfo.rcvStatus.sizeH * 0.9f ) ) );
		// The jump height grows with the receiver's scale: 80 + 70 × chrScale, which gives 150 at
		// scale 1.
		execInfo.atkBall.SetCommonJumpTurnTo( jumpTarget, 80.0f + 70.0f  * execInfo.rcvStatus.chrScale , 2.0f, 0.0f, 2 );
		StartCoroutine( execInfo.atkBall.ShadowScaleOut( 0.1f, 0.0f, 0.0f, 0.0f, Easing.Linear ) );
		// Blocks until the attacker's jump has finished before the draw order is changed.
		yield return StartCoroutine( execInfo.atkBall.WaitForConfReady( ) );

		// Passing false puts the receiver in front (860) and the attacker behind (844).
		yield return StartCoroutine( _3DCrush_ChangePriority( false, execInfo ) );

		// 攻撃者がどっかに行ってしまうのに修正.
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.atkBall.ChgChrIdleOFF();
	}

	private IEnumerator _3DCrush_ChangePriority(bool isSetInFront, ThreeDimensionCrushInfo execInfo)
	{
		// Automatic sorting is switched off so the fixed priorities set here are kept. Only
		// _3DCrush_Cleanup sets it back on.
		SortFlag = false;
		// Waits for the end of the frame before writing the priorities.
		yield return YieldInstructionCache.WaitForEndOfFrame;
		if (isSetInFront)
		{
			execInfo.atkStatus.chrBall.SetPriority(860);
			execInfo.rcvStatus.chrBall.SetPriority(844);
		}
		else
		{
			execInfo.atkStatus.chrBall.SetPriority(844);
			execInfo.rcvStatus.chrBall.SetPriority(860);
		}
		yield return YieldInstructionCache.WaitForFixedUpdate;
	}

	private IEnumerator _3DCrush_Grapple(ThreeDimensionCrushInfo execInfo)
	{
		execInfo.rcvBall.ChgChrIdleOFF();
		execInfo.rcvLife.SetGuageDispOFF( );
		var atkBall = execInfo.atkBall;
		var atkStatus = execInfo.atkStatus;
		float atkSize = atkStatus.sizeH;
		var rcvBall = execInfo.rcvBall;
		var rcvStatus = execInfo.rcvStatus;
		float rcvSize = rcvStatus.sizeH;
		// The swing pivots on a point below and left of the receiver's centre. With the receiver
		// at (0,0) and size 40, the pivot is (-10,-40).
		Vector3 rcvFootPivotPos= rcvStatus.nowpos - Vector3.up * rcvSize - Vector3.right * rcvSize / 4.0f;
		Vector3 rcvStartPos = rcvStatus.nowpos;

		rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

		// 攻撃者が相手に掴みかかる
		yield return StartCoroutine(Fade.FloatFade(t =>
		{
			// Over 0.8 seconds the receiver's head tilts to -25 degrees, and the attacker's arm
			// angle goes from 0 to -180. The attacker is placed at the end of that arm, measured
			// from the receiver's neck.
			float headRotZ = Fade.Lerp( 0.0f, -25.0f, t, Easing.QuadIn );
			rcvBall.SetHeadOnlyAngle( headRotZ );

			Vector3 head = rcvStartPos + Vector3.up * rcvSize * 0.5f;
			Vector3 neck = head + Vector3Extensions.GetZRotated( Vector3.up, headRotZ ) * rcvSize * 0.4f;
			float armRotZ = Fade.Lerp( 0.0f, -180.0f, t, Easing.QuadIn );
			Vector3 hand = neck + Vector3Extensions.GetZRotated( Vector3.up, armRotZ ) * atkSize + Vector3.right * Fade.Lerp( 0.0f, rcvSize / 2.0f, t, Easing.QuadIn );

			atkBall.SetOffsetRotZ( armRotZ );
			atkStatus.setNowPos(hand);
		}, 0.8f));

		// 移動先の座標.
		Vector3 leftPos = rcvStartPos + Vector3.right * -3.0f;
		// The shake swings the receiver between 3 units left and 3 units right of its start.
		Vector3 rightPos = rcvStartPos + Vector3.right * 3.0f;

		// 移動を開始させる（キャラごと移動）.
		yield return StartCoroutine(Fade.FloatFade(t =>
		{
			float tWave = t;
			// The wave output is fed back in as input five times, which repeats the wave animation
			// within one pass of t.
			for (int i = 0; i < 5; i++)
			{	// ウェーブのアニメーションを数回繰り返す
				tWave = NikuMath.LerpWave(0, 1, tWave, NikuMath.EASINGWAVE.LinearWave);
			}
			// The elastic curve starts at 0, is 0.5 at the midpoint and ends at 1, so the receiver
			// finishes the shake at the right-hand point.
			var pos = Fade.Lerp(leftPos, rightPos, _3DCrush_EaseInOutElastic(tWave), Easing.Linear);
			rcvStatus.setNowPos(pos);

			// The head angle eases from -25 to KUMO_ROT_MOVERT2Z, and the attacker's hand stays
			// fixed at -180 relative to the receiver's neck.
			float headRotZ = Fade.Lerp( -25.0f, ( KUMO_ROT_MOVERT2Z ), t, Easing.QuadOut );
			rcvBall.SetHeadOnlyAngle( headRotZ );

			Vector3 head = pos + Vector3.up * rcvSize * 0.5f;
			Vector3 neck = head + Vector3Extensions.GetZRotated( Vector3.up, headRotZ ) * rcvSize * 0.4f;
			Vector3 hand = neck + Vector3Extensions.GetZRotated( Vector3.up, -180.0f ) * atkSize + Vector3.right * rcvSize / 2.0f;
			atkStatus.setNowPos(hand);
		}, 1.0f));

		if ( execInfo.bloodPrefab != null )
		{
			// 血吹き出し表示.
			GameObject tmpgo = null;
			tmpgo = UnityEngine.Object.Instantiate( execInfo.bloodPrefab, Vector3.zero, Quaternion.LookRotation( Vector3.forward ) ) as GameObject;
			if ( tmpgo != null )
			{
				NGUITools.SetLayer( tmpgo, execInfo.rcvBall.gameObject.layer );
				
				// The blood is attached to the receiver, scaled to its size, set 0.9 radius below
				// its centre and tilted -45 degrees. Destroy removes it after one second.
				tmpgo.transform.parent = execInfo.rcvBall.transform;
				tmpgo.transform.localScale = Vector3.one * rcvStatus.chrScale;
				tmpgo.transform.localPosition = Vector3.up * -rcvSize * 0.9f;
				tmpgo.transform.eulerAngles = Vector3.forward * -45.0f;
				
				// 削除.
				UnityEngine.Object.Destroy( tmpgo, 1.0f );
			}
		}
		// ヒット音再生
		SoundManagerUI.Instance.PlaySE( SeId.SE_30, 1.0f );
		// SE表示
		_StartSkillOnomatopoeia( G_SklHitID, 0.0f, -( rcvSize + 70.0f ), true );

		// 攻撃者が相手を振り上げる
		G_BoundEffect.SetBoundEx( 150.0, 0.005f, false );
		// Swing up over 0.8 seconds. _3DCrush_EaseOutElastic gives 0 at the start and 1 at the
		// end, so the receiver rotates from 0 to 90 degrees.
		yield return StartCoroutine(Fade.FloatFade(t =>
		{
			float rotZ = Fade.Lerp(0.0f, 90.0f, _3DCrush_EaseOutElastic(t), Easing.Linear);
			rcvBall.SetOffsetRotZ(rotZ);

			float headRotZ = KUMO_ROT_MOVERT2Z - rotZ * 0.3f;
			rcvBall.SetHeadOnlyAngle(headRotZ);

			// The receiver's position is rotated about the foot pivot. With start (0,0) and size
			// 40, rotZ 0 gives (0,0) and rotZ 90 gives (-50,-30). The swing therefore starts from
			// the pre-shake spot.
			var legPos = 
				new Vector3(
					rcvFootPivotPos.x - Mathf.Sin(rotZ * Mathf.Deg2Rad) * rcvSize + Mathf.Cos(rotZ * Mathf.Deg2Rad) * rcvSize / 4.0f,
					rcvFootPivotPos.y + Mathf.Cos(rotZ * Mathf.Deg2Rad) * rcvSize + Mathf.Sin(rotZ * Mathf.Deg2Rad) * rcvSize / 4.0f);

			// 座標更新.
			rcvStatus.setNowPos(legPos);

			Vector3 neck = legPos + Vector3Extensions.GetZRotated( Vector3.up, rotZ ) * rcvSize * 0.5f;
			Vector3 head = neck + Vector3Extensions.GetZRotated( Vector3.up, headRotZ ) * rcvSize * 0.4f;
			// The arm angle follows the body's rotation, minus an angle that eases from 180 to
			// 135.
			float armRotZ = rotZ - Fade.Lerp(180.0f, 135.0f, _3DCrush_EaseOutElastic(t), Easing.Linear);
			Vector3 hand = head + Vector3Extensions.GetZRotated( Vector3.up, armRotZ ) * atkSize + Vector3.right * rcvSize / 2.0f;
			
			atkBall.SetOffsetRotZ(armRotZ);
			atkStatus.setNowPos( hand );
		}, 0.8f));

		execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE );

		_SetSpeedDownStatus( execInfo.rcvId, 3, 0.1f );
		// This is the damage step of the skill. It applies the weak-point-checked damage with the
		// skill's hit count and displays the result on the receiver.
		int totalDamage = (int)BKUP_SP_UpdateDmage(
			G_SklHitID, G_SklUseID, execInfo.skillDmg, (int)_GetSkillHitNum( ), NIKU_ENUMS.HIT_COUNT_TYPE.LAST );
		SetHitDmagePos( execInfo.rcvId, execInfo.atkId, totalDamage, false, false, true );
	}
	private float _3DCrush_EaseOutElastic(float t)
	{
		// The value is 0 at t=0 and 1 at t=1, and it rings past 1 in between, with the swing
		// shrinking as t grows.
		return Mathf.Sin(-13.0f * (t + 1.0f) * Mathf.PI * 0.5f) * Mathf.Pow(2.0f, -10.0f * t) + 1.0f;
	}
	private float _3DCrush_EaseInOutElastic(float p)
	{
		// The first half rises from 0 to 0.5 at p=0.5, and the second half settles from 0.5 to 1.
		// Both halves meet at 0.5.
		if (p < 0.5f)
			return 0.5f * Mathf.Sin(13.0f * (2.0f * p) * Mathf.PI * 0.5f) * Mathf.Pow(2.0f, 10.0f * ((2.0f * p) - 1.0f));

		return 0.5f * (Mathf.Sin(-13.0f * ((2.0f * p - 1.0f) + 1.0f) * Mathf.PI * 0.5f) * Mathf.Pow(2.0f, -10.0f * (2.0f * p - 1.0f)) + 2.0f);
	}

	private IEnumerator _3DCrush_SpinningJump(ThreeDimensionCrushInfo execInfo )
	{
		var jumperStatus = execInfo.atkStatus;
		var jumperBall = jumperStatus.chrBall;
		var startPos = (Vector3)jumperStatus.nowpos2;
		// Moves the attacker 50 units up in total over 0.5 seconds and turns it from its current
		// offset angle to 720 degrees, which is two full turns.
		var landingPos = startPos + Vector3.up * 50;
		var height = 200;
		var duration = 0.5f;
		var rotationCount = 2;

		var startAngle = jumperBall.GetOffsetRotZ();
		var endAngle = 360 * rotationCount;

		yield return StartCoroutine(Fade.FloatFade(t =>
		{
			var pos = Fade.Lerp(startPos, landingPos, t, Easing.Linear);
			jumperStatus.setNowPos( pos );

			// The visual height rises to 200 at t=0.5 and falls back to 0 at t=1, eased on both
			// halves.
			float yOffset = 0f;
			if ( t <= 0.5f )
				yOffset = Fade.Lerp( 0.0f, height, t / 0.5f, Easing.QuadOut );
			else
				yOffset = Fade.Lerp( 0.0f, height, ( 1.0f - t ) / 0.5f, Easing.QuadOut );
			jumperBall.SetOffsetPos( new Vector2( 0, yOffset ) );

			float rotZ = Fade.Lerp(startAngle, endAngle, t, Easing.Linear);
			jumperBall.SetOffsetRotZ(rotZ);

		}, duration, false));

		// Clears the head tilt left over from the grapple.
		execInfo.rcvBall.SetHeadOnlyAngle( 0.0f );
	}
	
	private void _3DCrush_Cleanup(ThreeDimensionCrushInfo execInfo)
	{
		// Restores the camera and automatic sorting. Each character is restored only if it is
		// still alive, and life gauges are shown only where ChkMyClientEnemy returns true.
		RingCamera.ZoomOUT();
		SortFlag = true;

		if (execInfo.atkStatus.isEnemyAlive)
		{
			execInfo.atkBall.ChgChrIdleON();
			execInfo.atkBall.SetOffsetRotZ( 0.0f );
			if (ChkMyClientEnemy( execInfo.atkId ))
			{
				execInfo.atkLife.SetGuageDispON();
			}
			_DispSpChrEffectJump( true, new int[]{ execInfo.atkId } );
		}

		if (execInfo.rcvStatus.isEnemyAlive)
		{
			execInfo.rcvBall.ChgChrIdleON();
			execInfo.rcvBall.SetOffsetRotZ(0.0f);
			// The receiver goes back to the position stored in rcvInitialPos, which undoes the
			// drift from the shake, the swing and the attacker's moves.
			execInfo.rcvStatus.setNowPos(execInfo.rcvInitialPos);
			execInfo.rcvBall.SetHeadOnlyAngle( 0.0f );
			execInfo.rcvStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
			if (ChkMyClientEnemy( execInfo.rcvId ))
			{
				execInfo.rcvLife.SetGuageDispON();
			}
			_DispSpChrEffectJump( true, new int[]{ execInfo.rcvId } );
		}
	}
	#endregion

	#region 地獄のサーカス
	/// <summary>
	/// 地獄のサーカス
	/// </summary>
	public void PhaseSPHellRevelationStart()
	{
		// Unlike PhaseSP_3DCrush, this wrapper runs the setup synchronously. The motion itself
		// starts as a coroutine at the end of that setup.
		_PhaseSPHellRevelationStart();
	}

	public void HellRevelationStartSkillArrow( bool _firstFlag )
	{
		int rank = G_Ring.ChrList[G_Ring.G_PhaseID].skillRank;
		// The aiming radius is the rank's hit radius divided by 1.75. With a hit radius of 175,
		// the input area is 100.
		float radi = HellRevelationInfo.GetHitAreaRadiusByRank( rank ) / 1.75f;

		_InputAreaRadius( _firstFlag, 360f, radi );
	}
	private void _PhaseSPHellRevelationStart()
	{
		var execInfo = new HellRevelationInfo();
		execInfo.Initialize( G_SklUseID );

		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false );

		// The phase waits in SKLEXECWAIT while the coroutine runs. _PhaseSPHellRevelation moves it
		// to TURNEND at the end.
		SetPhaseSts( PHASE_STS.SKLEXECWAIT );

		execInfo.atkBall.ChgChrIdleOFF();

		StartCoroutine( this._PhaseSPHellRevelation( execInfo ) );
	}

	private IEnumerator _PhaseSPHellRevelation( HellRevelationInfo execInfo )
	{
		// Waits one fixed step after the setup before the area effect begins.
		yield return YieldInstructionCache.WaitForFixedUpdate;

		CommonDropToFilterBackOutsideOfCircle( execInfo, execInfo.hitAreaRadius );

		yield return StartCoroutine( HellRevelationCarpetBombingMotion( execInfo ) );

		yield return this.WaitForFixedSeconds( 0.5f );

		// After the motion and a half-second pause, the attacker returns to its waiting pose and
		// idle state with zero rotation, and the camera zooms out.
		execInfo.atkStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.WAIT );
		execInfo.atkBall.ChgChrIdleON();
		execInfo.atkBall.SetOffsetRotZ( 0.0f );
		RingCamera.ZoomOUT();

		// The total damage gathered in execInfo during the motion is passed to the mob animation
		// before the turn ends.
		yield return StartCoroutine( spMobAnaStart( execInfo.totalDamage ) );

		SetPhaseSts( PHASE_STS.TURNEND );
		yield break;
	}
	#endregion
}
