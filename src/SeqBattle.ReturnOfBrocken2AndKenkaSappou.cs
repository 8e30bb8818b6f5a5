/*
 * Implements two special moves on the battle sequence. ReturnOfBrocken2 starts with setup, which
 * builds its effects, moves the phase to skill-execution wait and returns false if either required
 * effect script is missing. It then flashes the attacker and cuts their own HP in half to choose a
 * damage multiplier. The attacker runs to a wall, climbs a corner post, circles the ring's corners
 * pushing characters it touches, drops onto the centre to damage everyone near it, and jumps back;
 * Exit destroys the effects and ends the turn. One ReturnOfBrocken2Info object carries the state
 * these steps share, such as attackRate, the push lists, totalDamage and the effects. KenkaSappou
 * builds a fresh KenkaSappouInfo and runs its rope steps in a fixed order before it applies damage
 * and ends the turn.
 */
using System;
using NORVIRIX;
using Beltelio;
using static NIKU_ENUMS;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
    //============================================================
    // { 降魔

    /// <summary>
    /// ミミック降魔の破壊コマンドのセットアップ
    /// </summary>
    bool ReturnOfBrocken2Setup(ReturnOfBrocken2Info _sklInfo)
    {
        // Exit is the counterpart that moves the phase on to TURNEND once the move is over.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        // Starts from a neutral pose, with no rotation offset, the wait pattern and idling off,
        // because the later steps rotate and re-pose the ball.
        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        _sklInfo.atkBall.ChgChrIdleOFF();

        // 移動中に出るエフェクトを使うのでエフェクト生成

        // 移動時のエフェクト
        _sklInfo.moveEffectObject = new SpSkillEffect<ReturnOfBrocken2MoveEffect>(
            _sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "MoveEffect"
        );

        // Without the move effect script the move cannot run, so setup stops here and reports
        // false before the attack effect is built.
        if (_sklInfo.moveEffectObject.script == null)
        {
            return false;
        }
        // 衝突判定時に出るエフェクト
        _sklInfo.attackEffectObject = new SpSkillEffect<ReturnOfBrocken2AttackEffect>(
            _sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "AttackEffect"
        );

        // The attack effect is required in the same way; the shine effect below is not checked,
        // and the flash effect is optional.
        if (_sklInfo.attackEffectObject.script == null)
        {
            return false;
        }

        // 衝撃波用のエフェクト
        _sklInfo.shineEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "ShineEffect");

        // キャラが光るエフェクトを作る

        _sklInfo.chrFlashEffectObj = new SpSkillEffect<CharaFlash>(
            _sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "CharaFlash"
        );
        // The flash is only configured when its prefab script loaded, and it is tinted with the
        // colour of the attacker's attribute.
        if (_sklInfo.chrFlashEffectObj.script != null)
        {
            _sklInfo.chrFlashEffectObj.SetActive(true);
            // The attribute lookup depends on the attacker's break state, so a broken-on character
            // can get a different flash colour.
            HeroAttribute charaAttribute = RingCashManager.GetCharaAttribute(_sklInfo.atkId, _sklInfo.atkStatus.isBreakOn);
            Color          attColor      = NIKU.HeroAttributeColorDic[charaAttribute];
            _sklInfo.chrFlashEffectObj.script.ShaderSet(_sklInfo.atkBall, "ReturnOfBrocken2", attColor);
        }

        // Starts the special in one-versus-all mode, which matches the area damage that later
        // loops over every ring slot.
        StartSP(SP_STARTMODE.MODE1VSALL);
        _DispSpChrEffectJump(false, _sklInfo.atkId);

        // Hides idling and both fire effects for the move's length; Exit calls the same helper
        // with true to restore them.
        ReturnOfBrocken2ChangeEffect(false, _sklInfo.atkBall);

        return true;
    }

    /// <summary>
    /// 破壊コマンドの終了処理
    /// </summary>
    void ReturnOfBrocken2Exit(ReturnOfBrocken2Info _sklInfo)
    {
        // Resets direction, rotation and pose so that the next turn starts clean after the spins
        // and flips set by the move.
        _sklInfo.atkStatus.setMoveDir(0);
        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);

        // Destroys the four effects built in setup; blood effects are created and destroyed in
        // their own coroutine.
        _sklInfo.shineEffect.SafeDestroy();
        _sklInfo.chrFlashEffectObj.SafeDestroy();
        _sklInfo.moveEffectObject.SafeDestroy();
        _sklInfo.attackEffectObject.SafeDestroy();

        _DispSpChrEffectJump(true, _sklInfo.atkId);

        ReturnOfBrocken2ChangeEffect(true, _sklInfo.atkBall);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// 破壊コマンドのエフェクトの表示、非表示を一括で変える
    /// </summary>
    void ReturnOfBrocken2ChangeEffect(bool _b, ChrBall _chrball)
    {
        // One flag switches idling, boss fire and back fire together, which keeps setup and Exit
        // symmetric.
        _chrball.ControlCharacterIdling(_b);
        _chrball._DispBossFire(_b);
        _chrball.DispBackFire(_b);
    }

    /// <summary>
    /// 自分のHPを半分削って係数を返す
    /// </summary>
    float ReturnOfBrocken2HpReduceAndGetAttackRate(ReturnOfBrocken2Info _sklInfo)
    {
        //HPを削る
        int hpReduceNum = ReturnOfBrocken2GetHpDiminution(_sklInfo);
        // The attacker is both the source and the target here, so this is self-damage equal to
        // half of the life value.
        UpdateDmage(_sklInfo.atkId, _sklInfo.atkId, hpReduceNum, true);

        //係数を返す
        float attackRate = ReturnOfBrocken2GetAttackRate(hpReduceNum);

        // The rate is chosen from the amount of HP given up, not from the HP that is left.
        return attackRate;
    }

    /// <summary>
    /// HP半分削ったらいくつになるか返す
    /// </summary>
    int ReturnOfBrocken2GetHpDiminution(ReturnOfBrocken2Info _sklInfo)
    {
        // A true isNotPvpMode selects the PvE rules; any other value falls through to the PvP
        // rules.
        if (isNotPvpMode == true)
        {
            return ReturnOfBrocken2GetHpDiminutionPvE(_sklInfo);
        }
        else
        {
            return ReturnOfBrocken2GetHpDiminutionPvP(_sklInfo);
        }
    }

    int ReturnOfBrocken2GetHpDiminutionPvE(ReturnOfBrocken2Info _sklInfo)
    {
        double lifeValue;

        // In PvE a computer-controlled character uses its own hitpoint, while any other character
        // uses the ring's shared life value.
        if (_sklInfo.atkStatus.isPVEComChara == true)
        {
            lifeValue = _sklInfo.atkStatus.getHitpoint();
        }
        else
        {
            // The value is truncated to int before halving, so a life of 45001 gives 45001 * 0.5 =
            // 22500.5, which the return turns into 22500.
            lifeValue = (int)RingStatus.GetLifeVal();
        }

        return (int)(lifeValue * 0.5);
    }

    int ReturnOfBrocken2GetHpDiminutionPvP(ReturnOfBrocken2Info _sklInfo)
    {
        double lifeValue;

        // In PvP, characters on the enemy side of this client read the enemy life value and the
        // rest read the player's own.
        if (_sklInfo.atkStatus.isMyClientEnemy == true)
        {
            lifeValue = (int)RingStatus.GetLifeValPvPEN();
        }
        else
        {
            lifeValue = (int)RingStatus.GetLifeVal();
        }

        return (int)(lifeValue * 0.5);
    }

    /// <summary>
    /// 攻撃係数を返す
    /// </summary>
    /// <param name="_hpReduceNum">HP半分削ったら何ポイントになるか</param>
    /// <returns>ダメージ計算で使う係数</returns>
    float ReturnOfBrocken2GetAttackRate(int _hpReduceNum)
    {
        // There are three bands: 40000 or more gives 3, under 20000 gives 1.5, and anything
        // between gives 2.3. For example, a life of 80000 halves to 40000 and reaches the top
        // rate, while 39998 halves to 19999 and gets 1.5.
        if (_hpReduceNum >= 40000)
        {
            return 3;
        }
        else if (_hpReduceNum < 20000)
        {
            return 1.5f;
        }
        else
        {
            return 2.3f;
        }
    }

    /// <summary>
    /// キャラクターが光るエフェクトを生成して、光らせた後に食う
    /// </summary>
    IEnumerator ReturnOfBrocken2ChrFlash(ReturnOfBrocken2Info _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate; //0.0167

        // 衝撃波の表示
        _sklInfo.shineEffect.localPosition = _sklInfo.atkPos;
        // The body is hidden while the shine and glow play, and it is shown again after LightsOut
        // finishes.
        _sklInfo.atkBall.SetBodyDispOFF();
        SoundManagerUI.Instance.PlaySE(SeId.SE_159);
        _sklInfo.shineEffect.SetActive(true);

        _sklInfo.chrFlashEffectObj.SetActive(true);
        // The glow lasts 0.8 s with the shine visible; the shine is then hidden and the light
        // fades out over 0.2 s.
        yield return _sklInfo.chrFlashEffectObj.script.Glow(0.8f); // なんか0.8は区切りがいい気がする!

        _sklInfo.shineEffect.SetActive(false);
        yield return _sklInfo.chrFlashEffectObj.script.LightsOut(0.2f); //0.2も同じ

        _sklInfo.atkBall.SetBodyDispON();
        _sklInfo.chrFlashEffectObj.SetActive(false);
    }

    /// <summary>
    /// HPを削って光らせる処理
    /// </summary>
    IEnumerator ReturnOfBrocken2PowerUP(ReturnOfBrocken2Info _sklInfo)
    {
        // The flash finishes before HP is cut, so the self-damage lands after the visual;
        // attackRate must be stored here before the drop attack reads it.
        yield return StartCoroutine(ReturnOfBrocken2ChrFlash(_sklInfo));
        _sklInfo.attackRate = ReturnOfBrocken2HpReduceAndGetAttackRate(_sklInfo);

        yield return YieldInstructionCache.WaitForFixedUpdate; //0.0167
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        _sklInfo.atkBall.ChgChrIdleOFF();
    }

    /// <summary>
    /// 破壊コマンドの最初のころの動き
    /// </summary>
    IEnumerator ReturnOfBrocken2FirstMove(ReturnOfBrocken2Info _sklInfo)
    {
        // キー入力処理中に変える為１フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate; //0.0167

        // 進行方向決めてアニメを変える

        float moveDir = (float)NikuMath.GetPoint2Ang(G_VectED, G_VectST);
        // The travel angle comes from the two stored vectors G_VectED and G_VectST, and the sprite
        // is rotated 90 degrees past that angle.
        _sklInfo.atkStatus.setMoveDir(moveDir);
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
        _sklInfo.atkBall.SetOffsetRotZ(moveDir + 90);

        // 進む

        Vector3 startPos = _sklInfo.atkPos;
        // The wall point is found along the travel direction, with the attacker's size taken into
        // account, and the time to reach it comes from the distance and PostMoveSpeed.
        Vector2 ropePos  = NikuMath.GetWallHitPos(startPos, _sklInfo.atkStatus.getMoveDir(), _sklInfo.atkSize);
        float   moveTime = _sklInfo.GetMoveTime(Vector2.Distance(startPos, ropePos), ReturnOfBrocken2Const.PostMoveSpeed);
        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(startPos, ropePos, _t));
            },
            moveTime
        ));

        // アニメを戻して飛びだす

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // The straight-line rotation is dropped before the rope bounce, which has its own pose.
        _sklInfo.atkBall.ClearOffsetRotZ();
        _sklInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        _sklInfo.atkBall.ChgChrIdleOFF();

        // The rope is chosen from the position after the run, i.e. the wall just reached; its 0.2
        // s stretch matches the 0.2 s push below.
        NIKUDIR ropeDir       = NikuMath.GetNearestRope(_sklInfo.atkPos);
        Vector3 pushStartPos  = _sklInfo.atkPos;
        // The attacker is pushed back by a fixed offset, with ease-out so it slows into the rope.
        Vector3 pushEndPos    = pushStartPos + _sklInfo.RopePushOffsetPos;
        RingRope.Instance.StretchRopeAnime(ropeDir, 0.2f);
        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(pushStartPos, pushEndPos, _t, NikuEase.EASING.QuadOut));
            },
            0.2f
        ));

        // 少し待って登る

        yield return this.WaitForFixedSeconds(0.1f);

        // While the attacker slides to the farthest post, its display offset rises to 150 and
        // falls back through a wave ease, which draws the climb arc.
        Vector2 postJumpHeight = Vector2.up * 150;
        Vector3 postStartPos   = _sklInfo.atkPos;
        Vector3 postEndPos     = NikuMath.GetFarthestPostPos(postStartPos);
        float   postMoveTime   = _sklInfo.GetMoveTime(Vector2.Distance(postStartPos, postEndPos), ReturnOfBrocken2Const.PostMoveSpeed);
        RingRope.Instance.ShootStretchRopeAnime(ropeDir);
        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(postStartPos, postEndPos, _t));
                _sklInfo.atkBall.SetOffsetPos(NikuEase.LerpWave(Vector2.zero, postJumpHeight, _t, NikuEase.EASINGWAVE.QuadOutInWave));
            },
            postMoveTime
        ));
    }

    /// <summary>
    /// 破壊コマンドの回るやつ
    /// </summary>
    IEnumerator ReturnOfBrocken2CollectMove(ReturnOfBrocken2Info _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker counts as being on the top side when y is above 85, and this picks the
        // first corner to head for.
        bool topSideF = _sklInfo.atkPos.y > 85f; // 上側ならこっち

        // The character sprite is hidden and the moving effect stands in for it through every
        // corner leg.
        _sklInfo.atkBall.SetCharaDispOFF();

        _sklInfo.moveEffectObject.SetActive(true);
        _sklInfo.moveEffectObject.script.AnimateForward();

        // 回転処理開始コーナー

        Vector3 endPos = _ReturnOfBrocken2GetConerPos(_sklInfo, topSideF);
        // Each leg is a spin followed by a straight move; only the legs with pushFlag true can
        // drag characters.
        yield return StartCoroutine(ReturnOfBrocken2TurnCorner(_sklInfo, endPos));

        // 角から逆側の角までまっすぐ移動

        yield return StartCoroutine(ReturnOfBrocken2MoveCorner(_sklInfo, endPos, false));
        // After the first corner the next target is on the other side, so the side flag flips.
        topSideF = !topSideF; //次はさっきの逆側の角なので符号反転

        // 逆側の角まで行って回転して元の位置まで

        endPos = _ReturnOfBrocken2GetConerPos(_sklInfo, topSideF);
        yield return StartCoroutine(ReturnOfBrocken2TurnCorner(_sklInfo, endPos));
        yield return StartCoroutine(ReturnOfBrocken2MoveCorner(_sklInfo, endPos, true));

        // 元の位置に戻るまで戻ったら対角側の角に行く

        endPos = _ReturnOfBrocken2GetConerPos(_sklInfo, topSideF);
        yield return StartCoroutine(ReturnOfBrocken2TurnCorner(_sklInfo, endPos));
        yield return StartCoroutine(ReturnOfBrocken2MoveCorner(_sklInfo, endPos, false));

        // 角行ったら最後は中央に

        endPos = NIKU.RING_CENTER_POS3;
        yield return StartCoroutine(ReturnOfBrocken2TurnCorner(_sklInfo, endPos));
        yield return StartCoroutine(ReturnOfBrocken2MoveCorner(_sklInfo, endPos, true, true));
    }

    /// <summary>
    /// Picks the post farthest from the current position, either among the top posts or among the
    /// bottom posts.
    /// </summary>
    Vector3 _ReturnOfBrocken2GetConerPos(ReturnOfBrocken2Info _sklInfo, bool _topSideF)
    {
        Vector3 endPos;
        if (_topSideF)
        {
            endPos = NikuMath.GetFarthestTopPostPos(_sklInfo.atkPos);
        }
        else
        {
            endPos = NikuMath.GetFarthestBottomPostPos(_sklInfo.atkPos);
        }

        return endPos;
    }

    /// <summary>
    /// ミミックの降魔破壊の角で回ったり、向かう方向に90度回転したりするやつ
    /// </summary>
    IEnumerator ReturnOfBrocken2TurnCorner(
        ReturnOfBrocken2Info _sklInfo,
        Vector3              _endPos
    )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        const float TURN_TIME = 0.4f;

        float startAngle      = _sklInfo.atkBall.GetOffsetRotZ();
        Vector3 startPos      = _sklInfo.atkPos;
        // The -1080 adds three full turns, so the spin ends facing the target. For example, a
        // start of 0 and a target angle of 0 give an end of -990, swept in 0.4 s.
        float endAngle        = -1080 + NikuMath.GetPoint2AngF(_sklInfo.atkPos, _endPos) + 90;

        int playSeCount = 2;
        // Plays the sound twice, 0.2 s apart, across the 0.4 s spin.
        StartCoroutine(SoundManagerUI.Instance.ContinuousPlaySE(SeId.SE_122, playSeCount, TURN_TIME / playSeCount));

        // The attacker orbits its starting point at 0.7 of its size, e.g. a radius of 70 for a
        // size of 100, so it ends offset from startPos and the next move starts from there.
        float rotateLength = _sklInfo.atkSize * 0.7f;
        yield return StartCoroutine(Fade.FloatFade(
            (t) =>
            {
                float f = NikuEase.Lerp(startAngle, endAngle, t);
                Vector3 pos = startPos + (Vector3)NikuMath.GetAng2Vect(rotateLength, f);

                _sklInfo.atkStatus.setNowPos(pos);
                _sklInfo.atkBall.SetPos(pos);
                _sklInfo.atkBall.SetOffsetRotZ(f);
            },
            TURN_TIME
        ));
    }

    /// <summary>
    /// 4コーナーから次の角に移動する
    /// </summary>
    IEnumerator ReturnOfBrocken2MoveCorner(
        ReturnOfBrocken2Info _sklInfo,
        Vector3              endPos,
        bool                 _pushFlag,
        bool                 _lastMoveFlag = false
    )
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The start area is captured once, and pushing is allowed only on frames where the
        // attacker is still in this area.
        RING_AREA startArea = NikuMath.GetRingArea(_sklInfo.atkPos);
        // pushChrList is per leg, while hitAllChrList keeps growing, so a character dragged in one
        // leg is never caught again in a later one.
        _sklInfo.pushChrList.Clear();

        Vector3 startPos = _sklInfo.atkPos;
        // Push legs move at FA_SHOT_OFSY and other legs at 60.
        float moveSpeed  = _pushFlag ? FA_SHOT_OFSY : 60;
        float moveTime   = _sklInfo.GetMoveTime(Vector2.Distance(startPos, endPos), moveSpeed);
        if (_lastMoveFlag == true)
        {
            // The final run to the centre takes 2.5 times as long and uses QuadIn, so it starts
            // slow and speeds up.
            moveTime *= 2.5f;
        }

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                // The position from before this frame's move is read first, so the push helper
                // gets exactly this frame's step.
                Vector3 befPos = _sklInfo.atkPos;
                Vector3 pos    = NikuEase.Lerp(startPos, endPos, _t, (_lastMoveFlag ? NikuEase.EASING.QuadIn : NikuEase.EASING.Linear));

                _sklInfo.atkStatus.setNowPos(pos);
                _sklInfo.atkBall.SetPos(pos);

                // Leaving the start area stops the pushing only for the frames spent outside it;
                // the check is made again every frame.
                bool pushF = _pushFlag;
                if (pushF == true)
                {
                    RING_AREA nowArea  = NikuMath.GetRingArea(_sklInfo.atkPos);
                    bool areaEqualsF = (startArea == nowArea);
                    pushF = areaEqualsF;
                }

                if (pushF == true)
                {
                    ReturnOfBrocken2PushTarget(_sklInfo, befPos);
                }
            },
            moveTime
        ));

        // The characters dragged in this leg are recorded so that later legs skip them.
        if (_pushFlag == true)
        {
            foreach (ChrStatus chrStatus in _sklInfo.pushChrList)
            {
                _sklInfo.hitAllChrList.Add(chrStatus);
            }
        }
    }

    /// <summary>
    /// Catches each new target the attacker touches and moves every caught character by the
    /// attacker's step this frame.
    /// </summary>
    void ReturnOfBrocken2PushTarget(
        ReturnOfBrocken2Info _sklInfo,
        Vector3              _atkLastPos
    )
    {
        // Scans ring slots 0 to 19 and skips any that are not targets or that were already caught
        // in this leg or an earlier one.
        for (int chrId = 0; chrId < 20; ++chrId)
        {
            // まずは当たってるキャラ探す

            if (isTargetChr(chrId) == false)
            {
                continue;
            }

            ChrStatus targetChrStatus = G_Ring.ChrList[chrId];

            if (_sklInfo.hitAllChrList.Contains(targetChrStatus) == true)
            {
                continue;
            }

            if (_sklInfo.pushChrList.Contains(targetChrStatus) == true)
            {
                continue;
            }

            // 移動前と移動後のキャラとぶつかってたらそのキャラも押す

            //チェック後の位置との距離チェック

            float hitSize = _sklInfo.atkSize + targetChrStatus.sizeH;

            // Contact is measured from the attacker's previous position; with a size of 40 and a
            // target sizeH of 30, any target within 70 is caught.
            if (hitSize < Vector2.Distance(_atkLastPos, targetChrStatus.nowpos2))
            {
                continue;
            }

            HitEffectManager.Instance.SetHitEffectPos(
                HitEffectManager.HIT_TYPE_STS.HITEFFECT_01,
                targetChrStatus.nowpos2,
                0.150f,
                0,
                0,
                0.5f,
                0.5f,
                HitEffect.HIT_REGIST_MODE.COMMON
            );

            SoundManagerUI.Instance.PlaySE(SeId.SE_21);

            targetChrStatus.SetCharaPat(DISPPAT.DMAGE);
            // A newly caught character is also moved below in the same frame.
            _sklInfo.pushChrList.Add(targetChrStatus);
        }

        // 既に押したキャラ達は移動
        Vector3 gapVect = _sklInfo.atkPos - _atkLastPos;

        foreach (ChrStatus pushChr in _sklInfo.pushChrList)
        {
            Vector3 nextPos = pushChr.nowpos + gapVect;
            pushChr.setNowPos(nextPos);
            pushChr.chrBall.SetPos(nextPos);
        }
    }

    /// <summary>
    /// 最後のキックするところ
    /// </summary>
    IEnumerator ReturnOfBrocken2DropAttack(ReturnOfBrocken2Info _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker turns upside down for the kick.
        _sklInfo.atkBall.SetOffsetRotZ(180);

        // ジャンプ!!!!!!!!!!!

        const float INCLINATION_TIME = 0.2f;
        // The attacker rises 250 in 0.2 s with ease-in, and the cut-in then plays while it is held
        // in the air.
        Vector2 JumpOffset = Vector2.up * 250;

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(Vector2.zero, JumpOffset, _t, NikuEase.EASING.QuadIn));
            },
            INCLINATION_TIME
        ));

        yield return StartCoroutine(StartToEndCutinCo());

        // 降りるぞー

        yield return this.WaitForFixedSeconds(0.1f);
        // The moving effect is swapped for the attack effect, which plays for 0.4 s before the
        // fall.
        _sklInfo.moveEffectObject.SetActive(false);

        _sklInfo.atkBall.ClearOffsetRotZ();

        _sklInfo.attackEffectObject.SetActive(true);
        _sklInfo.attackEffectObject.script.AnimateForward();

        yield return this.WaitForFixedSeconds(0.4f);

        // 降る

        yield return StartCoroutine(Fade.FloatFade(
            (_t) =>
            {
                _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(JumpOffset, Vector2.zero, _t));
            },
            TESLACOIL_STRETCH_MOVE
        ));

        // こかしこかし

        SoundManagerUI.Instance.PlaySE(SeId.SE_28);
        // Impact: sound, a crack gimmick at the landing point, an onomatopoeia and a screen bound.
        GimicManager.Instance.SetGimicPrefab(_sklInfo.atkPos.x, _sklInfo.atkPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5);
        
        _StartSkillOnomatopoeiaPosAssign(100, 150);
        G_BoundEffect.SetBoundEx(70, 0.3f);

        // Damage is applied before the blood effects, and the coroutine ends only once they are
        // removed.
        List<int> hitIdList = ReturnOfBrocken2AreaDamage(_sklInfo);
        yield return StartCoroutine(ReturnOfBrocken2DispBloodEffect(_sklInfo, hitIdList));
    }

    /// <summary>
    /// 破壊コマンドの返ってくるやつ
    /// </summary>
    IEnumerator ReturnOfBrocken2AttackReturn(ReturnOfBrocken2Info _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.attackEffectObject.SetActive(false);

        // ジャンプ

        float startAngle = (_sklInfo.atkPos.x < 0 ? 180 : -180);
        // Jumps back to the position the attacker held before the move, reaching a height of 250.
        _sklInfo.atkBall.SetCommonJumpTurn(_sklInfo.atkPos, _sklInfo.atkInitialPos, 250, 4, startAngle, 0, 2);

        // ジャンプ終わったらb_pos更新

        yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());
    }
    /// <summary>
    /// 範囲にいるキャラクターを攻撃してそのキャラクターのIDと数のリストを返す
    /// </summary>
    List<int> ReturnOfBrocken2AreaDamage(ReturnOfBrocken2Info _sklInfo)
    {
        List<int> hitIdList = new List<int>();

        // The radius is measured from the ring centre, not from the attacker: 155 plus the
        // target's sizeH, so a target with sizeH 45 is hit within 200.
        for (int i = 0; i < 20; i++)
        {
            ChrStatus chrStatus = RingStatus.ChrList[i];
            if (chrStatus.isTargetChr() == false) continue;

            //判定サイズ用の計算
            float attackSize      = 155   + chrStatus.sizeH;
            
            Vector2 chrStatusPos  = chrStatus.nowpos2;
            float   distance      = Vector2.Distance(NIKU.RING_CENTER_POS2, chrStatusPos);

            if (distance > attackSize) continue;

            _SetSkillHitEffect(_sklInfo.atkId, i, chrStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
            chrStatus.chrBall.SetKnockBack();
            // The skill damage is scaled by the attackRate stored during the power-up.
            int damage = (int)NikuMath.MulIntFloat((int)GetSkillDmage(chrStatus.chrid), _sklInfo.attackRate);
            int dispDamage =
                (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrStatus.chrid, _sklInfo.atkId, damage, -1, HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(i, _sklInfo.atkId, dispDamage, false, false, true);
            _sklInfo.totalDamage += dispDamage;

            // Slot indices are returned, and the blood effects use them to index G_ChrBall.
            hitIdList.Add(i);
        }

        return hitIdList;
    }

    /// <summary>
    /// 当たったキャラに血しぶきを出す
    /// </summary>
    IEnumerator ReturnOfBrocken2DispBloodEffect(ReturnOfBrocken2Info _sklInfo, List<int> _hitIdList)
    {
        // One splatter is parented to each hit character's ball, all are shown at once and all are
        // destroyed after 0.8 s; with no hits, only the wait runs.
        var bloodList = new List<SpSkillEffect<ReturnOfBrocken2BloodEffect>>();
        foreach (int id in _hitIdList)
        {
            var blood = new SpSkillEffect<ReturnOfBrocken2BloodEffect>(
                G_ChrBall[id].G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BloodEffect"
            );
            blood.SetActive(true);
            blood.script.ShowSplatter();
            bloodList.Add(blood);
        }

        yield return this.WaitForFixedSeconds(0.8f);

        foreach (var blood in bloodList)
        {
            blood.SafeDestroy();
        }
    }

    // } 降魔
    //============================================================

    #region 喧嘩殺法(ぶん回し、ジャンプ、長め)
    /// <summary>
    /// リードの破壊殺法SPの流れを作って始める
    /// </summary>
    public void PhaseKenkaSappouStart()
    {
        // A public entry point that only forwards to the private starter.
        _PhaseSP_KenkaSappou_Start();
    }

    /// <summary>
    /// 敵の上下を判定し、喧嘩殺法の矢印をコントローラーに更新
    /// </summary>
    /// <param name="_firstFlag">初期化する場合はtrue</param>
    public void KenkaSappouSkillArrow(bool _firstFlag)
    {
        // Passes the first-time flag through so the arrow logic can reset itself.
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// リードの喧嘩殺法の内容
    /// </summary>
    void _PhaseSP_KenkaSappou_Start()
    {
        // A fresh info object is made on every activation, and the phase is set before the
        // coroutine starts running.
        KenkaSappouInfo execInfo = new KenkaSappouInfo();
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_KenkaSappou(execInfo));
    }

    IEnumerator _PhaseSP_KenkaSappou(KenkaSappouInfo execInfo)
    {
        // キー入力処理中に変える為１フレーム待つ
        yield return YieldInstructionCache.WaitForFixedUpdate; //0.0167

        // 喧嘩殺法のコマンドの進行
        yield return _KenkaSappou_Preparation(execInfo);
        yield return this.WaitForFixedSeconds(0.3f);
        yield return _KenkaSappou_CutRope(execInfo);
        yield return _KenkaSappou_BringRope(execInfo);
        yield return _KenkaSappou_PullRope(execInfo);
        yield return StartCoroutine(StartToEndCutinCo()); // 演出
        yield return _KenkaSappou_Bind(execInfo);
        yield return _KenkaSappou_PullRope_Again(execInfo);
        yield return _KenkaSappou_PullRope_Tighten(execInfo);
        yield return _KenkaSappou_ReleaseRope(execInfo);
        yield return _KenkaSappou_DropKick(execInfo);
        yield return _KenkaSappou_EnemyBound(execInfo);

        // ダメージ描画位置の予約
        int dispDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(execInfo.rcvId, execInfo.atkId,
                                                                  execInfo.oneHitDamage, 0, HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, true);

        yield return RingCamera.Instance.zoomOutCoroutine();

        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));
        // Cleanup runs after the damage display and before the phase moves on to TURNEND.
        _KenkaSappou_CleanUp(execInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    IEnumerator _KenkaSappou_Preparation(KenkaSappouInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Initialize must run first, because the effects below are parented to rcvBall and use the
        // ids it sets.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // The main rope effect is parented to a fixed layer found by its path in the transform
        // hierarchy.
        GameObject topMask = G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;

        execInfo.mainEff = new SpSkillEffect<KenkaSappouRope>(
            topMask, SpSkillEffectPrefabType.Main
        );

        execInfo.bindEff = new SpSkillEffect<KenkaSappouBind>(
            execInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Bind"
        );

        execInfo.spinEff = new SpSkillEffect<GameObject>(
            execInfo.rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Spin"
        );

        execInfo.ringRopeEff = new SpSkillEffect<CommonRope>(
            ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Common, "CommonRope"
        );
        // The common rope is activated, given a frame, initialised, then given another frame
        // before any of its ropes are hidden.
        execInfo.ringRopeEff.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        execInfo.ringRopeEff.script.Init();
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        // Hides the original rope nearest the enemy, plus the copies listed in ropeToHide.
        CommonRope.DispOriginalRope(false, execInfo.nearestRopeToEnemy);
        execInfo.ropeToHide.ForEach((_rt) =>
        {
            execInfo.ringRopeEff.script.DispCommonRope(false, _rt);
        });

        StartSP(SP_STARTMODE.MODE1VS1);
        execInfo.atkStatus.SetCharaPat(DISPPAT.WAIT);
        execInfo.atkBall.SetOffsetRotZ(0);

        // Turns off the status effects of both fighters for the length of the sequence.
        execInfo.atkStatus.ToggleAllEffects(false, execInfo.simpleParam);
        execInfo.rcvStatus.ToggleAllEffects(false, execInfo.simpleParam);
    }

    IEnumerator _KenkaSappou_CutRope(KenkaSappouInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The target is the post to cut, shifted vertically by the attacker's size times the
        // multiplier; a size of 40 and a multiplier of 1 give a point 40 above the post.
        Vector2 jumpTarget = execInfo.PostToCutPos + Vector2.up * execInfo.atkSize * execInfo.VerticalMultiplier;
        RingCamera.ZoomInFree(execInfo.PostToCutPos.x, execInfo.PostToCutPos.y, 0.25f);
        execInfo.atkBall.SetCommonJumpTurnTo(jumpTarget, 200.0f, 3f, 0.0f, (int)execInfo.HorizontalMultiplier);

        // Waits for the landing before the sound plays and the selected ropes are pulled to the
        // jump target.
        yield return execInfo.atkBall.WaitForConfReady();

        SoundManagerUI.Instance.PlaySE(SeId.SE_33);

        execInfo.ropeToPull.ForEach((_rt) =>
        {
            execInfo.ringRopeEff.script.PullIndividualRope(_rt, jumpTarget);
        });
    }

    IEnumerator _KenkaSappou_BringRope(KenkaSappouInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 pullTarget = execInfo.NearestPostToEnemyPos;

        execInfo.atkStatus.SetCharaPat(DISPPAT.ATACK);
        // The attacker is turned around when the enemy is on the top side of the ring.
        execInfo.atkBall.SetOffsetRotZ(execInfo.IsEnemyOnTopRing ? 180 : 0);
        RingCamera.ZoomInFree(pullTarget.x, pullTarget.y, 0.25f);

        Vector3 curPos = execInfo.atkPos;

        // Over 0.3 s the attacker slides to the post nearest the enemy, and every frame each
        // selected rope end is dragged to the attacker's new position.
        yield return Fade.FloatFade(
            (_t) =>
            {
                Vector3 atkPos = NikuEase.Lerp(curPos, pullTarget, _t);
                execInfo.atkStatus.nowpos = atkPos;
                execInfo.atkBall.SetPos(atkPos);

                execInfo.ropeToPull.ForEach((_rt) =>
                {
                    execInfo.ringRopeEff.script.PullIndividualRope(_rt, atkPos);
                });
            },
            0.3f
        );
        // Once the drag ends, the rope copies are hidden and the main rope effect takes over,
        // pivoting at that same post.
        execInfo.ropeToPull.ForEach((_rt) =>
        {
            execInfo.ringRopeEff.script.DispCommonRope(false, _rt);
        });
        yield return YieldInstructionCache.WaitForFixedUpdate;
        execInfo.mainEff.script.SetPivot(execInfo.NearestPostToEnemyPos);
        execInfo.mainEff.script.PullRopeOne(pullTarget);
        execInfo.mainEff.SetActive(true);
    }
    #endregion
}
