/*
 * Holds per-use state for a set of special attacks in the battle sequence, along with constant
 * classes that fix hit counts, radii and jump heights. Each info class derives from
 * SpAttackVar1vs1 (attacker and one receiver) or SpAttackVar1vsNone (attacker only). A constructor
 * or Initialize override runs the base initialization first, then derives facing direction, stand
 * distances, weak-hit flags and damage from the attacker and receiver status and initial
 * positions. Effect handles are kept as fields and released through CleanExecutionInfo, Cleanup or
 * Destroy. Static fields and static dictionaries are shared by every instance of their class.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class SeqBattle : UIBase 
{
    /// <summary>
    /// State for a one-on-one punch-combo attack. The position and offset properties read the live
    /// status and ball objects on every access, so they follow the characters as they move rather
    /// than caching a start value.
    /// </summary>
    private class SavannahPunchInfo : SpAttackVar1vs1
    {
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        public SpSkillEffect<SavannahPunchEffect> skillEfc;
        public SpSkillEffect<SavannahRope> ropeEfc;
        public SpSkillEffect<SavannahPunchBodyEffect> bodyEfc;

        /// <summary>
        /// Stand distance is one and a half times the summed sizeH of both characters; for example,
        /// sizes 40 and 60 give (40 + 60) * 1.5 = 150.
        /// </summary>
        public float AtkRcvDist { get { return (atkStatus.sizeH + rcvStatus.sizeH) * 1.5f; } }

        public bool isHitWeak;
        public int oneHitDamage;

        /// <summary>
        /// Chosen from the receiver's start x only, not relative to the attacker: x = 12 gives RT,
        /// while x = 0 or below gives LT.
        /// </summary>
        public NIKU_ENUMS.NIKUDIR PulledRope { get { return rcvInitialPos.x > 0 ? NIKU_ENUMS.NIKUDIR.RT : NIKU_ENUMS.NIKUDIR.LT; } }
        public int PunchComboTimes { get { return 4; } }
        public float SpinAngle { get { return 160f; } }

        public int FirstHit { get { return 5; } }
        /// <summary>
        /// Hits left for the finishing blow after the 5 opening hits and the 4 combos of 3 hits
        /// each. With a skill hit count of 30 this gives 30 - 5 - 12 = 13. A count below 17 makes
        /// the result negative.
        /// </summary>
        public int LastHit { get {
                var hit = (int)Instance._GetSingleSkillHitNum();
                var allPunchHit = PunchComboTimes * 3;
                return hit - FirstHit - allPunchHit;
            } }

        /// <summary>
        /// Tests against zero rather than against the attacker's position, so the two
        /// start-direction vectors below point opposite ways and flip together when the receiver
        /// starts at x &gt; 0.
        /// </summary>
        public bool IsRcvOnRightAtStart { get { return rcvInitialPos.x > 0 ; } }

        public Vector3 AtkToRcvDirOnStart { get { return IsRcvOnRightAtStart ? Vector3.right : Vector3.left; } }
        public Vector3 RcvToAtkDirOnStart { get { return IsRcvOnRightAtStart ? Vector3.left : Vector3.right; } }

        public float VibTime { get { return 0.03f; } }

        /// <summary>
        /// The weak check passes the receiver id first and the attacker id second. The per-hit
        /// damage depends on that weak result, so the two lines must stay in this order.
        /// totalDamage comes from the receiver's skill damage value instead.
        /// </summary>
        public override void Initialize(int atkId, int rcvId)
        {
            base.Initialize(atkId, rcvId);

            this.isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId);
            this.oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage = rcvStatus.getSklDmage();

        }

        /// <summary>
        /// Calls Destroy on all three effect handles with no null checks, so every handle must be
        /// assigned before this runs.
        /// </summary>
        public void CleanExecutionInfo()
        {
            this.skillEfc.Destroy();
            this.ropeEfc.Destroy();
            this.bodyEfc.Destroy();
        }
    }

    /// <summary>
    /// Attacker-only state for an explosion-style attack. Initialize only forwards to the base, so
    /// isHitWeak and oneHitDamage keep their defaults until other code assigns them.
    /// </summary>
    private class DasvidanyaInfo : SpAttackVar1vsNone
    {
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }

        public SpSkillEffect<DasvidanyaMainExplosion> skillEfc;
        public SpSkillEffect<DasvidanyaGlow> glowEfc;
        public SpSkillEffect<GameObject> shineEfc;

        public bool isHitWeak;
        public int oneHitDamage;

        public override void Initialize(int atkId)
        {
            base.Initialize(atkId);
        }

        public void CleanExecutionInfo()
        {
            this.skillEfc.Destroy();
            this.glowEfc.Destroy();
            this.shineEfc.Destroy();
        }
    }

    /// <summary>
    /// Attacker-only state for an attack that fires several sand bullets and spawns pooled bomb
    /// effects where they land.
    /// </summary>
    private class SandWallInfo : SpAttackVar1vsNone
    {
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }

        /// <summary>
        /// Holds one handle per wall effect. CleanExecutionInfo destroys every entry, so any handle
        /// added here is released there.
        /// </summary>
        public List<SpSkillEffect<SandWall>> skillEfcs = new List<SpSkillEffect<SandWall>>();

        public SpSkillEffect<SandBomb> sandBomb;
        public SpSkillEffect<SimpleObjectPool> sandBombPool;

        /// <summary>
        /// Holds the bullet ids whose animation-end state FinishedBullet counts. An empty list
        /// yields a finished count of 0.
        /// </summary>
        public List<int> bulletIds = new List<int>();

        public bool isHitWeak;
        public int oneHitDamage;

        public int NumberOfBullet { get { return 3; } }
        /// <summary>
        /// Compare against NumberOfBullet (3) to see whether all shots are done. Duplicate ids in
        /// bulletIds would each be counted.
        /// </summary>
        public int FinishedBullet
        {
            // StandPointでbulletの完了フラグを見ているのも本体だけだったので、それに倣う。
            get { return bulletIds.Count(_id => BulletManager.ChkAnmEnd(_id)); }
        }
        /// <summary>
        /// With three shots and 30 degrees between them, the fan covers 60 degrees from the first
        /// shot to the last.
        /// </summary>
        public float AngleBetweenShot { get { return 30f; } }
        public float BulletRadius { get { return 70f; } }

        /// <summary>
        /// Takes an object from the pool script on each call, places it at the given local position
        /// and triggers its explosion. sandBombPool must already be assigned.
        /// </summary>
        public void SandExplosion(Vector3 _pos)
        {
            var _sandBombGo = sandBombPool.script.GetObject();
            _sandBombGo.transform.localPosition = _pos;
            _sandBombGo.GetComponent<SandBomb>().Explode();
        }

        /// <summary>
        /// Destroys every wall handle in the list and then the bomb and pool handles. The bomb and
        /// pool are called without null checks.
        /// </summary>
        public void CleanExecutionInfo()
        {
            this.skillEfcs.ForEach(_se => _se.Destroy());
            this.sandBomb.Destroy();
            this.sandBombPool.Destroy();
        }
    }

    #region [ [CORAL CRASH] ]

    /// <summary>
    /// One-on-one state for a jump-and-shockwave attack. Damage fields start at zero and false and
    /// are filled in as the attack proceeds.
    /// </summary>
    private class CoralCrashInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Shockwave radius indexed by skill rank. Only ranks 1 to 4 are keys, and any other rank
        /// throws KeyNotFoundException when shockWaveRadius is read.
        /// </summary>
        public static readonly Dictionary<int, float> RankShockWaveRadiusDict = new Dictionary<int, float>()
        {
            { 1, 78.0f }, {2, 102.0f }, {3, 126.0f }, {4, 156.0f },
        };

        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        public float shockWaveRadius { get { return RankShockWaveRadiusDict[skillRank]; } }
        public bool hitWeak;
        public int hitDamage;
        public int allDamage;

        /// <summary>
        /// Runs Initialize before resetting the damage fields, so the base state is in place when
        /// the instance is returned.
        /// </summary>
        public CoralCrashInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);

            hitWeak = false;
            hitDamage = 0;
            allDamage = 0;
        }
    }

    /// <summary>
    /// Fixed jump height and the number of area hits for the shockwave.
    /// </summary>
    private class CoralCrashConst
    {
        /// <summary>
        /// ジャンプの高さ
        /// </summary>
        public const float JumpHeight = 200f;
        /// <summary>
        /// 範囲攻撃のヒット数
        /// </summary>
        public const int AreaHitCnt = 3;
    }


    #endregion

    #region [ [HotRockGyro] ]

    // メテオの直撃エフェクトのオフセッチ。

    private class HotRockGyroInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Set in Initialize to a child found by path under G_Transform. The background effect is
        /// parented to it.
        /// </summary>
        public Transform topLayer;

        /// <summary>
        /// These offsets are static, so each Initialize call overwrites them for every instance.
        /// The last attacker initialized decides both values.
        /// </summary>
        public static Vector3 OFF_SET_POS_METEO_RIGHT;
        public static Vector3 OFF_SET_POS_METEO_LEFT;
        private readonly Vector3 LOCAL_SCALE_METEO_EFFECT = new Vector3(0.45f, 0.45f, 1);
        private readonly Quaternion QuaternionMeteoEuler = Quaternion.Euler(0, 0, -50);

        public bool isWeakPoint;
        public int skillDmg;

        /// <summary>
        /// Wraps an instantiated effect prefab together with one component of type T. The
        /// constructor ends early when no prefab or instance is obtained, leaving obj null and
        /// script at its default. The transform properties and Destroy check obj for null and do
        /// nothing in that case.
        /// </summary>
        public class SkillEffect<T>
        {
            public GameObject obj;
            public T script;
            public SkillEffect(GameObject parent, bool isOther = false, string otherName = null, string otherNum = null)
            {
                GameObject prefab;
                // A named prefab is used only when isOther is true and otherName is given.
                // otherNum then chooses between the name-and-number lookup and the name-only
                // lookup. Every other combination falls back to the skill's own effect prefab.
                if (isOther && otherName != null)
                {
                    if (otherNum != null)
                    {
                        prefab = Instance._GetSpOtherEffectPrefab(otherName, otherNum);
                    }
                    else
                    {
                        prefab = Instance._GetSpOtherEffectPrefabByNameOnly(otherName);
                    }
                }
                else
                {
                    prefab = Instance._GetSkillEffect();
                }
                if (prefab == null)
                {
                    return;
                }
                // LookRotation of the forward axis is the identity rotation, so the instance
                // starts unrotated at the origin.
                obj = Instantiate(prefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (obj == null)
                {
                    return;
                }
                // The layer is copied from the parent before reparenting so the effect renders
                // with the parent. The object is deactivated last, after its component has been
                // fetched.
                NGUITools.SetLayer(obj, parent.layer);
                obj.transform.parent = parent.transform;
                obj.transform.Identify();
                script = obj.GetComponent<T>();
                obj.SetActive(false);
            }
            public Vector3 localPosition
            {
                get { return (obj != null) ? obj.transform.localPosition : Vector3.zero; }
                set { if (obj != null) obj.transform.localPosition = value; }
            }
            public Quaternion localRotation
            {
                get { return (obj != null) ? obj.transform.localRotation : Quaternion.identity; }
                set { if (obj != null) obj.transform.localRotation = value; }
            }
            public Vector3 localScale
            {
                // Returns zero, not one, when no object exists, so a missing effect reads as zero
                // scale.
                get { return (obj != null) ? obj.transform.localScale : Vector3.zero; }
                set { if (obj != null) obj.transform.localScale = value; }
            }
            /// <summary>
            /// Clears the script reference, destroys the object and nulls obj. The null check makes
            /// repeated calls harmless.
            /// </summary>
            public void Destroy()
            {
                if (obj != null)
                {
                    script = default(T);
                    NGUITools.Destroy(obj);
                    obj = null;
                }
            }
        }

        public SkillEffect<HotRockGyro_BGChange> Background;
        public SkillEffect<HotRockGyroFire> BottomMeteoriteArm;
        public SkillEffect<HotRockGyroFire> BottomMeteoriteLeg;

        /// <summary>
        /// Holds 1 while the receiver is to the right of the attacker and -1 while it is to the
        /// left. It is used as a sign multiplier for horizontal offsets.
        /// </summary>
        public int DirectionModifier = 1;

        // 必須用変数
        #region
        public Vector3 rcvSavePos;
        public Vector3 posHitInitReturn;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            // Equal x positions give a difference of 0, which counts as 1 (right).
            DirectionModifier = (rcvInitialPos.x - atkInitialPos.x) >= 0 ? 1 : -1;
            topLayer = Instance.G_Transform.FindChild(string.Format("LayerMove/LayerTOP/{0}", "R3500"));
            Background = new SkillEffect<HotRockGyro_BGChange>(topLayer.gameObject);

            // Both meteorite effects are parented to the attacker ball's parent, so they share the
            // ball's coordinate space rather than moving with the ball itself.
            var effectParent = atkBall.transform.parent.gameObject;
            BottomMeteoriteArm = new SkillEffect<HotRockGyroFire>(effectParent, true, "Meteorite");
            BottomMeteoriteArm.localScale = LOCAL_SCALE_METEO_EFFECT;
            BottomMeteoriteArm.script.gameObject.SetActive(false);
            BottomMeteoriteLeg = new SkillEffect<HotRockGyroFire>(effectParent, true, "Meteorite");
            BottomMeteoriteLeg.localScale = LOCAL_SCALE_METEO_EFFECT;
            BottomMeteoriteLeg.script.gameObject.SetActive(false);

            // The meteor offsets are mirrored copies of 2.2 times the attacker's sizeH; for
            // example, sizeH 50 gives -110 and +110 on x.
            var offsetScale = 2.2f;
            OFF_SET_POS_METEO_LEFT = new Vector3(-atkStatus.sizeH * offsetScale, 0f, 0f);
            OFF_SET_POS_METEO_RIGHT = new Vector3(atkStatus.sizeH * offsetScale, 0f, 0f);
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Attacker-only state for an area attack that records each character's start position by id
    /// and the characters it has hit.
    /// </summary>
    public class HellSwampInfo : SpAttackVar1vsNone
    {
        public SpSkillEffect<HellSwampEffect> hellSwampEffect;

        public Dictionary<int, Vector3> initialPosDict = new Dictionary<int, Vector3>();

        public List<ChrStatus> hitChrList = new List<ChrStatus>();

        /// <summary>
        /// effectScale divides this radius by BaseScale; for example, a radius of 300 over a base
        /// of 150 scales the effect by 2. Both values come from shared constants, so every instance
        /// gets the same scale.
        /// </summary>
        public static float hitAreaRadius { get { return DEVIL_SHT_SHOT_OY; } }
		private float BaseScale { get { return SD_OFS_JUMPHEIGHT; } }
		public float effectScale { get { return hitAreaRadius / BaseScale; } }
	}

    #region [ [ShobelHammer] ]

    /// <summary>
    /// One-on-one state for a hammer attack that spins a canvas effect beside the attacker.
    /// </summary>
    private class ShobelHammerInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Multiplier that turns the attacker's sizeH into distanceCanvas inside Initialize.
        /// </summary>
        private const float DistanceCanvasLate = 1.75f;

        public const float rotStartCanvas = 0;
        public const float rotEndCanvas = 720;

        public const float rotStartCanvasOffSet = 90;
        /// <summary>
        /// Equals 720 + 90 = 810, matching the 90-degree offset on the start angle so both sweeps
        /// cover two full turns.
        /// </summary>
        public const float rotEndCanvasOffSet = rotEndCanvas + 90;

        public const float OFF_SET_LATE_ATK_POS = 2.0f;

        public static Vector3 OFF_SET_POS_METEO_RIGHT;
        public static Vector3 OFF_SET_POS_METEO_LEFT;
        private readonly Vector3 LOCAL_SCALE_METEO_EFFECT = new Vector3(0.45f, 0.45f, 1);
        private readonly Quaternion QuaternionMeteoEuler = Quaternion.Euler(0, 0, -50);

        public Transform topLayer;

        public bool isWeakPoint;
        public int skillDmg;

        public class SkillEffect<T>
        {
            public GameObject obj;
            public T script;
            public SkillEffect(GameObject parent, bool isOther = false, string otherName = null, string otherNum = null)
            {
                GameObject prefab;
                if (isOther && otherName != null)
                {
                    if (otherNum != null)
                    {
                        prefab = Instance._GetSpOtherEffectPrefab(otherName, otherNum);
                    }
                    else
                    {
                        prefab = Instance._GetSpOtherEffectPrefabByNameOnly(otherName);
                    }
                }
                else
                {
                    prefab = Instance._GetSkillEffect();
                }
                if (prefab == null)
                {
                    return;
                }
                obj = Instantiate(prefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject;
                if (obj == null)
                {
                    return;
                }
                NGUITools.SetLayer(obj, parent.layer);
                obj.transform.parent = parent.transform;
                obj.transform.Identify();
                script = obj.GetComponent<T>();
                obj.SetActive(false);
            }
            public Vector3 localPosition
            {
                get { return (obj != null) ? obj.transform.localPosition : Vector3.zero; }
                set { if (obj != null) obj.transform.localPosition = value; }
            }
            public Quaternion localRotation
            {
                get { return (obj != null) ? obj.transform.localRotation : Quaternion.identity; }
                set { if (obj != null) obj.transform.localRotation = value; }
            }
            public Vector3 localScale
            {
                get { return (obj != null) ? obj.transform.localScale : Vector3.zero; }
                set { if (obj != null) obj.transform.localScale = value; }
            }
            public void Destroy()
            {
                if (obj != null)
                {
                    script = default(T);
                    NGUITools.Destroy(obj);
                    obj = null;
                }
            }
        }

        public SkillEffect<ShobelHammer_BGChange> Background;
        public SkillEffect<ShobelHammerCanvas> CanvasObject;

        public int DirectionModifier = 1;

        // 必須用変数
        #region
        public Vector3 rcvSavePos;
        public Vector3 posHitInitReturn;
        public Vector3 posRetFallDownAtk;
        public Vector3 posRetFallDownRcv;
        /// <summary>
        /// Stays at 100 until Initialize replaces it with sizeH * 1.75; for example, sizeH 80 gives
        /// 140.
        /// </summary>
        public float distanceCanvas = 100f;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            // Same sign rule as the other direction modifiers: 1 when the receiver is at or to the
            // right of the attacker's x, otherwise -1.
            DirectionModifier = (rcvInitialPos.x - atkInitialPos.x) >= 0 ? 1 : -1;
            topLayer = Instance.G_Transform.FindChild(string.Format("LayerMove/LayerTOP/{0}", "R3500"));
            Background = new SkillEffect<ShobelHammer_BGChange>(topLayer.gameObject);

            var effectParent = atkBall.transform.parent.gameObject;
            CanvasObject = new SkillEffect<ShobelHammerCanvas>(effectParent, true, "Canvas");

            // A boss attacker gets the canvas at double the normal scale (0.8 instead of 0.4). z
            // stays at 1.
            if (atkStatus.isBoss)
            {
                CanvasObject.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
            else
            {
                CanvasObject.localScale = new Vector3(0.4f, 0.4f, 1f);
            }
            CanvasObject.script.gameObject.SetActive(false);

            distanceCanvas = atkStatus.sizeH * DistanceCanvasLate;
        }
        #endregion
    }

    #endregion


    #region [ [3 Tonne Shovel Twist] ]

    /// <summary>
    /// Hit counts split between the non-final hits and the final hit.
    /// </summary>
    private class ThreeTonneShovelTwistConst
    {
        /// <summary>
        /// 最終ヒット以外のヒット数
        /// </summary>
        public const int OtherHitCount = 3;
        /// <summary>
        /// 最終ヒットのヒット数
        /// </summary>
        public const int LastHitCount = 8;
    }

    /// <summary>
    /// One-on-one state for a shovel-twist attack. The arm effect starts null and is created later
    /// by the attack.
    /// </summary>
    private class ThreeTonneShovelTwistInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<ThreeTonneShovelTwist_ArmCtrl> armChara;
        public float standOffset;
        public bool hitWeak;
        public int hitDamage;
        public int firstDamage;

        public ThreeTonneShovelTwistInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);

            armChara = null;
            // The attacker stands off by twice the summed sizes; for example, sizes 40 and 60 give
            // 200.
            standOffset = (atkStatus.sizeH + rcvStatus.sizeH) * 2f;

            hitWeak = false;
            hitDamage = 0;
            firstDamage = 0;
        }
    }

    #endregion

    #region [ [Thunderstreaker] ]

    #region [[MurdererElectricCurrent]]
    /// <summary>
    /// Attacker-only state for a travelling attack that bounces off bounds. moveDirection and
    /// atkAngle are kept in sync by BoundHit and SetDirection, which also rotate the attacker ball
    /// to match.
    /// </summary>
    private class MurdererElectricCurrentInfo : SpAttackVar1vsNone
    {
        /// <summary>
        /// Travel speed constant; which units it uses is set by the code that consumes it.
        /// </summary>
        public const float TRAVEL_SPEED = 1200;
        public float atkAngle = 0;
        public List<SimpleHitInformation> HitList;
        public SpSkillEffect<ElectricCurrentOmegaman> Omegaman;
        /// <summary>
        /// Starts pointing straight up until SetDirection or BoundHit changes it.
        /// </summary>
        public Vector2 moveDirection = Vector2.up;

        public override void Initialize(int _atkId)
        {
            base.Initialize(_atkId);

            HitList = new List<SimpleHitInformation>();

            // The effect is parented to the attacker ball's character base, so it moves with the
            // character.
            Omegaman = new SpSkillEffect<ElectricCurrentOmegaman>(
                atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main, null, null, null);

            // Scales the effect by 1 / 0.448, about 2.23 on every axis.
            Omegaman.localScale = Vector3.one / 0.448f;
        }

        /// <summary>
        /// Reflects the direction on one axis: a side bound negates x and any other bound negates
        /// y. For example, (0.6, 0.8) becomes (-0.6, 0.8) after a side bound and (0.6, -0.8)
        /// otherwise.
        /// </summary>
        public void BoundHit(bool isSideBoundHit)
        {
            if (isSideBoundHit)
            {
                moveDirection = new Vector2(-moveDirection.x, moveDirection.y);
            }
            else
            {
                moveDirection = new Vector2(moveDirection.x, -moveDirection.y);
            }
            // The ball is rotated 90 degrees past the direction angle. The same steps appear in
            // SetDirection so both paths give one rotation rule.
            var angle = Vector2Extensions.GetAngleZ(moveDirection);
            atkAngle = angle + 90f;
            atkBall.SetOffsetRotZ(atkAngle, false);
        }

        public void SetDirection(Vector2 newDirection)
        {
            moveDirection = newDirection;
            var angle = Vector2Extensions.GetAngleZ(moveDirection);
            atkAngle = angle + 90f;
            atkBall.SetOffsetRotZ(atkAngle, false);
        }

        /// <summary>
        /// The null check lets this run even if Initialize never created the effect.
        /// </summary>
        public void Cleanup()
        {
            if (Omegaman != null)
            {
                Omegaman.Destroy();
            }
        }
    }
    #endregion
    #region [[ChoujinBallInfo]]
    /// <summary>
    /// One-on-one state for a juggling attack. Direction and angle are fixed once from the start
    /// positions, while the position properties track live values.
    /// </summary>
    private class ChoujinBallInfo : SpAttackVar1vs1
    {
        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        /// <summary>
        /// These three values are set only inside Initialize through their private setters, so they
        /// describe the start positions and do not follow later movement.
        /// </summary>
        public bool isEnemyOnRight { get; private set; }
        public Vector2 HitVector { get; private set; }
        public float HitAngle { get; private set; }

        public SpSkillEffect<ChoujinBallEarth> skillEfc;

        public bool isHitWeak;
        public int oneHitDamage;

        public const int JugglingHit = 4;

        public override void Initialize(int atkId, int rcvId)
        {
            base.Initialize(atkId, rcvId);

            isHitWeak = ChkHitWeak(this.rcvId, this.atkId);
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            totalDamage = rcvStatus.getSklDmage();

            // Strictly greater, so equal x positions count as the enemy not being on the right.
            isEnemyOnRight = rcvInitialPos.x > atkInitialPos.x;
            // The Vector3 difference is converted to Vector2 on assignment, which drops z, and the
            // angle is taken from that 2D vector.
            HitVector = rcvInitialPos - atkInitialPos;
            HitAngle = Vector2Extensions.GetAngleZ (HitVector);
            

        }

        /// <summary>
        /// Destroys the single effect handle without a null check, so skillEfc must be assigned
        /// first.
        /// </summary>
        public void CleanExecutionInfo()
        {
            this.skillEfc.Destroy();
        }
    }
    #endregion
    #endregion //Thunderstreaker

    // 波導ハサミ
    #region [[WaveConductanceHasami]]
    public class SandHellInfo : SpAttackVar1vsNone
    {
        public SpSkillEffect<SandHellEffect> sandHellEffect;

        public Dictionary<int, Vector3> initialPosDict = new Dictionary<int, Vector3>();

        public List<ChrStatus> hitChrList = new List<ChrStatus>();

        /// <summary>
        /// Shares the same radius and scale rule as HellSwampInfo. effectScale is the radius
        /// divided by the base value, so the two classes get the same scale.
        /// </summary>
        public static float hitAreaRadius { get { return DEVIL_SHT_SHOT_OY; } }

		private float BaseScale { get { return SD_OFS_JUMPHEIGHT; } }

		public float effectScale { get { return hitAreaRadius / BaseScale; } }
	}

    #endregion
    #region Infected Cat EXEXEXEC *

    #region[[InfectedCatEXEXEXEC]]
    /// <summary>
    /// Attacker-only state for a storm attack. The constructor sets damage to 0 and the damage rate
    /// to 1 and nulls some of the effect and flash fields. moveEffect and whiteOutEffect are left
    /// at their defaults.
    /// </summary>
    private class GoldenMaelstromePowerInfo : SpAttackVar1vsNone
    {
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public int allDamage;
        public float damageRate;
        public SpSkillEffect<GameObject> stormEffect;
        public SpSkillEffect<GameObject> shineEffect;
        public SpSkillEffect<GameObject> moveEffect;
        public SpSkillEffect<ColorObject> whiteOutEffect;

        public GameObject chrFlashEffectObj;
        public CharaFlash chrFlashEffectScript;

        public GoldenMaelstromePowerInfo(int _atkId)
        {
            this.Initialize(_atkId);

            allDamage = 0;
            damageRate = 1f;
            stormEffect = null;
            shineEffect = null;
            chrFlashEffectObj = null;
            chrFlashEffectScript = null;
        }
    }

    /// <summary>
    /// Constants for the storm attack: a life reduction value, lower and upper bounds for the fixed
    /// damage, and three damage rates.
    /// </summary>
    private class GoldenMaelstromPowerConst
    {
        public const double LifeReduceValue = 0.5;

        /// <summary>
        /// Damage固定値の下限
        /// </summary>
        public const int MinValue = 20000;

        /// <summary>
        /// Damage固定値の上限
        /// </summary>
        public const int MaxValue = 40000;

        /// <summary>
        /// Three rate tiers, 1.5, 2.3 and 3.0, an alternative to the default damageRate of 1 set in
        /// the constructor.
        /// </summary>
        public const float DamageRateSmall = 1.5f;
        public const float DamageRateMedium = 2.3f;
        public const float DamageRateBig = 3.0f;
        /// <summary>
        /// 属性色に合わせて、フラッシュの色を調整する。
        /// </summary>
        public static readonly Dictionary<HeroAttribute, Color> CharaFlashColorDic = new Dictionary<HeroAttribute, Color>()
        {
            { HeroAttribute.Fire, Color.white },
            { HeroAttribute.Water, Color.white },
            { HeroAttribute.Tree, Color.white }, { HeroAttribute.Light, new Color32(255, 219, 0,255) },
            { HeroAttribute.Dark, Color.white },
        };
    }
    #endregion
    #region[[ThunderSaber]]

    /// <summary>
    /// One-on-one state for a two-area thunder attack. Separate id lists record who was caught in
    /// the first area and who in the second.
    /// </summary>
    private class ThunderSaberInfo : SpAttackVar1vs1
    {
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        public int allDamage;
        public int hitDamage;

        public List<int> firstAreaIDList;
        public List<int> secondAreaIDList;

        public List<SpSkillEffect<GameObject>> thunderEffect;

        /// <summary>
        /// Sets allDamage to zero and creates empty lists. hitDamage is left at its default of
        /// zero.
        /// </summary>
        public ThunderSaberInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);

            allDamage = 0;

            firstAreaIDList = new List<int>();
            secondAreaIDList = new List<int>();

            thunderEffect = new List<SpSkillEffect<GameObject>>();
        }
    }

    /// <summary>
    /// Two effects, three area hits, a catch range of 126 and a jump height of 130.
    /// </summary>
    private class ThunderSaberConst
    {
        public const int EffectNum = 2;
        public const int AreaHitNum = 3;

        /// <summary>
        /// 巻き込み射程
        /// </summary>
        public const float HitArea = 126.0f;

        /// <summary>
        /// ジャンプの高さ
        /// </summary>
        public const float JumpHeight = 130.0f;
        /// <summary>
        /// Derived from JumpHeight, so it equals (0, 130). Changing JumpHeight moves it too.
        /// </summary>
        public static readonly Vector2 JumpOffsetPos = Vector2.up * JumpHeight;
    }
    #endregion
    #region[[MantaroAltarDropInfo]]
    /// <summary>
    /// One-on-one state for a drop attack with a background change effect and a saved receiver
    /// position.
    /// </summary>
    private class MantaroAltarDropInfo : SpAttackVar1vs1
    {
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }

        public int firstDamage;
        public int hitDamage;

        public SpSkillEffect<CommonBGChange> bgEffectObj;

        public float standWidth;

        public Vector3 rcvSavePos;

        public MantaroAltarDropInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);

            firstDamage = 0;
            hitDamage = 0;
            bgEffectObj = null;
            // The stand width is 0.8 times the summed sizes; for example, sizes 50 and 50 give 80.
            standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
        }
    }

    /// <summary>
    /// Hit counts for the area, non-final and final phases, a center offset of 192 upward, and a
    /// hit size indexed by rank.
    /// </summary>
    private class MantaroAltarDropConst
    {
        public const int AreaHitCount = 3;
        public const int OtherHitCount = 3;
        public const int LastHitCount = 11;

        public static readonly Vector3 CenterOffset = Vector3.up * 192f;
        /// <summary>
        /// Holds the same four rank values as the shockwave radius tables. Only ranks 1 to 4 exist
        /// as keys.
        /// </summary>
        public static readonly Dictionary<int, float> ShockWaveHitSizeDict = new Dictionary<int, float>()
        {
			{ 1, 78f}, { 2, 102f }, { 3, 126f }, {4, 156f },
		};
	}
    #endregion
	#region ROBIN
    #region[[RobinSpecialInfo]]

	/// <summary>
	/// One-on-one state for a rope attack. It tracks hit ids, a ring-side flag and several effect
	/// references, which the constructor resets to null.
	/// </summary>
	private class MuscleMillenniumKaiInfo : SpAttackVar1vs1
	{
		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }

		public bool hitWeak;
		public int hitDamage;
		public int allDamage;

		public List<int> hitIDList;

		public bool ringLeftFlg;

		public SpSkillEffect<GameObject> spaceEffect;
		public SpSkillEffect<GameObject> shineLineEffect;
		public SpSkillEffect<AfterImageChara> AfterImageEffect;
		public GameObject kumoRopeObj;
		public KumoRope kumoRopeEffect;

		public MuscleMillenniumKaiInfo(int _atkId, int _rcvId)
		{

			this.Initialize(_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			hitIDList = new List<int>();

			ringLeftFlg = false;

			spaceEffect = null;
			shineLineEffect = null;
			AfterImageEffect = null;
			kumoRopeObj = null;
			kumoRopeEffect = null;
		}

		/// <summary>
		/// Declared after the constructor and not set there, so it starts false.
		/// </summary>
		public bool backFlg;
	}
	/// <summary>
	/// Shared base for the two Robin special variants. IsAreaDamage, shockWaveRadius and AreaHitNum
	/// are virtual so a variant can change them, and the radius reads the rank table with keys 1 to
	/// 4.
	/// </summary>
	private class BaseRobinSpecialInfo : SpAttackVar1vs1
    {
        public static readonly Dictionary<int, float> RankShockWaveRadiusDict = new Dictionary<int, float>()
        {
			{ 1, 78 }, {2, 102 }, {3, 126 }, { 4, 156},
		};

		public virtual bool IsAreaDamage { get { return true; } }
        public virtual float shockWaveRadius { get { return RankShockWaveRadiusDict[skillRank]; } }
        public virtual int AreaHitNum { get { return 3; } }

        public bool hitWeak;
        public int hitDamage;
        public int allDamage;

        public float standWidth;
        public bool leftSideFlg;
    }

	/// <summary>
	/// Keeps the base defaults, so area damage stays on. Its constructor sets the same fields as
	/// RobinSpecialInfo.
	/// </summary>
	private class ShinRobinSpecialInfo : BaseRobinSpecialInfo
	{

		public ShinRobinSpecialInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);

			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			// Stand width is 0.8 times the summed sizes, the same rule as the drop attack.
			standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
			leftSideFlg = false;
		}
	}

	/// <summary>
	/// Differs from the Shin variant only by turning area damage off. The radius and area hit count
	/// stay inherited.
	/// </summary>
	private class RobinSpecialInfo : BaseRobinSpecialInfo
    {
        /// <summary>
        /// Returns false, so code that checks this property skips area damage for this variant.
        /// </summary>
        public override bool IsAreaDamage { get { return false; } }

        public RobinSpecialInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);

            hitWeak = false;
            hitDamage = 0;
            allDamage = 0;
            standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
            leftSideFlg = false;
        }
    }
    #endregion
	#endregion
	#region [[HellResortKillingMethodInfo]]
	/// <summary>
	/// One-on-one state holding water and bathtub effect handles, plus the weak flag and per-hit
	/// damage.
	/// </summary>
	private class HellResortKillingMethodInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<GameObject> waterObj;
		public SpSkillEffect<BathtubEffect> bathTubObj;
        
        public bool hitWeak;
        public int hitDamage;

		/// <summary>
		/// Initializes first, then clears both effect handles and the damage fields so a fresh
		/// instance holds no effects.
		/// </summary>
		public HellResortKillingMethodInfo(int _atkId, int _rcvId)
        {
            this.Initialize(_atkId, _rcvId);
            
            bathTubObj = null;
            waterObj = null;

            hitWeak = false;
            hitDamage = 0;
        }
    }

    /// <summary>
    /// Five non-final hits, ten final hits, and the effect name string used for the bathtub.
    /// </summary>
    private class HellResortKillingMethodConst
    {
        public const int OtherHitCount = 5;
        public const int LastHitCount = 10;

        public const string BathtubName = "Bathtub";
    }

    #endregion
    #endregion
}
