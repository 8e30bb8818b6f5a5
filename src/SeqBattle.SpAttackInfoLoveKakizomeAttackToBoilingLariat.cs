/*
 * Holds the per-skill working state for a set of special attacks as small classes nested in
 * SeqBattle, each deriving from SpAttackVar1vs1 or SpAttackVar1vsNone. Each info class is built in
 * one of two ways: a constructor that calls Initialize, or an override of Initialize that calls
 * base.Initialize first. Either way, it then derives side flags, direction signs and stand
 * distances from the attacker's and receiver's current or initial positions and sizes. Many
 * classes also hold SpSkillEffect handles, and some create them up front, and cleanup methods
 * destroy them. Companion Const classes hold fixed hit counts and sizes.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 戦闘
/// </summary>
public partial class SeqBattle : UIBase
{
    #region メンバ変数、プロパティ
    private partial class LoveKakizomeAttackInfo : SpAttackVar1vsNone
    {
        /// <summary> 打撃時に増加する変動値にかける数値。
        /// </summary>
        public float StrokeMultiplier
        {
            get { return GOUKARIN_FIRE_FEATHER_WAIT_TIME; }
        }

        /// <summary>
        /// この技で使用しているテンポラリ変数を破棄
        /// </summary>
        public void CleanExecutionInfo()
        {
            skillEff.Destroy();
            minicharEff.Destroy();
            brushEff.Destroy();
        }

        /// <summary>
        /// ストロークエフェクト情報保持クラスの定義
        /// </summary>
        public class StrokeInfo
        {
            /// <summary>ストロークエフェクトを構成する線上の各点の位置</summary>
            public List<Vector3> strokePoints;
            /// <summary>ストロークエフェクトを構成する線の長さ</summary>
            public List<float> strokeLength;
            /// <summary>ストロークエフェクトの線の太さ</summary>
            public List<float> strokeRadius;

            /// <summary>
            /// Stores the three caller lists by reference, with no copy, so later changes the
            /// caller makes to those lists are seen through this object too.
            /// </summary>
            public StrokeInfo( List<Vector3> _strokePoints, List<float> _strokeLength, List<float> _strokeRadius )
            {
                strokePoints = _strokePoints;
                strokeLength = _strokeLength;
                strokeRadius = _strokeRadius;
            }
        }
    }

    #region   ToppokiCoil
    class ToppokiCoilConst
    {
        public const int HoldHitCount = 5;
        public const int LastHitCount = 15;
    }

    class ToppokiCoilInfo : SpAttackVar1vs1
    {
        public bool hitWeak;                    //羽交い締め：クリティカルを起こしたらtrue
        public int hitDamage;                   //羽交い締め：クリティカルダメージ
        public int firstDamage;                 //スープレックス：クリティカルダメージ
        public SpSkillEffect<ToppokiCoilEffect> toppokiObject;

        public bool isLeftStand;                //左側からの攻撃ならtrue
        public bool isDownStand;                //下側からの攻撃ならtrue
        public float standWidth;                //二人の立ち位置間距離


        /// <summary>
        /// Initialize runs before any derived value is read, so the side and width fields see the
        /// state Initialize sets up for the two ids.
        /// </summary>
        public ToppokiCoilInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitWeak = false;
            hitDamage = 0;
            firstDamage = 0;
            // The stand width is the plain sum of both characters' sizeH, for example 40 + 60
            // gives 100.
            standWidth = atkStatus.sizeH + rcvStatus.sizeH;
            // The comparison is strict, so when both x values are equal the attack counts as not
            // from the left; for example attacker x -100 and receiver x 50 give true.
            isLeftStand = ( atkStatus.nowpos.x < rcvStatus.nowpos.x ) ? true : false;
            isDownStand = ( atkStatus.nowpos.y < rcvStatus.nowpos.y ) ? true : false;
        }
    }
    #endregion ToppokiCoil


    #region   HumanBulletElbowDrop
    class HumanBulletElbowDropInfo : SpAttackVar1vs1
    {
        public int hitDamage;                               //肘打ち：クリティカルダメージ

        public Vector3 atkPos{ get{ return atkStatus.nowpos; } }
        public Vector3 rcvPos{ get{ return rcvStatus.nowpos; } }

        public List<ChrStatus> hitChrList;

        public bool targetLeftFlg;
        public SpSkillEffect<GameObject> elbowEffect;
        public Dictionary<int, SpSkillEffect<GameObject>> clackEffectDict;
        public Dictionary<int, UISpriteAnimation> clackSpriteAnimationDict;

        public HumanBulletElbowDropInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitDamage = 0;
            hitChrList = new List<ChrStatus>();
            // Set when the attacker's x is at or to the right of the receiver's, which puts the
            // target at or to the left; equal x counts as left.
            targetLeftFlg = ( atkPos.x >= rcvPos.x ) ? true : false;

            elbowEffect = null;
            clackEffectDict = new Dictionary<int, SpSkillEffect<GameObject>>();
            clackSpriteAnimationDict = new Dictionary<int, UISpriteAnimation>();
        }
    }

    class HumanBulletElbowDropConst
    {
        public const int SubHitNum = 3;
        public const float ShockWaveSize = 190.0f;
        public const float SubJumpHeight = 150.0f;
        public const float MainJumpHeight = 350.0f;
        public const string ClackEffectName = "Clack";
    }
    #endregion HumanBulletElbowDrop


    #region   SubmarineModel
    class SubmarineModelInfo : SpAttackVar1vs1
    {
        public const float SkillRadius = 190.0f;                //攻撃範囲
        public const int AreaHitNum = 3;                        //攻撃範囲内の敵に与える打撃回数

        //技に巻き込まれる敵のキャラIDリスト
        public int[] TargetCharaIds;
        //技に巻き込まれる敵のキャラリスト
        public List<ChrStatus> TargetCharaList = new List<ChrStatus>();
        //下敷きになりやすい雑魚敵の透過度
        public float SprSpFilterBaseAlpha;

        //背景の演出
        public SpSkillEffect<GameObject> BgEffect;
        //白の暗幕演出(主に雑魚敵下敷き演出)
        public SpSkillEffect<ColorObject> WhiteFadeEffect;
        //潜nyアニメーション
        public SpSkillEffect<SubmarineModelUboat> UboatEffect;
        //海上アニメーション
        public SpSkillEffect<SubmarineModelSplash> SplashEffect;

        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        /// <summary>
        /// Read live from the receiver's current position on every access, not fixed at
        /// construction; x of exactly 0 gives false.
        /// </summary>
        public bool isLeftIn { get { return rcvPos.x > 0 ? true : false; } }

        public SubmarineModelInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            // Leaves the list empty and the id array null, so the set of caught enemies must be
            // filled in later before either is used.
            TargetCharaList.Clear();
            TargetCharaIds = null;

            BgEffect = null;
            WhiteFadeEffect = null;
            UboatEffect = null;
            SplashEffect = null;
        }
    }
    #endregion SubmarineModel


    #region   TripleBeefcake
    class TripleBeefcakeInfo : SpAttackVar1vs1
    {
        public bool isWeakHit;                          //ウェイト攻撃した時だけtrue
        public int skillDamage;                         //クリティカルダメージ
        public ChrStatus.ToggleEffectsParam AtkParams;

        //補正用
        public int DirectionMod = 1;
        public const int BackPriority = 600,FrontPriority = 700;

        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );

            // The sign is +1 when the receiver started at x 0 or to the right and -1 otherwise, so
            // a receiver at exactly 0 is treated as on the right.
            DirectionMod = ( rcvInitialPos.x >= 0.0f ) ? 1 : -1;

            AtkParams = new ChrStatus.ToggleEffectsParam();
            // The attacker's ToggleEffects parameters are created with BackFire turned off, so any
            // later use of AtkParams carries that setting.
            AtkParams.BackFire = false;     // 背後に炎演出を出さない
        }
    }
    #endregion TripleBeefcake


    #region   TAMTAM
    class TAMTAMTreeFallingInfo : SpAttackVar1vsNone
    {
        public SpSkillEffect<TAMTAMTreeFallingEffect> tamtamEffect;
        public List<int> hitChrIdList = new List<int>();
        /// <summary>
        /// Builds a fresh list on every read by looking up each stored id in
        /// RingStatus.Instance.ChrList, so changes to the returned list do not touch hitChrIdList,
        /// and each id must be a valid index or key of ChrList.
        /// </summary>
        public List<ChrStatus> hitChrList {
            get {
                var result = new List<ChrStatus>();
                hitChrIdList.ForEach( aChrId => result.Add( RingStatus.Instance.ChrList[aChrId] ) );
                return result;
            }
        }

        public void ToDamageFaceAllHitChr()
        {
            // Goes through hitChrList, so the lookup runs again and every stored id gets the
            // damage pattern, including an id stored twice.
            hitChrList.ForEach( aChrStatus => aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE ) );
        }
    }
    #endregion TAMTAM


    #region   FullThrottle
    class FullThrottleApolonPowerInfo : SpAttackVar1vsNone
    {
        public SpSkillEffect<FullThrottleApolonPowerEffect> apolonEffect;   //アポロンエフェクトを格納
        public List<int> hitChrIdList = new List<int>();

        /// <summary>
        /// Returns a new list with the attacker's chrid first and then the hit ids in stored order;
        /// for example attacker 2 with hits [5, 7] gives [2, 5, 7]. Duplicates are not removed.
        /// </summary>
        public List<int> chrIdList {
            get {
                var a = new List<int>();
                a.Add( atkStatus.chrid );
                a.AddRange( hitChrIdList );
                return a;
            }
        }

        public List<ChrStatus> hitChrList {
            get {
                var result = new List<ChrStatus>();
                // Each id is resolved through RingStatus.Instance.ChrList at read time; the
                // attacker is not included here, unlike chrIdList.
                hitChrIdList.ForEach( aChrId => result.Add( RingStatus.Instance.ChrList[aChrId] ) );
                return result;
            }
        }

        public void ToDamageFaceAllHitChr()
        {
            hitChrList.ForEach( aChrStatus => aChrStatus.SetCharaPat( NIKU_ENUMS.DISPPAT.DMAGE ) );
        }
    }
    #endregion FullThrottle


    #region   HellSeverePunishment
    class HellSeverePunishmentPartOneConst
    {
        public const int OtherHitCount = 10;
        public const int LastHitCount = 10;
        public const float HoldOffset = 3.0f;
    }

    class HellSeverePunishmentPartOneInfo : SpAttackVar1vs1
    {
        public int targetDamage;                                        // ターゲットへのクリティカルダメージ
        public SpSkillEffect<GameObject> atkBacklight;                  //攻撃側ライト演出
        public SpSkillEffect<GameObject> rcvBacklight;                  //受け手側ライト演出
        public SpSkillEffect<GrimReincarnationMagnet> LightningEffect;
        public SpSkillEffect<HellSeverePunishmentPartOneEffect> HandEffect;
        public bool isLeftStand;


        public HellSeverePunishmentPartOneInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            targetDamage = 0;
            atkBacklight = null;
            rcvBacklight = null;
            LightningEffect = null;
            HandEffect = null;
            // Decided from the attacker's absolute x, not from its position relative to the
            // receiver; x of exactly 0 counts as the left side.
            isLeftStand = ( atkStatus.nowpos.x <= 0 ) ? true : false;
        }
    }
    #endregion HellSeverePunishment


    #region   CharkhaSting
    class CharkhaStingInfo : SpAttackVar1vs1
    {
        public int hitDamage;                           //クリティカルダメージ
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        public List<ChrStatus> hitChrList;
        public bool targetLeftFlg;
        public Dictionary<int, SpSkillEffect<GameObject>> slashEffectDict;
        public Dictionary<int, UISpriteAnimation> slashSpriteAnimationDict;
        public Dictionary<int, SpSkillEffect<GameObject>> bloodEffectDict;
        public SpSkillEffect<GameObject> bloodEffectL;

        public CharkhaStingInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitDamage = 0;
            hitChrList = new List<ChrStatus>();
            // True when the attacker's x is at or right of the receiver's, which puts the target
            // at or to the left.
            targetLeftFlg = ( atkPos.x >= rcvPos.x ) ? true : false;

            slashEffectDict = new Dictionary<int, SpSkillEffect<GameObject>>();
            slashSpriteAnimationDict = new Dictionary<int, UISpriteAnimation>();
            bloodEffectDict = new Dictionary<int, SpSkillEffect<GameObject>>();
            bloodEffectL = null;
        }
    }

    class CharkhaStingConst
    {
        public const int SubHitNum = 3;
        public const float HitAreaSize = 190.0f;
        public const float SubJumpHeight = 150.0f;
        public const float MainJumpHeight = 350.0f;
        public const string BloodEffectName = "Particle_Blood";
        public const string BloodEffectLName = "Particle_Blood_L";
    }
    #endregion CharkhaSting


    #region   ConductiveMagnetPower
    class ConductiveMagnetPowerInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<DendouMagnetPowerEffect> magnetPowerEffect;        //エフェクトを格納
        public bool isPlayingOnomatopeia { get; set; }       //擬音連呼エフェクト
        /// <summary>
        /// Uses the attacker's initial position, so it does not change as the attacker moves; x of
        /// exactly 0 gives false.
        /// </summary>
        public bool isInitRingRight{ get{ return atkInitialPos.x > 0; } }
    }
    #endregion ConductiveMagnetPower


    #region   DeathCrossDrop
    class DeathCrossDropInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<DeathCrossDropBackground> backgroundEff;
        public SpSkillEffect<DeathCrossDropBacklight> backlightEff;
        public SpSkillEffect<DeathCrossDropRakurai> rakuraiEff;
        public SpSkillEffect<DeathCrossDropRakuraiPoint> rakuraiPointEff;

        public SpSkillEffect<GameObject> lThunder;
        public SpSkillEffect<GameObject> rThunder;
        public SpSkillEffect<DeathCrossDropLightning> lightningEff;

        public bool isHitWeak;
        public int oneHitDamage;

        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        public override void Initialize( int atkId, int rcvId )
        {
            base.Initialize( atkId, rcvId );
            // Reads this.rcvId and this.atkId after base.Initialize has run, and the resulting
            // weak flag picks the per-hit damage on the next line.
            isHitWeak = ChkHitWeak( this.rcvId, this.atkId, -1, true, false, false );
            oneHitDamage = Instance.GetSkillDamageWeakCheck( this.rcvId, isHitWeak );
            // Accumulated damage starts from zero here, whereas ConstellationMicroscopeInfo seeds
            // it from the receiver's skill damage.
            totalDamage = 0;
        }

        /// <summary>
        /// 当技で使用しているテンポラリ変数の掃除
        /// </summary>
        public void CleanExecutionInfo()
        {
            // SafeDestroy is used for every handle, so cleanup can run even if some of these
            // effects were never created for this run.
            IDestroyableExtensions.SafeDestroy( backgroundEff );
            IDestroyableExtensions.SafeDestroy( backlightEff );
            IDestroyableExtensions.SafeDestroy( rakuraiEff );
            IDestroyableExtensions.SafeDestroy( rakuraiPointEff );
            IDestroyableExtensions.SafeDestroy( lThunder );
            IDestroyableExtensions.SafeDestroy( rThunder );
            IDestroyableExtensions.SafeDestroy( lightningEff );
        }
    }
    #endregion DeathCrossDrop


    #region   RubickCubeHarite
    class RubickCubeHariteInfo : SpAttackVar1vs1
    {
        public bool isHitWeakPoint;     //クリティカルを起こしたらtrue
        public int hitDamage;           //クリティカルダメージ

        public SpSkillEffect<RubickCubeHariteAnime> HariteEffect;
        public SpSkillEffect<GameObject> CubeFaceEffect;

        //キャラXYZ分の長さ平均値(半径よりも長い)
        private float standWidth;

        public RubickCubeHariteInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            isHitWeakPoint = false;
            hitDamage = 0;
            HariteEffect = null;
            CubeFaceEffect = null;

            // The width is 1.5 times the summed sizeH, for example (40 + 60) * 1.5 = 150, which
            // puts the end point well outside both bodies.
            standWidth = ( atkStatus.sizeH + rcvStatus.sizeH ) * 1.5f;
        }

        /// <summary>
        /// The map has only four directions; passing any other DirectionType value to
        /// GetHariteEndPostion throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<RubickCubeHariteAnime.DirectionType, Vector3> BaseHariteEndPos = new Dictionary<RubickCubeHariteAnime.DirectionType, Vector3>
        {
          { RubickCubeHariteAnime.DirectionType.Left,  Vector3.left  },
          { RubickCubeHariteAnime.DirectionType.Up,    Vector3.up    },
          { RubickCubeHariteAnime.DirectionType.Right, Vector3.right },
          { RubickCubeHariteAnime.DirectionType.Down,  Vector3.down  },
        };

        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }

        /// <summary>
        /// 破裂the Polygonキューブを貫通するの位置を返す
        /// </summary>
        public Vector3 GetHariteEndPostion( RubickCubeHariteAnime.DirectionType _type ) { return rcvPos + BaseHariteEndPos[_type] * standWidth; }

    }
    #endregion RubickCubeHarite


    #region   PursuitWesternLariat
    class PursuitWesternLariatInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<WesternLariatArmController> MuscleArm;
        public SpSkillEffect<GameObject> StarEffect;

        public bool isWeakPoint;                // クリティカルが出たらtrue
        public int skillDmg;                    // スキルダメージ数値
        public ChrStatus.ToggleEffectsParam AtkEffectsParam;                  // 攻撃者専用 ToggleEffects指示パラムクラス
        public ChrStatus.ToggleEffectsParam RcvEffectsParam;                  // 受け手専用 ToggleEffects指示パラムクラス

        public int directionModifier = 1;       // キャラクターの向いている方向への補正値 キャラクターが左にいる場合は-1 右にいる場合は1
        public float RcvRopeXPos = -300;
        public float AtkRopeXPos = -300;
        public int FrontChrPriority = 510;
        public int BackChrPriority  = 505;
        public int ArmPriority      = 520;

        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );
            // All three values key off the receiver's initial x, with 0 counted as the right side.
            // With the receiver at x >= 0, the sign is 1, the receiver's rope is -300 and the
            // attacker's rope is 300; a receiver on the left swaps them.
            directionModifier   = 0.0f <= rcvInitialPos.x ? 1 : -1;
            RcvRopeXPos         = 0.0f <= rcvInitialPos.x ? -300.0f : 300.0f;
            AtkRopeXPos         = 0.0f >  rcvInitialPos.x ? -300.0f : 300.0f;

            // The arm is parented to the attacker's character base, so it follows the attacker.
            MuscleArm = new SpSkillEffect<WesternLariatArmController>( atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main );

            // The star scale undoes the character's base size and applies the current scale; for
            // example chrScale 1 and a chara size of 2 give 0.5.
            var effScale = 1.0f / RingCashManager.GetCharaSize( atkId ) * atkStatus.chrScale;
            StarEffect = new SpSkillEffect<GameObject>( atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Star" );
            StarEffect.localScale = new Vector3( effScale, effScale, 1.0f );
            // With a sign of 1 the star sits at (-91, 105) and is rotated -45 degrees about z; a
            // sign of -1 mirrors it to (91, 105) and +45 degrees.
            StarEffect.localPosition = Vector3.left * 91.0f * directionModifier + Vector3.up * 105;
            StarEffect.localRotation = Quaternion.Euler( Vector3.forward * -45.0f * directionModifier );
        }

        public void ClearEffects()
        {
            // Both handles are created in Initialize, and SafeDestroy is used so that calling this
            // more than once or before Initialize does not depend on them being set.
            IDestroyableExtensions.SafeDestroy( MuscleArm );
            IDestroyableExtensions.SafeDestroy( StarEffect );
        }
    }
    #endregion PursuitWesternLariat



    #region   PlayTogetherWithMe
    class PlayTogetherWithMeInfo : SpAttackVar1vs1
    {
        public bool hitWeak;                //クリティカルを起こしたらtrue
        public int hitDamage;               //クリティカルダメージ
        public bool rcvRingLeftFlg;         //受け手の立ち位置が左ならtrue
        public float standDintance;
        public SpSkillEffect<GameObject> legEffect;

        public PlayTogetherWithMeInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitWeak = false;
            hitDamage = 0;
            // rcvPos reads rcvStatus.nowpos, so this must come after Initialize; x of exactly 0
            // counts as left.
            rcvRingLeftFlg = ( rcvPos.x <= 0 ) ? true : false;
            // The distance is 70 percent of the summed sizes, for example (100 + 60) * 0.7 = 112.
            standDintance = ( atkSize + rcvSize ) * 0.7f;
            legEffect = null;
        }

        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
    }

    class PlayTogetherWithMeConst
    {
        public const int SubHitNum = 2;
        public const int StampMaxCount = 5;
    }
    #endregion PlayTogetherWithMe


    #region   ThoroughbredUpper
    class ThoroughbredUpperInfo : SpAttackVar1vs1
    {
        public bool isWeakPoint;                // クリティカルが出たらtrue
        public int skillDmg;                    // スキルダメージ数値
        public ChrStatus.ToggleEffectsParam AtkEffectsParam; // 攻撃者専用 ToggleEffects指示パラムクラス
        public ChrStatus.ToggleEffectsParam RcvEffectsParam; // 受け手専用 ToggleEffects指示パラムクラス

        public SpSkillEffect<ThoroughbredUpperController>   Uppercut;
        public SpSkillEffect<BlackZebraHenshin>             Henshin;
        public SpSkillEffect<ThoroughbredPunchCombo>        PunchCombo;

        public int directionModifier = 1;       // キャラクターの向いている方向への補正値 キャラクターが左にいる場合は-1 右にいる場合は1
        public int FrontChrPriority     = 800;
        public int BackChrPriority      = 510;
        public int ArmPriority          = 540;
        public int BackgroundPriority   = 520;

        public bool isBlackZebra { get; private set; }
        public int PunchCount { get { return ( isBlackZebra ) ? 10 : 5; } }
        public int UppercutCount { get { return ( isBlackZebra ) ? 20 : 10; } }

        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );
            // The sign is +1 when the receiver started at x 0 or to the right, and it mirrors the
            // uppercut's offset and x scale below.
            directionModifier = 0.0f <= rcvInitialPos.x ? 1 : -1;

            Henshin = new SpSkillEffect<BlackZebraHenshin>( atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Henshin" );
            // Scales the transformation effect by 1 / 0.65, about 1.54, on all three axes.
            Henshin.localScale = Vector3.one / 0.65f;
            Henshin.localPosition = Vector3.up * FA_SHOT_OFSY;

            Uppercut = new SpSkillEffect<ThoroughbredUpperController>( atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main );
            // With a sign of 1 the uppercut sits at (-70, -70) from the attacker's base; the x
            // scale of -1 flips it for the other side.
            Uppercut.localPosition = Vector2.down * 70f + Vector2.left * 70f * directionModifier;
            Uppercut.localScale = new Vector3( directionModifier, 1.0f, 1.0f );

            // Unlike the other two effects, the punch combo is parented under the shared
            // ParticleEffect object rather than the attacker, and it is told both statuses
            // directly.
            PunchCombo = new SpSkillEffect<ThoroughbredPunchCombo>( ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "PunchCombo" );
            PunchCombo.script.UserStatus    = atkStatus;
            PunchCombo.script.TargetStatus  = rcvStatus;

            // Set last in Initialize, so PunchCount and UppercutCount report the normal 5 and 10
            // until it runs. The flag is true when the random value cast to int leaves a remainder
            // of 4 to 9 modulo 10, which doubles both counts to 10 and 20.
            isBlackZebra = ( ( int )NikuMath.GetRandLogic( 1000, 0, true ) % 10 >= 4 );
        }

        public void ClearEffects()
        {
            IDestroyableExtensions.SafeDestroy( Uppercut );
            IDestroyableExtensions.SafeDestroy( Henshin );
            // Destroys all three effects created in Initialize.
            IDestroyableExtensions.SafeDestroy(  PunchCombo );
        }
    }
    #endregion ThoroughbredUpper


    #region   ConstellationMicroscope
    class ConstellationMicroscopeInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<ConstellationMicroscope> skillEfc;     //エフェクトを格納
        public bool isHitWeak;              //クリティカルを起こしたらtrue free
        public int oneHitDamage;            //クリティカルダメージ free
        public bool isRcvSpinning;          //ターゲットが回転しているならtrue

        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        public override void Initialize( int atkId, int rcvId )
        {
            base.Initialize( atkId, rcvId );
            isHitWeak = ChkHitWeak( this.rcvId, this.atkId, -1, true, false, false );
            oneHitDamage = Instance.GetSkillDamageWeakCheck( this.rcvId, isHitWeak );
            // Unlike DeathCrossDropInfo, accumulated damage starts from the receiver's existing
            // skill damage instead of zero.
            totalDamage = rcvStatus.getSklDmage();
        }

        /// <summary>
        /// 当技で使用しているテンポラリ変数の掃除
        /// </summary>
        public void CleanExecutionInfo()
        {
            // Calls Destroy directly on skillEfc instead of going through SafeDestroy as several
            // other classes here do.
            skillEfc.Destroy();
        }

    }
    #endregion ConstellationMicroscope


    #region   DanmatsuGuillotine
    class DanmatsuGuillotineInfo : SpAttackVar1vs1
    {
        public bool hitWeak;                                            // クリティカルが出たらtrue
        public int hitDamage;                                           // ターゲットへのクリティカルダメージ
        public float standLength;                                       //キャラの立ち位置の2点距離
        public bool isLeftStand;                                        //左側からの攻撃ならtrue
        public SpSkillEffect<DanmatsuGuillotineEffect> guillotineObject;     //断頭演出
        public SpSkillEffect<DanmatsuGuillotineBloodEffect> bloodObject;     //断頭ができたときだけ

        public DanmatsuGuillotineInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitWeak = false;
            hitDamage = 0;
            guillotineObject = null;
            bloodObject = null;
            // The distance is the plain sum of both sizes, for example 100 + 60 = 160.
            standLength = atkSize + rcvSize;
            // Ties count as left here (<=), unlike ToppokiCoilInfo, which uses a strict
            // comparison.
            isLeftStand = ( atkStatus.nowpos.x <= rcvStatus.nowpos.x ) ? true : false;
        }
    }
    #endregion DanmatsuGuillotine


    #region   MuscleSparkChi
    class MuscleSparkChiInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<CommonBGChange> skillEfc;        //BGチェンジ用プレハブを格納
        public bool isHitWeak;//クリティカルを起こしたらtrue
        public int skillDamage;//クリティカルダメージ
        public ChrStatus.ToggleEffectsParam atkEffectsParam;
        public float CrackAngle;

        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }
        /// <summary>
        /// The comparison is strict, so equal initial x values make the enemy count as on the left
        /// and DirectionModifier become -1.
        /// </summary>
        public bool IsEnemyOnRight { get { return rcvInitialPos.x > atkInitialPos.x; } }
        public int DirectionModifier { get { return IsEnemyOnRight ? 1 : -1; } }
        public float TiltAngle { get { return 30.0f; } }
        public int NumberOfBridgeBeforeLaunch { get { return 2; } }

        public Vector3 DropPos{get;set;}

        public override void Initialize( int atkId, int rcvId )
        {
            base.Initialize( atkId, rcvId );
            totalDamage = rcvStatus.getSklDmage();
            atkEffectsParam = new ChrStatus.ToggleEffectsParam();
            atkEffectsParam.BackFire = false;
            // The background effect is parented to the child at path LayerMove/LayerTOP/R3500
            // under the battle transform. That path must exist, because FindChild returns null
            // when no such child exists and reading gameObject from it would then fail.
            skillEfc = new SpSkillEffect<CommonBGChange>( SeqBattle.Instance.G_Transform.FindChild( "LayerMove/LayerTOP/R3500" ).gameObject, SpSkillEffectPrefabType.Main );

            // The angle comes from the unit vector pointing from the attacker's initial position
            // to the receiver's, passed through GetAngleZ.
            CrackAngle = ( rcvInitialPos - atkInitialPos ).normalized.GetAngleZ();
        }

        /// <summary>
        /// 当技で使用しているテンポラリ変数の掃除
        /// </summary>
        public void CleanExecutionInfo()
        {
            IDestroyableExtensions.SafeDestroy( skillEfc );
        }
    }
    #endregion MuscleSparkChi


    #region   MiracleSuplex
    class MiracleSuplexInfo : SpAttackVar1vs1
    {
        public bool hitWeak;                                            //クリティカルを起こしたらtrue
        public int hitDamage;                                           //クリティカルダメージ
        public bool ringLeftFlg;                                        //受け手の立ち位置が左ならtrue
        public float standDintance;

        public MiracleSuplexInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitWeak = false;
            hitDamage = 0;
            // Decided from the receiver's current x after Initialize; x of exactly 0 counts as
            // left.
            ringLeftFlg = ( rcvPos.x <= 0 ) ? true : false;
            // Same 70 percent rule as PlayTogetherWithMeInfo, for example (100 + 60) * 0.7 = 112.
            standDintance = ( atkSize + rcvSize ) * 0.7f;
        }
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
    }
    #endregion MiracleSuplex


    #region   DemonicFight
    class DemonicFightInfo : SpAttackVar1vs1
    {
        public const float JUMP_TIME = 0.6f;
        public const int FRONT_PRIORITY = 710;
        public const int BACK_PRIORITY = 700;

        public Transform topLayer;

        public bool isWeakPoint;                            //クリティカルを起こしたらtrue
        public int skillDmg;                                //クリティカルダメージ
        public SpSkillEffect<DemonSpriteController> Akuma; // 鬼神スプライト
        public SpSkillEffect<CommonAfterImage> Zanzou; // 憑依アドレス用残像情報

        public ChrStatus.ToggleEffectsParam AtkEffectsParam;    // 攻撃者専用 ToggleEffects指示パラムクラス

        public SpSkillEffect<ParticleSystemAdapter> BloodTrail; // 血のトレイル
        public int DirectionModifier = 1;


        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );

            // The sign is +1 when the receiver started at x 0 or to the right, otherwise -1.
            DirectionModifier = ( rcvInitialPos.x >= 0.0f ) ? 1 : -1;

            //エフェクト達をあらかじめ生成しておく.
            Akuma = new SpSkillEffect<DemonSpriteController>( atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Akuma" );
            // The demon sprite hangs 70 units below the attacker's base and starts fully
            // transparent and black, so it is invisible until its alpha is raised.
            Akuma.localPosition = Vector3.down*70;
            Akuma.script.Alpha = 0f;
            Akuma.script.Tint = Color.black;

            // The after-image effect is parented to the BulletManager object rather than the
            // attacker, takes the attacker's status in its own Initialize, and draws in red.
            Zanzou = new SpSkillEffect<CommonAfterImage>( BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Common, "AfterImage" );
            Zanzou.script.Initialize( atkStatus, 0.04f, 0.2f, 0.8f );
            Zanzou.script.AfterImageColor = Color.red;
            Zanzou.script.RenderQueue = 3500 + 300; // プレイヤー用のLayerの最上層

            // The blood trail is attached to the receiver's character base, so it follows the
            // receiver, and it is scaled to 0.392 on every axis.
            BloodTrail = new SpSkillEffect<ParticleSystemAdapter>( rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BloodTrail" );
            BloodTrail.localScale = Vector3.one * 0.392f;

            // 背後に炎演出を出さない
            AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            AtkEffectsParam.BackFire = false;
        }

        public void ClearEffects()
        {
            // Destroys all three effects that Initialize creates; SafeDestroy is used for each of
            // them.
            IDestroyableExtensions.SafeDestroy( Akuma );
            IDestroyableExtensions.SafeDestroy( Zanzou );
            IDestroyableExtensions.SafeDestroy( BloodTrail );
        }
    }
    #endregion DemonicFight


    #region   ReversalPileDriver
    class ReversalPileDriverInfo : SpAttackVar1vs1
    {
        public bool hitWeak;                                            //クリティカルを起こしたらtrue
        public int hitDamage;                                           //クリティカルダメージ
        public Vector3 atkPos { get { return atkStatus.nowpos; } }
        public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
        public bool firstHitLeftFlg;                                    //ターゲット位置が左ならtrue
        public float standDintance;

        public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>
        {
          {1, 78.0f},   // ssランク104.0fの75％
          {2, 102.0f},  // ssランク136.0fの75％
          {3, 126.0f},  // ssランク168.0fの75％
          {4, 156.0f},  // ssランク200.0fの75％
        };
        /// <summary>
        /// Looks up the radius by skillRank, so only ranks 1 to 4 are valid and any other rank
        /// throws KeyNotFoundException; rank 3 gives 126.
        /// </summary>
        public float shockWaveRadius { get { return rankShockWaveRadiusDict[skillRank]; } }

        public ReversalPileDriverInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            hitWeak = false;
            hitDamage = 0;
            // Set when the receiver's x is at or to the right of the attacker's, with equal x
            // giving true.
            firstHitLeftFlg = ( rcvPos.x >= atkPos.x ) ? true : false;
            standDintance = ( atkSize + rcvSize ) * 0.7f;
        }
    }

    class ReversalPileDriverConst
    {
        public const int SubHitNum = 5;                                 //倒立バック投げの打撃回数は5回
        public const int ShockWaveHitNum = 3;
    }
    #endregion ReversalPileDriver


    #region   BoilingLariat
    class BoilingLariatInfo : SpAttackVar1vs1
    {
        public const int dropKickHitNum = 5;        // ドロップキック打撃回数
        public const int tackleHitNum = 15;         // マッハドロップキック打撃回数

        public float standWidth;        // キャラクタ同士の横幅
        public float dropKickWidthRate; // シーケンスの1でどれだけ横移動するかのレート
        public SpSkillEffect<GameObject> bloodEffect;                // 出血エフェクト
        public SpSkillEffect<UIPanel> screenCrack;          // 画面のひび割れエフェクト
        public BoilingLariatParameterData spParameter;  // 調整用パラメータ
        public int skillDamage;                         // 累積スキルダメージ

        /// <summary>
        /// Both heights scale the summed sizes by a rate from spParameter, which is null after
        /// construction, so it must be assigned before any of these properties is read.
        /// </summary>
        public float GetOffsetHeight { get { return ( rcvSize + atkSize ) * spParameter.OffsetHeightRate; } }
        public float GetMaxOffsetHeight { get { return ( rcvSize + atkSize ) * spParameter.MaxOffsetHeightRate; } }
        public float GetBlowOffsetHeight
        {
            get
            {
                // The large-boss check comes first, so a receiver flagged as both boss kinds uses
                // the large-boss rate.
                if( rcvStatus.isLBoss )
                {
                    return rcvSize * spParameter.BossBlowOffsetHeightRate;
                }
                if( rcvStatus.isMBoss )
                {
                    // A medium boss uses the midpoint of the two rates; for example a boss rate of
                    // 2.0 and a normal rate of 1.0 give 1.5, and with rcvSize 100 the height is
                    // 150.
                    return rcvSize * Mathf.Lerp( spParameter.BossBlowOffsetHeightRate, spParameter.BlowOffsetHeightRate, 0.5f );
                }
                return rcvSize * spParameter.BlowOffsetHeightRate;
            }
        }

        public BoilingLariatInfo( int _atkId, int _rcvId )
        {
            Initialize( _atkId, _rcvId );
            bloodEffect = null;
            screenCrack = null;
            // The effect handles and the parameter data all start empty and must be set during the
            // attack before they are used.
            spParameter = null;
        }
    }
    #endregion BoilingLariat

    #endregion メンバ変数、プロパティ
}
