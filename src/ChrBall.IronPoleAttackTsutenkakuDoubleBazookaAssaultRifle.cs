/*
 * Runs four special combo attacks for one battle character as coroutines paced by fixed updates.
 * The iron pole attack dashes beside the homing target, swings or plays an effect object a number
 * of times taken from a per-level table, then walks back. The Tsutenkaku attack fires one pooled
 * bullet that pierces along a level-scaled range. The double bazooka attack fires two bullets from
 * either side of the character. The assault rifle and ring stone attacks fire a volley whose
 * bullet IDs are kept in ARBulletIDList. Each attack finds its effect objects and bullets with a
 * bounded number of retries, and every exit path calls its own end routine, which resets the combo
 * state, pose, direction and speed, clears one status bit and calls SetConf with CONF_READY; the
 * SetCombo_ entry points set G_AtcComLevel, G_MoveWait and G_TargetID before the coroutines read
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using System;
using NORVIRIX;


public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// ひっさつコンボ「貫通釘刺し」用Coroutine
    /// </summary>
    /// <returns></returns>
    IEnumerator _StartCombo_IronPoleAttack()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The combo type read here, together with the break flag, picks the branch in the switch
        // below: the Harite and DiamondStoneFoot types, TenaciousAnkleSweep, or the default swing
        // loop, in which ElbowAttack has extra handling.
        var _combo_type = StageDataManager.Instance.GetCharaComboDataType(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        // 移動法切替
        while (G_MoveWait > 0f)
        {
            // Counts down whatever G_MoveWait the caller left by Time.deltaTime on each fixed
            // update; a value of zero or less skips the wait entirely.
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The starting position is kept so the character can move back to it after the strikes.
        Vector3 _mystpos = G_Transform.localPosition;

        // ターゲットの取得
        G_TargetID = SeqBattle.GetHomingAttackTarget();
        // -1 means no homing target was found; the combo still waits half a second before ending,
        // so the character does not snap back at once.
        if (G_TargetID == -1)   //ターゲット無し
        {
            yield return this.WaitForFixedSeconds (0.5f);
            _EndCombo_IronPoleAttack();
            yield break;
        }

        ChrStatus _mysts = SeqBattle.GetChrStatus(G_ObjIndex);
        ChrStatus _ensts = SeqBattle.GetChrStatus(G_TargetID);

        var _ComboObj = _getComboPrefab(false);
        // A missing combo prefab ends the combo before any movement or effect happens.
        if (_ComboObj == null)
        {
            _EndCombo_IronPoleAttack();
            yield break;
        }

        // Despite its name, this value is only used as a retry budget for creating the effect and
        // loses one on each failed attempt.
        float _G_MoveWait = PolaNailAttackRadius;
        GameObject _tmpObj = null;
        Transform _tmpTrans = null;
        ElbowAttack _elbow_attack = null;
        while (true)
        {
            if (_tmpObj == null)
            {
                // The effect is spawned at the origin and only placed after reparenting, because
                // the position set below is local to OverParticleEffect.
                _tmpObj = _tmpObj = GameObject.Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (_tmpObj == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }

            if (_tmpObj != null)
            {
                _tmpTrans = _tmpObj.transform;
                // Reparenting under OverParticleEffect and copying that object's layer makes the
                // effect draw with that layer.
                _tmpTrans.parent = OverParticleEffect.Instance.transform;
                _tmpTrans.localScale = new Vector3(1F, 1F, 1F);
                _tmpTrans.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);
                _tmpTrans.localEulerAngles = Vector3.zero;
                // The effect stays hidden until the first strike activates it.
                _tmpObj.SetActive(false);

                NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.transform.gameObject.layer);
                if (_combo_type == ComboData.Type.ElbowAttack)
                {
                    // The ElbowAttack component is fetched only for the elbow type and stays null
                    // for every other type.
                    _elbow_attack = _tmpObj.GetComponent<ElbowAttack>();
                }
                break;
            }

            _G_MoveWait--;
            if (_G_MoveWait <= 0f)
            {
                _EndCombo_IronPoleAttack();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // 開始点取得
        Vector3 _enpos = SeqBattle.GetCharaPosi(G_TargetID);
        Vector3 _stpos = G_Transform.localPosition;
        Vector3 _endpos = _enpos;
        // The character stops beside the target on its side nearer x = 0, separated by both
        // widths; for example, target x 200 with sizeH 40 and 30 gives an end x of 130, and target
        // x -200 gives -130.
        if (_enpos.x >= 0F)
        {
            _endpos.x = _enpos.x - ((_ensts.sizeH + _mysts.sizeH));
        }
        else
        {
            _endpos.x = _enpos.x + ((_ensts.sizeH + _mysts.sizeH));

        }
        // Lerps the character from its current position to the stopping point as FloatFade
        // advances _t; the yield keeps the strikes from starting until the dash is over.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _mysts.setNowPos(NORVIRIX.Fade.Lerp(_stpos, _endpos, _t, Easing.Linear), false);
        }, 0.35f));

        // The swing angle is 60 degrees and is negated when the target is at x >= 0, so the effect
        // rotates toward the target's side.
        var _edlot = 60f;
        if (_enpos.x >= 0F)
        {
            // The effect is placed at the character, raised by a third of its height.
            _tmpTrans.localPosition = new Vector3(_mysts.nowpos.x, _mysts.nowpos.y + _mysts.sizeH / 3f, _tmpTrans.localPosition.z);
            _edlot *= -1F;
        }
        else
        {
            _tmpTrans.localPosition = new Vector3(_mysts.nowpos.x, _mysts.nowpos.y + _mysts.sizeH / 3f, _tmpTrans.localPosition.z);
        }

        // A level missing from _IPA_HitCount leaves the count at 0, so the default loop makes no
        // swings and the Harite paths only play their animation.
        int _attack_num = 0;
        if (_IPA_HitCount.ContainsKey(G_AtcComLevel))
        {
            _attack_num = _IPA_HitCount[G_AtcComLevel];
        }

        switch (_combo_type)
        {
            // 針
            case ComboData.Type.Harite:
            case ComboData.Type.DiamondStoneFoot:
                // The last argument is true when the target is at x >= 0; it picks the animation
                // side and, for the ankle sweep, the tilt.
                yield return StartCoroutine(_ExecCombo_HariteAttack(_tmpObj, _attack_num, _enpos.x >= 0f ? true : false));
                break;
            // アキレス腱斬り
            case ComboData.Type.TenaciousAnkleSweep:
                yield return StartCoroutine(_ExecCombo_AnkleSweep(_tmpObj, _attack_num, _enpos.x >= 0f ? true : false));
                break;
            default:
                // The count in the table marks the first pass, because _attack_num still equals it
                // only before the first decrement.
                while (_attack_num > 0)
                {
                    // 初激
                    if (_attack_num == _IPA_HitCount[G_AtcComLevel])
                    {
                        _tmpObj.SetActive(true);
                        // エルボー
                        if (_combo_type == ComboData.Type.ElbowAttack
                          && _elbow_attack != null)
                        {
                            if (_enpos.x >= 0f)
                            {
                                // The elbow object's side is chosen from the target's side: false
                                // for x >= 0, true otherwise.
                                yield return StartCoroutine(_elbow_attack.ElbowObjSwitch(false));
                            }
                            else
                            {
                                yield return StartCoroutine(_elbow_attack.ElbowObjSwitch(true));
                            }
                        }
                    }

                    // モーションを再生
                    _tmpTrans.localEulerAngles = Vector3.zero;

                    // Each strike resets the rotation to zero and swings to _edlot with quad-in
                    // easing, then runs one hit check and pauses 0.08; a table value of 3 gives
                    // three swings and three hit checks.
                    yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
                    {
                        _tmpTrans.localEulerAngles = new Vector3(0f, 0f, NORVIRIX.Fade.Lerp(0f, _edlot, _t, Easing.QuadIn));
                    }, 0.065f));

                    SeqBattle.Instance._IronPoleAttackHitCheck(G_ObjIndex, G_TargetID);
                    yield return this.WaitForFixedSeconds(0.08f);
                    _attack_num--;
                }

                break;
        }


        // The effect is destroyed before the walk back, so it is not left behind when the combo
        // ends.
        if (_tmpObj != null)
        {
            Destroy(_tmpObj);
            _tmpObj = null;
            _tmpTrans = null;
        }

        // モーション終了処理
        _stpos = _mysts.nowpos;
        _endpos = _mystpos;
        // Lerps from wherever the dash ended back to the position saved at the start.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            _mysts.setNowPos(NORVIRIX.Fade.Lerp(_stpos, _endpos, _t, Easing.Linear), false);
        }, 0.2f));

        // コンボ終了
        _EndCombo_IronPoleAttack();
    }


    /// <summary>
    /// コンボ終了処理
    /// </summary>
    void _EndCombo_IronPoleAttack()
    {
        // Returns the character to a waiting state: clears the combo attack, sets the WAIT pose,
        // direction -90 and speed 0, clears combo use and restores idle.
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90D);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0D);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();

        // Clears this status bit after idle is restored, then calls SetConf with CONF_READY.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 0x00800000UL);
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// コンボ針・ダイヤモンドストーンフット用
    /// </summary>
    /// <param name="_hariteObj"></param>
    /// <param name="_attack_num"></param>
    private IEnumerator _ExecCombo_HariteAttack(GameObject _hariteObj, int _attack_num , bool _attack_side)
    {
        // The effect is activated before its Harite component plays; the animation argument grows
        // with the level, so level 1 gives 4 and level 4 gives 10.
        _hariteObj.SetActive(true);
        Harite _harite_attack = _hariteObj.GetComponent<Harite>();
        _harite_attack.AnimationPlay(_attack_side, 2 + (G_AtcComLevel * 2));
        yield return this.WaitForFixedSeconds(0.08f);
        // Each hit plays the sound and runs one hit check, then waits 0.14 before the next one.
        while (_attack_num > 0)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
            SeqBattle.Instance._IronPoleAttackHitCheck(G_ObjIndex, G_TargetID);
            yield return this.WaitForFixedSeconds(0.14f);
            _attack_num--;
        }
        // Once all hits are done, the routine keeps waiting until the animation flag clears, so
        // the caller does not destroy the effect mid-animation.
        while (_harite_attack.G_animeExecF) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }
    /// <summary>
    /// アキレス腱斬り用
    /// </summary>
    /// <param name="_AnkleObj"></param>
    /// <param name="_attack_num"></param>
    private IEnumerator _ExecCombo_AnkleSweep(GameObject _AnkleObj, int _attack_num , bool _attack_side)
    {

        _AnkleObj.SetActive(true);
        Harite _ankle_attack = _AnkleObj.GetComponent<Harite>();
        // Tilts the effect -20 degrees when the target is at x >= 0 and +20 otherwise; the rest
        // follows the Harite routine using the same Harite component.
        _AnkleObj.transform.localEulerAngles = Vector3.forward * (_attack_side ? -20f : 20f);
        _ankle_attack.AnimationPlay(_attack_side, 2 + (G_AtcComLevel * 2));
        yield return this.WaitForFixedSeconds(0.08f);
        while (_attack_num > 0)
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_25, 1f);
            SeqBattle.Instance._IronPoleAttackHitCheck(G_ObjIndex, G_TargetID);
            yield return this.WaitForFixedSeconds(0.14f);
            _attack_num--;
        }
        while (_ankle_attack.G_animeExecF) {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// ひっさつコンボ「塔天釘」用Coroutine
    /// </summary>
    /// <returns></returns>
    public void SetCombo_Tsutenkaku()
    {
        // Idle is switched off before the coroutine starts, so the character leaves idle on the
        // same call.
        ChgChrIdleOFF();
        int _level = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        // The level is clamped to 1 to 4, so a table value of 0 becomes 1 and a value of 7 becomes
        // 4.
        G_AtcComLevel = Mathf.Clamp (_level, 1,4);

        G_MoveWait = 0f;
        StartCoroutine(_StartCombo_Tsutenkaku());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
    private IEnumerator _StartCombo_Tsutenkaku()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        GameObject _ComboObj = null;    //エフェクトprefab
        // The effect is created through a callback because a coroutine cannot return a value; a
        // null result ends the combo.
        yield return StartCoroutine(_setTsutenkakuPrefab(_getComboPrefab(false), (GameObject _obj) =>
        {
            _ComboObj = _obj;
        }));
        if (_ComboObj == null)
        {
            _EndCombo_Tsutenkaku();
            yield break;
        }

        // Both the hit width and the travel distance scale with the level; at level 3 the bullet
        // travels 450 and is three times _T_BULLET_WIDTH_BASE wide.
        double _t_bullet_hit_len = _T_BULLET_WIDTH_BASE * G_AtcComLevel;         //弾の幅

        double _t_bullet_range = 150 * G_AtcComLevel;      //弾の移動距離(150px。複数で設定)

        //弾の取得と初期配置・移動先設定
        Vector2 _mypos = new Vector2(SeqBattle.GetCharaPosi(G_ObjIndex).x, SeqBattle.GetCharaPosi(G_ObjIndex).y);
        // The search uses the bullet's travel range; -1 means no target and is handled later by
        // aiming at (0, 85).
        int _targetId = SeqBattle.GetTsutenkakuTarget(_t_bullet_range, _mypos);

        int _BulltId = -1;

        //弾の取得
        yield return StartCoroutine(_SetTsutenkakuBullet((int _id) =>
        {
            _BulltId = _id;
        }));
        // -1 from the callback means no free pooled bullet was found after the retries.
        if (_BulltId == -1)   //弾がいない
        {
            _EndCombo_Tsutenkaku();
            yield break;
        }

        //弾の初期地点を取得
        Vector2 _bullet_pos = Vector2.zero;
        // _bullet_pos is filled by reference with the character's position; the returned value is
        // the firing angle.
        float _zang = _getBulletAngle(_mypos, _targetId, ref _bullet_pos);
        _tsutenkaku_Onomatope();

        //弾の発射
        yield return StartCoroutine(_shootBullet(_BulltId, _bullet_pos, _zang, _ComboObj, _t_bullet_range, _t_bullet_hit_len));

        //animation終わるまで待機
        while (_ComboObj.activeSelf)
        {
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;

        //prefabを消す
        Destroy(_ComboObj);
        // The effect is destroyed one fixed update after it deactivates, and only then is the
        // combo ended.
        _EndCombo_Tsutenkaku();
    }

    //塔天釘用　複数体エフェクト生成(efObjCreat意訳)----------------------------------------------б
    private IEnumerator _setTsutenkakuPrefab(GameObject _ComboObj, Action<GameObject> _callback)
    {
        if (_ComboObj == null)
        {
            _callback(null);
            yield break;
        }

        GameObject _tmpObj = null;
        int _G_MoveWait = 100;
        // The post-decrement means that, after 100 failed passes, the loop leaves the counter at
        // -1, so the check below sees it as exhausted.
        while (_G_MoveWait-- > 0)
        {
            if (_tmpObj == null)
            {
                // The effect comes from OverParticleEffect's SetOhertEffect rather than from
                // Instantiate.
                _tmpObj = _tmpObj = OverParticleEffect.Instance.SetOhertEffect(_ComboObj, 0);
                if (_tmpObj == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
            }

            if (_tmpObj != null)
            {
                // The object is activated around the SendMessage call because Unity does not
                // deliver messages to inactive objects; it is then hidden again until _shootBullet
                // shows it.
                _tmpObj.transform.gameObject.SetActive(true);
                _tmpObj.SendMessage("SetBaseSacale", G_AtcComLevel);
                _tmpObj.transform.localPosition = G_Transform.localPosition;
                _tmpObj.transform.gameObject.SetActive(false);
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Either exhaustion or a null object passes null to the callback, and
        // _StartCombo_Tsutenkaku ends the combo on null.
        if (_G_MoveWait <= 0 || _tmpObj == null)
        {
            Debug.LogError("prefabが生成できんかったんや");
            _callback(null);
        }
        else
        {
            _callback(_tmpObj);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    //塔天釘用　弾の生成から初期値設定---------------------------------------------------б
    private IEnumerator _SetTsutenkakuBullet(Action<int> _callback)
    {
        // Creates one shared bullet, then waits a fixed update before searching the pool for a
        // free bullet owned by G_ObjIndex.
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //使っていない弾の取得(100回取得失敗は予期せぬ異常)
        int _bulletId = -1;
        int _G_MoveWait = 100;
        while (_G_MoveWait-- > 0)
        {
            int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
            if (_id != -1)
            {
                _bulletId = _id;
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (_G_MoveWait <= 0 || _bulletId == -1)
        {
            Debug.LogError("弾の生成ができんなかったか、作った弾が見つからないんや");
        }
        else
        {
            // A bullet that is found is stopped at once to reset it before use; on failure the
            // callback still receives -1.
            BulletManager.StopBullet(_bulletId);    //初期化
        }
        _callback(_bulletId);
    }

    //塔天釘専用 弾の移動(shootBullet意訳)　--------------------------------------------б
    private IEnumerator _shootBullet(int _bulletId, Vector2 _bullet_pos,
                                                          float _zang ,
                                                          GameObject _ComboObj ,
                                                          double _t_bullet_range ,
                                                          double _t_bullet_hit_len )
    {
        //弾の配置
        BulletManager.SetBulletPos(_bulletId, _bullet_pos);
        BulletManager.SetBulletRot(_bulletId, _zang, Bullet.DIRTYPE.NONE, 0);
        // The end point lies _t_bullet_range along the firing angle from the start point.
        Vector2 _ed_pos = _bullet_pos + NikuMath.GetAng2Vect(_t_bullet_range, _zang);

        //弾のエフェクトを配置する
        BulletManager.Instance.SetBulletActive(_bulletId);     //表示ONにしたりだとか

        double _prefabZang = _zang;
        // The effect's sprite is rotated 90 degrees past the bullet's angle; when the sum reaches
        // 360 it wraps, so 300 becomes 30.
        if ( (_prefabZang += 90) >= 360 )
        {
            _prefabZang %= 360;
        }
        _ComboObj.transform.localRotation = Quaternion.Euler(0,0 , (float)_prefabZang);
        _ComboObj.SetActive(true);
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //弾の移動
        bool _first_hit = false;
        // Moves the bullet linearly from start to end while checking piercing hits on every step.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade((_t) =>
        {
            BulletManager.SetBulletPos(_bulletId, NORVIRIX.Fade.Lerp(_bullet_pos, _ed_pos, _t, Easing.Linear));
            // _first_hit is passed in and replaced on each step, carrying the hit state from one
            // step to the next; the hit check receives the start position, not the current one.
            _first_hit = SeqBattle.Instance.ComboPiercingHit( G_ObjIndex, _bulletId , _t_bullet_hit_len , _bullet_pos , _first_hit );
        }, 0.15f));
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // The bullet is returned to its stopped state after the travel and one more fixed update.
        BulletManager.StopBullet(_bulletId);


        yield return YieldInstructionCache.WaitForFixedUpdate;

    }

    //塔天釘用　弾の初期位置(自分の位置)と標的への角度。標的がいない時はリング中央 (0, 85) へ撃つ
    private float _getBulletAngle(Vector2 _mypos, int _targetId, ref Vector2 _bullet_pos)
    {
        _bullet_pos = _mypos;
        // With no target, the shot aims at (0, 85) instead.
        Vector2 _target_pos = (_targetId != -1) ? SeqBattle.GetChrStatus(_targetId).nowpos2 : new Vector2(0, 85);
        return (float)NikuMath.GetPoint2Ang(_bullet_pos, _target_pos);
    }

    //塔天釘用
    private void _tsutenkaku_Onomatope()
    {
        Vector3 _mypos = SeqBattle.GetCharaPosi(G_ObjIndex);
        // The sound-effect text appears 50 units to the left of the character.
        float _x = _mypos.x - 50;
        float _y = _mypos.y;

        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_08,
                                                  _x, _y, 0.55f, 0, 0, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
    }

    //塔天釘用
    private void _EndCombo_Tsutenkaku()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90D);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0D);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();

        SeqBattle.ClrCharaStatus(G_ObjIndex, 0x00800000UL);
        SetConf(CONF_STS.CONF_READY, false);
    }

    public void SetCombo_DoubleBazooka()
    {
        ChgChrIdleOFF();

        // No level is read for this combo, and G_MoveWait is zeroed because this coroutine has no
        // startup wait.
        G_MoveWait = 0f;
        StartCoroutine(_ExecCombo_DoubleBazooka());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }
    IEnumerator _ExecCombo_DoubleBazooka()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;


        //弾の取得と初期配置・移動先設定
        Vector2 _mypos = new Vector2(SeqBattle.GetCharaPosi(G_ObjIndex).x, SeqBattle.GetCharaPosi(G_ObjIndex).y); //自分の位置
        // The target list may be null or empty; _shootDoubleBazooka then fires both shots toward
        // (0, 85).
        List<int> _target = SeqBattle.GetDoubleBazookaTarget(_mypos);

        List<int> _BulltIds = null;
        //弾の取得
        yield return StartCoroutine(_SetDoubleBazookaBullet((List<int> _id) =>
        {
            _BulltIds = _id;
        }));
        // Null means fewer than two free bullets were found.
        if (_BulltIds == null)   //弾がいない
        {
            _ExitCombo_DoubleBazooka();
            yield break;
        }

        //弾の発射
        yield return StartCoroutine(_shootDoubleBazooka(_BulltIds, _mypos, _target));

        _ExitCombo_DoubleBazooka();

    }
    //ダブルバズーカ用　弾の生成から初期値設定
    IEnumerator _SetDoubleBazookaBullet(Action<List <int> > _callback)
    {
        //弾のエフェクトの生成2個
        for (int i = 0; i < 2 ; i++ )
        {
            // Creates two pool bullets up front, one for each shot.
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //使っていない弾の取得(100回取得失敗は予期せぬ異常)
        List<int> _bulletList = new List<int>();
        int _bullet_count = 0;
        int _G_MoveWait = 100;
        // Collects free bullet IDs until two are found, spending at most 100 passes with one fixed
        // update between them.
        while (_G_MoveWait-- > 0)
        {
            int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
            if (_id != -1)
            {
                _bulletList.Add(_id);
                _bullet_count++;
            }
            if (_bullet_count == 2)
            {
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // A null callback result means the combo is aborted; the two found bullets are only reset
        // when both are present.
        if (_G_MoveWait <= 0 || _bullet_count != 2)
        {
            Debug.LogError("prefabみつからないんじゃぁ～～");
            _callback(null);
        }
        else
        {
            foreach (var _bullet in _bulletList)
            {
                BulletManager.StopBullet(_bullet);    //初期化
            }
            _callback(_bulletList);
        }

    }

    //ダブルバズーカ用　弾の移動
    IEnumerator _shootDoubleBazooka(List<int> _bulletList , Vector2 _mypos , List<int> _target)
    {
        GameObject _ComboObj = _getComboPrefab(false); //エフェクトprefab
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //発射位置の指定(自分の左右から発射)
        float _bullet_move_x = SeqBattle.GetChrStatus(G_ObjIndex).sizeH / 1.5f;
        var _crList = new List<Coroutine>();
        for (int _id = 0; _id < 2; _id++)
        {
            //弾の当たり判定とエフェクトをセット・位置セット
            BulletManager.SetComboGameObject(_bulletList[_id], _ComboObj);    //_BulletObj設定

            //移動先の設定
            float _zang = 0;
            Vector2 _bullet_pos = new Vector2(_mypos.x + _bullet_move_x, _mypos.y);     //弾の初期位置
            _bullet_move_x *= -1;   //右弾

            // When targets exist, bullet N aims at entry N in the target list.
            if (_target != null && _target.Count > 0)   //攻撃対象がいる
            {
                Vector2 _Enemy_pos = SeqBattle.GetChrStatus(_target[_id]).nowpos2;
                _zang = (float)NikuMath.GetPoint2Ang(_bullet_pos, _Enemy_pos);
            }
            else    //いない時は適当に撃つ
            {
                _zang = (float)NikuMath.GetPoint2Ang(_bullet_pos, new Vector2(0, 85));   //弾度を求める
            }
            // The end point is 1000 units along the firing angle; in practice the hit check or the
            // end of the animation ends the flight first.
            Vector2 _ed_pos = _bullet_pos + NikuMath.GetAng2Vect(1000, _zang);

            //弾の配置とアニメーションの再生
            BulletManager.SetBulletPos(_bulletList[_id], _bullet_pos);
            BulletManager.SetBulletRot(_bulletList[_id], _zang, Bullet.DIRTYPE.NONE, 0);
            // Both bullet coroutines run at the same time, and the loop below waits until both
            // have finished.
            _crList.Add(StartCoroutine(_moveDoubleBazooka(_bulletList[_id], _bullet_pos, _ed_pos)));
        }

        foreach (var _cr in _crList)
        {
            yield return _cr;
        }

        yield return YieldInstructionCache.WaitForFixedUpdate;

    }
    /// <summary>
    /// ダブルバズーカ用　弾を移動させる
    /// </summary>
    /// <param name="_bulletId">弾のID</param>
    /// <param name="_stPos">初期地点</param>
    /// <param name="_edPos">移動終点</param>
    /// <returns></returns>
    IEnumerator _moveDoubleBazooka(int _bulletId , Vector2 _stPos , Vector2 _edPos)
    {
        // Each shot gets its own sound-effect text, plays SE_61 and becomes visible before the
        // shell animation starts.
        _DoubleBazookaOnomatope();  //着弾音効果
        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_61, 1f);
        BulletManager.Instance.SetBulletActive(_bulletId);     //表示ONにしたりだとか

        //発射→着弾処理
        DoubleBazookaBomb[] _script = BulletManager.GetBulletObj(_bulletId).GetComponentsInChildren<DoubleBazookaBomb>(true);
        _script[0].SetAnimation(DoubleBazookaBomb.ANMTYPE.SHELL);
        BulletManager.SetAnimeMovePos(_bulletId, _stPos, _edPos , 15 , Bullet.DIRTYPE.HEAD);

        bool _hitFlag = false;
        // Runs the hit check each fixed update while the bullet is active; when the animation ends
        // without a hit, the check stops the bullet, and this loop then exits without a hit.
        while ( BulletManager.ChkActiveBullet(_bulletId) )
        {
            if ( ( _hitFlag = _DoubleBazookaHitCheck(_bulletId) ) == true )
            {
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        if (_hitFlag)
        {
            // After a hit, the bomb animation plays, and the bullet is fully stopped only once the
            // bomb object turns inactive.
            _script[0].SetAnimation(DoubleBazookaBomb.ANMTYPE.BOMB);
            while (_script[0].gameObject.activeSelf)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            BulletManager.StopBullet(_bulletId);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        yield return YieldInstructionCache.WaitForFixedUpdate;

    }

    //ダブルバズーカの当たり判定チェック・振り返り処理
    bool _DoubleBazookaHitCheck(int _bulletId)
    {
        if (_bulletId == -1)
        {
            return false;
        }

        // The bullet is stopped here when its animation ends without a hit.
        if (BulletManager.ChkAnmEnd(_bulletId))    //ヒットせずにアニメ終了
        {
            BulletManager.StopBullet(_bulletId);   //プール終わり
            return false;
        }

        // Damage uses a fixed rate of 70 plus the character's attack multiplier from the combo
        // table.
        float _damage_rate = 70f; //ダメージ割合
        float _atack_rate = RingCashManager.GetCharaComboAtackRate(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);    //攻撃力倍率
        if (SeqBattle.Instance.DoubleBazookaBulletHitCheck(G_ObjIndex, _bulletId, 15f))      //弾にアタリチェック
        {
            Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_28, 1f);
            SeqBattle.Instance.DoubleBazookaBulletDamage(G_ObjIndex, _bulletId, _damage_rate, _atack_rate);
            // StopOnlyBullet is used here instead of StopBullet; the full stop happens in
            // _moveDoubleBazooka after the bomb animation.
            BulletManager.StopOnlyBullet(_bulletId);   //次弾ある場合
            return true;
        }
        return false;
    }

    //ダブルバズーカ　オノマトペ
    void _DoubleBazookaOnomatope() {
        Vector3 _mypos = SeqBattle.GetCharaPosi(G_ObjIndex);
        // Each axis is offset by a random value between DH_SPD_BULLET2NDDOWN and its negative, so
        // repeated shots do not stack their text.
        float _x = _mypos.x + (float)NikuMath.GetRandFloat(DH_SPD_BULLET2NDDOWN, -DH_SPD_BULLET2NDDOWN);
        float _y = _mypos.y + (float)NikuMath.GetRandFloat(DH_SPD_BULLET2NDDOWN, -DH_SPD_BULLET2NDDOWN);

        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_11,
                                                  _x, _y, 0.55f, 0, 0, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
    }

    //コンボ終了処理
    void _ExitCombo_DoubleBazooka()
    {
        //キャラの挙動をノーマル側に戻す・ステータスを普通に戻す
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90D);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0D);
        SeqBattle.ClrComboUse(G_ObjIndex);
        ChgChrIdleON();

        SeqBattle.ClrCharaStatus(G_ObjIndex, 0x00800000UL);
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// ひっさつコンボ「施自動小銃」または「輪石」用Coroutine
    /// </summary>
    /// <param name="_combo_type">コンボ施で使うのか輪石で使うのか</param>
    /// <returns></returns>
    public bool SetCombo_AssaultRifle(ComboData.Type _combo_type)
    {
        // Returns false without starting anything when no target is found or the bullet count is
        // zero or less; the fields set before those checks keep their new values.
        Vector2 _mypos = (Vector2)G_Transform.localPosition;

        // 魅了状態では無効
        G_TargetID = SeqBattle.GetShootAttackTarget(_mypos);
        if (G_TargetID == -1)
        {
            return false;
        }

        // The wait before firing comes from AURA_BASE_TIME and is counted down by the coroutine.
        G_MoveWait = AURA_BASE_TIME;

        //主体撃着時に必要な弾度を求める
        Vector2 _enpos = (Vector2)SeqBattle.GetCharaPosi(G_TargetID);
        // The firing angle is fixed here from the target's position at the moment of the call;
        // every shot of the volley uses it.
        G_AtkComAngle = NikuMath.GetPoint2Ang(_mypos, _enpos);

        //輪石の設定値B取得
        G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        G_AtcComLevel = Mathf.Clamp(G_AtcComLevel, 1, 4);

        int _BulletNum = GetAR_RSBulletNum(_combo_type);
        if (_BulletNum <= 0)
        {
            return false;
        }

        //弾数分、弾のオブジェクトを先に作っとく
        for (int i = 0; i < _BulletNum; i++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
            ARBulletIDList.Add(-1);     //さくった弾を格納するlist
        }

        StartCoroutine(_StartCombo_AssaultRifle(_BulletNum, _combo_type));
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

        return true;
    }

    /// <summary>
    /// ここから自動小銃系コンボ
    /// </summary>
    /// <returns></returns>
    IEnumerator _StartCombo_AssaultRifle( int _BulletNum , ComboData.Type _combo_type)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        //運動開始待機　※ここでオーラが出てくる
        while (G_MoveWait > 0f)
        {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // Unlike the other combos, idle is switched off only after the aura wait.
        ChgChrIdleOFF();



        int _bulletNum = 0;

        //100フレーム経ってもだめだったら意味ない
        int _G_MoveWait = 0;
        var _BulletObj = _getComboPrefab(false);   //エフェクトのprefab取得
        // The counter equals the pass number, so the check below fires on pass 100 and the while
        // condition itself never ends the loop.
        while (_G_MoveWait++ < 100)
        {
            //未使用の弾のオブジェクトを拾ってくる
            for (int i = 0; i < _BulletNum; i++)
            {
                // Slots already filled are skipped, so each pass only searches for the bullets
                // still missing.
                if (ARBulletIDList[i] != -1)
                {
                    continue;
                }

                //_BulletNum分まで弾の取得を繰り返す(順番わからんかったため)
                int _id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex);
                if (_id != -1)
                {
                    ARBulletIDList[i] = _id;
                    _bulletNum++;
                }
            }
            if (_bulletNum >= _BulletNum)
            {
                break;
            }

            if (_G_MoveWait >= 100)
            {
                Debug.LogError("prefabみつからないんじゃぁ～～");
                _EndCombo_AssaultRifle();
                yield break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        GameObject _FireObj = null;
        AssaultRifle _FireAnime = null;
        // Only the assault rifle uses a muzzle-flash object; for the ring stone, _FireObj and
        // _FireAnime stay null.
        if (_combo_type == ComboData.Type.AssaultRifle)    //施自動小銃だけ
        {
            yield return StartCoroutine(_setMuzzleFlashPrefab(_BulletObj, (GameObject _obj) =>
            {
                _FireObj = _obj;
            }));
            if (_FireObj == null)
            {
                _EndCombo_AssaultRifle();
                yield break;
            }

            _FireAnime = _FireObj.GetComponent<AssaultRifle>();
        }

        // A combo type other than these two fires nothing and goes straight to the end routine.
        switch (_combo_type)
        {
            case ComboData.Type.AssaultRifle:
                yield return StartCoroutine(AssaultRifleShootHitCheck(_BulletObj, _FireObj, _FireAnime));
                break;
            case ComboData.Type.RingStone:
                yield return StartCoroutine(RingStoneShootHitCheck(_BulletObj));
                break;
        }

        //エフェクトが残ってるから消す
        if (_FireObj != null)
        {
            Destroy(_FireObj);
            _FireObj = null;
        }

        _EndCombo_AssaultRifle();
    }

    /// <summary>
    /// 施自動小銃: 弾を AR_BULLET_FIREWAIT 秒おきに1発ずつ、標的への角度を中心に AR_BULLET_ANGLE の幅で
    /// 端から端へ散らして撃つ。撃つたびに背中の発射アニメと反動を出し、全弾の当たり判定が終わるまで待つ
    /// </summary>
    IEnumerator AssaultRifleShootHitCheck(GameObject _BulletObj, GameObject _FireObj, AssaultRifle _FireAnime)
    {
        var _crList = new List<Coroutine>();
        _FireObj.SetActive(true);
        // Each shot moves the muzzle flash to the character's current position and plays its fire
        // animation.
        for (int i = 0; i < ARBulletIDList.Count; i++)
        {
            _FireObj.transform.localPosition = G_Transform.localPosition;
            _FireAnime.SetFireAnime();
            // Spreads the shots evenly across AR_BULLET_ANGLE, centered on the target: five shots
            // with 40 degrees give -20, -10, 0, 10 and 20, and a single shot gets no offset.
            float _spread = (ARBulletIDList.Count > 1) ? AR_BULLET_ANGLE * ((float)i / (ARBulletIDList.Count - 1) - 0.5f) : 0f;
            _shootAssaultRifleBullet(ARBulletIDList[i], _BulletObj, (float)G_AtkComAngle + _spread, AR_BULLET_SPEED);
            BulletManager.GetBulletObj(ARBulletIDList[i]).GetComponentsInChildren<AssaultRifle>(true)[0].SetBulletAnime();
            // The recoil coroutine is started and not waited on; only the end-of-shot waits are
            // collected.
            StartCoroutine(_AssaultRifleKnockBackMove());
            _crList.Add(StartCoroutine(_WaitRifleShotEnd(ARBulletIDList[i])));
            yield return this.WaitForFixedSeconds(AR_BULLET_FIREWAIT);
        }
        // The loop returns only after every shot's wait has finished, so the caller destroys the
        // muzzle flash last.
        foreach (var _cr in _crList)
        {
            yield return _cr;
        }
    }

    /// <summary>
    /// 輪石: 弾を RS_BULLET_FIREWAIT 秒おきに標的へまっすぐ撃ち、全弾の当たり判定が終わるまで待つ
    /// </summary>
    IEnumerator RingStoneShootHitCheck(GameObject _BulletObj)
    {
        var _crList = new List<Coroutine>();
        // Every ring stone shot uses the same angle and is fired RS_BULLET_FIREWAIT apart.
        foreach (int _bulletId in ARBulletIDList)
        {
            _shootAssaultRifleBullet(_bulletId, _BulletObj, (float)G_AtkComAngle, RS_BULLET_SPEED);
            _crList.Add(StartCoroutine(_WaitRingStoneShotEnd(_bulletId)));
            yield return this.WaitForFixedSeconds(RS_BULLET_FIREWAIT);
        }
        foreach (var _cr in _crList)
        {
            yield return _cr;
        }
    }

    // 施自動小銃・輪石用　弾を自分の位置から _zang の方向へ _speed で撃つ
    void _shootAssaultRifleBullet(int _bulletId, GameObject _BulletObj, float _zang, float _speed)
    {
        // Each shot starts from the character's position at the time it is fired, not the position
        // at the start of the combo.
        Vector2 _st_pos = (Vector2)G_Transform.localPosition;
        // The end point lies 1000 units along the angle, as for the double bazooka; the hit check
        // or the end of the animation stops the bullet first.
        Vector2 _ed_pos = _st_pos + NikuMath.GetAng2Vect(1000, _zang);
        BulletManager.SetComboGameObject(_bulletId, _BulletObj);
        BulletManager.SetBulletPos(_bulletId, _st_pos);
        BulletManager.SetBulletRot(_bulletId, _zang, Bullet.DIRTYPE.NONE, 0);
        BulletManager.Instance.SetBulletActive(_bulletId);
        BulletManager.SetAnimeMovePos(_bulletId, _st_pos, _ed_pos, _speed, Bullet.DIRTYPE.HEAD);
    }

    /// <summary>
    /// ひっさつコンボ終わりの処理
    /// </summary>
    void _EndCombo_AssaultRifle()
    {
        // Stops every bullet already assigned, skipping -1 placeholders left when acquisition
        // failed, then empties the list so the next SetCombo_AssaultRifle starts from an empty
        // list.
        G_AtkComFrame = 0f;
        foreach (int _bulletID in ARBulletIDList)
        {
            if (_bulletID == -1)
                continue;

            BulletManager.StopBullet(_bulletID);    //弾を停止させる
        }
        ARBulletIDList.Clear();

        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90D);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0D);
        SeqBattle.ClrComboUse(G_ObjIndex);
        // This end routine clears the status bit before restoring idle, the reverse of the order
        // used in the other end routines.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 0x00800000UL);
        ChgChrIdleON();

        SetConf(CONF_STS.CONF_READY, false);
    }

}
