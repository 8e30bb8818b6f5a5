/*
 * Runs the cutscene coroutines for two special attacks in the battle sequence. The
 * FirstAndLastTowerBridge methods share one info object that holds both balls, their statuses,
 * sizes, positions and the spawned effects. Each phase places the characters, animates them with
 * FloatFade lambdas, and leaves offsets, fills and angles for the next phase to set or clear.
 * ShowFace's fill setup is undone by WhiteFlash, and Exit destroys every effect, so it must come
 * after all phases that touch them. FlyingSwordfishMain runs setup, a pierce movement, the
 * end-of-skill processing and cleanup in that order, then ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    // 水中背景処理
    private void FirstAndLastTowerBridgeChangeBackground(FirstAndLastTowerBridgeInfo _spInfo, bool _mode)
    {
        // true sets the MD filter alpha to 0 and shows BgEffect. false restores the info's base
        // alpha and hides BgEffect, so calling with false undoes an earlier call with true.
        if (_mode)
        {
            G_instance.G_SprSpFilterMD.alpha = 0;
        }
        else
        {
            G_instance.G_SprSpFilterMD.alpha = _spInfo.SprSpFilterBaseAlpha;
        }

        _spInfo.BgEffect.SetActive(_mode);
    }

    // 水中パート処理
    private IEnumerator FirstAndLastTowerBridgeuUnderwaterAction(FirstAndLastTowerBridgeInfo _spInfo)
    {
        // The phase coroutines in this file each wait one fixed update before their first change,
        // so they start on the physics step.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 敵リングの上の中央の位置から開始
        Vector3 startPos = (Vector3)(NIKU.RingTopCenter + Vector2.up * 100);

        // The logical status position and the drawn ball position are set together, as in the
        // other placements here, so game state and display stay in step.
        _spInfo.atkStatus.setNowPos(startPos, true);
        _spInfo.atkBall.SetPos(startPos);

        _spInfo.rcvStatus.setNowPos(startPos, true);
        _spInfo.rcvBall.SetPos(startPos);

        _spInfo.atkBall.SetOffsetRotZ(0f);
        // The receiver starts tilted -115 degrees while the attacker stays upright; HighSpeedChop
        // later rotates the receiver again on the last pass.
        _spInfo.rcvBall.SetOffsetRotZ(-115f);

        // ダメージ用の立ち絵
        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // チャーすて表示
        _spInfo.atkBall.SetCharaDispON();
        _spInfo.rcvBall.SetCharaDispON();

        _spInfo.atkBall.SetShadowOFF();
        _spInfo.rcvBall.SetShadowOFF();

        _spInfo.EnemyBubbleEffect.SetActive(true);

        // The receiver sinks in a straight line from startPos, 100 units above the ring top
        // centre, to the ring centre raised by BriddgeHeight.
        Vector3 rcvEndPos = NIKU.RING_CENTER_POS3 + Vector3.up * _spInfo.BriddgeHeight;

        // 敵リング下の地面中央の位置に泳いでく
        Coroutine enemyMove = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 rcvNowPos = NikuEase.Lerp(startPos, rcvEndPos, _t, NikuEase.EASING.Linear);

            _spInfo.rcvStatus.setNowPos(rcvNowPos, true);
            _spInfo.rcvBall.SetPos(rcvNowPos);
        }, 1.9f));

        yield return StartCoroutine(FirstAndLastTowerBridgeSwim(_spInfo));
        yield return StartCoroutine(FirstAndLastTowerBridgeHighSpeedChop(_spInfo));

        // Waiting on the drift before hiding the bubble effect keeps the bubbles on until the
        // enemy has stopped, even if the attacker's phases end first.
        yield return enemyMove;

        _spInfo.EnemyBubbleEffect.SetActive(false);
    }

    // 落下からバウンドで泳いでくまで
    private IEnumerator FirstAndLastTowerBridgeSwim(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // This section moves the attacker, but the fall starts from rcvPos. It ends below the ring
        // centre by 1.5 × (rcvSize + atkSize); for sizes 40 and 60 that is 150 units.
        Vector3 fallStartPos = _spInfo.rcvPos;

        float fallHeight = (_spInfo.rcvSize + _spInfo.atkSize) * 1.5f;
        Vector3 fallEndPos = NIKU.RING_CENTER_POS3 + Vector3.down * fallHeight;

        // インベが落ちてくる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 rcvNowPos = NikuEase.Lerp(fallStartPos, fallEndPos, _t, NikuEase.EASING.Linear);

            _spInfo.atkStatus.setNowPos(rcvNowPos, true);
            _spInfo.atkBall.SetPos(rcvNowPos);
        }, 0.7f));


        // 地面直前でバウンドしてから敵リングのやや上の位置にのぼっていく
        float boundHeight = _spInfo.atkSize;
        // The bounce target is atkPos lowered by atkSize. LerpWave with QuadOutInWave shapes the
        // 0.5 s path from fallEndPos toward it.
        Vector3 boundPos = _spInfo.atkPos + Vector3.down * boundHeight;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 rcvNowPos = NikuEase.LerpWave(fallEndPos, boundPos, _t, NikuEase.EASINGWAVE.QuadOutInWave, 1f, 0f);

            _spInfo.atkStatus.setNowPos(rcvNowPos, true);
            _spInfo.atkBall.SetPos(rcvNowPos);
        }, 0.5f));

        yield return WaitForFixedSeconds(0.1f);

        // 泳いでく流れに入る
        Vector3 swimEndPos = _spInfo.SimEndPos;

        double angle = NikuMath.GetPoint2Ang(fallEndPos, swimEndPos) + 90;

        _spInfo.atkBall.SetOffsetRotZ((float)angle);
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // The swim starts from fallEndPos, not from the bounce position, so the attacker snaps
        // back to the fall end before it heads to SimEndPos.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector3 rcvNowPos = NikuEase.Lerp(fallEndPos, swimEndPos, _t, NikuEase.EASING.Linear);

            _spInfo.atkStatus.setNowPos(rcvNowPos, true);
            _spInfo.atkBall.SetPos(rcvNowPos);
        }, 0.3f));
    }

    // 末端から末端へ高速アタック
    private IEnumerator FirstAndLastTowerBridgeHighSpeedChop(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Each chop segment is split at its midpoint into two 0.125 s halves. With three segments,
        // passes 0 and 1 start damage at the midpoint and pass 2 starts it at the end. A count of
        // 0 deals no damage and leaves the attacker in the ATACK pose.
        for (int i = 0; i < _spInfo.ChopPosListCount; ++i)
        {
            Vector3 midPos = Vector3.Lerp(_spInfo.GetChopStartPos(i), _spInfo.GetChopEndPos(i), 0.5f);

            var angle = NikuMath.GetPoint2Ang(_spInfo.GetChopStartPos(i), _spInfo.GetChopEndPos(i)) + 90;

            _spInfo.atkBall.SetOffsetRotZ((float)angle);

            _spInfo.BubbleTrailEffect.SetActive(true);

            // アタックでリング通過
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                // The lambda captures the shared loop variable i. This is correct only because
                // each fade is awaited before the loop advances; an unawaited fade would read a
                // later i.
                Vector3 curPos = NikuEase.Lerp(_spInfo.GetChopStartPos(i), midPos, _t, NikuEase.EASING.Linear);
                _spInfo.atkStatus.setNowPos(curPos, true);
                _spInfo.atkBall.SetPos(curPos);
            }, 0.125f));


            // Only the last pass differs. Its damage starts after the attacker reaches the end
            // point, and it also switches both characters into their ending poses.
            bool isLast = i == (_spInfo.ChopPosListCount - 1);

            // On the last pass damaged stays null until after the second half. Before then, a
            // yield on null would only wait one frame.
            Coroutine damaged = null;
            if (!isLast)
            {
                // ヒットダメージ
                damaged = StartCoroutine(FirstAndLastTowerBridgeUnderwaterDamage(_spInfo));
            }

            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                Vector3 curPos = NikuEase.Lerp(midPos, _spInfo.GetChopEndPos(i), _t, NikuEase.EASING.Linear);
                _spInfo.atkStatus.setNowPos(curPos, true);
                _spInfo.atkBall.SetPos(curPos);
            }, 0.125f));

            _spInfo.BubbleTrailEffect.SetActive(false);

            if (isLast)
            {
                // ヒットダメージ
                damaged = StartCoroutine(FirstAndLastTowerBridgeUnderwaterDamage(_spInfo));

                // The receiver turns to KMO_TURN_ROT while the attacker becomes an upright,
                // non-idle WAIT pose, ready for the look-up phases.
                _spInfo.rcvBall.SetOffsetRotZ(KMO_TURN_ROT);

                // 見下ろして待ち状態。ここから前を向く
                _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

                _spInfo.atkBall.ChgChrIdleOFF();
                _spInfo.atkBall.SetOffsetRotZ(0f);
            }

            // The next pass waits until the hit's vibration ends, so each pass lasts at least 0.25
            // s plus whatever vibration remains after the midpoint.
            yield return damaged;
        }
    }

    // プレイヤーダメージ
    private IEnumerator FirstAndLastTowerBridgeUnderwaterDamage(FirstAndLastTowerBridgeInfo _spInfo)
    {
        // Each chop hit repeats the same steps: hit effect at rcvPos, a sound, a damage update
        // with HitDamage, then a receiver vibration that the caller waits on.
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.IsHitWeakPoint, _spInfo.rcvStatus);

        // 大やられ音再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_29);

        // The arguments 5 and LAST are passed through unchanged; the damage amount comes from
        // HitDamage on the info object.
        BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.HitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        yield return StartCoroutine(_spInfo.rcvBall.SetCharaVibeTime(0.3f, 0.2f));
    }

    //-----------------------------------------------------------------------------//

    // 敵を見上げ始める
    private IEnumerator FirstAndLastTowerBridgeRobinPhantom(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The effect starts with X and Y scale taken from GOUKARIN_BOMB_WAIT_TIME and grows
        // linearly to one.
        Vector3 startScale = new Vector3(GOUKARIN_BOMB_WAIT_TIME, GOUKARIN_BOMB_WAIT_TIME, 1);

        _spInfo.RobinEffect.localScale = startScale;
        _spInfo.RobinEffect.SetActive(true);

        // Without a RobinSprite the phase ends right here, leaving the effect visible at its start
        // scale with no sound and no fades.
        if (!_spInfo.RobinSprite) { yield break; }

        List<Coroutine> coList = new List<Coroutine>();

        SoundManagerUI.Instance.PlaySE(SeId.SE_159);

        // The 0.15 s fade-in and the 0.25 s growth run in parallel. WaitForCoroutineGroup waits
        // for both, so this stage takes 0.25 s, and the phase lasts about 0.9 s.
        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.RobinSprite.alpha = NikuEase.Lerp(0, 1, _t, NikuEase.EASING.Linear);
        }, 0.15f)));

        coList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.RobinEffect.localScale = NikuEase.Lerp(startScale, Vector3.one, _t, NikuEase.EASING.Linear);
        }, 0.25f)));


        // 同時待ち
        yield return this.WaitForCoroutineGroup(coList);

        // 見上げる
        yield return WaitForFixedSeconds(0.5f);

        // 全面フェードアウト
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.RobinSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
        }, 0.15f));
    }

    //-----------------------------------------------------------------------------//

    // 敵を見上げる予兆を出す
    private IEnumerator FirstAndLastTowerBridgeTwistToSurface(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The vibration runs alongside the twist. The head turns to -15 degrees and the body to
        // +15 over 0.25 s, and the vibration is awaited afterwards.
        Coroutine vibe = StartCoroutine(_spInfo.atkBall.SetCharaVibeTime(0.3f, 0.15f));

        SoundManagerUI.Instance.PlaySE(SeId.SE_30);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var ang = NikuEase.Lerp(0, 15, _t, NikuEase.EASING.QuadOut);
            _spInfo.rcvBall.SetHeadOnlyAngle(-ang);
            _spInfo.rcvBall.SetBodyOnlyAngle(ang);
        }, 0.25f));

        yield return vibe;

        yield return WaitForFixedSeconds(0.3f);


        // Both balls rise 500 units together through offsets only; their base positions do not
        // change.
        Vector2 endOfssetPos = Vector2.up * 500;
        var surfaceTime = 0.35f;

        // まっすぐ上に上がる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 curOffset = NikuEase.Lerp(Vector2.zero, endOfssetPos, _t, NikuEase.EASING.QuadOut);
            _spInfo.atkBall.SetOffsetPos(curOffset);
            _spInfo.rcvBall.SetOffsetPos(curOffset);

        }, surfaceTime));

        // After rising, the characters are hidden and their offsets and head and body angles are
        // reset to zero, so later phases start from a neutral pose.
        _spInfo.atkBall.SetCharaDispOFF();
        _spInfo.rcvBall.SetCharaDispOFF();

        _spInfo.atkBall.ClrOffsetPos();
        _spInfo.rcvBall.ClrOffsetPos();

        _spInfo.rcvBall.SetBodyOnlyAngle(0f);
        _spInfo.rcvBall.SetHeadOnlyAngle(0f);
    }

    //-----------------------------------------------------------------------------//

    // 敵リングが見えるよう水中演出オフ
    private void FirstAndLastTowerBridgeCutRing(FirstAndLastTowerBridgeInfo _spInfo)
    {
        // 水中演出OFFにする
        FirstAndLastTowerBridgeChangeBackground(_spInfo, false);

        // 中央リングの穴
        _spInfo.RingHoleEffect.SetActive(true);
    }

    //-----------------------------------------------------------------------------//
    private IEnumerator FirstAndLastTowerBridgeShowFace(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // キャラ表示
        _spInfo.rcvBall.SetOffsetRotZ(0);

        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _spInfo.rcvBall.ChgChrIdleOFF();

        // The receiver is placed rcvSize below the ring centre. FaceAnime then raises its offset
        // by rcvSize, so it ends drawn at the centre; with rcvSize 80 it starts 80 below.
        Vector3 setPos = NIKU.RING_CENTER_POS3 + Vector3.down * _spInfo.rcvSize;
        _spInfo.rcvStatus.setNowPos(setPos, true);
        _spInfo.rcvBall.SetPos(setPos);

        // Head and body fills are set to 0 before the character is shown, so nothing is visible
        // until FaceAnime raises the fill amounts.
        FirstAndLastTowerBridgeFillSetting(_spInfo.rcvBall, true);

        _spInfo.rcvBall.SetCharaDispON();

        _spInfo.rcvBall.SetShadowOFF();

        // 見せてく演出
        yield return StartCoroutine(FirstAndLastTowerBridgeFaceAnime(_spInfo));
    }

    // メーター、エフェクとの連携
    private void FirstAndLastTowerBridgeFillSetting(ChrBall _chrBall, bool _isSet)
    {
        // true puts both parts into vertical fill at 0. false returns them to Sliced, and
        // WhiteFlash calls it that way before the balls are reused.
        if (_isSet)
        {
            _chrBall.SetHeadPartDisp(0f, true, UIBasicSprite.FillDirection.Vertical);
            _chrBall.SetBodyPartDisp(0f, true, UIBasicSprite.FillDirection.Vertical);
        }
        else
        {
            _chrBall.ClearHeadPartDisp(UIBasicSprite.Type.Sliced);
            _chrBall.ClearBodyPartDisp(UIBasicSprite.Type.Sliced);
        }
    }

    // 見せてく演出
    private IEnumerator FirstAndLastTowerBridgeFaceAnime(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 0.3秒かけて本体分のオフセットをずらす
        var endOffsetPos = Vector2.up * _spInfo.rcvSize;


        // The 0.3 s offset rise runs in parallel while the head fill and then the body fill, 0.15
        // s each, run one after the other, so both finish at about the same time.
        Coroutine offsetMove = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, endOffsetPos, _t, NikuEase.EASING.Linear));

        }, 0.3f));


        // 変になるので一緒にやらない

        // 0.15秒かけて頭を見せる
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The head stops at 0.9 fill rather than full.
            _spInfo.rcvBall.headSprite.fillAmount = NikuEase.Lerp(0, 0.9f, _t, NikuEase.EASING.QuadOut);
        }, 0.15f));

        // すこし進行を戻して身体を見せる。0.15秒で6/7くらい
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // The body reaches about 6/7 fill. The head is revealed separately and reaches 0.9.
            _spInfo.rcvBall.bodySprite.fillAmount = NikuEase.Lerp(0, 6f / 7f, _t, NikuEase.EASING.QuadOut);
        }, 0.15f));

        // Waiting for the offset keeps the hold from starting before the rise ends, in case the
        // two fill steps finish first.
        yield return offsetMove;

        // もう少し見せ続ける
        yield return WaitForFixedSeconds(0.65f);
    }

    //-----------------------------------------------------------------------------//

    // 最後に白くフェードアウト
    private IEnumerator FirstAndLastTowerBridgeWhiteFlash(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.WhiteFadeEffect.SetActive(true);
        // Alpha is forced to 1 so the screen is fully white before the fill reset and hiding
        // happen behind it.
        _spInfo.WhiteFadeEffect.script.alpha = 1;

        yield return WaitForFixedSeconds(0.2f);

        // The fill setup from ShowFace is cleared while the white cover is fully opaque, so the
        // change cannot be seen.
        FirstAndLastTowerBridgeFillSetting(_spInfo.rcvBall, false);

        _spInfo.atkBall.SetCharaDispOFF();
        _spInfo.rcvBall.SetCharaDispOFF();

        _spInfo.atkBall.ClrOffsetPos();
        _spInfo.rcvBall.ClrOffsetPos();

        // The fade-out is started without waiting; the phase continues on its own timer below.
        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            _spInfo.WhiteFadeEffect.script.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.QuadIn);
        }, 0.2f));

        yield return WaitForFixedSeconds(0.15f);

        _spInfo.WhiteFadeEffect.SetActive(false);
    }

    //--------------------------      ビバ☆来夢      -------------------------------//

    private IEnumerator FirstAndLastTowerBridgeTowerBridgeAction(FirstAndLastTowerBridgeInfo _spInfo)
    {
        // The two sub-phases run strictly in order: ring entry, then the charge hold.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 水面からブレイクイン
        yield return StartCoroutine(FirstAndLastTowerBridgeTowerRingInFromWater(_spInfo));

        // 敵の前で光タメ演出
        yield return StartCoroutine(FirstAndLastTowerBridgeTowerFinishingHold(_spInfo));
    }

    // 水面からブレイクイン
    private IEnumerator FirstAndLastTowerBridgeTowerRingInFromWater(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker is placed at the ring centre with the receiver BriddgeHeight above it. Both
        // get a downward offset of atkSize that drops back to zero, so they rise together.
        Vector3 atkPos = NIKU.RING_CENTER_POS3;

        // 敵を真ん中に。ロビン戻りのため横に入らないように
        Vector3 rcvPos = atkPos + Vector3.up * _spInfo.BriddgeHeight;

        _spInfo.atkStatus.setNowPos(atkPos, true);
        _spInfo.atkBall.SetPos(atkPos);

        _spInfo.rcvStatus.setNowPos(rcvPos, true);
        _spInfo.rcvBall.SetPos(rcvPos);

        _spInfo.rcvBall.SetOffsetRotZ(KMO_TURN_ROT);

        Vector2 offsetPos = Vector2.down * _spInfo.atkSize;

        _spInfo.atkBall.SetOffsetPos(offsetPos);
        _spInfo.rcvBall.SetOffsetPos(offsetPos);

        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        _spInfo.atkBall.SetCharaDispON();
        _spInfo.rcvBall.SetCharaDispON();

        _spInfo.atkBall.SetShadowOFF();
        _spInfo.rcvBall.SetShadowOFF();

        // The offset is added to the particle's current local position, not assigned, so each call
        // moves it by another atkSize.
        _spInfo.DropPaticleEffect.localPosition += (Vector3)offsetPos;
        _spInfo.DropPaticleEffect.SetActive(true);

        SoundManagerUI.Instance.PlaySE(SeId.SE_40);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            Vector2 nowOffset = NikuEase.Lerp(offsetPos, Vector3.zero, _t, NikuEase.EASING.Linear);

            _spInfo.atkBall.SetOffsetPos(nowOffset);
            _spInfo.rcvBall.SetOffsetPos(nowOffset);
        }, 0.25f));

        // The bound effect starts when the rise ends, and the particle is turned off after a
        // further 0.3 s.
        G_BoundEffect.SetBoundEx(20, 0.25f, false, 15, false);

        yield return WaitForFixedSeconds(0.3f);

        _spInfo.DropPaticleEffect.SetActive(false);
    }

    // 敵の前で光ためて
    private IEnumerator FirstAndLastTowerBridgeTowerFinishingHold(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The vibrations are not awaited. The 0.25 s twist plus the wait of KUMO_SPD_WAIT - 0.25
        // makes the phase last KUMO_SPD_WAIT, the same time passed as the vibration argument.
        StartCoroutine(_spInfo.atkBall.SetCharaVibeTime(0.3f, KUMO_SPD_WAIT));
        StartCoroutine(_spInfo.rcvBall.SetCharaVibeTime(0.3f, KUMO_SPD_WAIT));

        SoundManagerUI.Instance.PlaySE(SeId.SE_30);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            var ang = NikuEase.Lerp(0, 15, _t, NikuEase.EASING.QuadOut);
            _spInfo.rcvBall.SetHeadOnlyAngle(-ang);
            _spInfo.rcvBall.SetBodyOnlyAngle(ang);
        }, 0.25f));

        yield return WaitForFixedSeconds(KUMO_SPD_WAIT - 0.25f);
    }

    // プワーって煙無限突っ込んで、ヒット
    private IEnumerator FirstAndLastTowerBridgeTowerBridgePluviate(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _StartSkillOnomatopoeia(_spInfo.rcvId, 30f, 50f);
        G_BoundEffect.SetBoundEx(35, KUMO_SPD_WAIT, false, 15, false);

        _spInfo.rcvLife.DispDamageAnime(true);

        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, _spInfo.rcvPos, 0.25f, false, _spInfo.IsHitWeakPoint, _spInfo.rcvStatus);

        // 大やられ音再生
        SoundManagerUI.Instance.PlaySE(SeId.SE_28);

        BKUP_SP_UpdateDmage(_spInfo.rcvId, _spInfo.atkId, _spInfo.HitDamage, 5, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        // The popup shows only the damage beyond FirstDamage; for example, a skill damage of 900
        // with FirstDamage 300 shows 600.
        int damage = _spInfo.rcvStatus.getSklDmage() - _spInfo.FirstDamage;

        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, damage, false, false, true);

        yield return WaitForFixedSeconds(0.2f);

        _spInfo.rcvBall.SetBodyOnlyAngle(0f);
        _spInfo.rcvBall.SetHeadOnlyAngle(0f);

        // 反対側の端の外に突っ込んでいく
        Vector2 widthPos = (_spInfo.IsInitEnemyRingRignt ? Vector2.right : Vector2.left) * (_spInfo.atkSize + _spInfo.rcvSize) * 1.5f;
        // The target is also lowered by BriddgeHeight from rcvPos.
        Vector2 endPos = (Vector2)_spInfo.rcvPos + Vector2.down * _spInfo.BriddgeHeight + widthPos;

        var height = _spInfo.rcvSize * MIXER_SCA_UP_MOVE;

        // The end angle follows the same side flag: KMO_TURN_ROT for the right side, 90 degrees
        // for the left.
        var endAngle = _spInfo.IsInitEnemyRingRignt ? KMO_TURN_ROT : 90f;

        // The jump starts from the ball's current Z rotation and is not awaited here; the wait on
        // WaitForConfReady below lets the phase end only once the ball is ready.
        _spInfo.rcvBall.SetCommonJumpTurn(
            _spInfo.rcvPos, endPos, height, IRG_1STJUMP_TIME, _spInfo.rcvBall.GetOffsetRotZ(), endAngle);


        // The ring hole fades out only when its sprite exists; otherwise the shadows come back
        // immediately.
        if (_spInfo.RingHoleSprite)
        {
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
            {
                _spInfo.RingHoleSprite.alpha = NikuEase.Lerp(1, 0, _t, NikuEase.EASING.Linear);
            }, 0.25f));
        }

        _spInfo.atkBall.SetShadowON();
        _spInfo.rcvBall.SetShadowON();

        yield return StartCoroutine(_spInfo.rcvBall.WaitForConfReady());
    }

    // 最後のダメージ
    private void FirstAndLastTowerBridgeTowerBridgeFinalDamaged(FirstAndLastTowerBridgeInfo _spInfo)
    {
        _spInfo.rcvBall.SetWeakStatus(true);
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // The result of the damage update is stored as totalDamage, truncated to int by the cast.
        _spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId, 0, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, 0, false, false, true);

        // The status flag is set only when isDownDead reports the receiver as down.
        if (isDownDead(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.setStatusFlag(1024ul);
        }
    }

    //-----------------------------------------------------------------------------//

    private IEnumerator FirstAndLastTowerBridgeExit(FirstAndLastTowerBridgeInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The assets are destroyed first, so no phase may use this info's effects after Exit.
        FirstAndLastTowerBridgeAssetDestroy(_spInfo);

        DispSpChrEffectJump(true, new[] { _spInfo.atkId, _spInfo.rcvId });

        FirstAndLastTowerBridgeAllEffectsOnOff(true, new[] { _spInfo.atkId });

        _spInfo.atkLife.DispDamageAnime(true);

        _spInfo.atkBall.SetOffsetRotZ(0f);

        // The receiver's pose, rotation and effects are restored only if it is still alive; the
        // attacker is always restored.
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            _spInfo.rcvBall.SetOffsetRotZ(0f);

            FirstAndLastTowerBridgeAllEffectsOnOff(true, new[] { _spInfo.rcvId });
        }
    }

    /// <summary>
    /// Each effect the tower-bridge phases spawned is destroyed here.
    /// </summary>
    private void FirstAndLastTowerBridgeAssetDestroy(FirstAndLastTowerBridgeInfo _spInfo)
    {
        _spInfo.RingHoleEffect.SafeDestroy();
        _spInfo.BgEffect.SafeDestroy();

        _spInfo.WhiteFadeEffect.SafeDestroy();
        _spInfo.RobinEffect.SafeDestroy();
        _spInfo.BubbleTrailEffect.SafeDestroy();

        _spInfo.EnemyBubbleEffect.SafeDestroy();
        _spInfo.DropPaticleEffect.SafeDestroy();
    }

    // ヒゲダルマ空飛ぶ処理
    public void PhaseSP_FlyingSwordfishStart()
    {
        // Starts the coroutine and returns at once; the turn only ends when FlyingSwordfishMain
        // reaches its last line.
        StartCoroutine(FlyingSwordfishMain());
    }

    private IEnumerator FlyingSwordfishMain()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The info is held as its base type and cast back at each use. It is built as
        // FlyingSwordfishInfo, so these casts do not return null.
        SpAttackVar1vsNone Param = new FlyingSwordfishInfo(G_SklUseID);       //　汎用データセット

        FlyingSwordfishSetup(Param as FlyingSwordfishInfo);  //　スキル前の事前設定

        yield return StartCoroutine(FlyingSwordfishAttack(Param as FlyingSwordfishInfo)); // スキル本番

        yield return WaitForFixedSeconds(0.3f);

        // The info's totalDamage is passed to the end-of-skill step, and cleanup runs only after
        // that step finishes.
        yield return StartCoroutine(spMobAnaStart((Param as FlyingSwordfishInfo).totalDamage));  //　最後の処理（スキル効果時間の計算とメーターデクリメント処理）

        FlyingSwordfishExit(Param as FlyingSwordfishInfo);

        // The phase moves to turn end only after Exit has restored the attacker's display.
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void FlyingSwordfishSetup(FlyingSwordfishInfo _sklInfo)
    {
        // Setup and Exit mirror each other. The effects created here are destroyed in Exit, and
        // EffectChange(false) here is undone by EffectChange(true) there.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        _DispSpChrEffectJump(false, new[] { _sklInfo.atkId });

        FlyingSwordfishEffectChange(false, _sklInfo);

        // The move direction comes from the angle between G_VectED and G_VectST. The sprite
        // rotation adds 90 to it, the same heading-to-rotation rule used in the chop phase.
        _sklInfo.atkStatus.setMoveDir((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST));
        _sklInfo.atkStatus.setMoveSpd(RingCashManager.GetCharaBaseSpd(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn));
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        _sklInfo.atkBall.SetOffsetRotZ((float)_sklInfo.atkStatus.getMoveDir() + 90f);

        // The aura is attached to the head transform, the trail to the body, and the hit effect to
        // the particle manager's object.
        _sklInfo.EffectAura = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_BallHeadTrn.gameObject);
        _sklInfo.EffectTrail = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_BallBodyTrn.gameObject, SpSkillEffectPrefabType.Other, "MovePaticle");
        _sklInfo.EffectHit = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "HIT");
    }

    private void FlyingSwordfishExit(FlyingSwordfishInfo _sklInfo)
    {
        _sklInfo.EffectAura.SafeDestroy();
        _sklInfo.EffectTrail.SafeDestroy();
        _sklInfo.EffectHit.SafeDestroy();

        _sklInfo.atkBall.SetOffsetRotZ(0f);
        _sklInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

        _DispSpChrEffectJump(true, new[] { _sklInfo.atkId });

        FlyingSwordfishEffectChange(true, _sklInfo);
    }

    private void FlyingSwordfishEffectChange(bool _b, FlyingSwordfishInfo _sklInfo)
    {
        // true shows the life gauge, restarts idle and the back fire; false hides and stops all
        // three.
        if (_b)
        {
            _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
            _sklInfo.atkBall.ChgChrIdleON();
            _sklInfo.atkBall.BackFireReStart();
        }
        else
        {
            _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
            _sklInfo.atkBall.ChgChrIdleOFF();
            _sklInfo.atkBall.BackFireStop();
        }
    }

    public IEnumerator FlyingSwordfishAttack(FlyingSwordfishInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        SPMovementInfo MoveParam = new SPMovementInfo();

        // The movement pierces through targets and does not return to the first one hit.
        MoveParam.ExecInfo                   = _sklInfo;
        MoveParam.MovingChrStatus            = _sklInfo.atkStatus;
        MoveParam.UsedAttackType             = AttackType.Pierce;
        MoveParam.IsReturnFirstHitTarget     = false;
        MoveParam.isAffectedByKizunaExObject = false;
        // The callback receives each hit position and adds this skill's extra effect there.
        MoveParam.HitEffectCallback          = (_posi) =>
        {
            FlyingSwordfishAdditionalEffect(_sklInfo, _posi);
        };

        _StartSkillOnomatopoeia(_sklInfo.atkId, 130f, 150f);

        // The aura and trail are switched on before the movement and stay on until Exit destroys
        // them.
        _sklInfo.EffectAura.SetActive(true);
        _sklInfo.EffectTrail.SetActive(true);

        // The attack phase ends only when the shared movement coroutine finishes.
        yield return StartCoroutine(_SPMovement(MoveParam));
    }
}
