/*
 * Animates a skill in which two attackers and two receivers move as a group, and runs a tag-team
 * rush skill phase for the battle loop. Each animation step shares one MuscleEvolutionInfo. Inside
 * a timed fade callback it writes status positions, ball offsets, rotations and priorities on
 * every frame, starting from whatever positions the statuses hold when the step begins. Slide-in
 * turns SortFlag off, and the landing step turns it back on once both landing coroutines finish.
 * The rush skill starts from PhaseTrainStart, which marks the phase as waiting and launches
 * _PhaseSP_Train. That coroutine jumps the partner into place, plays the cut-in, steps _TrainMain
 * every fixed update until it returns false, then jumps both characters back to their saved points
 * and ends the turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// バトルループシーケンス
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// 「筋肉進化！」アクションコールの本体
    /// </summary>
    /// <returns>The muscle evolution jump.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionJump(MuscleEvolutionInfo _sklInfo){
        // Hides both attackers' bodies and turns on the two effect objects, then waits 0.1 seconds
        // before the receivers start to move.
        _sklInfo.atkMainBall.SetBodyDispOFF();
        _sklInfo.atkSubBall.SetBodyDispOFF();
        _sklInfo.MantaroObj.SetActive(true);
        _sklInfo.ChaosObj.SetActive(true);
        yield return this.WaitForFixedSeconds(0.1f);
        
        _sklInfo.rcvMainBall.SetShadowOFF();
        _sklInfo.rcvSubBall.SetShadowOFF();

        // The targets sit MainTargetLen above the main attacker and SubTargetLen below the sub
        // attacker, which is the same spacing that slide-in keeps between each pair.
        Vector3 rcvMainPos = _sklInfo.atkMainStatus.nowpos + (Vector3.up * _sklInfo.MainTargetLen);
        Vector3 rcvSubPos = _sklInfo.atkSubStatus.nowpos - (Vector3.up * _sklInfo.SubTargetLen);
        
        
        // Over 0.15 seconds each receiver moves linearly from its attacker's position to its
        // target while turning from 0 to 180 degrees. At t = 0.5 the main receiver is
        // MainTargetLen / 2 above its attacker and turned 90 degrees.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t)=>{
            _sklInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(_sklInfo.atkMainStatus.nowpos, rcvMainPos, t, NikuEase.EASING.Linear));
            _sklInfo.rcvSubStatus.setNowPos(NikuEase.Lerp(_sklInfo.atkSubStatus.nowpos, rcvSubPos, t, NikuEase.EASING.Linear));
            _sklInfo.rcvMainBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, t, NikuEase.EASING.Linear));
            _sklInfo.rcvSubBall.SetOffsetRotZ(NikuEase.Lerp(0f, 180f, t, NikuEase.EASING.Linear));
        }, 0.15f));
        
        // The receivers switch to the damage pattern only after the flip completes, and then
        // everything holds for DEVIL_WAIT_TIME.
        _sklInfo.rcvMainStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        _sklInfo.rcvSubStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        
        // These bases are captured once, so each frame subtracts the dip from fixed positions
        // instead of from values it already changed.
        Vector3 atkMainPos = _sklInfo.atkMainStatus.nowpos;
        Vector3 atkSubPos = _sklInfo.atkSubStatus.nowpos;
        rcvMainPos = _sklInfo.rcvMainStatus.nowpos;
        rcvSubPos = _sklInfo.rcvSubStatus.nowpos;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                                                       {
            // The QuadWave output between 0 and 24 is subtracted from all four bases at once over
            // 0.08 seconds, so the group moves down together.
            Vector3 offVal = Vector3.up * NikuMath.LerpWave(0, 24f, t, NikuMath.EASINGWAVE.QuadWave);
            _sklInfo.atkMainStatus.setNowPos(atkMainPos - offVal);
            _sklInfo.atkSubStatus.setNowPos(atkSubPos - offVal);
            _sklInfo.rcvMainStatus.setNowPos(rcvMainPos - offVal);
            _sklInfo.rcvSubStatus.setNowPos(rcvSubPos - offVal);
        }, 0.08f));
        
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1);
        
        // The attacker shadow shrinks are started without waiting, so they run over 0.25 seconds
        // alongside the rise below.
        StartCoroutine(_sklInfo.atkMainBall.ShadowScaleOut(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        StartCoroutine(_sklInfo.atkSubBall.ShadowScaleOut(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        
        // Only the display offsets rise, linearly to 1000 units, while the statuses stay where
        // they are. Slide-out later sets the offsets relative to that same 1000.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                                                       {
            Vector3 offVal = Vector3.up * NikuEase.Lerp(0f, 1000f, t, NikuEase.EASING.Linear);
            _sklInfo.atkMainBall.SetOffsetPos(offVal);
            _sklInfo.atkSubBall.SetOffsetPos(offVal);
            _sklInfo.rcvMainBall.SetOffsetPos(offVal);
            _sklInfo.rcvSubBall.SetOffsetPos(offVal);
        }, 0.25f));
        
    }
    
    
    /// <summary>
    /// 画面外からオブジェをスライドして登場させる
    /// </summary>
    /// <returns>The muscle evolution slide.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionSlideIN(MuscleEvolutionInfo _sklInfo){
        // The background swap runs only when both the object and its script are set; otherwise the
        // step goes straight on to the sorting changes.
        if(_sklInfo.bgEffectObj != null && _sklInfo.bgEffectScript != null)
        {
            _sklInfo.bgEffectObj.SetActive(true);
            yield return _sklInfo.bgEffectScript.ChangeBG();
        }
        
        // Clears SortFlag and waits one frame before the priorities below are assigned.
        // _MuscleEvolutionLanding sets the flag back to true.
        SortFlag = false;
        yield return YieldInstructionCache.WaitForEndOfFrame;
        
        // Each call subtracts 4 before the value is used, giving 848, 844, 840 and 836 to the
        // receiver sub, attacker sub, attacker main and receiver main, in that order.
        int tmpPri = 852;
        _sklInfo.rcvSubBall.SetPriority( tmpPri -=4);
        _sklInfo.atkSubBall.SetPriority( tmpPri -=4);
        _sklInfo.atkMainBall.SetPriority( tmpPri -=4);
        _sklInfo.rcvMainBall.SetPriority( tmpPri -=4);

        // 状態を退避しておく
        Vector3 startPos = Vector3.up * (-700);
        // Statuses and balls are both placed at y -700, and the offsets are zeroed so that no
        // leftover display offset shifts the slide.
        _sklInfo.atkMainStatus.setNowPos(startPos);
        _sklInfo.atkSubStatus.setNowPos(startPos);
        _sklInfo.rcvMainStatus.setNowPos(startPos);
        _sklInfo.rcvSubStatus.setNowPos(startPos);
        _sklInfo.atkMainBall.SetPos(startPos);
        _sklInfo.atkSubBall.SetPos(startPos);
        _sklInfo.rcvMainBall.SetPos(startPos);
        _sklInfo.rcvSubBall.SetPos(startPos);
        _sklInfo.atkMainBall.SetOffsetPos(Vector3.zero);
        _sklInfo.atkSubBall.SetOffsetPos(Vector3.zero);
        _sklInfo.rcvMainBall.SetOffsetPos(Vector3.zero);
        _sklInfo.rcvSubBall.SetOffsetPos(Vector3.zero);



        // The slide starts only after one fixed update has passed following the reset.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
            (t) => {

            // Over KUMO_SPD_WAIT the main pair eases out from y -700 to y 240 and the sub pair
            // from y -700 to y 0. Receivers stay MainTargetLen above and SubTargetLen below their
            // attackers, and at t = 0 all four are at -700.
            Vector3 workPos = NikuEase.Lerp(startPos, Vector3.up * 240f, t, NikuEase.EASING.QuadOut);

            _sklInfo.atkMainStatus.setNowPos(workPos);
            workPos += Vector3.up * _sklInfo.MainTargetLen;
            _sklInfo.rcvMainStatus.setNowPos(workPos);

            workPos = NikuEase.Lerp(startPos, Vector3.up * 0f, t, NikuEase.EASING.QuadOut);

            _sklInfo.atkSubStatus.setNowPos(workPos);
            workPos -= Vector3.up * _sklInfo.SubTargetLen;
            _sklInfo.rcvSubStatus.setNowPos(workPos);
        }, KUMO_SPD_WAIT));
        


    }
    
    
    /// <summary>
    /// 姿勢が変わる感じにする
    /// </summary>
    /// <returns>The muscle evolution face change.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionFaceChange(MuscleEvolutionInfo _sklInfo){
        // マンタローさん限定のエフェクトでローカルで完結するので
        // 同時に進行させる必要がない
        Coroutine tmpCo = StartCoroutine(_MuscleEvolutionFaceChangeSub(_sklInfo));
        
        // The rise sub-coroutine is started first, so its 1-second movement overlaps the guard
        // animation. The method waits while IsCharaAnime is true, then waits for the rise too if
        // it is still running.
        _sklInfo.MantaroScript.PlayFaceGuardAnime(MuscleEvolutionMantaroEffect.GuardAnime.Up);
        yield return MonoBehaviourExtensions.WaitWhileFixedUpdate(
            this,
            () => _sklInfo.MantaroScript.IsCharaAnime
            );
        yield return tmpCo;
    }
    
    
    
    /// <summary>
    /// さっさかにゅっと移動する
    /// </summary>
    /// <returns>The muscle evolution face change sub.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionFaceChangeSub(MuscleEvolutionInfo _sklInfo){
        // The start point is read once. Over 1 second the main attacker rises 16 units linearly,
        // and the main receiver follows at MainTargetLen above it.
        Vector3 startPos = _sklInfo.atkMainStatus.nowpos;
        
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
            (t) => {
            
            Vector3 workPos = startPos + Vector3.up * 16f;
            workPos = NikuEase.Lerp(startPos, workPos, t, NikuEase.EASING.Linear);

            _sklInfo.atkMainStatus.setNowPos(workPos);
            workPos += Vector3.up * _sklInfo.MainTargetLen;
            _sklInfo.rcvMainStatus.setNowPos(workPos);
            
            }, 1f));

    }
    
    
    /// <summary>
    /// 「筋肉進化！」合体の瞬間
    /// </summary>
    /// <returns>The muscle evolution chara joint.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionCharaJoint(MuscleEvolutionInfo _sklInfo){
        Vector3 startPos = _sklInfo.atkMainStatus.nowpos;
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                            (t) => {
            
            // The destination is recomputed every frame from the sub attacker's current position
            // plus MainSubLen, so the main attacker homes onto the sub even if the sub moves. The
            // receiver keeps its MainTargetLen spacing.
            Vector3 workPos = _sklInfo.atkSubStatus.nowpos + Vector3.up * _sklInfo.MainSubLen;
            workPos = NikuEase.Lerp(startPos, workPos, t, NikuEase.EASING.Linear);

            _sklInfo.atkMainStatus.setNowPos(workPos);
            workPos += Vector3.up * _sklInfo.MainTargetLen;
            _sklInfo.rcvMainStatus.setNowPos(workPos);
            
            }, 0.1f));
            
            // After the 0.1-second join, a sound plays and CommonVibrationTransform shakes only
            // the sub pair's transforms. A 0.2-second hold follows.
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40, 1);
            yield return StartCoroutine(CommonVibrationTransform(5, 8f, TESLACOIL_STRETCH_MOVE, 0.8f, new Transform[]{_sklInfo.atkSubBall.transform,_sklInfo.rcvSubBall.transform}));

            yield return this.WaitForFixedSeconds(0.2f);

    }


    /// <summary>
    /// 「筋肉進化！」陣形になるところ
    /// </summary>
    /// <returns>The muscle evolution chara formation.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionCharaFormation(MuscleEvolutionInfo _sklInfo){
        // The sub attacker travels from its own position to where the main attacker stood at the
        // start, while the main side is rebuilt from the sub's position on every frame.
        Vector3 subStaPos = _sklInfo.atkSubStatus.nowpos;
        Vector3 subEndPos = _sklInfo.atkMainStatus.nowpos;
        
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                            (t) => {
            
            Vector3 workPos;
            // サブ側
            workPos = NikuEase.Lerp(subStaPos, subEndPos, t, NikuEase.EASING.Linear);
            // The sub rotation goes from 0 to 90 degrees. The sub receiver is placed SubTargetLen
            // along that angle plus 90, and turned 180 degrees beyond the sub.
            float _rotVal = NikuEase.Lerp(0f, 90f, t, NikuEase.EASING.Linear);
            
            _sklInfo.atkSubStatus.setNowPos(workPos);
            _sklInfo.atkSubBall.SetOffsetRotZ(_rotVal);
            
            _sklInfo.rcvSubStatus.setNowPos(workPos - (Vector3)NikuMath.GetAng2Vect(_sklInfo.SubTargetLen, (_rotVal + 90f)));
            _sklInfo.rcvSubBall.SetOffsetRotZ(_rotVal + 180f);
            
            // メイン側
            float subrotz = NikuEase.Lerp(0f, -25f, t, NikuEase.EASING.Linear);
            // The main attacker sits MainSubLen from the sub along the sub angle plus 90, bent by
            // up to -25 degrees; at t = 1 that gives 90 + 90 - 25 = 155 degrees.
            workPos += (Vector3)NikuMath.GetAng2Vect(_sklInfo.MainSubLen, _rotVal + 90f + subrotz);
            // _rotVal is reassigned here, so all of the sub-side uses above must come before this
            // line. From here the main rotation runs toward KUMO_ROT_MOVERT2Z, and its receiver is
            // placed MainTargetLen along that angle plus 90.
            _rotVal = NikuEase.Lerp(0f, KUMO_ROT_MOVERT2Z, t, NikuEase.EASING.Linear);
            
            _sklInfo.atkMainStatus.setNowPos(workPos);
            _sklInfo.atkMainBall.SetOffsetRotZ(_rotVal);
            
            _sklInfo.rcvMainStatus.setNowPos(workPos + (Vector3)NikuMath.GetAng2Vect(_sklInfo.MainTargetLen, (_rotVal + 90f)));
            _sklInfo.rcvMainBall.SetOffsetRotZ(_rotVal + 180f);
            
            }, 0.15f));
            
    }
    
    
    /// <summary>
    /// 画面からスライドして消える
    /// </summary>
    /// <returns>The muscle evolution slide out.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionSlideOut(MuscleEvolutionInfo _sklInfo){
        // After a 0.2-second wait the positions are saved, then all four statuses drop 700 units
        // together over 0.2 seconds and keep their spacing.
        yield return this.WaitForFixedSeconds(0.2f);
        
        List<Vector3> workPos = new List<Vector3>();
        workPos.Add(_sklInfo.atkMainStatus.nowpos);
        workPos.Add(_sklInfo.atkSubStatus.nowpos);
        workPos.Add(_sklInfo.rcvMainStatus.nowpos);
        workPos.Add(_sklInfo.rcvSubStatus.nowpos);
        
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
                (t) => {
                    Vector3 tmpVal = NikuEase.Lerp(Vector3.zero, Vector3.up * -700f, t, NikuEase.EASING.Linear);
                    
                    _sklInfo.atkMainStatus.setNowPos(workPos[0] + tmpVal);
                    _sklInfo.atkSubStatus.setNowPos(workPos[1] + tmpVal);
                    _sklInfo.rcvMainStatus.setNowPos(workPos[2] + tmpVal);
                    _sklInfo.rcvSubStatus.setNowPos(workPos[3] + tmpVal);
                    
                },0.2f));
                
                
        // The background is reverted under the same guard used in slide-in, and this happens
        // before the cut-in end coroutine runs.
        if(_sklInfo.bgEffectObj != null && _sklInfo.bgEffectScript != null)
        {
            yield return _sklInfo.bgEffectScript.RevertBG();
            _sklInfo.bgEffectObj.SetActive(false);
        }
        
        yield return StartCoroutine(StartToEndCutinCo());

        // Every saved y is shifted by the sub attacker's y, which makes the sub's y zero and the
        // others relative to it. For example, sub at 100 and main at 340 become 0 and 240.
        Vector3 modValue = Vector3.up;
        modValue *= workPos[1].y;
        
        for(int ii = 0; ii < workPos.Count;ii++){
            workPos[ii] -= modValue;
        }
        
        // ポジションリセット
        _sklInfo.atkMainStatus.setNowPos(new Vector3(workPos[0].x, 85f));
        // All four statuses go to y 85 and keep their x. The two-argument Vector3 constructor sets
        // z to 0.
        _sklInfo.atkSubStatus.setNowPos(new Vector3(workPos[1].x, 85f));
        _sklInfo.rcvMainStatus.setNowPos(new Vector3(workPos[2].x, 85f));
        _sklInfo.rcvSubStatus.setNowPos(new Vector3(workPos[3].x, 85f));
        
        // The balls snap to the new status positions immediately.
        _sklInfo.atkMainBall.SetPos(_sklInfo.atkMainStatus.nowpos);
        _sklInfo.atkSubBall.SetPos(_sklInfo.atkSubStatus.nowpos);
        _sklInfo.rcvMainBall.SetPos(_sklInfo.rcvMainStatus.nowpos);
        _sklInfo.rcvSubBall.SetPos(_sklInfo.rcvSubStatus.nowpos);
        
        
        // ボール表示位置を戻す
        _sklInfo.atkMainBall.SetOffsetPos(Vector2.up * (1000f + workPos[0].y));
        // Each offset is set to 1000 plus that character's relative y, matching the 1000-unit
        // height of the jump's rise. In the example above, the main attacker gets 1240 and the sub
        // attacker 1000.
        _sklInfo.atkSubBall.SetOffsetPos(Vector2.up * (1000f + workPos[1].y));
        _sklInfo.rcvMainBall.SetOffsetPos(Vector2.up * (1000f + workPos[2].y));
        _sklInfo.rcvSubBall.SetOffsetPos(Vector2.up * (1000f + workPos[3].y));
        
        // 影も復活させる
        StartCoroutine(_sklInfo.atkMainBall.ShadowScaleIn(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        // The shadow grow-ins are started without waiting, so they run alongside the fall below.
        StartCoroutine(_sklInfo.atkSubBall.ShadowScaleIn(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        StartCoroutine(_sklInfo.rcvMainBall.ShadowScaleIn(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        StartCoroutine(_sklInfo.rcvSubBall.ShadowScaleIn(0.25f, 0f, 0f, 0f, NORVIRIX.Easing.Linear));
        
        
        // Over 0.25 seconds the offsets fall from 1000 plus the relative y down to just the
        // relative y. Each ball therefore ends drawn above the y 85 line by its relative height,
        // 240 for the main attacker in the example, and the landing step starts from these
        // offsets.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((t) =>
                                                       {
                                                           float offY = NikuEase.Lerp(1000f, 0f, t, NikuEase.EASING.Linear);
            _sklInfo.atkMainBall.SetOffsetPos(Vector2.up * (offY + workPos[0].y));
            _sklInfo.atkSubBall.SetOffsetPos(Vector2.up * (offY + workPos[1].y));
            _sklInfo.rcvMainBall.SetOffsetPos(Vector2.up * (offY + workPos[2].y));
            _sklInfo.rcvSubBall.SetOffsetPos(Vector2.up * (offY + workPos[3].y));
        }, 0.25f));
    }
    
    
    /// <summary>
    /// エフェクトが消えたあと、キャラだけ着地する
    /// </summary>
    /// <returns>The muscle evolution landing.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionLanding(MuscleEvolutionInfo _sklInfo){
        // After 1.5 seconds both landing coroutines start together. SortFlag returns to true only
        // when both have finished, ending the pause that slide-in began.
        yield return this.WaitForFixedSeconds(1.5f);
        
        List<Coroutine> crList = new List<Coroutine>();
        crList.Add(StartCoroutine(_MuscleEvolutionLandingAtk(_sklInfo)));
        crList.Add(StartCoroutine(_MuscleEvolutionLandingRcv(_sklInfo)));
        yield return this.WaitForCoroutineGroup(crList);
        SortFlag = true;
    }
    
    /// <summary>
    /// エフェクトが消えたあと、キャラだけ着地する
    /// </summary>
    /// <returns>The muscle evolution landing.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionLandingAtk(MuscleEvolutionInfo _sklInfo){
        // The start offsets and positions are captured before the guard animation plays, so the
        // landing interpolates from what slide-out left behind.
        Vector2 JumpOffset = Vector2.up * 200f;
        Vector2 MainStartOfs = _sklInfo.atkMainBall.GetOffsetPos();
        Vector2 SubStartOfs = _sklInfo.atkSubBall.GetOffsetPos();
        Vector3 MainStartPos = _sklInfo.atkMainStatus.nowpos;
        Vector3 SubStartPos = _sklInfo.atkSubStatus.nowpos;
        
    _sklInfo.MantaroScript.PlayFaceGuardAnime(MuscleEvolutionMantaroEffect.GuardAnime.Down);
        yield return MonoBehaviourExtensions.WaitWhileFixedUpdate(
            this,
            () => _sklInfo.MantaroScript.IsCharaAnime
            );
        yield return this.WaitForFixedSeconds(0.2f);
    
        // そっと着地してにっこり
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
            (t) => {
            
            // Over 0.4 seconds the statuses return to their initial positions, and the balls spin
            // down from -750 and 810 degrees to 0.
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(MainStartPos, _sklInfo.atkMainInitialPos, t, NikuEase.EASING.Linear));
            _sklInfo.atkSubStatus.setNowPos(NikuEase.Lerp(SubStartPos, _sklInfo.atkSubInitialPos, t, NikuEase.EASING.Linear));
            _sklInfo.atkMainBall.SetOffsetRotZ(NikuEase.Lerp(-750f, 0f, t, NikuEase.EASING.Linear));
            _sklInfo.atkSubBall.SetOffsetRotZ(NikuEase.Lerp(810f, 0f, t, NikuEase.EASING.Linear));

            // The hop splits at t = 0.5. The first half eases out from the start offset up to 200
            // units, and the second half eases in from 200 back to zero; at t = 0.75, tt is 0.5.
            if(t < 0.5f){
                float tt = t * 2f;
                _sklInfo.atkMainBall.SetOffsetPos(NikuEase.Lerp(MainStartOfs, JumpOffset, tt, NikuEase.EASING.QuadOut));
                _sklInfo.atkSubBall.SetOffsetPos(NikuEase.Lerp(SubStartOfs, JumpOffset, tt, NikuEase.EASING.QuadOut));
            }
            else{
                float tt = (t - 0.5f) * 2f;
                _sklInfo.atkMainBall.SetOffsetPos(NikuEase.Lerp(JumpOffset, Vector2.zero, tt, NikuEase.EASING.QuadIn));
                _sklInfo.atkSubBall.SetOffsetPos(NikuEase.Lerp(JumpOffset, Vector2.zero, tt, NikuEase.EASING.QuadIn));
            }
  
            
            
            
        }, 0.4f));
        // Rotation and offset are set to exactly zero afterwards, whatever the last t delivered by
        // the fade was.
        _sklInfo.atkMainBall.SetOffsetRotZ(0f);
        _sklInfo.atkSubBall.SetOffsetRotZ(0f);
        _sklInfo.atkMainBall.SetOffsetPos(Vector2.zero);
        _sklInfo.atkSubBall.SetOffsetPos(Vector2.zero);
    }
    
    
    /// <summary>
    /// 「筋肉進化！」防御側の着地処理
    /// </summary>
    /// <returns>The muscle evolution landing recv.</returns>
    /// <param name="_sklInfo">Skl info.</param>
    IEnumerator _MuscleEvolutionLandingRcv(MuscleEvolutionInfo _sklInfo){
        // If the main receiver is not alive, the receiver landing is skipped and its offset stays
        // as it was left. The sub receiver is not animated in this method in either case.
        if(!isChrAlive(_sklInfo.rcvMainId))
        {
            yield break;
        }

        yield return this.WaitForFixedSeconds(0.25f);
    
        // もりっと着地の # メインターゲットから着地させてみる
        _sklInfo.rcvMainBall.SetOffsetRotZ(90f);
        // The rotation is set to 90 degrees, and the offset bounces from its current value down to
        // zero over 0.25 seconds.
        Vector2 MainStartOfs = _sklInfo.rcvMainBall.GetOffsetPos();
        
        // そっと着地してにっこり
        yield return StartCoroutine(
            NORVIRIX.Fade.FloatFade(
            (t) => {
            
            _sklInfo.rcvMainBall.SetOffsetPos(NikuEase.Lerp(MainStartOfs, Vector2.zero, t, NikuEase.EASING.BounceOut));
            
        }, 0.25f));
        
    }
    
    #region 連撃技「ドラゴンアロー隊長衛生兵！横撃ち！！」
    /// <summary>
    /// This public entry only forwards to _PhaseTrainStart.
    /// </summary>
    public void PhaseTrainStart()
    {
        _PhaseTrainStart();
    }
    
    /// <summary>
    /// Passes the flag unchanged to _UpdateArea1.
    /// </summary>
    public void LonghornTrainSkillArrow(bool _firstFlag)
    {
        _UpdateArea1(_firstFlag);
    }    
    void _PhaseTrainStart()
    {
        // Resets the phase character to the wait pattern and zero rotation, marks the phase as
        // waiting on skill execution, and starts the skill coroutine without waiting for it.
        SetCharaPat(G_Ring.G_PhaseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0f);
        SetPhaseSts(SeqBattle.PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_Train());
    }
    
    
    public IEnumerator _PhaseSP_Train()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Main is the skill user and Sub is the tag partner. Their nowpos2 values are kept as the
        // points they jump back to at the end.
        ChrBall     MainBall    = G_ChrBall[G_SklUseID];
        ChrBall     SubBall     = G_ChrBall[G_TagRunID];
        
        ChrLife     MainLife    = G_ChrLife[G_SklUseID];
        ChrLife     SubLife     = G_ChrLife[G_TagRunID];
        
        ChrStatus   MainSts     = G_Ring.ChrList[G_SklUseID];
        ChrStatus   SubSts     = G_Ring.ChrList[G_TagRunID];
        int atkid =0;
        int dmage_sum =0;
        Vector2     startpos;
        Vector2     startpos2;
        startpos    = MainSts.nowpos2;
        startpos2   = SubSts.nowpos2;
        
        StartSP( NIKU_ENUMS.SP_STARTMODE.MODE2VSALL, false);
        
        // The gauges are hidden only when ChkMyClientEnemy is true for the user, and the same
        // check restores them later.
        if ( ChkMyClientEnemy(MainSts.getChrid() ) ) {
            MainLife.SetGuageDispOFF();
            SubLife.SetGuageDispOFF();
        }
        // The partner jumps from its own position to the user's position.
        Vector2 stpos = new Vector2(SubSts.nowpos.x,
                                           SubSts.nowpos.y);
        Vector2 edpos = new Vector2(MainSts.nowpos.x,
                                           MainSts.nowpos.y);
        double TgtAng ;
        // With no hit target (-1), the angle from G_VectED to G_VectST is stored as the skill
        // direction. Otherwise the angle points from the user toward the hit target.
        if ( G_SklHitID == -1 ) {
            TgtAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);
            G_Ring.ChrList[G_SklUseID].setSklDir(TgtAng);
        }
        else {
            TgtAng = NikuMath.GetPoint2Ang(edpos, G_Ring.ChrList[G_SklHitID].nowpos2 );
        }
        // The final angle is decided here: it is read back from the skill direction as a float
        // when there is no hit target, or computed toward the target's nowpos2 otherwise.
        if ( G_SklHitID == -1 ) {
            TgtAng = (float)(G_Ring.ChrList[G_SklUseID].getSklDir());
        }
        else {
            Vector2 tgtpos = G_Ring.ChrList[G_SklHitID].nowpos2;
            TgtAng = NikuMath.GetPoint2Ang(edpos, tgtpos);
        }

        
        // ボール側の移動アニメ基本をオフにしないといけないそうな
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();
        
        // Starts the partner's jump turn, then waits one fixed update at a time until GetConf
        // returns CONF_READY.
        SubBall.SetCommonJumpTurn(stpos,edpos, 160f, 4.0f, 0f, 0f, 0);
        while (SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        // The skill type decides which of the pair attacks: the LonghornTrainSub type makes the
        // partner attack, and any other type makes the user attack. The other character gets
        // SP_DISP_NONE and is pulled back by a third of its body height against the angle. The two
        // are rotated to TgtAng + 90 and TgtAng - 90.
        if(G_SkillType2 == Niku.Models.Data.TagSpecialData.Type.LonghornTrainSub)
        {
            SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
            SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.ATACK);
            atkid =  G_TagRunID;
            SetCharaStatus(G_SklUseID, NikuDefine.STS_FLAG.SP_DISP_NONE);
            Vector3 __tmppos = G_Ring.ChrList[G_SklUseID].nowpos2 - NikuMath.GetAng2Vect(G_ChrBall[G_SklUseID].GetBodySize().y / 3f, TgtAng);
            G_ChrBall[G_SklUseID].SetPos(__tmppos);
            SetCharaPosi(G_SklUseID,__tmppos);
            G_ChrBall[G_TagRunID].SetOffsetRotZ((float)TgtAng + 90f, true);
            G_ChrBall[G_SklUseID].SetOffsetRotZ((float)TgtAng - 90f, true);

            
        }
        else
        {
            SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
            SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
            atkid = G_SklUseID;
            SetCharaStatus(G_TagRunID, NikuDefine.STS_FLAG.SP_DISP_NONE);
            Vector3 __tmppos = G_Ring.ChrList[G_TagRunID].nowpos2 - NikuMath.GetAng2Vect(G_ChrBall[G_TagRunID].GetBodySize().y / 3f, TgtAng);
            G_ChrBall[G_TagRunID].SetPos(__tmppos);
            SetCharaPosi(G_TagRunID, __tmppos);
            G_ChrBall[G_SklUseID].SetOffsetRotZ((float)TgtAng + 90f, true);
            G_ChrBall[G_TagRunID].SetOffsetRotZ((float)TgtAng - 90f, true);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ボール側の移動アニメ基本をオフにしないといけないそうな
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        G_ChrBall[G_TagRunID].ChgChrIdleOFF();
        
        // スキル打ちはじめのカットイン呼ぶ
        while (!_StartCutin(0)) {
            // Retries starting cut-in 0 on each fixed update until the start succeeds, then waits
            // until the cut-in reports that it has ended.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        while (!_WaitCutinEnd()) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Both characters move in the angle decided above.
        MainSts.setMoveDir(TgtAng);
        SubSts.setMoveDir(TgtAng);


        G_Ring.ChrList[G_SklUseID].setSklPow(1.0f);
        G_Ring.ChrList[G_TagRunID].setSklPow(1.0f);
        // The resulting speed is half the base speed; for example, a base of 8 gives 4.
        double _spd = GetBaseSpd();
        _spd *= (1.0f);
        _spd *= (0.5f);

        MainSts.setMoveSpd(_spd);
        SubSts.setMoveSpd(_spd);
        
        _StartSkillOnomatopoeia(MainSts.getChrid(), 130f, 150f, false, 1f);
        
        // _TrainMain runs once per fixed update with the attacker id and 2, adding damage to
        // dmage_sum by reference until it returns false. The total is then passed to
        // spMobAnaStart.
        while( _TrainMain( atkid, 2, ref dmage_sum ) )
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        // Both characters return to the wait pattern and zero rotation before jumping from where
        // they ended back to the saved nowpos2 points.
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        SetCharaPat(G_TagRunID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
        G_ChrBall[G_TagRunID].SetOffsetRotZ(0f);

        
        
        stpos = new Vector2(MainSts.nowpos.x,
                                   MainSts.nowpos.y);
        Vector2 stpos2 = new Vector2(SubSts.nowpos.x,
                                   SubSts.nowpos.y);
        MainBall.SetCommonJump(stpos, startpos, 160f, 4.0f);
        SubBall.SetCommonJump(stpos2, startpos2, 160f, 4.0f);

        // Waits until both balls report CONF_READY.
        while (MainBall.GetConf() != ChrBall.CONF_STS.CONF_READY || SubBall.GetConf() != ChrBall.CONF_STS.CONF_READY) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        
        if ( ChkMyClientEnemy(MainSts.getChrid() ) ) {
            MainLife.SetGuageDispON();
            SubLife.SetGuageDispON();
        }
            
        // Entries 0 to 19 of ChrList get a move speed of zero.
        for(int i=0; i < 20; ++i) {
            G_Ring.ChrList[i].setMoveSpd( 0 );                    // 停止
        }

        yield return this.WaitForFixedSeconds(0.5f);                                // 0.5秒待つ
    
        // Idle animation is turned back on, and SP_DISP_NONE is cleared on the phase character and
        // the partner, before the phase is set to TURNEND.
        G_ChrBall[G_SklUseID].ChgChrIdleON();
        G_ChrBall[G_TagRunID].ChgChrIdleON();
    G_Ring.ChrList[G_Ring.G_PhaseID].clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);
        G_Ring.ChrList[G_TagRunID].clrStatusFlag(NikuDefine.STS_FLAG.SP_DISP_NONE);

        SetPhaseSts(SeqBattle.PHASE_STS.TURNEND);
        yield break;
    }
    #endregion 連撃技「ドラゴンアロー隊長衛生兵！横撃ち！！」
} // ClassName
