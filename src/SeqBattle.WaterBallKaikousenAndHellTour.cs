/*
 * Runs the movement and damage logic for a water-ball bullet and two SP skills on SeqBattle. For
 * the water ball, it bounces the bullet off characters, off the arena walls and off one rectangle,
 * applies hit damage, and spawns a short-lived splash effect. Kaikousen builds a KaikousenInfo,
 * shows its start effects, damages every target found in the aimed fan, then tears the effects
 * down. Hell Tour passes one HellTourInfo through its stages in a fixed order: transform, steer
 * toward the receiver while hitting anything in the way, climb, fall twice, report damage, return
 * and clean up. Both SP coroutines finish by setting PHASE_STS.TURNEND.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku;
using Niku.Models.Data;
using Beltelio;
using NORVIRIX;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Tolerance passed to ChkPniXHitRect when testing the bullet position against
    /// NIKU_DATA.PniXRect.
    /// </summary>
    private const float MANSION_OBJ_HIT_SIZE_R = 40f;  //マンション障害物誤差用

    /// <summary>
    /// Returns false when the ball's speed is zero or less, or when ChkEqualDir accepts the two
    /// headings. Otherwise it writes a new heading to the ball and returns true. When ChkSide
    /// reports 0 for the character against the line the ball travels along, the new heading is H
    /// plus 180 wrapped by ModRotVal (H = 30 gives 210). In every other case ChkTurnDir3 chooses
    /// it.
    /// </summary>
    private bool WaterBallChkReferect(ChrStatus _chrStatus, WaterBallInfo _sklInfo)
    {
        // atkDir holds the move speed, not a direction.
        double atkDir = _sklInfo.atkStatus.getMoveSpd(); //停止しているときは処理しない

        if (atkDir <= 0) return false;

        Vector2 tempFromPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);
        Vector2 tempToPos = _chrStatus.nowpos2;
        double FromDir = NikuMath.ModRotVal(_sklInfo.atkStatus.getMoveDir());
        double ToDir = NikuMath.ModRotVal(_chrStatus.getMoveDir());

        double tempFromDir = FromDir;
        double tempToDir = ToDir;

        double H = NikuMath.GetPoint2Ang(tempFromPos, tempToPos);
        // Point AS_SHOT_RANGE ahead of the bullet along its heading; together with the bullet
        // position it forms the line that ChkSide tests the character against.
        Vector2 tempAwayVector = NikuMath.GetAng2Vect(AS_SHOT_RANGE, tempFromDir);
        tempAwayVector += tempFromPos;
        Vector2 tempHageVector = NikuMath.GetAng2Vect(AS_SHOT_RANGE, tempToDir);
        tempHageVector += tempToPos;

        if (!NikuMath.ChkEqualDir(tempFromDir, tempToDir, tempFromPos, tempToPos))
        {
            int tmideY = NikuMath.ChkSide(tempToPos, tempFromPos, tempAwayVector);

            if (tmideY == 0)
            {
                FromDir = NikuMath.ModRotVal(H + 180);
            }
            else
            {
                FromDir = NikuMath.ChkTurnDir3(tempFromDir, tempFromPos, tempToPos);
            }

            _sklInfo.atkStatus.setMoveDir(FromDir);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Works out the damage from a weak-hit check made at the bullet's position. Both the generic
    /// hit effect and the water splash are placed at the point GetMedPoint returns for the bullet
    /// and the character. The damage is adjusted with the LAST hit-count type, added to allDamage,
    /// shown, and the hit character is knocked back.
    /// </summary>
    private void WaterBallBulletHitDamage(ChrStatus _hitStatus, WaterBallInfo _sklInfo)
    {
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        int chrid = (int)_hitStatus.getChrid();
        bool IsHitWeak = ChkHitWeakBullet(chrid, _sklInfo.atkId, BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID), _skillFlag: true);
        int tdmage = GetSkillDamageWeakCheck(chrid, IsHitWeak); // ダメージ
        Vector2 tTamaApos = NikuMath.GetMedPoint(BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID), _hitStatus.nowpos2);
        Vector2 _mTamaApos = _GetNearestWeakHitPos(chrid, BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID), (float)_hitStatus.sizeH);
        _SetSkillObjectHitEffect(_sklInfo.atkId, (int)chrid, tTamaApos, 0.2f, false, IsHitWeak, (float)_sklInfo.atkStatus.getMoveDir(), _mTamaApos);
        WaterBallCreateHitEffect(_sklInfo, tTamaApos);
        var chrId = (int)_hitStatus.getChrid();
        // chrId equals chrid. The adjusted value, not tdmage, is what gets accumulated and
        // displayed.
        int fixedDamage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(chrId, _sklInfo.atkId, tdmage, _hitCntType: NIKU_ENUMS.HIT_COUNT_TYPE.LAST);

        _sklInfo.allDamage += fixedDamage;

        SetHitDmagePos(chrId, _sklInfo.atkId, fixedDamage, false, false, true);

        G_ChrBall[chrid].SetKnockBack();
    }

    /// <summary>
    /// Looks at every active ring object but acts only on PanishmentX ones. The rectangle it tests
    /// comes from NIKU_DATA.PniXRect, not from the object. A bounce happens only if the bullet is
    /// within 40 of that rectangle and the stage reports the object type as bounding.
    /// </summary>
    private void WaterBallBulletCheckPaniX(WaterBallInfo _sklInfo)
    {
        List<RingExObj> exObjs = RingExObjManager.GetActieExObjList();
        // Turns PniXRect, read as left, top, right, bottom, into left, top, width, height. For
        // example (-100, 200, 100, 0) becomes (-100, 200, 200, 200).
        Vector4 v4PnichX = new Vector4(NIKU_DATA.PniXRect.x, NIKU_DATA.PniXRect.y, NIKU_DATA.PniXRect.z - NIKU_DATA.PniXRect.x, NIKU_DATA.PniXRect.y - NIKU_DATA.PniXRect.w);

        for (int ii = 0; ii < exObjs.Count; ii++)
        {
            EnemyTrapData.Type exobjtype = exObjs[ii].G_ObjType;

            if (exobjtype != EnemyTrapData.Type.PanishmentX) continue;

            // The position is read inside the loop, so a bounce for one object moves the bullet
            // before the next object is checked.
            Vector2 bulletPos = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);

            if (!NikuMath.ChkPniXHitRect(NIKU_DATA.PniXRect, bulletPos, MANSION_OBJ_HIT_SIZE_R)) continue;
            if (!StageDataManager.Instance.ChkExobjBound(exobjtype)) continue;

            ChkWaterBallRectBound(v4PnichX, _sklInfo);
        }
    }

    /// <summary>
    /// Grows the rectangle by 41 on each side and tests one segment against its edges in the order
    /// top, right, bottom, left. The segment runs from a point pon to the bullet. The first edge
    /// crossed decides the turn, and the bullet is moved to the crossing. With rect (-100, 200,
    /// 200, 200): sx = -141, sy = 241, width = height = 282, so the edges are y = 241, x = 141, y =
    /// -41 and x = -141, and the centre (ex, ey) is (0, 100).
    /// </summary>
    private void ChkWaterBallRectBound(Vector4 _rect, WaterBallInfo _sklInfo)
    {
        const float Size = 40;
        float width = (float)(_rect.z) + Size * 2 + 2;
        float height = (float)(_rect.w) + Size * 2 + 2;

        float ex = _rect.x + _rect.z / 2;
        float ey = _rect.y - _rect.w / 2;

        float sx = _rect.x - Size - 1;
        float sy = _rect.y + Size + 1;

        float destX = 0;
        float destY = 0;

        double radian = _sklInfo.atkStatus.getMoveDir();
        //外積計算
        Vector2 pos;
        Vector2 pos2 = BulletManager.GetBulletPos(_sklInfo.WaterBallBulletID);

        // A stopped ball has no heading, so one is derived from a made-up point. If the ball sits
        // exactly on the centre, the point is (0, 85), pushed by a random angle when that equals
        // the centre. Otherwise it is the bullet position plus AS_SHOT_RANGE along GetPoint2Ang
        // from the centre to the bullet. radian is then GetPoint2Ang from that point to the
        // bullet.
        if (_sklInfo.atkStatus.getMoveSpd() <= 0)
        {
            if (pos2.x == ex && pos2.y == ey)
            {
                destX = 0;
                destY = 85;
                if (ex == destX && ey == destY)
                {
                    int ang = (int)NikuMath.GetRandLogic(360);
                    pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, ang);
                    destX += pos.x;
                    destY += pos.y;
                }
            }
            else
            {
                double dest = NikuMath.GetPoint2Ang(new Vector2(ex, ey), pos2);
                pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, dest);
                destX = (pos2.x + pos.x);
                destY = (pos2.y + pos.y);
            }

            radian = NikuMath.GetPoint2Ang(new Vector2(destX, destY), pos2);
        }
        else
        {
            // When moving, pon lies AS_SHOT_RANGE behind the bullet (heading plus 180), so the
            // segment covers the stretch just travelled up to the current position.
            pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, radian + 180);
            destX = (pos2.x + pos.x);
            destY = (pos2.y + pos.y);
            radian = _sklInfo.atkStatus.getMoveDir();
        }
        Vector2 outPos = Vector2.zero;
        Vector2 pon = new Vector2(destX, destY);
        Vector2 dun = pos2;

        bool OUPos = false;
        Vector4 wall = new Vector4(sx, sy, sx + width, sy);

        // The assignment inside the condition records whether an edge was crossed. Later edges are
        // tried only while nothing has been hit, so at most one turn is applied per call.
        if (OUPos = NikuMath.ChkLineHit(pon, dun, wall, ref outPos))
        {
            radian = NikuMath.ChkTurnDir(radian, NIKU_ENUMS.NIKUDIR.UP);
        }

        if (!OUPos)
        {
            wall = new Vector4(sx + width, sy, sx + width, sy - height);

            if (OUPos = NikuMath.ChkLineHit(pon, dun, wall, ref outPos))
            {
                radian = NikuMath.ChkTurnDir(radian, NIKU_ENUMS.NIKUDIR.RT);
            }
        }

        if (!OUPos)
        {
            wall = new Vector4(sx, sy - height, sx + width, sy - height);

            if (OUPos = NikuMath.ChkLineHit(pon, dun, wall, ref outPos))
            {
                radian = NikuMath.ChkTurnDir(radian, NIKU_ENUMS.NIKUDIR.DW);
            }
        }

        if (!OUPos)
        {
            wall = new Vector4(sx, sy, sx, sy - height);

            if (OUPos = NikuMath.ChkLineHit(pon, dun, wall, ref outPos))
            {
                radian = NikuMath.ChkTurnDir(radian, NIKU_ENUMS.NIKUDIR.LT);
            }
        }

        // On a hit, the position, heading and sprite rotation are all updated together so the
        // visible bullet matches its status. The splash is drawn at the crossing point.
        if (OUPos)
        {
            BulletManager.SetBulletPos(_sklInfo.WaterBallBulletID, outPos);
            _sklInfo.atkStatus.setMoveDir(radian);
            BulletManager.SetBulletRot(_sklInfo.WaterBallBulletID, (float)_sklInfo.atkStatus.getMoveDir());
            WaterBallCreateHitEffect(_sklInfo, outPos);
        }
    }

    /// <summary>
    /// Keeps a 40-radius ball inside x from -300 to 300 and y from -260 to 440. The position is
    /// clamped 2 units inside the limit (-300 + 40 + 2 = -258), the heading is turned, and a bit is
    /// set for the side hit: 8 left, 2 right, 4 bottom, 1 top. For example, x = -265 gives -305
    /// &lt;= -300, so x becomes -258 and the result includes 8. The checks are independent, so a
    /// corner can set two bits (8 | 4 = 12) and turn twice.
    /// </summary>
    private int WaterBallBulletCheckWall(ref double _tmpdir, ref float _pos_x, ref float _pos_y)
    {
        int ret = 0;

        //範囲
        const float Size = 40;

        if (_pos_x - Size <= -300)
        {
            _pos_x = -258;
            _tmpdir = NikuMath.ChkTurnDir(_tmpdir, NIKU_ENUMS.NIKUDIR.RT);
            ret |= 8; // 壁方向用ビット
        }

        if ((_pos_x + Size) >= 300)
        {
            _pos_x = 258;
            _tmpdir = NikuMath.ChkTurnDir(_tmpdir, NIKU_ENUMS.NIKUDIR.LT);
            ret |= 2; // 壁方向用ビット
        }

        if (_pos_y - Size <= -260)
        {
            _pos_y = -218;
            _tmpdir = NikuMath.ChkTurnDir(_tmpdir, NIKU_ENUMS.NIKUDIR.UP);
            ret |= 4; // 壁方向用ビット
        }

        if ((_pos_y + Size) >= 440)
        {
            _pos_y = 398;
            _tmpdir = NikuMath.ChkTurnDir(_tmpdir, NIKU_ENUMS.NIKUDIR.DW);
            ret |= 1; // 壁方向用ビット
        }
        return ret;

    }

    /// <summary>
    /// Returns without effect when there is no prefab or the instantiation yields null. The effect
    /// is parented under the ParticleEffect root and given its layer. effectPos is applied as a
    /// local position after Identify, so it is relative to that root. The instance is destroyed
    /// after 0.5 seconds.
    /// </summary>
    private void WaterBallCreateHitEffect(WaterBallInfo _sklInfo, Vector3 effectPos)
    {
        if (_sklInfo.waterHitEffectBase == null)
        {
            return;
        }
        GameObject effect;
        if ((effect = Instantiate(_sklInfo.waterHitEffectBase, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
        {
            return;
        }
        NGUITools.SetLayer(effect, ParticleEffect.Instance.gameObject.layer);
        effect.transform.parent = ParticleEffect.Instance.gameObject.transform;
        effect.transform.Identify();
        effect.transform.localPosition = effectPos;
        Destroy(effect, 0.5f);
    }
    #region カイコウセンSP
    //カイコウセンSP用初期化
    public void PhaseKaikousenStart()
    {
        _PhaseKaikousenStart();
    }

    //カイコウセンSP用SP矢印
    public void KaikousenSkillArrow(bool _firstFlag)
    {
        // 30 is the same value later passed as the fan width to SPFanAreaHitCheck in
        // KaikousenSetup.
        _InputAreaScale(_firstFlag, 30, 2);
    }

    //カイコウセンSP用SP初期化
    private void _PhaseKaikousenStart()
    {
        // Puts the skill user in the WAIT pattern with zero rotation and sets the phase to
        // SKLEXECWAIT. The coroutine then moves it to TURNEND when it finishes.
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(_PhaseSP_Kaikousen());
    }

    //カイコウセンSP用本体
    private IEnumerator _PhaseSP_Kaikousen()
    {
        // Waits one fixed update before reading ArrowVector and building the skill info.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        var sklInfo = new KaikousenInfo(G_SklUseID);
        // Must run before KaikousenStartEffect, which only activates the two effect objects
        // created here.
        KaikousenSetup(sklInfo);
        //カイコウセンSP開始演出
        yield return StartCoroutine(KaikousenStartEffect(sklInfo));
        //カイコウセンSPダメージ処理
        KaikousenUpdateDamage(sklInfo);
        // spMobAnaStart receives totalDamage, so KaikousenUpdateDamage has to have run first.
        yield return StartCoroutine(spMobAnaStart(sklInfo.totalDamage)); //ダメージ
        // Destroys the effects and undoes the character changes made in KaikousenSetup.
        KaikousenExit(sklInfo);

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void KaikousenSetup(KaikousenInfo _sklInfo)
    {
        _DispSpChrEffectDefault(false);
        _sklInfo.atkBall.BackFireStop();
        _sklInfo.atkBall.ChgChrIdleOFF();

        //方向を矢印に指定
        _sklInfo.atkStatus.setSklDir(ArrowVector.GetAngle());
        // Skill direction, the beam rotation and the fan check all use the same ArrowVector angle,
        // so they agree for this activation.
        _sklInfo.atkStatus.setSklPow(1.0);
        //攻撃範囲の敵情報取得
        _sklInfo.targetList = SPFanAreaHitCheck(_sklInfo.atkId, _sklInfo.atkPos, ArrowVector, 30f, 560f);
        //敵を奥にはじき飛ばす
        CommonDropOtherToFilterBack(_sklInfo, _sklInfo.targetList.Select(tmpInfo => tmpInfo.HitStatus).ToList());

        //ビーム地面にいる演出
        _sklInfo.beamEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject,
                                                            SpSkillEffectPrefabType.Main);
        // The beam sits at the attacker and is rotated about z by the arrow angle. It is created
        // inactive and switched on partway through the start effect.
        _sklInfo.beamEffect.localPosition = _sklInfo.atkPos;
        _sklInfo.beamEffect.localRotation = Quaternion.Euler(Vector3.forward * ArrowVector.GetAngle());
        _sklInfo.beamEffect.SetActive(false);

        //スタートエフェクト
        _sklInfo.startEffect = new SpSkillEffect<GameObject>(ParticleEffect.Instance.gameObject,
                                                             SpSkillEffectPrefabType.Other, "Start");
        _sklInfo.startEffect.localPosition = _sklInfo.atkPos;
        _sklInfo.startEffect.SetActive(false);
    }

    /// <summary>
    /// The null-conditional calls let this run even if an effect was never created. The remaining
    /// lines reverse KaikousenSetup's hiding, backfire stop and idle change.
    /// </summary>
    private void KaikousenExit(KaikousenInfo _sklInfo)
    {
        _sklInfo.beamEffect?.Destroy();
        _sklInfo.startEffect?.Destroy();
        _DispSpChrEffectDefault(true);

        _sklInfo.atkBall.BackFireReStart();
        _sklInfo.atkBall.ChgChrIdleON();
    }

    /// <summary>
    /// Total timing is one fixed update, start effect on, 1.5 s, cue sound and onomatopoeia, beam
    /// on, then another 1.5 s, so roughly 3 seconds pass before damage.
    /// </summary>
    private IEnumerator KaikousenStartEffect(KaikousenInfo _sklInfo)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        //スタートエフェクト生成
        _sklInfo.startEffect.SetActive(true);
        //プレイヤーがスタートポジションへ移動する時間
        yield return this.WaitForFixedSeconds(1.5f);
        //合図のエフェクトと効果音
        _StartSkillOnomatopoeia(_sklInfo.atkId, 130, 150, false, 1f, 1f);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_159);
        //地面のビーム表示
        _sklInfo.beamEffect.SetActive(true);
        //ビームエフェクト生成終わり前に演出を終わらせない用の時間
        yield return this.WaitForFixedSeconds(1.5f);
    }

    /// <summary>
    /// Each target's damage is the base skill damage after ACTUAL_SP_UpdateDamageWithAddStatus.
    /// That value is summed into totalDamage, displayed, and followed by the damage pose and a hit
    /// effect. An empty target list leaves totalDamage unchanged.
    /// </summary>
    private void KaikousenUpdateDamage(KaikousenInfo _sklInfo)
    {
        //対象のダメージ計算 出力
        foreach (var tmpInfo in _sklInfo.targetList)
        {
            //SPダメージ計算
            int tDmage = (int)GetSkillDmage(tmpInfo.HitId);
            ChrStatus tHitStatus = tmpInfo.HitStatus;
            tDmage = (int)ACTUAL_SP_UpdateDamageWithAddStatus(tmpInfo.HitId, _sklInfo.atkId, tDmage);
            _sklInfo.totalDamage += tDmage;
            SetHitDmagePos(tmpInfo.HitId, _sklInfo.atkId, tDmage, false, false, true);
            tHitStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
            _SetSkillHitEffect(_sklInfo.atkId, tmpInfo.HitId, tHitStatus.nowpos, 0.25f, false, false, _sklInfo.atkStatus);
        }
    }

    #endregion

    // ヘルツアー
    public void PhaseSPHellTour() => StartCoroutine(PhaseSPHellTourCo());

    private IEnumerator PhaseSPHellTourCo()
    {
        var execInfo = new HellTourInfo();
        // Fills the attacker and receiver from the current skill user and hit IDs. Every later
        // stage reads them from execInfo.
        execInfo.Initialize(G_SklUseID, G_SklHitID);

        // All three effects hang from the attacker's head transform and are switched on one at a
        // time: Koma, then Pyramid, then GaisenMon. HellTourCleanup destroys them.
        execInfo.skillEffectKoma = new SpSkillEffect<GameObject>(execInfo.atkBall.G_BallHeadTrn.gameObject,
                                                                 SpSkillEffectPrefabType.Other, "Koma");
        execInfo.skillEffectPyramid = new SpSkillEffect<GameObject>(execInfo.atkBall.G_BallHeadTrn.gameObject,
                                                                    SpSkillEffectPrefabType.Other, "Pyramid");
        execInfo.skillEffectGaisenMon = new SpSkillEffect<GameObject>(execInfo.atkBall.G_BallHeadTrn.gameObject,
                                                                      SpSkillEffectPrefabType.Other, "GaisenMon");

        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);

        // Stored so that both falls reuse the same weak-point result.
        execInfo.isHitWeakPoint = ChkHitWeak(execInfo.rcvId, execInfo.atkId);
        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);

        _DispSpChrEffectDefault(false);

        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();

        // カメラの距離調整
        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, _zoomScale: 0.25f);

        // こま化
        yield return StartCoroutine(HellTourTransformKomaMotion(execInfo));

        // 直線移動中
        // 当たり判定を追加
        yield return StartCoroutine(HellTourMoveMotion(execInfo));

        // After the move-and-climb stage, the Koma effect gives way to the Pyramid before the
        // first fall.
        execInfo.skillEffectKoma.SetActive(false);
        execInfo.skillEffectPyramid.SetActive(true);

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        // 対象に落下
        yield return StartCoroutine(HellTourFallMotion(execInfo, false));

        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(HellTourJumpMotion(execInfo));

        execInfo.skillEffectPyramid.SetActive(false);
        execInfo.skillEffectGaisenMon.SetActive(true);

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        // カットイン
        yield return StartCoroutine(StartToEndCutinCo(null, null, null));

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        // 対象の真上に落下
        yield return StartCoroutine(HellTourFallMotion(execInfo, true));

        // Runs after the second fall. It calls the add-status variant with zero damage for the
        // receiver and ACTUAL_SP_UpdateDmage for every other recorded ID.
        execInfo.hitChrIdSet.ForEach(aChrId =>
        {
            if (aChrId == execInfo.rcvId)
            {
                ACTUAL_SP_UpdateDamageWithAddStatus(aChrId, execInfo.atkId, 0, 0);
            }
            else
            {
                ACTUAL_SP_UpdateDmage(aChrId, execInfo.atkId, 0, 0);
            }
        });

        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, 0, false, _disp: true);

        // totalDamage here holds the value assigned in the second HellTourFallMotion, which
        // replaces the sum built up during the move.
        yield return StartCoroutine(spMobAnaStart(execInfo.totalDamage));

        yield return StartCoroutine(HellTourReturnMotion(execInfo));

        yield return StartCoroutine(HellTourCleanup(execInfo));

        SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Vibrates the attacker, shows the Koma effect, then hides the character sprite and stops the
    /// vibration. The waits before and after frame the change.
    /// </summary>
    private IEnumerator HellTourTransformKomaMotion(HellTourInfo execInfo)
    {
        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);

        execInfo.atkBall.SetCharaVibe(1.2f);
        yield return this.WaitForFixedSeconds(0.15f);
        execInfo.skillEffectKoma.SetActive(true);              // こま生成

        execInfo.atkBall.SetCharaDispOFF();                    // スプライト消去
        execInfo.atkBall.ClrCharaVibe();

        yield return this.WaitForFixedSeconds(KUMO_SPD_WAIT);
    }

    /// <summary>
    /// Steers the attacker each fixed update until isFinished, checking hits every step. Steering
    /// aims at rcvPos, a copy of the receiver's position taken at the start. The first vector
    /// points from the receiver toward the attacker at speed 60. While the heading is 18 degrees or
    /// more off and the target is over 150 away, it rotates 18 degrees and slows to 40. Once within
    /// 18 degrees at 55 or less, it re-aims straight at the target at 60. Afterward it keeps that
    /// vector because 60 is above 55.
    /// </summary>
    private IEnumerator HellTourMoveMotion(HellTourInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new[] { execInfo.atkId });

        // nowpos is a Vector3, and assigning to a Vector2 drops z.
        Vector2 moveVector = (execInfo.atkStatus.nowpos - execInfo.rcvStatus.nowpos).normalized * 60;
        execInfo.targetHitCount++;
        Vector2 rcvPos = execInfo.rcvStatus.nowpos;

        while (!execInfo.isFinished)
        {
            HellTourHitCheck(execInfo);

            Vector2 atkToRcv = rcvPos - execInfo.atkStatus.nowpos2;
            float angleDiff = moveVector.GetAngle() - atkToRcv.GetAngle();
            angleDiff = Mathf.Abs(FWMath.RoundAnglePLMI180(angleDiff));
            float dist = atkToRcv.magnitude;

            if (angleDiff >= 18f) // 18°以上 ターゲット方向と現在の進行方向が大きく異なる
            {
                if (dist > 150f)
                {
                    moveVector = moveVector.GetRotated(18f);    // 最大18°まで曲がる
                    moveVector = moveVector.normalized * 40;    // 速度を40にする
                }
            }
            else
            {
                if (moveVector.magnitude <= 55f)
                {
                    moveVector = atkToRcv.normalized * 60;      // 55以下なら60に加速
                }
            }

            execInfo.atkStatus.setMoveDir(moveVector.GetAngle());
            execInfo.atkStatus.nowpos += (Vector3)moveVector;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 上に登る
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));

        // Climbs using GetRotatedTo(90f, 7f) each step until the y position reaches 1500.
        while (execInfo.atkStatus.nowpos.y < 1500f)
        {
            moveVector = ((Vector3)moveVector).GetRotatedTo(90f, 7f);
            execInfo.atkStatus.nowpos += (Vector3)moveVector;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private void HellTourHitCheck(HellTourInfo execInfo)
    {
        // Scans ChrList indices 0 to 19 and uses each index as the character ID for HitManager and
        // the damage calls.
        for (var ii = 0; ii < 20; ii++)
        {
            var tHitStatus = G_Ring.ChrList[ii];
            if (!tHitStatus.isTargetChr()) continue;

            // A hit needs the distance to be at most the target's sizeH plus 1.5 times the
            // attacker's sizeH; sizes 50 and 40 give 50 + 60 = 110.
            var tDst = Vector2.Distance(tHitStatus.nowpos,execInfo.atkStatus.nowpos);
            if (!(tDst <= tHitStatus.sizeH + execInfo.atkStatus.sizeH * 1.5f))
            {
                // Clearing the flag when out of range lets the same character be hit again after
                // it leaves and re-enters contact.
                HitManager.clrHit(execInfo.atkId, ii);
                continue;
            }

            // ヒット済
            if (HitManager.chkHit(execInfo.atkId, ii)) continue;
            // 対象の場合はカウントする
            if (execInfo.rcvId == tHitStatus.chrid)
            {
                execInfo.targetHitCount++;
            }

            bool tChkflag = ChkHitWeak(ii, execInfo.atkId, (int)execInfo.atkStatus.sizeH);
            int tDmage = GetSkillDamageWeakCheck(ii, tChkflag);

            HitManager.setHit(execInfo.atkId, ii, execInfo.atkStatus.nowpos2);
            // Damage goes through BKUP_SP_UpdateDmage with NORMAL. The character is added to
            // hitChrIdSet so the final pass after the second fall includes it.
            tDmage = (int)BKUP_SP_UpdateDmage(ii, execInfo.atkId, tDmage, (int)NIKU_ENUMS.HITTYPE.NORMAL);
            execInfo.hitChrIdSet.Add(ii);
            SetCharaPat(ii, NIKU_ENUMS.DISPPAT.DMAGE);

            var effectPosV3 = (tHitStatus.nowpos + execInfo.atkStatus.nowpos) / 2;
            _SetSkillHitEffect(execInfo.atkId, ii, effectPosV3, 0.25f, false, tChkflag, execInfo.atkStatus);
            SetHitDmagePos(ii, -1, tDmage, false, false, _disp: true);
            execInfo.totalDamage += tDmage;
            Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

            // Only the receiver, and only once isFinished is set, gets the down motion; every
            // other hit gets knockback.
            if (execInfo.isFinished && execInfo.rcvId == tHitStatus.chrid)
            {
                StartCoroutine(HellTourDownMotion(execInfo));
            }
            else
            {
                tHitStatus.chrBall.SetKnockBack();
            }
        }
    }

    private IEnumerator HellTourDownMotion(HellTourInfo execInfo)
    {
        // Lands 70 beyond the receiver on the side away from the attacker; attacker (0, 0) and
        // receiver (100, 0) give (170, 0).
        Vector3 targetPos = execInfo.rcvStatus.nowpos
                                  + (execInfo.rcvStatus.nowpos - execInfo.atkStatus.nowpos).normalized * 70;

        execInfo.rcvBall.SetCommonJumpTurnTo(targetPos, 100, 1, 90, 3);
        yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());

        execInfo.rcvBall.ChgChrIdleOFF();
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);
    }

    /// <summary>
    /// Raises the attacker's display offset from zero to 1000 up, waits for that to finish, then
    /// re-zooms the camera on the pair.
    /// </summary>
    private IEnumerator HellTourJumpMotion(HellTourInfo execInfo)
    {
        execInfo.atkBall.ChgChrIdleOFF();
        execInfo.atkStatus.HideLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.HideLifeGaugeIfMyClientEnemy();
        _DispSpChrEffectJump(false, new[] { execInfo.atkId, execInfo.rcvId });

        execInfo.atkBall.SetOffsetMove(Vector2.zero, Vector2.up * 1000, 4);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);

        StartCoroutine(execInfo.atkBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());

        RingCamera.ZoomINCHR(execInfo.rcvId, execInfo.atkId, _zoomScale: 0.25f);
    }

    private IEnumerator HellTourFallMotion(HellTourInfo execInfo, bool isFinish)
    {
        // Places the attacker 1.5 times its sizeH above the receiver; sizeH 40 puts it 60 up. The
        // display offset then falls from 1000 to zero.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos + Vector3.up * execInfo.atkStatus.sizeH * 1.5f;
        execInfo.atkBall.SetOffsetMove(Vector2.up * 1000, Vector2.zero, 4);
        StartCoroutine(execInfo.atkBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));

        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
        execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.DMAGE);

        // The final fall (isFinish) uses a stronger shake, a longer shake time, a larger crack and
        // the WEAK hit stop; the first fall uses 30, 0.3 s, 3 and SHOCK.
        var shakeValue = isFinish ? 50 : 30;
        var shakeTime = isFinish? KUMO_SPD_WAIT : 0.3f;
        G_BoundEffect.SetBoundEx(shakeValue, shakeTime, false, 15);
        float hibiSize = isFinish ? 7f : 3f;
        GimicManager.Instance.SetGimicPrefab(execInfo.rcvStatus.nowpos.x, execInfo.rcvStatus.nowpos.y, GimicManager.GIMIC_OBJ_ID.CRACK, hibiSize);

        var hitType = isFinish? NIKU_ENUMS.HITTYPE.WEAK :  NIKU_ENUMS.HITTYPE.SHOCK;

        HitStop.Instance.SetHitStop(execInfo.atkId, hitType, true);

        // Reapplies the placement after the wait so the attacker's status again matches the
        // receiver's current position.
        execInfo.atkStatus.nowpos = execInfo.rcvStatus.nowpos + Vector3.up * execInfo.atkStatus.sizeH * 1.5f;

        charaDispUpdate();
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, 100, 120, false, 1f, 1f);

        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();

        int skillDamage = GetSkillDamageWeakCheck(execInfo.rcvId, execInfo.isHitWeakPoint);

        _SetSkillHitEffect(execInfo.atkId, execInfo.rcvId, execInfo.rcvStatus.nowpos, 0.25f, false, execInfo.isHitWeakPoint, execInfo.atkStatus);

        yield return this.WaitForFixedSeconds(0.1f);

        // Assigns rather than adds, so totalDamage becomes this fall's ULTIMATE damage. The
        // receiver is recorded in hitChrIdSet each time this runs.
        execInfo.totalDamage = (int) BKUP_SP_UpdateDmage(execInfo.rcvId, execInfo.atkId, skillDamage, (int)NIKU_ENUMS.HITTYPE.ULTIMATE);
        execInfo.hitChrIdSet.Add(execInfo.rcvId);
        SetHitDmagePos(execInfo.rcvId, execInfo.atkId, execInfo.totalDamage, false, false, true);
    }

    private IEnumerator HellTourReturnMotion(HellTourInfo execInfo)
    {
        // Jumps 100 toward the x = 0 side of the receiver; x = 120 gives a target x of 20, and x =
        // 0 moves right.
        Vector3 toCenter = execInfo.rcvStatus.nowpos.x > 0 ? Vector3.left : Vector3.right;
        Vector3 targetPos = execInfo.rcvStatus.nowpos + toCenter * 100;

        execInfo.atkBall.SetCommonJumpTo(targetPos, 70, 3);
        yield return this.WaitForFixedSeconds(0.1f);

        // The GaisenMon effect is hidden and the sprite shown 0.1 s after the jump starts, before
        // waiting for the jump to finish.
        execInfo.skillEffectGaisenMon.SetActive(false);

        execInfo.atkBall.SetCharaDispON(); // スプライトを表示
        yield return StartCoroutine(execInfo.atkBall.WaitForConfReady());
    }

    /// <summary>
    /// Restores the attacker's effects, life gauge and idle state, and destroys all three skill
    /// effects. It zeroes every character's speed, and if the receiver is alive returns it to WAIT
    /// with a short jump in place before zooming out.
    /// </summary>
    private IEnumerator HellTourCleanup(HellTourInfo execInfo)
    {
        _DispSpChrEffectJump(true, new[] { execInfo.atkId, execInfo.rcvId });
        execInfo.atkStatus.ShowLifeGaugeIfMyClientEnemy();
        execInfo.atkBall.ChgChrIdleON();

        execInfo.skillEffectKoma.Destroy();
        execInfo.skillEffectPyramid.Destroy();
        execInfo.skillEffectGaisenMon.Destroy();

        // 停止モーションが埋もれるため
        G_Ring.ChrList.ForEach(aChrStatus =>
        {
            aChrStatus.setMoveSpd(0);
        });

        if (execInfo.rcvStatus.isEnemyAlive)
        {
            execInfo.rcvStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
            execInfo.rcvBall.ChgChrIdleON();
            execInfo.rcvBall.SetCommonJumpTurnTo(execInfo.rcvStatus.nowpos, 40, 4, 0, 0);
            execInfo.rcvStatus.ShowLifeGaugeIfMyClientEnemy();
            yield return StartCoroutine(execInfo.rcvBall.WaitForConfReady());
        }

        yield return StartCoroutine(RingCamera.Instance.zoomOutCoroutine(0.25f));
    }

    // 幻震砲・十字落とし
    public void PhaseSP_HurricaneCrossDrop() => StartCoroutine(HurricaneCrossDropMain());
}
