/*
 * Holds per-skill battle state, nested in SeqBattle: each class derives from SpAttackVar1vs1
 * (attacker and receiver) or SpAttackVar1vsNone (attacker only) and keeps the facing, stand
 * distances, hit radii, damage values and effect wrappers one special attack needs while it plays.
 * Every constructor or Initialize override calls the base Initialize first and only then reads
 * sizes, positions or statuses. Some classes create their SpSkillEffect wrappers in Initialize and
 * release them in ClearEffects or CleanExecutionInfo; others leave them null for the calling
 * sequence to assign. The separate Const classes hold fixed tuning values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SeqBattle : UIBase {

    /// <summary>
    /// Classes that only override Initialize have no constructor here, so the caller must call
    /// Initialize before using the effect wrappers, facing or setup point.
    /// </summary>
    private class DoubleBurialInfo : SpAttackVar1vs1 {
        public const float SWING_RADIUS = 175.0f; //演出での振り回す判定の半径
        public SpSkillEffect<PiranianBrace> PiranianBrace = null;
        public SpSkillEffect<CommonPunishmentX> PunishmentX = null;
        public Vector2 PunishmentXSetupPos;

        public int directionModifier = 1;//クリティカルと同方向の場合そのまま、異なる場合にxインバートを用意
        public int skillDmg = 0;
        public ChrStatus.ToggleEffectsParam AtkEffectsParam = null;
        public ChrStatus.ToggleEffectsParam RcvEffectsParam = null;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            // Setup point for the X effect, 200 units straight below RING_CENTER_POS2.
            PunishmentXSetupPos = NIKU.RING_CENTER_POS2 + Vector2.down * 200f;
            // Facing comes from which half of the ring the receiver starts in; x = 0 counts as the
            // right side and gives 1, and x = -10 gives -1.
            directionModifier = (rcvInitialPos.x >= 0) ? 1 : -1;
            // Both wrappers are parented to the BulletManager object, so they stay in place
            // instead of following either character; ClearEffects releases the pair.
            PiranianBrace = new SpSkillEffect<PiranianBrace>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
            PunishmentX = new SpSkillEffect<CommonPunishmentX>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "PunishmentX");
            // Resets the running damage total so it starts at zero for each use of the skill.
            totalDamage = 0;
        }

        public void ClearEffects() {
            PiranianBrace.SafeDestroy();
            PunishmentX.SafeDestroy();
        }
    }

    private class GodKinnikuDriverInfo : SpAttackVar1vs1 {
        /// <summary>
        /// Both positions are read from the statuses on every access, so they track movement during
        /// the attack rather than the starting point.
        /// </summary>
        public UnityEngine.Vector3 atkPos { get { return atkStatus.nowpos; } }
        public UnityEngine.Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        public List<ChrStatus> hitChrList = null;

        public SpSkillEffect<GameObject> angelRingEffect = null;
        public SpSkillEffect<GameObject> angelRingShadowEffect = null;
        public SpSkillEffect<BackGroundLineAnim> BGEffect = null;
        public SpSkillEffect<GameObject> charaEffect = null;

        /// <summary>
        /// Only the hit list is created here; the four effect wrappers stay null until the sequence
        /// assigns them.
        /// </summary>
        public GodKinnikuDriverInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            hitChrList = new List<ChrStatus>();
            angelRingEffect = null;
            angelRingShadowEffect = null;
            BGEffect = null;
            charaEffect = null;
        }
    }
    private class GodKinnikuDriverConst {
        /// <summary>
        /// The angel ring is scaled between these two vectors in x and y only; z stays at 1 in
        /// both.
        /// </summary>
        public static readonly Vector3 AngelRingMinScale = new Vector3(0.1f, 0.1f, 1f);
        public static readonly Vector3 AngelRingMaxScale = new Vector3(1.6f, 1.6f, 1f);
        public const float HitAreaSize = 190.0f;
        public const float CharaSetAreaSize = 400.0f;
        /// <summary>
        /// Start (0, -250) and end (0, 150) are 400 units apart, the same as CharaSetAreaSize.
        /// </summary>
        public static readonly Vector2 CharaSetStartPos = Vector2.up * -250f;
        public static readonly Vector2 CharaSetEndPos = Vector2.up * 150f;
    }

    private class GarlicCologneInfo : SpAttackVar1vs1 {
        public const int AreaHitNum = 3;
        public const float SmellRadius = 102f;
        public const float DownAngle = -90f;

        public int skillDamage = 0;
        public int[] TargetCharaIds = null;
        public List<ChrStatus> TargetCharaList = new List<ChrStatus>();
        public List<int> HitCharaIdList = new List<int>();
        public SpSkillEffect<Combo_6601> GassEffect = null;
        public SpSkillEffect<GameObject> SmellEffect = null;
        public SpSkillEffect<GameObject> GarlicEffect = null;

        /// <summary>
        /// Checks the receiver's current y against a fixed 85, so the result can change as the
        /// receiver moves.
        /// </summary>
        public bool isTargetRingCenterUp {
            get {
                return (rcvPos.y > 85f);
            }
        }

        /// <summary>
        /// Scales with both characters' sizes; for sizes 100 and 80 this gives 162, and
        /// LastStandWidth gives 360.
        /// </summary>
        public float FirstStandWidth {
            get {
                return ((atkSize + rcvSize) * 0.9f);
            }
        }

        public float LastStandWidth {
            get {
                return ((atkSize + rcvSize) * 2f);
            }
        }

        public UnityEngine.Vector3 atkPos { get { return atkStatus.nowpos; } }
        public UnityEngine.Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        /// <summary>
        /// Offsets the hand from the attacker's live position by 0.75 of its size to the left and
        /// half its size down, e.g. size 100 gives (-75, -50) from the attacker.
        /// </summary>
        public UnityEngine.Vector3 HandPos { get { return atkPos + (Vector3.left * atkSize * 0.75f) + (Vector3.down * atkSize * 0.5f); } }

        /// <summary>
        /// The lists already exist from their field initialisers and are cleared here rather than
        /// replaced; TargetCharaIds is left null for the sequence to fill.
        /// </summary>
        public GarlicCologneInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            skillDamage = 0;
            TargetCharaList.Clear();
            TargetCharaIds = null;
            HitCharaIdList.Clear();
            GassEffect = null;
            SmellEffect = null;
            GarlicEffect = null;
        }
    }

    private class SaintRagingOxInfo : SpAttackVar1vs1 {
        public const float DISTANCE_FROM_ROPE = 80f;
        public const float SPRING_SCALE = 1.0f;
        public SpSkillEffect<SaintPhoenix> Body = null;
        public SpSkillEffect<CommonRope> RopeEfc = null;
        public SpSkillEffect<GameObject> ShineParticle = null;

        public int directionModifier = 1;//クリティカルと同方向の場合そのまま、異なる場合にxインバートを用意
        public bool isWeakPoint = false;
        public int skillDmg = 0;
        public ChrStatus.ToggleEffectsParam AtkEffectsParam = null;
        public ChrStatus.ToggleEffectsParam RcvEffectsParam = null;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            // Unlike DoubleBurialInfo, facing is measured against the attacker's starting x, not
            // the ring centre: receiver at x 50 and attacker at x 100 gives -1, and equal x gives
            // 1.
            directionModifier = (rcvInitialPos.x >= atkInitialPos.x) ? 1 : -1;
            // Body and the shine particle hang under the attacker's character transform so they
            // move with it, while the rope is parented to the BulletManager object; ClearEffects
            // releases all three.
            Body = new SpSkillEffect<SaintPhoenix>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
            RopeEfc = new SpSkillEffect<CommonRope>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "CommonRope");
            ShineParticle = new SpSkillEffect<GameObject>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Shine");
        }

        public void ClearEffects() {
            Body.SafeDestroy();
            RopeEfc.SafeDestroy();
            ShineParticle.SafeDestroy();
        }
    }
    private class LoveKumoRopeInfo : SpAttackVar1vs1 {
        public int skillDamage = 0;
        public SpSkillEffect<LoveKumoRopeTempt> HeatTemptEffect = null;
        public SpSkillEffect<KumoRope> ropeEffect = null;
        public SpSkillEffect<LoveKumoRopeFascinate> FascinateEffect = null;
        public SpSkillEffect<ColorObject> BlackOutEffect = null;
        public SpSkillEffect<LoveKumoRopeHitEffect> HitEffect = null;
        public SpSkillEffect<LoveKumoRopeHeartBreak> HeartBreakEffect = null;
        public bool isBossLastHit {
            get {
                // Evaluated on every read; true only when the receiver passes ChkCharaCom, has hit
                // points at or below zero and is flagged isLBoss, so a boss at 1 HP still gives
                // false.
                return ChkCharaCom(rcvId) && rcvStatus.getHitpoint() <= 0 && rcvStatus.isLBoss;
            }
        }

        public LoveKumoRopeInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            HeatTemptEffect = null;
            ropeEffect = null;
            FascinateEffect = null;
            BlackOutEffect = null;
            HitEffect = null;
            HeartBreakEffect = null;
        }
    }

    private class KingGermanSuplexInfo : SpAttackVar1vs1 {
        public const float JUMP_TIME = 0.6f;
        /// <summary>
        /// Front and back sort priorities differ by 10, so anything given FRONT_PRIORITY draws
        /// above what uses BACK_PRIORITY.
        /// </summary>
        public const int FRONT_PRIORITY = 710;
        public const int BACK_PRIORITY = 700;
        /// <summary>
        /// The int cast drops any fraction from NikuMath.MulIntFloat, so the radius is always a
        /// whole number even though it is returned as a float.
        /// </summary>
        public float shockWaveRadius { get { return (int)NikuMath.MulIntFloat(178, 0.9f); } }
        
        public int DirectionModifier = 1;//クリティカルと同方向の場合そのまま、異なる場合にxインバートを用意
        public UnityEngine.Transform topLayer = null;
        public bool isWeakPoint = false;
        public int skillDmg = 0;
        public SpSkillEffect<ChaosPowerUp> PowerUpEffect = null;
        public SpSkillEffect<KingGermanLightning> Lightning = null;
        public ChrStatus.ToggleEffectsParam AtkEffectsParam = null;
        
        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            // Same rule as DoubleBurialInfo: receiver starting at x >= 0 gives 1, otherwise -1.
            DirectionModifier = (rcvInitialPos.x >= 0) ? 1 : -1;
            PowerUpEffect = new SpSkillEffect<ChaosPowerUp>(
                atkBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Main
            );
            Lightning = new SpSkillEffect<KingGermanLightning>(
                BulletManager.Instance.gameObject,
                SpSkillEffectPrefabType.Other,
                "Lightning"
            );
            // Only the attacker's toggle parameters are built here, with BackFire switched off.
            AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            AtkEffectsParam.BackFire = false;
        }

        public void ClearEffects() {
            PowerUpEffect.SafeDestroy();
            Lightning.SafeDestroy();
        }
    }

    //=============================================================================

    //バチクソ用
    private class IronClawInfo : SpAttackVar1vs1 {
        public bool hitWeak = false;
        public int hitDamage = 0;
        public float standLength = 0;
        public bool isLeftStand = false;
        public SpSkillEffect<IronClawEffect> handObject = null;

        /// <summary>
        /// Stand distance is 1.2 times the summed sizes, e.g. 100 and 80 give 216; a receiver
        /// exactly at x = 0 counts as standing on the right.
        /// </summary>
        public IronClawInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            standLength = ((atkSize + rcvSize) * 1.2f);
            isLeftStand = (rcvPos.x < 0) ? true : false;
        }
    }

    private class KillerKeyLockInfo : SpAttackVar1vs1 {

        public int skillDamage = 0;

        /// <summary>
        /// Both widths are read live and are 0.7 of each character's own size, e.g. size 100 gives
        /// 70.
        /// </summary>
        public float atkStandWidth {
            get {
                return atkSize * 0.7f;
            }
        }

        public float rcvStandWidth {
            get {
                return rcvSize * 0.7f;
            }
        }

        public KillerKeyLockInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            skillDamage = 0;
        }
    }

    private class ManjiKatameInfo : SpAttackVar1vs1 {
        public bool targetRingLeftFlg = false;
        public bool atkRingLefFlg = false;
        public SpSkillEffect<GameObject> goldenMedalEffect = null;
        public SpSkillEffect<GameObject> starEffect = null;
        public UISpriteAnimation starEffectAnimation = null;

        public ManjiKatameInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            // The receiver's side uses its current x but the attacker's uses its starting x; in
            // both, x = 0 counts as the left side.
            targetRingLeftFlg = (0.0f >= rcvPos.x) ? true : false;
            atkRingLefFlg = (0.0f >= atkInitialPos.x) ? true : false;
            goldenMedalEffect = null;
            starEffect = null;
            starEffectAnimation = null;
        }
    }

    #region 【FTB】

    private class FirstAndLastTowerBridgeInfo : SpAttackVar1vs1 {
        public const int oneHitNum = 5;
        public float ThrowLen = 0;
        public static readonly Vector3 HoleScale = new Vector3(1.5f, 1.5f, 1f);
        /// <summary>
        /// Each inner list is a start and end point for one chop, taken in index order; starts and
        /// ends are pushed ChopBufferPosValue (65) along upLeft (1, -0.65) or downLeft (-1, -0.65),
        /// e.g. the first start is RingTopLeft moved by (-65, -42.25). Using the const and the
        /// static properties here is fine because neither depends on field initialisation order.
        /// </summary>
        private static readonly List<List<Vector3>> ChopPosDataList = new List<List<Vector3>>() {
            new List<Vector3> () {
                (NIKU.RingTopLeft + downLeft * ChopBufferPosValue), (NIKU.RingMiddleRight + upLeft * ChopBufferPosValue)
            },
            new List<Vector3> () {
                (NIKU.RingTopRight + upLeft * ChopBufferPosValue), (NIKU.RingMiddleLeft + downLeft * ChopBufferPosValue)
            },
            new List<Vector3> () {
                (NIKU.RingBottomCenter + Vector2.down * ChopBufferPosValue), (NIKU.RING_CENTER_POS3)
            }
        };
        private const float ChopBufferPosValue = 65;
        /// <summary>
        /// Raises RING_CENTER_POS2 by 0.55 of the summed heights; sizeH 100 and 80 move it 99 units
        /// up.
        /// </summary>
        public Vector2 RingSemiCenter { get { return NIKU.RING_CENTER_POS2 + Vector2.up * (atkStatus.sizeH + rcvStatus.sizeH) * 0.55f; } }
        /// <summary>
        /// Attacker's full size plus half the receiver's, e.g. 100 and 80 give 140.
        /// </summary>
        public float BriddgeHeight {
            get {
                return atkSize + (rcvSize * 0.5f);
            }
        }

        private static Vector2 upLeft {
            get {
                return new Vector2(1, -0.65f);
            }
        }

        private static Vector2 downLeft {
            get {
                return new Vector2(-1, -0.65f);
            }
        }

        /// <summary>
        /// Returns the start point of the first chop pair, or Vector3.zero if the list or that pair
        /// is empty.
        /// </summary>
        public Vector3 SimEndPos {
            get {
                if (ChopPosDataList.Count <= 0 || ChopPosDataList[0].Count <= 0)
                    return Vector3.zero;

                return ChopPosDataList[0][0];
            }
        }

        public int ChopPosListCount {
            get {
                return ChopPosDataList.Count;
            }
        }

        /// <summary>
        /// An index at or past the pair count, or an empty pair, returns Vector3.zero instead of
        /// throwing; only the upper bound is checked.
        /// </summary>
        public Vector3 GetChopStartPos(int index) {
            if (ChopPosDataList.Count <= index || ChopPosDataList[index].Count <= 0)
                return Vector3.zero;

            return ChopPosDataList[index][0];
        }

        /// <summary>
        /// Only the outer count is checked, so this relies on every pair holding two points, which
        /// all three do.
        /// </summary>
        public Vector3 GetChopEndPos(int index) {
            if (ChopPosDataList.Count <= index)
                return Vector3.zero;

            return ChopPosDataList[index][1];
        }

        public int FirstDamage = 0;
        public bool IsHitWeakPoint = false;
        public int HitDamage = 0;
        public SpSkillEffect<GameObject> RingHoleEffect = null;
        public UISprite RingHoleSprite = null;
        public SpSkillEffect<GameObject> BgEffect = null;
        public SpSkillEffect<GameObject> RobinEffect = null;
        public UISprite RobinSprite = null;
        public SpSkillEffect<ColorObject> WhiteFadeEffect = null;
        public SpSkillEffect<GameObject> BubbleTrailEffect = null;
        public SpSkillEffect<GameObject> EnemyBubbleEffect = null;
        public SpSkillEffect<GameObject> DropPaticleEffect = null;


        public float SprSpFilterBaseAlpha = 0;

        /// <summary>
        /// Strictly greater than zero, so a receiver starting at x = 0 is treated as not on the
        /// right.
        /// </summary>
        public bool IsInitEnemyRingRignt {
            get {
                return rcvInitialPos.x > 0;
            }
        }

        public FirstAndLastTowerBridgeInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            IsHitWeakPoint = false;
            HitDamage = 0;
            FirstDamage = 0;
            // Throw distance is 0.9 of the summed sizes, the same formula as
            // GarlicCologneInfo.FirstStandWidth.
            ThrowLen = ((atkSize + rcvSize) * 0.9f);
        }
    }
    #endregion

    /// <summary>
    /// Attacker-only state: there is no receiver id, and the three effect wrappers start null for
    /// the sequence to assign.
    /// </summary>
    public class FlyingSwordfishInfo : SpAttackVar1vsNone {
        public SpSkillEffect<GameObject> EffectAura = null;
        public SpSkillEffect<GameObject> EffectTrail = null;
        public SpSkillEffect<GameObject> EffectHit = null;

        public FlyingSwordfishInfo(int _atkId) {
            Initialize(_atkId);
            EffectAura = null;
            EffectTrail = null;
            EffectHit = null;
        }
    }

    private class AvalancheDoubleArmSuplexInfo : SpAttackVar1vs1 {
        public SpSkillEffect<GameObject> screwEff = null;
        const float RingPostULX = -323;
        const float RingPostULY = 455;
        const float RingPostBRX = 323;
        const float RingPostBRY = -285;

        /// <summary>
        /// Corner posts in order top-left, top-right, bottom-right, bottom-left; the ring is
        /// symmetric in x (±323) but not in y (455 and -285).
        /// </summary>
        static List<Vector2> RingPostPosList = new List<Vector2>() {
            new Vector2(RingPostULX, RingPostULY),
            new Vector2(RingPostBRX, RingPostULY),
            new Vector2(RingPostBRX, RingPostBRY),
            new Vector2(RingPostULX, RingPostBRY),
        };

        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        public Dictionary<int, SimpleTuple<ChrStatus, Vector2, bool, int>> hitIdDict = new Dictionary<int, SimpleTuple<ChrStatus, Vector2, bool, int>>();

        public Vector2 ScatterCenter { get; set; }
        public Vector2 NearestPost { get; set; }

        public bool isHitWeak = false;
        public int oneHitDamage = 0;

        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);

            // The weak-point result must be known before damage, because the per-hit damage below
            // is chosen with it.
            isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);

            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            // The total is the receiver's skill damage truncated to int, kept apart from the
            // weak-point-adjusted per-hit value.
            totalDamage = (int)rcvStatus.getSklDmage();
        }

        /// <summary>
        /// Linear scan over the four posts; the strict comparison keeps the earlier post on a tie,
        /// so from (0, 0), where both bottom posts are about 431 away against about 558 for the top
        /// ones, the result is bottom-right (323, -285).
        /// </summary>
        public Vector2 GetNearestPostPos(Vector2 nowPos) {
            Vector2 nearestPos = Vector2.zero;
            float minLength = float.PositiveInfinity;

            foreach (Vector2 postPos in RingPostPosList) {
                float currentDistance = Vector2.Distance(postPos, nowPos);
                if (currentDistance < minLength) {
                    minLength = currentDistance;
                    nearestPos = postPos;
                }
            }

            return nearestPos;
        }

        /// <summary>
        /// Releases only the screw effect; the hit dictionary and other fields are left as they
        /// are.
        /// </summary>
        public void CleanExecutionInfo() {
            screwEff.SafeDestroy();
        }
    }

    private class PharaohCurseHeadInfo : SpAttackVar1vs1 {
        public SpSkillEffect<GameObject> HeadEffect = null;
        public UISpriteAnimation HeadEffectAnimation = null;
        public List<int> HitCharaIDList = null;

        public int TargetHitCount = 0;

        /// <summary>
        /// Starts with an empty hit-id list and a zero hit count;
        /// PharaohCurseHeadConst.TargetHitMaxCount sets the upper figure of 5 for that count.
        /// </summary>
        public PharaohCurseHeadInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);

            HeadEffect = null;
            HeadEffectAnimation = null;
            HitCharaIDList = new List<int>();
            TargetHitCount = 0;
        }
    }

    private class PharaohCurseHeadConst {
        public const int TargetHitMaxCount = 5;
    }

    private class DogEarCrashConst {
        public const int OtherHitCount = 4;
        public const int LastHitCount = 12;
    }

    private class DogEarCrashInfo : SpAttackVar1vs1 {
        public int firstDamage = 0;
        public bool hitWeak = false;
        public int hitDamage = 0;
        public float standLength = 0;
        public bool isLeftStand = false;
        public SpSkillEffect<DogEarCrashEffect> effectObject = null;

        public DogEarCrashInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            // Uses sizeH from both statuses rather than atkSize/rcvSize; heights 100 and 80 give
            // 126. firstDamage is not reset and stays at its field default of 0.
            standLength = (atkStatus.sizeH + rcvStatus.sizeH)*0.7f;
            isLeftStand = (rcvPos.x < 0) ? true : false;
        }
    }

    private class ChoujinEncyclopediaInfo : SpAttackVar1vs1 {

        public SpSkillEffect<SutekaseShogun> effect;
        public bool isWeakPoint = false;
        public int skillDmg = 0;

        public int directionModifier = 1;//クリティカルと同方向の場合そのまま、異なる場合にxインバートを用意

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
            // The effect is parented to the attacker's character transform, so it follows the
            // attacker; ClearEffects releases it.
            effect = new SpSkillEffect<SutekaseShogun>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
            directionModifier = (rcvInitialPos.x >= 0) ? 1 : -1;
        }

        public void ClearEffects() {
            effect.SafeDestroy();
        }
    }

    private class TragicalValentineInfo : SpAttackVar1vs1 {

        /// <summary>
        /// Radius grows with skill rank from 140 up to 280, i.e. 1, 1.25, 1.625 and 2 times the
        /// rank 1 value; ranks outside 1 to 4 make the lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float> {
            { 1, 140.0f },
            { 2, 175.0f },
            { 3, 227.5f },
            { 4, 280.0f }
        };

        public const int MinimumNumberOfChocolate = 3;

        public const float RingPostULX = -323;
        public const float RingPostULY = 455;
        public const float RingPostBRX = 323;
        public const float RingPostBRY = -285;

        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }
        /// <summary>
        /// Reads the table with the skill's own rank, so the same rule on ranks 1 to 4 applies.
        /// </summary>
        public float hitAreaRadius { get { return RankHitAreaRadiusDict[skillRank]; } }

        public SpSkillEffect<TragicalValentineBowl> skillEff = null;
        public SpSkillEffect<TragicalValentineMixer> mixerEff = null;
        public Dictionary<int, SpSkillEffect<TragicalValentineChocolate>> targetChocolates = null;
        public List<SpSkillEffect<TragicalValentineChocolate>> dummyChocolates = null;
        public List<SimpleHitInformation> targetList = null;

        public bool isHitWeak = false;
        public int oneHitDamage = 0;

        public static float GetHitAreaRadiusByRank(int rank) {
            return RankHitAreaRadiusDict[rank];
        }

        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);

            isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);

            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage = (int)rcvStatus.getSklDmage();
        }

        /// <summary>
        /// Both chocolate collections start null, so they must be assigned before this runs; each
        /// is emptied after its effects are released, so a second call finds no chocolates to
        /// release.
        /// </summary>
        public void CleanExecutionInfo() {
            skillEff.SafeDestroy();
            mixerEff.SafeDestroy();
            foreach (var chocolate in targetChocolates) {
                chocolate.Value.SafeDestroy();
            }
            targetChocolates.Clear();
            foreach (var chocolate in dummyChocolates) {
                chocolate.SafeDestroy();
            }
            dummyChocolates.Clear();
        }
    }

    private class ChoujinBowlingInfo : SpAttackVar1vsNone {

        public ChrStatus.ToggleEffectsParam AtkEffectsParam = null;
        public SpSkillEffect<BowlingBaracuda> Baracuda = null;
        public SpSkillEffect<GameObject> Warsman;

        public Vector2 atkStartPos;

        public Dictionary<int, int> PinIds = null;
        public List<int> rcvIds = null;
        public List<SpSkillEffect<GameObject>> Pins;

        public bool isRolling = false;

        public List<float> PinXPos;
        public List<float> PinYPos;

        public override void Initialize(int _atkId) {
            base.Initialize(_atkId);
            // The attacker starts from a fixed (0, -190), and the Baracuda effect is scaled to
            // 0.56 × 0.7 = 0.392.
            atkStartPos = new Vector2(0, -190);
            AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            AtkEffectsParam.BackFire = false;
            Baracuda = new SpSkillEffect<BowlingBaracuda>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
            Baracuda.localScale = Vector3.one * 0.56f * 0.7f;
            Warsman = new SpSkillEffect<GameObject>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Warsman");

            PinIds = new Dictionary<int, int>();
            rcvIds = new List<int>();
            Pins = new List<SpSkillEffect<GameObject>>();

            int curColumnNum = 0;
            int RowNum = 1;
            float rowDifference = FA_SHOT_OFSY;
            float colDistance = 70f;
            
            float oddStartPos = 0f;
            float evenStartPos = -colDistance / 2;

            PinXPos = new List<float>();
            var ring = SeqBattle.Instance.G_Ring;            
            // Every target character gets one pin parented to its own character transform, and
            // PinIds maps its chrid to that pin's index in Pins; a chrid seen twice would make
            // Dictionary.Add throw.
            ring.ChrList.ForEach((checkSts) => {
                if (checkSts.isTargetChr()) {
                    rcvIds.Add(checkSts.chrid);
                    PinIds.Add(checkSts.chrid, Pins.Count);
                    Pins.Add(new SpSkillEffect<GameObject>(
                        checkSts.chrBall.G_TransChrBase.gameObject,
                        SpSkillEffectPrefabType.Other,
                        "Pin"
                    ));
                    // Pin scale is the inverse of the character's chrScale, e.g. chrScale 2 gives
                    // 0.5.
                    Pins[PinIds[checkSts.chrid]].localScale = Vector3.one / checkSts.chrScale;
                    // Pins are laid out as a triangle, row n holding n pins; odd rows start at x 0
                    // and even rows at -35, so rows come out centred.
                    float curOddStart = (RowNum % 2 == 0) ? evenStartPos : oddStartPos;
                    float curOffset = 0f;
                    if (curColumnNum > 0) {
                        // Columns alternate right then left of the row start in 70 unit steps:
                        // columns 0 to 4 give 0, +70, -70, +140, -140, so row 3 gets x values 0,
                        // 70 and -70.
                        curOffset = ((curColumnNum % 2) == 1 ? colDistance : -colDistance) * Mathf.Ceil(curColumnNum / 2f);
                    }
                    PinXPos.Add(curOddStart + curOffset);
                    curColumnNum++;
                    // Once a row is full, RowNum moves on; after 6 pins it ends at 4, and after 4
                    // pins it ends at 3 with that row only partly filled.
                    if (curColumnNum >= RowNum) {
                        RowNum++;
                        curColumnNum = 0;
                    }
                }
            });
            
            // Moves the first row down by one row spacing per row counted, so the last row lands
            // near y 370; with 6 pins, rows 1 to 3 get 370 - 3d, 370 - 2d and 370 - d, where d is
            // FA_SHOT_OFSY.
            float startPos = 370f - rowDifference * (RowNum-1);
            PinYPos = new List<float>();
            RowNum = 1;
            // The inner loop always fills whole rows without checking the count, so PinYPos can
            // hold more entries than PinXPos; 4 pins give 4 x values and 6 y values. With no
            // targets, neither list gets entries.
            for (int i = 0; i < PinXPos.Count;) {
                for (int j = 0; j < RowNum; j++) {
                    PinYPos.Add(startPos + rowDifference * (RowNum - 1));
                    i++;
                }
                RowNum++;
            }
        }

        /// <summary>
        /// Releases Baracuda, Warsman and every pin, then empties Pins; PinIds, rcvIds and the
        /// position lists keep their contents.
        /// </summary>
        public void ClearEffects() {
            Baracuda.SafeDestroy();
            Warsman.SafeDestroy();
            Pins.ForEach((obj) => {
                obj.SafeDestroy();
            });
            Pins.Clear();
        }
    }
    
    private class ReturnOfBrocken2Const {
        public const float PostMoveSpeed = 60.0f;
        public const float PushMoveSpeed = 35.0f;
        public const float HitAreaSize = 155.0f;
        public const double LifeReduceValue = 0.5;
        public const int MinValue = 20000;
        public const int MaxValue = 40000;
        public const float AttackRateSmall = 1.50f;
        public const float AttackRateMedium = 2.30f;
        public const float AttackRateBig = 3.00f;
    }

    private class ReturnOfBrocken2Info : SpAttackVar1vsNone {
        private const float PushLength = 10.0f;

        /// <summary>
        /// Each key maps to a 10 unit step in that direction, so RopePushOffsetPos is always 10
        /// units long.
        /// </summary>
        private static readonly Dictionary<NIKU_ENUMS.NIKUDIR, Vector3>
        _PushOffsetDic = new Dictionary<NIKU_ENUMS.NIKUDIR, Vector3> {
            { NIKU_ENUMS.NIKUDIR.UP, Vector3.up * 10.0f },
            { NIKU_ENUMS.NIKUDIR.RT, Vector3.right * 10.0f },
            { NIKU_ENUMS.NIKUDIR.DW, Vector3.down * 10.0f },
            { NIKU_ENUMS.NIKUDIR.LT, Vector3.left * 10.0f },
        };

        public List<ChrStatus> pushChrList = null;
        public List<ChrStatus> hitAllChrList = null;

        public SpSkillEffect<ReturnOfBrocken2MoveEffect> moveEffectObject = null;
        public SpSkillEffect<ReturnOfBrocken2AttackEffect> attackEffectObject = null;
        public SpSkillEffect<GameObject> shineEffect = null;
        public SpSkillEffect<CharaFlash> chrFlashEffectObj = null;

        public float attackRate = 1.0f;

        public ReturnOfBrocken2Info(int _atkId) {
            base.Initialize(_atkId);
            pushChrList = new List<ChrStatus>();
            hitAllChrList = new List<ChrStatus>();
            attackRate = 1.0f;
        }

        /// <summary>
        /// Divides length by per-frame movement to get a frame count, then scales it by the
        /// constant; 120 at 60 per frame gives 2 frames, about 0.0331. A per-frame length of zero
        /// yields infinity, or NaN when the length is also zero.
        /// </summary>
        public float GetMoveTime(float _moveLength, float _perFrameMoveLength) {
            return 0.01656659f * _moveLength / _perFrameMoveLength;
        }

        /// <summary>
        /// Looks up the rope nearest the attacker's current position; a direction outside the four
        /// keys would make the lookup throw.
        /// </summary>
        public Vector3 RopePushOffsetPos { get { return _PushOffsetDic[NikuMath.GetNearestRope(atkPos)]; } }
    }
    private partial class KenkaSappouInfo : SpAttackVar1vs1 {
        /// <summary>
        /// Same post corners as AvalancheDoubleArmSuplexInfo, declared again here as private
        /// constants.
        /// </summary>
        const float RingPostULX = -323;
        const float RingPostULY = 455;
        const float RingPostBRX = 323;
        const float RingPostBRY = -285;

        public SpSkillEffect<KenkaSappouRope> mainEff = null;
        public SpSkillEffect<KenkaSappouBind> bindEff = null;
        public SpSkillEffect<GameObject> spinEff = null;
        public SpSkillEffect<CommonRope> ringRopeEff = null;
        public ChrStatus.ToggleEffectsParam simpleParam = null;
        /// <summary>
        /// Nullable and private, so it starts with no value and only members of this class can set
        /// or read it.
        /// </summary>
        Vector2? directionToEnemy = null;
        public bool isHitWeak = false;
        public int oneHitDamage = 0;
    }
}
