/*
 * Routes per-slot battle requests to the shared G_instance, which holds three kinds of state:
 * logical character state in G_Ring.ChrList, ball visuals in G_ChrBall, and life gauges and icons
 * in G_ChrLife and G_ChrInfo. Most methods are thin static wrappers that index these arrays by
 * slot id. The exceptions are the weak-point hit checks, the hit counter, the death-wait coroutine
 * and the SP filter fades, which combine several of these stores and start coroutines on
 * G_instance. Status bits go through setStatusFlag, clrStatusFlag and chkStatusFlag on the
 * character. The paired set and clear wrappers use the same mask, so they must be called in
 * matching pairs. Nearly every wrapper indexes without a bounds check, so G_instance and its
 * arrays must be populated before any call.
 */
using UnityEngine;
using System.Collections;
using System;			// Action<>
using System.Collections.Generic;
using static NIKU_ENUMS;
using Beltelio;

// 画面制御 for Single_Game_Battle scene
public partial class SeqBattle : UIBase
{
	// HPゲージ表示
	public static void SetBallGuageON(int _chid)
	{
		// _chid is used directly as an index into G_ChrLife, so it must already be a valid slot.
		G_instance.G_ChrLife[_chid].SetGuageDispON();
	}
	public static void SetBallGuageOFF(int _chid)
	{
		G_instance.G_ChrLife[_chid].SetGuageDispOFF();
	}

	// スキル、コンボ、それぞれ通常時と反射時で変える --2014/10/08
	public static void SetSkillAttackON(int _chid)
	{
		// isBreakOn is read fresh on each call, so the attribute passed to the ball effect matches
		// the character's current break state. NextSpFireOnOff then runs after the skill back fire
		// is set.
		bool breakflag = G_instance.G_Ring.ChrList[_chid].isBreakOn;
		G_instance.G_ChrBall[_chid].BackFireSkillAttackON(RingCashManager.GetCharaAttribute(_chid, breakflag));
		G_instance.G_ChrBall[_chid].NextSpFireOnOff();
	}
	public static void SetSkillChargeON(int _chid)
	{
		bool breakflag = G_instance.G_Ring.ChrList[_chid].isBreakOn;
		G_instance.G_ChrBall[_chid].BackFireSkillChargeON(RingCashManager.GetCharaAttribute(_chid, breakflag));
	}
	//コンボ時なにか変える、スキル使用した瞬間 --2014/10/08
	public static void SetComboAttackON(int _chid)
	{
		bool breakflag = G_instance.G_Ring.ChrList[_chid].isBreakOn;
		G_instance.G_ChrBall[_chid].BackFireComboAttackON(RingCashManager.GetCharaComboType(_chid, breakflag), RingCashManager.GetCharaAttribute(_chid, breakflag));
	}
	//コンボ時なにか変える、スキルターゲットに届いた瞬間 --2014/10/08
	public static void SetComboAttackExecute(int _chid)
	{
		G_instance.G_ChrBall[_chid].BackFireComboAttackExecute();
	}

	// ボス火炎用モードを生成  火炎
	public static void SetBossFireON(int _chid)
	{
		bool breakflag = G_instance.G_Ring.ChrList[_chid].isBreakOn;
		G_instance.G_ChrBall[_chid]._BossBackFireOn(RingCashManager.GetCharaAttribute(_chid, breakflag));
	}
	
	// ボス火炎用モードを消滅
	public static void SetBossFireOFF(int _chid)
	{
		G_instance.G_ChrBall[_chid]._BossBackFireOff();
	}
	
	// ボス火炎用モードを表示切り替え
	public static void DispBossFire(int _chid, bool _b)
	{
		G_instance.G_ChrBall[_chid]._DispBossFire(_b);
	}
	
	// スキル発動用モードを生成
	public static void SetSkillAuraOFF(int _chid)
	{
		G_instance.G_ChrBall[_chid].BackFireOFF();
	}
	
	// 行動不能ON
	public static void SetIconBlightON(int _chid)
	{
		G_instance.G_ChrInfo[_chid].SetSkillBlightOn();
	}
	
	// 行動不能OFF
	public static void SetIconBlightOFF(int _chid)
	{
		G_instance.G_ChrInfo[_chid].SetSkillBlightOFF();
	}
	// 次SPアタックバースト表示ON
	public static void SetNextSpFireOn(int _chid, bool _backFireFlag = true)
	{
		// --2014/10/08  -------------------------
		if (_backFireFlag) {
			// A value of -1 from GetBossSlotL means no boss. When the boss shares this slot, its
			// fire is hidden while the burst shows. SetNextSpFireOff restores it, so with the boss
			// in slot 3, On(3) hides the fire and Off(3) shows it again. Passing _backFireFlag as
			// false skips this pairing.
			int _bossSlot = G_instance.G_Ring.GetBossSlotL();	// ボスと重なっていてバーストだけ消えないように
			if (_bossSlot == _chid && _bossSlot != -1) {
				SetBossFireOFF(_chid);
			}
		}
		// ------------------------------------------
		bool breakflag = G_instance.G_Ring.ChrList[_chid].isBreakOn;
		G_instance.G_ChrBall[_chid].NextSpFireOn(RingCashManager.GetCharaAttribute(_chid, breakflag));
	}
	
	// 次SPアタックバースト非表示
	public static void SetNextSpFireOff(int _chid, bool _backFireFlag = true)
	{
		// --2014/10/08  -------------------------
		if (_backFireFlag) {
			int _bossSlot = G_instance.G_Ring.GetBossSlotL();	// ボスと重なっていてバーストだけ消えないように
			if (_bossSlot == _chid && _bossSlot != -1) {
				SetBossFireON(_chid);
			}
		}
		// ------------------------------------------
		G_instance.G_ChrBall[_chid].NextSpFireOnOff();
	}
	
	// カーソル表示
	public static void SetTurnCursorOn(int _chid, bool _isCoop, bool _isMyturn)
	{
		// This is the only cursor path with a length guard. A negative _chid is still not checked.
		if( G_instance.G_ChrBall != null && G_instance.G_ChrBall.Length > _chid ) {
			G_instance.G_ChrBall[_chid]._SetCursorON(_isCoop, _isMyturn);
		}
	}
	
	// カーソル消去
	public static void SetTurnCursorOff()
	{
		// Clears 4 slots outside PvP and 8 slots in PvP, so G_ChrBall needs at least that many
		// entries.
		int n = isNotPvpMode? 4 : 8;
		for( int i = 0; i < n; i ++ )
		{
			G_instance.G_ChrBall[i]._SetCursorOFF();
		}
	}
	
	// コマ周りのアニメーション設定
	static void SetTurnAnimation()
	{
		int n = isNotPvpMode? 4 : 8;
		for( int i = 0; i < n; i++ )
		{
			G_instance.G_ChrBall[i].SetTurnAnimationCircle();
		}
	}
	
	// コマ周りの表示設定
	static void SetCircleRarity()
	{
		// Outside PvP, the four info positions of the local client's team are mapped to slot ids
		// through GetINFO2CHR.
		if( GetBattleMode() == SessionMode.PVP ) return;
		
		for( int i = 0; i < 4; ++i )
		{
			int chid = GetINFO2CHR( i , GetMyClientTeam());
            int rank = StageDataManager.Instance.GetCharaPureRarity(chid, G_instance.G_Ring.ChrList[chid].isBreakOn);//ビート中は本来の力で解放していくと
            
			// The 1-based rarity rank becomes a 0-based enum value, so rank 1 maps to value 0 and
			// rank 5 maps to value 4.
			G_instance.G_ChrBall[chid].SetRarityCircle( (ChrBall.CIRCLE_RARITY)(rank-1) );
		}
	}
	
	/// <summary>
	/// Returns true immediately in PvP, so a caller waiting on this never stalls there. Otherwise
	/// it returns false at the first of the four balls that is not ready.
	/// </summary>
	static bool CheckCircleRarityInitialize()
	{
		if( GetBattleMode() == SessionMode.PVP ) return true;
		
		for( int i = 0; i < 4; ++i )
		{
			int chid = GetINFO2CHR( i , GetMyClientTeam());
			if( G_instance.G_ChrBall[chid].CheckRarityCircleInitialize() == false )
				return false;
		}
		return true;
	}

	static void RarityCircleAnimationAllStart()
	{
		if( GetBattleMode() == SessionMode.PVP ) return;
	
		for( int i = 0; i < 4; ++i )
		{
			int chid = GetINFO2CHR( i , GetMyClientTeam());
			G_instance.G_ChrBall[chid].RarityCircleAnimStart();
		}
	}
	
	// すべてのキャラクターの回復アニメーションを強制停止
	void RarityCircleAnimationAllStop()
	{
		if( GetBattleMode() == SessionMode.PVP ) return;
		
		for( int i = 0; i < 4; ++i )
		{
			int chid = GetINFO2CHR( i , GetMyClientTeam() );
			G_instance.G_ChrBall[chid].RarityCircleAnimStop();
		}
	}
	
	// コマ周りのアニメーションオブジェクト破棄
	public static void DeleteCircleRarity()
	{
		if( GetBattleMode() == SessionMode.PVP ) return;
		
		for( int i = 0; i < 4; ++i )
		{
			int chid = GetINFO2CHR( i , GetMyClientTeam());
			G_instance.G_ChrBall[chid].RarityCircleDelete();
		}
	}
	
	//--------------------------------------------------------------------
	// スローモード
	//--------------------------------------------------------------------
	
	// スロー状態取得
	public static bool ChkCharaStop( int _slotno )
	{
		// Returns true if any of the STOP, STUN, PETRIFIED or FREEZE flags is set. The Ture*
		// variants below each test a single flag. The dictionary indexer throws if a key is
		// absent.
		var chr = G_instance.G_Ring.ChrList[_slotno];
		
		if(
		chr.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG
		|| chr.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN].FLAG
		|| chr.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG
		|| chr.BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG )
		{
			return true;
		}
		return false;
	}
	
	public static bool TureChkCharaStop( int _slotno )
	{
		if(G_instance.G_Ring.ChrList[_slotno].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP].FLAG )
		{
			return true;
		}
		return false;
	}

	public static bool TureChkCharaPetrified( int _slotno )
	{
		if( G_instance.G_Ring.ChrList[_slotno].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED].FLAG )
		{
			return true;
		}
		return false;
	}

	public static bool TureChkCharaFreeze( int _slotno )
	{
		if(G_instance.G_Ring.ChrList[_slotno].BatStatusFlagDictionary[NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE].FLAG )
		{
			return true;
		}
		return false;
	}
	
	public static bool ChkCharaLive(int id)
	{
		// The && chain short-circuits, so the -1 and G_ChrBall length checks run before ChrList is
		// indexed. Out-of-range ids return false instead of throwing.
		if( G_instance.G_ChrBall != null && G_instance.G_ChrBall.Length > id && id != -1 && G_instance.G_Ring.ChrList[id].chkAliveChara(true) )
			return true;
		return false;
	}
	
	public static void SetCharaDead( int id )
	{
		G_instance.G_Ring.ChrList[id].deadChara();
	}
	
	public static void SetCharaPosi( int id , Vector3 _pos )
	{
		G_instance.G_Ring.ChrList[id].setNowPos(_pos, true);
	}
	public static void AddCharaPosi( int id , Vector2 _pos )
	{
		G_instance.G_Ring.ChrList[id].addNowPos(_pos);
	}
	public static void SetCharaVect( int id , double _spd , double _dir )
	{
		G_instance.G_Ring.ChrList[id].setMoveSpd(_spd);
		// The return value of setMoveDir decides whether the display direction of the ball is
		// refreshed.
		bool _dirChanged = G_instance.G_Ring.ChrList[id].setMoveDir(_dir);
		// The ball to turn is found through getChrid() on the character record, not through id
		// itself. The turn uses getDispDir(), not the raw _dir.
		if( _dirChanged )
			G_instance.G_ChrBall[G_instance.G_Ring.ChrList[id].getChrid()].ChgChrDir(G_instance.G_Ring.ChrList[id].getDispDir());
	}
	public static void SetCharaSpeed( int id , double _spd )
	{
		G_instance.G_Ring.ChrList[id].setMoveSpd(_spd);
	}
	public static void SetCharaDir( int id , double _dir )
	{
		if( G_instance.G_Ring.ChrList[id].setMoveDir(_dir) )
			G_instance.G_ChrBall[G_instance.G_Ring.ChrList[id].getChrid()].ChgChrDir(G_instance.G_Ring.ChrList[id].getDispDir());
	}
	
	public static Vector3 GetCharaPosi( int id )
	{
		return G_instance.G_Ring.ChrList[id].nowpos;
	}
	public static double GetCharaDir( int id )
	{
		return G_instance.G_Ring.ChrList[id].getMoveDir();
	}
	
	//--------------------------------------------------------------------
	// COMBOコントロール
	//--------------------------------------------------------------------

	public static void ClrComboUse( int id )
	{
		// Clears the 0x80000 bit that ChkComboHit reads, together with the combo-use state and the
		// ball's back fire.
		G_instance.G_Ring.ChrList[id].clrComboUse();
		
		G_instance.G_Ring.ChrList[id].clrStatusFlag(0x80000ul);
		// コンボヒットモードを解除
		G_instance.G_ChrBall[id].BackFireOFF();
	}
	
	/// <summary>
	/// Bit 0x80 is separate from the 0x80000 combo-hit bit. Setting one does not affect the other.
	/// </summary>
	public static void SetComboAtack( int id )
	{
		G_instance.G_Ring.ChrList[id].setStatusFlag(0x80ul);
	}
	public static void ClrComboAtack( int id )
	{
		G_instance.G_Ring.ChrList[id].clrStatusFlag(0x80ul);
	}
	public static bool ChkComboHit( int id )
	{
		return G_instance.G_Ring.ChrList[id].chkStatusFlag(0x80000ul);
	}

	//--------------------------------------------------------------------
	// KnockBackモード
	//--------------------------------------------------------------------

	public static void SetKnockBack( int id )
	{
	}
	public static void ClrKnockBack( int id )
	{
	}

	//--------------------------------------------------------------------
	// SKILLコントロール
	//--------------------------------------------------------------------

	public static void SetSkillAtackEX( int id )
	{
		// Sets and clears bit 0x8000 with no range or null guard.
		G_instance.G_Ring.ChrList[id].setStatusFlag(0x8000ul);
	}
	public static void ClrSkillAtackEX( int id )
	{
		G_instance.G_Ring.ChrList[id].clrStatusFlag(0x8000ul);
	}
	
	//--------------------------------------------------------------------
	// FORCE-STOPコントロール
	//--------------------------------------------------------------------
	public static void SetChrForceStop( int id )
	{
		// Force stop is bit 0x10000. SetChrForceStop and ClrChrForceStop must be paired by the
		// caller.
		G_instance.G_Ring.ChrList[id].setStatusFlag(0x10000ul);
	}
	public static void ClrChrForceStop( int id )
	{
		G_instance.G_Ring.ChrList[id].clrStatusFlag(0x10000ul);
	}
	
	//--------------------------------------------------------------------
	// HITカウント表示
	//--------------------------------------------------------------------
	public static void IncHitCount()
	{
		// Each call adds one to the ring counter, then pushes the new count to the HitCnt display
		// and to the item UI. RingAna.MaxHit is overwritten with the current count each time, not
		// compared with a previous maximum.
		G_instance.G_Ring.IncHitCount();
		HitCnt.Instance.SetHitCount(G_instance.G_Ring.GetHitCount());
		RingAna.MaxHit = G_instance.G_Ring.GetHitCount();
		G_instance.G_Item.UpdateHitCnt();
	}
	
	/// <summary>
	/// _waitはコルーチン内で呼ばれるフレーム数の指定。
	/// _delayは最初の処理開始時のディレイ
	/// </summary>
	public static void AddHitCount(int _cnt, float _wait = 0.05f, float _delay = 0.0f )
	{
		// Runs on G_instance, so the increments continue after this call returns. _wait and _delay
		// are passed on as seconds. With _cnt 3 and _wait 0.05, increments land at about t, t+0.05
		// and t+0.10.
		G_instance.StartCoroutine(G_instance._addHitCountCoroutine(_cnt, _wait, _delay));
	}
	/// <summary>
	/// Resets the ring counter and the display only. RingAna.MaxHit keeps its last value.
	/// </summary>
	void ClrHitCount()
	{
		G_Ring.ClrHitCount();
		HitCnt.Instance.ClrHitCount();
	}
	public IEnumerator _addHitCountCoroutine(int _cnt, float _wait, float _delay)
    {
		yield return YieldInstructionCache.WaitForFixedUpdate;	// 要素処理が終わっていない場合があるので--2014/5/14
		// A _delay of zero skips the extra wait. The fixed-update wait above always runs.
		if (_delay != 0)
        {
            yield return this.WaitForFixedSecondsIgnoreTimeScale(_delay);
        }
		while(true)
		{
			IncHitCount();
			// IncHitCount runs before the decrement, so _cnt of 0 or less still adds one hit. For
			// example, 0 becomes -1 and the loop breaks. No wait follows the final increment.
			if(--_cnt > 0)
			{
                yield return this.WaitForFixedSecondsIgnoreTimeScale(_wait);
				continue;
			}
			else
			{
				break;
			}
		}
	}
	public static void HideHitCount()
	{
		HitCnt.Instance.HideHitCount();
	}
	public static void ShowHitCount()
	{
		HitCnt.Instance.ShowHitCount();
	}
	
	//--------------------------------------------------------------------
	// 弾まるエフェクト
	//--------------------------------------------------------------------
	public static void SetBoundEffect(float _gul, float _time, bool _sideF = false)
	{
		// The SetBoundEffect* wrappers forward straight to G_BoundEffect with no checks of their
		// own.
		G_instance.G_BoundEffect.SetBound( _gul, _time, _sideF );
	}
	public static void SetBoundEffectEx(float _gul, float _time, bool _sideF = false, int _bound_num = 15)
	{
		G_instance.G_BoundEffect.SetBoundEx( _gul, _time, _sideF, _bound_num);
	}
	public static void SetBoundEffectEndless(float _gul)
	{
		G_instance.G_BoundEffect.SetBoundEndless( _gul );
	}
	public static void SetBoudEffectFinish()
	{
		G_instance.G_BoundEffect.SetBoundFinish();
	}
	public static void SetBoundEffectValue(float _gul)
	{
		G_instance.G_BoundEffect.SetBoundValue( _gul );
	}
	public static void SetBoundEffectGulWait(bool _setflg)
	{
		G_instance.G_BoundEffect.SetBoungGulWait( _setflg );
	}
	
	//--------------------------------------------------------------------
	// 外部参照用ステータスフラグ
	//--------------------------------------------------------------------
	public static bool ChkCharaStatus(int _id, ulong _flag)
	{
		bool ret = false;
		// Out-of-range or missing ring data returns false instead of throwing. A negative _id
		// passes the Count test and is not caught.
		if( G_instance.G_Ring != null && G_instance.G_Ring.ChrList != null && G_instance.G_Ring.ChrList.Count > _id )
			ret = G_instance.G_Ring.ChrList[_id].chkStatusFlag(_flag);
		return ret;
	}
	
	public static void SetCharaStatus(int _id, ulong _flag)
	{
		if( G_instance.G_Ring != null && G_instance.G_Ring.ChrList != null && G_instance.G_Ring.ChrList.Count > _id )
			G_instance.G_Ring.ChrList[_id].setStatusFlag(_flag);
	}
	
	public static void ClrCharaStatus(int _id, ulong _flag)
	{
		if( G_instance.G_Ring != null && G_instance.G_Ring.ChrList != null && G_instance.G_Ring.ChrList.Count > _id )
			G_instance.G_Ring.ChrList[_id].clrStatusFlag(_flag);
	}
	
	//--------------------------------------------------------------------
	// ヒットストップ用ステータスフラグ
	//--------------------------------------------------------------------
	public static void SetCharaHitStopStatus( int _id )
	{
		// Hit-stop bit 0x2000 has the same null and upper-bound guard as the generic status
		// helpers. The extra-damage helpers below have no guard.
		if( G_instance.G_Ring != null && G_instance.G_Ring.ChrList != null && G_instance.G_Ring.ChrList.Count > _id )
			G_instance.G_Ring.ChrList[_id].setStatusFlag(0x2000ul);
	}
	
	public static void ResetCharaHitStopStatus( int _id )
	{
		if( G_instance.G_Ring != null && G_instance.G_Ring.ChrList != null && G_instance.G_Ring.ChrList.Count > _id )
			G_instance.G_Ring.ChrList[_id].clrStatusFlag(0x2000ul);
	}
	
	//--------------------------------------------------------------------
	// 追加ダメージ用ステータスフラグ
	//--------------------------------------------------------------------
	public static void SetCharaExDmageStatus( int _id )
	{
		G_instance.G_Ring.ChrList[_id].setStatusFlag(0x4000ul);
	}
	
	public static void ResetCharaExDmageStatus( int _id )
	{
		G_instance.G_Ring.ChrList[_id].clrStatusFlag(0x4000ul);
	}
	
	/// <summary>
	/// The flag is not touched here. Damage is applied only when _dmgcnt is positive, and zero or
	/// negative values do nothing.
	/// </summary>
	public static void SetCharaExDmage( int _id, int _dmgcnt = 0,  int _posionAtkId = -1, bool _noefc = false )
	{
		int dmgVal = 0;
		if( _dmgcnt > 0 )	// フラグを立てるだけだと省エネ対応で適用に行かない事があったので、実ダメージを追加するように
		{
			int AtkId = -1;
			if( _posionAtkId != -1 )
				AtkId = _posionAtkId;
			
			// エフェクトなしの場合
			if( _noefc ) {
				// The no-effect path passes three extra trailing arguments to UpdateDmage. Both
				// paths cast the result to int and show it through SetHitDmagePos with attacker
				// -1.
				dmgVal = (int)G_instance.UpdateDmage( _id, AtkId, _dmgcnt, true, 1, 0, 1);
			}
			else {
				dmgVal = (int)G_instance.UpdateDmage( _id, AtkId, _dmgcnt, true);
			}
			G_instance.SetHitDmagePos( _id, -1, dmgVal, true, false, true );
		}
	}
	
	//--------------------------------------------------------------------
	// HITチェック
	//--------------------------------------------------------------------
	public static bool hasActiveWeakPoint(int chrId)
	{
		// Outside PvP, the weak point is active for the boss slot from GetBossSlotL, and for the
		// mid-boss slot only while GetMBossCount is above zero. With the boss in slot 3, chrId 2
		// is active only when GetMBossSlot returns 2 and the count is 1 or more. In PvP, it is
		// active only on characters where hasSpecialOrKKDBall is true.
		bool isWeakPointActive = true;
		if( isNotPvpMode )	// 救援時は1～3のスロットでのボス格増と、4スロットでのボスが有効です --2015/01/19
		{
			if( chrId != G_instance.G_Ring.GetBossSlotL() )
			{
				if( GetMBossCount() > 0 ){
					if( chrId != GetMBossSlot() ){
						isWeakPointActive = false;
					}
				}
				else {
					isWeakPointActive = false;
				}
			}
		}
		else 
		{				// 対人時は弱点特防のついているキャラが有効
			if( G_instance.G_Ring.ChrList[chrId].hasSpecialOrKKDBall == false ){
				isWeakPointActive = false;
			}
		}
		return isWeakPointActive;
	}
	
	/// <summary>
	/// The attacker's nowpos2 is always used. Its sizeH stands in for _hitsize when _hitsize is -1.
	/// Skill hits go through CheckSkillHitWeak and the others through _ChkHitWeak.
	/// </summary>
	public static bool ChkHitWeak(int _chkid, int _myid, int _hitsize = -1, bool _skillFlag = false, bool _counterFlag = false, bool _isPvpWeakHitManual = false )
	{
		if (!hasActiveWeakPoint(_chkid)) return false;
		
		bool hitflag = false;
		if( ! _skillFlag ) {
			if ( _hitsize == -1 ) {
				hitflag = G_instance._ChkHitWeak(_chkid, G_instance.G_Ring.ChrList[_myid].nowpos2, G_instance.G_Ring.ChrList[_myid].sizeH);
			}else{
				hitflag = G_instance._ChkHitWeak(_chkid, G_instance.G_Ring.ChrList[_myid].nowpos2, _hitsize);
			}
		}else{
			if ( _hitsize == -1 ) {
				hitflag = Instance.CheckSkillHitWeak(_chkid, G_instance.G_Ring.ChrList[_myid].nowpos2, G_instance.G_Ring.ChrList[_myid].sizeH);
			}else{
				hitflag = Instance.CheckSkillHitWeak(_chkid, G_instance.G_Ring.ChrList[_myid].nowpos2, _hitsize);
			}
		}
		
		// 対人カウントこうしんのタイミング
		if( isPvpMode ) 
		{
			if( hitflag )
			{
				if( ! _counterFlag )
				{
					// スキルの場合
					if( !_skillFlag || !G_instance.IsCtypeSkillFlag)
					{
						if (!_isPvpWeakHitManual) {	// 特殊ケース: 位置が適正ではないのに攻撃が効果をもたらす時にはここでのカウントアップも禁じます。弱点スキルなど用 --2015/03/06
							PvpWeakHitCountUp( _myid, _chkid, _hitsize );	// 本処理直後にカウントアップ処理がかかれてた
						}
					}
				}
			}
		}
		
		return hitflag;
	}
	
	/// <summary>
	/// 対人ダメージで弱点Hitカウンターをカウントアップする場合に使用
	/// </summary>
	public static void PvpWeakHitCountUp(int atkId, int rcvId, int hitSize = -1)
	{
		#region 対人弱点設置カウンター
		// Returns at once outside PvP, so the weak-hit counter only grows in PvP.
		if( isNotPvpMode )
			return;
		
		G_instance.G_Ring.ChrList[rcvId].IncWeakHitCnt();

		// 近い弱点SP表示位置を探しながら、そこのスケールを上げる
		Vector2 weakDispPos = G_instance._GetNearestWeakDispPos(
			rcvId,
			G_instance.G_Ring.ChrList[atkId].nowpos2,
			(hitSize == -1 ? G_instance.G_Ring.ChrList[atkId].sizeH : hitSize),
			false );
		G_instance.G_ChrLife[rcvId].SetWeakHitCounter( G_instance.G_Ring.ChrList[rcvId].GetWeakHitCnt(), weakDispPos );
		
		// SP奪取モードの処理（この先はハルク等のSPモードになってるキャラクター用処理です）
		if( G_instance.G_Ring.ChrList[rcvId].chkSpecialBall() || G_instance.G_Ring.ChrList[rcvId].chkKKDBall() )
		{
			// Nothing is snatched until the receiver's weak-hit count reaches GetSnatchHitCount.
			// For example, with a threshold of 3, the third counted hit triggers it.
			if( G_instance.G_Ring.ChrList[rcvId].GetWeakHitCnt() >= StageDataManager.Instance.GetSnatchHitCount() )
			{
				// 召喚Nシオンが入ってる時は --2014/7/14
				if(	!G_instance.G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].chkSpecialBall()
					&& !G_instance.G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].isInSkill )
				{
					// ハルクだけ他キャラクターに移ります。他は無効になります
					if( G_instance.G_Ring.ChrList[rcvId].chkSpecialBall() )
					{
						// Only a special ball transfers. It moves to the phase character, and the
						// steal id records who took it. A KKD ball is simply cleared below.
						G_instance.G_Ring.ChrList[G_instance.G_Ring.G_PhaseID].setSpecialBall(true);
						G_instance.G_Ring.ChrList[rcvId].SetStealChrID(G_instance.G_Ring.G_PhaseID);
					}
				}
				else {
					if( G_instance.G_Ring.ChrList[rcvId].chkSpecialBall() ){
						// When the phase character already has a special ball or is in a skill, no
						// transfer happens, and the steal id is set to 8 per the existing comment.
						G_instance.G_Ring.ChrList[rcvId].SetStealChrID(8);  // 召喚Nシオン用の無効敵IDは8なので制約かけてます --2014/7/14
					}
				}
				// Once the threshold is reached, the special and KKD balls, the extra weak points,
				// the 0x200000 bit and the aura visuals are all cleared, whichever branch ran
				// above.
				G_instance.G_Ring.ChrList[rcvId].clrSpecialBall();
				G_instance.G_Ring.ChrList[rcvId].clrKKDBall();
				G_instance.G_Ring.ChrList[rcvId].ClearAdditionalWeak();
				G_instance.G_Ring.ChrList[rcvId].clrStatusFlag(0x200000ul);	// 特攻弱点 --2015/06/17
				
				// 演出側
				G_instance.G_ChrBall[rcvId].SetWeakOFF();
				G_instance.G_ChrBall[rcvId].ClrSpKkdAuraEffect();		// ハルク用のSPエフェクト消す
			}
		}
		#endregion
	}

	/// <summary>
	/// スキルやコンボや反射などではないダメージで弱点チェック　2015/4以降はここを使用
	/// </summary>
	public static bool ChkHitWeakBullet(int _chkid, int _myid, Vector2 _mypos, int _hitsize = -1, bool _skillFlag = false) {
		// Unlike ChkHitWeak, the caller supplies the attacker position. A -1 size is replaced by
		// the attacker's sizeH truncated to int. PvP counting is always requested.
		if( _hitsize == -1 ) _hitsize = (int)G_instance.G_Ring.ChrList[_myid].sizeH;
		return G_instance._ChkHitWeakProc(_chkid, _mypos, _hitsize, _skillFlag, true);
	}
    /// <summary>
    /// _ChkHitWeakの処理部分抜き出し
    /// </summary>
	private bool _ChkHitWeakProc(int _chkid, Vector2 _mypos, int _hitsize, bool _skillFlag, bool countPvpWeakHit = true)
	{
		// Same gate and hit test as ChkHitWeak. In PvP, counting goes through _chiSpDropPVP, which
		// also handles facecopy; the skill, counter and manual exclusions do not apply.
		if (!hasActiveWeakPoint(_chkid)) 
			return false;
		
		// 上の方見ると、プレイヤーポジションが判別出来ない
		var hitflag = false;
		if( _skillFlag == false ) {
			hitflag = G_instance._ChkHitWeak(_chkid, _mypos, _hitsize);
		} else {
			hitflag = Instance.CheckSkillHitWeak(_chkid, _mypos, _hitsize);
		}
		
		if( isPvpMode && hitflag )
		{
			if ( countPvpWeakHit ) {
				Vector2 weakDispPos = _GetNearestWeakDispPos(
					_chkid,
					_mypos,
					_hitsize,
					false );
				G_instance._chiSpDropPVP(_chkid, weakDispPos);
			}
		}
		
		return hitflag;
	}
    /// <summary>
    ///対人時のSP弱点ドロップ共通化
    /// </summary>
	private void _chiSpDropPVP(int _chkid, Vector2 _weakPos)
	{
		#region 対人弱点設置カウンター
		G_Ring.ChrList[_chkid].IncWeakHitCnt();
		G_ChrLife[_chkid].SetWeakHitCounter( G_Ring.ChrList[_chkid].GetWeakHitCnt(), _weakPos );
		
		// SP奪取モードの処理（この先はハルク等のSPモードになってるキャラクター用処理です）
		if( G_Ring.ChrList[_chkid].chkSpecialBall() || G_Ring.ChrList[_chkid].chkKKDBall() ) {
			
			bool bShouldClearFacecopy = false;
			// bShouldClearFacecopy can only become true inside this threshold branch. Below the
			// threshold, no facecopy reload starts.
			if( G_Ring.ChrList[_chkid].GetWeakHitCnt() >= StageDataManager.Instance.GetSnatchHitCount() )
			{
				// 召喚Nシオンが入ってる時は --2014/7/14
				if(	! G_Ring.ChrList[G_Ring.G_PhaseID].chkSpecialBall() && ! G_Ring.ChrList[G_Ring.G_PhaseID].isInSkill )
				{
					// ハルクだけ他キャラクターに移ります。他は無効になります
					if( G_Ring.ChrList[_chkid].chkSpecialBall() ) {
						G_Ring.ChrList[G_Ring.G_PhaseID].setSpecialBall(true);
						G_Ring.ChrList[_chkid].SetStealChrID(G_Ring.G_PhaseID);
					}
				}
				else {
					if( G_Ring.ChrList[_chkid].chkSpecialBall() ){
						G_Ring.ChrList[_chkid].SetStealChrID(8);  // 召喚Nシオン用の無効敵IDは8なので制約かけてます --2014/7/14
					}
				}
				G_Ring.ChrList[_chkid].clrSpecialBall();
				G_Ring.ChrList[_chkid].clrKKDBall();
				G_Ring.ChrList[_chkid].ClearAdditionalWeak();
				G_Ring.ChrList[_chkid].clrStatusFlag(0x200000ul);	// 特攻弱点 --2015/06/17
				
				// 演出側
				G_ChrBall[_chkid].SetWeakOFF();
				G_ChrBall[_chkid].ClrSpKkdAuraEffect();		// ハルク用のSPエフェクト消す
				
				bShouldClearFacecopy |= _ClearFacecopyIfNeeded(_chkid);
			}
			
			if (bShouldClearFacecopy) {
				StartCoroutine(StartFacecopyEffectLoad());
			}
		}
		#endregion
	}
	
	public static bool ChkAllKill(int _chkside)
	{
		return G_instance._ChkAllKill(_chkside);
	}
	
	// キャラの死亡待ち待ち処理
	private bool ChkChrDeadNow(int _chrid)
	{
		if( G_Ring.ChrList[_chrid].chkUseChara() == false ) {
			// リーダースキル関連でボスのみ繰り返しエラーにフラグ立ってしまう事が判明
			return true;
		}
		if( G_Ring.ChrList[_chrid].chkAliveChara(false) == false ) {
			return true;
		}

		if( ChkCharaPlayer(_chrid) )
		{
			if( (int)RingStatus.GetLifeVal() == 0 ) {
				return true;
			}
		}
		else
		{
			if( G_Ring.ChrList[_chrid].getHitpoint() == 0 ) {
				return true;
			}
		}
		
		return false;
	}
	
	// キャラの死亡待ち待ち処理
	private IEnumerator _waitDeadAnime( int _rcvid )
	{
		// The first wait lets the current fixed step finish. The coroutine then exits before
		// touching the counter if the slot is a summon or is already considered dead, which keeps
		// K_WaitDeadAnimeProcessCount balanced.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		// 死んだことにされているか、復活した場合はリターン
		if( G_Ring.ChrList[_rcvid].chkSummonsChara() || G_Ring.ChrList[_rcvid].IsConsideredDead )
			yield break;
		
		// Stays above zero while any death sequence that got past the early exit has not reached
		// its final decrement.
		K_WaitDeadAnimeProcessCount++;
		
		// ボス格以外は回復バーの表示が消えるまで死亡演出は行わない
		if( RingCashManager.GetBossSlot() != _rcvid )
		{
			// A non-boss slot waits each fixed step until its HP bar is gone or the slot stops
			// being used. The boss skips this wait.
			while( G_Ring.ChrList[_rcvid].chkUseChara() && G_ChrLife[_rcvid].ChkHpBar() ) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		
		SetBossFireOFF( _rcvid );	// ボス炎を消す
		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_54, 1.0f );	// タマが爆発する音
		
		// カウンター中の場合前後して処理するとバグるので、
		// カウンターも終了させておく
		if( G_Ring.ChrList[_rcvid].isInCounter ) {
			GetChrBall(_rcvid).CancelCounter();
		}
		
		G_Ring.ChrList[_rcvid].deadChara();
		// A boss whose property equals 0x800 exactly gets SetDead after a 0.5 s fixed wait.
		// Non-boss slots get it at once, after deadChara has already run.
		if (_rcvid == StageDataManager.Instance.GetBossSlot(-1)) { //ボス
			if (StageDataManager.Instance.GetCharaProperty(_rcvid, -1) == 0x800ul) {//数字持ちのボスは特別に表情側に遅延させる必要がある
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);
				G_ChrBall[_rcvid].SetDead();
			}
		}else{ //それ以外
			G_ChrBall[_rcvid].SetDead();
		}

		G_ChrBall[_rcvid].ClrIcnFlagAll();
		// ClrStatusIconEffect runs as its own coroutine and is not awaited, so the resets below
		// run immediately.
		StartCoroutine(G_ChrBall[_rcvid].ClrStatusIconEffect());
		G_ChrBall[_rcvid].ResetStatusEffectALL();
		G_ChrBall[_rcvid].ClrBatStatusEffectAll();
        G_ChrBall[_rcvid].ClearAllSpecialStatus();
		
		// コマのdie打消し待ち
		while(true){
			if(G_Ring.ChrList[_rcvid].chkLeaveChara() == true){
				break;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// HPバー、最大HPバー非表示
		G_ChrLife[_rcvid].SetClearDamageAnime();
		
		K_WaitDeadAnimeProcessCount--;
	}
	

	public static void SetSpFilterON( bool _strongF = false )
	{
		// Black is set with full alpha, then alpha is overridden to 0.75 for the strong variant
		// and 0.5 otherwise.
		G_instance.G_SprSpFilterMD.color = new Color32(0,0,0,255);
		if( _strongF )
			G_instance.G_SprSpFilterMD.alpha = 0.75f;
		else
			G_instance.G_SprSpFilterMD.alpha = 0.5f;
		G_instance.G_SprSpFilterMD.enabled = true;
	}
	
	public static void SetSpFilterOFF()
	{
		G_instance.G_SprSpFilterMD.enabled = false;
	}

	public static bool ChkSpFilter()
	{
		return G_instance.G_SprSpFilterMD.enabled;
	}
	
	// レインSPは0.5秒フェード・ソウルアウルロゥスSPなどは0で--2014/06/05
	public static void SetSpFilterColorOn(Color32 _filtercolor, float _fadetime = 0.0f)
	{
		// With a fade time, the target alpha comes from the color's alpha byte and is reached from
		// 0. For example, a=128 gives 128/255, about 0.50. Without a fade time, the filter shows
		// at once with the color as given.
		G_instance.G_SprSpFilterMD.color = _filtercolor;
		if (_fadetime > 0.0f) {
			float fadeVal = (float)_filtercolor.a / 255.0f;
			SetSpFilterFadeOUT(fadeVal, _fadetime);
		}
		else {
			G_instance.G_SprSpFilterMD.enabled = true;
		}
	}
	
	public static void SetSpFilterFadeOUT( float _fadeval, float _time = 0.5f )
	{
		G_instance.StartCoroutine(G_instance._spFilterFadeOutCoroutine( _fadeval, _time ));
	}
	/// <summary>
	/// Enables the filter at alpha 0 after one fixed step, then raises alpha linearly to _fadeval
	/// over _time, so the filter becomes more opaque.
	/// </summary>
	public IEnumerator _spFilterFadeOutCoroutine( float _fadeval, float _time )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		G_instance.G_SprSpFilterMD.enabled = true;
		G_instance.G_SprSpFilterMD.alpha = 0.0f;
		
		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => G_SprSpFilterMD.alpha = NORVIRIX.Fade.Lerp(0.0f, _fadeval, t, NORVIRIX.Easing.Linear),
				_time,
				false
			)
		);
	}
	
	public static void SetSpFilterFadeIN( float _time = 0.5f )
	{
		G_instance.StartCoroutine(G_instance._spFilterFadeInCoroutine( _time ));
	}
	/// <summary>
	/// The starting alpha is captured after one fixed step and lowered linearly to 0. The filter is
	/// disabled only after the fade finishes.
	/// </summary>
	public IEnumerator _spFilterFadeInCoroutine( float _time )
	{
		yield return YieldInstructionCache.WaitForFixedUpdate;
		
		float fadeval = G_SprSpFilterMD.alpha;

		yield return StartCoroutine(
			NORVIRIX.Fade.FloatFade(
				t => G_SprSpFilterMD.alpha = NORVIRIX.Fade.Lerp(fadeval, 0.0f, t, NORVIRIX.Easing.Linear),
				_time,
				false
			)
		);
		
		G_SprSpFilterMD.enabled = false;
	}
	/// <summary>
	/// Fades the ring and applies the half-black filter. If the skill user is the local client's
	/// player, icon fading is cleared for own-team info slots whose character is in a skill.
	/// </summary>
	public static void StartPreFilterSP()
	{
		RingSysFade.Instance.SetColorFade();
		SetSpFilterON( false );		// 半透明黒でりんぐフィルタリング
		
		if( ChkMyClientPlayer(G_instance.G_SklUseID) ) {
			// スキル発動者以外の自分チームのアイコンをフィルター
	        for( int i = 0; i < 4; i++ )
			{
	            int sloeno = SeqBattle.GetINFO2CHR(i, SeqBattle.GetMyClientTeam());
	            if (G_instance.G_Ring.ChrList[sloeno].isInSkill) {
					RingSysFade.Instance.ClrColorFadeIcon(i, SeqBattle.ChkCharaStop(sloeno));
				}
			}
		}
		
		NIKU_ENUMS.BTL_TEAM skillTeam = GetCharaTeam(G_instance.G_SklUseID);	// スキル使用者のチームID
		// Walks a fixed 20 slots, so ChrList must hold at least 20 entries. Bit 0x2000000 is
		// cleared for unused, dead, departed or zero-HP slots. On the skill user's team, it is set
		// only for skill executors, or for players during a combo kick. Every live slot on the
		// other team gets it set.
		for( int id = 0; id < 20; ++id )
		{
			int hitpoint = G_instance.G_Ring.ChrList[id].getHitpoint();
			if( G_instance.G_Ring.ChrList[id].chkUseChara() == false ||
				G_instance.G_Ring.ChrList[id].chkAliveChara(false) == false || 
				G_instance.G_Ring.ChrList[id].chkDeadChara(false) == true ||
				G_instance.G_Ring.ChrList[id].chkLeaveChara() == true || 
				hitpoint == 0 )
			{
				G_instance.G_Ring.ChrList[id].clrStatusFlag( 0x2000000ul );	// フィルターOFF
				continue;
			}
			
			if( skillTeam == GetCharaTeam(id) ){	// 同じならコンボキック中か、スキル使っている敵はフィルターON
				if( ChkSkillExec(id) || (ChkCharaPlayer(id) && G_instance._ChkComboKick()) ) {
					G_instance.G_Ring.ChrList[id].setStatusFlag( 0x2000000ul );	// フィルターON
				}
				else {
					G_instance.G_Ring.ChrList[id].clrStatusFlag( 0x2000000ul );	// フィルターOFF
				}
			}
			else {	// 違うならフィルターON
				G_instance.G_Ring.ChrList[id].setStatusFlag( 0x2000000ul );	// フィルターON
			}
		}
	}
}
