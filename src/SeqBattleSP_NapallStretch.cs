/*
 * Plays one grab-and-spin special skill as a coroutine, from the approach to the end of the turn.
 * It reads the damage inputs first, then moves the attacker diagonally beside the target and plays
 * a squash bounce on both. It lifts them together, spins them upward, waits for the cut-in and
 * brings both back down to the target's spot. Then it applies hit effects and damage and restores
 * idle states. It works on the balls and statuses picked by G_SklHitID and G_Ring.G_PhaseID.
 * SortFlag stays false from the approach until the final cleanup.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public partial class SeqBattle : UIBase
{



    //No.12.フェイスハガー
	private IEnumerator _PhaseSP_NAPALSTRETCH()
	{
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject tmpgo = null;
        // The weak-hit result is computed once so the damage figure here and the hit effect at the
        // end agree.
        bool isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID);
        int allDmg = 0;
        int sklDmg = GetSkillDamageWeakCheck(G_SklHitID, isWeakHit);

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1);
        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.25f);
        // Hides effects of every character except the two listed; the matching call with true near
        // the end shows them again.
        AnotherEffectsDispOnOff(false, new List<int>() { G_Ring.G_PhaseID, G_SklHitID });

        // The attacker's ball and status are taken from G_Ring.G_PhaseID, while the weak check and
        // damage calls use G_SklUseID.
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_Ring.G_PhaseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_Ring.G_PhaseID];

        //ここで位置を計算しておく
        Vector3 enpos = EnSts.nowpos;
        Vector3 mypos = MySts.nowpos;
        // Target position shifted 40 left and 20 up; for a target at (100, 0) the attacker heads
        // for (60, 20).
        Vector3 diagonal = enpos + new Vector3(-40.0f, 20.0f, 0);
        // Keeps the attacker 3 left of and 40 above the target whenever the two move together.
        Vector3 grabOffset = new Vector3(-3.0f, 40.0f, 0);

        //待機キャンセル
        MyBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.15f);

        EnBall.ChgChrIdleOFF();

        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f);
        float moveTimer = 0.0f;

        //ここで①敵へ向かってかっこよくアニメしつつ移動
        while (moveTimer < 1) {
            // At a rate of 4.5 per second the approach takes about 0.22 s; the clamp makes the
            // last Lerp land exactly on the diagonal point.
            moveTimer += Time.deltaTime * 4.5f;
            if (moveTimer > 1) {
                moveTimer = 1;
            }

            SortFlag = false;
            // Re-evaluated every step because the attacker's y changes: the character lower on
            // screen gets priority 856 and the higher one gets 852.
            if (MySts.nowpos.y >= EnSts.nowpos.y)
            {
                MyBall.SetPriority(852);
                EnBall.SetPriority(856);
            }
            else {
                MyBall.SetPriority(856);
                EnBall.SetPriority(852);
            }

            MySts.setNowPos(Vector3.Lerp(mypos, diagonal, moveTimer));
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The post-approach positions are kept for the end: the attacker jumps back to the first,
        // and both are pulled down to the second.
        Vector3 myThrowStartPos = MySts.nowpos;
        Vector3 enThrowStartPos = EnSts.nowpos;

        yield return this.WaitForFixedSeconds(0.5f);

        // The fade lambdas capture these locals, so they must be refreshed before the coroutines
        // start.
        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;
        Coroutine[] retwk = new Coroutine[4];

        //こっから外野で背景にも処理してもらって上空でぶつかるまで
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), mypos.z));
        }, 0.1f));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(1.0f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(0.0f, 17.0f, _t, NORVIRIX.Easing.QuadOut), enpos.z));
        }, 0.1f));

        for (int ii = 0; ii < 4; ii++)
        {
            yield return retwk[ii];
        }

        // Reverses the squash; QuadIn on the position makes the rise start slowly.
        retwk[0] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MyBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));

        retwk[1] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), mypos.z));
        }, 0.1f));

        retwk[2] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnBall.SetBodyScale(new Vector2(1.0f, NORVIRIX.Fade.Lerp(0.75f, 1.0f, _t, NORVIRIX.Easing.QuadOut)));
        }, 0.1f));

        retwk[3] = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            EnSts.setNowPos(new Vector3(enpos.x, enpos.y - NORVIRIX.Fade.Lerp(17.0f, 0.0f, _t, NORVIRIX.Easing.QuadIn), enpos.z));
        }, 0.1f));

        for (int ii = 0; ii < 4; ii++) {
            yield return retwk[ii];
        }

        /*ショットグラブ*/
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1.0f);
        // A rate of 45 per second finishes the launch in roughly 0.022 s, so it completes within
        // very few fixed steps.
        float animSpeed = 45; //ショットで移動するには速い

        //暗黙的GC回避 一種の手法
        Vector3 myStartPos = mypos;
        Vector3 enStartPos = enpos;
        // Both rise to 50 above the target, with the attacker also offset by grabOffset.
        Vector3 myAirPos = enpos + new Vector3(0, 50, 0) + grabOffset;
        Vector3 enAirPos = enpos + new Vector3(0, 50, 0);

        moveTimer = 0.0f;
        while (moveTimer < 1)
        {
            moveTimer += Time.deltaTime * animSpeed;
            if (moveTimer > 1) {
                moveTimer = 1;
            }
            Debug.Log(animSpeed);
            MySts.setNowPos(Vector3.Lerp(myStartPos, myAirPos, moveTimer), false);
            EnSts.setNowPos(Vector3.Lerp(enStartPos, enAirPos, moveTimer), false);

            //なんかミッキーマウスみたいだけどヨシとする
            Vector3 startAngle = Vector3.zero;
            Vector3 endAngle = new Vector3(0.0f, 0.0f, -30.0f);
            float currentAngle = Vector3.Lerp(startAngle, endAngle, moveTimer).z;

            MyBall.SetOffsetRotZ((float)currentAngle);

            Vector3 endAngle2 = new Vector3(0.0f, 0.0f, -110.0f);
            float currentAngle2 = Vector3.Lerp(startAngle, endAngle2, moveTimer).z;
            EnBall.SetOffsetRotZ((float)currentAngle2);

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //ここから空中でぐるんぐるんアニメとノックバック
        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;

        Transform tfmyrot = MyBall.transform.FindChild("Layer1/Layer23").transform;
        Transform tfenrot = EnBall.transform.FindChild("Layer1/Layer23").transform;

        Transform tfmyboth = MyBall.transform.FindChild("Layer1/Layer23/ChrBase").transform;
        Transform tfmybodyboth = tfmyboth.FindChild("HeadAnim").transform;
        Transform tfmybodyboth2 = tfmyboth.FindChild("BodyAnim").transform;

        //キャラの位置補正
        Vector3 offset = new Vector3(-40.0f, 35.0f, 0) * -1.5f;
        tfmyboth.localPosition += offset;
        tfmybodyboth.localPosition += -offset;
        tfmybodyboth2.localPosition += -offset;

        myStartPos = mypos;
        enStartPos = enpos;
        myAirPos = mypos + new Vector3(0, 950, 0);
        enAirPos = enpos + new Vector3(0, 950, 0);
        moveTimer = 0.0f;
        // 45 / 10 gives 4.5 per second for the rise.
        animSpeed /= 10;
        while (moveTimer < 1)
        {
            moveTimer += Time.deltaTime * animSpeed;
            if (moveTimer > 1)
            {
                moveTimer = 1;
            }

            //早送り
            if (animSpeed > 1) {
                animSpeed -= Time.deltaTime * 4;
            }

            MySts.setNowPos(Vector3.Lerp(myStartPos, myAirPos, moveTimer), false);
            EnSts.setNowPos(Vector3.Lerp(enStartPos, enAirPos, moveTimer), false);

            //回れ～回れ～(今はまたしても良くわからん)
            //既に前の理由で-30になってる↑
            tfmyboth.transform.eulerAngles = new Vector3(0, 0, -30) + new Vector3(0, 0, moveTimer * -1080);
            tfenrot.transform.eulerAngles = new Vector3(0, 0, -110) + new Vector3(0, 0, moveTimer * -1080);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //キャラの位置補正
        tfmyboth.localPosition += -offset;
        tfmybodyboth.localPosition += offset;
        tfmybodyboth2.localPosition += offset;

        //角度を勝手に再設定しておこう
        tfmyrot.transform.localEulerAngles = new Vector3(0, 0, -30.0f);
        tfenrot.transform.localEulerAngles = new Vector3(0, 0, -110.0f);

        //カットイン終了まで待機
        while (!_StartCutin())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //キズナドロップエフェクトを作成
        tmpgo = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y - 60.0f, G_ChrBall[G_SklHitID].BallWidget, ParticleEffect.EFCNO.CNT);
        tmpgo.AddComponent<UIPanel>();
        tmpgo.GetComponent<UIPanel>().depth = KIZUNA_DROPITEM_ROTVAL;
        tmpgo.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        tmpgo.transform.parent = MyBall.transform;

        moveTimer = 0.0f;
        enpos = EnSts.nowpos;
        // Snaps the attacker to the grab offset above the target before the descent.
        MySts.setNowPos(enpos + grabOffset);
        mypos = MySts.nowpos;

        myStartPos = mypos;
        enStartPos = enpos;

        //はやくしろ！
        //暗黙的GC回避 一種の手法
        while (moveTimer < 1)
        {
            // Rate 5 per second gives a 0.2 s descent back to the target's post-approach spot.
            moveTimer += Time.deltaTime * 5.0f;
            if (moveTimer > 1) {
                moveTimer = 1;
            }
            MySts.setNowPos(Vector3.Lerp(myStartPos, enThrowStartPos + grabOffset, moveTimer));
            EnSts.setNowPos(Vector3.Lerp(enStartPos, enThrowStartPos, moveTimer));
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        //ここまで待たないとWorkMax値 0扱いされちゃう

        //登場演出終了 空中で首を捕まえるハサミ君
        //後始末して継続

        //実際にハサミでつかんだ瞬間
        if (tmpgo != null)
        {
            // Destroyed with a tiny delay and nulled, so the later null checks skip it.
            Destroy(tmpgo, 0.0051f);
            tmpgo = null;
        }

        {
            //振動調整
            G_BoundEffect.SetBoundEx(40.0f, 0.5f, false, 15);

            GimicManager.Instance.SetGimicPrefab(G_Ring.ChrList[G_SklHitID].nowpos.x, G_Ring.ChrList[G_SklHitID].nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5.0f, 1.0f, 1.0f);
        }

        HitStop.Instance.SetHitStop(G_SklUseID, NIKU_ENUMS.HITTYPE.SKILL, true);

        if (ChkMyClientEnemy(G_Ring.G_PhaseID))
        {
            G_ChrLife[G_Ring.G_PhaseID].SetGuageDispON();
        }

        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }
        _StartSkillOnomatopoeia(G_SklHitID, 30.0f, 50.0f, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1.0f);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);
        _SetSkillHitEffect(G_Ring.G_PhaseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, isWeakHit, G_Ring.ChrList[G_Ring.G_PhaseID]);

        // The displayed number subtracts the stored skill damage: with allDmg 500 and getSklDmage
        // 120 the popup shows 380.
        allDmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, sklDmg);
        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        SetHitDmagePos(G_SklHitID, G_SklUseID, allDmg - _bkupDamage);

        //ヒットストップの間
        G_Ring.ChrList.ForEach((ChrStatus aChrStatus) => {
            aChrStatus.setMoveSpd(0);
        });

        yield return StartCoroutine(spMobAnaStart(allDmg));

        // The target is returned to its idle pose only if it is alive, not dead and has not left.
        if (G_Ring.ChrList[G_SklHitID].chkAliveChara() != false && G_Ring.ChrList[G_SklHitID].chkDeadChara() != true && G_Ring.ChrList[G_SklHitID].chkLeaveChara() != true)
        {
            EnBall.SetOffsetRotZ(0);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }

        AnotherEffectsDispOnOff(true, new List<int>() { G_Ring.G_PhaseID, G_SklHitID });

        mypos = MySts.nowpos;
        // The attacker jumps from where it stands back to its post-approach position.
        MyBall.SetCommonJumpTurn(mypos, myThrowStartPos, 100.0f, 2.5f, 180.0f, 0.0f, 1);
        MyBall.ChgChrIdleON();

        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        if (tmpgo != null)
        {
            Destroy(tmpgo);
            tmpgo = null;
        }

        // Sorting is re-enabled, the camera zooms out and the turn ends only after the attacker's
        // ball reports ready.
        SortFlag = true;
        RingCamera.ZoomOUT(0.25f);
        yield return StartCoroutine(MyBall.WaitForConfReady());
        this.SetPhaseSts(PHASE_STS.TURNEND);
    }
}
