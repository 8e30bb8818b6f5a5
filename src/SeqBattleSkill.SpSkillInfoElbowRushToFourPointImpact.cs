/*
 * Holds per-skill data for special attacks, nested inside SeqBattle; most classes derive from
 * SpAttackVar1vs1, which pairs an attacker with a receiver, and the Meteor Pushka and Texas
 * Twister classes derive from SpAttackVar1vsNone, which takes only an attacker. Initialize, or a
 * constructor that calls it, fills the base status, ball and id members first and then caches
 * start positions, a skill rank clamped to 1..4, a weak-point flag and per-hit damage. Static
 * tables keyed by rank 1..4 supply effect scales and hit radii, and constant-only classes hold
 * tuning numbers. CleanExecutionData drops and destroys the effect objects a skill spawned.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class SeqBattle : UIBase
{
	// biancaリング用技攻撃時変数
	private partial class ElbowRushExecutionData : SpAttackVar1vs1
	{
		// 初期化
		public override void Initialize( int _atkId, int _rcvId )
		{
			// The base call must come first, because the lines below read atkStatus, rcvStatus,
			// atkId and rcvId, which it fills.
			base.Initialize( _atkId, _rcvId );

			atkStartPos = atkStatus.nowpos;
			rcvStartPos = rcvStatus.nowpos;
			rcvScale = RingCashManager.GetCharaSize( rcvId );
			atkScale = RingCashManager.GetCharaSize( atkId );

			// The receiver id is passed before the attacker id. The damage on the next line
			// depends on this flag, so the two lines must stay in this order.
			isHitWeak = ChkHitWeak( rcvId, atkId, -1, true, false, false );
			skillDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( rcvId, isHitWeak );

			atkRank = StageDataManager.Instance.GetCharaSkillRank1( atkId );
			// Clamping keeps the rank inside the 1..4 keys that the rank tables in this file use,
			// so a stored rank of 0 becomes 1 and a rank of 6 becomes 4.
			atkRank = Mathf.Clamp( atkRank, 1, 4 );

			// Resets the hit counter so that a reused instance does not carry hits over from an
			// earlier use; IncreaseHit counts up from here.
			totalHit = 0;
		}

		public void IncreaseHit()
		{
			totalHit++;
		}

		/// <summary>
		/// 便利変数の解放
		/// </summary>
		public void CleanExecutionData()
		{
			// Unity's bool operator on UnityEngine.Object is false both for null and for an
			// already destroyed object, so a second call, or a call after the scene has torn the
			// object down, does nothing.
			if ( atkSkillObj )
			{
				if ( atkSkillAnim )
				{
					atkSkillAnim = null;
				}

				// Object.Destroy is deferred to the end of the frame, so the field is cleared
				// right away to stop later code from touching the object while it waits to be
				// removed.
				Destroy( atkSkillObj );
				atkSkillObj = null;
			}
		}
	}
	// wafers_rush用技攻撃時変数
	private class WafersPressInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Hit-area size for each clamped skill rank: rank 1 gives 100 and rank 4 gives 200.
		/// Reading a rank that is not a key throws KeyNotFoundException.
		/// </summary>
		public static readonly Dictionary< int, float > RankHitAreaDict = new Dictionary< int, float >()
		{
			{ 1, 100.0f },
			{ 2, 125.0f },
			{ 3, 155.0f },
			{ 4, 200.0f }
		};

		public int skillDamage;
		public bool isHitWeakPoint;

		public WafersPressBottomEffect wafersPressBottomEffect; //弾エフェクトスクリプト
		public GameObject transformObj; //バーコード出現エフェクト
		public GameObject bottomObj;	//弾エフェクト(ひしゃげバーコード)

		/// <summary>
		/// 弱点ヒットチェック
		/// </summary>
		public void CheckWeakPointHit()
		{
			// Reads the global skill-hit and skill-user ids from SeqBattle.Instance at call time,
			// not this instance's atkId and rcvId, so it must run while those globals describe
			// this attack.
			isHitWeakPoint = SeqBattle.ChkHitWeak( SeqBattle.Instance.G_SklHitID, SeqBattle.Instance.G_SklUseID, -1, true, false, false );
			skillDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( SeqBattle.Instance.G_SklHitID, isHitWeakPoint );
		}
	}

	// 乱気流ギガブラスター用技攻撃時変数
	private class HurricaneGigaBlasterInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Four corner posts in the order top-right, top-left, bottom-left, bottom-right. Each
		/// point is shifted down by 10, so the top-right post is really (255, 400) and the
		/// bottom-left one is (-255, -190).
		/// </summary>
		private static readonly List< Vector3 > PostPositionList = new List< Vector3 >() {
			new Vector3( +255.0f, +410.0f ) + Vector3.down * 10.0f, // 右上
			new Vector3( -255.0f, +410.0f ) + Vector3.down * 10.0f, // 左上
			new Vector3( -255.0f, -180.0f ) + Vector3.down * 10.0f, // 左下
			new Vector3( +255.0f, -180.0f ) + Vector3.down * 10.0f, // 右下
		};

		/// <summary>
		/// The same four corners, pushed 60 units further out on each axis and shifted down by 10
		/// in the same way. For example, top-right becomes (315, 460).
		/// </summary>
		private static readonly List< Vector3 > OutPostPositionList = new List< Vector3 >() {
			new Vector3( +315.0f, +470.0f ) + Vector3.down * 10.0f, // 右上
			new Vector3( -315.0f, +470.0f ) + Vector3.down * 10.0f, // 左上
			new Vector3( -315.0f, -240.0f ) + Vector3.down * 10.0f, // 左下
			new Vector3( +315.0f, -240.0f ) + Vector3.down * 10.0f, // 右下
		};

		public HurricaneGigaBlasterEffect zanzouEffect;

		/// <summary>
		/// 敵がリング上右か
		/// </summary>
		public bool IsEnemyRingRight
		{
			get
			{
				// An x of exactly 0.0 counts as the left side, because the test is strict.
				return 0.0f < rcvInitialPos.x;
			}
		}

		/// <summary>
		/// リング左右種別値
		/// </summary>
		public int EnemyRingRightLeft
		{
			get
			{
				// Maps the side to an index: 0 when the enemy is on the right and 1 when it is on
				// the left.
				return IsEnemyRingRight ? 0 : 1;
			}
		}

		/// <summary>
		/// スクリプト値：1回ヒットダメージ量
		/// </summary>
		public int SkillDamage { get; set; }

		/// <summary>
		/// スクリプト値：弱点ヒットフラグ
		/// </summary>
		public bool IsHitWeakPoint { get; set; }

		/// <summary>
		/// スクリプト値：入力したダメージ量
		/// </summary>
		public int TotalDamage { get; set; }

		/// <see cref="SpAttackVar1vs1.Initialize(int, int)"/>
		public override void Initialize( int _atkId, int _rcvId )
		{
			base.Initialize( _atkId, _rcvId );

			// Clears the values the skill script writes, so that a reused instance starts from
			// zero damage and no weak-point hit.
			SkillDamage = 0;
			IsHitWeakPoint = false;
			TotalDamage = 0;
		}

		/// <summary>
		/// 弱点ヒットしているかを判定して、リザルト値に格納する
		/// </summary>
		public void CheckWeakPointHit()
		{
			// Same order as the other skills: the weak-point check runs first and its result then
			// picks the per-hit damage, using the global hit and use ids as they stand at call
			// time.
			IsHitWeakPoint = SeqBattle.ChkHitWeak( SeqBattle.Instance.G_SklHitID, SeqBattle.Instance.G_SklUseID, -1, true, false, false );
			SkillDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( SeqBattle.Instance.G_SklHitID, IsHitWeakPoint );
		}

		/// <summary>
		/// posListからindexを指定して、位置情報を取得する
		/// </summary>
		public static Vector3 GetPostPosition( int index )
		{
			// The modulo wraps any index of 0 or more around the four corners, so index 5 returns
			// entry 1, the top-left post at (-255, 400).
			return PostPositionList[ index % PostPositionList.Count ];
		}

		/// <summary>
		/// outPosListからindexを指定して、位置情報を取得する
		/// </summary>
		public static Vector3 GetOutPostPosition( int index )
		{
			// The modulo uses the inner list's count of 4, which matches the outer list's length,
			// so index 6 returns the outer bottom-left post at (-315, -250).
			return OutPostPositionList[ index % PostPositionList.Count ];
		}
	}

	// Spring_Cyclone用技攻撃時変数
	private class SpringCycloneInfo : SpAttackVar1vs1
	{
		public const float AttackJumpHeight = 250.0f;

		/// <summary>
		/// Shock-wave effect scale for each rank, rising from 1.0 at rank 1 to 2.0 at rank 4.
		/// </summary>
		public static readonly Dictionary< int, Vector3 > ShockWaveScaleDict = new Dictionary< int, Vector3 >() {
			{ 1, Vector3.one * 1.0f },
			{ 2, Vector3.one * 1.3f },
			{ 3, Vector3.one * 1.6f },
			{ 4, Vector3.one * 2.0f },
		};

		private static readonly Dictionary< int, float > ShockWaveHitAreaRadiusDict = new Dictionary< int, float >() {
			{ 1,  78.0f },
			{ 2, 102.0f },
			{ 3, 126.0f },
			{ 4, 156.0f },
		};

		public int GetSkillRank()
		{
			// The rank is read fresh on every call and is not clamped, so
			// GetShockWaveHitAreaRadius handles ranks outside the table itself.
			return StageDataManager.Instance.GetCharaSkillRank1( atkId );
		}

		public float GetShockWaveHitAreaRadius()
		{
			// Fallback radius used when the rank is not one of the keys 1..4. For example, rank 0
			// gives 70 and rank 3 gives 126.
			var result = 70.0f;
			var rank = GetSkillRank();
			if ( ShockWaveHitAreaRadiusDict.ContainsKey( rank ) )
			{
				result = ShockWaveHitAreaRadiusDict[ rank ];
			}
			return result;
		}

		public bool IsEnemyRight
		{
			get
			{
				// Compares the attacker's and receiver's starting x values, so the result does not
				// change while the characters move. Equal x counts as the enemy being on the left.
				return atkInitialPos.x < rcvInitialPos.x;
			}
		}

		public float RightOrLeft
		{
			get
			{
				// Gives a sign for mirroring horizontal offsets and angles: +1 when the enemy is
				// on the right and -1 when it is on the left.
				return IsEnemyRight ? +1 : -1;
			}
		}

		public Vector3 EnemyOffset { get; set; }
		public float EnStartAngle { get; set; }
		public int SkillDamage { get; set; }
		public bool IsHitWeakPoint { get; set; }
		public int TotalDamage { get; set; }

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize( _atkId, _rcvId );

			SkillDamage = 0;
			IsHitWeakPoint = false;
			TotalDamage = 0;
		}

		/// <summary>
		/// 弱点ヒットしているかを判定して、リザルト値に格納する
		/// </summary>
		public void CheckWeakPointHit()
		{
			IsHitWeakPoint = SeqBattle.ChkHitWeak( SeqBattle.Instance.G_SklHitID, SeqBattle.Instance.G_SklUseID, -1, true, false, false );
			SkillDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( SeqBattle.Instance.G_SklHitID, IsHitWeakPoint );
		}

		/// <summary>
		/// スクリプト値：対戦相手とのオフセット角度
		/// </summary>
		public float MyHoldOffsetAngle
		{
			get
			{
				// A fixed half-turn, so the held opponent faces away from the attacker.
				return 180.0f;
			}
		}

		/// <summary>
		/// スクリプト値：対戦相手とのオフセット座標
		/// </summary>
		public float MyHoldOffset
		{
			get
			{
				// Pulls the held opponent back by half the attacker's sizeH. For example, a sizeH
				// of 120 gives -60.
				return -atkStatus.sizeH * 0.5f;
			}
		}
	}

	// パワーボム用技攻撃時変数
	private class PowerBombInfo : SpAttackVar1vs1
	{
		public const float AttackJumpHeight = 250.0f;
		public const float AttackJumpSpeed = 5.0f;

		public const float BackJumpHeight = 64.0f;
		public const float BackJumpSpeed = 5.0f;

		public const float HoldJumpSpeed = 8.0f;

		public bool isRight;
		public int rightOrLeft;
		public Vector3 rightOrLeftVector = Vector3.zero;
		public Vector3 holdedEnemyOffset = Vector3.zero;
		public int skillDamage;
		public bool isHitWeakPoint;

		public override void Initialize( int _atkId, int _rcvId )
		{
			base.Initialize( _atkId, _rcvId );
			// The side is taken from the current positions when Initialize runs. Equal x counts as
			// the enemy being on the left, which gives rightOrLeft = -1.
			isRight = atkStatus.nowpos.x < rcvStatus.nowpos.x;
			rightOrLeft = isRight ? +1 : -1;
			rightOrLeftVector = isRight ? Vector3.right : Vector3.left;
			// Puts the held enemy edge to edge with the attacker and slightly lower. For example,
			// an attacker sizeH of 100 and a receiver sizeH of 80 with the enemy on the right give
			// (90, -10).
			float offsetX = rightOrLeft * 0.5f * ( atkStatus.sizeH + rcvStatus.sizeH );
			float offsetY = -0.1f * atkStatus.sizeH;
			holdedEnemyOffset = new Vector3( offsetX, offsetY );
		}

		public void CheckSkillDamage()
		{
			// The damage is truncated to int, and unlike the other skills here no weak-point check
			// takes part in it. The receiver is the global skill-hit id as it stands at call time.
			skillDamage = (int)SeqBattle.Instance.GetSkillDmage( SeqBattle.Instance.G_SklHitID );
		}
	}

	// 乱気流カイ用技攻撃時定数
	private class HurricaneKaiConstant
	{
		public const int StunTurn = 2;
		public const int TurnCount = 3;
		public const float JumpSpeed = 2.0f;
		public static readonly Vector2 JumpHeight = new Vector2( 0.0f, 1000.0f );
	}

	// 乱気流カイ用技攻撃時変数
	private class HurricaneMixerKaiInfo : SpAttackVar1vs1
	{
		public HurricaneMixerKaiInfo( int _atkId, int _rcvId )
		{
			// Calls the virtual Initialize from the constructor, so the status and ball members
			// are filled as soon as the object is created.
			Initialize( _atkId, _rcvId );
		}
	}

	// 弾絶山落とし用技攻撃時変数
	private class DaisetsuzanOtoshiInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Offset to the top of the attacker's jump. It is a Vector2, so it carries no z component.
		/// </summary>
		public static readonly Vector2 JumpTopOffset = new Vector2( 0.0f, 300.0f );

		public static readonly Dictionary< int, Vector3 > ShockWaveScaleDict = new Dictionary<int, Vector3>() {
			{ 1, Vector3.one * 1.0f },
			{ 2, Vector3.one * 1.3f },
			{ 3, Vector3.one * 1.6f },
			{ 4, Vector3.one * 2.0f },
		};

		private static readonly Dictionary< int, float > shockWaveRadiusDict = new Dictionary< int, float >() {
			{ 1,  78.0f },
			{ 2, 102.0f },
			{ 3, 126.0f },
			{ 4, 156.0f },
		};

		/// <summary>
		/// The radius follows the base skillRank through the table, with 70 for a rank that is not
		/// a key. It is virtual so that subclasses can replace it.
		/// </summary>
		public virtual float shockWaveRadius
		{
			get
			{
				var result = 70.0f;
				if ( shockWaveRadiusDict.ContainsKey( skillRank ) )
				{
					result = shockWaveRadiusDict[ skillRank ];
				}
				return result;
			}
		}

		public bool IsEnemyRingRight
		{
			get
			{
				return 0.0f < rcvInitialPos.x;
			}
		}

		public Vector3 EnemyOffset { get; set; }
		public float EnStartAngle { get; set; }
		public int SkillDamage { get; set; }
		public bool IsHitWeakPoint { get; set; }
		public int TotalDamage { get; set; }

		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize( _atkId, _rcvId );

			SkillDamage = 0;
			IsHitWeakPoint = false;
			TotalDamage = 0;
		}

		/// <summary>
		/// 弱点ヒットしているかを判定して、リザルト値に格納する
		/// </summary>
		public void CheckWeakPointHit()
		{
			IsHitWeakPoint = SeqBattle.ChkHitWeak( SeqBattle.Instance.G_SklHitID, SeqBattle.Instance.G_SklUseID, -1, true, false, false );
			SkillDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( SeqBattle.Instance.G_SklHitID, IsHitWeakPoint );
		}

		/// <summary>
		/// 提供エフェクトの初期化
		/// </summary>
		public virtual void InitEffect() { }

		/// <summary>
		/// 提供エフェクト表示
		/// </summary>
		public virtual void ShowEmeraldEffect() { }

		/// <summary>
		/// 提供エフェクト表示
		/// </summary>
		public virtual void ClashEmeraldEffect() { }

		/// <summary>
		/// 提供エフェクトの非表示
		/// </summary>
		public virtual void HideEmeraldEffect() { }

		/// <summary>
		/// エフェクトの解放
		/// </summary>
		public virtual void CleanEffect() { }

		/// <summary>
		/// エメラルド表示中か
		/// </summary>
		public virtual bool isShowEmerald
		{
			// False here, so the plain skill shows no emerald effect.
			get { return false; }
		}

		/// <summary>
		/// 衝撃波攻撃回数
		/// </summary>
		public virtual int shockWaveHitCount
		{
			// The plain skill's shock wave hits three times; the subclass raises this to five.
			get { return 3; }
		}
	}

	// 皇　弾絶山落とし用技攻撃時変数
	private class JigokuDaisetsuzanOtoshiInfo : DaisetsuzanOtoshiInfo
	{
		/// <summary>
		/// Stays null until InitEffect runs, so Show, Hide, Clash and Clean must not be called on
		/// this subclass before then.
		/// </summary>
		public SpSkillEffect<JigokuDaisetsuzanEmeraldEffect> emeraldEffect;

		public override float shockWaveRadius
		{
			// A fixed radius equal to the base table's rank-4 entry, whatever the skill rank is.
			get { return 156.0f; }
		}

		public override void InitEffect()
		{
			// Parents the effect under the scene object named "LayerBOT", found by name, and
			// places it at the receiver's position at the moment this runs.
			emeraldEffect = new SpSkillEffect<JigokuDaisetsuzanEmeraldEffect>( GameObject.Find( "LayerBOT" ) );
			emeraldEffect.transform.localPosition = rcvStatus.nowpos;
		}

		public override void ShowEmeraldEffect()
		{
			emeraldEffect.SetActive( true );
		}

		public override void HideEmeraldEffect()
		{
			emeraldEffect.script.Hide();
		}

		public override void ClashEmeraldEffect()
		{
			emeraldEffect.script.Crash();
		}

		public override void CleanEffect()
		{
			// SafeDestroy is called on the wrapper rather than on Object.Destroy directly.
			emeraldEffect.SafeDestroy();
		}

		public override bool isShowEmerald
		{
			get { return true; }
		}

		public override int shockWaveHitCount
		{
			get { return 5; }
		}
	}

	// Tyrolerリング技攻撃時変数
	private class StandingCamelClutchExecutionData : SpAttackVar1vs1
	{
		public const float ClimbAdjustment = 0.75f;
		public const float DegreeOfContactAdjustment = 0.75f;
		public const float ExecutionTime = 0.15f;
		public const float PullTime = 0.5f;
		public const float AtkCamelClutchAngle = 50.0f;
		public const float RcvCamelClutchAngle = 20.0f;
		/// <summary>
		/// The angles below are in degrees. The attacker and receiver tilts are mirrored by
		/// CamelClutchAngleAdjustment depending on which side the enemy started on.
		/// </summary>
		public const float StandingCamelClutchPullAngle = 15.0f;

		public Vector3 atkStartPos;
		public Vector3 rcvStartPos;

		public GameObject atkSkillObj;              //攻撃キャラエフェクト用オブジェクト
		public StandingCamelClutchBloodSplatter atkSkillAnim;  //攻撃キャラエフェクト
		public BulletBase atkSkillBase;
		public int atkRank;
		public bool isHitWeak;
		public int oneHitDamage;

		public Vector3 atkPivot;
		public Vector3 rcvPivot;

		public Vector3 AtkPos
		{
			get { return this.atkStatus.nowpos; }
		}

		public Vector3 RcvPos
		{
			get { return this.rcvStatus.nowpos; }
		}

		public bool IsEnemyOnRight
		{
			// Uses the start positions, so the side stays fixed for the whole skill even though
			// the characters move.
			get { return this.rcvStartPos.x > this.atkStartPos.x; }
		}

		public float AtkPosAdjustment
		{
			// This sign is the opposite of CamelClutchAngleAdjustment: -1 when the enemy is on the
			// right.
			get { return IsEnemyOnRight ? -1.0f: 1.0f; }
		}

		public float CamelClutchAngleAdjustment
		{
			get { return IsEnemyOnRight ? 1.0f : -1.0f; }
		}

		public float VerticalAdjustment
		{
			// How far the attacker climbs onto the receiver. For example, a receiver sizeH of 200
			// gives 150.
			get { return ClimbAdjustment * rcvStatus.sizeH; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize( int atkId, int rcvId  )
		{
			base.Initialize( atkId, rcvId );

			this.atkStartPos = this.atkStatus.nowpos;
			this.rcvStartPos = this.rcvStatus.nowpos;

			// The rank comes from atkStatus.chrid, not from the atkId argument, and is then
			// clamped to 1..4.
			atkRank = StageDataManager.Instance.GetCharaSkillRank1( atkStatus.chrid );
			atkRank = Mathf.Clamp( atkRank, 1, 4 );

			this.isHitWeak = ChkHitWeak( this.rcvId, this.atkId, -1, true, false, false );
			this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( this.rcvId, this.isHitWeak );
			// totalDamage comes from the receiver's status, while oneHitDamage on the line above
			// depends on the weak-point flag.
			this.totalDamage = rcvStatus.getSklDmage();
		}

		/// <summary>
		/// 便利変数の解放
		/// </summary>
		public void CleanExecutionData()
		{
			// Same teardown pattern as the other skills: atkSkillAnim is cleared only when
			// atkSkillObj is still alive, and the object itself is destroyed at the end of the
			// frame.
			if ( atkSkillObj )
			{
				if ( atkSkillAnim )
				{
					atkSkillAnim = null;
				}

				Destroy( atkSkillObj );
				atkSkillObj = null;
			}
		}
	}

	private class LongHornSwordConstant
	{
		/// <summary>
		/// Rotation values in degrees for the sword's swing, return and hit poses.
		/// </summary>
		public const float FirstRot = -60.0f;
		public const float ReturnStartRot = 30.0f;
		public const float ReceiveRot = 90.0f;
		public const string bloodEffectName = "Particle_Blood";

		// 上に飛ぶときのオフセット
		public static readonly Vector2 jumpPos = new Vector2( 0.0f, 1000.0f );
		// 敵の画像の位置に正三角絵が重なる位置
		public static readonly Vector2 stickPos = new Vector2( 0.0f, 200.0f );
		// 飛ぶ前と戻った後の正三角形のポジション
		public static readonly Vector2 longHornPos = new Vector2( -15.0f, 30.0f );

		/// <summary>
		/// スキルレベルに応じたアタッカー側の回復量
		/// </summary>
		public static readonly Dictionary< int, int > RecoverHPList = new Dictionary< int, int >() {
			{ 1, 10800 }, { 2, 21600 }, { 3, 32400 }, { 4, 43200 }
		};
	}

	// mixerカイリング技攻撃時変数
	private class LongHornSwordInfo : SpAttackVar1vs1
	{
		public LongHornSwordInfo( int _atkId, int _rcvId )
		{
			Initialize( _atkId, _rcvId );
		}
	}

	private class MeteorPushkaInfo : SpAttackVar1vsNone
	{
		public const float SpeedUpRatio = 1.5f;
		public const float ExplosionTremorTime = 0.25f;
		public Vector3 atkStartPos;

		public GameObject atkSkillObj;
		public MeteorPushkaFire atkSkillAnim;
		public int atkRank;

		public Vector3 AtkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector2 AtkOffsetPos
		{
			// Reads the ball's offset on every access, so the value follows any movement of the
			// ball.
			get { return atkBall.GetOffsetPos(); }
		}

		/// <summary>
		/// 変数の初期化
		/// </summary>
		public override void Initialize( int atkId )
		{
			base.Initialize( atkId );

			atkStartPos = atkStatus.nowpos;

			// Caches a rank clamped to 1..4; the base Initialize has already filled atkStatus.
			atkRank = StageDataManager.Instance.GetCharaSkillRank1( atkStatus.chrid );
			atkRank = Mathf.Clamp( atkRank, 1, 4 );
		}

		/// <summary>
		/// 便利変数の解放
		/// </summary>
		public void CleanExecutionData()
		{
			if ( atkSkillObj )
			{
				if ( atkSkillAnim )
				{
					atkSkillAnim = null;
				}

				Destroy( atkSkillObj );
				atkSkillObj = null;
			}
		}
	}

	private class SteamLovomotiveModelConstant
	{
		// 上に飛ぶときのオフセット
		public static readonly Vector2 jumpHeight = new Vector2( 0.0f, 1000.0f );

		/// <summary>
		/// Train scale for each rank, with x and y equal, going from 1.0 at rank 1 to 1.75 at rank
		/// 4.
		/// </summary>
		public static readonly Dictionary< int, Vector2 > trainScale = new Dictionary< int, Vector2 >() {
			{ 1, new Vector2( 1.00f, 1.00f ) },
			{ 2, new Vector2( 1.25f, 1.25f ) },
			{ 3, new Vector2( 1.50f, 1.50f ) },
			{ 4, new Vector2( 1.75f, 1.75f ) }
		};

		/// <summary>
		///  麗子の技(スチームロメトイフー)が当たる範囲
		///  攻撃した時に出るバー君
		/// </summary>
		public static readonly Dictionary< int, float > trainHitArea = new Dictionary< int, float >() {
			{ 1, 105.0f }, { 2, 135.0f }, { 3, 150.0f }, { 4, 190.0f }
		};
	}

	private class SteamLocomotiveModelParames
	{
		// 自分のオブジェクト
		public ChrStatus myStatus;
		public ChrBall   myBall;
		public ChrLife   myLife;

		public SteamLocomotiveModelParames()
		{
			// All three lookups use the global skill-user id as it is at construction, so create
			// this object only after that id is set for the current skill.
			myStatus = SeqBattle.Instance.G_Ring.ChrList[SeqBattle.Instance.G_SklUseID];		// statusを参照して自分のオブジェクトを取得
			myBall   = SeqBattle.Instance.G_ChrBall[ SeqBattle.Instance.G_SklUseID ];  // 自分のballを取得
			myLife = SeqBattle.Instance.G_ChrLife[ SeqBattle.Instance.G_SklUseID ];
		}
	}
	private class DepressionOfStuttgartExecutionData : SpAttackVar1vs1
	{
		public const float ToStartPositionMoveTime = 0.1f;
		public const float JumpTime = 0.25f;
		public const float RcvRotation = 120.0f;

		public const float AtkJumpHeight = 100.0f;

		public const float PullAngle = 10.0f;
		/// <summary>
		/// The finishing pull is larger and faster than a normal pull (30 degrees in 0.1 against 10
		/// degrees in 0.25). pullNumber can count the pulls.
		/// </summary>
		public const float FinishingPullAngle = 30.0f;
		public const float PullTime = 0.25f;
		public const float FinishingPullTime = 0.1f;

		public const float RcvFallAngle = 90.0f;
		public const float RcvFallTime = 0.3f;

		public Vector3 atkStartPos;
		public Vector3 rcvStartPos;

		public GameObject atkSkillObj;				//攻撃キャラエフェクト用オブジェクト
		public DoSCloth atkSkillAnim;			//攻撃キャラエフェクト

		public int atkRank;
		public bool isHitWeak;
		public int oneHitDamage;
		public int pullNumber;

		public Vector3 AtkPos
		{
			get { return this.atkStatus.nowpos; }
		}

		public Vector3 RcvPos
		{
			get { return this.rcvStatus.nowpos; }
		}

		public Vector2 AtkOffsetPos
		{
			get { return this.atkBall.GetOffsetPos(); }
		}

		public Vector2 RcvOffsetPos
		{
			get { return this.rcvBall.GetOffsetPos(); }
		}

		public bool IsEnemyStartOnRight
		{
			get { return this.rcvStartPos.x > this.atkStartPos.x; }
		}

		public float RightLeftAdjustment
		{
			// Sign for mirroring, based on the start positions: +1 when the enemy started to the
			// right of the attacker.
			get { return IsEnemyStartOnRight ? +1.0f : -1.0f; }
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize( int atkId, int rcvId  )
		{
			base.Initialize( atkId, rcvId );

			this.atkStartPos = this.atkStatus.nowpos;
			this.rcvStartPos = this.rcvStatus.nowpos;

			atkRank = StageDataManager.Instance.GetCharaSkillRank1( atkStatus.chrid );
			atkRank = Mathf.Clamp( atkRank, 1, 4 );

			this.isHitWeak = ChkHitWeak( this.rcvId, this.atkId, -1, true, false, false );
			// The weak-point flag must be set before this line, because it chooses the damage per
			// hit.
			this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck( this.rcvId, this.isHitWeak );
			this.totalDamage = rcvStatus.getSklDmage();
		}

		/// <summary>
		/// 便利変数の解放
		/// </summary>
		public void CleanExecutionData()
		{
			if ( atkSkillObj )
			{
				if ( atkSkillAnim )
				{
					atkSkillAnim = null;
				}
				// Destroy is deferred, so the reference is cleared at once to stop a second
				// cleanup or a stale read.
				Destroy( atkSkillObj );
				atkSkillObj = null;
			}
		}
	}

	private class DeathCryOfApacheConstant
	{
		/// <summary>
		/// Bounds of a value range for this skill, stated here without units.
		/// </summary>
		public const int MinValue = 20000;
		public const int MaxValue = 40000;

		public const float damageRateSmall = 1.5f;
		public const float damageRateMedium = 2.3f;
		public const float damageRateBig = 3.0f;

		/// <summary>
		/// Axe scale for each rank, from 0.75 at rank 1 to 1.5 at rank 4.
		/// </summary>
		public static readonly Dictionary< int, float > skillArrowScale = new Dictionary< int, float >()
		{
			{ 1, 0.75f }, // ﾗﾝｸ1時の斧拡大率
			{ 2, 1.0f },  // ﾗﾝｸ2時の斧拡大率
			{ 3, 1.25f }, // ﾗﾝｸ3時の斧拡大率
			{ 4, 1.5f }	// ﾗﾝｸ4時の斧拡大率
		};

		public static readonly Dictionary< int, float > hitArea = new Dictionary< int, float >(){
			{1, 200.0f},	// ﾗﾝｸ1時のバー君
			{2, 270.0f},	// ﾗﾝｸ2時のバー君
			{3, 340.0f},	// ﾗﾝｸ3時のバー君
			{4, 425.0f}};	// ﾗﾝｸ4時のバー君

		/// <summary>
		/// A static field rather than a const, so any change to it is shared by every user for the
		/// rest of the run.
		/// </summary>
		public static double LifeReduceValue = 0.5;
	}

	private class DeathCryOfApacheParames
	{
		public ChrStatus myStatus;
		public ChrBall   myBall;

		public DeathCryOfApacheParames()
		{
			// とりあえず位置情報を使うので、ステータスとボールの取得
			myStatus      = SeqBattle.Instance.G_Ring.ChrList[SeqBattle.Instance.G_SklUseID];
			// Reads the global skill-user id at construction, like SteamLocomotiveModelParames.
			myBall        = SeqBattle.Instance.G_ChrBall[SeqBattle.Instance.G_SklUseID];
		}
	}
	private class DevilKillingMethodConst
	{
		public const string BloodEffectNameLsize = "Particle_Blood_L";
	}

	private class DevilKillingMethodInfo : SpAttackVar1vs1
	{
		public bool hitWeak;		// 弱点ヒットしたか
		public int hitDamage;		// ヒットしたダメ−ジ量
		public int firstDamage;		// 弱点ないの普通のダメ−ジ
		public GameObject uzuObject;		// 技専用渦巻きの保存場所
		public GameObject bloodPrefab;		// 技専用血エフェクトの保存

		public DevilKillingMethodInfo( int _atkId, int _rcvId )
		{
			// Initialize runs first, and the fields below are then reset, so a new instance always
			// starts with no weak hit, zero damage and no effect objects.
			this.Initialize( _atkId, _rcvId );

			hitWeak = false;
			hitDamage = 0;
			firstDamage = 0;
			uzuObject = null;
			bloodPrefab = null;

		}
	}

	// BusterWolfリング技攻撃時変数
	private class TowerBridgeNakedConstant
	{
		public const float CharryAngle = 90.0f;		// 首固めで足を上に上げ掛かる角度
		public const int StunTurn = 2;				// ﾀｰﾝ麻痺の回数
	}

	private class TowerBridgeNakedInfo : SpAttackVar1vs1
	{
		public Vector3 atkPos { get { return this.atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return this.rcvStatus.nowpos; } }
	}

	// JupiterVenusリング技攻撃時変数
	private class JikiArashiDraiverConst
	{
		public const float ThunderSizeH = 256.0f;		// 雷赤画像のサイズ
		public const float ThunderSizeW = 60.0f;
		public const string ThunderEffectName = "MagnetPowerThunder";
		public static readonly Vector2 JumpOffsetPos = new Vector2( 0.0f, 200.0f );
	}

	// JupiterVenusリング技攻撃時変数
	private class JikiArashiDriverInfo : SpAttackVar1vs1
	{
		public GameObject ThunderObject;		// 雷画像の保存場所
		public UISprite ThunderSprite;			// 雷赤画像の保存場所

		public JikiArashiDriverInfo( int _atkId, int _rcvId )
		{
			// Calls the base Initialize directly, skipping any override, and leaves the thunder
			// fields null until the skill assigns them.
			base.Initialize( _atkId, _rcvId );
		}
	}
	// HeavenHellリング技攻撃時変数

	private class TexasTwisterInfo : SpAttackVar1vsNone
	{
		public const float TatsumakiSpeed = 12.75f;
		/// <summary>
		/// Tornado hit radius for each rank. The rank getters below index these tables directly, so
		/// a skillRank outside 1..4 throws KeyNotFoundException.
		/// </summary>
		private static readonly Dictionary< int, float > RankHitAreaRadiusDict = new Dictionary< int, float >() {
			{ 1, 35.0f },
			{ 2, 52.5f },
			{ 3, 70.0f },
			{ 4, 87.5f },
		};

		private static readonly Dictionary< int, Vector3 > RankPrefabScaleDict = new Dictionary<int, Vector3>() {
			{ 1, Vector3.one * 0.5f * 1.0f },
			{ 2, Vector3.one * 0.5f * 1.5f },
			{ 3, Vector3.one * 0.5f * 2.0f },
			{ 4, Vector3.one * 0.5f * 2.5f },
		};

		public GameObject twisterPrefab; //竜巻エフェクト
		public GameObject ropePostPrefab;//縄杭エフェクト
		public TexasTwisterRopePostEffect ropePostEffect; //縄杭エフェクト制御スクリプト
		public bool isFirstHit = true; //1回目のヒットフラグ。ヒット後に増えてもヒット出来るかどうかの設置に使用
		public bool isMoving = true; //移動中かどうか
		public int bulletId = -1; //バレットIDを保持しておくための変数。
		/// <summary>
		/// Ids of the characters currently inside the hit area. A HashSet ignores duplicates, so
		/// adding an id that is already there does not count the character twice.
		/// </summary>
		public HashSet< int > inHitChrIdSet = new HashSet< int >(); //ヒットエリア内にいるキャラクターを保持しておく

		public float twisterHitAreaRadius
		{
			get
			{
				return RankHitAreaRadiusDict[ skillRank ];
			}
		}

		public float ropePostHitAreaRadius
		{
			get
			{
				// The rope-post area is always 70 larger than the tornado's. For example, rank 2
				// gives 52.5 + 70 = 122.5.
				return twisterHitAreaRadius + 70.0f;
			}
		}

		public Vector3 twisterEffectScale
		{
			get
			{
				return RankPrefabScaleDict[ skillRank ];
			}
		}

		public Vector3 ropePostEffectScale
		{
			get
			{
				// Built from the tornado's x scale plus one. For example, rank 2 gives 0.75 + 1 =
				// 1.75 on every axis.
				return Vector3.one * ( twisterEffectScale.x + 1.0f );
			}
		}
	}
	// ElkHornリング技攻撃時変数
	private class ElkHornTempestInfo : SpAttackVar1vs1
	{
		public float throwHeight = 1500.0f;
		public float throwSpeed = 5.0f;
		public float rotationSpeed = 3.0f;

		private static readonly Dictionary< int, float > RankHitSkillRadiusDict = new Dictionary<int, float>() {
			{ 1, 70.0f },
			{ 2, 105.0f },
			{ 3, 140.0f },
			{ 4, 175.0f },
		};
		public GameObject elkHornTempestGameObject;

		public HornTempest elkHornTempest;

		public GameObject hitEffectPrefab;

		private int knockbackValue;
		public override void Initialize( int _atkId, int _rcvId )
		{
			base.Initialize( _atkId, _rcvId );
		}

		/// <summary>
		/// 技のヒット位置取得
		/// </summary>
		public float skillRadius
		{
			get
			{
				// Reads the table directly, so a skillRank outside 1..4 throws instead of falling
				// back to a default.
				return RankHitSkillRadiusDict[ skillRank ];
			}
		}

		/// <summary>
		/// ノックバック判定値
		/// </summary>
		public bool knockbackFlag
		{
			get
			{
				// Each read changes state: the first read returns true, the second false, and so
				// on, so check it once per hit and store the result.
				bool ret = knockbackValue % 2 == 0;
				++knockbackValue;
				return ret;
			}
		}

		private List<int> _otherSts ;

		/// <summary>
		/// 渡す技に当たってない相手のプレイヤー
		/// </summary>
		public List<int> OtherSts
		{
			get
			{
				// Created on first access, so callers never get null from the getter. A null
				// assigned through the setter is replaced by a new empty list on the next read.
				if( _otherSts == null )
				{
					_otherSts = new List<int>();
				}
				return _otherSts;
			}

			set
			{
				_otherSts = value;
			}
		}

	}

	/// <summary>
	/// ビアンカ用技攻撃時変数
	/// </summary>
	private partial class FourPointImpactExecutionData : SpAttackVar1vs1
	{
		public const string EffectName = "FourPointImpact";
		public Vector3 atkStartPos;
		public Vector3 rcvStartPos;

		public GameObject atkSkillObj;              //攻撃キャラエフェクト用オブジェクト
		public FourPointImpactAcceleration atkSkillAnim;        //攻撃キャラエフェクト
		public GameObject atkEfcObj;                //鎌エフェクト用オブジェクト
		public FourPointImpact atkEfcAnim;          //鎌エフェクト

		public int atkRank;

		public int oneHitSkillDamage;
		public List<ChrStatus> rcvTargetList = new List<ChrStatus>();		// 攻撃対象者リスト
		public List<Vector3> shukuchiCoords = new List<Vector3>();			// 残像表示用のソース

		public Vector3 AtkPos
		{
			get { return atkStatus.nowpos; }
		}

		public Vector3 RcvPos
		{
			get { return rcvStatus.nowpos; }
		}

		public Vector2 AtkOffsetPos
		{
			get { return atkBall.GetOffsetPos(); }
		}

		public Vector2 RcvOffsetPos
		{
			get { return rcvBall.GetOffsetPos(); }
		}

		public float ScalingFactor
		{
			// Grows linearly with rank: rank 1 gives 1.0, rank 2 gives 1.5, rank 3 gives 2.0 and
			// rank 4 gives 2.5.
			get { return atkRank * 0.5f+0.5f; }
		}

		public bool IsEnemyOnRightRing
		{
			// Uses the receiver's start x compared with the ring centre at 0; x = 0 counts as the
			// left side.
			get { return rcvStartPos.x > 0.0f; }
		}

		public float ExecutionAngle
		{
			// Uses the outer KUMO_ROT_MOVERT2Z angle when the enemy is on the right side of the
			// ring, and 30 degrees otherwise.
			get { return IsEnemyOnRightRing ? KUMO_ROT_MOVERT2Z : 30.0f; }
		}

		/// <summary>
		/// 変数の初期化
		/// </summary>
		public override void Initialize( int atkId, int rcvId )
		{
			base.Initialize( atkId, rcvId );

			atkStartPos = atkStatus.nowpos;
			rcvStartPos = rcvStatus.nowpos;

			atkRank = StageDataManager.Instance.GetCharaSkillRank1( atkStatus.chrid );
			// The rank must be clamped before ScalingFactor is read, so that the factor stays
			// between 1.0 and 2.5.
			atkRank = Mathf.Clamp( atkRank, 1, 4 );

			// 技のヒット情報を取得
			oneHitSkillDamage = ( int )SeqBattle.Instance.GetSkillDmage( this.rcvId );
		}

		/// <summary>
		/// 便利変数の解放
		/// </summary>
		public void CleanExecutionData()
		{
			// Tears down both effect pairs, the character effect and the scythe effect, each with
			// the same liveness check, so calling this more than once is harmless.
			if ( atkSkillObj )
			{
				if ( atkSkillAnim )
				{
					atkSkillAnim = null;
				}

				Destroy( atkSkillObj );
				atkSkillObj = null;
			}

			if ( atkEfcObj )
			{
				if ( atkEfcAnim )
				{
					atkEfcAnim = null;
				}

				Destroy( atkEfcObj );
				atkEfcObj = null;
			}
		}
	}
}
