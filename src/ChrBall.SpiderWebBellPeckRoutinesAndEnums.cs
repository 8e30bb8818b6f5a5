/*
 * Defines four nested enumerator classes on ChrBall that step through skill sequences, along with
 * the enums and an interface nested in ChrBall. Each enumerator keeps an integer state. Each
 * MoveNext call runs one step and stores in current what the caller should wait on before the next
 * call. The spider web routine waits out the owner's move delay, plays the effect start, slows
 * every hit target, plays the effect end and then calls _EndCombo_SpiderWebBell. The three peck
 * routines peck every in-range target NumberOfPeck times and pass each hit through a callback to a
 * SeqBattle hit method; they differ only in that hit method and in the pause between pecks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public partial class ChrBall : UIPartsBase {
    /// <summary>
    /// Enumerator for the spider web bell sequence. The caller must set owner and _param and leave
    /// state at 0 before the first MoveNext, because every step reads them directly.
    /// </summary>
    private sealed class SpiderWebBellRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        /// <summary>
        /// Per-run data read by every step: EffectScript drives the start and end animations,
        /// myChrId is the caster for the hit check, and HitIDList receives the slowed targets.
        /// </summary>
        internal SpiderWebBellParams _param;
        internal List<int>.Enumerator hitIdEnumerator;
        internal int hitId;
        /// <summary>
        /// Step to resume at: 0 is start, 1 and 2 wait for the move delay, 3 to 6 are the effect
        /// and hit phases, and -1 is finished.
        /// </summary>
        internal int state;
        internal object current;
        internal SpiderWebBellParams paramArg;
        internal ChrBall owner;
        public bool MoveNext()
        {
            // The step is copied and state is set to -1 before any work, so an exception thrown
            // mid-step leaves the routine ended instead of rerunning that step on the next call.
            int step = state;
            state = -1;
            // The first call only yields once and does nothing else, so the sequence begins one
            // wait after it is started.
            if (step == 0) {
                current = YieldInstructionCache.WaitForFixedUpdate;
                state = 1;
                return true;
            }
            if (step == 1 || step == 2) {
                // Counts owner.G_MoveWait down by Time.deltaTime once per resume and yields until
                // it is no longer positive. With a wait of 0.05 and a delta of 0.02 it goes 0.03,
                // 0.01, -0.01, which takes three yields before the effect starts. A wait already
                // at zero or below goes straight to the effect.
                if (owner.G_MoveWait > 0f) {
                    owner.G_MoveWait -= Time.deltaTime;
                    current = YieldInstructionCache.WaitForFixedUpdate;
                    state = 2;
                    return true;
                }
                // Yields the Coroutine returned by StartCoroutine, so the routine resumes only
                // after CreateSpiderEffect has finished. That keeps EffectScript from being read
                // in step 3 before the effect exists.
                current = owner.StartCoroutine(owner.CreateSpiderEffect(_param));
                state = 3;
                return true;
            }
            if (step == 3) {
                // When EffectScript is null, no start animation is played and control falls
                // through to step 4 within this same call, with no extra wait.
                if (_param.EffectScript != null) {
                    current = owner.StartCoroutine(_param.EffectScript._AnimationStartPlay());
                    state = 4;
                    return true;
                }
                step = 4;
            }
            if (step == 4) {
                // HitIDList is replaced only when hitAreaDic has an entry for the owner's current
                // G_AtcComLevel. For any other level, the list already in _param is used
                // unchanged.
                if (SpiderWebBellConst.hitAreaDic.ContainsKey(owner.G_AtcComLevel)) {
                    _param.HitIDList = SeqBattle.Instance.SpiderWebBellHitCheck(_param.myChrId, SpiderWebBellConst.hitAreaDic[owner.G_AtcComLevel]);
                }
                // Every id in the list is slowed with the same arguments. An empty list slows
                // nothing, and the 0.3 wait still follows.
                hitIdEnumerator = _param.HitIDList.GetEnumerator();
                try {
                    while (hitIdEnumerator.MoveNext()) {
                        hitId = hitIdEnumerator.Current;
                        SeqBattle.Instance._SetSpeedDownStatus(hitId, 2, 0.1f);
                    }
                } finally {
                    hitIdEnumerator.Dispose();
                }
                current = owner.WaitForFixedSeconds(0.3f);
                state = 5;
                return true;
            }
            if (step == 5) {
                // Mirrors step 3: with no EffectScript the end animation is skipped and control
                // falls straight into step 6.
                if (_param.EffectScript != null) {
                    current = owner.StartCoroutine(_param.EffectScript._AnimationEndPlay());
                    state = 6;
                    return true;
                }
                step = 6;
            }
            if (step == 6) {
                // _EndCombo_SpiderWebBell runs exactly once, as the last step, after the end
                // animation has finished or been skipped. Then MoveNext returns false.
                owner._EndCombo_SpiderWebBell(_param);
                state = -1;
            }
            return false;
        }
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        [DebuggerHidden]
        public void Dispose()
        {
            // Setting state to -1 makes any later MoveNext return false without running a step.
            // This applies to every routine here.
            state = -1;
        }
        [DebuggerHidden]
        public void Reset()
        {
            // Rewinding is not supported. To run a sequence again, a new instance with state 0 is
            // needed.
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    /// <summary>
    /// Enumerator that pecks the in-range targets NumberOfPeck times for the dragon bite skill. The
    /// caller must set owner and execData before the first MoveNext.
    /// </summary>
    private sealed class DragonBitePeckRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        /// <summary>
        /// Zero-based count of pecks done so far. It is set to 0 on the first call and raised by
        /// one on each later call.
        /// </summary>
        internal int peckIndex;
        internal CrowBeakExecutionData execData;
        internal List<int>.Enumerator targetEnumerator;
        internal int targetId;
        internal ChrStatus targetStatus;
        internal CrowBeakRandomPeck peckAnimation;
        internal int state;
        internal object current;
        internal CrowBeakExecutionData execDataArg;
        internal ChrBall owner;
        public bool MoveNext()
        {
            int step = state;
            state = -1;
            // State 0 starts the count and state 1 continues it. Any other state, including -1
            // after finishing or Dispose, ends the routine.
            switch (step) {
            case 0:
                peckIndex = 0;
                break;
            case 1:
                peckIndex++;
                break;
            default:
                return false;
            }
            // With NumberOfPeck 3, pecks run at indexes 0, 1 and 2, each followed by a wait, and
            // the fourth call returns false. A count of 0 or less ends on the first call with no
            // peck.
            if (peckIndex >= execData.NumberOfPeck) {
                state = -1;
                return false;
            }
            targetEnumerator = execData.inRangeTargetIdList.GetEnumerator();
            try {
                while (targetEnumerator.MoveNext()) {
                    targetId = targetEnumerator.Current;
                    targetStatus = SeqBattle.GetChrStatus(targetId);
                    // A target is skipped only when all three hold: it is a PVE computer
                    // character, it is not alive and it is flagged isLBoss. A dead target failing
                    // any one of these is still pecked.
                    if (targetStatus.isPVEComChara && !targetStatus.isEnemyAlive && targetStatus.isLBoss)
                    {
                        continue;
                    }
                    // The dictionary indexer throws KeyNotFoundException when a target id in
                    // inRangeTargetIdList has no animation object.
                    peckAnimation = execData.enemyIndexToAnimationObjectDictionary[targetId];
                    // The callback receives the id and position from the animation object. It
                    // passes owner.G_ObjIndex as the attacker, reading owner when the callback
                    // runs, not when it is created.
                    peckAnimation.Peck(delegate(int id, Vector2 pos)
                    {
                        SeqBattle.Instance.DragonBiteHit(owner.G_ObjIndex, id, pos);
                    });
                }
            } finally {
                targetEnumerator.Dispose();
            }
            // The wait follows every peck, including the last, so the routine ends one interval
            // after its final peck.
            current = owner.WaitForFixedSeconds(0.2f);
            state = 1;
            return true;
        }
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    /// <summary>
    /// Enumerator with the same peck loop as the dragon bite routine, but with wing cutter hits and
    /// a 0.17 interval. The caller must set owner and execData before the first MoveNext.
    /// </summary>
    private sealed class WingCutterPeckRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        internal int peckIndex;
        internal CrowBeakExecutionData execData;
        internal List<int>.Enumerator targetEnumerator;
        internal int targetId;
        internal ChrStatus targetStatus;
        internal CrowBeakRandomPeck peckAnimation;
        internal int state;
        internal object current;
        internal CrowBeakExecutionData execDataArg;
        internal ChrBall owner;
        public bool MoveNext()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                peckIndex = 0;
                break;
            case 1:
                peckIndex++;
                break;
            default:
                return false;
            }
            // A count of 0 or less ends the routine on the first call without pecking any target.
            if (peckIndex >= execData.NumberOfPeck) {
                state = -1;
                return false;
            }
            targetEnumerator = execData.inRangeTargetIdList.GetEnumerator();
            try {
                while (targetEnumerator.MoveNext()) {
                    targetId = targetEnumerator.Current;
                    targetStatus = SeqBattle.GetChrStatus(targetId);
                    // A target is skipped only when it is a non-living PVE computer character
                    // flagged isLBoss. All other targets in range are pecked.
                    if (targetStatus.isPVEComChara && !targetStatus.isEnemyAlive && targetStatus.isLBoss)
                    {
                        continue;
                    }
                    peckAnimation = execData.enemyIndexToAnimationObjectDictionary[targetId];
                    peckAnimation.Peck(delegate(int id, Vector2 pos)
                    {
                        // Unlike the other peck routines, the attacker passed here is
                        // execData.myChrId, not owner.G_ObjIndex. execData is read when the
                        // callback fires.
                        SeqBattle.Instance._WingCutterHit(execData.myChrId, id, pos);
                    });
                }
            } finally {
                targetEnumerator.Dispose();
            }
            current = owner.WaitForFixedSeconds(0.17f);
            state = 1;
            return true;
        }
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    /// <summary>
    /// Enumerator with the same peck loop, reporting rex bite hits with a 0.25 interval between
    /// pecks. The caller must set owner and execData first.
    /// </summary>
    private sealed class RexBitePeckRoutine : IDisposable, IEnumerator, IEnumerator<object> {
        internal int peckIndex;
        internal CrowBeakExecutionData execData;
        internal List<int>.Enumerator targetEnumerator;
        internal int targetId;
        internal ChrStatus targetStatus;
        internal CrowBeakRandomPeck peckAnimation;
        internal int state;
        internal object current;
        internal CrowBeakExecutionData execDataArg;
        internal ChrBall owner;
        public bool MoveNext()
        {
            int step = state;
            state = -1;
            switch (step) {
            case 0:
                peckIndex = 0;
                break;
            case 1:
                peckIndex++;
                break;
            default:
                return false;
            }
            // With NumberOfPeck 2, the calls go peck and wait, peck and wait, then return false.
            if (peckIndex >= execData.NumberOfPeck) {
                state = -1;
                return false;
            }
            targetEnumerator = execData.inRangeTargetIdList.GetEnumerator();
            try {
                while (targetEnumerator.MoveNext()) {
                    targetId = targetEnumerator.Current;
                    targetStatus = SeqBattle.GetChrStatus(targetId);
                    if (targetStatus.isPVEComChara && !targetStatus.isEnemyAlive && targetStatus.isLBoss)
                    {
                        continue;
                    }
                    peckAnimation = execData.enemyIndexToAnimationObjectDictionary[targetId];
                    peckAnimation.Peck(delegate(int id, Vector2 pos)
                    {
                        // The attacker is owner.G_ObjIndex, read when the animation invokes the
                        // callback.
                        SeqBattle.Instance.RexBiteHit(owner.G_ObjIndex, id, pos);
                    });
                }
            } finally {
                targetEnumerator.Dispose();
            }
            current = owner.WaitForFixedSeconds(0.25f);
            state = 1;
            return true;
        }
        object IEnumerator<object>.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
        [DebuggerHidden]
        public void Dispose()
        {
            state = -1;
        }
        [DebuggerHidden]
        public void Reset()
        {
            throw new NotSupportedException();
        }
        object IEnumerator.Current
        {
            [DebuggerHidden]
            get {
                return current;
            }
        }
    }
    /// <summary>
    /// Members carry implicit values from 0, and CNT sits after the last real member, so it equals
    /// their number, 4 here.
    /// </summary>
    public enum AURA_STS {
        COMBO,
        SKLREADY,
        SKLATACK,
        COMBO_EX,
        CNT
    }
    /// <summary>
    /// STAR_1 is 0 and STAR_6 is 5, so a star count n maps to value n - 1, and CNT is 6.
    /// </summary>
    public enum CIRCLE_RARITY {
        STAR_1,
        STAR_2,
        STAR_3,
        STAR_4,
        STAR_5,
        STAR_6,
        CNT
    }
    /// <summary>
    /// CONF_NONE is -1, and numbering restarts with CONF_INIT at 0. CONF_CNT is therefore 102, the
    /// count of members from CONF_INIT through CONF_JUMPING, and it excludes CONF_NONE.
    /// </summary>
    public enum CONF_STS {
        /// <summary>
        /// The explicit -1 keeps this member out of the 0-based range counted by CONF_CNT.
        /// </summary>
        CONF_NONE = -1,
        CONF_INIT,
        CONF_FADE,
        CONF_READY,
        CONF_COMMONMOVE,
        CONF_COMMONJUMP,
        CONF_COMMONJUMPTURN,
        CONF_OFFSETMOVE,
        CONF_COMMONROT,
        CONF_KNOCKBACK,
        CONF_DEADBOUND,
        CONF_DEAD_EASINGBOUND,
        CONF_DEAD_BOUNDWAIT,
        CONF_DEADBLINK,
        CONF_DEADFADE,
        CONF_PCDEAD,
        CONF_PCREBIRTH,
        CONF_TRANSITIONJUMPWAIT,
        CONF_RINGINJUMP,
        CONF_RINGINLANDING,
        CONF_DROPJUMP,
        CONF_DROPAIMING,
        CONF_DROPAIM,
        CONF_DROPWAITAIM,
        CONF_DROPWAIT,
        CONF_DROPATACK,
        CONF_DROPEND,
        CONF_AZTECARUSH_DROPJUMP,
        CONF_AZTECARUSH_DROPAIMING,
        CONF_AZTECARUSH_DROPWAIT,
        CONF_AZTECARUSH_DROPEND,
        CONF_AZTECARUSH_DROPATACK,
        CONF_DROPWAIT_B,
        CONF_DROPATACK_B,
        CONF_ASHURAGYORAI_DROPWAIT,
        CONF_POISONNEEDLE_DROPWAIT,
        CONF_POISONNEEDLE_DROPATTACK,
        CONF_POISONNEEDLE_DROPEND,
        CONF_SHOCKWAIT,
        CONF_SHOCKJUMP,
        CONF_SHOCKEND,
        CONF_LARIATWAIT,
        CONF_LARIATATACK,
        CONF_PUNCHSTART,
        CONF_PUNCHEXEC,
        CONF_PUNCHEWAIT,
        CONF_BOUNDSTART,
        CONF_BOUNDEXEC,
        CONF_BOUNDEND,
        CONF_LARIATWAIT_HORIZONTAL,
        CONF_LARIATATACK_HORIZONTAL,
        CONF_SPREADATTACKSTART,
        CONF_SPREADATTACKEXEC,
        CONF_SHOOTATTACKSTART,
        CONF_SHOOTATTACKEXEC,
        CONF_GENERALCOMBOWAIT,
        CONF_LARIATREADY_PUPPETDOLL,
        CONF_LARIATWAIT_PUPPETDOLL,
        CONF_LARIATATACK_PUPPETDOLL,
        CONF_XWATERBALLSTART,
        CONF_XWATERBALLEXEC,
        CONF_COMBORETST,
        CONF_COMBORET,
        CONF_COMBORETWT,
        CONF_RETURNJUMP,
        CONF_WAITJUMP,
        CONF_FADEDISP,
        CONF_SKLRUSH,
        CONF_EXDMAGE,
        CONF_EXDMAGEATK,
        CONF_EXDMAGERCV,
        CONF_EXWARP,
        CONF_EXWARPEND,
        CONF_ATKMISSST,
        CONF_ATKMISS,
        CONF_ATKMISSED,
        CONF_BDATKST,
        CONF_BDATKJP,
        CONF_BDATKHIT,
        CONF_MOUNTST,
        CONF_MOUNTDROPJUMP,
        CONF_MOUNTDROPAIMING,
        CONF_MOUNTDROPWAIT,
        CONF_MOUNTDROPATACK,
        CONF_MOUNTDROPEND,
        CONF_MOUNTDROPSTOP,
        CONF_MOUNTDROPENDWAIT,
        CONF_HURRICANEDAMAGEJUMP,
        CONF_HURRICANEDAMAGEWAIT,
        CONF_HURRICANEDAMAGEEND,
        CONF_CULFJUMPHIT,
        CONF_CULFJUMPUSE,
        CONF_CULFENDWAIT,
        CONF_DSSNEAK,
        CONF_DSSURFACE,
        CONF_DSSNEAK_WAIT,
        CONF_RAINTAILCORNERJUMP,
        CONF_WINJUMP,
        CONF_COMBOEND,
        CONF_BOSSKOST,
        CONF_BOSSKOWAIT,
        /// <summary>
        /// Values are implicit and sequential, so inserting a member anywhere renumbers every
        /// member after it and raises CONF_CNT by one.
        /// </summary>
        CONF_GENERALWAIT,
        CONF_JUMPING,
        CONF_CNT
    }
    public enum ComboSkillEffectPrefabType {
        Main,
        Other,
        Common,
        Ability
    }
    /// <summary>
    /// Exposes only a getter, but the returned HashSet can still be changed through it by any
    /// holder.
    /// </summary>
    public interface IHaveBulletIdSet {
        HashSet<int> BulletIdSet
        {
            get;
        }
    }
    /// <summary>
    /// IMG_02 is 0 and IMG_CNT is 5, the number of image states before it.
    /// </summary>
    public enum IMG_STS {
        IMG_02,
        IMG_03HEAD,
        IMG_03BODY,
        IMG_04,
        IMG_06,
        IMG_CNT
    }
    /// <summary>
    /// Each member is a distinct single bit, so statuses combine with bitwise or. For example,
    /// SP_ATK_DOWN with COMBO_SPD_UP gives 0x41, and a member is tested by and-ing its bit. No
    /// member is zero, so a value with no status set prints as 0.
    /// </summary>
    [Flags]
    public enum IcnStsType {
        SP_ATK_DOWN = 1,
        COMBO_ATK_UP = 2,
        ITEM_ATK_UP = 4,
        KKD_ATK_UP = 8,
        SP_SPD_DOWN = 0x10,
        TRAP_SPD_DOWN = 0x20,
        COMBO_SPD_UP = 0x40,
        ITEM_SPD_UP = 0x80,
        ABILITY_ATK_UP = 0x100,
        ATTR_COEF_UP = 0x200,
        COMBO_DEF_UP = 0x400,
        RAKURAI_ATK_UP = 0x800,
        GIANT_ATK_UP = 0x1000,
        MAKIBISHI_ATK_UP = 0x2000,
        SP_ATK_UP = 0x4000,
        SP_DEF_UP = 0x8000
    }
    /// <summary>
    /// Private list of six icon effects with values 0 to 5, in the order listed.
    /// </summary>
    private enum IconEffectNames {
        POWER_DOWN,
        POWER_UP,
        SPEED_DOWN,
        SPEED_UP,
        ATTR_COEF_UP,
        DEFENCE_UP
    }
    /// <summary>
    /// Within every element group, members run fire, water, wood, light, dark, so an element keeps
    /// the same offset from its group's first member. For example, SKILLBACK_WOOD is SKILLBACK_FIRE
    /// + 2, which is 39. In the friend lariat groups, the unsuffixed members form the first group.
    /// </summary>
    public enum PART_EFC {
        PILLAR_S,
        PILLAR,
        SKILLCHARGE_FIRE,
        SKILLCHARGE_WATER,
        SKILLCHARGE_WOOD,
        SKILLCHARGE_LIGHT,
        SKILLCHARGE_DARK,
        FRIEND_LARIATLV1,
        FRIEND_LARIATLV2,
        FRIEND_LARIATLV3,
        FRIEND_LARIATLV4,
        FRIEND_LARIATLV1_WATER,
        FRIEND_LARIATLV2_WATER,
        FRIEND_LARIATLV3_WATER,
        FRIEND_LARIATLV4_WATER,
        FRIEND_LARIATLV1_WOOD,
        FRIEND_LARIATLV2_WOOD,
        FRIEND_LARIATLV3_WOOD,
        FRIEND_LARIATLV4_WOOD,
        FRIEND_LARIATLV1_LIGHT,
        FRIEND_LARIATLV2_LIGHT,
        FRIEND_LARIATLV3_LIGHT,
        FRIEND_LARIATLV4_LIGHT,
        FRIEND_LARIATLV1_DARK,
        FRIEND_LARIATLV2_DARK,
        FRIEND_LARIATLV3_DARK,
        FRIEND_LARIATLV4_DARK,
        SHOT_BACKLIGHT_FIRE,
        SHOT_BACKLIGHT_WATER,
        SHOT_BACKLIGHT_WOOD,
        SHOT_BACKLIGHT_LIGHT,
        SHOT_BACKLIGHT_DARK,
        HOMINGTRAIL_FIRE,
        HOMINGTRAIL_WATER,
        HOMINGTRAIL_WOOD,
        HOMINGTRAIL_LIGHT,
        HOMINGTRAIL_DARK,
        SKILLBACK_FIRE,
        SKILLBACK_WATER,
        SKILLBACK_WOOD,
        SKILLBACK_LIGHT,
        SKILLBACK_DARK,
        SKILLTRAIL_FIRE,
        SKILLTRAIL_WATER,
        SKILLTRAIL_WOOD,
        SKILLTRAIL_LIGHT,
        SKILLTRAIL_DARK,
        BOSS_BACKFIRE_FIRE,
        BOSS_BACKFIRE_WATER,
        BOSS_BACKFIRE_WOOD,
        BOSS_BACKFIRE_LIGHT,
        BOSS_BACKFIRE_DARK,
        FRIEND_ATTACK_EXECUTE,
        CARA_MOVE_TAIL,
        ROPE_CURE_STAR,
        RED_THUNDER_ROPE,
        SPOT_LIGHT,
        PVP_FOOTCIRCLE_PC,
        PVP_FOOTCIRCLE_EN,
        PVP_SPECIAL_START,
        /// <summary>
        /// CNT is 60, the number of effect members before it.
        /// </summary>
        CNT
    }
    /// <summary>
    /// WAIT is 0, ACTIVE is 1 and CNT is 2.
    /// </summary>
    public enum SHIELD_STS {
        WAIT,
        ACTIVE,
        CNT
    }
}
