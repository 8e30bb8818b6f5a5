/*
 * Holds the per-execution state for a set of special attacks inside SeqBattle. Every Info class
 * derives from SpAttackVar1vs1 (an attacker and one receiver) or SpAttackVar1vsNone (attacker
 * only), and the Const classes hold fixed tuning numbers. The base Initialize must run before any
 * derived field is computed, because sizes, positions and skill rank come from atkStatus,
 * rcvStatus and the initial positions it sets up. Several classes create SpSkillEffect instances
 * parented to a scene layer, BulletManager, ParticleEffect or the attacker's character base, and
 * pair them with a Destroy, Clear or Clean method that tears them down. Side choices mostly come
 * from the sign or order of x coordinates, and rank-keyed dictionaries map skillRank 1 to 4 to a
 * radius or scale.
 */
#pragma warning disable 1591

public partial class SeqBattle
{
	/// <summary>
	/// State for one run of this attack: three effects on the top layer plus three body-double
	/// effects under BulletManager, all created in Initialize and all destroyed by DestroyEffects.
	/// </summary>
	private class DeathPenaltyInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Initialize fills this with exactly three entries, all using the Main prefab.
		/// </summary>
		public System.Collections.Generic.List<SeqBattle.SpSkillEffect<UnityEngine.GameObject>> BlackHoles;

		public SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble> LeftBody;

		public SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble> RightBody;

		public SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble> DummyBody;

		public UnityEngine.GameObject topLayer;

		/// <summary>
		/// Derived from the attacker's size, so larger characters start further down and left.
		/// </summary>
		public UnityEngine.Vector2 TechStartPos;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			// The offset is subtracted from both axes of (300, 440). For example, sizeH 50 gives
			// offset 70 and TechStartPos (230, 370).
			float offset = atkStatus.sizeH + 20f;
			TechStartPos = new UnityEngine.Vector2(300f, 440f) + UnityEngine.Vector2.one * -offset;
			// The black holes below are parented to this layer, so the path must resolve before
			// they are created.
			topLayer = SeqBattle.Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500").gameObject;
			BlackHoles = new System.Collections.Generic.List<SeqBattle.SpSkillEffect<UnityEngine.GameObject>>();
			for (int i = 0; i < 3; i++)
			{
				BlackHoles.Add(new SeqBattle.SpSkillEffect<UnityEngine.GameObject>(topLayer.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null));
			}
			// The three bodies share the "BodyDouble" prefab name but are separate instances, each
			// destroyed on its own in DestroyEffects.
			LeftBody = new SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "BodyDouble", null, null);
			RightBody = new SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "BodyDouble", null, null);
			DummyBody = new SeqBattle.SpSkillEffect<DeathPenaltyBodyDouble>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "BodyDouble", null, null);
		}

		/// <summary>
		/// Relies on Initialize having run, since the list and all three bodies are created there.
		/// </summary>
		public void DestroyEffects()
		{
			BlackHoles.ForEach(obj => obj.Destroy());
			LeftBody.Destroy();
			RightBody.Destroy();
			DummyBody.Destroy();
		}
	}

	/// <summary>
	/// Effect handles are left unset here and are assigned by the code running the attack.
	/// </summary>
	private class HellWindmillInfo : SpAttackVar1vs1
	{
		public SeqBattle.SpSkillEffect<HellWindmillEffect> skillEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> moveEffect;

		public UnityEngine.Vector2 hitVector
		{
			get
			{
				// Unit vector from the attacker's start to the receiver's start. For example,
				// attacker (0,0) and receiver (3,4) give (0.6, 0.8). If both start at the same
				// point, Unity returns the zero vector.
				return (rcvInitialPos - atkInitialPos).normalized;
			}
		}

		public bool isHitWeakPoint { get; set; }
	}

	/// <summary>
	/// Attack with no receiver. The ring post to move to is picked from the attacker's position
	/// during Initialize.
	/// </summary>
	private class TenshoJizainoZyutsuInfo : SpAttackVar1vsNone
	{
		public const float RingPostULX = -323f;

		public const float RingPostBRX = 323f;

		public const float RingPostBRY = -285f;

		public UnityEngine.Vector3 RingPostPosition;

		public int HorizontalModifier;

		public SeqBattle.SpSkillEffect<TenshoJizainoZyutsu> BG;

		public SeqBattle.SpSkillEffect<TenshoJizaiMainExplosion> ExplosionEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> Flame;

		public override void Initialize(int _atkId)
		{
			base.Initialize(_atkId);
			BG = new SeqBattle.SpSkillEffect<TenshoJizainoZyutsu>(SeqBattle.Instance.transform.FindChild("LayerMove/LayerBOT/R3000").gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
			ExplosionEffect = new SeqBattle.SpSkillEffect<TenshoJizaiMainExplosion>(BulletManager.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Explosion", null, null);
			Flame = new SeqBattle.SpSkillEffect<UnityEngine.GameObject>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "FlameThrower", null, null);
			// Places the flame 70 / 0.56 = 125 local units below the character base.
			Flame.localPosition = UnityEngine.Vector3.down * 70f / 0.56f;
			// XOR of the two tests picks the post. For (100, 50) it is true ^ false, giving -323.
			// For (100, 200) it is true ^ true, giving 323. For (-100, 50) it is false ^ false,
			// giving 323.
			float postX = ((atkPos.x >= 0f) ^ (atkPos.y >= 85f)) ? RingPostULX : RingPostBRX;
			// The height is raised by the attacker's size so the body sits at the post rather than
			// sinking into it.
			RingPostPosition = new UnityEngine.Vector3(postX, RingPostBRY + atkStatus.sizeH);
			// -1 for the left post and +1 for the right one, for mirroring later motion.
			HorizontalModifier = postX < 0f ? -1 : 1;
		}

		/// <summary>
		/// Reads the live position on each access, not the position at Initialize.
		/// </summary>
		public UnityEngine.Vector3 atkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		/// <summary>
		/// Destroys all three effects created in Initialize.
		/// </summary>
		public void ClearEffect()
		{
			BG.Destroy();
			ExplosionEffect.Destroy();
			Flame.Destroy();
		}
	}

	/// <summary>
	/// Fixed hit counts, heights and timing for the attack that uses HellSealInfo.
	/// </summary>
	private class HellSealConst
	{
		public const int OtherHitCount = 3;

		public const int LastHitCount = 11;

		public const int ShockwaveAreaHitCnt = 3;

		public const float JumpHeight = 1000f;

		public const float KickUpHeight = 250f;

		public const float FallTime = 0.4f;
	}

	private class HellSealInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public float atkWidth;

		public bool leftSideF;

		public bool loopStopF;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> footObject;

		/// <summary>
		/// The constructor calls Initialize itself, so callers only construct and do not call
		/// Initialize again.
		/// </summary>
		public HellSealInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			// Half the combined sizes. For example, sizes 60 and 40 give 50.
			atkWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.5f;
			footObject = null;
			// True when the receiver is left of x = 0. A receiver exactly at 0 counts as right.
			leftSideF = rcvStatus.nowpos.x < 0f;
			loopStopF = false;
		}

		/// <summary>
		/// Only ranks 1 to 4 are present. Reading shockWaveRadius with any other skillRank throws
		/// KeyNotFoundException. LegLariat2Info and ContinualDragonSupplexInfo hold the same four
		/// values.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<int, float> ShockWaveHitSizeDict = new System.Collections.Generic.Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public float shockWaveRadius
		{
			get
			{
				return ShockWaveHitSizeDict[skillRank];
			}
		}
	}

	private class WaterBallInfo : SpAttackVar1vsNone
	{
		public int allDamage;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> waterStartEffect;

		public UnityEngine.GameObject waterHitEffectBase;

		public int WaterBallBulletID;

		/// <summary>
		/// Not set in the constructor, so it stays at the zero vector until assigned.
		/// </summary>
		public UnityEngine.Vector2 WaterBallLastPos;

		/// <summary>
		/// Calls Initialize directly. The effect fields stay null until the attack code fills them.
		/// </summary>
		public WaterBallInfo(int _atkId)
		{
			Initialize(_atkId);
			allDamage = 0;
			waterStartEffect = null;
			waterHitEffectBase = null;
			WaterBallBulletID = -1;
		}

		public UnityEngine.Vector3 atkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}
	}

	/// <summary>
	/// Prefab names and fixed tuning numbers read by the water-ball attack code.
	/// </summary>
	private class WaterBallConst
	{
		public const string WaterStartEffectName = "Start";

		public const string WaterHitEffectName = "HIT";

		public const float SpeedUpRatio = 1.5f;

		public const float BallSize = 40f;
	}

	/// <summary>
	/// targetList gets a fresh empty list in the constructor, so it starts empty for each run.
	/// </summary>
	private class KaikousenInfo : SpAttackVar1vsNone
	{
		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> beamEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> startEffect;

		public System.Collections.Generic.List<SeqBattle.SPHitInfo> targetList = new System.Collections.Generic.List<SeqBattle.SPHitInfo>();

		public KaikousenInfo(int _atkId)
		{
			Initialize(_atkId);
			beamEffect = null;
			targetList = new System.Collections.Generic.List<SeqBattle.SPHitInfo>();
		}

		public UnityEngine.Vector3 atkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}
	}

	/// <summary>
	/// Fixed distance, angle and prefab name for the attack that uses KaikousenInfo.
	/// </summary>
	private class KaikousenConst
	{
		public const float HitAreaDistance = 560f;

		public const float HitAreaAngle = 30f;

		public const string StartEffectName = "Start";
	}

	/// <summary>
	/// Tracks hits for this attack. The set keeps character ids unique, and the count decides when
	/// the attack ends.
	/// </summary>
	private class HellTourInfo : SpAttackVar1vs1
	{
		public const int TargetHitCountMax = 5;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> skillEffectKoma;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> skillEffectPyramid;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> skillEffectGaisenMon;

		public int targetHitCount;

		public System.Collections.Generic.HashSet<int> hitChrIdSet = new System.Collections.Generic.HashSet<int>();

		public bool isHitWeakPoint { get; set; }

		public bool isFinished
		{
			get
			{
				// Becomes true once targetHitCount reaches 5. Counts above 5 also report finished.
				return targetHitCount >= TargetHitCountMax;
			}
		}
	}

	/// <summary>
	/// Fixed hit counts, timings and height offsets for HurricaneCrossDropInfo's attack.
	/// </summary>
	private class HurricaneCrossDropConst
	{
		public const int FirstHitCnt = 2;

		public const int OtherHitCnt = 3;

		public const int LastHitCnt = 12;

		public const float OtherHitTime = 0.06f;

		public const float LastHitTime = 0.2f;

		public static readonly UnityEngine.Vector2 AttackHeight = new UnityEngine.Vector2(0f, 200f);

		public static readonly UnityEngine.Vector2 JumpHeight = new UnityEngine.Vector2(0f, 1000f);
	}

	private class HurricaneCrossDropInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public float atkWidth;

		public bool isLeftStand;

		public bool loopStopF;

		public SeqBattle.SpSkillEffect<HurricaneCrossDropEffect> crossObject;

		public UnityEngine.Vector3 attackPosUP;

		public UnityEngine.Vector3 attackPosDW;

		public UnityEngine.Vector3 attackPosLT;

		public UnityEngine.Vector3 attackPosRT;

		public UnityEngine.Vector3 attackPosCT;

		public HurricaneCrossDropInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			// 0.8 of the combined sizes. For example, 50 and 50 give 80.
			atkWidth = (atkStatus.sizeH + rcvStatus.sizeH) * 0.8f;
			crossObject = null;
			loopStopF = false;
			// Strict comparison, so equal x counts as not left. PALOSpecialInfo and RageHammerInfo
			// treat ties as left instead.
			isLeftStand = atkStatus.nowpos.x < rcvStatus.nowpos.x;
			// The four edge targets are pulled inward by the attacker's size. With sizeH 50: UP
			// (0,390), DW (0,-210), LT (-250,85), RT (250,85).
			attackPosUP = new UnityEngine.Vector3(0f, 440f - atkStatus.sizeH, 0f);
			attackPosDW = new UnityEngine.Vector3(0f, -260f + atkStatus.sizeH, 0f);
			attackPosLT = new UnityEngine.Vector3(-300f + atkStatus.sizeH, 85f, 0f);
			attackPosRT = new UnityEngine.Vector3(300f - atkStatus.sizeH, 85f, 0f);
			// The centre target comes from NIKU.RING_CENTER_POS3 rather than being computed here.
			attackPosCT = NIKU.RING_CENTER_POS3;
		}
	}

	private class FightSettlementInfo : SpAttackVar1vsNone
	{
		public const string HatenaPrefabName = "Hatena";

		public UnityEngine.GameObject BaseHatenaObject;

		public UnityEngine.GameObject effectObject;

		public SingDemolitionWaveEffect effectScript;

		public System.Collections.Generic.List<UnityEngine.GameObject> hatenaObjects;

		public bool firstSeFlag = true;

		/// <summary>
		/// Calls Initialize, then starts with an empty list and null objects. firstSeFlag is reset
		/// to true here as well as in its initializer.
		/// </summary>
		public FightSettlementInfo(int _atkId)
		{
			Initialize(_atkId);
			hatenaObjects = new System.Collections.Generic.List<UnityEngine.GameObject>();
			BaseHatenaObject = null;
			effectObject = null;
			effectScript = null;
			firstSeFlag = true;
		}
	}

	/// <summary>
	/// Constants fix the throw, clamp, jump and smash timing for this attack. Effects are created
	/// in Initialize and removed by ClearEffects.
	/// </summary>
	private class DinosaurBackBreakerInfo : SpAttackVar1vs1
	{
		public const float THROW_HEIGHT = 1000f;

		public const float THROW_DURATION = 0.5f;

		public const int THROW_ROTATION_COUNT = 3;

		public const float CLAMP_DURATION = 0.1f;

		public const float OPEN_ANGLE = 20f;

		public const float JUMP_HEIGHT = 300f;

		public const float JUMP_DISTANCE = -50f;

		public const float SMASH_DURATION = 0.6f;

		public UnityEngine.Vector3 shoulderPos;

		public UnityEngine.Vector3 skeletonDistance;

		public SeqBattle.SpSkillEffect<SkeletonJaw> DinoArm;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> Body;

		public SeqBattle.SpSkillEffect<CommonBGChange> Background;

		public SeqBattle.SpSkillEffect<Common_Shockwave> ShockwaveFX;

		public bool isWeakHit;

		public int skillDamage;

		public int HorizontalModifier = 1;

		/// <summary>
		/// Maps ranks 1 to 4 to a hit scale from 2 to 3.5. Any other rank throws
		/// KeyNotFoundException when skillScale is read.
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<int, float> RankHitScaleDict = new System.Collections.Generic.Dictionary<int, float>
		{
			{ 1, 2f },
			{ 2, 2.5f },
			{ 3, 3f },
			{ 4, 3.5f }
		};

		public float skillScale
		{
			get
			{
				return RankHitScaleDict[skillRank];
			}
		}

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			// +1 when the receiver starts at x >= 0, otherwise -1. A receiver exactly at 0 counts
			// as right.
			HorizontalModifier = rcvInitialPos.x >= 0f ? 1 : -1;
			// Offset left and down by the attacker's size. For example, sizeH 50 gives (-50, -50,
			// 0).
			shoulderPos = UnityEngine.Vector3.left * atkStatus.sizeH + UnityEngine.Vector3.down * atkStatus.sizeH;
			// 70 * 0.7 = 49 units straight up.
			skeletonDistance = UnityEngine.Vector3.up * 70f * 0.7f;
			// The arm and body follow the attacker's character base. The background goes on the
			// top layer, and the shockwave uses the Common prefab under ParticleEffect.
			DinoArm = new SeqBattle.SpSkillEffect<SkeletonJaw>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
			Body = new SeqBattle.SpSkillEffect<UnityEngine.GameObject>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Body", null, null);
			UnityEngine.Transform topLayer = SeqBattle.Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
			Background = new SeqBattle.SpSkillEffect<CommonBGChange>(topLayer.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Background", null, null);
			ShockwaveFX = new SeqBattle.SpSkillEffect<Common_Shockwave>(ParticleEffect.Instance.gameObject, SeqBattle.SpSkillEffectPrefabType.Common, "Shockwave_White", null, null);
		}

		/// <summary>
		/// All four handles must have been created by Initialize before this runs.
		/// </summary>
		public void ClearEffects()
		{
			DinoArm.Destroy();
			Body.Destroy();
			Background.Destroy();
			ShockwaveFX.Destroy();
		}
	}

	private class LegLariat2Info : SpAttackVar1vs1
	{
		public bool isHitWeakPoint;

		/// <summary>
		/// Holds ids already hit, so repeated contact with the same character can be detected.
		/// </summary>
		public System.Collections.Generic.HashSet<int> hitIdSet = new System.Collections.Generic.HashSet<int>();

		private static readonly System.Collections.Generic.Dictionary<int, float> RankShockWaveRadiusDict = new System.Collections.Generic.Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public float shockWaveRadius
		{
			get
			{
				return RankShockWaveRadiusDict[skillRank];
			}
		}

		public bool isRcvRingRight
		{
			get
			{
				// Uses the live receiver position. x exactly 0 counts as not right.
				return rcvStatus.nowpos.x > 0f;
			}
		}
	}

	private class PALOSpecialInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public bool firstHitLeftFlg;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> smileEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> starEffect;

		public PALOSpecialInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			// Attacker and receiver at the same x count as the attacker being on the left.
			firstHitLeftFlg = atkInitialPos.x <= rcvInitialPos.x;
			smileEffect = null;
			starEffect = null;
		}

		public UnityEngine.Vector3 atkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		public UnityEngine.Vector3 rcvPos
		{
			get
			{
				return rcvStatus.nowpos;
			}
		}
	}

	/// <summary>
	/// Prefab name read by the code that runs PALOSpecialInfo's attack.
	/// </summary>
	private class PALOSpecialConst
	{
		public const string StartEffectName = "Star";
	}

	private class TowerBridgeInfo : SpAttackVar1vs1
	{
		public const int HIT_NUM = 3;

		public UnityEngine.Vector3 centerPos;

		public bool isWeakPoint;

		public int skillDmg;

		public SeqBattle.SpSkillEffect<HorseMovement> Horse;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> Sweat;

		public System.Collections.Generic.List<int> TargetIDs;

		public int HorizontalModifier = 1;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			// Uses the receiver's current position, not its initial one. x exactly 0 gives +1.
			HorizontalModifier = rcvStatus.nowpos2.x >= 0f ? 1 : -1;
			// Fixed point at x 0, y 85.
			centerPos = new UnityEngine.Vector3(0f, 85f);
			Horse = new SeqBattle.SpSkillEffect<HorseMovement>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
			Sweat = new SeqBattle.SpSkillEffect<UnityEngine.GameObject>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Other, "Sweat", null, null);
			Sweat.localPosition = new UnityEngine.Vector3(0f, 70f, 0f);
			// Scale is divided by the attacker's chrScale so the sweat keeps a steady size as the
			// character scales. For example, chrScale 1 gives 1 / 0.392 ≈ 2.5510204 on each axis,
			// the same value HorseScale returns.
			Sweat.localScale = UnityEngine.Vector3.one / (0.392f * atkStatus.chrScale);
			// Starts empty on each Initialize.
			TargetIDs = new System.Collections.Generic.List<int>();
		}

		public float HorseScale
		{
			get
			{
				return 2.5510204f;
			}
		}

		/// <summary>
		/// Destroys both effects created in Initialize.
		/// </summary>
		public void ClearEffect()
		{
			Horse.Destroy();
			Sweat.Destroy();
		}
	}

	/// <summary>
	/// skillEfc is not created in Initialize and must be assigned before CleanExecutionInfo runs.
	/// </summary>
	private class AchuraIjunaOtochiInfo : SpAttackVar1vs1
	{
		public SeqBattle.SpSkillEffect<Achuraman> skillEfc;

		public bool isHitWeak;

		public int oneHitDamage;

		public UnityEngine.Vector3 AtkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		public UnityEngine.Vector3 RcvPos
		{
			get
			{
				return rcvStatus.nowpos;
			}
		}

		public UnityEngine.Vector2 AtkOffsetPos
		{
			get
			{
				return atkBall.GetOffsetPos();
			}
		}

		public UnityEngine.Vector2 RcvOffsetPos
		{
			get
			{
				return rcvBall.GetOffsetPos();
			}
		}

		public bool IsSuccess { get; set; }

		public bool IsHitFromRight { get; private set; }

		public bool IsInitialRcvOnRight
		{
			get
			{
				return rcvInitialPos.x > 0f;
			}
		}

		public override void Initialize(int atkId, int rcvId)
		{
			// The order matters: the weak-point result feeds the per-hit damage, and both need the
			// ids the base Initialize stores.
			base.Initialize(atkId, rcvId);
			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
			// Strict comparison, so equal starting x counts as a hit from the left.
			IsHitFromRight = atkInitialPos.x > rcvInitialPos.x;
		}

		public void CleanExecutionInfo()
		{
			skillEfc.Destroy();
		}
	}

	private class MuscleSpark2Info : SpAttackVar1vs1
	{
		public SeqBattle.SpSkillEffect<CommonBGChange> skillEfc;

		public bool isHitWeak;

		public int oneHitDamage;

		public UnityEngine.Vector3 AtkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		public UnityEngine.Vector3 RcvPos
		{
			get
			{
				return rcvStatus.nowpos;
			}
		}

		public UnityEngine.Vector2 AtkOffsetPos
		{
			get
			{
				return atkBall.GetOffsetPos();
			}
		}

		public UnityEngine.Vector2 RcvOffsetPos
		{
			get
			{
				return rcvBall.GetOffsetPos();
			}
		}

		public bool IsEnemyOnRight
		{
			get
			{
				// Strict comparison of the initial positions. Equal x reports the enemy as not on
				// the right.
				return rcvInitialPos.x > atkInitialPos.x;
			}
		}

		public float TiltAngle
		{
			get
			{
				return 30f;
			}
		}

		public int NumberOfBridgeBeforeLaunch
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// Not set in Initialize. It holds whatever the attack code assigns.
		/// </summary>
		public UnityEngine.Vector3 DropPos { get; set; }

		public override void Initialize(int atkId, int rcvId)
		{
			// Same order as the other multi-hit infos: the weak-point check first, then damage
			// derived from it.
			base.Initialize(atkId, rcvId);
			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
		}

		public void CleanExecutionInfo()
		{
			skillEfc.Destroy();
		}
	}

	public class ThunderBeatInfo : SpAttackVar1vs1
	{
		public const int ShockWaveHitCount = 3;

		public SeqBattle.SpSkillEffect<CommonBGChange> bgChangeEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> spinEffect;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> ropeEffect;

		/// <summary>
		/// Starts as the zero vector until the attack code sets it.
		/// </summary>
		public UnityEngine.Vector3 moveVector = UnityEngine.Vector3.zero;

		public bool isHitWeakPoint { get; set; }

		public bool isRight
		{
			get
			{
				// True only when the attacker starts strictly right of x = 0.
				return atkInitialPos.x > 0f;
			}
		}
	}

	private class DeathWatchBrandingInfo : SpAttackVar1vs1
	{
		public const string BLOOD_EFFECT_NAME = "Particle_Blood_L";

		public const float RingPostULX = -323f;

		public const float RingPostBRX = 323f;

		public const float RingPostULY = 465f;

		public const float MidX = 0f;

		public const float MidY = 90f;

		public const float BladeScale = 1.7857143f;

		public const float stretchTime = 0.2f;

		public const float jumpStretchTime = 0.1f;

		public const float pressTime = 0.25f;

		public const float stretchScale = 1.15f;

		public const float jumpStretchScale = 0.75f;

		public const float enPressScale = 0.8f;

		public const float jumpDuration = 1f;

		public SeqBattle.SpSkillEffect<DeathWatchBlade> Blade;

		public UnityEngine.GameObject bloodPrefab;

		private int hSideModifier;

		public float atkRcvDistance;

		public bool isWeakPoint;

		public int skillDmg;

		private UnityEngine.Vector2 _targetCornerPosition;

		private UnityEngine.Vector2 _targetBackdropPosition;

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			UnityEngine.Vector2 rcvPos = rcvStatus.nowpos2;
			// The corner is on the opposite side from the receiver. For example, a receiver at
			// (-100, 50) picks x 323.
			float cornerX = rcvPos.x < 0f ? RingPostBRX : RingPostULX;
			float cornerY = RingPostULY;
			// Raised by the attacker's size above the post height. With sizeH 60 this gives (323,
			// 525).
			_targetCornerPosition = new UnityEngine.Vector2(cornerX, cornerY + atkStatus.sizeH);
			float rcvSize = rcvStatus.sizeH;
			float atkSize = atkStatus.sizeH;
			float backdropOffset = rcvPos.x < 0f ? -rcvSize : rcvSize;
			// Shifted toward the ring by the receiver's size and lowered by both sizes. With
			// receiver (-100, 50), rcvSize 40 and atkSize 60 this gives (283, 365).
			_targetBackdropPosition = new UnityEngine.Vector2(cornerX + backdropOffset, cornerY - rcvSize - atkSize);
			// +1 when the receiver is left of x = 0, otherwise -1, matching the side of the chosen
			// corner.
			hSideModifier = rcvPos.x < 0f ? 1 : -1;
			atkRcvDistance = atkStatus.sizeH + rcvStatus.sizeH;
			Blade = new SeqBattle.SpSkillEffect<DeathWatchBlade>(atkBall.G_TransChrBase.gameObject, SeqBattle.SpSkillEffectPrefabType.Main, null, null, null);
			Blade.localPosition = UnityEngine.Vector3.down * 70f;
			Blade.localScale = UnityEngine.Vector3.one * BladeScale;
			// The blade's script is initialized only after its position and scale are set.
			Blade.script.Initialize();
		}

		public int HorizontalSideModifier
		{
			get
			{
				return hSideModifier;
			}
		}

		public UnityEngine.Vector2 TargetCornerPosition
		{
			get
			{
				return _targetCornerPosition;
			}
		}

		public UnityEngine.Vector2 TargetBackdropPosition
		{
			get
			{
				return _targetBackdropPosition;
			}
		}

		public void ClearEffect()
		{
			Blade.Destroy();
		}
	}

	/// <summary>
	/// Hit counts and swing angles for RageHammerInfo's attack.
	/// </summary>
	private class RageHammerConst
	{
		public const int hitCountS = 3;

		public const int hitCountL = 11;

		public const float charaSwingAngle = 30f;

		public const float hammerSwingAngle = 90f;
	}

	private class RageHammerInfo : SpAttackVar1vs1
	{
		public bool hitWeak;

		public int hitDamage;

		public int firstDamage;

		public float atkWidth;

		public float atkHeight;

		public bool isLeftStand;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> hammerObject;

		public RageHammerInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			hitWeak = false;
			hitDamage = 0;
			firstDamage = 0;
			// atkWidth is the plain sum of both sizes. atkHeight scales that sum by
			// GOUKARIN_BOMB_WAIT_TIME.
			atkWidth = atkStatus.sizeH + rcvStatus.sizeH;
			atkHeight = (atkStatus.sizeH + rcvStatus.sizeH) * GOUKARIN_BOMB_WAIT_TIME;
			// Equal x counts as standing on the left.
			if (atkStatus.nowpos.x <= rcvStatus.nowpos.x)
			{
				isLeftStand = true;
			}
			else
			{
				isLeftStand = false;
			}
		}
	}

	/// <summary>
	/// One ColorObject effect per entry in skillEfcs. blowEff and sparkEff must be assigned before
	/// CleanExecutionInfo runs.
	/// </summary>
	private class AshuraMultistagedLariatInfo : SpAttackVar1vs1
	{
		public System.Collections.Generic.List<SeqBattle.SpSkillEffect<ColorObject>> skillEfcs;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> blowEff;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> sparkEff;

		public bool isHitWeak;

		public int oneHitDamage;

		public bool spinEnemy;

		public UnityEngine.Coroutine enemySpinCo;

		public UnityEngine.Vector3 AtkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		public UnityEngine.Vector3 RcvPos
		{
			get
			{
				return rcvStatus.nowpos;
			}
		}

		public UnityEngine.Vector2 AtkOffsetPos
		{
			get
			{
				return atkBall.GetOffsetPos();
			}
		}

		public UnityEngine.Vector2 RcvOffsetPos
		{
			get
			{
				return rcvBall.GetOffsetPos();
			}
		}

		public int NumberOfLariat
		{
			get
			{
				return 3;
			}
		}

		public UnityEngine.Vector3 InitialThrowDir { get; private set; }

		public float BounceHeight
		{
			get
			{
				return 200f;
			}
		}

		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);
			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
			// Throws toward the ring centre side: left when the receiver starts right of x = 0,
			// otherwise right.
			InitialThrowDir = rcvInitialPos.x > 0f ? UnityEngine.Vector3.left : UnityEngine.Vector3.right;
			// A fresh list on each Initialize, so the effects of the previous run are not carried
			// over.
			skillEfcs = new System.Collections.Generic.List<SeqBattle.SpSkillEffect<ColorObject>>();
		}

		/// <summary>
		/// Destroys every listed effect, then the two single effects.
		/// </summary>
		public void CleanExecutionInfo()
		{
			skillEfcs.ForEach(_se => _se.Destroy());
			blowEff.Destroy();
			sparkEff.Destroy();
		}
	}

	private class ContinualDragonSupplexInfo : SpAttackVar1vs1
	{
		public const int shockWaveHitNum = 3;

		public const float ChopPull = -150f;

		public const float ChopPush = 0f;

		public bool isHitWeakPoint;

		public int hitDamage;

		public float standOffset;

		public bool isFirstDirLeft;

		public SeqBattle.SpSkillEffect<UnityEngine.GameObject> ChopEffectObj;

		/// <summary>
		/// Calls Initialize itself. isFirstDirLeft and ChopEffectObj keep their defaults of false
		/// and null.
		/// </summary>
		public ContinualDragonSupplexInfo(int _atkId, int _rcvId)
		{
			Initialize(_atkId, _rcvId);
			isHitWeakPoint = false;
			hitDamage = 0;
			// 0.45 of the combined sizes. For example, 60 and 40 give 45.
			standOffset = (atkStatus.sizeH + rcvStatus.sizeH) * 0.45f;
		}

		/// <summary>
		/// Public here, unlike the private copies with the same ranks and radii in HellSealInfo and
		/// LegLariat2Info.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<int, float> RankShockWaveRadiusDict = new System.Collections.Generic.Dictionary<int, float>
		{
			{ 1, 78f },
			{ 2, 102f },
			{ 3, 126f },
			{ 4, 156f }
		};

		public bool isInitialPosRingRignt
		{
			get
			{
				return atkInitialPos.x > 0f;
			}
		}

		/// <summary>
		/// frontValue, frontVector and fistRotationY all follow the same initial-side test, so they
		/// always agree. Starting right gives -1, left and 180. Starting left gives 1, right and 0.
		/// </summary>
		public float frontValue
		{
			get
			{
				return isInitialPosRingRignt ? -1f : 1f;
			}
		}

		public UnityEngine.Vector3 frontVector
		{
			get
			{
				return isInitialPosRingRignt ? UnityEngine.Vector3.left : UnityEngine.Vector3.right;
			}
		}

		public float fistRotationY
		{
			get
			{
				return isInitialPosRingRignt ? 180f : 0f;
			}
		}

		public bool isNowEnemyPosRingRignt
		{
			get
			{
				// Uses the live receiver position, so it can differ from the initial-side
				// properties after the receiver moves.
				return rcvPos.x > 0f;
			}
		}

		public float shockWaveRadius
		{
			get
			{
				return RankShockWaveRadiusDict[skillRank];
			}
		}

		public UnityEngine.Vector3 atkPos
		{
			get
			{
				return atkStatus.nowpos;
			}
		}

		public UnityEngine.Vector3 rcvPos
		{
			get
			{
				return rcvStatus.nowpos;
			}
		}
	}

	private partial class PerfectionBusterInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Prefab names and hit count read by the code that runs PerfectionBusterInfo's attack.
		/// </summary>
		public const string bgPrefabName = "Background";

		public const string kanPrefabName = "Kan";

		public const string additiveCharaPrefabName = "ShineImage";

		public const string bombPrefabName = "EndBomb";

		public const int shockWaveHitNum = 3;

		/// <summary>
		/// Positions kept by the attack code so it can return both characters to them later.
		/// </summary>
		public UnityEngine.Vector3 atkSavePos;

		public UnityEngine.Vector3 rcvSavePos;






		public SeqBattle.SpSkillEffect<ShineImageChara> shineImage;



	}
}
