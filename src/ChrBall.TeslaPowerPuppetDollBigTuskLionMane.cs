/*
 * Runs several combo attacks for one battle character (TeslaPower, PuppetDoll, BigTusk and
 * LionMane) plus the knock-back and end steps of a line-shot combo, all as Unity coroutines
 * stepped once per fixed update. A public SetCombo_* entry resets counters, starts a coroutine and
 * switches the character's conf state; the coroutine reserves pooled COMBOSHARE bullets or spawns
 * a prefab, moves them and runs hit checks through SeqBattle, then calls a matching _EndCombo_*
 * that restores the character to wait and ready. Several routines share G_MoveWait, first as a
 * delay in seconds and then as a retry counter seeded from PolaNailAttackRadius, so its meaning
 * changes partway through each coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Pushes the character a short way opposite its attack angle and eases it back, writing each
    /// eased point to both the battle status and the transform so the two positions stay in step.
    /// </summary>
    private IEnumerator _LineShotKnockBackMove()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        Vector2 _st_pos = new Vector2(GetPos().x, GetPos().y);
        var MySts = SeqBattle.GetChrStatus(G_ObjIndex);
        // The knock-back point lies BT_BULLET_WIDTH from the start, at G_AtkComAngle + 180, which
        // reverses the attack direction.
        var _knockBackPos = _st_pos + NikuMath.GetAng2Vect(BT_BULLET_WIDTH, G_AtkComAngle + 180.0);
        // The push out takes only 0.05 s; the return below lasts KNOCKBACK_FRAME, so the recoil is
        // fast and the recovery slower.
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var _backpos = new Vector3(NORVIRIX.Fade.Lerp(_st_pos.x, _knockBackPos.x, _t, NORVIRIX.Easing.QuadInOut), NORVIRIX.Fade.Lerp(_st_pos.y, _knockBackPos.y, _t, NORVIRIX.Easing.QuadInOut));
            MySts.setNowPos(_backpos);
            G_Transform.localPosition = _backpos;
        }, 0.05f));
        ChgChrIdleOFF();
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            var _backpos = new Vector3(NORVIRIX.Fade.Lerp(_knockBackPos.x, _st_pos.x, _t, NORVIRIX.Easing.QuadInOut), NORVIRIX.Fade.Lerp(_knockBackPos.y, _st_pos.y, _t, NORVIRIX.Easing.QuadInOut));
            MySts.setNowPos(_backpos);
            G_Transform.localPosition = _backpos;
        }, KNOCKBACK_FRAME));
        ChgChrIdleOFF();
    }

    /// <summary>
    /// Polls once per fixed update until the line-shot bullet finishes its animation or lands a
    /// combo hit, stopping the bullet in either case; the pass count is capped by
    /// PolaNailAttackRadius.
    /// </summary>
    private IEnumerator _WaitLineShotEnd(int _BulletID)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        float _G_MoveWait = PolaNailAttackRadius;
        float _LineShotHitArea = 12f;
        // The post-decrement tests the value before lowering it, so a starting count of 3 allows
        // three passes before the timeout branch below can run.
        while (_G_MoveWait-- > 0f)
        {
            if (BulletManager.ChkAnmEnd(_BulletID))
            {
                BulletManager.StopBullet(_BulletID);
                break;
            }
            // The hit test uses radius 12 and the character's combo attack rate, which depends on
            // whether break mode is on.
            if (SeqBattle.CheckComboBulletHit(G_ObjIndex, _BulletID, _LineShotHitArea, RingCashManager.GetCharaComboAtackRate(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn)))
            {
                BulletManager.StopBullet(_BulletID);
                break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // Reached only after the budget is used up, or after a break that took the count to zero;
        // the combo is then ended here so the character does not stay stuck in it.
        if (_G_MoveWait <= 0f)
        {
            Debug.LogError((object)"弾の移動がおわらないんじゃぁ～～");
            _EndCombo_LineShot();
        }
    }

    /// <summary>
    /// Clears the combo, puts the character back in the wait pose facing -90 with zero speed,
    /// clears the given status flag, turns idle back on and returns to CONF_READY.
    /// </summary>
    private void _EndCombo_LineShot()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
        ChgChrIdleON();
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Resets the combo counters before the coroutine starts. The coroutine's first step is a
    /// yield, so the conf switch to CONF_GENERALCOMBOWAIT below happens before any of its work.
    /// </summary>
    public void SetCombo_TeslaPower()
    {
        G_MoveWait = 0f;
        G_AtkComCnt = 0;
        G_AtkComFrame = 0f;
        G_AtkComIndex = 1;
        StartCoroutine(_StartCombo_TeslaPower());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Spawns the combo prefab under this character, shows an onomatopoeia effect, waits 0.5 s,
    /// deals combo damage to all, waits another 0.5 s, destroys the object and ends the combo.
    /// </summary>
    private IEnumerator _StartCombo_TeslaPower()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        ChgChrIdleOFF();
        var _ComboObj = _getComboPrefab();
        // With no prefab there is nothing to show, so the combo ends at once rather than waiting
        // for a timeout.
        if (_ComboObj == null)
        {
            _EndCombo_TeslaPower();
            yield break;
        }
        float _G_MoveWait = PolaNailAttackRadius;
        GameObject _tmpObj = null;
        while (true)
        {
            // Instantiates only while no object exists yet. A failed attempt yields here and again
            // at the loop end, so each retry costs two fixed updates.
            if (_tmpObj == null && (_tmpObj = UnityEngine.Object.Instantiate(_ComboObj, Vector3.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject) == null)
            {
                yield return YieldInstructionCache.WaitForFixedUpdate;
            }
            if (_tmpObj != null)
            {
                // Parents the object to this character with unit scale and zero local offset so it
                // draws on the character, and copies the character's layer so the same camera
                // renders it.
                _tmpObj.transform.parent = G_Transform;
                _tmpObj.transform.localScale = new Vector3(1f, 1f, 1f);
                _tmpObj.transform.localPosition = Vector3.zero;
                _tmpObj.transform.gameObject.SetActive(true);
                NGUITools.SetLayer(_tmpObj, G_Transform.gameObject.layer);
                break;
            }
            // Gives up after PolaNailAttackRadius failed attempts, logs an error and ends the
            // combo.
            if (--_G_MoveWait <= 0f)
            {
                Debug.LogError((object)"prefabみつからないんじゃぁ～～");
                _EndCombo_TeslaPower();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
        // The effect is placed at the character's position plus a random offset on each axis.
        float _randF_1 = (float)NikuMath.GetRandFloat(ICON_EFFECT_N_SIZE_POS, -40f);
        float _onoX = _myPos.x + _randF_1;
        float _randF_2 = (float)NikuMath.GetRandFloat(ICON_EFFECT_N_SIZE_POS, -40f);
        float _onoY = _myPos.y + _randF_2;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_12, _onoX, _onoY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        yield return this.WaitForFixedSeconds(0.5f);
        SeqBattle.Instance.SetComboDamageAll(G_ObjIndex);
        yield return this.WaitForFixedSeconds(0.5f);
        // The object may already be gone if it was destroyed elsewhere, so the null check avoids
        // destroying it twice.
        if (_tmpObj != null)
        {
            UnityEngine.Object.Destroy(_tmpObj);
        }
        _EndCombo_TeslaPower();
    }

    /// <summary>
    /// Same cleanup as the line-shot end, plus G_AtkComFrame is reset.
    /// </summary>
    private void _EndCombo_TeslaPower()
    {
        G_AtkComFrame = 0f;
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
        ChgChrIdleON();
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Prepares the PuppetDoll lariat: waits out G_MoveWait in seconds, fixes the combo level,
    /// reserves one COMBOSHARE bullet for the puppet, starts the rariat and puppet effects, then
    /// hands off to CONF_LARIATATACK_PUPPETDOLL.
    /// </summary>
    private IEnumerator _ChrBallSub_LARIATREADY_PuppetDoll()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while (G_MoveWait > 0f)
        {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        // Limits the level to 1 through 4; for example a value of 6 becomes 4 and 0 becomes 1.
        if (G_AtcComLevel < 1)
        {
            G_AtcComLevel = 1;
        }
        else if (G_AtcComLevel > 4)
        {
            G_AtcComLevel = 4;
        }
        SeqBattle.SetComboAtack(G_ObjIndex);
        PuppetObjBulletID = -1;
        // G_MoveWait is reused here as a count of search attempts, not as seconds.
        G_MoveWait = PolaNailAttackRadius;
        int _id;
        while (true)
        {
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                PuppetObjBulletID = _id;
                break;
            }
            // On timeout the character is given a return move from its current spot to G_StartPOS
            // (speed 4, frame 1) and sent to CONF_COMBORET, so it goes home without attacking.
            if (--G_MoveWait <= 0f)
            {
                Debug.LogError((object)"prefabみつからないんじゃぁ～～");
                SeqBattle.ClrComboAtack(G_ObjIndex);
                G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
                G_MoveED = G_StartPOS;
                G_MoveSPD = 4f;
                G_MoveFRM = 1f;
                SetConf(CONF_STS.CONF_COMBORET, false);
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        var _BulletObj = _getComboPrefab();
        // A missing prefab takes the same return-home path as the timeout above.
        if (_BulletObj == null)
        {
            SeqBattle.ClrComboAtack(G_ObjIndex);
            G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
            G_MoveED = G_StartPOS;
            G_MoveSPD = 4f;
            G_MoveFRM = 1f;
            SetConf(CONF_STS.CONF_COMBORET, false);
        }
        else
        {
            BulletManager.SetComboGameObject(PuppetObjBulletID, _BulletObj);
            // Converts the 1 to 4 level to a 0 to 3 index.
            var levelIX = G_AtcComLevel - 1;
            if (levelIX < 0)
            {
                levelIX = 0;
            }
            else if (levelIX > 3)
            {
                levelIX = 3;
            }
            HeroAttribute _attribute = StageDataManager.Instance.GetCharaAttribute(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
            // Each attribute has four consecutive effect ids starting at 7; for example attribute
            // 2 at level 3 gives 7 + 1*4 + 2 = 13.
            StartComboRariat((PART_EFC)(7 + ((int)_attribute - 1) * 4 + levelIX), 90.0);
            BulletManager.Instance.SetBulletActive(PuppetObjBulletID);
            StartComboPappetDoll((PART_EFC)(7 + ((int)_attribute - 1) * 4 + levelIX), 180.0, BulletManager.GetBulletObj(PuppetObjBulletID).transform);
            // The bullet is halted and placed on the character, pointing 180, until the attack
            // coroutine makes it active again.
            BulletManager.StopBullet(PuppetObjBulletID);
            SetOffsetRotZ(90f);
            BulletManager.SetBulletRot(PuppetObjBulletID, 180f);
            BulletManager.SetBulletPos(PuppetObjBulletID, new Vector2(GetPos().x, GetPos().y));
            // Index 0 makes the character movement start with the rightward leg.
            G_AtkComIndex = 0;
            Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
            float _randF_1 = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
            float _onoX = _myPos.x + _randF_1;
            float _randF_2 = (float)NikuMath.GetRandFloat(-40f, ICON_EFFECT_N_SIZE_POS);
            float _onoY = _myPos.y + _randF_2;
            HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_09, _onoX, _onoY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
            SetConf(CONF_STS.CONF_LARIATATACK_PUPPETDOLL, false);
        }
    }

    /// <summary>
    /// Runs the character's horizontal run and the puppet's vertical run side by side and waits for
    /// both to end before sending the character to CONF_COMBORET.
    /// </summary>
    private IEnumerator _ChrBallSub_LARIATATACK_PuppetDoll()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var cr = StartCoroutine(_PuppetDoll_CharMove());
        var cr2 = StartCoroutine(_PuppetDoll_PuppetMove());
        yield return cr;
        yield return cr2;
        SetConf(CONF_STS.CONF_COMBORET, false);
    }

    /// <summary>
    /// Moves the character in three legs: state 0 goes right to the rope, state 1 goes left to the
    /// other rope, and state 2 goes right back to G_StartPOS.x; state -1 ends the loop.
    /// </summary>
    private IEnumerator _PuppetDoll_CharMove()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        var dx = 0f;
        var dy = 0f;
        var _G_AtkComIndex = G_AtkComIndex;
        while (_G_AtkComIndex >= 0)
        {
            switch (_G_AtkComIndex)
            {
                case 1:
                    // The step is G_MoveSPD times Time.deltaTime, and one tenth of that while the
                    // boss KO animation plays; for example 600 * 0.02 = 12 units per step, or 1.2
                    // during the KO animation.
                    dx = (SeqBattle.Instance.G_BossKoAnimeFlag ? (G_Transform.localPosition.x - Time.deltaTime * (G_MoveSPD / 10f)) : (G_Transform.localPosition.x - Time.deltaTime * G_MoveSPD));
                    dy = G_Transform.localPosition.y;
                    // Crossing -300 snaps the character to -325, turns it to 90 and registers a
                    // rope hit there.
                    if (dx < -300f)
                    {
                        SetOffsetRotZ(90f);
                        SeqBattle.Instance.SetHitRope(-325f, dy, false, true, true);
                        dx = -325f;
                        _G_AtkComIndex++;
                    }
                    break;
                case 2:
                    dx = (SeqBattle.Instance.G_BossKoAnimeFlag ? (G_Transform.localPosition.x + Time.deltaTime * (G_MoveSPD / 10f)) : (G_Transform.localPosition.x + Time.deltaTime * G_MoveSPD));
                    dy = G_Transform.localPosition.y;
                    // On reaching the start x the rariat effect stops, the combo attack is cleared
                    // and a return move is set up before the loop exits.
                    if (dx > G_StartPOS.x)
                    {
                        dx = G_StartPOS.x;
                        StopComboRariat();
                        SeqBattle.ClrComboAtack(G_ObjIndex);
                        G_MoveST = new Vector2(G_Transform.localPosition.x, G_Transform.localPosition.y);
                        G_MoveED = G_StartPOS;
                        G_MoveSPD = 4f;
                        G_MoveFRM = 1f;
                        _G_AtkComIndex = -1;
                    }
                    break;
                case 0:
                    dx = (SeqBattle.Instance.G_BossKoAnimeFlag ? (G_Transform.localPosition.x + Time.deltaTime * (G_MoveSPD / 10f)) : (G_Transform.localPosition.x + Time.deltaTime * G_MoveSPD));
                    dy = G_Transform.localPosition.y;
                    // Crossing 300 snaps the character to 325, turns it to -90 and registers a
                    // rope hit there.
                    if (dx > 300f)
                    {
                        SetOffsetRotZ(-90f);
                        SeqBattle.Instance.SetHitRope(325f, dy, false, true, true);
                        dx = 325f;
                        _G_AtkComIndex++;
                    }
                    break;
            }
            Vector3 _tmppos = new Vector3(dx, dy, G_Transform.localPosition.z);
            // The position is written every pass, including the pass that ends the loop, so the
            // final clamped value is kept.
            SeqBattle.SetCharaPosi(G_ObjIndex, _tmppos);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Moves the puppet bullet vertically in three legs: state 0 goes up, state 1 goes down, state
    /// 2 goes up again to G_StartPOS.y. It runs a hit check after each move.
    /// </summary>
    private IEnumerator _PuppetDoll_PuppetMove()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        BulletManager.Instance.SetBulletActive(PuppetObjBulletID);
        var dx = 0f;
        var dy = 0f;
        // The puppet speed starts each run at COMBO_LARIAT_SPD and is also cut to one tenth during
        // the boss KO animation.
        PD_Move_DefaltSpd = COMBO_LARIAT_SPD;
        var _PuppetAtkIndex = PuppetAtkIndex;
        while (_PuppetAtkIndex >= 0)
        {
            // Each step starts from the bullet's stored position, so the pool's position is the
            // only record of where the puppet is.
            Vector3 _bulletpos = (Vector3)BulletManager.GetBulletPos(PuppetObjBulletID);
            switch (_PuppetAtkIndex)
            {
                case 1:
                    dx = _bulletpos.x;
                    dy = (SeqBattle.Instance.G_BossKoAnimeFlag ? (_bulletpos.y - Time.deltaTime * (PD_Move_DefaltSpd / 10f)) : (_bulletpos.y - Time.deltaTime * PD_Move_DefaltSpd));
                    // Crossing -260 snaps the puppet to -220, turns it to 180 and registers a rope
                    // hit.
                    if (dy < -260f)
                    {
                        BulletManager.SetBulletRot(PuppetObjBulletID, 180f);
                        SeqBattle.Instance.SetHitRope(dx, -220f, false, true, true);
                        dy = -220f;
                        _PuppetAtkIndex++;
                    }
                    break;
                case 2:
                    dx = _bulletpos.x;
                    dy = (SeqBattle.Instance.G_BossKoAnimeFlag ? (_bulletpos.y + Time.deltaTime * (PD_Move_DefaltSpd / 10f)) : (_bulletpos.y + Time.deltaTime * PD_Move_DefaltSpd));
                    // On reaching the start height the puppet effect stops and the bullet is
                    // halted, which ends the loop.
                    if (dy > G_StartPOS.y)
                    {
                        dy = G_StartPOS.y;
                        StopComboPuppet();
                        BulletManager.StopBullet(PuppetObjBulletID);
                        _PuppetAtkIndex = -1;
                    }
                    break;
                case 0:
                    dx = _bulletpos.x;
                    dy = (SeqBattle.Instance.G_BossKoAnimeFlag ? (_bulletpos.y + Time.deltaTime * (PD_Move_DefaltSpd / 10f)) : (_bulletpos.y + Time.deltaTime * PD_Move_DefaltSpd));
                    // Crossing 440 snaps the puppet to 410, turns it to 0 and registers a rope
                    // hit.
                    if (dy > 440f)
                    {
                        BulletManager.SetBulletRot(PuppetObjBulletID, 0f);
                        SeqBattle.Instance.SetHitRope(dx, 410f, false, true, true);
                        dy = 410f;
                        _PuppetAtkIndex++;
                    }
                    break;
            }
            Vector2 _tmppos = (Vector2)new Vector3(dx, dy);
            BulletManager.SetBulletPos(PuppetObjBulletID, _tmppos);
            _PuppetDollHitCheck(PuppetObjBulletID);
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
    }

    /// <summary>
    /// Checks hits around the bullet using the PuppetDoll hit size for this level; the index
    /// G_AtcComLevel - 1 is 0 to 3 once the level has been limited.
    /// </summary>
    private void _PuppetDollHitCheck(int _bulletID)
    {
        float _puppetHitSize = SeqBattle.Instance.GetComboHitSize(ComboData.Type.PuppetDoll, G_AtcComLevel - 1);
        SeqBattle.Instance.ComboNowBulletPosHitCheck(G_ObjIndex, _bulletID, _puppetHitSize);
    }

    /// <summary>
    /// Sets the level to 1 through 4 and zeroes G_MoveWait so the coroutine starts its attack
    /// without a delay.
    /// </summary>
    public void SetCombo_BigTusk()
    {
        ChgChrIdleOFF();
        G_AtcComLevel = RingCashManager.GetCharaComboValueB(G_ObjIndex, SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn);
        if (G_AtcComLevel < 1)
        {
            G_AtcComLevel = 1;
        }
        else if (G_AtcComLevel > 4)
        {
            G_AtcComLevel = 4;
        }
        G_MoveWait = 0f;
        StartCoroutine(_StartCombo_BigTusk());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// Picks up to two targets, reserves two tusk bullets and two hit bullets from the pool, places
    /// one pair on each side of the character aimed at a target, plays both extend-and-retract
    /// animations together and ends the combo.
    /// </summary>
    private IEnumerator _StartCombo_BigTusk()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while (G_MoveWait > 0f)
        {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        // The reach grows with the level: 150, 300, 450 or 600.
        BT_HitLength = 150 * G_AtcComLevel;
        var _mypos = new Vector2(SeqBattle.GetCharaPosi(G_ObjIndex).x, SeqBattle.GetCharaPosi(G_ObjIndex).y);
        BTTargetIDList = SeqBattle.GetBigTuskTarget(BT_HitLength, 2, _mypos);
        // Four COMBOSHARE bullets are created so the two searches below, two each, can find free
        // ones.
        for (int i = 0; i < 4; i++)
        {
            BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        }
        int _bullet_count = 0;
        G_MoveWait = PolaNailAttackRadius;
        int _id;
        // The search adds at most one id per fixed update and stops after two are found;
        // G_MoveWait drops by 1 on each pass as the retry limit.
        while (true)
        {
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                BTTuskBulletIDList.Add(_id);
                _bullet_count++;
            }
            if (_bullet_count >= 2)
            {
                break;
            }
            if ((G_MoveWait -= 1f) <= 0f)
            {
                Debug.LogError((object)"prefabみつからないんじゃぁ～～");
                _EndCombo_BigTusk();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        for (int i = 0; i < 2; i++)
        {
            BulletManager.StopBullet(BTTuskBulletIDList[i]);
        }
        _bullet_count = 0;
        G_MoveWait = PolaNailAttackRadius;
        while (true)
        {
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                BTBulletIDList.Add(_id);
                _bullet_count++;
            }
            if (_bullet_count >= 2)
            {
                break;
            }
            if ((G_MoveWait -= 1f) <= 0f)
            {
                Debug.LogError((object)"prefabみつからないんじゃぁ～～");
                _EndCombo_BigTusk();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        for (int i = 0; i < 2; i++)
        {
            BulletManager.StopBullet(BTBulletIDList[i]);
        }
        // Tusks grow on the y axis from 0 to the per-level scale; a level missing from
        // _BT_BulletScale leaves the end scale at zero.
        var _ComboObj = _getComboPrefab();
        var _stscale = new Vector3(1f, 0f, 1f);
        var _edscale = Vector3.zero;
        if (_BT_BulletScale.ContainsKey(G_AtcComLevel))
        {
            _edscale = _BT_BulletScale[G_AtcComLevel];
        }
        // Sideways offset is sizeH / 1.5 and flips sign after each tusk; for example sizeH 90 puts
        // the first tusk at +60 and the second at -60.
        var _bullet_move_x = SeqBattle.GetChrStatus(G_ObjIndex).sizeH / 1.5f;
        Vector2[] _bullet_pos = new Vector2[2];
        Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
        float _onoX = _myPos.x - 50f;
        float _onoY = _myPos.y;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_08, _onoX, _onoY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        Coroutine[] cr = new Coroutine[2];
        for (int i = 0; i < 2; i++)
        {
            BulletManager.SetComboGameObject(BTTuskBulletIDList[i], _ComboObj);
            float _zang = 0f;
            _bullet_pos[i] = new Vector2(_mypos.x + _bullet_move_x, _mypos.y);
            _bullet_move_x *= -1f;
            // A target id of -1 means no target, so that tusk aims at the fixed point (0, 85).
            if (BTTargetIDList[i] != -1)
            {
                // Subtracting 90 turns the angle into the bullet's rotation; the end point below
                // adds the 90 back so the hit bullet travels toward the target for BT_HitLength.
                _zang = (float)(NikuMath.GetPoint2Ang(_bullet_pos[i], SeqBattle.GetChrStatus(BTTargetIDList[i]).nowpos2) - 90.0);
            }
            else
            {
                _zang = (float)(NikuMath.GetPoint2Ang(_bullet_pos[i], new Vector2(0f, 85f)) - 90.0);
            }
            BulletManager.SetBulletPos(BTTuskBulletIDList[i], _bullet_pos[i]);
            BulletManager.SetBulletRot(BTTuskBulletIDList[i], _zang);
            Vector2 _ed_pos = _bullet_pos[i] + NikuMath.GetAng2Vect(BT_HitLength, _zang + 90.0);
            cr[i] = StartCoroutine(_BigTuskElastic(BTTuskBulletIDList[i], BTBulletIDList[i], (Vector2)_stscale, (Vector2)_edscale, _bullet_pos[i], _ed_pos));
        }
        // Waits for both animations in turn; the combo ends only after the slower one finishes.
        for (int i = 0; i < 2; i++)
        {
            yield return cr[i];
        }
        _EndCombo_BigTusk();
    }

    private void _EndCombo_BigTusk()
    {
        SeqBattle.ClrComboAtack(G_ObjIndex);
        SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(G_ObjIndex, -90.0);
        SeqBattle.SetCharaSpeed(G_ObjIndex, 0.0);
        SeqBattle.ClrComboUse(G_ObjIndex);
        // The three id lists are cleared so the next use adds new ids at indices 0 and 1, which
        // the placement loop reads by position.
        BTTargetIDList.Clear();
        BTBulletIDList.Clear();
        BTTuskBulletIDList.Clear();
        ChgChrIdleON();
        SeqBattle.ClrCharaStatus(G_ObjIndex, 8388608uL);
        SetConf(CONF_STS.CONF_READY, false);
    }

    /// <summary>
    /// Animates one tusk: over 0.1 s it scales the tusk up and slides its hit bullet from start to
    /// end, then halts the hit bullet, holds 0.5 s, shrinks the tusk back over 0.05 s and halts it.
    /// </summary>
    private IEnumerator _BigTuskElastic(int _tuskbulletID, int _bulletID, Vector2 _stscale, Vector2 _edscale, Vector2 _st_pos, Vector2 _ed_pos)
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        BulletManager.Instance.SetBulletActive(_tuskbulletID);
        BulletManager.Instance.SetBulletActive(_bulletID);
        bool _first_hit = false;
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            BulletManager.SetBulletScale(_tuskbulletID, NORVIRIX.Fade.Lerp(_stscale, _edscale, _t, NORVIRIX.Easing.QuadOut));
            BulletManager.SetBulletPos(_bulletID, NORVIRIX.Fade.Lerp(_st_pos, _ed_pos, _t, NORVIRIX.Easing.QuadOut));
            // The previous hit result is passed back into ComboPiercingHit on every step, so that
            // call can tell whether this sweep has already landed a hit.
            _first_hit = SeqBattle.Instance.ComboPiercingHit(G_ObjIndex, _bulletID, BT_BULLET_WIDTH, _st_pos, _first_hit);
        }, 0.1f));
        BulletManager.StopBullet(_bulletID);
        yield return this.WaitForFixedSeconds(0.5f);
        yield return StartCoroutine(NORVIRIX.Fade.FloatFade(delegate (float _t)
        {
            BulletManager.SetBulletScale(_tuskbulletID, NORVIRIX.Fade.Lerp(_edscale, _stscale, _t, NORVIRIX.Easing.QuadOut));
        }, 0.05f));
        BulletManager.StopBullet(_tuskbulletID);
    }

    /// <summary>
    /// Creates one pooled bullet for the mane and sets G_MoveWait to AURA_BASE_TIME, which the
    /// coroutine counts down in seconds before the attack starts.
    /// </summary>
    public void SetCombo_LionMane()
    {
        ChgChrIdleOFF();
        BulletManager.CreateBullet(BulletManager.BULLETTYPE.COMBOSHARE);
        G_MoveWait = AURA_BASE_TIME;
        StartCoroutine(_StartCombo_LionMane());
        SetConf(CONF_STS.CONF_GENERALCOMBOWAIT, false);
    }

    /// <summary>
    /// After the delay, reserves a bullet, sizes it for this character, attaches the combo prefab,
    /// places it on the character, plays its hit animation and ends the combo.
    /// </summary>
    private IEnumerator _StartCombo_LionMane()
    {
        yield return YieldInstructionCache.WaitForFixedUpdate;
        while (G_MoveWait > 0f)
        {
            G_MoveWait -= Time.deltaTime;
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        G_MoveWait = PolaNailAttackRadius;
        var _ob_flag = SeqBattle.GetChrStatus(G_ObjIndex).isBreakOn;
        // Gets the combo level limited to 1 through 4 by Mathf.Clamp.
        G_AtcComLevel = Mathf.Clamp(RingCashManager.GetCharaComboValueB(G_ObjIndex, _ob_flag), 1, 4);
        Vector3 _tmpVec3 = Vector3.one;
        _tmpVec3 = SCALE_SP_SKILL_LION_MANE;
        // The scale factor is the character size divided by 0.56; for example a size of 0.84 gives
        // 1.5, and both x and y take the x component of SCALE_SP_SKILL_LION_MANE times that
        // factor.
        float tmpsca = RingCashManager.GetCharaSize(G_ObjIndex) / 0.56f;
        _tmpVec3 = new Vector3(_tmpVec3.x * tmpsca, _tmpVec3.x * tmpsca, _tmpVec3.z);
        SwingObjBulletIDLionMane = -1;
        int _id;
        while (true)
        {
            if ((_id = BulletManager.SerchFreeBullet(BulletManager.BULLETTYPE.COMBOSHARE, G_ObjIndex)) != -1)
            {
                SwingObjBulletIDLionMane = _id;
                BulletManager.SetBulletScale(SwingObjBulletIDLionMane, (Vector2)_tmpVec3);
                break;
            }
            // G_MoveWait is now a count of search attempts; when it runs out an error is logged
            // and the combo ends.
            if (--G_MoveWait <= 0f)
            {
                Debug.LogError((object)"対応プレハブがみつからない");
                _EndCombo_LionMane();
                yield break;
            }
            yield return YieldInstructionCache.WaitForFixedUpdate;
        }
        var _BulletObj = _getComboPrefab();
        if (_BulletObj == null)
        {
            _EndCombo_LionMane();
            yield break;
        }
        BulletManager.SetComboGameObject(SwingObjBulletIDLionMane, _BulletObj);
        Vector3 _myPos = SeqBattle.GetCharaPosi(G_ObjIndex);
        float _randF_1 = (float)NikuMath.GetRandFloat(-80f, DH_SPD_BULLET2NDDOWN);
        float _onoX = _myPos.x + _randF_1;
        float _randF_2 = (float)NikuMath.GetRandFloat(-80f, DH_SPD_BULLET2NDDOWN);
        float _onoY = _myPos.y + _randF_2;
        HitEffectManager.Instance.SetHitEffectPos(HitEffectManager.HIT_TYPE_STS.ONOMATOPE_07, _onoX, _onoY, 0.55f, 0f, 0f, 1f, 1f, HitEffect.HIT_REGIST_MODE.COMMON);
        Vector2 _myPos2 = new Vector2(_myPos.x, _myPos.y);
        // The mane is placed at the character's position before its hit animation runs, and the
        // combo ends only after that animation finishes.
        BulletManager.SetBulletPos(SwingObjBulletIDLionMane, _myPos2);
        yield return StartCoroutine(_LionManeObjHitAnimation(SwingObjBulletIDLionMane));
        _EndCombo_LionMane();
    }
}
