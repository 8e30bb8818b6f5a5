/*
 * Moves character balls out of and back into the ring between rounds, then polls until every ball
 * reports ready. It also opens result and effect overlays and waits on each one to finish.
 * _summonsRingInReset and _ChrRingIn share the G_RingInStPos and G_RingInEdPos arrays: the end
 * position is the target that _ChrRingIn steers each character toward. Overlays follow a
 * Start/Wait pair. The Start method resets a status field in AuthModel.PlayData, then asks
 * UIManager.NextScene for the scene. The Wait method is polled until the overlay writes a
 * finishing value into that field. The rest drives the kizuna box entrance, buff and status effect
 * displays, rope hit handling and tutorial arrows.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// Seqバトル.cs
/// </summary>
public partial class SeqBattle : UIBase {

    /// <summary>
    /// Prepares ring-in data for summons, scanning all twenty slots. A slot is skipped if it is
    /// unused, if ChkCharaPlayer is true for it, or if it is not a summon.
    /// </summary>
    private void _summonsRingInReset() {
        //IN座標設定
        for(int ix = 0;ix < 20;ix++) {
            if(G_Ring.ChrList[ix].chkUseChara() != true)
                continue;
            if(ChkCharaPlayer(ix) == true)
                continue;
            if(G_Ring.ChrList[ix].chkSummonsChara() != true)
                continue;

            //自分側
            var _chara_pos = G_Ring.ChrList[ix].nowpos;

            // Drops the shadow and resets the Z rotation before the character is repositioned.
            G_ChrBall[ix].SetShadowOFF();
            G_ChrBall[ix].SetOffsetRotZ(0.0f, true);

            //補正データ取得
            var _charaPOS = StageDataManager.Instance.GetCharaPOS(ix);
            // The stage-provided position becomes the ring-in destination, which _ChrRingIn and
            // RingInCheck compare against.
            G_RingInEdPos[ix] = _charaPOS;

            // The start y is fixed at 1000 and the start x is copied from the destination, so the
            // start point differs from the end only along y.
            var _chr_posy = 1000.0f;

            G_RingInStPos[ix] = new Vector2(_charaPOS.x, _chr_posy);
            // The character is placed at its current nowpos, so it does not move here. Only the
            // stored start and end points change.
            SetCharaPosi(ix, _chara_pos);
        }
    }

    /// <summary>
    /// Returns true only when all four slots 0 to 3 report CONF_READY, and it refreshes the display
    /// on every call. _back_flg is rewritten on each call. _consideredDeadFlag is a ref, so its
    /// value carries across polls from the caller.
    /// </summary>
    private bool RingOutCheck(ref bool _back_flg,ref bool _consideredDeadFlag) {
        bool _flg = false;

        _back_flg = false;

		// Only slots 0 to 3 are tested. If any of them has nowpos.x at or past 250, _back_flg is
		// set. Example: x values 100, 260, 0, 0 set it to true.
		for(int ix=0; ix<4; ix++) {
			if(G_Ring.ChrList[ix].nowpos.x >= 250.0f) {
				_back_flg = true;
			}
		}


        //回収キャラが4体に到達したらOUT完了
        for(int ix = 0; ix < 4; ix++) {
            // The first slot that is not ready ends the scan with false, so slots after it are not
            // examined on this poll.
            if(G_ChrBall[ix].GetConf() != ChrBall.CONF_STS.CONF_READY) {
                _flg = false;
                break;
            }
            else if( ! _consideredDeadFlag && G_Ring.ChrList[ix].IsConsideredDead) {
                _consideredDeadFlag = true;
                _flg = false;
                break;
            }
            else {
                _flg = true;
            }
        }

        // The display is refreshed on every poll, whether or not the ring-out has finished.
        charaDispUpdate();


        return _flg;
    }

    /// <summary>
    /// 回収IN完了チェック
    /// </summary>
    private bool RingInCheck(int _st_slot,int _ed_slot=0) {
        // With _ed_slot nonzero, slots from _st_slot up to but not including _ed_slot are checked.
        // Dead, unused, boss, summon and G_BossSlotM slots are skipped. If every slot in the range
        // is skipped, the result stays false.
        bool _flg = false;

        if(_ed_slot != 0) {
            for(int ix = _st_slot;ix < _ed_slot;ix++) {
                if(G_Ring.ChrList[ix].IsConsideredDead)
                    continue;
				if(G_Ring.ChrList[ix].chkUseChara() == false) {
					continue;
				}
                // The slot returned by GetBossSlot is left out of this range check.
                if(RingCashManager.GetBossSlot() == ix)
                    continue;// ボスは個別対応
				if (G_Ring.ChrList [ix].chkSummonsChara ()) {
					continue;
				}
                // Slots listed in G_BossSlotM are left out in the same way as the single boss
                // slot. Every entry is compared against ix.
                if (G_Ring.G_BossSlotM.Count != 0)
                {
                    var contains = false;
                    foreach (var _id in G_Ring.G_BossSlotM)
                    {
                        if (_id == ix) { contains = true; }
                    }
                    if (contains) { continue; }
                }
                // A non-ready slot ends the scan with false. Each ready slot sets true, so the
                // range passes only if no checked slot was found not ready.
                if(G_ChrBall[ix].GetConf() != ChrBall.CONF_STS.CONF_READY) {
                    _flg = false;
                    break;
                }
                else {
                    _flg = true;
                }
            }
        }
        else {
            // With the default _ed_slot of 0, only _st_slot is checked, and none of the skip
            // filters above apply.
            if(G_ChrBall[_st_slot].GetConf() != ChrBall.CONF_STS.CONF_READY) {
                _flg = false;
            }
            else {
                _flg = true;
            }
        }

        charaDispUpdate();

        return _flg;
    }


    /// <summary>
    /// キャラ回収OUT演出
    /// </summary>
    private System.Collections.IEnumerator _ChrRingOut() {
        // Waits one fixed update, then starts the round-transition jump for each living slot from
        // 0 to 3, 0.04 seconds apart. It does not wait for the jumps to finish; RingOutCheck is
        // what polls for completion.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        for(int ix = 0;ix < 4;ix++) {
            if(G_Ring.ChrList[ix].IsConsideredDead)
                continue;
            G_ChrBall[ix].SetRoundTransitionJump();
            yield return this.WaitForFixedSeconds(0.04f);
        }
        // SE_65 plays once, after the last jump has been started.
        SoundManagerUI.Instance.PlaySE(SeId.SE_65);
    }

    /// <summary>
    /// キャラ回収IN演出
    /// </summary>
    private IEnumerator _ChrRingIn() {
        // In the PanishmentX ring type, the x clamp below applies from the seventh frame whatever
        // the character's current x.
        bool _pan_x = (G_Ring.G_RingType == CanvasData.Type.PanishmentX) ? true : false;

        int _count = 0;

        // Only slots 0 to 3 take part in the ring-in animation.
        int _max_slot = 4;

        // Reset 操作, 一瞬ショートカット位置へ飛ぶのを防止
        for(int ix = 0; ix < _max_slot; ix++) {
           if(this.G_Ring.ChrList[ix].chkUseChara() == false) continue;
           G_RingInStPos[ix] = new Vector2(-4000.0f, G_RingInStPos[ix].y);
        }

        bool _out_flg = true;
        // Each pass of this loop is one fixed-update frame. The loop repeats while any slot is
        // still short of its destination.
        while(_out_flg) {

            _out_flg = false;

            _count++;

            for(int ix = 0;ix < _max_slot;ix++) {
                if(G_Ring.ChrList[ix].chkUseChara() == false) {
                    continue;
                }
                if(G_Ring.ChrList[ix].IsConsideredDead) {
                    continue;
                }

                bool _over_flg = false;

                //自分側
                var _chara_pos = G_Ring.ChrList[ix].nowpos;

                // Random.Range with integers excludes the upper bound, so rand is between -3 and
                // 3. The switch turns it into an angle of -135, -90, -45, 0, 45, 90 or 135
                // degrees.
                int rand = UnityEngine.Random.Range(-3, 4);
                float angle = 45f, x, y;

                switch(rand) {
                    case -3: angle *= -3; break;
                    case -2: angle *= -2; break;
                    case -1: angle *= -1; break;
                    case 0: angle = 0; break;
                    case 1: angle *= 1; break;
                    case 2: angle *= 2; break;
                    case 3: angle *= 3; break;
                }

                // The speed grows by 10 each frame: 110 on frame 1 and 160 on frame 6.
                var _chr_add_speedx = 100f+(_count * 10f);

                // The start point is recomputed from the origin each frame, as a radius of speed×5
                // at the chosen angle. Example: frame 1 at angle 0 gives (550, 0).
                x = _chr_add_speedx * 5.0f * Mathf.Cos(angle * (Mathf.PI / 180.0f));
                y = _chr_add_speedx * 5.0f * Mathf.Sin(angle * (Mathf.PI / 180.0f));

                G_RingInStPos[ix] = new Vector2(x, y);

                // Y drops by 59.5 per frame count. Example: frame 1 at angle 0 ends at (550,
                // -59.5), and frame 2 at angle 0 gives (600, -119).
                G_RingInStPos[ix] = new Vector2(G_RingInStPos[ix].x, G_RingInStPos[ix].y-(_count*59.5f));

                // From the seventh frame on, each axis on which the character is already at or
                // past its destination is pinned to the destination value.
                if (_count > 6) {
                    if ( _chara_pos.x >= G_RingInEdPos[ix].x || _pan_x == true) {
                        var _chr_posx = G_RingInEdPos[ix].x;
                        G_RingInStPos[ix] = new Vector2(_chr_posx, G_RingInStPos[ix].y);
                    }

                    if ( _chara_pos.y >= G_RingInEdPos[ix].y) {
                        var _chr_posy = G_RingInEdPos[ix].y;
                        G_RingInStPos[ix] = new Vector2(G_RingInStPos[ix].x, _chr_posy);
                    }
                }

                // _chara_pos was read at the top of this iteration, before this frame's
                // SetCharaPosi. Being at or below the destination on either axis counts as
                // arrived.
                if( _chara_pos.x <= G_RingInEdPos[ix].x) {
                    _over_flg = true;
                }

                if( _chara_pos.y <= G_RingInEdPos[ix].y) {
                    _over_flg = true;
                }

                if(_over_flg == true) {

                    // An arrived character snaps exactly to G_RingInEdPos. The jump still fires if
                    // it arrived on the very first frame.
                    SetCharaPosi(ix, G_RingInEdPos[ix]);
                    if(_count == 1) {
                        G_ChrBall[ix].SetRoundTransitionJump();
                    }
                }
                else {
                    // Any slot still in flight keeps the outer loop running for another frame.
                    _out_flg = true;
                    SetCharaPosi(ix, G_RingInStPos[ix]);
                    if(_count == 1) {
                        G_ChrBall[ix].SetRoundTransitionJump();
                    }
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The landing sound plays once, after every slot has arrived.
        SoundManagerUI.Instance.PlaySE(SeId.SE_65,1.0f);
    }

    /// <summary>
    /// オーバーレイを開くメソッドです
    /// </summary>
    /// <returns>オーバーレイを開いた場合はtrue、開かなかった場合はfalse</returns>
    private bool _StartLose() {
        // Setting 0 before the request makes _WaitLoseEnd report false until the overlay writes
        // something else. The value 2 also counts as still waiting, so the wait ends only on a
        // value other than 0 or 2.
        AuthModel.PlayData.over_losests = 0; //初期化

        // オーバーレイを開く手続きの開始
        return UIManager.NextScene("OverLose") != null;
    }

    /// <summary>
    /// オーバーレイで所定の終了条件が発生したかどうかを返します
    /// </summary>
    /// <returns>オーバーレイで終了条件になっていればtrue、そうでなければfalse</returns>
    private bool _WaitLoseEnd() {
        // フェードアウトが完了するまで待たせる
        return AuthModel.PlayData.over_losests != 0
                && AuthModel.PlayData.over_losests != 2;
    }

    /// <summary>
    /// ボス戦の敗北演出を開くメソッド
    /// </summary>
    /// <returns>なにかを開いた場合はtrue、なにも開かなかった場合はfalse</returns>
    private bool _StartBossLose() {
        // If no boss is in use, no scene opens: the status is set straight to 1 and true is
        // returned, so _WaitBossLoseEnd passes at once.
        if(RingCashManager.ChkBossUse ()) {
            int _bsid = G_Ring.GetBossSlotL();
            // The boss's break state goes to the overlay only when GetBossSlotL finds a slot. When
            // it returns -1, over_body_break_flag keeps its old value.
            if (_bsid != -1) {
                AuthModel.PlayData.over_body_break_flag = G_Ring.ChrList [_bsid].isBreakOn;
            }
            AuthModel.PlayData.over_bosslosests = 0;

            return UIManager.NextScene("OverBossLose") != null;
        } else {
            // Writing 1 here satisfies the nonzero test in _WaitBossLoseEnd without any overlay
            // running.
            AuthModel.PlayData.over_bosslosests = 1;
            return true;
        }
    }

    /// <summary>
    /// ボス戦の敗北演出が終了したかどうかを返します
    /// </summary>
    /// <returns>OverBossLose の終了条件を満たしていれば true, そうでなければ false</returns>
    private bool _WaitBossLoseEnd() {
        // ボス戦以外はUIは開かれないのですぐ次のメソッドに遷移
        return AuthModel.PlayData.over_bosslosests != 0;
    }

    /// <summary>
    /// ボス戦の勝利敗北リザルトを開くメソッドです
    /// </summary>
    /// <returns>オーバーレイを開いた場合はtrue、開かなかった場合はfalse</returns>
    private bool _StartBoss() {
        // Reset to 0 so that _WaitBossEnd waits until the OverBoss scene writes a nonzero value.
        AuthModel.PlayData.over_bosssts = 0;

        return UIManager.NextScene("OverBoss") != null;
    }

    /// <summary>
    /// ボス戦の結果UIが終了したかどうかを返します
    /// </summary>
    /// <returns>ボス戦の結果UIが演出中なら false ,終了していれば true を返します</returns>
    private bool _WaitBossEnd() {
        // フェードアウトが完了するまで待たせる
        return AuthModel.PlayData.over_bosssts != 0;
    }

    /// <summary>
    /// 協力戦リザルトUIを開始し、必要なプレイデータを登録します
    /// </summary>
    /// <returns>UI遷移に成功した場合は true, 失敗した場合は false</returns>
    private bool _StartKKD() {
        // A coop guest starts at 4 and everyone else starts at 0. Both read as unfinished, because
        // _WaitKKDEnd accepts only the value 1.
        AuthModel.PlayData.over_kkdsts = (K_IsCoopMode && ! K_IsCoopHost) ? 4 : 0;

        return UIManager.NextScene("OverKKD") != null;
    }

    /// <summary>
    /// フェードアウトが完了するまで待たせるメソッド
    /// </summary>
    /// <returns>演出が終了していれば true, それ以外は false</returns>
    private bool _WaitKKDEnd() {
        // Only exactly 1 ends the wait. Values 0, 4 and any other value keep the caller polling.
        if(AuthModel.PlayData.over_kkdsts == 1)
            return true;

        return false;
    }

    /// <summary>
    ///乱入中に遷移するかどうか
    /// </summary>
    /// <returns></returns>
    private bool ChkStartNakano() {
        // Picks the transition check by battle mode: PvP sessions use _ChkStartNakanoPvP, and all
        // other modes use the PvE rule.
        if(GetBattleMode() == SessionMode.PVP) {
            //乱入な便の場合

            return _ChkStartNakanoPvP();
        }else {
            //乱入じゃない便の場合
            return _ChkStartNakanoPvE();
        }
    }

    /// <summary>
    /// 遷移可否判定(PvE)
    /// </summary>
    /// <returns></returns>
    private bool _ChkStartNakanoPvE() {
        // All three must hold: the phase owner is this client's player, MaxHit exceeds 7 and
        // TotalDamage is positive. Example: MaxHit 8 with damage 1 passes, but MaxHit 7 does not.
        if(ChkMyClientPlayer(G_Ring.G_PhaseID) && RingAna.MaxHit > 7 && RingAna.TotalDamage > 0) {
            // When a boss is in use and ChkAllKill(1) holds, no animation starts and the method
            // falls through to false.
            if(RingCashManager.ChkBossUse() && ChkAllKill(1)) {

            }
            else {
                // The NAKANO side animation is started here, and true tells the caller that the
                // transition has begun.
                RingAna.Instance.StartAnaAnimation(RingAna.ANASIDE.NAKANO);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 次のラウンドアニメーションへ遷移します
    /// </summary>
    /// <returns>次のラウンドアニメーションへ遷移できれば true, それ以外は false</returns>
    private bool _StartRoundAnimation() {
        // Reset to 0 so that _WaitRoundAnimationEnd holds until the round animation writes a
        // nonzero value.
        AuthModel.PlayData.over_roundanimsts = 0;

        return UIManager.NextScene("OverRoundAnimation") != null;
    }

    /// <summary>
    /// 次のラウンドアニメーションの終了を待つメソッドです
    /// </summary>
    /// <returns>ラウンドアニメーションが終了していれば true, 演出中は false</returns>
    private bool _WaitRoundAnimationEnd() {
        // ラウンドアニメーションの画面が終了するまで待つ
        return AuthModel.PlayData.over_roundanimsts != 0;
    }

    /// <summary>
    /// ゲームオーバーの演出に遷移させるためのメソッドです
    /// </summary>
    /// <returns>ゲームオーバーの演出に遷移できれば true、それ以外は false</returns>
    private bool _StartGameOver() {
        // Reset to 0 so that _WaitGameOverEnd holds until the game over scene writes a nonzero
        // value.
        AuthModel.PlayData.over_gameoversts = 0;

        return UIManager.NextScene("OverGameOver") != null;
    }

    /// <summary>
    /// ゲームオーバーの演出の終了を待つメソッドです
    /// </summary>
    /// <returns>ゲームオーバーの演出が終了していれば true, 演出中は false</returns>
    private bool _WaitGameOverEnd() {
        // ゲームオーバーの演出が終了するまで待つ
        return AuthModel.PlayData.over_gameoversts != 0;
    }

    /// <summary>
    /// 絆ボックスの表示処理（ア.ビリティスロットに絆ボックスが存在した場合）
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator SetKizunaBox() {
        // Waits one fixed update first. When the stage has no kizuna boxes, nothing else happens.
        yield return YieldInstructionCache.WaitForFixedUpdate;       // Frame補正

        // 絆ボックスの数
        var _box_num = StageDataManager.Instance.GetKizunaBoxEntryNum ();
        // The PanishmentX flag is passed on when picking random box positions.
        var _PniX_F  = G_Ring.G_RingType == CanvasData.Type.PanishmentX ? true : false;

        if (_box_num > 0) {
            // 絆ボックスの作成
            var _obj_id = new int[ _box_num];
            for (int ix = 0; ix < _box_num; ++ix) {
                var _kizunaBoxType = StageDataManager.Instance.GetKizunaBoxType (ix);
                // Each box is created in index order, and the returned object id is kept for every
                // later call on that box.
                _obj_id[ ix] = RingKizunaObjManager.SetKizunaObjIn (ix, _kizunaBoxType);
            }

            // Priority_flg stays on for the whole entrance and is turned off only after the boxes
            // have finished animating.
            RingKizunaObjManager.Priority_flg = true;

            for(int ix = 0; ix < 20; ++ix) {
                if(G_Ring.ChrList[ ix].chkUseChara() == false) continue;

                // Every used character gets this status bit for the duration of the entrance. The
                // same bit is cleared once the animations end.
                G_Ring.ChrList[ ix].setStatusFlag( 0x8000000ul);
            }

            RingKizunaObjManager.KizunaObjResetPriorityCheckFlg();
            charaDispUpdate();

            var _prilority_check = false;
            // Polls KizunaObjPriorityCheck for the boxes once per fixed update before any box is
            // moved.
            while(_prilority_check != true) {
                for (int ix = 0; ix < _box_num; ++ix) {
                    if(RingKizunaObjManager.KizunaObjPriorityCheck(_obj_id[ ix ])) {
                        _prilority_check = true;
                    }else {
                        _prilority_check = false;
                    }
                }

                // カウント増加
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            // The special filter is switched on around the entrance and off again after every box
            // has stopped animating.
            SetSpFilterON(false);
            {
                for(int ix = 0; ix < _box_num; ++ix) {
                    // Each box gets its own random ring position and starts its entrance animation
                    // 0.1 seconds after the previous one.
                    var _ring_pos = RingKizunaObjManager.GetRandomKizunaObjPos(_PniX_F);
                    RingKizunaObjManager.SetPosFlag( _obj_id[ ix ], true);
                    RingKizunaObjManager.StartKizunaObjInAnime (_obj_id[ ix], _ring_pos, K_WasCoopMode);
                    yield return this.WaitForFixedSeconds(0.1f);
                }
            }

            var _anim_flg = true;  // 各絆ボックスの出現モーション終了判定
            while(_anim_flg) {
                _anim_flg = false;
                for (int ix = 0; ix < _box_num; ix++) {
                    // The flags are OR-ed together, so the loop continues while any single box
                    // still reports that it is animating.
                    _anim_flg |= RingKizunaObjManager.ChkAnimeFlag(_obj_id[ ix]);
                }
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }

            SetSpFilterOFF();

            for(int ix = 0; ix < 20; ++ix) {
                if(G_Ring.ChrList[ ix].chkUseChara() == false) continue;

                G_Ring.ChrList[ ix].clrStatusFlag( 0x8000000ul);
            }

            RingKizunaObjManager.Priority_flg = false;

            //絆ボックスOBJがOSに押されてキャラの表示順が崩れるので順番通りに並べる
            _DelayedSortChrBall ();
        }
    }

    /// <summary>
    /// SetSkillDispON, SetSkillDispOFF and SetClickSkillDispOff pass straight through to the
    /// G_ChrInfo entry for the given character id.
    /// </summary>
    public void SetSkillDispON(int chid) {
        G_ChrInfo[chid].SetSkillDispON();
    }

    public void SetSkillDispOFF(int chid) {
        G_ChrInfo[chid].SetSkillDispOFF();
    }

    public void SetClickSkillDispOff(int _chid) {
        G_ChrInfo[_chid].SetClickSkillDispOff ();
    }

    /// <summary>
    /// Sub CutInオーバーレイを開く手続き
    /// </summary>
    /// <param name="imageIndex"></param>
    /// <param name="isShowLabel"></param>
    /// <param name="onStartCutin"></param>
    /// <param name="onCutinShown"></param>
    /// <param name="onWaitCutinEnd"></param>
    /// <returns></returns>
    private IEnumerator StartToEndSubCutinCo(int imageIndex,
                                             bool isShowLabel = false,
                                             Action onStartCutin = null,
                                             Action onCutinShown = null,
                                             Action onWaitCutinEnd = null) {
        // Retries _StartSubCutin once per fixed update until the scene is accepted, calling
        // onStartCutin after each refused try. It then calls onCutinShown once, then calls
        // onWaitCutinEnd each frame until _WaitCutinEnd returns true. Each retry runs _StartCutin
        // again, so over_cutinsts is reset to 0 again.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while(!_StartSubCutin(imageIndex, isShowLabel)) {
            if (onStartCutin != null) { onStartCutin(); }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        if (onCutinShown != null) { onCutinShown(); }
        while(!_WaitCutinEnd()) {
            if (onWaitCutinEnd != null) { onWaitCutinEnd(); }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

    }

    /// <summary>
    /// CutInオーバーレイを開く手続き
    /// </summary>
    /// <param name="onStartCutin"></param>
    /// <param name="onCutinShown"></param>
    /// <param name="onWaitCutinEnd"></param>
    /// <returns></returns>
    private IEnumerator StartToEndCutinCo(Action onStartCutin = null,
                                          Action onCutinShown = null,
                                          Action onWaitCutinEnd = null) {
        // Same sequence as the sub version, but it uses _StartCutin's defaults: image index 0 with
        // the label shown.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while(!_StartCutin()) {
            if (onStartCutin != null) { onStartCutin(); }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        if (onCutinShown != null) { onCutinShown(); }
        while(!_WaitCutinEnd()) {
            if (onWaitCutinEnd != null) { onWaitCutinEnd(); }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

    }

    /// <summary>
    /// OverCutin へ遷移するインターフェイス(SUB CutinSkill 使用時)
    /// </summary>
    protected bool _StartSubCutin(int imageIndex, bool isShowLabel = false) { return _StartCutin(imageIndex, isShowLabel); }

    /// <summary>
    /// OverCutin へ遷移するインターフェイス
    /// </summary>
    protected bool _StartCutin(int imageIndex = 0, bool isShowLabel = true) {
        // Writes every cutin parameter into AuthModel.PlayData before the scene is requested.
        // over_cutinsts is reset to 0 so that _WaitCutinEnd holds until the cutin scene changes
        // it.
        CutinEffectSetting.instance.SetCutinSetting(imageIndex, isShowLabel);

        var _cutinTag = G_SkillTagFlag;

        AuthModel.PlayData.over_cutinsts = 0;
        AuthModel.PlayData.over_cutintag = _cutinTag;
        // over_cutinpara also selects the scene name from SkillCutinTypeNames, so it must be a
        // valid index into that array.
        AuthModel.PlayData.over_cutinpara = StageDataManager.Instance.GetCutinParam (imageIndex, G_Ring.G_PhaseID, G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
        bool _isBreak = G_Ring.ChrList [G_Ring.G_PhaseID].isBreakOn;
        // A tag skill uses skill rank 2 and a normal skill uses rank 1. Both are clamped to 1–4,
        // so 0 becomes 1 and 7 becomes 4. The attribute lookup is the same in both branches.
        if (_cutinTag == true) {
            int _rank = StageDataManager.Instance.GetCharaSkillRank2 (G_Ring.G_PhaseID);
            _rank = Mathf.Clamp (_rank, 1, 4);
            AuthModel.PlayData.over_cutinrare = _rank;
            AuthModel.PlayData.over_cutinheroattri = RingCashManager.GetCharaAttribute (G_Ring.G_PhaseID, G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
        } else {
            int _rank = StageDataManager.Instance.GetCharaSkillRank1 (G_Ring.G_PhaseID);
            _rank = Mathf.Clamp (_rank, 1, 4);
            AuthModel.PlayData.over_cutinrare = _rank;
            AuthModel.PlayData.over_cutinheroattri = RingCashManager.GetCharaAttribute (G_Ring.G_PhaseID, G_Ring.ChrList[G_Ring.G_PhaseID].isBreakOn);
        }

        // 申請が受け入れられなかったら即時リターン
        if (UIManager.NextScene(SkillCutinTypeNames[AuthModel.PlayData.over_cutinpara]) == null) {
            return false;
        }

        // The boss HP bar is hidden only after the scene was accepted and only when a boss slot
        // exists. _WaitCutinEnd shows it again under the same condition.
        if( RingCashManager.GetBossSlot() != -1)
            G_IngameUIManager.HideBossHpBar();

        return true;
    }

    /// <summary>
    /// CutIn側の動きを待つインターフェイス
    /// </summary>
    /// <returns>演出中の場合は false、終了した場合は true</returns>
    private bool _WaitCutinEnd() {
        // Status 0 means the cutin is still playing. Any nonzero value ends it, shows the boss bar
        // again and clears over_cutinplay.
        if(AuthModel.PlayData.over_cutinsts == 0) {
            return false;
        }

        if( RingCashManager.GetBossSlot() != -1)
            G_IngameUIManager.ShowBossHpBar(false);

        AuthModel.PlayData.over_cutinplay = false;

        return true;
    }

    /// <summary>
    ///食肉モード開始
    /// </summary>
    /// <returns></returns>
    private IEnumerator MeatHelp() {
        // Retries the OverMeat request once per fixed update until it is accepted, then waits for
        // the nonzero status. A further 0.4 seconds passes before the coroutine ends.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while(!_StartMeatHelp()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while(!_WaitMeatHelpEnd()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield return this.WaitForFixedSeconds(0.4f);
    }

    /// <summary>
    /// OverMeat へ遷移する
    /// </summary>
    /// <returns>OverMeat へ遷移すれば true, そうでなければ false</returns>
    protected bool _StartMeatHelp() {

        // Reset to 0 so that _WaitMeatHelpEnd holds until OverMeat writes a nonzero value.
        AuthModel.PlayData.over_meatsts = 0;

        return UIManager.NextScene("OverMeat") != null;
    }

    /// <summary>
    /// 食肉モードの演出から返ってくるメソッド
    /// </summary>
    /// <returns>食肉モード演出中は false, 終了状態になった場合 true</returns>
    private bool _WaitMeatHelpEnd() {
        if(AuthModel.PlayData.over_meatsts == 0) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only buff types 0 to 18 are passed to SetTextEffect. Any other value returns null. Example:
    /// type 19 gives null.
    /// </summary>
    public static GameObject ShowStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE _type) {
        var _obj = default(GameObject);
        if((int)_type > 18 || (int)_type < 0) { }  // 最大値は buffInfo.icon の配列で担保
        else
            _obj = StatusChangeEffect.Instance.SetTextEffect(_type, null);

        return _obj;
    }

    /// <summary>
    /// Static coroutine, so the timed wait goes through Instance instead of this. It spawns the
    /// text once, waits _time seconds, then clears that same object. An out-of-range type or a null
    /// spawn ends it at once.
    /// </summary>
    public static System.Collections.IEnumerator PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE _type, float _time) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        GameObject _obj = null;

        if((int)_type > 18 || (int)_type < 0) { }
        else _obj = StatusChangeEffect.Instance.SetTextEffect(_type, null);

        if (_obj == null) yield break;


        yield return Instance.WaitForFixedSeconds(_time);
        StatusChangeEffect.Instance.ClrTextEffect(_obj);
    }

    /// <summary>
    /// アイテム取得エフェクト表示
    /// </summary>
    /// <param name="_slot">   僕のスロット番号 </param>
    /// <param name="_itemType">アイテムタイプ </param>
    private void SetItemGetEffect(int _slot,NIKU_ENUMS.ITEM_TYPE _itemType) {
        // Turns a picked-up item into an effect coroutine on that slot's ball. The three gyudon
        // sizes map to small, medium and large heals, all garlic sizes share the skill charge
        // effect, and both power-up and speed-up sizes each share one effect. Any other item type
        // shows nothing.
        switch(_itemType) {
            case(NIKU_ENUMS.ITEM_TYPE.GYUDON):
                StartCoroutine(G_ChrBall[_slot].HealEffectKick(NIKU_ENUMS.CHRBUFFTYPE.HEAL_S));
                break;
            case (NIKU_ENUMS.ITEM_TYPE.GYUDON_OOMORI):
                StartCoroutine(G_ChrBall[_slot].HealEffectKick(NIKU_ENUMS.CHRBUFFTYPE.HEAL_M));
                break;
            case (NIKU_ENUMS.ITEM_TYPE.GYUDON_TOKUMORI):
                StartCoroutine(G_ChrBall[_slot].HealEffectKick(NIKU_ENUMS.CHRBUFFTYPE.HEAL_L));
                break;
            case (NIKU_ENUMS.ITEM_TYPE.NINNIKU_S):
            case (NIKU_ENUMS.ITEM_TYPE.NINNIKU_M):
            case (NIKU_ENUMS.ITEM_TYPE.NINNIKU_L):
                StartCoroutine(G_ChrBall[_slot].SetSkillChargeEffect());
                break;
            case (NIKU_ENUMS.ITEM_TYPE.POWER_UP):
            case (NIKU_ENUMS.ITEM_TYPE.POWER_UP_L):
                StartCoroutine(G_ChrBall[_slot].PowerUpEffectOn(
                    false,
                    true,
                    false,
                    RingCashManager.GetCharaSize(_slot),
                    false, false, 0f));
                break;
            case (NIKU_ENUMS.ITEM_TYPE.SPEED_UP):
            case (NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L):
                StartCoroutine(G_ChrBall[_slot].SpeedUpEffectOn(
                    false,
                    true,
                    RingCashManager.GetCharaSize(_slot),
                    (float)G_Ring.ChrList[_slot].getMoveDir() + 90.0f,
					false
                ));
                break;
        }

    }

    /// <summary>
    /// ロープ接触
    /// </summary>
    /// <returns></returns>
    public NIKU_ENUMS.EXDMAGE SetHitRope(float _posx,float _posy,bool _hitx,bool _hity,bool _nondmage = false) {

        // Returns NONE unless a rope was hit with _nondmage false. When both _hitx and _hity are
        // set, the y branch runs last, so its rope's damage type is the one returned. Example: a
        // hit on both the right and top ropes returns the UP rope's type.
        var _exType = NIKU_ENUMS.EXDMAGE.NONE;
        var _rope_type = RopeData.Type.None;

        if(_hitx) {
            // A _posx of exactly 0 takes the left branch. In the right branch the ternary always
            // adds KUMO_OFS_DOWNPCX2, pushing the effect further out from the centre.
            if(_posx > 0.0f) {
                RingRope.Instance.HitRight();
                HitEffectManager.Instance.SetHitEffectPos(
                    HitEffectManager.HIT_TYPE_STS.EFFECT_18,
                    (_posx < 0.0f) ? _posx - KUMO_OFS_DOWNPCX2 : _posx + KUMO_OFS_DOWNPCX2,
                    _posy,
                    0.2f,
                    0.0f,
                    0.0f,
                    1.0f,
                    1.0f);
                _rope_type = MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.RT);
                if (_nondmage == false) _exType = _rope_type.GetRopeDamageType();
            }
            else {
                RingRope.Instance.HitLeft();
                HitEffectManager.Instance.SetHitEffectPos(
                        HitEffectManager.HIT_TYPE_STS.EFFECT_18,
                        (_posx < 0.0f) ? _posx - KUMO_OFS_DOWNPCX2 : _posx + KUMO_OFS_DOWNPCX2,
                        _posy,
                        0.2f,
                        0.0f,
                        0.0f,
                        1.0f,
                        1.0f);
                _rope_type = MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.LT);
                if (_nondmage == false) _exType = _rope_type.GetRopeDamageType();
            }
        }

        if(_hity) {
            // Same rule on the vertical axis: _posy above 0 counts as the top rope, and 0 or below
            // counts as the bottom rope, with the effect offset outward along y.
            if(_posy > 0.0f) {
                RingRope.Instance.HitUp();
                HitEffectManager.Instance.SetHitEffectPos(
                        HitEffectManager.HIT_TYPE_STS.EFFECT_18,
                        _posx,
                        (_posy < 0.0f) ? _posy - KUMO_OFS_DOWNPCX2 : _posy + KUMO_OFS_DOWNPCX2,
                        0.2f,
                        0.0f,
                        0.0f,
                        1.0f,
                        1.0f);
                _rope_type = MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.UP);
                if(_nondmage == false) _exType = _rope_type.GetRopeDamageType();
            }
            else {
                RingRope.Instance.HitBottom();
                HitEffectManager.Instance.SetHitEffectPos(
                        HitEffectManager.HIT_TYPE_STS.EFFECT_18,
                        _posx,
                        (_posy < 0.0f) ? _posy - KUMO_OFS_DOWNPCX2 : _posy + KUMO_OFS_DOWNPCX2,
                        0.2f,
                        0.0f,
                        0.0f,
                        1.0f,
                        1.0f);
                _rope_type = MapGimic.Instance.ChkGimicRope(NIKU_ENUMS.NIKUDIR.DW);

                if(_nondmage == false) _exType = _rope_type.GetRopeDamageType();
            }
        }

        //SE
        if(_hitx || _hity) {
            // The wall sound plays at most once every three frames. Example: last hit on frame
            // 100; frame 102 gives 99 >= 100, which is false, while frame 103 gives 100 >= 100,
            // which plays it.
            if(Time.frameCount-3.0f >= G_LastWallHitFM) {
                SoundManagerUI.Instance.PlaySE(SeId.SE_39 );
                G_LastWallHitFM = Time.frameCount;
            }
        }

        return _exType;
    }

    /// <summary>
    /// ターゲット操作チュートリアル開始(開始側呼び出し).
    /// </summary>
    private void TurorialPierceAttackStart() {
        // The pull-hand prompt appears only when DoTutorialIfNeeded invokes the callback for
        // PierceAttackStart.
        TutorialManager.instance.DoTutorialIfNeeded(TutorialManager.ActionCode.PierceAttackStart,
                                                    this._ShowTurorialPierceAttackStart);
    }

    /// <summary>
    /// ターゲット操作チュートリアル開始.
    /// </summary>
    private void _ShowTurorialPierceAttackStart() {
        // Places the pull-hand prefab at (0, 85).
        TutorialEffect.Instance.SetPrefab(0f, 85f, TutorialEffect.TutorialNo.TutorialPullHand);
    }

    /// <summary>
    /// ターゲット操作チュートリアル終了(一時), 次の攻撃で再表示する.
    /// </summary>
    /// <param name="_b">弾くモーションON/OFF.</param>
    private void _DispTurorialPierceAttack(bool _b) {
        TutorialEffect.Instance.TutorialPullHandDisp(_b);
    }

    /// <summary>
    /// ターゲット操作チュートリアル終了(終了側呼び出し).
    /// </summary>
    private void _TurorialPierceAttackDone() {
        // The prompt is destroyed through the PierceAttackDone tutorial step.
        // _DispTurorialPierceAttack only toggles its display.
        TutorialManager.instance.DoTutorialIfNeeded(TutorialManager.ActionCode.PierceAttackDone,
                                                    this._HideTurorialPierceAttackStart);
    }

    /// <summary>
    /// ターゲット操作チュートリアル終了.
    /// </summary>
    private void _HideTurorialPierceAttackStart() {
        TutorialEffect.Instance.TutorialPullHandDestroy();
    }

    /// <summary>
    /// Turorial 必殺技矢印 開始(必殺, 男気切換)
    /// </summary>
    private void StartTurorialEnableSpecial() {
        // Both entry points share _ShowTurorialEnableSpecial; only the tag version also draws the
        // partner's arrow.
        TutorialManager.instance.DoTutorialIfNeeded(TutorialManager.ActionCode.EnableSpecial, () => { this._ShowTurorialEnableSpecial(false); });
    }

    /// <summary>
    /// Turorial タッグ技矢印 開始
    /// </summary>
    private void StartTurorialEnableTagSpecial() {
        TutorialManager.instance.DoTutorialIfNeeded(TutorialManager.ActionCode.EnableTagSpecial, () => { this._ShowTurorialEnableSpecial(true); });
    }

    /// <summary>
    /// Turorial 必殺技矢印 開始(必殺, 男気切換)
    /// </summary>
    private void _ShowTurorialEnableSpecial(bool isTag = false) {
        // The first arrow goes to the deck position of the acting character, G_PhaseID.
        var pos = NIKU.CharDeckPos[G_Ring.G_PhaseID];
        TutorialEffect.Instance.SetPrefab(pos.x, pos.y, TutorialEffect.TutorialNo.TutorialSkillArrow1);
        if (isTag == true) {
            const int IDX_TAG = 1;
            // XOR with 1 pairs slots 0 with 1 and 2 with 3. Example: phase 2 points the second
            // arrow at slot 3.
            var pos_tag = NIKU.CharDeckPos[G_Ring.G_PhaseID ^ IDX_TAG];
            TutorialEffect.Instance.SetPrefab(pos_tag.x, pos_tag.y, TutorialEffect.TutorialNo.TutorialSkillArrow2);
        }

        // Menu input and hero detail actions stay blocked until EndTurorialEnableSpecial turns
        // them back on.
        AuthModel.PlayData.menu_push_F = false;
        G_HeroDetailActionFlag = false;

        for (int ix = 0; ix < 20; ++ix)
        {
            // Sets this bit on all twenty slots, whether used or not. EndTurorialEnableSpecial
            // clears it on all twenty in the same way.
            G_Ring.ChrList[ix].setStatusFlag(0x10000000ul);
        }
        SetSpFilterON(false);

        AuthModel.PlayData.turorial_enable_special_F = true;

        if (isTag == true) {
            AuthModel.PlayData.turorial_enable_tag_F = true;
        }
    }

    /// <summary>
    /// Turorial 必殺技矢印 終了
    /// </summary>
        private
    void EndTurorialEnableSpecial() {
        // Besides undoing the show step, it also clears pause_F. It always resets both tutorial
        // flags, even after a non-tag arrow.
        AuthModel.PlayData.pause_F = false;
        AuthModel.PlayData.menu_push_F = true;
        G_HeroDetailActionFlag = true;

        AuthModel.PlayData.turorial_enable_special_F = false;
        AuthModel.PlayData.turorial_enable_tag_F = false;
        SetSpFilterOFF();
        for (int ix = 0; ix < 20; ++ix)
        {
            G_Ring.ChrList[ix].clrStatusFlag(0x10000000ul);
        }
        TutorialEffect.Instance.TutorialSkillArrowDestroy();
    }

    /// <summary>
    /// 肉隠蔽オン
    /// </summary>
    public void SetDispNikuNoCurtain() {
        // Armour effects are updated only for characters that are used, alive, not dead, not left
        // and not summons.
        for(int ix = 0; ix < 20; ix++) {

            var _csChara = G_Ring.ChrList[ix];
            if (_csChara.chkUseChara        (        ) == false)
                continue;

            if (_csChara.chkAliveChara      ( false   ) == false)
                continue;

            if (_csChara.chkDeadChara       ( false   ))
                continue;

            if (_csChara.chkLeaveChara      (        ) == true)
                continue;

            if (_csChara.chkSummonsChara    (        ) == true)
                continue;

            ControlArmorEffect(ix);
        }
    }

    /// <summary>
    /// 攻撃力上昇のエフェクトのON/OFF
    /// </summary>
    public void SetDispDamageAttackUp() {
        // Only living non-summon characters get their attack-up display refreshed through
        // _SetDamageAttackUp.
        for(int ix = 0; ix < 20; ix++) {
            var _csChara = G_Ring.ChrList[ix];

            if (isChrAlive           (ix) == false)
                continue;

            if (_csChara.chkSummonsChara (      ) == true)
                continue;

            _SetDamageAttackUp(ix);
        }
    }

    #region サウザンドアームチャージ
    /// <summary>
    /// 凍結かけられているかチェックして、かけられている場合は演出を再生させる.
    /// </summary>
    public void CheckStartFreezeEffect() {
        // Loops up to GetMaxCharaCnt instead of a fixed twenty. It skips non-target characters,
        // characters that are not frozen and characters already showing the effect, so a running
        // freeze effect is never restarted.
        for (int chrId = 0, charaNum = GetMaxCharaCnt(); chrId < charaNum; chrId++) {
            var cs = G_Ring.ChrList[chrId];
            var cb = G_ChrBall[chrId];

            if (_ChkNonTargetChara(cs) == true) {
                continue;
            }
            if (TureChkCharaFreeze(chrId) == false) {
                continue;
            }
            if (cb.isFreezeEffectSts() == true) {
                continue;
            }
            cb.startFreezeEffectTurnEnd();
        }
    }
    #endregion

    #region 回避
    /// <summary>
    /// 回避による攻撃力UP時のエフェクトのON/OFF
    /// </summary>
    public void SetDispEvasion() {
        // Refreshes the evasion attack-up effect for every living non-summon character.
        for (int chrId = 0; chrId < 20; ++chrId ) {
            var cs = G_Ring.ChrList[chrId];

            if (Instance.isChrAlive        (chrId) == false)
                continue;

            if (cs.chkSummonsChara    (      ) == true)
                continue;

            ControlEvasionEffect(chrId);
        }
    }
    #endregion

    #region 能力　封印状態異常
    /// <summary>
    /// 能力使用封印による動きのストップ時のエフェクトのON/OFF
    /// </summary>
    public void SetDispStopAbility() {
        // Refreshes the ability-seal effect for every living non-summon character.
        for(int ix = 0; ix < 20; ++ix) {
            var _csChara = G_Ring.ChrList[ix];

            if(Instance.isChrAlive(ix) == false)
                continue;

			if (_csChara.chkSummonsChara() == true)
				continue;

            ControlStopAbilityEffect(ix);
        }
    }
    #endregion

    #region 拡石初動攻撃バフ
    /// <summary>
    /// 初動攻撃バフのエフェクトのON/OFF
    /// </summary>
    public void SetDispInitialAttackBuff(bool isAtRoundStart = false) {
        // isAtRoundStart is passed unchanged to each living non-summon character's effect update.
        for (int chrId = 0; chrId < 20; ++chrId) {
            var cs = G_Ring.ChrList[chrId];

            if (Instance.isChrAlive(chrId) == false)
                continue;

            if (cs.chkSummonsChara() == true)
                continue;

            ControlInitialAttackBuffEffect(chrId, isAtRoundStart);
        }
    }
    #endregion

    /// <summary>
    /// ２体以上カメレオル状態だった場合(Invisibleの加算の影響で)、透明解除が呼ばれないときがあるので,解除を読んでしまう.
    /// 状態解除
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator ResumeInvisibility() {

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // G_SkillTagFlag is saved here and written back after the wait, so a change made to it
        // while the animations run does not last.
        bool tagFlag = G_SkillTagFlag;

        var coList = new List<Coroutine>();
        foreach (var _cs in G_Ring.ChrList) {
            // Invisible characters that are part of the current team attack keep their
            // invisibility. Every other invisible character is told to show again.
            if (_cs.IsInvisible && !ChkTeamAtack(_cs.chrid)) {
                _cs.UpdateInvisibleDisplay(false);
            }
        }
        // Waits until no character in ChrList reports IsInInvisibleAnimation.
        yield return new WaitWhile(() => G_Ring.ChrList.Exists(_cs => _cs.IsInInvisibleAnimation));

        G_SkillTagFlag = tagFlag;
    }

    #region カウンター
    /// <summary>
    /// カウンターによる攻撃力UP時のエフェクトのON/OFF
    /// </summary>
    public void SetDispCounterAbility() {
        for (int ix = 0; ix < 20; ix++) {
            var _csChara = G_Ring.ChrList[ix];

            if (Instance.isChrAlive(ix) == false)
                continue;

            if (_csChara.chkSummonsChara() == true)
                continue;

            ControlCounterAbilityEffect(ix);
        }
    }
    #endregion

    #region キャラ全体の表示/非表示(表示もろもろ向け)
    /// <summary>
    /// Chara を表示，または非表示にします
    /// </summary>
    /// <param name="_b">表示するかどうかの bool 値です</param>
    /// <param name="_ids">表示状態を変更するキャラ ID です</param>
    public void SetCharaDispAllOnOff(bool _b, params int[] _ids) {
        // 遺物ゲージなどを表示/非表示
        _DispSpChrEffectJump(_b, _ids);

        // _DispSpChrEffectJump above runs once for the whole id list. This loop then updates each
        // id's boss fire, weak status, life gauge, back fire and body visibility. With no ids,
        // only that first call happens.
        foreach(var _id in _ids) {
            var _cs = G_Ring.ChrList[_id];
            var _cb = G_ChrBall[_id];

            _cb._DispBossFire   ( _b);
            _cb.SetWeakStatus   ( _b);

            if(_b) {
                _cs.ShowLifeGaugeIfMyClientEnemy();
                _cb.BackFireReStart();
                _cb.SetCharaDispON();
            }
            else {
                _cs.HideLifeGaugeIfMyClientEnemy();
                _cb.BackFireStop();
                _cb.SetCharaDispOFF();
            }
        }
    }
    #endregion

    public void CallWeakPointHitEffect(int   _atkid,
                                        int  _recid,
                                        float _posX,
										float _posY,
                                        float _wait = 0.2f,
                                        float _rotZ = 0.0f,
                                        float _rotY = 0.0f,
                                        float _scaleX = 1.0f,
                                        float _scaleY = 1.0f) {

        // A killer hit uses the killer effect, with both scales enlarged by MIXER_SCA_UP_MOVE.
        // Other hits use HITEFFECT_03 at the given scale.
        bool is_killer = isWeakPointKiller(_atkid, _recid);

		if (is_killer) {
			HitEffectManager.Instance.SetHitEffectPos(
				HitEffectManager.HIT_TYPE_STS.HITEFFECT_KILLER,
				_posX,
				_posY,
				_wait,
				_rotZ,
				_rotY,
				_scaleX + SeqBattle.MIXER_SCA_UP_MOVE,
				_scaleY + SeqBattle.MIXER_SCA_UP_MOVE);
		}
		else {
			HitEffectManager.Instance.SetHitEffectPos(
				HitEffectManager.HIT_TYPE_STS.HITEFFECT_03,
				_posX,
				_posY,
				_wait,
				_rotZ,
				_rotY,
				_scaleX,
				_scaleY);
		}
    }

    #region 発電の前借り
    #region ターン開始時発電の前借り状態
    private System.Collections.IEnumerator TurnStartElectricCurrentUndergroundReserveIfNeededCo(int chrId) {
        Debug.Log("#TurnStartElectricCurrentUndergroundReserveIfNeededCo chrId=" + chrId);

        // An index outside RingStatus's list ends the coroutine before any check.
        if (!RingStatus.Instance.ChrList.IsValidIndex(chrId)) { yield break; }
        var chrStatus = RingStatus.Instance.ChrList[chrId];
        
        // チェック項目:アビリティスロット
        if (!chrStatus.HasElectricCurrentUndergroundReserveAbility()) { yield break; }

        // チェック項目:デバフ
        if (!_CheckBadStatus (chrStatus.chrid)                 ) { yield break; }
        if (!chrStatus.CheckBatStatusCnt(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC)) {
            yield break;
        }

        var abilityDataList = chrStatus.abilityDataList.FindAll(aData => aData.abilityType == AbilityData.Type.ElectricCurrentUndergroundReserve);

        // Waits one fixed update, then waits for the ball's reserve coroutine to finish before
        // ending.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(chrStatus.chrBall.ElectricCurrentUndergroundReserveCo());
    }

    private System.Collections.IEnumerator TurnStartElectricCurrentUndergroundReserveIfNeededEnemyCo() {
        var coList = new List<Coroutine>();
        // Starts the reserve check at the same time for every used, not dead, not left, non-summon
        // character outside this client's side, then waits for all of them together.
        for(int ix = 0;ix < 20;ix++) {
            if(G_Ring.ChrList[ix].chkUseChara () == false)
                continue;
            if(G_Ring.ChrList[ix].chkDeadChara(false))
                continue;
            if(G_Ring.ChrList[ix].chkLeaveChara() == true)
                continue;
            if(G_Ring.ChrList[ix].chkSummonsChara() == true)
                continue;

            if(!ChkMyClientPlayer(ix)) {
                coList.Add(StartCoroutine(TurnStartElectricCurrentUndergroundReserveIfNeededCo(ix)));
            }
        }
        yield return this.WaitForCoroutineGroup(coList);
    }
    #endregion
    #endregion

    /// <summary>
    /// 負けて演出画面
    /// </summary>
    private void _PhaseGameover() {
        // The phase is set to GAMEOVERWAIT before the game over coroutine is started.
        SetPhaseSts(PHASE_STS.GAMEOVERWAIT);
        StartCoroutine(_GameOverCoroutine());
    }
}
