/*
 * Runs several combo attacks for one character: TeslaPower2, VitalRiotoGenetic, SuspensionBoots,
 * CrowBeak, and the start of TurbinStorm. Each public SetCombo_ method sets up shared fields and
 * pooled COMBOSHARE bullets, marks the general combo wait, and starts a coroutine. That coroutine
 * waits on fixed updates, spawns or claims effect objects, runs the hit checks, and finally calls
 * an end routine. The end routine resets the animation pattern, direction, speed, combo flags and
 * standby status, and returns the config to ready. Fields such as G_MoveWait, G_AtcComLevel and
 * the BT id lists carry data from setup into the coroutines. CrowBeak instead keeps its per-run
 * state in a CrowBeakExecutionData object passed through each phase.
 */
#define MTRACE
//---------------------------------------------------------------------------------
//  ChrBall : キャラ描画
//---------------------------------------------------------------------------------

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;


/**
 * キャラクターのビジュアル部分を更新するクラス
 */
using DISPPAT = NIKU_ENUMS.DISPPAT;

// CrowBeakExecutionData:
using EnemyIndex = System.Int32;

public partial class ChrBall : UIPartsBase
{

    // EFGの新規ターゲット取得
    private int _EFG_GetNewTarget()
    {
        // Returns the first id from the homing target list, or -1 when the list is null or empty.
        // -1 is the no-target value that the combos below test for.
        List<int> _targetList = SeqBattle.GetDoubleHomngTarget(1);
        if (_targetList == null || _targetList.Count < 1)
        {
            return -1;
        }
        return _targetList[0];
    }

    // EFGのコンボステータス解除
    private void _EFG_ExitProc()
    {
        // Releases the EFG combo: clears the attack and in-use combo flags, parks the character
        // facing up in the wait pattern at zero speed, then empties the EFG lists.
        SeqBattle.ClrComboAtack(G_ObjIndex);        // コンボ発動中は特定のアクションを抑制（上書き防止）

        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);            // 動作アニメを「待ち」に設定する
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);                   // 動作方向を「上」に設定する
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);                   // 移動の速度を停止する
        SeqBattle.ClrComboUse(G_ObjIndex);          // コンボ発動中フラグクリア

        // Both lists are emptied so the next EFG run does not start with stale target or bullet
        // ids.
        G_EFGTargetIDList.Clear();
        G_EFGBulletIDList.Clear();

        ChgChrIdleON();
        SeqBattle.Instance.SetSpKkdIconON(G_ObjIndex);

        // Clears the same standby status bit that every end routine in this class clears.
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);           // コンボスタンバイ状態クリア

        SetConf(CONF_STS.CONF_READY, false);
    }

    // TeslaPower2終了
    private void _EndCombo_TeslaPower2()
    {
        // Unlike the other end routines, this one also zeroes the attack frame counter before
        // releasing the combo flags.
        G_AtkComFrame = 0;
        SeqBattle.ClrComboAtack(G_ObjIndex);        // コンボ発動中は特定のアクションを抑制（上書き防止）

        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);            // 動作アニメを「待ち」に設定する
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);                   // 動作方向を「上」に設定する
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);                   // 移動の速度を停止する
        SeqBattle.ClrComboUse(G_ObjIndex);          // コンボ発動中フラグクリア

        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);           // コンボスタンバイ状態クリア

        ChgChrIdleON();

        SetConf(CONF_STS.CONF_READY, false);

    }

    // TeslaPower2
    public void SetCombo_TeslaPower2()
    {
        // Seeds the countdown that the coroutine drains before the effect fires.
        G_MoveWait = AURA_BASE_TIME;

        // The coroutine's first statement is a yield, so SetConf below runs before any of the
        // coroutine body.
        StartCoroutine(_StartCombo_TeslaPower2());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

    }
    // TeslaPower2
    private IEnumerator _StartCombo_TeslaPower2()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Drains G_MoveWait by Time.deltaTime once per fixed update. For example, 0.48 with steps
        // of 0.02 ends after 24 steps.
        while (G_MoveWait > 0f) // タッチアニメ終了待ち
        {
            G_MoveWait -= UnityEngine.Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The caster position is reduced to 2D here and used for both the target search and the
        // aim angle.
        Vector2 _mypos = new Vector2(SeqBattle.GetCharaPosi(G_ObjIndex).x, SeqBattle.GetCharaPosi(G_ObjIndex).y);
        // May return -1, in which case the effect is created but never shown or hit-checked.
        int _target_ID = SeqBattle.GetHumanizationRayTarget(_mypos);
        GameObject _ComboObj = _getComboPrefab();

        GameObject _tmpObj = null;
        // Tries up to 100 times to instantiate the prefab. After a failed attempt it waits one
        // fixed update, plus a second wait on every pass except the 100th. A success breaks out at
        // once.
        for (int _G_MoveWait = 0; _G_MoveWait < 100; _G_MoveWait++)
        {
            if (_tmpObj == null)
            {
                _tmpObj = GameObject.Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (_tmpObj == null)
                {
                    yield return YieldInstructionCache.WaitForFixedUpdate;
                }
                else { break; }
            }
            else { break; }

            if (_G_MoveWait < 99)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
        }

        // If no instance could be made after all attempts, the combo is released immediately so
        // the character is not left locked.
        if (_tmpObj == null)
        {
            Debug.LogError("prefabみつからないんじゃぁ～～");
            _EndCombo_TeslaPower2();
            yield break;
        }

        // Reparenting under OverParticleEffect and taking its layer draws the effect in front of
        // the HP gauge. It stays inactive until it has been positioned and rotated.
        _tmpObj.transform.parent = OverParticleEffect.Instance.transform;      //レイヤー変更対応
        _tmpObj.transform.Identify();                                          //初期化
        _tmpObj.SetActive(false);
        NGUITools.SetLayer(_tmpObj, OverParticleEffect.Instance.gameObject.layer);   //レイヤー変更(HPゲージの前に出すため)

        // Only a found target gets the visible effect and the hit check. Without one, execution
        // drops straight to the destroy step.
        if (_tmpObj != null && _target_ID != -1)
        {
            Vector2 _enpos;
            if (_target_ID != -1)
            {
                _enpos = new Vector2(SeqBattle.GetCharaPosi(_target_ID).x, SeqBattle.GetCharaPosi(_target_ID).y);
            }
            else
            {
                _enpos = new Vector2(0f, 85f);
            }
            // The effect is rotated about Z by the point-to-point angle minus 90. The boots code
            // uses the same offset and adds 90 back when it projects its end point.
            double _efcang = NikuMath.GetPoint2Ang(_mypos, _enpos) - 90.0;

            _tmpObj.transform.localPosition = SeqBattle.GetCharaPosi(G_ObjIndex);

            _tmpObj.transform.localEulerAngles = new Vector3(0f, 0f, (float)_efcang);

            _tmpObj.SetActive(true);

            // The hit is resolved once, as the effect becomes visible. The effect then stays on
            // screen for one second before it is hidden.
            SeqBattle.Instance._TeslaPower2HitCheck(G_ObjIndex, _target_ID, 270.0, 2);

            yield return this.WaitForFixedSeconds(1.0f);

            _tmpObj.SetActive(false);
        }

        // The instance is destroyed on every path that reaches here, hit or not, before the combo
        // is released.
        if (_tmpObj != null)
        {
            GameObject.Destroy(_tmpObj);
            _tmpObj = null;
        }

        _EndCombo_TeslaPower2();
    }



    // VitalRiotoGenetic終了
    private void _EndCombo_VitalRiotoGenetic()
    {
        // Mirrors the coroutine: SetBodyDispON brings back the body hidden at the start of the
        // attack. Every exit path of the VitalRiotoGenetic coroutine comes through here.
        SeqBattle.ClrComboAtack(G_ObjIndex);        // コンボ発動中は特定のアクションを抑制（上書き防止）

        SetBodyDispON();         // キャラ表示

        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);                    // 動作アニメを「待ち」に設定する
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);       // 動作方向を「上」に設定する
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);       // 移動の速度を停止する

        SeqBattle.ClrComboUse(G_ObjIndex);          // コンボ発動中フラグクリア

        ChgChrIdleON();

        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);           // コンボスタンバイ状態クリア

        SetConf(CONF_STS.CONF_READY, false);

    }

    // VitalRiotoGenetic
    public void SetCombo_VitalRiotoGenetic()
    {
        // Creates one pooled COMBOSHARE bullet, which the coroutine later claims through
        // SerchFreeBullet.
        ChgChrIdleOFF();
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);

        // Delay before the body is hidden and the swing starts.
        G_MoveWait = 0.48000002f;
        StartCoroutine(_StartCombo_VitalRiotoGenetic());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    // VitalRiotoGenetic
    private IEnumerator _StartCombo_VitalRiotoGenetic()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        while (G_MoveWait > 0f) // タッチアニメ終了待ち
        {
            G_MoveWait -= UnityEngine.Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        // The body is hidden only after the wait, and from here every exit runs
        // _EndCombo_VitalRiotoGenetic to show it again.
        SetBodyDispOFF();
        bool _ob_flag = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
        // The combo level is clamped to 1..4. A raw value of 6 becomes 4, and 0 becomes 1.
        G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, _ob_flag), 1, 4);

        Vector3 _tmpVec3 = Vector3.one;
        // When the key check fails, the scale stays Vector3.one.
        if (_SOA_BulletScale.ContainsKey(G_AtcComLevel)) _tmpVec3 = _VG_BulletScale[G_AtcComLevel];
        // Character size relative to 0.56. A size of 0.84 gives a factor of 1.5.
        float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;

        // The scaled x value is used for both x and y, and z is kept.
        _tmpVec3 = new Vector3(_tmpVec3.x * tmpsca, _tmpVec3.x * tmpsca, _tmpVec3.z);

        // Bullet-claim budget: each failed search costs one and waits one fixed update. When the
        // budget reaches zero or below, the combo is released without attacking.
        float _BulletWait = PolaNailAttackRadius;
        int _BulletID = -1;
        while (true)
        {
            int _id = -1;
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                _BulletID = _id;
                BulletManager.SetBulletScale(_BulletID, _tmpVec3);
                break;
            }

            _BulletWait = _BulletWait - 1;
            if (_BulletWait <= 0f)
            {
                Debug.LogError("prefabみつからない");
                _EndCombo_VitalRiotoGenetic();
                yield break;
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;

        }

        // The combo prefab is attached to the claimed bullet. If the prefab is missing, the combo
        // ends before the bullet is positioned.
        GameObject _BulletObj = _getComboPrefab();
        if (_BulletObj == null)
        {
            _EndCombo_VitalRiotoGenetic();
            yield break;
        }
        
        BulletManager.SetComboGameObject(_BulletID, _BulletObj);
        Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
        Vector2 _myPos2 = new Vector2(_myPos.x, _myPos.y);
        BulletManager.SetBulletPos(_BulletID, _myPos2);

        // The end routine runs only after the whole swing animation coroutine has finished.
        yield return StartCoroutine(_VitalRiotoGeneticHitAnimation(_BulletID));

        _EndCombo_VitalRiotoGenetic();

    }


    private IEnumerator _VitalRiotoGeneticHitAnimation(int _BulletId)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BulletManager.Instance.SetBulletActive(_BulletId);
        // Combo_3801 may be absent. The loop then no longer watches the animation object and runs
        // the full 300 fixed updates.
        Combo_3801 SwingObjAnim = BulletManager.GetBulletObj(_BulletId).GetComponentInChildren<Combo_3801>();

        if (SwingObjAnim != null)
        {
            SwingObjAnim.AnimStart();
        }

        float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;

        // There are three swings. The first comes once 0.3s of fixedDeltaTime has been drained,
        // and each later swing after another 0.3s. At 0.02s steps that is roughly every 15 to 16
        // fixed updates.
        float _loop_time = 0.3f;
        int _swingcnt = 3;
        float _rotation_time = 0.3f;
        int _wait_time = 300;

        Niku.Models.Data.ComboData.Type _combo_type = StageDataManager.Instance.GetCharaComboDataType(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        // The combo data table is indexed from zero, so levels 1..4 map to indices 0..3.
        int _basehitlen = (int)SeqBattle.Instance.GetComboHitSize(_combo_type, G_AtcComLevel - 1);
        int _hitlen = _basehitlen;

        // Stops after 300 fixed updates, or earlier once the animation object deactivates itself.
        // After the third swing the loop only waits.
        while (_wait_time > 0 && (SwingObjAnim == null || SwingObjAnim.gameObject.activeSelf))
        {
            if (_swingcnt > 0)
            {
                if (_loop_time <= 0f)
                {
                    // For characters bigger than the base size the radius is scaled from the base
                    // hit size on every swing. With a factor of 1.5 a radius of 100 becomes 135,
                    // and stays 135 for each swing.
                    if (tmpsca > 1f)
                    {
                        int _hitInt = (int)NikuMath.MulIntFloat(_basehitlen, tmpsca);
                        _hitlen = (int)NikuMath.MulIntFloat(_hitInt, 0.9f);
                    }

                    // Sound effect 27 plays only on swings whose hit check reports a hit.
                    if (SeqBattle.Instance._SwingObjectAttackHitCheck(G_ObjIndex, _hitlen))
                    {
                        Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE(SeId.SE_27);
                    }

                    _swingcnt -= 1;
                    _loop_time = _rotation_time;
                }
                else
                {

                    _loop_time -= Time.fixedDeltaTime;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
            _wait_time = _wait_time - 1;

        }

        // The bullet is stopped whichever way the loop ended.
        BulletManager.StopBullet(_BulletId);

    }


    // BigTuskの対象検索と虚ロ玉の生成、コルーチンスタート
    public void SetCombo_SuspensionBoots()
    {
        // Creates the three id lists if they are null. The target list is then replaced by the
        // search result below.
        ChgChrIdleOFF();
        if (BTTargetIDList == null) BTTargetIDList = new List<int>();
        if (BTBulletIDList == null) BTBulletIDList = new List<int>();
        if (BTTuskBulletIDList == null) BTTuskBulletIDList = new List<int>();
        bool _ob_flag = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
        G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, _ob_flag), 1, 4);

        // Hit length grows linearly with level: level 3 gives 450. It is both the target search
        // range and the boot travel distance.
        BT_HitLength = 150.0 * G_AtcComLevel;
        // _SetupAtackBoots requires exactly two entries here. An entry of -1 makes that boot aim
        // at a fixed point.
        BTTargetIDList = SeqBattle.GetBigTuskTarget(BT_HitLength, 2, SeqBattle.GetCharaPosi(G_ObjIndex));


        // Four bullets are created, matching the two claims of two each made by _SetupBootsIdList:
        // one pair for the boot visuals and one pair for the piercing hitboxes.
        for (int _icnt = 0; _icnt < 4; _icnt++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
        StartCoroutine(_StartCombo_SuspensionBoots());
    }

    // SuspensionBootsコルーチン
    private IEnumerator _StartCombo_SuspensionBoots()
    {
        // The lambdas write into this local, letting the coroutine read each claim result after
        // the nested coroutine returns.
        bool retsts = false;
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Visual bullets are claimed first, then hit bullets. Either claim failing releases the
        // combo straight away.
        yield return StartCoroutine(_SetupBootsIdList(
            BTTuskBulletIDList,
            (bool ret) =>
            {
                retsts = ret;
            }
        ));

        if (!retsts)
        {
            _EndCombo_SuspensionBoots();
            yield break;
        }

        yield return StartCoroutine(_SetupBootsIdList(
            BTBulletIDList,
            (bool ret) =>
            {
                retsts = ret;
            }
        ));

        if (!retsts)
        {
            _EndCombo_SuspensionBoots();
            yield break;
        }

        yield return StartCoroutine(_SetupAtackBoots());
        _EndCombo_SuspensionBoots();
    }

    /// <summary>
    /// Claims two free COMBOSHARE bullets within a 10 second deltaTime budget, polling once per
    /// fixed update. Each claimed id is appended to the caller's list and stopped right away;
    /// _SuspensionBootsAtack activates it later. The result goes to the callback as true on the
    /// second claim, or false when time runs out. A partial list is left as is and cleared by the
    /// end routine.
    /// </summary>
    private IEnumerator _SetupBootsIdList(List<int> BulletIdList, System.Action<bool> callback)
    {
        bool retsts = false;

        int _count = 0;
        float _tmpwait = 10f;
        while ((_tmpwait -= Time.deltaTime) > 0f)
        {
            int _id = -1;
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                BulletIdList.Add(_id);
                BulletManager.StopBullet(_id);
                if (++_count >= 2)
                {
                    retsts = true;
                    break;
                }
            }

            yield return YieldInstructionCache.WaitForFixedUpdate;
        }

        callback(retsts);
    }


    private IEnumerator _SetupAtackBoots()
    {
        GameObject _ComboObj = null;
        GameObject _TmpBullet = null;
        // A missing prefab returns with no attack. The caller still runs the end routine
        // afterward.
        if ((_ComboObj = _getComboPrefab()) == null)
        {
            yield break;
        }

        // _edscale stays 0 when the level has no scale entry. Otherwise it is 95% of the entry's y
        // value.
        float _edscale = 0f;
        if (_BT_BulletScale.ContainsKey(G_AtcComLevel))
        {
            _edscale = _BT_BulletScale[G_AtcComLevel].y * 0.95f;
        }

        Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
        // Horizontal boot offset. Its sign flips after each boot, so with sizeH 90 the first boot
        // sits at x+60 and the second at x-60.
        float _bullet_ofs_x = SeqBattle.GetChrStatus(G_ObjIndex).sizeH / 1.5f;

        // 擬音生成
        float _onoX = _myPos.x - 50f;
        float _onoY = _myPos.y;

        // The sound-word effect is placed 50 units left of the character before the list checks,
        // so it shows even if the setup stops below.
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_08, _onoX, _onoY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);

        // Stops unless every list holds exactly two ids, since the loop below indexes 0 and 1 of
        // each list in parallel.
        if (BTTargetIDList == null || BTBulletIDList == null || BTTuskBulletIDList == null || BTTargetIDList.Count != 2 || BTBulletIDList.Count != 2 || BTTuskBulletIDList.Count != 2)
        {
            yield break;
        }

        List<Coroutine> retcr = new List<Coroutine>();
        for (int iii = 0; iii < 2; iii++)
        {
            if (!BulletManager.SetComboGameObject(BTTuskBulletIDList[iii], _ComboObj))
            {
                yield break;
            }

            if ((_TmpBullet = BulletManager.GetBulletObj(BTTuskBulletIDList[iii])) == null)
            {
                yield break;
            }

            Combo_4101[] _bootsTmpAni = _TmpBullet.GetComponentsInChildren<Combo_4101>(true);
            if (_bootsTmpAni == null || _bootsTmpAni.Length == 0)
            {
                yield break;
            }
            Vector2 _bullet_pos = new Vector2(_myPos.x + _bullet_ofs_x, _myPos.y);
            _bullet_ofs_x *= -1f;
            float _zang = 0f;
            // Aims at the target's current position, or at the fixed point (0, 85) when that slot
            // has no target.
            if (BTTargetIDList[iii] != -1) {
                _zang = (float)(NikuMath.GetPoint2Ang(_bullet_pos, SeqBattle.GetChrStatus(BTTargetIDList[iii]).nowpos2) - 90.0);
            }
            else {
                _zang = (float)(NikuMath.GetPoint2Ang(_bullet_pos, new Vector2(0f, 85f)) - 90.0);
            }

            // After normalising the angle, any value strictly between 0 and 180 picks the TYPELT
            // animation. Anything else, including exactly 0 or 180, picks TYPERT.
            _zang = NikuMath.ModRotValF(_zang, 0);
            _bootsTmpAni[0].SetupAnime((_zang > 0 && _zang < 180) ? Combo_4101.ANMTYPE.TYPELT : Combo_4101.ANMTYPE.TYPERT, _edscale);

            BulletManager.SetBulletPos(BTTuskBulletIDList[iii], _bullet_pos);
            BulletManager.SetBulletRot(BTTuskBulletIDList[iii], _zang, Bullet.DIRTYPE.NONE, 0f);
            // Adding 90 back undoes the -90 applied above, so the end point lies BT_HitLength
            // along the true aim direction. At level 2 that is 300 units.
            Vector2 _ed_pos = _bullet_pos + NikuMath.GetAng2Vect(BT_HitLength, _zang + 90.0);

            // Both boot coroutines start in the same frame and run concurrently. The loop below
            // waits on each in turn, so this method ends when the slower one does.
            retcr.Add(StartCoroutine(_SuspensionBootsAtack(BTTuskBulletIDList[iii], BTBulletIDList[iii], _bullet_pos, _ed_pos, _bootsTmpAni[0])));
        }

        foreach (var _tmpcr in retcr)
        {
            yield return _tmpcr;
        }

    }

    /// <summary>
    /// Runs one boot in four steps. Over 0.1s it grows the boot visual with QuadOut while moving
    /// the hit bullet linearly from start to end. It then stops the hit bullet, holds for 0.5s,
    /// shrinks the visual over 0.05s, and stops both bullets.
    /// </summary>
    private IEnumerator _SuspensionBootsAtack(int _bootsID, int _bulletID, Vector2 _st_pos, Vector2 _ed_pos, Combo_4101 _bootsanime)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;

        BulletManager.Instance.SetBulletActive(_bootsID);
        BulletManager.Instance.SetBulletActive(_bulletID);
        bool _first_hit = false;

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            _t => 
            {
                _bootsanime.SetDimensions(1f, NORVIRIX.Fade.Lerp(0f, 1f, _t, NORVIRIX.Easing.QuadOut));
                BulletManager.SetBulletPos(_bulletID, NORVIRIX.Fade.Lerp(_st_pos, _ed_pos, _t, NORVIRIX.Easing.Linear));
                // _first_hit is passed in and returned every step, carrying the piercing-hit state
                // from one interpolation step to the next.
                _first_hit = SeqBattle.Instance.ComboPiercingHit(G_ObjIndex, _bulletID, BT_BULLET_WIDTH, _st_pos, _first_hit);
            },
            0.1f,
            false
        ));
        BulletManager.StopBullet(_bulletID);
        yield return this.WaitForFixedSeconds(0.5f);

        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(
            _t =>
            {
                _bootsanime.SetDimensions(1f, NORVIRIX.Fade.Lerp(1f, 0f, _t, NORVIRIX.Easing.QuadOut));
            },
            0.05f,
            false
        ));

        _bootsanime.ClrAnime();
        BulletManager.StopBullet(_bootsID);
        BulletManager.StopBullet(_bulletID);
    }

    // SuspensionBootsのコンボステータス解除
    private void _EndCombo_SuspensionBoots()
    {
        // Also empties all three BT lists, so a later SuspensionBoots run starts from empty lists.
        SeqBattle.ClrComboAtack(G_ObjIndex);        // コンボ発動中は特定のアクションを抑制（上書き防止）

        SeqBattle.SetCharaPat(G_ObjIndex, DISPPAT.WAIT);                    // 動作アニメを「待ち」に設定する
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);       // 動作方向を「上」に設定する
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);       // 移動の速度を停止する

        SeqBattle.ClrComboUse(G_ObjIndex);          // コンボ発動中フラグクリア
        // コンボ終了
        if (BTTargetIDList != null) BTTargetIDList.Clear();
        if (BTBulletIDList != null) BTBulletIDList.Clear();
        if (BTTuskBulletIDList != null) BTTuskBulletIDList.Clear();

        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608ul);           // コンボスタンバイ状態クリア

        SetConf(CONF_STS.CONF_READY, false);

    }


    // CrowbeakのSetup
    public void SetCombo_CrowBeak()
    {
        // A fresh execution data object is made per run. Preparation runs synchronously, so
        // targets and animators exist before the coroutine starts.
        CrowBeakExecutionData execData = new CrowBeakExecutionData();
        _CrowBeak_Preparation(execData);
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

        StartCoroutine(_StartCombo_CrowBeak(execData));
    }


    // CrowBeak本体
    private IEnumerator _StartCombo_CrowBeak(CrowBeakExecutionData execData)
    {
        // Phase order: wait one fixed update and then 0.2s; run pre-execution; run the pecking or
        // the no-target branch; run post-execution; clean up; return to ready. The branch uses the
        // same list test as animation preparation, so the objects it needs were built.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        yield return this.WaitForFixedSeconds(0.2f);

        yield return execData.PreExecution();
        if (!execData.inRangeTargetIdList.IsNullOrEmpty())
        {
            yield return execData.Execute();
        }
        else
        {
            yield return execData.NoTargetExecution();
        }
        yield return execData.PostExecution();

        _CrowBeak_CleanUp(execData);

        SetConf(CONF_STS.CONF_READY, false);
    }


    // 実行中のフェーズ

#region Preparation

    // CrowBeakのPreparation
    private void _CrowBeak_Preparation(CrowBeakExecutionData execData)
    {
        // Resets the shared work counters before this run's data is initialised.
        G_MoveWait = 0.0f;     //  硬直値ワーク
        G_AtkComCnt = 0;                // フレームカウント値
        G_AtkComFrame = 0;      // 実行中フレーム
        G_AtkComIndex = 1;

        execData.Initialize(G_ObjIndex);
        _CrowBeak_GetAnimationPrefab(execData);

        // Collects every enemy within Radius of the caster's current position. This list decides
        // the with-target or no-target branch throughout.
        execData.inRangeTargetIdList = SeqBattle.GetAllEnemyInRange(execData.myStatus.nowpos2, execData.Radius);

        _CrowBeak_AnimationPreparation(execData);
    }

    /**
    Prefabは標的のゲームオブジェクト以下に生成します
    */
    private void _CrowBeak_GetAnimationPrefab(CrowBeakExecutionData execData)
    {
        execData.crowBeakPrefab = _getComboPrefab();
    }

    /**
    ・標的があるとき
    標的（複数）ごとにアニメーターを生成し、インデックス付きのディクショナリーに保持しておく
    ・標的がいないとき
    標的に相当する敵のステータスがない以上、アニメーターのインデックスもないので、
    アニメーター固有の変数に格納しておく
    */
    private void _CrowBeak_AnimationPreparation(CrowBeakExecutionData execData)
    {
        if (!execData.inRangeTargetIdList.IsNullOrEmpty()) 
        {
            execData.AnimPrepWithTarget();
        }
        else
        {
            execData.AnimPrepWithoutTarget();
        }
    }

    //上の被参照メソッド
    private void _CrowBeak_AnimPrepWithTarget(CrowBeakExecutionData execData)
    {
        // Makes one peck animator per target, parented under that target's base transform and set
        // to its layer so it draws with that target. Dictionary.Add throws if an index appears
        // twice in the list.
        foreach (EnemyIndex index in execData.inRangeTargetIdList)
        {
            var tmpChrBall = SeqBattle.GetChrStatus(index);
            float tmpChrSize = RingCashManager.GetCharaSize(index);
            var prefabInstance = GameObject.Instantiate(execData.crowBeakPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward))
                as GameObject;
            NGUITools.SetLayer(prefabInstance, tmpChrBall.chrBall.gameObject.layer);
            prefabInstance.transform.parent = tmpChrBall.chrBall.G_TransChrBase;
            prefabInstance.transform.Identify();

            var anim = prefabInstance.GetComponent<CrowBeakRandomPeck>();
            anim.SetStatus(execData.myStatus, tmpChrBall);
            anim.PrepareVariables();
            anim.PrepareObjects(index, tmpChrSize);

            execData.enemyIndexToAnimationObjectDictionary.Add(index, anim);

        }
    }

    //上の被参照メソッド
    private void _CrowBeak_AnimPrepWithoutTarget(CrowBeakExecutionData execData)
    {
        // With no target, one instance is parented under this character. Its random-peck script is
        // deactivated and the object hidden until _CrowBeak_NoTarget turns it on.
        var tmpCBNT = GameObject.Instantiate(execData.crowBeakPrefab, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) 
                    as GameObject;
        NGUITools.SetLayer(tmpCBNT, this.gameObject.layer);
        tmpCBNT.transform.parent = G_TransChrBase;
        tmpCBNT.transform.Identify();
        execData.crowBeakGetsNowhere = tmpCBNT.GetComponent<CrowBeakGetsNowhere>();

        var crowBeakRandomPeckScript = tmpCBNT.GetComponent<CrowBeakRandomPeck>();
        crowBeakRandomPeckScript.Deactivate();
        execData.crowBeakGetsNowhere.gameObject.SetActive(false);
    }

#endregion     // Preparation

#region Execution

    private IEnumerator _CrowBeak_PreExecution(CrowBeakExecutionData execData)
    {
        // Starts a 0.3s fade of this character's panel to alpha 0 and waits only one fixed update.
        // The tween keeps running while the later phases begin.
        HOTween.To(G_BasePanel, 0.3f, new TweenParms().Prop("alpha", 0f).Ease(EaseType.EaseInExpo));
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /**
    標的があるとき：NumberOfPeck 回、0.1秒おきに標的ごとのアニメーターでつつき、当たりはアニメーションから受け取る
    */
    private IEnumerator _CrowBeak_Peck(CrowBeakExecutionData execData)
    {
        // Each round pecks every target once, and rounds are 0.1s apart. For example, 5 pecks take
        // about 0.5s.
        for (int peckIndex = 0; peckIndex < execData.NumberOfPeck; peckIndex++)
        {
            foreach (int targetId in execData.inRangeTargetIdList)
            {
                ChrStatus targetStatus = SeqBattle.GetChrStatus(targetId);
                // A target is skipped when ChkCharaCom is true, its hit points are at or below 0,
                // and it is flagged isLBoss.
                if (SeqBattle.ChkCharaCom(targetId) && targetStatus.getHitpoint() <= 0 && targetStatus.isLBoss)
                {
                    continue;
                }
                // The animator reports which id it hit, and damage is applied through _CrowBeakHit
                // at that moment.
                execData.enemyIndexToAnimationObjectDictionary[targetId].Peck((int id, Vector2 pos) =>
                {
                    SeqBattle.Instance._CrowBeakHit(G_ObjIndex, id);
                });
            }
            yield return this.WaitForFixedSeconds(0.1f);
        }
    }

    private IEnumerator _CrowBeak_PostExecution(CrowBeakExecutionData execData)
    {
        // Fades the panel back to alpha 1 over 0.3s, the reverse of pre-execution.
        HOTween.To(G_BasePanel, 0.3f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.EaseInExpo));
        yield return YieldInstructionCache.WaitForFixedUpdate;
    }

    /**
    標的がいないケースへの特別措置として存在
    呼び出し：表示オブジェクトのオフ、演出実行、オブジェクトオン
    */
    private IEnumerator _CrowBeak_NoTargetExecution(CrowBeakExecutionData execData)
    {

        // The 0.3s wait matches the pre-execution fade. Panel alpha goes to 1 while body, shadow
        // and back fire are hidden, then back to 0, so post-execution's fade to 1 starts from 0.
        yield return this.WaitForFixedSeconds(0.3f);

        SetCharaDispOFF();
        SetShadowOFF();
        BackFireOFF();
        G_BasePanel.alpha = 1f;

        //ここで呼ぶ
        yield return StartCoroutine(_CrowBeak_NoTarget(execData));

        G_BasePanel.alpha = 0f;
        SetCharaDispON();
        SetShadowON();
    }

    //↑の被参照メソッド
    private IEnumerator _CrowBeak_NoTarget(CrowBeakExecutionData execData)
    {
        // Converts the radius into the effect's own scale. With BodyScale 0.56 the divisor is
        // 0.392, so a radius of 196 becomes 500.
        float adjustedRadius = execData.Radius / (execData.BodyScale / 0.56f * 0.392f);
        execData.crowBeakGetsNowhere.MaxRadius = adjustedRadius;
        execData.crowBeakGetsNowhere.Normalize(execData.BodyScale);

        execData.crowBeakGetsNowhere.gameObject.SetActive(true);
        
        execData.crowBeakGetsNowhere.AnimateForward();
        yield return execData.crowBeakGetsNowhere.WaitForAnimation();
    }
#endregion     // Execution

#region CleanUp

    /**
    (CrowBeak本体の)コルーチンの終了処理をこの下に書いていく
    */
    private void _CrowBeak_CleanUp(CrowBeakExecutionData execData)
    {
        // Resets this character first, then the targets' patterns, then destroys the effect
        // objects.
        _CrowBeak_CleanUpSelf();
        _CrowBeak_CleanUpTarget(execData);
        _CrowBeak_CleanUpCrowBeak(execData);
    }

    /**
    自分自身への操作終了
    */
    private void _CrowBeak_CleanUpSelf()
    {
        SeqBattle.SetCharaPat          (G_ObjIndex, DISPPAT.WAIT);
        SeqBattle.SetCharaDir          (G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed        (G_ObjIndex, 0.0);
        SetOffsetRotZ                  (0f, false);
        SeqBattle.ClrComboUse          (G_ObjIndex);
        SeqBattle.ClrCharaStatus       (G_ObjIndex, 8388608ul);
    }

    /**
    標的への操作終了
    */
    private void _CrowBeak_CleanUpTarget(CrowBeakExecutionData execData)
    {
        // Every in-range target is put back to the wait pattern, whether or not it was pecked.
        execData.inRangeTargetIdList.ForEach
        (
            id => SeqBattle.GetChrStatus(id).SetCharaPat(DISPPAT.WAIT)
        );
    }

    /**
    CrowBeakに対する操作終了
    */
    private void _CrowBeak_CleanUpCrowBeak(CrowBeakExecutionData execData)
    {
        // Destroys whichever objects the chosen branch created: every per-target animator, or the
        // single no-target effect.
        if (!execData.inRangeTargetIdList.IsNullOrEmpty())
        {
            // CrowBeakRandomPeckインスタンスもdictionary削除時にnull化されるので破壊しない
            foreach(KeyValuePair<int, CrowBeakRandomPeck> pair in execData.enemyIndexToAnimationObjectDictionary)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }
            execData.enemyIndexToAnimationObjectDictionary.Clear();
        }
        else
        {
            GameObject.Destroy(execData.crowBeakGetsNowhere.gameObject);
            execData.crowBeakGetsNowhere = null;
        }
    }
#endregion    // CleanUp

    /**----　ターピンストーム　----**/

    
    public bool SetCombo_TurbinStorm()
    {
        // Runs the targeting step first. A -1 target returns false before any bullet is created,
        // any coroutine is started or the config is changed.
        TurbinStormExecutionData execData = new TurbinStormExecutionData();

        //攻撃者情報
        execData.initiatorPosition = G_Transform.localPosition.ToVector2();
        G_TargetID = SeqBattle.GetShootAttackTarget(execData.initiatorPosition);

        // コンボ一番古いターゲットが-1なら終了
        if (G_TargetID == -1)
        {
            return false;
        }

        // The target position and the caster-to-target angle are stored for the coroutine to use.
        execData.receiverPosition = SeqBattle.GetCharaPosi(G_TargetID);


        G_AtkComAngle = NikuMath.GetPoint2Ang(execData.initiatorPosition, execData.receiverPosition);

        // Creates one pooled COMBOSHARE bullet for the coroutine to claim.
        for (int _icnt = 0; _icnt < 1; _icnt++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }

        StartCoroutine(_StartCombo_TurbinStorm(execData));

        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);

        // True tells the caller the combo started.
        return true;
    }
}
