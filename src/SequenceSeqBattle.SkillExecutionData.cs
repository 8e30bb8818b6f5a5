/*
 * Holds the per-use state for a set of tag special attacks inside SeqBattle. Each state class
 * derives from an SpAttackVar base (2vsNone, 2vs1, 2vs2 or 1vsNone), and that base's Initialize
 * fills in the attacker and receiver statuses, the ball objects and tagSkillRank. The subclass
 * then works out positions, rank-keyed counts and radii, and creates SpSkillEffect objects under
 * layer transforms or character bases. The battle sequence reads these fields while the skill
 * plays. Classes that own effects expose Cleanup, CleanExecutionInfo or ClearEffect to destroy
 * them afterwards. Every rank table here only has keys 1 to 4, so any other rank throws
 * KeyNotFoundException on lookup.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	#region 6大災厄
	/// <summary>
	/// 6大災厄
	/// </summary>
	private partial class SixDisasterInfo : SpAttackVar2vsNone
	{
		/// <summary>
		/// Maps skill rank to meteor count: rank 1 gives 4, rank 2 gives 6, rank 3 gives 8 and rank
		/// 4 gives 10.
		/// </summary>
		private static readonly Dictionary<int, int> RankHitSkillProjectileCount = new Dictionary<int, int>{{1, 4}, {2, 6}, {3, 8}, {4, 10}};

		/// <summary>
		/// base.Initialize must run first, because the statuses and tagSkillRank read below are set
		/// by it.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId, Niku.Models.Data.TagSpecialData.Type tagType)
		{
			base.Initialize(_sklUseId, _tagRunId, tagType);

			// sizeH moves each character in from the side and down from y=85. With a size of 50,
			// mainPos is (-250, 35) and subPos is (250, 35), mirrored about x=0.
			var atkMainSize = atkMainStatus.sizeH;
			var atkSubSize = atkSubStatus.sizeH;

			this.totalDamage = 0;

			mainPos = new Vector2(-300 + atkMainSize, 85 - atkMainSize);
			subPos = new Vector2(300 - atkSubSize, 85 - atkSubSize);
			// Adding sizeH back puts each smoke start at y=85. With size 50 that gives (-250, 85),
			// the same height as the volcano.
			mainSmokeStartPos = mainPos + Vector2.up * atkMainSize;
			subSmokeStartPos = subPos + Vector2.up * atkSubSize;

			// The volcano goes under R3500, while both smokes and all meteors go under R4100.
			var objLayer1 = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
			var objLayer2 = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R4100");

#region 噴火オブジェクトの生成.
			this.Volcano = new SpSkillEffect<SixDisasterVolcano>(objLayer1.gameObject, SpSkillEffectPrefabType.Main);
			this.Volcano.localPosition = new Vector3(0, 85);
#endregion

#region 母竜ようスモークオブジェクトの生成.
			this.MainSmoke = new SpSkillEffect<GameObject>(objLayer2.gameObject, SpSkillEffectPrefabType.Other, ARABIAN_SMOKE_SMOKE_EFFECT);
			this.MainSmoke.localPosition = mainSmokeStartPos;
#endregion
#region 子竜ようスモークオブジェクトの生成.
			this.SubSmoke = new SpSkillEffect<GameObject>(objLayer2.gameObject, SpSkillEffectPrefabType.Other, ARABIAN_SMOKE_SMOKE_EFFECT);
			this.SubSmoke.localPosition = subSmokeStartPos;
#endregion
#region 隕石オブジェクトの生成.
			Meteors = new List<SpSkillEffect<SixDisasterFire>>();
			// One meteor effect per projectile; the count is read from the rank table, so rank 3
			// creates 8.
			for (var count = 0; count < skillProjectileCount; count ++)
			{
				var meteor = new SpSkillEffect<SixDisasterFire>(objLayer2.gameObject, SpSkillEffectPrefabType.Other, "Meteor");
				Meteors.Add(meteor);
			}
#endregion
		}

		public int skillProjectileCount
		{
			get
			{
				// Throws for any rank outside 1 to 4.
				return RankHitSkillProjectileCount[tagSkillRank];
			}
		}

		/// <summary>
		/// Destroys every effect that Initialize created, so it is only valid after Initialize has
		/// run.
		/// </summary>
		public void Cleanup()
		{
			this.Volcano.Destroy();
			this.MainSmoke.Destroy();
			this.SubSmoke.Destroy();
			Meteors.ForEach( meteor => { meteor.Destroy(); } );
		}
	}
	#endregion

	#region 超神龍掌警啖
	private class ChoujinRyouchiKeiConstant
	{
		public static readonly Vector2 jumpPos = new Vector2(0f, 1000f);					//ジャンプ画面外到達位置
		public const float	firstSizeHRate = 0.8f;			//尻尾の判定サイズ率
		public const float returnStartRot = 30f;			//帰ってくるスキルの開始回転角度
	}

	/// <summary>
	/// 超神龍掌警啖
	/// </summary>
	private class ChoujinRyouchiKeiParames : SpAttackVar2vs1
	{
		#region メンバー変数
		public SpSkillEffect<ActionSwingTentacle> objSpSkillEffect;				//しっぽオブジェクトスクリプト版
		public int hitTargetDirection;						//ヒットするターゲットの方向
		public bool weakHitFlag;							//武器種族弱点フラグ
		public int skillDamage;								//現状の合計ダメージ
		public int damageSum;								//合計ダメージ
		public bool isSubMove;								//ノーマルスキル動作ON/OFF
		public bool isRecoveryOffsetPos;					//オフセット戻すかどうか
		//防御無視を制限したため、敵キャラクターの向きが不変になるのでキャッシュを追加
		#region 情報変数
		/// <summary>
		/// 敵が右側にいるか
		/// </summary>
		public bool IsEnemyOnRight
		{
			get;
			set;
		}

		/// <summary>
		/// 敵が下にいるか
		/// </summary>
		public bool IsEnemyBelow
		{
			get;
			set;
		}

		/// <summary>
		/// 敵の向き
		/// </summary>
		public Color EnemyFaceColor
		{
			get;
			set;
		}
		#endregion
		#endregion
		#region 初期化処理
		/// <summary>
		/// Runs the 2vs1 setup with the current skill hit id as receiver, then creates the tail
		/// effect. isSubMove starts true for each new instance.
		/// </summary>
		public ChoujinRyouchiKeiParames(int _atkMainId, int _atkSubId)
		{
			base.Initialize(_atkMainId, _atkSubId, Instance.G_SklHitID);

			var objLayer1 = Instance.G_Transform.FindChild("LayerMove/LayerTOP/R3500");
			// Parented to the sub attacker's character base, so the tail follows that character's
			// transform.
			objSpSkillEffect = new SpSkillEffect<ActionSwingTentacle>(atkSubBall.G_TransChrBase.gameObject.gameObject, SpSkillEffectPrefabType.Main);
			isSubMove = true;
		}
		#endregion
	}
	#endregion

	#region 震撼災害、回転木馬

	/// <summary>
	/// 震撼災害、回転木馬
	/// </summary>
	private class DisasterMerryGoRoundInfo : SpAttackVar2vsNone
	{
		public SpSkillEffect<GameObject> skillEfc;
		public SpSkillEffect<DisasterMerryGoRoundCharaAnim> lightningEff;
		public SpSkillEffect<DisasterMerryGoRoundCharaAnim> thunderEff;
		public bool isHitWeak;
		public int oneHitDamage;

		/// <summary>
		/// Healing grows by 5400 per rank; for example, rank 3 heals 16200.
		/// </summary>
		private readonly Dictionary<int, int> RecoverValueDict = new Dictionary<int, int>
		{
			{1, 5400},
			{2, 10800},
			{3, 16200},
			{4, 21600}
		};
		public int RecoverAmount
		{
			get
			{
				return RecoverValueDict[tagSkillRank];
			}
		}

		/// <summary>
		/// Only forwards to the base; the three effect fields are assigned outside this method.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId, Niku.Models.Data.TagSpecialData.Type tagType)
		{
			base.Initialize(_sklUseId, _tagRunId, tagType);
		}

		/// <summary>
		/// 使用後の情報をクリアする
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Calls Destroy directly on all three effects, so all of them must have been assigned
			// before cleanup.
			skillEfc.Destroy();
			lightningEff.Destroy();
			thunderEff.Destroy();
		}
	}

	#endregion

	#region 死神の刻印試衛九異怒弩
	/// <summary>
	/// 死神の刻印試・衛
	/// </summary>
	private class NewDeathWatchBrandingInfo : SpAttackVar2vs2
	{
		#region 定数
		public const string BLOOD_EFFECT_NAME = "Particle_Blood_L";
		public const int RCV_DEPTH = 520;
		public const int MAIN_DEPTH = 530;
		public const int SUB_DEPTH = 510;
		public const float THROW_TIME = 0.3f;
		public const float BACKDROP_TIME = 0.4f;
		public const float JUMP_STRETCH_SCALE = 0.75f;
		public const float JUMP_HEIGHT = 350f;
		public const float JUMP_TIME = 0.6f;
		/// <summary>
		/// About 1.786, the factor applied to both blades' localScale.
		/// </summary>
		public const float BladeScale = 600f / 336f;
		#endregion
		#region メンバ変数

		public SpSkillEffect<DeathWatchBlade> LeftBlade;
		public SpSkillEffect<DeathWatchBlade> RightBlade;
		public SpSkillEffect<DeathWatchCut> Cut;
		public GameObject bloodPrefab;

		/// <summary>
		/// 4ヒット目以降に左右反転するかどうかのオフセット表現
		/// </summary>
		private int hSideModifier;

		/// <summary>
		/// 攻撃者と対象の距離
		/// </summary>
		public float atkRcvDistance;
		public bool isWeakPoint;
		public int skillDmg;
		#endregion

		private Vector2 _targetMainPosition;
		private Vector2 _targetSubPosition;

		#region プロパティ

		public int HorizontalSideModifier
		{
			get { return hSideModifier; }
		}

		public Vector2 TargetMainPosition
		{
			get { return _targetMainPosition; }
		}

		public Vector2 TargetSubPosition
		{
			get { return _targetSubPosition; }
		}
		#endregion
		/// <summary>
		/// Reads the receiver's position to choose a side, then derives the landing points for both
		/// attackers. After that it creates two blades on the main attacker and a cut effect.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, int _tagHitId, Niku.Models.Data.TagSpecialData.Type tagType)
		{
			base.Initialize(_sklUseId, _tagRunId, _sklHitId, _tagHitId, tagType);

			// 攻撃対象キャラの現在座標を取得
			var rcvMainPos = rcvMainStatus.nowpos2;
			var rcvMainRadius = rcvMainStatus.sizeH;
			var atkSubRadius = atkSubStatus.sizeH;
			var atkMainSize = atkMainStatus.sizeH;
			// 東西どちらの位置にいるかを判定して水平方向のオフセットに影響を与える
			hSideModifier = rcvMainPos.x >= 0 ? 1 : -1;
			// 双頭キャラクタは自身の半径くらいを前提としていそうだがタッグのチェックは影響しないはず
			atkRcvDistance = Mathf.Max(rcvMainRadius, atkSubRadius);
			// 双頭体の子頭体が主頭体の位置を相対的に見てどこにあるか ( 北東と思えばよい )
			var subHeadOriginOffset = Vector2.down * atkSubRadius + Vector2.up.GetRotated(60f * hSideModifier) * atkSubRadius;
			// double_delta2
			var ringRcvMainPos = NIKU.RING_CENTER_POS2 + Vector2.right * rcvMainRadius * hSideModifier;
			// Subtracting left*d*mod is the same as adding right*d*mod. With mod=1, receiver
			// radius 40 and distance 50, x lands 90 right of ring center before the head offset is
			// removed.
			_targetSubPosition = ringRcvMainPos - (subHeadOriginOffset + Vector2.left * atkRcvDistance * hSideModifier);
			// double_delta2_masterhead
			_targetMainPosition = ringRcvMainPos + new Vector2(Mathf.Max(atkMainSize, rcvMainRadius) * hSideModifier, atkMainSize + rcvMainRadius / 2f);
			// From here on this holds the sum of main attacker and receiver sizes, for example
			// 60+40=100, instead of the max used above.
			atkRcvDistance = atkMainStatus.sizeH + rcvMainStatus.sizeH;

			// The blades sit 70 below and 70 to either side of the main attacker's base: (-70,-70)
			// and (70,-70).
			LeftBlade = new SpSkillEffect<DeathWatchBlade>(atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			LeftBlade.localPosition = Vector2.down * 70f + Vector2.left * 70f;
			LeftBlade.localScale = Vector3.one * BladeScale;
			LeftBlade.script.Initialize();

			RightBlade = new SpSkillEffect<DeathWatchBlade>(atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			RightBlade.localPosition = Vector2.down * 70f + Vector2.right * 70f;
			RightBlade.localScale = Vector3.one * BladeScale;
			RightBlade.script.Initialize();

			// ここで作るエフェクトに適当な親オブジェクトを指定してはいけない。再生後のポジションがおかしくなるから
			Cut = new SpSkillEffect<DeathWatchCut>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, "Cut");
			Cut.localPosition = NIKU.RING_CENTER_POS3;
			// Scale makes the first cut sprite 1200 units tall; a sprite height of 300 gives scale
			// 4.
			var LypH = Cut.script.CutSprite[0].height;
			var Scale = 1200f / LypH;
			Cut.localScale = Vector3.one * Scale;
			Cut.script.RenderQueue = 3900;
			// Dividing by Scale puts the distance into the effect's unscaled local space: sizeH 60
			// with scale 4 gives 120/4 = 30.
			Cut.script.CutDistance = atkMainStatus.sizeH * 2f / Scale;
		}

		/// <summary>
		/// Uses SafeDestroy for each effect created in Initialize.
		/// </summary>
		public void ClearEffect()
		{
			this.LeftBlade.SafeDestroy();
			this.RightBlade.SafeDestroy();
			this.Cut.SafeDestroy();
		}
	}
	#endregion

	#region 撲滅の轟撃
	/// <summary>
	/// 撲滅の轟撃
	/// </summary>
	private class DeadlyDriveInfo : SpAttackVar2vs1
	{
		/// <summary>
		/// Final shockwave radius per rank, from 78 at rank 1 to 156 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>()
		{
			{1, 78},
			{2, 102},
			{3, 126},
			{4, 156}
		};

		/// <summary>
		/// 弱点に命中したかどうか
		/// </summary>
		public bool isHitWeakPoint;

		/// <summary>
		/// 総ダメージ量
		/// </summary>
		public int hitDamage;

		/// <summary>
		/// 攻撃者座標
		/// </summary>
		public Vector3 atkMainPos { get { return atkMainStatus.nowpos; } }

		/// <summary>
		/// サブ攻撃者座標
		/// </summary>
		public Vector3 atkSubPos { get { return atkSubStatus.nowpos; } }

		/// <summary>
		/// 当たり判定者座標
		/// </summary>
		public Vector3 rcvMainPos { get { return rcvMainStatus.nowpos; } }

		/// <summary>
		/// 足場の位置（攻撃者座標の真下）
		/// </summary>
		public Vector3 GetFootPositionOffset(ChrStatus chrStatus)
		{
			// Returns an offset relative to the character, not an absolute position: sizeH
			// straight down.
			return Vector3.down * chrStatus.sizeH;
		}

		/// <summary>
		/// 衝撃波の最終半径
		/// </summary>
		public float shockWaveRadius
		{
			get
			{
				return rankShockWaveRadiusDict[tagSkillRank];
			}
		}

		/// <summary>
		/// 攻撃者を持ち上げる座標
		/// </summary>
		public Vector3 LiftUpPos
		{
			get
			{
				// A relative upward offset of sizeH times MIXER_SCA_UP_MOVE. The Vector2 widens to
				// a Vector3 with z = 0.
				return Vector2.up * this.atkMainStatus.sizeH * MIXER_SCA_UP_MOVE;
			}
		}

		public DeadlyDriveInfo(int _atkMainId, int _atkSubId, int _rcvId)
		{
			// The damage total and the weak-point flag restart for every new instance.
			base.Initialize(_atkMainId, _atkSubId, _rcvId);
			this.hitDamage = 0;
			this.isHitWeakPoint = false;
		}
	}
	#endregion

	#region 降臨のクリスマスキャノン

	/// <summary>
	/// 降臨のクリスマスキャノン
	/// </summary> 
	private class XmaspringBazookaInfo : SpAttackVar2vsNone
	{
		#region 定数
		public const float presentBaseWidth = 65;
		#endregion

		#region メンバー変数
		/// <summary>
		/// メイン攻撃判定フラグ
		/// </summary>
		public bool isMain;
		/// <summary>
		/// プレゼントの尻尾がついてる向き(サブプレイヤー攻撃時に利用する)
		/// </summary>
		public double targetAngle;

		/// <summary>
		/// プレゼントの種類開始値
		/// </summary>
		public int presentTypeStartNo;

		/// <summary>
		/// プレゼントの種類
		/// </summary>
		public int presentTypeNo;

		/// <summary>
		/// プレゼントのリスト
		/// </summary>
		public Dictionary<int, SpSkillEffect<XmaspringBazookaAnime>> presentObjList = new Dictionary<int, SpSkillEffect<XmaspringBazookaAnime>>();

		/// <summary>
		/// 副プレゼントのリスト
		/// </summary>
		public List<SpSkillEffect<XmaspringBazookaAnime>> secondsPresentObjList = new List<SpSkillEffect<XmaspringBazookaAnime>>();
		#endregion

		#region プロパティ
		//攻撃者情報
		public Vector3 atkMainPos
		{
			get
			{
				return this.atkMainStatus.nowpos;
			}
		}
		public Vector3 atkSubPos
		{
			get
			{
				return this.atkSubStatus.nowpos;
			}
		}

		public int GetPresentTypeNo
		{
			get
			{
				// Rotates the type through 1 to 5 and turns a remainder of 0 into 5. For example,
				// start 4 with type 1 gives 5, and start 2 with type 1 gives 3.
				var temptTypeNo = (presentTypeNo + presentTypeStartNo) % 5;
				if (temptTypeNo == 0)
				{
					temptTypeNo = 5;
				}
				return temptTypeNo;
			}
		}

		#endregion

		#region メソッド
		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public XmaspringBazookaInfo(int _atkMainId, int _atkSubId, TagSpecialData.Type _type)
		{
			//initialize
			Initialize(_atkMainId, _atkSubId, _type);
			// Set from the tag type, so one class serves both the main-attacker and sub-attacker
			// runs.
			isMain = _type.IsMain();
			//リストクリア
			this.presentObjList.Clear();
			this.secondsPresentObjList.Clear();
			presentTypeNo = 1;
			//プレゼントの種類の開始値
			presentTypeStartNo = UnityEngine.Random.Range(0, 5);
		}
		#endregion
	}
	#endregion

	#region 筋肉の特異点ローリング

	/// <summary>
	/// 筋肉の特異点ローリング
	/// </summary>
	private class MuscleBandRollingInfo : SpAttackVar2vsNone
	{
		public SpSkillEffect<MachiMusume> skillEff;
		public SpSkillEffect<OdaikanSama> odaikanEff;
		public bool isHitWeak;
		public int oneHitDamage;

		/// <summary>
		/// Only forwards to the base; both effect fields are assigned outside this method.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId)
		{
			base.Initialize(_sklUseId, _tagRunId);
		}

		/// <summary>
		/// 使用後の情報をクリアする
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Uses the static SafeDestroy form for each effect.
			IDestroyableExtensions.SafeDestroy(skillEff);
			IDestroyableExtensions.SafeDestroy(odaikanEff);
		}
	}
	#endregion

	#region 超神魚雷圧式
	/// <summary>
	/// 潜水艦U-ボート
	/// </summary>
	private class AntiChoujinTorpedoInfo : SpAttackVar2vs1
	{
		#region 静的定数
		public static readonly Color DeepBlue = new Color(0f, 0.5725490f, 1f);
		public const float SkillRadius = 190;
		public const int AreaHitNum = 3;
		#endregion

		#region Object
		public List<ChrStatus> TargetCharaList;
		public int[] TargetCharaIds;
		public SpSkillEffect<GameObject> BgEffect;
		public SpSkillEffect<ColorObject> WhiteFadeEffect;
		public SpSkillEffect<AntiChoujinTorpedoUboat> UboatEffect; // 一番上
		public SpSkillEffect<GameObject> TorpedoEffect;
		public ParticleSystem TorpedoTrailEffect;
		public SpSkillEffect<GameObject> BombEffect;
		public SpSkillEffect<GameObject> ShotSmokeEffect;
		public ParticleSystem BubbleEffect;


		#endregion

		#region メンバ変数
		public float SprSpFilterBaseAlpha;
		#endregion

		#region プロパティ
		public Vector3 atkMainPos { get { return atkMainStatus.nowpos; } }
		public Vector3 atkSubPos { get { return atkSubStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvMainStatus.nowpos; } }
		#endregion

		public AntiChoujinTorpedoInfo(int _atkMainId, int _atkSubId, int _sklHitId, TagSpecialData.Type _type)
		{
			// The effect handles and TargetCharaIds start null and the target list starts empty;
			// they are filled in as the skill proceeds.
			Initialize(_atkMainId, _atkSubId, _sklHitId, _type);

			TargetCharaList = new List<ChrStatus>();
			TargetCharaIds = null;

			BgEffect = null;
			WhiteFadeEffect = null;
			UboatEffect = null;
			TorpedoEffect = null;
			TorpedoTrailEffect = null;
			BombEffect = null;
			BubbleEffect = null;
		}
	}
	#endregion

	#region 絶滅！真・龍撃砲聖名亜露・絶
	/// <summary>
	/// 絶滅！真・龍撃砲聖名亜露・絶
	/// </summary>
	private class FinishingDeathCrossInfo : SpAttackVar2vs1
	{
		#region 定数
		public const float SkillRadius = 175;
		#endregion

		#region Property
		public float ProjectileSpeed = 2000f;
		public float BulletDefaultScale = 0.56f;
		#endregion

		#region Object
		public Vector2 MainPos;
		public Vector2 SubPos;
		public List<Vector2> RcvLimbPos;
		public List<Vector2> TargetPos;
		public List<SpSkillEffect<ThunderSaberBullet>> Bullets;
		public SpSkillEffect<ThunderSaberBullet> mainSaber;
		public SpSkillEffect<ThunderSaberBullet> subSaber;
		#endregion

		#region メンバ変数
		/// <summary>
		/// 追加で攻撃受けたキャラクター（巻き込まれたキャラも含む、メインターゲット含まず）
		/// </summary>
		public List<int> OtherRcv;
		#endregion

		/// <summary>
		/// Bullet count per rank, from 35 at rank 1 to 50 at rank 4. Each count is a multiple of
		/// the five limb targets.
		/// </summary>
		private static readonly Dictionary<int, int> RankHitSkillProjectileCount = new Dictionary<int, int>{{1, 35}, {2, 40}, {3, 45}, {4, 50}};

		#region プロパティ
		public int skillProjectileCount
		{
			get
			{
				return RankHitSkillProjectileCount[tagSkillRank];
			}
		}
		#endregion

		/// <summary>
		/// Creates every bullet up front under the bullet manager at scale 0.56. It then picks
		/// standing points and builds one target position per bullet.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, TagSpecialData.Type tagType)
		{
			base.Initialize(_sklUseId, _tagRunId, _sklHitId, tagType);

			OtherRcv = new List<int>();
			Bullets = new List<SpSkillEffect<ThunderSaberBullet>>();
			for (var i = 0; i < skillProjectileCount; i++)
			{
				Bullets.Add(new SpSkillEffect<ThunderSaberBullet>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Main));
				//大きさ
				Bullets[i].localScale = Vector3.one * BulletDefaultScale;
			}
			// 近接でのいい感じの位置に補正
			var offset = 200f - Mathf.Max(atkMainStatus.sizeH, atkSubStatus.sizeH) + 85f;
			// A receiver whose initial y is below 85 puts the attackers at ring center ±100 on x.
			// Otherwise they stand at (JRS_RCVSTAND_X, -260) and (100, -260).
			MainPos = 85f > rcvMainInitialPos.y ? NIKU.RING_CENTER_POS2 + Vector2.left * 100f : new Vector2(JRS_RCVSTAND_X, -260f);
			SubPos = 85f > rcvMainInitialPos.y ? NIKU.RING_CENTER_POS2 + Vector2.right * 100f : new Vector2(100f, -260f);

			mainSaber = new SpSkillEffect<ThunderSaberBullet>(atkMainBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Cross");
			mainSaber.localPosition = Vector3.right * 70f;
			subSaber = new SpSkillEffect<ThunderSaberBullet>(atkSubBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, "Cross");
			subSaber.localPosition = Vector3.right * 70f;
			RcvLimbPos = new List<Vector2>();
			// The five limb points, in order, are right, left, lower right, lower left and top,
			// each offset by the receiver's size.
			RcvLimbPos.Add(rcvMainInitialPos + Vector3.right * rcvMainStatus.sizeH);
			RcvLimbPos.Add(rcvMainInitialPos + Vector3.left * rcvMainStatus.sizeH);
			RcvLimbPos.Add(rcvMainInitialPos + Vector3.right * rcvMainStatus.sizeH / 2 + Vector3.down * rcvMainStatus.sizeH);
			RcvLimbPos.Add(rcvMainInitialPos + Vector3.left * rcvMainStatus.sizeH / 2 + Vector3.down * rcvMainStatus.sizeH);
			RcvLimbPos.Add(rcvMainInitialPos + Vector3.up * rcvMainStatus.sizeH);
			TargetPos = new List<Vector2>();
			// The division is exact for every rank: 35/5=7, 40/5=8, 45/5=9 and 50/5=10 bullets per
			// limb.
			var projectilePerLimb = skillProjectileCount / RcvLimbPos.Count;
			var nextLimbIndex = 0;
			for (var i = 0; i < skillProjectileCount; i++)
			{
				// At rank 1, indices 0, 7, 14, 21 and 28 aim at limbs 0 to 4 in order. The other
				// 30 bullets get scattered points.
				if (i % projectilePerLimb == 0 && i / projectilePerLimb < RcvLimbPos.Count)
				{
					var limbIndex = i / projectilePerLimb;
					TargetPos.Add(RcvLimbPos [limbIndex]);
				}
				else
				{
					// The radius comes from GetRandFLogic with SkillRadius and 1.5 times the
					// receiver size. The angle comes from it with SD_ROT_RETURNJUMP and 0.
					var radius = NikuMath.GetRandFLogic(SkillRadius, rcvMainStatus.sizeH*1.5f);
					var angle = (float)NikuMath.GetRandFLogic(SD_ROT_RETURNJUMP, 0);
					TargetPos.Add(rcvMainInitialPos + Vector3.up.GetZRotated(angle) * (float)radius);
				}
			}
		}

		/// <summary>
		/// Records extra receivers once each; the main receiver is never added, and repeated ids
		/// are ignored.
		/// </summary>
		public void AddTargets(int targetId)
		{
			if (!OtherRcv.Contains(targetId) && targetId != rcvMainId)
			{
				OtherRcv.Add(targetId);
			}
		}

		/// <summary>
		/// Destroys all bullets and both sabers; this needs Initialize to have built the bullet
		/// list.
		/// </summary>
		public void ClearEffect()
		{
			this.Bullets.ForEach(bullet => { bullet.SafeDestroy(); });
			this.mainSaber.SafeDestroy();
			this.subSaber.SafeDestroy();
		}
	}
	#endregion

	#region 超筋肉王国
	private class MuscleKingdomInfo : SpAttackVar2vs2
	{
		#region 定数
		public const int BulletNumber = 12;
		public const float BulletRadius = 37.5f;
		#endregion

		#region Object
		public SpSkillEffect<CommonBGChange> skillEff;
		public SpSkillEffect<GameObject> shineEff;	//眩く演出
		public SpSkillEffect<GameObject> kkdEff;	//筋肉MAXローディング背景
		public SpSkillEffect<MuscleKingdomShineBody> mainShineEff;
		public SpSkillEffect<GameObject> mpEff;
		public SpSkillEffect<MuscleKingdomShineBody> subShineEff;
		public SpSkillEffect<ColorObject> whiteOutEff;
		public SpSkillEffect<ParticleSystemAdapter> ringCrackEff;
		#endregion

		#region メンバ変数
		public string mainAtlasName = string.Empty;
		public string subAtlasName = string.Empty;
		public List<int> bulletIds;
		public bool isBulletPrepared;
		public bool isHitWeak;
		public int oneHitDamageMain;
		public int oneHitDamageSub;
		#region 処理できたエネミー
		/// <summary>
		/// Ids already handled by the debris hit; being a set, it ignores duplicates.
		/// </summary>
		public HashSet<int> debrisHitSet = new HashSet<int>();
		#endregion
		#endregion

		#region プロパティ
		public Vector3 atkMainPos { get { return atkMainStatus.nowpos; } }
		public Vector3 atkSubPos { get { return atkSubStatus.nowpos; } }
		public Vector3 rcvMainPos { get { return rcvMainStatus.nowpos; } }
		public Vector3 rcvSubPos { get { return rcvSubStatus.nowpos; } }
		#endregion

		/// <summary>
		/// Works out the weak-point flag once, then the per-hit damage for each receiver from that
		/// flag. The total is taken from the main receiver only.
		/// </summary>
		public override void Initialize(int _sklUseId, int _tagRunId, int _sklHitId, int _sklHitIdSub, TagSpecialData.Type tagType)
		{
			base.Initialize(_sklUseId, _tagRunId, _sklHitId, _sklHitIdSub, tagType);

			// 弱点チェック
			isHitWeak = SeqBattle.ChkHitWeak(_sklHitId, skillUseId);
			oneHitDamageMain = SeqBattle.Instance.GetSkillDamageWeakCheck(rcvMainId, isHitWeak);
			oneHitDamageSub = SeqBattle.Instance.GetSkillDamageWeakCheck(rcvSubId, isHitWeak);
			totalDamage = rcvMainStatus.getSklDmage();

			// An atlas lookup with null as the second argument. If no atlas is found, the name
			// stays string.Empty.
			var atlas = StageDataManager.Instance.GetSdChrAtlas(atkMainId, null);
			if (atlas != null)
			{
				mainAtlasName = atlas.name;
			}

			atlas = StageDataManager.Instance.GetSdChrAtlas(atkSubId, null);
			if (atlas != null)
			{
				subAtlasName = atlas.name;
			}
		}

		/// <summary>
		/// 使用後の情報をクリアする
		/// </summary>
		public void CleanExecutionInfo()
		{
			// Uses the static SafeDestroy form for each of the eight effects.
			IDestroyableExtensions.SafeDestroy(skillEff);
			IDestroyableExtensions.SafeDestroy(shineEff);
			IDestroyableExtensions.SafeDestroy(kkdEff);
			IDestroyableExtensions.SafeDestroy(mainShineEff);
			IDestroyableExtensions.SafeDestroy(mpEff);
			IDestroyableExtensions.SafeDestroy(subShineEff);
			IDestroyableExtensions.SafeDestroy(whiteOutEff);
			IDestroyableExtensions.SafeDestroy(ringCrackEff);
		}
	}
	#endregion

	#region 降臨のロビンスピン
	private class TagFormationBConst
	{
		public const int RobinSpHitCnt = 5;						//ロビンスピンのヒット回数
		public const int CrowSpinHitCnt = 10;					//クロウスピンのヒット回数
		public const int TowerBridgeHitCnt = 5;					//タワーブリッジ降臨のヒット回数
		public const int DownHitCnt = 5;						//タワーブリッジ降臨でタワーが落ちてくるヒット回数

		public const int mainOffset = 15;						//メイン攻撃者オフセット
		public const int subOffset = 75;						//サブ攻撃者オフセット

		/// <summary>
		/// Priorities step down by 4, from 852 to 840.
		/// </summary>
		public const int Priority1 = 852;						//優先順位1
		public const int Priority2 = 848;						//優先順位2
		public const int Priority3 = 844;						//優先順位3
		public const int Priority4 = 840;						//優先順位4
	}

	/// <summary>
	/// 入力情報を格納するクラス
	/// </summary>
	private class TagFormationBInfo : SpAttackVar2vs2
	{
		#region オブジェクト
		public SpSkillEffect<CommonBGChange> bgEffectObj;
		public SpSkillEffect<TagFormationBEffect> crowEffectObject;
		public SpSkillEffect<SpinEffect> spinEffect;
		public SpSkillEffect<ColorObject> whiteOutEffect;
		public SpSkillEffect<ParticleSystemAdapter> dustEffect;
		#endregion

		#region プロパティ

		public Vector3 CrowOffset
		{
			get
			{
				// Offsets the crow effect 100 units straight up.
				return Vector3.up * 100;
			}
		}
		#endregion

		public float MainDistance; //2体それぞれの距離
		public float SubDistance;

		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public TagFormationBInfo(int _atkMainID, int _atkSubID, int _rcvMainID, int _rcvSubID, TagSpecialData.Type _tagType)
		{
			//initialize
			Initialize(_atkMainID, _atkSubID, _rcvMainID, _rcvSubID, _tagType);

			// Shrinks the main gap when neither character is enlarged: sizes 60+40 give 70, or 90
			// if either chrScale exceeds 1. SubDistance keeps the full sum.
			MainDistance = (atkMainSize + rcvMainSize) * (this.atkMainStatus.chrScale > 1 || this.rcvMainStatus.chrScale > 1 ? 0.9f : 0.7f);
			SubDistance = atkSubSize + rcvSubSize;
		}
	}
	#endregion

	#region ハリケーンボマー
	/// <summary>
	/// ハリケーンボマー用情報クラス
	/// </summary>
	private class HurricaneBomberInfo : SpAttackVar2vsNone
	{
		#region メンバ変数
		/// <summary>
		/// メイン攻撃判定フラグ
		/// </summary>
		public bool isMain;
		/// <summary>
		/// ミキサーが投げられる方向
		/// </summary>
		public double moveAngle;
		/// <summary>
		/// 移動用情報クラス
		/// </summary>
		public SPMovementInfo moveParam;
		/// <summary>
		/// 移動用情報
		/// </summary>
		public HurricaneBomberMovementInfo moveInfo;

		public Dictionary<int, bool> hurricaneMixerRotateDic;
		#endregion

		#region プロパティ
		/// <summary>
		/// 攻撃者(メイン)の座標を取得する
		/// </summary>
		public Vector3 atkMainPos
		{
			get
			{
				return this.atkMainStatus.nowpos;
			}
		}

		/// <summary>
		/// 攻撃サブ）座標
		/// </summary>
		public Vector3 atkSubPos
		{
			get
			{
				return this.atkSubStatus.nowpos;
			}
		}

		public bool isHitTarget
		{
			get
			{
				// Becomes true as soon as the movement info has recorded any hit. It depends on
				// moveParam being set in the constructor.
				return this.moveParam.HitList.Count > 0;
			}
		}
		#endregion

		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public HurricaneBomberInfo(int _atkMainId, int _atkSubId, TagSpecialData.Type _type)
		{
			//initialize
			Initialize(_atkMainId, _atkSubId, _type);

			//フラグ
			isMain = _type.IsMain();
			//アングル
			moveAngle = 0;

			//移動用情報
			moveInfo = new HurricaneBomberMovementInfo(atkSubId);
			//移動用情報クラス
			moveParam = new SPMovementInfo();

			hurricaneMixerRotateDic = new Dictionary<int, bool>();
		}
	}
	#endregion

	#region ハリケーンボマー'
	/// <summary>
	/// ハリケーンボマー用情報クラス
	/// </summary>
	private class HurricaneBomberMovementInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public HurricaneBomberMovementInfo(int _movementId)
		{
			//initialize
			Initialize(_movementId);
		}
	}
	#endregion

	#region スピア・ミドルドレス
	/// <summary>
	/// 入力情報を格納するクラス
	/// </summary>
	private class DoubleSpearDressInfo : SpAttackVar2vs1
	{
		#region Object
		public SpSkillEffect<GameObject> MainTrailEffect;
		public SpSkillEffect<GameObject> SubTrailEffect;
		public SpSkillEffect<GameObject> RadiateEffect;
		public SpSkillEffect<GameObject> WhirlEffect;
		public SpSkillEffect<GameObject> SpearDressEffect;
		#endregion

		#region メンバ変数
		public bool TargetLeftFlg;
		public bool AtkMainRingLeftFlg;
		public List<int> HitIdList;
		public int MoveCount;
		#endregion

		/// <summary>
		/// パラメータ初期化
		/// </summary>
		public DoubleSpearDressInfo(int _atkMainID, int _atkSubID, int _rcvMainID, TagSpecialData.Type _tagType)
		{
			//initialize
			Initialize(_atkMainID, _atkSubID, _rcvMainID, _tagType);

			// True when the main attacker is at or right of the receiver, so the target is on its
			// left; equal x counts as left.
			TargetLeftFlg = atkMainPos.x >= rcvMainPos.x;
			// True when the main attacker stands at or left of x = 0.
			AtkMainRingLeftFlg = atkMainPos.x <= 0f;
			HitIdList = new List<int>();
			MoveCount = 0;
		}
	}
	#endregion

	#region アトーンメントアウル
	/// <summary>
	/// Plain state holder with no base class or constructor. Apart from targetInRadius, every field
	/// starts at its default until assigned.
	/// </summary>
	private class AtonementAwlExecutionData
	{
		public const int SUB_HIT_NUMBER = 3;
		public int initiatorId;
		public ChrStatus initiatorStatus;

		public int mainUseId;
		public ChrStatus mainUseStatus;
		public Vector2 mainUseStartingPosition;

		public int subUseId;
		public ChrStatus subUseStatus;
		public Vector2 subUseStartingPosition;

		public int receiverId;
		public ChrStatus receiverStatus;

		public GameObject skillObject;
		public FrameByFrameAnimation skillAnimation;

		public int skillRank;
		public int totalDamage;

		public GameObject explosionObject;

		public Vector2 launchVector;

		public List<int> targetInRadius = new List<int>();

		/// <summary>
		/// Explosion scale grows by 0.1 per rank, from 1 at rank 1 to 1.3 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, float> RankToExplosionScale = new Dictionary<int, float>
		{
			{ 1, 1f },
			{ 2, 1.1f },
			{ 3, 1.2f },
			{ 4, 1.3f },
		};

		/// <summary>
		/// Explosion radius per rank, from 65 at rank 1 to 130 at rank 4.
		/// </summary>
		public static readonly Dictionary<int, float> RankToExplosionRadius = new Dictionary<int, float>
		{
			{ 1, 65 },
			{ 2, 85 },
			{ 3, 105 },
			{ 4, 130 },
		};
	}
	#endregion

	#region 牙皇・電光独鈷
	private partial class GaonTomboData : SpAttackVar2vs2
	{
		/// <summary>
		/// Bounce tuning constants for this partial class: the bounce count, stop time and speeds.
		/// </summary>
		public const int BoundCount = 3;
		public const float BoundStop = .08f;
		public const float BoundSpeed = 40f;
		public const float HitSpeed = 8f;
	}
	#endregion
}
