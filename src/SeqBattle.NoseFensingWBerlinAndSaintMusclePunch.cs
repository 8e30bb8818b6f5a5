/*
 * Runs three special-skill sequences as coroutines inside the battle sequence, and each one
 * finishes by setting the phase status to TURNEND. The first sends a pooled bullet and a
 * stretching effect from the skill user along a stored aim angle. It checks hits each step through
 * _NSBulletHitChk, then damages the characters recorded in ns_hit_ids. The other two pick targets
 * that sit within a circular range and inside a wedge around the skill direction (±60° and ±45°),
 * play effects and sounds, wait, and then apply damage to each target. All three read shared
 * battle state such as G_Ring.ChrList, G_ChrBall, G_SklUseID and G_Ring.G_PhaseID, and they hand a
 * tally to spMobAnaStart before ending the turn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NORVIRIX;

#region SeqBattleClass
/// <summary>
/// 戦闘した時のコンテンツ以下のデータ
/// </summary>
public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Hides the user's status display and idle motion, and extends an effect and a bullet from the
    /// user's position. It then damages every entry in ns_hit_ids, shrinks and destroys the effect,
    /// and restores the user. ns_hit_ids is read here but never cleared.
    /// </summary>
    private IEnumerator spAS_NormalSkill(GameObject _ringObj)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject _eff_obj = null;
        Vector3 _eff_nose_length = Vector3.zero;
        // The start position is captured once and stays fixed. The bullet travels from here even
        // if the user's nowpos changes later.
        Vector2 _vect_offset = (Vector2)G_Ring.ChrList[G_SklUseID].nowpos;
        int _nsp_count = 0;
        GameObject _blood_prefab = _GetSpCommonEffectPrefab(_blood_effect_name);

        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(false);
        G_ChrBall[G_SklUseID].ChgChrIdleOFF();
        
        // The effect starts at zero scale on x, so it grows outward along x toward
        // _eff_nose_length.
        Vector3 _eff_start_size = new Vector3(0.0f, 1.0f, 1.0f);

        BulletManager.BULLETTYPE bullets = BulletManager.BULLETTYPE.COMBOSHARE;

        // This angle sets the bullet's end point and is also passed to every per-step hit check.
        double _angle_dir = NikuMath.GetPoint2Ang(G_VectED, G_VectST);

        _eff_obj = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, G_ChrBall[G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        _eff_obj.transform.localRotation = Quaternion.Euler(0f, 0f, (float)G_Ring.ChrList[G_SklUseID].getSklDir());
        // The effect stays hidden until a free bullet slot has been found.
        _eff_obj.SetActive(false);

        int _skl_rank_no = StageDataManager.Instance.GetCharaSkillRank1(G_SklUseID);

        // If the rank has no entry, _eff_nose_length stays Vector3.zero, so the effect stretches
        // toward zero scale instead of growing.
        if (_nose_length.ContainsKey(_skl_rank_no) == true)
        {
            _eff_nose_length = _nose_length[_skl_rank_no];
        }

        // The end point is the start plus prefab width × rank along the angle. For example, width
        // 100 and rank 3 give a 300-unit travel, while rank 0 puts the end on the start.
        Vector2 _vect_offset2 = _vect_offset + NikuMath.GetAng2Vect(this._getPrefabWidth() * _skl_rank_no, _angle_dir);

        BulletManager.CreateBullet(bullets);

        // The poll budget is 100 fixed updates. If SerchFreeBullet keeps returning -1, count
        // reaches 0 after 100 tries, and the coroutine logs an error, sets TURNEND and stops.
        int i = -1;
        float count = 100f;

        int _kansyou_id;
        for (;;)
        {
            _kansyou_id = BulletManager.SerchFreeBullet(bullets, this.G_SklUseID);
            if (_kansyou_id != -1)
            {
                i = _kansyou_id;
                break;
            }
            else
            {
                count--;
                if (count <= 0f)
                {
                    Debug.LogError("prefabみつからないんじゃぁ～～");
                    this.SetPhaseSts(PHASE_STS.TURNEND);
                    yield break;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        _eff_obj.SetActive(true);
        BulletManager.Instance.SetBulletActive(i);

        // Passed by ref so its value carries across every step of the fade callback.
        bool _se_play_end = false;

        // Over 0.15 s the effect scales and the bullet moves linearly from start to end, with a
        // hit check on bullet i at each step.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _eff_obj.transform.localScale = NORVIRIX.Fade.Lerp(_eff_start_size, _eff_nose_length, _t, NORVIRIX.Easing.Linear);
            BulletManager.SetBulletPos(i, NORVIRIX.Fade.Lerp(_vect_offset, _vect_offset2, _t, NORVIRIX.Easing.Linear));
            _NSBulletHitChk(i, _angle_dir, _skl_rank_no, _blood_prefab, ref _se_play_end, ref _nsp_count);
        }, 0.15f, false));

        // Stopping the bullet here ends its travel before any damage is applied.
        BulletManager.StopBullet(i);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        // Hits are resolved only when at least one was recorded, and only after an extra 0.8 s
        // hold.
        if (this.ns_hit_ids.Count > 0)
        {
            yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.8f);

            foreach (var item in this.ns_hit_ids)
            {
                // Each key is a character index. The value fills the same argument that the third
                // method uses for its weak-hit flag.
                this._SetSkillHitEffect(this.G_SklUseID, item.Key, this.G_Ring.ChrList[item.Key].nowpos, 0.25f, false, item.Value, this.G_Ring.ChrList[this.G_SklUseID]);
                // Damage is passed as 0, so the shown number comes from the target's getSklDmage
                // on the next line rather than from this return value.
                this.ACTUAL_SP_UpdateDmage(item.Key, this.G_SklUseID, 0, 0);  // 実際にダメージを与える処理
                this.SetHitDmagePos(item.Key, this.G_Ring.G_PhaseID, this.G_Ring.ChrList[item.Key].getSklDmage());
            }
        }

        _eff_obj.SetActive(true);

        // This plays the opening scale in reverse, back to the flat start size, before the effect
        // is destroyed.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _eff_obj.transform.localScale = NORVIRIX.Fade.Lerp(_eff_nose_length, _eff_start_size, _t, NORVIRIX.Easing.Linear);
        }, 0.15f, false));

        if ((_eff_obj != null))
        {
            GameObject.Destroy(_eff_obj);
            _eff_obj = null;
        }

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.2f);

        // Undoes the two calls made at the start, in the opposite order.
        G_ChrBall[G_SklUseID].ChgChrIdleON();
        G_ChrBall[G_SklUseID].SetBatStatusEffectBaseDisp(true);

        // _nsp_count is the tally that _NSBulletHitChk updated by ref during travel.
        yield return StartCoroutine(this.spMobAnaStart(_nsp_count));

        // Only targets that are alive, not dead and not leaving go back to their wait pose and
        // idle motion.
        if (this.ns_hit_ids.Count > 0)
        {
            foreach (var item in this.ns_hit_ids)
            {
                // リアクション
                if ((this.G_Ring.ChrList[item.Key].chkAliveChara() == true) && (this.G_Ring.ChrList[item.Key].chkDeadChara() == false) && (this.G_Ring.ChrList[item.Key].chkLeaveChara() == false))
                {
                    SeqBattle.SetCharaPat(item.Key, NIKU_ENUMS.DISPPAT.WAIT);
                    G_ChrBall[item.Key].ChgChrIdleON();
                }
            }
        }

        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Uses G_Ring.G_PhaseID as the attacker and collects targets in a 120° wedge whose radius
    /// comes from the skill rank. For each target it prefers the nearest weak point, then plays a
    /// WBerlin effect and damages each selected target that is still alive.
    /// </summary>
    protected IEnumerator spSkill_204_208_216_ns(GameObject _ringObj)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        float _atack_area = 0.0f;
        GameObject _eff_obj = null;
        ChrStatus _own_hero = this.G_Ring.ChrList[this.G_Ring.G_PhaseID];
        Vector2 _own_pos = new Vector2(_own_hero.nowpos.x, _own_hero.nowpos.y);

        double _dag1 = _own_hero.getSklDir();

        double _dag2 = 0;
        double _dag3 = 0;
        // First brings the direction into [0, 360), then puts the edges at ±60° and folds them
        // into (-180, 180]. For example, -170 becomes 190; 190+60=250 folds to -110, and
        // 190-60=130 stays. C# % keeps the sign, so 30-60 stays at -30.
        if (_dag1 < 0)
        {
            _dag1 = _dag1 + 360;
        }
        _dag2 = _dag1 + 60;
        _dag2 = _dag2 % 360;
        _dag3 = _dag1 - 60;
        _dag3 = _dag3 % 360;
        if (_dag2 > 180)
        {
            _dag2 = _dag2 - 360;
        }
        if (_dag3 > 180)
        {
            _dag3 = _dag3 - 360;
        }

        // Each edge point lies AS_SHOT_RANGE away along one edge angle. ChkSide uses the two rays
        // from the user through these points as the wedge boundaries.
        Vector2 _pos2 = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_dag2 / 180 * System.Math.PI)) + _own_pos.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_dag2 / 180 * System.Math.PI)) + _own_pos.y);
        Vector2 _pos3 = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_dag3 / 180 * System.Math.PI)) + _own_pos.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_dag3 / 180 * System.Math.PI)) + _own_pos.y);

        int skill_rank = StageDataManager.Instance.GetCharaSkillRank1(this.G_Ring.G_PhaseID);

        // If the rank is missing, _atack_area stays 0, so only the target's sizeH sets the reach.
        if (this._wber_attack_area.ContainsKey(skill_rank) == true)
        {
            _atack_area = this._wber_attack_area[skill_rank];
        }

        Dictionary<int, bool> _nsp_target_ids = new Dictionary<int, bool>();
        Dictionary<int, Vector2> _sp_target_weak_hit_poss = new Dictionary<int, Vector2>();

        // Scans character slots 0–19, and each slot is recorded at most once, so Add cannot hit a
        // duplicate key.
        for (int i = 0; i < 20; i++)
        {
            if (SeqBattle.isTargetChr(i) == false)
            {
                continue;
            }

            ChrStatus _target_hero = this.G_Ring.ChrList[i];

            Vector2 _target_pos = new Vector2(_target_hero.nowpos.x, _target_hero.nowpos.y);

            bool _is_target = false;

            Vector2 _weak_hit_pos = _target_hero.GetWeakHitPos();

            // For targets that can be weak-hit, the body must first be within range. Any weak
            // point that is in range and inside the wedge makes _is_target true, and the closest
            // one to nowpos2 becomes _weak_hit_pos. If none qualify, the body position is tested
            // against the wedge instead, and the target is kept with _is_target false.
            if (SeqBattle.ChkHitWeak(i, this.G_Ring.G_PhaseID, -1, true))
            {
                if (NikuMath.ChkHitPosition(_own_hero.nowpos.x,
                                       _own_hero.nowpos.y,
                                       _target_hero.nowpos.x,
                                       _target_hero.nowpos.y,
                                       (_atack_area + _target_hero.sizeH)) == false)
                {
                    continue;
                }

                float dist = float.MaxValue;

                _target_hero.AllWeakHitPos.ForEach(_wPos =>
                {
                    if (NikuMath.ChkHitPosition(_own_hero.nowpos.x, _own_hero.nowpos.y, _wPos.x, _wPos.y, (_atack_area + _target_hero.sizeH)) == true)
                    {
                        // The wedge test rejects points with ChkSide > 0 against the _pos2 edge or
                        // < 0 against the _pos3 edge, and the body-position checks below use the
                        // same signs.
                        if (NikuMath.ChkSide(_wPos, _own_pos, _pos2) > 0)
                        {
                            return;
                        }
                        if (NikuMath.ChkSide(_wPos, _own_pos, _pos3) < 0)
                        {
                            return;
                        }

                        _is_target = true;

                        float _dist = (float)NikuMath.GetPoint2Dist(_own_hero.nowpos2, _wPos);

                        if (dist > _dist)
                        {
                            _weak_hit_pos = _wPos;
                            dist = _dist;
                        }
                    }
                });

                if (_is_target == false)
                {
                    if (NikuMath.ChkSide(_target_pos, _own_pos, _pos2) > 0)
                    {
                        continue;
                    }
                    if (NikuMath.ChkSide(_target_pos, _own_pos, _pos3) < 0)
                    {
                        continue;
                    }
                }
            }
            else
            {
                if (NikuMath.ChkHitPosition(_own_hero.nowpos.x,
                                       _own_hero.nowpos.y,
                                       _target_hero.nowpos.x,
                                       _target_hero.nowpos.y,
                                       (_atack_area + _target_hero.sizeH)) == false)
                {
                    continue;
                }

                _target_pos = new Vector2(_target_hero.nowpos.x, _target_hero.nowpos.y);

                if (NikuMath.ChkSide(_target_pos, _own_pos, _pos2) > 0)
                {
                    continue;
                }
                if (NikuMath.ChkSide(_target_pos, _own_pos, _pos3) < 0)
                {
                    continue;
                }
            }

            _nsp_target_ids.Add(i, _is_target);
            _sp_target_weak_hit_poss.Add(i, _weak_hit_pos);
        }

        SoundManagerUI.Instance.PlaySE(SeId.SE_116);

        // エフェクト決まり云々の部分
        // 敵が居ない場合でもエフェクトは作る（中身にそういう処理をしてなければ。）
        _eff_obj = ParticleEffect.Instance.SetEffect(_own_hero.nowpos.x, _own_hero.nowpos.y, this.G_ChrBall[G_Ring.G_PhaseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        float _rot_z_ful = (float)this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getSklDir() + 90f;  // 90°補正

        if (_rot_z_ful < 0)
        {
            _rot_z_ful = _rot_z_ful + SD_ROT_RETURNJUMP;
        }

        _eff_obj.transform.localEulerAngles = new Vector3(
            0f,
            0f,
            _rot_z_ful);

        // The effect stays hidden unless it has a WBerlin component. The animation index is rank −
        // 1, so rank 1 plays index 0.
        _eff_obj.SetActive(false);
        WBerlin _berlin = _eff_obj.GetComponent<WBerlin>();
        if(_berlin != null)
        {
            _eff_obj.SetActive(true);

            _berlin.AnimationPlay(skill_rank - 1);
        }

        // SE_33 plays twice, 0.35 s apart, followed by a further 0.5 s before damage is applied.
        SoundManagerUI.Instance.PlaySE(SeId.SE_33);

        // オノマトペ
        this._StartSkillOnomatopoeia(this.G_SklUseID);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.35f);

        SoundManagerUI.Instance.PlaySE(SeId.SE_33);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.5f);

        // Targets that died after selection are skipped. The weak flag picked during selection
        // decides both the damage lookup and which effect plays, and the actual damage returned is
        // summed into _sp_count for spMobAnaStart.
        int _sp_count = 0;
        foreach (KeyValuePair<int, bool> item in _nsp_target_ids)
        {
            int _target_id = item.Key;

            if (isChrAlive(_target_id) == false)
            {
                continue;
            }

            ChrStatus _target_hero = this.G_Ring.ChrList[_target_id];

            Vector2 _target_pos = _target_hero.nowpos2;

            bool _is_target = item.Value;

            int _damage = this.GetSkillDamageWeakCheck(_target_id, _is_target);

            if (_is_target == true)
            {
                Vector2 _weak_hit_posc = _sp_target_weak_hit_poss[_target_id];
                // Uses the nearest qualifying weak point stored during selection.
                this._SetSkillEffectWeak(this.G_Ring.G_PhaseID, _target_id, _own_hero.nowpos2, _target_pos, _weak_hit_posc, 0.2f);
            }
            else
            {
                this._SetSkillHitEffect(this.G_Ring.G_PhaseID, _target_id, _target_pos, 0.2f, true, false, _own_hero);
            }

            int _sp_damage = (int)this.ACTUAL_SP_UpdateDmage(_target_id, this.G_Ring.G_PhaseID, _damage);  // 実際にダメージを与える処理

            this.SetHitDmagePos(_target_id, this.G_Ring.G_PhaseID, _sp_damage);

            _sp_count += _sp_damage;

            this.G_ChrBall[_target_id].SetKnockBack();
        }

        // The effect is destroyed before spMobAnaStart runs, not after it.
        if (_eff_obj != null)
        {
            GameObject.Destroy(_eff_obj);
            _eff_obj = null;
        }

        yield return StartCoroutine(this.spMobAnaStart(_sp_count));

        this.SetPhaseSts(PHASE_STS.TURNEND);
    }

    /// <summary>
    /// Uses G_SklUseID as the attacker and a fixed reach of _SMP_HIT_AREA plus target size within a
    /// ±45° wedge. It leaves out unusable, leaving, summoned, invisible and team-attack characters,
    /// then damages the targets in a shuffled order.
    /// </summary>
    protected IEnumerator spSkill_203_205_207_ns(GameObject _ringObj)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        Vector2 _own_pos = new Vector2(G_Ring.ChrList[this.G_SklUseID].nowpos.x, G_Ring.ChrList[this.G_SklUseID].nowpos.y);
        double _dag1 = G_Ring.ChrList[this.G_SklUseID].getSklDir();
        double _dag2 = 0;
        double _dag3 = 0;
        if (_dag1 < 0)
        {
            _dag1 = _dag1 + 360;
        }
        // Example: a direction of 10 gives edges at 55 and -35. A direction of 170 gives 215,
        // which folds to -145, and 125.
        _dag2 = _dag1 + 45;
        _dag2 = _dag2 % 360;
        _dag3 = _dag1 - 45;
        _dag3 = _dag3 % 360;
        if (_dag2 > 180)
        {
            _dag2 = _dag2 - 360;
        }
        if (_dag3 > 180)
        {
            _dag3 = _dag3 - 360;
        }

        // 座標の計算
        Vector2 _pos2 = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_dag2 / 180 * System.Math.PI)) + _own_pos.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_dag2 / 180 * System.Math.PI)) + _own_pos.y);
        Vector2 _pos3 = new Vector2((float)(AS_SHOT_RANGE * System.Math.Cos(_dag3 / 180 * System.Math.PI)) + _own_pos.x, (float)(AS_SHOT_RANGE * System.Math.Sin(_dag3 / 180 * System.Math.PI)) + _own_pos.y);

        // use当たり判定範囲取得
        float _atack_area = _SMP_HIT_AREA;

        // 対象になってる敵の一覧
        List<int> _hitNumList = new List<int>();
        _hitNumList.Clear();

        // 相手の座標が
        // 自分の座標を起点に伸ばしたベクトル2本の間にいるなら、IDを格納
        int _hit_count = 0;

        for (int i = 0; i < 20; i++)
        {
            // 戦闘不能なら対象外
            if (G_Ring.ChrList[i].chkUseChara() == false)
            {
                continue;
            }

            // 逃走中の場合
            if (G_Ring.ChrList[i].chkLeaveChara() == true)
            {
                continue;
            }

            // しゅえものなら対象外
            if (G_Ring.ChrList[i].chkSummonsChara() == true)
            {
                continue;
            }

            // 透明モンスターパネルなら対象外
            if (G_Ring.ChrList[i].IsInvisible == true)
            {
                continue;
            }
            
            // 当たり判定範囲＋敵のサイズで判定を取る
            float _atw = _atack_area + G_Ring.ChrList[i].sizeH;

            // 当たり判定あるエリアかどうかの判定
            if (NikuMath.ChkHitPosition(G_Ring.ChrList[this.G_SklUseID].nowpos.x,
                                   G_Ring.ChrList[this.G_SklUseID].nowpos.y,
                                   G_Ring.ChrList[i].nowpos.x,
                                   G_Ring.ChrList[i].nowpos.y,
                                   _atw) == false)
            {
                continue;
            }

            // 敵キャラの座標
            Vector2 _tgpos = new Vector2(G_Ring.ChrList[i].nowpos.x, G_Ring.ChrList[i].nowpos.y);

            // 角度の判定
            if (NikuMath.ChkSide(_tgpos, _own_pos, _pos2) > 0)
            {
                continue;
            }
            if (NikuMath.ChkSide(_tgpos, _own_pos, _pos3) < 0)
            {
                continue;
            }

            // This check comes after the range and angle tests, so the order of exclusions does
            // not change who is selected.
            if (ChkTeamAtack(i) == true)
            {
                continue;
            }

            _hitNumList.Add(i);
        }

        // Every slot 0–19 that is not in _hitNumList has this status-flag mask cleared through the
        // global instance, while selected targets keep theirs. Each slot scans the whole list,
        // which costs 20 × the list's length.
        for (int i = 0; i < 20; i++)
        {
            bool flg_can = false;
            for (int j = 0; j < _hitNumList.Count; j++)
            {
                if (_hitNumList[j] == i)
                {
                    flg_can = true;
                }
            }

            if (flg_can == false)
            {
                SeqBattle.G_instance.G_Ring.ChrList[i].clrStatusFlag(33554432ul);
            }
        }

        // 範囲確認ちゅう～演出～～ズミいーんこわい
        RingCamera.ZoomINCHR(this.G_SklUseID, this.G_SklUseID, 0.25f);

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.3f);

        this.G_ChrBall[this.G_SklUseID].SetBatStatusEffectBaseDisp(false);
        this.G_ChrBall[this.G_SklUseID].ChgChrIdleOFF();

        // スキルエフェクト
        GameObject _skl_ato;
        _skl_ato = ParticleEffect.Instance.SetEffect(G_Ring.ChrList[G_SklUseID].nowpos.x, G_Ring.ChrList[G_SklUseID].nowpos.y, this.G_ChrBall[this.G_SklUseID].BallWidget, ParticleEffect.EFCNO.CNT, false, 0f, null, 1);
        _skl_ato.transform.localRotation = Quaternion.Euler(0f, 0f, (float)(G_Ring.ChrList[G_SklUseID].getSklDir() + 90));       //90をたすことでローテ補正

        // The shuffle happens before both coroutines start, so the sound, the hit effects and the
        // later damage loop all use the same order.
        _hitNumList = this._ListShuffle(_hitNumList);

        // These two coroutines are started without yield and run alongside the 2.3 s wait below.
        StartCoroutine(this._randHitSound(_hitNumList));
        StartCoroutine(this._randaHitEffect(_hitNumList)); // ヒットエフェクトの生成

        // 演出完了まで少し待機
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 2.3f);

		// The count is taken once and the list is not changed afterwards, so both later loops see
		// the same targets.
		int _hit_count_real = _hitNumList.Count;

        if (_hit_count_real > 0)
        {
            foreach (int _num in _hitNumList)
            {
                // Weak hits are checked here at damage time, not during selection. The effect is
                // credited to G_Ring.G_PhaseID, but the damage goes to G_SklUseID.
                bool _is_weak_hit = SeqBattle.ChkHitWeak(_num, this.G_SklUseID, -1, true);

                int _skill_weak_damage = this.GetSkillDamageWeakCheck(_num, _is_weak_hit);

                this._SetSkillHitEffect(this.G_Ring.G_PhaseID, _num, G_Ring.ChrList[_num].nowpos, 0.25f, false, _is_weak_hit, G_Ring.ChrList[this.G_SklUseID]);

                int _damage = (int)ACTUAL_SP_UpdateDmage(_num, G_SklUseID, _skill_weak_damage);

                SetHitDmagePos(_num, G_SklUseID, _damage);

                // Despite its name, _hit_count adds up the damage dealt, not the number of
                // targets.
                _hit_count = _hit_count + _damage;

                this.G_ChrBall[_num].SetKnockBack();
            }
        }

        this._StartSkillOnomatopoeia(this.G_SklUseID);
        // ヒットサウンド
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_40);
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.35f);

        // Only targets that are alive, not dead and not leaving go back to their wait pose and
        // idle motion.
        if (_hit_count_real > 0)
        {
            foreach (int _num in _hitNumList)
            {
                // リアクション
                if ((this.G_Ring.ChrList[_num].chkAliveChara() == true) && (this.G_Ring.ChrList[_num].chkDeadChara() == false) && (this.G_Ring.ChrList[_num].chkLeaveChara() == false))
                {
                    SeqBattle.SetCharaPat(_num, NIKU_ENUMS.DISPPAT.WAIT);
                    G_ChrBall[_num].ChgChrIdleON();
                }
            }
        }

        // The summed damage goes to spMobAnaStart before the camera zooms out.
        yield return StartCoroutine(this.spMobAnaStart(_hit_count));

        // 画角サークル消す
        RingCamera.ZoomOUT(0.25f);

        // おしおきじみた時間経過で少しホールドする
        yield return MonoBehaviourExtensions.WaitForFixedSeconds(this, 0.4f);

        this.G_ChrBall[this.G_SklUseID].SetBatStatusEffectBaseDisp(true);
        this.G_ChrBall[this.G_SklUseID].ChgChrIdleON();

        // 使ってた本体の表示物は再表示

        if (_skl_ato != null)
        {
            // The skill effect is destroyed only after the zoom-out and the 0.4 s hold.
            GameObject.Destroy(_skl_ato);
            _skl_ato = null;
        }

        this.SetPhaseSts(PHASE_STS.TURNEND);
    }
}
#endregion SeqBattleClass
