/*
 * Holds the foot-circle helpers, a timed charge effect for a special ball, and the per-skill state
 * objects that combo skills keep between frames while they run. Most of the state classes derive
 * from AcAttackVar and are set up by calling base.Initialize with the acting character id, either
 * from an Initialize override or from their constructor, before anything reads myStatus or myBall.
 * Many of them share one targeting pattern: a target id of -1 means no target and falls back to
 * NIKU.RING_CENTER_POS3, and setting TargetId may also record the target's position at that
 * moment. Radii and hit counts are derived from comboRank. Effect handles are released by CleanUp
 * or CleanExecutionData, which call Destroy on every handle they hold, so each of those handles
 * must be assigned first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class ChrBall : UIPartsBase
{
    /// <summary>
    /// Hides the foot circle but keeps the object so it can be shown again. When the field is null,
    /// for example after FootCircleDelete, the call does nothing.
    /// </summary>
    public void FootCircleDispOFF()
    {
        if (G_FootCircleObj != null)
        {
            G_FootCircleObj.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the foot circle and nulls the field, so later calls to FootCircleDispOFF or
    /// FootCircleDelete find null and skip their work.
    /// </summary>
    public void FootCircleDelete()
    {
        if (G_FootCircleObj != null)
        {
            Destroy(G_FootCircleObj);
            G_FootCircleObj = null;
        }
    }

    /// <summary>
    /// Writes the tint straight to the sprite with no null check, so G_FootCircleSpr must already
    /// be assigned.
    /// </summary>
    public void FootCircleColor(Color _col)
    {
        G_FootCircleSpr.color = _col;
    }

        //-----------------------------------------------------------
    //
    // 必殺技の時に効果を出す
    //
    //-----------------------------------------------------------
    public IEnumerator SetSpecialBallEffect()
    {
        // Waits for the next fixed update before doing anything, so the effect starts no earlier
        // than the following physics step.
        yield return YieldInstructionCache.WaitForFixedUpdate;

        // Turns on the CARGE status effect. The same type is cleared at the end of this coroutine.
        SetStatusEffect( NIKU_ENUMS.CHR_STS_EFECT_TYPE.CARGE, 0.0f );
        GameObject _obj;
        // Keeps the returned text object so that TextEffectOff can remove it after the wait.
        _obj = SeqBattle.ShowStatusChangeText( NIKU_ENUMS.CHRBUFFTYPE.SPBALL );

		Beltelio.Singleton<SoundManagerUI>.Instance.PlaySE( SeId.SE_60, 1.0f );	// 超必殺ゲージ成立

        // The text and the status effect stay up for 1.5 seconds of fixed-step time. If the
        // coroutine is stopped during this wait, the two cleanup calls below never run.
        yield return this.WaitForFixedSeconds( 1.5f );

        // Removes the text first, then the status effect. Both are undone in the reverse order of
        // setup.
        TextEffectOff( _obj );

        ClrStatusEffect( NIKU_ENUMS.CHR_STS_EFECT_TYPE.CARGE );
    }

    #region Ex_Skill : CommonSpirit #9 - Lv3 - 40

    /// <summary>
    /// 磁石の力
    /// </summary>
    public class MagnetPowerInfo : AcAttackVar
    {
        /*!
		 * @brief	総弾数
		 */
		public static int		BulletNum		= 4;
		
		/*!
		 * @brief	着弾処理対象取得範囲
		 * @return	float
		 */
		public float		hitArea {get {return HitAreaBase;}}
		
		/*!
		 * @brief	着弾処理対象取得範囲の基準値
		 */
		public const float		HitAreaBase	     = 70.0f;
		/// <summary>
		/// Null until the skill assigns an effect object.
		/// </summary>
		public GameObject		effectObj		 = null;	
		/// <summary>
		/// Bullet ids for this skill run. The list is created with the object, so it is never null.
		/// </summary>
		public List<int>		bulletIdList	 = new List<int>();
		/// <summary>
		/// A HashSet, so each character id is recorded at most once. Adding an id that is already
		/// present leaves the set unchanged and returns false.
		/// </summary>
		public HashSet<int>	    weakHitChrIdSet	 = new HashSet<int>();
	}
    
    #endregion 

    #region Skill : CommonSpirit #15 - Lv3 - 45
    /// <summary>
    /// Extends FinalDropKickInfo with a chosen ring post. The four PostPosList entries are the
    /// corners formed by the RingPostULX/ULY and RingPostBRX/BRY constants below.
    /// </summary>
    private class MagnetTurnInfo : FinalDropKickInfo
    {
        /// <summary>
        /// 配置するリングポストのリスト
        /// </summary>
        public static readonly List<Vector3> PostPosList = new List<Vector3>
        {
            new Vector3(-323.0f, 455.0f),
            new Vector3(-323.0f, -285.0f),
            new Vector3(323.0f, 455.0f),
            new Vector3(323.0f, -285.0f)
        };

        /// <summary>
        /// Must be assigned before CleanUp, which calls Destroy on it.
        /// </summary>
        public ComboSkillEffect<GameObject> comboEff;
        public bool             keepMaintainMagnetPower = false;
        /// <summary>
        /// Stays at the ring center until a post position is written.
        /// </summary>
        public Vector3          targetPostPos           = NIKU.RING_CENTER_POS3;

        public const float MagnetPowerBaseLength        = 265.0f;
        /// <summary>
        /// These four values repeat the coordinates used in PostPosList.
        /// </summary>
        public const float RingPostULX                  = -323.0f;
        public const float RingPostULY                  = 455.0f;
        public const float RingPostBRX                  = 323.0f;
        public const float RingPostBRY                  = -285.0f;

        /// <summary>
        /// Releases the combo effect. Because it has no null check, comboEff must have been created
        /// first.
        /// </summary>
        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion

    #region Skill : CommonSpirit #27 - Lv3 - 24
    /// <summary>
    /// ラ・ケブラーダのパラメーターを保存しておくクラス
    /// </summary>
    class LaQuebradaExecutionData : AcAttackVar
    {
        public Vector3 FirstJumpPos;
        public Vector3 SecondJumpPos;
        /// <summary>
        /// Holds the ring center until something assigns a target position.
        /// </summary>
        public Vector3 TargetPos = NIKU.RING_CENTER_POS3;

        /// <summary>
        /// Receiver id. SetRcv fills rcvStatus and rcvBall from it.
        /// </summary>
        public int rcvId;
        public ChrStatus rcvStatus;
        public ChrBall rcvBall;
        public TargetAim target;
        public CommonAfterImage AfterImageEffect;

        /// <summary>
        /// Starts at -1 and is set by Initialize to -1 for the left post or 1 for the right post.
        /// </summary>
        public int HorizontalModifier = -1;
        public const float MovementSpeed = 900.0f;
        
        public const float RingPostULX = -323.0f;
        public const float RingPostBRX = 323.0f;
        public const float RingPostBRY = -285.0f;

        public override void Initialize(int _myChrId)
        {
            // Runs first because the steps below read myStatus, which the base sets up.
            base.Initialize(_myChrId);

            Vector3 tmpNowPos = myStatus.nowpos;
            // The XOR picks a post column from the quadrant, with y = 85 as the dividing line. At
            // (100, 200) both tests are true, the XOR is false, and x becomes 323. At (-100, 200)
            // it is true, giving -323. At (100, 0) it is true, giving -323. At (-100, 0) it is
            // false, giving 323. So the upper half keeps its own side, and the lower half takes
            // the opposite one.
            float tmpTargetXPos = (tmpNowPos.x >= 0.0f) ^ (tmpNowPos.y >= 85.0f) ?
                                  RingPostULX : RingPostBRX;

            // Gives the sign of the chosen post, which the horizontal offsets below use to point
            // toward the ring center.
            HorizontalModifier = tmpTargetXPos < 0.0f ? -1: 1;

            // Above y = 85 the first jump point is raised by sizeH + 20. Otherwise it moves sizeH
            // + 20 along Vector3.left times the modifier, which is toward x = 0 for either post:
            // -x for the right post and +x for the left one.
            Vector3 tmpFirstOffset = myStatus.nowpos.y >= 85.0f?
                                          Vector3.up * (myStatus.sizeH + 20.0f) :
                                          Vector3.left * (myStatus.sizeH + 20.0f) * HorizontalModifier;

            // Both jump points share a base on the chosen post column, at height RingPostBRY +
            // sizeH. With sizeH 50, starting at (100, 200), the base is (323, -235), and the
            // upward offset of 70 makes FirstJumpPos (323, -165).
            FirstJumpPos = new Vector3(tmpTargetXPos, RingPostBRY + myStatus.sizeH) + tmpFirstOffset;

                // Uses the opposite y test from the first offset, so exactly one jump point is
                // raised and the other is pulled inward. In the same example, SecondJumpPos is
                // (323 - 70, -235) = (253, -235).
                Vector3 _SecondOffset = myStatus.nowpos.y < 85.0f?
                                        Vector3.up * (myStatus.sizeH + 20.0f) :
                                        Vector3.left * (myStatus.sizeH + 20.0f) * HorizontalModifier;
                SecondJumpPos = new Vector3(tmpTargetXPos, RingPostBRY + myStatus.sizeH) + _SecondOffset;

                // The after-image is created as the last step of Initialize, so it exists whenever
                // Initialize has completed.
                SetAfterImage();
        }

        /// <summary>
        /// A negative id stores only rcvId and leaves rcvStatus and rcvBall as they were.
        /// </summary>
        public void SetRcv( int targetId )
        {
            rcvId = targetId;
            if ( rcvId >= 0 )
            {
                rcvStatus = SeqBattle.GetChrStatus( rcvId );

                // Reads chrBall from the status, so GetChrStatus must return a status for every
                // non-negative id passed here.
                rcvBall = rcvStatus.chrBall;
            }
        }

        public virtual void SetAfterImage()
        {
			// Loads the shared prefab named "AfterImage" from the battle sequence.
			GameObject _OriginalEffect= SeqBattle.Instance._GetSpCommonEffectPrefab("AfterImage");

			// Quaternion.LookRotation(Vector3.forward) is the identity rotation, so the copy
			// starts at the origin with no rotation.
			GameObject _EffecAppear = GameObject.Instantiate(_OriginalEffect,
	                                  Vector3.zero,
	                                  Quaternion.LookRotation(Vector3.forward)) as GameObject;

			// If the instantiated object is null, AfterImageEffect stays unassigned.
			if(_EffecAppear != null)
		    {
                // Moves the effect onto the BulletManager layer and parents it there, so it is
                // drawn and owned with the bullets.
                NGUITools.SetLayer(_EffecAppear, BulletManager.Instance.gameObject.layer);

				_EffecAppear.transform.parent = BulletManager.Instance.transform;
				_EffecAppear.transform.Identify();
				

                // Assumes the prefab carries a CommonAfterImage component, since the color is
                // written without a null check.
                AfterImageEffect=_EffecAppear.GetComponent<CommonAfterImage>();
                AfterImageEffect.AfterImageColor= new Color(0.30980393f,0.77254903f,1.0f);
            }
        }
    }
    #endregion

    #region SkillName   : CommonSpirit #65 - Lv3 - 38
    /// <summary>
    /// リモートコントロールキャップ用のパラメータ
    /// </summary>
    class RemoteControlCapExecutionInfo : AcAttackVar
    {
        public int targetId = -1;
        public float pathStartingAngle;
        public float capMoveAngle;
        public Vector3 targetPos = Vector3.zero;
        public double capMoveLength;
        public GameObject capObject;
        public RemoteControlCapEffect capEffect;
        public GameObject bodyObject;
        public RemoteControlCapEffect bodyEffect;
        public List<int> bulletIds = new List<int>();
        public List<bool> isBulletsMoving = new List<bool>();

        /// <summary>
        /// Throw duration scales with distance against a base of 600. A move length of 300 gives
        /// 0.5, and 900 gives 1.5.
        /// </summary>
        public float ThrowTime {get {return (float)(capMoveLength / baseMoveLength);}}
        /// <summary>
        /// Hit radius scales with the character. A chrScale of 1.2 gives 84.
        /// </summary>
        public float RemoteControlCapHitRadius {get {return myStatus.chrScale * 70.0f;}}
        public const int totalProjectile = 3;
        public const double baseMoveLength = 600;

        /// <summary>
        /// About 1/6 of a second, defined for the three bullets named by
        /// SupposedNumberOfBulletForBaseDelay.
        /// </summary>
        public const float AllocatedBaseDelayUntilLastBullet = 0.16666667f;
		public const float SupposedNumberOfBulletForBaseDelay = 3;

        /// <summary>
        /// リモコン攻撃で出したオブジェクトを破棄する
        /// </summary>
        public void CleanUp()
        {
            // Each branch drops the effect reference, destroys the object, and nulls the field, so
            // a second CleanUp call finds nothing left to destroy.
            if(capObject != null)
            {
                capEffect = null;
                UnityEngine.Object.Destroy(capObject);
                capObject = null;
            }
            if(bodyObject != null)
            {
                bodyEffect = null;
                UnityEngine.Object.Destroy(bodyObject);
                bodyObject = null;
            }
        }
    }
    #endregion

    #region SkillName   : Custom Skill #6 - Lv3
    class VampirismExecutionData : AcAttackVar
    {
        /// <summary>
        /// The radius grows by 65 per rank, from 65 at rank 1 to 260 at rank 4.
        /// </summary>
        public readonly Dictionary<int, float> rankToRadiusDictionary = new Dictionary<int, float>()
        {
            {1, 65},
            {2, 130},
            {3, 195},
            {4, 260},
        };
        public ComboSkillEffect<VampirismBatsMain> MainBats;
        public List<int> inRangeTargetIdList;
        public int totalDamage;
        /// <summary>
        /// Looks comboRank up in the table, so any rank outside 1 to 4 makes the dictionary throw
        /// KeyNotFoundException.
        /// </summary>
        public virtual float Radius { get { return rankToRadiusDictionary[comboRank]; } }
        public override void Initialize(int _myChrId)
        {
            base.Initialize(_myChrId);

            // Created from the BulletManager object and this ball, with the Main prefab type.
            MainBats = new ComboSkillEffect<VampirismBatsMain>(BulletManager.Instance.gameObject, this.myBall, 
                                                               ChrBall.ComboSkillEffectPrefabType.Main);
            // The base scale of 0.56 is multiplied by the character scale. A chrScale of 1.5 gives
            // 0.84 on each axis.
            MainBats.localScale = Vector3.one * 0.56f * myStatus.chrScale;
        
            // A new list on every Initialize, so hits from an earlier run are not carried over.
            inRangeTargetIdList = new List<int>();
        }
    }

    #endregion

    #region SkillName   : CommonSpirit #29 - Lv3 - 18
    private class DummyBubbleInfo : AcAttackVar
    {
        public ComboSkillEffect<DummyBubbleStickOn> comboEff;
        int targetId = -1;
        ChrStatus targetStatus;
        public bool isExploded;

        /// <summary>
        /// Setting -1 stores the id but keeps whatever targetStatus was cached before.
        /// </summary>
        public int TargetId
        {
            get { return targetId; }
            set
            {
                this.targetId = value;

                if(targetId != -1)
                {
                    // Indexes ChrList directly by id, so any id other than -1 must be a valid
                    // index.
                    targetStatus = RingStatus.Instance.ChrList[targetId];
                }
            }
        }

        public ChrStatus TargetStatus { get { return targetStatus; } }

        /// <summary>
        /// 70 × (0.5 + 0.5 × rank): 70 at rank 1, 105 at rank 2, 140 at rank 3.
        /// </summary>
        public float ShockwaveRadius { get { return 70.0f * (0.5f + 0.5f * comboRank); } }

        public float CountDown { get { return 2.0f; } }

        /// <summary>
        /// Destroys the effect without a null check, so comboEff must be assigned first.
        /// </summary>
        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion

    #region SkillName   : CommonSpirit #46 - Lv3 - 20
    class SixDemonKnightInfo : AcAttackVar, IHaveBulletIdSet
    {
        public ComboSkillEffect<SixDemonKnightManager> comboEff;
        HashSet<int> bulletIdset = new HashSet<int>();
        public int NumberOfBullet { get { return 6; } }
        public float BulletSize { get { return 56; } }
        /// <summary>
        /// Returns the same set instance every time, so callers that add or remove ids change this
        /// skill's state.
        /// </summary>
        public HashSet<int> BulletIdSet { get { return bulletIdset; } }
        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion

    #region SkillName   : CommonSpirit #52 - Lv3 - 39
    class SpringRocketInfo : AcAttackVar
    {
        public ComboSkillEffect<CommonAfterImage> effect;
        public int waitCount;

        /// <summary>
        /// The post position this skill moves toward.
        /// </summary>
        public Vector3 targetPostPos { get; set; }
        
        /// <summary>
        /// -1 means no target.
        /// </summary>
        public int targetId = -1;

        public const float Radius = 200.0f;
    }
    #endregion

    #region SkillName   : Custom Skill #7 - Lv3

    class KevinTornadoComboInfo : AcAttackVar
    {
        /// <summary>
        /// Corners ordered upper-right, upper-left, lower-left, lower-right, each lowered by 10.
        /// GetChrPostId returns indices in this same order.
        /// </summary>
        private static readonly List<Vector3> PostPositionList = new List<Vector3>
        {
            new Vector3(195,350,0)+Vector3.down*10,
            new Vector3(-195,350,0)+Vector3.down*10,
            new Vector3(-195,-120,0)+Vector3.down*10,
            new Vector3(195,-120,0)+Vector3.down*10,
        };

        /// <summary>
        /// Each corner lies 60 units further out on both axes than its PostPositionList entry (255
        /// against 195, 410 against 350), matching the Offset constant.
        /// </summary>
        private static readonly List<Vector3> OutPostPositionList = new List<Vector3>
        {
            new Vector3(255,410,0)+Vector3.down*10,
            new Vector3(-255,410,0)+Vector3.down*10,
            new Vector3(-255,-180,0)+Vector3.down*10,
            new Vector3(255,-180,0)+Vector3.down*10,
        };

        public static Vector3 GetPostPosition( int index )
        {
            // The index wraps at four, so index 5 returns entry 1. A negative index leaves a
            // negative C# remainder, which is not a valid list index.
            return PostPositionList[index % 4];
        }
        
        public static Vector3 GetOutPostPosition( int index )
        {
            return OutPostPositionList[index % 4];
        }

        /// <summary>
        /// Maps the base's initialPos to a corner index, with y = 85 as the dividing line. (-50, 0)
        /// gives 2 and (-50, 200) gives 1. (50, 200) gives 0 and (50, 0) gives 3. At exactly y = 85
        /// the left side counts as upper (1) and the right side as lower (3).
        /// </summary>
        int GetChrPostId
        {get
            {
                int _id = 0;
                if( this.initialPos.x < 0.0f )
                {
                    if( this.initialPos.y < 85.0f )
                    {
                        _id = 2;
                    }
                    else
                    {
                        _id = 1;
                    }
                }
                else
                {
                    if( this.initialPos.y > 85.0f )
                    {
                        _id = 0;
                    }
                    else
                    {
                        _id = 3;
                    }
                }
                return _id;
              }
        }

        public override void Initialize(int _myChrId)
        {
            base.Initialize( _myChrId);
            // Read after base.Initialize, so initialPos is whatever the base leaves it as.
            StartPostIndex = GetChrPostId;
            // Cleared on each Initialize, so a reused instance does not keep an old object
            // reference.
            ComboObject = null;
        }

        private const float Offset = 60.0f;
        private const float rate = 2.0f;
        private const int postNum = 4;

        public int StartPostIndex;
        public GameObject ComboObject;
    }
    #endregion

    #region Skill : Syura XX - CX - 8
    class RengeUchiExExecutionData : AcAttackVar
    {
        public ComboSkillEffect<RengeUchiEXAnimation> AnimationEffect;
        public List<int> inRangeTargetIdList;
        public int totalDamage;

        /// <summary>
        /// Taken from CoRengeUchiEx.HitLen, so this radius does not depend on rank.
        /// </summary>
        public virtual float Radius { get { return CoRengeUchiEx.HitLen; } }
        /// <summary>
        /// One hit per combo rank.
        /// </summary>
        public virtual int HitCount { get { return comboRank; } }

        public override void Initialize(int _myChrId)
        {
            base.Initialize(_myChrId);

            AnimationEffect = new ComboSkillEffect<RengeUchiEXAnimation>(BulletManager.Instance.gameObject, this.myBall, 
                                                                         ChrBall.ComboSkillEffectPrefabType.Main);
            
            // A fresh list for each Initialize.
            inRangeTargetIdList = new List<int>();
        }
    }
    #endregion

    #region Script preparation    : Apple pie - Lv1 - 15
    private class PoisonNeedleKneeLiftInfo : AcAttackVar
    {

        public List<int> TargetIdList = new List<int>();

        int targetId = -1;
        /// <summary>
        /// Setting the id also records TargetPos at that moment. Later reads of TargetPos follow
        /// the target as it moves, while InitialTargetPos keeps this snapshot.
        /// </summary>
        public int TargetId
        {
            get { return targetId; }
            set
            {
                targetId = value;
                InitialTargetPos = TargetPos;
            }
        }

        public ChrStatus TargetStatus
        {
            get
            {
                // Looks the status up again on every read instead of caching it.
                if(TargetId > -1)
                {
                    return RingStatus.Instance.ChrList[TargetId];

                }
                return null;
            }
        }

        public Vector3 InitialTargetPos { get; private set; }
        public Vector3 TargetPos 
        {
            get 
            {
                if(targetId == -1)
                {
                    return NIKU.RING_CENTER_POS3;
                }
                else
                {
                    return SeqBattle.GetCharaPosi(targetId);
                }
            }
        }
        
        public Vector3 onRopePos;
        /// <summary>
        /// Decided from the snapshot, not the live position. Until TargetId is first set the
        /// snapshot is zero, so this returns true.
        /// </summary>
        public bool IsTargetOnRight { get { return InitialTargetPos.x >= 0.0f; } }

        public PoisonNeedleKneeLiftInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            onRopePos = Vector3.zero;

            // Writes the field instead of the property, so InitialTargetPos keeps its default
            // until TargetId is assigned.
            targetId = -1;

            TargetIdList.Clear();
        }

        /// <summary>
        /// Returns -1 for any index at or beyond Count, including every index when the list is
        /// empty.
        /// </summary>
        public int GetTargetId( int _index )
        {
            if( TargetIdList.Count > 0 && TargetIdList.Count > _index )
            {
                return TargetIdList[_index];
            }

            return -1;
        }
    }
    #endregion

    #region  SkillName : CommonSpirit #64 - Lv3 - 40
    class FireBallInfo :AcAttackVar
    {
        public ComboSkillEffect<FireBallManager> comboEff;
        ChrStatus targetStatus;
        int targetId = -1;
        
        Vector3 lastPosTaken = Vector3.zero;
        public bool isExploded;

        /// <summary>
        /// Same rank curve as the other shockwaves: 70, 105, 140 for ranks 1 to 3.
        /// </summary>
        public float ShockwaveRadius { get { return 70.0f * (0.5f + 0.5f * comboRank); } }

        public int TargetId
        {
            get { return targetId; }
            // Setting -1 keeps the previously cached targetStatus.
            set
            {
                this.targetId = value;

                if(targetId != -1)
                {
                    targetStatus = RingStatus.Instance.ChrList[targetId];
                }
            }
        }

        public ChrStatus TargetStatus { get { return targetStatus; } }

        /// <summary>
        /// Follows the target while it is alive and then keeps returning its last recorded
        /// position. If no live target was ever read, it returns Vector3.zero.
        /// </summary>
        public Vector3 TargetPos
        {
            get {
                if(targetStatus != null && targetStatus.isEnemyAlive)
                {
                    lastPosTaken = targetStatus.nowpos;
                }
                return lastPosTaken;
            }
        }

        /// <summary>
        /// Uses the outer class's ICON_EFFECT_N_SIZE_POS value as the top speed.
        /// </summary>
        public float MaxSpeed { get { return ChrBall.ICON_EFFECT_N_SIZE_POS; } }

        public float TimeToMaxSpeed { get { return 0.5f; } }

        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion

    #region Script preparation    : Apple pie - Lv1 - 73
    class LionFingerInfo : AcAttackVar
    {
        public ComboSkillEffect<ACLionFinger> comboEff;
        ChrStatus targetStatus;
        int targetId = -1;
        
        /// <summary>
        /// Starts at the ring center, so TargetPos has a position on the stage even with no target.
        /// </summary>
        Vector3 lastPos = NIKU.RING_CENTER_POS3;
        public int TargetId
        {
            get { return targetId; }
            set
            {
                this.targetId = value;

                if(targetId != -1)
                {
                    targetStatus = RingStatus.Instance.ChrList[targetId];
                    // Records the target's position as soon as it is set, so TargetPos is correct
                    // before the first live read.
                    if(targetStatus != null)
                    {
                        lastPos = targetStatus.nowpos;
                    }
                }
            }
        }

        public ChrStatus TargetStatus { get { return targetStatus; } }

        /// <summary>
        /// Updates lastPos only while the target is alive. After that it returns the last recorded
        /// position.
        /// </summary>
        public Vector3 TargetPos
        {
            get {
                if(targetStatus != null && targetStatus.isEnemyAlive)
                {
                    lastPos = targetStatus.nowpos;
                }
                return lastPos;
            }
        }

        public float MaxSpeed { get { return ICON_EFFECT_N_SIZE_POS; } }

        public float TimeToMaxSpeed { get { return 0.5f; } }

        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion

    #region SkillName   : Caetano Ex XX - Lv3 - 47
    class LargeSnowflakeBloomInfo : AcAttackVar
    {

        public ComboSkillEffect<SnowflakeBloom> comboEff;
        public ComboSkillEffect<SnowflakeBloom> enemyEff;
        /// <summary>
        /// The position is taken once, when the id is set, and does not follow later movement. -1
        /// gives the ring center.
        /// </summary>
        public int TargetId
        {
            get { return targetId; }
            set
            {
                targetId = value;
                if(targetId != -1)
                {
                    TargetPos = RingStatus.Instance.ChrList[TargetId].nowpos;
                }
                else
                {
                    TargetPos = NIKU.RING_CENTER_POS3;
                }
            }
        }

        public float MaxFootPos { get { return 270.0f; } }
        /// <summary>
        /// Plain int, so it is 0, not -1, until TargetId is assigned.
        /// </summary>
        int targetId;
        public Vector3 TargetPos { get; private set; }

        /// <summary>
        /// Destroys both effects without null checks, so both must be created first.
        /// </summary>
        public void CleanUp()
        {
            comboEff.Destroy();
            enemyEff.Destroy();
        }
    }
    #endregion
    #region SkillName   : CommonSpirit #56 - Lv3 - 25
    class RapidFireInfo : AcAttackVar
    {
        public List< ComboSkillEffect< RapidFire > > MuzzleFlashEffect;

        public List< int >              BulletID;
        public List< RapidFire >        BulletEffectScript;
        public List< ComboSkillEffect< RapidFire > > CrackEffect;

        public Vector3 myPos    {get {return myStatus.nowpos;} }
        /// <summary>
        /// Runs base.Initialize and creates every list, so none of them is null after construction.
        /// </summary>
        public RapidFireInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            MuzzleFlashEffect = new List< ComboSkillEffect< RapidFire > >();

            BulletID = new List< int >();
            BulletEffectScript = new List< RapidFire >();
            CrackEffect = new List< ComboSkillEffect< RapidFire > >();
        }
    }

    class RapidFireConst
    {
        public const int    BulletNumMax        = 12;
        public const float  BulletSlideAngle    = 30.0f;
        /// <summary>
        /// Declared as double, unlike the float values beside it.
        /// </summary>
        public const double BulletHitArea       = 165.0f;
        public const float  BulletHitSize       = 20.0f;
    }
    #endregion


    #region SkillName   : Custom Skill First - Lv1
    class HellGuillotineDropInfo : AcAttackVar
    {
        public const string ShockwavePrefabName = "Shockwave_White";
        public bool isPreparationOk;

        int targetId = -1;
        /// <summary>
        /// Write-only. Each set records the current TargetPos into InitialTargetPos.
        /// </summary>
        public int TargetId 
        {
            set {
                targetId = value;

                InitialTargetPos = TargetPos;
            }
        }
        public Vector3 InitialTargetPos { get; private set; }
        public Vector3 LastTargetPos { get; private set; }
        Vector3 targetPos;

        /// <summary>
        /// Every read also stores its result in LastTargetPos, so LastTargetPos holds the value
        /// from the most recent read.
        /// </summary>
        public Vector3 TargetPos 
        {
            get 
            {
                Vector3 targetPosTmp;

                if(targetId == -1)
                {
                    targetPosTmp = NIKU.RING_CENTER_POS3;
                }
                else
                {
                    targetPosTmp = SeqBattle.GetCharaPosi(targetId);
                }

                LastTargetPos = targetPosTmp;
                return targetPosTmp;
            }
        }
        public Vector3 onRopePos;
        /// <summary>
        /// Compares the snapshot against x = 0, the ring's center line.
        /// </summary>
        public bool IsTargetOnRight { get { return InitialTargetPos.x >= 0.0f; } }

        public GameObject shockwaveObject;
        public Common_Shockwave shockwaveEffect;

        public HellGuillotineDropInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            onRopePos = Vector3.zero;
            // Starts as true when the object is constructed.
            isPreparationOk = true;

            shockwaveObject = null;
            shockwaveEffect = null;
        }

        public float ShockwaveRadius { get { return 70.0f * (0.5f + 0.5f * comboRank); } }

        /// <summary>
        /// Drops the effect reference, then destroys and nulls the object, so repeated calls do
        /// nothing more.
        /// </summary>
        public void CleanExecutionData()
        {
            shockwaveEffect = null;
            if( shockwaveObject != null )
            {
                GameObject.Destroy(shockwaveObject);
                shockwaveObject = null;
            }
        }
    }
    #endregion
    #region SkillName   : Caetano Ex XX - Lv3 - 200
    /// <summary>
    /// The width equals the hit area constant, so both values change together.
    /// </summary>
    private const int RR_WIDTH = RR_HITAREA;                // 判定の幅 (ロケットリバーサーの判定の広さと同じ)
    class RengeUchiExAshuraInfo : AcAttackVar
    {
        public ComboSkillEffect<RengeUchiExAshura> comboEff;
        public int WaveNumber   { get { return comboRank; } }
        
        /// <summary>
        /// MulIntFloat's result is cast to int, which drops the fraction, before being returned as
        /// a float.
        /// </summary>
        public float HitRange { get { return (int)NikuMath.MulIntFloat( RR_HITAREA, 0.90f ); } }

        /// <summary>
        /// RR_WIDTH / 2 is integer division. A width of 101 halves to 50, and 50 × 0.35 gives 17.5.
        /// </summary>
        public float PunchWidth { get { return ( RR_WIDTH / 2 ) * 0.35f; } }
        
        public void CleanUp()
        {
            comboEff.Destroy();
        }
    }
    #endregion
    #region SkillName   : Custom Skill #3 - Lv2
    class TornadoScrewdriverExecutionData : AcAttackVar
    {
        public ComboSkillEffect<GameObject> Screwdriver;
        public bool isPreparationOk = true;

        public override void Initialize(int _myChrId)
        {
            base.Initialize(_myChrId);

            // Parented to the character's base transform, so the effect moves with the character.
            Screwdriver = new ComboSkillEffect<GameObject>( this.myBall.G_TransChrBase.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main );
            // Scaled by 1/0.392, about 2.55.
            Screwdriver.localScale = Vector3.one / 0.392f;
        }

        public void CleanExecutionData()
        {
            Screwdriver.Destroy();
        }

        /// <summary>
        /// 70 × (1 + 0.5 × rank): 105 at rank 1, 140 at rank 2, 175 at rank 3.
        /// </summary>
        public virtual float Radius { get { return 70.0f * (1.0f + 0.5f * comboRank); } }
        public string ShockwavePrefabName { get { return "Shockwave_White"; } }

    }
    #endregion

 
    class PurgeExecutionData : AcAttackVar
    {
        public ComboSkillEffect<PurgeHandsAnimation> AnimationEffect;
        public List<int> inRangeTargetIdList;
        public int totalDamage;

        /// <summary>
        /// A fixed 140 at every rank. The rank changes only HitCount.
        /// </summary>
        public virtual float Radius { get { return 140; } }
        public virtual int HitCount { get { return comboRank; } }

        public override void Initialize(int _myChrId)
        {
            base.Initialize(_myChrId);

            // Parented to the character's base transform, like the screwdriver effect.
            AnimationEffect = new ComboSkillEffect<PurgeHandsAnimation>(this.myBall.G_TransChrBase.gameObject, myBall,
                                                                        ChrBall.ComboSkillEffectPrefabType.Main);

            inRangeTargetIdList = new List<int>();
        }
    }

    #region SkillName   : CommonSpirit #36 - Lv3 - 20
    class MirrorSnipeBeamInfo : AcAttackVar
    {
        public ComboSkillEffect< GameObject > beamEffect;
        int targetId = -1;
        Vector3 targetPos;
        float targetAngle;

        public List< int >      hitIDList;

        public Vector3 myPos			{get {return myStatus.nowpos;}}

        public int TargetId 
        {
            get { return targetId; }
            set
            {
                targetId = value;

                // Records the position at the moment of assignment. TargetAngle aims at this
                // snapshot, not at the live position.
                InitialTargetPos = TargetPos;
            }
        }
        public Vector3 InitialTargetPos { get; private set; }
        public Vector3 TargetPos 
        {
            get 
            {
                Vector3 targetPos;
                if(targetId == -1)
                {
                    targetPos = NIKU.RING_CENTER_POS3;
                }
                else
                {
                    targetPos = SeqBattle.GetCharaPosi(targetId);
                }

                return targetPos;
            }
        }
        public float TargetAngle      
        {
            // Recomputed on each read from the current myPos to the stored snapshot.
            get { return NikuMath.GetPoint2AngF(myPos, InitialTargetPos); }
        }


        public MirrorSnipeBeamInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            beamEffect = null;

            // The effect starts null and the hit list empty for each new instance.
            hitIDList = new List< int >();
        }
    }

    class MirrorSnipeBeamConst
    {
        public const float BeamHitArea      = 220.0f;
        public const float BeamHitAngle     = 120.0f;
    }
    #endregion

	#region SkillName   : ChowChow Ex - Lv3 - 18
	/// <summary>
	/// 腕を潰すマン
	/// </summary>
	class MiracleOneMoreTimeInfo : AcAttackVar
    {
        public ComboSkillEffect< GameObject > ArmEffect;
        int targetId = -1;
        Vector3 targetPos;

        public float attackDistance 
        {
            get   
            {
                if(targetId != -1)
                {
                    // Sums both body sizes and scales by 1.5. Sizes 50 and 60 give 165.
                    return ( myStatus.sizeH + SeqBattle.GetChrStatus(targetId).sizeH ) * 1.5f;
                }
                else
                {
                    // Without a target, 70 is used in place of the target's size. A sizeH of 50
                    // gives 180.
                    return ( myStatus.sizeH + 70.0f ) * 1.5f;
                }
            }
        }
        public Vector3 myPos			{get {return myStatus.nowpos;}}
        public int TargetId 
        {
            get { return targetId; }
            set
            {
                targetId = value;

                InitialTargetPos = TargetPos;
            }
        }
        public Vector3 TargetPos 
        {
            get 
            {
                Vector3 targetPos;
                if(targetId == -1)
                {
                    targetPos = NIKU.RING_CENTER_POS3;
                }
                else
                {
                    targetPos = SeqBattle.GetCharaPosi(targetId);
                }

                return targetPos;
            }
        }
        private Vector3 InitialTargetPos { get; set; }
        /// <summary>
        /// Compares the snapshot against x = 0.
        /// </summary>
        public bool IsTargetOnRight { get { return InitialTargetPos.x >= 0.0f; } }

        public float ShockwaveRadius { get { return 70.0f * (0.5f + 0.5f * comboRank); } }

        public MiracleOneMoreTimeInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            ArmEffect = null;

        }
    }
	class MiracleOneMoreTimeConst
	{
		public const int		ArmBringDownNum	      = 2;

    }
    #endregion

    #region Skill : Venus&Serena - Lv3 - 29
    class SilverSlashInfo : AcAttackVar
    {

        public ComboSkillEffect<SilverSlash> SwordEffect;
        public List<ComboSkillEffect<SilverSlash> > SlashEffectList;

        public Vector3 myPos            { get {return myStatus.nowpos;} }
        /// <summary>
        /// Negates the distance when the target is to the right, so the offset is measured from the
        /// other direction along TargetAngle.
        /// </summary>
        public Vector3 AttackPos        { get { return NikuMath.GetAng2Vect(IsTargetOnRight ? -attackDistance : attackDistance, TargetAngle);} }
        /// <summary>
        /// Unlike most classes here, this compares against the character's own current x, not the
        /// ring center line.
        /// </summary>
        public bool IsTargetOnRight     { get { return InitialTargetPos.x >= myPos.x; } }

        public float AttackArea       { get { return myStatus.sizeH * 3.5f; } }
        public float attackDistance     
        {
            get
            {
                if(targetId != -1)
                {
                    // Sums both body sizes with no 1.5 factor.
                    return myStatus.sizeH + SeqBattle.GetChrStatus(targetId).sizeH;
                }
                else
                {
                    return myStatus.sizeH + 70.0f;
                }
            }
        }

        int targetId = -1;
        public int TargetId 
        {
            get { return targetId; }
            set
            {
                targetId = value;

                InitialTargetPos = TargetPos;
            }
        }
        private Vector3 InitialTargetPos { get; set; }
        public Vector3 TargetPos 
        {
            get 
            {
                Vector3 targetPosTmp;

                if(targetId == -1)
                {
                    targetPosTmp = NIKU.RING_CENTER_POS3;
                }
                else
                {
                    targetPosTmp = SeqBattle.GetCharaPosi(targetId);
                }

                return targetPosTmp;
            }
        }

        /// <summary>
        /// Two slashes per rank plus two, from 4 at rank 1 to 10 at rank 4.
        /// </summary>
        public static readonly Dictionary<int, int> rankSlashNumDict = new Dictionary<int, int>()
        {
            {1, 4},
            {2, 6},
            {3, 8},
            {4, 10},
        };

        public float TargetAngle;
        /// <summary>
        /// Returned as a float. A comboRank outside 1 to 4 makes the dictionary throw.
        /// </summary>
        public float SlashMaxNum { get { return rankSlashNumDict[comboRank]; } }

        public SilverSlashInfo( int _myChrId)
        {
            base.Initialize(_myChrId);

            // Zero until assigned. AttackPos reads it directly.
            TargetAngle = 0.0f;

            SwordEffect = null;
            SlashEffectList = new List< ComboSkillEffect< SilverSlash > >();

        }
    }
    #endregion


    #region SkillName   : CommonSpirit #39 - Lv3 - 24
    class LongHornSwordInfo  : AcAttackVar
    {
        public ComboSkillEffect< LongHornSwordEffect >  hornObject;
        public ChrStatus                                targetStatus;
        public bool                                     isSetupSafe;
        public bool                                     isLeftStand;
        public Vector3                                  standOffset;

        private Vector3 targetPos;
        private int _targetId = -1;

        public LongHornSwordInfo(int _myChrId, int _targetChrId)
        {
            base.Initialize(_myChrId);

            TargetId = _targetChrId;

            isSetupSafe = false;
            hornObject = null;

            // The stand data is computed only when both ids are set. Otherwise targetStatus stays
            // null, isLeftStand stays false, and standOffset stays zero.
            if ( _myChrId != -1 && TargetId != -1 )
            {
                targetStatus = SeqBattle.GetChrStatus( TargetId );
                // A target at or right of x = 0 makes the character stand on its left side.
                isLeftStand = ( targetStatus.nowpos.x >= 0 );

                float offset = myStatus.sizeH + targetStatus.sizeH;
                // Sizes 50 and 60 with the target at x = 100 give an offset of (-110, 0, 0).
                standOffset = Vector3.right * ( isLeftStand ? -offset : offset );
            }
        }

        public int TargetId 
        {
            get { return _targetId; }
            set
            {
                _targetId = value;
            }
        }

        public Vector3 TargetPos 
        {
            get 
            {
                Vector3 targetPosTmp;

                if(_targetId == -1)
                {
                    targetPosTmp = NIKU.RING_CENTER_POS3;
                }
                else
                {
                    targetPosTmp = SeqBattle.GetCharaPosi(_targetId);
                }

                return targetPosTmp;
            }
        }
    }
    #endregion

    #region SkillName   : CommonSpirit #17 - Lv3 - 35
    class ShuttlecockExplosionInfo : AcAttackVar
    {
        public const float HalfSize = 39.2f;

        public ComboSkillEffect<ShuttlecockExplosion> comboEff;
        public ComboSkillEffect<ShuttlecockExplosion> bulletEff;
        int targetId = -1;
        public int TargetId 
        {
            get { return targetId; }
            set
            {
                targetId = value;
                // Reset to the ring center first, then replaced with the target's position when
                // there is one. The value does not follow later movement.
                TargetPos = NIKU.RING_CENTER_POS3;
                if(targetId != -1)
                {

                    ChrStatus _status = RingStatus.Instance.ChrList[targetId];

                    TargetPos = _status.nowpos;
                }
            }
        }

        public Vector3 TargetPos { get; private set; }

        /// <summary>
        /// With HalfSize 39.2 this is (39.2, -19.6), and the end point is (-39.2, 0).
        /// </summary>
        readonly Vector3 throwStartPos = new Vector3(HalfSize, -HalfSize / 2);
        readonly Vector3 throwEndPos = new Vector3(-HalfSize, 0);

        /// <summary>
        /// Scaled by chrScale around the current position. At scale 1 and position (0, 0) this is
        /// (39.2, -19.6).
        /// </summary>
        public Vector3 ThrowStartPos { get { return myStatus.nowpos + throwStartPos * myStatus.chrScale; } }

        /// <summary>
        /// Adds a fixed 50 upward after scaling. At scale 1 and position (0, 0) this is (-39.2,
        /// 50).
        /// </summary>
        public Vector3 ThrowEndPos { get { return myStatus.nowpos + throwEndPos * myStatus.chrScale + Vector3.up * 50.0f; } }
        public float ExplosionRadius { get { return 70.0f * (0.5f + 0.5f * comboRank); } }
        
        /// <summary>
        /// Destroys both effects without null checks, so both must be assigned first.
        /// </summary>
        public void CleanUp()
        {
            comboEff.Destroy();
            bulletEff.Destroy();
        }
    }
    #endregion

    #region SkillName   : Carreta Second XX - Lv3
    partial class FuryFightInfo : AcAttackVar
    {
        /// <summary>
        /// Fixed at three head-butts.
        /// </summary>
        public const int HeadButtCount = 3;

        public ComboSkillEffect<FuryFightEffect> needleObject;
        public List<ComboSkillEffect<FuryFightEffect> > bloodObject;
    }
    #endregion
}
