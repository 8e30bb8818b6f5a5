/*
 * Runs three character special moves as Unity coroutines on the battle sequence, each ending by
 * setting the phase status to TURNEND. The bow shot reserves a shared bullet, flies it from the
 * caster toward the hit target, explodes, damages the target and nearby characters, then shows the
 * damage total. The eye skill swaps the caster for a transformed object, sweeps a bullet along the
 * aim line while checking hits, and later applies the recorded hits. The smoke skill zooms onto
 * caster and target and plays an uppercut, shake and fall sequence. The moves share the current
 * caster and target ids, G_SklUseID and G_SklHitID, and the aim vectors G_VectST and G_VectED.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using static NIKU_ENUMS;
public partial class SeqBattle : UIBase	//BattleProc SeqBattle
{
    #region 各キャラ演出
    #region イブ(3003)
    /// <summary>
    /// Steps run strictly in order: reserve a bullet, shoot and move it, detonate at the bullet's
    /// final position, then damage. A failed reservation undoes the caster changes and ends the
    /// turn early without shooting.
    /// </summary>
    private IEnumerator _PhaseSP_CrowFeatherFireBall()
    {

        // Waits one fixed step before reading caster state, so the values below come from the next
        // physics tick.
        yield return YieldInstructionCache.WaitForFixedUpdate;   
        //■ 弓持ち - イブ

        // ショット用データ
        //ここでは自キャラのデータが切り替わる可能性を前提にしない。
        ChrBall _myBall = G_ChrBall[G_SklUseID];
        ChrStatus _mySts = G_Ring.ChrList[G_SklUseID];
        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
        string _efcnum = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, _mySts.isBreakOn);
        GameObject _bombObj = _GetSpOtherEffectPrefab("Bomb", _efcnum);
        GameObject _bomb_effect = ParticleEffect.Instance.SetOhertEffect(_bombObj, 0.0f);
        // Every exit path below calls ChgChrIdleON again to undo this.
        _myBall.ChgChrIdleOFF(); //キャラが止まる。

        // Hides the caster's special-move display; both the early exit and the normal path turn it
        // back on.
        _disp_cffb_SpChrEffect(false);
        // -1 is the failure sentinel; the callback overwrites it only if a bullet was fully
        // prepared.
        int _bulletId = -1;
        yield return StartCoroutine(_cffb_CreateBullet(_mySts, c => _bulletId = c));
        // Cleans up the unused explosion object and restores the caster before ending the turn.
        if (_bulletId == -1)
        {
            if (_bomb_effect != null)
            {
                GameObject.Destroy(_bomb_effect);
            }
            _disp_cffb_SpChrEffect(true);
            _myBall.ChgChrIdleON();
            _CFFB_SpEnd();
            yield break;
        }
        // _mySts.nowpos2 is passed in, but _cffb_Shoot recomputes its start position from the
        // character list.
        yield return StartCoroutine(_cffb_Shoot(_bulletId, _mySts.nowpos2));
        // The explosion is placed where the bullet stopped, which is near the target only if the
        // hit check succeeded before the frame limit.
        yield return StartCoroutine(_cffb_bombFire(_bomb_effect, _rank, _bulletId));
        // Returns the main hit plus every splash hit, and that total is passed to spMobAnaStart
        // below.
        int alldmg = _cffb_Damage(_rank, _mySts, _bulletId);
        _disp_cffb_SpChrEffect(true);
        _myBall.ChgChrIdleON();

        // 必殺技終了時にキャラの補填スピードをリセット
        for (int i = 0; i < 20; i++)
        {
            // Indexes 0 to 19 directly, so ChrList must hold at least 20 entries.
            G_Ring.ChrList[i].setMoveSpd(0.0);
        }

        yield return StartCoroutine(spMobAnaStart(alldmg));
        // The explosion object is destroyed only after this short delay, so its effect can keep
        // playing past the damage display.
        yield return this.WaitForFixedSeconds(0.3f);
        if (_bomb_effect != null)
        {
            GameObject.Destroy(_bomb_effect);
        }

        _CFFB_SpEnd();
    }


    private void _disp_cffb_SpChrEffect(bool _flag)
    {
        _DispSpChrEffectDefault(_flag);
    }

    /// <summary>
    /// Reports a bullet id through the callback because a coroutine cannot return a value; -1 is
    /// reported on any failure.
    /// </summary>
    private IEnumerator _cffb_CreateBullet(ChrStatus _mySts, Action<int> _callback)
    {
        //1) BulletManager.CreateBullet() … 弾管理機能の前処理っていうか、最初に呼びます。
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        // The wait counts down by the fixed step before each check, so the search is capped at
        // about 5 seconds of fixed updates, roughly 250 tries at a 0.02 step.
        int _bulletId = -1;

        float _wait = 5.0f;
        while (0.0f < (_wait -= Time.fixedDeltaTime))
        {
            //空き弾を検索
            _bulletId = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID);
            if (_bulletId != -1)
            {
                break;
            }
            // Yields only while no bullet is free; a bullet found on the first try costs no extra
            // frame.
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (_bulletId == -1)
        {
            _callback(-1);
            yield break;
        }
		
        //3) BulletManager.SetComboGameObject() … エフェクトデータの登録
        GameObject _BulletObj = GetSkillEffect();
        if (_BulletObj == null)
        {
            _callback(-1);
            yield break;
        }
        // Each of these checks reports -1, so the caller sees one failure case whatever the cause.
        if (BulletManager.SetComboGameObject(_bulletId, _BulletObj) == false)
        {
            _callback(-1);
            yield break;
        }

        if (BulletManager.GetBulletObj(_bulletId) == null)
        {
            _callback(-1);
            yield break;
        }

        // 発射地点の設定
        BulletManager.SetBulletPos(_bulletId, _mySts.nowpos2);

        // 移動中にエフェクトの設定を行っているので、ここでは発射させない
        BulletManager.StopBullet(_bulletId);

        // Reached only after the bullet was placed and then halted, ready for _cffb_Shoot to
        // activate and move it.
        _callback(_bulletId);
    }

    private IEnumerator _cffb_Shoot(int _bulletId, Vector2 _mypos)
    {
        // One fixed step passes between preparing the bullet and placing it.
        yield return YieldInstructionCache.WaitForFixedUpdate;
        
        //発射角度を計算
        double _stAng = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        //弾道を計算
        Vector2 _stPos = G_Ring.ChrList[G_SklUseID].nowpos2 + NikuMath.GetAng2Vect(G_Ring.ChrList[G_SklUseID].sizeH * 1.5f, _stAng);
        // The aim angle is taken from the offset start point, not the caster centre, toward the
        // hit target.
        Vector2 _Enemy_pos = GetChrStatus(G_SklHitID).nowpos2;
        double _zang = NikuMath.GetPoint2Ang(_stPos, _Enemy_pos);
        //補正開始位置
        Vector2 _ed_pos = _stPos + NikuMath.GetAng2Vect(AS_SHOT_RANGE, _zang);

        // Moves the bullet to the offset start before activation, replacing the position set
        // during creation.
        BulletManager.SetBulletPos(_bulletId, _stPos);

        yield return StartCoroutine(_cffb_BulletMove(_bulletId, _stPos, _ed_pos));
    }

    private IEnumerator _cffb_BulletMove(int _bulletId, Vector2 _stPos, Vector2 _edPos)
    {
        // The bullet is activated first, then waits about a second and the cut-in before it starts
        // moving.
        BulletManager.Instance.SetBulletActive(_bulletId);
        //移動準備フレーム数とスキル演出終了までのフレーム数の
        //大きいほうを設定実行終了をチェック後に演出終了とする
        yield return this.WaitForFixedSeconds(1.0f);
        yield return StartCoroutine(StartToEndCutinCo());

        //移動目的地を設定
        BulletManager.SetAnimeMovePos(_bulletId, _stPos, _edPos, 15.0, Bullet.DIRTYPE.HEAD);
        // Onomatopoeia and sound start together with the bullet's movement.
        _StartSkillOnomatopoeia(G_SklUseID, 30.0f, 50.0f);	// キャラの周りから出す
		Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_126);
        //移動終了チェック
        float _wait = 300.0f;
        // Polls once per fixed step and gives up after 300 steps even if the target was never
        // reached.
        while (0.0f < _wait && !_cffb_isBulletHitStop(_bulletId))
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _wait -= 1.0f;
        }

        // Stops the bullet whether it hit or timed out, so the explosion uses its last position.
        BulletManager.StopBullet(_bulletId);
    }

    /// <summary>
    /// Counts as a hit when the bullet is closer than 70 units to the target's current position;
    /// the target's size is not taken into account here.
    /// </summary>
    private bool _cffb_isBulletHitStop(int _bulletId)
    {
        Vector2 _bullet_pos = BulletManager.GetBulletPos(_bulletId);
        //着弾地点を計算
        ChrStatus _Enemy = G_Ring.ChrList[G_SklHitID];

        //人間相互
        Vector2 _epos = _Enemy.nowpos2;
        //着弾地点の範囲
        float _hitarea = 70.0f;
        if (Vector2.Distance(_bullet_pos, _epos) < _hitarea)
        {
            return true;
        }

        return false;
    }

    private IEnumerator _cffb_bombFire(GameObject _bomb_effect, int _rank, int _bulletId)
    {
        // Starts the bound effect and explosion sound before the effect object is shown.
        G_BoundEffect.SetBoundEx( 45.0, 0.4f, false, 15, false );
        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28);

        Vector2 _bulletPos = BulletManager.GetBulletPos(_bulletId);
        _bomb_effect.transform.localPosition = (Vector3) _bulletPos;
        // The explosion grows with rank, and because rank is divided by 10.0 the result keeps its
        // fraction: rank 3 gives 0.9 + 0.3 = 1.2.
        float _xy = 0.9f + _rank / 10.0f;
        _bomb_effect.transform.localScale = new Vector3(_xy, _xy, 1.0f);

        _bomb_effect.SetActive(true);
        yield return this.WaitForFixedSeconds(0.2f);
    }

    /// <summary>
    /// Damages the main target first, then adds splash damage around the bullet position onto that
    /// figure.
    /// </summary>
    private int _cffb_Damage(int _rank, ChrStatus _MainSts, int _bulletId)
    {
        // 弱点ヒット
        bool isWeak = ChkHitWeak(G_SklHitID, G_SklUseID);
        // addDmage already includes the weak-point check, and the same isWeak flag drives the hit
        // effect below.
        int addDmage = GetSkillDamageWeakCheck(G_SklHitID, isWeak);

        G_ChrBall[G_SklHitID].SetKnockBack();
		_SetSkillHitEffect( G_SklUseID, G_SklHitID, G_Ring.ChrList[G_SklHitID].nowpos, 0.25f, false, isWeak, _MainSts );

        // The adjusted main-hit damage becomes the starting value of the splash sum.
        int _d_Jigen = (int)ACTUAL_SP_UpdateDmage(G_SklHitID, G_SklUseID, addDmage);

        SetHitDmagePos(G_SklHitID, G_SklUseID, _d_Jigen);
        float _hitarea = 70.0f;
        // Ranks without an entry in _cffbHitArea keep the default radius of 70.
        if (_cffbHitArea.ContainsKey(_rank))
        {
            _hitarea = _cffbHitArea[_rank];
        }
        int _all = _cffb_GetAroundDamage(_hitarea, _bulletId, _d_Jigen);
        return _all;
    }

    /// <summary>
    /// Adds each splash victim's adjusted damage to dmage_sum and returns the new sum.
    /// </summary>
    private int _cffb_GetAroundDamage(float _hitarea, int _bulletId, int dmage_sum)
    {
        //周りの敵に当たり判定をとる(当たり判定を取っているキャラにはだめーじをなしにするように丁寧に実装しました)
        Vector2 _bullet_pos = BulletManager.GetBulletPos(_bulletId);
        //すべてのキャラ関して確認する
        for (int i = 0; i < 20; i++)
        {
            //メインターゲットは二回当たり判定をしないようする。
            if (i == G_SklHitID)
            {
                // Skips the main target because _cffb_Damage has already damaged it.
                continue;
            }
            //存在している味方キャラクターか確認
            if (!isTargetChr(i))
            {
                continue;
            }
            //キャラクターのステータスの取得
            ChrStatus _Enemy = G_Ring.ChrList[i];
            Vector3 _ePos = _Enemy.nowpos;
            //人間相互
            float _eHitArea = _hitarea + _Enemy.sizeH * 1.5f;

            //ヒットチェック　周りのキャラが攻撃範囲にいるか確認
            if (!NikuMath.ChkHitPosition(_bullet_pos.x, _bullet_pos.y, _ePos.x, _ePos.y, _eHitArea))
            {
                continue;
            }
            // Splash hits always pass false for the weak flag, unlike the main hit.
            _SetSkillHitEffect(G_SklUseID, i, _Enemy.nowpos, 0.25f, false, false, G_Ring.ChrList[G_SklUseID] );
            //キャラクターをノックアップ状態にする
            G_ChrBall[i].SetKnockBack();
            //ダメージ計算
            int _d = (int)GetSkillDmage(i);

            //ダメージアップ計算
            int _Jigen = (int)ACTUAL_SP_UpdateDmage(i, G_SklUseID, _d, 5);

            //画面に表示するようにダメージデータをしまう
            SetHitDmagePos(i, G_SklUseID, _Jigen);
            dmage_sum += _Jigen;
        }
        return dmage_sum;
    }

    /// <summary>
    /// Every exit of the bow move goes through here to end the turn.
    /// </summary>
    private void _CFFB_SpEnd()
    {
        SetPhaseSts(PHASE_STS.TURNEND);
    }
    #endregion
    #region バチカンの目 3008
    //■ 人魚 - バールの大口
    public void PhaseBuchanansEyeStart()
    {
        _PhaseBuchanansEyeStart();
    }


    /// <summary>
    /// Sets the caster, resets the hit record and aims the caster before the coroutine starts.
    /// </summary>
    private void _PhaseBuchanansEyeStart()
    {
        //全域っぽい処理が起動した味方キャラクターで行います。
        G_SklUseID = G_Ring.G_PhaseID;

        // Starts an empty hit record each time, so hits from an earlier use are not applied again.
        ns_hit_ids = new Dictionary<int, bool>();
        G_ChrBall[G_SklUseID].SetOffsetRotZ(0f);
        SetCharaPat(G_SklUseID, DISPPAT.WAIT);

        StartSP(SP_STARTMODE.MODE1VSALL);

        //攻撃方向
        Vector2 ed_pos = new Vector2(G_VectED.x, G_VectED.y);
        Vector2 st_pos = new Vector2(G_VectST.x, G_VectST.y);
        // If start and end match exactly, start moves down by one unit so the angle between them
        // is defined.
        if (st_pos.x - ed_pos.x == 0 && st_pos.y - ed_pos.y == 0)
        {
            st_pos = new Vector2(st_pos.x, (st_pos.y - 1.0f));
        }
        G_Ring.ChrList[G_SklUseID].setSklDir(NikuMath.GetPoint2Ang(ed_pos, st_pos));
        G_Ring.ChrList[G_SklUseID].setSklPow(1.0);

        // The move direction is set at 90 degrees to the skill direction.
        G_Ring.ChrList[G_SklUseID].setMoveDir(G_Ring.ChrList[G_SklUseID].getSklDir() + 90.0);

        // The phase status is set before the coroutine's first fixed-step wait, so the wait status
        // is in place from the start.
        SetPhaseSts(PHASE_STS.SKLEXECWAIT);

        // The coroutine later ends the turn itself, on both the success path and the no-bullet
        // path.
        StartCoroutine (_PhaseSP_BuchanansEye());
    }

    /// <summary>
    /// Transforms the caster, sweeps a bullet from the caster toward an end point that grows with
    /// rank, records hits during the sweep, applies them after a delay, then restores the caster
    /// and the hit characters.
    /// </summary>
    IEnumerator _PhaseSP_BuchanansEye()
	{
        yield return YieldInstructionCache.WaitForFixedUpdate;

        ChrBall _MyBall = G_ChrBall[G_SklUseID];
        ChrStatus _MySts = G_Ring.ChrList[G_SklUseID];
        GameObject tmpgo = null;
        // Stays zero when the rank has no entry in _nose_length, so the eye grows from zero width
        // to zero size.
        Vector3 _eyeScale = Vector3.zero;

        //バチカンの眼
        Vector2 _st_pos = _MySts.nowpos;
        int all_dmage = 0;

        GameObject _common_effect = _GetSpCommonEffectPrefab(_blood_effect_name);
        string _efcnum = StageDataManager.Instance.GetSkillEffectName(G_SklUseID, _MySts.isBreakOn);
        GameObject _transChar = _GetSpOtherEffectPrefab("Buchanan", _efcnum);
        yield return this.WaitForFixedSeconds(0.2f);
        #region 画像切り替え
        _disp_bc_e_SpChrEffect(false);
        _MyBall.ChgChrIdleOFF(); //キャラが止まる。

        GameObject _transFormObj = _transform_bc_e(_transChar);
        #endregion

        Vector3 _stScale = new Vector3(0.0f, 1.0f, 1.0f);

        //はずれる表示
        double _zang = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        // The eye effect starts hidden and rotated to the skill direction; it is shown only once a
        // bullet is found.
        tmpgo = ParticleEffect.Instance.SetEffect(_MySts.nowpos.x, _MySts.nowpos.y, _MyBall.BallWidget, ParticleEffect.EFCNO.CNT);
        tmpgo.transform.localRotation = Quaternion.Euler(0, 0, (float)_MySts.getSklDir());
        tmpgo.SetActive(false);

        int _rank = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);
		if (_nose_length.ContainsKey(_rank))
		{
			_eyeScale = _nose_length[_rank];
		}

        // The end point is offset from the caster by the prefab width times rank, along the angle
        // from G_VectED to G_VectST.
        Vector2 _ed_pos = _st_pos + NikuMath.GetAng2Vect(_getPrefabWidth() * _rank, _zang);

        //2) BulletManager.CreateBullet() … 弾管理機能の前処理っていうか、最初に呼びます。
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        int _ShtBulletID = -1;
        int _G_MoveWait = 100;
        //指定されたキャラクターのための弾を探し出す
        while (0 < _G_MoveWait)
        {
            _ShtBulletID = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_SklUseID);
            // Yields before checking the result, so every try costs a fixed step; up to 100 tries
            // are made.
            yield return YieldInstructionCache.WaitForFixedUpdate;
            _G_MoveWait--;
            if (_ShtBulletID != -1)
            {
                break;
            }
        }


        // If no bullet is found, the caster is restored and the turn ends.
        if (_ShtBulletID == -1)
        {
            // Undoes the eye effect, transformation, idle stop and display change before ending
            // the turn.
            if (tmpgo != null) {
                GameObject.Destroy(tmpgo);
                tmpgo = null;
            }
            _DeformationRelease(_transFormObj);
            _MyBall.ChgChrIdleON(); //キャラが動ける。
            _disp_bc_e_SpChrEffect(true);
            SetPhaseSts(PHASE_STS.TURNEND);
            yield break;
        }

        tmpgo.SetActive(true);
        BulletManager.Instance.SetBulletActive(_ShtBulletID);
        bool _first_hit = false;
        // Over 0.15 seconds, each step scales the eye, moves the bullet along the line and runs
        // the hit check, which updates _first_hit and the running damage by reference.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            tmpgo.transform.localScale = NORVIRIX.Fade.Lerp(_stScale, _eyeScale, _t);
            BulletManager.SetBulletPos(_ShtBulletID, NORVIRIX.Fade.Lerp(_st_pos, _ed_pos, _t));

    		//命中処理
    		_NSBulletHitChk(_ShtBulletID, _zang, _rank, _common_effect, ref _first_hit, ref all_dmage);
        }, 0.15f));
        BulletManager.StopBullet(_ShtBulletID);
		yield return this.WaitForFixedSeconds(0.2f);
		// Hit effects and damage numbers for the recorded hits are shown only after the sweep has
		// finished.
		yield return StartCoroutine(_bc_e_HitDamege());

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            tmpgo.transform.localScale = NORVIRIX.Fade.Lerp(_eyeScale, _stScale, _t);
        }, 0.15f));
        // Shrinks the eye back to its start scale before hiding and destroying it.
        tmpgo.SetActive(false);

        if (tmpgo != null) {
            GameObject.Destroy(tmpgo);
            tmpgo = null;
        }
        #region 画像切り替え終了
        // The transformed object is released before the caster is shown again.
        _DeformationRelease(_transFormObj);
        yield return this.WaitForFixedSeconds(0.2f);
        _MyBall.ChgChrIdleON(); //キャラが動ける。  
        _disp_bc_e_SpChrEffect(true);
        #endregion
        // all_dmage holds whatever the hit checks added during the sweep.
        yield return StartCoroutine(spMobAnaStart(all_dmage));
        // Cleanup runs after the damage display and before the turn ends.
        _bc_e_EnemyCleanup();
        SetPhaseSts(PHASE_STS.TURNEND);
	}

    private void _disp_bc_e_SpChrEffect(bool _flag)
    {
        _DispSpChrEffectDefault(_flag);
    }

    //変身する
    GameObject _transform_bc_e(GameObject _tmpgo)
    {

        Vector3 efChrPos2 = new Vector3(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, 0.0f);
        if (_tmpgo != null)
        {
            // Spawned at the caster's position, then moved onto the caster's layer and under the
            // parent of the ball's head transform.
            _tmpgo = (GameObject)GameObject.Instantiate( _tmpgo, efChrPos2, Quaternion.LookRotation( Vector3.forward ) );
            NGUITools.SetLayer(_tmpgo, G_ChrBall[G_SklUseID].gameObject.layer);
            _tmpgo.transform.parent = G_ChrBall[G_SklUseID].G_BallHeadTrn.parent;
            _tmpgo.transform.Identify();
            // Hides the normal character so only the transformed object shows.
            G_ChrBall[G_SklUseID].SetCharaDispOFF();
            _tmpgo.SetActive(true);
        }
        return _tmpgo;
    }

    private IEnumerator _bc_e_HitDamege()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        // With no hit ids the wait is skipped.
        if (ns_hit_ids.Count > 0)
        {
            yield return this.WaitForFixedSeconds(0.75f);
            foreach (var hitPair in ns_hit_ids)
            {
                // The stored value is the weak-hit flag of that character's hit.
                _SetSkillHitEffect(G_SklUseID, hitPair.Key, (Vector2)G_Ring.ChrList[hitPair.Key].nowpos, 0.25f, false, hitPair.Value, G_Ring.ChrList[G_SklUseID], 1.0f, 1.0f, false);
                // Passes zero damage and the LAST hit type; the displayed value then comes from
                // each character's getSklDmage.
                ACTUAL_SP_UpdateDmage(hitPair.Key, G_SklUseID, 0, 0, NIKU_ENUMS.HIT_COUNT_TYPE.LAST);
                SetHitDmagePos(hitPair.Key, G_SklUseID, G_Ring.ChrList[hitPair.Key].getSklDmage(), false, false, true);
            }
        }
    }

    /// <summary>
    /// Restores the wait pattern and idle state only for hit characters that are still alive.
    /// </summary>
    private void _bc_e_EnemyCleanup()
    {
        if (ns_hit_ids.Count > 0)
        {
            //ノックノック状態を解除する
            foreach (var _key in ns_hit_ids)
            {
                if (isChrAlive(_key.Key))
                {
                    SetCharaPat(_key.Key, DISPPAT.WAIT);
                    G_ChrBall[_key.Key].ChgChrIdleON();
                }
            }
        }
    }
    #endregion

    #region アラビアンスモーク
    public void PhaseSP_ArabianSmoke()
    {
        StartCoroutine(_PhaseSP_ArabianSmoke());
    }

    /// <summary>
    /// Order matters: preparation sets G_SklUseID before the camera zoom and the damage step use
    /// it, and the smoke particle must exist before StartSmoke.
    /// </summary>
    public IEnumerator _PhaseSP_ArabianSmoke()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //各種初期化
        bool isWeakPointHit = false;	// 弱点ヒットか
        bool isTargetOnLeft = false;	// ターゲットが左にいるか
        bool isBossDefeated = false;	// ボスの順番すっ飛ばしを行ったか
        int skillDamage = 0;	// 一打目
        int totalDamage = 0;	// 合計

        // メインの動作を行うキャラクターとヒットした（弱点の可能性あり）キャラクターの情報
        ChrStatus initiatorSts;
        ChrStatus receiverSts;
        // Sets G_SklUseID from the ring's phase id; the target id G_SklHitID is read as already
        // set.
        _ArabianSmoke_Preparation(out initiatorSts, out receiverSts, out isWeakPointHit, out skillDamage, out isTargetOnLeft);

        // メイン演出オブジェクト取得
        GameObject mainAnimation = _ArabianSmoke_GetMainAnimation(initiatorSts, receiverSts, isTargetOnLeft);

        // 砂ぼこりのエフェクトの取得
        GameObject initiatorSmoke;     // Y座標調整用
        ParticleSystem initiatorSmokeParticle;
        _ArabianSmoke_GetSmoke(initiatorSts, receiverSts, out initiatorSmoke, out initiatorSmokeParticle);

        // Zooms onto the target and caster before the cut-in plays.
        RingCamera.ZoomINCHR(G_SklHitID, G_SklUseID);
        yield return this.WaitForFixedSeconds(0.2f);

        yield return StartCoroutine(StartToEndCutinCo());

        // 砂ぼこり起動
        StartSmoke(initiatorSmokeParticle);

        yield return this.WaitForFixedSeconds(0.3f);

        // ヒット時の演出
        yield return StartCoroutine(_ArabianSmoke_UpperCut(initiatorSts, receiverSts, mainAnimation, isWeakPointHit));

        // 揺れる演出
        yield return StartCoroutine(_ArabianSmoke_Shake(mainAnimation, receiverSts));

        // 吹っ飛ばされる演出
        yield return StartCoroutine(_ArabianSmoke_HitUp(receiverSts, mainAnimation));

        // 	砂ぼこり終了
        StartCoroutine(StopSmoke(initiatorSmokeParticle, true));

        yield return this.WaitForFixedSeconds(1f);

        // 落ちる演出
        yield return StartCoroutine(_ArabianSmoke_Fall(initiatorSts, receiverSts));

        // 地面に打ち付ける演出
        yield return StartCoroutine(_ArabianSmoke_Crush(initiatorSts, receiverSts, isWeakPointHit));

        // ダメージの計算
        isBossDefeated = _ArabianSmoke_Damage(initiatorSts, receiverSts, skillDamage, ref totalDamage);

        // 演出ここまで
        yield return StartCoroutine(_ArabianSmoke_Crush_Return(isBossDefeated, receiverSts));
        yield return StartCoroutine(spMobAnaStart(totalDamage));

        // Only clears this local reference; the smoke object itself is handled in the effect
        // cleanup.
        initiatorSmokeParticle = null;

        // 後片付け
        _ArabianSmoke_CleanupEffect(mainAnimation, initiatorSmoke);
        _ArabianSmoke_CleanupCharacter(initiatorSts, receiverSts);

        // The camera returns only after cleanup, just before the turn ends.
        RingCamera.ZoomOUT();
        yield return this.WaitForFixedSeconds(0.2f);
        SetPhaseSts(PHASE_STS.TURNEND);
    }

    private void _ArabianSmoke_Preparation(out ChrStatus MySts, out ChrStatus EnSts, out bool isWeakPointHit, out int skillDamage, out bool isTargetOnLeft)
    {
        //全域っぽい処理が起動した味方キャラクターで行います。
        G_SklUseID = G_Ring.G_PhaseID;

        // 弱点があるかを確かめている。あるならば弱点ダメージになる

        MySts = G_Ring.ChrList[G_SklUseID];
        EnSts = G_Ring.ChrList[G_SklHitID];
        isWeakPointHit = ChkHitWeak(G_SklHitID, G_SklUseID);
        // The target counts as left when the caster's x is greater; equal x counts as right.
        isTargetOnLeft = (MySts.nowpos.x > EnSts.nowpos.x) ? true : false;

        // 必殺技ダメージの判定
        skillDamage = GetSkillDamageWeakCheck(G_SklHitID, isWeakPointHit);

        // 画像切り替え
        _DispSpChrEffectDefault(false);
        _DispSpChrEffectJump(false, G_SklHitID);
        MySts.chrBall.ChgChrIdleOFF();

        // SPスタート演出を行う
        StartSP(SP_STARTMODE.MODE1VS1, true);
        SetCharaPat(G_SklUseID, DISPPAT.WAIT);
        MySts.chrBall.SetOffsetRotZ(0f);
    }

    private void _ArabianSmoke_GetSmoke(ChrStatus initiatorSts, ChrStatus receiverSts, out GameObject initiatorSmoke, out ParticleSystem initiatorSmokeParticle)
    {
        // Always uses effect variant "1", unlike the other skills, which choose it from skill
        // data.
        initiatorSmoke = (GameObject)GameObject.Instantiate(_GetSpOtherEffectPrefab(ARABIAN_SMOKE_SMOKE_EFFECT, "1"), Vector3.zero, Quaternion.LookRotation(Vector3.forward));

        initiatorSmokeParticle = null;

        if (initiatorSmoke != null)
        {
            NGUITools.SetLayer(initiatorSmoke, initiatorSts.chrBall.gameObject.layer);
            initiatorSmoke.transform.parent = initiatorSts.chrBall.transform;
            initiatorSmoke.transform.Identify();
            // Placed up and to the left of the caster by its size, keeping the prefab's own z.
            initiatorSmoke.transform.localPosition = new Vector3(-initiatorSts.sizeH, initiatorSts.sizeH, initiatorSmoke.transform.localPosition.z);
            initiatorSmokeParticle = initiatorSmoke.GetComponentInChildren<ParticleSystem>();
            // Stopped straight away with no fade, so the smoke stays hidden until StartSmoke turns
            // it on.
            StartCoroutine(StopSmoke(initiatorSmokeParticle));
        }
    }

    private GameObject _ArabianSmoke_GetMainAnimation(ChrStatus initiatorSts, ChrStatus receiverStatus, bool isTargetOnLeft)
    {
        GameObject mainAnimation = null;
        // The fist is created inactive under the caster's ball, so its local position is relative
        // to the caster.
        mainAnimation = (GameObject)GameObject.Instantiate(GetSkillEffect(), Vector3.zero, Quaternion.LookRotation(Vector3.forward));
        if (mainAnimation != null)
        {
            mainAnimation.SetActive(false);
            //寄生する先を設定する
            NGUITools.SetLayer(mainAnimation, initiatorSts.chrBall.gameObject.layer);
            mainAnimation.transform.parent = initiatorSts.chrBall.transform;

            mainAnimation.transform.Identify();

            //このスクリプトがアタッチされているアニメーションを取得
            Vector3 diff = receiverStatus.nowpos - initiatorSts.nowpos;
            var arabianSmokeEffect = mainAnimation.GetComponent<ArabianSmokeEffect>();

            // The fist faces the target's side before it is positioned.
            arabianSmokeEffect.SetFist(isTargetOnLeft);

            // The fist starts below the target: with sizeH 40 and HalfHeight 30 the drop is 20 +
            // 60 = 80 units.
            float heightAdjustment = receiverStatus.sizeH * (0.5f) + 2 * arabianSmokeEffect.HalfHeight;
            mainAnimation.transform.localPosition = new Vector3(diff.x, diff.y - heightAdjustment, mainAnimation.transform.localPosition.z);
        }
        return mainAnimation;
    }

    /// <summary>
    /// With fade-out, maxParticles is tweened to 0 over 0.3 seconds before the system is stopped,
    /// cleared and deactivated.
    /// </summary>
    private IEnumerator StopSmoke(ParticleSystem smoke, bool isFadeOut = false)
    {
        if (isFadeOut)
        {
            yield return StartCoroutine(HOTween.To(smoke, 0.3f,
                new TweenParms()
                .Prop("maxParticles", 0)
                .Ease(EaseType.EaseOutExpo)
            ).WaitForCompletion());
        }

        smoke.Stop();
        smoke.Clear();

        smoke.gameObject.SetActive(false);
    }

    private void StartSmoke(ParticleSystem smoke)
    {
        // Activates before Clear and Play, undoing the deactivation done by StopSmoke.
        smoke.gameObject.SetActive(true);
        smoke.Clear();
        smoke.Play();
    }

    private IEnumerator _ArabianSmoke_UpperCut(ChrStatus initiatorSts, ChrStatus receiverSts, GameObject mainAnimation, bool isWeakPointHit)
    {
        receiverSts.chrBall.ChgChrIdleOFF();

        mainAnimation.SetActive(true);
        ArabianSmokeEffect smokeFist = mainAnimation.GetComponent<ArabianSmokeEffect>();
        smokeFist.AnimateForward();

        // 上に持ち上げる演出
        Vector3 mainAnimationPosition = mainAnimation.transform.localPosition;
        float upMoveDistance = smokeFist.HalfHeight;
        // Raises the fist by HalfHeight over 0.1 seconds with a quadratic ease-out, starting from
        // the position captured just above.
        Coroutine moveUp = StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            float moveAmount = upMoveDistance * NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.QuadOut);
            mainAnimation.transform.localPosition = new Vector3(mainAnimationPosition.x, mainAnimationPosition.y + moveAmount, mainAnimationPosition.z);
        }, 0.1f));

        yield return moveUp;

        // 攻撃時のHPと数字の表示(SetAnimeJump()より引用)
    	if( ChkMyClientEnemy( G_SklHitID ) ) {
            receiverSts.chrLife.SetGuageDispOFF();
        }

        _SetSkillHitEffect(G_SklUseID, G_SklHitID, receiverSts.nowpos2, 0.1f, false, isWeakPointHit, initiatorSts);

        // アラビアンスモークのみの攻撃演出
        float offset = 1.5f * receiverSts.sizeH;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_01, receiverSts.nowpos2.x + offset, receiverSts.nowpos2.y + offset, 0.1f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

        Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_20);

        SetCharaPat(G_SklHitID, DISPPAT.DMAGE);
    }

    private IEnumerator _ArabianSmoke_Shake(GameObject mainAnimation, ChrStatus receiverStatus)
    {
        // Captured before the squash moves the target, and used to put it back once the shake
        // stops.
        Vector3 receiverNowPos = receiverStatus.nowpos; // 被害者の現在のポジション
        Vector3 mainAnimationNowPos = mainAnimation.transform.localPosition;    // メープル持ち上げ動作用
        // The shake loop never ends by itself, so the handle is kept for StopShake to end it.
        Coroutine shakeCo = StartCoroutine(_ArabianSmoke_StartShake(mainAnimation, receiverStatus, 8f, 0.01f));

        StartCoroutine(NORVIRIX.Fade.FloatFade(_t =>
        {
            // Squashes the target to 75% height while moving it down 13 units over 0.1 seconds.
            receiverStatus.chrBall.SetBodyScale(new Vector2(1f, NORVIRIX.Fade.Lerp(1f, 0.75f, _t, NORVIRIX.Easing.QuadOut)));
            float moveAmount = NORVIRIX.Fade.Lerp(0f, 13f, _t, NORVIRIX.Easing.QuadOut);
            receiverStatus.setNowPos(new Vector3(receiverNowPos.x, receiverNowPos.y - moveAmount, receiverNowPos.z));
        }, 0.1f));

        yield return this.WaitForFixedSeconds(1f);

        // Stops the shake and puts the fist and target back where they were before it, which also
        // undoes the 13-unit drop.
        _ArabianSmoke_StopShake(shakeCo, mainAnimation, mainAnimationNowPos, receiverStatus, receiverNowPos);
    }

    /// <summary>
    /// Flips the target and fist between x + shift and x - shift around their captured positions,
    /// on a wait of timeBetweenShift seconds, until stopped.
    /// </summary>
    private IEnumerator _ArabianSmoke_StartShake(GameObject mainAnimation, ChrStatus receiverStatus, float shakePositionShift = 8.0f, float timeBetweenShift = 0.01f)
    {
        bool isShakeToLeft = false;
        Vector3 receiverNowPos = receiverStatus.nowpos; // 被害者の現在のポジション
        Vector3 mainAnimationNowPos = mainAnimation.transform.localPosition;    // メープル持ち上げ動作用

        while (true)
        {
            if (isShakeToLeft)
            {
                receiverStatus.setNowPos(new Vector3(receiverNowPos.x + shakePositionShift, receiverNowPos.y, receiverNowPos.z));
                mainAnimation.transform.localPosition = new Vector3(mainAnimationNowPos.x + shakePositionShift, mainAnimationNowPos.y, mainAnimationNowPos.z);
            }
            else
            {
                receiverStatus.setNowPos(new Vector3(receiverNowPos.x - shakePositionShift, receiverNowPos.y, receiverNowPos.z));
                mainAnimation.transform.localPosition = new Vector3(mainAnimationNowPos.x - shakePositionShift, mainAnimationNowPos.y, mainAnimationNowPos.z);
            }
            isShakeToLeft = !isShakeToLeft;
            yield return new WaitForSeconds(timeBetweenShift);
        }
    }

    private void _ArabianSmoke_StopShake(Coroutine shakeCoroutine, GameObject mainAnimation, Vector3 fistStartingPosition, ChrStatus receiverStatus, Vector3 receiverStartingPosition)
    {
        // Positions are reset only after the coroutine is stopped, so no later shake step moves
        // them again.
        StopCoroutine(shakeCoroutine);
        mainAnimation.transform.localPosition = fistStartingPosition;
        receiverStatus.setNowPos(receiverStartingPosition);
    }
    #endregion
    #endregion
}
