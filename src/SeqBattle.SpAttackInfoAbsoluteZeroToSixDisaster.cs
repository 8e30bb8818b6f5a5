/*
 * Per-move state holders for special attacks, nested in the battle sequence class: each Info or
 * Parames class derives from a 1vs1, 1vsNone, 2vs1, 2vsNone or 2vs2 base, calls that base's
 * Initialize first, then derives positions, distances, scale factors and effect handles from the
 * participants' statuses. The small Const classes hold fixed tuning numbers that the move
 * sequences read. Several derived values are read from the shared battle singleton Instance and
 * from RingStatus.Instance when a constructor or property runs, not stored ahead of time.
 * Overridable properties in the SpinDoubleArmSalt and MuscleSpark families let one sequence serve
 * several moves that differ only in those values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Niku.Models.Data;

/// <summary>
/// 必殺技関連
/// </summary>
public partial class SeqBattle
{
    /// <summary>
    /// 絶対零度
    /// </summary>
    partial class AbsoluteZeroInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// 必殺演出開始時のエフェクト切り替えイベント
        /// </summary>
        /// <param name="_b"></param>
        /// <param name="_statusList"></param>
        public void EffectChange(bool _b, params ChrStatus[] _statusList)
        {
            // Each status passed gets the same two calls in the same order: its effects are
            // toggled with the shared effectChangeParam, then its ball's weak display is set to
            // the same flag; an empty argument list does nothing.
            foreach(var status in _statusList)
            {
                status.ToggleAllEffects(_b, effectChangeParam);
                status.chrBall.SetWeakStatus(_b);
            }
        }

#region パラメータ関連
        /// <summary>
        /// 吹雪のヒット範囲。スキルランク毎に変わる。
        /// </summary>
        private static readonly Dictionary<int, float> rankHitAreaRadiusDict = new Dictionary<int, float>()
        {
            {1, 140f}, 
            {2, 175f}, 
            {3, 227.5f}, 
            {4, 280f}, 
        };
        /// <summary>
        /// Dictionary indexer lookup, so only ranks 1 to 4 work and any other rank throws
        /// KeyNotFoundException; rank 3 returns 227.5.
        /// </summary>
        public static float BlizzardHitArea(int rank)
        {
            return rankHitAreaRadiusDict[rank];
        }
#endregion // パラメータ関連
    }

    private class SkullClearConst
    {
        public const float AttackAreaAngle = 45;
    }

    /// <summary>
    /// どくろクリア
    /// </summary>
    class SkullClearInfo : SpAttackVar1vsNone
    {
        /// <summary>
        /// 対象キャラの情報。
        /// (流用前提なので対象キャラ以外のchar、charStatus使われてない)
        /// </summary>
        public List<SPHitInfo> targetList = new List<SPHitInfo>();

        /// <summary>
        /// 立ち絵演出用のいわおくん
        /// </summary>
        public SpSkillEffect<ToumeiIwaoController> Iwao;
        /// 表情演出用背後霊、高菜
        public List<SpSkillEffect<SkullClearExpression>> expEffects;
        /// <summary>
        /// 汗アイコンのエフェクト
        /// </summary>
        public SpSkillEffect<GameObject> Sweat;

        // 対象キャラ
        public List<TargetAim> targets = new List<TargetAim>();

        // 攻撃側のエフェクト切り替えパラメータ
        public ChrStatus.ToggleEffectsParam AtkEffectsParam = new ChrStatus.ToggleEffectsParam();

        /// <summary>
        /// Initialize runs first, and atkStatus and atkBall are read right after it; Iwao hangs
        /// under BulletManager's object while Sweat hangs under the attacker's character base.
        /// </summary>
        public SkullClearInfo(int _atkId)
        {
            Initialize(_atkId);
            Iwao = new SpSkillEffect<ToumeiIwaoController>(BulletManager.Instance.gameObject);
            Iwao.script.Init();
            // 0.7 * 0.56 = 0.392, so a character with chrScale 1.5 gets an Iwao scale of 0.588 on
            // every axis.
            Iwao.localScale = Vector3.one * 0.7f * 0.56f * atkStatus.chrScale;
            expEffects = new List<SpSkillEffect<SkullClearExpression>>();
            Sweat = new SpSkillEffect<GameObject>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Sweat");
            // 1 / 0.392 ≈ 2.55, the reciprocal of the same 0.392 factor applied to Iwao, and the
            // icon sits 70 units above the character base.
            Sweat.localScale = Vector3.one / 0.392f;
            Sweat.localPosition = Vector3.up * 70f;
            // Only JumpEffect is changed from the defaults of ToggleEffectsParam for the attacker.
            AtkEffectsParam.JumpEffect = false;
        }

        /// <summary>
        /// Fixed value: 700 * 0.8 = 560, independent of rank or character size.
        /// </summary>
        public float AtkRadius
        {
            get { return 700f * .8f; }
        }

        /// <summary>
        /// expEffects is cleared after each entry is destroyed, so the list is empty and ready for
        /// new expressions afterwards; Iwao and Sweat keep their references.
        /// </summary>
        public void ClearEffects()
        {
            Iwao.SafeDestroy();
            Sweat.SafeDestroy();
            this.expEffects.ForEach(fx => fx.SafeDestroy());
            expEffects.Clear();
        }
    }

    /// <summary>
    /// 赦免の抱擁
    /// </summary>
    class JudgementLockUpInfo : SpAttackVar1vs1
    {
        public SpSkillEffect<GameObject> StarEffect;
        public UISpriteAnimation StartEffectAnimation;
        public SpSkillEffect<GameObject> AtkAuraEffect;
        public SpSkillEffect<GameObject> RcvAuraEffect;
        public float AtkAuraControlScale;
        public float RcvAuraControlScale;
        public bool TargetLeftFlg;
        public float StandDistance;
        public List<int> hitIDList;
        public bool AttackUpFlg;
        public float QuarrelBomberAngle;
        public float QuarrelBomberHitWait;

        /// <summary>
        /// Initialize must run first because every value below reads atkStatus, rcvStatus, atkPos,
        /// rcvPos, atkSize or rcvSize.
        /// </summary>
        public JudgementLockUpInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            // キャラが大きいほどオーラを控えめにする
            AtkAuraControlScale = (atkStatus.chrScale > 1f) ? 1f - (atkStatus.chrScale - 1f) * 0.35f : 1f;
            // Characters with chrScale at or under 1 keep factor 1; above that the factor drops
            // 0.35 per unit of scale, so chrScale 1.4 gives 1 - 0.4 * 0.35 = 0.86.
            RcvAuraControlScale = (rcvStatus.chrScale > 1f) ? 1f - (rcvStatus.chrScale - 1f) * 0.35f : 1f;
            // Equal x positions count as the target being on the left.
            TargetLeftFlg = rcvPos.x <= atkPos.x;
            // Example: atkSize 100 and rcvSize 80 give a stand distance of (100 + 80) * 0.7 = 126.
            StandDistance = (atkSize + rcvSize) * 0.7f;
            hitIDList = new List<int>();
            AttackUpFlg = false;
            QuarrelBomberAngle = 0f;
            QuarrelBomberHitWait = 0f;
        }

        /// <summary>
        /// The outer constant MIXER_SCA_UP_MOVE times the size factor gives x and y; z stays 1 so
        /// only the flat scale changes.
        /// </summary>
        public Vector3 MaxAtkAuraScale
        {
            get
            {
                return new Vector3(
                    MIXER_SCA_UP_MOVE * AtkAuraControlScale,
                    MIXER_SCA_UP_MOVE * AtkAuraControlScale,
                    1.0f
                );
            }
        }
        /// <summary>
        /// Same as the attacker's maximum but with the receiver's size factor.
        /// </summary>
        public Vector3 MaxRcvAuraScale
        {
            get
            {
                return new Vector3(
                    MIXER_SCA_UP_MOVE * RcvAuraControlScale,
                    MIXER_SCA_UP_MOVE * RcvAuraControlScale,
                    1.0f
                );
            }
        }
        /// <summary>
        /// The Min pair uses the outer constant KUMO_SPD_WAIT instead of MIXER_SCA_UP_MOVE, scaled
        /// by the same size factor.
        /// </summary>
        public Vector3 MinAtkAuraScale
        {
            get
            {
                return new Vector3(
                    KUMO_SPD_WAIT * AtkAuraControlScale,
                    KUMO_SPD_WAIT * AtkAuraControlScale,
                    1.0f
                );
            }
        }
        /// <summary>
        /// Receiver counterpart of the minimum scale.
        /// </summary>
        public Vector3 MinRcvAuraScale
        {
            get
            {
                return new Vector3(
                    KUMO_SPD_WAIT * RcvAuraControlScale,
                    KUMO_SPD_WAIT * RcvAuraControlScale,
                    1.0f
                );
            }
        }
    }

    /// <summary>
    /// コードブレイカー
    /// </summary>
    class RopeWorkTowerBridgeInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Reset to false by the constructor along with firstHitDamage, so each new instance starts
        /// with no recorded first hit.
        /// </summary>
        public bool hitWeak;
        /// <summary>
        /// 最初の1ヒット目のダメージを記録しておく
        /// </summary>
        public int firstHitDamage;
        public List<int> hitIDList;
        public bool ringLeftFlg;

        /// <summary>
        /// シャイン演出
        /// </summary>
        public SpSkillEffect<GameObject> shineLineEffect;
        /// <summary>
        /// 残像エフェクト
        /// </summary>
        public SpSkillEffect<AfterImageChara> AfterImageEffect;

        /// 技用の、差し替え用ロープオブジェクト
        public SpSkillEffect<KumoRope> ReplaceRopeObj;

        public RopeWorkTowerBridgeInfo(int _atkId, int _rcvId)
        {
            Initialize(_atkId, _rcvId);
            hitWeak = false;
            firstHitDamage = 0;
            hitIDList = new List<int>();
            // True when the attacker stands at or left of x = 0 at construction time; not updated
            // later.
            ringLeftFlg = atkPos.x <= 0f;
        }
    }

    /// <summary>
    /// 回れ!双剛アームソルト
    /// </summary>
    class SpinDoubleArmSaltInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// 敵の残り毎の総旋回回転数を記録 key:clinetID value:totalHits
        /// </summary>
        public Dictionary<int, int> enemyHitDict = new Dictionary<int, int>();

        /// <summary>
        /// スキルダメージ
        /// </summary>
        public int SkillDamage { get; set; }
        /// <summary>
        /// 弱点ヒットしているか
        /// </summary>
        public bool IsHitWeakPoint { get; set; }
        /// <summary>
        /// 記録していたdictをもとに総ヒット数を保持しておく変数
        /// </summary>
        public int TotalDamage { get; set; }
        /// <summary>
        /// 対象キャラが右側にいるかどうか
        /// </summary>
        public bool IsEnemyRight { get { return atkInitialPos.x < rcvInitialPos.x; } }
        /// <summary>
        /// 対象キャラが右か左かの係数(右:1,左:-1)
        /// </summary>
        public float RightOrLeft { get { return IsEnemyRight ? 1f : -1f; } }

        /// <summary>
        /// Set by the move sequence; stays at Vector3.zero until assigned.
        /// </summary>
        public Vector3 EnemyOffset { get; set; }
        /// <summary>
        /// 敵が掴まれ振り回し開始時の角度
        /// </summary>
        public float EnStartAngle { get; set; }        
        /// <summary>
        /// キャラが掴まれた時のオリジナルの頭の拡大率
        /// </summary>
        public Vector3 MyOriginalHeadScale { get; set; }

        public const float HitEffectPos = 15f;
        public const int SwingHitNum = 1;

        /// <summary>
        /// Overrides the base Initialize so calls through a base reference also reset these three
        /// values after the base state is built; enemyHitDict is left as it is.
        /// </summary>
        public override void Initialize(int _atkId, int _rcvId)
        {
            base.Initialize(_atkId, _rcvId);
            SkillDamage = 0;
            IsHitWeakPoint = false;
            TotalDamage = 0;
        }

        /// <summary>
        /// 弱点ヒットと、スキルダメージの計算
        /// </summary>
        public void CheckWeakPointHit()
        {
            // The weak-point check must come first because the damage call below takes
            // IsHitWeakPoint as input; both use the IDs held by Instance at call time, not the
            // ones passed to Initialize.
            IsHitWeakPoint = ChkHitWeak(Instance.G_SklHitID, Instance.G_SklUseID);
            SkillDamage = Instance.GetSkillDamageWeakCheck(Instance.G_SklHitID, IsHitWeakPoint);
        }

        /// <summary>
        /// 相手に状態異常を付与する(バルクはしない)
        /// </summary>
        public virtual void AddBadStatusToHitEnemy()
        {
            // Applies a power-down to the receiver with fixed arguments 3 and 0.5; subclasses
            // override this method to change or drop it.
            Instance._SetPowerDownStatus(rcvId, 3, 0.5f);
        }

        /// <summary>
        /// 振り回し中に向くオフセット角度
        /// </summary>
        public virtual float MyHoldOffsetAngle
        {
            get
            {
                // Base value 0 means no extra facing angle while swinging.
                return 0.0f;
            }
        }

        /// <summary>
        /// 振り回し中に自分が移動するオフセット
        /// </summary>
        public virtual float MyHoldOffset
        {
            get
            {
                // Base value 0 means no position offset while swinging.
                return 0.0f;
            }
        }

        /// <summary>
        /// 投げ終わり時の自分の頭拡大率
        /// </summary>
        public virtual float MyHoldHeadScale
        {
            get
            {
                // Base head scale of 1.1 at the end of the throw.
                return 1.1f;
            }
        }
    }

    /// <summary>
    /// Reuses the whole SpinDoubleArmSalt flow and changes only the overridable values: no status
    /// effect on the hit enemy, a 180 offset angle, a backward offset of half the attacker's
    /// height, and head scale 1.
    /// </summary>
    class GabizanKuzushiInfo : SpinDoubleArmSaltInfo
    {
        /// <summary>
        /// Empty override, so the hit enemy receives no status effect for this move.
        /// </summary>
        public override void AddBadStatusToHitEnemy()
        {
        }

        public override float MyHoldOffsetAngle
        {
            get
            {
                return 180f;
            }
        }

        public override float MyHoldOffset
        {
            get
            {
                // Example: an attacker with sizeH 120 gives an offset of -60.
                return -atkStatus.sizeH / 2f;
            }
        }

        public override float MyHoldHeadScale
        {
            get
            {
                return 1f;
            }
        }
    }

    /// <summary>
    /// 破壊の稲光
    /// </summary>
    public class CompleteMuscleSparkInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Default hooks for the move family: damage rate 1.0, no status on hit, and all three
        /// effect flags false; subclasses override only what differs.
        /// </summary>
        public virtual float attackRate { get { return 1.0f; } }
        public virtual void addBadStatusToHitChr() { }
        public virtual bool isShowDoubleCutin { get { return false; } }
        public virtual bool hasCrackEffect { get { return false; } }
        public virtual bool enableAddStatus { get { return false; } }
    }
    public class MuscleSpark7000Info : CompleteMuscleSparkInfo
    {
        // くじれる状態付与
        public override void addBadStatusToHitChr()
        {
            // Gives the receiver's ball a STUN status icon effect with fixed arguments 3 and 0.
            rcvBall.SetBatStatusEffect(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 3, 0);
        }
    }
    public class ArrogantSparkInfo : CompleteMuscleSparkInfo
    {
        // 威力倍率アップ
        public override float attackRate
        {
            get
            {
                // Scales from 1.0 at full HP up to 1.5 at zero HP; with max 100 and current 40 the
                // rate is 1 + 0.5 * (60 / 100) = 1.3. Both values are floats, so there is no
                // integer division.
                float rate = 1.0f + 0.5f * ((atkMaxHp - atkCurrentHp) / atkMaxHp);
                return rate;
            }
        }

        // 自キャラの最大体力
        public float atkMaxHp
        {
            get
            {
                float hp = 0f;
                // The HP source depends on the attacker: the local client player reads the PC
                // maximum from RingStatus, any other attacker in PvP reads the EN maximum, and
                // outside PvP the value comes from the character status. The cast truncates the
                // RingStatus values to whole numbers.
                if(ChkMyClientPlayer(atkId))
                {
                    hp = (int)global::RingStatus.Instance.G_LifePCMAX;
                }
                else if(Instance.K_IsPvpMode)
                {
                    hp = (int)global::RingStatus.Instance.G_LifeENMAX;
                }
                else
                {
                    hp = atkStatus.getHitmax();
                }
                return hp;
            }
        }

        // 自キャラの残り体力
        public float atkCurrentHp
        {
            get
            {
                float hp = 0f;
                // Same three-way source choice as the maximum, so current and maximum always come
                // from the same place for a given attacker.
                if (ChkMyClientPlayer(atkId))
                {
                    hp = (int)global::RingStatus.Instance.G_LifePCNOW;
                }
                else if(Instance.K_IsPvpMode)
                {
                    hp = (int)global::RingStatus.Instance.G_LifeENNOW;
                }
                else
                {
                    hp = atkStatus.getHitpoint();
                }
                return hp;
            }
        }

        // 自キャラ左右2つ横入り演出
        public override bool isShowDoubleCutin
        {
            get { return true; }
        }
    }
    /// <summary>
    /// Shows the double cut-in, the crack effect and the status add, but keeps the base attackRate
    /// of 1.0, unlike ArrogantSparkInfo.
    /// </summary>
    public class IncompleteArrogantSparkInfo : CompleteMuscleSparkInfo
    {
        // 自キャラ左右2つ横入り演出
        public override bool isShowDoubleCutin
        {
            get { return true; }
        }
        // 紅い罅演出
        public override bool hasCrackEffect
        {
            get { return true; }
        }
        // くじれ付与
        public override bool enableAddStatus
        {
            get { return true; }
        }
    }

    /// <summary>
    /// ヘルブリザードクラッシュ
    /// </summary>
    class HellBlizzardCrashInfo : SpAttackVar2vs1
    {
        /// <summary>
        /// Fixed depth values for the receiver, main, sub and tusk objects.
        /// </summary>
        public const int RCV_DEPTH = 510;
        public const int MAIN_DEPTH = 530;
        public const int SUB_DEPTH = 520;
        public const int TUSK_DEPTH = 4100;

        public const float STRETCH_TIME = 0.1f;
        public const float SUPLEX_TIME = 0.4f;
        public const float JUMP_STRETCH_SCALE = 0.75f;
        public const float JUMP_HEIGHT = 350.0f;

        public bool isWeakPoint;
        public int skillDamage;
        public int HorizontalModifier = 1;

        public GameObject TuskObject;
        public HellBlizzardTusk Tusk;
        public float TuskLength;
        public float TuskAngle;

        public Vector3 atkMainStartPos { get; private set; }
        public Vector3 atkSubStartPos { get; private set; }
        public Vector3 rcvStartPos { get; private set; }
        public Vector3 pivotPos { get; private set; }
        public float mainRcvXDistance { get; private set; }
        public float subMainXDistance { get; private set; }
        public float mainRcvYDistance { get; private set; }
        public float subMainYDistance { get; private set; }
        public float mainRcvDistance { get; private set; }
        public float subMainDistance { get; private set; }
        public float mainRelativeAngle { get; private set; }
        public float rcvRelativeAngle { get; private set; }

        /// <summary>
        /// Declared with new rather than override, so only calls made through a
        /// HellBlizzardCrashInfo reference reach this method; a call through the base type runs
        /// only the base Initialize.
        /// </summary>
        public new void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, TagSpecialData.Type tagType)
        {
            base.Initialize(_sklUseId, _tagRunId, _sklHitId, tagType);

            // The receiver's start x decides the facing: x at or right of 0 gives 1, left of 0
            // gives -1, and the attackers are placed on the opposite side.
            if (rcvMainInitialPos.x >= 0)
            {
                HorizontalModifier = 1;
            }
            else
            {
                HorizontalModifier = -1;
            }

            //現状の配置は1枚目に必殺技の足場を補っている
            //アシスト側のサイズを特定
            float sub1Size = atkMainStatus.sizeH;
            // sub1Size holds the main attacker's height and sub2Size holds the sub attacker's
            // height.
            float sub2Size = atkSubStatus.sizeH;
            float enemySize = rcvMainStatus.sizeH;

            // Horizontal gaps are the average of the neighbouring heights and vertical gaps are
            // the upper character's height; heights 100 (enemy) and 80 (main) give an x gap of 90
            // and a y gap of 100.
            mainRcvXDistance = (enemySize + sub1Size) / 2f;
            subMainXDistance = (sub1Size + sub2Size) / 2f;

            mainRcvYDistance = enemySize;
            subMainYDistance = sub1Size;

            // Angles lean away from the facing side; with modifier 1, x gap 90 and y gap 100,
            // atan2(-90, 100) ≈ -42 degrees.
            rcvRelativeAngle = Mathf.Atan2(mainRcvXDistance * HorizontalModifier * -1.0f, mainRcvYDistance) * Mathf.Rad2Deg;
            mainRelativeAngle = Mathf.Atan2(subMainXDistance * HorizontalModifier * -1.0f, subMainYDistance) * Mathf.Rad2Deg;


            //各Xを特定
            float rcvX = rcvMainInitialPos.x;
            // Main and sub step back from the receiver by their x gaps; receiver x 200 with
            // modifier 1 and gap 90 puts main at 110.
            float mainX = rcvX - (mainRcvXDistance * HorizontalModifier);
            float subX = mainX - (subMainXDistance * HorizontalModifier);

            //各Yを特定
            float rcvY, mainY, subY;
            
            // If stacking the three heights down from the receiver would go below y = -260, the
            // stack is built upward from that floor; otherwise it hangs down from the receiver's
            // y. Example: receiver y -100 with heights 100, 80 and 60 gives -340, so sub y = -200,
            // main y = -120 and receiver y = -20.
            if (rcvMainInitialPos.y - enemySize - sub1Size - sub2Size < -260)
            {
                subY = -260 + sub2Size;
                mainY = subY + subMainYDistance;
                rcvY = mainY + mainRcvYDistance;
            }
            else
            {
                rcvY  = rcvMainInitialPos.y;
                mainY = rcvY - mainRcvYDistance;
                subY  = mainY - subMainYDistance;
            }

            // The pivot is the sub attacker's position lowered by its own height.
            pivotPos = new Vector3(subX, subY - sub2Size);
            atkMainStartPos = new Vector3(mainX, mainY);
            atkSubStartPos = new Vector3(subX, subY);
            rcvStartPos = new Vector3(rcvX, rcvY);

            // Straight-line distances between the computed start positions; the tusk spans from
            // the sub attacker to the receiver.
            mainRcvDistance = Vector3.Distance(atkMainStartPos, rcvStartPos);
            subMainDistance = Vector3.Distance(atkSubStartPos, atkMainStartPos);
            TuskLength = Vector3.Distance(atkSubStartPos, rcvStartPos);

            // dirX is multiplied by the facing modifier so both mirrored sides give the same tusk
            // angle.
            float dirX = (rcvStartPos.x - atkSubStartPos.x) * HorizontalModifier;
            float dirY = rcvStartPos.y - atkSubStartPos.y;
            TuskAngle = (Mathf.Atan2(dirY, dirX) * Mathf.Rad2Deg);
        }
    }

    private class HedgehogBallConst
    {
        public const float JumpSpeed = 4f;
        public const float JumpHeight = 160f;
        public const float SpeedUpRatio = 1.5f;
        public static readonly Vector2 LeftHandPos = new Vector2(24, -24);
    }

    /// <summary>
    /// ハリネズミボール
    /// </summary>
    class HedgehogBallInfo : SpAttackVar2vsNone
    {
        /// <summary>
        /// 鉄球のオブジェクト。
        /// 後半は攻撃側の子になる。
        /// </summary>
        public GameObject BallObject;
        /// <summary>
        /// ダメージ合計
        /// シェイク演出等に使用する
        /// </summary>
        public int DamageSum;

        /// <summary>
        /// 必殺専用の初期化関数
        /// </summary>
        /// <param name="_atkId">スキル使用キャラID</param>
        /// <param name="_rcvId">駆動タグ使用キャラID(仕様変更に耐えられるように残しおく)</param>
        /// <param name="_tagType">タグ必殺の種類</param>
        public HedgehogBallInfo(int _atkId, int _rcvId, TagSpecialData.Type _tagType)
        {
            // Initialize runs first; the ball object starts null and the damage sum starts at zero
            // for each new move.
            Initialize(_atkId, _rcvId, _tagType);
            BallObject = null;
            DamageSum = 0;
        }
    }


    private class BigFootExpressConst
    {
        /// <summary>
        /// ジャンプ速度
        /// </summary>
        public const float JumpSpeed = 4f;
        /// <summary>
        /// ジャンプ高さ
        /// </summary>
        public const float JumpHeight = 160f;
        /// <summary>
        /// スタンのターン数
        /// </summary>
        public const int StunTurn = 2;
    }

    /// <summary>
    /// ビッグフット・エクスプレス
    /// </summary>
    class BigFootExpressInfo : SpAttackVar2vsNone
    {
        /// <summary>
        /// 必殺専用の初期化関数
        /// </summary>
        /// <param name="_skillUseId">スキル使用キャラID</param>
        /// <param name="_tagRunId">駆動タグ使用キャラID(仕様変更に耐えられるように残しおく)</param>
        /// <param name="_tagType">タグ必殺の種類</param>
        public BigFootExpressInfo(int _skillUseId, int _tagRunId, TagSpecialData.Type _tagType)
        {
            // Only runs the base initialization; the move adds no extra state.
            Initialize(_skillUseId, _tagRunId, _tagType);
        }
    }


    /// <summary>
    /// マチュピチュ・クラッシュ
    /// </summary>
    class MachuPicchuCrashConstant
    {
        public static readonly Vector2 jumpPos = new Vector2(0, 1000);
        public const float firstSizeHRate = 0.8f;
        public const float returnStartRot = 30f;
    }

    /// <summary>
    /// マチュピチュ・クラッシュ
    /// </summary>
    class MachuPicchuCrashParames : SpAttackVar2vs1
    {
        public bool weakHitFlag;
        public bool isRecoveryOffsetPos;
        public MachuPicchuCrashParames(int _atkMainId, int _atkSubId)
        {
            // The third ID is the hit ID that Instance holds when the object is constructed.
            Initialize(_atkMainId, _atkSubId, Instance.G_SklHitID);
        }
    }


    /// <summary>
    /// 筋肉大進化!
    /// </summary>
    class MuscleEvolutionInfo : SpAttackVar2vs2
    {
        public float MainSubLen;
        public float MainTargetLen;
        public float SubTargetLen;
        public static readonly Dictionary<int, float> RankShockWaveRadiusDict = new Dictionary<int, float>()
        {
            {1, 78f},  
            {2, 102f}, 
            {3, 126f}, 
            {4, 156f}, 
        };
        /// <summary>
        /// Read through the dictionary on every access, so a tagSkillRank outside 1 to 4 throws;
        /// rank 2 gives 102.
        /// </summary>
        public float shockWaveRadius { get { return RankShockWaveRadiusDict[this.tagSkillRank]; } }
        public GameObject bgEffectObj;
        public CommonBGChange bgEffectScript;
        public GameObject MantaroObj;
        public GameObject ChaosObj;
        public MuscleEvolutionMantaroEffect MantaroScript;
        public MuscleEvolutionInfo(int _atkMainID, int _atkSubID, int _rcvMainID, int _rcvSubID, TagSpecialData.Type _tagType)
            : base()
        {
            Initialize(_atkMainID, _atkSubID, _rcvMainID, _rcvSubID, _tagType);
            // Heights 100 and 80 give a main-to-sub length of 180 * 0.8 = 144; the main-to-target
            // length is the plain sum and the sub-to-target length is scaled by the outer constant
            // KUMO_SPD_WAIT.
            this.MainSubLen = ((this.atkMainStatus.sizeH + this.atkSubStatus.sizeH) * 0.8f);
            this.MainTargetLen = this.atkMainStatus.sizeH + this.rcvMainStatus.sizeH;
            this.SubTargetLen = (this.atkSubStatus.sizeH + this.rcvSubStatus.sizeH) * KUMO_SPD_WAIT;
            this.bgEffectObj = null;
            this.bgEffectScript = null;
            this.MantaroObj = null;
            this.ChaosObj = null;
            this.MantaroScript = null;
        }
    }

    /// <summary>
    /// 筋肉大進化!
    /// </summary>
    private class MuscleEvolutionConst
    {
        public const float JumpSpeed = 4f;
        public const float JumpHeight = 160f;
        public const float AtkMainRot = -30f;
        public const float AtkSubRot = 90f;
        public const int AreaHitCnt = 1;
        public const string MantaroObjName = "Mantaro";
        public const string ChaosObjName = "Chaos";
    }


    /// <summary>
    /// 極寒！天下無双
    /// </summary>
    class TempestOfSiberiaInfo : SpAttackVar2vs1
    {
        public const float RingPostBRX = 323f;
        public const float RingPostBRY = -285f;
        /// <summary>
        /// Instance field mirroring RingPostBRX; the ring post y is shared with the BR post.
        /// </summary>
        private float RingPostULX = -323f;

        public const float StretchTime = 0.1f;
        public const float ThrowTiltTime = 0.15f;
        public const float JumpTime = 0.5f;
        public const float MeteorJumpTime = 0.5f;
        public const float MainJumpHeight = 1000.0f;

        public Vector2 subRingPostPosition;
        public Vector3 atkMainLandingPos;
        public Vector3 atkSubLandingPos;
        public Vector3 rcvMainLandingPos;
        public Vector3 atkMainPeakPos;
        public Vector3 atkSubPeakPos;
        public Vector3 atkMainJumpStartPos;
        public Vector3 atkSubJumpStartPos;
        public Vector3 rcvMainJumpStartPos;

        // 呼び出し元でパーティクルオブジェクトをDestroyすると次に必殺技を使ったときにオブジェクトが存在しないため、
        // シーン上にパーティクル用のオブジェクトを設置してそこから定義済みのパーティクルオブジェクトを取得して使用する。
        // また、シーン上に設置するパーティクルオブジェクトのnameはPrefabオブジェクトのnameと同一であること。
        public const string BLOOD_EFFECT_NAME = "Particle_Blood_S";
        public GameObject bloodPrefab;

        public int HorizontalModifier = 1;
        public bool isWeakPoint;
        public int skillDmg;

        public Transform topLayer;

        public SkillEffect<CommonBGChange> Background;
        public SkillEffect<TempestOfSiberiaMeteorFire> Meteor;
        public SkillEffect<GameObject> Particle;

        public override void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, TagSpecialData.Type tagType)
        {
            base.Initialize(_sklUseId, _tagRunId, _sklHitId, tagType);

            // Transform.FindChild returns null when the path is missing, and the next line would
            // then throw a NullReferenceException.
            topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
            Background = new SkillEffect<CommonBGChange>(topLayer.gameObject);
            Meteor = new SkillEffect<TempestOfSiberiaMeteorFire>(atkSubBall.G_TransChrBase.gameObject, true, "Meteor");
            Particle = new SkillEffect<GameObject>(ParticleEffect.Instance.gameObject, true, "Particle");

            // A receiver at or right of x = 0 gives 1; the sub attacker then uses the left post at
            // x -323, otherwise the right post at x 323, lifted by its own height.
            HorizontalModifier = (rcvMainStatus.nowpos2.x >= 0) ? 1 : -1;
            float subRingPostX = (HorizontalModifier < 0) ? RingPostBRX : RingPostULX;
            float subRingPostY = RingPostBRY;
            subRingPostPosition = new Vector2(subRingPostX, subRingPostY + atkSubStatus.sizeH);

            //各キャラの初期位置
            rcvMainLandingPos = new Vector3(0, 85f);
            atkMainLandingPos = (rcvMainLandingPos) + Vector3.right * rcvMainStatus.sizeH * HorizontalModifier + Vector3.up * atkMainStatus.sizeH;
            atkSubLandingPos = rcvMainLandingPos + Vector3.left * (rcvMainStatus.sizeH + atkSubStatus.sizeH) * HorizontalModifier + Vector3.up * atkSubStatus.sizeH;
            //ジャンプ演出前座標
            atkMainJumpStartPos = atkMainLandingPos + Vector3.down * MainJumpHeight + Vector3.right * 150f * HorizontalModifier;
            rcvMainJumpStartPos = rcvMainLandingPos + Vector3.down * MainJumpHeight;
            atkSubJumpStartPos = atkSubLandingPos + Vector3.down * MainJumpHeight + Vector3.left * 150f * HorizontalModifier;
            // The peak x is two thirds of the landing x plus one third of the start x; landing 100
            // and start 250 give 150. The main attacker's peak is 300 above landing and the sub
            // attacker's uses the outer constant PHANTOM_JUMP_MOVE.
            atkMainPeakPos = new Vector3((atkMainLandingPos.x / 1.5f + atkMainJumpStartPos.x / 3f), atkMainLandingPos.y + 300f);
            atkSubPeakPos = new Vector3((atkSubLandingPos.x / 1.5f + atkSubJumpStartPos.x / 3f), atkSubLandingPos.y + PHANTOM_JUMP_MOVE);

            // If the particle prefab was not found, Particle.obj is null and this line throws.
            Particle.obj.transform.localPosition = rcvMainLandingPos;
        }

        /// <summary>
        /// Wraps one spawned effect: it picks a prefab, instantiates it under the parent on the
        /// parent's layer, caches component T and leaves the object inactive until the sequence
        /// shows it.
        /// </summary>
        public class SkillEffect<T>
        {
            public GameObject obj;
            public T script;

            public SkillEffect(GameObject parent, bool isOther = false, string otherName = null, string otherNum = null)
            {
                GameObject fxPrefab;
                // isOther with a name chooses a named prefab, with or without a number; isOther
                // with a null name falls back to the default skill effect prefab.
                if (isOther && otherName != null)
                {
                    if (otherNum != null)
                    {
                        fxPrefab = Instance._GetSpOtherEffectPrefab(otherName, otherNum);
                    }
                    else
                    {
                        fxPrefab = Instance._GetSpOtherEffectPrefabByNameOnly(otherName);
                    }
                }
                else
                {
                    fxPrefab = Instance._GetSkillEffect();
                }
                // When no prefab is found or instantiation fails, the constructor returns early,
                // leaving obj null and script at its default.
                if (fxPrefab == null)
                {
                    return;
                }
                if (null == (obj = UnityEngine.Object.Instantiate(fxPrefab, Vector2.zero, Quaternion.LookRotation(Vector3.forward)) as GameObject))
                {
                    return;
                }
                NGUITools.SetLayer(obj, parent.layer);
                obj.transform.parent = parent.transform;
                TransformExtensions.Identify(obj.transform);
                script = obj.GetComponent<T>();

                //最初から表示されていると駄目なので非アクティブにする
                obj.SetActive(false);
            }

            /// <summary>
            /// Only acts when obj is set and nulls it afterwards, so a second call does nothing.
            /// </summary>
            public void Destroy()
            {
                if (obj != null)
                {
                    this.script = default(T);
                    NGUITools.Destroy(this.obj);
                    this.obj = null;
                }
            }
        }
    }

    /// <summary>
    /// GIG多繊二重態
    /// </summary>
    class FinaleOfClumblingJusticeInfo : SpAttackVar2vs2
    {
        public int allDamage;

        public List<GameObject> acceleraitonObjList;
        public List<CommonAcceleration> accelerationScriptList;
        public List<int> hitIDList;

        /// <summary>
        /// Lists start empty and allDamage starts at zero for every new instance.
        /// </summary>
        public FinaleOfClumblingJusticeInfo(int _skillUseId, int _tagRunId, int _sklHitId, int _sklHitIdSub, TagSpecialData.Type _tagType)
        {
            Initialize(_skillUseId, _tagRunId, _sklHitId, _sklHitIdSub, _tagType);
            allDamage = 0;
            acceleraitonObjList = new List<GameObject>();
            accelerationScriptList = new List<CommonAcceleration>();
            hitIDList = new List<int>();
        }

        /// <summary>
        /// メインアタッカーの位置。
        /// (必殺技使用中にHitCheckを経由して移動する前提)
        /// </summary>
        public Vector3 atkMainPos { get { return atkMainStatus.nowpos; } }
        /// <summary>
        /// サブアタッカーの位置。
        /// (必殺技使用中にHitCheckを経由して移動する前提)
        /// </summary>
        public Vector3 atkSubPos { get { return atkSubStatus.nowpos; } }
        /// <summary>
        /// 被攻撃キャラのメイン側の位置
        /// </summary>
        public Vector3 rcvMainPos { get { return rcvMainStatus.nowpos; } }
        /// <summary>
        /// 被攻撃キャラのサポート側の位置
        /// </summary>
        public Vector3 rcvSubPos { get { return rcvSubStatus.nowpos; } }
        /// <summary>
        /// 横方向の向き。メインはこの向きへ、サブは逆へ離れる(メインがサブより右なら1、左なら-1)
        /// </summary>
        public int horizonModifier { get { return (atkMainPos.x >= atkSubPos.x) ? 1 : -1; } }
        /// <summary>
        /// 縦方向の向き。リング中央へ向かう(メインが中央より下なら1、上なら-1)
        /// </summary>
        public int goalModifier { get { return (atkMainPos.y <= NIKU.RING_CENTER_POS3.y) ? 1 : -1; } }
    }

    private class FinaleOfClumblingJusticeConst
    {
        /// <summary>
        /// Prefab name used when spawning the acceleration effects.
        /// </summary>
        public static readonly string AccelerationEffectName = "CommonAcceleration";
        /// <summary>
        /// 上方向の高さ
        /// </summary>
        public static readonly Vector2 ShootUpHeight = Vector2.up * 1000f;
        /// <summary>
        /// 移動量の単位(1で1ユニット)
        /// </summary>
        public const float OFFSET_UNIT = 1f;
    }


    /// <summary>
    /// 建造物破壊ドロップ
    /// </summary>
    class BuildingDemolitionDropConstant
    {
        /// <summary>
        /// キック完了から落下するまでの時間
        /// </summary>
        public const float TIME_SIDE_DOWN = 0.075f;
        /// <summary>
        /// サブキャラの最高到達地点の時頭に当たっている角度(外角)
        /// </summary>
        public const float ANGLE_KICK_HIT_HEAD = -20.0f;
    }

    /// <summary>
    /// 建造物破壊ドロップ
    /// </summary>
    class BuildingDemolitionDropParames : SpAttackVar2vs1
    {
        public bool weakHitFlag;
        public bool isRecoveryOffsetPos;
        public int mainId;
        public int tagId;
        public float dirSubChara;

        /// <summary>
        /// Identifies which character reaches the highest point.
        /// </summary>
        public enum MaxHeightChara
        {
            Main,
            Sub,
            Rcv
        }

        public MaxHeightChara maxHeightChara;

        public BuildingDemolitionDropParames(int _atkMainId, int _atkSubId)
        {
            // Same setup as MachuPicchuCrashParames: the current hit ID is read from Instance at
            // construction.
            Initialize(_atkMainId, _atkSubId, Instance.G_SklHitID);
        }
    }

    /// <summary>
    /// 地獄の連携・オメガ
    /// </summary>
    class HellCombinationOmegaInfo : SpAttackVar2vs1
    {
        public const int RCV_DEPTH = 520;
        public const int MAIN_DEPTH = 500;
        public const int SUB_DEPTH = 510;
        public const float STRETCH_TIME = 0.1f;
        public const float BACKDROP_TIME = 0.4f;
        public const float JUMP_STRETCH_SCALE = 0.75f;
        public const float JUMP_HEIGHT = 350.0f;
        public const float JUMP_TIME = 0.6f;

        public int HorizontalModifier = 1;
        public Vector3 atkMainStartPos { get; private set; }
        public Vector3 atkSubStartPos { get; private set; }
        public Vector3 rcvStartPos { get; private set; }
        public float rcvScaleFactor = 0.7f;
        public float rcvSubDistance { get; private set; }

        public bool isWeakPoint;
        public int skillDamage;

        public SpSkillEffect<CommonBGChange> Background;
        public SpSkillEffect<HellOmegaBoltman> Boltman;
        public SpSkillEffect<GameObject> TeslaEffect;

        public override void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, TagSpecialData.Type tagType)
        {
            base.Initialize(_sklUseId, _tagRunId, _sklHitId, tagType);

            // The opposite sign test from HellBlizzardCrashInfo: a receiver at or left of x = 0
            // gives 1; the start positions below do not use this modifier.
            HorizontalModifier = (rcvMainInitialPos.x <= 0) ? 1 : -1;
            //アシスト側のサイズを特定
            float mainSize = atkMainStatus.sizeH;
            float subSize = atkSubStatus.sizeH;
            float rcvSize = rcvMainStatus.sizeH;

            // All three start positions are fixed relative to the ring centre, not to where the
            // characters stand.
            atkMainStartPos = NIKU.RING_CENTER_POS3 + Vector3.left * rcvSize;
            // With receiver 100, sub 80 and main 100, the sub attacker starts about 156.6 right of
            // and 106.6 below the centre, since 80 / √2 ≈ 56.6.
            atkSubStartPos = NIKU.RING_CENTER_POS3 + Vector3.right * (rcvSize + subSize / Mathf.Sqrt(2)) + Vector3.down * (mainSize / 2f + subSize / Mathf.Sqrt(2));
            rcvSubDistance = (rcvSize + subSize) / 2f;
            // Vector2.one cast to Vector3 is (1, 1, 0), so the receiver sits diagonally up and to
            // the right of the sub attacker by (100 + 80) / 2 = 90 on each axis.
            rcvStartPos = atkSubStartPos + (Vector3)Vector2.one * rcvSubDistance;

            Transform topLayer = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
            this.Background = new SpSkillEffect<CommonBGChange>(topLayer.gameObject);
            this.Boltman = new SpSkillEffect<HellOmegaBoltman>(this.atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Boltman");
            this.TeslaEffect = new SpSkillEffect<GameObject>(this.atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Tesla");

            // Overwrites the field's initial 0.7; equal heights give 0.7, and a receiver half the
            // main attacker's height gives 1.4, which is then capped at 1.
            rcvScaleFactor = 0.7f * mainSize / rcvMainStatus.sizeH;
            rcvScaleFactor = Mathf.Min(1, rcvScaleFactor);
        }
    }

    /// <summary>
    /// 破滅の六重奏
    /// </summary>
    partial class SixDisasterInfo : SpAttackVar2vsNone
    {
        /// <summary>
        /// No initializers here, so the vectors start at zero and the effect handles and the
        /// Meteors list start null.
        /// </summary>
        public Vector2 mainPos;
        public Vector2 subPos;

        public Vector3 mainSmokeStartPos;
        public Vector3 subSmokeStartPos;

        public SpSkillEffect<SixDisasterVolcano> Volcano;
        public SpSkillEffect<GameObject> MainSmoke;
        public SpSkillEffect<GameObject> SubSmoke;

        public List<SpSkillEffect<SixDisasterFire>> Meteors;
    }
}
