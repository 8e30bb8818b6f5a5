/*
 * Holds the per-execution state of several special attacks nested in SeqBattle. Each class builds
 * on SpAttackVar1vs1 (attacker and receiver) or SpAttackVar1vsNone (attacker only) and calls the
 * base Initialize first. It then works out damage, target lists and fixed ring coordinates from
 * the attacker and receiver, and spawns SpSkillEffect objects parented to the attacker's character
 * base, BulletManager or a battle layer. Fixed positions and per-index values sit in constants or
 * lookup tables that are read back through clamped accessors. Cleanup methods pass each spawned
 * effect to SafeDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
    private partial class KenkaSappouInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Set by Initialize to the corner post closest to the receiver. It stays ROPE_NONE before
        /// that, and the position getters then fall back to the ring centre.
        /// </summary>
        public NIKU_ENUMS.ROPEINF nearestPostToEnemy;

        public NIKU_ENUMS.ROPEINF nearestRopeToEnemy;

        /// <summary>
        /// The post on the same side as nearestPostToEnemy but at the other end vertically, looked
        /// up through postToCutDict.
        /// </summary>
        public NIKU_ENUMS.ROPEINF postToCut;

        /// <summary>
        /// Ropes returned by CommonRope.GetRopeFromPost for nearestRopeToEnemy and the nearest
        /// post. ropeToHide uses the same rope with postToCut instead.
        /// </summary>
        public List<CommonRope.RopeType> ropeToPull;

        public List<CommonRope.RopeType> ropeToHide;

        /// <summary>
        /// Pairs each post with its vertical partner on the same side: LD with LU, RD with RU.
        /// ROPE_NONE is not a key, so looking it up throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<NIKU_ENUMS.ROPEINF, NIKU_ENUMS.ROPEINF> postToCutDict;

        /// <summary>
        /// Fixed post coordinates: x is -323 or 323, y is 455 for the upper posts and -285 for the
        /// lower ones. GetNearestPostInf scans these entries.
        /// </summary>
        private readonly Dictionary<NIKU_ENUMS.ROPEINF, Vector2> PostPosDict;

        public Vector2 NearestPostToEnemyPos
        {
            get
            {
                if (this.nearestPostToEnemy == NIKU_ENUMS.ROPEINF.ROPE_NONE)
                {
                    return NIKU.RING_CENTER_POS2;
                }
                return this.PostPosDict[this.nearestPostToEnemy];
            }
        }

        public Vector2 PostToCutPos
        {
            get
            {
                if (this.postToCut == NIKU_ENUMS.ROPEINF.ROPE_NONE)
                {
                    return NIKU.RING_CENTER_POS2;
                }
                return this.PostPosDict[this.postToCut];
            }
        }

        /// <summary>
        /// Unit vector from the nearest post to the receiver's initial position, cached on first
        /// read. Example: post LU (-323, 455) and receiver at (-223, 355) give (100, -100),
        /// normalized to about (0.707, -0.707). Later changes to the post or the position do not
        /// update the cache, so a read before Initialize locks in the ring-centre fallback.
        /// </summary>
        public Vector2 DirectionToEnemy
        {
            get
            {
                if (!this.directionToEnemy.HasValue)
                {
                    this.directionToEnemy = new Nullable<Vector2>(((Vector2)this.rcvInitialPos - this.NearestPostToEnemyPos).normalized);
                }
                return this.directionToEnemy.Value;
            }
        }

        /// <summary>
        /// Fixed at 300 whatever the state.
        /// </summary>
        public float MaxPullLength
        {
            get
            {
                return 300f;
            }
        }

        public Vector2 AtkOffsetPos
        {
            get
            {
                return this.atkBall.GetOffsetPos();
            }
        }

        public Vector2 RcvOffsetPos
        {
            get
            {
                return this.rcvBall.GetOffsetPos();
            }
        }

        /// <summary>
        /// Strictly greater than zero, so a receiver exactly on x = 0 counts as being on the left.
        /// </summary>
        public bool IsEnemyOnRightRing
        {
            get
            {
                return this.rcvInitialPos.x > 0f;
            }
        }

        /// <summary>
        /// The split between top and bottom is y = 85; a receiver at exactly 85 counts as bottom.
        /// </summary>
        public bool IsEnemyOnTopRing
        {
            get
            {
                return this.rcvInitialPos.y > 85f;
            }
        }

        /// <summary>
        /// -1 when the receiver is on the right and +1 otherwise, so offsets can be mirrored by
        /// multiplying.
        /// </summary>
        public float HorizontalMultiplier
        {
            get
            {
                return this.IsEnemyOnRightRing ? -1f : 1f;
            }
        }

        /// <summary>
        /// +1 when the receiver is above y = 85 and -1 otherwise.
        /// </summary>
        public float VerticalMultiplier
        {
            get
            {
                return this.IsEnemyOnTopRing ? 1f : -1f;
            }
        }

        public KenkaSappouInfo()
        {
            this.postToCutDict = new Dictionary<NIKU_ENUMS.ROPEINF, NIKU_ENUMS.ROPEINF>
            {
                {
                    NIKU_ENUMS.ROPEINF.POST_LD,
                    NIKU_ENUMS.ROPEINF.POST_LU
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_LU,
                    NIKU_ENUMS.ROPEINF.POST_LD
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_RD,
                    NIKU_ENUMS.ROPEINF.POST_RU
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_RU,
                    NIKU_ENUMS.ROPEINF.POST_RD
                }
            };
            this.PostPosDict = new Dictionary<NIKU_ENUMS.ROPEINF, Vector2>
            {
                {
                    NIKU_ENUMS.ROPEINF.POST_LU,
                    new Vector2(-323f, 455f)
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_RU,
                    new Vector2(323f, 455f)
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_LD,
                    new Vector2(-323f, -285f)
                },
                {
                    NIKU_ENUMS.ROPEINF.POST_RD,
                    new Vector2(323f, -285f)
                }
            };
            // All three post and rope fields start as ROPE_NONE and both rope lists start empty,
            // until Initialize fills them.
            this.nearestPostToEnemy = NIKU_ENUMS.ROPEINF.ROPE_NONE;
            this.nearestRopeToEnemy = NIKU_ENUMS.ROPEINF.ROPE_NONE;
            this.postToCut = NIKU_ENUMS.ROPEINF.ROPE_NONE;
            this.ropeToPull = new List<CommonRope.RopeType>();
            this.ropeToHide = new List<CommonRope.RopeType>();
        }

        /// <summary>
        /// Reads atkId, rcvId, rcvStatus and rcvPos, which are available once base.Initialize has
        /// run, so that call must come first.
        /// </summary>
        public override void Initialize(int atkId, int rcvId)
        {
            base.Initialize(atkId, rcvId);

            this.isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, this.isHitWeak);
            this.totalDamage = this.rcvStatus.getSklDmage();
            // Toggle parameter with JumpEffect turned off. It is stored for later use and applied
            // nowhere in this method.
            this.simpleParam = new ChrStatus.ToggleEffectsParam();
            this.simpleParam.JumpEffect = false;
            // Must run before the postToCut lookup. For a finite rcvPos every distance is below
            // infinity, so a real post is always chosen and the dictionary lookup cannot miss.
            this.nearestPostToEnemy = this.GetNearestPostInf(this.rcvPos);
            // Receivers with x <= 0 take ROPE_RUCC; those with x > 0 take ROPE_RDCC.
            this.nearestRopeToEnemy = ((this.rcvPos.x <= 0f) ? NIKU_ENUMS.ROPEINF.ROPE_RUCC : NIKU_ENUMS.ROPEINF.ROPE_RDCC);
            this.postToCut = this.postToCutDict[this.nearestPostToEnemy];
            this.ropeToPull = CommonRope.GetRopeFromPost(this.nearestRopeToEnemy, this.nearestPostToEnemy);
            this.ropeToHide = CommonRope.GetRopeFromPost(this.nearestRopeToEnemy, this.postToCut);
        }

        /// <summary>
        /// Linear scan over the four posts. The strict comparison keeps the first post met in
        /// enumeration order when two are equally close. Example: (100, 0) is about 507 from RU and
        /// about 362 from RD, so RD is returned.
        /// </summary>
        private NIKU_ENUMS.ROPEINF GetNearestPostInf(Vector2 nowPos)
        {
            NIKU_ENUMS.ROPEINF result = NIKU_ENUMS.ROPEINF.ROPE_NONE;
            float nearestDist = float.PositiveInfinity;
            using (Dictionary<NIKU_ENUMS.ROPEINF, Vector2>.Enumerator enumerator = this.PostPosDict.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<NIKU_ENUMS.ROPEINF, Vector2> current = enumerator.Current;
                    float dist = Vector2.Distance(current.Value, nowPos);
                    if (dist < nearestDist)
                    {
                        nearestDist = dist;
                        result = current.Key;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Releases the four effect fields through SafeDestroy. The fields themselves keep their
        /// references.
        /// </summary>
        public void CleanExecutionInfo()
        {
            IDestroyableExtensions.SafeDestroy(this.mainEff);
            IDestroyableExtensions.SafeDestroy(this.bindEff);
            IDestroyableExtensions.SafeDestroy(this.spinEff);
            IDestroyableExtensions.SafeDestroy(this.ringRopeEff);
        }
    }

    private class DangerousDragonSuplexConst
    {
        public const int CollectCount = 2;
    }

    /// <summary>
    /// Tracks a jump attack with no single receiver: movement data, collected targets and the ring
    /// effect shown during the jump.
    /// </summary>
    public class DangerousDragonSuplexInfo : SpAttackVar1vsNone
    {
        public SeqBattle.SPMovementInfo moveParam;

        public int riftCharaCount;

        public List<SimpleTuple<ChrStatus, float, float>> targetParam;

        /// <summary>
        /// Number of distinct character ids recorded as touched in moveParam.
        /// </summary>
        public int touchCharaCount
        {
            get
            {
                return this.moveParam.touchChrIdSet.Count;
            }
        }

        /// <summary>
        /// Hit count per target falls from 20 to 10 once two or more entries are in targetParam.
        /// With 0 or 1 entries it is 20.
        /// </summary>
        public int GetSkillHitNum
        {
            get
            {
                if (this.targetParam.Count >= 2)
                {
                    return 10;
                }
                return 20;
            }
        }

        /// <summary>
        /// base.Initialize must run before ringEFF is built, because the effect is parented to
        /// atkBall's character base.
        /// </summary>
        public DangerousDragonSuplexInfo(int _atkId)
        {
            base.Initialize(_atkId);
            this.riftCharaCount = 0;
            this.moveParam = new SeqBattle.SPMovementInfo();
            this.targetParam = new List<SimpleTuple<ChrStatus, float, float>>();
            this.ringEFF = new SeqBattle.SpSkillEffect<GameObject>(this.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main);
        }

        /// <summary>ジャンプ攻撃中に攻撃者に付くエフェクト</summary>
        public SeqBattle.SpSkillEffect<GameObject> ringEFF;
    }

    private class AridangoInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Radius used by the area hit; AreaHitNum is the hit count paired with it.
        /// </summary>
        public const float SkillRadius = 190f;

        public const int AreaHitNum = 3;

        private const float BaseOffsetValue = 40f;

        /// <summary>
        /// TargetCharaIds and TargetCharaList are not filled here. NowInvolveNum selects the face
        /// slot in GetFaceOffsetPos.
        /// </summary>
        public int[] TargetCharaIds;

        public List<ChrStatus> TargetCharaList = new List<ChrStatus>();

        public int NowInvolveNum;

        /// <summary>
        /// Keyed by character id. Each entry pairs a flag with a GameObject.
        /// </summary>
        public Dictionary<int, SimpleTuple<bool, GameObject>> HitIdDictionary = new Dictionary<int, SimpleTuple<bool, GameObject>>();

        public SpSkillEffect<AridangoEffect> DangoEffect;

        public readonly static Vector3 DangoStartScale = new Vector3(0.2f, 0.2f, 1f);

        public readonly static Vector3 DangoAddScale = new Vector3(0.035f, 0.035f, 0f);

        public readonly static Vector3 DangoMaxScale = new Vector3(0.3f, 0.3f, 1f);

        /// <summary>
        /// Six offsets on a circle of radius about 40, starting at the top and going clockwise:
        /// (28, 28) has length about 39.6.
        /// </summary>
        private List<Vector3> FaceOffsetPosList = new List<Vector3>()
        {
            new Vector3(0f, 40f),
            new Vector3(28f, 28f),
            new Vector3(28f, -28f),
            new Vector3(0f, -40f),
            new Vector3(-28f, -28f),
            new Vector3(-28f, 28f)
        };

        /// <summary>
        /// Cycles through the six slots as NowInvolveNum grows. Example: NowInvolveNum 7 gives 7 %
        /// 6 = 1, which is (28, 28).
        /// </summary>
        public Vector3 GetFaceOffsetPos
        {
            get
            {
                int faceIndex = this.NowInvolveNum % this.FaceOffsetPosList.Count;
                if (this.FaceOffsetPosList.Count > faceIndex)
                {
                    return this.FaceOffsetPosList[faceIndex];
                }
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Number of targets capped at six, times 12.5. Example: 3 targets give 37.5, and 8 targets
        /// give 6 × 12.5 = 75.
        /// </summary>
        public float GetLiftUpRate
        {
            get
            {
                return ((this.TargetCharaList.Count >= this.FaceOffsetPosList.Count) ? ((float)this.FaceOffsetPosList.Count) : ((float)this.TargetCharaList.Count)) * 12.5f;
            }
        }

        public AridangoInfo(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
        }
    }

    private class ThrowKissInfo : SpAttackVar1vsNone
    {
        public const string KissMarkPrefabName = "KissMark";

        public SeqBattle.SpSkillEffect<GameObject> skillEfc;

        public SeqBattle.SpSkillEffect<ThrowKissKissMark> atkKissMark;

        /// <summary>
        /// kissMarkList and throwKissMarkList hold separate sets of marks; CleanExecutionInfo
        /// destroys both.
        /// </summary>
        public List<SeqBattle.SpSkillEffect<ThrowKissKissMark>> kissMarkList = new List<SeqBattle.SpSkillEffect<ThrowKissKissMark>>();

        public List<SeqBattle.SpSkillEffect<ThrowKissKissMark>> throwKissMarkList = new List<SeqBattle.SpSkillEffect<ThrowKissKissMark>>();

        public List<ChrStatus> hitList = new List<ChrStatus>();

        public bool isHitWeak;

        public int oneHitDamage;

        public Vector2 AtkOffsetPos
        {
            get
            {
                return this.atkBall.GetOffsetPos();
            }
        }

        public override void Initialize(int atkId)
        {
            base.Initialize(atkId);
        }

        /// <summary>
        /// Destroys every mark, then clears and nulls both lists. A second call skips the lists
        /// through the null checks. The lists are not recreated, so the instance cannot collect
        /// marks again after cleanup.
        /// </summary>
        public void CleanExecutionInfo()
        {
            IDestroyableExtensions.SafeDestroy(this.skillEfc);
            IDestroyableExtensions.SafeDestroy(this.atkKissMark);
            if (this.kissMarkList != null)
            {
                this.kissMarkList.ForEach(delegate(SeqBattle.SpSkillEffect<ThrowKissKissMark> _km)
                {
                    IDestroyableExtensions.SafeDestroy(_km);
                });
                this.kissMarkList.Clear();
                this.kissMarkList = null;
            }
            if (this.throwKissMarkList != null)
            {
                this.throwKissMarkList.ForEach(delegate(SeqBattle.SpSkillEffect<ThrowKissKissMark> _km)
                {
                    IDestroyableExtensions.SafeDestroy(_km);
                });
                this.throwKissMarkList.Clear();
                this.throwKissMarkList = null;
            }
        }
    }

    private class HellExpressConst
    {
        public const int OtherHitCount = 1;

        public const int SideHitCount = 5;

        public const int LastHitCount = 10;

        public const float PushWidthRate = 1.3f;
    }

    /// <summary>
    /// State for a 1-vs-1 attack: the stand distance from both body sizes, the side the receiver
    /// stands on, damage values and the arm effects.
    /// </summary>
    private class HellExpressInfo : SpAttackVar1vs1
    {
        public int firstDamage;

        public bool hitWeak;

        public int hitDamage;

        public float standLength;

        public bool isLeftStand;

        public List<ChrStatus> targetChrList;

        public List<ChrStatus> otherHitChrList;

        public SeqBattle.SpSkillEffect<HellExpressEffect> effectObject;

        public SeqBattle.SpSkillEffect<GameObject> armObjectH;

        public SeqBattle.SpSkillEffect<GameObject> armObjectV;

        /// <summary>
        /// Turns the horizontal arm 180 degrees about Y to mirror it when not facing left.
        /// armObjectH is not created in this class and must be assigned before this is called.
        /// </summary>
        public void SetArmDirH(bool _leftDir)
        {
            this.armObjectH.localRotation = Quaternion.Euler(0f, _leftDir ? 0f : 180f, 0f);
        }

        public HellExpressInfo(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // The attacker's and receiver's sizeH added together. Example: 50 and 60 give a stand
            // length of 110.
            this.standLength = (float)this.atkStatus.sizeH + this.rcvStatus.sizeH;
            // Strictly negative x, so a receiver at x = 0 is treated as standing right.
            this.isLeftStand = (this.rcvPos.x < 0f);
            this.otherHitChrList = new List<ChrStatus>();
        }
    }

    private class CycloneOceanKickHeadInfo : SpAttackVar1vs1
    {
        public SeqBattle.SpSkillEffect<CycloneOceanKickHarite> HariteEffect;

        public List<ChrStatus> rcvTargetList = new List<ChrStatus>();

        public bool isWeakPoint;

        public int skillDmg;

        public Vector2[] Corner;

        public int LastChoosenCorner;

        public SeqBattle.SpSkillEffect<CommonAfterImage> Zanzou;

        public bool bStartKicking;

        public bool bStopMoving;

        public bool bPlayerIsOnLeft;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            // The after-image is parented to BulletManager's object rather than to the attacker.
            // It follows atkStatus, is tinted red and rendered at queue 3800.
            this.Zanzou = new SeqBattle.SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "AfterImage", null, null);
            this.Zanzou.script.Initialize(this.atkStatus, 0.04f, 0.2f, 0.8f);
            this.Zanzou.script.AfterImageColor = Color.red;
            this.Zanzou.script.RenderQueue = 3800;

            // The two upper corners, right (300, 440) first, then left (-300, 440).
            // LastChoosenCorner is kept alongside them.
            this.Corner = new Vector2[2];
            this.Corner[0] = new Vector2(300f, 440f);
            this.Corner[1] = new Vector2(-300f, 440f);

            // Init Harite Effect
            this.HariteEffect = new SeqBattle.SpSkillEffect<CycloneOceanKickHarite>(this.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
            // The harite effect sits under the attacker's character base, so its transform scale
            // is normalized against that base.
            TransformExtensions.NormalizeChrBaseScale(this.HariteEffect.transform);
        }
    }

    private class LastOneInfo : SpAttackVar1vs1
    {
        public bool isWeakPoint;

        public int skillDmg;

        public ChrStatus.ToggleEffectsParam AtkEffectsParam;

        public SeqBattle.SpSkillEffect<GameObject> Body;

        public SeqBattle.SpSkillEffect<LastOneArms> Arms;

        public SeqBattle.SpSkillEffect<LastOneLegs> Legs;

        /// <summary>
        /// Starts at 1, then Initialize sets +1 for a receiver at x &gt;= 0 and -1 otherwise.
        /// </summary>
        public int directionModifier = 1;

        /// <summary>
        /// FrontChrPriority, BackChrPriority and ArmPriority are 510, 505 and 520, so the arms sort
        /// above the front character, which sorts above the back one.
        /// </summary>
        public int FrontChrPriority = 510;

        public int BackChrPriority = 505;

        public int ArmPriority = 520;

        public Vector2 AtkRelativePos;

        public Vector2 ArmsRelativePos;

        public Vector2 LegsRelativePos;

        /// <summary>
        /// NikuMath.MulIntFloat of 178 by 0.9, truncated to an integer by the cast before it is
        /// returned as float.
        /// </summary>
        public float shockWaveRadius
        {
            get
            {
                return (float)((int)NikuMath.MulIntFloat(178, 0.9f));
            }
        }

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            this.directionModifier = ((0f <= this.rcvInitialPos.x) ? 1 : -1);
            this.Body = new SeqBattle.SpSkillEffect<GameObject>(this.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
            this.Arms = new SeqBattle.SpSkillEffect<LastOneArms>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Arms", null, null);
            // Arms and legs share one scale: 0.56 × 0.7 = 0.392 times the larger character scale.
            // Example: scales 1.0 and 1.2 give 0.4704.
            this.Arms.localScale = Vector3.one * 0.56f * 0.7f * Mathf.Max(this.atkStatus.chrScale, this.rcvStatus.chrScale);
            this.Legs = new SeqBattle.SpSkillEffect<LastOneLegs>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Legs", null, null);
            this.Legs.localScale = Vector3.one * 0.56f * 0.7f * Mathf.Max(this.atkStatus.chrScale, this.rcvStatus.chrScale);
            // Offsets from the receiver: the attacker 1.5 × rcvSize above it, the arms half a size
            // above, the legs half a size below.
            this.AtkRelativePos = Vector2.up * this.rcvSize * 1.5f;
            this.ArmsRelativePos = Vector2.up * this.rcvSize / 2f;
            this.LegsRelativePos = Vector2.down * this.rcvSize / 2f;
            this.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            // The attacker's effect parameter turns BackFire off.
            this.AtkEffectsParam.BackFire = false;
        }

        /// <summary>
        /// Destroys Body, Arms and Legs through SafeDestroy.
        /// </summary>
        public void ClearEffects()
        {
            IDestroyableExtensions.SafeDestroy(this.Body);
            IDestroyableExtensions.SafeDestroy(this.Arms);
            IDestroyableExtensions.SafeDestroy(this.Legs);
        }
    }

    private class RobinMemoInfo : SpAttackVar1vs1
    {
        public SeqBattle.SpSkillEffect<RobinMemoNoteBook> NoteBookEffect;

        public const int oneHitNum = 5;

        public int SkillDamage;

        /// <summary>
        /// Starts at 2 both here and in the constructor.
        /// </summary>
        public int WeakJumpNum = 2;

        public RobinMemoInfo(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            this.WeakJumpNum = 2;
            this.SkillDamage = 0;
        }
    }

    private class ShadowBoundDragonSuplexInfo : SpAttackVar1vs1
    {
        public bool rcvRingLeftFlg;

        public List<Vector3> ringDivePosList;

        public ShadowBoundDragonSuplexInfo(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // x <= 0 counts as the left half, so a receiver on the centre line is on the left.
            this.rcvRingLeftFlg = (this.rcvPos.x <= 0f);
            this.ringDivePosList = new List<Vector3>();
        }
    }

    private class CrowsBombsAwayHeadInfo : SpAttackVar1vs1
    {
        public SeqBattle.SpSkillEffect<ParticleSystemAdapter> feather;

        public bool isWeakPoint;

        public int skillDmg;

        public Vector2[] Corner;

        public Vector2[] CornerB;

        public int LastChoosenCorner;

        public SeqBattle.SpSkillEffect<CommonAfterImage> Zanzou;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            this.Zanzou = new SeqBattle.SpSkillEffect<CommonAfterImage>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "AfterImage", null, null);
            this.Zanzou.script.Initialize(this.atkStatus, 0.04f, 0.2f, 0.8f);
            this.Zanzou.script.AfterImageColor = Color.red;
            this.Zanzou.script.RenderQueue = 3800;

            // Corner holds the lower corners, left (-300, -260) then right (300, -260). CornerB
            // holds the upper corners, right first, as in the cyclone kick.
            this.Corner = new Vector2[2];
            this.Corner[0] = new Vector2(-300f, -260f);
            this.Corner[1] = new Vector2(300f, -260f);
            this.CornerB = new Vector2[2];
            this.CornerB[0] = new Vector2(300f, 440f);
            this.CornerB[1] = new Vector2(-300f, 440f);

            this.feather = new SeqBattle.SpSkillEffect<ParticleSystemAdapter>(this.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
            // The feather particles are switched on as soon as they are created.
            this.feather.SetActive(true);
        }
    }

    private class DesolationFightInfo : SpAttackVar1vs1
    {
        public const float JumpHeight = 1000f;

        public const float ShockWaveRadius = 200f;

        public const int ShockWaveHitNum = 3;

        public SeqBattle.SpSkillEffect<SdCharacterShadow> sdCharacterShadow;

        public SeqBattle.SpSkillEffect<CommonBGChange> bgChangeEffect;

        /// <summary>
        /// List of ints for hits. No method here fills or reads it.
        /// </summary>
        public List<int> hitIdLise = new List<int>();

        /// <summary>
        /// 70 percent of the two body widths together. Example: 50 + 60 gives 77.
        /// </summary>
        public float standWidth
        {
            get
            {
                return (this.atkStatus.sizeH + this.rcvStatus.sizeH) * 0.7f;
            }
        }

        public Vector3 backVector
        {
            get
            {
                return this.isFrontRight ? Vector3.left : Vector3.right;
            }
        }

        public Vector3 frontVector
        {
            get
            {
                return this.isFrontRight ? Vector3.right : Vector3.left;
            }
        }

        /// <summary>
        /// True when the receiver started left of centre (x &lt; 0). frontVector then points right
        /// and backVector left, and both flip otherwise.
        /// </summary>
        public bool isFrontRight
        {
            get
            {
                return this.rcvInitialPos.x < 0f;
            }
        }
    }

    private class MechaKinnikuDriverInfo : SpAttackVar1vs1
    {
        public const float SkillRadius = 175f;

        public const int EnemyRenderQueue = 600;

        public const int AtkRenderQueue = 550;

        public SeqBattle.SpSkillEffect<MechaKinnikuman> Body;

        public SeqBattle.SpSkillEffect<UIWidget> Meatkun;

        public GameObject topLayer;

        public Vector2 TechStartPos;

        public int directionModifier = 1;

        public float MeatKunScale = 1f;

        public int skillDmg;

        public float compressDistance = 35f;

        public List<ChrStatus> targets;

        public List<Vector2> relativePosToMainTarget;

        /// <summary>
        /// Jump target near the side wall: x is -300 + 2 × atkSize when directionModifier is
        /// non-negative and mirrored to 300 - 2 × atkSize otherwise; y is the receiver's current y
        /// capped at 85. Example: atkSize 40 and receiver y 200 give (-220, 85).
        /// </summary>
        public Vector2 atkJumpPos
        {
            get
            {
                if (this.directionModifier >= 0)
                {
                    return new Vector2(-300f + this.atkSize * 2f, Mathf.Min(this.rcvStatus.nowpos2.y, 85f));
                }
                return new Vector2(300f - this.atkSize * 2f, Mathf.Min(this.rcvStatus.nowpos2.y, 85f));
            }
        }

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // Damage comes from GetSkillDmage for the receiver, truncated to int.
            this.skillDmg = (int)SeqBattle.Instance.GetSkillDmage(this.rcvId);
            // Uses the receiver's current position, not rcvInitialPos: x < 0 gives -1, anything
            // else +1.
            this.directionModifier = ((this.rcvStatus.nowpos.x < 0f) ? -1 : 1);
            // The top-right point (300, 440) moved inward on both axes by sizeH + 20. Example:
            // sizeH 50 gives (230, 370).
            this.TechStartPos = new Vector2(300f, 440f) + Vector2.one * -(this.atkStatus.sizeH + 20f);
            // Transform.FindChild returns null when the path is missing, so reading .gameObject
            // would then throw.
            this.topLayer = SeqBattle.Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
            this.Body = new SeqBattle.SpSkillEffect<MechaKinnikuman>(this.atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
            this.Meatkun = new SeqBattle.SpSkillEffect<UIWidget>(this.topLayer, SeqBattle.SpSkillEffectPrefabType.Other, "Meatkun", null, null);
            // Scale 0.392 times the attacker's chrScale, kept in MeatKunScale and applied to the
            // widget.
            this.MeatKunScale = 0.392f * this.atkStatus.chrScale;
            this.Meatkun.localScale = Vector3.one * this.MeatKunScale;
            // targets and relativePosToMainTarget are parallel lists. Index 0 is always the main
            // receiver with a zero offset.
            this.targets = new List<ChrStatus>();
            this.targets.Add(this.rcvStatus);
            this.relativePosToMainTarget = new List<Vector2>();
            this.relativePosToMainTarget.Add(Vector2.zero);
            // Skips the entry whose list index equals rcvId, so the main receiver is not added
            // twice, and considers only characters for which isTargetChr is true.
            for (int i = 0; i < SeqBattle.Instance.G_Ring.ChrList.Count; i++)
            {
                if (i != this.rcvId)
                {
                    ChrStatus chrStatus = SeqBattle.Instance.G_Ring.ChrList[i];
                    if (chrStatus.isTargetChr())
                    {
                        // A character joins when its edge, not its centre, lies within SkillRadius
                        // of the receiver's starting point: centre distance minus sizeH must be at
                        // most 175.
                        if (Vector2.Distance((Vector2)this.rcvInitialPos, chrStatus.nowpos2) - (float)chrStatus.sizeH <= SkillRadius)
                        {
                            this.targets.Add(chrStatus);
                            Vector2 a = (Vector2)(chrStatus.nowpos - this.rcvInitialPos);
                            // The offset is shrunk by 35 / 175 = 0.2, drawing secondary targets
                            // toward the main one. Example: a character 150 units to the right
                            // gets an offset of (30, 0).
                            this.relativePosToMainTarget.Add(a * (this.compressDistance / SkillRadius));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Destroys Body and Meatkun through SafeDestroy. topLayer is only a found scene object and
        /// is left alone.
        /// </summary>
        public void DestroyEffects()
        {
            IDestroyableExtensions.SafeDestroy(this.Body);
            IDestroyableExtensions.SafeDestroy(this.Meatkun);
        }
    }

    private class ImNotAloneInfo : SpAttackVar1vsNone
    {
        public const int BulletMaxNum = 2;

        public SeqBattle.SPMovementInfo moveParam;

        public SeqBattle.SpSkillEffect<ImNotAlone> warsmanEffect;

        public List<int> bulletIDList;

        /// <summary>
        /// Small characters (chrScale &lt;= 1) slide 1.5 × atkSize; larger ones slide exactly
        /// atkSize.
        /// </summary>
        public float charaSlideDist
        {
            get
            {
                if (this.atkStatus.chrScale <= 1f)
                {
                    return this.atkSize * 1.5f;
                }
                return this.atkSize;
            }
        }

        /// <summary>
        /// The character slide distance × 0.7 × the size RingCashManager reports for the attacker.
        /// </summary>
        public float bulletSlideDist
        {
            get
            {
                return this.charaSlideDist * 0.7f * RingCashManager.GetCharaSize(this.atkId);
            }
        }

        public ImNotAloneInfo(int _atkId)
        {
            base.Initialize(_atkId);
            this.moveParam = new SeqBattle.SPMovementInfo();
            // The effect is left null here and bulletIDList starts empty.
            this.warsmanEffect = null;
            this.bulletIDList = new List<int>();
        }
    }

    private class RockingKoushienStadiumInfo : SpAttackVar1vsNone
    {
        private static readonly Dictionary<int, float> BoundDict;

        private static readonly Dictionary<int, float> JumpDict;

        /// <summary>
        /// Keyed first by hand: true gives x = 100, false gives x = -100. Each hand has slam points
        /// for index 0 to 2 at y 320, 85 and -150, spaced SlamPosInterval (235) apart.
        /// </summary>
        private static readonly Dictionary<bool, Dictionary<int, Vector3>> slamPosDict;

        /// <summary>
        /// Band boundaries: index i covers y from boundary i + 1 (exclusive) to boundary i
        /// (inclusive). Four boundaries give the three bands 0 to 2.
        /// </summary>
        private static readonly Dictionary<int, float> slamVerticalRangeDict;

        public const int MinIndex = 0;

        public const int MaxIndex = 2;

        public SeqBattle.SpSkillEffect<KoushienYurashiHead> headEff;

        public SeqBattle.SpSkillEffect<GameObject> leftHandFromSide;

        public SeqBattle.SpSkillEffect<GameObject> rightHandFromSide;

        public SeqBattle.SpSkillEffect<ColorObject> leftHandFromTop;

        public SeqBattle.SpSkillEffect<ColorObject> rightHandFromTop;

        public List<ChrStatus> targetList = new List<ChrStatus>();

        public ChrStatus.ToggleEffectsParam mainParam;

        public ChrStatus.ToggleEffectsParam subParam;

        private const float SlamPosInterval = 235f;

        public Vector2 AtkOffsetPos
        {
            get
            {
                return this.atkBall.GetOffsetPos();
            }
        }

        /// <summary>
        /// Three rows, matching MinIndex 0 to MaxIndex 2.
        /// </summary>
        public int NumberOfIndex
        {
            get
            {
                return 3;
            }
        }

        static RockingKoushienStadiumInfo()
        {
            Dictionary<bool, Dictionary<int, Vector3>> slamPos = new Dictionary<bool, Dictionary<int, Vector3>>();
            Dictionary<int, Vector3> dictionary = new Dictionary<int, Vector3>(3);
            dictionary.Add(0, new Vector3(100f, 320f));
            dictionary.Add(1, new Vector3(100f, 85f));
            dictionary.Add(2, new Vector3(100f, -150f));
            slamPos.Add(true, dictionary);
            Dictionary<int, Vector3> dictionary2 = new Dictionary<int, Vector3>(3);
            dictionary2.Add(0, new Vector3(-100f, 320f));
            dictionary2.Add(1, new Vector3(-100f, 85f));
            dictionary2.Add(2, new Vector3(-100f, -150f));
            slamPos.Add(false, dictionary2);
            RockingKoushienStadiumInfo.slamPosDict = slamPos;
            SeqBattle.RockingKoushienStadiumInfo.slamVerticalRangeDict = new Dictionary<int, float>
            {
                {
                    0,
                    440f
                },
                {
                    1,
                    205f
                },
                {
                    2,
                    -25f
                },
                {
                    3,
                    -260f
                }
            };
            RockingKoushienStadiumInfo.BoundDict = new Dictionary<int, float>
            {
                {
                    1,
                    50f
                },
                {
                    2,
                    75f
                },
                {
                    3,
                    100f
                }
            };
            // Each jump value is 0.7 of the bound value at the same index: 35/50, 52.5/75, 70/100.
            RockingKoushienStadiumInfo.JumpDict = new Dictionary<int, float>
            {
                {
                    1,
                    35f
                },
                {
                    2,
                    52.5f
                },
                {
                    3,
                    70f
                }
            };
        }

        public override void Initialize(int atkId)
        {
            base.Initialize(atkId);
            // mainParam turns the default effect off and subParam turns the jump effect off.
            this.mainParam = new ChrStatus.ToggleEffectsParam();
            this.mainParam.DefaultEffect = false;
            this.subParam = new ChrStatus.ToggleEffectsParam();
            this.subParam.JumpEffect = false;
        }

        /// <summary>
        /// The index is clamped to 1 to 3 before the lookup, so 0 or below reads 50 and 4 or above
        /// reads 100. This clamp is not the 0 to 2 range of the slam methods.
        /// </summary>
        public float GetBound(int _index)
        {
            return SeqBattle.RockingKoushienStadiumInfo.BoundDict[Mathf.Max(Mathf.Min(_index, 3), 1)];
        }

        public float GetJump(int _index)
        {
            return SeqBattle.RockingKoushienStadiumInfo.JumpDict[Mathf.Max(Mathf.Min(_index, 3), 1)];
        }

        /// <summary>
        /// The index is clamped to 0 to 2, so an out-of-range index lands on the nearest row and
        /// never misses the dictionary.
        /// </summary>
        public Vector3 GetSlamPos(bool _isLeftHand, int _index)
        {
            _index = Mathf.Min(Mathf.Max(_index, 0), 2);
            return SeqBattle.RockingKoushienStadiumInfo.slamPosDict[_isLeftHand][_index];
        }

        /// <summary>
        /// The index must be 0 to 2, with no clamping. The left hand covers x &gt;= 0 and the right
        /// hand x &lt; 0, matching their slam x of 100 and -100. Example: (50, 100) with the left
        /// hand at index 1 hits, since 100 &lt;= 205 and 100 &gt; -25.
        /// </summary>
        public bool SlamHitCheck(Vector3 _checkPos, bool _isLeftHand, int _index)
        {
            return _index >= 0 && _index <= 2 && ((!_isLeftHand || _checkPos.x >= 0f) && (_isLeftHand || _checkPos.x < 0f)) && (_checkPos.y <= SeqBattle.RockingKoushienStadiumInfo.slamVerticalRangeDict[_index] && _checkPos.y > SeqBattle.RockingKoushienStadiumInfo.slamVerticalRangeDict[_index + 1]);
        }

        /// <summary>
        /// Destroys the head effect and the four hand effects through SafeDestroy.
        /// </summary>
        public void CleanExecutionInfo()
        {
            IDestroyableExtensions.SafeDestroy(this.headEff);
            IDestroyableExtensions.SafeDestroy(this.leftHandFromSide);
            IDestroyableExtensions.SafeDestroy(this.rightHandFromSide);
            IDestroyableExtensions.SafeDestroy(this.leftHandFromTop);
            IDestroyableExtensions.SafeDestroy(this.rightHandFromTop);
        }
    }

    private class PsychicInfo : SpAttackVar1vsNone
    {
        public SeqBattle.SpSkillEffect<PsychicMince> minceEff;

        public SeqBattle.SpSkillEffect<PsychicBook> bookEff;

        public SeqBattle.SpSkillEffect<PsychicMafuuba> mafuubaEff;

        public bool isHitWeak;

        public int oneHitDamage;

        public const float MafuubaRadius = 130f;

        public ChrStatus.ToggleEffectsParam mainParam;

        public ChrStatus.ToggleEffectsParam subParam;

        public bool isBookFloating;

        /// <summary>
        /// Each entry pairs a hit character with a Vector2. Nothing here fills it.
        /// </summary>
        public List<SimpleTuple<ChrStatus, Vector2>> rcvList = new List<SimpleTuple<ChrStatus, Vector2>>();

        public Vector2 AtkOffsetPos
        {
            get
            {
                return this.atkBall.GetOffsetPos();
            }
        }

        /// <summary>
        /// Grows in proportion to skillRank through the SD_ROT_ATACKJUMP4 multiplier.
        /// </summary>
        public float HitArea
        {
            get
            {
                return SD_ROT_ATACKJUMP4 * this.skillRank;
            }
        }

        /// <summary>
        /// Divides by 130, the same value as MafuubaRadius, so scale 1 matches a hit area of 130.
        /// Example: a hit area of 260 gives a uniform scale of 2.
        /// </summary>
        public Vector3 MafuubaMaxScale
        {
            get
            {
                return Vector3.one * this.HitArea / 130f;
            }
        }

        public override void Initialize(int atkId)
        {
            base.Initialize(atkId);
            // The opposite split from the stadium attack: mainParam turns the jump effect off and
            // subParam turns the default effect off.
            this.mainParam = new ChrStatus.ToggleEffectsParam();
            this.mainParam.JumpEffect = false;
            this.subParam = new ChrStatus.ToggleEffectsParam();
            this.subParam.DefaultEffect = false;
        }

        /// <summary>
        /// Destroys the mince, book and mafuuba effects through SafeDestroy.
        /// </summary>
        public void CleanExecutionInfo()
        {
            IDestroyableExtensions.SafeDestroy(this.minceEff);
            IDestroyableExtensions.SafeDestroy(this.bookEff);
            IDestroyableExtensions.SafeDestroy(this.mafuubaEff);
        }
    }
}
