/**************************************************************************
 * ファイル名：SeqBattle.cs
 * システム名：シーケンス：戦闘 (Formerly CBattle.cs)
 * 概要：戦闘シーン
 *************************************************************************/
using System;
using System.Collections.Generic;
using UnityEngine;

using Timer = System.Timers.Timer;

public partial class SeqBattle : UIBase {
    /// <summary>
    /// Per-execution state for a one-on-one special attack. The constructor runs Initialize first,
    /// because the stand side and stand distance below are computed from rcvPos, atkSize and
    /// rcvSize.
    /// </summary>
    private class AkumaChoujinExecutionInfo : SpAttackVar1vs1 {
        //悪魔超人のターゲット盤距離
        public float standLength = 0f;
        /// <summary>
        /// True only when the receiver's x is below 0. A receiver standing exactly at x = 0 counts
        /// as not left.
        /// </summary>
        public bool isLeftStand = false;

        //残像
        public SpSkillEffect<AfterImageChara> afterImageEffect = null;

        //ノックバックされるキャラクター
        public List<ChrStatus> pushChrList = new List<ChrStatus>();

        public AkumaChoujinExecutionInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);

            isLeftStand = rcvPos.x < 0f;
            // The stand distance is 80% of the two sizes added together. For example, atkSize 100
            // and rcvSize 80 give (100 + 80) * 0.8 = 144.
            standLength = (atkSize + rcvSize) * 0.8f;
        }
    }

    /// <summary>
    /// Constants for the same attack. FrontPriority is 4 higher than BackPriority, so anything
    /// drawn with the front value ranks above anything drawn with the back value.
    /// </summary>
    private class AkumaChoujinExecutionConst {
        public const int HitCountOther = 2;
        public const int FrontPriority = 852;
        public const int BackPriority = 848;
    }

    /// <summary>
    /// 撮影演出で使うやつ
    /// </summary>
    public class PhotoChrList : IComparable {
        public int ChrID {
            get;
            set;
        }

        public float Value {
            get;
            set;
        }

        public Vector3 Posi {
            get;
            set;
        }

        /// <summary>
        /// Lets a List of these be sorted in ascending order of Value. A null argument returns 1,
        /// so null entries sort before every instance.
        /// </summary>
        public int CompareTo(object obj) {
            if ( obj == null ) {
                return 1;
            }

            // The check is on the exact runtime type, so even an object of a derived type makes
            // this throw ArgumentException rather than being compared.
            if ( GetType() != obj.GetType() ) {
                throw new ArgumentException(
                    "別の型とは比較できません。",
                    "obj"
                );
            }

            PhotoChrList other = (PhotoChrList)obj;
            // float.CompareTo puts NaN before every other value, so an entry whose Value is NaN
            // sorts first among non-null entries.
            return Value.CompareTo(other.Value);
        }
    }

    private class MBBulletChrDate {
        public int Chr_id;
        public double Chr_spd;
        public double Chr_ang;
        public bool Chr_moveflg;
        public Vector2 Chr_lastpos;

        /// <summary>
        /// Copies each argument into the field of the same name. Vector2 is a struct, so
        /// Chr_lastpos keeps its own copy of the position passed in.
        /// </summary>
        public MBBulletChrDate(int _chr_id, double _chr_spd, double _chr_ang, bool _chr_moveflg, Vector2 _chr_lastpos) {
            Chr_id = _chr_id;
            Chr_spd = _chr_spd;
            Chr_ang = _chr_ang;
            Chr_moveflg = _chr_moveflg;
            Chr_lastpos = _chr_lastpos;
        }
    }

    /// <summary>
    /// 偽筋力の実行情報
    /// </summary>
    private class NiseMuscleRevengerInfo : SpAttackVar1vs1 {
        public bool isHitWeak = false;
        public int oneHitDamage = 0;

        /// <summary>
        /// One depth per headbutt, matching the default NumberOfHeadbutt of 3. Valid indices for
        /// GetBurriedDepth are 0 to 2.
        /// </summary>
        private readonly float[] buriedDepth = new float[] { 0.85f, 0.6f, 0.3f };

        public Vector3 AtkPos { get { return atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return rcvStatus.nowpos; } }

        public Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }

        /// <summary>
        /// Virtual, so a derived info class can change the headbutt count. If it raises the count,
        /// it must also override GetBurriedDepth, because the base array has only three entries.
        /// </summary>
        public virtual int NumberOfHeadbutt { get { return 3; } }
        public virtual int MainHitNum { get { return 10; } }

        /// <summary>
        /// base.Initialize runs first because the weak check and both damage values read rcvId,
        /// atkId and rcvStatus after it.
        /// </summary>
        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);

            //弱点か判定
            isHitWeak = ChkHitWeak(this.rcvId, this.atkId);

            //技ダメージの設定
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);

            // 技ダメージの設定
            this.totalDamage = rcvStatus.getSklDmage();
        }

        /// <summary>
        /// Indexes the array directly. An index outside 0 to 2 throws IndexOutOfRangeException.
        /// </summary>
        public virtual float GetBurriedDepth(int index) {
            return buriedDepth[index];
        }

        /// <summary>
        /// Empty in this class. Derived classes override it to release their own effects.
        /// </summary>
        public virtual void CleanExecutionInfo() {}
    }

    /// <summary>
    /// スペースシャトル2世の実行情報
    /// </summary>
    private class SpaceShuttle2HeadInfo : SpAttackVar1vs1 {
        /// <summary>
        /// The array is sized from backFireNum when Initialize runs. Changing backFireNum
        /// afterwards does not resize it.
        /// </summary>
        public SpSkillEffect<SpaceShuttle2_backfire>[] backFire;
        public SpSkillEffect<GameObject> move_particle;
        public SpSkillEffect<GameObject> feather_particle;
        public bool bKickStartDirLeft;
        public int skillDmg;

        public float continousKickSpeed = 0.8f;

        public int backFireNum = 5;

        /// <summary>
        /// backFireNum and continousKickSpeed are field initializers, so they already hold 5 and
        /// 0.8 by the time this override runs.
        /// </summary>
        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            backFire = new SpSkillEffect<SpaceShuttle2_backfire>[backFireNum];
            // Creates backFireNum separate "Trail" effects, all attached to the attacker's
            // character base object.
            for ( int i = 0; i < backFireNum; i++ ) {
                backFire[i] = new SpSkillEffect<SpaceShuttle2_backfire>(
                    atkBall.G_TransChrBase.gameObject,
                    SpSkillEffectPrefabType.Other,
                    "Trail"
                );
            }

            // The feather particle is attached to the receiver, while the move particle and trails
            // are attached to the attacker.
            feather_particle = new SpSkillEffect<GameObject>(
                rcvBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Main
            );

            move_particle = new SpSkillEffect<GameObject>(
                atkBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Other,
                "Move"
            );
        }
    }

    /// <summary>
    /// モンゴル大額の実行情報
    /// </summary>
    private class PigtailGiantSwingInfo : SpAttackVar1vsNone {
        /// <summary>
        /// Defined once for the class; it is a const and is not stored per execution.
        /// </summary>
        public const float TravelSpeed = 900.0f;

        public SpSkillEffect<MongolPigtail> SkillEfc;

        public SpSkillEffect<GameObject> HairBind;

        /// <summary>
        /// These receiver fields stay at null, null and 0 until SetMainRcv is given a non-negative
        /// id.
        /// </summary>
        public ChrStatus rcvStatus = null;
        public ChrBall rcvBall = null;
        public float rcvSize = 0.0f;

        public List<int> skillHitIdList = new List<int>();

        public float Radius {
            // The (int) cast drops the fractional part of the product, so Radius is always a whole
            // number returned as a float.
            get { return (int)NikuMath.MulIntFloat(178, 0.9f); }
        }

        /// <summary>
        /// MinRadius and MaxRadius sit this far below and above Radius, giving a band 20 units
        /// wide.
        /// </summary>
        private float variance = 10f;
        public float MinRadius {
            get { return Radius - variance; }
        }

        public float MaxRadius {
            get { return Radius + variance; }
        }

        public int rcvId = -1;

        public override void Initialize(int _atkId) {
            base.Initialize(_atkId);

            this.SkillEfc = new SpSkillEffect<MongolPigtail>(
                this.atkBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Main
            );
        }

        /// <summary>
        /// A negative chrid is ignored. Any receiver set by an earlier call is kept, and HairBind
        /// is not created.
        /// </summary>
        public void SetMainRcv(int chrid) {
            if ( chrid >= 0 ) {
                this.rcvId = chrid;
                this.rcvStatus = GetChrStatus(chrid);
                this.rcvBall = rcvStatus.chrBall;
                this.rcvSize = rcvStatus.sizeH;

                this.HairBind = new SpSkillEffect<GameObject>(
                    rcvBall.G_TransChrBase.gameObject,
                    SpSkillEffectPrefabType.Other,
                    "HairBind"
                );
                // Vector2.down * 70 / 2 places HairBind at (0, -35) relative to the receiver's
                // character base.
                this.HairBind.localPosition = Vector2.down * 70.0f / 2.0f;
            }
        }

        /// <summary>
        /// Destroys both effects. HairBind has a value only after SetMainRcv has run with a valid
        /// id.
        /// </summary>
        public void CleanUp() {
            SkillEfc.SafeDestroy();
            HairBind.SafeDestroy();
        }
    }

    /// <summary>
    /// マッスルインパクトⅡの実行情報
    /// </summary>
    private class MuscleImpact2Info : SpAttackVar1vs1 {

        public int SkillDamage;
        public bool IsHitWeak;
        public SpSkillEffect<MuscleStrongImpactEffect> RotationEffect;
        public SpSkillEffect<GameObject> ShockwaveEffect;

        /// <summary>
        /// The constructor only runs Initialize. SkillDamage and IsHitWeak keep their defaults of 0
        /// and false until they are assigned.
        /// </summary>
        public MuscleImpact2Info(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
        }
    }

    /// <summary>
    /// リバースロビン(S)の実行情報
    /// </summary>
    private class ReverseRobinSpecialInfo : SpAttackVar1vs1 {
        public int skillDamage;
        public SpSkillEffect<CommonBGChange> bgChangeEffect;
        private float _smashAngle;

        public ReverseRobinSpecialInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
            // The random angle is drawn once per execution and offset by -20. A draw of 0 gives
            // -20, a draw of 20 gives 0, and a draw of 40 gives 20. Every read of smashAngle in
            // one execution therefore sees the same angle.
            _smashAngle = (float)NikuMath.GetRandFLogic(40, 0) - 20;
        }

        /// <summary>
        /// 70% of the attacker's size. For example, atkSize 100 gives 70. rcvStandWidth applies the
        /// same factor to rcvSize.
        /// </summary>
        public float atkStandWidth {
            get { return atkSize * 0.7f; }
        }

        public float rcvStandWidth {
            get { return rcvSize * 0.7f; }
        }

        public float smashAngle {
            get { return _smashAngle; }
        }
    }

    /// <summary>
    /// 聖拳クーロンウォールドロップの実行情報
    /// </summary>
    private class SeikenKowloonWallDropInfo : SpAttackVar1vs1 {
        public SpSkillEffect<SeikenStance> skillEff;
        public SpSkillEffect<SeikenBody> bodyEff;
        public SpSkillEffect<CommonAfterImage> afterImageEff;
        public SpSkillEffect<GameObject> crashEff;
        public bool isHitWeak;
        public int oneHitDamage;
        public ChrStatus.ToggleEffectsParam mainParam = new ChrStatus.ToggleEffectsParam();
        public ChrStatus.ToggleEffectsParam subParam = new ChrStatus.ToggleEffectsParam();

        public Vector2 AtkOffsetPos {
            get { return atkBall.GetOffsetPos(); }
        }

        public Vector2 RcvOffsetPos {
            get { return rcvBall.GetOffsetPos(); }
        }

        /// <summary>
        /// Uses the receiver's initial position, not its current one, so the value does not change
        /// as characters move. An x of exactly 0 gives false.
        /// </summary>
        public bool IsEnemyStartOnRight {
            get { return rcvInitialPos.x > 0; }
        }

        /// <summary>
        /// Same setup as the false-muscle info: base.Initialize first, then the weak check and
        /// per-hit damage from it, then the status damage total.
        /// </summary>
        public override void Initialize(int atkId, int rcvId) {
            base.Initialize(atkId, rcvId);

            //弱点か判定
            isHitWeak = ChkHitWeak(this.rcvId, this.atkId);

            //技ダメージの設定
            oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
            
            // 技ダメージの設定
            this.totalDamage = rcvStatus.getSklDmage();

            // Only these two flags are changed from the ToggleEffectsParam defaults. The main
            // target drops its default effect and the sub target drops its jump effect.
            this.mainParam.DefaultEffect = false;
            this.subParam.JumpEffect = false;
        }

        /// <summary>
        /// Destroys all four effect handles together, so each must have been assigned by the time
        /// this is called.
        /// </summary>
        public void CleanExecutionInfo() {
            skillEff.SafeDestroy();
            bodyEff.SafeDestroy();
            afterImageEff.SafeDestroy();
            crashEff.SafeDestroy();
        }
    }

    /// <summary>
    /// 不屈のブロンコソウルの実行情報
    /// </summary>
    private class IndomitableBroncoSoulInfo : SpAttackVar1vs1 {
        public SpSkillEffect<BroncoKnuckleCombo> KnuckleCombo;
        public SpSkillEffect<BroncoSoulArmController> ArmEffect;

        public ChrStatus.ToggleEffectsParam AtkEffectsParam;

        public bool isWeakPoint;
        public int skillDmg;
        /// <summary>
        /// Holds 1 or -1 and is used to mirror movement and placement depending on which side the
        /// receiver started on.
        /// </summary>
        public int directionModifier = 1;

        /// <summary>
        /// ArmPriority 520 is above FrontChrPriority 510, which is above BackChrPriority 505, so
        /// the arm ranks over both characters.
        /// </summary>
        public int FrontChrPriority = 510;
        public int BackChrPriority = 505;
        public int ArmPriority = 520;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            // Only the receiver's initial x sign matters here. An x of 0 or more gives 1, and a
            // negative x gives -1.
            this.directionModifier = (0.0f <= this.rcvInitialPos.x) ? 1 : -1;

            this.AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
            this.AtkEffectsParam.BackFire = false;

            // The punch combo is parented to the bullet manager's object instead of a character.
            // It is then given both the attacker and receiver statuses so it can refer to each.
            this.KnuckleCombo = new SpSkillEffect<BroncoKnuckleCombo>(
                BulletManager.Instance.gameObject,
                SpSkillEffectPrefabType.Other,
                "PunchCombo"
            );
            this.KnuckleCombo.script.UserStatus = this.atkStatus;
            this.KnuckleCombo.script.TargetStatus = this.rcvStatus;

            this.ArmEffect = new SpSkillEffect<BroncoSoulArmController>(
                atkBall.G_TransChrBase.gameObject, 
                SpSkillEffectPrefabType.Main
            );
        }

        /// <summary>
        /// Destroys only the two effects created in Initialize.
        /// </summary>
        public void ClearEffects() {
            KnuckleCombo.SafeDestroy();
            ArmEffect.SafeDestroy();
        }
    }

    /// <summary>
    /// オールオアナッシング:レッドレインオブベルリンの実行情報
    /// </summary>
    private class AllOrNothingRedRainOfBerlinInfo : SpAttackVar1vsNone {

        public SpSkillEffect<AllOrNothingScreen> skillEff;
        public SpSkillEffect<AllOrNothingRandomSlash> slashEff;
        public SpSkillEffect<ColorObject> whiteOutEff;
        public List<SpSkillEffect<GameObject>> bloodList = new List<SpSkillEffect<GameObject>>();
        public List<ChrStatus> hitChrList = new List<ChrStatus>();

        public bool isHitWeak;
        public int oneHitDamage;

        public ChrStatus.ToggleEffectsParam param;

        public Vector2 AtkOffsetPos {
            get { return atkBall.GetOffsetPos(); }
        }

        /// <summary>
        /// Fixed at three slashes for this info class.
        /// </summary>
        public int NumberOfSlash {
            get { return 3; }
        }

        public override void Initialize(int atkId) {
            base.Initialize(atkId);

            // A new ToggleEffectsParam is created on each Initialize, with only DefaultEffect
            // turned off.
            this.param = new ChrStatus.ToggleEffectsParam();
            this.param.DefaultEffect = false;
        }

        /// <summary>
        /// The blood list is cleared after its entries are destroyed. Without the clear, a later
        /// cleanup would call SafeDestroy on the same entries again.
        /// </summary>
        public void CleanExecutionInfo() {
            this.skillEff.SafeDestroy();
            this.slashEff.SafeDestroy();
            this.whiteOutEff.SafeDestroy();
            this.bloodList.ForEach(_o => _o.SafeDestroy());
            this.bloodList.Clear();
        }
    }

    /// <summary>
    /// ブラッド・ユニット アスラバスターの実行情報
    /// </summary>
    private class BloodUnitAsuraBusterInfo : SpAttackVar1vs1 {
        public Transform topLayer;
        public SpSkillEffect<CommonBGChange> Background;
        public SpSkillEffect<SixKnightsController> skillEfc;

        /// <summary>
        /// Computed on each read as the whole-number part of MulIntFloat(178, 0.9f), the same
        /// expression used for the pigtail swing radius.
        /// </summary>
        public float shockWaveRadius {
            get { return (int)NikuMath.MulIntFloat(178, 0.9f); }
        }

        public bool isWeakPoint;
        public int skillDmg;
        
        public int DirectionModifier = 1;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
            // The direction comes from the receiver's initial x relative to the attacker's. For
            // example, attacker x 50 and receiver x -100 give -150, so -1. Equal x values give 1.
            this.DirectionModifier = (this.rcvInitialPos.x - this.atkInitialPos.x >= 0) ? 1 : -1;

            // FindChild returns null when the path is absent. The next statement reads
            // topLayer.gameObject, which would then throw.
            this.topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
            this.Background = new SpSkillEffect<CommonBGChange>(
                this.topLayer.gameObject,
                SpSkillEffectPrefabType.Main
            );

            this.skillEfc = new SpSkillEffect<SixKnightsController>(
                atkBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Other,
                "SixKnights"
            );
            // The six-knights effect is initialised and shown right away during Initialize, before
            // the attack's own steps run.
            skillEfc.script.Init();
            skillEfc.SetActive(true);
        }

        public void ClearEffects() {
            this.Background.SafeDestroy();
            this.skillEfc.SafeDestroy();
        }
    }

    /// <summary>
    /// 明府統会の実行情報
    /// </summary>
    private class MeifuToukaishuInfo : SpAttackVar1vs1 {
        public SpSkillEffect<BudouHandshake> skillEfc;
        public SpSkillEffect<CommonBGChange> Background;
        public SpSkillEffect<UIWidget> Chop;
        public SpSkillEffect<CommonBodyDouble> BodyDouble;

        /// <summary>
        /// A fixed inner radius of 102, alongside the overridden full shockWaveRadius below.
        /// </summary>
        public float smallShockWaveRadius {
            get { return 102.0f; }
        }

        /// <summary>
        /// Overrides the base shockWaveRadius with the whole-number part of MulIntFloat(178, 0.9f).
        /// </summary>
        public override float shockWaveRadius {
            get { return (int)NikuMath.MulIntFloat(178, 0.9f); }
        }


        public bool isWeakHit;
        public int skillDamage;
        public int DirectionMod = 1;
        public float HandshakeScale = 1.0f;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            // Uses the receiver's current position. An x of 0 or more gives 1 and a negative x
            // gives -1.
            this.DirectionMod = (0f <= rcvPos.x) ? 1 : -1;

            this.skillEfc = new SpSkillEffect<BudouHandshake>(
                BulletManager.Instance.gameObject,
                SpSkillEffectPrefabType.Main
            );

            // The background is placed under the R3500 node of the top layer, so it is parented
            // there rather than to a character.
            Transform topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
            this.Background = new SpSkillEffect<CommonBGChange>(
                topLayer.gameObject,
                SpSkillEffectPrefabType.Other,
                "BG"
            );

            this.Chop = new SpSkillEffect<UIWidget>(
                atkBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Other,
                "Chop"
            );
            // Places the chop at the class-level FA_SHOT_OFSX horizontally and 52.5 below the
            // attacker's character base.
            this.Chop.localPosition = new Vector3(FA_SHOT_OFSX, -52.5f);

            this.BodyDouble = new SpSkillEffect<CommonBodyDouble>(
                rcvBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Other,
                "BodyDouble"
            );
        }

        public void ClearEffects() {
            this.skillEfc.SafeDestroy();
            this.Background.SafeDestroy();
            this.Chop.SafeDestroy();
            this.BodyDouble.SafeDestroy();
        }
    }

    /// <summary>
    /// Uターンシーソーの実行情報
    /// </summary>
    private class UTurnSeeSawInfo : SpAttackVar1vs1 {
        /// <summary>
        /// Static and readonly, so every instance shares the same plate corners. The right and left
        /// points are mirrored on x.
        /// </summary>
        public static readonly Vector3 PlatePosRightUP = new Vector3(100f, 80f, 0);
        public static readonly Vector3 PlatePosRightDW = new Vector3(100f, 50f, 0);
        public static readonly Vector3 PlatePosLeftDW = new Vector3(-100f, 50f, 0);

        public SpSkillEffect<UTurnSeeSawEffectSeeSaw> seesawObject;

        public List<SpSkillEffect<UTurnSeeSawEffectCrack>> crackList = new List<SpSkillEffect<UTurnSeeSawEffectCrack>>();
        public List<ChrStatus> hitCharaList = new List<ChrStatus>();

        public UTurnSeeSawInfo(int _atkId, int _rcvId) {
            // The constructor only runs Initialize. The seesaw effect and crack list are filled in
            // later by the attack.
            Initialize(_atkId, _rcvId);
        }

        /// <summary>板の厚み (上端と下端の高さの差)</summary>
        public float PlateThickness { get { return PlatePosRightUP.y - PlatePosRightDW.y; } }
        /// <summary>板の長さの半分 (中心から端まで)</summary>
        public float PlateLengthHalf { get { return PlatePosRightUP.x; } }
    }

    /// <summary>
    /// ジェット・ローラー・シーソー100tの実行情報
    /// </summary>
    private class JetRollerSeeSaw100tInfo : SpAttackVar1vs1 {
        /// <summary>
        /// The corner vectors repeat the values of PlateUP, PlateDW and PlateWidth, so a change to
        /// one set must be matched in the other.
        /// </summary>
        public static readonly Vector3 PlateRightUP = new Vector3(100f, 80f, 0);
        public static readonly Vector3 PlateRightDW = new Vector3(100f, 50f, 0);
        public static readonly Vector3 PlateLeftUP = new Vector3(-100f, 80f, 0);
        public static readonly Vector3 PlateLeftDW = new Vector3(-100f, 50f, 0);

        private const float PlateUP = 80.0f;
        private const float PlateDW = 50.0f;
        private const float PlateWidth = 100.0f;

        public SpSkillEffect<UTurnSeeSawEffectCrack> crackObject;
        public SpSkillEffect<JetRollerSeeSaw100tEffectSeeSaw> seesawObject;
        public SpSkillEffect<GameObject> focusObject;
        public SpSkillEffect<JetRollerSeeSaw100tEffectVchara> v100tObject;

        public bool isHitWeak;
        /// <summary>
        /// The first hit and the later hits carry separate damage values, with isHitWeak tracked
        /// beside them.
        /// </summary>
        public int firstDamage; //初撃ダメージ
        public int oneHitSkillDamage; //2発目以降ダメージ

        public JetRollerSeeSaw100tInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);
        }
    }

    /// <summary>
    /// トラジックキャノンボールの実行情報
    /// </summary>
    private class TragedyCanonBallExecutionData : SpAttackVar1vs1 {

        #region 定数

        /// <summary>
        /// The rank radii below are multiples of this value: 140 is 0.8x, 175 is 1.0x, 227.5 is
        /// 1.3x and 280 is 1.6x.
        /// </summary>
        private float BaseScale {
            get { return 175f; }
        }

        #endregion

        public List<SpSkillEffect<GameObject>> RocketList = new List<SpSkillEffect<GameObject>>();
        public List<SpSkillEffect<TragedyCanonBall_SpaceExplosion>> ExplosionEffectList = new List<SpSkillEffect<TragedyCanonBall_SpaceExplosion>>();

        public List<ChrStatus> TargetEnemy = new List<ChrStatus>();

        private static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float> {
            {1, 140f},
            {2, 175f},
            {3, 227.5f},
            {4, 280f}
        };

        /// <summary>
        /// Looks the rank up directly, so a rank outside 1 to 4 throws KeyNotFoundException and has
        /// no fallback.
        /// </summary>
        public static float GetHitAreaRadiusByRank(int tagSkillRank) {
            return RankHitAreaRadiusDict[tagSkillRank];
        }

        /// <summary>
        /// Adds nothing to base.Initialize. The rocket, explosion and target lists start empty from
        /// their field initializers.
        /// </summary>
        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);
        }
    }

    /// <summary>
    /// リアル・ドゥームボールの実行情報
    /// </summary>
    private class RealDoomBallInfo : SpAttackVar1vsNone {
        public Dictionary<int, bool> HitCharaIDDict;
        public SpSkillEffect<GameObject> DoomBallEffect;

        public bool firstAtkPosRingLeftFlg;

        /// <summary>
        /// A new hit dictionary is created for each execution, so hits recorded in one execution do
        /// not carry into the next.
        /// </summary>
        public RealDoomBallInfo(int _atkId) {
            Initialize(_atkId);

            HitCharaIDDict = new Dictionary<int, bool>();
            DoomBallEffect = null;

            // Records once whether the attacker started at x 0 or less. Later reads keep that
            // starting side even after the attacker moves.
            firstAtkPosRingLeftFlg = atkPos.x <= 0;
        }
    }

    /// <summary>
    /// 超人フローターの実行情報
    /// </summary>
    private class ChoujinFloaterInfo : SpAttackVar1vs1 {
        public int skillDmg;

        public SpSkillEffect<ChoujinFloaterBG> BG;
        public SpSkillEffect<UIPanel> WaterBG;
        public SpSkillEffect<DrownEffect> skillEfc;

        /// <summary>
        /// postX starts at 300 and is set in Initialize to 300 or -300. postY stays at 440.
        /// </summary>
        public float postX = 300.0f;
        public float postY = 440.0f;

        public override void Initialize(int _atkId, int _rcvId) {
            base.Initialize(_atkId, _rcvId);

            this.BG = new SpSkillEffect<ChoujinFloaterBG>(
                BulletManager.Instance.gameObject,
                SpSkillEffectPrefabType.Main
            );
            // BG and WaterBG both sit at the ring centre, but under different parents: the bullet
            // manager's object and the top layer's R3500 node.
            this.BG.localPosition = NIKU.RING_CENTER_POS3;

            Transform topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
            this.WaterBG = new SpSkillEffect<UIPanel>(
                topLayer.gameObject,
                SpSkillEffectPrefabType.Other,
                "BG"
            );
            this.WaterBG.localPosition = NIKU.RING_CENTER_POS3;

            this.skillEfc = new SpSkillEffect<DrownEffect>(
                rcvBall.G_TransChrBase.gameObject,
                SpSkillEffectPrefabType.Other,
                "DrownEffect"
            );

            // Follows the attacker's starting side. An initial x of 0 or more gives 300, and a
            // negative x gives -300.
            this.postX = (0 <= this.atkInitialPos.x) ? 300.0f : -300.0f;
        }

        public void ClearEffects() {
            this.BG.SafeDestroy();
            this.WaterBG.SafeDestroy();
            this.skillEfc.SafeDestroy();
        }
    }

    /// <summary>
    /// 脱水（脱ピー）の実行情報
    /// </summary>
    private class EscapeWaterInfo : SpAttackVar1vsNone {

        /// <summary>
        /// Hit radius by skill rank, growing from 100 at rank 1 to 300 at rank 4.
        /// </summary>
        public static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float> {
            {1, 100f},
            {2, 160f},
            {3, 220f},
            {4, 300f}
        };

        public SpSkillEffect<EscapeWaterSpurt> skillEff;
        public SpSkillEffect<EscapeWaterMist> mistEff;

        public Vector2 AtkOffsetPos {
            get { return atkBall.GetOffsetPos(); }
        }

        /// <summary>
        /// Reads the radius through skillRank on each call. A rank outside 1 to 4 throws
        /// KeyNotFoundException.
        /// </summary>
        public float Radius {
            get { return RankHitAreaRadiusDict[skillRank]; }
        }

        /// <summary>
        /// Starts null, unlike the hit lists in the other info classes, which are created when
        /// declared. It must be assigned before it is read.
        /// </summary>
        public List<ChrStatus> hitCharaList;

        public override void Initialize(int atkId) {
            base.Initialize(atkId);

            // Runs after base.Initialize, so any total damage set there is overwritten with 0.
            this.totalDamage = 0;
        }

        public void CleanExecutionInfo() {
            this.skillEff.SafeDestroy();
            this.mistEff.SafeDestroy();
        }
    }

    /// <summary>
    /// ゴーストバタフライロックの実行情報
    /// </summary>
    private class ButterflyLockInfo : SpAttackVar1vs1 {
        // ダメージ情報
        public bool isHitWeak;
        public int oneHitSkillDamage;

        // 位置情報
        public bool hitLeftFlg;
        public float standDistance;

        // 残像
        public SpSkillEffect<CommonAfterImage> afterImage;

        public ButterflyLockInfo(int _atkId, int _rcvId) {
            // After Initialize, the damage fields are reset and the stand side and distance are
            // derived from the current positions.
            Initialize(_atkId, _rcvId);

            // ダメージの初期化
            isHitWeak = false;
            oneHitSkillDamage = 0;

            // 位置情報の初期化
            hitLeftFlg = atkPos.x <= rcvPos.x;
            // For example, atkSize 90 and rcvSize 110 give (90 + 110) * 0.8 = 160.
            standDistance = (atkSize + rcvSize) * 0.8f;

            // 残像情報の初期化
            afterImage = null;
        }

        /// <summary>
        /// Recomputed from rcvPos on every read. A receiver at x 0 counts as on the left half.
        /// </summary>
        public bool rcvRingLeftFlg {
            get { return rcvPos.x <= 0; }
        }
    }

    /// <summary>
    /// アステカ習覇スペシャルの実行情報
    /// </summary>
    private class AztecFierceAttackInfo : SpAttackVar1vs1 {

        public SpSkillEffect<ParticleSystem> auraEffect;
        public SpSkillEffect<MokutesumaDefenceAnimation> explosionEffect;

        /// <summary>
        /// Hit radius by the attacker's skill rank. Each instance gets its own copy of this
        /// dictionary.
        /// </summary>
        private Dictionary<int, float> _MokutesumaHitAreaDic = new Dictionary<int, float> {
            {1, 175f},
            {2, 200f},
            {3, 230f},
            {4, 275f}
        };
        /// <summary>
        /// Counts the jump attacks made so far. UpdateJumpAttack increments it before choosing a
        /// target.
        /// </summary>
        private int _jumpAttackCount = 0;

        public List<ChrStatus> hitChrList = new List<ChrStatus>(); //被撃対象

        /// <summary>
        /// Start and end angles toward the post and back toward the ring, paired with the post
        /// position used for that jump.
        /// </summary>
        public struct JumpInfo {
            public float toPostAngleST;
            public float toPostAngleED;
            public float toRingAngleST;
            public float toRingAngleED;
            public Vector2 postPos;
            public JumpInfo(float _toPostAngleST, float _toPostAngleED, float _toRingAngleST, float _toRingAngleED, Vector2 _postPos) {
                toPostAngleST = _toPostAngleST;
                toPostAngleED = _toPostAngleED;
                toRingAngleST = _toRingAngleST;
                toRingAngleED = _toRingAngleED;
                postPos = _postPos;
            }
        }

        private Vector2 _jumpAttackCenter = Vector2.zero;
        private Vector2 _jumpAttackPos = Vector2.zero;

        private const float JumpAttackWidth = 100.0f;
        private const float PosModH = 30;

        /// <summary>
        /// Four jumps: two posts at x -285 and two at x 285, each side using y -240 and 470. Its
        /// length of 4 sets when isLastAttack becomes true.
        /// </summary>
        public readonly JumpInfo[] JumpInfoList = new JumpInfo[] {
            new JumpInfo(   0f,   0f, 0f,-130f, new Vector2( -285f, -240f)),
            new JumpInfo(-130f,   0f, 0f,-360f, new Vector2( -285f,  470f)),
            new JumpInfo(   0f,-360f, 0f,   0f, new Vector2(  285f,  470f)),
            new JumpInfo(   0f,   0f, 0f, 130f, new Vector2(  285f, -240f)),
        };

        public AztecFierceAttackInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);

            // The centre for random jumps is the receiver's position clamped to x -200 to 200 and
            // y -160 to 340. For example, (250, 400) becomes (200, 340).
            float centerX = Mathf.Clamp(rcvPos.x, -200, 200);
            float centerY = Mathf.Clamp(rcvPos.y, -160, 340);
            _jumpAttackCenter = new Vector2(centerX, centerY);
        }

        public float MokutesumaHitArea {
            get {
                // Ranks 1 to 4 map to their radius. Any other rank falls back to the rank 1 radius
                // of 175.
                int skillRank = StageDataManager.Instance.GetCharaSkillRank1(atkId);
                if ( _MokutesumaHitAreaDic.ContainsKey(skillRank) ) {
                    return _MokutesumaHitAreaDic[skillRank];
                }
                return _MokutesumaHitAreaDic[1];
            }
        }

        /// <summary>
        /// True only when the count equals 4 exactly. A fifth call to UpdateJumpAttack makes it
        /// false again.
        /// </summary>
        public bool isLastAttack {
            get { return _jumpAttackCount == JumpInfoList.Length; }
        }

        public Vector2 JumpAttackPos {
            get { return _jumpAttackPos; }
        }

        /// <summary>
        /// On the first call the count becomes 1 and the target is the receiver. Calls two and
        /// three pick a random point around the clamped centre. Call four is the last and targets
        /// the receiver again.
        /// </summary>
        public void UpdateJumpAttack() {
            // アタック回数のカウントアップ
            _jumpAttackCount++;

            if ( (_jumpAttackCount == 1) || isLastAttack ) {
                // カウントが1または最後の時はキャラの真上に攻撃
                _jumpAttackPos = rcvPos;
            }
            else {
                // それ以外は半ランダムで攻撃
                float jumpAttackAngle = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0);
                float jumpAttackX = (float)NikuMath.GetRandFLogic(JumpAttackWidth, 0);
                Vector2 jumpAttackVector = NikuMath.GetAng2Vect(jumpAttackX, jumpAttackAngle);

                _jumpAttackPos = _jumpAttackCenter + jumpAttackVector;
            }
        }
    }

    /// <summary>
    /// テンプテーションスメルの実行情報
    /// </summary>
    private class TemptationSmellInfo : SpAttackVar1vs1 {
        public SpSkillEffect<SmellEffect> SmellEffect;
        public SpSkillEffect<GameObject> HatenaEffect;

        public bool TargetLeftFlg;
        public bool RingLeftFlg;
        public float StandDistance;

        public TemptationSmellInfo(int _atkId, int _rcvId) {
            Initialize(_atkId, _rcvId);

            // True when the receiver is left of the attacker or level with it, the reverse of the
            // comparison in ButterflyLockInfo.
            TargetLeftFlg = atkPos.x >= rcvPos.x;
            RingLeftFlg = atkPos.x <= 0;
            // Uses 70% of the combined sizes, closer than the 80% used by the other stand
            // distances here. For example, sizes 100 and 100 give 140.
            StandDistance = (atkSize + rcvSize) * 0.70f;
        }


        /// <summary>
        /// This attack's status change is a fixed power-up: 3 turns with a coefficient of 2.0, as
        /// the three overrides return.
        /// </summary>
        public override NIKU_ENUMS.SpStatusChangeType StatusChangeType {
            get {
                return NIKU_ENUMS.SpStatusChangeType.PowerUp;
            }
        }

        public override int StatusChangeTurn {
            get {
                return 3;
            }
        }

        public override float StatusChangeCoef {
            get {
                return 2.0f;
            }
        }
    }

    /// <summary>
    /// 判定ペナルティ改 - 夜のお店の実行情報
    /// </summary>
    private partial class JudgmentPenaltyKaiInfo : SpAttackVar1vs1 {
        /// <summary>
        /// These declarations have no initializers, so every effect handle starts null, isHitWeak
        /// false and oneHitSkillDamage 0 until they are assigned.
        /// </summary>
        public SpSkillEffect<CommonBGChange> bgChangeEffect;
        public SpSkillEffect<JudgementPenaltyLightEffect> balanceInObject;
        public SpSkillEffect<JudgementPenaltyShockEffect> balanceFixObject;
        public SpSkillEffect<JudgementPenaltyBalanceEffect> balanceObject;
        public SpSkillEffect<GameObject> downForceObject;
        public SpSkillEffect<GameObject> downObject;
        public SpSkillEffect<JudgementPenaltyHandAtkEffect> handAtkObject;
        public SpSkillEffect<JudgementPenaltyHandRcvEffect> handRcvObject;

        public bool isHitWeak;
        public int oneHitSkillDamage;
    }
}
