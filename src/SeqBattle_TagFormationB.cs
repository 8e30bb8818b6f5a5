/*
 * Plays the staged animation of a two-versus-two combined skill, plus the entry, last-attack and
 * exit steps of a second combined skill. Each phase is a coroutine that reads one info object
 * holding four characters' status objects, display balls and life gauges. It animates them through
 * FloatFade callbacks that drive Lerp or LerpWave, and it applies damage between the moves. A
 * status object holds a character's logical position, and its ball holds the drawn position,
 * offset, rotation and priority. Phases set these layers separately, so later phases reset offsets
 * and rotations before they reuse a character. The Tower Bridge phase starts and awaits the
 * move-back phase itself, and the Hurricane Bomber run ends by setting the phase status to
 * TURNEND.
 */
using System.Linq;
using NORVIRIX;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    //-------------------全体演出ベース関連--------------------

    /// <summary> 究極スキルB Ａフェイズ </summary>
    private IEnumerator _TagFormationB_TowerBridge(TagFormationBInfo _sklInfo)
    {
        // Every coroutine here first waits one fixed update, so the first changes land on a fixed
        // step.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // 攻撃キャラと防御キャラのプライオリティを設定する
        _sklInfo.atkMainBall.SetPriority(852);
        // The four balls get descending priorities in steps of 4, with the main pair above the sub
        // pair. FinalDrop sets them again in a different order.
        _sklInfo.rcvMainBall.SetPriority(848);
        _sklInfo.atkSubBall.SetPriority(844);
        _sklInfo.rcvSubBall.SetPriority(840);

        // 防御キャラのライフ＆ダメージ表示をOFF
        _sklInfo.rcvSubLife.HideDamageAnime();
        
        // 高さオフセットを定義
        var offsetRange = _sklInfo.atkMainStatus.sizeH + 15f;
        // The receiver is stacked above the attacker by the attacker's height plus 15. For
        // example, sizeH 60 gives an offset of (0, 75).
        var offset = Vector2.up * offsetRange;
        
        // 攻撃側

        var atkMainStartPos = NIKU.RingBottomCenter + Vector2.down * 100f;
        // The attacker travels from 100 below the ring's bottom center to 100 above its middle
        // center.
        var atkMainEndPos = NIKU.RingMiddleCenter + Vector2.up * 100f;
        
        // 防衛側

        var rcvMainStartPos = atkMainStartPos + offset;
        // The receiver ends only 0.85 of the offset above the attacker's end point. With the 75
        // offset it ends 63.75 above, so the pair closes in during the rise.
        var rcvMainEndPos = atkMainEndPos + offset * 0.85f;

        // 攻撃キャラと防御キャラの初期位置を設定
        _sklInfo.atkMainStatus.setNowPos(atkMainStartPos);
        _sklInfo.rcvMainStatus.setNowPos(rcvMainStartPos);
        // Both the status and the ball are set, because the status position and the drawn position
        // are kept apart.
        _sklInfo.atkMainBall.SetPos(atkMainStartPos);
        _sklInfo.rcvMainBall.SetPos(rcvMainStartPos);

        // ボールの位置をリセットして設定
        _sklInfo.atkMainBall.ClrOffsetPos();
        // Offsets left by earlier phases are cleared so that SetPos alone decides where the balls
        // appear.
        _sklInfo.rcvMainBall.ClrOffsetPos();
        
        // This angle holds only until the spin coroutine's first callback overwrites it.
        _sklInfo.rcvMainBall.SetOffsetRotZ(90f);
        
        // 被弾モーションへ移行

        SetCharaPat(_sklInfo.rcvMainStatus.chrid, DISPPAT.DMAGE);
        // The spin is not awaited. It turns 1890 degrees (5.25 turns) over 0.8 seconds, so it runs
        // past the 0.5 second rise and past the hit.
        var rcvRot = StartCoroutine(Fade.FloatFade(_t =>
        {
            var angle = Fade.Lerp(0f, 1890f, _t, Easing.Linear);
            
            _sklInfo.rcvMainBall.SetOffsetRotZ(angle);
        }, 0.8f));
        
        Coroutine rcvMov =  StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // QuadOut makes the receiver rise fast and then slow near rcvMainEndPos.
            _sklInfo.rcvMainStatus.setNowPos(NikuEase.Lerp(rcvMainStartPos, rcvMainEndPos, _t, NikuEase.EASING.QuadOut));
        }, 0.5f));
        // The 0.2 second stagger sends the receiver up first. The attacker's 0.4 second move then
        // ends at 0.6 seconds, after the receiver's ends at 0.5.
        yield return this.WaitForFixedSeconds(0.2f);
        
        // 攻撃モーションへ移行
        
        SetCharaPat(_sklInfo.atkMainStatus.chrid, DISPPAT.ATACK);
        _sklInfo.atkMainBall.SetOffsetRotZ(180);

        Coroutine atkMov = StartCoroutine(Fade.FloatFade(_t => {
            _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(atkMainStartPos, atkMainEndPos, _t, NikuEase.EASING.QuadOut));
        }, 0.4f));

        // The camera zooms toward the attacker's end point while both are still moving.
        RingCamera.ZoomInFree(atkMainEndPos.x, atkMainEndPos.y, 0.39f, true, 1.5f);

        yield return rcvMov;
        // Both moves are awaited before the first damage, so the hit effect uses the receiver's
        // final position.
        yield return atkMov;

        // 最初のダメージ

        this._SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, false, _sklInfo.skillUseStatus, 1f, 1f, true);
        // The first hit passes 1 as the last argument to BKUP_SP_UpdateDmage, and the second hit
        // below passes 3. The result is cast to int for the damage display.
        var damage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvMainId, _sklInfo.skillUseId, (int)this.GetSkillDmage(_sklInfo.rcvMainId), 1);
        this.SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.atkMainId, damage, false, false, true);
        _sklInfo.rcvMainLife.ShowDamageAnime();
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);

        G_BoundEffect.SetBoundEx(30.0, 0.3f);

        // The attack pose is held for 0.5 seconds before the attacker returns to WAIT with its
        // rotation cleared.
        yield return this.WaitForFixedSeconds(0.5f);
        SetCharaPat(_sklInfo.atkMainStatus.chrid, DISPPAT.WAIT);
        _sklInfo.atkMainBall.ChgChrIdleOFF();
        _sklInfo.atkMainBall.SetOffsetRotZ(0);

        // 攻撃キャラクリップイン
        yield return StartCoroutine(StartToEndCutinCo());
        yield return this.WaitForFixedSeconds(0.2f);

        // 突き上げ攻撃

        Coroutine rot = StartCoroutine(Fade.FloatFade(_t => {
            // Over 1 second the receiver's body tilts from 0 to -10 with QuadOut. The head-angle
            // setter gets a value eased from 0 to PB_1ST_JUMP_HEIGHT on the same curve.
            var angle = NikuEase.Lerp(0,-10f, _t, NikuEase.EASING.QuadOut);
            var height = NikuEase.Lerp(0, PB_1ST_JUMP_HEIGHT, _t, NikuEase.EASING.QuadOut);

            _sklInfo.rcvMainBall.SetBodyOnlyAngle(angle);
            _sklInfo.rcvMainBall.SetHeadOnlyAngle(height);
        }, 1f));
        
        Coroutine srvMov =  StartCoroutine(Fade.FloatFade(_t => {
            // The attacker's ball is shaken sideways between 5 and -5 by LerpWave over the same
            // second.
            var wave = NikuEase.LerpWave(5f, -5f, _t, NikuEase.EASINGWAVE.LinearWave, 10.25f);
            _sklInfo.atkMainBall.SetOffsetPos(new Vector2(wave, 0));
        }, 1f));
        
        // Both one-second coroutines are awaited before the second damage.
        yield return srvMov;
        yield return rot;

        // 揺らしたオフセットを戻す
        _sklInfo.atkMainBall.SetOffsetPos(Vector2.zero);

        G_BoundEffect.SetBoundEx(30.0, 0.3f);

        // 二回目のダメージ
        this._SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, false, _sklInfo.skillUseStatus, 1f, 1f, true);
        damage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvMainId, _sklInfo.skillUseId, (int)this.GetSkillDmage(_sklInfo.rcvMainId), 3);
        this.SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.atkMainId, damage, false, false, true);
        _sklInfo.rcvMainLife.ShowDamageAnime();
        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1.0f);

        yield return this.WaitForFixedSeconds(0.5f);

        // The zoom-out duration matches the 0.25 second wait that follows.
        RingCamera.ZoomOUT(0.25f);

        // カメラズームが定位置に戻るまでの待機
        yield return this.WaitForFixedSeconds(0.25f);

        // 移動へ
        Coroutine moveBack = StartCoroutine(_TagFormationBMoveBack(_sklInfo));
        // Yielding the move-back coroutine keeps this phase running until the move-back ends.
        yield return moveBack;
    }

    /// <summary> 松タッチダウン B Ｂフェイズ： </summary>
    private IEnumerator _TagFormationBMoveBack(TagFormationBInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var MoveStartPos = new Vector2(PHANTOM_JUMP_MOVE, -250f);
        var MoveEndPos = new Vector2(-400f, SD_OFS_JUMPHEIGHT);
        // The move angle comes from the fixed start and end points, so it is the same on every
        // run.
        var MoveAngle = NikuMath.GetPoint2AngF(MoveStartPos, MoveEndPos);
        
        // 攻撃キャラと防御キャラが移動する前の座標と角度を設定
        _sklInfo.atkSubStatus.setNowPos(MoveStartPos);
        _sklInfo.rcvSubStatus.setNowPos(MoveStartPos);
        _sklInfo.atkSubBall.SetPos(MoveStartPos);
        _sklInfo.rcvSubBall.SetPos(MoveStartPos);

        _sklInfo.atkSubBall.ClrOffsetPos();
        _sklInfo.rcvSubBall.ClrOffsetPos();
        // The attacker's rotation is MoveAngle minus 270, and the receiver's is MoveAngle itself.
        _sklInfo.atkSubBall.SetOffsetRotZ(MoveAngle - 90 - 180);
        _sklInfo.rcvSubBall.SetOffsetRotZ(MoveAngle);

        // サイズを設定。
        _sklInfo.atkSubBall.transform.localScale = Vector3.one * 0.7f;
        // Both sub balls shrink to 0.7 for the move, and the receiver's spacing below uses the
        // same 0.7 factor.
        _sklInfo.rcvSubBall.transform.localScale = Vector3.one * 0.7f;
        
        // 移動後の座標
        
        yield return StartCoroutine(Fade.FloatFade(_t=>
        {
            // Linear easing gives a constant-speed glide for KUMO_SPD_WAIT seconds.
            var pos = NikuEase.Lerp(MoveStartPos, MoveEndPos, _t, NikuEase.EASING.Linear);
            // ステータス更新
            _sklInfo.atkSubStatus.setNowPos(pos);
            // ボールを更新
            _sklInfo.atkSubBall.SetPos(pos);
            
            // 防御側位置を再計算
            var rcvPos = pos + (Vector3)NikuMath.GetAng2Vect(_sklInfo.SubDistance*0.7f, MoveAngle);
            // ステータス更新
            _sklInfo.rcvSubStatus.setNowPos(rcvPos);
            
            // ボールの位置を更新
            _sklInfo.rcvSubBall.SetPos(rcvPos);
        }, KUMO_SPD_WAIT));
        
        // サイズを戻す
        _sklInfo.atkSubBall.transform.localScale = Vector3.one;
        // The scale is restored after the move, and later phases assume full size.
        _sklInfo.rcvSubBall.transform.localScale = Vector3.one;

        // 数確認待機時間
        yield return this.WaitForFixedSeconds(0.3f);
    }
    
    /// <summary> 松タッチダウン B ２－１．Ｃフェイズ： </summary>
    private IEnumerator _TagFormationB_Falling(TagFormationBInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        _sklInfo.atkMainBall.SetPriority(852);
        // Only the main pair's priorities are set again here, and the sub balls keep their earlier
        // values.
        _sklInfo.rcvMainBall.SetPriority(848);

        // 防御キャラのライフ＆ダメージ表示をOFF
        _sklInfo.rcvMainLife.HideDamageAnime();
        
        // 高さオフセットを定義
        var offsetRange = _sklInfo.atkMainStatus.sizeH + TATSUMAKI_SPEED;
        
        // 回転を戻すための角度取得

        var atkMainRotStart = _sklInfo.atkMainBall.GetOffsetRotZ();
        // The attacker turns 180 degrees from whatever rotation it already has, so the result
        // depends on the previous phase.
        var atkMainRotEnd = atkMainRotStart + 180;

        var rcvMainRotStart = _sklInfo.rcvMainBall.GetOffsetRotZ();
        
        // ずらす

        StartCoroutine(Fade.FloatFade(_t => 
        {
            var rotZ = NikuEase.Lerp(atkMainRotStart, atkMainRotEnd, _t, NikuEase.EASING.QuadIn);
            _sklInfo.atkMainBall.SetOffsetRotZ(rotZ);

            var offsetAngle = NikuEase.Lerp(0, 180, _t, NikuEase.EASING.QuadIn);
            // As offsetAngle goes from 0 to 180, the receiver swings around the attacker at radius
            // offsetRange, so the pair swaps vertical order.
            var atkOffsetPos = _sklInfo.atkMainStatus.nowpos2 + Vector2.up.GetRotated(offsetAngle) * offsetRange;
            
            _sklInfo.rcvMainStatus.setNowPos(atkOffsetPos);
            // The swing sets the receiver's position and rotation, while the fall sets only ball
            // offsets. The two coroutines therefore write different channels of the same ball.
            _sklInfo.rcvMainBall.SetPos(atkOffsetPos);
            _sklInfo.rcvMainBall.SetOffsetRotZ(rcvMainRotStart + offsetAngle);
        }, 0.3f));
        
        // ここから下へ落下
        
        var atkMainStartPos = _sklInfo.atkMainStatus.nowpos2;
        var atkMainEndPos = atkMainStartPos + Vector2.down * ARROW_LX3;
        var rcvMainOffsetPos = Vector2.down * (_sklInfo.rcvMainStatus.sizeH + 15f);
        
        // Both balls drop 1200 units over 0.7 seconds with QuadIn, so the fall speeds up.
        var fallRange = 1200f;

        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            var range = NikuEase.Lerp(0, fallRange, _t, NikuEase.EASING.QuadIn);
            var atkPos = Vector2.down * range;
            var rcvPos = Vector2.down * range;
            _sklInfo.atkMainBall.SetOffsetPos(atkPos);
            // The same offset is applied to both balls, so they fall together.
            _sklInfo.rcvMainBall.SetOffsetPos(atkPos);
        }, 0.7f));

        // The background revert is awaited before the background effect object is turned off.
        yield return _sklInfo.bgEffectObj.script.RevertBG();
        _sklInfo.bgEffectObj.SetActive(false);
    }

    /// <summary> 松タッチダウン B 落下後 </summary>
    private IEnumerator _TagFormationB_FinalDrop(TagFormationBInfo _sklInfo)
    {
        // プライオリティを設定
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _sklInfo.atkMainBall.SetPriority(844);
        // Priorities are reordered for the landing, with the main receiver now highest and the sub
        // attacker lowest.
        _sklInfo.rcvMainBall.SetPriority(852);
        _sklInfo.rcvSubBall.SetPriority(848);
        _sklInfo.atkSubBall.SetPriority(840);

        // 防衛側数キャラ初期位置
        var rcvMainStartPos = NIKU.RingMiddleCenter + Vector2.up * 900f;
        var rcvMainEndPos = NIKU.RingMiddleCenter + Vector2.up * 300f;
        // The main attacker rides on the receiver at the receiver's position plus the attacker's
        // height plus 15.
        var atkMainOffsetPos = Vector2.up * (_sklInfo.atkMainStatus.sizeH + 15f);
        
        // 初期角度を決める
        _sklInfo.atkSubBall.SetOffsetRotZ(180);
        _sklInfo.rcvSubBall.SetOffsetRotZ(90);

        // ボールの位置をリセットする
        _sklInfo.atkMainBall.ClrOffsetPos();
        _sklInfo.rcvMainBall.ClrOffsetPos();
        _sklInfo.atkSubBall.ClrOffsetPos();
        _sklInfo.rcvSubBall.ClrOffsetPos();

        // main：防御力のあるキャラ（攻撃を受ける側）のキャラクター

        Coroutine mainMove = StartCoroutine(Fade.FloatFade(_t =>
        {
            // The main receiver drops from 900 to 300 above ring middle in 0.4 seconds with
            // QuadIn. The attacker is repositioned each step so it stays on top.
            var rcvPos = (Vector2)NikuEase.Lerp(rcvMainStartPos, rcvMainEndPos, _t, NikuEase.EASING.QuadIn);
            _sklInfo.rcvMainStatus.setNowPos(rcvPos);
            _sklInfo.atkMainStatus.setNowPos(rcvPos + atkMainOffsetPos);
        }, 0.40f));

        // 防衛側軸足キャラ初期位置
        var rcvSubStartPos = NIKU.RingMiddleCenter + Vector2.down * 250f;
        var rcvSubEndPos = rcvMainEndPos + Vector2.down * 50f;
        // The sub attacker hangs below its receiver by 75 times the receiver's character scale.
        // For example, a scale of 1.2 gives 90.
        var atkSubOffsetPos = Vector2.down * (75 * _sklInfo.rcvSubStatus.chrScale);

        // 着地の煙を配置
        _sklInfo.dustEffect.localPosition = rcvSubStartPos + atkSubOffsetPos;
        _sklInfo.dustEffect.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1.0f);

        // 着地モーションの兼ね合いで少しだけウェイト
        yield return this.WaitForFixedSeconds(0.1f);

        // sub：攻撃力のあるキャラ（攻撃をする側）のキャラクター

        Coroutine subMove = StartCoroutine(Fade.FloatFade(_t =>
        {
            // The sub receiver rises from 250 below ring middle to 50 below the main end point,
            // which is 250 above ring middle, in 0.3 seconds.
            var rcvPos = (Vector2)NikuEase.Lerp(rcvSubStartPos, rcvSubEndPos, _t, NikuEase.EASING.QuadOut);
            _sklInfo.rcvSubStatus.setNowPos(rcvPos);
            _sklInfo.atkSubStatus.setNowPos(rcvPos + atkSubOffsetPos);
        }, 0.3f));
        
        // 着地中に多少カメラズーム
        RingCamera.ZoomInFree(rcvMainEndPos.x, rcvMainEndPos.y, 0.15f);

        yield return mainMove;
        yield return subMove;
        
        // The hit stop, sound, shake and hit effects fire only after both landings have finished.
        HitStop.Instance.SetHitStop(this.G_SklUseID, HITTYPE.SKILL, true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);
        G_BoundEffect.SetBoundEx(120.0, 1f, false, AS_ANGLE_2ND);

        _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvMainId, _sklInfo.rcvMainStatus.nowpos2, 0.25f, false, false, _sklInfo.skillUseStatus, 1f, 1f, false);
        _SetSkillHitEffect(_sklInfo.skillUseId, _sklInfo.rcvSubId, _sklInfo.rcvSubStatus.nowpos2, 0.25f, false, false, _sklInfo.skillUseStatus, 1f, 1f, false);
        
        // Each receiver gets its own damage call, and each damage popup names its own attacker.
        int damage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvMainId, _sklInfo.skillUseId, (int)this.GetSkillDmage(_sklInfo.rcvMainId), 3);
        this.SetHitDmagePos(_sklInfo.rcvMainId, _sklInfo.atkMainId, damage, false, false, true);

        damage = (int)this.BKUP_SP_UpdateDmage(_sklInfo.rcvSubId, _sklInfo.skillUseId, (int)this.GetSkillDmage(_sklInfo.rcvSubId), 3);
        this.SetHitDmagePos(_sklInfo.rcvSubId, _sklInfo.atkSubId, damage, false, false, true);
        
        this._StartSkillOnomatopoeia(_sklInfo.skillUseId, 100.0f, 120.0f);
        // The 1 second wait holds the landing before the phase returns.
        yield return this.WaitForFixedSeconds(1f);
    }

    /// <summary> 松タッチダウン B 全体演出終了 </summary>
    private IEnumerator _TagFormationBFinish(TagFormationBInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.spinEffect.SetActive(false);
        // The whiteout fades in over 0.2 seconds and hides the pose resets and jumps of position
        // that follow.
        _sklInfo.whiteOutEffect.SetActive(true);
        yield return StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.whiteOutEffect.script.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.Linear);
        }, 0.2f));
        
        _sklInfo.rcvSubBall.SetHeadOnlyAngle(0);
        // Head and body angles on both receivers are zeroed, along with any tilt from earlier
        // phases.
        _sklInfo.rcvSubBall.SetBodyOnlyAngle(0);
        
        _sklInfo.rcvMainBall.SetHeadOnlyAngle(0);
        _sklInfo.rcvMainBall.SetBodyOnlyAngle(0);
        
        _sklInfo.atkMainBall.SetBodyPartDisp(1.0f, true, UIBasicSprite.FillDirection.Vertical);
        _sklInfo.rcvMainBall.SetHeadPartDisp(1.0f, true, UIBasicSprite.FillDirection.Vertical);
        _sklInfo.rcvMainBall.SetBodyPartDisp(1.0f, true, UIBasicSprite.FillDirection.Vertical);
        
        _sklInfo.atkMainBall.SetShadowON();
        _sklInfo.rcvMainBall.SetShadowON();
        _sklInfo.atkSubBall.SetShadowON();
        _sklInfo.rcvSubBall.SetShadowON();

        _sklInfo.crowEffectObject.script.CrowAnimeChange(false);
        _sklInfo.crowEffectObject.SetActive(false);

        // キャラを垂直移動させるための、姿勢制御

        _sklInfo.atkSubStatus.SetCharaPat(DISPPAT.WAIT);
        // The sub attacker is put back in the WAIT pose before the vertical move.
        _sklInfo.atkSubBall.ChgChrIdleOFF();
        
        // 中央から左右へ広がる位置を決める

        var rcvMainStartPos = NIKU.RING_CENTER_POS2;
        // Each receiver spreads out from the ring center by its size plus 20. For example,
        // rcvMainSize 50 ends 70 left of center.
        var rcvMainEndPos = NIKU.RING_CENTER_POS2 + Vector2.left * (_sklInfo.rcvMainSize + 20f);
        
        var rcvSubStartPos = NIKU.RING_CENTER_POS2;
        var rcvSubEndPos = NIKU.RING_CENTER_POS2 + Vector2.right * (_sklInfo.rcvSubSize + 20f);
        
        var atkMainStartPos = NIKU.RING_CENTER_POS2 + Vector2.left * _sklInfo.atkMainSize;
        // Each attacker ends beyond its receiver by both sizes plus 40. With rcvMainSize 50 and
        // atkMainSize 40, the main attacker ends 70 + 130 = 200 left of center.
        var atkMainEndPos = rcvMainEndPos + Vector2.left * (_sklInfo.rcvMainSize + _sklInfo.atkMainSize + 40f);

        var atkSubStartPos = NIKU.RING_CENTER_POS2 + Vector2.right * _sklInfo.atkSubSize;
        var atkSubEndPos = rcvSubEndPos + Vector2.right *(_sklInfo.rcvSubSize + _sklInfo.atkSubSize + 40f);
        
        var AtkMainStartHeight = Vector2.up *  _sklInfo.MainDistance;
        var AtkSubStartHeight = Vector2.up *  _sklInfo.SubDistance;
        // The starting heights become ball offsets that are eased back to zero, so the characters
        // appear to drop as they spread.
        var RcvSubStartHeight = Vector2.up *  _sklInfo.rcvMainSize;
        
        _sklInfo.atkMainStatus.setNowPos(atkMainStartPos);
        _sklInfo.rcvMainStatus.setNowPos(rcvMainStartPos);

        _sklInfo.atkSubStatus.setNowPos(atkSubStartPos);
        _sklInfo.rcvSubStatus.setNowPos(rcvSubStartPos);

        _sklInfo.atkMainBall.ClearOffsetRotZ();
        _sklInfo.rcvMainBall.ClearOffsetRotZ();
        _sklInfo.atkSubBall.ClearOffsetRotZ();
        // All rotation offsets are cleared before the new rotations are set, so only the ones set
        // below remain.
        _sklInfo.rcvSubBall.ClearOffsetRotZ();

        _sklInfo.atkMainBall.SetOffsetPos(AtkMainStartHeight);
        _sklInfo.rcvMainBall.ClrOffsetPos();
        _sklInfo.atkSubBall.SetOffsetPos(AtkSubStartHeight);
        _sklInfo.rcvSubBall.SetOffsetPos(RcvSubStartHeight);
        
        // The 0.1 second wait comes before the reveal starts.
        yield return this.WaitForFixedSeconds(0.1f);
        
        // The whiteout fade-out and the spread run in parallel, and the wait below lasts until
        // both finish.
        var coList = new List<Coroutine>();

        // ホワイトアウトを消していく
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            _sklInfo.whiteOutEffect.script.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
        }, 0.2f)));
        
        // Bをジャンプさせるための高さoffset
        var JumpHight = Vector2.up * 200;
        
        // 左右キャラクターを元の位置に戻していく
        coList.Add(StartCoroutine(Fade.FloatFade(_t =>
        {
            // 位置を更新
            var atkMainPos = NikuEase.Lerp(atkMainStartPos, atkMainEndPos, _t, NikuEase.EASING.Linear);
            var rcvMainPos = NikuEase.Lerp(rcvMainStartPos, rcvMainEndPos, _t, NikuEase.EASING.Linear);
            var atkSubPos = NikuEase.Lerp(atkSubStartPos, atkSubEndPos, _t, NikuEase.EASING.Linear);
            var rcvSubPos = NikuEase.Lerp(rcvSubStartPos, rcvSubEndPos, _t, NikuEase.EASING.Linear);
            _sklInfo.atkMainStatus.setNowPos(atkMainPos);
            _sklInfo.rcvMainStatus.setNowPos(rcvMainPos);
            _sklInfo.atkSubStatus.setNowPos(atkSubPos);
            _sklInfo.rcvSubStatus.setNowPos(rcvSubPos);
            
            // The same wave between zero and 200 up is added to every ball, on top of its own
            // falling offset.
            var jump = (Vector2)NikuEase.LerpWave(Vector2.zero, JumpHight, _t, NikuEase.EASINGWAVE.QuadOutInWave);
            
            // 落下オフセットを更新
            var atkMainOffset = (Vector2)NikuEase.Lerp(AtkMainStartHeight, Vector2.zero, _t, NikuEase.EASING.Linear);
            var atkSubOffset = (Vector2)NikuEase.Lerp(AtkSubStartHeight, Vector2.zero, _t, NikuEase.EASING.Linear);
            var rcvSubOffset = (Vector2)NikuEase.Lerp(RcvSubStartHeight, Vector2.zero, _t, NikuEase.EASING.Linear);
            
            // Ball位置と角度を変更
            _sklInfo.atkMainBall.SetOffsetPos(jump + atkMainOffset);
            _sklInfo.rcvMainBall.SetOffsetPos(jump);
            _sklInfo.atkSubBall.SetOffsetPos(jump + atkSubOffset);
            _sklInfo.rcvSubBall.SetOffsetPos(jump + rcvSubOffset);

            var rotZ = NikuEase.Lerp(0f, 90f, _t, NikuEase.EASING.Linear);
            _sklInfo.rcvMainBall.SetOffsetRotZ(rotZ);
            // The two receivers rotate 90 degrees in opposite directions as they separate.
            _sklInfo.rcvSubBall.SetOffsetRotZ(-rotZ);
        }, 0.4f)));
        
        // The whiteout is turned off only after the fade and the spread are both done.
        yield return this.WaitForCoroutineGroup(coList);
        _sklInfo.whiteOutEffect.SetActive(false);

        this.TagFormationBLastDamage(_sklInfo, _sklInfo.rcvMainId, _sklInfo.rcvMainPos);
        // Each call assigns totalDamage, so after these two calls it holds the result for the sub
        // receiver.
        this.TagFormationBLastDamage(_sklInfo, _sklInfo.rcvSubId, _sklInfo.rcvSubPos);
        
        G_BoundEffect.SetBoundEx(30.0, 0.3f);
        
        RingCamera.ZoomOUT(0.25f);

        // カメラズームが戻る前に戻り初めてしまうのを防ぐためウェイト
        yield return this.WaitForFixedSeconds(0.5f);
    }

    /// <summary> 最後のダメージ処理 </summary>
    private void TagFormationBLastDamage(TagFormationBInfo _sklInfo, int _targetId, Vector2 _pos)
    {
        SoundManagerUI.Instance.PlaySE(SeId.SE_20, 1.0f);

        this._SetSkillHitEffect(_sklInfo.skillUseId, _targetId, _pos, 0.25f, false, false, _sklInfo.skillUseStatus, 1f, 1f, false);
        // Final damage goes through ACTUAL_SP_UpdateDamageWithAddStatus with HIT_COUNT_TYPE.LAST,
        // and the popup call then passes 0 with its first flag set to true.
        _sklInfo.totalDamage = (int)this.ACTUAL_SP_UpdateDamageWithAddStatus(_targetId, _sklInfo.skillUseId, 0, 0, HIT_COUNT_TYPE.LAST);
        // The skill user's id is passed as the attacker for this popup.
        this.SetHitDmagePos(_targetId, _sklInfo.skillUseId, 0, true, false, true);
    }

    // ================================================================================
    #region 新スキル関連
    public void PhaseHurricaneBomberStart()
    {
        // The info object is built from the current skill user, the tag runner and the skill type.
        var sklInfo = new HurricaneBomberInfo(G_SklUseID, G_TagRunID, G_SkillType2);
        sklInfo.skillUseStatus.SetCharaPat(DISPPAT.WAIT);
        sklInfo.skillUseBall.ClearOffsetRotZ();
        // The phase status is set to SKLEXECWAIT before the coroutine starts, and
        // HurricaneBomberExit later moves it to TURNEND.
        this.SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(HurricaneBomberMain(sklInfo));
    }

    /// <summary> 松・芝 ハリケーン＆ボマー 戦闘ループ </summary>
    private IEnumerator HurricaneBomberMain(HurricaneBomberInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // Setup must run first, because it stores moveAngle in the info object before any stage
        // moves a character.
        this.HurricaneBomberSetup(_sklInfo);
        yield return StartCoroutine(this.HurricaneBomberReadyMove(_sklInfo));
        
        yield return StartCoroutine(this.StartToEndCutinCo());

        // The four attack stages run strictly one after another, since each is awaited.
        yield return StartCoroutine(this.HurricaneBomberStartMongolBomber(_sklInfo));
        yield return StartCoroutine(this.HurricaneBomberMoveStartBuffalo(_sklInfo));
        yield return StartCoroutine(this.HurricaneBomberStartHurricaneMixer(_sklInfo));
        yield return StartCoroutine(this.HurricaneBomberJumpingLastAttack(_sklInfo));

        // The damage total gathered across the stages is passed on when the stages have finished.
        yield return StartCoroutine(spMobAnaStart(_sklInfo.totalDamage));

        this.HurricaneBomberExit(_sklInfo);
    }

    /// <summary> 松・芝 ハリケーン＆ボマー：セットアップ </summary>
    private void HurricaneBomberSetup(HurricaneBomberInfo _sklInfo)
    {
        StartSP(SP_STARTMODE.MODE2VSALL, true);
        this._DispSpChrEffectJump(false, _sklInfo.atkMainId, _sklInfo.atkSubId);
        this.HurricaneBomberAllEffectsOnOff(false, _sklInfo.atkMainId, _sklInfo.atkSubId);
        // The angle is measured from G_VectED toward G_VectST, which is the reverse of the move
        // direction.
        _sklInfo.moveAngle = (float)NikuMath.GetPoint2Ang(this.G_VectED, this.G_VectST);
    }

    /// <summary> 松・芝 ハリケーン＆ボマー：本体が跳び、打ち上げられた敵を一人ずつリングに叩き落とす </summary>
    private IEnumerator HurricaneBomberJumpingLastAttack(HurricaneBomberInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The hit list values are copied to a list so each target can be indexed. With no targets,
        // the loop is skipped and the main attacker goes straight to the return jump.
        var targetList = _sklInfo.moveParam.HitList.Values.ToList();
        for (int ii = 0; ii < targetList.Count; ii++)
        {
            var targetStatus = targetList[ii];

            // 本体が打ち上がった敵の頭上へ跳ぶ
            var stPos = _sklInfo.atkMainPos;
            var edPos = targetStatus.nowpos;
            var stOffsetPos = _sklInfo.atkMainBall.GetOffsetPos();
            // The jump ends at the target's position, with the attacker's offset placed the
            // target's height above the target's own offset.
            var edOffsetPos = targetStatus.chrBall.GetOffsetPos() + Vector2.up * targetStatus.sizeH;
            _sklInfo.atkMainStatus.SetCharaPat(DISPPAT.ATACK);
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                _sklInfo.atkMainStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear));
                _sklInfo.atkMainBall.SetOffsetPos((Vector2)NikuEase.Lerp((Vector3)stOffsetPos, (Vector3)edOffsetPos, _t, NikuEase.EASING.QuadOut));
            }, 0.2f));

            // 横回転を止めてリングへ叩き落とす。最後の一人は大きく揺らす
            _sklInfo.hurricaneMixerRotateDic[targetStatus.chrid] = false;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
            _SetSkillHitEffect(_sklInfo.skillUseId, targetStatus.chrid, targetStatus.nowpos, 0.2f, false, false, _sklInfo.skillUseStatus);
            // The last argument is true only for the final target, which gets the larger shake.
            yield return StartCoroutine(this.HurricaneBomberFallDownToRing(_sklInfo, targetStatus.chrid, ii == targetList.Count - 1));

            // 打ち上げで積んだダメージをここで確定させる
            _sklInfo.totalDamage += (int)ACTUAL_SP_UpdateDamageWithAddStatus(targetStatus.chrid, _sklInfo.skillUseId, 0, 0, HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(targetStatus.chrid, _sklInfo.skillUseId, 0);
        }

        _sklInfo.atkMainStatus.SetCharaPat(DISPPAT.WAIT);
        _sklInfo.atkMainBall.ClearOffsetRotZ();
        yield return StartCoroutine(this.HurricaneBomberMainReturnJump(_sklInfo));
        // The shake effect is finished only after the return jump.
        G_BoundEffect.SetBoundFinish();
    }

    /// <summary> 松・芝 ハリケーン＆ボマー：クリーンアップ </summary>
    private void HurricaneBomberExit(HurricaneBomberInfo _sklInfo)
    {
        // Effects that Setup turned off for both attackers are turned back on.
        this._DispSpChrEffectJump(true, _sklInfo.atkMainId, _sklInfo.atkSubId);
        this.HurricaneBomberAllEffectsOnOff(true, _sklInfo.atkMainId, _sklInfo.atkSubId);

        _sklInfo.atkSubStatus.clrStatusFlag(134217728ul);

        foreach (ChrStatus _chrStatus in _sklInfo.moveParam.HitList.Values.ToList())
        {
            this._DispSpChrEffectJump(true, _chrStatus.chrid);
            // Jump effects come back for every hit target. Idling, life gauges, fire effects, the
            // WAIT pose and rotation are restored only for targets still alive.
            if (isChrAlive(_chrStatus.chrid))
            {
                this.HurricaneBomberAllEffectsOnOff(true, _chrStatus.chrid);
                _chrStatus.SetCharaPat(DISPPAT.WAIT);
                _chrStatus.chrBall.ClearOffsetRotZ();
            }
        }
        // TURNEND is set after all restoration, as the last step of the skill.
        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary> 松・芝 ハリケーン＆ボマー：演出オンオフ </summary>
    private void HurricaneBomberAllEffectsOnOff(bool _b, params int[] _ids)
    {
        foreach (var _chrId in _ids)
        {
            var chrBall = this.G_ChrBall[_chrId];
            // Each id indexes both the ball table and the ring's character list, so every id
            // passed must be present in both.
            var chr = this.G_Ring.ChrList[_chrId];
            chrBall.ControlCharacterIdling(_b);
            chr.ControlLifeGaugeIfMyClientEnemy(_b);
            chrBall.DispBackFire(_b);
            chrBall._DispBossFire(_b);
        }
    }

    #endregion
}
