/*
 * Handles the enemy-side turn work for a battle: it clears the aim and charge display, runs
 * special abilities and ring gimmicks as coroutines, checks traps under the moving character, and
 * starts combo rushes. _PhaseSpecialAbility looks up the ability for the slot in G_Ring.G_PhaseID
 * and sets ENSPABLWAIT. It then hands off to a coroutine that spawns ring objects through
 * RingExObjManager and polls ChkAnimeFlag once per fixed update until every spawn has settled,
 * then sets TURNEND. The round gimmick coroutines raise waitForRoundGimmick while they place
 * objects, and _PhaseTurnStartGimmick waits for that flag to drop before calling OnTurnStart.
 * G_Ring, G_ChrBall and the phase status are shared state across all of these methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using Niku.Models.Data;
using Beltelio;
using Valtetec.Models.Data;

// = + = + = + = + = + = + = + = + = + = //
// バトルのシーケンス
// = + = + = + = + = + = + = + = + = + = //
public partial class SeqBattle : UIBase{

	//引っ張るシェイク
	private void ResetPullShakePattern() {
		// Nothing is reset while the cursor is hidden, so every step below depends on
		// G_DispCursor.
		if(G_DispCursor) {
			StartCoroutine( G_ChrBall[ G_Ring.G_PhaseID ].ElectricShake() );

			// The loop SE plays only when the current slot is a player character whose skill is
			// executing. In every other case any running loop SE is stopped, so a previous turn's
			// sound never carries over.
			if( ChkCharaPlayer( G_Ring.G_PhaseID ) && ChkSkillExec( G_Ring.G_PhaseID ) ) {
				SoundManagerUI.Instance.PlayLoopSE( SeId.SE_118 );
			} else {
				SoundManagerUI.Instance.StopLoopSE();
			}

			_SetArrowAllOFF();
			MountainAreaEffect.Instance.DispMountainAreaEffect( false );
			G_ChrBall[ G_Ring.G_PhaseID ].ClrCharge();
			G_ChrBall[ G_Ring.G_PhaseID ].SetOffsetRotZ( 0.0f );
			SetCharaPat( G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT );
			// A charge count of 2 with a valid G_TagRunID means a tag partner was also charged.
			// Its charge, tilt and pose are reset here as well, or it would stay in the charged
			// pose.
			if( 2 == G_ChargeCurCnt ) {
				if( -1 != G_TagRunID ) {
					G_ChrBall[ G_TagRunID ].ClrCharge();
					G_ChrBall[ G_TagRunID ].SetOffsetRotZ( 0.0f );
					SetCharaPat( G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT );
				}
			}

			//友情コンボアイコンを消す
			for( int i = 0; i < 4; ++i ) {
				// GetINFO2CHR maps info-panel index 0–3 of the attacking team to that character's
				// ring slot.
				int tmput = GetINFO2CHR( i, GetTeamAtack() );
				G_ChrLife[ tmput ].FriendComboIconOnOff( false );
			}

			//唯一倒した敵の場所を掛けるエフェクトを消す
			for( int i = 0; i < 20; ++i ) {
				// This walks all 20 ring slots, so these effects are cleared on both teams.
				G_ChrBall[ i ].KillerEffectOff();
				G_ChrBall[ i ].GuardedEffectOff();
			}

			//レアリティサークルアニメ用の時間をリセット
			if (isNotPvpMode)
			{
				RarityCircleAnimationAllStart();
			}

			// Turn cursor, charge effect and evasion flag are handled last, after the pose was set
			// to WAIT above.
			SetTurnCursorOn( G_Ring.G_PhaseID, K_IsMultiplayerMode, K_IsMyTurn );
			G_ChrBall[ G_Ring.G_PhaseID ].ClrChargeEffect();
			G_ChrBall[ G_Ring.G_PhaseID ].PlayEvasionFlagAfterAttack();
			_DispTurorialPierceAttack( true );
		}
	}

	private void ResetSkillCharge() {
		// Link lines are cleared first. Then the attacking team's four slots and the enemy team's
		// four slots are checked, and the skill flag and fire effects are dropped only where
		// isInSkill is set.
		_SetLinkLineAllOFF();
		for(int i=0;i<4;i++){
			int tmput = GetINFO2CHR( i, GetTeamAtack() );
			if( G_Ring.ChrList[ tmput ].isInSkill ) {
				G_Ring.ChrList[ tmput ].clrStatusFlag( ChrStatus.CHR_USESTS_SKILL );
				G_ChrBall[ tmput ].BackFireOFF();
				G_ChrBall[ tmput ].BottomFireOFF();
				// For the attacking team, the panel index i (not the ring slot) drives the info
				// highlight and the click-skill display.
				G_ChrInfo[ i ].SetSkillBlightOFF();
				SetClickSkillDispOff( i );

				// The special aura is restored for the attacking team only in PvP. The enemy team
				// below always gets it back.
				if( SessionMode.PVP == GetBattleMode() ) {
					G_ChrBall[ tmput ].SetSpKkdAuraEffect( true );
					G_ChrBall[ tmput ].ClrSpActiveEffect();
				}
			}
		}
		for(int i=0;i<4;i++){
			int tmput = GetINFO2CHR( i, GetEnemyTeam() );
			if( G_Ring.ChrList[ tmput ].isInSkill ) {
				G_Ring.ChrList[ tmput ].clrStatusFlag( ChrStatus.CHR_USESTS_SKILL );
				G_ChrBall[ tmput ].BackFireOFF();
				G_ChrBall[ tmput ].BottomFireOFF();
				G_ChrBall[ tmput ].SetSpKkdAuraEffect( true );
				G_ChrBall[ tmput ].ClrSpActiveEffect();
			}
		}
	}

	// リングイン用の確認関数
	// スキルであればタグ・ノーマルにかかわらず targetflag が目標クリアされているか 
	private bool _chkSkillTargetLockON() {
		// With no skill in use this returns true, so ordinary ring-ins pass. A tag skill uses the
		// tag lock-on check, any other skill uses the single check.
		if( G_SkillUseFlag ) {
			if( G_SkillTagFlag ) {
				return _chkTagSkillTargetLockON();
			}
			return _chkSingleSkillTargetLockON();
		}
		return true;
	}

	public IEnumerator _PhaseSpecialAbility(){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// The break state chooses which ability set StageDataManager returns, and the same flag is
		// used again to fetch the trap list.
		bool _ob_f		= G_Ring.ChrList[ G_Ring.G_PhaseID ].isBreakOn;
		EnemyTrapData.Type abltype = StageDataManager.Instance.GetSpecialAbility( G_Ring.G_PhaseID, _ob_f );
		if(abltype == EnemyTrapData.Type.None){
			Debug.LogWarning("===スロットID" + G_Ring.G_PhaseID + "のEnemyTrapDataがありませんでした。====");
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}
		// ENSPABLWAIT holds the phase while the ability coroutine runs. Each ability coroutine
		// below sets TURNEND when it finishes.
		SetPhaseSts( PHASE_STS.ENSPABLWAIT );
		List<TrapData> _tmpTrapData = StageDataManager.Instance.GetSpecialAbilityTrapData( G_Ring.G_PhaseID, G_Ring.ChrList[ G_Ring.G_PhaseID ].isBreakOn );
		// ChkBossUse(-1) with a matching boss slot turns off the boss fire for this slot before
		// the ability plays.
		if( RingCashManager.ChkBossUse( -1 ) && (RingCashManager.GetBossSlot() == G_Ring.G_PhaseID)){
			//キャッシュONの場合に左下の炎を消す処理
			SetBossFireOFF(G_Ring.G_PhaseID);
		}
		// && binds tighter than ||, so this reads None || (not Summon && list is null). A Summon
		// continues even with a null trap list, because the summon coroutine does not read the
		// list. Any other type with a null list ends the turn.
		if(( EnemyTrapData.Type.None == abltype )
			|| ( EnemyTrapData.Type.Summon != abltype )
			&& ( null == _tmpTrapData )
		){
			SetPhaseSts( PHASE_STS.TURNEND );
			yield break;
		}
		SetSkillAttackON( G_Ring.G_PhaseID );
		// The skill attack pose is shown for 0.5 seconds before the ability effect starts.
		yield return this.WaitForFixedSeconds(0.5f);

		// The dispatch uses the base trap type from the extended params, so variant types share a
		// handler while still passing their own abltype to the spawn. A base type with no case
		// here starts no coroutine, and nothing in this method moves the phase past ENSPABLWAIT.
		switch (ExtendTrapDataClasses.GetParam(abltype).baseTrapType) {
			case EnemyTrapData.Type.Tatumaki:
				StartCoroutine(_PhaseSPABL_Tornado(abltype, _tmpTrapData));
				break;

			case EnemyTrapData.Type.Warp:
				StartCoroutine(_PhaseSPABL_BlackHole(abltype, _tmpTrapData));
				break;

			case EnemyTrapData.Type.Counter:
				StartCoroutine(_PhaseSPABL_Counter(abltype, _tmpTrapData));
				break;

			case EnemyTrapData.Type.KumoNoSu:
				StartCoroutine(_PhaseSpecialAbilityKumoNoSu(abltype, G_Ring.G_PhaseID,_tmpTrapData));
				break;

			case EnemyTrapData.Type.Makibishi:
				StartCoroutine(_PhaseSpecialAbilityMakibishi(abltype, G_Ring.G_PhaseID,_tmpTrapData));
				break;
			case EnemyTrapData.Type.Wax:
				StartCoroutine(_PhaseSpecialAbilityWax(abltype, G_Ring.G_PhaseID,_tmpTrapData));
				break;

			case EnemyTrapData.Type.Summon:
				StartCoroutine(_PhaseSpecialAbilitySummon(G_Ring.G_PhaseID,_tmpTrapData));
				break;

			case EnemyTrapData.Type.SoltemexBody:
				StartCoroutine(_PhaseSPABL_SoltemexBody(abltype, _tmpTrapData));
				break;
			case EnemyTrapData.Type.SunaJigoku:
				StartCoroutine(_PhaseSPABL_SunaJigoku(abltype, _tmpTrapData));
				break;
		}
	}

	//クモの巣召喚
	public IEnumerator _PhaseSpecialAbilityKumoNoSu(EnemyTrapData.Type _abltype, int _slotid, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// One ring object is spawned per trap entry. Each flies from the caster's current position
		// to its stage block and lasts for the entry's turn count.
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		// An id of -1 means the spawn failed and is skipped. The loop exits only after a pass
		// where no spawned object is still animating. With an empty list it passes once, yields
		// one frame, then ends the turn.
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//竜巻
	public IEnumerator _PhaseSPABL_Tornado(EnemyTrapData.Type _abltype, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		// The tornado SE starts once after all spawns, before the wait loop.
		SoundManagerUI.Instance.PlaySE(SeId.SE_45, 1f);
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}
	//ブラックホール
	public IEnumerator _PhaseSPABL_BlackHole(EnemyTrapData.Type _abltype, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//マキビシ
	public IEnumerator _PhaseSpecialAbilityMakibishi(EnemyTrapData.Type _abltype, int _slotid, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		// Unlike the other spawners, the SE plays before spawning and the start position is read
		// inside the loop for each entry.
		SoundManagerUI.Instance.PlaySE(SeId.SE_46, 1f);
		for(int ii=0;ii<_cnt;ii++){
			Vector2 stpos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,stpos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//反射
	public IEnumerator _PhaseSPABL_Counter(EnemyTrapData.Type _abltype, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		// Only the first entry is read, so the list must hold at least one item; an empty list
		// throws here. Its turn value sets how many turns the counter lasts.
		int _turn = _TrapDataList[0].turn;

		G_Ring.ChrList[ G_Ring.G_PhaseID ].setStatusFlag( ChrStatus.CHR_USESTS_COUNTER ); // 反射相殺無しで確定反射
		G_ChrBall[ G_Ring.G_PhaseID ].StartCounterEffect();

		// The turn count is cast to shielded_int before being stored as the enemy counter
		// duration.
		G_Ring.ChrList[ G_Ring.G_PhaseID ].setEnemyCounterTurn( (shielded_int)_turn );
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//ローション
	public IEnumerator _PhaseSpecialAbilityWax(EnemyTrapData.Type _abltype, int _slotid, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	// リング上の罠やギミックと判定するもの
	// ギミック判定の関数を呼ぶとき時点でギミックの ExObj から次の移動方向を算出する
	private void _chkFootGimmickHit(){
		// Order: enemy-owned traps, then player-placed traps, then round gimmicks, all checked for
		// the character in G_PhaseID.
		_chkFootComGimmickHit();
		_chkFootPlayerGimmickHit();
		checkFootRoundGimmickHit();
	}

	// エネミーの味方が掛かる罠やギミック
	private void _chkFootComGimmickHit(){
		// exobjid is reset to -1 before each check so a hit id from one check is not reused by the
		// next. Each object that is hit gets G_HitThroughFlg set.
		int exobjid = -1;
		// テレポート判定
		if(_ChkExObjWarp(G_Ring.G_PhaseID, ref exobjid, false, true)) {
			RingExObj o = RingExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;					// 1回すぎてたらtrueに
		}
		// 鈍足判定
		exobjid = -1;
		EnemyTrapData.Type objtype = EnemyTrapData.Type.None;
		if(_ChkExObjSlowDown(G_Ring.G_PhaseID, ref exobjid, ref objtype, true)) {
			RingExObj o = RingExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;					// 1回すぎてたらtrueに
		}
		// 撒菱判定
		exobjid = -1;
		if(_ChkExObjMakibishi(G_Ring.G_PhaseID, ref exobjid, ref objtype, true)) {
			RingExObj o = RingExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;					// 1回すぎてたらtrueに
		}
		// バウンド判定
		exobjid = -1;
		if(_ChkExObjBound(G_Ring.G_PhaseID, ref exobjid, false, true)) {
			RingExObj o = RingExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;					// 1回すぎてたらtrueに
		}
		// ストップ判定
		exobjid = -1;
		// The stop check's result is not used here, so no object is flagged for it.
		_ChkExObjStop(G_Ring.G_PhaseID, ref exobjid, false, true, true);
		// 足止め判定
		if(_ChkPnixObj( G_Ring.G_PhaseID, true, true)){
			// A knock-back hit flags every PanishmentX object, not just one id.
			List<RingExObj> o = RingExObjManager.GetTypeObjID(EnemyTrapData.Type.PanishmentX);
			foreach(RingExObj obj in o) {				// リストに取っているのは演出終了中に判定が変わらないようにするため
				if(obj != null) obj.G_HitThroughFlg = true;			// すべて1回すぎてたらtrueに
			}
		}
	}

	// プレイヤーの味方が掛かる罠やギミック
	// プレイヤー被罠オブジェクトは1つずつしか存在できないので、撒菱は撒菱しか参照しない
	private void _chkFootPlayerGimmickHit(){
		// Only the caltrop check is done, because a player-placed trap object can exist one at a
		// time.
		int exobjid = -1;
		EnemyTrapData.Type objtype = EnemyTrapData.Type.None;
		// 撒菱判定
		if(_ChkPlayerExObjMakibishi(G_Ring.G_PhaseID, ref exobjid, ref objtype, true)) {
			RingPlayerExObj o = RingPlayerExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;					// 1回すぎてたらtrueに
		}
	}

	// 足止めを発生させるメソッド
	private IEnumerator PaniXSetup(){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int objid = -1;
		// One object is spawned with no arguments, then polled each fixed update until its
		// animation ends. A failed spawn (-1) exits after a single frame.
		objid = RingExObjManager.SetPniXObjIn();
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			if( (objid != -1) && RingExObjManager.ChkAnimeFlag( objid ) ){
				loop_f = true;
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		yield break;
	}

	// 敵モンスター召喚スキル
	private IEnumerator _PhaseSpecialAbilitySummon(int _slotid, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		//スキル発動エフェクト
		GameObject _effect = null;
		// The summon effect is a separate instance that removes itself after 0.5 seconds.
		_effect = Instantiate(ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.SUMMONS_ENEMY_EFFECT),
		                            Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
		if(_effect != null) {
			// The layer is copied from the character so the effect renders with it.
			NGUITools.SetLayer(_effect, G_ChrBall[_slotid].G_TransChara.gameObject.layer );//キャラクターと同じレイヤーにしておかないとレンダーとられる
			_effect.transform.parent = G_ChrBall[_slotid].G_TransChara.parent;	//エネミーはTransCharaが親になる
			_effect.transform.localScale = Vector3.one;
			// The position is local to the character's parent: half the character's sizeH to the
			// side and a full sizeH up. For example, sizeH 60 gives (30, 60, 0).
			Vector3 _pos = new Vector3(G_Ring.ChrList[_slotid].sizeH * 0.5f, G_Ring.ChrList[_slotid].sizeH, 0);
			_effect.transform.localPosition= _pos;
			_effect.SetActive(true);
			Destroy(_effect, 0.5f);
		}
		SoundManagerUI.Instance.PlaySE(SeId.SE_123, 1f);

		yield return this.WaitForFixedSeconds(0.5f);//ゆらせて待つ
		//召喚アニメーション
		yield return StartCoroutine(_SummonChrRingIn());

		// Clearing G_SummonSlotID to -1 makes a later call to _SummonChrRingIn do nothing until a
		// slot is set again.
		G_SummonSlotID = -1;
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	//召喚アニメーション
	private IEnumerator _SummonChrRingIn(){
		yield return YieldInstructionCache.WaitForFixedUpdate;

		// Runs only when G_SummonSlotID was set before this call; with -1 it returns after one
		// frame.
		if(G_SummonSlotID != -1){	//ここからアニメスタートする
			//召喚できるステータスにして画面にもだす
			G_Ring.ChrList[ G_SummonSlotID ].clrStatusFlag( ChrStatus.CHR_USESTS_SUMMONS );
			int _summon_hp = (int)G_Ring.ChrList[ G_SummonSlotID ].hitmax;
			SetCharaDispON( G_SummonSlotID, _summon_hp );
			G_ChrLife[ G_SummonSlotID ].SetEnemyCursorOnOff( true ); //敵だからtrue
			yield return this.WaitForFixedSeconds( 0.2f );

			float _JumpHeight = 200f;
			float _JumpSpeed = 4f;
			// The jump goes from the slot's ring-in start point to its end point with height 200
			// and speed 4.
			G_ChrBall[ G_SummonSlotID ].SetRingINJump( G_RingInStPos[ G_SummonSlotID ],G_RingInEdPos[ G_SummonSlotID ],_JumpHeight,_JumpSpeed,0f,0f );
			yield return this.WaitForFixedSeconds( DEVIL_WAIT_TIME );

			bool _landing_flg = false;//着地判定ができるまでループ
			// This polls RingInCheck each fixed update until the character has landed.
			while( !_landing_flg ){
				if( RingInCheck( G_SummonSlotID, 0 ) ) {
					_landing_flg = true;
				}
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}

			// Tilt and overlap are fixed after landing, then the display is refreshed after a
			// short delay.
			ChkBallStack( true ); //ジャンプ終了後のキャラクターの傾きと重なりを修正
			yield return this.WaitForFixedSeconds( 0.15f );  		//キャラクター落下ペナルティ衝突再生開始ディレイ
			charaDispUpdate();

			yield return this.WaitForFixedSeconds( 0.4f ); //ポンとはねかえるまで
			//エフェクトを消去
			G_ChrBall[ G_SummonSlotID ].G_BottomSmoke.SetActive( false );
			G_ChrBall[ G_SummonSlotID ].G_BossBottomSmoke.SetActive( false );
		}
	}

	// ジェリーボディを発生
	public IEnumerator _PhaseSPABL_SoltemexBody(EnemyTrapData.Type _abltype, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	// 砂地獄を発生
	public IEnumerator _PhaseSPABL_SunaJigoku(EnemyTrapData.Type _abltype, List<TrapData> _TrapDataList){
		yield return YieldInstructionCache.WaitForFixedUpdate;
		int _cnt = _TrapDataList.Count;
		int[] objid = new int[_cnt];
		Vector2 mypos = G_Ring.ChrList[ G_Ring.G_PhaseID ].nowpos2;
		for(int ii=0;ii<_cnt;ii++){
			Vector2 edpos = NikuMath.StageBlocktoPos(_TrapDataList[ii].x,_TrapDataList[ii].y);
			objid[ii] = RingExObjManager.SetExObjIn(G_Ring.G_PhaseID,_abltype,mypos,edpos,_TrapDataList[ii].turn);
		}
		bool loop_f = true;
		while(loop_f){
			loop_f = false;
			for(int ii=0;ii<_cnt;ii++){
				if( (objid[ii] != -1) && RingExObjManager.ChkAnimeFlag(objid[ii]) ){
					loop_f = true;
				}
			}
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		SetPhaseSts( PHASE_STS.TURNEND );
	}

	public IEnumerator _PhaseRoundStartGimmick() {
		// The flag stays true until every placed gimmick finishes animating, which holds back
		// _PhaseTurnStartGimmick.
		waitForRoundGimmick = true;
		List<int> objIdList = new List<int>();
		List<RoundGimmickMapData> roundGimmickMapList = new List<RoundGimmickMapData>();
		// PvP takes gimmick placements from the coliseum stage data; other modes use the current
		// round's data.
		if(isPvpMode) {
			roundGimmickMapList = stageDataManager.GetColiseumStageData.RoundGimmickMaps;
		}
		else {
			roundGimmickMapList = stageDataManager.currentRoundData.roundGimmickMaps;
		}

		yield return YieldInstructionCache.WaitForFixedUpdate;
		roundGimmickMapList.ForEach(delegate(RoundGimmickMapData aData) {
			Vector2 pos = NikuMath.StageBlocktoPos(aData.positionX, aData.positionY);
			// The stage block position is given as both start and end, so the gimmick appears in
			// place. Only spawns that succeeded are tracked.
			int objId = RingExObjManager.SetRoundGimmick(aData.roundGimmickData, pos, pos);
			if (objId != -1) {
				objIdList.Add(objId);
			}
		});
		
		if (objIdList.Count > 0) {
			while (objIdList.Exists(aObjId => RingExObjManager.ChkAnimeFlag(aObjId))) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		waitForRoundGimmick = false;
	}
	
	public IEnumerator _PhaseTurnStartGimmick(bool _isEnemyTurn = false) {
		// Nothing runs until the round gimmick placement coroutines have cleared
		// waitForRoundGimmick.
		while (waitForRoundGimmick) {
			yield return YieldInstructionCache.WaitForFixedUpdate;
		}
		// Every ring object whose type is marked as a round gimmick is selected. On an enemy turn
		// only those marked updateOnEnemyTurn are kept.
		List<RingExObj> roundGimmickList = RingExObjManager.RingExObjList.FindAll(aObj => ExtendTrapDataClasses.GetParam(aObj.G_ObjType).isRoundGimmick);
		if (_isEnemyTurn) {
			roundGimmickList = roundGimmickList.FindAll(aObj => ExtendTrapDataClasses.GetParam(aObj.G_ObjType).updateOnEnemyTurn);
		}
		// Each selected object must carry a RoundGimmickBase in its children for OnTurnStart to be
		// called.
		roundGimmickList.ForEach(aObj => aObj.GetComponentInChildren<RoundGimmickBase>().OnTurnStart());
		if (roundGimmickList.Count > 0) {
			// The 0.2-second wait lets the gimmicks raise G_AnimationF before polling starts. The
			// coroutine then waits while any of them is still animating.
			yield return this.WaitForFixedSeconds(0.2f);
			while (roundGimmickList.Exists(aExObj => aExObj.G_AnimationF)) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
	}

	public IEnumerator PhaseRoundBeforeStartGimmick() {
		waitForRoundGimmick = true;
		List<RoundGimmickMapData> roundGimmickMapList = new List<RoundGimmickMapData>();
		List<int> objIdList = new List<int>();
		// Unlike _PhaseRoundStartGimmick, the frame wait comes before the placement data is read.
		yield return YieldInstructionCache.WaitForFixedUpdate;
		if (isPvpMode) {
			roundGimmickMapList = stageDataManager.GetColiseumStageData.RoundGimmickMaps;
		}
		else {
			roundGimmickMapList = stageDataManager.currentRoundData.roundGimmickMaps;
		}

		roundGimmickMapList.ForEach(delegate(RoundGimmickMapData aData) {
			Vector2 pos = NikuMath.StageBlocktoPos(aData.positionX, aData.positionY);
			// Before-round gimmicks take a single position, and the same -1 filter and animation
			// wait apply as in the round start placement.
			int objId = RingExObjManager.SetRoundBeforeGimmick(aData.roundGimmickData, pos);
			if (objId != -1) {
				objIdList.Add(objId);
			}
		});
		
		if (objIdList.Count > 0) {
			while (objIdList.Exists(aObjId => RingExObjManager.ChkAnimeFlag(aObjId))) {
				yield return YieldInstructionCache.WaitForFixedUpdate;
			}
		}
		waitForRoundGimmick = false;
	}



	// リング足元のラウンドギミックを判定
	private void checkFootRoundGimmickHit() {
		int exobjid = -1;
		// A round gimmick hit under the current character flags that object as passed through
		// once.
		if(_ChkExObjRoundGimmick(G_Ring.G_PhaseID, ref exobjid, false, true, false)) {
			RingExObj o = RingExObjManager.GetExObj(exobjid);
			if(o != null) o.G_HitThroughFlg = true;			// 1回すぎてたらtrueに
		}
	}

	//連打
	public bool ComboRushAttackStart(int _myid,ComboData.Type _combo_type){
		// This public entry forwards to the private start and always returns true.
		return _ComboRushAttackStart(_myid,_combo_type);
	}
	private bool _ComboRushAttackStart(int _myid,ComboData.Type _combo_type){
		// The combo use is recorded and the use count increased before the punch rush starts on
		// the ball.
		G_Ring.ChrList[ _myid ].setComboDataUse(_combo_type,_myid);
		G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
		G_ChrBall[ _myid ].SetCombo_PunchRush();
		return true;
	}
	
	//連打
	public void EnemyComboRushAttackStart(int tmpmyid){
		_EnemyComboRushAttackStart(tmpmyid);
	}
	private void _EnemyComboRushAttackStart(int tmpmyid){
		// The enemy version records no combo use. It only starts the rush and sets the
		// special-ability-on status.
		G_ChrBall[ tmpmyid ].SetCombo_PunchRush();
		G_Ring.ChrList[ tmpmyid ].setStatusFlag( ChrStatus.CHR_USESTS_SPABLON );
	}

	//連打のダメージ判定
	public void _PuncheRushHitJudge(int _atkid,Vector2 _puchePos){
		int hitdmg = 0;
		// The hit radius is 1.6 times the attacker's sizeH. A target is hit when its distance from
		// the punch point is at most its own sizeH plus that radius. For example, attacker sizeH
		// 50 gives 80, and a target of sizeH 40 is hit within 120 but not at 130.
		float tmprad = G_Ring.ChrList[ _atkid ].sizeH * 1.6f;
		bool _is_counter = false;
		// All 20 ring slots are scanned. Non-target characters and those vanished by a counter are
		// skipped.
		for(int ii=0;ii<20;ii++){
			ChrStatus tmpchr = G_Ring.ChrList[ ii ];
			if( !tmpchr.isTargetChr() ){
				continue;
			}
			//反射相殺で消えているキャラは除外する
			if( G_Ring.ChrList[ ii ].isInCounterExe ){
				continue;
			}
			float xdif = tmpchr.nowpos.x - _puchePos.x;
			float ydif = tmpchr.nowpos.y - _puchePos.y;
			double waridx = Math.Sqrt( ( xdif * xdif ) + ( ydif * ydif ) );
			if( ( tmpchr.sizeH + tmprad )< waridx ) { // 半径足した方が大きい
				// A target out of range has its hit record cleared, so it can be hit again when a
				// later punch reaches it.
				HitManager.clrHit(_atkid,ii);
			} else {
				Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40, 1f);
				// The damage, hit type and hit record come first. The attacker is then marked as
				// having landed a combo hit.
				hitdmg = (int)GetComboDmage(_atkid,ii, ref _is_counter, true);
				HitEffectManager.HIT_TYPE_STS hit_type = GetComboHitType(_atkid,ii);
				HitManager.setHit(_atkid,ii,_puchePos);
				G_Ring.ChrList[ _atkid ].setStatusFlag( ChrStatus.CHR_USESTS_HITCOMBO );
				// The experience argument is 1 only when this target is G_SklHitID and the phase
				// character is in a skill; otherwise it is 0.
				if( G_SklHitID == ii && G_Ring.ChrList[ G_Ring.G_PhaseID ].isInSkill ) { // スキル攻撃ならexpも上げる
					SetHitEffect(ii,_atkid,hit_type,0.15f,hitdmg,_is_counter,1,false,ComboData.Type.RushAttack,false);
				} else {
					SetHitEffect(ii,_atkid,hit_type,0.15f,hitdmg,_is_counter,0,false,ComboData.Type.RushAttack,false);
				}
			}
		}
	}

	//垂直タックル
	public bool ComboVerticalTackleAttackStart(int _myid,ComboData.Type _combo_type){
		return _ComboVerticalTackleAttackStart(_myid,_combo_type);
	}
	private bool _ComboVerticalTackleAttackStart(int _myid,ComboData.Type _combo_type){
		// The lariat post id is computed before the combo use is recorded and is passed to the
		// ball's lariat start.
		int hitnum = _getLariatPostId(_myid);
		G_Ring.ChrList[ _myid ].setComboDataUse(_combo_type,_myid);
		G_Ring.ChrList[ _myid ].IncrementComboUsedCount();
		G_ChrBall[ _myid ].SetCombo_Lariat(_myid,hitnum,_combo_type);
		return true;
	}

	//フライングアタック
	public bool ComboFlyingAttackStart(int _myid,ComboData.Type _combo_type){
		// This forwards to the private flying attack start and returns its result.
		return _ComboFlyingAttackStart(_myid,_combo_type);
	}

}
