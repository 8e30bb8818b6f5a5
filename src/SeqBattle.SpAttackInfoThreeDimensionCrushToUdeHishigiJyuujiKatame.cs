/*
 * Holds per-skill state for SeqBattle's special attacks, one nested class per skill plus
 * constant-only classes for timing and counts. Each info class takes attacker and receiver data
 * from SpAttackVar1vs1 or SpAttackVar1vsNone through base Initialize, then derives positions,
 * widths and rank-scaled values from atkStatus, rcvStatus and skillRank. Rank tables cover ranks 1
 * to 4: a Dictionary lookup with any other rank throws KeyNotFoundException. Where a class has a
 * cleanup method, it destroys the GameObjects it holds and nulls the references, so it should run
 * only once the skill's visuals are done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	private partial class ThreeDimensionCrushInfo : SpAttackVar1vs1
	{
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
		}
	}

	public class HellRevelationInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// Keyed by skill rank 1 to 4; hitAreaRadius and GetHitAreaRadiusByRank both read from this
		/// one table.
		/// </summary>
		private static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float>
		{
			{ 1, 140f },
			{ 2, 175f },
			{ 3, 227.5f },
			{ 4, 280f }
		};

		private float BaseScale => SD_OFS_JUMPHEIGHT;

		public HellRevelationEffect carpetBombingEffect { get; set; }

		public float hitAreaRadius => RankHitAreaRadiusDict[skillRank];

		/// <summary>
		/// Divides the rank radius by BaseScale, so the effect's scale changes with the rank: rank
		/// 4 gives 280 / SD_OFS_JUMPHEIGHT, twice the rank 2 value of 140 / SD_OFS_JUMPHEIGHT.
		/// </summary>
		public float effectScale => hitAreaRadius / BaseScale;

		/// <summary>
		/// Gives the same radius as hitAreaRadius without an instance, for a rank passed in by the
		/// caller.
		/// </summary>
		public static float GetHitAreaRadiusByRank(int rank)
		{
			return RankHitAreaRadiusDict[rank];
		}
	}

	private class BoilingSickleExecutionInfo : SpAttackVar1vsNone
	{
		public const string AttackPoseName = "AttackPose";

		/// <summary>
		/// A HashSet, so a target id is recorded once however many times the cut reaches it.
		/// </summary>
		public HashSet<int> targetList = new HashSet<int>();

		public GameObject skillObj;

		public BoilingSickleCut skillEffect;

		public GameObject skillPose;

		public GameObject bloodPrefab;

		public List<GameObject> bloodList = new List<GameObject>();

		public bool isHitWeak;

		/// <summary>
		/// -1 means no target hit yet; Initialize resets it to this.
		/// </summary>
		public int firstHitId = -1;

		public int oneHitDamage;

		public float firstCutAngle;

		public float secondCutAngle;

		public float MoveLength => 1500f;

		public Vector3 AtkPos => atkStatus.nowpos;

		public Vector2 AtkOffsetPos => atkBall.GetOffsetPos();

		/// <summary>
		/// Grows by 10% per rank above 1 and scales with the attacker's size: with sizeH 100, rank
		/// 1 gives 1.0 * 100 * 1.5 = 150 and rank 4 gives 1.3 * 100 * 1.5 = 195.
		/// </summary>
		public virtual float HitSize => (1f + (float)(skillRank - 1) * 0.1f) * atkStatus.sizeH * 1.5f;

		/// <summary>
		/// Virtual, together with SubHitNum and HitSize, so a subclass can change the hit counts
		/// and size without changing the rest of the logic.
		/// </summary>
		public virtual int MainHitNum => 5;

		public virtual int SubHitNum => 3;

		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);
			// The first cut follows the current aim arrow; the second is perpendicular to it, 90
			// degrees less, so an arrow at 30 gives cuts at 30 and -60.
			firstCutAngle = SeqBattle.Instance.ArrowVector.GetAngle();
			secondCutAngle = firstCutAngle - 90f;
			// Empties the collected targets and blood objects so each run starts with no hits
			// recorded.
			targetList.Clear();
			bloodList.Clear();
			firstHitId = -1;
		}

		/// <summary>
		/// Finds a point on the line through _c with direction _m, inside the box x in [-400,
		/// PHANTOM_JUMP_MOVE] and y in [KUMO_ROT_DOWNPC, 540]. Both _m.x and _m.y must be nonzero,
		/// since each try divides by one of them. Example: _c = (0,0), _m = (1,-2), _pos =
		/// (-500,1000): x clamps to -400 and y = 800, which is above 540, so y clamps to 540 and x
		/// = 540 / -2 = -270, giving (-270,540).
		/// </summary>
		public Vector3 ClampAroundRing(Vector3 _pos, Vector3 _c, Vector3 _m)
		{
			float clampedX = Mathf.Clamp(_pos.x, -400f, PHANTOM_JUMP_MOVE);
			float y = _c.y + _m.y * ((clampedX - _c.x) / _m.x);
			Vector3 clampedXPos = new Vector3(clampedX, y);
			float clampedY = Mathf.Clamp(_pos.y, KUMO_ROT_DOWNPC, 540f);
			float x = _c.x + _m.x * ((clampedY - _c.y) / _m.y);
			Vector3 clampedYPos = new Vector3(x, clampedY);
			// The x-clamped point wins when it lies inside the box; the y-clamped fallback is
			// returned without that check.
			return (!IsAroundRing(clampedXPos)) ? clampedYPos : clampedXPos;
		}

		/// <summary>
		/// Bounds are inclusive, so a point exactly on an edge counts as inside.
		/// </summary>
		private bool IsAroundRing(Vector3 _pos)
		{
			if (_pos.x < -400f || _pos.x > PHANTOM_JUMP_MOVE || _pos.y < KUMO_ROT_DOWNPC || _pos.y > 540f)
			{
				return false;
			}
			return true;
		}

		public void CleanExecutionInfo()
		{
			// The bool cast uses Unity's object test, which is false both for null and for an
			// already destroyed object.
			if ((bool)skillObj)
			{
				if ((bool)skillEffect)
				{
					// The effect reference is only dropped; Destroy is called on skillObj alone.
					skillEffect = null;
				}
				UnityEngine.Object.Destroy(skillObj);
				skillObj = null;
			}
			if ((bool)bloodPrefab)
			{
				// The prefab reference is cleared without Destroy.
				bloodPrefab = null;
			}
			if (!bloodList.IsNullOrEmpty())
			{
				// Each blood object is destroyed, then the list itself is set to null, so nothing
				// may add to bloodList after this call. An empty list is left as it is.
				bloodList.ForEach(delegate(GameObject go)
				{
					UnityEngine.Object.Destroy(go);
				});
				bloodList.Clear();
				bloodList = null;
			}
		}
	}

	public class FaceFlash1Info : SpAttackVar1vsNone
	{
		/// <summary>
		/// Area radius per rank 1 to 4, growing by 70 per rank from 170.
		/// </summary>
		public static readonly Dictionary<int, float> RankAttackAreaRadiusDict = new Dictionary<int, float>
		{
			{ 1, 170f },
			{ 2, 240f },
			{ 3, 310f },
			{ 4, 380f }
		};

		public FaceFlashEffect flashEffect;

		public float attackAreaRadius => RankAttackAreaRadiusDict[skillRank];

		/// <summary>
		/// A fixed value that does not depend on skill rank.
		/// </summary>
		public int recoverHp => 16300;
	}

	private class SwordBomberInfo : SpAttackVar1vsNone
	{
		public GameObject effect;
	}

	private class WoolHellInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// Half of this 45 degree fan is the 22.5 degrees (PI / 8) used for spreadRadius in
		/// Initialize.
		/// </summary>
		public const float FAN_ANGLE = 45f;

		public const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE StatusEffect = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.DEFENCE_DOWN;

		public const int StatusDuration = 3;

		public const float WoolDropHeight = 50f;

		public const float WoolDropDuration = 0.8f;

		public const float TimeBetweenWoolPopup = 0.05f;

		public const float inflatedScalefactor = 2f;

		public const float inflateDuration = 0.5f;

		public const float deflateScaleFactor = 1f;

		public const float attackDuration = 3f;

		public const float bulletTravelDurationAverage = 2.5f;

		public const float bulletTravelDurationVariant = 1f;

		public const float bulletTravelDistance = 850f;

		public const float recoveryTime = 0.3f;

		/// <summary>
		/// Number of wool projectiles per rank, 3 more per rank from 6.
		/// </summary>
		private static readonly Dictionary<int, int> RankHitSkillProjectileCount = new Dictionary<int, int>
		{
			{ 1, 6 },
			{ 2, 9 },
			{ 3, 12 },
			{ 4, 15 }
		};

		public Vector3 startPos;

		public float attackAngle;

		public bool isFaceLeft;

		public bool isFaceUp;

		public float WoolDistance;

		public List<Vector2> WoolSpawnPoint;

		public GameObject WoolPrefab;

		public List<int> WoolIDs;

		public List<int> hitIDs;

		public Dictionary<int, Coroutine> onGoingAnimation;

		public int skillProjectileCount => RankHitSkillProjectileCount[skillRank];

		/// <summary>
		/// Average minus variant and plus variant, written as literals: 1.5 and 3.5 seconds,
		/// matching bulletTravelDurationAverage and bulletTravelDurationVariant.
		/// </summary>
		public float minBulletTravelDuration => 2.5f - 1f;

		public float maxBulletTravelDuration => 2.5f + 1f;

		/// <summary>
		/// Sets up a fresh run: the spawn centre, random spawn points, facing flags and empty id
		/// lists. It also resets totalDamage, so damage from an earlier run is not carried over.
		/// </summary>
		public void Initialize(int _atkId, float angle)
		{
			base.Initialize(_atkId);
			startPos = atkStatus.nowpos;
			attackAngle = angle;
			// Spawn distance from the attacker's centre; with sizeH 100 this is 150.
			WoolDistance = atkStatus.sizeH + 50f;
			WoolSpawnPoint = new List<Vector2>();
			// Angle is in degrees, and 0 points to negative y: angle 0 puts the centre at (x, y -
			// WoolDistance), angle 90 at (x + WoolDistance, y).
			Vector2 spawnCenter = new Vector2(startPos.x + WoolDistance * Mathf.Sin(attackAngle * ((float)Math.PI / 180f)), startPos.y - WoolDistance * Mathf.Cos(attackAngle * ((float)Math.PI / 180f)));
			// WoolDistance * tan(22.5°) is about 0.414 * WoolDistance, so a distance of 150 gives
			// a spread of about 62.1.
			float spreadRadius = WoolDistance * Mathf.Tan((float)Math.PI / 8f);
			for (int i = 0; i < skillProjectileCount; i++)
			{
				// Each point is the centre plus a vector along +x, with its length and rotation
				// both taken from NikuMath.GetRandFLogic, one per projectile count.
				WoolSpawnPoint.Add(spawnCenter + (Vector2)(Vector3.right * (float)NikuMath.GetRandFLogic(spreadRadius, 0f)).GetZRotated((float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0f)));
			}
			// Facing follows the same convention as the spawn centre: angle 135 has a positive
			// sine and a negative cosine, so isFaceLeft is false and isFaceUp is true.
			isFaceLeft = Mathf.Sin(attackAngle * ((float)Math.PI / 180f)) < 0f;
			isFaceUp = Mathf.Cos(attackAngle * ((float)Math.PI / 180f)) < 0f;
			WoolIDs = new List<int>();
			hitIDs = new List<int>();
			totalDamage = 0;
			// Coroutines keyed by an int id; a fresh dictionary here drops the references from any
			// earlier run.
			onGoingAnimation = new Dictionary<int, Coroutine>();
		}
	}

	private class AssaultDriverInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public float standWidth;

		public float fallDownWidth;

		public GameObject RifleEffectObj;

		public AssaultDriverEffect RifleEffectScript;

		public Vector3 atkPos => atkStatus.nowpos;

		public Vector3 rcvPos => rcvStatus.nowpos;

		/// <summary>
		/// Runs base Initialize first, since both widths read atkStatus and rcvStatus. With sizes
		/// 100 and 80, standWidth is 180 * 0.35 = 63; fallDownWidth scales the same sum by
		/// KUMO_SPD_WAIT.
		/// </summary>
		public AssaultDriverInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.35f;
			fallDownWidth = (atkStatus.sizeH + rcvStatus.sizeH) * KUMO_SPD_WAIT;
			RifleEffectObj = null;
			RifleEffectScript = null;
		}
	}

	private class AssaultDriverConst
	{
		public const float CircleTime = 0.1f;
	}

	private class SkullClawInfo : SpAttackVar1vs1
	{
		public GameObject skillObj;

		public SkullClawClaw skillClawEffect;

		public SkullClawChain skillChainEffect;

		public GameObject bloodEffect;

		/// <summary>
		/// Initialized once with the object; Initialize does not clear it.
		/// </summary>
		public List<ChrStatus> subHitList = new List<ChrStatus>();

		public bool isHitWeak;

		public int oneHitDamage;

		public Vector3 AtkPos => atkStatus.nowpos;

		public Vector3 RcvPos => rcvStatus.nowpos;

		public Vector2 AtkOffsetPos => atkBall.GetOffsetPos();

		public Vector2 RcvOffsetPos => rcvBall.GetOffsetPos();

		public virtual int SubHitNumber => 3;

		/// <summary>
		/// The weak-hit check must come before the damage call, because GetSkillDamageWeakCheck
		/// takes the flag. totalDamage is then read from the receiver's stored skill damage.
		/// </summary>
		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);
			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId);
			oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}

		public void CleanExecutionInfo()
		{
			if ((bool)skillObj)
			{
				if ((bool)skillClawEffect)
				{
					// Both effect references are only dropped; skillObj is the object destroyed
					// here.
					skillClawEffect = null;
				}
				if ((bool)skillChainEffect)
				{
					skillChainEffect = null;
				}
				UnityEngine.Object.Destroy(skillObj);
				skillObj = null;
			}
			// The blood effect is destroyed on its own, separately from skillObj.
			if ((bool)bloodEffect)
			{
				UnityEngine.Object.Destroy(bloodEffect);
				bloodEffect = null;
			}
		}
	}

	private class JuukiRakubanKuzushiConst
	{
		public const string JuukiBeltName = "Trackbelt";

		public const int AttackCntDown = 12;

		public const int AttackCntOver = 2;
	}

	private class JuukiRakubanKuzushiInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public float standWidth;

		public GameObject JuukiObject;

		public JuukiRakubanKuzushi JuukiScript;

		public GameObject BeltObject;

		public JuukiRakubanKuzushiBelt BeltScript;

		public JuukiRakubanKuzushiInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			JuukiObject = null;
			JuukiScript = null;
			BeltObject = null;
			BeltScript = null;
			// Contact distance is 30% of the two sizes summed, for example (100 + 80) * 0.3 = 54.
			standWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.3f;
		}
	}

	private class ShishiNoHitonazeInfo : SpAttackVar1vs1
	{
		public const int ShockWaveHitCount = 3;

		/// <summary>
		/// Scale per rank; only x and y grow, from 1 to 2, and z stays at 1.
		/// </summary>
		public static readonly Dictionary<int, Vector3> RankShockWaveScaleDict = new Dictionary<int, Vector3>
		{
			{ 1, new Vector3(1f, 1f, 1f) },
			{ 2, new Vector3(1.3f, 1.3f, 1f) },
			{ 3, new Vector3(1.6f, 1.6f, 1f) },
			{ 4, new Vector3(2f, 2f, 1f) }
		};

		/// <summary>
		/// Shock wave hit radius per rank, from 65 to 130.
		/// </summary>
		public static readonly Dictionary<int, float> RankShockWaveRadiusDict = new Dictionary<int, float>
		{
			{ 1, 65f },
			{ 2, 85f },
			{ 3, 105f },
			{ 4, 130f }
		};

		public GameObject effect;

		public ShishiNoHitonazeCrowEffect crowEffect;

		public Vector3 shockWaveScale => RankShockWaveScaleDict[skillRank];

		public float shockWaveRadius => RankShockWaveRadiusDict[skillRank];
	}

	private class SkeletonBrushJawInfo : SpAttackVar1vs1
	{
		public const float THROW_HEIGHT = 1000f;

		public const float THROW_DURATION = 0.5f;

		public const int THROW_ROTATION_COUNT = 3;

		public const float CLAMP_DURATION = 0.1f;

		public const float OPEN_ANGLE = 20f;

		public const float JUMP_HEIGHT = 300f;

		public const float JUMP_DISTANCE = -50f;

		public const float SMASH_DURATION = 0.6f;

		public Vector3 shoulderPos;

		public Vector3 skeletonDistance;

		public SkeletonJaw skeletonJaw;

		public GameObject skeletonObject;

		public GameObject bodyObject;

		public bool isWeakHit;

		public int skillDamage;

		public int HorizontalModifier = 1;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			// 1 when the receiver starts at x >= 0 (so x = 0 counts as the right side), -1
			// otherwise; positions along x can be mirrored with it.
			HorizontalModifier = ((rcvInitialPos.x >= 0f) ? 1 : (-1));
			// Offset from the attacker: 0.75 of sizeH to the left and a full sizeH down, so sizeH
			// 100 gives (-75, -100, 0).
			shoulderPos = Vector3.left * (atkStatus.sizeH * 0.75f) + Vector3.down * atkStatus.sizeH;
			skeletonDistance = Vector3.up * 70f;
		}
	}

	private class BukiIkadzuchiOtoshiConstant
	{
		public const float CharryAngle = 90f;

		public const int StunTurn = 2;
	}

	private class BukiIkadzuchiOtoshiInfo : SpAttackVar1vs1
	{
		public const int DebuffTurnCount = 1;

		/// <summary>
		/// Rate per rank 1 to 4, falling by 0.2 per rank from 0.8.
		/// </summary>
		public static readonly Dictionary<int, float> SpeedDownRate = new Dictionary<int, float>
		{
			{ 1, 0.8f },
			{ 2, 0.6f },
			{ 3, 0.4f },
			{ 4, 0.2f }
		};

		private bool hitWeakFlag;

		public bool HitWeakFlag
		{
			get
			{
				return hitWeakFlag;
			}
			set
			{
				hitWeakFlag = value;
			}
		}

		public Vector3 atkPos => atkStatus.nowpos;

		public Vector3 rcvPos => rcvStatus.nowpos;
	}

	private class PowerfulSwingConst
	{
		public const int AttackCntRoll = 1;

		public const int AttackCntArea = 1;

		public const int AttackCntDrop = 10;

		public const int AttackRollMax = 4;

		public static readonly Vector2 JumpOffsetPos = Vector2.up * 1000f;
	}

	private class PowerfulSwingInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public int allDamage;

		public double standWidth;

		public Vector3 headScale;

		public List<int> hitList;

		public GameObject uzuObject;

		public PowerfulSwingEffect uzuScript;

		public PowerfulSwingInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			// The plain sum of both sizes, stored as a double.
			standWidth = atkStatus.sizeH + rcvStatus.sizeH;
			hitList = new List<int>();
			uzuObject = null;
			uzuScript = null;
		}
	}

	private class MuscleRevenger2Info : NiseMuscleRevengerInfo
	{
		/// <summary>
		/// Indexed by skillRank - 1, so ranks 1 to 4 give 105 to 157.5; any other rank throws
		/// IndexOutOfRangeException.
		/// </summary>
		public static float[] ExplosionRadiusList = new float[4] { 105f, 122.5f, 140f, 157.5f };

		public GameObject skillObj;

		public AbstractAnimatedObject skillEff;

		public GameObject explosionObj;

		public AbstractAnimatedObject explosionEff;

		public List<int> subTargets = new List<int>();

		private float[] buriedDepth = new float[3] { 0.85f, 0.6f, 0.3f };

		public virtual int SubHitNum => 3;

		public virtual float ExplosionRadius => ExplosionRadiusList[skillRank - 1];

		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);
			// Runs after the base setup so the sub-target list starts empty on every Initialize.
			subTargets.Clear();
		}

		/// <summary>
		/// The base CleanExecutionInfo is not called from here; only the skill and explosion
		/// objects are destroyed and nulled.
		/// </summary>
		public override void CleanExecutionInfo()
		{
			if ((bool)skillObj)
			{
				if ((bool)skillEff)
				{
					skillEff = null;
				}
				UnityEngine.Object.Destroy(skillObj);
				skillObj = null;
			}
			if ((bool)explosionObj)
			{
				if ((bool)explosionEff)
				{
					explosionEff = null;
				}
				UnityEngine.Object.Destroy(explosionObj);
				explosionObj = null;
			}
		}
	}

	private class MeteorPushka2Const
	{
		public const int BoundHitCnt = 3;

		public const int LastHitCnt = 30;

		public const float SpeedUpRatio = 1.2f;
	}

	private class MeteorPushka2Info : SpAttackVar1vsNone
	{
		public GameObject BallObject;

		public MeteorPushkaFire BallScript;

		public int FirstTarget;

		public bool hitWeak;

		public int hitDamage;

		public MeteorPushka2Info(int _atkId)
		{
			Initialize(_atkId);
			BallObject = null;
			BallScript = null;
			// -1 means no first target chosen yet.
			FirstTarget = -1;
			hitWeak = false;
			hitDamage = 0;
		}

		/// <summary>
		/// BallScript is cleared even when BallObject is already gone, so both fields end up null.
		/// </summary>
		public void MeteorPushka2InfoClean()
		{
			if ((bool)BallObject)
			{
				UnityEngine.Object.Destroy(BallObject);
				BallObject = null;
			}
			BallScript = null;
		}
	}

	private class XrayVisionInfo : SpAttackVar1vsNone
	{
		public GameObject skillObj;

		public XrayEmitter skillEff;

		public List<GameObject> otherObj = new List<GameObject>();

		public List<SPHitInfo> hitTargets = new List<SPHitInfo>();

		public Vector3 AtkPos => atkStatus.nowpos;

		public Vector2 AtkOffsetPos => atkBall.GetOffsetPos();

		public void CleanExecutionInfo()
		{
			if ((bool)skillObj)
			{
				UnityEngine.Object.Destroy(skillObj);
				skillObj = null;
			}
			// The extra objects are destroyed and the list is set to null; an empty list is left
			// as it is, and after a non-empty cleanup otherObj is null.
			if (!otherObj.IsNullOrEmpty())
			{
				otherObj.ForEach(delegate(GameObject go)
				{
					UnityEngine.Object.Destroy(go);
				});
				otherObj.Clear();
				otherObj = null;
			}
		}
	}

	private class BuzzSawDriveInfo : SpAttackVar1vs1
	{
		public const float StretchScale = 0.75f;

		public const float StretchTime = 0.2f;

		public const float JumpHeight = 800f;

		public const float JumpTime = 0.5f;

		public const float RingScaleFactor = 4f;

		public Vector3 centerPos;

		public bool isWeakPoint;

		public int skillDmg;

		public GameObject BikeObject;

		public BuzzSawBikeObject BuzzSawBike;

		public GameObject RingObject;

		public ElectricRingObject ElectricRing;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			// A fixed point, not based on either character's position.
			centerPos = new Vector3(0f, 85f);
		}
	}

	private class TempleRubbleBreakdownInfo : SpAttackVar1vsNone
	{
		public const int GarekiCount = 3;

		public const double MoveSpeed = 73.0;

		public const float MoveTime = 0.1f;

		/// <summary>
		/// Six directions at 60 degree steps.
		/// </summary>
		public static float[] RandRotDataList = new float[6] { 0f, 60f, 120f, 180f, 240f, 300f };

		/// <summary>
		/// Two fixed sets of three starting angles; each set has GarekiCount entries, the same
		/// length as rotAngles.
		/// </summary>
		public static float[][] FirstRotDataList = new float[2][]
		{
			new float[3] { 199f, 240f, 300f },
			new float[3] { 270f, 60f, 120f }
		};

		/// <summary>
		/// Bound count per rank, from 7 to 10.
		/// </summary>
		private static readonly Dictionary<int, int> RankBoundCountDict = new Dictionary<int, int>
		{
			{ 1, 7 },
			{ 2, 8 },
			{ 3, 9 },
			{ 4, 10 }
		};

		public float fiastAngle;

		public List<int> bulletIdList = new List<int>();

		public float[] rotAngles = new float[3];

		public int boundCount => RankBoundCountDict[skillRank];
	}

	private class StarryNightShooterInfo : SpAttackVar1vs1
	{
		public const int DebuffTurnCount = 1;

		/// <summary>
		/// Same rates per rank as BukiIkadzuchiOtoshiInfo.SpeedDownRate, held in a separate table.
		/// </summary>
		public static readonly Dictionary<int, float> SpeedDownRate = new Dictionary<int, float>
		{
			{ 1, 0.8f },
			{ 2, 0.6f },
			{ 3, 0.4f },
			{ 4, 0.2f }
		};

		private bool hitWeakFlag;

		public bool HitWeakFlag
		{
			get
			{
				return hitWeakFlag;
			}
			set
			{
				hitWeakFlag = value;
			}
		}

		public Vector3 atkPos => atkStatus.nowpos;

		public Vector3 rcvPos => rcvStatus.nowpos;
	}

	private class FishermanSuplexInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public int allDamage;

		public GameObject sharkEffectObj;

		public Vector3 atkPos => atkStatus.nowpos;

		public Vector3 rcvPos => rcvStatus.nowpos;

		public FishermanSuplexInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			sharkEffectObj = null;
		}
	}

	private class FishermanSuplexConst
	{
		public const float LowEffectBorder = 40f;

		public const float AtkLandingTime = 0.4f;

		public static readonly Vector2 JumpHeight = Vector2.up * 120f;

		public static readonly Vector2 LowOffsetParam = Vector2.up * 50f;
	}

	private class MouthOfFalsehoodInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public int allDamage;

		public GameObject MoaiEffectObj;

		public MouthOfFalsehood MoaiEffectScript;

		public Vector2 rcvDefaultScale;

		public Vector3 atkPos => atkStatus.nowpos;

		public Vector3 rcvPos => rcvStatus.nowpos;

		public MouthOfFalsehoodInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			allDamage = 0;
			MoaiEffectObj = null;
			MoaiEffectScript = null;
			// Records the receiver's body scale at construction, before any changes the skill
			// makes.
			rcvDefaultScale = rcvBall.GetBodyScale();
		}
	}

	private class MouthOfFalsehoodConst
	{
		public const int MoaiAnimationMaxNum = 4;

		public static readonly Vector2 JumpHeight = Vector2.up * 1000f;

		public static readonly Vector3 MoaiMinScale = new Vector3(0.6f, 0.6f, 1f);
	}

	private partial class UdeHishigiJyuujiKatameInfo : SpAttackVar1vs1
	{
		public bool isHitWeak;

		public int oneHitDamage;

		/// <summary>
		/// All four corners start at zero; Initialize overwrites them through SetupLuchalibrePoint.
		/// </summary>
		public Dictionary<SquarePoint, Vector3> luchalibrePos = new Dictionary<SquarePoint, Vector3>
		{
			{
				SquarePoint.UpperRight,
				Vector3.zero
			},
			{
				SquarePoint.UpperLeft,
				Vector3.zero
			},
			{
				SquarePoint.LowerRight,
				Vector3.zero
			},
			{
				SquarePoint.LowerLeft,
				Vector3.zero
			}
		};

		private Vector3 _ropePos = Vector3.zero;

		public Vector3 AtkPos => atkStatus.nowpos;

		public Vector3 RcvPos => rcvStatus.nowpos;

		public Vector2 AtkOffsetPos => atkBall.GetOffsetPos();

		public Vector2 RcvOffsetPos => rcvBall.GetOffsetPos();

		/// <summary>
		/// Evaluated on each read against the current skill target type, so it is not fixed at
		/// Initialize.
		/// </summary>
		public bool isTargetType => SeqBattle.Instance.GetCharaSkillTgtType() == NIKU_ENUMS.SKLTARGET.TARGET1;

		/// <summary>
		/// Computed on first read and cached; Vector3.zero marks "not yet computed", and the
		/// computed value never equals it because x is always plus or minus 300.
		/// </summary>
		public Vector3 RopePos
		{
			get
			{
				if (_ropePos == Vector3.zero)
				{
					// The rope is put on the side opposite the receiver's start: a receiver at
					// (200, 50, 0) with sizeH 80 gives (-300, 90, 0).
					float x = ((rcvInitialPos.x > 0f) ? (-300f) : 300f);
					_ropePos = new Vector3(x, rcvInitialPos.y + rcvStatus.sizeH * 0.5f, rcvInitialPos.z);
				}
				return _ropePos;
			}
		}

		/// <summary>
		/// Right when the receiver started at x &gt; 0, left otherwise, the opposite of the side
		/// RopePos picks.
		/// </summary>
		public Vector3 RopeToTarget => (!(rcvInitialPos.x > 0f)) ? Vector3.left : Vector3.right;

		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);
			// Weak check first, because the per-hit damage depends on it.
			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId);
			oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			SetupLuchalibrePoint();
		}

		/// <summary>
		/// Places four points around the receiver's start. A corner whose value shares a bit with
		/// SquarePoint.UpperRight goes right, otherwise left; one sharing a bit with LowerLeft goes
		/// down, otherwise up. With receiver sizeH 100 and attacker sizeH 60, each point sits 130
		/// across and 65 up or down from the receiver.
		/// </summary>
		private void SetupLuchalibrePoint()
		{
			Vector3 luchalibrePivot = rcvInitialPos;
			float horizontalDist = rcvStatus.sizeH + atkStatus.sizeH * 0.5f;
			float verticalDist = horizontalDist * 0.5f;
			new List<SquarePoint> { SquarePoint.UpperLeft, SquarePoint.UpperRight, SquarePoint.LowerLeft, SquarePoint.LowerRight }.ForEach(delegate(SquarePoint _k)
			{
				Vector3 b = horizontalDist * (((_k & SquarePoint.UpperRight) == 0) ? Vector3.left : Vector3.right) + verticalDist * (((_k & SquarePoint.LowerLeft) == 0) ? Vector3.up : Vector3.down);
				luchalibrePos[_k] = luchalibrePivot + b;
			});
		}
	}
}
