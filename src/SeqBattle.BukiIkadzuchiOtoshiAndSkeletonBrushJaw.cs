/*
 * Plays two special-move sequences as coroutines, each run one step at a time with `yield return
 * StartCoroutine`, so every step finishes before the next begins. The thunder-drop weapon sequence
 * reads attacker and target status, does a weak-point check, and fills a BukiIkadzuchiOtoshiInfo.
 * It then runs approach, draw-priority, twist, move, jump, cut-in, drop, crush and cleanup steps
 * in that order. The skeleton-jaw sequence builds a SkeletonBrushJawInfo that every step shares.
 * Preparation creates the skeleton and body objects that ShowEffect, Catch, Slam and Smash move
 * around, and Cleanup destroys them. Both sequences set the phase to TURNEND only after all their
 * awaited steps have finished.
 */
using UnityEngine;
using System.Collections;

public partial class SeqBattle : UIBase
{
    #region Special

    #region 武器「雷落とし」をスペシャルで出す処理

    /// <summary>
    /// Only starts the coroutine and returns at once; the animation itself runs over later frames.
    /// </summary>
    public void PhaseSP_BukiIkazuchiOtoshi()
    {
        StartCoroutine(_PhaseSP_BukiIkadzuchiOtoshi());
    }

    /// <summary>
    /// ひたすら下に落とす、の武器演出。
    /// </summary>
    /// <returns></returns>
    IEnumerator _PhaseSP_BukiIkadzuchiOtoshi()
    {
        // Waits one fixed-update step before it reads the skill user and hit IDs and starts any
        // effects.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // EnSts is the character hit by the skill and MySts is the one using it; both are handed
        // to the jump, drop, crush and cleanup steps.
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];

        // The weak-point result is stored in param and passed to the crush step, so the damage
        // lookup and the hit presentation see the same flag.
        bool isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);

        var param = new BukiIkadzuchiOtoshiInfo();
        param.Initialize(G_SklUseID, G_SklHitID);
        param.HitWeakFlag = isHitWeakPoint;
        int skldamage = GetSkillDamageWeakCheck(param.rcvId, isHitWeakPoint);

        // The special is started in 1-vs-1 mode before any effect is switched off, so the
        // following display changes apply inside the special.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // 放射ビーム首
        _DispSpChrEffectDefault(false);

        _DispSpChrEffectDefaultChrId(false, new int[] { param.rcvId }); // 自分以外は出でくるキャラの詠唱の気をOFF
        // Both characters stop their idle motion here, but only the attacker's is switched back on
        // later; the target's stays off through the rest of this sequence.
        param.atkBall.ChgChrIdleOFF();
        param.rcvBall.ChgChrIdleOFF();

        // 標的の近くに移動
        yield return StartCoroutine(BukiIkadzuchiOtoshiNearRcvChara(param));

        // 画面前に出す
        yield return StartCoroutine(_BukiIkadzuchiOtoshi_ChangePriority(false, param));

        // クルクル
        yield return StartCoroutine(BukiIkadzuchiOtoshiTwist(param));
        // 移動
        yield return StartCoroutine(BukiIkadzuchiOtoshiMovePointThrow(param));

        // ジャンプ
        yield return StartCoroutine(_BukiIkadzuchiOtoshi_Jump(MySts, EnSts));

        // カットイン
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        // 戻す
        param.rcvBall.SetHeadOnlyAngle(0.0f);
        // Head and body angles are reset to zero after the cut-in and before the dive, so the drop
        // starts from an unrotated pose.
        param.rcvBall.SetBodyOnlyAngle(0.0f);

        // 急降下
        yield return StartCoroutine(_BukiIkadzuchiOtoshi_Drop(MySts, EnSts));

        // 標的にたたきつけ
        yield return StartCoroutine(_BukiIkadzuchiOtoshi_Crush(MySts, EnSts, isHitWeakPoint));

        // The synchronous cleanup runs first, then the attacker-side cleanup coroutine is awaited
        // before idle motion is restored.
        _BukiIkadzuchiOtoshi_Cleanup(MySts, EnSts);

        yield return StartCoroutine(_BukiIkadzuchiOtoshi_MyChr_Cleanup(MySts, EnSts));

        param.atkBall.ChgChrIdleON();

        // 顔を反転
        BukiIkadzuchiOtoshiReversRcvChr(param);

        // 放射ビーム首
        _DispSpChrEffectDefault(true);

        // Zooms out over 0.25 seconds, the same value the skeleton-jaw cleanup uses.
        RingCamera.ZoomOUT(0.25f);

        // Set last, after every awaited step, so the turn ends only when the whole animation has
        // played.
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion

    #region スケルトンブラシジョー

    /// <summary>
    /// スケルトンブラシジョーのスペシャル演出.
    /// </summary>
    IEnumerator _PhaseSP_SkeletonBrushJaw()
    {
        // This one object is passed to every step below: the IDs, statuses and balls set by
        // Initialize, the weak flag, the damage, and the objects Preparation creates.
        var execInfo = new SkeletonBrushJawInfo();
        execInfo.Initialize(G_SklUseID, G_SklHitID);
        // Uses the same weak-point check arguments as the thunder-drop sequence; skillDamage is
        // computed once and reused for each hit, with count 4, 3, 3 and 6 passed in turn.
        execInfo.isWeakHit = ChkHitWeak(G_SklHitID, G_SklUseID, -1, true, false, false);
        execInfo.skillDamage = GetSkillDamageWeakCheck(G_SklHitID, execInfo.isWeakHit);

        // Runs synchronously before any waiting, so skeletonObject, skeletonJaw and bodyObject
        // exist before ReadyPosition first shows them.
        _SkeletonBrushJaw_Preparation(execInfo);

        // 掴む位置へ
        yield return StartCoroutine(_SkeletonBrushJaw_ReadyPosition(execInfo));

        // カットイン
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        // カウガール調の構え
        yield return StartCoroutine(_SkeletonBrushJaw_Throw(execInfo));

        // 表示
        yield return StartCoroutine(_SkeletonBrushJaw_ShowEffect(execInfo, false));

        // 掴みガードっ!
        yield return StartCoroutine(_SkeletonBrushJaw_Catch(execInfo));

        // 標的を落とす
        yield return StartCoroutine(_SkeletonBrushJaw_Slam(execInfo));

        // A 0.2-second pause separates the second slam impact from the smash swing.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        // 叩き落として砂煙
        yield return StartCoroutine(_SkeletonBrushJaw_Smash(execInfo));

        // ダメージ適用
        var totalDamage = (int)ACTUAL_SP_UpdateDmage(
            execInfo.rcvId,
            execInfo.atkId,
            0,
            0,
            NIKU_ENUMS.HIT_COUNT_TYPE.LAST);           // FIN
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, false, true);
        // The total returned by the final damage update is handed to spMobAnaStart, and that
        // coroutine is awaited before cleanup runs.
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // Cleanup comes before TURNEND so the camera, sorting and gauges are restored when the
        // turn ends.
        _SkeletonBrushJaw_Cleanup(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 開始前の準備.
    /// </summary>
    void _SkeletonBrushJaw_Preparation(SkeletonBrushJawInfo execInfo)
    {
        // ビーム首の後光消去
        execInfo.atkBall.BackFireOFF();

        // スペシャルスタート
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);

        // 放射ビーム祈の詠唱光壊す
        _DispSpChrEffectDefault(false);

        // 操作対象以外の詠唱の気を消す
        _DispSpChrEffectJump(false, new int[] { execInfo.rcvId });

        // HPゲージとかFEVERゲージとか隠す
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // 変数生成
        var prefab = GetSkillEffect();
        // If the skill effect prefab is missing, nothing is created, and the body object is not
        // created either.
        if (prefab == null) { return; }
        // Created at the origin facing forward, then parented under the attacker's character base
        // so later localPosition values are relative to the attacker.
        execInfo.skeletonObject = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (execInfo.skeletonObject == null) { return; }
        // Takes the attacker's layer so the skeleton is drawn together with the attacker's
        // sprites.
        NGUITools.SetLayer(execInfo.skeletonObject, execInfo.atkBall.gameObject.layer);
        execInfo.skeletonObject.transform.parent = execInfo.atkBall.G_TransChrBase;
        execInfo.skeletonObject.transform.Identify();
        // Kept inactive until ShowEffect turns it on.
        execInfo.skeletonObject.SetActive(false);
        // NGUITools.AddMissingComponent returns the SkeletonJaw already on the object or adds a
        // new one; every jaw-angle call below goes through this reference.
        execInfo.skeletonJaw = NGUITools.AddMissingComponent<SkeletonJaw>(execInfo.skeletonObject);

        // The body prefab is found by the name "Body" only, and it gets the same layer, parent and
        // hidden state as the skeleton.
        prefab = _GetSpOtherEffectPrefabByNameOnly("Body");
        if (prefab == null) { return; }
        execInfo.bodyObject = Instantiate(prefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (execInfo.bodyObject == null) { return; }
        NGUITools.SetLayer(execInfo.bodyObject, execInfo.atkBall.gameObject.layer);
        execInfo.bodyObject.transform.parent = execInfo.atkBall.G_TransChrBase;
        execInfo.bodyObject.transform.Identify();
        execInfo.bodyObject.SetActive(false);
    }

    /// <summary>
    /// 掴む位置へ移動。
    /// </summary>
    IEnumerator _SkeletonBrushJaw_ReadyPosition(SkeletonBrushJawInfo execInfo)
    {
        // 標的の位置チェック→はみ出てるようなら、突進中にはみ出しそうなら修正（掴んだ時に固定フレームに出すため）
        float distanceX = execInfo.rcvStatus.sizeH + execInfo.atkStatus.sizeH * 1.5f; // に加えて、武器分をたす。てきとー
        // Example: with a target sizeH of 40 and an attacker sizeH of 20, distanceX = 40 + 30 = 70
        // and the margin is 70 + 40 = 110, so a target at x ≥ 190 is moved to x = 190.
        float minWidthFromRightRope = distanceX + 2 * execInfo.atkStatus.sizeH; // はみ出る判定と突進時の幅
        if (execInfo.rcvStatus.nowpos.x + minWidthFromRightRope >= 300f)
        {
            Debug.LogError("test");
            // Only x is moved; the target keeps its current y.
            execInfo.rcvStatus.setNowPos(new Vector3(300f - minWidthFromRightRope, execInfo.rcvStatus.nowpos.y), true);
        }

        // 標的に寄ってくべ
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId);
        // Gives the camera zoom 0.4 seconds before the attacker starts moving.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        // A vector of length distanceX pointing up is rotated by -60 degrees with GetRotated, and
        // the shoulder offset is subtracted. The attacker's shoulder pivot therefore ends up
        // exactly that rotated vector away from the target.
        Vector2 relativePos = (Vector2.up * distanceX).GetRotated(-60) - (Vector2)execInfo.shoulderPos;

        // 掴む位置へ移動
        Vector2 readyPos = execInfo.rcvStatus.nowpos2 + relativePos;
        // Example: with sizeH 20 and a ready y of -250, -270 is below -260, so y becomes -240 and
        // the attacker's bottom sits at -260.
        if (readyPos.y - execInfo.atkStatus.sizeH < -260) // 地面スレスレで掴まないように大幅修正
        {
            readyPos = new Vector2(readyPos.x, -260f + execInfo.atkStatus.sizeH);
        }
        execInfo.atkBall.SetCommonJumpTo(readyPos, 70.0f, 3.0f);
        // Waits until the jump reports ready before the skeleton is shown at the attacker's
        // shoulder.
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        // カウガールの構えにする
        execInfo.atkBall.ChgChrIdleOFF();

        // Shows the skeleton with the jaw behind the characters and hides the attacker's normal
        // body; it waits one frame before the jaw is initialized.
        yield return StartCoroutine(_SkeletonBrushJaw_ShowEffect(execInfo, false));
        // The skeleton is placed at the shoulder plus skeletonDistance rotated 120 degrees about
        // Z, and turned by the same 120 degrees.
        execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(120));
        execInfo.skeletonObject.transform.localRotation = Quaternion.Euler(Vector3.forward * 120);
        execInfo.skeletonJaw.SetClampAngle(0.0f);
        // Over 0.3 seconds the jaw angle eases from 20 to 0 with ElasticInOut, closing the jaw on
        // the target.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var angle = NikuEase.Lerp(20, 0, _t, NikuEase.EASING.ElasticInOut);
            execInfo.skeletonJaw.SetClampAngle(angle);
        }, 0.30f));

        // First bite hit: hit effect, SE_29, damage pose, and damage using the shared skillDamage
        // with count 4.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus, 1, 1, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        var catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDmg, false, false, true);
        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // 掴んだまま左右に揺らす
        Vector3 rcvNowPos = execInfo.rcvStatus.nowpos;
        // _t is passed through LerpWave twice, and the result drives a ±15 horizontal offset. The
        // same offset is applied to both the skeleton and the target, so they shake together for
        // 0.2 seconds.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var rate = _t;
            for (int i = 0; i < 2; i++)
                rate = NikuMath.LerpWave(0, 1, rate, NikuMath.EASINGWAVE.LinearWave);
            var angle = NORVIRIX.Fade.Lerp(-15, 15, rate, NORVIRIX.Easing.QuadInOut);
            execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(120)) + Vector3.right * angle;
            execInfo.rcvStatus.setNowPos(rcvNowPos + Vector3.right * angle, false);
        }, 0.20f));
        // After the fade both are put back exactly on their unshaken positions, whatever offset
        // the last frame left.
        execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(120));
        execInfo.rcvStatus.setNowPos(rcvNowPos, false);
    }
    IEnumerator _SkeletonBrushJaw_Throw(SkeletonBrushJawInfo execInfo)
    {
        // The target stays in its damage pose for the whole throw.
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        Vector2 atkPos = execInfo.atkStatus.nowpos2;
        Vector2 rcvPos = execInfo.rcvStatus.nowpos2;
        // The pivot is the attacker's shoulder in ring coordinates; the target is swung on a
        // circle of radius _radiusLength around it.
        Vector3 pivotPos = (Vector3)atkPos + execInfo.shoulderPos;
        float _radiusLength = (float)NikuMath.GetPoint2Dist(rcvPos, (Vector2)pivotPos);
        Vector3 rcvRelativePos = Vector3.up * _radiusLength;
        // For 10/60 of a second the angle moves from 120 toward 180, and skeleton and target
        // rotate around the pivot together. The target's own rotation is angle - 120, so it starts
        // at 0.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var easedT1 = NikuMath.LerpWave(0, 1, NikuEase.EaseFunc(_t, NikuEase.EASING.ExpoIn));
            var angle = NORVIRIX.Fade.Lerp(120, 180, easedT1, NORVIRIX.Easing.CubicOut);
            execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(angle));
            execInfo.skeletonObject.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            execInfo.rcvStatus.setNowPos(pivotPos + (rcvRelativePos).GetZRotated(angle), false);
            execInfo.rcvBall.SetOffsetRotZ(angle - 120);
        }, 10.0f / 60));
        // This fade is not awaited. The skeleton swings back from 120 to 0 and the jaw opens from
        // 0 to 20 over 0.3 seconds while the target is already flying.
        StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var angle = NORVIRIX.Fade.Lerp(120, 0, _t, NORVIRIX.Easing.CubicOut);
            execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(angle));
            execInfo.skeletonObject.transform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            var angle2 = NORVIRIX.Fade.Lerp(0, 20, _t, NORVIRIX.Easing.CubicOut);
            execInfo.skeletonJaw.SetClampAngle(angle2);
        }, 0.30f));
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // The target rises from its current y to 1000 above the attacker over 0.5 seconds with
            // QuadOut, and its x stays fixed.
            var y = NORVIRIX.Fade.Lerp(rcvPos.y, atkPos.y + 1000, _t, NORVIRIX.Easing.QuadOut);
            execInfo.rcvStatus.setNowPos(new Vector3(rcvPos.x, y), false);
            // HorizontalModifier sets the spin direction; with 1 the target turns 540 degrees, one
            // and a half turns.
            var angle = NORVIRIX.Fade.Lerp(0, execInfo.HorizontalModifier * 540, _t, NORVIRIX.Easing.Linear);
            execInfo.rcvBall.SetOffsetRotZ(angle);
        }, 0.50f));
    }

    IEnumerator _SkeletonBrushJaw_ShowEffect(SkeletonBrushJawInfo execInfo, bool isJawInFront = true)
    {
        // The attacker's normal body is hidden, and the separate body and skeleton objects are
        // shown in its place.
        execInfo.atkBall.SetBodyDispOFF();
        execInfo.bodyObject.SetActive(true);
        execInfo.skeletonObject.SetActive(true);
        // SortFlag stays false until Cleanup sets it back to true.
        SortFlag = false;
        // The jaw is initialized one frame after the objects become active.
        yield return YieldInstructionCache.WaitForEndOfFrame;
        execInfo.skeletonJaw.Initialize(execInfo.atkBall, execInfo.rcvBall, isJawInFront);
    }

    IEnumerator _SkeletonBrushJaw_Catch(SkeletonBrushJawInfo execInfo)
    {
        Vector2 rcvPos = execInfo.rcvStatus.nowpos2;
        // Example: with HorizontalModifier 1, the spin starts at 540, where Throw ended, and ends
        // at 2 × 540 + 90 = 1170; with -1 it runs from -540 to -990.
        float startAngle = execInfo.HorizontalModifier * 540;
        float endAngle = (2 * startAngle) + 90;
        // This is the same distance that ReadyPosition used as distanceX, so the target is caught
        // at the same reach.
        Vector2 enemyDistance = Vector2.up * (execInfo.atkStatus.sizeH * 1.5f + execInfo.rcvStatus.sizeH); // 掴む位置。
        // The landing point is straight above the shoulder pivot in ring coordinates.
        Vector2 landingPos = (Vector2)execInfo.shoulderPos + execInfo.atkStatus.nowpos2 + enemyDistance;
        // This 0.5-second fall is not awaited. The coroutine waits 0.4 seconds and then closes the
        // jaw over 0.1 seconds, so the bite lands as the fall ends.
        StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // x moves linearly while y uses QuadIn, so the target falls faster near the end.
            var x = NORVIRIX.Fade.Lerp(rcvPos.x, landingPos.x, _t, NORVIRIX.Easing.Linear);
            var y = NORVIRIX.Fade.Lerp(rcvPos.y, landingPos.y, _t, NORVIRIX.Easing.QuadIn);
            execInfo.rcvStatus.setNowPos(new Vector3(x, y), false);
            var angle = NORVIRIX.Fade.Lerp(startAngle, endAngle, _t, NORVIRIX.Easing.Linear);
            execInfo.rcvBall.SetOffsetRotZ(angle);
            return;
        }, 0.50f));
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var angle = NORVIRIX.Fade.Lerp(20, 0, _t, NORVIRIX.Easing.CircuIn);
            execInfo.skeletonJaw.SetClampAngle(angle);
        }, 0.1f));
        execInfo.rcvBall.ChgChrIdleOFF();
        // Catch hit: effect, SE_29, damage pose, and shared skillDamage with count 4.
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        var catchDmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 4, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, catchDmg, false, false, true);

        // A light shake is started with the catch.
        G_BoundEffect.SetBoundEx(50d, 0.005f, true, 3, false);

        // 口を開けたまま掴むアニメを待ってから、食べる感動のフェードを入れる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var rate = _t;
            for (int i = 0; i < 2; i++)
                rate = NikuMath.LerpWave(0, 1, rate, NikuMath.EASINGWAVE.LinearWave);
            var angle = NORVIRIX.Fade.Lerp(-15, 15, rate, NORVIRIX.Easing.QuadInOut);
            // skeletonDistance is used unrotated here, matching the 0 angle where the parallel
            // swing in Throw left the skeleton.
            execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance + Vector3.right * angle;
            execInfo.rcvStatus.setNowPos((Vector3)landingPos + Vector3.right * angle, false);
        }, 0.20f));
        // Snaps skeleton and target back to the unshaken catch position after the shake.
        execInfo.skeletonObject.transform.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance;
        execInfo.rcvStatus.setNowPos((Vector3)landingPos, false);
    }

    IEnumerator _SkeletonBrushJaw_Slam(SkeletonBrushJawInfo execInfo)
    {
        var skeletonTransform = execInfo.skeletonObject.transform;
        // After a 0.4-second hold, the pivot and the target's offset from it are captured once;
        // both swings rotate that same offset.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);
        Vector3 pivotPos = execInfo.atkStatus.nowpos + execInfo.shoulderPos;
        Vector3 enemyRelativePos = execInfo.rcvStatus.nowpos - pivotPos;      // pivotから見た相対座標.
        ChrStatus rcvSts = execInfo.rcvStatus;
        ChrBall rcvBall = execInfo.rcvBall;
        // The skeleton's x scale is set by HorizontalModifier to mirror it for the first swing.
        skeletonTransform.localScale = new Vector3(execInfo.HorizontalModifier * 1, 1);
        // In 0.1 seconds the skeleton and target swing from 0 to 120 × HorizontalModifier degrees
        // around the shoulder, and the target's rotation is kept at 90 + angle.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var angle = NORVIRIX.Fade.Lerp(0, 120 * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.CircuIn);
            skeletonTransform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(angle));
            skeletonTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            rcvSts.setNowPos(pivotPos + (enemyRelativePos.GetZRotated(angle)), false);
            rcvBall.SetOffsetRotZ(90 + angle);
        }, 0.10f));
        // The crack is placed where the swing left the target.
        GimicManager.Instance.SetGimicPrefab(rcvSts.nowpos.x, rcvSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1.0f, 1.0f, null);
        _StartSkillOnomatopoeia(G_SklHitID, Vector3.up * -160f, true, 0.5f, 0.5f);
        execInfo.rcvBall.ChgChrIdleOFF();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus, 1, 1, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // First slam damage uses the shared skillDamage with count 3; the second slam uses the
        // same count.
        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
        G_BoundEffect.SetBoundEx(150d, 0.005f, false, 1, false);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.50f);
        // The scale is mirrored the other way for the back-swing.
        skeletonTransform.localScale = new Vector3(execInfo.HorizontalModifier * -1, 1);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // The back-swing runs from +120 to -120 degrees in 0.2 seconds, a 240-degree arc, and
            // ends with a second impact.
            var angle = NORVIRIX.Fade.Lerp(120 * execInfo.HorizontalModifier, -120 * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.CircuIn);
            skeletonTransform.localPosition = execInfo.shoulderPos + (execInfo.skeletonDistance.GetZRotated(angle));
            skeletonTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            rcvSts.setNowPos(pivotPos + (enemyRelativePos.GetZRotated(angle)), false);
            rcvBall.SetOffsetRotZ(90 + angle);
        }, 0.20f));

        // The second impact repeats the crack, onomatopoeia, hit effect, SE_28, damage and shake
        // of the first.
        GimicManager.Instance.SetGimicPrefab(rcvSts.nowpos.x, rcvSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1.0f, 1.0f, null);
        _StartSkillOnomatopoeia(G_SklHitID, Vector3.up * -160f, true, 0.5f, 0.5f);
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus, 1, 1, false);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
        G_BoundEffect.SetBoundEx(150d, 0.005f, false, 1, false);
    }

    IEnumerator _SkeletonBrushJaw_Smash(SkeletonBrushJawInfo execInfo)
    {
        Vector3 startAtkPos = execInfo.atkStatus.nowpos;
        // The attacker drifts 50 units opposite to the HorizontalModifier direction during the
        // swing.
        Vector3 endAtkPos = startAtkPos + (Vector3.right * -50f * execInfo.HorizontalModifier);
        Vector3 enemyRelativePos = Vector3.up * (execInfo.atkStatus.sizeH * 1.5f + execInfo.rcvStatus.sizeH); // pigがはみ出す叩き落とす動作にしてるので、掴む位置と同じにした
        var skeletonTransform = execInfo.skeletonObject.transform;
        ChrStatus rcvSts = execInfo.rcvStatus;
        ChrBall rcvBall = execInfo.rcvBall;
        // The skeleton's x scale is set back to the first-swing facing for the overhead swing.
        skeletonTransform.localScale = new Vector3(execInfo.HorizontalModifier * 1, 1);

        // アンポーの風圧
        StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            // The attacker's hop height follows LerpWave of _t, eased up to 300, on top of the
            // linear drift.
            var easedT1 = NikuMath.LerpWave(0, 1, _t);
            var y = NORVIRIX.Fade.Lerp(0, 300, easedT1, NORVIRIX.Easing.QuadOut);
            Vector3 nowPos = NORVIRIX.Fade.Lerp(startAtkPos, endAtkPos, _t, NORVIRIX.Easing.Linear) + Vector3.up * y;
            execInfo.atkStatus.setNowPos(nowPos, false);

            // The skeleton swings from -120 to 140 × HorizontalModifier degrees; the target is
            // carried along only while _t ≤ 0.9, after which this fade stops moving it.
            var angle = NORVIRIX.Fade.Lerp(-120 * execInfo.HorizontalModifier, 140 * execInfo.HorizontalModifier, _t, NORVIRIX.Easing.CircuIn);
            skeletonTransform.localPosition = execInfo.shoulderPos + execInfo.skeletonDistance.GetZRotated(angle);
            skeletonTransform.localRotation = Quaternion.Euler(Vector3.forward * angle);
            if (_t <= 0.9f)
            {
                var pivotPos = nowPos + execInfo.shoulderPos;
                rcvSts.setNowPos(pivotPos + enemyRelativePos.GetZRotated(angle), false);
                rcvBall.SetOffsetRotZ(90 + angle);
            }
        }, KUMO_SPD_WAIT));
        // This fade is not awaited; after 0.54 seconds the drop below starts from wherever the
        // target is at that moment.
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.54f);

        // pigを出して、叩き落とす
        Vector3 rcvStartPos = execInfo.rcvStatus.nowpos;
        // The drop ends JRS_RCVSTAND_X further in the HorizontalModifier direction, at the y
        // stored in rcvInitialPos.
        Vector3 rcvEndPos = new Vector3(rcvStartPos.x + execInfo.HorizontalModifier * JRS_RCVSTAND_X, execInfo.rcvInitialPos.y);

        // The camera moves to the drop point before the 0.06-second drop, so the impact is in
        // frame.
        RingCamera.ZoomInFree(rcvEndPos.x, rcvEndPos.y); // pigのいる位置にカメラ移して、立たせた直後に叩き落とす演出入れる
        float rcvStartAngle = execInfo.rcvBall.GetOffsetRotZ(); // pig、置いて置くと90度になることあるっぽいので、取っておいて終了時に返す
        float rcvEndAngle = 120 * execInfo.HorizontalModifier;
        // In 0.06 seconds the target's rotation eases out to 120 × HorizontalModifier while its
        // position accelerates in with QuadIn.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var angle = NORVIRIX.Fade.Lerp(rcvStartAngle, rcvEndAngle, _t, NORVIRIX.Easing.CircuOut);
            execInfo.rcvBall.SetOffsetRotZ(angle);
            Vector3 rcvPos = NORVIRIX.Fade.Lerp(rcvStartPos, rcvEndPos, _t, NORVIRIX.Easing.QuadIn);
            execInfo.rcvStatus.setNowPos(rcvPos, false);
        }, 0.06f));

        GimicManager.Instance.SetGimicPrefab(rcvSts.nowpos.x, rcvSts.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f, 1.0f, 1.0f, null);
        _StartSkillOnomatopoeia(G_SklHitID, Vector3.up * -160f, true, 0.5f, 0.5f);
        execInfo.rcvBall.ChgChrIdleOFF();
        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos2, 0.25f, false, execInfo.isWeakHit, execInfo.atkStatus);
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
        // Smash damage uses the shared skillDamage with count 6, and the shake after it is
        // stronger and longer than for the slams.
        var dmg = (int)BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, execInfo.skillDamage, 6, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, dmg, false, false, true);
        G_BoundEffect.SetBoundEx(150d, 0.015f, false, 3, false);
        // The knockback is awaited, so the smash ends only after the target has finished bouncing.
        yield return StartCoroutine(_SkeletonBrushJaw_PowerfulKnockback(execInfo));
    }
    IEnumerator _SkeletonBrushJaw_PowerfulKnockback(SkeletonBrushJawInfo execInfo)
    {
        ChrStatus targetStatus = execInfo.rcvStatus;
        ChrBall targetBall = execInfo.rcvBall;

        Vector3 startPos = targetStatus.nowpos;
        // The target slides 75 units opposite to the HorizontalModifier direction.
        Vector3 endPos = startPos + Vector3.right * execInfo.HorizontalModifier * -75f;
        // 810 degrees is two full turns plus 90, signed by the facing.
        float endAngle = execInfo.HorizontalModifier >= 0 ? 810 : -810;
        // 強めのダメージ時モーション
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float t)
        {
            Vector3 pos = NORVIRIX.Fade.Lerp(startPos, endPos, t, NORVIRIX.Easing.QuadOut);
            float y = 0;
            // Three bounces with peak heights of 120, 60 and 30 over t ranges 0–0.5, 0.5–0.75 and
            // 0.75–1. Each range is stretched back to 0–1, so t = 0.6 gives (0.6 - 0.5) × 4 = 0.4.
            if (t <= 0.5f)
            {
                float easedT = NikuMath.LerpWave(0, 1, t * 2);
                y = NORVIRIX.Fade.Lerp(0, 120, easedT, NORVIRIX.Easing.QuadOut);
            }
            else if (t <= 0.75f)
            {
                float easedT = NikuMath.LerpWave(0, 1, (t - 0.5f) * 4);
                y = NORVIRIX.Fade.Lerp(0, 60, easedT, NORVIRIX.Easing.QuadOut);
            }
            else
            {
                float easedT = NikuMath.LerpWave(0, 1, (t - 0.75f) * 4);
                y = NORVIRIX.Fade.Lerp(0, 30, easedT, NORVIRIX.Easing.QuadOut);
            }
            targetStatus.setNowPos(pos + Vector3.up * y, false);

            // The spin uses QuadInOut over the same 0.5 seconds, so it is slowest at the start and
            // end of the knockback.
            var angle = NORVIRIX.Fade.Lerp(0, endAngle, t, NORVIRIX.Easing.QuadInOut);
            targetBall.SetOffsetRotZ(angle);
        }, 0.50f));
    }
    void _SkeletonBrushJaw_Cleanup(SkeletonBrushJawInfo execInfo)
    {
        RingCamera.ZoomOUT(0.25f);

        // Restores sorting, which ShowEffect switched off.
        SortFlag = true;

        // HPゲージとかFEVERゲージ再表示
        ChrStatus rcvSts = execInfo.rcvStatus;
        // Only a target that is still alive gets its rotation reset to 0, its effect shown again
        // and its gauges shown; a defeated target keeps the rotation from the knockback.
        if (rcvSts.isEnemyAlive)
        {
            execInfo.rcvBall.SetOffsetRotZ(0f);
            _DispSpChrEffectJump(true, new int[] { execInfo.rcvId });
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }
        execInfo.atkBall.SetBodyDispON();
        execInfo.bodyObject.SetActive(false);
        _DispSpChrEffectDefault(true);
        execInfo.skeletonJaw = null;			//NGUITools.Destroy で　interfaceでreqireしているものを先に消しておかないとエラーが出るようになる
        // The null checks let cleanup finish even when Preparation returned before creating an
        // object.
        if (execInfo.skeletonObject != null)
        {
            NGUITools.Destroy(execInfo.skeletonObject);
            execInfo.skeletonObject = null;
        }
        if (execInfo.bodyObject != null)
        {
            NGUITools.Destroy(execInfo.bodyObject);
            execInfo.bodyObject = null;
        }
    }
    #endregion

    #endregion
}
