using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using NORVIRIX;
using static NIKU_ENUMS;

public partial class SeqBattle : UIBase
{
    #region ４Ｄ演出

    #region ★端まで蹴り飛ばし関連
    private IEnumerator _4d_kill_Jump(ChrStatus MySts, ChrBall MyBall)
    {
        Coroutine[] retwk = new Coroutine[2];
        Vector3 mypos = MySts.nowpos;

        retwk[0] = StartCoroutine(Fade.FloatFade((_t) => {
            MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(1, 0.75f, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade((_t) => {
            // Sinks the ball by up to 17 units while it squashes to 75% height, a crouch before
            // the jump; the next pair of fades restores both from the saved mypos.
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(0, 17, _t, Easing.QuadOut), mypos.z));
        }, 0.1f));
        // Both fades are started before either is waited on, so squash and sink run in parallel;
        // yielding each in turn only waits for the slower one.
        foreach(Coroutine cr in retwk) {
            yield return cr;
        }
        retwk[0] = StartCoroutine(Fade.FloatFade((_t) => {
            MyBall.SetBodyScale(new Vector2(1, Fade.Lerp(0.75f, 1, _t, Easing.QuadOut)));
        }, 0.1f));
        retwk[1] = StartCoroutine(Fade.FloatFade((_t) => {
            MySts.setNowPos(new Vector3(mypos.x, mypos.y - Fade.Lerp(17, 0, _t, Easing.QuadIn), mypos.z));
        }, 0.1f));
        foreach(Coroutine cr in retwk) {
            yield return cr;
        }
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1F);
        Vector2 _stpos1 = new Vector2(0, 0);
        Vector2 _edpos1 = new Vector2(0, 1000);

        MyBall.ChgChrIdleOFF();
        // Slides the body offset from (0,0) to (0,1000) so the ball flies off-screen upward;
        // _4d_kill_Drop runs the reverse move from (0,1000) back to (0,0).
        MyBall.SetOffsetMove(_stpos1, _edpos1, 4f);
        if (ChkMyClientEnemy(MyBall.G_ObjIndex) == true) {
            G_ChrLife[MyBall.G_ObjIndex].SetGuageDispOFF();
        }
        StartCoroutine(MyBall.ShadowScaleOut(0.15f, 0, 0, 0, Easing.Linear));
        // Polls every fixed step until the offset move ends, so the ball is fully off-screen
        // before the caller goes on.
        while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    private IEnumerator _4d_kill_Drop(ChrBall MyBall, ChrBall EnBall, ChrStatus EnSts)
    {
        Vector2 _stpos1 = new Vector2(0, 1000);
        Vector2 _edpos1 = new Vector2(0, 0);
        MyBall.SetOffsetMove(_stpos1, _edpos1, 4f);
        StartCoroutine(MyBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));

        Vector2 _stpos3 = new Vector2(0, 1000);
        Vector2 _edpos3 = new Vector2(0, 0);
        // The foe is turned upside down (180 degrees) for the fall; _4d_kill_Cleanup sets the
        // rotation back to 0 only if the foe is still alive.
        EnBall.SetOffsetRotZ(180, true);
        EnBall.SetOffsetMove(_stpos3, _edpos3, 4f);
        StartCoroutine(EnBall.ShadowScaleIn(0.1f, 0, 0, 0, Easing.Linear));

        // Loops only while both balls are still moving; once either one reports CONF_READY the
        // impact effects start, so the other may still be landing.
        while(MyBall.GetConf() != ChrBall.CONF_STS.CONF_READY &&
            EnBall.GetConf() != ChrBall.CONF_STS.CONF_READY)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_BoundEffect.SetBoundEx(40, 0.5f);

        Vector2 _crackPos = EnSts.nowpos2;
        GimicManager.Instance.SetGimicPrefab(_crackPos.x, _crackPos.y, GimicManager.GIMIC_OBJ_ID.CRACK, 5f);

        HitStop.Instance.SetHitStop(G_Ring.G_PhaseID, HITTYPE.SKILL, true, 0f);
        if (ChkMyClientEnemy(MyBall.G_ObjIndex) == true) {
            G_ChrLife[MyBall.G_ObjIndex].SetGuageDispON();
        }
        if (ChkMyClientEnemy(EnBall.G_ObjIndex) == true) {
            G_ChrLife[EnBall.G_ObjIndex].SetGuageDispON();
        }

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1F);
        _StartSkillOnomatopoeia(EnBall.G_ObjIndex, 30, 50);
        SetCharaPat(EnBall.G_ObjIndex, DISPPAT.DMAGE);
    }

    /// <summary>
    /// Puts both balls back to idle and destroys tmpgo. Setting the parameter to null does not
    /// clear the caller's reference, so the caller still holds the destroyed object.
    /// </summary>
    private void _4d_kill_Cleanup(ChrBall MyBall, ChrBall EnBall, GameObject tmpgo)
    {
        MyBall.ChgChrIdleON();
        if (isChrAlive(EnBall.G_ObjIndex) == true)
        {
            EnBall.SetOffsetRotZ(0);
            SetCharaPat(EnBall.G_ObjIndex, DISPPAT.WAIT);
            EnBall.ChgChrIdleON();
        }
        if (tmpgo != null)
        {
            GameObject.Destroy(tmpgo);
            tmpgo = null;
        }
    }
    #endregion
    #region 掴み系行動優先
    /// <summary>
    /// Passing true sets status bit 134217728 (bit 27) on every listed character and turns SortFlag
    /// off first; passing false clears the bit and then turns SortFlag back on. Calls should come
    /// in true/false pairs with the same list.
    /// </summary>
    private void _4d_killPriority(bool _flag, params int[] _list)
    {
        if (_flag == true) {
            // ソートフラグオフ
            SortFlag = false;
        }

        for(int i = 0; i < _list.Length; i++)
        {
            if(_flag == true)
            {
                // Every index in _list must be a valid index into G_Ring.ChrList.
                G_Ring.ChrList[_list[i]].setStatusFlag(134217728ul);
            }
            else
            {
                G_Ring.ChrList[_list[i]].clrStatusFlag(134217728ul);
            }
        }

        if (_flag == false) {
            // ソートフラグオン
            SortFlag = true;
        }
    }
    #endregion
#endregion
    // ------------------------------------------------------------
    // 単体技・魚：「獲物を投げる」
    // 獲物を投げる (ピラニアンブレス) の別版. どこからも呼ばれず, このツリーにない API
    // (AfterActionQueue, ScrollBG, G_HevSoundManager, testtest2 ...) で書かれているためビルドから外す.
#if SEQBATTLE_MOBVSMOB_PIRANIANBRESS
    #region SeqBattle_PhasePiranianBress
    /// <summary>
    /// 獲物を投げる：メインフェーズ
    /// OK
    /// </summary>
    public void PhasePiranianBress()
    {
        _PhasePiranianBress();
    }

    /// <summary>
    /// 単体攻撃スキル・矢印更新
    /// </summary>
    /// <param name="_firstFlag"></param>
    public void PiranianBressSkillArrow(bool _firstFlag)
    {
        _UpdateTagergetArrow(_firstFlag);
    }

    /// <summary>
    /// 獲物を投げる：メインフェーズ
    /// OK
    /// </summary>
    private void _PhasePiranianBress()
    {
        G_ChrBall[G_Ring.G_PhaseID].SetOffsetRotZ(0);
        SetCharaPat(G_Ring.G_PhaseID, DISPPAT.WAIT);

        // HIT判定で使うスキル使用者IDを起演算から取得する
        G_SklUseID = G_Ring.G_PhaseID;

        StartSP(SP_STARTMODE.MODE1VSALL, false);
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        StartCoroutine(_PhaseSP_PiranianBress());
    }
    #region _PhaseSP_PiranianBress
    /// <summary>
    /// 獲物を投げる：メインフェーズ
    /// OK
    /// </summary>
    private IEnumerator _PhaseSP_PiranianBress()
    {
        UnityEngine.Debug.Log("_PhaseSP_PiranianBress");

        // カットインの後
        ChrStatus UseSts = G_Ring.ChrList[G_SklUseID];
        // G_SklHitID must already be set before this coroutine starts; it is read here and is not
        // assigned anywhere in this sequence.
        ChrStatus HitSts = G_Ring.ChrList[G_SklHitID];

        // 魚が獲物をくわえて投げた場所
        Vector2 throwPos = new Vector3(HitSts.nowpos.x, HitSts.nowpos.y);
        // The weak-hit result is taken once, before any damage is applied, and it decides the
        // whole throw path below.
        bool tmpweak = ChkHitWeak(G_SklHitID, G_SklUseID, -1);

        yield return new WaitForSeconds(0.2f);

        _KyokaiSe();
        // 固定ダメージ表示
        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, -1);

        // Subtracting Vector2.left moves the point right of the ring center; it is the target of
        // the break effects queued below.
        Vector2 endpos = NIKU.RING_CENTER_POS2 - UnityEngine.Vector2.left *
            NikuMath.getSkillPosOffset;
        int _bound_num = 12;

        // The bounce path always holds 12 random cells, even on a weak hit where _bound_num then
        // drops to 2, so only the first entries are used.
        List<Vector2> _throwPosList = PiranianBress_CreateThrowPosList(_bound_num);
        List<Vector2> _posList = new List<Vector2>();

        // A weak hit tests 2 cells, (0,1) and (3,1); a normal hit tests the three cells of column
        // 1, (1,0) to (1,2). Each tested cell is one collision check.
        if (tmpweak == true) {
            _posList = new List<Vector2>{
                NikuMath.AreaNumtoPos(0, 1), NikuMath.AreaNumtoPos(3, 1)
            };
            _bound_num = 2;
        } else {
            _posList = new List<Vector2>{
                NikuMath.AreaNumtoPos(1, 0),
                NikuMath.AreaNumtoPos(1, 1),
                NikuMath.AreaNumtoPos(1, 2)
            };
        }
        // ヒット表示加算防止で使用
        List<int> _hit_id_list = new List<int>();
        // 0.12秒間振り回した後、攻撃する 0.125sec
        int _skl_num = _posList.Count;
        KOGE_TATAKI_JINGLE();
        for(int i = 0; i < _skl_num; i++)
        {
            // All collision checks run in the same frame, one after another. A fighter hit in more
            // than one tested cell takes damage each time, but it is listed in _hit_id_list only
            // once.
            PiranianBress_CollisionDetection(_posList[i], _hit_id_list, ref SkillDamageSum);

            // 当たり判定EFKを投げる
            AfterActionQueue.Enqueue(1, () => _SetBreakEffect(G_SklUseID,
                G_SklHitID, endpos, 0.2f));
        }

        System.Action<int>  callback = (dmg) => {
            AfterActionQueue.Enqueue(1, testtest2);
        };
        System.Action lastcallback = () => {
            ScrollBG.Instance.SetIsSkillMove(false);
        };

        // 当たり判定は複数回回るけど、完了通知は1フレームで全部帰って来る
        // 当たり判定表示は、そのあと
        System.Action action2 = () => {
            AfterActionQueue.Enqueue(1, () => ScrollBG.Instance.SetIsSkillMove(true));
            AfterActionQueue.SetCallback(lastcallback);
            // 投げる=>戻る演出は非同期で実行したい
            for(int i = 0; i < _hit_id_list.Count; i++)
            {
                if (isChrAlive(_hit_id_list[i]) == true) {
                    // This acts on the living fighter from the list on each pass.
                    G_Ring.ChrList[_hit_id_list[i]].chrBall.ChgChrIdleOFF();
                    G_Ring.ChrList[_hit_id_list[i]].chrBall.SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false);
                }
                // Fighters struck in passing stop running and are set to a dash pose facing the
                // held foe's direction. The held foe keeps the pose it already has.
                if (G_SklHitID != _hit_id_list[i]) {
                    G_HevSoundManager.Instance.StopRun(_hit_id_list[i]);

                    ChrStatus _hit_sts = G_Ring.ChrList[_hit_id_list[i]];
                    NIKU_ENUMS.DISPPAT _hit_dir = _hit_sts.chrBall.GetDispDir();

                    // モーションを設定したい
                    SetCharaPat(_hit_id_list[i], NIKU_ENUMS.DISPPAT.DASH, HitSts.chrBall.GetDispDir());
                }
                _SetIdolSp3(G_SklUseID, _hit_id_list[i], _throwPosList, _bound_num, callback, tmpweak, HitSts);
            }
        };

        // 魚が獲物を振り回す演出
        yield return StartCoroutine(_PhasePiranianBress_RotateEnemy(throwPos, action2));

        yield return YieldInstructionCache.WaitForFixedUpdate;
        // Fixed tail wait so the asynchronous throw animations can get under way before this
        // coroutine returns.
        yield return new WaitForSeconds(0.285f);
    }
    #endregion
    #region PiranianBress_CollisionDetection
    /// <summary>
    /// 獲物を投げる：獲物がぶつかったかどうか
    /// OK
    /// </summary>
    private List<int> PiranianBress_CollisionDetection(Vector2 throwPos,
        List<int> _hit_id_list,
        ref int     dmage_sum)
    {
        ChrStatus UseSts = G_Ring.ChrList[G_SklUseID];

        int _total_Damage = 0;
        // ぶつかるかどうかは座標が等しいかどうか
        int area_x = NikuMath.PostoAreaNumX(throwPos.x);
        int area_y = NikuMath.PostoAreaNumY(throwPos.y);

        // Scans slots 0 to 19. Those 20 slots are taken as the full character list, and every slot
        // must be valid in G_Ring.ChrList and G_ChrBall.
        for(int enidx = 0; enidx < 20; enidx++)
        {
            if (enidx == G_SklHitID) continue;
            if (enidx == G_SklUseID) continue;

            if (isTargetChr(enidx) == false) continue;
            // 透明だったら飛ばす
            if (G_Ring.ChrList[enidx].IsInvisible == true) {
                continue;
            }

            ChrStatus Sts = G_Ring.ChrList[enidx];
            int tmpnum_x = NikuMath.PostoAreaNumX(Sts.nowpos.x);
            int tmpnum_y = NikuMath.PostoAreaNumY(Sts.nowpos.y);

            // Fighters count as hit only when their area cell equals the throw cell exactly; pixel
            // distance is never checked.
            if (tmpnum_x != area_x || tmpnum_y != area_y) continue;

            // 当たり判定
            _SetSkillHitEffect(G_SklUseID, enidx, Sts.nowpos, 0.25f, false, false, UseSts);
            G_ChrBall[enidx].SetKnockBack();
            int _dmg = (int)GetSkillDmage(enidx);
            _dmg = (int)BKUP_SP_UpdateDmage(enidx, G_SklUseID, _dmg, 1, HIT_COUNT_TYPE.LAST);
            // The damage is assigned, not added, so _total_Damage holds only this fighter's hit;
            // the running sum is kept in dmage_sum.
            _total_Damage = _dmg;

            SetHitDmagePos(enidx, G_SklUseID, _total_Damage, true, false, true);
            dmage_sum += _total_Damage;

            if (_hit_id_list.Contains(enidx) == false) {
                _hit_id_list.Add(enidx);
            }
        }

        return _hit_id_list;
    }
    #endregion
    #region PiranianBress_CreateThrowPosList
    /// <summary>
    /// Builds _bound_num random cells on a 3x3 grid. No cell equals the one before it, and the
    /// center (1,1) is never used. The first pick also differs from (0,0), because lastx and lasty
    /// start at 0.
    /// </summary>
    private List<Vector2> PiranianBress_CreateThrowPosList(int _bound_num)
    {
        List<Vector2> _posList = new List<Vector2>();
        int lastx = 0;
        int lasty = 0;
        for(int i = 0; i < _bound_num; i++)
        {
            int numx = 0;
            int numy = 0;
            // Retries until a cell passes both checks; each time 7 of the 9 cells are allowed, so
            // the loop ends.
            while (true)
            {
                numx = (int)NikuMath.GetRandLogic(3, 0);
                numy = (int)NikuMath.GetRandLogic(3, 0);

                if (numx != lastx || numy != lasty)
                {
                    if (numx != 1 || numy != 1)
                    {
                        break;
                    }
                }
            }
            // 投げる位置
            _posList.Add(NikuMath.AreaNumtoPos(numx, numy));
            lastx = numx;
            lasty = numy;
        }

        return _posList;
    }
    #endregion
    #region PiranianBress_ExecEnemyThrow
    private IEnumerator PiranianBressThrowAnim(float throwDir)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall _myball = G_ChrBall[G_SklUseID];
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            _myball.SetOffsetRotZ(Fade.Lerp(0, throwDir * 45, _t, Easing.Linear));
        }, 0.08f));
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            _myball.SetOffsetRotZ(Fade.Lerp(throwDir * 45, 0, _t, Easing.Linear));
        }, 0.08f));
    }

    private IEnumerator _PiranianBress_ExecEnemyThrow(Vector2 throwPos,
        bool tmpweak)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
        ChrStatus _ensts = G_Ring.ChrList[G_SklHitID];

        ChrBall _enball = G_ChrBall[G_SklHitID];

        // throwDir is -1 when the target lies at or to the right of the user, and +1 otherwise. It
        // mirrors both the user's 45-degree lean and the foe's spin.
        float throwDir = 1f;
        if(_mysts.nowpos.x <= throwPos.x)
        {
            throwDir = -1;
        }
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        Coroutine cr = StartCoroutine(PiranianBressThrowAnim(throwDir));

        // ピラニアの位置から投げ飛ばす演出
        Vector3 _enpos = _ensts.nowpos;
        yield return this.WaitForFixedSeconds(0.075f);
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            _enball.SetOffsetRotZ(Fade.Lerp(90, throwDir * 100, _t, Easing.Linear));
            // LerpWave makes a 150-unit arc over the flight, so the foe rises and lands again
            // while its ground position moves in a straight line.
            _enball.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0, 150, _t, NikuMath.EASINGWAVE.LinearWave)));
            _ensts.setNowPos(Fade.Lerp(_enpos, new Vector3(throwPos.x, throwPos.y, _enpos.z), _t, Easing.Linear));
        }, 0.125f));

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_29, 1F);

        SetCharaPat(G_SklHitID, DISPPAT.DMAGE);
        _SetSkillHitEffect(G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos,
            0.25f, false, tmpweak, _mysts);
        float _ono_X = (float)NikuMath.GetRandFLogic(JRS_RCVSTAND_X, 100f);
        float _ono_Y = (float)NikuMath.GetRandFLogic(JRS_RCVSTAND_X, 100f);
        _StartSkillOnomatopoeia(G_Ring.G_PhaseID, _ono_X, _ono_Y);
        G_BoundEffect.SetBoundEx(40, 0.5f);
        // The user's lean animation was started before the flight; waiting on it here makes sure
        // it has finished before the throw counts as done.
        yield return cr;
    }
    #endregion
    #region _PiranianBress_ExecEnemyBounceBack
    private IEnumerator _PiranianBress_ExecEnemyBounceBack(Vector2 throwPos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrStatus _mysts = G_Ring.ChrList[G_SklUseID];
        ChrStatus _ensts = G_Ring.ChrList[G_SklHitID];

        ChrBall _enball = G_ChrBall[G_SklHitID];

        Vector3 _stpos = new Vector3(throwPos.x, throwPos.y, _ensts.nowpos.z);
        // The foe flies back to a point two body heights above the user, as if caught again.
        Vector3 _edpos = new Vector3(_mysts.nowpos.x, _mysts.nowpos.y + _mysts.sizeH * 2, _mysts.nowpos.z);

        float throwDir = 1f;
        if(_mysts.nowpos.x <= throwPos.x)
        {
            throwDir = -1;
        }
        yield return this.WaitForFixedSeconds(DEVIL_WAIT_TIME);
        // ピラニアの位置へ帰る演出
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            _enball.SetOffsetRotZ(Fade.Lerp(throwDir * 100, 90, _t, Easing.Linear));
            _enball.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0, 150, _t, NikuMath.EASINGWAVE.LinearWave)));
            _ensts.setNowPos(Fade.Lerp(_stpos, _edpos, _t, Easing.Linear));
        }, 0.125f));
    }
    #endregion
    #region PiranianBress_LastAttack
    private IEnumerator _PiranianBress_LastAttack(int _skldmg, bool _tmpweek, List<int> _hit_id_list, System.Action<int>  callback)
    {
        // The common skill routine is given 2 here, and the callback passed in is what queues
        // testtest2 after damage.
        yield return StartCoroutine(_PhaseSP_UseSkillCommon(_skldmg, callback, () => _KyokaiSe(), null, 2));
        _EndSkillCommon();

        ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, -1);

        for(int i = 0; i < _hit_id_list.Count; i++)
        {
            _StartSkillOnomatopoeia(_hit_id_list[i], true);
            G_ChrBall[_hit_id_list[i]].ChgChrIdleON();

            // ダメージ表示は普通攻撃のようにする
            SetHitDmagePos(_hit_id_list[i], G_SklUseID, 1);
            if (_hit_id_list[i] != G_SklHitID)
            {
                SetCharaPat(_hit_id_list[i], NIKU_ENUMS.DISPPAT.WAIT);
            }

            StartCoroutine(spMobAnaStart(_hit_id_list[i], G_SklUseID));
        }
        yield return new WaitForSeconds(0.2f);

        // The weak-point bonus runs only when the hit was not on a weak point.
        if(_tmpweek == false) {
            _DamageWeakBonus();
        }

        // The held foe is set back to idle only if it survived.
        if(isChrAlive(G_SklHitID) == true)
        {
            SetCharaPat(G_SklHitID, DISPPAT.WAIT);
            G_ChrBall[G_SklHitID].ChgChrIdleON();
        }

        _StartSimpleCoroutine(_UpdateKS_BallFaceAnime(G_SklUseID));
        yield return StartCoroutine(_WaitShieldCheckResult());
        Debug.LogError("SP_4");
        EndSP();

        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
    #endregion
#endif
    #region SeqBattle_PhaseSP_RagingOx
    public void PhaseSP_RagingOx()
    {
        StartCoroutine(_PhaseSP_RagingOx());
    }
    #region ★_PhaseSP_RagingOx
    /// <summary>
    /// メガトンロデオ
    /// </summary>
    /// <returns></returns>
    public IEnumerator _PhaseSP_RagingOx()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChrStatus skillUserStatus = G_Ring.ChrList[G_SklUseID];
        ChrStatus skillHitStatus = G_Ring.ChrList[G_SklHitID];
        Vector3 tmpSkillHitPos = skillHitStatus.nowpos;

        yield return this.WaitForFixedSeconds(0.2f);

        bool isHitWeakPoint = ChkHitWeak(G_SklHitID, G_SklUseID, -1);
        // ダミーロープ作成
        StartCoroutine(_RagingOx_CreateDummyRope());
        // The dummy rope is created in a coroutine that waits one fixed step first. The motion
        // below uses RagingoxRope and expects it to exist by the time it reaches the rope pulls.
        _RagingOx_Setup(skillUserStatus, skillHitStatus);
        // モーション（敵を抱えて場外行き、戻ってきてドロップからのバウンド）
        yield return StartCoroutine(_RagingOx_RopeSetMotion(skillUserStatus, skillHitStatus));

        yield return StartCoroutine(StartToEndCutinCo(null, null, () => {
            skillHitStatus.chrBall.ChgChrIdleOFF();
        }));
        yield return StartCoroutine(_RagingOx_KneeDropMotion(skillUserStatus, skillHitStatus, isHitWeakPoint));

        if (skillHitStatus.isMyClientEnemy == true) {
            skillHitStatus.chrLife.SetGuageDispON();
        }
        // ダメージ計算＆ダメージ表示

        int skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isHitWeakPoint);
        // Damage is applied only after the drop animation, so the HP check below sees the value
        // after this hit.
        int totalDamage = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, skillDamage, -1, HIT_COUNT_TYPE.LAST);

        // 一撃必殺判定
        int enemyHp = skillHitStatus.getHitpoint();
        // A PvE computer foe brought to 0 HP or less gets status bit 1024 (bit 10), unless it is
        // the last boss.
        if (skillHitStatus.isPVEComChara == true && enemyHp <= 0 && !skillHitStatus.isLBoss)
         {
            skillHitStatus.setStatusFlag(1024ul);
        }

        bool isBossLastHit = false;
        // A last boss brought to 0 HP skips the bounce-back jump and the wait for it below.
        if (skillHitStatus.isPVEComChara == true && enemyHp <= 0 && skillHitStatus.isLBoss)
         {
            isBossLastHit = true;
        }

        // Only the part of the damage beyond getSklDmage() is shown here.
        SetHitDmagePos(G_SklHitID, G_Ring.G_PhaseID, totalDamage - skillHitStatus.getSklDmage(), false, false, true);

        // 相手を落下場所から舞い戻らせ、適切な位置に落とす演出
        yield return this.WaitForFixedSeconds(0.2f);
        RagingoxRope.BoundKumoRope();

        if (!isBossLastHit)
        {
            tmpSkillHitPos = skillHitStatus.nowpos2;

            skillHitStatus.chrBall.SetCommonJumpTurnTo(tmpSkillHitPos, 96f, 2.4f, 90f, 2);
        }

        skillUserStatus.chrBall.SetCommonJumpTurnTo(
            skillUserStatus.nowpos + Vector3.right * 100f,
            70f, 2.4f, 0f, -1
        );

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady());
        if (!isBossLastHit)
        {
            yield return StartCoroutine(skillHitStatus.chrBall.WaitForConfReady());
        }

        if (isChrAlive(G_SklHitID) == true)
        {
            skillHitStatus.chrBall.SetBatStatusEffect(CHR_STS_ICON_EFECT_TYPE.STUN, 3, 0, false);
        }

        // Every character's move speed is set to 0 before the follow-up sequence.
        G_Ring.ChrList.ForEach(aChrStatus => aChrStatus.setMoveSpd(0));
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // The foe returns to its spot only if it is alive, not dead and has not left the ring.
        if (skillHitStatus.chkAliveChara() == true && skillHitStatus.chkDeadChara() == false && skillHitStatus.chkLeaveChara() == false)
        {
            SetCharaPat(G_SklHitID, DISPPAT.WAIT);

            tmpSkillHitPos = skillHitStatus.nowpos2;
            skillHitStatus.chrBall.SetCommonJumpTurnTo(
                tmpSkillHitPos,
                64f * RingCashManager.GetCharaSize(
                    skillHitStatus.getChrid()), 90f, 0f, 0
            );
        }

        EndSP();
        // The dummy rope is removed first, and only then are the ring's own left and right ropes
        // shown again. They were hidden in _RagingOx_RopeSetMotion.
        _RagingOx_DestoryDummyRope();
        RingRope.Instance.SetRopeDisp(NIKUDIR.LT, true);
        RingRope.Instance.SetRopeDisp(NIKUDIR.RT, true);

        skillUserStatus.chrBall.ChgChrIdleON();
        _dispRagingOxSpChrEffect(true);
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
    private IEnumerator _RagingOx_CreateDummyRope()
    {
        // Looks up the parent by a fixed hierarchy path; if that path changes, ropeParent becomes
        // null and SetParent fails.
        Transform ropeParent = G_Transform.FindChild("LayerMove/LayerTOP/R3500");
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject ropePrefab = ModelManager.Instance.GetBattleGameObje(ModelManager.BATTLEOBJID.KUMOROPE);
        _ragingoxRopeObj = UnityEngine.Object.Instantiate(ropePrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
        RagingoxRope = _ragingoxRopeObj.GetComponent<KumoRope>();

        RagingoxRope.gameObject.SetParent(ropeParent);
        RagingoxRope.transform.Identify();
        RagingoxRope.transform.localPosition = Vector3.zero;
        RagingoxRope.gameObject.SetActive(true);
        // The rope takes the parent's layer so that the NGUI camera for that layer draws it.
        NGUITools.SetLayer(_ragingoxRopeObj, ropeParent.gameObject.layer);

        RagingoxRope.SetupKumoRope();
    }

    private void _RagingOx_DestoryDummyRope()
    {
        if (_ragingoxRopeObj != null)
        {
            GameObject.Destroy(_ragingoxRopeObj);
            _ragingoxRopeObj = null;
        }

        // RagingoxRope is a component on _ragingoxRopeObj, so that object is already being
        // destroyed above; destroying the component again only removes the component.
        if (RagingoxRope != null)
        {
            GameObject.Destroy(RagingoxRope);
            RagingoxRope = null;
        }
    }

    private void _RagingOx_Setup(ChrStatus skillUserStatus, ChrStatus skillHitStatus)
    {
        StartSP(SP_STARTMODE.MODE1VS1, true);
        skillUserStatus.chrBall.SetOffsetRotZ(0);
        skillHitStatus.chrBall.SetOffsetRotZ(0);
        skillUserStatus.chrBall.ChgChrIdleOFF();
        skillHitStatus.chrBall.ChgChrIdleOFF();

        _dispRagingOxSpChrEffect(false);

        _SetSingleTargetAimOFF();

        if (skillHitStatus.isMyClientEnemy == true) {
            skillHitStatus.chrLife.SetGuageDispOFF();
        }
    }

    private IEnumerator _RagingOx_RopeSetMotion(ChrStatus skillUserStatus, ChrStatus skillHitStatus)
    {
        // JRSのロープに敵を結び付ける演出
        // JRS：抱える、相手：ピョン跳ねてバウンド
        // JRSをリングアウト、轟音と地割れ

        float enemyHoldDist = (skillUserStatus.sizeH + skillHitStatus.sizeH) * 0.8f;
        Vector2 jumpEndPos = NIKU.RING_CENTER_POS2 - Vector2.right * enemyHoldDist;

        skillUserStatus.chrBall.SetCommonJumpTo(jumpEndPos, 64f, 3.3f);
        skillHitStatus.chrBall.SetCommonJumpTo(NIKU.RING_CENTER_POS2, 64f, 3.3f);

        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Both jumps must end before the sway starts, or the positions stored for it would be
        // taken mid-air.
        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady());
        yield return StartCoroutine(skillHitStatus.chrBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.3f);

        Vector3 tmpSkillUserPos = skillUserStatus.nowpos;
        Vector3 tmpSkillHitPos = skillHitStatus.nowpos;
        // ダメージ計算は、ドロップ後に行う
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            float applyRoz = Fade.Lerp(0, 20, _t, Easing.QuadOut);
            Vector3 applyPos = Vector3.right * Fade.Lerp(0, -48, _t, Easing.QuadOut);
            skillUserStatus.chrBall.SetOffsetRotZ(applyRoz);
            skillHitStatus.chrBall.SetOffsetRotZ(applyRoz);
            skillUserStatus.setNowPos(tmpSkillUserPos + applyPos);
            skillHitStatus.setNowPos(tmpSkillHitPos + applyPos);
        }, 0.15f));
        yield return StartCoroutine(Fade.FloatFade((_t) => {
            float applyRoz = Fade.Lerp(20, 0, _t, Easing.QuadOut);
            Vector3 applyPos = Vector3.right * Fade.Lerp(-48, 0, _t, Easing.QuadOut);
            skillUserStatus.chrBall.SetOffsetRotZ(applyRoz);
            skillHitStatus.chrBall.SetOffsetRotZ(applyRoz);
            skillUserStatus.setNowPos(tmpSkillUserPos + applyPos);
            skillHitStatus.setNowPos(tmpSkillHitPos + applyPos);
        }, 0.15f));

        // Not waited on: the foe's lean toward (300,85) overlaps with the user's dash toward
        // (-300,85), which starts 0.08 seconds later.
        StartCoroutine(Fade.FloatFade((_t) => {
            float applyRoz = Fade.Lerp(0, -20, _t, Easing.QuadOut);
            Vector3 applyPos = Fade.Lerp(tmpSkillHitPos, new Vector3(300, 85), _t, Easing.QuadOut);
            skillHitStatus.chrBall.SetOffsetRotZ(applyRoz);
            skillHitStatus.setNowPos(applyPos);
        }, 0.15f));

        yield return this.WaitForFixedSeconds(0.08f);
        {
            tmpSkillUserPos = skillUserStatus.nowpos;
            yield return StartCoroutine(Fade.FloatFade((_t) => {
                Vector3 applyPos = Fade.Lerp(tmpSkillUserPos, new Vector3(-300f, 85f, 0), _t, Easing.Linear);
                skillUserStatus.setNowPos(applyPos);
                skillUserStatus.chrBall.SetOffsetPos(new Vector2(0, NikuMath.LerpWave(0, 40, _t, NikuMath.EASINGWAVE.SinWave)));
            }, 0.07f));
        }
        // The ring's real left and right ropes are hidden while the dummy rope stands in for them;
        // they are shown again at the end of _PhaseSP_RagingOx.
        RingRope.Instance.SetRopeDisp(NIKUDIR.LT, false);
        RingRope.Instance.SetRopeDisp(NIKUDIR.RT, false);

        RagingoxRope.PullKumoRope(NIKUDIR.LT, skillUserStatus.nowpos);
        yield return this.WaitForFixedSeconds(0.15f);
        { // JRSがポヨンポヨンしながら相手を持ち上げる演出
            Vector3 applyPos;
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_65, 1.5F);

            tmpSkillUserPos = skillUserStatus.nowpos;
            StartCoroutine(Fade.FloatFade((_t) => {
                applyPos = Fade.Lerp(tmpSkillUserPos, RAGINGOX_POS_MOVELT2, _t, Easing.Linear);
                skillUserStatus.setNowPos(applyPos);
                float applyX = NikuMath.LerpWave(0, 40, _t, NikuMath.EASINGWAVE.SinWave);
                Vector3 applyPos2 = Vector3.right * applyX;
                skillUserStatus.chrBall.SetOffsetPos(applyPos2); // ポヨンポヨンして相手を振り回してるイメージ
                skillUserStatus.chrBall.SetOffsetRotZ(NikuMath.LerpWave(0, 30, _t, NikuMath.EASINGWAVE.SinWave));
                RagingoxRope.PullKumoRope(NIKUDIR.LT, applyPos + applyPos2);
            }, 0.15f));

            // Each Fade lambda pulls the rope end to the ball's live position every step. The
            // explicit pulls outside them re-anchor the ends once a fade is over.
            RagingoxRope.PullKumoRope(NIKUDIR.RT, skillHitStatus.nowpos);

            tmpSkillHitPos = skillHitStatus.nowpos;
            yield return StartCoroutine(Fade.FloatFade((_t) => {
                applyPos = Fade.Lerp(tmpSkillHitPos, NIKU.RING_CENTER_POS3, _t, Easing.Linear);
                skillHitStatus.setNowPos(applyPos);
                float applyX = NikuMath.LerpWave(0, 40, _t, NikuMath.EASINGWAVE.SinWave);
                Vector3 applyPos2 = Vector3.right * applyX;
                skillHitStatus.chrBall.SetOffsetPos(applyPos2);
                skillHitStatus.chrBall.SetOffsetRotZ(NikuMath.LerpWave(0, KUMO_ROT_MOVERT2Z, _t, NikuMath.EASINGWAVE.SinWave));
                RagingoxRope.PullKumoRope(NIKUDIR.RT, applyPos + applyPos2);
            }, 0.15f));

            RagingoxRope.PullKumoRope(NIKUDIR.LT, skillHitStatus.nowpos);
            RagingoxRope.PullKumoRope(NIKUDIR.RT, skillHitStatus.nowpos);

            // Not waited on. The rope ends spread apart by a third of the foe's size while it
            // turns, and this runs during the 0.3-second hold that follows.
            StartCoroutine(Fade.FloatFade((_t) => {
                applyPos = skillHitStatus.nowpos;
                skillHitStatus.chrBall.SetOffsetRotZ(Fade.Lerp(0, KMO_TURN_ROT, _t, Easing.Linear));
                float offsetX = Fade.Lerp(0, (skillHitStatus.sizeH / 3), _t, Easing.Linear);
                RagingoxRope.PullKumoRope(NIKUDIR.LT, applyPos + Vector3.left * offsetX);
                RagingoxRope.PullKumoRope(NIKUDIR.RT, applyPos + Vector3.right * offsetX);
            }, 0.1f));

            // 持ち上げた後、ちょっと待って

            yield return this.WaitForFixedSeconds(0.3f);
        }
        skillUserStatus.chrBall.SetCommonJumpTo(RagingOxCornerPostTopLeftPos, 100, 3.5f);

        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_58, 1F);

        yield return StartCoroutine(skillUserStatus.chrBall.WaitForConfReady());
        yield return this.WaitForFixedSeconds(0.15f);
    }
    #endregion
}
