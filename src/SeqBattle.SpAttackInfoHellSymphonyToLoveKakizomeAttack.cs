/*
 * Holds the nested state classes that SeqBattle's special attacks read and write while they run.
 * Each Info class derives from SpAttackVar1vs1, or SpAttackVar1vsNone for the calligraphy attack.
 * Each is built from an attacker id and a receiver id, or from no ids at all, and then stores hit
 * flags, damage, effect handles and positions worked out from the two fighters' sizeH, chrScale
 * and nowpos. Const classes keep fixed hit counts and tuning numbers. Effects created inside an
 * Initialize override are released by that class's own ClearEffects, DestroyEffects or
 * CleanExecutionInfo, so that method belongs after Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	private partial class BerlinBHitCheck
	{
		/// <summary>
		/// Copies each argument unchanged into the field with the matching name; no check or
		/// conversion is made.
		/// </summary>
		public BerlinBHitCheck(int _id, Vector2 _angle_pos, bool _hit_flg, bool _weak_flag, Vector2 _weak_pos)
		{
			id = _id;
			angle_pos = _angle_pos;
			hit_flg = _hit_flg;
			weak_flag = _weak_flag;
			weak_pos = _weak_pos;
		}
	}

	/// <summary>
	/// Per-run state for the headphone attack. Its height and setup properties decide from the
	/// attacker's and receiver's boss flags where effects sit and how the foot animation is set up.
	/// </summary>
	private class HellSymphonyInfo : SpAttackVar1vs1
	{
		public bool isHitWeakPoint  	  = false;
		public int hitDamage            = 0;
		public SpSkillEffect<HellSymphonyFootAnime> FootEffect;
		public SpSkillEffect<HellSymphonyShockWave> ShockWaveEffect;
		public SpSkillEffect<HellSymphonyNote> NoteEffect;


		/// <summary>
		/// Initialize runs first, so the boss-flag properties below can read atkStatus and
		/// rcvStatus. The effect handles start null and must be assigned before use.
		/// </summary>
		public HellSymphonyInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.isHitWeakPoint = false;
			this.hitDamage = 0;
			this.FootEffect = null;
			this.ShockWaveEffect = null;
			this.NoteEffect = null;
		}

		public Vector3 GetHeadphoneHeight
		{
			get
			{
				// Checks run in order and the first match wins. Example with receiver sizeH 100
				// and a large-boss attacker of sizeH 200: up * (100*1.5 + 200) = up * 350. A plain
				// receiver of sizeH 100 falls through to up * 190.
				if ( this.atkStatus.isLBoss ) // 大ボス自身が攻撃側
				{
					return Vector3.up * (this.rcvStatus.sizeH * 1.5f + this.atkStatus.sizeH);
				}
				else if ( this.rcvStatus.isLBoss ) // 大ボスが防御をしている場合
				{
					return Vector3.up * this.rcvStatus.sizeH * 1.5f;
				}
				else if ( this.rcvStatus.isMBoss ) // 中ボスが防御をしている場合
				{
					return Vector3.up * this.rcvStatus.sizeH * 1.85f;
				}
				return Vector3.up * this.rcvStatus.sizeH * 1.9f;
			}
		}

		public Vector3 GetShockWaveHeight
		{
			get 
			{
				// Only the receiver's flags matter here. For sizeH 100 the height is 85 for a
				// large boss, 80 for a mid boss and 50 otherwise.
				if ( this.rcvStatus.isLBoss )     // 大ボスが防御
				{
					return Vector3.up * this.rcvStatus.sizeH * 0.85f;
				}
				else if ( this.rcvStatus.isMBoss ) // 中ボスが防御
				{
					return Vector3.up * this.rcvStatus.sizeH * 0.8f;
				}
				
				return Vector3.up * this.rcvStatus.sizeH * 0.5f;
				
			}
		}
		
		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }

		public HellSymphonyFootAnime.SetupType GetSetupType
		{
			get
			{
				// The receiver is checked before the attacker, so RcvBoss is returned when both
				// fighters are large bosses.
				if (this.rcvStatus.isLBoss)
				{
					return HellSymphonyFootAnime.SetupType.RcvBoss;
				}
				else if (this.atkStatus.isLBoss)
				{
					return HellSymphonyFootAnime.SetupType.AtkBoss;
				}
				return HellSymphonyFootAnime.SetupType.Nomal;
			}
		}
	}

	//斜めド田舎車でブレさせるための定数エリア
	private class JudoKillingMoveUchimattaConst
	{
		/// <summary>
		/// Both counts are fixed at 10.
		/// </summary>
		public const int TomoeHitCount       = 10;   //(使用しているアセットの)「巴」と呼ばれるエフェクトの回転回数
		public const int UchimataHitCount    = 10;   //ヒットする回数
	}

	//斜めド田舎車でブレさせるために必要な情報
	private class JudoKillingMoveUchimattaInfo : SpAttackVar1vs1
	{
		public bool hitWeak;            //相手が弱点をついていると true
		public int hitDamage;           //攻撃力
		public float standLength;       //攻撃位置までの距離
		public bool loopStopF;          //「巴」がループするのを止めるならtrue
		public bool isLeftStand;        //戦闘開始位置が左側ならtrue

		/// <summary>
		/// standLength is the sum of both heights with no margin, for example 100 + 60 = 160.
		/// </summary>
		public JudoKillingMoveUchimattaInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.hitWeak = false;
			this.hitDamage = 0;
			this.loopStopF = false;
			this.standLength = this.atkStatus.sizeH + this.rcvStatus.sizeH;
			// Ties go to the left: equal x values give isLeftStand true.
			this.isLeftStand = this.atkStatus.nowpos.x <= this.rcvStatus.nowpos.x ? true : false;
		}
	}

	//鳩尾・カチ上げガードブレイク助走つけてアゴまで運ぶ編定数エリア
	private class StomachCrushConst
	{
		/// <summary>
		/// Loop and hit counts for the stomach-crush sequence; TargetAngle below is the launch
		/// angle in degrees.
		/// </summary>
		public const int OtherCount = 3;        //ブロック時または受け身の判定を行う回数
		public const int SmashCount = 3;        //回転が「戻る」動作から「サンマ」動作になるループ数
		public const int TomoeCount = 3;        //ジャンプ演出で「巴」エフェクトが回転するループ数
		public const int LasthitCount = 14;     //最終ヒット時の回数

		public const float TargetAngle = 40.0f; //射出角度
	}

	//鳩尾・カチ上げガードブレイク助走つけてアゴまで運ぶ編必要情報
	private class StomachCrushInfo : SpAttackVar1vs1
	{
		public bool hitWeak;            //相手が弱点をついていると true
		public int hitDamage;           //最終攻撃の攻撃力
		public int firstDamage;         //最初の攻撃力
		public float standLength;       //攻撃位置までの距離
		public bool isLeftStand;        //戦闘開始位置が左側ならtrue
		public SpSkillEffect<GameObject> bombObject;        //打ち上げる時の爆発エフェクトオブジェクト

		public StomachCrushInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.hitWeak = false;
			this.hitDamage = 0;
			this.firstDamage = 0;
			this.bombObject = null;

			// NOTE: 範囲は攻撃者と受け手の大きさの和
			// NOTE: 割合は当たってくれないとかっこ悪いので、少し余裕を持たせて設定(2015-12-16)
			this.standLength = (this.atkStatus.sizeH + this.rcvStatus.sizeH) * 0.7f;
			// Example: attacker sizeH 100 and receiver sizeH 60 give standLength (160) * 0.7 =
			// 112. Equal x counts as left.
			this.isLeftStand = this.atkStatus.nowpos.x <= this.rcvStatus.nowpos.x ? true : false;
		}
	}
	
	//エルボードロップソロ編必要情報
	private class FinisherElbowDropInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Per-run state for the elbow drop; standWidth scales the summed heights by
		/// SeqBattle.MIXER_SCA_UP_MOVE.
		/// </summary>
		public bool isHitWeakPoint 	= false;       //相手が弱点をついていると true
		public int hitDamage 		= 0;           //最終攻撃の攻撃力
		public float standWidth 	= 0;           //戦闘開始の位置から何ｘ移動した先が攻撃位置になるか判定
		public SpSkillEffect<FinisherElbowDropAnime> SpEffectObj;

		public FinisherElbowDropInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.isHitWeakPoint = false;
			this.hitDamage = 0;

			// NOTE: 範囲は攻撃者と受け手の大きさの和
			/// NOTE: 割合は当たってくれないとかっこ悪いので、少し余裕を持たせて設定(2015-10-01)
			this.standWidth = (this.atkStatus.sizeH + this.rcvStatus.sizeH) * SeqBattle.MIXER_SCA_UP_MOVE;
		}

		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
		/// <summary>
		/// isAtkOnRight uses the attacker's current x, while IsRcvOnRightAtStart uses the
		/// receiver's starting x. In both, x == 0 counts as not on the right.
		/// </summary>
		public bool isAtkOnRight { get { return atkPos.x > 0; } }
		public bool IsRcvOnRightAtStart { get { return this.rcvInitialPos.x > 0; } }
	}
	
	//マシンガンキック定数エリア
	private class MachinegunKickInfo : SpAttackVar1vs1
	{	
		//動きの指定値
		private const float miri 	 = 0.25f;         //ts 0.25秒
		/// <summary>
		/// kanari (1.5) scales every entry of PresentBasePostionList.
		/// </summary>
		private const float cyoi 	 = 0.75f;         //ts 0.75秒
		private const float kanari 	 = 1.5f;          //h 1.5個分

		//プレゼントの動きの指定インデックス
		public const int moveIndexOne = 7;
		public const int moveIndexTwo = 4;
		public const int moveIndexThree = 5;
		public const int moveIndexFour = 6;
		public const int moveIndexFive = 8;
		/// <summary>
		/// Lists the present base-position keys in the order 7, 4, 5, 6, 8. Each value is a key of
		/// PresentBasePostionList.
		/// </summary>
		public readonly List<int> PresentPositionIndexList = new List<int>() { moveIndexOne, moveIndexTwo, moveIndexThree, moveIndexFour, moveIndexFive };

		//射出した時の座標
		public Vector3 saveAtkPos;

		public bool isHitWeakPoint = false;	//相手が弱点をついていると true
		public int hitDamage = 0;           //最終攻撃の攻撃力
		public int presentIndex = 1;

		//前のプレゼントの情報を使えるように保持しておく
		public Dictionary<int,PresentInfo> presentObjList = new Dictionary<int, PresentInfo>();

		/// <summary>
		/// Resets the hit flag, damage and present dictionary after Initialize. presentIndex
		/// restarts at 1.
		/// </summary>
		public MachinegunKickInfo (int _atkId, int _rcvId)
	    {		
			Initialize (_atkId, _rcvId);
		    
			this.isHitWeakPoint = false;
		    this.hitDamage = 0;

		    this.presentObjList.Clear();
		    this.presentIndex = 1;
	    }

		//インデックスごとのプレゼントの移動ベース位置
		private static readonly Dictionary<int, Vector3> PresentBasePostionList = new Dictionary<int, Vector3>()
		{
			{1,new Vector3( -kanari/2f,		-kanari/6f,			0)},
			{2,new Vector3( -kanari/2f,		kanari/2f, 			0)},
			{3,new Vector3( -kanari,		kanari, 			0)},
			{4,new Vector3( -kanari,		kanari/2f, 			0)},
			{5,new Vector3( -kanari/2f, 	-kanari, 			0)},
			{6,new Vector3( kanari,			kanari/6f, 			0)},
			{7,new Vector3( -kanari/6f,		kanari, 			0)},
			{8,new Vector3( kanari/2f, 		kanari, 			0)},
			{9,new Vector3( kanari, 		kanari/2f, 			0)},
			{10,new Vector3(kanari/2f, 		-kanari, 			0)}
		};

		//指定インデックスの移動ベース位置を返す
		public Vector3 GetPresentBasePostion(int _index)
		{
			// Known keys are 1 to 10. Example: key 3 gives (-1.5, 1.5, 0) and key 1 gives (-0.75,
			// -0.25, 0). Any other key returns Vector3.zero rather than throwing.
			if(PresentBasePostionList.ContainsKey(_index))
			{
				return PresentBasePostionList[_index];
			}
			return Vector3.zero;
		}

		//プレゼントの移動の基礎横幅
		public float presentBaseWidth
		{ 
			get 
			{ 
				// Returns 90 when the receiver started to the right of the attacker, otherwise
				// KMO_TURN_ROT. isEnemyOnRight compares starting x, so equal x takes the
				// KMO_TURN_ROT branch.
				return this.isEnemyOnRight ? 90f : KMO_TURN_ROT; 
			}
		}

		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
		public bool isEnemyOnRight { get { return this.rcvInitialPos.x > this.atkInitialPos.x; } }

		//プレゼントクラス
		public class PresentInfo
		{
			/// <summary>
			/// One present: its effect, its last stored position and whether it has been collected.
			/// The constructor leaves pos at its default until a caller sets it.
			/// </summary>
			public SpSkillEffect<MachinegunKickAnime> 	spEffect;
			public Vector3 								pos;
			public bool 								isCollected;

			public PresentInfo(SpSkillEffect<MachinegunKickAnime> _spEffect)
			{
				this.spEffect   = _spEffect;
				this.isCollected = false;
			}
		}

		/// <summary>
		/// 指定インデックスの現在のプレゼントの位置をリターン
		/// </summary>
		/// <param name="_index">Index.</param>
		public Vector3 GetNowPresentPos(int _index)
		{
			// A missing index returns Vector3.zero, so callers cannot tell it apart from a present
			// stored at the origin.
			if(this.presentObjList.ContainsKey(_index))
			{
				return this.presentObjList[_index].pos;
			}

			return Vector3.zero;
		}
	}

	//サンズリバー・地獄の音楽会定数エリア
	private class SanzuRiverSinkInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Priority values used by this attack. Ranked from lowest: BackEnemy 500, Atk 600,
		/// FrontEnemy 700, Background 3650.
		/// </summary>
		public const int BackgroundPriority = 3650;
		public const int BackEnemyPriority  = 500;
		public const int AtkPriority        = 600;
		public const int FrontEnemyPriority = 700;

		public SpSkillEffect<SanzuRiverRibs> RibsEffect;
		public SpSkillEffect<UIWidget> Niels;
		public SpSkillEffect<SanzuRiverPunch> PunchCombo;
		public bool isWeakHit;
		public int skillDamage;
		public int directionModifier = 1;

		/// <summary>
		/// Sets the facing sign, then builds the three effects. Because they are created here,
		/// ClearEffects is only valid once Initialize has run.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			// The receiver's starting x decides the sign: x >= 0, including exactly 0, gives +1,
			// and negative x gives -1.
			this.directionModifier = 0.0f <= this.rcvInitialPos.x ? 1 : -1;

			// The ribs effect is parented to the attacker's G_TransChrBase, given priority 3800
			// and placed 70 units below that origin.
			this.RibsEffect = new SpSkillEffect<SanzuRiverRibs>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			this.RibsEffect.script.SetPriority(3800);
			this.RibsEffect.localPosition = Vector3.down * 70.0f;

			this.Niels = new SpSkillEffect<UIWidget>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, prefabName: "Niels");
			// PunchCombo hangs under the ParticleEffect singleton instead of the attacker, and is
			// told both fighters' statuses so it can act on them.
			this.PunchCombo = new SpSkillEffect<SanzuRiverPunch>(ParticleEffect.Instance.gameObject, SpSkillEffectPrefabType.Other, prefabName: "PunchCombo");
			this.PunchCombo.script.UserStatus = this.atkStatus;
			this.PunchCombo.script.TargetStatus = this.rcvStatus;			
		}

		public void ClearEffects()
		{
			this.RibsEffect.SafeDestroy();
			this.Niels.SafeDestroy();
			this.PunchCombo.SafeDestroy();
		}

		/// <summary>
		/// Fixed at 2 and does not depend on rank or damage.
		/// </summary>
		public int PunchCount { get { return 2; } }
	}

	private class SalmonSplashInfo : SpAttackVar1vs1
	{
		public bool hitWeak;       //相手が弱点をついていると true
		public int hitDamage;      //攻撃力
		public float standLength;  //戦闘開始位置
		public bool isLeftStand;   //戦闘開始位置が左側ならtrue

		/// <summary>
		/// Unlike the other stand checks, isLeftStand here looks only at the receiver's x. It is
		/// true when x &lt; 0, whatever the attacker's position. standLength is the summed heights
		/// times 0.7.
		/// </summary>
		public SalmonSplashInfo (int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.hitWeak = false;
			this.hitDamage = 0;
			// NOTE: 範囲は攻撃者と受け手の大きさの和
			// NOTE: 割合は当たってくれないとかっこ悪いので、少し余裕を持たせて設定(2015-12-16)
			this.standLength = (this.atkStatus.sizeH + this.rcvStatus.sizeH) * 0.7f;
			// NOTE: 防御側の向く方向を確認する
			this.isLeftStand = this.rcvStatus.nowpos.x < 0 ? true : false;
		}
	}

	//しゃけに喰われてしまえ必要情報
	private class ShutTheShisaJawsInfo : SpAttackVar1vs1
	{
		//使用エフェクト
		public SpSkillEffect<ShisaJaws> skillEfc;				//本体
		/// <summary>
		/// The six effect handles are not created in this class. They are assigned elsewhere before
		/// CleanExecutionInfo destroys them.
		/// </summary>
		public SpSkillEffect<ColorObject> whiteoutEff;			//ホワイトアウト
		public SpSkillEffect<KumoRope> ropeEff;					//ロープ筋肉
		public SpSkillEffect<GameObject> bloodEff;				//血しぶき
		public SpSkillEffect<GameObject> bloodLEff;				//血しぶき（デカイ）
		public SpSkillEffect<ParticleSystemAdapter> bloodRainEff;	//Bullet用の血が舞うエフェクト

		public bool isHitWeak;									//相手が弱点をついているかチェック
		public int oneHitDamage;								//1ヒットあたりのダメージ

		private Vector3 RawFallPos = new Vector3 (0, -5f);		//初期座標に + .y をすれば落とす位置になる
		private float FullOpenHeight = 40;						//全開状態での高さ分口が空いた状態
		private float HalfOpenHeight = 15;						//半開状態での高さ分口が空いてる状態
		private float BaseHiddenHeight = 25.48f;				//防御側のヘッドオブセットから見える上側のピクセル
		/// <summary>
		/// The three pixel sizes divide by chrScale * 0.392 (0.56 * 0.7). Example with receiver
		/// sizeH 100 and chrScale 1: Max = 50/0.392 ≈ 127.6, FullOpen = (50-40)/0.392 ≈ 25.5,
		/// HalfOpen = (50-15)/0.392 ≈ 89.3.
		/// </summary>
		private float HalfRcvSize{ get { return this.rcvStatus.sizeH / 2; } }	//防御側の体の高さをステータスから
		public float MaxHiddenPixelHeight { get { return this.HalfRcvSize / (this.rcvStatus.chrScale * 0.56f * 0.7f); } }	//最大ピクセル数を算出
		public float FullOpenLowestPixelSize { get { return (this.HalfRcvSize - this.FullOpenHeight) / (this.rcvStatus.chrScale * 0.56f * 0.7f); } }	//ステータスから開きピクセルを算出
		public float HalfOpenLowestPixelSize { get { return (this.HalfRcvSize - this.HalfOpenHeight) / (this.rcvStatus.chrScale * 0.56f * 0.7f); } }	//ステータスから開きピクセルを算出

		//通常攻撃の回数
		public int NormalKickHit { get { return 4; } }
		//最終攻撃の回数
		public int LastKickHit { get { return 8; } }

		public Vector3 AtkPos { get { return this.atkStatus.nowpos; } }
		public Vector3 RcvPos { get { return this.rcvStatus.nowpos; } }
		//攻撃側の相対位置
		public Vector2 AtkOffsetPos
		{
			get
			{
				return atkBall.GetOffsetPos ();
			}
		}
		//防御側の相対位置
		public Vector2 RcvOffsetPos
		{
			get
			{
				return rcvBall.GetOffsetPos ();
			}
		}
		//上にあげた時に落下する座標
		public Vector3 FallPos {
			get
			{
				// Example: receiver sizeH 100 gives (0, -5) + (0, 50) = (0, 45).
				return this.RawFallPos + Vector3.up * (this.rcvStatus.sizeH / 2);
			}
		}

		//ロープ座標
		public Vector3 RopePos {
			get
			{
				return new Vector3 (0, -260f);
			}
		}
		//ロープを引っ張った後の座標
		public Vector3 RopePullPos {
			get
			{
				// Works out to (0, -360), which is 100 units below RopePos.
				return this.RopePos + Vector3.down * 100f;
			}
		}
		//ロープを蹴る時に立ち位置となる座標
		public Vector3 RopeKickPos {
			get
			{
				// The attacker stands one full sizeH below JRS_TRNS_INIT_TY. For sizeH 80 that is
				// (0, JRS_TRNS_INIT_TY - 80).
				return new Vector3 (0, JRS_TRNS_INIT_TY) + Vector3.down * this.atkStatus.sizeH ;
			}
		}

		//弱点判定とダメージを算出
		public override void Initialize(int atkId,int rcvId)
		{
			// The base call must come first because the later lines read rcvId, atkId and
			// rcvStatus. ChkHitWeak takes the receiver id first, and the weak result then feeds
			// the per-hit damage. totalDamage comes from rcvStatus.getSklDmage.
			base.Initialize (atkId,rcvId);
			this.isHitWeak = SeqBattle.ChkHitWeak (this.rcvId, this.atkId);
			this.oneHitDamage = SeqBattle.Instance.GetSkillDamageWeakCheck (this.rcvId, this.isHitWeak);
			totalDamage = this.rcvStatus.getSklDmage ();
		}

		//処理終了時
		public void CleanExecutionInfo()
		{
			// Calls Destroy on all six handles, so every one must have been assigned by the time
			// this runs.
			this.skillEfc.Destroy();
			this.whiteoutEff.Destroy();
			this.ropeEff.Destroy();
			this.bloodEff.Destroy();
			this.bloodLEff.Destroy ();
			this.bloodRainEff.Destroy ();
		}
	}

	//投げられたタンク de 暴れまわれ定数エリア
	private class DisasterTankConst
	{
		/// <summary>
		/// One hit is counted each time the tank strikes.
		/// </summary>
		public const int OtherHitCount        = 1;   //攻撃つける度のヒット回数
	}

	//投げられたタンク de 暴れまわれ必要情報
	private class DisasterTankInfo : SpAttackVar1vs1
	{
		//対象キャラのリストを保周
		public List<ChrStatus> targetChrList;
		/// <summary>
		/// Starts null and is created during the attack.
		/// </summary>
		public SpSkillEffect<DisasterTankEffect> tankObject;
		public bool isLeftStand;        //戦闘開始位置が左側ならtrue


		/// <summary>
		/// targetChrList starts empty, and the tank handle starts null.
		/// </summary>
		public DisasterTankInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.targetChrList = new List<ChrStatus>();
			this.tankObject = null;
			// This reads the opposite way from JudoKillingMoveUchimattaInfo: it is true when the
			// receiver is strictly left of the attacker, and equal x gives false.
			this.isLeftStand = this.rcvPos.x < this.atkPos.x ? true: false;
		}

		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
	}

	//狐ネズミのケツ LOVE 定数エリア
	private class ButtDriveInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Stays 0 until the attack sets it.
		/// </summary>
		public int hitDamage                = 0;
		public SpSkillEffect<ButtDriveMiniCharaHead>  MiniCharaHeadEffect;
		public SpSkillEffect<ButtDriveMiniCharaHead>  MiniCharaAttackHeadEffect;
		public SpSkillEffect<Combo_6601> GassEffect;
		public List<SpSkillEffect<GameObject>> GassAuraEffectList;
		public List<UIPanel> GassAuraPanelList;
		public List<SPHitInfo> targetList = new List<SPHitInfo>();

		/// <summary>
		/// The three effect handles start null. The aura and panel lists and targetList start
		/// empty, and the constructor replaces the targetList created by its field initializer.
		/// </summary>
		public ButtDriveInfo(int _atkId, int _rcvId)
		{
			this.Initialize(_atkId, _rcvId);
			this.MiniCharaHeadEffect = null;
			this.MiniCharaAttackHeadEffect = null;
			this.GassEffect = null;
			this.GassAuraEffectList = new List<SpSkillEffect<GameObject>> ();
			this.GassAuraPanelList = new List<UIPanel> ();
			this.targetList = new List<SPHitInfo> ();
		}

		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
	}

	/// <summary>
	/// Fixed distances, angles, hit counts, prefab name strings and scale for the gas attack.
	/// </summary>
	private class ButtDriveConst
	{
		public const float HitAreaDist     = 420;
		public const float OnaraHitAngle   = 30;
		public const int SubHitNum         = 3;
		public const int MainHitNum        = 10;

		public const string GassEffectName = "Gass";
		public const string GassAuraEffectName = "GassAura";

		public const float GasBaseRadius = 280;
		public const float GassEffectScale = 1.5F;
	}

	//スクリュードライバー定数エリア
	private class FinishingScrewdriverConst
	{
		/// <summary>
		/// Per-loop hit counts for the drill and slash phases, plus the counts for the other and
		/// final hits.
		/// </summary>
		public const int DorilHitCount        = 3;  //通常攻撃1回当たりのヒット回数
		public const int DorilHitLoop         = 3;  //通常攻撃させるループ回数
		public const int SlashHitCount        = 3;  //必殺攻撃1回当たりのヒット回数
		public const int SlashHitLoop         = 3;  //必殺攻撃させるループ回数
		public const int OtherHitCount        = 10;  //その他の攻撃前後でのヒット回数
		public const int LastHitCount         = 2;  //最終攻撃のヒット回数

		/// <summary>
		/// Effect names matched as strings. They must match the prefab names exactly.
		/// </summary>
		public const string BloodEffectName   = "Particle_Blood";  //血しぶきのエフェクト名
		public const string BloodEffectNameL  ="Particle_Blood_L";     //血しぶきのエフェクト名(大)
		public const string WhiteFadeName     = "WhiteOut";    //白フェードのエフェクト名
	}

	//スクリュードライバー必要情報
	private class FinishingScrewdriverInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Stays null after construction until the final attack fills it, so code reading it
		/// earlier has to allow for null.
		/// </summary>
		public List<ChrStatus> otherChrList;    //最終攻撃時、強攻撃する他キャラ一覧
		public SpSkillEffect<FinishingScrewdriverEffect> crowEffect;       //カラスエフェクト
		public SpSkillEffect<FinishingScrewdriverEffect> slashEffect;      //しのぎ削りエフェクト
		public GameObject bloodPrefab;          //血しぶきプレハブ
		public GameObject bloodPrefabL;         //大血しぶきプレハブ
		public SpSkillEffect<ColorObject> whiteFade;         //白フェード

		/// <summary>
		/// Stored as a double, unlike the float angles elsewhere in this file.
		/// </summary>
		public double atkAngle = 0;             //射出角度
		public Vector2 onoOffset;               //防御側の腰から下の当たり判定用オフセット

		public FinishingScrewdriverInfo(int _atkId, int _rcvId)
		{	
			this.Initialize(_atkId, _rcvId);
			this.otherChrList = null;
			this.crowEffect = null;
			this.slashEffect = null;
			this.bloodPrefab = null;
			this.bloodPrefabL = null;
			this.whiteFade = null;
		}
	}


	// 「超高級ハイパーハイテク盗聴器」用情報
	private class HellBulletExpressInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// Recomputed on each Initialize, so it reflects the fighters' positions at that call.
		/// </summary>
		public Vector2        RcvTrajectory;           // 防御側のアンカーポイントから見た攻撃側のアンカーポイントへの向き
		public float          Radius;                  // 周辺からブロックの判定に使う半径

		public Vector2        SpinCenter;              // 防御側視点での攻撃側のブロック判定円の中心位置へのベクトル
		public Coroutine      SpinCo;                  // 周回中（周回開始時点、周回後半）の表示を遅らせて印象を変えるためのコルーチン
		public bool           spinEnemy;               // 防御側のブロック判定と当たっているか
		public bool           isWeakPoint;             // このヒットで弱点ヒットかどうか、ならtrue
		public int            skillDmg;                // このヒットでの与ダメ

		public ChrStatus.ToggleEffectsParam AtkEffectsParam;
		public ChrStatus.ToggleEffectsParam RcvEffectsParam;
		
		/// <summary>
		/// Both values come from nowpos2 and sizeH right after the base Initialize, so the base
		/// call must stay first.
		/// </summary>
		public override void Initialize(int _atkId, int _rcvId)
		{
			base.Initialize(_atkId, _rcvId);

			// A unit vector pointing from the receiver to the attacker. If both positions
			// coincide, Unity's normalized gives a zero vector.
			this.RcvTrajectory = (this.atkStatus.nowpos2 - this.rcvStatus.nowpos2).normalized;
			// Only the attacker's height is halved. Example: receiver 100 and attacker 60 give 100
			// + 30 = 130.
			this.Radius = this.rcvStatus.sizeH + this.atkStatus.sizeH / 2;
		}
	}


	private class InvincibleLegInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// hitDamage stores the skill damage before any correction. loopStopF stops the looping
		/// text effect when true.
		/// </summary>
		public bool hitWeak;                   // 相手が弱点をついていると true
		public int hitDamage;                  // 補正前のスキルダメージ
		public SpSkillEffect<InvincibleText> InvincibleEffect;
		public bool loopStopF;					//「無敵」がループするのを止めるならtrue

		public InvincibleLegInfo(int _atkId, int _rcvId) 
		{		
			this.Initialize(_atkId, _rcvId);
			this.hitWeak     = false;
			this.hitDamage    = 0;
			this.loopStopF = false;
			this.InvincibleEffect = null;
		}

		/// <summary>
		/// Shock-wave radius by skill rank: rank 1 gives 78, rank 2 gives 102, rank 3 gives 126 and
		/// rank 4 gives 156.
		/// </summary>
		public static readonly Dictionary<int, float> rankShockWaveRadiusDict = new Dictionary<int, float>() {
			{1, 1.2f * 65},
			{2, 1.2f * 85},
			{3, 1.2f * 105},
			{4, 1.2f * 130},
		};

		public Vector3 atkPos { get { return atkStatus.nowpos; } }
		public Vector3 rcvPos { get { return rcvStatus.nowpos; } }
		/// <summary>
		/// Only ranks 1 to 4 have entries. The indexer throws KeyNotFoundException for any other
		/// skillRank.
		/// </summary>
		public float shockWaveRadius { get { return rankShockWaveRadiusDict[skillRank]; } }
	}

	/// <summary>
	/// Fixed hit counts for the sub hits, the shock wave and the launch.
	/// </summary>
	private class InvincibleLegConst
	{
		public const int SubHitNum        = 2;
		public const int ShockWaveHitNum  = 3;
		public const int ShootUpNum       = 4;
	}


	private class SunMuscleInfo : SpAttackVar1vs1
	{
		/// <summary>
		/// JumpPeak is a fixed height of 150 that does not depend on rank.
		/// </summary>
		public const float JumpPeak = 150f;

		public SpSkillEffect<SunMuscleBG> BG;
		public SpSkillEffect<SunMuscleParticleController> SunMuscleParticle;
		public SpSkillEffect<SunMuscleGlow> Glow;
		public SpSkillEffect<GameObject> ShineLine;
		public SpSkillEffect<SunMuscleWhiteOut> WhiteOut;
		public SpSkillEffect<GameObject> Body;


		public ChrStatus.ToggleEffectsParam atkToggle;
		public ChrStatus.ToggleEffectsParam rcvToggle;

		/// <summary>
		/// Grows linearly with rank. Rank 1 gives 70 * 1.0 = 70, rank 2 gives 105 and rank 3 gives
		/// 140.
		/// </summary>
		public float SkillRadius { get { return 70f * (0.5f + 0.5f * this.skillRank); } }

		/// <summary>
		/// Creates fresh toggle parameters and all six effects on each call. DestroyEffects
		/// releases those effects, so it needs Initialize to have run.
		/// </summary>
		public override void Initialize (int _atkId, int _rcvId)
		{
			base.Initialize (_atkId, _rcvId);

			this.atkToggle = new ChrStatus.ToggleEffectsParam();
			this.rcvToggle = new ChrStatus.ToggleEffectsParam();

			this.BG = new SpSkillEffect<SunMuscleBG>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Main);
			// The BG scale divides by 0.392 * chrScale, so the background keeps a fixed on-screen
			// size however large the attacker is drawn. For chrScale 1 the scale is about 2.55.
			this.BG.script.RenderQueue = 3600;

			this.BG.localScale = Vector3.one / (0.392f * atkStatus.chrScale);
			this.SunMuscleParticle = new SpSkillEffect<SunMuscleParticleController>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, prefabName: "Particles");
			// Places the particles 52.5 units above the attacker's base.
			this.SunMuscleParticle.localPosition = Vector3.up * 70 * 0.75f;
			this.Glow = new SpSkillEffect<SunMuscleGlow>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, prefabName: "Glow");
			this.ShineLine = new SpSkillEffect<GameObject>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, prefabName: "ShineLine");
			// WhiteOut is parented to the BulletManager singleton, while the other five effects
			// are parented to the attacker's base transform.
			this.WhiteOut = new SpSkillEffect<SunMuscleWhiteOut>(BulletManager.Instance.gameObject, SpSkillEffectPrefabType.Other, prefabName: "WhiteOut");
			this.Body = new SpSkillEffect<GameObject>(this.atkBall.G_TransChrBase.gameObject, SpSkillEffectPrefabType.Other, prefabName: "Body");
		}

		/// <summary>
		/// Destroys all six effects built in Initialize.
		/// </summary>
		public void DestroyEffects()
		{
			this.BG.Destroy();
			this.SunMuscleParticle.Destroy();
			this.Glow.Destroy();
			this.ShineLine.Destroy();
			this.WhiteOut.Destroy();
			this.Body.Destroy();
		}
	}

	private partial class LoveKakizomeAttackInfo : SpAttackVar1vsNone
	{
		/// <summary>
		/// Per-run state for the calligraphy attack. It derives from SpAttackVar1vsNone and tracks
		/// several targets instead of a single receiver.
		/// </summary>
		public SpSkillEffect<Kakizome> skillEff;
		public SpSkillEffect<Calligrapher> minicharEff;
		public SpSkillEffect<GameObject> brushEff;

		/// <summary>
		/// Keys 1 to 6, one entry per stroke.
		/// </summary>
		public Dictionary<int, StrokeInfo> strokeDict;

		/// <summary>
		/// Unlike the 1vs1 classes, this constructor takes no ids and does not call Initialize. It
		/// only builds the stroke table and the empty target collections.
		/// </summary>
		public LoveKakizomeAttackInfo()
		{
			// Each stroke is built from a list of points and two float lists. In all six strokes
			// the second float list has exactly one value per point.
			strokeDict = new Dictionary<int, StrokeInfo>
			{
				{
					1, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-140f, 100f),
							new Vector3(-105f, 43f),
							new Vector3(-101f, -43f)
						},
						new List<float>()
						{
							0.102f,
							0.198f
						},
						new List<float>()
						{
							150f,
							33f,
							40f
						}
					)
				},
				{
					2, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-80f, 90f),
							new Vector3(100f, 192f),
							new Vector3(140f, 132f),
							new Vector3(120f, -56f),
							new Vector3(31f, -84f)
						},
						new List<float>()
						{
							0.267f,
							0.023f,
							0.08f,
							0.127f
						},
						new List<float>()
						{
							22f,
							30f,
							40f,
							47f,
							70f
						}
					)
				},
				{
					3, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-43f, 223f),
							new Vector3(-10f, 167f),
							new Vector3(-36f, 83f),
							new Vector3(2f, 13f)
						},
						new List<float>()
						{
							0.21f,
							0.08f,
							0.07f,
							0.141f
						},
						new List<float>()
						{
							150f,
							30f,
							30f,
							150f
						}
					)
				},
				{
					4, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-26f, 61f),
							new Vector3(1f, 91f),
							new Vector3(42f, 47f),
							new Vector3(65f, 36f)
						},
						new List<float>()
						{
							0.072f,
							0.068f,
							0.094f
						},
						new List<float>()
						{
							150f,
							24f,
							24f,
							17f
						}
					)
				},
				{
					5, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-38f, 57f),
							new Vector3(-25f, 44f),
							new Vector3(-51f, 0f),
							new Vector3(-101f, -38f)
						},
						new List<float>()
						{
							0.087f,
							0.095f,
							0.094f
						},
						new List<float>()
						{
							150f,
							16f,
							14f,
							120f
						}
					)
				},
				{
					6, new StrokeInfo(
						new List<Vector3>()
						{
							new Vector3(-18f, 17f),
							new Vector3(10f, 6f),
							new Vector3(34f, -5f),
							new Vector3(50f, -9f)
						},
						new List<float>()
						{
							0.088f,
							0.052f,
							0.094f
						},
						new List<float>()
						{
							150f,
							20f,
							22f,
							15f
						}
					)
				},
			};

			// Both start empty. A HashSet keeps each target once, and damagePerTarget keeps one
			// damage value per target.
			this.targetList = new HashSet<ChrStatus> ();
			this.damagePerTarget = new Dictionary<ChrStatus, int> ();
		}

		public Vector3 AtkPos
		{
			get
			{
				return this.atkStatus.nowpos;
			}
		}

		//攻撃側の相対位置
		public Vector2 AtkOffsetPos
		{
			get
			{
				return atkBall.GetOffsetPos();
			}
		}

		/// <summary>
		/// The base offset is (60.2, 11.76) * 1.4 = (84.28, 16.464), then scaled by chrScale. At
		/// chrScale 0.5 it becomes (42.14, 8.232).
		/// </summary>
		public Vector3 BrushRelativeFromMiniChara
		{
			get
			{
				// NOTE: ミニキャラからみた墨汁の筆のオフセット
				Vector3 temp_brush_offset = Vector3.right * (60.2f * 1.4f) +Vector3.up * (11.76f * 1.4f);

				// NOTE:
				// 拡縮率が 1.4 と決まってるため、そのままのオフセットだとキャラの大きさによってはミスマッチ
				// それを解消するために今の姿勢に対応する大きさの割合を書けて、拡縮率が 1.0 のときのキャラを基準とした時の
				// 大きさの変更率を計算
				// この計算によって出たオフセットは atkStatus.chrScale が 1.0 のときの墨汁の筆のオフセットになる
				// そのため、これに今の拡縮率を書けることでオフセットを獲得
				return temp_brush_offset * atkStatus.chrScale;
			}
		}

		/// <summary>
		/// Example: attacker sizeH 100 gives (0, -60).
		/// </summary>
		public Vector3 LastJumpPosition { get { return new Vector3(0, -160 + atkStatus.sizeH); } }
		/// <summary>
		/// Hit counts are fixed: 2 per written stroke and 8 for the last hit.
		/// </summary>
		public int WriteHit { get { return 2; } }
		public int LastHit { get { return 8; } }

		public bool isHitWeak;
		public int oneHitDamage;

		public HashSet<ChrStatus> targetList;
		public Dictionary<ChrStatus, int> damagePerTarget;
	}
}
