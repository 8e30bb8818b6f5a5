/*
 * Holds the per-skill data and constant classes that the battle sequence's special attacks use,
 * all nested inside SeqBattle. Most data classes derive from one of the SpAttackVar bases (2vs2,
 * 2vs1 or 2vsNone) and first call a base Initialize with the user, partner and target ids, so the
 * status fields they read (rcvMainStatus, atkMainStatus and so on) are filled before any size or
 * position is worked out. Several read shared battle state through SeqBattle.Instance (G_VectST,
 * G_VectED, G_SklHitID, G_SkillType2, ArrowVector) or StageDataManager.Instance at the moment they
 * are built, so they must be created after that state is set for the current attack. Hit-area
 * sizes come from rank tables keyed 1 to 4, and the rest of each class holds effect objects and
 * scratch values that the sequence code fills in later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Niku;
using Holoville.HOTween;

/*
 * バトルシーケンスの本体
 */
public partial class SeqBattle : UIBase
{
    private partial class GaonTomboData : SpAttackVar2vs2
    {
        /// <summary>
        /// 発射方向
        /// </summary>
        public Vector2 shotDirection { get; private set; }

        /// <summary>
        /// 発射方向が右か判定
        /// </summary>
        public bool isShotRight
        {
            get
            {
                // Only a strictly positive x counts as right, so a purely vertical shot (x == 0)
                // is treated as a left shot.
                return this.shotDirection.x > 0.0f;
            }
        }


        /// <summary>
        /// 右方向か左方向か
        /// </summary>
        public int shotRightOrLeft
        {
            get
            {
                // Gives a sign for multiplying horizontal offsets: for example, a shot direction
                // of (-3, 5) gives -1, and (0, 5) also gives -1.
                return this.isShotRight ? 1 : -1;
            }
        }

        /// <summary>
        /// エフェクト
        /// </summary>
        public GameObject effectObj { get; set; }

        /// <summary>
        /// エフェクトクラス
        /// </summary>
        public GaonTomboEffect gaonTomboEffect { get; set; }

        /// <summary>
        /// 攻撃合計値
        /// </summary>
        public int damageSum { get; set; }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_skillUseId">使用者</param>
        /// <param name="_tagRunId">発動者</param>
        /// <param name="isMain">攻撃側が main かどうか</param>
        public void Initialize(int _skillUseId, int _tagRunId, bool isMain)
        {
            // The main or sub variant of the tag type is chosen here and passed to the base so
            // that it loads the matching special data.
            Niku.Models.Data.TagSpecialData.Type tagType = isMain ? Niku.Models.Data.TagSpecialData.Type.GaonTomboMain : Niku.Models.Data.TagSpecialData.Type.GaonTomboSub;

            base.Initialize( _skillUseId, _tagRunId, tagType);

            // Reads the global start and end vectors as they are at call time, so the direction
            // points from G_VectED toward G_VectST and is fixed for the rest of the attack even if
            // those vectors change later.
            this.shotDirection = SeqBattle.Instance.G_VectST - SeqBattle.Instance.G_VectED;
        }

        /// <summary>
        /// 効果範囲をランクより取得
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, float> RankHitAreaRadiusDict
            = new System.Collections.Generic.Dictionary<int, float>()
            {
                { 1, 42.0f },
                { 2, 56.0f },
                { 3, 70.0f },
                { 4, 84.0f },
            };

        /// <summary>
        /// The rank is clamped into 1..4 before the lookup, so any rank finds a key: rank 0 gives
        /// 42 and rank 6 gives 84, with 14 added per rank in between.
        /// </summary>
        public static float GetHitAreaRadiusByRank(int chrId)
        {
            int rank = StageDataManager.Instance.GetCharaSkillRank2(chrId);

            return RankHitAreaRadiusDict[Mathf.Clamp(rank, 1, 4)];
        }
    }

    /// <summary>
    /// テディ専用クラス
    /// </summary>
    private class TeddyCrusherConstant
    {
        // ジャンプの高さ
        public static readonly Vector2 jumpHeight = new Vector2(0, 1000);

        // 停止ターン
        public const int stunTurn = 2;
    }
    /// <summary>
    /// Two-on-two parameters for the Teddy attack, with the larger receiver height worked out once
    /// at construction.
    /// </summary>
    private class TeddyCrusherParames : SpAttackVar2vs2
    {
        // 受ける側の大きい方のサイズ
        public float targetSizeH;

        public TeddyCrusherParames(int _atkMainId, int _atkSubId, int _rcvMainId, int _rcvSubId)
        {
            // The base must run first because the next line reads the receiver statuses that it
            // sets up.
            base.Initialize(_atkMainId, _atkSubId, _rcvMainId, _rcvSubId);

            // Takes the taller of the two receivers as a float. On a tie the sub's value is taken,
            // which is equal anyway: for example, heights 120 and 90 give 120.
            this.targetSizeH = (rcvMainStatus.sizeH > rcvSubStatus.sizeH ? (float)rcvMainStatus.sizeH : (float)rcvSubStatus.sizeH);
        }
    }


    /// <summary>
    /// 電車専用クラス
    /// </summary>
    private class NewTrainConstant
    {
        
        // ジャンプの高さ
        public const float JumpHeight = 160;

     }

    /// <summary>
    /// 戌井エントリー専用クラス
    /// 　戌井（受けた側）がエントリーと割り込み解除の両方で使用するクラス
    /// </summary>
    private class NACorpExecutionData : SpAttackVar2vs2
    {
        // 割り込み解除 or エントリー発動時の使用者である戌井を判定
        public int initiatorId;

        /// <summary>
        /// The height of the bounce after the drop kick, in the same units as the sequence's
        /// positions.
        /// </summary>
        public const float AfterDropKickRecoil = 80.0f;     // ドロップキック後跳ね返り高さ

        /// <summary>
        /// The Rope* values below are durations in seconds for each phase of the rope-jump motion.
        /// </summary>
        public const float RopeJumpRcvAirTime = 0.3f;       // 相手がロープジャンプしている時間（初速エントリー&割り込み解除演出慣性付き）
        public const float RopeJumpRcvRopeTime = 0.5f;      // 相手がロープに当たっている時間
        public const float RopeJumpAtkWaitTime = 0.2f;      // 戌井が待ってから飛ぶまでの時間
        public const float RopeJumpAtkAirTime = 0.2f;       // 戌井がロープジャンプしている時間（割り込み解除演出）
        public const float RopeJumpAtkRopeTime = 0.4f;      // エントリー戌井ロープジャンプ時間

        /// <summary>
        /// The Throw* values are rotation angles in degrees: a starting tilt and the change added
        /// during the throw.
        /// </summary>
        public const float ThrowRcvCurrAngle = 90.0f;       // 戌井焼き上げ傾き
        public const float ThrowRcvAngleChange = 45.0f;     // 戌井焼き上げ傾きの変化量
        public const float ThrowAtkPullAngle = 30.0f;       // エントリー戌井溜め時傾き
        public const float ThrowAtkThrowAngleChange = -45.0f; // エントリー戌井焼き上げ傾きの変化量

        /// <summary>
        /// A point 100 units to the left (negative x) of the reference position, used as the throw
        /// position.
        /// </summary>
        public static readonly Vector2 ThrowingPositionOffset = - Vector2.right * 100.0f;
        /// <summary>
        /// The Up and Down offsets are vertical only, at 155 and 15 units above the reference.
        /// </summary>
        public static readonly Vector2 UpOffset   = Vector2.up * 155.0f;
        public static readonly Vector2 DownOffset = Vector2.up * 15.0f; 

        /// <summary>
        /// Only forwards to the base, so initiatorId keeps whatever value it already had (0 on a
        /// new instance) and has to be set by the caller.
        /// </summary>
        public override void Initialize(int _atkMainId, int _atkSubId, int _rcvMainId, int _rcvSubId)
        {
            base.Initialize(_atkMainId, _atkSubId, _rcvMainId, _rcvSubId);
        }
    }


    /// <summary>
    /// TheモトCRASH専用クラス
    /// </summary>
    private class MotoCrashConstant
    {
        // ジャンプ位置
        public static readonly Vector2 jumpPos = new Vector2(0.0f, 1000.0f);

        // 停止ターン
        public const int stunTurn = 2;
        // 弱点削り量
        public const float firstSizeHRate = 0.8f;

        // 戻る側の移動の始まる角度
        public const float returnStartRot = 30.0f;

    }
    /// <summary>
    /// One-target parameters for the Moto Crash attack. The receiver is taken from the global hit
    /// id when the object is constructed.
    /// </summary>
    private class MotoCrashParames : SpAttackVar2vs1
    {
        // 溜めの弱点ヒット判定用フラグ
        public bool weakHitFlag = false;

        public MotoCrashParames(int _atkMainId, int _atkSubId)
        {
            // The receiver id is read from G_SklHitID at construction, so the object has to be
            // created after the hit target for this attack is known.
            base.Initialize(_atkMainId, _atkSubId, SeqBattle.Instance.G_SklHitID);
        }

        /// <summary>
        /// 使用者・相方・被弾者の情報を読み直す(weakHitFlag はそのまま)
        /// </summary>
        public void InitParams()
        {
            // Uses the ids stored by the first Initialize, so G_SklHitID is not read again and the
            // receiver stays the same one.
            base.Initialize(atkMainId, atkSubId, rcvMainId);
        }
    }


    /// <summary>
    /// TEARRAIN専用クラス
    /// </summary>
    private class TearrainConstant
    {
        // ジャンプの高さ
        public const float JumpHeight = 160.0f;

    }

    /// <summary>
    /// スペースDEBRI専用クラス
    /// </summary>
    private class SpaceDebriInfo : SpAttackVar2vsNone
    {
        /// <summary>
        /// effect
        /// </summary>
        public GameObject meteoTransEffect { get; set; }
        /// <summary>
        /// These effect components and the smoke objects below are only references. They stay null
        /// until the sequence assigns them.
        /// </summary>
        public SpaceDebriRocketEffect sputnikTransEffect { get; set; }
        public SpaceDebriRocketEffect secondRocketEffect { get; set; }
        public SpaceDebriDebriFallEffect debriFallEffect { get; set; }

        public GameObject shotSmokeObj { get; set; }
        public GameObject shellSmokeObj { get; set; }

        /// <summary>
        /// 効果範囲をランクより取得
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, float> RankHitAreaRadiusDict
            = new System.Collections.Generic.Dictionary<int, float>()
            {
                { 1, 140.0f },
                { 2, 175.0f },
                { 3, 227.5f },
                { 4, 280.0f },
            };

        /// <summary>
        /// 175 is the rank-2 radius, so debriScale is 1.0 at rank 2.
        /// </summary>
        private float BaseScale { get { return 175.0f; } }

        /// <summary>
        /// Looked up again on every read from tagSkillRank, which must be 1..4 because this table
        /// is not clamped.
        /// </summary>
        public float hitAreaRadius { get { return GetHitAreaRadiusByRank( tagSkillRank ); } }

        /// <summary>
        /// Scale relative to rank 2: rank 1 gives 140/175 = 0.8, and rank 4 gives 280/175 = 1.6.
        /// </summary>
        public float debriScale { get { return this.hitAreaRadius / BaseScale; } }

        public Vector3 fallPos { get; set; }

        /// <summary>
        /// Indexes the table directly, so the caller must pass a rank from 1 to 4.
        /// </summary>
        public static float GetHitAreaRadiusByRank( int tagSkillRank )
        {
            return RankHitAreaRadiusDict[tagSkillRank];
        }
    }

    /// <summary>
    /// 八足LOCK専用クラス
    /// </summary>
    class EightLegLockInfo : SpAttackVar2vs1
    {

        /// <summary>
        /// Both the rope object and its KumoRope script start null and are set once the sequence
        /// spawns the rope.
        /// </summary>
        public GameObject ropeObject; // 出現させたオブジェクト
        public KumoRope kumoRope;     // 出現させたクラススクリプト
        /// <summary>
        /// A fraction used to space the opponent's standing position.
        /// </summary>
        public const float StandMarginRate = 0.75f;
        /// <summary>
        /// The angle in degrees, negative, for flipping the target upside down.
        /// </summary>
        public const float DownTurnValue   = -90.0f; // ひっくり返したい値
        // ダメージ
        public int hitDamage;
        // 弱点フラグ
        public bool hitWeak;

        /// <summary>
        /// Each instance starts with no rope and zero damage.
        /// </summary>
        public EightLegLockInfo( int _sklUseId, int _tagRunId, int _sklHitId, bool _isMain ) 
        {
            // The tag type passed here comes from the global G_SkillType2 rather than from a
            // parameter, so that value must be set before construction.
            base.Initialize( _sklUseId, _tagRunId, _sklHitId, SeqBattle.Instance.G_SkillType2 );

            // These resets make a new instance start from a clean state no matter what the field
            // initialisers say.
            ropeObject    = null;
            kumoRope      = null; 
            hitDamage     = 0;
            hitWeak       = false;
        }
    }

    /// <summary>
    /// の終わり(MASK THE END)専用クラス
    /// </summary>
    class MaskTheEndInfo : SpAttackVar2vs1
    {
        // 攻撃回数
        public const int AttackLoopCount = 5;

        // ヒット済み回数
        public const int HitCountRoll = 2;   // ローリング中
        /// <summary>
        /// The hit counts for the final blow and the area hit, alongside HitCountRoll for the
        /// rolling phase.
        /// </summary>
        public const int HitCountLast = 10;  // 最後の一撃
        public const int HitCountArea = 1;   // 効果範囲は常に１

        // 対戦相手の立ち位置のマージン
        public const float StandMarginRate = 0.7f;
        /// <summary>
        /// A distance in the same units as the stand positions, used when placing the face.
        /// </summary>
        public const float FaceOffsetVal = 22.0f;

        // UZ（錘）のエリアサイズ.
        public const float BaseAreaSize = 39.2f;

        // 錘が持つスキルによる範囲補正値
        public static readonly System.Collections.Generic.Dictionary<int, float> skillAreaScale
            = new System.Collections.Generic.Dictionary<int, float>()
            {
                { 1, 1.0f },
                { 2, 1.5f },
                { 3, 2.0f },
                { 4, 2.5f },
            };


        // 相手の配置
        public Vector3 mainStandPos;
        /// <summary>
        /// The positions and angles for the main and sub opponents are stored separately and filled
        /// in by the sequence.
        /// </summary>
        public Vector3 subStandPos;

        // 相手を捉える角度
        public double mainAngle;
        public double subAngle;

        // 対戦相手にヒットしたダメージ
        public int hitDamage;
        // 弱点フラグ
        public bool hitWeak;

        // 総合ダメージ情報
        public int firstDamage;
        /// <summary>
        /// Both damage totals start at zero and are accumulated by the sequence.
        /// </summary>
        public int allDamage;

        // スキルランク
        public int skillRank;

        // 対象の選定
        public List<int> targetList;

        // 錘オブジェクト
        public GameObject uzuObject;
        // 錘オブジェクト:スクリプト
        public MaskTheEnd uzuScript;

        /// <summary>
        /// Reads the user's skill rank once here, so a later change to the rank does not affect
        /// this attack.
        /// </summary>
        public MaskTheEndInfo(int _sklUseId, int _tagRunId, int _sklHitId)
        {
            // The base is called with three ids and no tag type, unlike EightLegLockInfo.
            base.Initialize( _sklUseId, _tagRunId, _sklHitId );

            this.hitDamage = 0;
            this.hitWeak   = false;
            this.firstDamage = 0;
            this.allDamage = 0;

            // Clamping to 1..4 keeps skillRank a valid key for skillAreaScale: for example, a
            // stored rank of 7 becomes 4, which gives a scale of 2.5.
            this.skillRank = Mathf.Clamp( StageDataManager.Instance.GetCharaSkillRank2( _sklUseId ), 1, 4 );

            // 対象のチャレクターを選定
            this.targetList = new List<int>();

            // The weight object and its script stay null until the sequence creates them.
            this.uzuObject = null;
            this.uzuScript = null;
        }
    }


    /// <summary>
    /// 自機アラシ CRASH専用クラス
    /// </summary>
    private partial class JikiArashiCrashConstant
    {
        // ジャンプの高さ
        public static readonly Vector2 jumpHeight = new Vector2( 0, 1000 );

        // 電撃の長さ
        public const float thunderSizeH = 256f;

        // エフェクト名
        public const string thunderEffectName = "MagnetPowerThunder";

        // 電撃の幅
        public const float thunderSizeW = 60f;

        // スタンするターン
        public const int stunTurn = 2;
    }

    /// <summary>
    /// 自機アラシ論理用変数
    /// </summary>
    private class JikiArashiCrashPrames : SpAttackVar2vs2
    {

        // 受ける側の大きい方のサイズ
        public float targetSizeH;

        // 電撃をオブジェクト
        public GameObject mainThunderObject;
        /// <summary>
        /// The sub thunder object and both sprites mirror the main ones: one bolt per receiver.
        /// </summary>
        public GameObject subThunderObject;
        public UISprite mainThunderSprite;
        public UISprite subThunderSprite;

        /// <summary>
        /// Same setup as TeddyCrusherParames: the base is initialised first and then the taller
        /// receiver is stored.
        /// </summary>
        public JikiArashiCrashPrames( int _atkMainID, int _atkSubID, int _rcvMainID, int _rcvSubID )
        {
            base.Initialize( _atkMainID, _atkSubID, _rcvMainID, _rcvSubID );

            // Taller of the two receivers: heights 80 and 150 give 150.
            this.targetSizeH = ( rcvMainStatus.sizeH > rcvSubStatus.sizeH ? ( float )rcvMainStatus.sizeH : ( float )rcvSubStatus.sizeH );
        }


        /// <summary>
        /// メイン攻撃者の現在座標
        /// </summary>
        public Vector3 atkMainPos
        {
            // Reads nowpos on every access instead of caching it, so it follows the character as
            // it moves during the sequence. The three properties below work the same way.
            get { return this.atkMainStatus.nowpos; }
        }

        /// <summary>
        /// サブ攻撃者の現在座標
        /// </summary>
        public Vector3 atkSubPos
        {
            get { return this.atkSubStatus.nowpos; }
        }

        /// <summary>
        /// メイン受け側の現在座標
        /// </summary>
        public Vector3 rcvMainPos
        {
            get { return this.rcvMainStatus.nowpos; }
        }

        /// <summary>
        /// サブ受け側の現在座標
        /// </summary>
        public Vector3 rcvSubPos
        {
            get { return this.rcvSubStatus.nowpos; }
        }
    };

    /// <summary>
    /// 破壊の鐘専用クラス
    /// </summary>
    private class DestructionBellInfo : SpAttackVar2vsNone
    {
        /// <summary> マットの左上底のポジション </summary>
        public static readonly Vector2 CornerPostTopLeftPos = new Vector2( -315, 470 );
        /// <summary> マットの右上底のポジション </summary>
        public static readonly Vector2 CornerPostTopRightPos = new Vector2( 315, 470 );

        /// <summary>
        /// 効果範囲をランクより取得
        /// </summary>
        public static System.Collections.Generic.Dictionary<int, float> rankHitAreaRadiusDict
            = new System.Collections.Generic.Dictionary<int, float>()
            {
                { 1, 75.0f },
                { 2, 150.0f },
                { 3, 225.0f },
                { 4, 300.0f },
            };

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="_sklUseId">スキルの使用者のID</param>
        /// <param name="_tagRunId">発動者</param>
        /// <param name="tagType">タグ種別</param>
        public override void Initialize(int _sklUseId, int _tagRunId, Niku.Models.Data.TagSpecialData.Type tagType)
        {
            // The base runs first and totalDamage is then cleared, so each activation starts
            // counting from zero.
            base.Initialize(_sklUseId, _tagRunId, tagType);

            // Damage is added to this total later, during the sequence.
            this.totalDamage = 0;
        }

        /// <summary>
        /// 使用者がリングの右側にいるかチェック
        /// </summary>
        public bool isRingRightThunder
        {
            get
            {
                // Only a positive x counts as the right side, so a user standing exactly at x == 0
                // is treated as being on the left.
                return this.atkMainStatus.nowpos.x > 0;
            }
        }

        /// <summary>
        /// ベルのベルエフェクト
        /// </summary>
        public DestructionBellBellEffect destructionBellBellEffect { get; set; }
    };

    /// <summary>
    /// 友情NO箱専用クラス
    /// </summary>
    class YuujouNoHakoInfo : SpAttackVar2vsNone
    {

        /// <summary>
        /// No setup is done here. The base Initialize is expected to be called separately before
        /// use.
        /// </summary>
        public YuujouNoHakoInfo() 
        {
        }

    }

    /// <summary> 
    /// ビックウェーブアタック関数群
    /// </summary>
    private class BigWaveAttackInfo : SpAttackVar2vsNone
    {
        public Vector3 targetPos
        {
            get
            {
                // A point 1200 units from the user's initial position along the arrow direction. A
                // zero ArrowVector normalises to zero in Unity, which makes the target equal to
                // the start position.
                return skillUseInitialPos + (Vector3)SeqBattle.Instance.ArrowVector.normalized * 1200.0f;
            }
        }


        /// <summary>
        /// 攻撃範囲比率
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<int, float> RankHitAreaScaleDict
            = new System.Collections.Generic.Dictionary<int, float>()
            {
                { 1, 1.0f },
                { 2, 1.5f },
                { 3, 2.0f },
                { 4, 2.5f },
            };
        
        public float cardScale
        {
            get
            {
                // Grows half as fast as the hit area: ranks 1 to 4 give 1.0, 1.25, 1.5 and 1.75.
                return 1.0f + (hitAreaScale - 1.0f) * 0.5f;
            }
        }

        public float chrScale
        {
            get
            {
               // Never below 1.0: rank 1 gives 0.8, raised to 1.0; rank 2 gives 1.0; rank 3 gives
               // 1.2; rank 4 gives 1.4.
               return Mathf.Max(1.0f, cardScale * 0.8f);
            }
        }

        public float hitAreaScale
        {
            // Indexes the table directly, so tagSkillRank must be 1..4.
            get { return RankHitAreaScaleDict[tagSkillRank]; }
        }

        public float hitAreaRadius
        {
            // The base radius FA_SHOT_OFSY scaled by the rank factor, so rank 4 gives 2.5 times
            // the base.
            get { return FA_SHOT_OFSY * hitAreaScale; }
        }

        /// <summary>
        /// Only effect references, which stay null until the sequence creates them.
        /// </summary>
        public GameObject effectObj { get; set; }
        public BigWaveAttackEffect bridgeEffect1 { get; set; }
        public BigWaveAttackEffect bridgeEffect2 { get; set; }
        public BigWaveAttackRolling rollingEffect { get; set; }

    };

    /// <summary>
    /// 2弾ドロップキック専用クラス
    /// </summary>
    private class TwoPlatoonDropKickInfo : SpAttackVar2vs1
    {

        /// <summary>
        /// Vertical limits for the start positions. The three characters are stacked so that none
        /// of them crosses these bounds.
        /// </summary>
        public const float upperBound    = 440.0f;
        public const float lowerBound    = -260.0f;
        /// <summary>
        /// +1 or -1, set in Initialize, to choose which side the attackers stand on.
        /// </summary>
        public int HorizontalModifier;
        public Vector2 atkMainStartPos;
        public Vector2 atkSubStartPos;
        public Vector2 rcvMainStartPos;

        /// <summary>
        /// The float constants below are durations in seconds, apart from the rotation in degrees
        /// and the distance in position units.
        /// </summary>
        public const float stretchTime    = 0.1f;
        public const float throwWindUpTime  = 0.4f;
        public const float throwWindUpRotation  = -15.0f;
        public const float throwWindUpDistance  = 50.0f;
        public const float throwTime  = 0.05f;
        public const float jumpWindUpTime = 0.2f;
        public const float ropeTime = 0.2f;
        public const float dropKickTime = 0.15f;

        public void Initialize(int _sklUseId
                             , int _tagRunId
                             , int _sklHitId
                             , Niku.Models.Data.TagSpecialData.Type tagType
                              )
        {
            // The base sets the receiver's initial position and statuses, and the layout below
            // depends on them.
            base.Initialize(_sklUseId, _tagRunId, _sklHitId, tagType);

            // Uses nowpos2.x: a receiver at x >= 0 gives +1 and places the main attacker further
            // right, while the sub goes to the opposite side.
            if(rcvMainStatus.nowpos2.x >= 0)
            {
                HorizontalModifier = 1;
            }

            else
            {
                HorizontalModifier = -1;
            }

            // This is checked before the upper bound, so if both limits would be crossed the
            // bottom case wins. For example, a receiver y of -200 with a main height of 100 gives
            // -350, which is below -260.
            if(rcvMainInitialPos.y - atkMainStatus.sizeH - 50.0f < lowerBound)
            {
                // Anchors the main attacker just inside the lower bound and stacks upward from it:
                // with a height of 100, y = -260 + 150 = -110, and x is offset by height / 1.5, so
                // about 66.7 toward the modifier side.
                atkMainStartPos = new Vector2(rcvMainInitialPos.x + (atkMainStatus.sizeH / 1.5f) * HorizontalModifier
                                             , lowerBound + (atkMainStatus.sizeH + 50.0f)
                                             );

                // The receiver goes 20 above the main attacker, corrected by their height
                // difference.
                rcvMainStartPos = new Vector2(rcvMainInitialPos.x
                                             , atkMainStartPos.y + 20.0f - (atkMainStatus.sizeH - rcvMainStatus.sizeH)
                                             );

                // The sub attacker goes on the opposite side, 20 above the receiver, again
                // corrected by height difference.
                atkSubStartPos  = new Vector2(rcvMainInitialPos.x - (atkSubStatus.sizeH / 1.5f) * HorizontalModifier
                                             , rcvMainStartPos.y + 20.0f - (rcvMainStatus.sizeH - atkSubStatus.sizeH)
                                );
            }

            else if(rcvMainInitialPos.y + atkSubStatus.sizeH + 50.0f > upperBound)
            {
                // The mirror case: the sub attacker is anchored below the upper bound. For
                // example, a receiver y of 400 with a sub height of 100 gives 550, which is over
                // 440, so the sub's y is 440 - 150 = 290. The others then stack downward.
                atkSubStartPos  = new Vector2(rcvMainInitialPos.x - (atkSubStatus.sizeH / 1.5f) * HorizontalModifier
                                             , upperBound - (atkSubStatus.sizeH + 50.0f)
                                             );

                rcvMainStartPos = new Vector2(rcvMainInitialPos.x
                                             , atkSubStartPos.y - 20.0f - (atkSubStatus.sizeH - rcvMainStatus.sizeH)
                                             );

                atkMainStartPos = new Vector2(rcvMainInitialPos.x + (atkMainStatus.sizeH / 1.5f) * HorizontalModifier
                                             , rcvMainStartPos.y - 20.0f - (rcvMainStatus.sizeH - atkMainStatus.sizeH)
                                             );
            }

            else
            {
                // With no bound crossed, the receiver keeps its initial position, the main
                // attacker goes 20 below it and the sub attacker 20 above, each corrected by
                // height difference.
                atkMainStartPos = new Vector2(rcvMainInitialPos.x + (atkMainStatus.sizeH / 1.5f) * HorizontalModifier
                                             , rcvMainInitialPos.y - 20.0f - (rcvMainStatus.sizeH - atkMainStatus.sizeH)
                                             );

                rcvMainStartPos = new Vector2(rcvMainInitialPos.x,rcvMainInitialPos.y);

                atkSubStartPos  = new Vector2(rcvMainInitialPos.x - (atkSubStatus.sizeH / 1.5f) * HorizontalModifier
                                             , rcvMainStartPos.y + 20.0f - (rcvMainStatus.sizeH - atkSubStatus.sizeH)
                                             );
            }
        }
    }

    /// <summary>
    /// 好戦的ブリッジ専用クラス
    /// </summary>
    class AdrenalineBridgeExecutionInfo : SpAttackVar2vs1
    {
        public bool isHitWeak;
        public int oneHitDamage;

        public const string BloodEffect = "Particle_Blood";
        public Transform topLayer;
        public GameObject skillMainObj;
        public AdrenalineBridgeSceneChange skillMainEffect;
        public GameObject skillBloodObj;

        public AdrenalineBridgeExecutionInfo() 
        {
        }
        
        public override void Initialize( int _sklUseId
                                       , int _tagRunId
                                       , int _sklHitId 
                                       , Niku.Models.Data.TagSpecialData.Type tagType
                                       )
        {
            base.Initialize(_sklUseId,_tagRunId, _sklHitId, tagType);
            
            // The weak-point check is done once against the main receiver for the user's skill,
            // with the flag arguments passed as shown.
            this.isHitWeak = SeqBattle.ChkHitWeak( this.rcvMainId, this.skillUseId, -1, true, false, false );
            
            // Must follow the weak check because the per-hit damage depends on isHitWeak.
            this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvMainId , isHitWeak);
            
            // The total is taken from the receiver's own status, not worked out from oneHitDamage.
            this.totalDamage = rcvMainStatus.getSklDmage();
        }

        /// <summary>
        /// Calling it a second time does nothing, because each field is set to null after it is
        /// destroyed. Unity's Destroy is deferred until the end of the frame.
        /// </summary>
        public void CleanUp()
        {
            if( skillMainObj != null)
            {
                // The component reference is dropped along with its object, because it belongs to
                // the object about to be destroyed.
                this.skillMainEffect = null;

                UnityEngine.Object.Destroy( skillMainObj );

                this.skillMainObj = null;
            }

            if(skillBloodObj != null)
            {
                UnityEngine.Object.Destroy( skillBloodObj );

                this.skillBloodObj = null;
            }
        }

    }


    /// <summary>
    /// Constants for battle logging.
    /// </summary>
    public class SeqBattle_LogConst
    {

        /// <summary>
        /// The kinds of recovery that can be written to the battle log.
        /// </summary>
        public enum RecoverType
        {
            None,           // 未使用
            GyuDon,         // 牛丼
            Ability,        // 能力（？）
            FriendAttack,   // フレンド登場
            SpecialAttack,  // スペシャルアタック
            Kkd,            // KKD
            Continue,       // コンティニュー
            RoundMove,      // ラウンド移行
        }

    }

    /// <summary>
    /// プレハブ配置用パラメータ
    /// </summary>
    public struct NikuObjParam
    {
        /// <summary>
        /// Settings for one prefab: name, path, layer, offset (dx, dy), scale, count and use
        /// status.
        /// </summary>
        public string name;
        public string path;
        public int layer;
        public float dx;
        public float dy;
        public float scale;
        public int cnt;
        public SeqBattle.SEQBATTLE_PREFABUSE usests;

        /// <summary>
        /// Every one of the eight fields is assigned, as a struct constructor requires. A
        /// default(NikuObjParam) instead has null strings and zero numbers.
        /// </summary>
        public NikuObjParam(string _name, string _path, int _layer, float _dx, float _dy, float _scale, int _cnt, SeqBattle.SEQBATTLE_PREFABUSE _usests)
        {
            name   = _name;
            path   = _path;
            layer  = _layer;
            dx     = _dx;
            dy     = _dy;
            scale  = _scale;
            cnt    = _cnt;
            usests = _usests;
        }
    }

}
