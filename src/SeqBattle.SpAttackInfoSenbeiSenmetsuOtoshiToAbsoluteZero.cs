/*
 * Holds the per-skill data for a set of special attacks inside the battle scene. Each holder
 * derives from SpAttackVar1vs1 (an attacker and a receiver) or SpAttackVar1vsNone (attacker only)
 * and runs the base Initialize first, so the attacker and receiver fields it reads (sizes, balls,
 * statuses, initial positions) are filled before use. Initialization then creates the skill's
 * SpSkillEffect objects, parented to a character base, to BulletManager or to a scene transform,
 * and sets ToggleEffectsParam flags for hiding character effects. Hit results, damage and
 * positions are kept as fields for the skill's run, and each holder with a cleanup method
 * SafeDestroys the effects it created once the action ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

//=============================================================================
// バトルシーン
//=============================================================================
public partial class SeqBattle : UIBase
{

	//-----------------------------------------------------
	// 審兵千滅落とし
	//-----------------------------------------------------
	private partial class JudgmentPenaltyKaiInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Collects every character this skill hits, so the same list can be walked again after the
		/// hit pass.
		/// </summary>
		public List<ChrStatus> hitAllChrList = new List<ChrStatus>();
		/// <summary>
		/// Stand distance is 80% of the full contact width; for example, sizes 100 and 80 give an
		/// attackWidth of 180 and a standWidth of 144.
		/// </summary>
		public float standWidth { get { return (atkSize + rcvSize) * 0.8f; } }
		public float attackWidth { get { return atkSize + rcvSize; } }

		/// <summary>
		/// Uses the constructor rather than an Initialize override, so the holder is ready as soon
		/// as it is created.
		/// </summary>
		public JudgmentPenaltyKaiInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
		}
	}

	// SP生成：審兵千滅落とし
	private class SenbeiSenmetsuOtoshiInfo : SpAttackVar1vs1
	{
		// typedef;
		public const int BackPriority = 600;
		/// <summary>
		/// Paired with BackPriority; the two constants give a back and a front layering value for
		/// this skill.
		/// </summary>
		public const int FrontPriority = 700;

		// data
		public SpSkillEffect<SenbeiSenmetsuDiamondTransformation> BodyEfc;
		/// <summary>
		/// Wraps a scene object found by path rather than a newly spawned prefab, so it is bound to
		/// that object in the layer tree.
		/// </summary>
		public SpSkillEffect<CommonBGChange> Background;

		// Process Data
		public bool isWeakHit = false;
		/// <summary>
		/// Together with DirectionMod, marks the receiver's spin; DirectionMod holds the sign of
		/// that spin direction.
		/// </summary>
		public bool spinEnemy = false;
		public int skillDamage;
		// coroutine
		public Coroutine SpinCo;
		/// <summary>
		/// Passed when toggling the other character's effects; Initialize turns BackFire off in it.
		/// </summary>
		public ChrStatus.ToggleEffectsParam AtkParams; //use to toggle other chara's effects
		public int DirectionMod = 1; //for enemy spin

		/// <summary>
		/// The base Initialize must run first because the body effect is parented to atkBall and
		/// reads atkStatus.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			// set bg
			var bgObj = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
			// Looks up the background transform by its path under the instance's transform.
			Background = new SpSkillEffect<CommonBGChange>(bgObj.gameObject, SpSkillEffectPrefabType.Other, "BG");

			//set body
			BodyEfc = new SpSkillEffect<SenbeiSenmetsuDiamondTransformation>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			// Gives the body effect the attacker's status so its script can act on that character.
			BodyEfc.script.UserStatus = atkStatus;

			//set Param
			AtkParams = new ChrStatus.ToggleEffectsParam();
			AtkParams.BackFire = false;
		}

		/// <summary>
		/// Destroys both effects from Initialize; call it once the skill has finished.
		/// </summary>
		public void ClearEffects()
		{
			BodyEfc.SafeDestroy();
			Background.SafeDestroy();
		}
	}

	//-----------------------------------------------------
	// フローズンクラッシャー
	//-----------------------------------------------------

	// SP生成：フローズンクラッシャー
	private class FrozenCrusherInfo : SpAttackVar1vs1
	{
		// const
		public const float RingPostULX = -323f; //top left
		/// <summary>
		/// These four constants give a top-left and a bottom-right ring-post position for this
		/// skill.
		/// </summary>
		public const float RingPostULY = 465f; //top left
		public const float RingPostBRX = 323f; //bottom right
		public const float RingPostBRY = -285f; //bottom right

		// data
		public SpSkillEffect<PlanetCrushLegController> Legs;
		/// <summary>
		/// Set during the skill run and read together with skillDmg when damage is applied.
		/// </summary>
		public bool isWeakPoint = false;
		public int skillDmg;
		public SpSkillEffect<ParticleSystemAdapter> ice_smoke;
		public SpSkillEffect<ParticleSystemAdapter> ice_rock;

		// Process Data
		public Vector2 TargetRingPost;
		/// <summary>
		/// A sign value for horizontal direction, set while the skill runs.
		/// </summary>
		public int HorizontalModifier;
		/// <summary>
		/// Front and back priorities are offsets subtracted from a render priority: subtract 510 to
		/// draw in front and 505 to draw behind.
		/// </summary>
		public int FrontChrPriority = 510; //subtract this value when we want to show the front priority
		public int BackChrPriority = 505; //subtract this value when we want to show the back priority 
		public int JumpAmount = 3;
		public ChrStatus.ToggleEffectsParam atkParam;
		public ChrStatus.ToggleEffectsParam rcvParam;

		/// <summary>
		/// Picks the ring post the receiver is driven toward, then builds the legs and ice
		/// particles on the receiver.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);
			//determine specific corner
			var xPos = rcvInitialPos.x < 0 ? NIKU.PostPosBottomRight.x : NIKU.PostPosTopLeft.x;
			var yPos = rcvInitialPos.y < 85 ? NIKU.PostPosBottomRight.y : NIKU.PostPosTopLeft.y;
			TargetRingPost = new Vector2(xPos, yPos);
			// Uses the larger of the two characters' scales, so the legs never scale smaller than
			// the bigger fighter.
			var charScale = Mathf.Max(atkStatus.chrScale, rcvStatus.chrScale);

			//set legs
			Legs = new SpSkillEffect<PlanetCrushLegController>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			// Legs are parented to the receiver, which already applies its own scale, so the ratio
			// cancels it; attacker 1.5 and receiver 1.0 give 1.5, and when the receiver is the
			// bigger one the result is 1.
			Legs.localScale = Vector2.one * charScale / rcvStatus.chrScale;

			//set particles
			ice_smoke = new SpSkillEffect<ParticleSystemAdapter>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "IceSmoke");
			ice_rock = new SpSkillEffect<ParticleSystemAdapter>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "IceRock");
		}

		/// <summary>
		/// Destroys the legs and both particle effects created in Initialize.
		/// </summary>
		public void ClearEffects()
		{
			Legs.SafeDestroy();
			ice_smoke.SafeDestroy();
			ice_rock.SafeDestroy();
		}
	}

	//-----------------------------------------------------
	// さんざら暗黒の術
	//-----------------------------------------------------
	// SP生成：さんざら暗黒の術
	private class SanzaruAnkokuNoJutsuInfo : SpAttackVar1vsNone
	{
		// data
		public SpSkillEffect<SanzaruBody> skillEff;
		/// <summary>
		/// The three effects here are the ones CleanExecutionInfo destroys.
		/// </summary>
		public SpSkillEffect<GameObject> enmakudanEff;
		public SpSkillEffect<SanzaruSmoke> smokeEff;

		// Process Data
		public bool isHitWeak;
		public int oneHitDamage;	// SP技1回あたりのダメージ
		/// <summary>
		/// Receivers hit by the skill, kept for the damage pass.
		/// </summary>
		public List<ChrStatus> hitCharaList = new List<ChrStatus>();	// ヒットした相手

		// ぶつかり判定は、さんざらの口から発せられる
		public UnityEngine.Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
		/// <summary>
		/// Looks up the hit radius by skill rank; only ranks 1 to 4 are in the table, so any other
		/// rank throws KeyNotFoundException.
		/// </summary>
		public float Radius { get { return RankHitAreaRadiusDict[skillRank]; } }
		/// <summary>
		/// Points left from the attacker by its own size; an atkSize of 80 gives (-80, 0, 0).
		/// </summary>
		public Vector3 EnmakudanHoldPos { get { return UnityEngine.Vector3.left * atkSize; } }

		/// <summary>
		/// Resets totalDamage after the base setup so each use starts counting its damage from
		/// zero.
		/// </summary>
		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);
			totalDamage = 0;
		}
		/// <summary>
		/// 行動後、スキル毎に各インスタンスのクリーンアップ処理が必要な場合は、各クリーンアップ処理を行って下さい。
		/// カメラ、エフェクトなどDestory処理が必要なものが対象です。
		/// </summary>
		public void CleanExecutionInfo()
		{
			skillEff.SafeDestroy();
			enmakudanEff.SafeDestroy();
			smokeEff.SafeDestroy();
		}

		/// <summary>
		/// Hit radius per skill rank, growing from 100 at rank 1 to 300 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float>{
			{1,100},
			{2,160},
			{3,220},
			{4,300}
		};
	}

	// ---------------------------------------------------------------------------
	// 教育的指導
	// ---------------------------------------------------------------------------
	private class EducationalGuidanceInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// The lower bound for the number of kids, which NumOfKids uses as a floor.
		/// </summary>
		public const int MinimalNumberOfKids = 6;

		/// <summary>
		/// Hit radius per rank; each step is 35, 52.5 and 52.5 more than the last, and ranks
		/// outside 1 to 4 throw on lookup.
		/// </summary>
		private static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float>{
			{1,140.0f},
			{2,175.0f},
			{3,227.5f},
			{4,280.0f}
		};

		/// <summary>
		/// Spacing of the kid grid built by GetKidsPosition: 75 between columns and 50 between
		/// rows.
		/// </summary>
		private const float HorizontalGap = 75f;
		private const float VerticalGap = 50f;
		public const float PeekVerticalPos = -260f;
		public const float PeekStartingVerticalOffset = -150f;
		public const float PeekHorizontalGap = 120f;
		public const float StartKickHorizontalOffset = 700f;
		public const float StartKickVerticalOffset = 500f;
		/// <summary>
		/// Render queue base for this skill's effects.
		/// </summary>
		public const int BaseRenderQueue = 3950 + 2;

		public SpSkillEffect<EducationalGuidanceMari> skillEff;
		public SpSkillEffect<EducationalGuidanceGayaGaya> gayagayaEff;
		/// <summary>
		/// One effect per kid; CleanExecutionInfo destroys each one and empties the list.
		/// </summary>
		public List<SpSkillEffect<EducationalGuidanceKids>> kidsEff = new List<SpSkillEffect<EducationalGuidanceKids>>();

		public bool isHitWeak;

		public int oneHitDamage;

		/// <summary>
		/// Created inline, and Initialize turns off its jump effect.
		/// </summary>
		public ChrStatus.ToggleEffectsParam param = new ChrStatus.ToggleEffectsParam();

		/// <summary>
		/// Receivers hit by the skill; its count drives NumOfKids, NumOfFreeKids and NumOfRows, so
		/// kid positions must be taken after this list is filled.
		/// </summary>
		public List<ChrStatus> hitTargetList = new List<ChrStatus>();

		public static float GetHitAreaRadiusByRank(int rank)
		{
			return RankHitAreaRadiusDict[rank];
		}

		public UnityEngine.Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
		public UnityEngine.Vector2 RcvOffsetPos { get { return rcvBall.GetOffsetPos(); } }
		/// <summary>
		/// A start x of exactly 0 counts as starting on the left.
		/// </summary>
		public bool IsStartOnRight { get { return atkInitialPos.x > 0f; } }
		public float hitAreaRadius { get { return RankHitAreaRadiusDict[skillRank]; } }

		/// <summary>
		/// At least six kids, or one per hit target when there are more; 4 hits give 6 kids and 9
		/// hits give 9.
		/// </summary>
		public int NumOfKids {
			get {
				return Math.Max(MinimalNumberOfKids, hitTargetList.Count);
			}
		}
		/// <summary>
		/// Kids not paired with a hit target: 4 hits leave 2 free, and 6 or more hits leave 0.
		/// NumOfKids is never below the hit count, so the clamp only guards against a negative
		/// value.
		/// </summary>
		public int NumOfFreeKids {
			get {
				return Mathf.Clamp(NumOfKids - hitTargetList.Count, 0, int.MaxValue);
			}
		}
		/// <summary>
		/// Up to 7 kids use 2 rows, 8 to 12 use 3 rows, and more than 12 use 4.
		/// </summary>
		private int NumOfRows {
			get {
				if (NumOfKids <= 7) {
					return 2;
				} else if (NumOfKids <= 12) {
					return 3;
				} else {
					return 4;
				}
			}
		}

		/// <summary>
		/// The weak check must run before the damage lookup, because the damage call takes
		/// isHitWeak; both need the ids the base Initialize sets.
		/// </summary>
		public override void Initialize(int atkId, int rcvId)
		{
			base.Initialize(atkId, rcvId);

			isHitWeak = SeqBattle.ChkHitWeak(this.rcvId, this.atkId, -1, true, false, false);
			oneHitDamage = Instance.GetSkillDamageWeakCheck(this.rcvId, isHitWeak);
			totalDamage = rcvStatus.getSklDmage();
			param.JumpEffect = false;
		}

		/// <summary>
		/// Lays kids out column by column: each kid fills the next row, and when the rows are full
		/// a new column starts one gap further toward the centre side.
		/// </summary>
		public List<Vector3> GetKidsPosition()
		{
			List<Vector3> positionList = new List<Vector3>();
			int rows = this.NumOfRows;
			// Centres the rows on a middle line; with 2 rows this gives -25, so adding 85 puts the
			// rows at y 60 and 110.
			float verticalStart = (rows - 1) * -VerticalGap * 0.5f;
			// An attacker starting on the right makes the columns grow toward negative x,
			// mirroring the layout.
			float dir = IsStartOnRight ? -1f : 1f;
			float horizontStart = HorizontalGap * 0.5f * dir;

			int numOfKids = this.NumOfKids;
			int row = 0;
			int column = 0;
			while(numOfKids > 0)
			{
				// Worked case with 6 kids from the left: (37.5,60), (37.5,110), (112.5,60),
				// (112.5,110), (187.5,60), (187.5,110).
				float verticalPos = verticalStart + row * VerticalGap + 85f;
				float horizontalPos = horizontStart + column * HorizontalGap * dir;
				positionList.Add(new Vector3(horizontalPos, verticalPos));
				--numOfKids;
				++row;
				if (row >= rows) {
					row = 0;
					++column;
				}
			}
			// 下向きキック用
			positionList = positionList.OrderBy((Vector3 _v) => { return _v.y; }).
				ThenBy((Vector3 _v) => { return Mathf.Abs(_v.x); }).ToList();
			// After sorting by y and then by distance from x = 0, the lowest row comes first,
			// nearest to the centre first.
			return positionList;
		}
		/// <summary>
		/// 行動後、スキル毎に各インスタンスのクリーンアップ処理が必要な場合は、各クリーンアップ処理を行って下さい。
		/// カメラ、エフェクトなどDestory処理が必要なものが対象です。
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Effects in the list are destroyed and then the list is cleared, so a later call does
			// not reach destroyed entries.
			skillEff.SafeDestroy();
			kidsEff.ForEach((SpSkillEffect<EducationalGuidanceKids> _sp) => { _sp.SafeDestroy(); });
			kidsEff.Clear();
			gayagayaEff.SafeDestroy();
		}
	}

	// ---------------------------------------------------------------------------
	// シャッターチャンス
	// ---------------------------------------------------------------------------
	private class ShutterChanceExecutionData : SpAttackVar1vs1
	{
		/// <summary>
		/// Hit radius per rank, a step of 35 per rank from 105; other ranks throw on lookup.
		/// </summary>
		private static readonly Dictionary<int, float> RankHitAreaRadiusDict = new Dictionary<int, float>{
			{1,105},
			{2,140},
			{3,175},
			{4,210}
		};
		/// <summary>
		/// Static, so the radius can be read from a rank before a holder exists.
		/// </summary>
		public static float GetHitAreaRadiusByRank(int tagSkillRank)
		{
			return RankHitAreaRadiusDict[tagSkillRank];
		}

		// スキルコマ
		public SpSkillEffect<ShuttleChance_Camera> MiniChara;
		// スキル背景
		public SpSkillEffect<ShutterChance_BG> bg;
		// 撮影した発光体
		public SpSkillEffect<ShutterChance_WhiteOut> whiteOut;
		// パパラッチ焼き増しリスト
		public List<SpSkillEffect<ShuttleChance_Picture>> pictureList = new List<SpSkillEffect<ShuttleChance_Picture>>();
		/// <summary>
		/// Created in Initialize along with MiniChara, bg and whiteOut; pictureList is filled
		/// later.
		/// </summary>
		public SpSkillEffect<ShuttleChance_Book> Book;
		/// <summary>
		/// Always 175.
		/// </summary>
		private float BaseScale { get { return 1.0f * 175f; } }		//自身の半径:75f + 受け手半径:100f
		/// <summary>
		/// Vertical offset value for this skill, default 100.
		/// </summary>
		public float topOffset = 100.0f;

		// 対象となる敵
		public List<ChrStatus> TargetEnemy = new List<ChrStatus>();

		/// <summary>
		/// The camera, book and background are parented to the attacker's character base, while the
		/// flash is parented to BulletManager and so does not follow the attacker.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			// スキル生成
			// 自分のコマを画面外に持っていく
			this.MiniChara = new SpSkillEffect<ShuttleChance_Camera>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "MiniChara");
			//カメラ中央へ持ってくる本を作成
			this.Book = new SpSkillEffect<ShuttleChance_Book>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Book");
			//スキル背景
			this.bg = new SpSkillEffect<ShutterChance_BG>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "BG");
			// フラッシュ発光体
			this.whiteOut = new SpSkillEffect<ShutterChance_WhiteOut>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "WhiteOut");
		}
	}


	//-----------------------------------------------------
	// ラブスイサイダ最後の1日
	//-----------------------------------------------------
	private class LoveSuicidaInfo : SpAttackVar1vsNone
	{
		// const
		public const float TravelSpeed = 900f;

		// data
		public SpSkillEffect<LoveSuicidaSuguru> Suguru;
		/// <summary>
		/// The heart effect is typed as a UIWidget.
		/// </summary>
		public SpSkillEffect<UIWidget> HeartExplosion;

		// Process Data
		public List<int> skillHitIdList = new List<int>();
		/// <summary>
		/// Ids of hit receivers and of friends given a boost, so each id can be checked during the
		/// run.
		/// </summary>
		public List<int> boostedFriendList = new List<int>();


		/// <summary>
		/// Both effects hang off BulletManager rather than the attacker.
		/// </summary>
		public override void Initialize(int _atkId)
		{
			base.Initialize(_atkId);

			//set suguru
			this.Suguru = new SpSkillEffect<LoveSuicidaSuguru>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
			// The factors multiply to 0.392 times the attacker's scale, so a chrScale of 1 gives
			// 0.392.
			this.Suguru.localScale = Vector3.one * 0.56f * 0.7f * atkStatus.chrScale * 1f;
			//set heart
			this.HeartExplosion = new SpSkillEffect<UIWidget>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, "HeartExplosion");
		}

		/// <summary>
		/// Destroys the two effects made in Initialize.
		/// </summary>
		public void CleanUp()
		{
			Suguru.SafeDestroy();
			HeartExplosion.SafeDestroy();
		}
	}

	//-----------------------------------------------------
	// 地球神激突
	//-----------------------------------------------------
	private class EarthUnitContactInfo : SpAttackVar1vs1
	{
		//attack data
		public SpSkillEffect<CommonBGChange> bgChangeEffect;
		public SpSkillEffect<GameObject> powerUpEffect;
		public SpSkillEffect<EarthUnitContactCloudEffect> cloudEffect;
		/// <summary>
		/// Separate thunder lists for the attack, throw and receive phases keep each phase's
		/// effects apart.
		/// </summary>
		public List<SpSkillEffect<GameObject>> thunderAtkEffect = new List<SpSkillEffect<GameObject>>();

		//throw data
		public SpSkillEffect<ColorObject> whiteOutEffect;
		public SpSkillEffect<EarthUnitContactEarthEffect> earthUnitEffect;
		public SpSkillEffect<CommonBodyDouble> bodyEffect;
		public List<SpSkillEffect<GameObject>> thunderThrowEffect = new List<SpSkillEffect<GameObject>>();
		/// <summary>
		/// Starts false in the constructor.
		/// </summary>
		public bool FirstDamage { get; set; }	//to avoid got destroyed
		/// <summary>
		/// Set so that toggling hides neither the default nor the jump effect.
		/// </summary>
		public ChrStatus.ToggleEffectsParam effectChangeParam;

		//receive data
		public List<SpSkillEffect<GameObject>> thunderRcvEffect = new List<SpSkillEffect<GameObject>>();

		//tweak
		shielded_int _StatusChangeTurn = 4;
		/// <summary>
		/// These values back the status-change overrides: a power-up lasting 4 turns with
		/// coefficient 2.0.
		/// </summary>
		shielded_float _StatusChangeCoef = 2.0f;

		/// <summary>
		/// Initialize runs before FirstDamage and the effect parameter are set.
		/// </summary>
		public EarthUnitContactInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.FirstDamage = false;
			this.effectChangeParam = new ChrStatus.ToggleEffectsParam();
			effectChangeParam.DefaultEffect = false;
			effectChangeParam.JumpEffect = false;
		}

		/// <summary>
		/// A receiver starting at x 0 counts as standing on the left.
		/// </summary>
		public bool IsLeftStand { get { return this.rcvInitialPos.x <= 0; } }
		public override NIKU_ENUMS.SpStatusChangeType StatusChangeType { get { return NIKU_ENUMS.SpStatusChangeType.PowerUp; } }
		public override int StatusChangeTurn { get { return _StatusChangeTurn; } }
		public override float StatusChangeCoef { get { return _StatusChangeCoef; } }
		/// <summary>
		/// Turns a length into the character's own scale; a length of 70 with a size of 1 gives
		/// 100, and with a size of 2 gives 50.
		/// </summary>
		public float GetCharaScaleMoveLength(int _id, float _length) { return _length / 0.7f / RingCashManager.GetCharaSize(_id); }
		/// <summary>
		/// Applies the same flag to every given character, toggling its effects with
		/// effectChangeParam and setting its ball's weak status; with no characters it does
		/// nothing.
		/// </summary>
		public void EffectChange(bool _b, params ChrStatus[] _statusList)
		{
			foreach (var status in _statusList)
			{
				status.ToggleAllEffects(_b, this.effectChangeParam);
				status.chrBall.SetWeakStatus(_b);
			}
		}
	}

	//-----------------------------------------------------
	// 一番長い雷の矢
	//-----------------------------------------------------
	private class LongestThunderArrowInfo : SpAttackVar1vsNone, ChrBall.IHaveBulletIdSet
	{
		// const
		public const int ThunderNum = 2;
		public const int SparkNum = 2;
		public const float CombinePos = 56f;

		/// <summary>
		/// Constants for the skill's bullets: count, bounces and travel speed per second.
		/// </summary>
		public const int BulletNumber = 3;
		public const int BoundNumber = 1;
		public const float DistPerSecond = 2000f;

		// data
		public SpSkillEffect<GameObject> longestEff;                       // スキル時のエフェクト
		public List<SpSkillEffect<GameObject>> skillEffList = new List<SpSkillEffect<GameObject>>();                     // スキル中カットインエフェクト
		public List<SpSkillEffect<LongestThunderArrowSpark>> sparkEffList = new List<SpSkillEffect<LongestThunderArrowSpark>>();           // スキル中カットインエフェクト
		/// <summary>
		/// CleanExecutionInfo destroys this together with the effects above.
		/// </summary>
		public SpSkillEffect<ColorObject> whiteOutEff;	// 白飛びエフェクト

		// Process Data
		public bool isHitWeak;
		public int oneHitDamage;
		/// <summary>
		/// Both parameters have their jump effect turned off in Initialize; the receiver's also
		/// hides its life gauge.
		/// </summary>
		public ChrStatus.ToggleEffectsParam atkParam = new ChrStatus.ToggleEffectsParam();
		public ChrStatus.ToggleEffectsParam rcvParam = new ChrStatus.ToggleEffectsParam();
		//hp相殺終わったかチェック用、「particleの寿命が終わるときに｝削除」用
		private HashSet<int> bulletIds = new HashSet<int>();
		//「バトル開始時に」削除
		public HashSet<int> shockIds = new HashSet<int>();

		public UnityEngine.Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
		public HashSet<int> BulletIdSet { get { return bulletIds; } }
		/// <summary>
		/// A fixed hit radius, independent of rank.
		/// </summary>
		public float Radius { get { return 54.88f; } }

		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);
			atkParam.JumpEffect = false;
			rcvParam.JumpEffect = false;
			rcvParam.LifeGauge = false;
		}
		/// <summary>
		/// 行動後、スキル毎に各インスタンスのクリーンアップ処理が必要な場合は、各クリーンアップ処理を行って下さい。
		/// カメラ、エフェクトなどDestory処理が必要なものが対象です。
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Each list is destroyed and then cleared so its entries are not reached again.
			skillEffList.ForEach((SpSkillEffect<GameObject> _se) => { _se.SafeDestroy(); });
			skillEffList.Clear();
			longestEff.SafeDestroy();

			sparkEffList.ForEach((SpSkillEffect<LongestThunderArrowSpark> _se) => { _se.SafeDestroy(); });
			sparkEffList.Clear();

			whiteOutEff.SafeDestroy();
		}
	}

	// ---------------------------------------------------------------------------
	// オマエはどんなはじめてがほしいんだ!?
	// ---------------------------------------------------------------------------
	public class PowerfulNoseInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// Holds the movement data; the constructor creates it after Initialize.
		/// </summary>
		public SPMovementInfo moveParam;
		/// <summary>
		/// The number of distinct characters touched, since the ids live in a set.
		/// </summary>
		public int touchCharaCount { get { return moveParam.touchChrIdSet.Count; } }

		/// <summary>
		/// Constructor-based setup: Initialize first, then a fresh movement info for this use.
		/// </summary>
		public PowerfulNoseInfo(int _atkId)
		{
			this.Initialize(_atkId);
			this.moveParam = new SPMovementInfo();
		}
	}

	// ---------------------------------------------------------------------------
	// セコイ蹴り
	// ---------------------------------------------------------------------------
	private class SekoiKeriInfo : SpAttackVar1vs1
	{
		//data
		public SpSkillEffect<SekoiKeriIwao> Iwao;
		public SpSkillEffect<SekoiKeriWaiWai> Waiwai;
		public SpSkillEffect<GameObject> StarEffect;

		//process Data
		public bool isWeakPoint = false;
		/// <summary>
		/// Set during the skill run and read together with isWeakPoint when damage is applied.
		/// </summary>
		public int skillDmg;
		public float defaultIwaoScale = 1;
		public int directionModifier = 1; //this is the modifier we will use to change the direction of anything
		/// <summary>
		/// Front and back priorities are subtracted from a render priority, as in
		/// FrozenCrusherInfo; IwaoPriority is a fixed priority for the Iwao effect.
		/// </summary>
		public int FrontChrPriority = 510; //the amount we will subtract when we want the chara to be in front
		public int BackChrPriority = 505; //the amount we will subtract when we want the chara to be at the back
		public int IwaoPriority = 3620;
		public ChrStatus.ToggleEffectsParam AtkEffectsParam;

		/// <summary>
		/// Sets the facing, the attacker's effect parameter and three effects, sized from the
		/// attacker's scale.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			// A receiver at x 0 or to the right gives +1, one to the left gives -1, and this sign
			// flips direction-dependent motion.
			directionModifier = rcvInitialPos.x >= 0 ? 1 : -1;
			AtkEffectsParam = new ChrStatus.ToggleEffectsParam();
			AtkEffectsParam.BackFire = false;

			//set iwao
			Iwao = new SpSkillEffect<SekoiKeriIwao>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main);
			// Kept in a field so the effect can go back to its base scale; chrScale 1 gives 0.392,
			// the same product LoveSuicidaInfo uses.
			defaultIwaoScale = 0.392f * atkStatus.chrScale;
			Iwao.localScale = Vector3.one * defaultIwaoScale;

			//set Waiwai
			Waiwai = new SpSkillEffect<SekoiKeriWaiWai>(rcvBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Waiwai");

			//set star;
			var charScale = 1f / RingCashManager.GetCharaSize(atkId) * atkStatus.chrScale;
			this.StarEffect = new SpSkillEffect<GameObject>(atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Star");
			// z stays 1 so only x and y are scaled.
			this.StarEffect.localScale = new Vector3(charScale, charScale, 1);
			this.StarEffect.localPosition = new Vector2(70.0f, 140.0f);
		}

		/// <summary>
		/// Destroys the three effects made in Initialize.
		/// </summary>
		public void ClearEffects()
		{
			Iwao.SafeDestroy();
			Waiwai.SafeDestroy();
			StarEffect.SafeDestroy();
		}
	}

	//-----------------------------------------------------
	// 血の兵士の陣
	//-----------------------------------------------------

	private class BloodOathArmyFormationInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// The layouts in GetFormationPosition each give exactly five spots, matching this count.
		/// </summary>
		public const int MaxExecutor = 5;

		public SpSkillEffect<BloodOathArmyFormation> skillEff;
		public SpSkillEffect<GameObject> pikaEff;
		public List<SpSkillEffect<GameObject>> chairEffs = new List<SpSkillEffect<GameObject>>();
		public List<ChrStatus> executorList = new List<ChrStatus>();
		/// <summary>
		/// Keyed by character id, so a character's starting position can be looked up later.
		/// </summary>
		public Dictionary<int, Vector2> startingPos = new Dictionary<int, Vector2>();
		public List<ChrStatus> teamList = new List<ChrStatus>();
		public List<ChrStatus> enemyList = new List<ChrStatus>();
		public ChrStatus.ToggleEffectsParam param;
		/// <summary>
		/// Damage per hit character, keyed by its status.
		/// </summary>
		public Dictionary<ChrStatus, int> hitDamageDict = new Dictionary<ChrStatus, int>();
		public BloodOathArmyFormation.Formation formation;

		/// <summary>
		/// Lottery weights summing to 100: X 30, V 40, L 30.
		/// </summary>
		readonly Dictionary<BloodOathArmyFormation.Formation, int> FormationLottery = new Dictionary<BloodOathArmyFormation.Formation, int>()
		{
			{BloodOathArmyFormation.Formation.X, 30},
			{BloodOathArmyFormation.Formation.V, 40},
			{BloodOathArmyFormation.Formation.L, 30},
		};

		public UnityEngine.Vector2 AtkOffsetPos { get { return atkBall.GetOffsetPos(); } }
		/// <summary>
		/// True when fewer than five executors take part, so spare spots need chairs.
		/// </summary>
		public bool IsChairNeeded { get { return executorList.Count < MaxExecutor; } } 
		private float LargestExecutorSize { 
			get {
				// Returns the sizeH of the tallest executor; formation spacing depends on it.
				return executorList.OrderByDescending((ChrStatus _cs) => { return _cs.sizeH; }).FirstOrDefault().sizeH;
			}
		}

		public override void Initialize(int atkId)
		{
			base.Initialize(atkId);
			param = new ChrStatus.ToggleEffectsParam();
			param.JumpEffect = false;
		}

		/// <summary>
		/// 形別の配置位置を返す。
		/// </summary>
		public List<Vector2> GetFormationPosition()
		{
			// Spacing scales with the tallest executor: with size s and jump height J, sides sit
			// 2s+J from the ring centre.
			List<Vector2> result = new List<Vector2>();
			float executorSize = LargestExecutorSize;
			switch (formation)
			{
				case BloodOathArmyFormation.Formation.L:
					// L shape: three spots along the bottom edge and two up the left edge, sharing
					// the bottom-left corner.
					float subSideLength = executorSize * 2f + PB_1ST_JUMP_HEIGHT;
						// Ｌ字 右下から反時計回り
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(subSideLength, -subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(0, -subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-subSideLength, -subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-subSideLength, 0));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-subSideLength, subSideLength));
					break;
				case BloodOathArmyFormation.Formation.X :
					// X shape: the centre plus the four diagonal corners at distance 2s+J on each
					// axis.
					subSideLength = executorSize * 2f + PB_1ST_JUMP_HEIGHT;
						// X字 NE, SE, SW, NW順
						result.Add(NIKU.RING_CENTER_POS2);

						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(subSideLength, -subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-subSideLength, -subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(subSideLength, subSideLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-subSideLength, subSideLength));
					break;
				case BloodOathArmyFormation.Formation.V:
						// V字 ^字順
						float verticalLength = executorSize * 2f + PB_1ST_JUMP_HEIGHT;
						// V shape uses s+J sideways: one spot below centre, two beside it, and two
						// twice as far out above.
						float horizonLength = executorSize + PB_1ST_JUMP_HEIGHT;
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(0, -verticalLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-horizonLength, 0));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(horizonLength, 0));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(-(horizonLength * 2), verticalLength));
						result.Add(NIKU.RING_CENTER_POS2 + new Vector2(horizonLength * 2, verticalLength));
					break;
			}
			return result;
		}
		public void PickFormation()
		{
			// Draws a number against the weight total plus one, then walks running totals: entries
			// enumerated X, V, L give totals 30, 70 and 100, so a draw of 50 passes X and picks V.
			var n = (int)NikuMath.GetRandLogic(FormationLottery.Sum((KeyValuePair<BloodOathArmyFormation.Formation, int> _fm) => { return _fm.Value; }) + 1, 0, true);
			var round = 0;
			foreach (var f in FormationLottery)
			{
				round += f.Value;
				if (n <= round)
				{
					formation = f.Key;
					break;
				}
			}
		}

		/// <summary>
		/// 行動後、スキル毎に各インスタンスのクリーンアップ処理が必要な場合は、各クリーンアップ処理を行って下さい。
		/// カメラ、エフェクトなどDestory処理が必要なものが対象です。
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Destroys the main effect, every chair and the flash, clearing the chair list.
			skillEff.SafeDestroy();
			chairEffs.ForEach((SpSkillEffect<GameObject> _se) => { _se.SafeDestroy(); });
			chairEffs.Clear();
			pikaEff.SafeDestroy();
		}
	}

	//-----------------------------------------------------
	// 絶対零度
	//-----------------------------------------------------
	private partial class AbsoluteZeroInfo : SpAttackVar1vs1
	{
		// data
		public SpSkillEffect<AbsoluteZeroBlizzard> blizzardEffect;
		/// <summary>
		/// Characters the skill hits.
		/// </summary>
		public ChrStatus[] hitChrArray;
		public SpSkillEffect<GameObject> rotationEffect;
		// weak状態の変更エフェクトを含む
		public ChrStatus.ToggleEffectsParam effectChangeParam;

		public List<SpSkillEffect<AbsoluteZeroSnowSpear>> snowSpearList = new List<SpSkillEffect<AbsoluteZeroSnowSpear>>();

		/// <summary>
		/// Like EarthUnitContactInfo, it sets up in the constructor and turns off the default and
		/// jump effects in its toggle parameter.
		/// </summary>
		public AbsoluteZeroInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.effectChangeParam = new ChrStatus.ToggleEffectsParam();
			effectChangeParam.DefaultEffect = false;
			effectChangeParam.JumpEffect = false;
		}

	}
}
