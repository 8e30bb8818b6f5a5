/*
 * Holds per-attack working state for combo skills run by a ChrBall. Each nested class derives from
 * AcAttackVar, caches target ids, positions and spawned effects, and derives hit counts, radii and
 * placement from comboRank and the live ChrStatus of attacker and target. Most target properties
 * query SeqBattle or RingStatus again on every read, so they follow a moving target. Setters such
 * as ThunderSpearInfo.TargetId and MadPhoenixWaveInfo.TargetId instead capture a position at the
 * moment the id is assigned. Effects are wrapped in ComboSkillEffect, which creates a prefab
 * inactive under a parent, and each class's CleanUp or CleanExecutionData destroys them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Niku.Models.Data;

public partial class ChrBall : UIPartsBase {
	private partial class LongHornBoomerangExecutionInfo : AcAttackVar
	{
		/// <summary>
		/// MagicSquare combos use the character's own scale. Other types scale with rank: comboRank
		/// 2 gives 0.5, and LongHornHitRadius is then 0.5 × 70 × 1.5 = 52.5.
		/// </summary>
		public virtual float LongHornScale =>
			comboType == ComboData.Type.MagicSquare ? myStatus.chrScale : comboRank / 4f;
		public virtual float LongHornHitRadius => LongHornScale * 70f * 1.5f;
		public virtual int BulletNumber => 3;
		public virtual float AllocatedBaseDelayUntilLastBullet => 0.16666667f;
		public virtual float SupposedNumberOfBulletForBaseDelay => 3f;
		/// <summary>
		/// Drops the effect reference before destroying its GameObject, then nulls comboObject so a
		/// second call does nothing.
		/// </summary>
		public void CleanUp()
		{
			if (comboObject != (null))
			{
				comboEffect = (null);
				Destroy(comboObject);
				comboObject = (null);
			}
		}
	}
	private class DragonBiteExecutionData : CrowBeakExecutionData
	{
		public override void AnimPrepWithTarget() { myBall._DragonBite_AnimPrepWithTarget(this); }
		/// <summary>
		/// PreExecution only waits one physics step. NoTargetExecution reuses the CrowBeak routine,
		/// while the prep, bite and post phases use DragonBite's own routines.
		/// </summary>
		public override Coroutine PreExecution() { return myBall.StartCoroutine(WaitForFixedUpdate()); }
		public override Coroutine NoTargetExecution()
		{
			return myBall.StartCoroutine(myBall._CrowBeak_NoTarget(this));
		}
		/// <summary>
		/// Each phase starts on myBall, so the returned Coroutine runs under that ball's
		/// MonoBehaviour and stops if the ball is disabled or destroyed.
		/// </summary>
		public override Coroutine PostExecution() { return myBall.StartCoroutine(myBall._DragonBite_PostExecution(this)); }
		public override Coroutine Execute() { return myBall.StartCoroutine(myBall.DragonBiteBite(this)); }
		
		private IEnumerator WaitForFixedUpdate() { yield return YieldInstructionCache.WaitForFixedUpdate; }
	}
	
	private class HeadbuttInfoTodome : AcAttackVar
	{
		/// <summary>
		/// -1 means no target; the lookups below then fall back to Vector3.zero and a body size of
		/// 39.2.
		/// </summary>
		public int targetId = -1;
		public ChrBall targetBall { get; private set; }
		public int TargetId { set { targetId = value; } }
		/// <summary>
		/// Queried again on every read, so these values follow the target while it moves and switch
		/// to null or the fallbacks when the status lookup returns null.
		/// </summary>
		public ChrBall TargetBall => SeqBattle.GetChrStatusMayReturnNull(targetId)?.chrBall;
		public virtual Vector3 
			TargetPosition => SeqBattle.GetChrStatusMayReturnNull(targetId)?.nowpos ?? Vector3.zero;
		public virtual float 
			TargetBodySize => SeqBattle.GetChrStatusMayReturnNull(targetId)?.sizeH ?? 39.2f;
		public virtual bool 
			IsEnemyOnRight => TargetPosition.x > myStatus.nowpos.x;
		public virtual float 
			PullBackAngle => (IsEnemyOnRight) ? 20f : -20f;
		public virtual float 
			HeadbuttAngle => (IsEnemyOnRight) ? -40f : ICON_EFFECT_N_SIZE_POS;
		/// <summary>
		/// Places the attacker on the near side of the target, spaced by both sizeH values. A
		/// target at x=100 on the right, with my sizeH 40 and its 39.2, gives x = 100 − 79.2 =
		/// 20.8.
		/// </summary>
		public virtual Vector3 
			MyPositionBesideTarget => TargetPosition + (IsEnemyOnRight ? Vector3.left : Vector3.right) 
														* (myStatus.sizeH + TargetBodySize);
		/// <summary>
		/// Moves down by sizeH from the current position: nowpos.y 85 and sizeH 40 give y 45.
		/// </summary>
		public virtual Vector3 
			MyFootPosition => myStatus.nowpos + Vector3.down * myStatus.sizeH;
		public void CleanUp() {}
	}

	public class FinalDropKickInfo : AcAttackVar
	{
		public int waitCount;
		public int targetId = -1;
		public FinalDropKickInfo() { }

		/// <summary>
		/// Computed on each read; with no target (-1) it returns the ring centre.
		/// </summary>
		public Vector3 targetPos
		{
			get
			{
				Vector3 pos = (targetId != -1) ? SeqBattle.GetCharaPosi(targetId) : NIKU.RING_CENTER_POS3;
				return pos;
			}
		}
	}

	private class ThunderSpearInfo : AcAttackVar
	{
		public int TargetId
		{
			set
			{
				targetId = value;

				// Assigning an id reads TargetPos at once, so InitialTargetPos freezes the
				// target's position at that moment and LastTargetPos is updated too.
				InitialTargetPos = TargetPos;
			}
		}
		public Vector3 InitialTargetPos { get; private set; }
		public Vector3 LastTargetPos { get; private set; }
		private Vector3 targetPos;
		public Vector3 TargetPos 
		{
			get
			{
				// With no target the fixed point (0, 85, 0) is used. Every read also stores its
				// result in LastTargetPos.
				var pos = (targetId == -1) 
					? new Vector3(0f, 85f, 0f) : SeqBattle.GetCharaPosi(targetId);

				LastTargetPos = pos;
				return pos;
			}
		}

		/// <summary>
		/// Compares against the ring's x = 0, not the attacker's position, using the position
		/// captured when TargetId was set.
		/// </summary>
		public bool IsTargetOnRight => InitialTargetPos.x >= 0;
		public Vector3 onRopePos = Vector3.zero;
		public bool isPreparationOk = true;
		private int targetId = -1;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
		}

		public void CleanExecutionData()
		{
		}
	}


	private class WingCutterExecutionData : CrowBeakExecutionData
	{

		/// <summary>
		/// Only the main execution is replaced; every other phase is inherited from
		/// CrowBeakExecutionData.
		/// </summary>
		public override Coroutine Execute() { return myBall.StartCoroutine(myBall._WingCutter_Slash(this)); }
	}

	private class SpinKickExecutionInfo : AcAttackVar
	{
		public GameObject comboObject;
		public Combo_7701 comboEffect;

		public SpinKickExecutionInfo()
		{
		}

		public virtual float BaseHitRadius => 105f;
		/// <summary>
		/// Grows by 35 per rank above 1. Rank 1 gives 70 × 1.5 = 105, matching BaseHitRadius, and
		/// rank 3 gives 70 × 2.5 = 175.
		/// </summary>
		public virtual float HitRadius => 70f * (1.5f + 0.5f * (comboRank - 1));
		public virtual float StartKickAngleOffset => 210f;
		public virtual float EndKickAngleOffset => 0f;
		public virtual int NumberOfEffectSprite => 3;
		public virtual float FinalEffectRotation => DEAD_ANGLE_LEFT;
		public void CleanUp()
		{
			if (comboObject != (null))
			{
				Destroy(comboObject);
				comboObject = (null);
			}
		}
	}

	private class HeadbuttInfo : AcAttackVar
	{
		private readonly List<int> NumberOfHitList = new List<int> { 2, 3, 4, 5 };
		public ComboData.Type comboType;
		public int targetId = -1;
		/// <summary>
		/// Indexed by comboRank − 1, so ranks 1 to 4 give 2 to 5 hits; any other rank throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public virtual int NumberOfHit => NumberOfHitList[comboRank - 1];
		public virtual Vector3 
			TargetPosition => SeqBattle.GetChrStatusMayReturnNull(targetId)?.nowpos ?? Vector3.zero;
		public virtual float 
			TargetBodySize => SeqBattle.GetChrStatusMayReturnNull(targetId)?.sizeH ?? 39.2f;
		public virtual bool 
			IsEnemyOnRight => TargetPosition.x > myStatus.nowpos.x;
		public virtual float 
			PullBackAngle => (IsEnemyOnRight) ? AR_BULLET_ANGLE : -30f;
		public virtual float 
			HeadbuttAngle => (IsEnemyOnRight) ? -40f : ICON_EFFECT_N_SIZE_POS;
		/// <summary>
		/// Same placement as in HeadbuttInfoTodome: the attacker lands beside the target on the
		/// side facing it, spaced by both sizeH values.
		/// </summary>
		public virtual Vector3 
			MyPositionBesideTarget => TargetPosition + (IsEnemyOnRight ? Vector3.left : Vector3.right)
				* (myStatus.sizeH + TargetBodySize);
		public virtual Vector3 
			MyFootPosition => myStatus.nowpos + Vector3.down * myStatus.sizeH;
		public void CleanUp() {}
	}

	private class RexBiteExecutionInfo : DragonBiteExecutionData
	{
		public RexBiteExecutionInfo()
		{
		}

		/// <summary>
		/// Inherits DragonBite's prep, pre, no-target and post phases and replaces only the bite.
		/// </summary>
		public override Coroutine Execute() { return myBall.StartCoroutine(myBall.RexBiteBite(this)); }
	}

	private class FlavorPotatoAttackInfo : AcAttackVar
	{
		public GameObject comboObject;
		public Combo_8001 comboEffect;
		private int targetId;
		public int TargetId
		{
			get
			{
				return targetId;
			}
			set
			{
				targetId = value;
				// TargetStatus is resolved once, at assignment. Assigning -1 leaves any earlier
				// TargetStatus in place.
				if (targetId != -1)
				{
					TargetStatus = RingStatus.Instance.ChrList[targetId];
				}
			}
		}
		public ChrStatus TargetStatus { get; private set; }
		
		public bool IsTargetOnRight
		{
			get
			{
				var isOnRight = false;
				// Reads false when there is no target or when both x values are equal.
				if (TargetStatus != (null))
				{
					isOnRight = (myStatus.nowpos.x < TargetStatus.nowpos.x);
				}
				return isOnRight;
			}
		}

		/// <summary>
		/// Rank 1 gives 2 hits; rank 4 gives 5.
		/// </summary>
		public int HitNumber => comboRank + 1;
		
		public Vector3 PositionBesideTarget
		{
			get
			{
				var distance = TargetStatus?.sizeH ?? myStatus.sizeH;
				// Stands the attacker on the side of the target facing it. A target at x 100 on
				// the right, with both sizeH 40, gives x 20.
				return TargetStatus.nowpos 
					   + (IsTargetOnRight ? Vector3.left : Vector3.right) * (myStatus.sizeH + distance);
			}
		}
		/// <summary>
		/// Non-boss characters reach 1.5 × sizeH to the left, so sizeH 40 gives (-60, 0, 0); bosses
		/// use sizeH as is.
		/// </summary>
		public Vector3 HandPos => Vector3.left * myStatus.sizeH * (myStatus.isBoss ? 1f : 1.5f);

		public void CleanUp()
		{
			if (comboObject != null)
			{
				comboEffect = (null);
				Destroy(comboObject);
				comboObject = (null);
			}
		}
	}

	private class DiamondCircleInfo : AcAttackVar
	{
		public ComboSkillEffect<Combo_8101> diamondCircle;
		public int HitCount { get; set; }
		public virtual int MaxAttackCount => 3;
		public virtual float MaxAttackRadius => 210f;

		/// <summary>
		/// After the first call, the wrapper's Destroy finds no object and does nothing.
		/// </summary>
		public void CleanUp() { diamondCircle.Destroy(); }
	}
	
	/// <summary>
	/// アームバッテリークロー用の設定値
	/// Arm battery claw settings value
	/// </summary>
	private class BatteryClawConst
	{
		public const float EffectScale = 1.8571428f;
		public const float EffectScaleStart = 2.4142857f;
		/// <summary>
		/// A 32-unit upward offset, shared by every user because the field is static.
		/// </summary>
		public static Vector3 FaceOffset = Vector3.up * 32f;
	}

	/// <summary>
	/// アームバッテリークロー用
	/// For Arm Battery Claw
	/// </summary>
	private class BatteryClawInfo : AcAttackVar
	{
		public ComboSkillEffect<GameObject> ComboObj;
		
		private int targetId;
		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
				// Caches both status and ball on assignment; -1 keeps whatever was cached before.
				if (this.targetId != -1)
				{
					this.TargetStatus = RingStatus.Instance.ChrList[targetId];
					this.TargetBall = SeqBattle.GetChrBall(targetId);
				}
			}
		}
		
		public ChrStatus TargetStatus { get; private set; }
		public ChrBall TargetBall { get; private set; }
		
		public void CleanUp()
		{
			// Nulls the wrapper after destroying it, so later calls skip it.
			if (ComboObj != null)
			{
				ComboObj.Destroy();
				ComboObj = null;
			}
		}
	}
	
	/// <summary>
	/// モーターキック用
	/// For Motor Kick
	/// </summary>
	private class MotorKickExecutionData : AcAttackVar
	{
		public ComboSkillEffect<MotorKickObject> Motor;
		public const float JUMP_OUT_TIME = 0.3f;
		public const float LEFT_STOP = -450f;
		public const float RIGHT_STOP = 450f;
		public const float TURN_DURATION = 1f;
		public int Direction = -1;
		public bool isPreparationOk = true;
		public const int HIT_NUM = 2;
		private float myScale;
		
		public enum MotorKickState
		{
			Ground = 0,
			Air = 1,
		}

		public MotorKickState currentState;

		public float BodyScaleFromDefault
		{
			// Ratio of the stored character size to 0.56: a size of 0.56 gives 1, and 0.84 gives
			// 1.5.
			get { return myScale / 0.56f; }
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// 1 when the attacker starts at x < 0, otherwise -1; x exactly 0 gives -1.
			Direction = (myStatus.nowpos.x < 0f) ? 1 : -1;
			myScale = RingCashManager.GetCharaSize(myChrId);
			// Motor wraps the main combo prefab under G_TransChrBase. It exists only after
			// Initialize has run, and CleanExecutionData destroys it.
			Motor = new ComboSkillEffect<MotorKickObject>(
				myBall.G_TransChrBase.gameObject,
				myBall, ChrBall.ComboSkillEffectPrefabType.Main);
		}

		public float GetSequenceDuration(float xDistance)
		{
			// Linear in distance: 900 units take 1 second, and 450 take 0.5.
			return (xDistance / 900f) * 1f;
		}
		
		
		public void CleanExecutionData()
		{
			Motor.Destroy();
		}
	}
	



	private class FullThrottleExecutionData : AcAttackVar
	{
		public bool isPreparationOk = true;
		public ComboSkillEffect<FullThrottleSpiralMovement> skillEffect;
		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// Parented to myBall's own GameObject rather than G_TransChrBase, using the default
			// Main prefab type.
			skillEffect = new ComboSkillEffect<FullThrottleSpiralMovement>(
				myBall.gameObject, myBall);
		}
		public void CleanExecutionData()
		{
			skillEffect.Destroy();
		}
	}


	private class DeathCrossInfo : AcAttackVar
	{
		public ComboSkillEffect<GameObject> crossEffectObj;
		public GameObject flashEffectObj;
		public Vector3 myPos
		{
			get { return myStatus.nowpos; }
		}
		public int targetID;

		/// <summary>
		/// Runs Initialize from the constructor, then starts with no effects and targetID -1,
		/// meaning no target.
		/// </summary>
		public DeathCrossInfo(int _myChrId)
		{
			Initialize(_myChrId);
			crossEffectObj = null;
			flashEffectObj = null;
			targetID = -1;
		}
	}

	private class BranchTuskExecutionData : AcAttackVar
	{
		public ComboSkillEffect<BranchTusk> Tusks;

		public Vector2 targetPosition;
		public float TuskOffsetDistance;

		public float mainLength;
		public float maxMainLength;

		public float branchLength;
		public float maxBranchLength;

		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{ 1, 1.5f },
			{ 2, 2f },
			{ 3, 2.5f },
			{ 4, 3f }
		};
		/// <summary>
		/// Ranks 1 to 4 map to 1.5 to 3 times 70, so rank 2 gives 140. A rank missing from the
		/// dictionary throws KeyNotFoundException.
		/// </summary>
		public float HitRange => RankToRadiusDictionary[comboRank] * 70f;

		public Vector2 DirectionToTarget => (targetPosition - myStatus.nowpos2).normalized;
		public float AngleToTarget => DirectionToTarget.GetAngle() + 90f;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			Tusks = new ComboSkillEffect<BranchTusk>(myBall.G_TransChrBase.gameObject, myBall);
			// Both values are divided by chrScale: sizeH 40 and chrScale 2 give TuskOffsetDistance
			// 2 × 40 / 2 = 40 and a local scale of 0.5.
			TuskOffsetDistance = 2f * myStatus.sizeH / myStatus.chrScale;
			Tusks.localPosition = Vector3.down * TuskOffsetDistance;
			Tusks.localScale = Vector3.one / myStatus.chrScale;

			// The lengths come from HitRange, which reads comboRank, so they are set after the
			// base call. Rank 2 gives main 140 (max 250) and branch 105 (max 187.5).
			mainLength = HitRange;
			maxMainLength = mainLength / 0.56f;

			branchLength = HitRange * 0.75f;
			maxBranchLength = branchLength / 0.56f;
		}

		public void CleanExecutionData()
		{
			Tusks.Destroy();
		}
	}
	
	public class TeikuuDropKick2Const
	{
		public const double MoveValue = 1500d;
		public const double MoveSpeed = 41.25;
	}

	public class TeikuuDropKick2Info : AcAttackVar
	{
		public double MoveLength;
		/// <summary>
		/// Initializes from the given id, then starts MoveLength at the full MoveValue of 1500.
		/// </summary>
		public TeikuuDropKick2Info(int _atkId)
		{
			Initialize(_atkId);
			MoveLength = TeikuuDropKick2Const.MoveValue;
		}
	}

	private class BodyManipulationExecutionData : AcAttackVar
	{
		public ComboSkillEffect<Combo_9001> effect;
		public List<SeqBattle.SimpleHitInformation> hitInfoList = new List<SeqBattle.SimpleHitInformation>();
		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			effect = new ComboSkillEffect<Combo_9001>(myBall.G_TransChrBase.gameObject, myBall);
		}
		public void CleanExecutionData()
		{
			effect.Destroy();
		}
	}

	private class GanretsuSommersoultInfo : AcAttackVar
	{	// Similar to HeadbuttInfoTodome.
		public int targetId;
		public ComboSkillEffect<GameObject> kenzanEffectObj;
		
		/// <summary>
		/// Chooses the side for MyPositionBesideTarget independently of IsEnemyOnRight; true puts
		/// the attacker to the target's left.
		/// </summary>
		public bool IsKenzanOnRight;

		/// <summary>
		/// Initializes from the id, then starts with no target (-1), no effect and IsKenzanOnRight
		/// false.
		/// </summary>
		public GanretsuSommersoultInfo(int _myChrId)
		{
			Initialize(_myChrId);
			targetId = -1;
			kenzanEffectObj = null;
			IsKenzanOnRight = false;
		}

		public Vector3 myPos => myStatus.nowpos;
		public ChrBall TargetBall => SeqBattle.GetChrStatusMayReturnNull(targetId)?.chrBall;

		public Vector3 TargetPosition => SeqBattle.GetChrStatusMayReturnNull(targetId)?.nowpos ?? Vector3.zero;

		public bool IsEnemyOnRight => TargetPosition.x > myStatus.nowpos.x;

		public float TargetBodySize => SeqBattle.GetChrStatusMayReturnNull(targetId)?.sizeH ?? 39.2f;

		public Vector3 MyPositionBesideTarget => TargetPosition 
		                                         + (IsKenzanOnRight ? Vector3.left : Vector3.right) 
		                                         * (myStatus.sizeH + TargetBodySize);
	}
	




	private class BigTuskUTurnInfo : AcAttackVar
	{
		public enum RopePosStartKind
		{
			Right = 0,
			Left = 1,
		}

		public int TargetId
		{
			set
			{
				targetId = value;

				// As in ThunderSpearInfo, assigning the id captures InitialTargetPos, which
				// IsTargetOnRight compares against x = 0.
				InitialTargetPos = TargetPos;
			}
		}
		
		public Vector3 InitialTargetPos { get; private set; }
		public Vector3 LastTargetPos { get; private set; }
		private Vector3 targetPos;
		public Vector3 TargetPos 
		{
			get
			{
				var pos = (targetId == -1) 
					? new Vector3(0f, 85f, 0f) : SeqBattle.GetCharaPosi(targetId);

				LastTargetPos = pos;
				return pos;
			}
		}
		
		public ChrBall.BigTuskUTurnInfo.RopePosStartKind ropePosStartKind;
		public float AngleStartHeadTurn;
		public float AngleEndHeadTurn;
		public float AngleStartHeadTurnOffset;
		public float AngleEndHeadTurnOffset;
		public GameObject skillObject;

		public bool IsTargetOnRight => InitialTargetPos.x >= 0;
		public Vector3 onRopePos = Vector3.zero;
		public bool isPreparationOk = true;
		private int targetId = -1;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
		}

		public void CleanExecutionData()
		{
			// Nulls skillObject after Destroy, so repeated cleanup is skipped.
			if (skillObject != null)
			{
				Destroy(skillObject);
				skillObject = null;
			}
		}
	}

	private class RainOfChopExecutionData : AcAttackVar
	{
		public int HorizontalModifier = -1;
		public ComboSkillEffect<HandChop> Chop;
		public ChrStatus rcvStatus;
		public ChrBall rcvBall;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// Unlike the other effects here, the chop is parented to G_TransChara. Its RenderQueue
			// is set to 3600 at creation, before SetRcv positions it.
			Chop = new ComboSkillEffect<HandChop>(
				myBall.G_TransChara.gameObject, myBall, ComboSkillEffectPrefabType.Main);
			Chop.script.RenderQueue = 3600;
		}

		public void SetRcv(int rcvId)
		{
			rcvStatus = SeqBattle.GetChrStatus(rcvId);
			rcvBall = rcvStatus.chrBall;
			// 1 when the receiver is to the right, else -1. The chop is then placed sizeH out on
			// that side and sizeH/8 down, so sizeH 40 facing left gives (-40, -5, 0).
			HorizontalModifier = myStatus.nowpos2.x < rcvStatus.nowpos2.x ? 1 : -1;
			float offset = myStatus.sizeH;
			Chop.localPosition = new Vector3(offset	* HorizontalModifier, offset / -8f);
		}

		public void CleanExecutionData()
		{
			if (Chop != null)
			{
				Chop.Destroy();
			}
		}
	}

	private class ScarfaceRevengeExecutionData : AcAttackVar
	{
		public const float RingPostULX = -323f;
		public const float RingPostBRX = 323f;
		public const float RingPostBRY = -285f;

		public Vector3 RingPostPosition;
		public int HorizontalModifier;
		public int rcvId;
		public ChrStatus rcvStatus;
		public ChrBall rcvBall;

		public TargetAim target;
		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			var pos = myStatus.nowpos;
			// XOR of the two side tests. When both tests agree (x ≥ 0 with y ≥ 85, or x < 0 with y
			// < 85), the +323 post is picked; mixed cases pick -323. For example, (10, 100) gives
			// 323 and (10, 50) gives -323.
			var RingPostX = pos.x >= 0f ^ pos.y >= 85f ? RingPostULX : RingPostBRX;
			// The post's y sits sizeH above -285, and HorizontalModifier follows the sign of the
			// chosen post.
			RingPostPosition = new Vector3(RingPostX, RingPostBRY + myStatus.sizeH);
			HorizontalModifier = RingPostX < 0f ? -1 : 1;
		}

		public void SetTarget(int targetId)
		{
			rcvId = targetId;
			// A negative id only records rcvId; rcvStatus and rcvBall keep their earlier values.
			if (targetId >= 0)
			{
				rcvStatus = SeqBattle.GetChrStatus(targetId);
				rcvBall = rcvStatus.chrBall;
			}
		}
	}

	private class OverheadKickExecutionData : AcAttackVar
	{
		public ChrStatus rcvStatus;
		public ChrBall rcvBall;
		public int HorizontalModifier = -1;
		public void SetRcv(int rcvId)
		{
			// Negative ids change nothing, leaving HorizontalModifier at its default of -1.
			if (rcvId >= 0)
			{
				rcvStatus = SeqBattle.GetChrStatus(rcvId);
				rcvBall = rcvStatus.chrBall;
				HorizontalModifier = myStatus.nowpos2.x < rcvStatus.nowpos2.x ? 1 : -1;
			}
		}
	}


	private class KajibaElbowBarrageExecutionData : AcAttackVar
	{
		public const float PEAK_HEIGHT = 350f;

		public int HorizontalModifier = -1;
		public ComboSkillEffect<ElbowBarrage> Elbow;
		public ChrStatus rcvStatus;
		public ChrBall rcvBall;

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			Elbow = new ComboSkillEffect<ElbowBarrage>(
				myBall.G_TransChrBase.gameObject, myBall, ComboSkillEffectPrefabType.Main);
			Elbow.script.RenderQueue = 3600;
			var s = 2.2321427f;
			Elbow.localScale = (Vector2.one * s);
		}

		/// <summary>
		/// One extra hit per combo rank.
		/// </summary>
		public int AdditionalHits => comboRank;

		public void SetRcv(int rcvId)
		{
			rcvStatus = SeqBattle.GetChrStatus(rcvId);
			rcvBall = rcvStatus.chrBall;
			HorizontalModifier = myStatus.nowpos2.x < rcvStatus.nowpos2.x ? 1 : -1;
			float offset = myStatus.sizeH;


			// Placed 1.2 × sizeH out on the receiver's side and sizeH/8 down: sizeH 40 facing
			// right gives (48, -5, 0).
			Elbow.localPosition = new Vector3(offset * HorizontalModifier * 1.2f, offset / -8f);

			// Tells the effect script whether it faces right, which is when the modifier is ≥ 0.
			Elbow.script.Initialize(HorizontalModifier >= 0);
		}

		public void CleanExecutionData()
		{
			if (Elbow != null)
			{
				Elbow.Destroy();
			}
		}
	}

	private class HornHellConst
	{
		/// <summary>
		/// Keyed by rank 1 to 4: x stays 1.5 while y rises, from 1.5 at rank 1 to 4 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, Vector3> HornEffectScaleDic = new Dictionary<int, Vector3>()
		{
			{
				1, new Vector3(
					1.5f,
					1.5f,
					1f)
			},
			{
				2, new Vector3(
					1.5f,
					2f,
					1f)
			},
			{
				3, new Vector3(
					1.5f,
					3f,
					1f)
			},
			{
				4, new Vector3(
					1.5f,
					4f,
					1f)
			}
		};

		/// <summary>
		/// Tornado scale grows by 0.25 per rank, from 1 at rank 1 to 1.75 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, float> TornadoEffectScaleDic = new Dictionary<int, float>()
		{
			{ 1, 1f },
			{ 2, 1.25f },
			{ 3, 1.5f },
			{ 4, 1.75f }
		};
		public const int NumberOfBullet = 2;
		public const float HornLength = 37.5f;
		public const float HornWidth = 30f;
		public const float TornadoSize = 50f;
		public const float TornadeSpeed = 9f;
	}

	private class HornHellInfo : AcAttackVar
	{
		public int targetId;
		public ComboSkillEffect<HornHell> HornEffect;
		public HornHell TornadoEffectScript;
		public int HornHitBulletID;
		public int TornadeHitBulletID;
		/// <summary>
		/// Initializes from the id, then starts with no target, no effects and both bullet ids at
		/// -1.
		/// </summary>
		public HornHellInfo(int _myChrId)
		{
			Initialize(_myChrId);
			targetId = -1;
			HornEffect = null;
			TornadoEffectScript = null;
			HornHitBulletID = -1;
			TornadeHitBulletID = -1;
		}
		public Vector3 myPos => myStatus.nowpos;
		public ChrBall TargetBall => SeqBattle.GetChrStatusMayReturnNull(targetId)?.chrBall;
		public Vector3 TargetPosition => SeqBattle.GetChrStatusMayReturnNull(targetId)?.nowpos ?? Vector3.zero;
	}

	private class MadPhoenixWaveInfo : AcAttackVar
	{
		public ComboSkillEffect<MadWave> comboEff;
		public ComboSkillEffect<GameObject> commonEff;
		public MadPhoenixWaveInfo()
		{
		}
		private int targetId;
		public int TargetId
		{
			get
			{
				return targetId;
			}
			set
			{
				targetId = value;
				// The position is copied once, when the id is assigned, and does not follow the
				// target afterwards; -1 aims at the ring centre.
				if (targetId != -1)
				{
					TargetPos = RingStatus.Instance.ChrList[targetId].nowpos;
				}
				else
				{
					TargetPos = NIKU.RING_CENTER_POS3;
				}
			}
		}
		public Vector3 TargetPos { get; private set; }
		public float Range => 270f;

		public void CleanUp()
		{
			comboEff.Destroy();
			commonEff.Destroy();
		}
	}

	/// <summary>
	/// Wraps one instantiated combo effect. If no prefab or instance was obtained, isPreparationOk
	/// is false and obj stays null, and every accessor below then does nothing or returns a
	/// default.
	/// </summary>
	public class ComboSkillEffect<T> : IDestroyable
	{
		public GameObject obj;
		public T script;
		public bool isPreparationOk = true;

		public ComboSkillEffect(GameObject parent, ChrBall comboUseBall, ComboSkillEffectPrefabType _prefabType = ComboSkillEffectPrefabType.Main, string prefabName = null)
		{
			GameObject prefab = null;
			// Other, Common and Ability look up prefabName; Main ignores it and takes the ball's
			// combo prefab.
			switch (_prefabType)
			{
				case ComboSkillEffectPrefabType.Main:
					prefab = comboUseBall._getComboPrefab(false);
					break;
				case ComboSkillEffectPrefabType.Other:
					prefab = SeqBattle.Instance._GetComboOtherEffectPrefab(comboUseBall.chrStatus, prefabName);
					break;
				case ComboSkillEffectPrefabType.Common:
					prefab = SeqBattle.Instance._GetSpCommonEffectPrefab(prefabName);
					break;
				case ComboSkillEffectPrefabType.Ability:
					prefab = SeqBattle.Instance._GetAbilityEffectPrefab(prefabName);
					break;
			}
			if (prefab == (null))
			{
				isPreparationOk = false;
				return;
			}
			obj = Instantiate(prefab) as GameObject;
			if (obj == (null))
			{
				isPreparationOk = false;
				return;
			}
			// The new object copies the parent's layer, is attached under the parent, has its
			// script cached, and stays inactive until SetActive(true).
			NGUITools.SetLayer(obj, parent.layer);
			obj.transform.parent = parent.transform;
			obj.transform.Identify();
			script = obj.GetComponent<T>();
			obj.SetActive(false);
		}

		public Transform transform { get { return (obj != (null)) ? obj.transform : (null); } }

		public Vector3 localPosition 
		{ get { return (obj != (null)) ? obj.transform.localPosition: Vector3.zero; }
			set { if (obj != (null)) obj.transform.localPosition = value; } }
		public Quaternion localRotation 
		{ get { return (obj != (null)) ? obj.transform.localRotation : Quaternion.identity; }
			set { if (obj != (null)) obj.transform.localRotation = value; } }
		public Vector3 localScale
		{ get { return (obj != (null)) ? obj.transform.localScale : Vector3.zero; }
			set { if (obj != (null)) obj.transform.localScale = value; } }
		public Vector3 localEulerAngles
		{ get { return (obj != (null)) ? obj.transform.localEulerAngles : Vector3.zero; }
			set { if (obj != (null)) obj.transform.localEulerAngles = value; }
		}
		/// <summary>Z 軸まわりの角度(度)</summary>
		public float localRotationAngle
		{ get { return localEulerAngles.z; }
			// Writes (0, 0, value), so any existing x and y rotation on the object is replaced.
			set { localEulerAngles = Vector3.forward * value; }
		}

		public void SetActive(bool value)
		{
			if (obj != (null)) obj.SetActive(value);
		}
		/// <summary>
		/// obj の Animation を _startTime 秒の位置から _speed 倍で再生する。obj や Animation がなければ何もしない
		/// </summary>
		public void SafePlayAnimation(float _speed, float _startTime)
		{
			Animation anim = (obj != (null)) ? obj.GetComponent<Animation>() : (null);
			if (anim == (null) || anim.clip == (null)) return;
			// If the clip has no state, the animation still plays, but with its current speed and
			// time.
			AnimationState state = anim[anim.clip.name];
			if (state != (null))
			{
				state.speed = _speed;
				state.time = _startTime;
			}
			anim.Play();
		}
		public void Destroy()
		{
			if (obj != (null))
			{
				// Clears script and obj, so repeated Destroy calls do nothing.
				script = default(T);
				NGUITools.Destroy(obj);
				obj = null;
			}
		}
	}
}
