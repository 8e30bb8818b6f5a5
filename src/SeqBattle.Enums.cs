/*
 * Adds to SeqBattle a helper that tests whether a receiver lies inside a straight strip cast from
 * a centre point along a direction. The strip is cut to a length and width, and each hit is
 * recorded once. For some combo types, the helper can also aim the hit at the receiver's nearest
 * weak point. The file also adds a holder that destroys a ground crack effect, and the enum sets
 * that SeqBattle's state machines, debug buttons, prefabs and session handling use.
 */
using System;
using UnityEngine;
using Niku.Models.Data;
public partial class SeqBattle : UIBase
{
    private sealed partial class heu
    {
        // The beam and attacker this check reads, and the list the hits go into.
        internal SeqBattle bybw;
        internal ChrStatus atkStatus;
        internal Vector2 center;
        internal Vector2 direction;
        internal float length;
        internal float width;
        internal bool _isHitManaged;
        internal System.Collections.Generic.List<SimpleHitInformation> hitInfos;

        /// <summary>
        /// Tests one receiver against the strip. The receiver's perpendicular distance to the
        /// strip's centre line must be at most half the width. Its distance from the centre, less
        /// its sizeH, must be at most length. It must also lie within 90 degrees of direction, so
        /// nothing behind the start counts. A receiver that passes is appended to hitInfos.
        /// </summary>
        internal void bybx(ChrStatus rcvStatus)
        {
            // Receivers that aren't targets, or that are carrying out a counter, are never hit.
            if ((!rcvStatus.isTargetChr()) ||
                (rcvStatus.isInCounterExe))
            {
                return;
            }

            // Only the direction of endPoint matters for the line distance below. The
            // cross-product height is the same for any point on the line, so adding sizeH to the
            // length doesn't change distToLine.
            var endPoint = this.center + this.direction.normalized * (this.length + rcvStatus.sizeH);
            var rcvPos = rcvStatus.nowpos2;
            var normalized = (rcvPos - this.center).normalized;
            var center3 = (Vector3)this.center;
            var endPoint3 = (Vector3)endPoint;
            var pos3 = (Vector3)rcvPos;
            var halfWidth = this.width / 2f;

            // The cross product's magnitude divided by the base length gives the distance from the
            // point to the line. For example, with centre (0,0), direction (1,0), length 100 and
            // sizeH 10, endPoint is (110,0). For a receiver at (50,15), |(-60,15)×(50,15)| = 1650,
            // and 1650/110 = 15.
            var a = Vector3.Cross(pos3 - endPoint3, pos3 - center3);
            var distToLine = a.magnitude / (endPoint - this.center).magnitude;
            // Subtracting sizeH lets a large receiver be reached sooner. In the example above, the
            // distance of about 52.2 becomes 42.2, which is within 100. The width test uses only
            // the receiver's centre.
            var distanceToCenter = (rcvPos - this.center).magnitude - rcvStatus.sizeH;

            // This default weak position is reported even when no weak point is chosen.
            Vector2 weakHit = rcvStatus.GetWeakHitPos();
            var hitWeakPos = false;

            ComboData.Type nowComboType = RingCashManager.GetCharaComboType(this.atkStatus.chrid, this.atkStatus.isBreakOn);
            if (bybw._isHitWeakComboType(nowComboType))
            {
                // In PvP, the weak points of any target are checked; outside PvP, only a boss's
                // are.
                if (SeqBattle.isPvpMode || (SeqBattle.isNotPvpMode && rcvStatus.isBoss))
                {
                    // Starting at MaxValue makes the first weak point that qualifies always win
                    // the first comparison.
                    float wDist = float.MaxValue;

                    rcvStatus.AllWeakHitPos.ForEach((_wPos) =>
                    {
                        var _wPos3 = (Vector3)_wPos;

                        var _wA = Vector3.Cross(_wPos3 - endPoint3, _wPos3 - center3);
                        var _wDist = _wA.magnitude / (endPoint - this.center).magnitude;
                        var weak_normalized = (_wPos - this.center).normalized;

                        var _wDistToCenter = (_wPos - this.center).magnitude - rcvStatus.sizeH;
                        // A weak point must pass the same strip tests as the body. It must also be
                        // nearer the centre than the body is. Both sides subtract sizeH, so that
                        // test compares raw distances.
                        if (_wDist <= halfWidth &&
                            _wDistToCenter <= length &&
                            Vector2.Angle(this.direction, weak_normalized) <= 90.0f
                            && _wDistToCenter < distanceToCenter)
                        {
                            hitWeakPos = true;

                            // When several weak points qualify, the one closest to the centre is
                            // kept.
                            var weakDist = (float)NikuMath.GetPoint2Dist(this.center, _wPos);
                            if (weakDist < wDist)
                            {
                                weakHit = _wPos;
                                wDist = weakDist;
                            }
                        }
                    });

                    // ウイークに当たったチェックができていない場合は、通常処理を行う
                    if (!hitWeakPos)
                    {
                        if ((distToLine > halfWidth) ||
                            (distanceToCenter > this.length) ||
                            (Vector2.Angle(this.direction, normalized) > 90.0f))
                        {
                            // Clearing the record when the receiver is outside lets it be hit
                            // again after it re-enters the strip.
                            if (this._isHitManaged)
                            {
                                HitManager.clrHit(this.atkStatus.chrid, rcvStatus.chrid);
                            }
                            return;
                        }
                    }

                    // Reached with a qualifying weak point, or with a body inside the strip; when
                    // a weak point qualified, the body tests are skipped entirely. With hit
                    // management on, a pair already recorded is not added again. With it off,
                    // every passing call adds an entry.
                    if ((!this._isHitManaged) || (!HitManager.chkHit(this.atkStatus.chrid, rcvStatus.chrid)))
                    {
                        if (this._isHitManaged)
                        {
                            HitManager.setHit(this.atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
                        }
                        hitInfos.Add(new SimpleHitInformation(rcvStatus, hitWeakPos, new Vector3(weakHit.x, weakHit.y, 0.0f)));
                    }

                    // Returning here stops the plain body test below from running a second time.
                    return;
                }
            }

            // This plain path serves combo types without weak hits, and non-boss receivers outside
            // PvP.
            if ((distToLine > halfWidth) ||
                (distanceToCenter > this.length) ||
                (Vector2.Angle(this.direction, normalized) > 90.0f))
            {
                if (this._isHitManaged)
                {
                    HitManager.clrHit(this.atkStatus.chrid, rcvStatus.chrid);
                }
                return;
            }

            if ((!this._isHitManaged) || (!HitManager.chkHit(this.atkStatus.chrid, rcvStatus.chrid)))
            {
                if (this._isHitManaged)
                {
                    HitManager.setHit(this.atkStatus.chrid, rcvStatus.chrid, rcvStatus.nowpos2);
                }
                hitInfos.Add(new SimpleHitInformation(rcvStatus, hitWeakPos, new Vector3(weakHit.x, weakHit.y, 0.0f)));
            }
        }
    }

    /// <summary>
    /// Holds one crack effect so that it can be destroyed later through SafeDestroy.
    /// </summary>
    private sealed class CrackEffectHolder
    {
        internal SeqBattle.SpSkillEffect<CommonCrackInTheGround> crackEffect;

        public CrackEffectHolder()
        {
        }

        internal void DestroyCrackEffect()
        {
            this.crackEffect.SafeDestroy();
        }
    }

    /// <summary>
    /// In enums that end in CNT, CNT takes the next value after the last real member, for example 8
    /// here. Adding a member before it raises that value, and inserting one mid-list renumbers
    /// every later member.
    /// </summary>
    protected enum BATTLE_STS
    {
        NONE,
        INIT,
        DEBWAIT,
        RESLOAD,
        STGSETUP,
        STGEXEC,
        STGEND,
        EXIT,
        CNT
    }

    private enum BHATKSTS
    {
        NONE,
        MOVE,
        ATACK,
        CNT
    }

    private enum CoopConnectionStatus
    {
        CONNECTED,
        DISCONNECTED,
        RECONNECTING,
        REJECTED
    }

    private enum DEBBOTTON_PVP
    {
        MEET,
        VERDISP,
        ATEAM_HP_R,
        BTEAM_HP_R,
        ATEAM_HP_D,
        BTEAM_HP_D,
        ITEMIN,
        ITEMCLEAR,
        SKILLBALL,
        ATEAMHPDMG,
        ATEAMHPREP,
        BTEAMHPDMG,
        BTEAMHPREP,
        ATEAM_SKILL_CHAGE,
        BTEAM_SKILL_CHAGE,
        SERIF,
        ATEAM_ADD_WEAK_INC,
        ATEAM_ADD_WEAK_CLR,
        BTEAM_ADD_WEAK_INC,
        BTEAM_ADD_WEAK_CLR,
        CNT
    }

    private enum DEVIL_MOVEPAT
    {
        RULC,
        LCRD,
        RDCU,
        CULD,
        LDRC,
        RCLU,
        LUCD,
        CDRU,
        CUCD,
        LCRC,
        CNT
    }

    private enum EXOBJSETUPSTS
    {
        INIT,
        READY
    }

    public enum FIGHT_STS
    {
        /// <summary>
        /// NONE is set to -1, so FIGHT becomes 0 and the later members follow from there.
        /// </summary>
        NONE = -1,
        FIGHT,
        NEXT,
        RETRY,
        GIVEUP,
        CLEAR,
        DRAW
    }

    private enum FLYPAT
    {
        NNE2SSW,
        NNE2WSW,
        ENE2SSW,
        ENE2WSW,
        SSE2NNW,
        SSE2WNW,
        ESE2NNW,
        ESE2WNW,
        NNW2SSE,
        NNW2ESE,
        WNW2SSE,
        WNW2ESE,
        SSW2NNE,
        SSW2ENE,
        WSW2NNE,
        WSW2ENE,
        CNT
    }

    private enum HostContinueState
    {
        NONE,
        WAIT,
        SUCCESS,
        FAIL
    }

    private enum KIZUNAOBJSETUPSTS
    {
        INIT,
        READY
    }

    private enum MultiplayerTurnEndSyncState
    {
        INIT,
        SYNC_START,
        WAIT_SYNC,
        SYNC_END
    }

    public enum PHASE_STS
    {
        INIT,
        TURNSTART,
        TURNSTARTWAIT,
        INPUTINIT,
        INPUTNEXT,
        INPUTWAIT,
        SMASH,
        SKLRETURN,
        SKLRUSH,
        SKLEXEC,
        SKLEXECWAIT,
        SKLMONGOLEND,
        SKLMONGOLENDWAIT,
        SKLMOKUTESUMAEND,
        SKLMOKUTESUMAENDWAIT,
        ENATKSETUP,
        ENATK,
        ENATKDISP,
        ENATKDISPLOOP,
        ENSPABL,
        ENSPABLWAIT,
        TURNEND,
        TURNENDWAIT,
        WIN,
        WINWAIT,
        LOSE,
        LOSEWAIT,
        DRAW,
        DRAWWAIT,
        GAMEOVER,
        GAMEOVERWAIT,
        GIVEUP,
        GIVEUPWAIT,
        EXIT
    }

    private enum RINGITEMSETUPSTS
    {
        INIT,
        READY
    }

    /// <summary>
    /// CNT is 50 here. The order sets each prefab's number, so new entries belong just before CNT.
    /// </summary>
    public enum SEQBATTLE_PREFABS
    {
        SYSTEMPANEL,
        HERODETAIL,
        STSCHGTEXT,
        TUTORIALEFFECT,
        TURNDISP,
        HITCOUNT,
        RINGBULLET,
        CHRBALL,
        RINGITEM,
        RINGOBJ,
        RINGPLAYEROBJ,
        KIZUNA,
        RINGARROW,
        BOOSTGAUGE,
        DARKNESSPANEL,
        RINGROPE,
        CHRLIFE,
        CHRINFO,
        OVERBODY,
        BOSSKOBG,
        BOSSHPBAR,
        PLAYERHPBAR,
        PLAYERHPVAL,
        HITEFFECT,
        RINGGIMIC,
        RINGTARGET,
        DROPITEMS,
        RINGMOB,
        RINGANA,
        RINGCUTIN,
        TURNNEXTCNTDISP,
        ROUND,
        ITEM,
        MENU,
        SPEED,
        MEATWAIT,
        MEATTHROW,
        KKDCOUNT,
        MEATBALL,
        ATARU,
        BOMBER,
        PLAYERHPBAR2,
        PLAYERHPVAL2,
        ENEMYHPBAR2,
        ENEMYHPVAL,
        GIMICPVP,
        SYSTEMPANELPVP,
        SKILLITEM,
        KINKOTSU,
        KIZUNAPVP,
        CNT
    }

    /// <summary>
    /// BOTHUSE through PVPUSE are 0 to 2, and CNT is 3.
    /// </summary>
    public enum SEQBATTLE_PREFABUSE
    {
        BOTHUSE,
        PVEUSE,
        PVPUSE,
        CNT
    }

    private enum SKILLBALLSTS
    {
        INIT,
        READY
    }

    private enum SM_ONOMATOPEPOS
    {
        LU,
        RU,
        LD,
        RD,
        END
    }

    public enum SessionMode
    {
        SOLO,
        COOP,
        COOP_OFFLINE,
        PVP,
        REPLAY
    }

    public enum SessionState
    {
        INIT,
        UPDATE_TURN,
        EXECUTE_TURN,
        SYNC_STATE,
        LOSE,
        GAMEOVER,
        COOP_KKD,
        COOP_CONTINUE,
    }

    public enum SpSkillEffectPrefabType
    {
        Main,
        Other,
        Common,
        BattleObject,
    }

    private enum TURNEND_STS
    {
        CHKSTART,
        CHKSTARTEXEC,
        CHKWAIT,
        NAKANOCHK,
        NAKANOEND,
        PVPSTEAL,
        QUESTCHK1,
        QUESTCHK2,
        DEADCHK1,
        VOLCANO1,
        VOLCANO2,
        VOLCANO3,
        VOLCANO4,
        VOLCANO_DEADCHK,
        RAKURAI1,
        RAKURAI2,
        RAKURAI3,
        RAKURAI4,
        RAKURAI_DEADCHK,
        HELLCANVAS1,
        HELLCANVAS2,
        STUNEVARDED,
        PATBREAK1,
        PATBREAK2,
        PATBREAK3,
        SUICIDEBOMB1,
        SUICIDEBOMB2,
        PVPKKDCHK,
        PVPKKDWAIT,
        TURNEND,
        CNT
    }

    public enum XROSS_STS
    {
        NONE,
        READY,
        MOVE,
        WAIT,
        CNT
    }
}
