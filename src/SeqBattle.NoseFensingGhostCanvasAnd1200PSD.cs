/*
 * Plays three special-attack sequences and the hit checks they use. The first sends the attacker's
 * ball up and onto one target, then damages other characters within a radius around the attacker.
 * The second aims a skill and checks bullets against characters. The third moves attacker and
 * target together to the ring center and makes them dive. Each sequence is a coroutine that steps
 * on fixed updates, waits for ChrBall to report CONF_READY between motions, and ends by setting
 * the phase to TURNEND. G_SklUseID and G_SklHitID pick the attacker and the target.
 * _1200_P_SD_Shake_break stops the target shake, and ns_hit_ids is reset when a skill starts and
 * filled by the bullet check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;

/// <summary>
/// SP演出部分のソース
/// </summary>
public partial class SeqBattle : UIBase
{
        
    #region 1200°SDSP
    /// <summary>
    /// 1200°SD、メインの処理
    /// </summary>
    private IEnumerator _PhaseSP_1200P_SD()
    {

        // Waits one fixed step before reading any state; every later wait in this coroutine is
        // also measured in fixed time.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject tmpgo = null;
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];

        #region ローカル変数


        bool tmpweak = false;
        int skldmage = 0;
        int alldmg = 0;
        int dmage_sum = 0;

        GameObject _circlea_effect = null;
        // The circle prefab is looked up once here, instantiated hidden when the shot is fired,
        // and only positioned and shown after the main hit.
        GameObject _tmpOtherObj = _GetSpOtherEffectPrefabByNameOnly(_circlea_sub_effect_name);

        // The rank picks the circle's scale here and the splash radius in _chkCircleaHit; a rank
        // missing from either table keeps that value's default.
        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);


        #endregion

        #region ボール着弾演出

        AnotherEffectsDispOnOff(false, new List<int> { G_SklUseID }, false);

        // The corner is chosen by the target's side: x above 0 gives BOTTOM_RIGHT, and x of 0 or
        // less gives BOTTOM_LEFT.
        NIKU_ENUMS.ROPEINF _post = (EnSts.nowpos.x > 0f) ? NIKU_ENUMS.ROPEINF.BOTTOM_RIGHT : NIKU_ENUMS.ROPEINF.BOTTOM_LEFT;

        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        // Starts the corner jump; the loop below then polls each fixed step until the ball reports
        // CONF_READY again.
        MyBall.SetRainTailCornerJump(_post, 3);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //ボールの初期位置取得
        Vector3 mystofs = MySts.nowpos;
        // The dash ends 20 units below the target's position instead of on its centre.
        Vector3 enstofs = EnSts.nowpos - new Vector3(0f, 20f, 0f);

        //カメラはここで移動したみたいだ
        RingCamera.ZoomINCHR(G_SklUseID, G_SklUseID, 0.2f);
        MyBall.ChgChrIdleOFF();
        yield return this.WaitForFixedSeconds(0.25f);

        _circlea_effect = ParticleEffect.Instance.SetOhertEffect(_tmpOtherObj);
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58);
        //ボールをターゲットに向けて発射開始
        Vector2 _stpos = new Vector2(0f, 0f);
        Vector2 _edpos = new Vector2(0f, 500f);
        // Only the offset moves, from (0,0) to (0,500), so the ball graphic rises while the
        // character's own position stays put.
        MyBall.SetOffsetMove(_stpos, _edpos, 5.5f);

        while (MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        //着弾アニメ
        yield return this.WaitForFixedSeconds(0.08f);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
        //角度計算
        double _zang = NikuMath.GetPoint2Ang(MySts.nowpos2 + _edpos, EnSts.nowpos2);
        _zang += 90d;
        if (_zang >= 360d) _zang %= 360d;
        //画像反映
        MyBall.SetOffsetRotZ((float)_zang, true);

        //カメラズームアウトさせて演出のエフェクトセット
        RingCamera.ZoomOUT(0.2f);
        yield return this.WaitForFixedSeconds(0.2f);
        // The effect is created at the raised offset with the same angle as the ball, so it
        // appears on the lifted graphic.
        tmpgo = _Set1200p_SD_SpEffect(MyBall, _zang, _edpos);

        yield return this.WaitForFixedSeconds(0.5f);
        // The sound-word text goes at the point GetMedPoint derives from the dash end and (0,85).
        Vector2 _onoPos = NikuMath.GetMedPoint(enstofs, new Vector2(0f, 85f));

        _StartSkillOnomatopoeiaPosAssign(_onoPos.x, _onoPos.y);

        // This 0.25 s fade moves ball and character from start to dash end while the offset and
        // the effect drop from 500 back to 0. It is not awaited, so the bound fires 0.2 s in and
        // the yield on cr waits out the rest.
        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((System.Action<float>)((_t) =>
        {
            MyBall.SetPos(NORVIRIX.Fade.Lerp(mystofs, enstofs, _t, NORVIRIX.Easing.CircuOut));
            SetCharaPosi(G_SklUseID, NORVIRIX.Fade.Lerp(mystofs, enstofs, _t, NORVIRIX.Easing.CircuOut));
            MyBall.SetOffsetPos(NORVIRIX.Fade.Lerp(_edpos, _stpos, _t, NORVIRIX.Easing.CircuOut));
            tmpgo.transform.localPosition = NORVIRIX.Fade.Lerp(_edpos, _stpos, _t, NORVIRIX.Easing.CircuOut);
        }), 0.25f));

        yield return this.WaitForFixedSeconds(0.2f);

        G_BoundEffect.SetBoundEx(20, 0.3f, false);
        yield return cr;

        charaDispUpdate();

        // The shake runs alongside this coroutine; it ends on its own 0.5 s timer or when the
        // break flag is set after the hit.
        StartCoroutine(_1200P_SD_ShakeMove());

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

        yield return this.WaitForFixedSeconds(0.6f);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        MyBall.SetOffsetRotZ(0f, false);
        MyBall.ChgChrIdleOFF();
        // The weak flag and damage are fixed before the hit effect plays; the damage is applied
        // only after DEVIL_WAIT_TIME.
        tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
        skldmage = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, MySts);
        _1200_P_SD_Shake_break = true;
        EnBall.SetKnockBack();

        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        // The applied damage is truncated to int and starts the running total that the splash hits
        // add to.
        alldmg = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmage);
        SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg, false);
        dmage_sum += alldmg;


        if (tmpgo != null)
        {
            Object.Destroy(tmpgo);
            tmpgo = null;
        }

        #endregion ボール着弾演出

        #region 三角演出

        // The circle keeps its prefab scale unless _circlea_scale has the rank. It sits at the
        // attacker's position, which is near the target after the dash.
        if (_circlea_effect != null)
        {
            if (_circlea_scale.ContainsKey(_rank))
                _circlea_effect.transform.localScale = _circlea_scale[_rank];

            _circlea_effect.transform.localPosition = MySts.nowpos;
            _circlea_effect.SetActive(true);
        }

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29);
        HitEffectManager.Instance.ClrTargetTypeHitEffect(HitEffectManager.HIT_TYPE_STS.ONOMATOPEIA_S);
        G_BoundEffect.SetBoundEx(40, 0.5f, true);
        yield return this.WaitForFixedSeconds(0.3f);

        // dmage_sum goes in by ref so splash damage adds to the main hit before the total reaches
        // spMobAnaStart.
        _chkCircleaHit(_rank, ref dmage_sum);

        //止まっていない場合はここで止める(スキルを使ってる途中で誰かが止まった場合を考慮）
        for (int ii = 0; ii < 20; ii++)
        {
            G_Ring.ChrList[ii].setMoveSpd(0f);
        }

        // Gauges, other effects and idle motion stay off until spMobAnaStart, given the combined
        // damage, finishes.
        yield return StartCoroutine(spMobAnaStart(dmage_sum));

        if (_circlea_effect != null)
        {
            Destroy(_circlea_effect);
            _circlea_effect = null;
        }

        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispON();
        }
        AnotherEffectsDispOnOff(true, new List<int> { G_SklUseID }, false);
        MyBall.ChgChrIdleON();

        #endregion 三角演出

        SetPhaseSts(PHASE_STS.TURNEND);

    }

    GameObject _Set1200p_SD_SpEffect(ChrBall MyBall, double _zang, Vector2 _offset)
    {
        GameObject _ret = null;
        // The instance starts inactive, so layer, parent, scale, position and rotation are all set
        // before it is first shown.
        _ret = Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        if (_ret != null)
        {
            _ret.SetActive(false);
            NGUITools.SetLayer(_ret, MyBall.gameObject.layer);
            // With the ball as parent, the local position is relative to the ball; an offset of
            // (0,500) puts the effect on the raised graphic.
            _ret.transform.parent = MyBall.transform;

            // When the attacker is in the boss slot, the effect is drawn 1.5 times larger.
            if (G_SklUseID == RingCashManager.GetBossSlot())
            {
                _ret.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            }
            else
            {
                _ret.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            _ret.transform.localPosition = new Vector3(_offset.x, _offset.y, 0);
            // The Z rotation uses the same degrees passed to SetOffsetRotZ, so the effect lines up
            // with the ball graphic.
            _ret.transform.localRotation = Quaternion.Euler(0, 0, (float)_zang);

            _ret.SetActive(true);
        }

        return _ret;

    }
    #endregion

    #region スタンプを押した程度の小さな三角
    void _chkCircleaHit(int _rank, ref int dmage_sum)
    {
        // Applies splash damage around the attacker to every slot except the attacker and the main
        // target. Slots are skipped when ChkTeamAtack holds for them, or when they are unused, not
        // alive, summoned or invisible.
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        int skldmg = 0;
        // The base radius is 70 unless the rank has an entry. Each candidate adds 1.5 times its
        // sizeH; for example a sizeH of 40 gives 70 + 60 = 130.
        float _enhit_area = 70f;
        if (_circlea_hit_area.ContainsKey(_rank))
            _enhit_area = _circlea_hit_area[_rank];


        for (int ii = 0; ii < 20; ii++)
        {
            if ((ii == G_SklUseID) || (ii == G_SklHitID))
                continue;
            if (ChkTeamAtack(ii))
                continue;

            ChrStatus EnSts = G_Ring.ChrList[ii];
            if (!EnSts.chkUseChara())
                continue;
            if (!EnSts.chkAliveChara())
                continue;
            if (EnSts.chkSummonsChara())
                continue;

            if (EnSts.IsInvisible)
                continue;

            float _hit_rad = _enhit_area + G_Ring.ChrList[ii].sizeH * 1.5f;

            if (!NikuMath.ChkHitPosition(MySts.nowpos.x, MySts.nowpos.y, G_Ring.ChrList[ii].nowpos.x, G_Ring.ChrList[ii].nowpos.y, _hit_rad))
                continue;

            // Splash hits take GetSkillDmage with no weak check, and the hit effect is always
            // passed weak = false.
            skldmg = (int)GetSkillDmage(ii);
            _SetSkillHitEffect(G_SklUseID, ii, EnSts.nowpos, 0.25f, false, false, MySts);
            G_ChrBall[ii].SetKnockBack();

            // Each splash hit passes 6 as the last argument, where the main hit uses the default;
            // the applied value is added to the caller's total.
            int Damage = (int)ACTUAL_SP_UpdateDmage(ii, G_SklUseID, skldmg, 6);
            SetHitDmagePos(ii, G_SklUseID, Damage, false);
            //あとで加算ダメージに
            dmage_sum += Damage;
        }
    }
    #endregion

    #region 1200SD振動
    /// <summary>
    /// ダメージ判定用のShake
    /// </summary>
    /// <returns></returns>
    private IEnumerator _1200P_SD_ShakeMove()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Moves the target 8 units left or right of its saved position, flipping sides on each
        // move, to make it shake.
        float _shake_gul_move = 8f;
        float _shake_gul_time = 0.01f;

        G_ChrBall[G_SklHitID].ChgChrIdleOFF();
        Vector3 _nowpos = G_Ring.ChrList[G_SklHitID].nowpos;
        float ReadyMoveTime = 0.5f;
        float GulTime = 0f;
        bool _gulflg = false;
        bool _side_flg = false;

        // The loop runs for 0.5 s of fixed time unless the break flag stops it early; both exits
        // put the target back at its saved position.
        while (ReadyMoveTime > 0f)
        {
            if (_gulflg)
            {
                if (_side_flg)
                {
                    G_Ring.ChrList[G_SklHitID].setNowPos(new Vector3(_nowpos.x + _shake_gul_move, _nowpos.y, _nowpos.z), false);
                }
                else
                {
                    G_Ring.ChrList[G_SklHitID].setNowPos(new Vector3(_nowpos.x - _shake_gul_move, _nowpos.y, _nowpos.z), false);
                }
                _side_flg = !_side_flg;
                _gulflg = false;         
            }
            else
            {
                // Moves happen every other frame once fixedDeltaTime is at least 0.01. One frame
                // adds time and sets the flag, and the next moves and clears it, so the target
                // goes to -8, then +8, and so on.
                GulTime += Time.fixedDeltaTime;
                if (GulTime >= _shake_gul_time)
                {
                    _gulflg = true;
                    GulTime = 0f;
                }
            }

            // The break check follows the move, so the target returns to its saved position in the
            // same frame the flag is seen.
            if (_1200_P_SD_Shake_break)
            {
                ReadyMoveTime = 0f;
                G_Ring.ChrList[G_SklHitID].setNowPos(_nowpos, false);
                G_ChrBall[G_SklHitID].ChgChrIdleOFF();
                yield break;
            }

            ReadyMoveTime -= Time.fixedDeltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        G_Ring.ChrList[G_SklHitID].setNowPos(_nowpos, false);
        G_ChrBall[G_SklHitID].ChgChrIdleOFF();

    }
    #endregion



    public void PhaseNoseFensingStart()
    {
        // Public entry that starts the aimed skill without waiting for it.
        _PhaseNoseFensingStart();
    }

    double _getPrefabWidth()
    {
        // For BuchanansEye the per-rank reach comes from _base_eye_width; every other type uses
        // 200. The bullet check multiplies it by rank, so rank 3 gives 600.
        if (G_SkillType1 == Niku.Models.Data.SpecialData.Type.BuchanansEye)
        {
            return _base_eye_width;
        }

        return 200d;
    }


    void _PhaseNoseFensingStart()
    {

        // The attacker is taken from the ring's current phase, and ns_hit_ids is replaced so hits
        // from an earlier use do not carry over.
        G_SklUseID = G_Ring.G_PhaseID;

        ns_hit_ids = new Dictionary<int, bool>();

        //位置指定でターゲット指定
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f, false);
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VSALL);
        Vector2 tmp1 = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 tmp2 = new Vector2(G_VectST.x, G_VectST.y);

        //とりあえず同位置の時は収まらない
        if (((tmp2.x - tmp1.x) == 0f) && ((tmp2.y - tmp1.y) == 0f))
        {
            // Moving the start point down by 1 gives GetPoint2Ang two distinct points, so an angle
            // can still be found.
            tmp2 = new Vector2(tmp2.x, tmp2.y - 1f);
        }

        // The skill angle runs from G_VectED to G_VectST, and the move direction is that angle
        // plus 90.
        G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(tmp1, tmp2));
        G_Ring.ChrList[G_SklUseID].setSklPow(1);
        G_Ring.ChrList[G_SklUseID].setMoveDir(G_Ring.ChrList[G_SklUseID].getSklDir() + 90);

        // The phase becomes SKLEXECWAIT before spAS_NormalSkill starts, and the skill runs from
        // there.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);
        StartCoroutine(spAS_NormalSkill(null));
    }

    #region ジュビレーション中ギミック
    /// <summary>
    /// 弾とキャラの当たり判定
    /// </summary>
    void _NSBulletHitChk(int _ShtBulletID, double _zang, int _rank, GameObject _common_effect, ref bool _first_hit, ref int ns_dmage_sum)
    {
        // Checks one bullet against all 20 slots. A character takes one hit each time it enters
        // the bullet's circle, and the damage is added to ns_dmage_sum.
        int _hit_no = 0;
        float _bullet_size = FA_SHOT_OFSY;
        float _chara_size = 0f;
        bool _weak = false;
        int skldmg = 0;
        float _parallel_ofs = FA_SHOT_OFSY;
        bool _ono_right = true;

        Vector2 _st = new Vector2(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y);
        // _ed lies _width along _zang from the attacker. For example, with _zang 90, rank 2 and
        // width 200, the radians are π/2 and _ed = _st + (0,400).
        double _width = _getPrefabWidth() * _rank;
        double _rad = _zang / 180d * System.Math.PI;
        Vector2 _ed = new Vector2((float)(_width * System.Math.Cos(_rad)) + _st.x, (float)(_width * System.Math.Sin(_rad)) + _st.y);

        // The parallel offset gives right and left rails beside the centre line. Their ends use
        // AS_SHOT_RANGE instead of _width, and all three lines feed the weak-point test.
        Vector2 _parallel = _ArrowParallelPos(_st, _ed, _parallel_ofs, _parallel_ofs);
        Vector2 _stR = _st + _parallel;
        Vector2 _stL = _st - _parallel;
        Vector2 _edR = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_rad)) + _stR.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_rad)) + _stR.y);
        Vector2 _edL = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_rad)) + _stL.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_rad)) + _stL.y);

        for (int id = 0; id < 20; id++)
        {
            ChrStatus EnSts = G_Ring.ChrList[id];
            if (!EnSts.isTargetChr())
                continue;
            // The active-bullet check sits inside the loop, so an inactive bullet just skips every
            // slot.
            if (!BulletManager.ChkActiveBullet(_ShtBulletID))
                continue;

            _chara_size = EnSts.sizeH;
            Vector2 _bullet_pos = BulletManager.GetBulletPos(_ShtBulletID);
            // The hit is recorded in HitManager under 20 plus the bullet ID, paired with the
            // character ID.
            _hit_no = 20 + _ShtBulletID;

            float _dx = EnSts.nowpos.x - _bullet_pos.x;
            float _dy = EnSts.nowpos.y - _bullet_pos.y;
            double _dist = System.Math.Sqrt((double)(_dx * _dx + _dy * _dy));

            // Bullet and character are treated as circles. Outside the sum of their sizes, the
            // record is cleared so a later overlap can hit again; inside with a record already
            // set, nothing more happens.
            if (_dist > _chara_size + _bullet_size)
            {
                HitManager.clrHit(_hit_no, id);
                continue;
            }

            if (HitManager.chkHit(_hit_no, id))
                continue;

            HitManager.setHit(_hit_no, id, _bullet_pos);

            // _first_hit is shared by ref across calls, so only the first hit of the attack plays
            // the sound and starts the ring shake.
            if (!_first_hit)
            {
                Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);
                StartCoroutine(_ringShake());
                _first_hit = true;
            }

            GameObject _hit_effect = ParticleEffect.Instance.SetNoseFefensingSpEffect(_common_effect, (Vector3)G_Ring.ChrList[id].nowpos2, G_Ring.ChrList[G_SklUseID].getSklDir() - 90d);
            if (_hit_effect != null)
            {
                _hit_effect.SetActive(true);
                Object.Destroy(_hit_effect, 1f);
            }

            //擬音は左右交互に出す
            float _ono_x = (float)NikuMath.GetRandF(60f, 40f);
            if (!_ono_right)
                _ono_x *= -1f;
            _StartSkillOnomatopoeia(id, _ono_x, 0f);
            _ono_right = !_ono_right;

            // The hit counts as weak if any weak position passes both ChkHitWeak and the line
            // test; an empty list gives false.
            _weak = EnSts.AllWeakHitPos.Exists((_wPos) =>
                ChkHitWeak(id, G_SklUseID) && _checkTrumpBossHitWeak(_st, _ed, _stR, _edR, _stL, _edL, _wPos));
            skldmg = GetSkillDamageWeakCheck(id, _weak);

            G_ChrBall[id].ChgChrIdleOFF();
            SetCharaPat(id, NIKU_ENUMS.DISPPAT.DMAGE);
            // The indexer replaces any entry already there, so a character hit a second time
            // during one attack keeps the weak flag of its latest hit.
            ns_hit_ids[id] = _weak;

            // Damage goes through BKUP_SP_UpdateDmage with the skill's hit count; the result is
            // truncated to int and added to the caller's total.
            int Damage = (int)BKUP_SP_UpdateDmage(id, G_SklUseID, skldmg, (int)_GetSkillHitNum());
            ns_dmage_sum += Damage;
        }
    }
    #endregion

    #region 気絶ヘッドリング敵演出
    private IEnumerator _ringShake()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Shakes the ring without end, then stops it after 0.5 s of fixed time.
        G_BoundEffect.SetBoundEndless(5f);
        yield return this.WaitForFixedSeconds(0.5f);
        G_BoundEffect.SetBoundFinish();
        yield break;
    }
    #endregion

    #region 猛獣ゴキゲンキャンバス
    public void PhaseSP_GHOST_CANVAS()
    {
        // Public entry that starts the sequence as a coroutine and returns at once.
        StartCoroutine(_PhaseSP_GHOST_CANVAS());

    }
    IEnumerator _PhaseSP_GHOST_CANVAS()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject tmpgo = null;
        UISprite _gs_ui_sprite = null;
        ChrBall EnBall = G_ChrBall[G_SklHitID];
        ChrBall MyBall = G_ChrBall[G_SklUseID];
        ChrStatus EnSts = G_Ring.ChrList[G_SklHitID];
        ChrStatus MySts = G_Ring.ChrList[G_SklUseID];
        #region ローカル変数
        GameObject _screw_effect = null;
        GameObject _tmpOtherObj = _GetSpOtherEffectPrefab(_gc_sub_effect_name, "1");

        // The weak flag and damage are worked out before anything moves and are reused for both
        // damage steps.
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID);
        int skldmg = GetSkillDamageWeakCheck(G_SklHitID, tmpweak);

        #endregion

        //ここで1vs1化開始
        StartSP(NIKU_ENUMS.SP_STARTMODE.MODE1VS1, true);
        // Both characters get this status bit for the whole sequence, and it is cleared just
        // before the turn ends.
        MySts.setStatusFlag(134217728ul);
        EnSts.setStatusFlag(134217728ul);

        AnotherEffectsDispOnOff(false, new List<int>() { G_SklUseID, G_SklHitID }, true);

        // The attacker glides in a straight line over 0.15 s to a point sizeH above the target.
        Vector3 enpos = EnSts.nowpos + new Vector3(0f, EnSts.sizeH, 0f);
        Vector3 mypos = MySts.nowpos;
        RingCamera.ZoomInFree(enpos.x, enpos.y, 0.25f, false);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((System.Action<float>)((_t) =>
            {
                MySts.setNowPos(NORVIRIX.Fade.Lerp(mypos, enpos, _t, NORVIRIX.Easing.Linear), false);
            }), 0.15f));

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        // Sorting stays off until the end of the sequence, and the two set priorities give the
        // target the higher value.
        SortFlag = false;

        MyBall.SetPriority((int)RING_PRIORITY.TARGETMIDDLE);
        EnBall.SetPriority((int)RING_PRIORITY.TARGETTOP);

        #region 山吹ラインと猛獣の演出開始位置計算

        // The effect is created hidden and shown once both jumps finish. Its child sprite, if
        // found, is switched to frames 2 and 3 during the dive.
        tmpgo = ParticleEffect.Instance.SetEffect(0f, 85, null, ParticleEffect.EFCNO.CNT, false, 0f);
        if (tmpgo != null)
        {
            _gs_ui_sprite = tmpgo.transform.GetComponentInChildren<UISprite>();
            tmpgo.SetActive(false);
        }

        yield return this.WaitForFixedSeconds(0.35f);
        #endregion

        // Positions are read again because the glide and the wait have moved the characters.
        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;

        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();
        //カメラズームアウト
        RingCamera.ZoomOUT(0.2f);

        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispOFF();
        }
        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispOFF();
        }

        // Both jump toward ring centre (0,85), with the attacker higher. For example, a target
        // sizeH of 40 puts the attacker at y 205 and the target at y 133.
        Vector2 _myPosRingCenterPos = new Vector2(0f, 85f + (EnSts.sizeH * 3f));
        Vector2 _enPosRingCenterPos = new Vector2(0f, 85f + (EnSts.sizeH * 1.2f));

        MyBall.SetCommonJump(mypos, _myPosRingCenterPos, 160f, 2.5f);
        EnBall.SetCommonJumpTurn(enpos, _enPosRingCenterPos, 160f, 2.5f, 0, 180);
        // The loop ends only once both balls report CONF_READY.
        while (!((MyBall.GetConf() == ChrBall.CONF_STS.CONF_READY) && (EnBall.GetConf() == ChrBall.CONF_STS.CONF_READY)))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        if (tmpgo != null)
        {
            tmpgo.SetActive(true);
        }
        //ここで回転開始
        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;
        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.ATACK);
        MyBall.SetShadowOFF();
        float _clip_y = 0;
        // Clipping uses the target's sizeH, except for a target in the boss slot, which uses 0.
        if (G_SklHitID != RingCashManager.GetBossSlot())
        {
        _clip_y = EnSts.sizeH;
        }
        EnBall.SetHeadRingDives(false,_clip_y);
        // Both characters sink by PB_1ST_JUMP_HEIGHT over 0.15 s before the cut-in.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((System.Action<float>)((_t) =>
            {
                SetCharaPosi(G_SklUseID, NORVIRIX.Fade.Lerp(mypos, mypos - new Vector3(0f, PB_1ST_JUMP_HEIGHT, 0f), _t, NORVIRIX.Easing.Linear));
                SetCharaPosi(G_SklHitID, NORVIRIX.Fade.Lerp(enpos, enpos - new Vector3(0f, PB_1ST_JUMP_HEIGHT, 0f), _t, NORVIRIX.Easing.Linear));
            }), 0.15f));

        SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.DMAGE);

        yield return this.WaitForFixedSeconds(0.08f);
        MyBall.ChgChrIdleOFF();
        EnBall.ChgChrIdleOFF();

        _screw_effect = ParticleEffect.Instance.SetOhertEffect(_tmpOtherObj);

        enpos = EnSts.nowpos;
        mypos = MySts.nowpos;


        // Retries until the cut-in starts, then waits for it to end before the dive.
        while (!_StartCutin(0, true))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        while (!_WaitCutinEnd())
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        StartScrewEffect(_screw_effect, enpos);

        //画面も揺れるよ
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_119);
        G_BoundEffect.SetBoundEndless(5f);


        // Both offsets sink to 1.2 times sizeH below over 1 s, running alongside. If the sprite
        // exists, it changes at 0.25 s and 0.75 s and the bound stops at about 1 s; if not, the
        // bound stops at once.
        Vector2 _diveEndPos = new Vector2(0f, 0f - (EnSts.sizeH * 1.2f));

        Coroutine cr = StartCoroutine(NORVIRIX.Fade.FloatFade((System.Action<float>)((_t) =>
        {
            MyBall.SetOffsetPos(NORVIRIX.Fade.Lerp(Vector2.zero, _diveEndPos, _t, NORVIRIX.Easing.Linear));
            EnBall.SetOffsetPos(NORVIRIX.Fade.Lerp(Vector2.zero, _diveEndPos, _t, NORVIRIX.Easing.Linear));
        }), 1f));

        if (_gs_ui_sprite != null)
        {
            yield return this.WaitForFixedSeconds(0.25f);
            _gs_ui_sprite.spriteName = string.Format("{0}{1}", GC_SP_Effect_Name, 2);
            yield return this.WaitForFixedSeconds(0.5f);
            _gs_ui_sprite.spriteName = string.Format("{0}{1}", GC_SP_Effect_Name, 3);
            yield return this.WaitForFixedSeconds(0.25f);
        }

        G_BoundEffect.SetBoundFinish();

        if (_screw_effect != null)
        {
            Destroy(_screw_effect);
            _screw_effect = null;
        }


        yield return cr;
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(_gs_ShakeMove());
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_33);

        _StartSkillOnomatopoeia(G_SklHitID, 30f, 50f);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, EnSts.nowpos, 0.25f, false, tmpweak, MySts);

        // The first damage step goes through BKUP_SP_UpdateDmage; after the return jumps, the
        // ACTUAL_SP_UpdateDmage result with 0 is added to it.
        int alldmg = (int)BKUP_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, (int)_GetSkillHitNum());

        if (tmpgo != null)
        {
            Object.Destroy(tmpgo);
            tmpgo = null;
        }

        EnBall.SetHeadRingDives(true, 0f);


        SetCharaPat(G_SklUseID, NIKU_ENUMS.DISPPAT.WAIT);
        // The characters land on opposite sides of x 0: the attacker to the left by 1.2 times the
        // target's sizeH, and the target to the right by 1.2 times the attacker's sizeH.
        Vector3 _returnMyPos = new Vector3(0f - (EnSts.sizeH * 1.2f), 85, MySts.nowpos.z);
        MyBall.SetCommonJumpTurn(MySts.nowpos, _returnMyPos, 60f, 5.5f, 0, 0);
        MyBall.SetShadowON();
        Vector3 _returnEnPos = new Vector3(0f + (MySts.sizeH * 1.2f), 85 - (EnSts.sizeH * 1.2f), EnSts.nowpos.z);
        EnBall.SetCommonJumpTurn(EnSts.nowpos, _returnEnPos, 125f, 3.5f, 0, KMO_TURN_ROT, 1);
        while (!((MyBall.GetConf() == ChrBall.CONF_STS.CONF_READY) && (EnBall.GetConf() == ChrBall.CONF_STS.CONF_READY)))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (ChkMyClientEnemy(G_SklUseID))
        {
            G_ChrLife[G_SklUseID].SetGuageDispON();
        }
        if (ChkMyClientEnemy(G_SklHitID))
        {
            G_ChrLife[G_SklHitID].SetGuageDispON();
        }

        alldmg += (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skldmg, 0);

        int _bkupDamage = G_Ring.ChrList[G_SklHitID].getSklDmage();
        // The shown value is the total minus the stored skill damage. For example, a total of 500
        // with 300 stored shows 200.
        SetHitDmagePos(G_SklHitID, G_SklUseID, alldmg - _bkupDamage, false);

        // A computer-controlled target at 0 HP or less gets status bit 0x0400 unless it is a large
        // boss.
        if (ChkCharaCom(G_SklHitID) && EnSts.getHitpoint() <= 0)
        {
            if (!EnSts.isLBoss)
            {
                EnSts.setStatusFlag(0x0400);
            }

        }

        yield return this.WaitForFixedSeconds(0.25f);

        // spMobAnaStart receives the stored skill damage, not the displayed difference.
        yield return StartCoroutine(spMobAnaStart(_bkupDamage));

        AnotherEffectsDispOnOff(true, new List<int>() { G_SklUseID, G_SklHitID }, true);

        // Facing, wait pose and idle are only restored for a target that is alive, not dead and
        // not leaving.
        if (EnSts.chkAliveChara() && !EnSts.chkDeadChara() && !EnSts.chkLeaveChara())
        {
            //この行動中はオフってたので正面向いちゃった
            EnBall.SetOffsetRotZ(0f, false);
            SetCharaPat(G_SklHitID, NIKU_ENUMS.DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }

        MyBall.ChgChrIdleON();
        SortFlag = true;

        MySts.clrStatusFlag(134217728ul);
        EnSts.clrStatusFlag(134217728ul);

        SetPhaseSts(PHASE_STS.TURNEND);
        yield break;
    }
    #endregion


    /// <summary>
    /// スクリューを表示する
    /// </summary>
    /// <param name="_screw_effect"></param>
    /// <param name="_Enpos"></param>
    void StartScrewEffect(GameObject _screw_effect, Vector2 _Enpos)
    {
        // The Vector2 position sets z to 0. The screw is 1.5 times larger when the attacker is in
        // the boss slot, and it is shown only after placement.
        _screw_effect.transform.localPosition = _Enpos;
        if (G_SklUseID == RingCashManager.GetBossSlot())
        {
            _screw_effect.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
        }
        else
        {
            _screw_effect.transform.localScale = new Vector3(1f, 1f, 1f);
        }

        _screw_effect.SetActive(true);
    }

    /// <summary>
    /// 演出中、ソートを止めて手動で付けるキャラの表示優先度(SetPriority)
    /// </summary>
    enum RING_PRIORITY
    {
        /// <summary>
        /// The target gets TARGETTOP and the attacker TARGETMIDDLE during the ghost canvas
        /// sequence, so TARGETTOP is the larger of the two.
        /// </summary>
        TARGETMIDDLE = 848,
        TARGETTOP = 856,
    }
}
