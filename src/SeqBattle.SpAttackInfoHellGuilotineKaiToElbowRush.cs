/*
 * Holds the per-attack data objects that the battle sequence uses while special attacks play. Each
 * class keeps what one attack's steps read and update, such as characters, start positions, sides,
 * target posts, damage and hit counts. Many derive from SpAttackVar1vs1, SpAttackVar1vsNone or
 * BusterInfo and call base Initialize first. They then work out sides or a corner post from where
 * the characters stand relative to the ring center. Rank-keyed tables map skill ranks 1 to 4 onto
 * hit counts, radii and scales, and constant-only classes hold tuning values for other attacks.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

// バトルメインシーケンス
public partial class SeqBattle : UIBase
{
    #region SP_ATTACK_INFO_CLASS

    /// 強化奇襲
    private partial class HellGuilotineKaiInfo : SeqBattle.BusterInfo
    {
        /// <summary>
        /// Overrides the BusterInfo defaults for this attack with a derived hit count of 3 and
        /// damage dealt over an area.
        /// </summary>
        public override int DerivedHitNumber { get { return 3; } }
        public override bool IsAreaDamage { get { return true; } }
        /// <summary>
        /// The radius comes from HitAreaRadiusDict indexed by skillRank, so a rank with no entry
        /// throws KeyNotFoundException when the radius is read.
        /// </summary>
        public override float AreaDamageRadius { get { return HitAreaRadiusDict[skillRank]; } }
    }

    /// 剛毛釣り灯篭
    private class GokumonTsuriTourouInfo : SeqBattle.BusterInfo
    {
        /// <summary>
        /// Returning true turns on the BusterInfo path that adds statuses taken from master data
        /// for this attack.
        /// </summary>
        public override bool CanAddStatusFromMasterData { get { return true; } }
    }

    /// チョークスリーパー
    private class ChojinStrangulateInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Empty by default, so the base attack adds nothing; RoyalStretchInfo overrides it to add
        /// a speed-down to the receiver.
        /// </summary>
        public virtual void AddBadStatus() {} // 追加の状態異常適用

        /// <summary>
        /// These side fields are private-set and filled only by Initialize, so they hold false and
        /// zero vectors until it has run.
        /// </summary>
        public bool isEnemyRight { get; private set; }      // 敵がロープの右側にいるか
        public Vector3 enemyRightOrLeftVector { get; private set; }     // 敵のある方向のベクトル

        /// <summary>
        /// The rope side depends on the attacker's own x against 0, not on the receiver. An
        /// attacker at x = 120 gives isRopeRight true, ropeRight 1 and a right vector, and x = 0
        /// counts as left.
        /// </summary>
        public bool isRopeRight { get; private set; }       // ロープが右側にあるか
        public int ropeRight { get; private set; }           // ロープが右側なら１、左側なら−１
        public Vector3 ropeRightOrLeftVector { get; private set; }      // 敵と逆方向の(ロープのある)ベクトル

        /// <summary>
        /// Filled by CheckWeakPointHitAndSkillDamage; skillDamage is still 0 if it is read before
        /// that call.
        /// </summary>
        public bool isHitWeak { get; set; }         // 弱点ヒットしたか
        public int skillDamage { get; set; }        // 弱点判定込みダメージ

        // 弱点判定と必殺技攻撃力
        public void CheckWeakPointHitAndSkillDamage()
        {
            // The weak-point result is passed straight into the damage call, so skillDamage always
            // matches isHitWeak for the same receiver.
            isHitWeak = ChkHitWeak(rcvId, atkId, -1, true, false, false);
            skillDamage = Instance.GetSkillDamageWeakCheck(rcvId, isHitWeak);
        }

        // 必殺技画像を中央に持ってきて止める（一番最初の画像の時）
        public virtual void HoldMotion()
        {
            // 中央に持っていく
            rcvStatus.setNowPos( atkInitialPos + enemyRightOrLeftVector * 40f, true );
        }
        /// <summary>
        /// Speed of the dash toward the rope; subclasses can supply a different value.
        /// </summary>
        public virtual float ropeMotion { get { return 4f; } } // ロープへ突撃する速さ

        public override void Initialize(int _atkId, int _rcvId)
        {
            // The side checks below read atkInitialPos and rcvInitialPos, so the base call must
            // run first.
            base.Initialize(_atkId, _rcvId);

            // Equal x counts as the enemy being on the left. For example, attacker x = -100 and
            // receiver x = 50 give true and a right vector.
            isEnemyRight = atkInitialPos.x < rcvInitialPos.x;
            enemyRightOrLeftVector = (isEnemyRight ? Vector3.right : Vector3.left);

            isRopeRight = (atkInitialPos.x > 0.0f);
            ropeRight = (isRopeRight ? 1 : -1);
            ropeRightOrLeftVector = (isRopeRight ? Vector3.right : Vector3.left);
        }
    }

    /// ロイヤルストレッチ
    private class RoyalStretchInfo : ChojinStrangulateInfo
    {
        /// <summary>
        /// Adds a speed-down to the receiver through the battle instance, using the two values this
        /// attack passes.
        /// </summary>
        public override void AddBadStatus()
        {
            Instance._SetSpeedDownStatus(rcvId, 2, 0.1f);
        }

        // 必殺技画像を逆側に持ってきて止める（一番最初の画像の時）
        public override void HoldMotion()
        {
            // 逆サイドに持っていく
            rcvStatus.setNowPos( atkInitialPos + ropeRightOrLeftVector * 40f, true );
        }

        public new virtual float ropeMotion { get { return 6f; } } // ロープへ突撃する速さ
    }

    /// 飛び込んできた人用　３ラウンド目clear
    private class TypeADivingSampleInfo : SpAttackVar1vs1
    {
    }

    /// アルティメットほら吹き　ボスにも当たるタイプA必殺
    private class TypeAAllSampleInfo : SpAttackVar1vsNone
    {
    }

    /// 加えてボス（高速）にのみ可能なタイプＣ必殺、変身して攻撃する
    private class TypeCSampleInfo : SpAttackVar1vs1
    {
        public bool isHitWeakPoint { get; set; }
    }

    /// 戦慄の衝撃アンドロメダ
    private class SingDemolitionWaveInfo : SpAttackVar1vsNone
    {
        public float hitAreaRadius; // ヒットエリアの半径（パーセンテージ指定で指定できるように）
        public int damageSum; // 与えたダメージの合計
        public List<ChrStatus> hitCharaList; // ヒットしたチャラのリスト
        public GameObject effectObject;
        public SingDemolitionWaveEffect effectScript;

        /// <summary>
        /// Resets the damage total and radius to zero, creates a fresh empty hit list and clears
        /// both effect references. It then calls the single-id Initialize, because this attack
        /// takes only an attacker id.
        /// </summary>
        public SingDemolitionWaveInfo( int _atkId )
        {
            damageSum = 0;
            hitAreaRadius = 0f;
            hitCharaList = new List<ChrStatus>();
            effectObject = null;
            effectScript = null;

            Initialize(_atkId);
        }

        /// <summary>
        /// Reads the attacker's current position on every access, so it follows the attacker as it
        /// moves instead of keeping a start snapshot.
        /// </summary>
        public Vector3 atkPos
        {
            get
            {
                return atkStatus.nowpos;
            }
        }
    }

    private class SingDemolitionWaveConst
    {
        /// <summary>
        /// Shared tuning for the demolition wave; the radius table is keyed by skill rank.
        /// </summary>
        public const float GulMove = 8f;

        /// <summary>
        /// The radius grows by 75 per rank, so rank 3 gives 225. The table has no fallback, so a
        /// rank outside 1 to 4 throws on lookup.
        /// </summary>
        public static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float>()
        {
            { 1, 75f }, { 2, 150f }, { 3, 225f }, { 4, 300f },
        };
    }

    /// <summary>
    /// Power-down settings: rate 0.50, lasting 3 turns.
    /// </summary>
    private class TraumaVoiceDialConst
    {
        public const float PowerDownRate = 0.50f;
        public const int PowerDownTurn = 3;
    }

    /// <summary>
    /// Speed-down settings: rate 0.30, lasting 3 turns.
    /// </summary>
    private class SparklingFlashConst
    {
        public const float SpeedDownRate = 0.30f;
        public const int SpeedDownTurn = 3;
    }

    /// <summary>
    /// Data for a spin-and-throw toward a corner post. After Initialize snapshots both start
    /// positions, CalculateTargetPost must run next. CalculateLengthOfIncompleteRevolution and
    /// CalculateChargeEndPoint both switch on targetPost and use targetPostPosition, which only
    /// that call sets.
    /// </summary>
    private class ReturnOfTheBrockenExecutionData :
        SpAttackVar1vs1
    {
        #region CONSTANTS
        public const float SquatScale = 0.75f;
        public const float SquatMove = 17f;
        public const float SquatTime = 0.1f;
        /// <summary>
        /// Post corners given as upper-left and bottom-right coordinates; the other two posts are
        /// built by mixing these x and y values.
        /// </summary>
        public const float RingPostULX = -323f;
        public const float RingPostULY = 455f;
        public const float RingPostBRX = 323f;
        public const float RingPostBRY = -285f;
        public const float BoundDistance = 50f;
        public const int SubTargetHitNumber = 3;
        public const string BloodSplatterEffectName = "BloodSplatter";
        #endregion
        #region FIELDS
        [CheckPoint]
        public Vector3 atkStartPos;
        [CheckPoint]
        public Vector3 rcvStartPos;
        [CheckPoint]
        public List<ChrStatus> involvedEnemyStatus = new List<ChrStatus>();
        /// <summary>
        /// Radius of the spin circle. It sets the length of the tangent offsets and the fallback
        /// launch points in CheckLaunchPosition.
        /// </summary>
        [CheckPoint]
        public float spinRadius = 30f;
        public GameObject skillObject;
        public ReturnOfTheBrockenEffect skillEffect;
        public GameObject bloodSplatter;
        public ReturnOfTheBrockenBloodSplatter bloodSplatterParticle;
        public NIKU_ENUMS.ROPEINF targetPost;
        public Vector2 targetPostPosition;
        /// <summary>
        /// The whole number of turns comes from CalculateTargetPost. The extra fraction, in [0, 1),
        /// comes from CalculateLengthOfIncompleteRevolution.
        /// </summary>
        public int numberOfCompleteRevolution;
        public float numberOfIncompleteRevolution;
        public Vector2 directionToReceiver;
        public double angleToReceiver;
        public Vector2 chargeFinalPosition;
        public bool chargeLock;
        /// <summary>
        /// Set together with chargeFinalPosition by CalculateChargeEndPoint. It is a 50-unit
        /// (BoundDistance) vector pointing back from the rope line the charge meets, toward the
        /// inside of the ring.
        /// </summary>
        public Vector2 boundShift;
        #endregion
        #region PROPERTIES
        #endregion
        #region METHOD
        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );
            // Snapshots of where both characters stand when the attack starts, taken after the
            // base setup.
            this.atkStartPos = atkStatus.nowpos;
            this.rcvStartPos = rcvStatus.nowpos;
        }
        public void CalculateTargetPost( Vector3 receiverPosition )
        {
            // Picks the post diagonally opposite the receiver's quadrant. Right and above center
            // gives LD, right and not above gives LU, left and above gives RD, and otherwise RU.
            // An x or y of exactly 0 counts as the left or lower side. LU gets 2 complete
            // revolutions and the others get 3. For example, a receiver at center plus (100, -50)
            // yields LU at (-323, 455) with 2 turns.
            Vector3 receiverToCenter = receiverPosition - NIKU.RING_CENTER_POS3;
            if( receiverToCenter.x > 0 )
            {
                if( receiverToCenter.y > 0 )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LD;
                    this.targetPostPosition = new Vector2( RingPostULX, RingPostBRY ); // LD post position
                    this.numberOfCompleteRevolution = 3;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LU;
                    this.targetPostPosition = new Vector2( RingPostULX, RingPostULY ); // LU post position
                    this.numberOfCompleteRevolution = 2;
                }
            }
            else
            {
                if( receiverToCenter.y > 0 )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RD;
                    this.targetPostPosition = new Vector2( RingPostBRX, RingPostBRY ); // RD post position
                    this.numberOfCompleteRevolution = 3;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RU;
                    this.targetPostPosition = new Vector2( RingPostBRX, RingPostULY ); // RU post position
                    this.numberOfCompleteRevolution = 3;
                }
            }
        }
        /// <summary>
        /// Turns the launch point's angle around the circle into a fraction of one turn, using the
        /// tangent candidates filtered by the current post.
        /// </summary>
        public void CalculateLengthOfIncompleteRevolution()
        {
            List<Vector2> tangentPoints = GetTangentPoint();
            Vector2 launchPosition = CheckLaunchPosition( tangentPoints.ToArray() );
            // The angle is negated, and a negative result gets 360 added. For example, -90 becomes
            // 270, which gives 0.75 of a revolution.
            double angle = -NikuMath.GetPoint2Ang( Vector2.zero, launchPosition );
            if( angle < 0 )
            {
                // make it positive
                angle = angle + 360d;
            }
            // calculate ratio: angle/360 will give ratio of a complete revolution
            this.numberOfIncompleteRevolution = (float)( angle / 360d );
        }
        /// <summary>
        /// Finds where the two tangent lines drawn from the post touch a circle of radius
        /// spinRadius around the receiver. Each result is that touch point as an offset from the
        /// receiver. Half the angle between the lines is alpha = asin(r / d), where d is the
        /// post-to-receiver distance. With r = 30 and d = 60, alpha is 30 degrees, so the lines lie
        /// 30 degrees either side of the post-to-receiver direction.
        /// </summary>
        private List<Vector2> GetTangentPoint()
        {
            List<Vector2> tangentpoints = new List<Vector2>();
            Vector2 post2Receiver = rcvStatus.nowpos2 - this.targetPostPosition;
            float post2ReceiverDist = post2Receiver.magnitude;
            // When the receiver is closer to the post than spinRadius, or on it, the ratio exceeds
            // 1 and Math.Asin returns NaN. Both points are then NaN, CheckLaunchPosition matches
            // neither, and it falls back to its default.
            double alpha = System.Math.Asin( (double)( this.spinRadius / post2ReceiverDist ) );
            double atan2 = System.Math.Atan2( (double)post2Receiver.y, (double)post2Receiver.x );
            double angle = atan2 - alpha;
            tangentpoints.Add( new Vector2( (float)( System.Math.Sin( angle ) * (double)this.spinRadius ),
                                      (float)( -System.Math.Cos( angle ) * (double)this.spinRadius ) ) );
            angle = atan2 + alpha;
            // Here the perpendicular is taken at the line angle plus 90 degrees instead of minus
            // 90, because the circle's center lies on the other side of this second tangent line.
            tangentpoints.Add( new Vector2( (float)( -System.Math.Sin( angle ) * (double)this.spinRadius ), // minus is not mistake
                                      (float)( System.Math.Cos( angle ) * (double)this.spinRadius ) ) );
            return tangentpoints;
        }
        /// <summary>
        /// Keeps the last candidate inside the quadrant set for the current post: LU x &gt; 0 and y
        /// &gt;= 0, RU x &gt;= 0 and y &lt; 0, RD x &lt; 0 and y &lt;= 0, LD x &lt;= 0 and y &gt;
        /// 0. A later match overwrites an earlier one.
        /// </summary>
        private Vector2 CheckLaunchPosition( params Vector2[] candidates )
        {
            Vector2 launchpos = Vector2.zero;
            foreach( Vector2 candidate in candidates )
            {
                switch( targetPost )
                {
                    case NIKU_ENUMS.ROPEINF.POST_LU:
                        if( (candidate.x > 0) && (candidate.y >= 0) )
                        {
                            launchpos = candidate;
                        };
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_RU:
                        if( (candidate.x >= 0) && (candidate.y < 0) )
                        {
                            launchpos = candidate;
                        };
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_RD:
                        if( (candidate.x < 0) && (candidate.y <= 0) )
                        {
                            launchpos = candidate;
                        };
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_LD:
                        if( (candidate.x <= 0) && (candidate.y > 0) )
                        {
                            launchpos = candidate;
                        };
                        break;
                }
            }
            // Setup a default value in case none of the candidates match the criteria
            if( launchpos == Vector2.zero )
            {
                switch( targetPost )
                {
                    case NIKU_ENUMS.ROPEINF.POST_LU:
                        launchpos = new Vector2( this.spinRadius, 0f );
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_RU:
                        launchpos = new Vector2( 0f, -this.spinRadius );
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_RD:
                        launchpos = new Vector2( -this.spinRadius, 0f );
                        break;
                    case NIKU_ENUMS.ROPEINF.POST_LD:
                        launchpos = new Vector2( 0f, this.spinRadius );
                        break;
                }
            }
            return launchpos;
        }
        /// <summary>
        /// Finds where the attacker's straight charge toward the receiver meets the rope lines for
        /// the current post. It tries the vertical line at x = 300 or -300 first, then the
        /// horizontal line at y = -260 or 440. Each hit that lies within the other line's limit
        /// sets chargeFinalPosition and boundShift, and the horizontal result wins when both
        /// qualify. When neither qualifies, both fields keep their earlier values.
        /// </summary>
        public void CalculateChargeEndPoint()
        {
            Vector2 direction = (rcvStatus.nowpos2 - atkStatus.nowpos2).normalized;
            Vector2 endPoint = Vector2.zero;
            switch( targetPost )
            {
                case NIKU_ENUMS.ROPEINF.POST_LU:
                    // Example for LU with the attacker at (0, 0) and direction (0.6, -0.8). The x
                    // = 300 line is reached at (300, -400), which fails y >= -260. The y = -260
                    // line is reached at (195, -260), which passes x <= 300, so the charge ends
                    // there with boundShift pointing up.
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 300f, 0 ), direction, true );
                    if( endPoint.y >= -260f )
                    {
                        boundShift = -Vector2.right * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 0, -260 ), direction, false );
                    if( endPoint.x <= 300f )
                    {
                        boundShift = Vector2.up * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    break;
                // IN CASE RIGHT('R') POST SERIES:
                case NIKU_ENUMS.ROPEINF.POST_RU:
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( -300, 0 ), direction, true );
                    if( endPoint.y >= -260 )
                    {
                        boundShift = Vector2.right * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 0, -260 ), direction, false );
                    if( endPoint.x >= -300 )
                    {
                        boundShift = Vector2.up * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    break;
                case NIKU_ENUMS.ROPEINF.POST_RD:
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( -300, 0 ), direction, true );
                    if( endPoint.y <= 440 )
                    {
                        boundShift = Vector2.right * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 0, 440 ), direction, false );
                    if( endPoint.x >= -300 )
                    {
                        boundShift = -Vector2.up * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    break;
                // IN CASE LEFT('L') POST SERIES:
                case NIKU_ENUMS.ROPEINF.POST_LD:
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 300, 0 ), direction, true );
                    if( endPoint.y <= 440 )
                    {
                        boundShift = -Vector2.right * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    endPoint = GetPointFromLine( atkStatus.nowpos2, new Vector2( 0, 440 ), direction, false );
                    if( endPoint.x <= 300 )
                    {
                        boundShift = -Vector2.up * BoundDistance;
                        chargeFinalPosition = endPoint;
                    }
                    break;
            }
            // Only the last computed intersection is tested here; if it is at or near zero, the
            // charge ends on the receiver's current position.
            if( endPoint == Vector2.zero )// prevent errors when result is zero
            {
                chargeFinalPosition = rcvStatus.nowpos2;
            }
        }
        /// <summary>
        /// Solves the line point1 + direction * t for the t at which one coordinate equals
        /// point2's. With isXKnown, x is fixed to point2.x and y is computed; otherwise y is fixed
        /// and x is computed. For point1 (0, 0), direction (0.6, 0.8) and point2 (300, 0) with
        /// isXKnown, t is 500 and the result is (300, 400).
        /// </summary>
        private Vector2 GetPointFromLine( Vector2 point1, Vector2 point2, Vector2 direction, bool isXKnown )
        {
            var t1 = (isXKnown ? point1.x : point1.y); // top or left L1
            var t2 = (isXKnown ? point2.x : point2.y); // top or left L2
            var dirx = (isXKnown ? direction.x : direction.y); // direction x or y
            var t = (t2 - t1) / dirx;
            var u1 = (isXKnown ? point1.y : point1.x); // bot or right U1
            var diry = (isXKnown ? direction.y : direction.x); // direction y or x
            // A negative t places the point behind point1 along direction.
            var u = u1 + diry * t;
            var x = (isXKnown ? t2 : u); // x is xnow or topOrLeft2
            var y = (isXKnown ? u : t2); // y is ynow or botOrRight1
            return new Vector2( x, y );
        }
        #endregion
    }

    /// <summary>
    /// Tuning constants and runtime state for the grand cross. It has no base class, so both
    /// characters' statuses and start positions are stored here directly.
    /// </summary>
    private class GrandCrossExecutionData
    {
        #region CONSTANTS
        public const string SPACE_EFFECT_NAME = "Space";
        public const string SHIFT_EFFECT_NAME = "Shift";
        public const float JUMP_PREP_TIME = 0.1f;
        public const float JUMP_PREP_SCALE = 0.75f;
        public const float JUMP_PREP_MOVE = 17f;
        public const float OFFSET_TO_OUTER_RING = 500f;
        public const float JUMP_SPEED = 3f;
        public const float TRANSITION_WAIT_TIME = 0.05f;
        public const float INITIATOR_ADDITIONAL_OFFSET = 200f;
        public const float DROP_ROTATE_TIME = 0.2f;
        public const float DROP_ROTATE_EXTENT = 90f;
        public const float DROP_SPEED = 4f;
        public const float CRUSH_TIME = 0.1f;
        public const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE APPLIED_STATUS = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SPD_DOWN;
        public const int STATUS_TURN = 2;
        #endregion
        #region FIELDS
        public ChrStatus initiatorStatus;
        public ChrStatus receiverStatus;
        public Vector3 initiatorStartingPosition;
        public Vector3 receiverStartingPosition;
        public int baseSkillDamage;
        public int totalDamage;
        public bool isHitWeakness;
        public bool isBossDying;
        public GameObject skillAnimation;
        public FrameByFrameAnimation skillEffect;
        public Transform topLayer;
        public GameObject spaceBackground;
        public AbstractAnimatedObject spaceAnimation;
        public GameObject shiftObject;
        public GrandCrossShift shiftAnimation;
        #endregion

        /// <summary>
        /// Scales a speed given per 1000 units to the actual distance, as speed * 1000 / length. A
        /// speed of 3 gives 6 over 500 units and 1.5 over 2000 units; a length of 0 gives float
        /// infinity.
        /// </summary>
        public static float GetOffsetSpeed( float travelLength, float travelSpeedForOneThousandUnit )
        {
            return (travelSpeedForOneThousandUnit * 1000f / travelLength);
        }
    }

    /// <summary>
    /// Magnet attack data. Rank 1 to 4 tables give the shock wave scale (1, 1.3, 1.6, 2) and the
    /// hit radius (78, 102, 126, 156), and two counters keep damage.
    /// </summary>
    private class MagnetPowerInfo : SpAttackVar1vs1
    {
        // 演出用エフェクト
        public GameObject effectObj;

        // 与えたダメージの合計
        public int allDamage;

        #region Skill Rank Param.

        // ランクごとのショックウェーブの大きさ
        public static readonly Dictionary<int, Vector3> ShockWaveScaleDict = new Dictionary<int, Vector3>()
        {
            { 1, Vector3.one * 1f }, { 2, Vector3.one * 1.3f }, { 3, Vector3.one * 1.6f }, { 4, Vector3.one * 2f },
        };

        // ランクごとのXY平面上のヒットエリアの半径 [UNIT]
        private static readonly Dictionary<int, float> ShockWaveHitAreaRadiusDict = new Dictionary<int, float>()
        {
            { 1, 78f }, { 2, 102f }, { 3, 126f }, { 4, 156f }
        };

        /// <summary>
        /// Queries StageDataManager on every call instead of caching, so the rank follows whatever
        /// the manager holds for atkId at that moment.
        /// </summary>
        public int GetSkillRank() { return StageDataManager.Instance.GetCharaSkillRank1( atkId ); }

        /// <summary>
        /// Falls back to 70 when the rank has no table entry, so unlike a direct index it never
        /// throws. Rank 3 gives 126, and rank 0 or 5 gives 70.
        /// </summary>
        public float GetShockWaveHitAreaRadius()
        {
            float radius = 70f;

            int rank = this.GetSkillRank();
            if( ShockWaveHitAreaRadiusDict.ContainsKey( rank ) ) { radius = ShockWaveHitAreaRadiusDict[rank]; }

            return radius;
        }

        #endregion

        public int SkillHitDamage { get; set; }
        public int TotalDamage { get; set; }
        public bool IsPlayingOnomatopeia { get; set; }

        /// <summary>
        /// Both damage counters restart at 0 after the base setup, so totals from an earlier
        /// Initialize do not carry over.
        /// </summary>
        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );

            this.SkillHitDamage = 0;
            this.TotalDamage = 0;
        }
    }

    /// <summary>
    /// Plain holder of positions, side, direction, damage and weak-point result, with no logic of
    /// its own.
    /// </summary>
    private class SomersaultGrandSlamData
    {
        public Vector3 mypos { get; set; }
        public Vector3 enpos { get; set; }
        public bool isRight { get; set; }
        public int direction { get; set; }
        public Vector3 dirVector { get; set; }
        public int skillDamage { get; set; }
        public bool isHitWeak { get; set; }

        public int allDamage { get; set; } // 総ダメージ
    }


    /// <summary>
    /// Data for a jump from a corner post onto the receiver. Initialize snapshots both positions,
    /// reads and clamps the attacker's skill rank, chooses the post, and then computes the jump
    /// direction from that post. The rank drives the scaling and damage range below.
    /// </summary>
    private class MountainDropKaiExecutionData
        : SpAttackVar1vs1
    {
        #region FIELDS
        [CheckPoint]
        public Vector3 atkStartPos;
        [CheckPoint]
        public Vector3 rcvStartPos;
        public GameObject atkSkillObj;
        public AbstractAnimatedObject atkSkillAnim;
        public int atkRank;
        public NIKU_ENUMS.ROPEINF targetPost = NIKU_ENUMS.ROPEINF.POST_LD;
        /// <summary>
        /// Defaults match the LD post, so the position is valid before SetTargetPost runs.
        /// </summary>
        public Vector2 targetPostPosition = NIKU_DATA.ComboPostTop[(int)NIKU_ENUMS.ROPEINF.POST_LD];
        public Vector2 jumpDirectionFromPost;

        public List<ChrStatus> rcvTargetList = new List<ChrStatus>();
        #endregion
        #region PROPERTIES
        /// <summary>
        /// Grows by 0.5 per rank, from 1.5 at rank 1 to 3 at rank 4; GaonRideExecutionData
        /// overrides it.
        /// </summary>
        public virtual float ScalingFactor
        {
            get
            {
                return ( (float)this.atkRank * 0.5f + 1f );
            }
        }
        public virtual float BodyScalingFactor
        {
            get
            {
                return this.ScalingFactor;
            }
        }
        /// <summary>
        /// 70 units times the scaling factor, so rank 2 gives a factor of 2.0 and a range of 140.
        /// </summary>
        public float DamageRange
        {
            get
            {
                return ( 70f * this.ScalingFactor );
            }
        }
        public virtual int InvolvedHitNumber
        {
            get
            {
                return 3;
            }
        }
        #endregion
        #region METHODS
        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );
            this.atkStartPos = this.atkStatus.nowpos;
            this.rcvStartPos = this.rcvStatus.nowpos;
            this.atkRank = StageDataManager.Instance.GetCharaSkillRank1( this.atkStatus.chrid );
            // Clamping keeps the rank inside 1 to 4, so the scaling stays between its rank 1 and
            // rank 4 values. A rank of 0 becomes 1, and 7 becomes 4.
            this.atkRank = Mathf.Clamp( this.atkRank, 1, 4 );
            this.SetTargetPost();
            // SetTargetPost must run just before this line, because the direction is the unit
            // vector from the chosen post's top to the receiver.
            this.jumpDirectionFromPost = (this.rcvStatus.nowpos2 - targetPostPosition).normalized;
        }

        /// <summary>
        /// This method sets the target post from the attacker's
        /// original position.
        /// </summary>
        /// <returns>operation success/skipped/error returns true/false</returns>
        private bool SetTargetPost()
        {
            // Without a receiver, the LD defaults are kept and false is returned; Initialize does
            // not check the result.
            if( this.rcvStatus == null )
            {
                return false;
            }
            // Picks the post in the attacker's own quadrant. Right and above center gives RU,
            // right and not above gives RD, left and above gives LU, and otherwise LD; 0 counts as
            // left or lower.
            Vector3 atkInitToCenter = this.atkStatus.nowpos2 - NIKU.RING_CENTER_POS2;
            if( atkInitToCenter.x > 0f )
            {
                if( atkInitToCenter.y > 0f )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RU;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RD;
                }
            }
            else
            {
                if( atkInitToCenter.y > 0f )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LU;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LD;
                }
            }
            this.targetPostPosition = NIKU_DATA.ComboPostTop[(int)this.targetPost];
            return true;
        }
        /// <summary>
        /// Stuns the given enemy; GaonRideExecutionData overrides this with an empty body, so its
        /// hits add no status.
        /// </summary>
        public virtual void AddBadStatusToHitEnemy( ChrBall targetBall )
        {
            targetBall.SetBatStatusEffect( NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN, 2, 0, false, -1, -1 );
        }
        /// <summary>
        /// Destroys the skill object and clears both references. Unity's bool test on an object is
        /// false for null or destroyed objects, so a second call does nothing.
        /// </summary>
        public void CleanExecutionData()
        {
            if( this.atkSkillObj )
            {
                if( this.atkSkillAnim )
                {
                    this.atkSkillAnim = null;
                }
                GameObject.Destroy( this.atkSkillObj );
                this.atkSkillObj = null;
            }
        }
        #endregion
    }

    /// <summary>
    /// Reuses the mountain drop flow with smaller scaling, an unscaled body and no added status.
    /// </summary>
    private class GaonRideExecutionData
        : MountainDropKaiExecutionData
    {
        /// <summary>
        /// Half a step lower than the parent, from 1.0 at rank 1 to 2.5 at rank 4, so the damage
        /// range runs from 70 to 175.
        /// </summary>
        public override float ScalingFactor
        {
            get
            {
                return ( (float)this.atkRank * 0.5f + 0.5f );
            }
        }
        public override float BodyScalingFactor
        {
            get
            {
                return 1f;
            }
        }
        public override void AddBadStatusToHitEnemy( ChrBall targetBall ) { }
    }

    /// <summary>
    /// Arm breaker data with no base class, so it holds both statuses itself. SetTargetPost picks a
    /// post from the receiver's quadrant, and the rotation properties then look up their angles by
    /// that post.
    /// </summary>
    private class DeadCruzArmBreakerExecutionData
    {
        #region CONSTANTS

        public const float SQUAT_SCALE = 0.75f;
        public const float SQUAT_MOVE = 17f;
        public const float SQUAT_TIME = 0.1f;

        /// <summary>
        /// The same post corner coordinates as the Brocken data, repeated here.
        /// </summary>
        public const float RING_POST_UL_X = -323f;
        public const float RING_POST_UL_Y = 455f;
        public const float RING_POST_BR_X = 323f;
        public const float RING_POST_BR_Y = -285f;

        public const int GRAPPLE_SPEED = 8;

        #endregion
        #region FIELDS

        public ChrStatus initiatorStatus;
        public ChrStatus receiverStatus;
        public Vector3 initiatorStartingPosition;
        public Vector3 receiverStartingPosition;
        /// <summary>
        /// Defaults match the LD post at (-323, -285), so the rotation lookups work before
        /// SetTargetPost runs.
        /// </summary>
        public NIKU_ENUMS.ROPEINF targetPost = NIKU_ENUMS.ROPEINF.POST_LD;
        public Vector2 targetPostPosition = new Vector2( RING_POST_UL_X, RING_POST_BR_Y );
        public bool isEnemyFaceRight = true;
        public int baseSkillDamage;
        public bool isWeaknessHit;
        public int totalDamage;

        /// <summary>
        /// Each of the three rotation tables covers all four posts. The right-side posts hold the
        /// negatives of the left-side ones, such as LD 225 against RD -225 and LU 135 against RU
        /// -135.
        /// </summary>
        public static readonly Dictionary<NIKU_ENUMS.ROPEINF,float> initiatorArmBreakRotation =
            new Dictionary<NIKU_ENUMS.ROPEINF,float>()
            {
                { NIKU_ENUMS.ROPEINF.POST_LD, 2.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_LU, 1.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RU, -1.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RD, -2.5f * 90f }

            };
        public static readonly Dictionary<NIKU_ENUMS.ROPEINF,float> receiverArmBreakRotation =
            new Dictionary<NIKU_ENUMS.ROPEINF,float>()
            {
                { NIKU_ENUMS.ROPEINF.POST_LD, 0.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_LU, -0.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RU, 0.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RD, -0.5f * 90f }
            };
        public static readonly Dictionary<NIKU_ENUMS.ROPEINF,float> receiverArmBreakReturnRotation =
            new Dictionary<NIKU_ENUMS.ROPEINF,float>()
            {
                { NIKU_ENUMS.ROPEINF.POST_LD, 1.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_LU, -1.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RU, 1.5f * 90f },
                { NIKU_ENUMS.ROPEINF.POST_RD, -1.5f * 90f }
            };

        // BreakManagementの対象になるキャラクター(attackerとtargetしか動かさない）
        private List<ChrStatus> managedChrStatuses = new List<ChrStatus>();

        /// <summary>
        /// Rebuilds the list with the initiator and receiver whenever it is empty or holds a null,
        /// and always returns the same list instance. If either status is still null at rebuild,
        /// the next read rebuilds again.
        /// </summary>
        public List<ChrStatus> ManagedChrStatuses
        {
            get
            {
                if( managedChrStatuses.Count == 0 ||
                    managedChrStatuses.Exists( cs => (cs == null) ) )
                {
                    managedChrStatuses.Clear();
                    managedChrStatuses.Add( initiatorStatus );
                    managedChrStatuses.Add( receiverStatus );
                }
                return managedChrStatuses;
            }
        }


        #endregion
        #region PROPERTIES

        /// <summary>
        /// Twice the initiator's sizeH, so a sizeH of 40 gives 80; 70 is used when no initiator is
        /// set.
        /// </summary>
        public float BrainBusterOffset
        {
            get
            {
                float offset = 70f;
                if( initiatorStatus != null )
                {
                    offset = initiatorStatus.sizeH * 2f;
                }
                return offset;
            }
        }
        public float InitiatorArmBreakRotation
        {
            get
            {
                return DeadCruzArmBreakerExecutionData.initiatorArmBreakRotation[targetPost];
            }
        }
        public float ReceiverArmBreakRotation
        {
            get
            {
                return DeadCruzArmBreakerExecutionData.receiverArmBreakRotation[targetPost];
            }
        }
        public float ReceiverReturnRotation
        {
            get
            {
                return DeadCruzArmBreakerExecutionData.receiverArmBreakReturnRotation[targetPost];
            }
        }
        /// <summary>
        /// True only for the two upper posts, LU and RU.
        /// </summary>
        public bool IsTargetUpperPost
        {
            get
            {
                return ( this.targetPost == NIKU_ENUMS.ROPEINF.POST_LU || this.targetPost == NIKU_ENUMS.ROPEINF.POST_RU );
            }
        }

        #endregion
        #region METHODS

        /// <summary>
        /// This method sets the target post
        /// </summary>
        /// <returns>operation success/skipped/error returns true/false</returns>
        public Boolean SetTargetPost()
        {
            if( this.receiverStatus == null )
            {
                return false;
            }
            // Picks the post in the receiver's own quadrant. It sets isEnemyFaceRight false on the
            // right half and true on the left half. An x or y of exactly 0 counts as left or
            // lower, so a receiver exactly at the center gets LD.
            Vector3 receiverToCenter = this.receiverStatus.nowpos2 - NIKU.RING_CENTER_POS2;
            if( receiverToCenter.x > 0 )
            {
                if( receiverToCenter.y > 0 )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RU;
                    this.targetPostPosition = new Vector2( RING_POST_BR_X, RING_POST_UL_Y );
                    this.isEnemyFaceRight = false;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_RD;
                    this.targetPostPosition = new Vector2( RING_POST_BR_X, RING_POST_BR_Y );
                    this.isEnemyFaceRight = false;
                }
            }
            else
            {
                if( receiverToCenter.y > 0 )
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LU;
                    this.targetPostPosition = new Vector2( RING_POST_UL_X, RING_POST_UL_Y );
                    this.isEnemyFaceRight = true;
                }
                else
                {
                    this.targetPost = NIKU_ENUMS.ROPEINF.POST_LD;
                    this.targetPostPosition = new Vector2( RING_POST_UL_X, RING_POST_BR_Y );
                    this.isEnemyFaceRight = true;
                }
            }
            return true;
        }
        #endregion
    }

    /// 審判の崩壊
    private class JudgementCrashInfo : SpAttackVar1vs1
    {
        /// <summary>
        /// Data for the judgement crash. Initialize fixes which side the receiver is on and how far
        /// the held enemy sits from the attacker, and CheckWeakPointHit fills the damage fields.
        /// </summary>
        public const float AttackJumpHeight = 250.0f;
        public const float AttackJumpSpeed = 5f;            // 高さ250にぴったり合わせる．アニメーションのスピードをこれに合わせる意図．
        public const float BackJumpHeight = 64f;        // 戻る高さ．全体的にこの値に合わせる．
        public const float BackJumpSpeed = 5f;          // 立ち絵の「審判の崩壊」画像移動スピード
        public const float HoldJumpSpeed = 8f;          // 真ん中に持ってくるスピード．8の意味はない．適当

        /// <summary>
        /// Initialize sets this true when the attacker's x is smaller than the receiver's, meaning
        /// the receiver stands to the attacker's right; rightOrLeft and rightOrLeftVector follow
        /// it.
        /// </summary>
        public bool isRight;                    // 自分が敵の右にいるならtrue
        public int rightOrLeft;                 // 自分が敵の右にいるなら1、左にいるなら-1
        public int skillDamage;                 // 必殺技ダメージ
        public bool isHitWeakPoint;             // 弱点ヒットしたかどうか

        public Vector3 rightOrLeftVector = Vector3.zero;    // 敵に対して方向のベクトル
        public Vector3 holdedEnemyOffset = Vector3.zero;    // 敵を持っている時，攻撃者と敵が離れている度合い（中央寄せしてある分敵とキャラの距離は離れている）

        public override void Initialize( int _atkId, int _rcvId )
        {
            base.Initialize( _atkId, _rcvId );

            // スタート地点から、敵がどっち方向にいるか
            isRight = ( atkStatus.nowpos.x < rcvStatus.nowpos.x );   // 中央寄せであれば、何かの間違いでほんの少しずれても大丈夫なように二分化
            rightOrLeft = isRight ? 1 : -1;
            rightOrLeftVector = isRight ? Vector3.right : Vector3.left;

            // The x offset is 0.8 times the two sizeH values added, signed toward the receiver's
            // side. The y offset is 0.3 of the attacker's sizeH upward. Sizes 40 and 60 with the
            // receiver on the right give (80, 12).
            float x = this.rightOrLeft * 0.8f * ( atkStatus.sizeH + rcvStatus.sizeH );
            float y = 0.3f * atkStatus.sizeH;        // y成分にはわずかな数値を足す．具体的に何であるかはない．
            holdedEnemyOffset = new Vector3( x, y );
        }

        public void CheckWeakPointHit()
        {
            // Reads the ids from the battle instance's G_SklHitID and G_SklUseID instead of this
            // object's rcvId and atkId, so the result depends on those values at call time.
            isHitWeakPoint = ChkHitWeak( Instance.G_SklHitID, Instance.G_SklUseID, -1, true, false, false );
            skillDamage = Instance.GetSkillDamageWeakCheck( Instance.G_SklHitID, isHitWeakPoint );
        }
    }

    private partial class ElbowRushExecutionData : SpAttackVar1vs1
    {
        /// <summary>
        /// Data for the elbow rush. The hit count grows with rank, and IsLastHit compares totalHit
        /// against it.
        /// </summary>
        public const float HitEffectScale = 0.5f;
        public Vector3 atkStartPos;
        public Vector3 rcvStartPos;
        public float atkScale;
        public float rcvScale;
        public bool isHitWeak;
        public GameObject atkSkillObj;
        public AbstractAnimatedObject atkSkillAnim;
        public int atkRank;

        private int totalHit;
        public int skillDamage;

        /// <summary>
        /// Ranks 1 to 4 give 4, 6, 8 and 10 hits, which is 2 * rank + 2. atkRank must already hold
        /// 1 to 4 when HitNumber is read, or the lookup throws.
        /// </summary>
        private static readonly Dictionary<int, int> RankToHitNumberDictionary = new Dictionary<int,int>()
        {
            { 1, 4 },
            { 2, 6 },
            { 3, 8 },
            { 4, 10 }
        };

        public int HitNumber
        {
            get { return RankToHitNumberDictionary[atkRank]; }
        }
        /// <summary>
        /// True only when totalHit equals HitNumber exactly; at rank 2 that is the sixth hit.
        /// </summary>
        public bool IsLastHit
        {
            get { return (this.totalHit == this.HitNumber); }
        }
        public Vector3 AtkPos { get { return this.atkStatus.nowpos; } }
        public Vector3 RcvPos { get { return this.rcvStatus.nowpos; } }
        public Vector2 AtkOffsetPos { get { return this.atkBall.GetOffsetPos(); } }
        public Vector2 RcvOffsetPos { get { return this.rcvBall.GetOffsetPos(); } }
        /// <summary>
        /// Equal x counts as the enemy not being on the left.
        /// </summary>
        public bool IsEnemyOnLeft { get { return this.AtkPos.x > this.RcvPos.x; } }

        /// <summary>
        /// The two scales divide the other way round: a rcvScale of 0.7 gives 0.56 / 0.7 = 0.8,
        /// while an atkScale of 0.7 gives 0.7 / 0.56 = 1.25. A rcvScale of 0 gives float infinity.
        /// </summary>
        public float RcvNormalizedScale { get { return 0.56f / rcvScale; } }
        public float AtkNormalizedScale { get { return atkScale / 0.56f; } }
    }
    #endregion
}
