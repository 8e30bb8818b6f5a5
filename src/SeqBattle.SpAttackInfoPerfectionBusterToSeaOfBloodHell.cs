/*
 * Holds per-attack state for a group of special skills inside the SeqBattle partial class. Each
 * skill has an Info class and may also have a Const class of hit counts, names and ring geometry.
 * Every Info class derives from SpAttackVar1vs1 (attacker and receiver) or SpAttackVar1vsNone
 * (attacker only), and the base Initialize must run before anything reads atkStatus, rcvStatus,
 * atkBall, rcvBall or the initial positions. Some classes do this from a constructor and others by
 * overriding Initialize, after which they take snapshots of sides, distances and damage, while
 * position properties read live values on each access. Effect handles are either created in
 * Initialize or start null, and every ClearEffects or CleanExecutionInfo method except
 * IguasuLockInfo's empty one destroys the handles its class holds.
 */
using Niku;
using System;
using System.Collections.Generic;
using UnityEngine;



public partial class SeqBattle : UIBase
{
    private partial class PerfectionBusterInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// The three-argument Color constructor sets full red and green, zero blue and alpha 1.
        /// </summary>
        public static readonly Color ColorGold = new Color(1f, 1f, 0f);

        /// <summary>
        /// Points 140 units straight up, so adding it to a position changes only y, for example
        /// (10, 20, 0) becomes (10, 160, 0).
        /// </summary>
        public static readonly Vector3 centerOffset = Vector3.up * 140f;

        /// <summary>
        /// Shock-wave hit radius per skill rank, growing 78 to 156.
        /// </summary>
        public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>
        {
            { 1, 78f },
            { 2, 102f },
            { 3, 126f },
            { 4, 156f }
        };

        /// <summary>
        /// Reset to false in the constructor; nothing in this class sets it true.
        /// </summary>
        public bool isHitWeakPoint;

        /// <summary>
        /// Starts at 0 in the constructor and is not computed here.
        /// </summary>
        public int hitDamage;
        
        /// <summary>
        /// This and the three handles below are set to null in the constructor, and this class has
        /// no cleanup method for them.
        /// </summary>
        public SpSkillEffect<PerfectionBusterBGChange> bgChangeEffect;

        public SpSkillEffect<PerfectionBusterAnime> kanAnimeEffect;

        public SpSkillEffect<GameObject> flashEffect;

        public SpSkillEffect<GameObject> bombEffect;

        /// <summary>
        /// Worked example: attacker sizeH 100 and receiver sizeH 80 give 90 + 48 = 138.
        /// </summary>
        public float standWidth;

        /// <summary>
        /// Set from the attacker's atlas name, so it follows _atkId, not the receiver.
        /// </summary>
        public string characterAtlasName;

        /// <summary>
        /// Reads atkStatus.nowpos on every access, so it tracks the attacker as it moves, unlike
        /// the fixed atkInitialPos.
        /// </summary>
        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos
        {
            get
            {
                return rcvStatus.nowpos;
            }
        }

        /// <summary>
        /// Uses the starting positions, so later movement does not change the answer. Equal x gives
        /// false. For example, attacker at -100 and receiver at 50 gives true.
        /// </summary>
        public bool isEnemyOnRight
        {
            get
            {
                return rcvInitialPos.x > atkInitialPos.x;
            }
        }

        /// <summary>
        /// Example: skillRank 3 returns 126.
        /// </summary>
        public float shockWaveRadius
        {
            get
            {
                // Indexes by skillRank with no fallback. Ranks outside 1-4 throw
                // KeyNotFoundException.
                return rankShockWaveRadiusDict[skillRank];
            }
        }

        public PerfectionBusterInfo(int _atkId, int _rcvId)
        {
            // Initialize runs first because standWidth and the atlas lookup read atkStatus and
            // rcvStatus, which it sets up.
            Initialize(_atkId, _rcvId);
            isHitWeakPoint = false;
            hitDamage = 0;
            bgChangeEffect = null;
            kanAnimeEffect = null;
            flashEffect = null;
            bombEffect = null;
            // Standing gap: 90% of the attacker's sizeH plus 60% of the receiver's.
            standWidth = atkStatus.sizeH * 0.9f + rcvStatus.sizeH * 0.6f;
            // Only the attacker id is used for the lookup; the second argument is passed as null.
            UIAtlas sdChrAtlas = StageDataManager.Instance.GetSdChrAtlas(_atkId, null);
            // If no atlas is found, characterAtlasName stays null.
            if (sdChrAtlas != null)
            {
                characterAtlasName = sdChrAtlas.name;
            }
        }
    }

    private class RookSkyTwisterConst
    {
        /// <summary>
        /// The twenty points form one closed loop around the ring edge. Pos00 to Pos02 run along
        /// the top row toward +x, Pos03 to Pos07 go down the +x column, Pos08 to Pos12 run back
        /// along the bottom row, Pos13 to Pos17 climb the -x column, and Pos18 and Pos19 lead back
        /// to Pos00. So each ID sits beside the next, with Pos19 wrapping to Pos00.
        /// </summary>
        public enum MovePointID
        {
            Pos00,
            Pos01,
            Pos02,
            Pos03,
            Pos04,
            Pos05,
            Pos06,
            Pos07,
            Pos08,
            Pos09,
            Pos10,
            Pos11,
            Pos12,
            Pos13,
            Pos14,
            Pos15,
            Pos16,
            Pos17,
            Pos18,
            Pos19
        }

        /// <summary>
        /// Hit counts are fixed literals. Top and bottom each give 10, so both together give 20.
        /// </summary>
        public const int OtherHitCount = 1;

        public const int TopHitCount = 10;

        public const int BottomHitCount = 10;

        public const int ShotCount = 2;

        /// <summary>
        /// Matches the x spacing in BlockPosList, where neighbouring centres differ by 150 (for
        /// example 75 and 225).
        /// </summary>
        public const float BlockSizeX = 150f;

        /// <summary>
        /// Matches the y spacing in BlockPosList, where neighbouring rows differ by 175 (for
        /// example 347.5 and 522.5).
        /// </summary>
        public const float BlockSizeY = 175f;

        /// <summary>
        /// Exactly half of BlockSizeX. The two are separate literals, so changing one does not
        /// update the other.
        /// </summary>
        public const float BlockSizeXH = 75f;

        /// <summary>
        /// Exactly half of BlockSizeY, kept as its own literal like BlockSizeXH.
        /// </summary>
        public const float BlockSizeYH = 87.5f;

        /// <summary>
        /// Each of the four areas maps to nine consecutive points in loop order. RD and LD wrap
        /// through Pos19 to Pos00; LD, for example, runs Pos18, Pos19, Pos00 up to Pos06.
        /// Neighbouring lists overlap: RU and RD share Pos13 to Pos16. Only RU, RD, LD and LU have
        /// entries, so the indexer throws KeyNotFoundException for any other area.
        /// </summary>
        public static readonly Dictionary<NIKU_ENUMS.RING_AREA, MovePointID[]> BlockIdList = new Dictionary<NIKU_ENUMS.RING_AREA, MovePointID[]>
        {
            {
                NIKU_ENUMS.RING_AREA.RU,
                new MovePointID[]
                {
                    MovePointID.Pos08,
                    MovePointID.Pos09,
                    MovePointID.Pos10,
                    MovePointID.Pos11,
                    MovePointID.Pos12,
                    MovePointID.Pos13,
                    MovePointID.Pos14,
                    MovePointID.Pos15,
                    MovePointID.Pos16
                }
            },
            {
                NIKU_ENUMS.RING_AREA.RD,
                new MovePointID[]
                {
                    MovePointID.Pos13,
                    MovePointID.Pos14,
                    MovePointID.Pos15,
                    MovePointID.Pos16,
                    MovePointID.Pos17,
                    MovePointID.Pos18,
                    MovePointID.Pos19,
                    MovePointID.Pos00,
                    MovePointID.Pos01
                }
            },
            {
                NIKU_ENUMS.RING_AREA.LD,
                new MovePointID[]
                {
                    MovePointID.Pos18,
                    MovePointID.Pos19,
                    MovePointID.Pos00,
                    MovePointID.Pos01,
                    MovePointID.Pos02,
                    MovePointID.Pos03,
                    MovePointID.Pos04,
                    MovePointID.Pos05,
                    MovePointID.Pos06
                }
            },
            {
                NIKU_ENUMS.RING_AREA.LU,
                new MovePointID[]
                {
                    MovePointID.Pos03,
                    MovePointID.Pos04,
                    MovePointID.Pos05,
                    MovePointID.Pos06,
                    MovePointID.Pos07,
                    MovePointID.Pos08,
                    MovePointID.Pos09,
                    MovePointID.Pos10,
                    MovePointID.Pos11
                }
            }
        };

        /// <summary>
        /// Block centres lie on a 150 by 175 grid. x runs -375 to 375 and y runs -352.5 to 522.5,
        /// and no centre sits at x = 0 because the middle columns are at -75 and 75. Example: Pos05
        /// is at (375, -2.5).
        /// </summary>
        public static readonly Dictionary<MovePointID, Vector2> BlockPosList = new Dictionary<MovePointID, Vector2>
        {
            { MovePointID.Pos00, new Vector2(75f, 522.5f) },
            { MovePointID.Pos01, new Vector2(225f, 522.5f) },
            { MovePointID.Pos02, new Vector2(375f, 522.5f) },
            { MovePointID.Pos03, new Vector2(375f, 347.5f) },
            { MovePointID.Pos04, new Vector2(375f, 172.5f) },
            { MovePointID.Pos05, new Vector2(375f, -2.5f) },
            { MovePointID.Pos06, new Vector2(375f, -177.5f) },
            { MovePointID.Pos07, new Vector2(375f, -352.5f) },
            { MovePointID.Pos08, new Vector2(225f, -352.5f) },
            { MovePointID.Pos09, new Vector2(75f, -352.5f) },
            { MovePointID.Pos10, new Vector2(-75f, -352.5f) },
            { MovePointID.Pos11, new Vector2(-225f, -352.5f) },
            { MovePointID.Pos12, new Vector2(-375f, -352.5f) },
            { MovePointID.Pos13, new Vector2(-375f, -177.5f) },
            { MovePointID.Pos14, new Vector2(-375f, -2.5f) },
            { MovePointID.Pos15, new Vector2(-375f, 172.5f) },
            { MovePointID.Pos16, new Vector2(-375f, 347.5f) },
            { MovePointID.Pos17, new Vector2(-375f, 522.5f) },
            { MovePointID.Pos18, new Vector2(-225f, 522.5f) },
            { MovePointID.Pos19, new Vector2(-75f, 522.5f) }
        };
    }

    private class RookSkyTwisterInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Starts at 0 and is not computed in this class.
        /// </summary>
        public int targetDamage;

        public List<ChrStatus> targetChrList;

        /// <summary>
        /// Allocated empty, so entries can be added straight after construction. targetChrList has
        /// no list until one is assigned.
        /// </summary>
        public List<ChrStatus> otherHitChrList;

        public SpSkillEffect<RookSkyTwisterEffect> topObject;

        public SpSkillEffect<RookSkyTwisterEffect> botObject;
        
        public int[] BulletID;

        /// <summary>
        /// Starts false and is not changed in this class.
        /// </summary>
        public bool setupSafeF;
        
        public RookSkyTwisterInfo(int _atkId, int _rcvId)
        {
            // Only otherHitChrList is allocated up front; targetChrList and BulletID start null
            // and must be assigned before use.
            Initialize(_atkId, _rcvId);
            targetDamage = 0;
            targetChrList = null;
            otherHitChrList = new List<ChrStatus>();
            topObject = null;
            botObject = null;
            BulletID = null;
            setupSafeF = false;
        }
    }
    
    private class StealthGeneInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Neither handle is created here, so both stay null unless assigned before
        /// CleanExecutionInfo runs.
        /// </summary>
        public SpSkillEffect<StealthGeneRadar> skillEfc;
        
        public SpSkillEffect<StealthGeneFighter> stealthEff;
        
        /// <summary>
        /// Not set by Initialize, so it keeps its default of false unless assigned.
        /// </summary>
        public bool isHitWeak;
        
        /// <summary>
        /// Filled by Initialize from GetSkillDmage with the receiver id alone; isHitWeak is not
        /// passed to that call.
        /// </summary>
        public int oneHitDamage;
        
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }

        /// <summary>
        /// Asks atkBall for its offset on every read rather than caching a value.
        /// </summary>
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        
        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);
            // Reads rcvId after base.Initialize, so the base must already have stored the ids.
            oneHitDamage = (int)Instance.GetSkillDmage(this.rcvId);
        }

        public void CleanExecutionInfo() {
            // SafeDestroy is used here, while other infos call Destroy directly on fields that may
            // never have been assigned.
            skillEfc.SafeDestroy();
            stealthEff.SafeDestroy();
        }
    }

    private class IguasuLockInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// This property and RcvPos read live nowpos values; the two offset properties below call
        /// GetOffsetPos on each read.
        /// </summary>
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }
        /// <summary>
        /// Compares against ring centre x = 0, not the attacker's position, unlike
        /// PerfectionBusterInfo.isEnemyOnRight.
        /// </summary>
        public bool IsEnemyOnRight { get { return rcvInitialPos.x > 0; } }
        /// <summary>
        /// Contact distance is 75% of the combined half-sizes. For example, 100 + 80 gives 135.
        /// </summary>
        public float AtkRcvDist { get { return (atkStatus.sizeH + rcvStatus.sizeH) * 0.75f; } }
        
        /// <summary>
        /// Set in Initialize by ChkHitWeak, with the receiver id first and the attacker id second.
        /// </summary>
        public bool isHitWeak;
        
        /// <summary>
        /// Per-hit damage chosen by GetSkillDamageWeakCheck from isHitWeak, so it must be computed
        /// after isHitWeak.
        /// </summary>
        public int oneHitDamage;

        public override void Initialize(int atkId, int rcvId)
        {
            base.Initialize(atkId, rcvId);
            // Weak-point result is computed first because the per-hit damage lookup below depends
            // on it.
            this.isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, this.isHitWeak);
            // The total comes from the receiver's skill damage, separate from the per-hit value.
            this.totalDamage = this.rcvStatus.getSklDmage();
        }

        public void CleanExecutionInfo()
        {
        }
    }

    private class DotouHokakeBuneInfo : SpAttackVar1vsNone
    {
        public SpSkillEffect<BoatEffect> boatEffect;

        public SpSkillEffect<BGSeaEffect> bgEffectNormal;

        public SpSkillEffect<BGSeaEffect> bgEffectAdditive;

        /// <summary>
        /// Allocated empty in the constructor, so plates can be added without a null check.
        /// </summary>
        public List<SpSkillEffect<GameObject>> boatPlateEffectList;

        /// <summary>
        /// Starts at 0 in the constructor; this class never changes it.
        /// </summary>
        public int boatPassNowNum;

        /// <summary>
        /// This field, boatEndPos, boatAngle and boatYScale all start at zero; none of them is
        /// computed here.
        /// </summary>
        public Vector2 boatStartPos;

        public Vector2 boatEndPos;

        public float boatAngle;

        public float boatSize;

        public float boatYScale;

        public int[] arrayIndex;

        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        /// <summary>
        /// Keyed by string. It starts empty and this class adds no entries.
        /// </summary>
        public Dictionary<string, Vector2> BoatPassPatVec;

        /// <summary>
        /// Starts empty; any pattern numbers are added outside this class.
        /// </summary>
        public List<int> BoatBeforePassPatList;
        
        public DotouHokakeBuneInfo(int _atkId)
        {
            // Single-target setup; there is no receiver.
            Initialize(_atkId);
            boatEffect = null;
            bgEffectNormal = null;
            bgEffectAdditive = null;
            boatPlateEffectList = new List<SpSkillEffect<GameObject>>();
            boatPassNowNum = 0;
            BoatPassPatVec = new Dictionary<string, Vector2>();
            BoatBeforePassPatList = new List<int>();
            boatStartPos = Vector2.zero;
            boatEndPos = Vector2.zero;
            boatAngle = 0f;
            // Boat size follows the attacker's character size.
            boatSize = RingCashManager.GetCharaSize(atkId);
            boatYScale = 0f;
            // Holds indices 0-9 in order.
            arrayIndex = new int[]
            {
                0,
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9
            };
        }
    }

    private class DotouHokakeBeneConst
    {
        /// <summary>
        /// The same "BG" name is passed as the effect name for the backgrounds in TortureSlash2Info
        /// and GyokusaiDropInfo.
        /// </summary>
        public const string bgEffeceName = "BG";

        public const string PlateEffectName = "Plate";

        public const float BoatHitSize = 82.5f;

        /// <summary>
        /// Fixed literal of 5.
        /// </summary>
        public const int BoatPassNum = 5;
    }

    private class StrangleholdDropConst
    {
        /// <summary>
        /// Fixed hit and loop counts. They are not read anywhere in the shown code.
        /// </summary>
        public const int HariteHitCnt = 1;

        public const int HariteLoopCnt = 6;

        public const int LastHitCnt = 14;

        public const int OtherHitCnt = 3;

        public const float NodowaAngle = 125f;
    }

    private class StrangleholdDropInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Holds the same four rank-to-radius values as the tables in PerfectionBusterInfo,
        /// HellExecutionKaiInfo and SeaOfBloodHellInfo. Each class keeps its own copy, so editing
        /// one table leaves the others unchanged.
        /// </summary>
        public static readonly Dictionary<int, float> ShockWaveHitSizeDict = new Dictionary<int, float>
        {
            { 1, 78f },
            { 2, 102f },
            { 3, 126f },
            { 4, 156f }
        };

        public bool hitWeak;

        /// <summary>
        /// This and firstDamage start at 0 and are kept as separate values; neither is computed
        /// here.
        /// </summary>
        public int hitDamage;

        public int firstDamage;

        /// <summary>
        /// Example: sizeH values of 100 and 80 give 180, compared with the 138 that
        /// PerfectionBusterInfo's weighted formula gives for the same sizes.
        /// </summary>
        public float standLength;

        /// <summary>
        /// Taken from the current nowpos at construction time, then stored. It does not update if
        /// either character moves later.
        /// </summary>
        public bool isLeftStand;

        public SpSkillEffect<StrangleholdDropEffect> hariteObject;

        public SpSkillEffect<StrangleholdDropEffect> nodowaObject;

        public bool setupSafeF;

        public float shockWaveRadius
        {
            get
            {
                // Same 1-4 rank table and same throw on other ranks.
                return ShockWaveHitSizeDict[skillRank];
            }
        }

        public StrangleholdDropInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            firstDamage = 0;
            // Standing distance is the full sum of both sizeH values.
            standLength = atkStatus.sizeH + rcvStatus.sizeH;
            setupSafeF = false;
            hariteObject = null;
            nodowaObject = null;
            // True only when the attacker is strictly left of the receiver. Equal x counts as
            // standing right.
            isLeftStand = ((atkStatus.nowpos.x >= rcvStatus.nowpos.x) ? false : true);
        }
    }


    private class IrohaHellTourInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Private and read only through skillScale. Like the radius tables, only ranks 1 to 4 are
        /// present.
        /// </summary>
        private static readonly Dictionary<int, float> RankHitScaleDict = new Dictionary<int, float>
        {
            { 1, 2f },
            { 2, 2.5f },
            { 3, 3f },
            { 4, 3.5f }
        };

        public SpSkillEffect<IrohaHellTourBG> Background;

        public SpSkillEffect<IrohaHellTourCharacter> Character;

        /// <summary>
        /// Character priorities ascend from back enemy (500) to attacker (600) to front enemy
        /// (610). So an enemy given FrontEnemyPriority is drawn over the attacker, and one given
        /// BackEnemyPriority is drawn under it.
        /// </summary>
        public const int BackEnemyPriority = 500;
        public const int BackgroundPriority = 3650;
        public const int AtkPriority = 600;
        public const int FrontEnemyPriority = 610;
        public const int TopPriority = 3750;

        /// <summary>
        /// Example: skillRank 2 returns 2.5.
        /// </summary>
        public float skillScale
        {
            get
            {
                // Hit scale per rank, 2.0 to 3.5 in steps of 0.5. Other ranks throw.
                return RankHitScaleDict[skillRank];
            }
        }
        /// <summary>
        /// An auto-property that sits beside the separate isWeakHit field. Neither is set in this
        /// class, so both default to false.
        /// </summary>
        public bool isHitWeakPoint
        {
            get;
            set;
        }

        public bool isWeakHit;

        /// <summary>
        /// Defaults to 0; this class does not compute it.
        /// </summary>
        public int skillDamage;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // Both effects are created here under the shared ParticleEffect object, so
            // ClearEffects depends on Initialize having run first.
            Background = new SpSkillEffect<IrohaHellTourBG>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Main);
            // Background back and front queues bracket the character priorities (500 to 610) with
            // 3650 and 3750.
            Background.script.BackRenderQueue = BackgroundPriority;
            Background.script.FrontRenderQueue = TopPriority;
            Character = new SpSkillEffect<IrohaHellTourCharacter>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Character");
            // The character renders 10 above TopPriority (3760), so it draws over both background
            // layers.
            Character.script.RenderQueue = TopPriority + 10;
        }

        public void ClearEffects()
        {
            // Destroys exactly the two effects that Initialize created.
            Background.Destroy();
            Character.Destroy();
        }
    }

    private class TortureSlash2Info : SpAttackVar1vs1
    {
        /// <summary>
        /// Fixed literals; neither is read in this class.
        /// </summary>
        public const float DISTANCE_FROM_ROPE = 80f;
        public const float SPRING_SCALE = 1.0f;

        public SpSkillEffect<TortureSlash2Rope> RingRope;

        public SpSkillEffect<TortureSlash2Spring> Spring;

        public SpSkillEffect<GameObject> PiranianBrace;

        public SpSkillEffect<CommonBGChange> Background;

        public SpSkillEffect<TortureSlash2ParticleController> BloodTrail;

        /// <summary>
        /// Only +1 or -1 after Initialize. Side below is derived from it, so the two always agree.
        /// </summary>
        public int directionModifier;

        public TortureSlash2Rope.RopeSide Side;

        public bool isWeakPoint;

        public int skillDmg;

        /// <summary>
        /// Neither toggle parameter is assigned in this class.
        /// </summary>
        public ChrStatus.ToggleEffectsParam AtkEffectsParam;
        public ChrStatus.ToggleEffectsParam RcvEffectsParam;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // +1 when the receiver starts at x >= 0, else -1. Side below derives from this sign,
            // so x == 0 picks the right rope.
            directionModifier = ((rcvInitialPos.x >= 0f) ? 1 : (-1));
            GameObject gameObject;
            // Rope, spring and background share this top layer node. If the path does not exist,
            // .gameObject throws before any effect is made.
            gameObject = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
            RingRope = new SpSkillEffect<TortureSlash2Rope>(gameObject, SpSkillEffectPrefabType.Other, "Rope");
            Spring = new SpSkillEffect<TortureSlash2Spring>(gameObject, SpSkillEffectPrefabType.Main);
            // The brace hangs under the attacker's ball object, not under the shared top-layer
            // node.
            PiranianBrace = new SpSkillEffect<GameObject>(atkBall.gameObject, SpSkillEffectPrefabType.Other, "PiranianBrace");
            BloodTrail = new SpSkillEffect<TortureSlash2ParticleController>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BloodTrail");
            // BloodTrail is parented to the receiver's body and shrunk to 0.392 of its prefab
            // size.
            BloodTrail.localScale = Vector3.one * 0.392f;
            Background = new SpSkillEffect<CommonBGChange>(gameObject, SpSkillEffectPrefabType.Other, "BG");
            Side = ((directionModifier >= 1) ? TortureSlash2Rope.RopeSide.Right : TortureSlash2Rope.RopeSide.Left);
        }

        public void ClearEffects()
        {
            // Destroys all five effects made in Initialize, so it relies on Initialize having run.
            RingRope.Destroy();
            Spring.Destroy();
            PiranianBrace.Destroy();
            BloodTrail.Destroy();
            Background.Destroy();
        }
    }

    private class BullDockingHeadlockAttackConst
    {
        public const int HeadAttackCnt = 1;

        public const int DropAttackCnt = 5;

        public const int LastAttackCnt = 7;

        /// <summary>
        /// A fixed literal; it is not read in this class.
        /// </summary>
        public const float PickUpHeight = 120f;
    }

    private class BullDockingHeadlockAttackInfo : SpAttackVar1vs1
    {
        public bool hitWeak;

        public int hitDamage;

        public float standLength;

        public bool isLeftStand;

        public SpSkillEffect<BullDockingHeadlockAttackEffect> hornObject;

        public bool setupSafeF;

        /// <summary>
        /// Starts false and is not changed here.
        /// </summary>
        public bool isEnemyRotating;

        public BullDockingHeadlockAttackInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            hornObject = null;
            setupSafeF = false;
            isEnemyRotating = false;
            // Same full-size standing distance as StrangleholdDropInfo.
            standLength = atkStatus.sizeH + rcvStatus.sizeH;
            // Here equal x counts as left, the opposite tie rule to StrangleholdDropInfo.
            if (atkStatus.nowpos.x <= rcvStatus.nowpos.x)
            {
                isLeftStand = true;
            }
            else
            {
                isLeftStand = false;
            }
        }
    }


    private class HellExecutionKaiConst
    {
        public const int SubHitNum = 5;

        public const int ShockWaveHitNum = 3;

        /// <summary>
        /// (0, 1000), a purely vertical offset.
        /// </summary>
        public static readonly Vector2 JumpHeight = Vector2.up * 1000f;

        /// <summary>
        /// Same x of 75 as NeedleAttackOffsetPos but with the opposite y sign, so the two points
        /// are 180 apart vertically.
        /// </summary>
        public static readonly Vector2 NeedleStandOffsetPos = new Vector2(75f, 90f);

        public static readonly Vector2 NeedleAttackOffsetPos = new Vector2(75f, -90f);

        /// <summary>
        /// Stored names for effects; this class and HellExecutionKaiInfo do not read them.
        /// </summary>
        public const string ShieldEffectName = "Shield";

        public const string SpinEffectName = "Spin";
    }

    private class HellExecutionKaiInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Another copy of the 78/102/126/156 rank table used by three other classes.
        /// </summary>
        public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>
        {
            { 1, 78f },
            { 2, 102f },
            { 3, 126f },
            { 4, 156f }
        };

        /// <summary>
        /// This handle and the two below start null and are not created in this class.
        /// </summary>
        public SpSkillEffect<GameObject> needleEffect;

        public SpSkillEffect<GameObject> shieldEffect;

        public SpSkillEffect<GameObject> spinEffect;

        public bool hitWeak;

        public int hitDamage;

        public bool isEnemyRotating;

        public float enemyRotTime;

        /// <summary>
        /// Taken once from the live rcvPos at construction, so it does not follow later movement. x
        /// = 0 counts as left.
        /// </summary>
        public bool rcvRingLeftFlg;

        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos
        {
            get
            {
                return rcvStatus.nowpos;
            }
        }

        public float shockWaveRadius
        {
            get
            {
                // Ranks outside 1-4 throw.
                return rankShockWaveRadiusDict[skillRank];
            }
        }

        public HellExecutionKaiInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            isEnemyRotating = false;
            // The rotation time starts from the PB_1ST_JUMP_HEIGHT value, not zero as in
            // SeaOfBloodHellInfo.
            enemyRotTime = PB_1ST_JUMP_HEIGHT;
            needleEffect = null;
            shieldEffect = null;
            spinEffect = null;
            // Receiver at x <= 0 is treated as on the left side of the ring.
            rcvRingLeftFlg = rcvPos.x <= 0f;
        }
    }


    private class LegSuppressionInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// None of the four effect handles is created here, yet CleanExecutionInfo calls Destroy on
        /// each of them, so each must be assigned before that call.
        /// </summary>
        public SpSkillEffect<SugataKagami> skillEfc;

        public SpSkillEffect<GameObject> drillEfc;

        public SpSkillEffect<GameObject> scatterEfc;

        public SpSkillEffect<ColorObject> whiteoutEff;

        public Vector3 AtkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        public Vector3 RcvPos
        {
            get
            {
                return rcvStatus.nowpos;
            }
        }

        public Vector2 AtkOffsetPos
        {
            get
            {
                return atkBall.GetOffsetPos();
            }
        }

        public Vector2 RcvOffsetPos
        {
            get
            {
                return rcvBall.GetOffsetPos();
            }
        }

        /// <summary>
        /// Unlike the size-based distances in IguasuLockInfo, this property ignores sizeH.
        /// </summary>
        public float BeforeAttackrange
        {
            get
            {
                // Fixed pre-attack range of 150 regardless of character size.
                return 150f;
            }
        }

        public bool isHitWeak;

        public int oneHitDamage;

        /// <summary>
        /// Uses the same order as IguasuLockInfo: weak-point check, then per-hit damage from it,
        /// then the total from rcvStatus.
        /// </summary>
        public override void Initialize(int atkId, int rcvId)
        {
            base.Initialize(atkId, rcvId);
            isHitWeak = ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage = rcvStatus.getSklDmage();
        }

        public void CleanExecutionInfo()
        {
            skillEfc.Destroy();
            drillEfc.Destroy();
            scatterEfc.Destroy();
            whiteoutEff.Destroy();
        }
    }

    private class GyokusaiDropInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<BuffaloArmController> BuffaloArm;
        public SpSkillEffect<CommonBGChange> Background;

        /// <summary>
        /// The initial 1 applies only until Initialize replaces it with +1 or -1 based on the
        /// receiver's starting x.
        /// </summary>
        public int directionModifier = 1;
        /// <summary>
        /// Back (505) is below front (510), which is below the arm (520). Only ArmPriority is used
        /// in this class, for the arm's render queue.
        /// </summary>
        public int FrontChrPriority = 510;
        public int BackChrPriority = 505;
        public int ArmPriority = 520;

        public bool isWeakPoint;

        public int skillDmg;

        public ChrStatus.ToggleEffectsParam AtkEffectsParam;
        public ChrStatus.ToggleEffectsParam RcvEffectsParam;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // Same sign rule as TortureSlash2Info: x >= 0 gives +1.
            directionModifier = ((0f <= rcvInitialPos.x) ? 1 : (-1));
            BuffaloArm = new SpSkillEffect<BuffaloArmController>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
            // The arm's render queue is base 3100 plus ArmPriority, so 3620. Changing ArmPriority
            // shifts its draw order.
            BuffaloArm.script.RenderQueue = 3100 + ArmPriority;
            GameObject gameObject;
            gameObject = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
            // Uses the same top-layer path and "BG" effect name as TortureSlash2Info's background.
            Background = new SpSkillEffect<CommonBGChange>(gameObject, SpSkillEffectPrefabType.Other, "BG");
        }

        public void ClearEffects()
        {
            // Destroys the two effects made in Initialize.
            BuffaloArm.Destroy();
            Background.Destroy();
        }
    }

    private class ChoujinRocketInfo : SpAttackVar1vsNone
    {
        public const string AfterImagePrafabName = "AfterImage";

        /// <summary>
        /// Scales x and y by 1.44 and keeps z at 1.
        /// </summary>
        public static readonly Vector3 MoveEffectScale = new Vector3(1.44f, 1.44f, 1f);

        /// <summary>
        /// Both handles start null from the constructor; no cleanup method here destroys them.
        /// </summary>
        public SpSkillEffect<ChoujinRocketAfterImage> AfterImageEffect;

        public SpSkillEffect<ChoujinRocketEffect> MoveEffect;

        public ChoujinRocketInfo(int _atkId)
        {
            Initialize(_atkId);
            AfterImageEffect = null;
            MoveEffect = null;
        }

        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        /// <summary>
        /// Returns 15 for both ChoujinRocket types and for any other type, so _spType does not
        /// change the result.
        /// </summary>
        public int GetBoundNum(Niku.Models.Data.SpecialData.Type _spType)
        {
            switch (_spType)
            {
            case Niku.Models.Data.SpecialData.Type.ChoujinRocket:
            case Niku.Models.Data.SpecialData.Type.ChoujinRocketReflection:
                return 15;
            default:
                return 15;
            }
        }
    }

    private class SubZeroFourPointInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// The four post values form an upper-left corner (-323, 465) and a bottom-right corner
        /// (323, -285). The x values mirror around 0, but the y values do not.
        /// </summary>
        public const float RingPostULX = -323f;

        public const float RingPostULY = 465f;

        public const float RingPostBRX = 323f;

        public const float RingPostBRY = -285f;

        public SpSkillEffect<PlanetLegController> Legs;

        public bool isWeakPoint;

        public int skillDmg;

        public Vector2 TargetRingPost;

        /// <summary>
        /// These toggle parameters are not assigned here. FrontChrPriority and BackChrPriority
        /// below are also not read in this class.
        /// </summary>
        public ChrStatus.ToggleEffectsParam atkParam;
        public ChrStatus.ToggleEffectsParam rcvParam;

        public int FrontChrPriority = 510;
        public int BackChrPriority = 505;



        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            float x;
            // A receiver on the left half (x < 0) targets the right-hand post X (323). Otherwise,
            // including x == 0, it targets the left-hand post X (-323).
            x = ((0f > rcvInitialPos.x) ? RingPostBRX : RingPostULX);
            float y;
            // The Y split is at 85, not 0, so the upper post is chosen only when the receiver
            // starts at y >= 85.
            y = ((85f <= rcvInitialPos.y) ? RingPostULY : RingPostBRY);
            // Example: a receiver starting at (-100, 100) gets x 323 and y 465, so the target post
            // is (323, 465).
            TargetRingPost = new Vector2(x, y);
            float maxScale;
            maxScale = Mathf.Max(atkStatus.chrScale, rcvStatus.chrScale);
            Legs = new SpSkillEffect<PlanetLegController>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
            // Scales the legs to the larger of the two characters, relative to the receiver
            // because they are parented under it. For example, atk 1.2 and rcv 0.8 gives 1.2 / 0.8
            // = 1.5. A receiver chrScale of 0 would divide by zero.
            Legs.localScale = Vector2.one * maxScale / rcvStatus.chrScale;
        }

        public void ClearEffects()
        {
            // Destroys only the legs, the single effect this class creates.
            Legs.Destroy();
        }
    }


    private class SeaOfBloodHellConst
    {
        public const string JunkHandEffectName = "Hand";

        /// <summary>
        /// A fixed literal; nothing here fills junkHandEffectList up to this count.
        /// </summary>
        public const int JunkHandNum = 2;

        /// <summary>
        /// A fixed height literal; it is not read in this class.
        /// </summary>
        public const float ShootUpHeight = 200f;

        /// <summary>
        /// Main, sub and area hit counts are fixed literals; none of them is read in this class.
        /// </summary>
        public const int MainHitNum = 14;

        public const int SubHitNum = 1;

        public const int AreaHitNum = 3;
    }

    private class SeaOfBloodHellInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// A fourth identical copy of the 1 to 4 rank radius table; any edit has to be repeated in
        /// each class that should change.
        /// </summary>
        public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>
        {
            { 1, 78f },
            { 2, 102f },
            { 3, 126f },
            { 4, 156f }
        };

        public SpSkillEffect<GameObject> charaEffect;

        /// <summary>
        /// This list and junkHandSpriteList are allocated empty in the constructor and are not
        /// filled here.
        /// </summary>
        public List<SpSkillEffect<GameObject>> junkHandEffectList;

        public List<UISprite> junkHandSpriteList;

        public bool hitWeak;

        public int hitDamage;

        public bool firstHitLeftFlg;

        /// <summary>
        /// Starts false, and enemyRotTime starts at 0f, unlike HellExecutionKaiInfo's start value.
        /// </summary>
        public bool isEnemyRotating;

        public float enemyRotTime;

        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }

        public Vector3 rcvPos
        {
            get
            {
                return rcvStatus.nowpos;
            }
        }

        public float shockWaveRadius
        {
            get
            {
                // Ranks outside 1-4 throw.
                return rankShockWaveRadiusDict[skillRank];
            }
        }

        public SeaOfBloodHellInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            hitDamage = 0;
            // True when the attacker starts left of or level with the receiver, using initial
            // positions rather than current ones.
            firstHitLeftFlg = atkInitialPos.x <= rcvInitialPos.x;
            isEnemyRotating = false;
            enemyRotTime = 0f;
            // charaEffect starts null and is not created in this class.
            charaEffect = null;
            junkHandEffectList = new List<SpSkillEffect<GameObject>>();
            junkHandSpriteList = new List<UISprite>();
        }
    }


    private partial class BerlinBHitCheck
    {
        /// <summary>
        /// A plain per-target record with no methods. All fields start at their defaults: 0, zero
        /// vectors and false.
        /// </summary>
        public int id;
        public Vector2 angle_pos;
        public bool hit_flg;
        public bool weak_flag;
        public Vector2 weak_pos;
    }
}
