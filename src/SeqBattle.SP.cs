/*
 * Runs three battle special moves as coroutines. The first is a grab, throw, leap and press on one
 * target. The second instantiates an aura effect under the attacker. The third is a staged
 * sequence with bun objects and a background swap. Each entry coroutine computes a weakness flag
 * and skill damage, calls StartSP, and chains stages with yield return StartCoroutine so each
 * stage finishes before the next starts. It then applies the damage, plays spMobAnaStart, cleans
 * up and finishes with SetPhaseSts(PHASE_STS.TURNEND). Per-run state lives in an info object
 * passed to every stage, and later stages read back the positions and offsets that earlier stages
 * wrote.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
#region SP_スカルステープラ

    /// <summary>
    /// Damage is applied in two passes. First, BKUP_SP_UpdateDmage turns the weakness-checked _dmg
    /// and the hit count into the number shown at the target. After the press,
    /// ACTUAL_SP_UpdateDamageWithAddStatus is called with zeros, and its result feeds the mob
    /// animation instead.
    /// </summary>
    IEnumerator _PhaseSP_SkullStapler() {
        //１フレにわけて処理する
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SkullStaplerInfo execInfo = new SkullStaplerInfo();
        // Initialize takes the user and target ids, and every later stage reads the atk/rcv
        // statuses, balls, corner position and side modifiers from this object.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        //弱点判定
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        // The same tmpweak flag is passed later to _SetSkillHitEffect, so the weak-point hit
        // effect matches the damage branch chosen here.
        int _dmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        //SP処理開始
        StartSP(SP_STARTMODE.MODE1VS1, true);

        //カメラをズームする
        yield return StartCoroutine(_SkullStapler_Approach(execInfo));

        //優先順位変更（敵前面）
        yield return StartCoroutine(_SkullStapler_ChangePriority(false, execInfo));

        //必要なエフェクトを消しておく
        execInfo.atkBall.BackFireStop();

        //チビキャラにする
        execInfo.atkBall.ChgChrIdleOFF();
        // Idle is switched off on both balls so that the following coroutines alone drive their
        // positions, offsets and rotations.
        execInfo.rcvBall.ChgChrIdleOFF();

        //エフェクトとチビジャンプをOFFる
        _DispSpChrEffectJump(false, new int[] { G_SklHitID, G_SklUseID });

        //無敵演出
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy(); // スキル演出の前に消してまう

        //敵を投げる
        execInfo.hankeiR = execInfo.rcvStatus.sizeH * 0.5f;
        // The landing X is the corner X moved inward by one full body height (2 × hankeiR), with
        // the direction set by HorizontalSideModifier. Example: corner x 300, sizeH 80 gives
        // hankeiR 40, and a modifier of 1 gives tmpTargetX 220.
        execInfo.tmpTargetX = execInfo.TargetCornerPosition.x - 2 * execInfo.hankeiR * execInfo.HorizontalSideModifier;
        // Only the sign of dirThrow is used. _SkullStapler_Throw takes Mathf.Sign of it, and
        // _SkullStapler_Jump later normalises it to -1, 0 or 1.
        execInfo.dirThrow = execInfo.tmpTargetX - execInfo.rcvStatus.nowpos.x;

        //Z投げ
        yield return StartCoroutine(_SkullStapler_Throw(execInfo));

        //hokan
        yield return StartCoroutine(_SkullStapler_Jump(execInfo));

        //ヒット演出
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, execInfo.rcvStatus.nowpos2, 0.25f, false, tmpweak, G_Ring.ChrList[G_SklUseID]);
        SoundManagerUI.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(G_SklHitID, 0f, 0f, false);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        // The weakness-checked damage and the hit count go through BKUP_SP_UpdateDmage as the last
        // hit, and the result is truncated to int for display.
        int totalDamage = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, _dmg, (int)_GetSkillHitNum(), HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, totalDamage, false, false);

        //倒す
        {
            // The bound effect starts before the press coroutine, so the two run at the same time.
            G_BoundEffect.SetBoundEx(150, 0.005f, false, 1, false);

            //お辞儀
            yield return StartCoroutine(_SkullStapler_Press(execInfo));
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // 防御力等を反映した、スキルダメージを計算する.
        totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(G_SklHitID, G_SklUseID, 0, 0, HIT_COUNT_TYPE.LAST);

        //ダメージ等を発生させる。
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);

        //モブ画
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        //元の描画状態に戻す
        _DispSpChrEffectJump(true, new int[] { G_SklHitID, G_SklUseID });
        // The receiver is set to WAIT whether or not it survived. _SkullStapler_Cleanup below
        // restores rotation, gauge and idle only for a living receiver.
        execInfo.rcvStatus.SetCharaPat(DISPPAT.WAIT);

        //確実に見えなくする
        _SkullStapler_Cleanup(execInfo.rcvStatus);

        //自分をチビキャラに戻す
        yield return StartCoroutine(_SkullStapler_MyChr_Cleanup(execInfo));
        // The turn ends only after the attacker cleanup has waited for its ball's
        // WaitForConfReady.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Over 0.1 s, the attacker's X goes from its own X to the enemy's X. Its Y drops from the
    /// enemy's Y by the vertical part of a vector whose length grows from 0.5 to 0.55 of the summed
    /// heights. Example: heights 80 and 100 give a length of 90 at the start and 99 at the end.
    /// </summary>
    IEnumerator _SkullStapler_Approach( SkullStaplerInfo execInfo)
    {
        // The angle from receiver to attacker is taken once, before the fade, so the direction
        // stays fixed while the attacker moves.
        double tmpdir = NikuMath.GetPoint2Ang(execInfo.rcvStatus.nowpos2, execInfo.atkStatus.nowpos2);
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            float Dist = NORVIRIX.Fade.Lerp((execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.5f, (execInfo.atkStatus.sizeH + execInfo.rcvStatus.sizeH) * 0.55f, _t);
            Vector2 tmpvect = NikuMath.GetAng2Vect(Dist, tmpdir);
            float tmpposX = NORVIRIX.Fade.Lerp(mypos.x, enpos.x, _t);
            // Mathf.Abs makes the Y offset always subtract from the enemy's Y, whichever side the
            // attacker approaches from.
            float tmpposY = enpos.y - NORVIRIX.Fade.Lerp(0, Mathf.Abs(tmpvect.y), _t);
            execInfo.atkStatus.setNowPos(new Vector3(tmpposX, tmpposY, mypos.z));
        } , 0.1f));

        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// In the first phase, over 0.5 s, the attacker lerps from the enemy's start to (targetXShadow,
    /// 120) while both balls share a growing vertical offset. After the cut-in, a priority change
    /// and a camera move to the corner, both fall over 0.15 s with CubicIn. Both are then snapped
    /// to their final positions.
    /// </summary>
    IEnumerator _SkullStapler_Jump( SkullStaplerInfo execInfo)
    {
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;
        float enHeight = execInfo.rcvStatus.sizeH;

        float startX = enpos.x;
        float startY = enpos.y;
         
        // This uses the same formula as tmpTargetX in the main coroutine, recomputed here from the
        // stored corner, hankeiR and modifier.
        float targetX = execInfo.TargetCornerPosition.x - 2 * execInfo.hankeiR * execInfo.HorizontalSideModifier;
        float targetY = execInfo.TargetCornerPosition.y ;
        yield return new WaitForSeconds(0.3f);

        //ズーム開始
        float startTime = Time.fixedTime;
        RingCamera.ZoomInFree(targetX, 380f, 0.25f);

        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

        // サーカスモードを考慮した回転角度がかけられていなかったため、いれた
        execInfo.atkBall.SetOffsetRotZ(0f);
        // The receiver ball is turned 180 degrees for the lift, and the attacker's rotation is
        // cleared.
        execInfo.rcvBall.SetOffsetRotZ(180f);

        //優先順位変更（敵背面）
        yield return StartCoroutine(_SkullStapler_ChangePriority(false, execInfo));

        float playerStartFallY = execInfo.atkStatus.nowpos.y;
        float playerEndFallY = targetY + 20;

        Vector3 endPosSecond = new Vector3(targetX, 120f, enpos.y);

        //大ジャンプ＝トライアルモードの場合の秒数ディレイと座布団で作った画像が消える高さの変数
        float shadowBaseTime = 0.5f;
        float jumpHeightShadow = 160f;
        float jumpDownPos = jumpHeightShadow - 20;

        //敵が飛んでいく先
        Vector3 vecDir = new Vector3( execInfo.dirThrow, 0f, 0f);
        // Normalising a purely horizontal vector leaves dirThrow at -1 or 1, or at 0 if the stored
        // difference was 0.
        vecDir.Normalize();
        execInfo.dirThrow = vecDir.x;

        // On each fade callback, jumpPower first drops by 66 × deltaTime, and then the result is
        // added to the shared offset. With deltaTime 0.02, the first step adds 24.68. The power
        // turns negative after about 0.39 s of summed deltaTime, so the lift slows and begins to
        // sink near the end of the 0.5 s fade.
        float jumpPower = 26f;
        float jumpAddPower = -66f;
        Vector2 taskJumpPos = Vector2.zero;

        //バッサリ結界の横幅の半分*2+投げるの方向に足した値 (投げる方向の考え　カーネルの配置がパーティの並びが逆なので反転)
        float targetXShadow = targetX + execInfo.hankeiR * execInfo.HorizontalSideModifier * (execInfo.dirThrow * -1);
        targetXShadow = targetX;

        //ジャンプとともに影を表示
        MyBall.SetShadowON();

        //Z考慮
        execInfo.rcvStatus.chrLife.HideDamageAnime();

        // The enemy's endpoints are the attacker's path shifted by enTargetOffset, which
        // _SkullStapler_Throw set. The enemy therefore keeps the same offset from the attacker
        // throughout the rise.
        Vector3 enemyStartPos = new Vector3(startX, startY) + execInfo.enTargetOffset;
        Vector3 enemyEndPos = new Vector3(targetXShadow, 120f) + execInfo.enTargetOffset;

        //高速で飛ぶので
        MyBall.ChgChrIdleOFF();

        SoundManagerUI.Instance.PlaySE(SeId.SE_58, 1f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            // DMAGE is set again on every callback, so the receiver stays in the damage pattern
            // throughout.
            execInfo.rcvStatus.SetCharaPat(DISPPAT.DMAGE);

            float tmpPosX = NORVIRIX.Fade.Lerp(startX, targetXShadow, _t);
            float tmpPosY = NORVIRIX.Fade.Lerp(startY , 120f, _t);

            execInfo.atkStatus.setNowPos(new Vector3(tmpPosX,tmpPosY, enpos.z));

            //徐々に移動。ただのジャンプじゃないのは「サーカスモード」に見せかけるための現象
            jumpPower += jumpAddPower * Time.deltaTime;

            taskJumpPos += new Vector2(0, jumpPower);
            execInfo.atkBall.SetOffsetPos(taskJumpPos);

            tmpPosX = NORVIRIX.Fade.Lerp(enemyStartPos.x, enemyEndPos.x, _t);
            tmpPosY = NORVIRIX.Fade.Lerp(enemyStartPos.y, enemyEndPos.y, _t);
            execInfo.rcvStatus.setNowPos(new Vector3(tmpPosX, tmpPosY, enpos.z));

            // Both balls get the same offset, so they rise and sink together.
            execInfo.rcvBall.SetOffsetPos(taskJumpPos);

        } , shadowBaseTime));

        MyBall.ChgChrIdleOFF();


        yield return StartCoroutine(StartToEndCutinCo());

        //カットイン後再び敵前面に戻す
        yield return StartCoroutine(_SkullStapler_ChangePriority(true, execInfo));

        // 2017/04/11 縦スクロールの対応
        RingCamera.ZoomInFree(execInfo.TargetCornerPosition.x, execInfo.TargetCornerPosition.y, 0.25f);

        //大ジャンプ
        playerStartFallY = execInfo.atkStatus.nowpos.y;
        playerEndFallY = targetY + 20;

        float enemyStartFallY = execInfo.rcvStatus.nowpos.y;
        // The fall starts from the positions read after the cut-in. The enemy's end keeps its
        // offset Y above targetY + 20.
        float enemyEndFallY = targetY + 20 + execInfo.enTargetOffset.y;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {       
            float tmpPosY = NORVIRIX.Fade.Lerp(playerStartFallY, playerEndFallY, _t, NORVIRIX.Easing.CubicIn);

            execInfo.atkStatus.setNowPos(new Vector3(targetXShadow, tmpPosY, enpos.z));
            // The shared offset eases to zero on the same CubicIn curve as the fall, so the lift
            // is gone exactly when the fall ends.
            Vector2 jumpPos = new Vector2(0, NORVIRIX.Fade.Lerp(taskJumpPos.y , 0f, _t, NORVIRIX.Easing.CubicIn));
            execInfo.atkBall.SetOffsetPos(jumpPos);
            tmpPosY = NORVIRIX.Fade.Lerp(enemyStartFallY, enemyEndFallY, _t, NORVIRIX.Easing.CubicIn);
            execInfo.rcvStatus.setNowPos(new Vector3(enemyEndPos.x, tmpPosY, enpos.z));

            execInfo.rcvBall.SetOffsetPos(jumpPos);

        } , 0.15f));

        //目標地点に置いてあげる（目的の座標に行くとは限らないため）
        float targetOffsetY = 20;

        // Final placement: the attacker ends 20 above targetY, and the enemy ends exactly at
        // targetY at its offset X.
        execInfo.atkStatus.setNowPos(new Vector3(targetXShadow, targetY + targetOffsetY, mypos.z));
        execInfo.rcvStatus.setNowPos(new Vector3(enemyEndPos.x, targetY, enpos.z));

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /// <summary>
    /// Over 0.25 s, the receiver's body Y scale drops from 1 to 0.8 while both characters sink by
    /// 0.4 × the receiver's sizeH. After a hit stop, the same amount is undone over another 0.25 s.
    /// Example: sizeH 100 gives a maximum sink of 40.
    /// </summary>
    IEnumerator _SkullStapler_Press( SkullStaplerInfo execInfo)
    {
        ChrBall MyBall = execInfo.atkBall;
        ChrBall EnBall = execInfo.rcvBall;

        // Start positions are read once, so the second fade returns both characters exactly to
        // where the first began.
        Vector3 enpos = execInfo.rcvStatus.nowpos;
        Vector3 mypos = execInfo.atkStatus.nowpos;

        //リセットしておく（お辞儀の度に3回見えることがある）
        MyBall.ResetSpShadowPos();
        yield return StartCoroutine( NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.8f, _t, NORVIRIX.Easing.QuadOut)));

            float tmpPosY = NORVIRIX.Fade.Lerp(0, (execInfo.rcvStatus.sizeH * 0.8f) * 0.5f, _t, NORVIRIX.Easing.QuadOut);
            execInfo.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - tmpPosY, mypos.z));
            execInfo.rcvStatus.setNowPos(new Vector3(enpos.x, enpos.y - tmpPosY, enpos.z));
        } , 0.25f));

        //少しだけディレイを入れる
        yield return this.WaitForFixedSeconds(0.1f);

        // The hit stop is set between the squash and the recovery.
        HitStop.Instance.SetHitStop(G_SklUseID, HITTYPE.SKILL, true, 0f);
		
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(0.8f, 1f, _t, NORVIRIX.Easing.QuadIn)));
            
            float tmpPosY = NORVIRIX.Fade.Lerp((execInfo.rcvStatus.sizeH * 0.8f) * 0.5f, 0,  _t, NORVIRIX.Easing.QuadIn);
            execInfo.atkStatus.setNowPos(new Vector3(mypos.x, mypos.y - tmpPosY, mypos.z));
            execInfo.rcvStatus.setNowPos(new Vector3(enpos.x, enpos.y - tmpPosY, enpos.z));
        } , 0.25f));

        //着地する
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);

        //変数入れる
        float EnLandingX = execInfo.TargetCornerPosition.x - 70 * execInfo.HorizontalSideModifier;
        // Landing points are moved inward from the corner along both axes, 70 for the receiver and
        // 120 for the attacker. Example: corner (300, 200) with both modifiers at 1 gives (230,
        // 130) and (180, 80).
        float EnLandingY = execInfo.TargetCornerPosition.y - 70 * execInfo.VerticalSideModifier;

        float MyLandingX = execInfo.TargetCornerPosition.x - 120 * execInfo.HorizontalSideModifier;
        float MyLandingY = execInfo.TargetCornerPosition.y - 120 * execInfo.VerticalSideModifier;

        EnBall.SetCommonJumpTurn(execInfo.rcvStatus.nowpos2, new Vector2(EnLandingX, EnLandingY), PB_1ST_JUMP_HEIGHT, 2.5f, 180 * execInfo.HorizontalSideModifier, KMO_TURN_ROT *  execInfo.HorizontalSideModifier);
        MyBall.SetCommonJumpTurn(execInfo.atkStatus.nowpos2, new Vector2(MyLandingX, MyLandingY), 100, 2.5f, -180 * execInfo.HorizontalSideModifier, SD_ROT_RETURNJUMP + KUMO_ROT_DOWNPC * execInfo.HorizontalSideModifier);
        //着地待ち
        yield return StartCoroutine(MyBall.WaitForConfReady());
    }

    /// <summary>
    /// This resets priority, turns the attacker's idle back on, zooms the camera out over 0.25 s
    /// and waits for the attacker ball's WaitForConfReady.
    /// </summary>
    IEnumerator _SkullStapler_MyChr_Cleanup( SkullStaplerInfo execInfo)
    {
        //優先順位変更（敵前面）
        yield return StartCoroutine(_SkullStapler_ChangePriority(false, execInfo));

        execInfo.atkBall.ChgChrIdleON();

        RingCamera.ZoomOUT(0.25f);
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// Nothing happens here when isEnemyAlive is false. Otherwise rotation, WAIT pattern, life
    /// gauge, idle and shadow are restored.
    /// </summary>
    void _SkullStapler_Cleanup( ChrStatus EnSts)
    {
        //生きてる場合のみ平常＆回転除去
        if (EnSts.isEnemyAlive)
        {
            ChrBall EnBall = EnSts.chrBall;
            EnBall.SetOffsetRotZ(0f);
            SetCharaPat(EnSts.chrid, DISPPAT.WAIT);
            EnSts.ShowLifeGaugeIfMyClientEnemy();
            EnBall.ChgChrIdleON();

            // ボスゴーストの影が見えてなかったので見えるようにした
            EnSts.chrBall.SetShadowON();
        }
    }

    /// <summary>
    /// After a 0.3 s pause, the receiver moves over 0.12 s to the attacker plus enTargetOffset and
    /// turns 180 degrees. After 0.15 s more, the attacker squashes to 0.75 Y scale and drops 17
    /// over 0.12 s, with the receiver held at the same offset.
    /// </summary>
    IEnumerator _SkullStapler_Throw(SkullStaplerInfo execInfo)
    {
        ChrStatus MySts = execInfo.atkStatus;
        ChrStatus EnSts = execInfo.rcvStatus;

        //「必殺技喰らい」にしておく
        EnSts.SetCharaPat(DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.3f);

        //敵入れ替わっても固定回転をかける
        float enemyTurnRotZ = 0.0f;

        // enemyTurnRotZ is 0, so this clears the receiver's rotation before the turn starts.
        EnSts.chrBall.SetOffsetRotZ(enemyTurnRotZ);

        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;

        //ポーズが違うので予め
        EnSts.chrBall.ChgChrIdleOFF();

        // なるべく近づけようとすると挙動の高低差により遠くへ飛んでいくことがあるので、調整を行う
        float targetDist = (MySts.sizeH + EnSts.sizeH) * 0.75f;	//XY軸の2ベクトルがあるので、上縮小
        // The offset length is 0.75 of the summed heights, along the normalised direction (0.8 ×
        // throw sign, 1). Example: heights 80 and 100 with a positive sign give a length of 135
        // and an offset of about (84.3, 105.4).
        Vector3 baseVec = new Vector3(0.8f * Mathf.Sign(execInfo.dirThrow), 1.0f).normalized; // 横に広めの座布団をひっこぬいたときに飛んでく角度を変える
		execInfo.enTargetOffset = baseVec * targetDist;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSts.SetCharaPat(DISPPAT.DMAGE);
            EnSts.setNowPos(NORVIRIX.Fade.Lerp(enpos, mypos + execInfo.enTargetOffset, _t));
            EnSts.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, enemyTurnRotZ + 180f , _t));
            MySts.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(0f, PB_1ST_JUMP_HEIGHT, _t));
        } , 0.12f));
        yield return this.WaitForFixedSeconds(0.15f);
		
		// Positions are read again after the first fade, so the squash starts where the throw
		// ended.
		mypos = MySts.nowpos;
		enpos = EnSts.nowpos;

		// なぜかX, Y双方フルに落下してくるため、Xだけちょっと少なめに落とすことにする。
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSts.SetCharaPat(DISPPAT.DMAGE);
			Vector2 playerScaleVec = NORVIRIX.Fade.Lerp(Vector2.one, new Vector2(1.0f, 0.75f), _t, NORVIRIX.Easing.QuadOut);
			Vector2 pos = NORVIRIX.Fade.Lerp(mypos.ToVector2(), mypos.ToVector2() - Vector2.up * 17f, _t, NORVIRIX.Easing.QuadOut);
			
			MySts.chrBall.SetBodyScale(playerScaleVec);
            MySts.setNowPos(pos);
			// The receiver is placed from the attacker's eased position, so the offset stored for
			// the jump is kept exactly.
			EnSts.setNowPos(pos + execInfo.enTargetOffset.ToVector2());
			
			MySts.chrBall.SetOffsetRotZ(NORVIRIX.Fade.Lerp(PB_1ST_JUMP_HEIGHT, 0f, _t, NORVIRIX.Easing.QuadOut));
            
        } , 0.12f));

        EnSts.chrBall.ChgChrIdleOFF();

        //影が出る
        StartCoroutine(EnSts.chrBall.ShadowScaleOut(0.15f, 0f, 0f, 0f));

        yield return this.WaitForFixedSeconds(0.1f);
    }

    /// <summary>
    /// SortFlag is cleared, then after end of frame the attacker and receiver get one of two
    /// priority values each. True gives the attacker 856 and the receiver 848, and false swaps
    /// them. One fixed update then passes before returning.
    /// </summary>
    IEnumerator _SkullStapler_ChangePriority( bool _isAtkInFront, SkullStaplerInfo _param)
    {
        SortFlag = false;

        yield return YieldInstructionCache.WaitForEndOfFrame;

        if (_isAtkInFront)
        {
            _param.atkBall.SetPriority(856);
            _param.rcvBall.SetPriority(848);
        }
        else
        {
            _param.atkBall.SetPriority(848);
            _param.rcvBall.SetPriority(856);
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }


    #endregion

//ソウルタワーブリッジ！
    public void PhaseSP_SoulTowerBridge()
    {
        // The coroutine is started and control returns at once; the phase ends inside it.
        StartCoroutine(SoulTowerBridgeMain());
    }

    /// <summary>
    /// Damage is computed and scaled before any animation. The stages then run one after another.
    /// The total comes back through a callback, because a coroutine cannot return a value.
    /// </summary>
    IEnumerator SoulTowerBridgeMain()
    {
        //１フレにわけて処理する
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info object is built from the same user and target ids used for the weakness check
        // below.
        SoulTowerBridgeInfo sklInfo = new SoulTowerBridgeInfo(G_SklUseID, G_SklHitID);
        bool tmpweak = ChkHitWeak(sklInfo.rcvId, sklInfo.atkId, -1, true, false, false);
        // If attackRate were 0.5, a damage of 1000 would become 500 after the next line.
        int skldamage = GetSkillDamageWeakCheck(sklInfo.rcvId, tmpweak);

        //バッサリの半分（縮小率に合わせて）のダメージを与えてキンスロウのスキルダメージの表示とする
        skldamage = (int)NikuMath.MulIntFloat(skldamage, sklInfo.attackRate);

        //セットアップ
        SoulTowerBridgeSetup(sklInfo);
        //裸かつ直線移動で受け方
        yield return StartCoroutine(TowerBridgeNakedNearRcvChara(sklInfo));
        //棒持つキャラから見た受け芳
        yield return StartCoroutine(TowerBridgeNakedCharryRcvChara(sklInfo));
        //受ける側のオーラ＆演出インイン
        yield return StartCoroutine(SoulTowerBridgeAuraIN(sklInfo));
        //カットイン
        yield return StartCoroutine(StartToEndCutinCo());
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(SoulTowerBridgeAuraOUT(sklInfo));
        yield return this.WaitForFixedSeconds(0.2f);
        yield return StartCoroutine(TowerBridgeNakedArchedRcvChara(sklInfo));
        int alldamage = 0;
        // The lambda stores the damage total computed inside SoulTowerBridgeDamage into alldamage,
        // and spMobAnaStart then uses that value.
        yield return StartCoroutine(SoulTowerBridgeDamage(sklInfo, skldamage, tmpweak, (int _t) => { alldamage = _t; }));

        //モブ画
        yield return StartCoroutine(spMobAnaStart(alldamage));

        //退場
        yield return StartCoroutine(SoulTowerBridgeExit(sklInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// If GetSkillEffect returns null, or the instantiate fails, AuraScript stays unset, and both
    /// aura stages skip themselves.
    /// </summary>
    void SoulTowerBridgeSetup(SoulTowerBridgeInfo _sklInfo)
    {
        StartSP(SP_STARTMODE.MODE1VS1, true);
        _DispSpChrEffectJump(false, _sklInfo.atkId, _sklInfo.rcvId);
        _sklInfo.atkBall.ChgChrIdleOFF();
        _sklInfo.rcvBall.ChgChrIdleOFF();

        //オーラエフェクト
        GameObject AuraParent = GetSkillEffect();
        if (AuraParent != null)
        {
            // The instance is kept on the info object as well as in a local, so later stages can
            // reach it.
            GameObject AuraObject = _sklInfo.AuraObject = Instantiate(AuraParent, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
            if (AuraObject != null)
            {
                // The aura is placed on the attacker's layer and under the parent of the
                // attacker's head transform.
                NGUITools.SetLayer(AuraObject, _sklInfo.atkBall.gameObject.layer);
                AuraObject.transform.parent = _sklInfo.atkBall.G_BallHeadTrn.parent;
                AuraObject.transform.Identify();
                _sklInfo.AuraScript = AuraObject.GetComponent<SoulTowerBridgeEffect>();
            }
        }
    }

    /// <summary>
    /// The attacker is always restored, but the receiver gets its pattern, effects, rotation and
    /// idle back only when isChrAlive is true. The wait matches the 0.25 s zoom.
    /// </summary>
    IEnumerator SoulTowerBridgeExit(SoulTowerBridgeInfo _sklInfo)
    {
        _sklInfo.SoulTowerBridgeClean();

        _sklInfo.atkBall.ChgChrIdleON();
        _DispSpChrEffectJump(true, _sklInfo.atkId);

        //生存チェック
        if (isChrAlive(_sklInfo.rcvId))
        {
            SetCharaPat(_sklInfo.rcvId, DISPPAT.WAIT);
            _DispSpChrEffectJump(true, _sklInfo.rcvId);
            _sklInfo.rcvBall.SetOffsetRotZ(0);
            _sklInfo.rcvBall.ChgChrIdleON();
        }

        RingCamera.ZoomOUT(0.25f);
        yield return this.WaitForFixedSeconds(0.25f);
    }

    /// <summary>
    /// PlayAuraAnimeIN is started, and IsAuraAnime is polled once per fixed update until it clears.
    /// The attacker is then hidden.
    /// </summary>
    IEnumerator SoulTowerBridgeAuraIN(SoulTowerBridgeInfo _sklInfo)
    {
        if (_sklInfo.AuraScript == null)
        {
            yield break;
        }
        SoundManagerUI.Instance.PlaySE(SeId.SE_159, 1f);

        _sklInfo.AuraScript.PlayAuraAnimeIN();

        while (_sklInfo.AuraScript.IsAuraAnime)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //キャラは消しておく・・・わずかに終点で残るので
        _sklInfo.atkBall.SetCharaDispOFF();
    }

    /// <summary>
    /// The attacker hidden by AuraIN is shown again before the outgoing aura animation is polled in
    /// the same way.
    /// </summary>
    IEnumerator SoulTowerBridgeAuraOUT(SoulTowerBridgeInfo _sklInfo)
    {
        if (_sklInfo.AuraScript == null)
        {
            yield break;
        }

        //消しておいたキャラを表示に戻す
        _sklInfo.atkBall.SetCharaDispON();

        _sklInfo.AuraScript.PlayAuraAnimeOUT();
        while (_sklInfo.AuraScript.IsAuraAnime)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Over 0.4 s, the receiver moves from rcvPos to atkPos plus endPos, turns from 90 to endAng
    /// and gets a vertical offset from LerpWave between 0 and 100. The damage is then computed,
    /// shown and passed to the callback.
    /// </summary>
    IEnumerator SoulTowerBridgeDamage(SoulTowerBridgeInfo _sklInfo, int _skldamage, bool _tmpweak, System.Action<int> _callback)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _StartSkillOnomatopoeia(_sklInfo.rcvId, 100f, 120f, false);

        //演出
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.25f, false, _tmpweak, _sklInfo.rcvStatus);

        SoundManagerUI.Instance.PlaySE(SeId.SE_30, 1l);

        //ーーーーー　敵キャラ処理
        {
            G_BoundEffect.SetBoundEx(40, 0.5f, true, 15, false);

            //影は目に見えるよう、よくよく考えたらZ軸はいじってなかったような・・・
            _sklInfo.rcvBall.SetShadowON();

            //終点計算（拡縮に合わせるために横のサイズを参照する)
            Vector3 endPos = (_sklInfo.atkPos.x < 0 ? Vector3.right : Vector3.left) * _sklInfo.atkStatus.sizeH * 1.7f;

            // The end angle follows the same sign test as endPos: KMO_TURN_ROT for a negative
            // attacker X, otherwise 450.
            float endAng = _sklInfo.atkPos.x < 0 ? KMO_TURN_ROT : 450f;

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                //atkPos = 地点ではなく、キャラの現在位置を見ることで座標ズレを解消
                _sklInfo.rcvStatus.setNowPos(NikuEase.Lerp(_sklInfo.rcvPos, _sklInfo.atkPos + endPos, _t));
                //perfect回転
                _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(90.0f, endAng, _t));
                _sklInfo.rcvBall.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0, 100.0f, _t, NikuMath.EASINGWAVE.LinearWave)));
            } , 0.4f));

            // The gauge is shown again only when ChkMyClientEnemy is true for the receiver.
            if (ChkMyClientEnemy(_sklInfo.rcvId))
            {
                //敵なら
                _sklInfo.rcvLife.SetGuageDispON();
            }
        }

        // 防御力等を反映した、スキルダメージを計算する.
        int allDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _skldamage, -1, HIT_COUNT_TYPE.LAST);

        /*
            ControllerDamage.cs の124行目で status.getDmage() を使用して、表示をスキルとして判別しているようだが、
            SP_UpdateDmage(UpdateSkillDamageメソッドの呼び出しが原因) では、UpdateDmage(status)のuseSlot = falseで更新するため、
            status.getDmage() == status.getSklDmage() になってしまい、ControllerDamage.cs で通常攻撃と判定され、
            ダメージを指定の位置に表示しているにも関わらず、それを通常ダメージと判断し、
            さらに演出に合わせたダメージ表示が重なるため、ただ ControllerDamage.cs の判断を修正するだけだと、表示が不自然になるだけでないく、
            最悪二重表示ということになってしまう

            status.getDmage() = allDamage; の後に万が一通常攻撃が絡んできたことを考えて一時的に値の退避を行いますが、
            不本意な一時的な措置になってしまいます。
        */
        int backupDamageForNomalSk = _sklInfo.rcvStatus.getSklDmage();
        // The shown amount is the new total minus the receiver's stored skill damage. Example:
        // allDamage 800 with getSklDmage 300 shows 500, while the callback still receives 800.
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId,allDamage - backupDamageForNomalSk);

        _callback(allDamage);
    }

#region SP_フォークバスター

    //フォークバスターを開発班にある「カメラ」を操作してる部分を移植してみた
    public void PhaseSP_FKBuster()
    {
        // The info object is built before the coroutine starts, so it captures the user and target
        // ids current at this call.
        FKBusterInfo execInfo = new FKBusterInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        StartCoroutine(_PhaseSP_FKBuster(execInfo));
    }

    /// <summary>
    /// The weakness flag and skillDmg are stored on the info object before the first wait. The
    /// final damage call passes zeros, so it relies on state set earlier.
    /// </summary>
    IEnumerator _PhaseSP_FKBuster(FKBusterInfo execInfo)
    {
        execInfo.isWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        execInfo.skillDmg = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakPoint);

        //１フレにわけて処理する
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _FKBuster_Preparation(execInfo);

        //所定の位置までカメラ移動
        yield return StartCoroutine(_FKBuster_ReadyPosition(execInfo));

        //演出開始
        yield return this.WaitForFixedSeconds(0.4f);

        //上バンズを引き抜く
        yield return StartCoroutine(_FKBuster_PullOutTopBun(execInfo));

        yield return this.WaitForFixedSeconds(0.2f);

        //上バンズを戻す
        yield return StartCoroutine(_FKBuster_PutTopBun(execInfo));

        //叩く
        yield return StartCoroutine(_FKBuster_Press(execInfo));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(_FKBuster_LiftBurger(execInfo));

        //浮かせます
        yield return StartCoroutine(_FKBuster_Jump(execInfo));

        //背景２に変更する
        yield return StartCoroutine(_FKBuster_ChangeBG(execInfo));

        //ハンバーガーが飛び
        yield return StartCoroutine(_FKBuster_JumpInBG(execInfo));

        //開始演出をかます
        StartCoroutine(execInfo.Background.script.PlayEnterAnimation(1.5f));
        // The enter animation is 1.5 s long but only 1.0 s is awaited, so the cut-in begins while
        // the animation is still running.
        yield return this.WaitForFixedSeconds(1.0f);

        yield return StartCoroutine(StartToEndCutinCo());

        //終了演出をかます
        StartCoroutine(execInfo.Background.script.PlayExitAnimation(1.5f));
        // Likewise, only 0.5 s of the 1.5 s exit animation passes before the fall-out stage
        // begins.
        yield return this.WaitForFixedSeconds(0.5f);

        //ハンバーガーが落下し背景が戻る
        yield return StartCoroutine(_FKBuster_FallOutBG(execInfo));
        yield return StartCoroutine(_FKBuster_RevertBG(execInfo));
        yield return StartCoroutine(_FKBuster_Fall(execInfo));

        // 防御力等を反映した、スキルダメージを計算する.
        int totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId, 0, 0, HIT_COUNT_TYPE.LAST);
        //ダメージ等を発生させる。
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
        //モブ画
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        //ハンバーガーの分かれている状態に戻したり、キャラクターの位置やステータスを元に戻す
        _FKBuster_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Back fire, idle, both life gauges, damage animation and skill effects are switched off
    /// before StartSP. CommonDropOtherToFilterBack is then called with both statuses.
    /// </summary>
    void _FKBuster_Preparation(FKBusterInfo execInfo)
    {
        //フォークバスター発動前提のもとバックファイヤー関係は処理しておく
        execInfo.atkBall.BackFireOFF();
        execInfo.atkBall.ChgChrIdleOFF();

        execInfo.atkLife.SetGuageDispOFF();
        execInfo.rcvLife.SetGuageDispOFF();
        execInfo.rcvLife.HideDamageAnime();

        //スキルエフェクトを非表示
        _DispSpChrEffectJump(false, execInfo.rcvId, execInfo.atkId);

        StartSP(SP_STARTMODE.MODE1VS1, true);

        CommonDropOtherToFilterBack(execInfo, new List<ChrStatus>() { execInfo.atkStatus, execInfo.rcvStatus });

    }

    /// <summary>
    /// The bun objects are active while priorities and render queues are assigned, and inactive
    /// again afterward. The base is 500. The balls get 540 and 520, and the buns get render queues
    /// 3630 and 3610, so their offsets of 30 and 10 sit among the ball offsets of 40 and 20.
    /// </summary>
    IEnumerator _FKBuster_SetRenderQueue(FKBusterInfo execInfo)
    {
        //消してたの戻しとく
        SortFlag = false;
        execInfo.TopBun.obj.SetActive(true);
        execInfo.BottomBun.obj.SetActive(true);
        yield return YieldInstructionCache.WaitForEndOfFrame;

        //もう一段前に出しておく
        int highPriorityDepth = 500;

        execInfo.atkBall.SetPriority(highPriorityDepth + 40);
        execInfo.rcvBall.SetPriority(highPriorityDepth + 20);

        execInfo.TopBun.script.RenderQueue = (3100 + highPriorityDepth + 30);
        execInfo.BottomBun.script.RenderQueue = (3100 + highPriorityDepth + 10);

        execInfo.TopBun.obj.SetActive(false);
        execInfo.BottomBun.obj.SetActive(false);
    }
    #endregion
}
