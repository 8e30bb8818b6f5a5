/*
 * Resolves contact between character balls on the ring: elemental rope damage when a ball bounces
 * off a wall, pushing overlapping balls apart, bouncing off a rectangle or the ring walls,
 * locating weak points, checking for a wiped-out team, and computing attack, combo and skill
 * damage. The five rope handlers share one flow: heal and boost checks first, then either a plain
 * rope-damage call or a gated damage call followed by a particle effect. ChkBallStack keeps making
 * passes over G_Ring.ChrList until no overlap, object contact or wall contact is left, and then
 * re-sorts the balls with _SortChrBall. Every damage getter that detects a weak hit multiplies by
 * GetWeakHitDamageRate, so changing that rate affects combo, bullet, normal attack and skill weak
 * hits together.
 */
using Niku.Models.Data;
using System;
using System.Diagnostics;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    /// <summary>
    /// Applies electric rope damage to ball _id after a wall bounce. _efcf chooses the route: false
    /// calls SetExDmageKumoRope directly; true applies SetExDmage only when ChkDmageRopeInter
    /// passes, and adds the red thunder effect when the stage's rope gimmick value for _hitst is
    /// positive.
    /// </summary>
    private void _ChkWallBoundDmageElectoric(int _id, NIKU_ENUMS.EXDMAGE _type, int _hitst, bool _efcf)
    {
        ChrBall charaObj = this.G_ChrBall[_id];


        bool isHeal = false;
        bool isBoost = false;

        // Both checks run before the test, so the boost check is called even when the heal check
        // already returned true.
        isHeal = this._ChkWallBoundHeal(_id, _hitst);
        isBoost = this._ChkWallBoundBoost(_id, _hitst);

        // A heal or boost bounce replaces the damage entirely, so nothing below runs for it.
        if (isHeal || isBoost)
        {
            return;
        }

        if (_efcf == false)
        {

            charaObj.SetExDmageKumoRope(_type, _hitst);

        }
        else
        {

            if (charaObj.ChkDmageRopeInter())
            {
                // SetDmageRopeInter is called after the check passes and before the damage, the
                // same order every rope handler here uses.
                charaObj.SetDmageRopeInter();

                // The middle argument is always 0 in the gated route of each rope handler in this
                // file.
                charaObj.SetExDmage(_type, 0, _hitst);
                if (StageDataManager.Instance.GetRopeGimicValue(_hitst) > 0)
                    charaObj.SetRedThunderRopeEffect();
            }
        }
    }

    /// <summary>
    /// Same flow as the electric handler, but on a gated hit it plays two fire bursts. One sits at
    /// the character position and is attached to the ball widget and game object. The other sits at
    /// the rope contact point (_rope_x, _rope_y) and has no parent.
    /// </summary>
    private void _ChkWallBoundDmageFire(int _id, NIKU_ENUMS.EXDMAGE _type, int _hitst, bool _efcf, float _chr_x, float _chr_y, float _rope_x, float _rope_y)
    {
        ChrBall charaObj = this.G_ChrBall[_id];
        bool isHeal = false;
        bool isBoost = false;

        isHeal = this._ChkWallBoundHeal(_id, _hitst);
        isBoost = this._ChkWallBoundBoost(_id, _hitst);

        if (isHeal || isBoost)
        {
            return;
        }

        if (_efcf == false)
        {

            charaObj.SetExDmageKumoRope(_type, _hitst);

        }
        else
        {

            if (charaObj.ChkDmageRopeInter())
            {
                charaObj.SetDmageRopeInter();

                charaObj.SetExDmage(_type, 0, _hitst);


                // Fire burst on the character, scale 0.8, parented to the ball so it follows it.
                ParticleEffect.Instance.SetEffect(
                _chr_x, _chr_y,
                charaObj.BallWidget,
                ParticleEffect.EFCNO.FIREBOMBCHARA, true, 0.8f, charaObj.gameObject);

                // Second burst at the rope point, scale 0.8, with no widget or parent object.
                ParticleEffect.Instance.SetEffect(
                    _rope_x, _rope_y,
                    null,
                    ParticleEffect.EFCNO.FIREBOMBROPE, true, 0.8f, null);

            }
        }
    }

    /// <summary>
    /// Barbed-wire variant: gated damage plus one BARDEWIREROPE effect at scale 0.5 at the rope
    /// contact point, played for any _type.
    /// </summary>
    private void _ChkWallBoundDmageBardewire(int _id, NIKU_ENUMS.EXDMAGE _type, int _hitst, bool _efcf,
        float _rope_x, float _rope_y)
    {
        ChrBall charaObj = this.G_ChrBall[_id];
        bool isHeal = false;
        bool isBoost = false;

        isHeal = this._ChkWallBoundHeal(_id, _hitst);
        isBoost = this._ChkWallBoundBoost(_id, _hitst);

        if (isHeal || isBoost)
        {
            return;
        }

        if (_efcf == false)
        {

            charaObj.SetExDmageKumoRope(_type, _hitst);

        }
        else
        {

            if (charaObj.ChkDmageRopeInter())
            {
                charaObj.SetDmageRopeInter();

                charaObj.SetExDmage(_type, 0, _hitst);


                ParticleEffect.Instance.SetEffect(
                    _rope_x, _rope_y,
                    null,
                    ParticleEffect.EFCNO.BARDEWIREROPE, true, 0.5f, null);
            }
        }
    }

    /// <summary>
    /// Ice variant: the gated damage always applies, but the rope effect only plays when _type is
    /// ICECLE.
    /// </summary>
    private void _ChkWallBoundDmageIce(int _id, NIKU_ENUMS.EXDMAGE _type, int _hitst, bool _efcf, float _rope_x, float _rope_y)
    {
        ChrBall charaObj = this.G_ChrBall[_id];
        bool isHeal = false;
        bool isBoost = false;

        isHeal = this._ChkWallBoundHeal(_id, _hitst);
        isBoost = this._ChkWallBoundBoost(_id, _hitst);

        if (isHeal || isBoost)
        {
            return;
        }

        if (_efcf == false)
        {

            charaObj.SetExDmageKumoRope(_type, _hitst);

        }
        else
        {

            if (charaObj.ChkDmageRopeInter())
            {
                charaObj.SetDmageRopeInter();

                charaObj.SetExDmage(_type, 0, _hitst);

                // Only ICECLE shows a particle; every other ice type gets the damage with no
                // effect.
                if (_type == NIKU_ENUMS.EXDMAGE.ICECLE)
                {

                    ParticleEffect.Instance.SetEffect(
                    _rope_x, _rope_y,
                    null,
                    ParticleEffect.EFCNO.BARDEWIREROPE, true, 0.5f, null);
                }
            }
        }
    }

    /// <summary>
    /// Poison variant: gated damage for any _type, with a POISONSMOKE effect at the rope point only
    /// when _type is POISON.
    /// </summary>
    private void _ChkWallBoundDmagePoison(int _id, NIKU_ENUMS.EXDMAGE _type, int _hitst, bool _efcf, float _rope_x, float _rope_y)
    {
        ChrBall charaObj = this.G_ChrBall[_id];
        bool isHeal = false;
        bool isBoost = false;

        isHeal = this._ChkWallBoundHeal(_id, _hitst);
        isBoost = this._ChkWallBoundBoost(_id, _hitst);

        if (isHeal || isBoost)
        {
            return;
        }


        if (_efcf == false)
        {

            charaObj.SetExDmageKumoRope(_type, _hitst);

        }
        else
        {

            if (charaObj.ChkDmageRopeInter())
            {
                charaObj.SetDmageRopeInter();

                charaObj.SetExDmage(_type, 0, _hitst);

                if (_type == NIKU_ENUMS.EXDMAGE.POISON)
                {
                    ParticleEffect.Instance.SetEffect(
                    _rope_x, _rope_y,
                    null,
                    ParticleEffect.EFCNO.POISONSMOKE, true, 0.5f, null);
                }
            }
        }
    }

    /// <summary>
    /// Separates overlapping character balls by repeated passes, at most 256. A pass that moves
    /// anything, or that finds an object or wall contact, sets fl so another pass runs. With
    /// _roundini true, a COM ball that would push a player ball swaps roles so the player ball
    /// moves instead.
    /// </summary>
    public void ChkBallStack(bool _roundini = false)
    {
        // fl starts true so the first pass always runs; each pass clears it and any push sets it
        // again.
        bool fl = true;
        // Records whether any position changed at all, so the ball draw order is re-sorted only
        // when needed.
        bool isStackRefresh = false;
        // cnt counts passes. x raises the interval for random escape jumps and is shared by all
        // movers, not kept per ball.
        int cnt, x;
        // cnsz[k] counts how many times ball k has been the mover since its last random jump.
        int[] cnsz = new int[CHARA_MAX];
        for (int ii = 0; ii < CHARA_MAX; ii++)
        {
            cnsz[ii] = 0;
        }

        cnt = 0;
        x = 0;
        while (cnt < 256 && fl == true)
        {
            fl = false;
            for (int i = 0; i < CHARA_MAX; i++)
            {
                ChrStatus charaStatus = this.G_Ring.ChrList[i];
                if (charaStatus.chkUseChara() == false) //使用不可だったら次へ
                {
                    continue;
                }
                if (charaStatus.chkLeaveChara() == true)    //状態「離脱」なら次へ
                {
                    continue;
                }
                if (charaStatus.chkSummonsChara() == true)  //第二形態（召喚体）は除外
                {
                    continue;
                }
                if (charaStatus.chkStatusFlag(NIKU_ENUMS.BTL_STATUS.LINKSP_INEFFECTIVE_NEXTTURNBEFORE) == true)//リンクスペシャル効果なし（次ターン発動時未満）に掛かっていたら次へ
                {
                    continue;
                }

                // Partners j are filtered only for use and leave state, so summons and balls with
                // the link-special flag can still push or be pushed by i.
                for (int j = 0; j < CHARA_MAX; j++)
                {
                    if (j == i)
                    {
                        continue;
                    }
                    ChrStatus charaStatus_oth = this.G_Ring.ChrList[j];
                    if (charaStatus_oth.chkUseChara() == false)      //使用不可だったら次へ
                    {
                        continue;
                    }
                    if (charaStatus_oth.chkLeaveChara() == true)    //状態「離脱」なら次へ
                    {
                        continue;
                    }

                    float r1;
                    float r2;
                    r1 = charaStatus.sizeH;
                    r2 = charaStatus_oth.sizeH;

                    // sizeH is used as the half size of each ball's hit rectangle. Pairs whose
                    // rectangles do not touch are skipped.
                    if (NikuMath.ChkHitRect(charaStatus.nowpos2, r1, charaStatus_oth.nowpos2, r2) == false)
                    {
                        continue;
                    }

                    float pos_x = 0f;
                    float pos_y = 0f;
                    int chrid_mrv = 0;
                    int chrid_sta = 0;
                    fl = true;
                    isStackRefresh = true;  //重なりが有るのでやり直す
                    double d1;
                    double d2;
                    // The point (0, 85) is the reference used for quadrants throughout this file.
                    // The ball closer to it becomes the mover (chrid_mrv) and the farther one
                    // stays (chrid_sta). Example: i at distance 50 and j at 120 means i moves away
                    // from j.
                    d1 = NikuMath.GetPoint2Dist(new Vector2(0f, 85f), charaStatus.nowpos2);
                    d2 = NikuMath.GetPoint2Dist(new Vector2(0f, 85f), charaStatus_oth.nowpos2);
                    if (d1 < d2)
                    {
                        chrid_sta = charaStatus_oth.getChrid();
                        chrid_mrv = charaStatus.getChrid();
                    }
                    else if (d1 > d2)
                    {
                        chrid_sta = charaStatus.getChrid();
                        chrid_mrv = charaStatus_oth.getChrid();
                    }
                    else
                    {
                        //ｙが同じならｘ考慮したいけど一緒くたは無い前提
                        if (charaStatus.getChrid() < charaStatus_oth.getChrid())
                        {
                            // On an exact distance tie the lower id stays and the higher id moves.
                            chrid_sta = charaStatus.getChrid();
                            chrid_mrv = charaStatus_oth.getChrid();
                        }
                        else
                        {
                            chrid_sta = charaStatus_oth.getChrid();
                            chrid_mrv = charaStatus.getChrid();
                        }
                    }

                    // The boss in the L slot is never the mover of a pair; roles are swapped so
                    // the other ball moves.
                    if (chrid_mrv == this.G_Ring.GetBossSlotL())    //L優先のためスワップ
                    {
                        int swp = chrid_mrv;
                        chrid_mrv = chrid_sta;
                        chrid_sta = swp;
                    }
                    else
                    {
                        //味方で全くかぶったら敵ほど優先したい

                        if (_roundini == true &&
                            ChkCharaCom(chrid_mrv) == true && ChkCharaPlayer(chrid_sta) == true)
                        {
                            int swp = chrid_mrv;
                            chrid_mrv = chrid_sta;
                            chrid_sta = swp;
                        }
                    }


                    // Every eighth push of the same mover (then every ninth, tenth, and so on as x
                    // grows) switches from a plain push-out to a random jump, so a ball trapped
                    // between two others can escape. Example: the first jump for any ball happens
                    // on its 8th push; after that, jumps need counts that are multiples of 9.
                    cnsz[chrid_mrv]++;
                    //連続したヒットカウンタを8回ごとに処理を変える
                    if ((cnsz[chrid_mrv] % (8 + x)) == 0)
                    {
                        pos_x = this.G_Ring.ChrList[chrid_mrv].nowpos.x;
                        pos_y = this.G_Ring.ChrList[chrid_mrv].nowpos.y;
                        x++;
                        cnsz[chrid_mrv] = 0;

                        // The jump direction depends on which quadrant around (0, 85) the mover is
                        // in. Each branch adds a random offset from GetRandFLogic(70f, 0f) to a
                        // base angle (190, 280, 100 or 10). The jump length is twice the two sizes
                        // combined.
                        if (pos_x > 0f && pos_y > 85f)
                        {   //第一象限
                            // d1 is reused here as an angle; its distance value is no longer
                            // needed at this point.
                            d1 = (float)NikuMath.GetRandFLogic(70f, 0f) + 190d;
                            Vector2 pos;
                            pos = NikuMath.GetAng2Vect((double)(r1 + r2) * 2d, d1);
                            this.G_Ring.ChrList[chrid_mrv].setNowPos(new Vector3(this.G_Ring.ChrList[chrid_mrv].nowpos.x + pos.x,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.y + pos.y,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.z), false);
                        }
                        else if (pos_x <= 0f && pos_y > 85f)
                        {   //第二象限
                            d1 = (float)NikuMath.GetRandFLogic(70f, 0f) + 280d;
                            Vector2 pos;
                            pos = NikuMath.GetAng2Vect((double)(r1 + r2) * 2d, d1);
                            this.G_Ring.ChrList[chrid_mrv].setNowPos(new Vector3(this.G_Ring.ChrList[chrid_mrv].nowpos.x + pos.x,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.y + pos.y,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.z), false);
                        }
                        else if (pos_x > 0f && pos_y <= 85f)
                        {   //第四象限
                            d1 = (float)NikuMath.GetRandFLogic(70f, 0f) + 100d;
                            Vector2 pos;
                            pos = NikuMath.GetAng2Vect((double)(r1 + r2) * 2d, d1);
                            this.G_Ring.ChrList[chrid_mrv].setNowPos(new Vector3(this.G_Ring.ChrList[chrid_mrv].nowpos.x + pos.x,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.y + pos.y,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.z), false);
                        }
                        else
                        {   //第三象限
                            d1 = (float)NikuMath.GetRandFLogic(70f, 0f) + 10d;
                            Vector2 pos;
                            pos = NikuMath.GetAng2Vect((double)(r1 + r2) * 2d, d1);
                            this.G_Ring.ChrList[chrid_mrv].setNowPos(new Vector3(this.G_Ring.ChrList[chrid_mrv].nowpos.x + pos.x,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.y + pos.y,
                                this.G_Ring.ChrList[chrid_mrv].nowpos.z), false);
                        }
                    }
                    else
                    {
                        // Normal push: moves the mover to the point GetFarPos gives for distance
                        // r1 + r2 from the stayer, keeping z. r1 and r2 belong to i and j, but
                        // their sum is the same whichever ball moves.
                        float posZ = this.G_Ring.ChrList[chrid_mrv].nowpos.z;
                        Vector2 pos = NikuMath.GetFarPos(this.G_Ring.ChrList[chrid_mrv].nowpos, this.G_Ring.ChrList[chrid_sta].nowpos, (float)(r1 + r2));
                        this.G_Ring.ChrList[chrid_mrv].setNowPos(new Vector3(pos.x,
                            pos.y,
                            posZ), false);
                    }
                } // end for(j)
                
                //連打中のチャラは除外 味方のみ
                if (charaStatus.chkComboUse() == false && ChkCharaPlayer(i) == true)
                {
                    int cellId = -1;
                    bool fl1 = this._ChkExObjBound(i, ref cellId, true, false);
                    bool fl2 = this._ChkExObjStop(i, ref cellId, true, false, false);
                    if (fl1 || fl2)
                    {
                        isStackRefresh = true;
                        fl = true;
                    }
                }

                //連打中のチャラは除外
                if (charaStatus.chkComboUse() == false && ChkWallBound(charaStatus.getChrid(), false, true, NIKU_ENUMS.NIKUDIR.NONE) != 0)
                {
                    isStackRefresh = true;
                    fl = true;
                }
            } // end for(i)
            cnt++;
        } // end while
        // Pass limit reached: one last wall-bound call for each eligible ball, so none is left
        // inside a wall after overlaps failed to settle.
        if (cnt >= 256)
        {
            //壁の横で重なった時の脱出コード
            for (int m = 0; m < CHARA_MAX; m++)
            {
                ChrStatus charaStatus = this.G_Ring.ChrList[m];
                if (charaStatus.chkUseChara() == false) //使用不可だったら次へ
                {
                    continue;
                }
                if (charaStatus.chkLeaveChara() == true)    //状態「離脱」なら次へ
                {
                    continue;
                }
                if (charaStatus.chkSummonsChara() == true)  //第二形態（召喚体）は除外
                {
                    continue;
                }
                if (charaStatus.chkStatusFlag(NIKU_ENUMS.BTL_STATUS.LINKSP_INEFFECTIVE_NEXTTURNBEFORE) == true)//リンクスペシャル効果なし（次ターン発動時未満）に掛かっていたら次へ
                {
                    continue;
                }

                ChkWallBound(charaStatus.getChrid(), false, true, NIKU_ENUMS.NIKUDIR.NONE);

            }
        }


        // The re-sort runs once, after all passes, not after each move.
        if (isStackRefresh)
        {
            this._SortChrBall();
        }

        // Reaching 256 passes logs an error; more than 10 passes logs a warning with the count.
        if (cnt >= 256)
        {
            UnityEngine.Debug.LogError("# # # # リトライオーバー # # # #");
        }
        else if (cnt > 10)
        {
            UnityEngine.Debug.LogWarning("# # # # リトライカウント # # # # : " + cnt);
        }
    }

    /// <summary>
    /// Puts _myid just past its current distance from boss _bossid (plus 2) at a random angle
    /// around the boss. The base angle comes from the boss's quadrant around (0, 85). Example: boss
    /// at (0, 0) and ball at (10, 0) give r = 12, and the third-quadrant branch gives base angle 10
    /// plus the random part.
    /// </summary>
    void _MoveBossPassPOS(int _myid, int _bossid)
    {
        double r;
        double a;
        float bossposX;
        float bossposY;

        bossposX = this.G_Ring.ChrList[_bossid].nowpos.x;
        bossposY = this.G_Ring.ChrList[_bossid].nowpos.y;

        // The 2 added to the distance places the ball a little farther out than it was.
        r = NikuMath.GetPoint2Dist(
               (Vector2)this.G_Ring.ChrList[_myid].nowpos,
               (Vector2)this.G_Ring.ChrList[_bossid].nowpos
               ) + 2d;
        a = (float)NikuMath.GetRandFLogic(70f, 0f);
        if (bossposX > 0f && bossposY > 85f)
        {                   //第一象限（ボスがここでだけ出ないと思うけど）
            a += 190d;
        }
        else if (bossposX <= 0f && bossposY > 85f)
        {                   //第二象限
            a += 280d;
        }
        else if (bossposX > 0f && bossposY <= 85f)
        {                   //第四象限
            a += 100d;
        }
        else
        {                                       //第三象限
            a += 10d;
        }

        Vector2 v2;
        v2 = NikuMath.GetAng2Vect(r, a);

        this.G_Ring.ChrList[_myid].setNowPos(
                                new Vector3(
                                bossposX + v2.x,
                                bossposY + v2.y,
                                this.G_Ring.ChrList[_myid].nowpos.z),
                                  false);
    }

    /// <summary>
    /// Turns the distance between _st and _ed into a speed factor through GetVal2Norm with limit
    /// 350 and bounds 1 and 0.25.
    /// </summary>
    double _GetPoint2NormSpd(Vector2 _st, Vector2 _ed)
    {
        double l = NikuMath.GetPoint2Dist(_st, _ed);
        double a = NikuMath.GetVal2Norm(l, 350d, 1d, 0.25);

        // Outside PvP, a COM phase (id at or above COMTOP) always gets factor 1, skipping the
        // distance-based correction.
        if (SeqBattle.isNotPvpMode && this.G_Ring.G_PhaseID >= (int)NIKU_ENUMS.NIKUCHR_ID.COMTOP)
        {
            a = 1d;//CPUは近い時の最低補正代読めなくなるのでキャンセル
        }

        return a;
    }

    /// <summary>
    /// Pushing _otid is allowed when it is not in counter stance, when _myid's skill is running, or
    /// when _myid has anti-gimmick against Counter traps. The ref flag from _isAntiGimmick is not
    /// read here.
    /// </summary>
    bool _ChkPushEnable(int _myid, int _otid)
    {
        bool fl = false;
        bool isSkillisAntiGmc = false;
        bool isAntiGimmick = this._isAntiGimmick(_myid, EnemyTrapData.Type.Counter, ref isSkillisAntiGmc);

        if (this.G_Ring.ChrList[_otid].isInCounter == false ||
            ChkSkillExec(_myid) == true || isAntiGimmick == true)
        {
            fl = true;
        }
        return fl;
    }

    /// <summary>
    /// Moves an effect position by _offset on each axis toward the ring reference point (x = 0, y =
    /// 85). Example: (100, 200) with offset 10 gives (90, 190), and (-50, 0) gives (-40, 10). A
    /// point exactly on x = 0 or y = 85 counts as the positive side.
    /// </summary>
    Vector2 _GetEfcDispPos(Vector3 _v3pos, float _offset)
    {
        float dispx = 0f;
        float dispy = 0f;
        if (_v3pos.x >= 0f)
        {
            dispx = _v3pos.x - _offset;
        }
        else
        {
            dispx = _v3pos.x + _offset;
        }
        if (_v3pos.y >= 85f)
        {
            dispy = _v3pos.y - _offset;
        }
        else
        {
            dispy = _v3pos.y + _offset;
        }
        return new Vector2(dispx, dispy);
    }

    /// <summary>
    /// Returns a hit wait from the ball's move speed minus 1. Zero or less gives 1. Above 39 gives
    /// 0. Values from 0 up to 39 give 1 minus the GetVal2Norm result for spd against 39.
    /// </summary>
    float _GetHitWait(int _id)
    {
        float rv = 0f;
        double spd = this.G_Ring.ChrList[_id].getMoveSpd() - 1d;
        double spdhosei = 39d;

        if (spd <= spdhosei)
        {
            if (spd <= 0d)
            {
                rv = 1f;
            }
            else
            {
                rv = 1f * (float)(1d - NikuMath.GetVal2Norm(spd, spdhosei, 1d, 0d));
            }
        }
        return rv;
    }

    /// <summary>
    /// True when a circle of radius _mysize + 24 around _mypos contains the defender's main weak
    /// point or any additional weak point. Example: _mysize 20 and a weak point 40 away gives 40
    /// &lt;= 44, so it is a hit.
    /// </summary>
    private bool _ChkHitWeak(int _chkid, Vector2 _mypos, float _mysize)
    {
        var isWeakHit = false;

        // Out-of-range ids, and defenders that are unusable, leaving, not alive or dead, never
        // report a weak hit.
        if (_chkid < 0 || _chkid >= CHARA_MAX)
        {
            return isWeakHit;
        }

        ChrStatus defchr = this.G_Ring.ChrList[_chkid];

        if (defchr.chkUseChara() == false || defchr.chkLeaveChara() == true || defchr.chkAliveChara() == false || defchr.chkDeadChara() == true)
        {
            return isWeakHit;
        }

        Vector2 weakpos = defchr.GetWeakHitPos();
        float dx = weakpos.x - _mypos.x;
        float dy = weakpos.y - _mypos.y;
        double dist = Math.Sqrt(dx * dx + dy * dy);

        if (dist <= _mysize + 24f)
        {
            isWeakHit = true;
        }

        var additionalWeakPoints = defchr.AdditionalWeakHitPos;

        // The lambda reuses dx, dy and dist from the enclosing method. It only ever sets isWeakHit
        // to true, so one earlier hit is never undone.
        additionalWeakPoints.ForEach((pos) =>
        {
            dx = pos.x - _mypos.x;
            dy = pos.y - _mypos.y;
            dist = Math.Sqrt(dx * dx + dy * dy);

            if (dist <= _mysize + 24f)
            {
                isWeakHit = true;
            }
        });

        return isWeakHit;
    }

    /// <summary>
    /// Returns the weak point nearest to _mypos, or (MaxValue, MaxValue) when there is no weak hit.
    /// Callers compare against that value rather than checking a flag. _skillFlag chooses the skill
    /// check instead of the normal one.
    /// </summary>
    private Vector2 _GetNearestWeakHitPos(int _chkid, Vector2 _mypos, float _mysize, bool _skillFlag = false)
    {
        bool isWeakHit = false;
        if (_skillFlag == true)
        {
            isWeakHit = this.CheckSkillHitWeak(_chkid, _mypos, _mysize);
        }
        else
        {
            isWeakHit = this._ChkHitWeak(_chkid, _mypos, _mysize);
        }

        if (isWeakHit == false)
        {
            return Vector2.one * float.MaxValue;
        }

        var defchr = this.G_Ring.ChrList[_chkid];
        var returnValue = defchr.GetWeakHitPos();
        var dist = NikuMath.GetPoint2Dist(_mypos, returnValue);

        // The nearest point is picked from all of AllWeakHitPos, even ones outside the hit radius.
        // A point must be strictly closer to win, so ties keep the earlier one.
        defchr.AllWeakHitPos.ForEach(
            _wPos =>
            {
                var newDist = NikuMath.GetPoint2Dist(_mypos, _wPos);

                if (newDist < dist)
                {
                    dist = newDist;
                    returnValue = _wPos;
                }
            }
        );


        return returnValue;
    }
    /// <summary>
    /// Same as _GetNearestWeakHitPos, but returns the display position that pairs with the nearest
    /// hit position, with the same sentinel on a miss.
    /// </summary>
    private Vector2 _GetNearestWeakDispPos(int _chkid, Vector2 _mypos, float _mysize, bool _skillFlag = false)
    {
        bool isWeakHit = false;
        if (_skillFlag == true)
        {
            isWeakHit = this.CheckSkillHitWeak(_chkid, _mypos, _mysize);
        }
        else
        {
            isWeakHit = this._ChkHitWeak(_chkid, _mypos, _mysize);
        }

        if (isWeakHit == false)
        {
            return Vector2.one * float.MaxValue;
        }

        var defchr = this.G_Ring.ChrList[_chkid];
        // The main display position is the default result when no additional point is closer.
        var dispPos = defchr.GetWeakDispPos();
        var returnValue = defchr.GetWeakHitPos();
        var dist = NikuMath.GetPoint2Dist(_mypos, returnValue);

        var weakHitPositions = defchr.AdditionalWeakHitPos;
        var weakDispPositions = defchr.AdditionalWeakDispPos;
        var addtionalWeakCount = defchr.AdditionalWeakNumber;
        //追加弱点 東条の鎌　安寿の矢を解決した
        for (var i = 0; i < addtionalWeakCount; i++)
        {
            var wPos = weakHitPositions[i];
            var newDist = NikuMath.GetPoint2Dist(_mypos, wPos);

            if (newDist < dist)
            {
                dist = newDist;
                dispPos = weakDispPositions[i];
            }
        }

        return dispPos;
    }

    // ボスもしくは雑魚の立ち直り優先な弱点位置取得
    private bool _GetHitWeakPos(ref Vector2 _weakpos)
    {
        // The L boss slot is taken without any status check. A mid-boss is used only while usable,
        // not leaving, alive and not dead. _weakpos is left unchanged when false is returned.
        bool fl = false;
        int chkid = -1;

        if (RingCashManager.ChkBossUse() == true)
        {
            chkid = this.G_Ring.GetBossSlotL();
        }
        if (chkid == -1 && GetMBossCount() > 0)
        {
            chkid = GetMBossSlot();
            if (chkid != -1)
            {
                if (this.G_Ring.ChrList[chkid].chkUseChara() == false ||
                   this.G_Ring.ChrList[chkid].chkLeaveChara() == true ||
                   this.G_Ring.ChrList[chkid].chkAliveChara() == false ||
                   this.G_Ring.ChrList[chkid].chkDeadChara() == true)
                {
                    chkid = -1;
                }
            }
        }
        if (chkid != -1)
        {
            _weakpos = this.G_Ring.ChrList[chkid].GetWeakHitPos();
            fl = true;
        }

        return fl;
    }

    /// <summary>
    /// 敵全滅確認（通常、敵、グノーシス用）
    /// ※ボスが生存していなければ全滅とする
    /// </summary>
    /// <returns>true:全滅</returns>
    private bool _ChkEneTeamKill()
    {
        // fl starts as "wiped" and is cleared by any sign of a live enemy. In PvP a Team A client
        // never sees the enemy wiped. Other clients see it wiped once RingStatus.GetLifeVal() is 0
        // or less.
        bool fl = true;
        if (isPvpMode == true)
        {
            if (GetMyClientTeam() == NIKU_ENUMS.BTL_TEAM.TEAM_A)
            {
                fl = false;
            }
            else
            {
                if (RingStatus.GetLifeVal() > 0)
                {
                    fl = false;
                }
            }
        }
        else
        {
            // With a boss, only the boss's hit points decide.
            if (RingCashManager.ChkBossUse() == true)
            {
                if (this.G_Ring.ChrList[RingCashManager.GetBossSlot()].getHitpoint() > 0)
                {
                    fl = false;
                }
            }
            else
            {
                // Without a boss, COM slots from COMTOP are scanned. If no eligible enemy remains
                // after skipping unused, summoned and bomber slots, the result is true.
                for (int i = (int)NIKU_ENUMS.NIKUCHR_ID.COMTOP; i < CHARA_MAX; i++)
                {
                    if (this.G_Ring.ChrList[i].chkUseChara() == false) //使用不可なら対象外
                    {
                        continue;
                    }
                    if (this.G_Ring.ChrList[i].chkSummonsChara() == true)  //第二形態（召喚体）は除外
                    {
                        continue;
                    }

                    if (this.G_Ring.ChrList[i].IsBomberChara() == true) //ボムキャラは対象外
                    {
                        continue;
                    }

                    if (this.G_Ring.ChrList[i].getHitpoint() > 0)
                    {
                        fl = false;
                        break;
                    }
                }
            }
        }

        return fl;
    }

    /// <summary>
    /// +--------------------------------------------------
    /// - 全滅チェック
    /// -
    /// - _chkside
    /// -    0:味方のチーム
    /// -    1:敵のチーム
    /// -
    /// +-------------------------------------------------- 
    /// </summary>
    /// <param name="_chkside"></param>
    /// <returns></returns>
    private bool _ChkAllKill(int _chkside)
    {
        // In PvP, both sides are judged from the team of the current phase character, so G_PhaseID
        // must be a valid index here.
        bool fl = true; //true:全滅

        if (isPvpMode == true)
        {
            NIKU_ENUMS.BTL_TEAM myTeam = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].team;
            if (_chkside == 0)  //自身のチーム
            {
                // A side stands while its life value is positive and at least one usable member of
                // that team is not considered dead.
                if (RingStatus.GetLifeVal() > 0 && this.G_Ring.ChrList.Exists(
                    chrStatus => chrStatus.chkUseChara() && chrStatus.team == myTeam && !chrStatus.IsConsideredDead
                    )
                )
                {
                    fl = false;
                }
            }
            else    //敵のチーム
            {
                if (RingStatus.GetLifeValPvPEN() > 0 && this.G_Ring.ChrList.Exists(
                     chrStatus => chrStatus.chkUseChara() && chrStatus.team != myTeam && !chrStatus.IsConsideredDead
                    )
                 )
                {
                    fl = false;
                }
            }
        }
        else
        {
            // Any _chkside other than 0 is treated as the enemy side.
            if (_chkside == 0)  //味方
            {
                bool fd_pFl = this.G_Ring.ChrList.Exists(
                    chrStatus => chrStatus.chkUseChara() && chrStatus.team == NIKU_ENUMS.BTL_TEAM.TEAM_A && !chrStatus.IsConsideredDead
                );

                if (RingStatus.GetLifeVal() > 0 && fd_pFl == true)
                {
                    fl = false;
                }
                // If the enemy side is wiped, the player side is reported as standing when the
                // round number is 0 or any Team A member is left. Example: life 0 with one Team A
                // member alive and all enemies down returns false, so the enemy wipe takes
                // priority.
                if (this._ChkEneTeamKill() == true)
                {
                    //動いた瞬間裏の敵が消えたらダメ・フェーズ０・味方もういない
                    if ((StageDataManager.Instance.GetRoundNo() == 0) || fd_pFl == true)
                    {
                        fl = false;
                    }
                }
            }
            else  //敵
            {
                fl = this._ChkEneTeamKill();
            }
        }

        return fl;
    }

    /// <summary>
    /// True only when the character has a special ability in its current break state and the
    /// stage's enemy attack action is Unique.
    /// </summary>
    private bool _ChkSpablExec(int _id)
    {
        EnemyTrapData.Type spabl = StageDataManager.Instance.GetSpecialAbility(_id, G_Ring.ChrList[_id].isBreakOn);
        bool result = false;

        // スペシャル能力あり && 特殊攻撃専用行動
        if (spabl != EnemyTrapData.Type.None && StageDataManager.Instance.G_EnemyAttackAction == AttackAction.Unique)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Tells whether no later enemy in phase order will act this turn.
    /// </summary>
    private bool _ChkTurnLastEnemy()
    {
        bool fl = true;
        if (SeqBattle.ChkCharaPlayer(this.G_Ring.G_PhaseID) == true)
        {
            fl = false;	//フェーズが味方だったらfalseで抜ける
        }
        else if (this.G_Ring.G_PhaseID == -1)
        {
            fl = true;
        }
        else
        {
            // Only slots after the current phase are checked. Unusable, dead, leaving and
            // action-disabled characters are skipped, and any remaining one whose attack action
            // check passes means another enemy still acts.
            for (int i = this.G_Ring.G_PhaseID + 1; i < CHARA_MAX; i++)
            {
                if (this.G_Ring.ChrList[i].chkUseChara() == false)   //使用不可だったら対象外
                {
                    continue;
                }
                if (this.G_Ring.ChrList[i].chkDeadChara() == true)   //死んでいたら対象外
                {
                    continue;
                }
                if (this.G_Ring.ChrList[i].chkLeaveChara() == true)  //離脱していたら対象外
                {
                    continue;
                }
                if (this.ChkActionDisabledStatus(i))
                {
                    continue;
                }

                if (StageDataManager.Instance.ChkEnemyAttackAction(i, this.G_Ring.ChrList[i].getEnemyAliveTurn(), this.G_Ring.ChrList[i].isBreakOn) == true)
                {
                    fl = false; //誰か行動する奴がいるからfalse
                }
            }
        }
        //EnemyAliveTurnを更新した後に計算する必要がある
        bool normalLastEnemyCheck = fl;
        // Once a turn-end result is seen with G_RoundTurnNum above 0, isEnemyTurnFinished is
        // latched. The OR below then returns true for every later call, player phases included,
        // until that field is cleared elsewhere.
        if (normalLastEnemyCheck && G_RoundTurnNum > 0)
        {
            isEnemyTurnFinished = true;
        }
        fl = normalLastEnemyCheck || isEnemyTurnFinished;
        return fl;
    }

    /// <summary>
    /// Base weak-hit multiplier is 2. A killer rate above 1 is added on top. Example: killer rate
    /// 1.5 gives 3.5; a killer rate of 1.0 or less leaves 2.
    /// </summary>
    public float GetWeakHitDamageRate(int _atkId)
    {
        var retMult = 2f;
        var value = (float)GetWeakPointKillerDamageRate(_atkId);

        if (value > 1f)
        {
            retMult += value;
        }

        return retMult;
    }

    /// <summary>
    /// Weak-point scaling uses the current phase character's rate, since skills come from the
    /// acting character.
    /// </summary>
    public int GetSkillDamageWeakCheck(int hitId, bool isHitWeakPoint)
    {
        int damage = (int)GetSkillDmage(hitId);
        if (isHitWeakPoint)
        {
            damage = NikuMath.MulIntFloat(damage, GetWeakHitDamageRate(this.G_Ring.G_PhaseID));
        }
        return damage;
    }

    /// <summary>
    /// Skill damage of the current phase character against _hitid. Tag specials use tag attack
    /// power times skill rate 2. Normal specials use special attack power times skill rate 1, and
    /// then the boost damage rate when the special supports boost. After that, if the stage says
    /// the special is affected by the ring canvas, the ring type's damage rate applies, or the
    /// ukemi rate when the target performs ukemi.
    /// </summary>
    public shielded_int GetSkillDmage(int _hitid)
    {
        bool tagF = this.G_SkillTagFlag;
        int dmg = 0;

        // The break state is passed to the canvas checks; it is not used as a multiplier here.
        bool boost = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].isBreakOn;
        ChrStatus skillChara = this.G_Ring.ChrList[this.G_Ring.G_PhaseID];
        int atkDmg = tagF ?
                    skillChara.getTagSpecialAtkPow() :
                    skillChara.getSpecialAtkPow();

        if (tagF) //タッチタグスペシャルフラグON
        {
            float atkVal = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getSkillRate2();
            dmg = NikuMath.MulIntFloat(atkDmg, atkVal);
        }
        else  //タッチタグスペシャルフラグOFF
        {
            float tempRate = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].getSkillRate1();
            dmg = NikuMath.MulIntFloat(atkDmg, tempRate);
			
			bool boostForDispatchedInSpecial = this.G_Ring.ChrList[this.G_Ring.G_PhaseID].specialData.isBoostSupported;
            float boostValueIfSpecialAttack = (boostForDispatchedInSpecial) ? BoostGauge.boostDamageRate : 1f;

            dmg = NikuMath.MulIntFloat(dmg, boostValueIfSpecialAttack);
        }

        if (tagF)    //タッチタグ
        {
            if (StageDataManager.Instance.CheckTagSpecialIsAffectedCanvas(this.G_Ring.G_PhaseID, boost))
            {
                if (this._isUkemi(this.G_Ring.G_PhaseID, _hitid) == false)   //受け身判定
                {
                    dmg = NikuMath.MulIntFloat(dmg, (float)StageDataManager.Instance.GetRingDmage(this.G_Ring.G_RingType));
                }
                else
                {
                    //受け身時ボイス
                    float tempUkemiRate = (float)_GetUkemiValueARate(_hitid);
                    dmg = NikuMath.MulIntFloat(dmg, tempUkemiRate);
                }
            }
        }
        else    //通常スペシャル
        {
            if (StageDataManager.Instance.CheckSpecialIsAffectedCanvas(this.G_Ring.G_PhaseID, boost))
            {
                if (this._isUkemi(this.G_Ring.G_PhaseID, _hitid) == false)   //受け身判定
                {
                    dmg = NikuMath.MulIntFloat(dmg, (float)StageDataManager.Instance.GetRingDmage(this.G_Ring.G_RingType));
                }
                else
                {
                    //受け身時ボイス
                    float tempUkemiRate = (float)_GetUkemiValueARate(_hitid);
                    dmg = NikuMath.MulIntFloat(dmg, tempUkemiRate);
                }
            }
        }
        return dmg;
    }

    /// <summary>
    /// Combo damage from _atkid to _defid. Weak hits are checked only for combo types allowed by
    /// _isHitWeakComboType, using the combo hit length from _getComboLen. _weak is only ever set to
    /// true, so the caller must reset it before calling.
    /// </summary>
    public shielded_int GetComboDmage(int _atkid, int _defid, ref bool _weak, bool _puncheF = false)
    {
        // A negative attacker id means no boost.
        bool boostChar = _atkid >= 0 ? this.G_Ring.ChrList[_atkid].isBreakOn : false;
        int dmg = GetComboAtkDamage(_atkid, boostChar);

        ComboData.Type comboType = RingCashManager.GetCharaComboType(_atkid, boostChar); //1~4
        int cmbsize = _getComboLen(_atkid, _defid, comboType, _puncheF);

        if (this._isHitWeakComboType(comboType) == true && ChkHitWeak(_defid, _atkid, cmbsize))
        {
            _weak = true;

            dmg = NikuMath.MulIntFloat(dmg, GetWeakHitDamageRate(_atkid));
        }

        // In debug builds, the attack damage figure is added to debugFriendAttackDamage for
        // inspection; the returned value is unchanged.
        if (Config.isDebug)
        {
            bool boostDefChar = _defid >= 0 ? this.G_Ring.ChrList[_defid].isBreakOn : false;
            this.debugFriendAttackDamage += (int)this._getAttackDamage(dmg, _atkid,_defid, boostChar, boostDefChar);
        }

        return dmg;
    }
    /// <summary>
    /// Bullet form of GetComboDmage: the weak check uses ChkHitWeakBullet at _check_pos instead of
    /// the attacker's position.
    /// </summary>
    private shielded_int GetComboBulletDmage(int _atkid, int _defid, Vector2 _check_pos, ref bool _weak, bool _puncheF = false)
    {
        bool boostChar = _atkid >= 0 ? this.G_Ring.ChrList[_atkid].isBreakOn : false;
        int dmg = GetComboAtkDamage(_atkid, boostChar);

        ComboData.Type comboType = RingCashManager.GetCharaComboType(_atkid, boostChar); //1~4
        int cmbsize = _getComboLen(_atkid, _defid, comboType, _puncheF);

        if (this._isHitWeakComboType(comboType) == true && ChkHitWeakBullet(_defid, _atkid, _check_pos, cmbsize))
        {
            _weak = true;

            dmg = NikuMath.MulIntFloat(dmg, GetWeakHitDamageRate(_atkid));
        }

        if (Config.isDebug)
        {
            bool boostDefChar = _defid >= 0 ? this.G_Ring.ChrList[_defid].isBreakOn : false;
            this.debugFriendAttackDamage += (int)this._getAttackDamage(dmg, _atkid, _defid, boostChar, boostDefChar);
        }

        return dmg;
    }
    /// <summary>
    /// Like GetComboBulletDmage, but the hit length comes from _hitLength instead of the combo
    /// table.
    /// </summary>
    private shielded_int GetComboBulletSizeDmage(int _atkid, int _defid, Vector2 _check_pos, int _hitLength, ref bool _weak, bool _puncheF = false)
    {
        bool boostChar = _atkid >= 0 ? this.G_Ring.ChrList[_atkid].isBreakOn : false;
        int dmg = GetComboAtkDamage(_atkid, boostChar);

        ComboData.Type comboType = RingCashManager.GetCharaComboType(_atkid, boostChar); //1~4

        if (this._isHitWeakComboType(comboType) == true && ChkHitWeakBullet(_defid, _atkid, _check_pos, _hitLength))
        {
            _weak = true;

            dmg = NikuMath.MulIntFloat(dmg, GetWeakHitDamageRate(_atkid));
        }

        if (Config.isDebug)
        {
            bool boostDefChar = _defid >= 0 ? this.G_Ring.ChrList[_defid].isBreakOn : false;
            this.debugFriendAttackDamage += (int)this._getAttackDamage(dmg, _atkid, _defid, boostChar, boostDefChar);
        }

        return dmg;
    }

    /// <summary>
    /// Looks up the combo hit size for the combo type, using the combo value B clamped to 1 through
    /// 4 as a 0 to 3 index. A table value of -1 falls back to the attacker's sizeH, times 1.6 for
    /// punches, rounded. Example: sizeH 25 gives 25, or 40 for a punch.
    /// </summary>
    private int _getComboLen(int _atkid, int _defid, ComboData.Type combotype, bool _puncheF)
    {
        bool boostChar = _atkid >= 0 ? this.G_Ring.ChrList[_atkid].isBreakOn : false;
        var cmbhitval = UnityEngine.Mathf.Clamp(RingCashManager.GetCharaComboValueB(_atkid, boostChar), 1, 4);
        int cmbsize = (int)GetComboHitSize(combotype, cmbhitval - 1);

        if (cmbsize == -1)	//-1の場合は攻撃側の幅のまんまの数が入ってる
        {

            if (_puncheF == true)
            {
                cmbsize = (int)Math.Round(G_Ring.ChrList[_atkid].sizeH * 1.6f);
            }
            else
            {
                cmbsize = (int)Math.Round(G_Ring.ChrList[_atkid].sizeH);
            }

        }

        return cmbsize;
    }

    /// <summary>
    /// Normal attack damage: the attacker's attack power, times GetWeakHitDamageRate on a weak hit.
    /// The counter flag is passed through to ChkHitWeak. _weak is only set to true.
    /// </summary>
    private shielded_int GetAtackDmage(int _atkid, int _defid, ref bool _weak, bool _counterF = false)
    {
        int dmg = this.G_Ring.ChrList[_atkid].getAtkPow();     //カウンターは弾く。下弾く処理あるんで通常通り
        if (ChkHitWeak(_defid, _atkid, -1, false, _counterF, false) == true)
        {
            _weak = true;

            dmg = NikuMath.MulIntFloat(dmg, GetWeakHitDamageRate(_atkid));
        }

        if (Config.isDebug)
        {
            bool boostAtkChar = _atkid >= 0 ? this.G_Ring.ChrList[_atkid].isBreakOn : false;
            bool boostDefChar = _defid >= 0 ? this.G_Ring.ChrList[_defid].isBreakOn : false;
            // Debug builds add the figure to debugAttackBattleDamage, separate from the combo
            // total.
            this.debugAttackBattleDamage += (int)this._getAttackDamage(dmg, _atkid, _defid, boostAtkChar, boostDefChar);
        }

        return dmg;
    }

    /// <summary>
    /// True when the ball at _vect, padded by sizeH, touches or crosses a ring wall: x from -300 to
    /// 300, y from -260 to 440. Example: sizeH 20 at x = -285 gives -305 &lt;= -300, so it hits the
    /// left wall.
    /// </summary>
    bool _ChkWall(int _id, Vector2 _vect)
    {
        var chr = this.G_Ring.ChrList[_id];
        //左壁
        if (_vect.x - chr.sizeH <= -300f)
        {
            return true;
        }
        //右壁
        if (_vect.x + chr.sizeH >= 300f)
        {
            return true;
        }
        //下壁
        if (_vect.y - chr.sizeH <= -260f)
        {
            return true;
        }
        //上壁
        if (_vect.y + chr.sizeH >= 440f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Bounces ball _id off rectangle _rect. x and y are the top-left corner, z is the width, and w
    /// is the height going downward. The rectangle is grown by sizeH + 1 on each side, a segment is
    /// traced from a shot point to the ball, and the first edge it crosses reflects the ball and
    /// snaps it to the crossing point. Returns whether any edge was hit.
    /// </summary>
    bool ChkRectBound(Vector4 _rect, int _id)
    {
        ChrStatus chara = this.G_Ring.ChrList[_id];
        ChrBall charaObj = this.G_ChrBall[_id];
        // Grown size: width z + 2*sizeH + 2 and height w + 2*sizeH + 2, so a ball touching the
        // rectangle counts as inside.
        float w = _rect.z + (chara.sizeH * 2f) + 2f;
        float h = _rect.w + (chara.sizeH * 2f) + 2f;
        float cx = _rect.x + (_rect.z / 2f);
        float cy = _rect.y - (_rect.w / 2f);
        float lx = _rect.x - (chara.sizeH + 1f);
        float ly = _rect.y + (chara.sizeH + 1f);

        float shot_x = 0f;
        float shot_y = 0f;
        double r = chara.getMoveDir();
        double aa = 0d;
        // A stationary ball has no direction, so a shot point is made up for it. If it sits
        // exactly at the rectangle center, the shot comes from (0, 85), or from a random angle
        // when the center is (0, 85) itself. Otherwise the shot comes from AS_SHOT_RANGE along the
        // angle between the center and the ball.
        if (chara.getMoveSpd() <= 0d)
        {
            if (chara.nowpos.x == cx && chara.nowpos.y == cy)
            {
                shot_x = 0f;
                shot_y = 85f;   //中心を通るベクトル

                if (cx == shot_x && cy == shot_y)
                {
                    int ilg = (int)NikuMath.GetRand(360, 0, true);
                    Vector2 pos;
                    pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, ilg);

                    shot_x = shot_x + pos.x;
                    shot_y = shot_y + pos.y;
                }
            }
            else
            {
                aa = NikuMath.GetPoint2Ang(
                    new Vector2(cx, cy),
                    chara.nowpos2);

                Vector2 pos;
                pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, aa);
                shot_x = chara.nowpos.x + pos.x;
                shot_y = chara.nowpos.y + pos.y;
            }
            // The direction to reflect is the angle from the shot point to the ball.
            r = NikuMath.GetPoint2Ang(
                    new Vector2(shot_x, shot_y),
                    chara.nowpos2);
        }
        else
        {
            // A moving ball uses the point AS_SHOT_RANGE behind it (move direction + 180) and
            // keeps its move direction as the incoming direction.
            Vector2 pos;
            pos = NikuMath.GetAng2Vect(AS_SHOT_RANGE, chara.getMoveDir() + 180.0d);

            shot_x = chara.nowpos.x + pos.x;
            shot_y = chara.nowpos.y + pos.y;
            r = chara.getMoveDir();     //入射方向そのままで突っ走ってます…
        }
        Vector4 v4 = Vector4.zero;


        Vector2 kpos = Vector2.zero;
        Vector2 sv = new Vector2(shot_x, shot_y);
        Vector2 ov = chara.nowpos2;

        bool fl = false;
        //①上線が当ったか？
        v4 = new Vector4(lx, ly, lx + w, ly);
        if (fl = (NikuMath.ChkLineHit(sv, ov, v4, ref kpos) == true))
        {
            r = NikuMath.ChkTurnDir(r, NIKU_ENUMS.NIKUDIR.UP);
        }
        if (fl == false)
        {  //②右線が当ったか？
            v4 = new Vector4(lx + w, ly, lx + w, ly - h);
            if (fl = (NikuMath.ChkLineHit(sv, ov, v4, ref kpos) == true))
            {
                r = NikuMath.ChkTurnDir(r, NIKU_ENUMS.NIKUDIR.RT);
            }
        }
        if (fl == false)
        {  //③下線が当ったか？
            v4 = new Vector4(lx, ly - h, lx + w, ly - h);
            if (fl = (NikuMath.ChkLineHit(sv, ov, v4, ref kpos) == true))
            {
                r = NikuMath.ChkTurnDir(r, NIKU_ENUMS.NIKUDIR.DW);
            }
        }
        if (fl == false)
        {  //④左線が当ったか？
            v4 = new Vector4(lx, ly, lx, ly - h);
            if (fl = (NikuMath.ChkLineHit(sv, ov, v4, ref kpos) == true))
            {
                r = NikuMath.ChkTurnDir(r, NIKU_ENUMS.NIKUDIR.LT);
            }
        }

        if (fl == true)
        {
            // kpos is the crossing point from ChkLineHit; the ball is moved there, on the grown
            // rectangle's edge.
            chara.setNowPos(new Vector3(kpos.x, kpos.y, chara.nowpos.z), false);
            chara.setMoveDir(r);
            // In attack pose the sprite is turned to the new direction plus 90 degrees.
            if (chara.getDispPat() == NIKU_ENUMS.DISPPAT.ATACK)
            {
                charaObj.SetOffsetRotZ((float)(chara.getMoveDir() + 90d));
            }
        }


        return fl;
    }
}
