/*
 * Holds the per-use state of many combo skills that a ChrBall character performs in battle. Each
 * nested info class derives from ChrBall.AcAttackVar, runs the base Initialize with the acting
 * character id, and then keeps a target id, derived positions, facing and offsets, and the effect
 * objects or bullet ids that the skill creates. Most target positions are read live from SeqBattle
 * or RingStatus on every property read and fall back to the origin or a ring-center point when
 * there is no target. The companion *Const classes hold fixed tuning numbers for the info class of
 * the same skill. Classes that own effects offer a cleanup method for the skill code to call when
 * it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class ChrBall : UIPartsBase
{
	private partial class FuryFightInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// Runs the base initialization first, because the properties below read myStatus for this
		/// character's position and size.
		/// </summary>
		public FuryFightInfo(int _myChrId, int _targetId)
		{
			base.Initialize(_myChrId);
			this.targetId = _targetId;
			this.bloodObject = new List<ChrBall.ComboSkillEffect<FuryFightEffect>>();
		}

		public Vector3 TargetPosition
		{
			get
			{
				// The target status is fetched again on every read, so this position follows the
				// target as it moves. When the lookup returns null, the result is the origin.
				ChrStatus chrStatusMayReturnNull = SeqBattle.GetChrStatusMayReturnNull(this.targetId);
				if (chrStatusMayReturnNull != null)
				{
					return chrStatusMayReturnNull.nowpos;
				}
				return Vector3.zero;
			}
		}

		public float TargetBodySize
		{
			get
			{
				ChrStatus chrStatusMayReturnNull = SeqBattle.GetChrStatusMayReturnNull(this.targetId);
				if (chrStatusMayReturnNull != null)
				{
					return chrStatusMayReturnNull.sizeH;
				}
				// Fallback half-height used when the target's status can no longer be found.
				return 39.2f;
			}
		}

		public bool IsEnemyOnRight
		{
			get
			{
				// The comparison is strict, so a target at exactly the same x counts as not on the
				// right. Example: target x 100 and own x 100 give false.
				return this.TargetPosition.x > this.myStatus.nowpos.x;
			}
		}

		public float PullBackAngle
		{
			get
			{
				// Picks AR_BULLET_ANGLE when the target is to the right and -30 degrees otherwise.
				// Because it rests on live positions, the result can change between reads.
				return (!this.IsEnemyOnRight) ? -30f : AR_BULLET_ANGLE;
			}
		}

		public float FuryFightAngle
		{
			get
			{
				// Uses the same side test as PullBackAngle: -40 degrees when the target is on the
				// right, ICON_EFFECT_N_SIZE_POS otherwise.
				return (!this.IsEnemyOnRight) ? ICON_EFFECT_N_SIZE_POS : -40f;
			}
		}

		public Vector3 MyPositionBesideTarget
		{
			get
			{
				// When the target is gone, TargetBodySize falls back to 39.2 and TargetPosition to
				// the origin, so this still yields a point beside the origin.
				// Stands on the side facing this character, touching bodies: offset equals both
				// half-heights summed. Example: 39.2 + 39.2 puts this character 78.4 units beside
				// the target.
				return this.TargetPosition + ((!this.IsEnemyOnRight) ? Vector3.right : Vector3.left) * (this.myStatus.sizeH + this.TargetBodySize);
			}
		}

		public Vector3 MyFootPosition
		{
			get
			{
				// Treats sizeH as a half-height from the center. Example: nowpos y 0 with sizeH
				// 39.2 gives a foot y of -39.2.
				return this.myStatus.nowpos + Vector3.down * this.myStatus.sizeH;
			}
		}

		/// <summary>
		/// -1 means no target. The position and size properties then use their fallback values.
		/// </summary>
		public int targetId = -1;
	}

	/// <summary>
	/// Its Initialize override clears the target and effect, so a reused instance starts with no
	/// target. The target is then assigned through TargetId.
	/// </summary>
	private class SkullCrushComboInfo : ChrBall.AcAttackVar
	{
		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
			}
		}

		public ChrStatus TargetStatus
		{
			get
			{
				// Any id above -1 is used directly as an index into RingStatus.Instance.ChrList.
				if (this.TargetId > -1)
				{
					return RingStatus.Instance.ChrList[this.TargetId];
				}
				return null;
			}
		}

		public ChrBall TargetBall
		{
			get
			{
				if (this.TargetId > -1 && this.TargetStatus != null)
				{
					return this.TargetStatus.chrBall;
				}
				return null;
			}
		}

		public float TargetSizeH
		{
			get
			{
				if (this.TargetId > -1)
				{
					return RingStatus.Instance.ChrList[this.TargetId].sizeH;
				}
				// Fallback height used while no target is set.
				return 70f;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				// Reads the position through SeqBattle.GetCharaPosi instead of from the ChrStatus.
				if (this.targetId > -1)
				{
					return SeqBattle.GetCharaPosi(this.targetId);
				}
				return Vector3.zero;
			}
		}

		public bool isActionBreak
		{
			get
			{
				// Short-circuits in this order, so the ball and status lookups run only when an id
				// is set. The action counts as broken when the target has no ball, has no status,
				// or is no longer flagged isEnemyAlive.
				return this.TargetId == -1 || !(this.TargetBall != null) || this.TargetStatus == null || !this.TargetStatus.isEnemyAlive;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// Resets the target after the base initialization so that no target from an earlier
			// use remains.
			this.targetId = -1;
			this.comEffect = null;
		}

		public static ulong UsePriority = 131072UL;

		public ChrBall.ComboSkillEffect<SkullCrushAnime> comEffect;

		public bool isEnded;

		private int targetId = -1;

		public NORVIRIX.Fade Fade = new NORVIRIX.Fade();
	}

	private class SwallowtailLakeInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// Offsets are computed only when both ids are set. Otherwise targetStatus stays null and
		/// all offsets and angles keep their zero defaults.
		/// </summary>
		public SwallowtailLakeInfo(int _myChrId, int _targetChrId)
		{
			base.Initialize(_myChrId);
			this._targetId = _targetChrId;
			this.effectObject = null;
			if (_myChrId != -1 && this.TargetId != -1)
			{
				this.targetStatus = SeqBattle.GetChrStatus(this.TargetId);
				// Uses >=, unlike FuryFightInfo's strict test, so equal x counts as standing on
				// the left.
				this.isLeftStand = (this.targetStatus.nowpos.x >= this.myStatus.nowpos.x);
				float bodySizeSum = this.myStatus.sizeH + this.targetStatus.sizeH;
				this.jumpHeight = bodySizeSum;
				// The start offset points toward this character's side of the target, and the end
				// offset points to the far side at 70% of the distance. Example: sizes 39.2 + 39.2
				// = 78.4 with a left stand give a start of (-78.4, 0, 0) and an end of (54.88, 0,
				// 0).
				this.KickOffsetStart = Vector3.right * (float)((!this.isLeftStand) ? 1 : -1) * bodySizeSum;
				this.KickOffsetEnd = Vector3.right * (float)((!this.isLeftStand) ? -1 : 1) * (bodySizeSum * 0.7f);
				// The two angles swap with the standing side: from 0 to SPREAD_BULLET_ANGLE on the
				// left, and the reverse on the right.
				this.KickAngleStart = ((!this.isLeftStand) ? SPREAD_BULLET_ANGLE : 0f);
				this.KickAngleEnd = ((!this.isLeftStand) ? 0f : SPREAD_BULLET_ANGLE);
			}
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this._targetId == -1)
				{
					// With no target, it aims at the ring center rather than the origin.
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this._targetId);
				}
				return result;
			}
		}

		public ChrStatus targetStatus;

		public bool isLeftStand;

		public ChrBall.ComboSkillEffect<SwallowtailLakeEffect> effectObject;

		public float jumpHeight;

		public Vector3 KickOffsetStart;

		public Vector3 KickOffsetEnd;

		public float KickAngleStart;

		public float KickAngleEnd;

		private int _targetId = -1;
	}

	private class DeathShootingArrowInfo : ChrBall.AcAttackVar
	{
		public DeathShootingArrowInfo(int _myChrId)
		{
			// Starts with no arrow effect and an empty bullet id list, which the skill fills as it
			// fires.
			base.Initialize(_myChrId);
			this.ArrowEffect = null;
			this.BulletIDList = new List<int>();
		}

		public Vector3 myPos
		{
			get
			{
				return this.myStatus.nowpos;
			}
		}

		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this.targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				return result;
			}
		}

		public ChrBall.ComboSkillEffect<DeathShootingArrow> ArrowEffect;

		public List<int> BulletIDList;

		private Vector3 targetPos;

		private int targetId = -1;
	}

	/// <summary>
	/// Fixed tuning for the arrow skill. If the three animation steps run back to back, they take 3
	/// × 0.07 = 0.21 seconds.
	/// </summary>
	private class DeathShootingArrowConst
	{
		public const int ArrowAnimationCount = 3;

		public const float ArrowHitDintance = 611f;

		public const float ArrowAnimationTime = 0.07f;

		public const float BulletHitSize = 20f;
	}

	private class ToppogiAttackExecutionInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// The tuning values are virtual, so a derived info class can override them without
		/// changing Initialize.
		/// </summary>
		public virtual float ProjectileSpeed
		{
			get
			{
				return DH_MOVE_BULLET2NDDOWN;
			}
		}

		public virtual int ProjectileReflectCount
		{
			get
			{
				return 2;
			}
		}

		public virtual float ProjectileSize
		{
			get
			{
				return 11f;
			}
		}

		public virtual float ProjectileAngle
		{
			get
			{
				return 120f;
			}
		}

		public int ProjectileCount
		{
			get
			{
				// Grows with combo rank. Example: comboRank 2 gives 4 projectiles.
				return 2 + (int)this.comboRank;
			}
		}

		public override void Initialize(int _myChrId)
		{
			// comboRank is read after the base initialization, so the list size reflects the rank
			// at that moment. A later rank change does not resize Projectiles.
			base.Initialize(_myChrId);
			this.Projectiles = new List<ChrBall.ComboSkillEffect<GameObject>>();
			for (int i = 0; i < this.ProjectileCount; i++)
			{
				// Each projectile effect is parented under the BulletManager object instead of the
				// character, and is tied to myBall as its owner.
				this.Projectiles.Add(new ChrBall.ComboSkillEffect<GameObject>(BulletManager.Instance.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null));
			}
		}

		public float pivotAngle;

		public List<ChrBall.ComboSkillEffect<GameObject>> Projectiles;
	}

	private class GasExplosionExecutionData : ChrBall.AcAttackVar
	{
		public const float BlowTime = 1f;

		public const float TotalScaleApplied = 0.392f;

		public const float onaraAngle = 30f;

		public const float OffsetToButt = 140f;

		public const float GasBaseRadius = 280f;

		/// <summary>
		/// Ranks 1 to 4 map to radii from 210 to 420 in steps of 70. The rank 2 entry equals
		/// GasBaseRadius.
		/// </summary>
		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{ 1, 210f },
			{ 2, 280f },
			{ 3, 350f },
			{ 4, 420f }
		};

		public float BlowRadius
		{
			get
			{
				// A comboRank outside 1 to 4 is not a key and makes the dictionary indexer throw
				// KeyNotFoundException.
				return RankToRadiusDictionary[this.comboRank];
			}
		}

		public float BodyScaleFromDefault
		{
			get
			{
				// Ratio of this character's cached size to 0.56. Example: a size of 0.392 gives
				// 0.7, and 0.56 gives 1.
				return this.myScale / 0.56f;
			}
		}

		public Vector2 DirectionToTarget
		{
			get
			{
				// Unit vector from this character's 2D position to targetPosition. Unity returns a
				// zero vector when the two points coincide.
				return (this.targetPosition - this.myStatus.nowpos2).normalized;
			}
		}

		public float AngleToTarget
		{
			get
			{
				// Adds 90 degrees to the angle that the GetAngle extension reports for the
				// direction.
				return this.DirectionToTarget.GetAngle() + 90f;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// Cached once here after myChrId is set, so later size changes are not seen by
			// BodyScaleFromDefault.
			this.myScale = RingCashManager.GetCharaSize(this.myChrId);
		}

		public void CleanExecutionData()
		{
			// Only the spawned instance is destroyed. The prefab reference is just dropped, and
			// nulling skillObject makes a second call skip the Destroy.
			this.skillBase = null;
			if (this.skillObject != null)
			{
				Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}

		private float myScale;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public Combo_6601 skillBase;

		public Vector2 targetPosition;

		/// <summary>
		/// Starts true, so preparation counts as done unless the skill code clears it.
		/// </summary>
		public bool isPreparationOk = true;

		public List<SeqBattle.GasExplosionHitInfo> hitInfoList = new List<SeqBattle.GasExplosionHitInfo>();
	}

	private class MeteorFallInfo : ChrBall.AcAttackVar
	{
		public float Radius
		{
			get
			{
				return 175f;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				return this._targetPos;
			}
		}

		/// <summary>
		/// Write-only: the target's position is copied once when set, not followed afterward.
		/// Setting -1 leaves the last stored position, which is the ring center if nothing was set.
		/// </summary>
		public int TargetIndex
		{
			set
			{
				if (value != -1)
				{
					ChrStatus chrStatus = RingStatus.Instance.ChrList[value];
					this._targetPos = chrStatus.nowpos;
				}
			}
		}

		public void CleanUp()
		{
			this.comboEff.Destroy();
		}

		public ChrBall.ComboSkillEffect<MeteorFallMeteor> comboEff;

		private Vector3 _targetPos = NIKU.RING_CENTER_POS3;
	}

	/// <summary>
	/// Tuning for the pillar swing. PoleHitSizeNormal matches the 120 base that
	/// IronPillarBrandishInfo scales by chrScale.
	/// </summary>
	private class IronPillarBrandishConst
	{
		public const float PoleHitSizeNormal = 120f;

		public const int PoleLoopCount = 4;

		public const float PoleLastSwingUP = 30f;

		public const float PoleLastSwingDW = 120f;
	}

	private class IronPillarBrandishInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// Like SwallowtailLakeInfo, this fills the stand data only when both ids are set. A left
		/// stand, with target x &gt;= own x, places this character on the target's left at the two
		/// sizes summed.
		/// </summary>
		public IronPillarBrandishInfo(int _myChrId, int _targetChrId)
		{
			base.Initialize(_myChrId);
			this._targetId = _targetChrId;
			this.IronPillarObject = null;
			if (_myChrId != -1 && this.TargetId != -1)
			{
				this.targetStatus = SeqBattle.GetChrStatus(this.TargetId);
				this.isLeftStand = (this.targetStatus.nowpos.x >= this.myStatus.nowpos.x);
				this.StandOffset = (this.isLeftStand ? Vector3.left : Vector3.right) * (this.myStatus.sizeH + this.targetStatus.sizeH);
				// Scales with body size. Example: chrScale 0.5 gives a hit length of 60.
				this.HitLength = 120f * this.myStatus.chrScale;
			}
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this._targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this._targetId);
				}
				return result;
			}
		}

		public ChrStatus targetStatus;

		public bool isLeftStand;

		public ChrBall.ComboSkillEffect<GameObject> IronPillarObject;

		public Vector3 StandOffset;

		public float HitLength;

		private int _targetId = -1;
	}

	private class ApacheRoarInfo : ChrBall.AcAttackVar
	{
		public ApacheRoarInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.RoarEffect = null;
			this.BulletIDList = new List<int>();
		}

		public Vector3 myPos
		{
			get
			{
				return this.myStatus.nowpos;
			}
		}

		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this.targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				return result;
			}
		}

		public float bulletHitSize
		{
			get
			{
				// Recomputed on every read from chrScale. Example: chrScale 0.5 gives 35.
				return 70f * this.myStatus.chrScale;
			}
		}

		public float bulletDispDist
		{
			get
			{
				return PolaNailAttackRadius * this.myStatus.chrScale;
			}
		}

		public ChrBall.ComboSkillEffect<ApacheRoar> RoarEffect;

		public List<int> BulletIDList;

		private Vector3 targetPos;

		private int targetId = -1;
	}

	/// <summary>
	/// If bullets move linearly, 1000 units at 600 per second take about 1.67 seconds.
	/// </summary>
	private class ApacheRoarConst
	{
		public const int BulletMaxNum = 4;

		public const float MoveDist = 1000f;

		public const float MoveSpeed = 600f;
	}

	private class GaramMasalaThumbingInfo : ChrBall.AcAttackVar
	{
		public int targetId
		{
			get
			{
				return this._targetId;
			}
			// Setting -1 is ignored, so once a target is chosen it cannot be cleared through this
			// property. The status is looked up and cached at the same moment.
			set
			{
				if (value != -1)
				{
					this.targetStatus = RingStatus.Instance.ChrList[value];
					this._targetId = value;
				}
			}
		}

		public ChrStatus targetStatus
		{
			get
			{
				return this._targetStatus;
			}
			private set
			{
				this._targetStatus = value;
			}
		}

		public void CleanUp()
		{
			// Calls the SafeDestroy extension on the held effect in static-call form.
			IDestroyableExtensions.SafeDestroy(this.comboEff);
		}

		public ChrBall.ComboSkillEffect<GaramMasalaThumbing> comboEff;

		public bool isSticking;

		private ChrStatus _targetStatus;

		private int _targetId = -1;
	}

	private class OriginalMagnetPowerInfo : ChrBall.AcAttackVar
	{
		public ChrStatus shtStatus { get; private set; }

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			// The status is taken from ChrList at RingStatus.Instance.G_PhaseID when the base
			// initialization finishes, not from this character's own id.
			this.shtStatus = RingStatus.Instance.ChrList[RingStatus.Instance.G_PhaseID];
		}

		public ChrBall.ComboSkillEffect<OriginalMagnetPowerEffect> magnetPowerEffect;

		public List<int> bulletIdList = new List<int>();

		/// <summary>
		/// A set, so each character id is recorded at most once however many times it is hit.
		/// </summary>
		public HashSet<int> weakHitChrIdSet = new HashSet<int>();
	}

	private class IronStakeRestraintExecutionInfo : ChrBall.AcAttackVar
	{
		public Vector2 TargetPos
		{
			get
			{
				// Any rcvId of 0 or more reads rcvStatus, so SetMainTarget must run before this
				// property is used.
				return (this.rcvId >= 0) ? this.rcvStatus.nowpos2 : NIKU.RING_CENTER_POS2;
			}
		}

		public float TravelSpeed
		{
			get
			{
				// Derived from the two public fields. With the defaults, 1000 / 1.5 ≈ 666.7 units
				// per second.
				return this.MaxTravelDistance / this.MaxTravelDuration;
			}
		}

		public int ProjectileCount
		{
			get
			{
				return 4;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
		}

		/// <summary>
		/// Builds the four stake offsets and the projectiles for one target. Each call replaces the
		/// lists, so it belongs once per use after Initialize.
		/// </summary>
		public void SetMainTarget(int targetId)
		{
			this.rcvId = targetId;
			float stakeSpacing = 70f;
			if (targetId >= 0)
			{
				this.rcvStatus = SeqBattle.GetChrStatus(targetId);
				this.rcvBall = this.rcvStatus.chrBall;
				// The stakes are spaced by the target's sizeH, or by 70 when there is no target.
				stakeSpacing = this.rcvStatus.sizeH;
			}
			this.StakeRelativePos = new List<Vector2>();
			// Order: left, right, lower-left, lower-right. Example: spacing 70 gives (-70,0),
			// (70,0), (-35,-70) and (35,-70).
			this.StakeRelativePos.Add(Vector2.left * stakeSpacing);
			this.StakeRelativePos.Add(Vector2.right * stakeSpacing);
			this.StakeRelativePos.Add(Vector2.left * stakeSpacing / 2f + Vector2.down * stakeSpacing);
			this.StakeRelativePos.Add(Vector2.right * stakeSpacing / 2f + Vector2.down * stakeSpacing);
			// Chooses the ring post across from the target. Example: target x -50 gives (323,
			// -285), and x of 0 or more gives (-323, -285).
			float x = (this.TargetPos.x < 0.0f) ? 323f : -323f;
			float y = -285f;
			this.TargetRingPostPos = new Vector2(x, y);
			this.Projectiles = new List<ChrBall.ComboSkillEffect<IronStakeBullet>>();
			for (int i = 0; i < this.ProjectileCount; i++)
			{
				this.Projectiles.Add(new ChrBall.ComboSkillEffect<IronStakeBullet>(BulletManager.Instance.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null));
				// Every projectile starts at the chosen ring post.
				this.Projectiles[i].localPosition = this.TargetRingPostPos;
			}
		}

		/// <summary>
		/// Coroutine that fades every projectile from alpha 1 to 0 with a QuadIn curve over
		/// duration, then destroys them all. It needs Projectiles filled by SetMainTarget.
		/// </summary>
		public IEnumerator ClearProjectile(float duration)
		{
			yield return NORVIRIX.Fade.FloatFade(delegate(float _t)
			{
				float alpha = NikuEase.Lerp(1f, 0f, _t, NikuEase.EASING.QuadIn);
				this.Projectiles.ForEach(delegate(ChrBall.ComboSkillEffect<IronStakeBullet> p)
				{
					p.script.alpha = alpha;
				});
			}, duration, false);
			this.Projectiles.ForEach(delegate(ChrBall.ComboSkillEffect<IronStakeBullet> p)
			{
				p.Destroy();
			});
			yield break;
		}

		public float MaxTravelDistance = 1000f;

		public float MaxTravelDuration = 1.5f;

		public List<ChrBall.ComboSkillEffect<IronStakeBullet>> Projectiles;

		public const float RingPostULX = -323f;

		public const float RingPostBRX = 323f;

		public const float RingPostBRY = -285f;

		public int rcvId;

		public ChrStatus rcvStatus;

		public ChrBall rcvBall;

		public TargetAim target;

		public List<Vector2> StakeRelativePos;

		public Vector2 TargetRingPostPos;
	}

	private class MigGeneComboInfo : ChrBall.AcAttackVar, ChrBall.IHaveBulletIdSet
	{
		public HashSet<int> BulletIdSet
		{
			get
			{
				return this.bulletIdset;
			}
		}

		/// <summary>
		/// A start post missing from flyPatternList yields an empty list, so every index then falls
		/// back to the default pattern.
		/// </summary>
		private List<int> GetCurrentFlyPatternList
		{
			get
			{
				if (ChrBall.MigGeneComboConst.flyPatternList.ContainsKey(this.StartPost))
				{
					return ChrBall.MigGeneComboConst.flyPatternList[this.StartPost];
				}
				return new List<int>();
			}
		}

		public NIKU_ENUMS.FlyPatternType GetCurrentFlyPattern(int _index)
		{
			List<int> getCurrentFlyPatternList = this.GetCurrentFlyPatternList;
			// Example: POST_RU at index 1 returns entry 9 cast to the enum, while index 4 is past
			// the four entries and returns NNE2SSW.
			if (getCurrentFlyPatternList.Count > _index)
			{
				return (NIKU_ENUMS.FlyPatternType)getCurrentFlyPatternList[_index];
			}
			return NIKU_ENUMS.FlyPatternType.NNE2SSW;
		}

		public Vector2 GetStartPos
		{
			get
			{
				// The first two entries of CurrentPosList are the start and end points. Any
				// missing entry reads as the zero vector.
				if (this.CurrentPosList.Count > 0)
				{
					return this.CurrentPosList[0];
				}
				return Vector2.zero;
			}
		}

		public Vector2 GetEndPos
		{
			get
			{
				if (this.CurrentPosList.Count > 1)
				{
					return this.CurrentPosList[1];
				}
				return Vector2.zero;
			}
		}

		public NIKU_ENUMS.ROPEINF StartPost;

		public List<Vector2> CurrentPosList;

		public UISprite HeadSprite;

		public UISprite BodySprite;

		private HashSet<int> bulletIdset = new HashSet<int>();
	}

	private class MigGeneComboConst
	{
		/// <summary>
		/// Matches the four pattern entries listed for each ring post below.
		/// </summary>
		public const int UseBulletNum = 4;

		public const float BulletSize = 70f;

		public static readonly Dictionary<NIKU_ENUMS.ROPEINF, List<int>> flyPatternList = new Dictionary<NIKU_ENUMS.ROPEINF, List<int>>
		{
			{
				NIKU_ENUMS.ROPEINF.POST_LU,
				new List<int>
				{
					8,
					5,
					14,
					1
				}
			},
			{
				NIKU_ENUMS.ROPEINF.POST_RU,
				new List<int>
				{
					0,
					9,
					13,
					14
				}
			},
			{
				NIKU_ENUMS.ROPEINF.POST_RD,
				new List<int>
				{
					4,
					13,
					0,
					5
				}
			},
			{
				NIKU_ENUMS.ROPEINF.POST_LD,
				new List<int>
				{
					12,
					10,
					11,
					2
				}
			}
		};

		public static readonly Vector2 JumpOffsetPos = Vector2.up * 20f;
	}

	private class MagicPunchInfo : ChrBall.AcAttackVar
	{

		/// <summary>
		/// BulletID -1 marks that no punch bullet has been fired yet.
		/// </summary>
		public MagicPunchInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.PunchEffect = null;
			this.BulletID = -1;
		}

		public Vector3 myPos
		{
			get
			{
				return this.myStatus.nowpos;
			}
		}

		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this.targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				return result;
			}
		}

		public ChrBall.ComboSkillEffect<MagicPunch> PunchEffect;

		public int BulletID;

		private Vector3 targetPos;

		private int targetId = -1;
	}

	private class MagicPunchConst
	{
		public const float PunchHitDintance = 435f;

		public const float BulletHitSize = 40f;
	}

	private class HeartMakibishiInfo : ChrBall.AcAttackVar
	{
		public virtual int ThrowNumber
		{
			get
			{
				return 3;
			}
		}

		public virtual float ThrowRadius
		{
			get
			{
				// Scales with this character's size. Example: sizeH 39.2 gives a radius of 117.6.
				return this.myStatus.sizeH * 3f;
			}
		}

		public void CleanUp()
		{
		}
	}

	private class ZeusWrathExecutionData : ChrBall.AcAttackVar
	{
		public virtual float Radius
		{
			get { return 50f; }
		}

		public virtual int HitCount
		{
			get { return 3; }
		}

		/// <summary>
		/// Creates one lightning effect per HitCount under BulletManager. Because HitCount is
		/// virtual, an override changes how many are made.
		/// </summary>
		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			this.Lightnings = new List<ChrBall.ComboSkillEffect<ZeusInazuma>>();
			for(int i=0; i<this.HitCount; ++i)
			{
				this.Lightnings.Add(new ChrBall.ComboSkillEffect<ZeusInazuma>(BulletManager.Instance.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null));
			}
			this.inRangeTargetIdList = new List<int>();
			// The Zeus effect is parented to the character base object and loaded as the named
			// "Zeus" prefab of type Other, unlike the lightning effects.
			this.Zeus = new ChrBall.ComboSkillEffect<ZeusController>(myBall.G_TransChrBase.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Other, "Zeus");
		}

		public List<ChrBall.ComboSkillEffect<ZeusInazuma>> Lightnings;
		public ChrBall.ComboSkillEffect<ZeusController> Zeus;
		public List<int> inRangeTargetIdList;
		public int totalDamage;
	}

	private class PhoenixFlameAssaultWaveInfo : ChrBall.AcAttackVar
	{
		public PhoenixFlameAssaultWaveInfo(int _myChrId)
		{
			// BulletID -1 marks that no wave bullet is active yet.
			base.Initialize(_myChrId);
			this.PhoenixEffect = null;
			this.BulletID = -1;
		}

		public Vector3 myPos
		{
			get
			{
				return this.myStatus.nowpos;
			}
		}

		public int TargetId
		{
			get
			{
				return this.targetId;
			}
			set
			{
				this.targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this.targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				return result;
			}
		}

		public ChrBall.ComboSkillEffect<PhonenixFlameAssaultWave> PhoenixEffect;

		public int BulletID;

		private Vector3 targetPos;

		private int targetId = -1;
	}

	private class PhoenixFlameAssaultWaveConst
	{
		public const float BulletHitSize = 85f;
	}

	/// <summary>
	/// Adds no state of its own beyond AcAttackVar.
	/// </summary>
	private class GarlicInfo : ChrBall.AcAttackVar
	{
	}

	private class CheerInfo : ChrBall.AcAttackVar, ChrBall.IHaveBulletIdSet
	{
		public CheerInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.CheerEffect = null;
			this.TargetCursor = null;
		}

		public Vector3 myPos
		{
			get
			{
				return this.myStatus.nowpos;
			}
		}

		public HashSet<int> BulletIdSet
		{
			get
			{
				return this.bulletIdset;
			}
		}

		public ChrBall.ComboSkillEffect<Cheer> CheerEffect;

		public TargetAim TargetCursor;

		private HashSet<int> bulletIdset = new HashSet<int>();
	}

	private class CheerConst
	{
		/// <summary>
		/// Cap on bullets for the skill, whose ids are kept in CheerInfo's BulletIdSet.
		/// </summary>
		public const int BulletMaxNum = 6;

		public const float MoveDist = 1500f;
	}

	private class AtlantisMistExecutionData : ChrBall.AcAttackVar
	{
		public virtual float Radius
		{
			get
			{
				return CoAtlantisMist.HitLen;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			// Unlike most skill effects here, this one is parented to the character's own object
			// rather than BulletManager.
			this.effect = new ChrBall.ComboSkillEffect<ParticleSystemAdapter>(this.myBall.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null);
		}

		/// <summary>
		/// 生成したエフェクトを全て破棄し、再生を停止する
		/// </summary>
		public void ClearEffects()
		{
			this.effect.SafeDestroy();
		}

		public ChrBall.ComboSkillEffect<ParticleSystemAdapter> effect;
	}

	private class MuscleInfernoExecutionData : ChrBall.AcAttackVar
	{
		public virtual float Radius
		{
			get
			{
				// ExplosionHitLen is cast to float for the radius.
				return (float)CoMuscleInferno.ExplosionHitLen;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);

			this.EvilGods = new List<ChrBall.ComboSkillEffect<EvilGodPossession>>();
			// Always creates five possession effects under BulletManager, plus one blast effect on
			// the character base.
			for (int i = 0; i < 5; ++i)
			{
				this.EvilGods.Add(new ChrBall.ComboSkillEffect<EvilGodPossession>(BulletManager.Instance.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null));
			}
			this.BlastEffect = new ChrBall.ComboSkillEffect<EvilGodPossession>(this.myBall.G_TransChrBase.gameObject, this.myBall, ChrBall.ComboSkillEffectPrefabType.Main, null);
		}

		public List<ChrBall.ComboSkillEffect<EvilGodPossession>> EvilGods;
		public ChrBall.ComboSkillEffect<EvilGodPossession> BlastEffect;
		public float ProjectileSize = 20f;
	}

	private class SuicideDropInfo : ChrBall.AcAttackVar, ChrBall.IHaveBulletIdSet
	{
		public SuicideDropInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.CrackEffect = null;
			this.CrackAngle = 0f;
			this.TargetCursor = null;
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
			set
			{
				this._targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				// Refreshes and caches the position while a target is set. After TargetId is set
				// back to -1, the last known position is returned rather than the ring center.
				if (this._targetId != -1)
				{
					this._targetPos = SeqBattle.GetCharaPosi(this._targetId);
				}
				return this._targetPos;
			}
		}

		public HashSet<int> BulletIdSet
		{
			get
			{
				return this._bulletIdset;
			}
		}

		public ChrBall.ComboSkillEffect<GameObject> CrackEffect;

		public float CrackAngle;

		public TargetAim TargetCursor;

		private int _targetId = -1;

		private Vector3 _targetPos = NIKU.RING_CENTER_POS3;

		private HashSet<int> _bulletIdset = new HashSet<int>();
	}

	private class SuicideDropConst
	{
		/// <summary>
		/// Cap on bullets for the skill, whose ids are kept in SuicideDropInfo's BulletIdSet.
		/// </summary>
		public const int BulletMaxNum = 2;
	}

	private class PipeChairStrikeConst
	{
		public const float ChairHitSizeNormal = 120f;

		public const int PoleLoopCount = 4;
	}

	private class PipeChairStrikeInfo : ChrBall.AcAttackVar
	{
		public PipeChairStrikeInfo(int _myChrId, int _targetChrId)
		{
			base.Initialize(_myChrId);
			this._targetId = _targetChrId;
			this.PipeChairObject = null;
			if (_myChrId != -1 && this.TargetId != -1)
			{
				this.targetStatus = SeqBattle.GetChrStatus(this.TargetId);
				// The stand offset is vertical, above the target by the two sizes summed, unlike
				// the sideways offsets of the pillar and kick skills.
				this.StandOffset = Vector3.up * (this.myStatus.sizeH + this.targetStatus.sizeH);
				this.HitLength = 120f * this.myStatus.chrScale;
			}
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				Vector3 result;
				if (this._targetId == -1)
				{
					result = NIKU.RING_CENTER_POS3;
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this._targetId);
				}
				return result;
			}
		}

		public ChrStatus targetStatus;

		public ChrBall.ComboSkillEffect<PipeChairStrikeEffect> PipeChairObject;

		public Vector3 StandOffset;

		public float HitLength;

		private int _targetId = -1;
	}

	private class WarsmanInfo : ChrBall.AcAttackVar
	{
		public WarsmanInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.BearClowEffect = null;
			this.TargetCursor = null;
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
			set
			{
				this._targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				// Caches the live position like SuicideDropInfo, so the last known spot stays
				// after the target is cleared.
				if (this._targetId != -1)
				{
					this._targetPos = SeqBattle.GetCharaPosi(this._targetId);
				}
				return this._targetPos;
			}
		}

		public ChrBall.ComboSkillEffect<GameObject> BearClowEffect;

		public TargetAim TargetCursor;

		private int _targetId = -1;

		private Vector3 _targetPos = NIKU.RING_CENTER_POS3;
	}

	private class SlingBladeInfo : ChrBall.AcAttackVar
	{
		public SlingBladeInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.TargetCursor = null;
		}

		public int TargetId
		{
			get
			{
				return this._targetId;
			}
			set
			{
				this._targetId = value;
			}
		}

		public Vector3 TargetPos
		{
			get
			{
				// Same caching rule as the other cursor-based infos: the ring center is used only
				// until a target is first set.
				if (this._targetId != -1)
				{
					this._targetPos = SeqBattle.GetCharaPosi(this._targetId);
				}
				return this._targetPos;
			}
		}

		public TargetAim TargetCursor;

		private int _targetId = -1;

		private Vector3 _targetPos = NIKU.RING_CENTER_POS3;
	}

	private partial class HandshakeInfo : ChrBall.AcAttackVar
	{
		public ChrStatus targetStatus;

		public ChrBall.ComboSkillEffect<HandshakeEffect> HandshakeObject;

		/// <summary>
		/// Offset and side flag for standing beside the handshake target, in the same form as
		/// IronPillarBrandishInfo's.
		/// </summary>
		public Vector3 standOffset;

		public bool isLeftStand;
	}
}
