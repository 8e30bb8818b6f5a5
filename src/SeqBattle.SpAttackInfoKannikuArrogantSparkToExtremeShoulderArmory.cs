/*
 * Holds the per-attack state for a set of special attacks inside SeqBattle; each class derives
 * from SpAttackVar1vs1 (attacker and one receiver) or SpAttackVar1vsNone (attacker only). Each
 * Initialize or constructor runs the base initialization first, so fields such as atkBall,
 * rcvStatus and the initial positions are filled before they are read. It then builds
 * SpSkillEffect objects parented to a character transform, BulletManager, ParticleEffect or a top
 * layer, and derives side flags and ±1 direction multipliers from positions. The clear methods
 * release the effects that a class keeps through SafeDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase {

    /// <summary>
    /// State for an attack whose damage multiplier grows with the SelfDamage value recorded on this
    /// object.
    /// </summary>
    private class KannikuArrogantSparkInfo : SpAttackVar1vs1
    {
        public const double LIFE_REDUCE_VALUE = 0.5;
        public const float JUMP_TIME = 0.6f;
        public const int FRONT_PRIORITY = 710;
        public const int BACK_PRIORITY = 700;

        public const float DAMAGE_RATE_SMALL = 1.5f;
        public const float DAMAGE_RATE_MEDIUM = 2.3f;
        public const float DAMAGE_RATE_BIG = 3f;

        public const int MIN_VALUE = 20000;
        public const int MAX_VALUE = 40000;
    
        /// <summary>
        /// Starts at 1 and is set to +1 or -1 by Initialize, so positions can be multiplied by it
        /// to mirror the attack.
        /// </summary>
        public int DirectionModifier = 1;
        public Transform topLayer;

        public bool isWeakPoint;
        public int skillDmg;
        public int SelfDamage;

        public SpSkillEffect<NemesisPowerUp> PowerUpEffect;
        public SpSkillEffect<NemesisSelfDamageAnimation> CrackEffect;
        public ChrStatus.ToggleEffectsParam AtkEffectsParam;

        public KannikuArrogantSparkInfo() : base() { }

        /// <summary>
        /// The int cast drops any fraction of the MulIntFloat result before it is returned as a
        /// float.
        /// </summary>
        public float shockWaveRadius
        {
            get
            {
                return (int)NikuMath.MulIntFloat(178, 0.9f);
            }
        }

        /// <summary>
        /// Picks one of three tiers from SelfDamage. For example, 45000 or exactly 40000 gives 3,
        /// 25000 or exactly 20000 gives 2.3, and 19999, zero or a negative value gives 1.5.
        /// </summary>
        public float DamageRate
        {
            get
            {
                if (this.SelfDamage >= KannikuArrogantSparkInfo.MAX_VALUE)
                {
                    return KannikuArrogantSparkInfo.DAMAGE_RATE_BIG;
                }
                else if (this.SelfDamage < KannikuArrogantSparkInfo.MAX_VALUE && this.SelfDamage >= KannikuArrogantSparkInfo.MIN_VALUE)
                {
                    return KannikuArrogantSparkInfo.DAMAGE_RATE_MEDIUM;
                }
                else
                {
                    return KannikuArrogantSparkInfo.DAMAGE_RATE_SMALL;
                }
            }
        }

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            // A receiver exactly at x = 0 counts as the right side and gets +1.
            this.DirectionModifier = (rcvInitialPos.x >= 0f) ? 1 : -1;
            // Both effects hang under the attacker's character base, so they follow the attacker;
            // the crack uses the "Other" prefab named "Crack".
            this.PowerUpEffect = new SpSkillEffect<NemesisPowerUp>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            this.CrackEffect = new SpSkillEffect<NemesisSelfDamageAnimation>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Other, "Crack", null, null);

            // BackFire is turned off in the toggle parameters used for the attacker.
            this.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            this.AtkEffectsParam.BackFire = false;
        }

        /// <summary>
        /// Releases the two effects created in Initialize; before Initialize both fields are still
        /// null.
        /// </summary>
        public void ClearEffects()
        {
            this.PowerUpEffect.SafeDestroy();
            this.CrackEffect.SafeDestroy();
        }
    }

    /// <summary>
    /// State for an attack that shows a volcano and four letter effects, drawn by render queue.
    /// </summary>
    private class FuurinkazanInfo : SpAttackVar1vs1 
    {
        /// <summary>
        /// The volcano queue 3650 sits below the white-out (3850) and the letters (3901 to 3904),
        /// so the letters draw on top of it.
        /// </summary>
        public const int VolcanoPriority = 3650;
        
        public const int BackPriority = 600;
        public const int FrontPriority = 700;

        public const int WhiteOutPriority = 3850;

        public const int LetterPriority = 3900;

        public const float DEFAULT_LETTER_SIZE = 200f;

        public int DirectionMod = 1;
        /// <summary>
        /// Read inside Initialize for both the scale and the spacing of the letters, so a change
        /// only takes effect if it is made before Initialize runs.
        /// </summary>
        public float DefaultLetterScale = 1f;
        public bool isWeakHit;
        public int skillDamage;

        public SpSkillEffect<FuurinkazanVolcano> Volcano;
        public List<SpSkillEffect<FuurinkazanLetter>> Letters;
        public List<Vector2> LetterRelativePos;
        public ChrStatus.ToggleEffectsParam AtkParams;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            this.DirectionMod = (rcvInitialPos.x >= 0f) ? 1 : -1;
            this.AtkParams = new ChrStatus.ToggleEffectsParam();
            this.AtkParams.BackFire = false;

            // The volcano and the letters are parented to BulletManager rather than to a
            // character, so they stay put when the fighters move.
            this.Volcano = new SpSkillEffect<FuurinkazanVolcano>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Other, "Kazan", null, null);
            this.Volcano.script.RenderQueue = FuurinkazanInfo.VolcanoPriority;

            this.Letters = new List<SpSkillEffect<FuurinkazanLetter>>();
            this.LetterRelativePos = new List<Vector2>();

            // i runs from 1 to 4 and is passed to SetLetter as is; the list index is i-1. Each
            // letter gets queue LetterPriority + i, so later letters draw over earlier ones.
            for (var i = 1; i <= 4; i++)
            {
                Letters.Add(new SpSkillEffect<FuurinkazanLetter>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Other, "Letter", null, null));
                Letters[i-1].script.SetLetter(i);
                Letters[i-1].script.RenderQueue = FuurinkazanInfo.LetterPriority + i;
                Letters[i-1].localScale = Vector3.one * DefaultLetterScale;
                // Every letter gets the same x. Each y is 150 × scale lower than the one before:
                // with scale 1, i = 1 gives 440 − 112.5 = 327.5, i = 2 gives 177.5, i = 3 gives
                // 27.5 and i = 4 gives −122.5.
                LetterRelativePos.Add(new Vector2(300f - 200f * DefaultLetterScale * KUMO_SPD_WAIT,
                                                  440f - 200f * DefaultLetterScale * 0.75f * (i - 0.25f)));
            }
        }

        /// <summary>
        /// Clearing the list after the destroys leaves nothing for a second call to destroy again.
        /// </summary>
        public void ClearEffects()
        {
            this.Volcano.SafeDestroy();
            this.Letters.ForEach(obj => obj.SafeDestroy());
            this.Letters.Clear();
        }
    }

    /// <summary>
    /// State for a head attack that shows an afterimage, a mini body and a star effect on the
    /// attacker's head.
    /// </summary>
    private class MuscleStrongImpactHeadInfo : SpAttackVar1vs1 
    {
        public int KnockBackVal = 30;//事前定数がなかったのでベタ打ち
        public bool bOnLeft;
        public bool isWeakPoint;
        public int skillDmg;

        public SpSkillEffect<MuscleStrongImpactMiniBody> MiniBody;
        public SpSkillEffect<MuscleStrongImpactEffect> skillEffect;
        public SpSkillEffect<GameObject> StarEffect;
        public SpSkillEffect<CommonAfterImage> Zanzou;
        public Transform topLayer;

        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId , _rcvId );

            // The side is read from the receiver's current position nowpos2, not from its initial
            // position; x = 0 counts as left.
            this.bOnLeft = this.rcvStatus.nowpos2.x > 0 ? false : true;//基本的にサポートカードは居ないので、こっち決め

            // The afterimage is parented to BulletManager and follows atkStatus. It is red and
            // drawn at queue 3800.
            this.Zanzou = new SpSkillEffect<CommonAfterImage>(((Component) BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Common, "AfterImage", null, null);
            this.Zanzou.script.Initialize(this.atkStatus, 0.04f, 0.2f, 0.8f);
            this.Zanzou.script.AfterImageColor = Color.red;
            this.Zanzou.script.RenderQueue = 3800;

            this.skillEffect = new SpSkillEffect<MuscleStrongImpactEffect>(((Component) this.atkBall.G_BallHeadTrn).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            this.skillEffect.script.SetChrStatus( this.atkStatus ,  this.rcvStatus );

            // Looked up by path under the SeqBattle transform each time Initialize runs.
            this.topLayer = SeqBattle.Instance.G_Transform.FindChild( "LayerMove/LayerTOP/R3500" );

            this.MiniBody = new SpSkillEffect<MuscleStrongImpactMiniBody>(((Component) this.atkBall.G_BallHeadTrn).gameObject, SpSkillEffectPrefabType.Other, "MiniBody", null, null);
            this.MiniBody.SetActive(true);

            // The division is evaluated first, then the multiplication: a character size of 2 and
            // a chrScale of 2 give 1 / 2 × 2 = 1.
            float charaMagnify = 1 / RingCashManager.GetCharaSize( this.atkId ) * this.atkStatus.chrScale;
            this.StarEffect = new SpSkillEffect<GameObject>(((Component) this.atkBall.G_BallHeadTrn).gameObject, SpSkillEffectPrefabType.Other, "Star", null, null);
            this.StarEffect.localScale = new Vector3( charaMagnify , charaMagnify , 1f);
            // When bOnLeft is true the star sits at (−91, 105); otherwise it sits at (91, 105),
            // mirrored to the other side of the head.
            this.StarEffect.localPosition = Vector3.left * 91 * (bOnLeft ? 1 : -1) + Vector3.up * 105;
        }
    }

    private class AnoaroCaneConst {
        public const float AttackAreaAngle = 45f;
    }

    /// <summary>
    /// State for an attack with no single receiver; targets are gathered into targetList, which
    /// starts empty.
    /// </summary>
    private class AnoaroCaneInfo : SpAttackVar1vsNone {
        public SpSkillEffect<GameObject> effectAttack;
        public SpSkillEffect<GameObject> effectFire;
        public SpSkillEffect<GameObject> effectDown;

        public List<SPHitInfo> targetList = new List<SPHitInfo>();

        public float AtkRadius => 560f;

        /// <summary>
        /// The constructor runs Initialize itself, so a new instance is ready to use as soon as it
        /// is built.
        /// </summary>
        public AnoaroCaneInfo(int _atkId) {
            Initialize(_atkId);
        }
    }

    private class LeftStraightHeadInfo : SpAttackVar1vs1 
    {
        public bool isLeftStrike;
        public bool isPlayerOnLeft;
        public bool isWeakPoint;
        public int skillDmg;
        public SpSkillEffect<CommonAfterImage> Zanzou;
        public SpSkillEffect<LeftStraightPunchEffect> PunchEffect;

        /// <summary>
        /// Builds the same red afterimage at queue 3800 as the head attack above, plus a main punch
        /// effect on the attacker's character base.
        /// </summary>
        public override void Initialize(int _atkId, int _rcvId ) {
            base.Initialize( _atkId , _rcvId );
            Zanzou = new SpSkillEffect<CommonAfterImage>(((Component) BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Common, "AfterImage", null, null);
            Zanzou.script.Initialize( atkStatus , 0.04f , 0.2f , 0.8f);
            Zanzou.script.AfterImageColor = Color.red;
            Zanzou.script.RenderQueue = 3800;
            this.PunchEffect = new SpSkillEffect<LeftStraightPunchEffect>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
        }
    }

    /// <summary>
    /// Reuses the arm-bar state from UdeHishigiJyuujiKatameInfo and adds a snapshot of the damage.
    /// </summary>
    private class StraightArmBarInfo : UdeHishigiJyuujiKatameInfo 
    {
        public int firstDamage;

        public override void Initialize( int atkId , int rcvId )
        {
            base.Initialize( atkId , rcvId );
            // Read after the base initialization, so it holds the receiver's skill damage as it
            // stands when the attack starts.
            this.firstDamage = this.rcvStatus.getSklDmage();
        }
    }

    /// <summary>
    /// Shared state for drop-kick attacks that hit a first character and then others.
    /// </summary>
    private class DropKickBaseInfo : SpAttackVar1vsNone {
        public const float ShotSpeed = 560.8f;
        public const float BlowSpeed = 4486.4f;

        public double ShotAngle;
        /// <summary>
        /// −1 means that no character has been hit first yet.
        /// </summary>
        public int FirstHitCharaId = -1;
        public float HitWait;
        public List<int> HitEnemyList = new List<int>();
        public Dictionary<int, bool> WeakHitList = new Dictionary<int, bool>();

        /// <summary>
        /// Ranks 1 to 4 map to themselves; any other rank, such as 0 or 5, falls back to 1. For
        /// example, rank 3 gives 3 and rank 5 gives 1.
        /// </summary>
        public virtual int InvolveNum
        {
            get
            {
                if (InvolveNumList.ContainsKey(skillRank))
                {
                    return InvolveNumList[skillRank];
                }
                return 1;
            }
        }

        private static readonly Dictionary<int, int> InvolveNumList = new Dictionary<int, int>()
        {
            {1, 1},
            {2, 2},
            {3, 3},
            {4, 4},
        };

        /// <summary>
        /// Looked up again on every access, so it follows whatever FirstHitCharaId holds at that
        /// moment.
        /// </summary>
        public ChrStatus shotBallStatus => SeqBattle.GetChrStatus(FirstHitCharaId);
    }

    /// <summary>
    /// Builds the drop-kick state and runs Initialize for the attacker straight away.
    /// </summary>
    private class DropKickSunshineInfo : DropKickBaseInfo {
        public DropKickSunshineInfo(int _atkId) {
            Initialize(_atkId);
        }
    }

    /// <summary>
    /// Holds only data: it has no Initialize of its own, and Hand is left unassigned here.
    /// </summary>
    private class BoilingShotSpinHeadInfo : SpAttackVar1vsNone 
    {
        public float BeamLength = 2000f;

        public SpSkillEffect<BoilingShotSpinHand> Hand;
        /// <summary>
        /// The collections start empty, so callers can add to them at once.
        /// </summary>
        public List<SimpleHitInformation> rcvEnemy = new List<SimpleHitInformation>();
        public Dictionary<int, SpSkillEffect<ParticleSystemAdapter>> hitParticleList = new Dictionary<int, SpSkillEffect<ParticleSystemAdapter>>();
        public List<int> weakPointHit = new List<int>();
    }

    /// <summary>
    /// State for an attack that shows stairs on the attacker and blood on the receiver.
    /// </summary>
    private class DeathStairsHeadInfo : SpAttackVar1vs1 
    {
        public bool isWeakPoint;
        public float scaleUp;
        public int skillDmg;

        public SpSkillEffect<GameObject> BloodEffect;
        public SpSkillEffect<DeathStairs_StairsEffect> Stairs;

        public override void Initialize( int _atkId , int _rcvId )
        {
            base.Initialize( _atkId , _rcvId );

            this.Stairs = new SpSkillEffect<DeathStairs_StairsEffect>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            // The blood effect is parented to the receiver, its sprite depth is set to 200, and it
            // is turned by KMO_TURN_ROT around the z axis.
            this.BloodEffect = new SpSkillEffect<GameObject>(((Component) this.rcvBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Common, "Particle_Blood_L", null, null);
            this.BloodEffect.obj.GetComponentInChildren<UISprite>().depth = 200;
            this.BloodEffect.localEulerAngles = new Vector3(0f, 0f, KMO_TURN_ROT);

            // The chrScale check is exact: only exactly 2 gives 1.5, and any other scale,
            // including 1 or 2.01, gives 2.2.
            if( atkStatus.chrScale == 2f )
            {
                scaleUp = 1.5f;
            }
            else
            {
                scaleUp = 2.2f;
            }
        }
    }

    /// <summary>
    /// State for an attack with a spin effect and a stand-off distance taken from both character
    /// sizes.
    /// </summary>
    private class MakkinriOroshiKaiInfo : SpAttackVar1vs1 {
        public const float ShockWaveSize = 156f;

        public bool isHitWeak;
        public int oneHitSkillDamage;
        public int firstHitBackUpDamage;
        public SpSkillEffect<MakkinriOroshiKaiEffect> spinEffect;
        public float standDintance;

        /// <summary>
        /// Initialize runs first and the fields are then reset by hand. spinEffect stays null until
        /// a caller assigns it.
        /// </summary>
        public MakkinriOroshiKaiInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            this.isHitWeak = false;
            this.oneHitSkillDamage = 0;
            this.firstHitBackUpDamage = 0;
            this.spinEffect = null;
            // 70% of the combined sizes: sizes of 70 and 70 give a distance of 98.
            this.standDintance = (this.atkSize + this.rcvSize) * 0.7f;
        }
    }

    /// <summary>
    /// State for an edge attack whose success is decided once, when Initialize runs.
    /// </summary>
    private class BritishSteelEdgeInfo : SpAttackVar1vs1
    {
        public const int BackPriority = 600;
        public const int FrontPriority = 700;

        public int DirectionMod = 1;
        public bool isWeakHit;
        public int skillDamage;
        public bool isSuccess = true;
        public ChrStatus.ToggleEffectsParam AtkParams;
        public SpSkillEffect<UIWidget> Sweat;
    
        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            // The random value is cast to int and its remainder by 10 decides the outcome:
            // remainders 4 through 9 succeed, while 0 through 3, and any negative remainder, fail.
            // For example, 537 gives 7 and succeeds, and 982 gives 2 and fails.
            this.isSuccess = ((int)NikuMath.GetRandLogic(1000, 0, true) % 10) >= 4;
            this.DirectionMod = (rcvInitialPos.x >= 0f) ? 1 : -1;
            this.AtkParams = new ChrStatus.ToggleEffectsParam();
            this.AtkParams.BackFire = false;

            this.Sweat = new SpSkillEffect<UIWidget>(((Component)this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            // The sweat sits 35 units up plus 70 units along "up" turned by 45° times
            // DirectionMod, and the sprite is turned by the same angle, so the two sides mirror
            // each other.
            Sweat.localPosition = (Vector2.up * 70f / 2f + Vector2.up.GetRotated(45f * this.DirectionMod) * 70f);
            Sweat.localRotation = Quaternion.Euler(45f * this.DirectionMod * Vector3.forward);
        }
    }

    /// <summary>
    /// State for a driver attack that also damages characters within a radius that depends on rank.
    /// </summary>
    private class NemesisDriverKaiInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<NemesisDriverKaiGround> skillEff;
        public SpSkillEffect<NemesisDriverKaiLightning> lightningEff;

        /// <summary>
        /// Only ranks 1 to 4 have entries; AreaDamageRadius indexes this dictionary directly, so
        /// any other rank makes the lookup throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, float> HitAreaRadiusDict = new Dictionary<int, float>() {
            {1, 78f},
            {2, 102f},
            {3, 126f},
            {4, 156f},
        };

        public bool isHitWeak;
        public int oneHitDamage;
        public int rcvInitialDamage;
        public ChrStatus.ToggleEffectsParam skillParam;
        public bool isRightOfTarget;
        public List<ChrStatus> derivedHitList = new List<ChrStatus>();

        /// <summary>
        /// These flags use the current positions compared with x = 0, while isRightOfTarget
        /// compares the two initial positions with each other.
        /// </summary>
        public bool isRcvOnRight => this.rcvPos.x >= 0f;

        public bool isAtkOnRight => this.atkPos.x >= 0f;

        public Vector2 AtkOffsetPos => this.atkBall.GetOffsetPos();

        public Vector2 RcvOffsetPos => this.rcvBall.GetOffsetPos();

        public float DirectionModifier => this.isRightOfTarget ? 1f : -1f;

        public float AreaDamageRadius => NemesisDriverKaiInfo.HitAreaRadiusDict[this.skillRank];

        public int DerivedHitNumber => 2;

        public override void Initialize( int atkId , int rcvId ) {
            base.Initialize( atkId , rcvId );
            // The weak-point result is computed first because the one-hit damage is chosen from
            // it.
            this.isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
            this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, this.isHitWeak);
            // totalDamage and rcvInitialDamage both start from the receiver's current skill
            // damage; only rcvInitialDamage is declared on this class.
            this.totalDamage = this.rcvStatus.getSklDmage();
            this.rcvInitialDamage = this.rcvStatus.getSklDmage();
            this.skillParam = new ChrStatus.ToggleEffectsParam();
            this.skillParam.DefaultEffect = false;
            // A tie in x counts as the attacker being on the right, which gives a
            // DirectionModifier of +1.
            this.isRightOfTarget = this.atkInitialPos.x >= this.rcvInitialPos.x;
        }
        
        public void CleanExecutionInfo() {
            this.skillEff.SafeDestroy();
            this.lightningEff.SafeDestroy();
        }
    }

    /// <summary>
    /// State for an attack with no single receiver that records the characters it hits in
    /// hitChrList.
    /// </summary>
    private class KinnikuFlashInfo : SpAttackVar1vsNone
    {
        /// <summary>
        /// The top mask queue 3500 is below the bullet queue 4000, so bullets draw over the mask.
        /// </summary>
        public const int TopMaskRenderQueue = 3500;
        public const int BulletRenderQueue = 4000;
        
        public bool isHitWeak;
        public int oneHitDamage;
        public ChrStatus.ToggleEffectsParam atkParam;
        public bool isOnRight;
        
        public List<ChrStatus> hitChrList = new List<ChrStatus>();
        public SpSkillEffect<KinnikuFlashMiniChar> skillEff;
        public SpSkillEffect<KinnikuFlashBeam> beamEff;
        public SpSkillEffect<KinnikuFlashMeat> meatEff;
        public SpSkillEffect<GameObject> onionEff;

        public Vector2 AtkOffsetPos => this.atkBall.GetOffsetPos();

        public float DirectionModifier => this.isOnRight ? 1f : -1f;

        /// <summary>
        /// JumpEffect is turned off for the attacker, and the side is taken from the attacker's
        /// initial x, where 0 counts as right.
        /// </summary>
        public override void Initialize( int atkId ) {
            base.Initialize( atkId );
            this.atkParam = new ChrStatus.ToggleEffectsParam();
            this.atkParam.JumpEffect = false;
            this.isOnRight = this.atkInitialPos.x >= 0f;
        }
        
        /// <summary>
        /// Releases the four effect fields; Initialize does not create them, so each one must have
        /// been assigned before this is called.
        /// </summary>
        public void CleanExecutionInfo() {
            this.skillEff.SafeDestroy();
            this.beamEff.SafeDestroy();
            this.meatEff.SafeDestroy();
            this.onionEff.SafeDestroy();
        }
    }

    /// <summary>
    /// State for an attack that uses a rope, an animation and a kick effect, placed by direction.
    /// </summary>
    private class RagingOx2Info : SpAttackVar1vs1
    {
        public const float DISTANCE_FROM_ROPE = 80f;
        public const float SPRING_SCALE = 1f;

        public SpSkillEffect<CommonRope> RopeEfc;
        public SpSkillEffect<PhoenixChuckleAnimation> AnimationEfc;
        public SpSkillEffect<UIWidget> Kick;
        public int directionModifier;
        public bool isWeakPoint;
        public int skillDmg;
        public ChrStatus.ToggleEffectsParam AtkEffectsParam;
        public ChrStatus.ToggleEffectsParam RcvEffectsParam;

        public override void Initialize( int _atkId , int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );
            // The direction is relative: it is +1 when the receiver starts at or to the right of
            // the attacker, and −1 otherwise.
            this.directionModifier = (rcvInitialPos.x >= atkInitialPos.x) ? 1 : -1;
            this.RopeEfc = new SpSkillEffect<CommonRope>(((Component) BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Common, "CommonRope", null, null);
            this.AnimationEfc = new SpSkillEffect<PhoenixChuckleAnimation>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            this.Kick = new SpSkillEffect<UIWidget>(((Component) this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Other, "KickEffect", null, null);
            // The kick effect is pushed KUMO_ROT_MOVERT2Z units sideways toward the receiver and
            // scaled up 2.5 times.
            this.Kick.localPosition = (Vector2.right * KUMO_ROT_MOVERT2Z * (float)directionModifier);
            this.Kick.localScale = (Vector2.one * 2.5f);
        }

        public void ClearEffects()
        {
            this.RopeEfc.SafeDestroy();
            this.AnimationEfc.SafeDestroy();
            this.Kick.SafeDestroy();
        }
    }

    /// <summary>
    /// State for an attack that sends two tire effects around a loop.
    /// </summary>
    private class ControlLoopTireInfo : SpAttackVar1vs1
    {
        public List<SpSkillEffect<UIWidget>> Tires;

        public float Speed = 1000f;
        public float HitRadius = 25f;
        public int loopNum = 3;

        public float Radius => 175f;

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            // Exactly two tire effects are created, both under BulletManager.
            this.Tires = new List<SpSkillEffect<UIWidget>>();

            for (var i = 0; i < 2; i++)
            {
                this.Tires.Add(new SpSkillEffect<UIWidget>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Main, null, null, null));
            }
        }

        /// <summary>
        /// Empties the list after the destroys, so a later call has nothing left to release.
        /// </summary>
        public void DestroyEffects()
        {
            this.Tires.ForEach(obj => obj.SafeDestroy());
            this.Tires.Clear();
        }
    }

    /// <summary>
    /// State for an attack that changes the background and shows a straw-hat animation with a green
    /// afterimage.
    /// </summary>
    private class StrawHatRevolutionHeadInfo : SpAttackVar1vs1
    {
        public int skillDmg;

        public SpSkillEffect<CommonBGChange> background;
        public SpSkillEffect<StrawHatAnimation> strawHat;
        public SpSkillEffect<CommonAfterImage> Zanzou;
        public bool isPlayerOnLeft;
        public List<ChrStatus> rcvTargetList = new List<ChrStatus>();
        /// <summary>
        /// The field initializer runs when the object is constructed, before Initialize, so
        /// SeqBattle.Instance must already exist at that point.
        /// </summary>
        Transform topLayer = SeqBattle.Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");

        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);

            this.strawHat = new SpSkillEffect<StrawHatAnimation>(((Component)this.atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            // The background is parented to the top layer found above instead of to a character.
            this.background = new SpSkillEffect<CommonBGChange>(((Component)topLayer).gameObject, SpSkillEffectPrefabType.Other, "BG", null, null);
            this.Zanzou = new SpSkillEffect<CommonAfterImage>(((Component)BulletManager.Instance).gameObject, SpSkillEffectPrefabType.Common, "AfterImage", null, null);
            Zanzou.script.Initialize(atkStatus, 0.04f, 0.2f, 0.8f);
            Zanzou.script.AfterImageColor = Color.green;
        }
    }

    /// <summary>
    /// A fixed count of 2 for the other hits of this attack.
    /// </summary>
    private class TorsoHeelDropConst {
        public const int OtherHitCount = 2;
    }

    private class TorsoHeelDropInfo : SpAttackVar1vs1 {
        public List<ChrStatus> hitCharaList;
        public SpSkillEffect<TorsoHeelDropAttackEffect> attackEffectObject;

        /// <summary>
        /// The constructor calls the base Initialize directly and then creates an empty hit list.
        /// </summary>
        public TorsoHeelDropInfo(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
            this.hitCharaList = new List<ChrStatus>();
        }

        /// <summary>
        /// Divides the length by the distance covered per frame to get a frame count, then
        /// multiplies by the seconds in one frame. For example, a length of 300 at 10 per frame
        /// gives 30 frames, about 0.497 s. A per-frame value of 0 gives Infinity, or NaN if the
        /// length is also 0.
        /// </summary>
        public float GetMoveTime(float _moveLength, float _perFrameMoveLength) {
            return 0.0165665895f * _moveLength / _perFrameMoveLength;
        }
    }

    /// <summary>
    /// Attacker-only state; the constructor runs Initialize and leaves PunchEffect null.
    /// </summary>
    private class FourArmDragonFistInfo : SpAttackVar1vsNone {
        public List<SPHitInfo> HitCharaList;
        public SpSkillEffect<GameObject> PunchEffect;

        /// <summary>
        /// Both values are virtual, so a subclass can change the punch count limit and the time of
        /// the last punch.
        /// </summary>
        public virtual int RandomPunchMaxNum => 10;

        public virtual float LastPunchTime => 2.5f;

        public FourArmDragonFistInfo(int _atkId) {
            Initialize(_atkId);
            this.PunchEffect = null;
            this.HitCharaList = new List<SPHitInfo>();
        }
    }

    /// <summary>
    /// State for a throw whose distance and side are fixed when it is constructed.
    /// </summary>
    private class OneArmedShoulderThrowInfo : SpAttackVar1vs1
    {
        public bool isHitWeak;
        public int oneHitSkillDamage;
        public float throwDintance;
        public bool rcvRingLeftFlg;

        public OneArmedShoulderThrowInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            this.isHitWeak = false;
            this.oneHitSkillDamage = 0;
            // The throw distance is simply the sum of the two sizes.
            this.throwDintance = this.atkSize + this.rcvSize;
            // A receiver at x = 0 counts as the left side here, unlike the classes above, which
            // treat 0 as the right side.
            this.rcvRingLeftFlg = this.rcvPos.x <= 0f;
        }
    }
    
    /// <summary>
    /// State for an attack that hits every enemy within a fixed radius around the receiver and puts
    /// two body-double effects on each of them.
    /// </summary>
    private class ExtremeShoulderArmoryInfo : SpAttackVar1vs1
    {
        public const float RADIUS = 194.6f;

        /// <summary>
        /// For example, an atkSize of 70 gives 194.6 + 90 + 20 = 304.6.
        /// </summary>
        public float DistanceFromRcv => RADIUS + this.atkSize * 90f / 70f + 20f;
        public SpSkillEffect<ExtremeShoulderController> skillEfc;
        public SpSkillEffect<ExtremeShoulderCombo> comboEfc;
        public List<SpSkillEffect<CommonBodyDouble>> normalBodyEfc;
        public List<SpSkillEffect<CommonBodyDouble>> bodyEfc;
        public List<SimpleHitInformation> rcvList;
        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            this.skillEfc = new SpSkillEffect<ExtremeShoulderController>(((Component)atkBall.G_TransChrBase).gameObject, SpSkillEffectPrefabType.Main, null, null, null);
            // The combo effect is parented to ParticleEffect and is given the attacker's status.
            this.comboEfc = new SpSkillEffect<ExtremeShoulderCombo>(((Component)ParticleEffect.Instance).gameObject, SpSkillEffectPrefabType.Other, "Combo", null, null);
            this.comboEfc.script.UserStatus = this.atkStatus;
            this.normalBodyEfc = new List<SpSkillEffect<CommonBodyDouble>>();
            this.bodyEfc = new List<SpSkillEffect<CommonBodyDouble>>();
            // Enemies are gathered around the receiver's initial position, not around the
            // attacker.
            rcvList = SeqBattle.GetAllEnemyInfoInRange(atkId, rcvInitialPos, ExtremeShoulderArmoryInfo.RADIUS, true, true, true);
            // Each entry in rcvList adds exactly one effect to each of the two lists, so index k
            // in all three lists refers to the same character.
            rcvList.ForEach(hitInfo =>
            {
                ChrBall ball = SeqBattle.GetChrBall(hitInfo.RcvId);
                normalBodyEfc.Add(new SpSkillEffect<CommonBodyDouble>(ball.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "BodyDouble", null, null));
                bodyEfc.Add(new SpSkillEffect<CommonBodyDouble>(ball.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Common, "BodyDouble", null, null));
            });
        }

        /// <summary>
        /// Destroys the controller and combo effects, then destroys and empties both body-double
        /// lists.
        /// </summary>
        public void ClearEffects()
        {
            this.skillEfc.SafeDestroy();
            this.comboEfc.SafeDestroy();
            this.normalBodyEfc.ForEach(fx => fx.SafeDestroy());
            this.normalBodyEfc.Clear();
            this.bodyEfc.ForEach(fx => fx.SafeDestroy());
            this.bodyEfc.Clear();
        }
    }
}
