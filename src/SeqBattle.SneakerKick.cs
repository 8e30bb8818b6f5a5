/*
 * Plays a one-on-one special skill as a coroutine. The phase's acting character knocks the target
 * up off screen, and the target drops back onto a fixed stage spot with a ground shake and a
 * crack; damage is then applied, shown and sent before the turn ends. Each motion step is a
 * FloatFade coroutine that drives offsets, rotation and body scale. The steps are awaited in
 * order, and two mirrored branches choose signs by whether the target stands to the user's right.
 * Displays and idle animation switched off at the start are switched back on near the end, and the
 * phase moves to TURNEND last.
 */
using UnityEngine;
using NORVIRIX;

public partial class SeqBattle : UIBase {

    // スニーカーキック
    public System.Collections.IEnumerator _PhaseSP_SneakerKick()
    {
        // fixedてないと止まっている間に登場してしまう
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The user is taken from the current phase, but G_SklHitID is not set here, so it must
        // already hold the target before this coroutine starts. All six lookups below index by
        // these two ids.
        G_SklUseID = G_Ring.G_PhaseID;     //  スキル使うやつ
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrLife MyLife = G_ChrLife[G_SklUseID];
        ChrLife EnLife = G_ChrLife[G_SklHitID];

        // Both positions are read once here. enpos picks the mirrored branch below and is later
        // replaced with the landing spot that all the impact steps use.
        Vector3 mypos = MySts.nowpos;
        Vector3 enpos = EnSts.nowpos;

        int ii;
        UnityEngine.GameObject tmpgo;
        UnityEngine.Coroutine cr;
        int skldmg;
        bool _BossLastF = false;
        int _EnHp = 0;
        int _bkupDamage = 0;
        bool tmpweak = false;

        // Idle is turned off for both characters before their offsets are animated, and it is only
        // turned back on near the end.
        MyBall.ChgChrIdleOFF();
		EnBall.ChgChrIdleOFF();

		SetSpKkdIconOFF( G_SklHitID );				        // 秘技アイコン停止
		StartSP( NIKU_ENUMS.SP_STARTMODE.MODE1VS1 , true );		// ON

        RingCamera.ZoomInFree(enpos.x, enpos.y , 0.25f);

        // カットイン終わるまで待つ
        if (_GetCutTiming() == NIKU_ENUMS.SKLCUTTM.AFT) {
            // Only when the cut timing is AFT does the motion wait. _StartCutin is retried every
            // fixed step until it returns true, and then _WaitCutinEnd is polled until it does
            // too.
            while (_StartCutin(0, true) != true)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            while (_WaitCutinEnd() != true)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // 特殊効果がないとスキルダメージ開放
        tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true);
        // Damage is fixed once here from the weakness check. tmpweak is reused later for the hit
        // effect, and skldmg is what ACTUAL_SP_UpdateDmage receives.
        skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);



        // エネミーの後ろから来ます
        if (enpos.x > mypos.x) {
            // 敵を空へ飛ばす
            {
                // Target to the right: as a wind-up the user leans to -15 degrees, squashes to 0.8
                // height and shifts up by KUMO_ROT_MOVERT2Z over 0.15 s, then holds for 0.1 s.
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        MyBall.SetOffsetRotZ(Fade.Lerp(0f, -15f, _t, Easing.QuadOut));
                        MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.8f, _t, Easing.QuadOut)));
                        MyBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(0f, KUMO_ROT_MOVERT2Z, _t, Easing.QuadOut)));
                    }, 0.15f));
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

                // １回目ジャンプ
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        // Each lerp starts where the previous fade ended: the user's rotation runs
                        // -15 to 50 here, then 50 to 60. Changing one end value means changing the
                        // next start as well, or the pose jumps.
                        MyBall.SetOffsetRotZ(Fade.Lerp(-15f, 50f, _t, Easing.QuadOut));
                        MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.8f, 1f, _t, Easing.QuadOut)));
                        MyBall.SetOffsetPos(Fade.Lerp(new Vector2(0f, KUMO_ROT_MOVERT2Z), new Vector2(15f, 20f), _t, Easing.QuadOut));
                        EnBall.SetOffsetRotZ(Fade.Lerp(0f, -PB_1ST_JUMP_HEIGHT, _t, Easing.QuadOut));
                        EnBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(0f, 30f, _t, Easing.QuadOut)));
                    }, 0.08f));
                // The sound and the hit effect at the target fire right after the 0.08 s kick, not
                // during it.
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, EnSts.nowpos.x, EnSts.nowpos.y,
                                                            0.25f, 0, 0, MIXER_SCA_UP_MOVE, MIXER_SCA_UP_MOVE);

                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        MyBall.SetOffsetRotZ(Fade.Lerp(50f, 60f, _t, Easing.QuadOut));
                        MyBall.SetOffsetPos(Fade.Lerp(new Vector2(15f, 20f), new Vector2(20f, SD_HIT_PHOTOSIZE), _t, Easing.QuadOut));
                        EnBall.SetOffsetRotZ(Fade.Lerp(-PB_1ST_JUMP_HEIGHT, -15f, _t, Easing.QuadOut));
                        EnBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(30f, 50f, _t, Easing.QuadOut)));
                    }, 0.5f));
            }
        }
        else {
            // 敵（正面側）を空へ飛ばす
            {
                // This mirrors the branch above with every horizontal sign flipped: rotations 15,
                // -50 and -60, x offsets -15 and -20, and the target's tilt turned positive.
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        MyBall.SetOffsetRotZ(Fade.Lerp(0f, 15f, _t, Easing.QuadOut));
                        MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.8f, _t, Easing.QuadOut)));
                        MyBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(0f, KUMO_ROT_MOVERT2Z, _t, Easing.QuadOut)));
                    }, 0.15f));
				yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.1f);

                // １回目ジャンプ
                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        MyBall.SetOffsetRotZ(Fade.Lerp(15f, -50f, _t, Easing.QuadOut));
                        MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.8f, 1f, _t, Easing.QuadOut)));
                        MyBall.SetOffsetPos(Fade.Lerp(new Vector2(0f, KUMO_ROT_MOVERT2Z), new Vector2(-15f, 20f), _t, Easing.QuadOut));
                        EnBall.SetOffsetRotZ(Fade.Lerp(0f, PB_1ST_JUMP_HEIGHT, _t, Easing.QuadOut));
                        EnBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(0f, 30f, _t, Easing.QuadOut)));
                    }, 0.08f));
                Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20, 1f);

                HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.HITEFFECT_SP, EnSts.nowpos.x, EnSts.nowpos.y,
                                                            0.25f, 0, 0, MIXER_SCA_UP_MOVE, MIXER_SCA_UP_MOVE);

                yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        MyBall.SetOffsetRotZ(Fade.Lerp(-50f, -60f, _t, Easing.QuadOut));
                        MyBall.SetOffsetPos(Fade.Lerp(new Vector2(-15f, 20f), new Vector2(-20f, SD_HIT_PHOTOSIZE), _t, Easing.QuadOut));
                        EnBall.SetOffsetRotZ(Fade.Lerp(PB_1ST_JUMP_HEIGHT, 15f, _t, Easing.QuadOut));
                        EnBall.SetOffsetPos(new Vector2(0f, Fade.Lerp(30f, 50f, _t, Easing.QuadOut)));
                    }, 0.5f));
            }
        }

        // The target's offset moves from 0 to 1000 at speed 4. Its gauge is hidden only when
        // ChkMyClientEnemy is true for it, and the same check shows it again later.
        Vector2 _stpos = new Vector2(0f, 0f);
        Vector2 _edpos = new Vector2(0f, 1000f);
        EnBall.ChgChrIdleOFF();
		EnBall.SetOffsetMove(_stpos, _edpos , 4f);
		if( ChkMyClientEnemy( G_SklHitID ) ){
			EnLife.SetGuageDispOFF();
		}

        // ４倍速で進むのでシャドウも小さ目に
        StartCoroutine(EnBall.ShadowScaleOut(0.5f, 0, 0, 0f));
        EnBall.SetStatusEffectBaseDisp(false);
        EnBall.SetBatStatusEffectBaseDisp(false);
        EnBall.SetStatusIconEffectBaseDisp(false);

        if (enpos.x > mypos.x) {
            // The target's spin to -180 (or 180 in the other branch) is started without waiting,
            // so it runs alongside the user's landing. It is kept in cr so it can be awaited after
            // the landing squash.
            cr = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(-PB_1ST_JUMP_HEIGHT, -180f, _t, Easing.Linear));
                }, 0.1f));

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(60f, 70f, _t, Easing.QuadOut));
                    MyBall.SetOffsetPos(Fade.Lerp(new Vector2(20, SD_HIT_PHOTOSIZE), new Vector2(SD_HIT_PHOTOSIZE, SD_ROT_ATACKJUMP4), _t, Easing.QuadOut));
                }, 0.1f));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(70f, 0f, _t, Easing.QuadOut));
                    MyBall.SetOffsetPos(Fade.Lerp(new Vector2(SD_HIT_PHOTOSIZE, SD_ROT_ATACKJUMP4), Vector2.zero, _t, Easing.QuadOut));
                }, 0.1f));
        }
        else {
            cr = StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    EnBall.SetOffsetRotZ(Fade.Lerp(PB_1ST_JUMP_HEIGHT, 180f, _t, Easing.Linear));
                }, 0.1f));

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    // In this branch the landing passes through JRS_ATKSTAND1_X instead of a
                    // mirrored 70 degrees.
                    MyBall.SetOffsetRotZ(Fade.Lerp(-60f, JRS_ATKSTAND1_X, _t, Easing.QuadOut));
                    MyBall.SetOffsetPos(Fade.Lerp(new Vector2(-20, SD_HIT_PHOTOSIZE), new Vector2(-25f, SD_ROT_ATACKJUMP4), _t, Easing.QuadOut));
                }, 0.1f));
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    MyBall.SetOffsetRotZ(Fade.Lerp(JRS_ATKSTAND1_X, 0f, _t, Easing.QuadOut));
                    MyBall.SetOffsetPos(Fade.Lerp(new Vector2(-25f, SD_ROT_ATACKJUMP4), Vector2.zero, _t, Easing.QuadOut));
                }, 0.1f));
        }

        // Landing squash: the body snaps to 0.75 height with a -5 offset, then eases back to 1 and
        // 0 over 0.125 s.
        MyBall.SetBodyScale(new Vector2(1f, 0.75f));
        MyBall.SetBodyOffset(new Vector2(0, -5f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
            {
                MyBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
                MyBall.SetBodyOffset(new Vector2(0f, Fade.Lerp(-5f, 0f, _t, Easing.QuadOut)));
            }, 0.125f));

        // Yielding the stored Coroutine waits for the spin if it is still running.
        yield return cr;

        // This polls every fixed step until the target reports CONF_READY after the upward
        // SetOffsetMove.
        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // ここでX移動したことにする
        enpos = new Vector3(NikuMath.StageBlocktoPos(10, 10).x , NikuMath.StageBlocktoPos(10, 10).y , enpos.x);
        EnSts.setNowPos(enpos);
        EnBall.SetBodyOffset(Vector2.zero);

        RingCamera.ZoomOUT(0.25f);

        // The camera zooms out and the target stays off screen for 1 s before it drops.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 1f );


        // 元いた場所へ戻ってくる
        _stpos = new Vector2(0f, 1000f);
        _edpos = new Vector2(0f, 0f);
        // The target starts the fall at 180 degrees and moves from offset 1000 back to 0 at speed
        // 4, while its shadow grows back over 0.1 s. The next poll waits for this move to finish.
        EnBall.SetOffsetRotZ(180f, true);
        EnBall.SetOffsetMove(_stpos, _edpos , 4f);
        StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0, 0, 0f));

        while (EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 地面が揺れてヒビが入る
        G_BoundEffect.SetBoundEx(40, 0.5f);
        tmpgo = ParticleEffect.Instance.SetEffect(EnSts.nowpos.x, EnSts.nowpos.y, EnBall.BallWidget, ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation = Quaternion.Euler(0f, 0f, (float)MySts.getSklDir() - 90f);
        GimicManager.Instance.SetGimicPrefab(EnSts.nowpos.x, EnSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1f, 1f);

		// One hit stop is set here for the user's skill hit.
		HitStop.Instance.SetHitStop( G_SklUseID , NIKU_ENUMS.HITTYPE.SKILL, true ); // 最後にまとめて止める

		// Each gauge is shown only when ChkMyClientEnemy is true for that character.
		if( ChkMyClientEnemy( G_SklUseID ) ){
			MyLife.SetGuageDispON();
		}
		if( ChkMyClientEnemy( G_SklHitID ) ){
			EnLife.SetGuageDispON();
		}

        MyBall.ChgChrIdleON();
        MyBall.SetStatusEffectBaseDisp(true);
        MyBall.SetBatStatusEffectBaseDisp(true);
        MyBall.SetStatusIconEffectBaseDisp(true);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

		// The target squashes to 0.75 height and sinks 13 units below enpos, set through setNowPos
		// rather than an offset.
		yield return StartCoroutine( NORVIRIX.Fade.FloatFade( (_t) =>{
            	EnBall.SetBodyScale(new Vector2(1f, Fade.Lerp(1f, 0.75f, _t, Easing.QuadOut)));
            	EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(0f, 13f, _t, Easing.QuadOut), enpos.z));
        }, 0.1f));

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, (Vector2)G_Ring.ChrList [G_SklHitID].nowpos,0.25f,false,tmpweak,G_Ring.ChrList[G_Ring.G_PhaseID]);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.1f );


        // HP is read before ACTUAL_SP_UpdateDmage is called. The boss flag is set only when the
        // target passes ChkCharaCom, isLBoss is true and the damage reaches that HP: for example,
        // HP 300 with damage 300 sets it.
        int _SendDmage = 0;
        _EnHp = EnSts.getHitpoint();
        _SendDmage = ( int )ACTUAL_SP_UpdateDmage( G_SklHitID , G_SklUseID , skldmg , -1 , NIKU_ENUMS.HIT_COUNT_TYPE.LAST  );

        _BossLastF = false;
        if( ChkCharaCom( G_SklHitID ) && _SendDmage >= _EnHp && EnSts.isLBoss == true ){
            _BossLastF = true;
        }

        // ダメージ表示する
        _bkupDamage = G_Ring.ChrList [G_SklHitID].getSklDmage();
        SetHitDmagePos( G_SklHitID , G_SklUseID , _SendDmage - _bkupDamage , false, false, true );

        yield return MonoBehaviourExtensions.WaitForFixedSeconds( this, 0.2f );


        // Only when the boss flag is not set does the target spring back from the squash, easing
        // its height to 1 and its position back to enpos.
        if (_BossLastF != true) {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                {
                    EnBall.SetBodyScale(new Vector2(1f, Fade.Lerp(0.75f, 1f, _t, Easing.QuadOut)));
                    EnSts.setNowPos(new Vector3(enpos.x, enpos.y - Fade.Lerp(13f, 0f, _t, Easing.QuadIn), enpos.z));
                }, 0.1f));
        }


        // ダメージ判定で誰かが死ぬと、動けなくなるので、移動スピードあげとく
        for (ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0);
        }

			// ダメージ値を相手に送信
			yield return StartCoroutine( spMobAnaStart( _SendDmage ) );

        // Pose, pattern and idle are restored only for a target that is alive, not dead and not
        // leaving. The status displays below are restored in every case.
        if( EnSts.chkAliveChara() == true && EnSts.chkDeadChara() != true && EnSts.chkLeaveChara() != true )
		{
            // もとに戻す
            EnBall.SetOffsetRotZ(0f);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            MyBall.ChgChrIdleON();
            EnBall.ChgChrIdleON();
        }
        MyBall.SetStatusEffectBaseDisp(true);
        EnBall.SetStatusEffectBaseDisp(true);
        MyBall.SetBatStatusEffectBaseDisp(true);
        EnBall.SetBatStatusEffectBaseDisp(true);
        MyBall.SetStatusIconEffectBaseDisp(true);
        EnBall.SetStatusIconEffectBaseDisp(true);

        // 揺れを無しに
        if (tmpgo != null) {
            // The impact particle is destroyed here, once the damage has been sent.
            Destroy(tmpgo) ; tmpgo = null ;
        }

        // 秘技アイコン開始
        SeqBattle.Instance.SetSpKkdIconON(G_SklHitID);

        // The phase is set to TURNEND as the final step, after every awaited step above has
        // finished.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    // 1vs1のスキル　クモの巣
    public void PhaseSP_Spidernet()
    {
        // Starts the spider-net skill coroutine without waiting for it.
        StartCoroutine(_PhaseSP_Spidernet());
    }
}
