/*
 * Runs two special-skill sequences for the battle scene, each carrying its state in one info
 * object that every step reads and writes. For the dango skill, AridangoSetup must run first: it
 * creates the dango effect, gathers the nearby targets and fills HitIdDictionary with one hidden
 * clone image per character. The coroutines then spin, roll, lift and throw the receiver, growing
 * the dango as targets are touched, before damage is applied and AridangoExit destroys the effect
 * and restores visuals. The kiss skill is chained by a single coroutine that moves the phase from
 * SKLEXECWAIT to TURNEND around a dash, a cut-in, kiss throws and damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;




using NORVIRIX;
using Beltelio;

public partial class SeqBattle : UIBase
{
    #region ありだんご
    bool AridangoSetup(AridangoInfo _spInfo)
    {
        // The effect is parented to the receiver's ball, so it follows the receiver wherever later
        // steps move that ball.
        _spInfo.DangoEffect = new SpSkillEffect<AridangoEffect>(_spInfo.rcvBall.GetTrans().gameObject, SpSkillEffectPrefabType.Main);
        // If any part of the effect is missing, setup returns false before any character state has
        // been touched, so the caller has nothing to undo.
        if(!_spInfo.DangoEffect.script || !_spInfo.DangoEffect.script.BaseTrans || !_spInfo.DangoEffect.obj)
        {
            // エフェクト読み込みに失敗したので、演出を出さずに処理を終わらせる
            return false;
        }
        
        // 演出対象のキャラを取得
        _spInfo.TargetCharaList = CommonDropToFilterBackOutsideOfCircleAndGetList(_spInfo, _spInfo.rcvPos, 190f, _spInfo.rcvStatus);
        // The id array lists attacker and receiver first, then the characters found within 190
        // units of the receiver; e.g. attacker 0, receiver 3 and targets 5 and 7 give [0, 3, 5,
        // 7]. AridangoExit uses the same array to turn jumps back on.
        var ids = new List<int>{_spInfo.atkId, _spInfo.rcvId};
        _spInfo.TargetCharaList.ForEach(aStatus =>
        {
            int _id = aStatus.chrid;
            ids.Add(_id);
        });
        _spInfo.TargetCharaIds = ids.ToArray();

        // 存在するキャラのジャンプを一旦すべて停止
        _DispSpChrEffectJump(false, _spInfo.TargetCharaIds);
        
        // ボスとオーラを消す
        AridangoAuraEffectsOnOff(false, _spInfo.TargetCharaIds);
        
        // 演出開始/攻撃者と弱点がついている敵のUIが出るように
        // UIはものを用意しておいて、Activateで描画オンオフ

        // 演出対象のキャラに対して演出終了待機ようのUI作成
        foreach (var charaId in _spInfo.TargetCharaIds)
        {
            // The status is looked up before the skip checks, so every id must be a valid index
            // into G_Ring.ChrList.
            var status = G_Ring.ChrList[charaId];
            // Skipping ids already in the dictionary keeps Dictionary.Add from throwing when an id
            // appears twice or setup is repeated on the same info.
            if(_spInfo.HitIdDictionary.ContainsKey(charaId))
            {
                // すでに足りてる
                continue;
            }
            else
            {
                if (charaId == _spInfo.atkId)
                {
                    // 攻撃者は不要
                    continue;
                }
                else
                {
                    // Only the receiver is flagged as the weak point; because Item1 also serves as
                    // the "already absorbed" flag in AridangoDangoHitCheckAction, the receiver is
                    // never counted as a hit there.
                    bool isWeakPoint = charaId == _spInfo.rcvId;
                    var aryDango = status.chrBall.AriDangoCloneMyChrImg(_spInfo.DangoEffect.obj, isWeakPoint);
                    // Each entry pairs the absorbed/weak flag with that character's clone image,
                    // which stays hidden until it is absorbed.
                    _spInfo.HitIdDictionary.Add(charaId, SimpleTuple.Create(isWeakPoint, aryDango));
                }
            }
        }
        return true;
    }


    /// <summary>
    /// キャラの演出のオーラとオーラアイコンを一時的に非表示に変更
    /// </summary>
    private void AridangoAuraEffectsOnOff(bool _b, params int[] _ids)
    {
        // Passing false hides boss fire, weak-point display, life gauge, idling and back fire for
        // each id; passing true restores them, and the params array lets AridangoExit restore one
        // id at a time.
        foreach (int chrId in _ids)
        {
            ChrStatus charaStatus = G_Ring.ChrList[chrId];
            ChrBall charaBall = G_ChrBall[chrId];
            
            charaBall._DispBossFire(_b);
            charaBall.SetWeakStatus(_b);
            charaStatus.ControlLifeGaugeIfMyClientEnemy(_b);
            charaBall.ControlCharacterIdling(_b);
            charaBall.DispBackFire(_b);
        }
    }


    IEnumerator AridangoHold(AridangoInfo _spInfo)
    {
        // Every Aridango coroutine starts by waiting one fixed update so its position changes
        // begin on a physics step.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The small jump fully finishes before the spin starts, because each nested coroutine is
        // awaited in turn.
        yield return StartCoroutine(AridangoHoldSmallJump(_spInfo));

        yield return StartCoroutine(AridangoHoldSpin(_spInfo));
    }


    /// <summary>
    /// 短いジャンプ
    /// </summary>
    IEnumerator AridangoHoldSmallJump(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker jumps from its position toward the receiver; waiting for the ball to report
        // ready keeps the spin from starting mid-jump.
        _spInfo.atkBall.SetCommonJump(_spInfo.atkPos, _spInfo.rcvPos, 60, 4);
        yield return StartCoroutine(_spInfo.atkBall.WaitForConfReady());
        // Idle animation is stopped so it does not fight the rotation set during the spin.
        _spInfo.atkBall.ChgChrIdleOFF();
    }


    /// <summary>
    /// 振り回して持ち上げる
    /// </summary>
    IEnumerator AridangoHoldSpin(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // Each flag is a single bit at the enum's index in a 64-bit mask; both flags set here are
        // cleared again right after the fade.
        _spInfo.atkStatus.setStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));
        _spInfo.rcvStatus.setStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.CANT_DIRECTION_CTRL));

        // ←上からスタート→
        G_BoundEffect.SetBoundEndless(5.0);
        // The angle starts from the attacker-to-receiver direction plus 90 and ends at 1170, so
        // the attacker sweeps roughly three turns; e.g. a start of 90 sweeps 1080 degrees in one
        // second, starting slowly under QuadIn.
        var startAngle = (_spInfo.atkPos - _spInfo.rcvPos).GetAngleZ() + 90;
        float endAngle = 360 * 3 + 90;
        yield return StartCoroutine(Fade.FloatFade((float _t) =>
            {
                // キャラが出現したい方向ベクトルを求める          
                float rad = NikuEase.Lerp(startAngle, endAngle, _t, NikuEase.EASING.QuadIn);
                // The sprite is rotated a further 90 degrees so it stays turned relative to its
                // orbit direction.
                _spInfo.atkBall.SetOffsetRotZ(rad + 90, false);

                // The fixed vector (-0.5, -1) is rotated by the current angle and scaled by the
                // attacker's size, which keeps the attacker circling at a size-proportional
                // distance from the receiver.
                var subVect = (new Vector3(-0.5f, -1)).GetZRotated(rad) * _spInfo.atkSize;

                // そのベクトル方向から登場させてほしい
                var startPoint = _spInfo.rcvPos + subVect;
                _spInfo.atkStatus.setNowPos(startPoint, true);
            }, 1f
                ));
        // Ends the endless bound effect started before the spin.
        G_BoundEffect.SetBoundFinish();

        // Flags are cleared so the receiver can turn again and the attacker's boss size rule
        // applies again.
        _spInfo.rcvStatus.clrStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.CANT_DIRECTION_CTRL));
        _spInfo.atkStatus.clrStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));

        // だんごのスケールを小さくして、だんご演出のみオンにする
        _spInfo.DangoEffect.script.BaseTrans.localScale = AridangoInfo.DangoStartScale;
        // The dango appears at its start scale; AridangoDangoHitCheckAction grows it later.
        _spInfo.DangoEffect.SetActive(true);

        // だんごのスケールを小さくしたので一応だんご画像もオン
        if (_spInfo.HitIdDictionary.ContainsKey(_spInfo.rcvId) &&
             _spInfo.HitIdDictionary[_spInfo.rcvId].Item2)
        {
            // The receiver's clone is shown only when an entry with an image exists; setup gives
            // none when the receiver is also the attacker.
            _spInfo.HitIdDictionary[_spInfo.rcvId].Item2.SetActive(true);
        }

        // The receiver's own sprite is hidden so only its clone inside the dango is seen.
        _spInfo.rcvBall.SetCharaDispOFF();
        _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);
    }


    /// <summary>
    /// 再び相手を振り巡らす
    /// </summary>
    IEnumerator AridangoCircularOrbitRoll(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // キャラの位置移動
        yield return StartCoroutine(AridangoStartRollPosMove(_spInfo));

        // Positioning finishes before the roll begins, so the roll starts from the side-by-side
        // layout.
        yield return StartCoroutine(AridangoRollingMove(_spInfo));
    }


    IEnumerator AridangoStartRollPosMove(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both characters ignore boss size growth while rolling; the attacker's flag is cleared in
        // AridangoLiftingPosMove and the receiver's in AridangoExit, but only if it is still
        // alive.
        _spInfo.atkStatus.setStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));
        _spInfo.rcvStatus.setStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));
        
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.atkBall.ClearOffsetRotZ();
        
        // The pair is lined up 320 units above the ring center.
        Vector3 startPivotPos = NIKU.RING_CENTER_POS2 + Vector2.up * 320f;

        Vector3 startAtkPos = _spInfo.atkPos;
        Vector3 startRcvPos = _spInfo.rcvPos;

        // ★ラウンドで2体横並びになる感じで攻撃者と受取側を配置
        float standWidth = (_spInfo.atkSize + _spInfo.rcvSize)*0.4f;
        // The attacker stands to the right by 0.4 of the two sizes combined; e.g. sizes 100 and 60
        // give 64 units.
        Vector3 endAtkPos = startPivotPos + Vector3.right *standWidth;
        Vector3 endRcvPos = startPivotPos;

        // Both characters move in a straight line over 0.3 seconds at the same time.
        yield return StartCoroutine(
            Fade.FloatFade(
                (float _t) =>
                {
                    // 攻撃者
                    var pos_atk = NikuEase.Lerp(startAtkPos, endAtkPos, _t, NikuEase.EASING.Linear);
                    _spInfo.atkStatus.setNowPos(pos_atk, true);

                    // 受取側
                    var pos_rcv = NikuEase.Lerp(startRcvPos, endRcvPos, _t, NikuEase.EASING.Linear);
                    _spInfo.rcvStatus.setNowPos(pos_rcv, true);
                },
                0.3f));
    }


    /// <summary>
    /// ありだんごを振り回す演出
    /// </summary>
    IEnumerator AridangoRollingMove(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // とれた風演出
        Vector2 midPos = NIKU.RING_CENTER_POS2;
        // The orbit pivot starts 320 units below the receiver and drifts to the ring center over
        // the roll.
        Vector2 startPivotPos = _spInfo.rcvPos + Vector3.down * 320f;
        float startAngle = (float)NikuMath.GetPoint2Ang(_spInfo.atkPos, _spInfo.rcvPos) + 90;
        // Ten full turns for the dango's own Z rotation over the roll.
        Vector3 endDangoAngle = Vector3.forward * (360 * 10);

        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);


        // ぐるぐる回る
        yield return Fade.FloatFade(
            (float _t) =>
            {
                // ぐるぐる回る
                float ang = NikuEase.Lerp(KUMO_ROT_DOWNPC, 360 * 3, _t, NikuEase.EASING.Linear);
                // Between the drifting pivot and the shrinking radius, the receiver's path spirals
                // inward toward the center.
                Vector2 pivotPos = NikuEase.Lerp(startPivotPos, midPos, _t, NikuEase.EASING.Linear);

                // ラウンド中は粘土がちょっと内側に来るように細工
                var rad = NikuEase.Lerp(320f, 50f, _t, NikuEase.EASING.QuadIn);
                // The radius shrinks from 320 to 50 with QuadIn, so the orbit stays wide for most
                // of the roll and tightens near the end.
                var pos = pivotPos + Vector2Extensions.GetRotated(Vector2.up, ang) * rad;
                // 受け取りにキャラ位置情報・ボールの座標移動
                _spInfo.rcvStatus.setNowPos(pos, true);
                // Status and ball are both moved so game position and drawn position agree.
                _spInfo.rcvBall.SetPos(pos);

                // ありだんごの移動
                var _TargetToRcv = (float)NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
                // The attacker is kept 2.5 times its size away from the receiver along the angle
                // between the two stored positions.
                var subVector = NikuMath.GetAng2Vect(_spInfo.atkSize * 2.5f, _TargetToRcv);
                _spInfo.atkStatus.setNowPos(pos+subVector, true);
                _spInfo.atkBall.SetPos(pos + subVector);

                var _rcvToTarget = (float)NikuMath.GetPoint2Ang(_spInfo.atkPos, midPos);
                _spInfo.atkBall.SetOffsetRotZ(_rcvToTarget, false);

                // ありだんごぐるぐる Zで回転をかける
                _spInfo.DangoEffect.localEulerAngles = NikuEase.Lerp(Vector3.zero, endDangoAngle, _t, NikuEase.EASING.Linear);

                // Hit checks run on every step of the three-second fade, so any target the
                // receiver passes near during the roll is absorbed.
                AridangoDangoHitCheckAction(_spInfo);
            },
            3f);
        // After the roll the attacker is returned to its wait pose with idle and rotation offset
        // cleared.
        _spInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        _spInfo.atkBall.ChgChrIdleOFF();
        _spInfo.atkBall.ClearOffsetRotZ();
    }


    void AridangoDangoHitCheckAction(AridangoInfo _spInfo)
    {
        // Only the filtered targets are checked; the attacker and receiver are not in this list.
        foreach (var charaStatus in _spInfo.TargetCharaList)
        {
            // The hit radius is 80 plus the target's height; e.g. sizeH 40 means the receiver must
            // come within 120 units.
            float radius = 80f + charaStatus.sizeH;
            float distance = Vector2.Distance(_spInfo.rcvStatus.nowpos2, charaStatus.nowpos2);
            int charaId = charaStatus.chrid;
            // Item1 false means not yet absorbed, so each target is absorbed at most once even
            // though this runs every frame.
            if ( distance <= radius &&
                _spInfo.HitIdDictionary.ContainsKey(charaId) &&
                _spInfo.HitIdDictionary[charaId].Item1 == false)
            {
                // The clone is placed at the face offset inside the dango before being shown.
                _spInfo.HitIdDictionary[charaId].Item2.transform.localPosition = _spInfo.GetFaceOffsetPos;
                _spInfo.HitIdDictionary[charaId].Item2.SetActive(true);
                // The entry is stored back with Item1 set to true so later frames skip this
                // target.
                _spInfo.HitIdDictionary[charaId] =
                    SimpleTuple.Create(true, _spInfo.HitIdDictionary[charaId].Item2);

                // The dango grows by a fixed step per absorbed target, but when the next scale's
                // length would exceed the maximum's length it is set to the maximum instead.
                Vector3 nextScale = _spInfo.DangoEffect.script.BaseTrans.localScale + AridangoInfo.DangoAddScale;
                if (nextScale.magnitude <= AridangoInfo.DangoMaxScale.magnitude)
                {
                    _spInfo.DangoEffect.script.BaseTrans.localScale = nextScale;
                }
                else
                {
                    _spInfo.DangoEffect.script.BaseTrans.localScale = AridangoInfo.DangoMaxScale;
                }
                // Counts absorbed targets for this use.
                _spInfo.NowInvolveNum += 1;

                charaStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
                // The real character is hidden and its damage pose set, since its clone now stands
                // in for it.
                charaStatus.chrBall.SetCharaDispOFF();
                SoundManagerUI.Instance.PlaySE(SeId.SE_25);
            }
        }
    }

    // 攻撃対象を持ち上げる演出
    IEnumerator AridangoLiftingPosMove(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The attacker's boss-size flag from the roll is cleared here and turning is blocked
        // during the lift.
        _spInfo.atkStatus.clrStatusFlag((1ul << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));
        _spInfo.atkStatus.setStatusFlag((1ul << (byte)NIKU_ENUMS.STATUSFLAG.CANT_DIRECTION_CTRL));
        Vector3 startPos = _spInfo.atkPos;
        Vector3 endPos = _spInfo.rcvPos;
        // The attacker moves straight from its stored position to the receiver's over 0.3 seconds.
        yield return StartCoroutine(
            Fade.FloatFade(
                (float _t) =>
                {
                    _spInfo.atkStatus.setNowPos(
                        NikuEase.Lerp(startPos, endPos, _t, NikuEase.EASING.Linear),
                        true);
                },
                0.3f));
    }

    /// <summary>
    /// 攻撃対象をあり団子を持ち上げる
    /// </summary>
    IEnumerator AridangoDangoLifting(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;


        // The lift height is the attacker's size times MIXER_SCA_UP_MOVE plus the info's extra
        // lift rate.
        Vector2 endOffsetPos = Vector2.up * _spInfo.atkSize * MIXER_SCA_UP_MOVE + Vector2.up * _spInfo.GetLiftUpRate;

        // The start position is captured once so each frame adds the eased offset to a fixed
        // origin instead of accumulating.
        Vector2 nowRcvPos = _spInfo.rcvPos;
        yield return StartCoroutine(Fade.FloatFade(
            (float _t) =>
            {
                //だんごを上に持ち上げる
                Vector2 _offsetPos = NikuEase.Lerp(Vector2.zero,endOffsetPos,_t, NikuEase.EASING.Linear);
                _spInfo.rcvStatus.setNowPos(nowRcvPos+_offsetPos, true);
                _spInfo.rcvBall.SetPos(nowRcvPos + _offsetPos);

            }
            ,0.2f));
    }


    /// <summary>
    /// 攻撃対象を投げ飛ばす
    /// </summary>
    IEnumerator AridangoBenkiNagashi(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // 投げ飛ばし時の演出              
        // 掃除機音
        SoundManagerUI.Instance.PlaySE(SeId.SE_115);

        // 掃除機オノマトペ
        _StartSkillOnomatopoeia(_spInfo.atkId, 30, 50,false,1f,1f);

        // The receiver spirals from 100 units below its position into the attacker, with radius
        // 100 shrinking to 5 over five turns, as if pulled in.
        Vector2 midPos = _spInfo.atkPos;
        Vector2 startPivotPos = _spInfo.rcvPos + Vector3.down * 100;
        float startAngle = (float)NikuMath.GetPoint2Ang(_spInfo.rcvPos, _spInfo.atkPos);
        // The receiver's body scale becomes the dango's start scale, which SinIn easing shrinks to
        // zero.
        Vector2 rcvScale = _spInfo.rcvBall.GetBodyScale();

        // 発射
        yield return StartCoroutine(
            Fade.FloatFade(
                (float _t) =>
                {
                    // ぐるぐる回す   
                    float ang = NikuEase.Lerp(KUMO_ROT_DOWNPC, 360 * 5, _t, NikuEase.EASING.Linear);
                    Vector2 pivotPos = NikuEase.Lerp(startPivotPos, midPos, _t, NikuEase.EASING.Linear);
                    var rad = NikuEase.Lerp(100, 5, _t, NikuEase.EASING.Linear);
                    var pos = pivotPos + Vector2Extensions.GetRotated(Vector2.up, ang) * rad;

                    // 受け取りにキャラ位置情報・ボールの座標移動
                    _spInfo.rcvStatus.setNowPos(pos, true);
                    _spInfo.rcvBall.SetPos(pos);

                    // ありだんごぐるぐる Zで回転をかける
                    float _pivotToTarget = (float)NikuMath.GetPoint2Ang(_spInfo.rcvPos, midPos);
                    // The dango is turned toward the attacker's position each frame rather than
                    // spun.
                    _spInfo.DangoEffect.localEulerAngles = Vector3.forward * _pivotToTarget;

                    // 小さくしながら投げる
                    Vector2 scale = NikuEase.Lerp(
                        rcvScale, Vector2.zero, _t, NikuEase.EASING.SinIn);

                    _spInfo.DangoEffect.localScale = scale;
                },
                1.5f));

        // The dango is hidden once it has shrunk away; it is destroyed later in AridangoExit.
        _spInfo.DangoEffect.SetActive(false);
    }

    IEnumerator AridangoEnemiesRingFall(AridangoInfo _spInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // ★画面から落ちる演出
        var co = _spInfo.TargetCharaList.Select(
            _status => _status.chrBall).Select(
                _ball => 
                    StartCoroutine(_ball.ChargeToPos((Vector2)_ball.GetPos() + Vector2.up * 1000, 0.25f))).ToList();

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, co);
    }
    void AridangoRingFallAction(ChrBall _Ball)
    {
        // The ball is shifted 1000 units up, flipped 180 degrees and shown, and its offset then
        // moves back to zero over 4 with the shadow scaling in from nothing.
        Vector3 ringFallPos = Vector2.up * 1000;
        _Ball.SetOffsetPos(ringFallPos);
        _Ball.SetOffsetRotZ(180f, true);
        _Ball.SetShadowScale(Vector3.zero);
        _Ball.SetCharaDispON();
        this.StartCoroutine(_Ball.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));
        _Ball.SetOffsetMove(ringFallPos, Vector2.zero, 4f);
    }

    void AridangoDamageAction(AridangoInfo _spInfo)
    {
        // ダメージ処理実施
        _SetSkillHitEffect(_spInfo.atkId, _spInfo.rcvId, (Vector2)_spInfo.rcvPos, 0.25f, false, false, _spInfo.atkStatus);
        _spInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        int _dmg = (int)GetSkillDmage(_spInfo.rcvId);
        _spInfo.totalDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_spInfo.rcvId, _spInfo.atkId,_dmg, -1, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
        SetHitDmagePos(_spInfo.rcvId, _spInfo.atkId, _spInfo.totalDamage, false, false, true);

        // ボスが倒されていた場合はここで処理を止める
        int _boss = GetBossSlot();
        // Slot -1 means there is no boss; if the boss died from the receiver's hit, no target is
        // damaged and totalDamage holds only the receiver's damage.
        if (_boss != -1 && !isChrAlive(_boss))
        {
            return;
        }


        foreach (var aStatus in _spInfo.TargetCharaList)
        {
            int _target = aStatus.chrid;

            // ダメージ処理実施

            _SetSkillHitEffect(_spInfo.atkId, _target, aStatus.nowpos2, 0.25f, false, false, _spInfo.atkStatus);
            aStatus.ShowLifeGaugeIfMyClientEnemy();

            _dmg = (int)GetSkillDmage(_target);
            // Each target uses hit-count argument 3 and its damage is added to the total.
            int _dmt = (int)ACTUAL_SP_UpdateDamageWithAddStatus(_target, _spInfo.atkId, _dmg, 3, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
            SetHitDmagePos(_target, _spInfo.atkId, _dmt, false, false, true);
            _spInfo.totalDamage += _dmt;

            // ボスが倒されていた場合はここで処理を止める
            if (_boss != -1 && !isChrAlive(_boss))
            {
                // The loop stops right after the hit that killed the boss, so later targets take
                // no damage.
                break;
            }
        }
    }

    void AridangoAssetDestroy(AridangoInfo _spInfo)
    {
        _spInfo.DangoEffect.SafeDestroy();
    }

    void AridangoExit(AridangoInfo _spInfo)
    {
        // The effect is destroyed before restoring visuals; jumps are restored for every id, but
        // aura and display only for the attacker and for characters still alive.
        AridangoAssetDestroy(_spInfo);

        // モデルのジャンプ処理を戻す
        _DispSpChrEffectJump(true, _spInfo.TargetCharaIds);

        // ボスの強化状態などを戻す
        AridangoAuraEffectsOnOff(true, _spInfo.atkId);

        // A dead receiver is left hidden and keeps its boss-size flag.
        if (isChrAlive(_spInfo.rcvId))
        {
            _spInfo.rcvStatus.clrStatusFlag((1UL << (byte)NIKU_ENUMS.STATUSFLAG.IGNORE_BOSS_SIZE_INCREASE));

            _spInfo.rcvBall.ClearOffsetRotZ();
            _spInfo.rcvBall.SetCharaDispON();
            _spInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            // ボスの強化状態などを戻す
            AridangoAuraEffectsOnOff(true, _spInfo.rcvId);
        }

        foreach (var aStatus in _spInfo.TargetCharaList)
        {
            int _target = aStatus.chrid;
            // Dead targets keep their hidden state.
            if (!isChrAlive(_target))
            {
                continue;
            }

            var _targetBall = aStatus.chrBall;
            _targetBall.ClearOffsetRotZ();
            _targetBall.SetCharaDispON();
            aStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);

            // ボスの強化状態などを戻す
            AridangoAuraEffectsOnOff(true, _target);
        }
    }
    #endregion

    #region kiss

    public void PhaseThrowKissStart()
    {
        // Public entry point that just forwards to the private starter.
        _PhaseSP_ThrowKiss_Start();
    }
    
    private void _PhaseSP_ThrowKiss_Start()
    {
        ThrowKissInfo execInfo = new ThrowKissInfo();
        _ThrowKiss_Preparation(execInfo);

        // The phase waits on skill execution until the chain below sets TURNEND.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_ThrowKiss(execInfo)); // 内部で _ThrowKiss_ThrowKiss を呼び出す == チェイン
    }
    
    private IEnumerator _PhaseSP_ThrowKiss(ThrowKissInfo execInfo)
    {
        // Each step of the chain is awaited in order, so the cut-in plays only after the dash ends
        // and damage only after every kiss lands.
        yield return new WaitForFixedUpdate();

        // atk has kiss
        yield return _ThrowKiss_Kiss(execInfo);

        yield return StartCoroutine(
            StartToEndCutinCo(null, null, null)
        );

        yield return _ThrowKiss_ThrowKiss(execInfo);
        yield return _ThrowKiss_Damage(execInfo);
        yield return _ThrowKiss_Finish(execInfo);

        // The mob step receives the total damage collected in the info object.
        yield return StartCoroutine(
            spMobAnaStart(execInfo.totalDamage)
        );

        _ThrowKiss_CleanUp(execInfo);
        
        SetPhaseSts(PHASE_STS.TURNEND);
    }


    private void _ThrowKiss_Preparation(ThrowKissInfo execInfo)
    {
        // Initialize fills the attacker fields from the used skill id; the effects and hiding
        // below read them, so it must come first.
        execInfo.Initialize(G_SklUseID);

        // The skill effect and the attacker's kiss mark are both parented to the attacker's
        // character base.
        execInfo.skillEfc = new SpSkillEffect<GameObject>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
        execInfo.atkKissMark = new SpSkillEffect<ThrowKissKissMark>(execInfo.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "KissMark");

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);

        // Attacker fires and life gauge are hidden for the whole skill.
        execInfo.atkBall.DispBackFire(false);
        execInfo.atkBall._DispBossFire(false);
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
    }

    private IEnumerator _ThrowKiss_Kiss(ThrowKissInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Direction and sprite rotation come from the same angle between G_VectED and G_VectST,
        // the sprite with a further 90 degrees.
        execInfo.atkStatus.setMoveDir((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST));
        execInfo.atkStatus.setMoveSpd(RingCashManager.GetCharaBaseSpd(execInfo.atkId));
        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.ATACK);

        // 突進処理
        execInfo.atkBall.SetOffsetRotZ((float)NikuMath.GetPoint2Ang(G_VectED, G_VectST) + 90f);

        // The dash counts as a normal attack, is capped by the current skill setting's
        // multi-target count, and ignores extra objects and rope damage.
        SPMovementInfo movement = new SPMovementInfo();
        movement.ExecInfo = execInfo;
        movement.IsTreatAsNormalAttack = true;
        movement.MultiTargetMaxCount = GetCurrentSpSetting().multiTargetMaxCount;
        movement.MovingChrStatus = execInfo.atkStatus;
        movement.IsImageDirectionChanged = true;
        movement.IsAffectedByExObject = false;
        movement.IsDamagedByRope = false;
        // Every character hit during the dash gets its own kiss mark playing its kiss animation,
        // kept in kissMarkList, and its life gauge hidden.
        movement.OnHitAttackTarget = (ChrStatus _cs) =>
        {
            // ヒットした対象にキスマークを付ける。
            SpSkillEffect<ThrowKissKissMark> throwKissKissMarkEfc = new SpSkillEffect<ThrowKissKissMark>(_cs.chrBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "KissMark");
            execInfo.kissMarkList.Add(throwKissKissMarkEfc);
            throwKissKissMarkEfc.SetActive(true);
            StartCoroutine(throwKissKissMarkEfc.script.Kiss());
            _cs.HideLifeGaugeIfMyClientEnemy();
        };

        yield return _SPMovement(movement);

        execInfo.atkStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        execInfo.atkBall.ClearOffsetRotZ();

        // The attacker's wait jump must finish before idle is turned off and ball stacking is
        // checked.
        execInfo.atkBall.SetWaitJump();
        yield return execInfo.atkBall.WaitForConfReady();

        execInfo.atkBall.ChgChrIdleOFF();
        ChkBallStack(false);

        yield return YieldInstructionCache.WaitForEndOfFrame;

        _DispSpChrEffectDefaultChrId(false, execInfo.atkId);

        // Hit targets come from the movement's hit map values; one throwable mark per target is
        // created under BulletManager, in the same order as hitList.
        execInfo.hitList = movement.HitList.Select(kv => kv.Value).ToList();
        execInfo.hitList.ForEach(_t =>
        {
            var throwKissMarkEfc = new SpSkillEffect<ThrowKissKissMark>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "KissMark");
            execInfo.throwKissMarkList.Add(throwKissMarkEfc);
            return;
        });

        CommonDropOtherToFilterBack(execInfo, execInfo.hitList);

        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    private IEnumerator _ThrowKiss_ThrowKiss(ThrowKissInfo execInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        RingCamera camera = RingCamera.Instance;
        // The camera zooms on the attacker by 3 divided by its scale; e.g. chrScale 1.5 gives a
        // factor of 2.
        yield return camera.zoomInChrCoroutine(execInfo.atkId, execInfo.atkId, 0.25f, 3f / execInfo.atkStatus.chrScale);

        execInfo.skillEfc.SetActive(true);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

        // threw a kiss.
        execInfo.atkKissMark.SetActive(true);
        SoundManagerUI.Instance.PlaySE(SeId.SE_127);
        // The attacker's mark finishes its prepare animation before any kiss is thrown.
        yield return execInfo.atkKissMark.script.PrepareThrowKiss();

        // Zoom-out starts now but is awaited only after every throw finishes, so both run
        // together.
        Coroutine zoomOutCoroutine = StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));

        List<Coroutine> coList = new List<Coroutine>();
        int i = 0;

        execInfo.hitList.ForEach(_cs =>
            {
                // The counter pairs each target with the mark at the same index, which works
                // because both lists were built from the same hit list.
                coList.Add(StartCoroutine(_ThrowKiss_SingleThrowKiss(execInfo, _cs, execInfo.throwKissMarkList[i++])));
            });

        yield return MonoBehaviourExtensions.WaitForCoroutineGroup(this, coList);

        yield return zoomOutCoroutine;
    }

    private IEnumerator _ThrowKiss_SingleThrowKiss(ThrowKissInfo execInfo, ChrStatus _target, SpSkillEffect<ThrowKissKissMark> _kissThrown)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The kiss flies at 500 units per second and makes one wave per 300 units; e.g. 600 units
        // take 1.2 seconds with 2 waves.
        float dist = Vector2.Distance(execInfo.atkPos, _target.nowpos);
        Vector2 direction = (_target.nowpos - execInfo.atkPos).normalized;
        float moveTime = dist / 500f;
        float numberOfWave = dist / 300f;

        _kissThrown.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;
        _kissThrown.script.ShowKiss();
        SimpleTuple<Vector3, Vector3> straightPosTuple = SimpleTuple.Create(execInfo.atkPos, _target.nowpos);
        // The wave swings between -20 and 20 along the direction turned 90 degrees, so it wobbles
        // sideways across the straight path.
        SimpleTuple<float, float> amplitudeTuple = SimpleTuple.Create(-20f, 20f);
        Vector2 amplitudeDir = direction.GetRotated(90f);

        yield return Fade.FloatFade(
            (t) =>
            {
                Vector3 straightLinePos = NikuEase.Lerp(straightPosTuple.Item1, straightPosTuple.Item2, t, NikuEase.EASING.Linear);
                float amplitude = NikuEase.LerpWave(amplitudeTuple.Item1, amplitudeTuple.Item2, t, NikuEase.EASINGWAVE.SinOutInWave, numberOfWave);
                Vector3 amplitudeOffset = amplitudeDir * amplitude;

                _kissThrown.localPosition = straightLinePos + amplitudeOffset;
            },
            moveTime
        );
        // The mark is snapped to the target so it ends exactly there whatever the last eased frame
        // gave, and then the target shows its damage pose.
        _kissThrown.localPosition = _target.nowpos;
        _target.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
    }
    #endregion

}
