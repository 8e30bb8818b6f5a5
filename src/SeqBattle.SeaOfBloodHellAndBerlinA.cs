/*
 * Runs a character special skill on the ring. The attacking character is hidden and an effect
 * object stands in for it. Two hand effects then pinch the receiver, launch it, strike it from
 * alternating sides, clamp it again and drop onto it for a final shock-wave hit. A single
 * SeaOfBloodHellInfo carries ids, positions, damage, the effect objects, the parallel hand and
 * sprite lists and the rotation flags through setup, the coroutines and Exit. The coroutines index
 * hands 0 and 1 and expect setup to have filled both lists; Exit destroys what setup created and
 * restores display, idle and gauges. The BerlinA region makes the phase character the skill user,
 * derives its skill direction from the input vector and starts its phase coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

/// <summary>
/// リング上の全体挙動
/// </summary>
public partial class SeqBattle : UIBase {

    /// <summary>
    /// Returns false only when a created hand effect has no UISprite child; otherwise true once the
    /// effect object and both hands are ready.
    /// </summary>
    private bool SeaOfBloodHellSetUp(SeaOfBloodHellInfo _sklInfo) {
        // ダメージ計算
        _sklInfo.hitWeak = ChkHitWeak(_sklInfo.rcvId, _sklInfo.atkId);
        // Damage is computed once here and reused as the base for every hit call in JunkAttack,
        // PutJunkHand and FallDownDamage.
        _sklInfo.hitDamage = GetSkillDamageWeakCheck(_sklInfo.rcvId, _sklInfo.hitWeak);

        // 各リングの範囲判定
        // * セットアップ段階なので、吹っ飛びの判定は全て外のリングで行う
        SeaOfBloodHellFilterBackOutsideOfCircle(_sklInfo, _sklInfo.rcvPos);

        // リング非表示
        _DispSpChrEffectJump(false, new int[]{_sklInfo.atkId, _sklInfo.rcvId});

        // リング吹き出し非表示
        _sklInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        // Both gauges are hidden; Exit always shows the attacker's again but the receiver's only
        // if it is still alive.
        _sklInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        
        // リングのキャラアイドル状態の停止
        _sklInfo.atkBall.ChgChrIdleOFF();
        // Exit turns the attacker's idle back on, and the receiver's only when it survives.
        _sklInfo.rcvBall.ChgChrIdleOFF();

        // 汎用エフェクトからクエスを取得
        _sklInfo.charaEffect = new SpSkillEffect<GameObject>(_sklInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);

        // ParticleEffectが参照できれば手のエフェクト用リソースを読み込み、受け皿用意
        for (int i = 0; i < 2; i++) {
            SpSkillEffect<GameObject> junkHand;
            // Runs twice, giving hand 0 and hand 1; later code relies on exactly these two
            // indices, and FallDownDamage uses only hand 0.
            if ((junkHand = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Hand")) != null) {
                _sklInfo.junkHandEffectList.Add(junkHand);
                UISprite junkHandSprite;
                // Reads the hand just added at index i, so junkHandSpriteList[i] stays paired with
                // junkHandEffectList[i] and controls that hand's alpha.
                if ((junkHandSprite = _sklInfo.junkHandEffectList[i].obj.GetComponentInChildren<UISprite>()) != null) {
                    _sklInfo.junkHandSpriteList.Add(junkHandSprite);
                } else {
                    // Stops at the first hand without a sprite; that hand stays in the effect
                    // list, and Exit destroys whatever the list holds.
                    return false;
                }
            }
        }
        

        // 幅調整
        float tmpSca = (1f / RingCashManager.GetCharaSize(_sklInfo.atkId)) * _sklInfo.atkStatus.chrScale;
        // Divides the attacker's scale by its character size; for example size 2 and chrScale 1.5
        // give 0.75 on x and y.
        _sklInfo.charaEffect.localScale = new Vector3(tmpSca, tmpSca, 1f);
        // リングのスケールと合わせる
        foreach (SpSkillEffect<GameObject> junkHand in _sklInfo.junkHandEffectList) {
            // Hands use chrScale directly, without the size division applied to the effect object.
            junkHand.localScale = new Vector3(_sklInfo.atkStatus.chrScale, _sklInfo.atkStatus.chrScale, 1f);
        }

        return true;
    }

    /// <summary>
    /// Phase中心からの円の内外でリングをスキルの対象か否か切り分ける(勝手に飛んでいったりするのを防ぐ)
    /// </summary>
    /// <param name="_sklInfo">Skill info.</param>
    /// <param name="_center">円の中心座標</param>
    private void SeaOfBloodHellFilterBackOutsideOfCircle(SeaOfBloodHellInfo _sklInfo, Vector3 _center) {
        // Only characters passing isTargetChr are considered for the circle test.
        List<ChrStatus> targetChrList = G_Ring.ChrList.FindAll(aChrStatus => aChrStatus.isTargetChr());
        List<ChrStatus> outsideChrList = targetChrList.FindAll(aChrStatus => 
            {
                // The radius grows by each character's own sizeH, so touching counts; radius 100
                // and sizeH 30 accept a distance under 130.
                float resultShockWaveRadius = _sklInfo.shockWaveRadius + aChrStatus.sizeH;
                // 攻撃を受けたキャラは無条件で外に吹き飛ばす
                if (aChrStatus.getChrid() == _sklInfo.rcvId) {
                    return true;
                }
                // Strict less-than: a character exactly on the widened radius is not picked, while
                // the receiver is always picked by the check above.
                return NikuMath.GetPoint2Dist(_center, aChrStatus.nowpos) < resultShockWaveRadius;
            });
        // The skill mode is started before the picked characters are passed on to
        // CommonDropOtherToFilterBack.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, true);
        CommonDropOtherToFilterBack(_sklInfo, outsideChrList);
    }

    private IEnumerator SeaOfBloodHellExit(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 今回生成したオブジェを削除しておく

        IDestroyableExtensions.SafeDestroy(_sklInfo.charaEffect);

        // Destroys each hand that setup added, including one left there by an early false return.
        foreach (SpSkillEffect<GameObject> junkHand in _sklInfo.junkHandEffectList) {
            IDestroyableExtensions.SafeDestroy(junkHand);
        }

        // Both lists are emptied together so a later setup on the same info starts at index 0 and
        // keeps effect i paired with sprite i.
        _sklInfo.junkHandEffectList.Clear();
        _sklInfo.junkHandSpriteList.Clear();

        // 各リングを復活
        _DispSpChrEffectJump(true, new int[]{_sklInfo.atkId, _sklInfo.rcvId});

        // ゲージ復活
        _sklInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();

        // リングのアイドル復活
        _sklInfo.atkBall.ChgChrIdleON();

        // ダメージ受けた側は生存してるか死んでるか確認しつつ色々やる
        if (isChrAlive(_sklInfo.rcvId)) {
            _sklInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            // Clears the Z rotation left by the spins in JunkAttack and RcvRot before idle
            // resumes.
            _sklInfo.rcvBall.SetOffsetRotZ(0f, false);
            _sklInfo.rcvBall.ChgChrIdleON();
            _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
        }

        // Clears the same flag values that AtkTurnToBack sets on the attacker and the receiver.
        _sklInfo.atkStatus.clrStatusFlag(268435456ul);
        _sklInfo.rcvStatus.clrStatusFlag(134217728ul);

        // Exit completes only after the 0.25 s camera zoom-out has finished.
        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
    }

    private IEnumerator SeaOfBloodHellShootUp(SeaOfBloodHellInfo _sklInfo) {
        yield return this.WaitForFixedSeconds(0.3f);

        // The attacker's own sprite is hidden while the effect object is shown; AtkReturnRing
        // reverses both.
        _sklInfo.atkBall.SetCharaDispOFF();
        _sklInfo.atkBall.BackFireSetRenderQueueAdjuster(_sklInfo.charaEffect.obj.GetComponentInChildren<UISprite>());
        _sklInfo.charaEffect.SetActive(true);   // クエス本体を配置
        List<Coroutine> crList = new List<Coroutine>();

        // クエスの最終座標に向けて動かしながら、手を乗っける→絨毯を貼る
        crList.Add(StartCoroutine(SeaOfBloodHellAtkTurnToBack(_sklInfo)));
        // First clamp: no rotation, 0.1 s approach, 0.5 s hold, hands fading in; it runs alongside
        // the attacker's move and both are awaited.
        crList.Add(StartCoroutine(SeaOfBloodHellJunkClush(_sklInfo, 0.1f, 0f, 0.5f, true)));

        yield return this.WaitForCoroutineGroup(crList);
        crList.Clear();

        // そのままクエスを当てる
        crList.Add(StartCoroutine(SeaOfBloodHellRemoveJunkHand(_sklInfo)));
        // Hands retract while the receiver is launched upward; the next stage starts when both are
        // done.
        crList.Add(StartCoroutine(SeaOfBloodHellRcvShootUp(_sklInfo)));

        yield return this.WaitForCoroutineGroup(crList);
    }

    private IEnumerator SeaOfBloodHellAtkTurnToBack(SeaOfBloodHellInfo _sklInfo) {

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 攻撃側のキャラを受け方向に移動しながら裏返す(飛んでいく)
        Vector3 stPos = _sklInfo.atkPos;
        // Half of the two widths combined, to the left when firstHitLeftFlg is set; sizeH 40 and
        // 60 give −50 or +50.
        float edPosX = (_sklInfo.atkStatus.sizeH + _sklInfo.rcvStatus.sizeH) * (_sklInfo.firstHitLeftFlg ? -0.5f : 0.5f);
        // The attacker ends beside the receiver, raised by the receiver's sizeH times
        // MIXER_SCA_UP_MOVE.
        Vector3 edPos = _sklInfo.rcvPos + (Vector3.up * _sklInfo.rcvStatus.sizeH * MIXER_SCA_UP_MOVE) + (Vector3.right * edPosX);
            
        // フラグを立てておく
        _sklInfo.atkStatus.setStatusFlag(268435456ul);
        _sklInfo.rcvStatus.setStatusFlag(134217728ul);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // Moves the attacker's actual position, not an offset, linearly over 0.3 s.
            _sklInfo.atkStatus.setNowPos(NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.Linear), false);
        }, 0.3f, false));
    }

    /// <summary>
    /// 両手で受け側を左右から挟み込む。_rot は挟む向き、_moveTime で寄せて _waitTime だけ止める。
    /// 最初の一回(_firstFlg)は手が寄りながら浮かび上がる。
    /// </summary>
    private IEnumerator SeaOfBloodHellJunkClush(SeaOfBloodHellInfo _sklInfo, float _moveTime, float _rot, float _waitTime, bool _firstFlg = false) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Includes the receiver's current offset so later clamps follow it while it is lifted.
        Vector3 centerPos = _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos();
        List<Vector3> stPosList = new List<Vector3>();
        List<Vector3> edPosList = new List<Vector3>();
        float sidePos = 1f;

        // 手0は左、手1は右から、受け側の幅2つ分から幅1つ分まで寄せる
        for (int i = 0; i < 2; i++) {
            // sidePos flips from +1 to −1, so at rot 0 with sizeH 50, hand 0 goes from x−100 to
            // x−50 and hand 1 from x+100 to x+50.
            Vector3 sideVec = Vector3.right.GetZRotated(_rot) * sidePos;
            stPosList.Add(centerPos - sideVec * (_sklInfo.rcvStatus.sizeH * 2f));
            edPosList.Add(centerPos - sideVec * _sklInfo.rcvStatus.sizeH);
            _sklInfo.junkHandEffectList[i].localPosition = stPosList[i];
            _sklInfo.junkHandEffectList[i].localRotation = Quaternion.Euler(Vector3.forward * _rot);
            // On the first clamp hands start invisible and their alpha follows _t; otherwise they
            // appear fully opaque at once.
            _sklInfo.junkHandSpriteList[i].alpha = _firstFlg ? 0f : 1f;
            _sklInfo.junkHandEffectList[i].SetActive(true);
            sidePos *= -1f;
        }

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            for (int i = 0; i < 2; i++) {
                // QuadIn makes the hands speed up as they close on the receiver.
                _sklInfo.junkHandEffectList[i].localPosition = NikuEase.Lerp(stPosList[i], edPosList[i], _t, NikuEase.EASING.QuadIn);
                if (_firstFlg) {
                    _sklInfo.junkHandSpriteList[i].alpha = _t;
                }
            }
        }, _moveTime, false));

        // Holds the clamped pose for _waitTime before the caller continues.
        yield return this.WaitForFixedSeconds(_waitTime);
    }

    private IEnumerator SeaOfBloodHellRemoveJunkHand(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float sidePos = 1f;
        List<Vector3> stPosList = new List<Vector3>();
        List<Vector3> edPosList = new List<Vector3>();

        // 両手を画面外へ引っ込めて非表示に
        foreach (SpSkillEffect<GameObject> junkHand in _sklInfo.junkHandEffectList) {
            stPosList.Add(junkHand.localPosition);
            // The target ignores the receiver's offset and sits two widths out, hand 0 to the left
            // and hand 1 to the right.
            edPosList.Add(_sklInfo.rcvPos - (Vector3.right * (_sklInfo.rcvStatus.sizeH * 2f * sidePos)));
            sidePos *= -1f;
        }
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            for (int i = 0; i < 2; i++) {
                _sklInfo.junkHandEffectList[i].localPosition = NikuEase.Lerp(stPosList[i], edPosList[i], _t, NikuEase.EASING.Linear);
            }
        }, 0.1f, false));

        foreach (SpSkillEffect<GameObject> junkHand in _sklInfo.junkHandEffectList) {
            // Hands are only deactivated; their alpha and position stay for the next use to
            // overwrite.
            junkHand.SetActive(false);
        }
    }

    private IEnumerator SeaOfBloodHellRcvShootUp(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Only the display offset rises; rcvPos is left unchanged, so later code adds GetOffsetPos
        // for the shown position.
        Vector2 edPos = Vector2.up * 200f;

        // 相手が上に吹き飛んでいく
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(Vector3.zero, edPos, _t, 
                NikuEase.EASING.SinOut));
        }, 0.2f, false));
    }

    private IEnumerator SeaOfBloodHellJunkAttack(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Starts from the offset left by RcvShootUp, 200 up, and settles to 1.5 sizeH above the
        // receiver.
        Vector2 stOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
        Vector2 edOffsetPos = Vector2.up * _sklInfo.rcvStatus.sizeH * 1.50f;

        // 頂点地点で一呼吸いれる
        UnityEngine.Coroutine crFall = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, 
                NikuEase.EASING.SinIn));
        }, 0.1f, false));

        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);

        // 上昇後、落下してくる手と交互に当たる演出
        bool leftHandFlg = true;
        for (int i = 0; i < 3; i++) {
            // A true flag uses hand 1, which slides from the right to the left; with sizeH 50 it
            // goes from x+100 to x−100, and hand 0 goes the other way next.
            int junkNum = leftHandFlg ? 1 : 0;
            Vector3 stJunkPos = _sklInfo.rcvPos - ((leftHandFlg ? Vector3.left : Vector3.right) * (_sklInfo.rcvStatus.sizeH * 2f));
            Vector3 edJunkPos = _sklInfo.rcvPos - ((leftHandFlg ? Vector3.right : Vector3.left) * (_sklInfo.rcvStatus.sizeH * 2f));

            _sklInfo.junkHandEffectList[junkNum].localPosition = stJunkPos;
            _sklInfo.junkHandEffectList[junkNum].SetActive(true);
            _sklInfo.junkHandSpriteList[junkNum].alpha = 1f;

            UnityEngine.Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                _sklInfo.junkHandEffectList[junkNum].localPosition = NikuEase.Lerp(stJunkPos, edJunkPos, _t, NikuEase.EASING.Linear);
            }, 0.2f, false));

            // The hit waits for the previous fall or bounce to finish, while the hand slide keeps
            // running.
            yield return crFall;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
            // The onomatopoeia height alternates between 150 and JRS_TRNS_INIT_TY with the hand
            // side.
            _StartSkillOnomatopoeia(_sklInfo.atkId, leftHandFlg ? 150f : JRS_TRNS_INIT_TY, 130, true, 1.0f, 1.0f);
            _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos, 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
            // Each hand strike counts as one hit marked LAST, and the returned value is what gets
            // displayed.
            int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _hitcnt : 1,
                _hitCntType : NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage);

            // 被害者の落下動作
            stOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
            edOffsetPos = Vector2.up * 200f;
            float edRot = -1080f;
            
            // 位置調整
            if (i != 2) {
                crFall = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                    _sklInfo.rcvBall.SetOffsetPos(NikuEase.LerpWave(stOffsetPos, edOffsetPos, _t, 
                        NikuEase.EASINGWAVE.QuadOutInWave));
                    _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(0f, edRot, _t, NikuEase.EASING.Linear), false);
                }, 0.4f, false));
            }
            else {
                crFall = StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                    _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, edOffsetPos, _t, 
                        NikuEase.EASING.QuadOut));
                }, 0.2f, false));

                // RcvRot spins until PutJunkHand clears isEnemyRotating, so this flag must be set
                // before that coroutine starts.
                _sklInfo.isEnemyRotating = true;
                _sklInfo.enemyRotTime = 0.3f;
                StartCoroutine(SeaOfBloodHellRcvRot(_sklInfo));
            }


            // 殴られた手が被害者よりも遅く戻ってくる演出
            yield return cr;
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                _sklInfo.junkHandSpriteList[junkNum].alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
            }, 0.1f, false));

            _sklInfo.junkHandEffectList[junkNum].SetActive(false);
            // Alpha is reset after deactivation so the hand's next use starts visible.
            _sklInfo.junkHandSpriteList[junkNum].alpha = 1f;

            leftHandFlg = !leftHandFlg;

            yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        }

        // 離れる

        yield return StartCoroutine(SeaOfBloodHellAtkJump(_sklInfo));
    }

    private IEnumerator SeaOfBloodHellRcvRot(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float JumpAngle = -1080f;
        float elapsedTime = 0f;
        while (_sklInfo.isEnemyRotating) {
            // A zero or negative duration ends the loop instead of dividing by it below.
            if (_sklInfo.enemyRotTime <= 0f) {
                break;
            }
            var tmpAngle = NikuEase.Lerp(0f, JumpAngle, elapsedTime / _sklInfo.enemyRotTime, 
                NikuEase.EASING.Linear);
            _sklInfo.rcvBall.SetOffsetRotZ(tmpAngle, false);
            yield return YieldInstructionCache.WaitForFixedUpdate;
            elapsedTime += Time.fixedDeltaTime;
            // The elapsed time wraps, so the angle repeats 0 to −1080 every enemyRotTime; with 0.3
            // s that is three turns per 0.3 s, until the flag is cleared.
            if (elapsedTime > _sklInfo.enemyRotTime) {
                elapsedTime -= _sklInfo.enemyRotTime;
            }
        }
    }

    private IEnumerator SeaOfBloodHellAtkJump(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        yield return CommonOffsetJumpPreliminaryMove(_sklInfo.atkStatus);
        // Sets an offset move from zero to 200 up, then waits until the ball reports ready.
        _sklInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 200f, 4f);

        yield return StartCoroutine(_sklInfo.atkBall.WaitForConfReady());
    }

    private IEnumerator SeaOfBloodHellPutJunkHand(SeaOfBloodHellInfo _sklInfo) {

        yield return YieldInstructionCache.WaitForFixedUpdate;

        bool onomatopeFlg = true;

        // 手を被害者地点に君臨させる演出
        for (int i = 0; i < 3; i++) {

            // 被害者の後方から手を結界に向けて生成
            float randRot = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0f);
            yield return StartCoroutine(SeaOfBloodHellJunkClush(_sklInfo, 0.2f, randRot, 0.2f));

            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1f);
            _StartSkillOnomatopoeia(_sklInfo.atkId, onomatopeFlg ? 150f : JRS_TRNS_INIT_TY, 130, true, 1.0f, 1.0f);
            // The effect lands at the receiver's shown position, offset included, unlike
            // JunkAttack, which uses rcvPos alone.
            _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos(), 0.2f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);
            int tmpDamage = (int)BKUP_SP_UpdateDmage(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _hitcnt : 1,
                _hitCntType : NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, tmpDamage);

            // 手をフェードして消す
            yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
                for (int j = 0; j < 2; j++) {
                    _sklInfo.junkHandSpriteList[j].alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
                }
            }, DEVIL_WAIT_TIME, false));


            for (int j = 0; j < 2; j++) {
                _sklInfo.junkHandEffectList[j].SetActive(false);
                // Alpha is reset while the hands are inactive; later clamps also set it to 1
                // because _firstFlg is false.
                _sklInfo.junkHandSpriteList[j].alpha = 1f;
            }

            onomatopeFlg = !onomatopeFlg;
        }

        // Ending the clamps stops the endless spin started in JunkAttack.
        _sklInfo.isEnemyRotating = false;
    }

    private IEnumerator SeaOfBloodHellFallDownDamage(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        List<Coroutine> crList = new List<Coroutine>();

        // 被害者をきりもみ状態に回転させる
        float stRot = _sklInfo.rcvBall.GetOffsetRotZ();
        // Spins toward 180 when starting below 180, else toward −180; for example 90 goes to 180.
        float edRot = (stRot < 180f) ? (180f) : (-180f);
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.rcvBall.SetOffsetRotZ(NikuEase.Lerp(stRot, edRot, _t, NikuEase.EASING.Linear), false);
        }, 0.15f, false)));

        // 手を被害者の上から手を落下させて当てる
        Vector3 stPos = _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos() + (Vector3.up * _sklInfo.rcvStatus.sizeH * 2f);
        Vector3 edPos = _sklInfo.rcvPos + (Vector3)_sklInfo.rcvBall.GetOffsetPos() + (Vector3.down * _sklInfo.rcvStatus.sizeH * 1f);
        _sklInfo.junkHandEffectList[0].localPosition = stPos;
        _sklInfo.junkHandEffectList[0].localRotation = Quaternion.Euler(Vector3.forward * KMO_TURN_ROT);
        _sklInfo.junkHandEffectList[0].SetActive(true);
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.junkHandEffectList[0].localPosition = NikuEase.Lerp(stPos, edPos, _t, NikuEase.EASING.QuadIn);
        }, 0.15f, false)));

        yield return this.WaitForFixedSeconds(0.1f);

        // 萎縮を戻す
        Vector2 stOffsetPos = _sklInfo.rcvBall.GetOffsetPos();
        crList.Add(StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.rcvBall.SetOffsetPos(NikuEase.Lerp(stOffsetPos, Vector2.zero, _t, NikuEase.EASING.QuadIn));
        }, 0.1f, false)));

        // Waits for the spin, the hand drop and the return to finish before damage.
        yield return this.WaitForCoroutineGroup(crList);

        // ダメージ演出
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
        G_BoundEffect.SetBoundEx(50d, 0.1f, false, 15, false);
        _StartSkillOnomatopoeia(_sklInfo.atkId, 150f, 130, true, 1.0f, 1.0f);
        GimicManager.Instance.SetGimicPrefab(_sklInfo.rcvPos.x, _sklInfo.rcvPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5, 1, 1, null);
        ShowCommonShockWaveEffect(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius);
        // Applies the shock wave to characters within the same radius used for the filter in
        // setup.
        ShockWaveHitCheckAndDamageWithAddStatusVs1(_sklInfo, _sklInfo.rcvPos, _sklInfo.shockWaveRadius, 3, false);
        // Read before the final update; the shown number is the new total minus this, so 300 read
        // and 1200 returned shows 900.
        int tmpDamage = _sklInfo.rcvStatus.getSklDmage();
        _sklInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.hitDamage, _hitcnt : 14,
            _hitCntType : NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_sklInfo.rcvId, _sklInfo.atkId, _sklInfo.totalDamage - tmpDamage);
        _sklInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        // ヒットエフェクト
        _SetSkillHitEffect(_sklInfo.atkId, _sklInfo.rcvId, _sklInfo.rcvStatus.nowpos, 0.25f, false, _sklInfo.hitWeak, _sklInfo.atkStatus);

        // 手を消す
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            _sklInfo.junkHandSpriteList[0].alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.Linear);
        }, 0.2f, false));

        // Only hand 0 is used here; its alpha stays 0 until Exit destroys it.
        _sklInfo.junkHandEffectList[0].SetActive(false);
    }

    private IEnumerator SeaOfBloodHellAtkReturnRing(SeaOfBloodHellInfo _sklInfo) {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 stPos = _sklInfo.atkBall.GetOffsetPos();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t => {
            // The attacker's offset returns from its jump height to zero over 0.3 s before its
            // sprite reappears.
            _sklInfo.atkBall.SetOffsetPos(NikuEase.Lerp(stPos, Vector2.zero, _t, NikuEase.EASING.Linear));
        }, 0.3f, false));

        _sklInfo.atkBall.SetCharaDispON();
        _sklInfo.charaEffect.SetActive(false);
    }

    #region BerlinA
    public void PhaseBerlinAStart () {
        // Public entry that only forwards to the private start below.
        _PhaseBerlinAStart ();
    }

    public void BerlinASkillArrow (bool _firstFlag ) {
        _InputAreaScale (_firstFlag, 90f, 1.0f );
    }

    private void _PhaseBerlinAStart () {
    
        // Clears any Z rotation and sets the wait pose before the skill starts.
        G_ChrBall [G_Ring.G_PhaseID].SetOffsetRotZ (0f, false)  ;
        SetCharaPat ( G_Ring.G_PhaseID , NIKU_ENUMS.DISPPAT.WAIT );
        
        // スキルを使うリングの設定
        G_SklUseID = G_Ring.G_PhaseID;
        StartSP ( NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false );

        // 入力された位置情報を扱いやすい形に
        Vector2 stpos = new Vector2(G_VectED.x,G_VectED.y);
        Vector2 edpos = new Vector2(G_VectST.x,G_VectST.y);

        // 停止判定
        if((edpos.x - stpos.x == 0f) && (edpos.y - stpos.y == 0f)) {
            edpos = new Vector2(edpos.x, edpos.y - 1f);
        }

        G_Ring.ChrList[G_Ring.G_PhaseID].setSklDir(NikuMath.GetPoint2Ang(stpos, edpos));
        G_Ring.ChrList[G_Ring.G_PhaseID].setSklPow(1f);

        // The move direction is the skill direction turned by 90 degrees.
        G_Ring.ChrList[G_Ring.G_PhaseID].setMoveDir(G_Ring.ChrList[G_Ring.G_PhaseID].getSklDir() + 90f);
        SetPhaseSts( PHASE_STS.SKLEXECWAIT );

        // The phase coroutine is started only after the direction, power and SKLEXECWAIT status
        // are set.
        StartCoroutine(this._PhaseSP_BerlinA());
    }
    #endregion


}
