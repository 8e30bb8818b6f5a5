/*
 * Holds the per-run state and rank tables behind ChrBall's combo attacks. Most holders derive from
 * AcAttackVar and read its comboRank and myStatus. Others keep their own Rank, clamped to 1..4.
 * Rank-keyed dictionaries with keys 1 to 4 turn a rank into sizes, radii and scales, and many
 * getters compute their value again from the character's current position on each read. Cleanup
 * methods destroy the spawned effect object and drop their references to it. The crow-beak and
 * weapon-attack holders start their stages as coroutines on the owning ball, passing themselves
 * along as the shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChrBall : UIPartsBase
{
	private partial class CrowBeakExecutionData : ChrBall.AcAttackVar
	{
		/// <summary>
		/// Starts the crow-beak post stage as a coroutine on myBall and passes this object in, so
		/// the coroutine reads and writes this same state. The returned Coroutine lets the caller
		/// yield until the stage ends. The method is virtual so the weapon-attack subclass can
		/// route to its own post stage.
		/// </summary>
		public virtual Coroutine PostExecution()
		{
			return this.myBall.StartCoroutine(this.myBall._CrowBeak_PostExecution(this));
		}
	}

	/// <summary>
	/// Plain holder for one bullet shot from an initiator position toward a receiver position.
	/// bulletId starts at -1, and the constants fix one bullet of size 50 at speed 9.
	/// </summary>
	private class TurbinStormExecutionData
	{
		public const float BULLET_SIZE = 50f;

		public const int NUMBER_OF_BULLET = 1;

		public const float BULLET_SPEED = 9f;

		public Vector2 initiatorPosition;

		public Vector2 receiverPosition;

		public GameObject bulletPrefab;

		/// <summary>
		/// Scale grows by 0.25 per rank, from 1 at rank 1 to 1.75 at rank 4. Example: rank 3 gives
		/// 1.5. Only keys 1 to 4 exist.
		/// </summary>
		public static readonly Dictionary<int, float> BULLET_SCALE_RATE_DICT = new Dictionary<int, float>
		{
			{
				1,
				1f
			},
			{
				2,
				1.25f
			},
			{
				3,
				1.5f
			},
			{
				4,
				1.75f
			}
		};

		public int bulletId = -1;

		/// <summary>
		/// Each instance builds its own CoTurbinStorm, while the elk-horn holder below shares one
		/// static setting.
		/// </summary>
		public ComboSetting comboSetting = new CoTurbinStorm();
	}

	/// <summary>
	/// Keeps its own rank instead of deriving from AcAttackVar. It also holds the attacker's status
	/// and start position, the spawned skill object with its animation and bullet parts, two border
	/// points, and the in-range target list.
	/// </summary>
	private class ElkHornScissorsExecutionData
	{
		private int rank = 1;

		/// <summary>
		/// One instance is shared by every elk-horn holder and is only read to get the hit length
		/// for a rank.
		/// </summary>
		private static readonly CoElkHornScissors setting = new CoElkHornScissors();

		/// <summary>
		/// Horn scale rises by 0.5 per rank: 1, 1.5, 2, 2.5. Values are stored as shielded_float
		/// and cast back to float in HornScale.
		/// </summary>
		private static readonly Dictionary<int, shielded_float> rankToHornScale = new Dictionary<int, shielded_float>
		{
			{
				1,
				1f
			},
			{
				2,
				1.5f
			},
			{
				3,
				2f
			},
			{
				4,
				2.5f
			}
		};

		public ChrStatus initiatorStatus;

		public Vector3 initiatorStartingPosition;

		public bool isWeaknessHit;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public AbstractAnimatedObject skillAnimation;

		public BulletBase skillBase;

		public Vector2 leftSideBorder;

		public Vector2 rightSideBorder;

		/// <summary>
		/// Created empty with each holder, so code can add hits without a null check.
		/// </summary>
		public List<SeqBattle.SimpleHitInformation> inRangeTargetInfoList = new List<SeqBattle.SimpleHitInformation>();

		public int targetId;

		public ChrStatus targetStatus;

		/// <summary>
		/// Rank is clamped to 1..4, which keeps every rank-keyed dictionary lookup within its keys.
		/// </summary>
		public int Rank
		{
			get
			{
				return this.rank;
			}
			set
			{
				// Example: assigning 0 stores 1, and assigning 6 stores 4.
				this.rank = Mathf.Clamp(value, 1, 4);
			}
		}

		public float AttackRange
		{
			get
			{
				// The combo setting is indexed from zero, so rank 1 reads index 0.
				return ElkHornScissorsExecutionData.setting.GetComboHitLen(this.Rank - 1);
			}
		}

		public float HornScale
		{
			get
			{
				// The cast converts the stored shielded_float to float. Example: rank 2 gives 1.5.
				return (float)ElkHornScissorsExecutionData.rankToHornScale[this.Rank];
			}
		}

		/// <summary>
		/// Also drops the animation and bullet references, since they belong to the destroyed
		/// object.
		/// </summary>
		public void CleanExecutionData()
		{
			// Skipping everything when no object exists means a second call does nothing. The
			// animation and bullet references are cleared only inside this branch.
			if (this.skillObject != null)
			{
				this.skillAnimation = null;
				this.skillBase = null;
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
		}
	}

	/// <summary>
	/// Constants only. The bullet stretches along Y by the rank (1 to 4 times) while X and Z stay
	/// at 1, and the base move and width are doubles.
	/// </summary>
	private class TeiohJabarashuParameter
	{
		public static readonly Dictionary<int, Vector3> TeiohJabarashuBulletScale = new Dictionary<int, Vector3>
		{
			{
				1,
				new Vector3(1f, 1f, 1f)
			},
			{
				2,
				new Vector3(1f, 2f, 1f)
			},
			{
				3,
				new Vector3(1f, 3f, 1f)
			},
			{
				4,
				new Vector3(1f, 4f, 1f)
			}
		};

		public const double BulletBaseMove = 150.0;

		public const double BulletBaseWidth = 18.0;
	}

	/// <summary>
	/// Keeps its own clamped rank, caches the attacker's id, status, ball, start position and size
	/// in Initialize, and holds the spawned skill object. Both flags start true.
	/// </summary>
	private class MantarouAirExecutionData
	{
		/// <summary>
		/// Radii are not evenly spaced: the steps are 15, 27.5 and 30. Example: rank 3 gives 160.
		/// </summary>
		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{
				1,
				117.5f
			},
			{
				2,
				132.5f
			},
			{
				3,
				160f
			},
			{
				4,
				190f
			}
		};

		public const int NumberOfOrbit = 2;

		public const float ToAndFroOrbitTime = 0.6f;

		public const float OrbitTime = 0.4f;

		public const float NormalizeChrBase = 2.5510204f;

		public int atkId;

		public ChrStatus atkStatus;

		public ChrBall atkBall;

		public Vector3 atkStartPos;

		/// <summary>
		/// Zero until Initialize sets it from the character size.
		/// </summary>
		private float atkScale;

		public int totalDamage;

		public bool isPreparationOk = true;

		public bool isInMotion = true;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public BulletBase skillBase;

		private int rank = 1;

		/// <summary>
		/// Clamped to 1..4 so SpinRadius always finds a key.
		/// </summary>
		public int Rank
		{
			get
			{
				return this.rank;
			}
			set
			{
				this.rank = Mathf.Clamp(value, 1, 4);
			}
		}

		public float SpinRadius
		{
			get
			{
				return MantarouAirExecutionData.RankToRadiusDictionary[this.Rank];
			}
		}

		/// <summary>
		/// Example: a character size of 0.56 gives 1; a size of 1.12 gives 0.5. A size of zero, for
		/// example before Initialize runs, gives infinity.
		/// </summary>
		public float RadiusAdjustment
		{
			get
			{
				return 0.56f / this.atkScale;
			}
		}

		/// <summary>
		/// Caches the attacker's start position and size here; later moves do not update them.
		/// </summary>
		public void Initialize(int atkId)
		{
			this.atkId = atkId;
			// The ball is read from the returned status on the next line, so the id must resolve
			// to a status.
			this.atkStatus = SeqBattle.GetChrStatus(this.atkId);
			this.atkBall = this.atkStatus.chrBall;
			this.atkStartPos = this.atkStatus.nowpos;
			this.atkScale = RingCashManager.GetCharaSize(this.atkId);
		}

		/// <summary>
		/// Unlike the elk-horn cleanup, this also drops skillPrefab, so the prefab must be assigned
		/// again before the next run.
		/// </summary>
		public void CleanExecutionData()
		{
			this.skillBase = null;
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}
	}

	/// <summary>
	/// Stand-alone holder that does not derive from AcAttackVar. Initialize reads the character
	/// from RingStatus.Instance.ChrList rather than from SeqBattle. bulletId starts at -1 and the
	/// positions start at zero.
	/// </summary>
	private class ScrewDriverInfo
	{
		public const int HitCount = 5;

		public const float ShotDir = -90f;

		public const float BulletHitAreaRadius = 32f;

		public ChrStatus myStatus;

		public ChrBall myBall;

		public Vector3 targetPos = Vector3.zero;

		public int bulletId = -1;

		public Vector3 initialPos = Vector3.zero;

		public Vector3 bulletVanishPos = Vector3.zero;

		public GameObject belmondObj;

		public GameObject bulletObj;

		public GameObject warsmanObj;

		public void Initialize(int myChrId)
		{
			// ChrList is indexed directly by the character id.
			this.myStatus = RingStatus.Instance.ChrList[myChrId];
			this.myBall = this.myStatus.chrBall;
			this.initialPos = this.myStatus.nowpos;
		}
	}

	public class DiamondDust2Info : ChrBall.AcAttackVar
	{
		/// <summary>
		/// A static field, so the value is shared by every DiamondDust2Info rather than held per
		/// run.
		/// </summary>
		public static int BulletNum = 2;

		/// <summary>
		/// X and Y scale together while Z stays 1. Rank 2 is unscaled, rank 1 shrinks to 0.9, and
		/// rank 4 grows to 1.3.
		/// </summary>
		public static readonly Dictionary<int, Vector3> RankBulletScaleDict = new Dictionary<int, Vector3>
		{
			{
				1,
				new Vector3(0.9f, 0.9f, 1f)
			},
			{
				2,
				new Vector3(1f, 1f, 1f)
			},
			{
				3,
				new Vector3(1.1f, 1.1f, 1f)
			},
			{
				4,
				new Vector3(1.3f, 1.3f, 1f)
			}
		};

		public List<ChrBall.DiamondDust2BulletInfo> bulletInfoList = new List<ChrBall.DiamondDust2BulletInfo>();

		/// <summary>
		/// comboRank is used straight as a key; any value outside 1..4 throws KeyNotFoundException.
		/// The same holds for the other comboRank lookups in this file.
		/// </summary>
		public Vector3 GetBulletScale()
		{
			return ChrBall.DiamondDust2Info.RankBulletScaleDict[this.comboRank];
		}
	}

	/// <summary>
	/// Record for one bullet. The constructor always overwrites the -1 default id.
	/// </summary>
	public class DiamondDust2BulletInfo
	{
		public bool isVertical;

		public int id = -1;

		public GameObject gameObj;

		public DiamondDust2BulletInfo(int _id, bool _isVertical)
		{
			this.id = _id;
			this.isVertical = _isVertical;
		}
	}

	public class DevilSharkInfo : ChrBall.AcAttackVar
	{
		private const float BaseSize = 70f;

		/// <summary>
		/// Built per instance rather than static. The middle ranks give 105 and 122.5.
		/// </summary>
		private readonly Dictionary<int, float> rankHitAreaWidthDict = new Dictionary<int, float>
		{
			{
				1,
				70f * 1.25f
			},
			{
				2,
				70f * 1.5f
			},
			{
				3,
				70f * 1.75f
			},
			{
				4,
				70f * 2f
			}
		};

		public static int BulletNum = 2;

		public List<ChrBall.DevilSharkBulletInfo> bulletInfoList = new List<ChrBall.DevilSharkBulletInfo>();

		/// <summary>
		/// Width is 70 times 1.25 to 2 by rank: 87.5 at rank 1 and 140 at rank 4.
		/// </summary>
		public float hitAreaWidth
		{
			get
			{
				return this.rankHitAreaWidthDict[this.comboRank];
			}
		}
	}

	public class DevilSharkBulletInfo
	{
		public int id = -1;

		public Vector3 startPos;

		public Vector3 endPos;

		public GameObject gameObj;

		/// <summary>
		/// The path is fixed at construction from the attacker's position at that moment, so a
		/// bullet built later uses the newer position.
		/// </summary>
		public DevilSharkBulletInfo(int _id, bool _isFirst, ChrBall.DevilSharkInfo _execInfo)
		{
			this.id = _id;
			this.SetStartEnd(_isFirst, _execInfo);
		}

		/// <summary>
		/// Sets a diagonal path through this character, cut off by the nearer of the two borders it
		/// would cross. The first bullet runs from lower right to upper left, the second from lower
		/// left to upper right. Example: at x=0 and y=100, the right border is 290 away and the top
		/// is 350 away, so the upper-left end lies 290 along (-1, 1).
		/// </summary>
		private void SetStartEnd(bool _isFirst, ChrBall.DevilSharkInfo _execInfo)
		{
			// Distances from this character to the left edge at x -290 (a), the right edge at x
			// 290 (b), the line y 450 (b2) and the DEAD_ANGLE_LEFT line (b3). Each direction
			// vector below has components of plus or minus 1 and is not normalized. Multiplying it
			// by a distance d therefore moves d along both x and y, so the smaller of the two
			// relevant distances stops the path at the first border reached.
			float a = Mathf.Abs(-290f - _execInfo.myStatus.nowpos.x);
			float b = Mathf.Abs(290f - _execInfo.myStatus.nowpos.x);
			float b2 = Mathf.Abs(450f - _execInfo.myStatus.nowpos.y);
			float b3 = Mathf.Abs(DEAD_ANGLE_LEFT - _execInfo.myStatus.nowpos.y);
			if (_isFirst)
			{
				// Start goes down-right, limited by the right edge and the lower line. End goes
				// up-left, limited by the left edge and the top. The Vector2 result is stored into
				// a Vector3 with z 0.
				this.startPos = _execInfo.myStatus.nowpos2 + new Vector2(1f, -1f) * Mathf.Min(b, b3);
				this.endPos = _execInfo.myStatus.nowpos2 + new Vector2(-1f, 1f) * Mathf.Min(a, b2);
				return;
			}
			// Second bullet mirrors the first. Example: at x 100 and y 100, b is 190 and b2 is
			// 350, so the end is 190 along (1, 1), at (290, 290).
			this.startPos = _execInfo.myStatus.nowpos2 + new Vector2(-1f, -1f) * Mathf.Min(a, b3);
			this.endPos = _execInfo.myStatus.nowpos2 + new Vector2(1f, 1f) * Mathf.Min(b, b2);
		}
	}

	public class GroundImpactInfo : ChrBall.AcAttackVar
	{
		private const float BaseSize = 70f;

		/// <summary>
		/// Length is 70 times (rank + 1): 140, 210, 280, 350.
		/// </summary>
		private static readonly Dictionary<int, float> RankBulletLengthDict = new Dictionary<int, float>
		{
			{
				1,
				140f
			},
			{
				2,
				210f
			},
			{
				3,
				280f
			},
			{
				4,
				350f
			}
		};

		/// <summary>
		/// Width is 70 times (1 + 0.25 times (rank - 1)): 70, 87.5, 105, 122.5.
		/// </summary>
		private static readonly Dictionary<int, float> RankBulletWidthDict = new Dictionary<int, float>
		{
			{
				1,
				70f
			},
			{
				2,
				87.5f
			},
			{
				3,
				105f
			},
			{
				4,
				122.5f
			}
		};

		public float angleZ
		{
			get;
			set;
		}

		public float bulletLength
		{
			get
			{
				return ChrBall.GroundImpactInfo.RankBulletLengthDict[this.comboRank];
			}
		}

		public float bulletWidth
		{
			get
			{
				return ChrBall.GroundImpactInfo.RankBulletWidthDict[this.comboRank];
			}
		}

		/// <summary>
		/// Ratio of the bullet width to 140. Example: rank 1 (width 70) gives 0.5, so wareSize is
		/// 35.
		/// </summary>
		public float wareScale
		{
			get
			{
				return this.bulletWidth / 140f;
			}
		}

		public float wareSize
		{
			get
			{
				// Because 70 is half of 140, this equals half the bullet width. Example: rank 4
				// gives 61.25.
				return this.wareScale * 70f;
			}
		}

		/// <summary>
		/// Length minus half the width. Example: rank 1 gives 140 - 35 = 105.
		/// </summary>
		public float bulletEndLength
		{
			get
			{
				// Example: rank 4 gives 350 - 61.25 = 288.75.
				return this.bulletLength - this.bulletWidth / 2f;
			}
		}

		/// <summary>
		/// Returns true whatever the target's position.
		/// </summary>
		public bool isTargetRight
		{
			get
			{
				return true;
			}
		}

		public GroundImpactEffect effect
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Mist blown from the attacker toward targetPosition. The radius comes from the rank, the body
	/// scale from the character size, and the direction and angle are recomputed from the current
	/// position on each read.
	/// </summary>
	private class MurderMistExecutionData : ChrBall.AcAttackVar
	{
		public const float BlowTime = 1f;

		public const float TotalScaleApplied = 0.392f;

		public const float PoisonMistAngle = 30f;

		public const float OffsetToMouth = 140f;

		public const float MistBaseRadius = 280f;

		/// <summary>
		/// Radius is 70 times (rank + 2): 210 at rank 1 up to 420 at rank 4. The gas and nose
		/// holders below use the same values.
		/// </summary>
		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{
				1,
				210f
			},
			{
				2,
				280f
			},
			{
				3,
				350f
			},
			{
				4,
				420f
			}
		};

		public List<SeqBattle.MurderMistHitInfo> hitInfoList = new List<SeqBattle.MurderMistHitInfo>();

		/// <summary>
		/// Zero until Initialize runs, so BodyScaleFromDefault reads 0 before then.
		/// </summary>
		private float myScale;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public Combo_5501 skillBase;

		public Vector2 targetPosition;

		public bool isPreparationOk = true;

		public float BlowRadius
		{
			get
			{
				return ChrBall.MurderMistExecutionData.RankToRadiusDictionary[this.comboRank];
			}
		}

		/// <summary>
		/// Relative to a base size of 0.56. Example: a size of 0.7 gives 1.25.
		/// </summary>
		public float BodyScaleFromDefault
		{
			get
			{
				return this.myScale / 0.56f;
			}
		}

		public Vector2 DirectionToTarget
		{
			get
			{
				// Uses the attacker's current position, so the result follows the attacker if it
				// moves. Unity's normalized returns the zero vector when the two points coincide.
				return (this.targetPosition - this.myStatus.nowpos2).normalized;
			}
		}

		/// <summary>
		/// Adds 90 degrees to the direction angle. The gas variant below subtracts 90 instead, and
		/// the nose variant uses the angle unchanged.
		/// </summary>
		public float AngleToTarget
		{
			get
			{
				return this.DirectionToTarget.GetAngle() + 90f;
			}
		}

		/// <summary>
		/// The base call runs first; the size lookup then reads myChrId rather than the argument.
		/// </summary>
		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.myScale = RingCashManager.GetCharaSize(this.myChrId);
		}

		public void CleanExecutionData()
		{
			this.skillBase = null;
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}
	}

	/// <summary>
	/// Spinning saw with a rank-based radius and a Combo_5601 script. Its cleanup stops the
	/// script's movement before destroying the object.
	/// </summary>
	private class HandSawExecutionData : ChrBall.AcAttackVar
	{
		public const float OneRotationTime = 1.5f;

		public const float TotalScaleApplied = 0.392f;

		/// <summary>
		/// Radius is 35 times (rank + 2): 105, 140, 175, 210.
		/// </summary>
		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{
				1,
				105f
			},
			{
				2,
				140f
			},
			{
				3,
				175f
			},
			{
				4,
				210f
			}
		};

		private float myScale;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public Combo_5601 skillBase;

		public bool isPreparationOk = true;

		public float SpinRadius
		{
			get
			{
				return ChrBall.HandSawExecutionData.RankToRadiusDictionary[this.comboRank];
			}
		}

		public float BodyScaleFromDefault
		{
			get
			{
				return this.myScale / 0.56f;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.myScale = RingCashManager.GetCharaSize(this.myChrId);
		}

		/// <summary>
		/// skillBase must be set before this is called, since it is dereferenced without a null
		/// check, unlike the other cleanup methods.
		/// </summary>
		public void CleanExecutionData()
		{
			// The movement is stopped while the script is still referenced, before the object that
			// holds it is destroyed.
			this.skillBase.StopMovement();
			this.skillBase = null;
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}
	}

	/// <summary>
	/// Constants only. The hit area grows 90, 110, 130, 160 and the prefab scale 1, 1.2, 1.45,
	/// 1.75, both keyed by rank 1 to 4.
	/// </summary>
	private class SpiderWebBellConst
	{
		public const float speedDownRate = 0.1f;

		public const int speedDownTurn = 2;

		public static readonly Dictionary<int, float> hitAreaDic = new Dictionary<int, float>
		{
			{
				1,
				90f
			},
			{
				2,
				110f
			},
			{
				3,
				130f
			},
			{
				4,
				160f
			}
		};

		public static readonly Dictionary<int, float> prefabScaleDic = new Dictionary<int, float>
		{
			{
				1,
				1f
			},
			{
				2,
				1.2f
			},
			{
				3,
				1.45f
			},
			{
				4,
				1.75f
			}
		};
	}

	/// <summary>
	/// EffectObject and EffectScript start null, and HitIDList starts empty.
	/// </summary>
	private class SpiderWebBellParams : ChrBall.AcAttackVar
	{
		public List<int> HitIDList;

		public GameObject EffectObject;

		public SpiderWebBell EffectScript;

		/// <summary>
		/// Lists are created before the base initialization runs.
		/// </summary>
		public SpiderWebBellParams(int _myChrID)
		{
			this.HitIDList = new List<int>();
			base.Initialize(_myChrID);
		}
	}

	/// <summary>
	/// The rate falls as the rank rises, from 0.8 at rank 1 to 0.5 at rank 4, alongside a fixed
	/// count of 3 turns.
	/// </summary>
	private class GiantHandConst
	{
		public const int DEBUFF_TURN_COUNT = 3;

		public static readonly Dictionary<int, float> PowerDownRate = new Dictionary<int, float>
		{
			{
				1,
				0.8f
			},
			{
				2,
				0.7f
			},
			{
				3,
				0.6f
			},
			{
				4,
				0.5f
			}
		};
	}

	private class GiantHandParams
	{
		public int targetID;

		public GameObject handObject;

		public Combo_5801 handScript;

		/// <summary>
		/// Sets targetID to -1; the two references would be null by default anyway.
		/// </summary>
		public GiantHandParams()
		{
			this.targetID = -1;
			this.handObject = null;
			this.handScript = null;
		}
	}

	/// <summary>
	/// Reuses the crow-beak holder and its state but overrides target animation prep, the pre
	/// stage, the no-target stage and the post stage to call weapon-attack routines on the ball.
	/// </summary>
	private class WeaponAttackExecutionData : ChrBall.CrowBeakExecutionData
	{
		public override void AnimPrepWithTarget()
		{
			this.myBall._WeaponAttack_AnimPrepWithTarget(this);
		}

		/// <summary>
		/// Waits a single fixed-update step, with nothing else in the pre-execution stage.
		/// </summary>
		public override Coroutine PreExecution()
		{
			return this.myBall.StartCoroutine(this.WaitForFixedUpdate());
		}

		public override Coroutine NoTargetExecution()
		{
			// With no target, the weapon attack runs the crow-beak no-target routine rather than
			// one of its own.
			return this.myBall.StartCoroutine(this.myBall._CrowBeak_NoTarget(this));
		}

		public override Coroutine PostExecution()
		{
			return this.myBall.StartCoroutine(this.myBall._WeaponAttack_PostExecution(this));
		}

		private IEnumerator WaitForFixedUpdate()
		{
			yield return YieldInstructionCache.WaitForFixedUpdate;
			yield break;
		}
	}

	/// <summary>
	/// Six lists, all created empty in the constructor, so none is null after construction.
	/// </summary>
	private class KagehoushiBodyPressParams
	{
		public List<int> targetIDList;

		public List<GameObject> charaEffectObjectList;

		public List<Combo_6201> charaEffectScriptList;

		public List<UISprite> charaEffectSpriteList;

		public List<GameObject> thunderEffectObjectList;

		public List<UISprite> thunderEffectSpriteList;

		public KagehoushiBodyPressParams()
		{
			this.targetIDList = new List<int>();
			this.charaEffectObjectList = new List<GameObject>();
			this.charaEffectScriptList = new List<Combo_6201>();
			this.charaEffectSpriteList = new List<UISprite>();
			this.thunderEffectObjectList = new List<GameObject>();
			this.thunderEffectSpriteList = new List<UISprite>();
		}
	}

	/// <summary>
	/// Same values as the missile-kick constants below.
	/// </summary>
	private class KagehoushiBodyPressConst
	{
		public const float charaMoveWaitTime = 0.12f;

		public const int targetNum = 2;

		public const string thunderEffectName = "MagnetPowerThunder";

		public const float thunderSizeH = 256f;
	}

	private class KagehoushiMissileKickConst
	{
		public const float charaMoveWaitTime = 0.12f;

		public const int targetNum = 2;

		public const string thunderEffectName = "MagnetPowerThunder";

		public const float thunderSizeH = 256f;
	}

	/// <summary>
	/// Same list layout as the body-press holder above.
	/// </summary>
	private class KagehoushiMissileParams
	{
		public List<int> targetIDList;

		public List<GameObject> charaEffectObjectList;

		public List<Combo_6201> charaEffectScriptList;

		public List<UISprite> charaEffectSpriteList;

		public List<GameObject> thunderEffectObjectList;

		public List<UISprite> thunderEffectSpriteList;

		public KagehoushiMissileParams()
		{
			this.targetIDList = new List<int>();
			this.charaEffectObjectList = new List<GameObject>();
			this.charaEffectScriptList = new List<Combo_6201>();
			this.charaEffectSpriteList = new List<UISprite>();
			this.thunderEffectObjectList = new List<GameObject>();
			this.thunderEffectSpriteList = new List<UISprite>();
		}
	}

	/// <summary>
	/// Two dragons, placed at equal offsets left and right of the attacker, each aim at one of two
	/// targets. comboEffect must be set before the dragon positions or SetTarget are read, since
	/// they dereference it.
	/// </summary>
	private class RisingDragonExecutionData : ChrBall.AcAttackVar
	{
		public const int NumberOfTarget = 2;

		public const float BlankShotAngle = 45f;

		public const double BulletBaseWidth = 20.0;

		private const double BulletBaseLength = 150.0;

		public List<int> bulletIds = new List<int>();

		public GameObject comboObject;

		public Combo_6301 comboEffect;

		public Vector3 leftTarget;

		public Vector3 rightTarget;

		/// <summary>
		/// 150 per rank: rank 4 gives 600.
		/// </summary>
		public double AttackLength
		{
			get
			{
				// Uses the literal 150 rather than BulletBaseLength, though the values match.
				return (double)this.comboRank * 150.0;
			}
		}

		public Vector3 LeftDragonPos
		{
			get
			{
				// Recomputed from the attacker's current position on every read.
				return this.myStatus.nowpos + Vector3.left * this.comboEffect.dragonPosOffset;
			}
		}

		public Vector3 RightDragonPos
		{
			get
			{
				return this.myStatus.nowpos + Vector3.right * this.comboEffect.dragonPosOffset;
			}
		}

		/// <summary>
		/// Orders the two targets so the left-hand dragon gets the left target. Side tests split
		/// the plane by the line from this character through the targets' midpoint; a ChkSide
		/// result of 0 means the point lies on that line.
		/// </summary>
		public void SetTarget(ChrStatus _target1Status, ChrStatus _target2Status, ref Vector3 _leftTargetPos, ref Vector3 _rightTargetPos)
		{
			Vector2 medPoint = NikuMath.GetMedPoint(_target1Status.nowpos2, _target2Status.nowpos2);
			Vector2 nowpos = this.myStatus.nowpos2;
			int target1Side = NikuMath.ChkSide(_target1Status.nowpos2, nowpos, medPoint);
			int target2Side = NikuMath.ChkSide(_target2Status.nowpos2, nowpos, medPoint);
			// The dragon positions are Vector3 and are passed where the other arguments are
			// Vector2, so only x and y take part in the side test.
			int leftDragonSide = NikuMath.ChkSide(this.LeftDragonPos, nowpos, medPoint);
			int rightDragonSide = NikuMath.ChkSide(this.RightDragonPos, nowpos, medPoint);
			bool isTarget1Left = _target1Status.nowpos2.x < this.myStatus.nowpos2.x;
			bool isTarget2Left = _target2Status.nowpos2.x < this.myStatus.nowpos2.x;
			// Both targets lie on the dividing line, so sides cannot decide. The same character
			// picked twice keeps its order; otherwise the target with the smaller x than this
			// character goes left.
			if (target1Side == target2Side && target1Side == 0 && target2Side == 0)
			{
				if (_target1Status.chrid == _target2Status.chrid)
				{
					_leftTargetPos = _target1Status.nowpos;
					_rightTargetPos = _target2Status.nowpos;
				}
				else
				{
					_leftTargetPos = ((!isTarget1Left) ? _target2Status.nowpos : _target1Status.nowpos);
					_rightTargetPos = ((!isTarget1Left) ? _target1Status.nowpos : _target2Status.nowpos);
				}
			}
			else if (leftDragonSide == rightDragonSide && leftDragonSide == 0 && rightDragonSide == 0)
			{
				// Reached when both dragons lie on the dividing line, for example when that line
				// runs horizontally through this character. If the targets lie on opposite sides
				// of this character's x, the one with the smaller x goes left.
				if (isTarget1Left ^ isTarget2Left)
				{
					_leftTargetPos = ((!isTarget1Left) ? _target2Status.nowpos : _target1Status.nowpos);
					_rightTargetPos = ((!isTarget1Left) ? _target1Status.nowpos : _target2Status.nowpos);
				}
				else
				{
					// Both targets on the same side: the target whose x is nearer this character
					// goes left. Example with this character at x 0: targets at -50 and -100 put
					// -50 left, and targets at 50 and 100 put 50 left.
					bool isTarget1RightOfTarget2 = _target1Status.nowpos2.x > _target2Status.nowpos2.x;
					_leftTargetPos = ((!(isTarget1RightOfTarget2 ^ isTarget1Left)) ? _target1Status.nowpos : _target2Status.nowpos);
					_rightTargetPos = ((!(isTarget1RightOfTarget2 ^ isTarget1Left)) ? _target2Status.nowpos : _target1Status.nowpos);
				}
			}
			else
			{
				// General case: the target on the same side of the line as the left dragon goes
				// left, and the other goes right.
				_leftTargetPos = ((leftDragonSide != target1Side) ? _target2Status.nowpos : _target1Status.nowpos);
				_rightTargetPos = ((leftDragonSide != target1Side) ? _target1Status.nowpos : _target2Status.nowpos);
			}
		}

		/// <summary>
		/// Drops the effect reference only when an object exists, then destroys that object.
		/// </summary>
		public void CleanUp()
		{
			if (this.comboObject != null)
			{
				this.comboEffect = null;
				UnityEngine.Object.Destroy(this.comboObject);
				this.comboObject = null;
			}
		}
	}

	private class HenshinPlacardExecutionData : ChrBall.AcAttackVar
	{
		public const int NumberOfObjects = 16;

		public GameObject comboObject;

		public Combo_6401 comboEffect;

		public virtual float AttackLength
		{
			get
			{
				// Passes comboRank as it is. The elk-horn data above passes rank minus 1 to the
				// same kind of setting.
				return ComboClasses.GetComboSetting(Niku.Models.Data.ComboData.Type.HenshinPlacard).GetComboHitLen(this.comboRank);
			}
		}

		/// <summary>
		/// Object length is the attack range minus the character's height, but never below the
		/// effect's base length. The floor only applies once comboEffect is set; before that a
		/// short or negative value can be returned.
		/// </summary>
		public virtual double ObjectLength
		{
			get
			{
				// sizeH is subtracted from the hit length for this rank. Example: a length of 300
				// and a height of 100 give 200 before the floor is applied.
				double objectLength = (double)(this.AttackLength - this.myStatus.sizeH);
				if (this.comboEffect != null && objectLength < this.comboEffect.BaseObjectLength)
				{
					objectLength = this.comboEffect.BaseObjectLength;
				}
				return objectLength;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
		}

		public void CleanUp()
		{
			if (this.comboObject != null)
			{
				this.comboEffect = null;
				UnityEngine.Object.Destroy(this.comboObject);
				this.comboObject = null;
			}
		}
	}

	private class ShieldAttackInfo : ChrBall.AcAttackVar
	{
		public const string ShockwavePrefabName = "Shockwave_White";

		private Vector3 targetPos;

		public Vector3 onRopePos;

		public GameObject skillObject;

		public GameObject shockwaveObject;

		public Common_Shockwave shockwaveEffect;

		public bool isPreparationOk = true;

		private int targetId = -1;

		/// <summary>
		/// Setting the target also records its position at that moment as InitialTargetPos, so
		/// IsTargetOnRight keeps the side the target was on when chosen, even if it moves later.
		/// </summary>
		public int TargetId
		{
			set
			{
				this.targetId = value;
				// Reading TargetPos here also sets LastTargetPos. Assigning -1 records the
				// fallback point (0, 85, 0).
				this.InitialTargetPos = this.TargetPos;
			}
		}

		public Vector3 InitialTargetPos
		{
			get;
			private set;
		}

		public Vector3 LastTargetPos
		{
			get;
			private set;
		}

		/// <summary>
		/// Reading this property also updates LastTargetPos. With no target (-1) it falls back to a
		/// fixed point (0, 85, 0).
		/// </summary>
		public Vector3 TargetPos
		{
			get
			{
				Vector3 lastTargetPos;
				if (this.targetId == -1)
				{
					lastTargetPos = new Vector3(0f, 85f, 0f);
				}
				else
				{
					lastTargetPos = SeqBattle.GetCharaPosi(this.targetId);
				}
				// Updated on each read, so LastTargetPos holds the most recent position returned.
				this.LastTargetPos = lastTargetPos;
				return lastTargetPos;
			}
		}

		public bool IsTargetOnRight
		{
			get
			{
				// A target exactly at x 0 counts as on the right, and so does the no-target
				// fallback point.
				return this.InitialTargetPos.x >= 0f;
			}
		}

		/// <summary>
		/// Grows by half of 70 for each rank: rank 1 gives 70, rank 4 gives 175.
		/// </summary>
		public float ShockwaveRadius
		{
			get
			{
				// Ranks 2 and 3 give 105 and 140.
				return 70f * (0.5f + 0.5f * (float)this.comboRank);
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
		}

		/// <summary>
		/// The two objects are destroyed independently, and shockwaveEffect is cleared even when no
		/// shockwave object exists.
		/// </summary>
		public void CleanExecutionData()
		{
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.shockwaveEffect = null;
			if (this.shockwaveObject != null)
			{
				UnityEngine.Object.Destroy(this.shockwaveObject);
				this.shockwaveObject = null;
			}
		}
	}

	/// <summary>
	/// Gas cloud with the same rank radii and body scale as the mist holder. It uses a backward
	/// offset of -70 and an angle 90 degrees less than the direction.
	/// </summary>
	private class OgeretsuSappouExecutionData : ChrBall.AcAttackVar
	{
		public const float BlowTime = 1f;

		public const float TotalScaleApplied = 0.392f;

		public const float onaraAngle = 30f;

		public const float OffsetToButt = -70f;

		public const float GasBaseRadius = 280f;

		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{
				1,
				210f
			},
			{
				2,
				280f
			},
			{
				3,
				350f
			},
			{
				4,
				420f
			}
		};

		public List<SeqBattle.OgeretsuSappouHitInfo> hitInfoList = new List<SeqBattle.OgeretsuSappouHitInfo>();

		private float myScale;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public Combo_6601 skillBase;

		public Vector2 targetPosition;

		public bool isPreparationOk = true;

		public float BlowRadius
		{
			get
			{
				return ChrBall.OgeretsuSappouExecutionData.RankToRadiusDictionary[this.comboRank];
			}
		}

		public float BodyScaleFromDefault
		{
			get
			{
				return this.myScale / 0.56f;
			}
		}

		public Vector2 DirectionToTarget
		{
			get
			{
				return (this.targetPosition - this.myStatus.nowpos2).normalized;
			}
		}

		public float AngleToTarget
		{
			get
			{
				return this.DirectionToTarget.GetAngle() - 90f;
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.myScale = RingCashManager.GetCharaSize(this.myChrId);
		}

		public void CleanExecutionData()
		{
			this.skillBase = null;
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}
	}

	/// <summary>
	/// Same radius table as the mist and gas holders, with a small forward offset of 17.5 and the
	/// direction angle used as is.
	/// </summary>
	private class NoseChopExecutionData : ChrBall.AcAttackVar
	{
		public const float OffsetToNose = 17.5f;

		private static readonly Dictionary<int, float> RankToRadiusDictionary = new Dictionary<int, float>
		{
			{
				1,
				210f
			},
			{
				2,
				280f
			},
			{
				3,
				350f
			},
			{
				4,
				420f
			}
		};

		public List<SeqBattle.NoseChopHitInfo> hitInfoList = new List<SeqBattle.NoseChopHitInfo>();

		private float myScale;

		public int totalDamage;

		public GameObject skillPrefab;

		public GameObject skillObject;

		public Combo_6701 skillBase;

		public Vector2 targetPosition;

		public bool isPreparationOk = true;

		public float HitRadius
		{
			get
			{
				return ChrBall.NoseChopExecutionData.RankToRadiusDictionary[this.comboRank];
			}
		}

		public float BodyScaleFromDefault
		{
			get
			{
				return this.myScale / 0.56f;
			}
		}

		public Vector2 DirectionToTarget
		{
			get
			{
				return (this.targetPosition - this.myStatus.nowpos2).normalized;
			}
		}

		public float AngleToTarget
		{
			get
			{
				return this.DirectionToTarget.GetAngle();
			}
		}

		public override void Initialize(int _myChrId)
		{
			base.Initialize(_myChrId);
			this.myScale = RingCashManager.GetCharaSize(this.myChrId);
		}

		public void CleanExecutionData()
		{
			this.skillBase = null;
			if (this.skillObject != null)
			{
				UnityEngine.Object.Destroy(this.skillObject);
				this.skillObject = null;
			}
			this.skillPrefab = null;
		}
	}

	private class FistDropConst
	{
		public const string ShockwavePrefabName = "Shockwave_White";

		/// <summary>
		/// Shockwave sizes by rank: 87.5, 100, 118.75, 131.25.
		/// </summary>
		public static readonly Dictionary<int, float> WaveScale = new Dictionary<int, float>
		{
			{
				1,
				87.5f
			},
			{
				2,
				100f
			},
			{
				3,
				118.75f
			},
			{
				4,
				131.25f
			}
		};
	}

	/// <summary>
	/// Like the shield holder's target lookup, but it keeps no last or initial position, and its
	/// target id can be read back.
	/// </summary>
	private class FistDropInfo : ChrBall.AcAttackVar
	{
		private Vector3 targetPos;

		public GameObject shockwaveObject;

		private int targetId = -1;

		/// <summary>
		/// The constructor initializes from the character ID itself, so callers need not call
		/// Initialize.
		/// </summary>
		public FistDropInfo(int _myChrId)
		{
			base.Initialize(_myChrId);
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
				// A target id of -1 falls back to the fixed point (0, 85, 0).
				if (this.targetId == -1)
				{
					result = new Vector3(0f, 85f, 0f);
				}
				else
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				return result;
			}
		}

		/// <summary>
		/// Scales with the character's height: rank 1 gives 1.5 times the height, rank 4 gives 3
		/// times.
		/// </summary>
		public float HitRadiusRate
		{
			get
			{
				// Example: a height of 100 at rank 3 gives 100 times 5 divided by 2, which is 250.
				// Rank 2 gives twice the height.
				return this.myStatus.sizeH * (float)(this.comboRank + 2) / 2f;
			}
		}
	}

	public class SpaceFalconInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// waitCount starts at 0.
		/// </summary>
		public int waitCount;

		public int targetId = -1;

		/// <summary>
		/// Falls back to the ring centre when there is no target.
		/// </summary>
		public Vector3 targetPos
		{
			get
			{
				Vector3 result;
				if (this.targetId != -1)
				{
					result = SeqBattle.GetCharaPosi(this.targetId);
				}
				else
				{
					result = NIKU.RING_CENTER_POS3;
				}
				return result;
			}
		}
	}

	private partial class LongHornBoomerangExecutionInfo : ChrBall.AcAttackVar
	{
		/// <summary>
		/// Holds three projectiles on a circular path set by pathCenter, pathRadius and
		/// pathStartingAngle. bulletIds and isBulletsMoving start empty.
		/// </summary>
		private const int totalProjectile = 3;

		public Niku.Models.Data.ComboData.Type comboType;

		public int targetId = -1;

		public Vector3 targetPos = Vector3.zero;

		public float pathRadius;

		public Vector3 pathCenter;

		public float pathStartingAngle;

		public List<int> bulletIds = new List<int>();

		public GameObject comboObject;

		public Combo_7001 comboEffect;

		public List<bool> isBulletsMoving = new List<bool>();

		/// <summary>
		/// pathRadius divided by PolaNailAttackRadius, so a path of exactly that radius takes 1.
		/// </summary>
		public virtual float ThrowTime
		{
			get
			{
				// Multiplying by 1 leaves the ratio unchanged. Example: a path twice
				// PolaNailAttackRadius gives a throw time of 2.
				return this.pathRadius / PolaNailAttackRadius * 1f;
			}
		}
	}
}
