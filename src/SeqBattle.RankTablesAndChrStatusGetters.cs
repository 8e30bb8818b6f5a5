/*
 * Part of the battle sequence class. It holds the table that places battle prefabs under the Stop
 * and Move layers, many tuning tables keyed by rank 1 to 4, per-battle counters and scratch lists,
 * and static helpers that read or change characters through the shared G_instance. Every static
 * helper goes through G_instance, so it only works once that instance exists. A character id
 * indexes G_Ring.ChrList and the view arrays G_ChrBall, G_ChrLife and G_ChrInfo alike. SetCharaPat
 * passes the requested pose through ModifyCharaPatternChange before storing it and updating the
 * ball's idle state and face. The life helpers play a sound effect, log the change, add the life
 * and then refresh the PvP or PvE display.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Niku.Models.Data;

public partial class SeqBattle : UIBase
{
	private bool _G_PC_DISP_FLAG = true;

	/// <summary>
	/// Each entry names a prefab, the node path it is placed under, a set of numeric placement
	/// values and whether it is used in PvE, PvP or both. Entries under LayerStop stay at a fixed
	/// screen position, while LayerMove entries move with the field, as the comments on the RingMob
	/// and Cutin rows say. Several PvP rows repeat a PvE row with PVPUSE, for example
	/// SBM_PvPPlayerHP next to SBM_PlayerHpBar with the same path and offsets.
	/// </summary>
	[Header("Node Setting")]
	public NikuObjParam[] G_SeqBattleObjInfoTbl = new NikuObjParam[] // object infomation table
	{
		new NikuObjParam ( "SBM_SystemPanel",		"LayerStop/LayerTOP/R3500/RingSystem",	30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.PVEUSE),	//!< システムパネル
		new NikuObjParam ( "SBM_HeroDetail",		"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< キャラ画像
		new NikuObjParam ( "SBM_StsChgText",		"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< キャラ画像SE
		new NikuObjParam ( "SBM_TutorialEffect",	"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< チュートリアル要素
		new NikuObjParam ( "SBM_TurnDisp",			"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< ターン表示
		new NikuObjParam ( "SBM_HitCount",			"LayerStop/LayerTOP/R4200",				30,		230f,	330f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< ヒットコンボ表示
		new NikuObjParam ( "SBM_RingBullet",		"LayerMove/LayerTOP/R4000",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 弾
		new NikuObjParam ( "SBM_ChrBall",			"LayerMove/LayerMED",					25,		0f,		0f,		1, 20, SEQBATTLE_PREFABUSE.BOTHUSE), //!< キャラクタ
		new NikuObjParam ( "SBM_RingItem",			"LayerMove/LayerMED",					25,		0f,		0f,		1, 20, SEQBATTLE_PREFABUSE.BOTHUSE), //!< アイテム
		new NikuObjParam ( "SBM_RingObj",			"LayerMove/LayerMED",					25,		0f,		0f,		1, 20, SEQBATTLE_PREFABUSE.BOTHUSE), //!< おさいふ
		new NikuObjParam ( "SBM_RingPlayerObj",		"LayerMove/LayerMED",					25,		0f,		0f,		1, 20, SEQBATTLE_PREFABUSE.BOTHUSE),
		new NikuObjParam ( "SBM_RingKizuna",		"LayerMove/LayerMED",					25,		0f,		0f,		1, 4, SEQBATTLE_PREFABUSE.PVEUSE),	//!< 絆
		new NikuObjParam ( "SBM_RingArrow",			"LayerMove/LayerBOT/R3010",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 矢印
		new NikuObjParam ( "SBM_BoostGauge",		"LayerMove/LayerTOP/R4300",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), // ブーストゲージ
		new NikuObjParam ( "SBM_DarknessPanel",		"LayerMove/LayerTOP/R4250",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 暗黒用パネル
		new NikuObjParam ( "SBM_RingRope",			"LayerMove/LayerBOT/R3020",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< リングロープ
		new NikuObjParam ( "SBM_ChrLife",			"LayerMove/LayerTOP/R4100",				25,		0f,		0f,		1, 20, SEQBATTLE_PREFABUSE.BOTHUSE), // キャラライフ
		new NikuObjParam ( "SBM_ChrInfo",			"LayerStop/LayerTOP/R3500/RingChrInfo",	30,		-256f,	-415f,	1, 4, SEQBATTLE_PREFABUSE.BOTHUSE), //!< キャラライン演出
		new NikuObjParam ( "SBM_OverBody",			"LayerMove/LayerTOP/R4250",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< コントロールボタン
		new NikuObjParam ( "SBM_BossKoBg",			"LayerMove/LayerTOP/R4300",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< ボスコマ
		new NikuObjParam ( "SBM_BossHpBar",			"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.PVEUSE), //!< ボスHP
		new NikuObjParam ( "SBM_PlayerHpBar",		"LayerStop/LayerTOP/R4200",				30,		-30f,	-330f,	1, 1, SEQBATTLE_PREFABUSE.PVEUSE),	//!< プレイヤーHP
		new NikuObjParam ( "SBM_PlayerHpValue",		"LayerStop/LayerTOP/R4200",				30,		70f,	-345f,	0.7f, 1, SEQBATTLE_PREFABUSE.PVEUSE),	//!< プレイヤーHP（量表示）
		new NikuObjParam ( "SBM_HitEffect",			"LayerMove/LayerTOP/R4010/RingEffect",	25,		0f,		0f,		1, 348, SEQBATTLE_PREFABUSE.BOTHUSE), //!< エフェクト
		new NikuObjParam ( "SBM_RingGimic",			"LayerMove/LayerBOT/R3000",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< リングギミック
		new NikuObjParam ( "SBM_RingTarget",		"LayerMove/LayerTOP/R4250",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< リングターゲット
		new NikuObjParam ( "SBM_DropItems",			"LayerMove/LayerTOP/R4030",				25,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< ドロップアイテム（チュートリアル演出が被るため、エフェクトより奥へ）
		new NikuObjParam ( "SBM_RingMob",			"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< P2Pモブ（固定位置で表示する必要があるため、自由移動の演出より手前に）
		new NikuObjParam ( "SBM_RingAna",			"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< アナモンモブ（固定位置で表示する必要があるため、自由移動の演出より手前に）
		new NikuObjParam ( "SBM_RingCutin",			"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< カットイン表示（固定位置で表示する必要があるため、自由移動の演出より手前に）
		new NikuObjParam ( "SBM_TurnNextCntDisp",	"LayerStop/LayerTOP/R4200",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< ターン表示
		new NikuObjParam ( "SBM_RoundCount",		"LayerStop/LayerTOP/R3500/RingSystem",	30,		-221f,	-303f,	1, 1, SEQBATTLE_PREFABUSE.PVEUSE), //!< ラウンド数表示
		new NikuObjParam ( "SBM_StageItem",			"LayerStop/LayerTOP/R3500/RingSystem",	30,		90f,	-305f,	1, 1, SEQBATTLE_PREFABUSE.PVEUSE), //!< アシスト表示
		new NikuObjParam ( "SBM_MenuButton",		"LayerStop/LayerTOP/R3500/RingSystem",	30,		266f,	496f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 右上メニューボタン
		new NikuObjParam ( "SBM_SpeedCount",		"LayerStop/LayerTOP/R3500/RingSystem",	30,		-276f,	-419f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< スピード表示
		new NikuObjParam ( "SBM_MeatWait",			"LayerStop/LayerTOP/R3500/RingSystem",	30,		320f,	-440f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 肉 待機状態
		new NikuObjParam ( "SBM_MeatThrow",			"LayerStop/LayerTOP/R4200",				30,		320f,	-440f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 肉 投擲状態
		new NikuObjParam ( "SBM_KKDCount",			"LayerStop/LayerTOP/R4200",				30,		80f,	-340f,	1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 筋肉カウンター
		new NikuObjParam ( "SBM_MeatBall",			"LayerMove/LayerTOP/R4250",				25,		2000f,	2000f,	1, 8, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 肉
		new NikuObjParam ( "SBM_Ataru",				"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.BOTHUSE), //!< 肉 当たる当たり判定視覚化
		new NikuObjParam ( "SBM_RingBomb",			"LayerMove/LayerMED",					25,		0f,		0f,		1, 4, SEQBATTLE_PREFABUSE.PVEUSE),		// けんか爆弾
		new NikuObjParam ( "SBM_PvPPlayerHP",		"LayerStop/LayerTOP/R4200",				30,		-30f,	-330f,	1, 1, SEQBATTLE_PREFABUSE.PVPUSE),		//!< プレイヤーHP
		new NikuObjParam ( "SBM_PvPPlayerHPValue",	"LayerStop/LayerTOP/R4200",				30,		56f,	-345f,	0.7f, 1, SEQBATTLE_PREFABUSE.PVPUSE),		//!< プレイヤーHP（量表示）
		new NikuObjParam ( "SBM_PvPEnemyHP",		"LayerStop/LayerTOP/R4200",				30,		-48f,	465f,	1, 1, SEQBATTLE_PREFABUSE.PVPUSE),		//!< 敵HP
		new NikuObjParam ( "SBM_PvPEnemyHPValue",	"LayerStop/LayerTOP/R4200",				30,		0f,		455f,	0.7f, 1, SEQBATTLE_PREFABUSE.PVPUSE),		//!< 敵HP（量表示）
		new NikuObjParam ( "SBM_RingGimicPVP",		"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.PVPUSE), //!< リングギミック
		new NikuObjParam ( "SBM_SystemPanelPVP",	"LayerStop/LayerTOP/R3500/RingSystem",	30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.PVPUSE),	//!< システムパネル
		new NikuObjParam ( "SBM_SkillItem",			"LayerMove/LayerMED",					25,		0f,		0f,		1, 4, SEQBATTLE_PREFABUSE.PVPUSE), //!< アシスト表示
		new NikuObjParam ( "SBM_KinkotsuMan",		"LayerStop/LayerBOT/R3400",				30,		0f,		0f,		1, 1, SEQBATTLE_PREFABUSE.PVPUSE), //!< 筋肉マン
		new NikuObjParam ( "SBM_RingKizunaPVP",		"LayerMove/LayerMED",					25,		0f,		0f,		1, 4, SEQBATTLE_PREFABUSE.PVPUSE),	//!< 絆
	};

	/// <summary>
	/// Both damage flags start enabled for the player side and the enemy side.
	/// </summary>
	private bool G_PCDmageON = true;
	private bool G_ENDmageON = true;
	/// <summary>
	/// The three turn counters are shielded_int fields set from plain int literals through that
	/// type's implicit conversion.
	/// </summary>
	public shielded_int G_TurnNum = 0; //!< 累積ターン数
	public shielded_int G_RoundTurnNum = 0; //!< ラウンド内ターン数
	public shielded_int G_BothSideRoundTurnNum = 0; //!< どっちかが死ぬまでのターン数
	private bool SortFlag = true;
	private shielded_int G_AbilityRecoveryNum = 0;
	private int G_SummonSlotID = -1;
	protected string efcnum = string.Empty;
	// 絆
	private int _PreviousAreaDisplayTarget = -1;
	private List<PvpPlayer> _leavingPlayers = new List<PvpPlayer> ();
	private List<int>		_myTurnPhaseIdList = new List<int>();

	/// <summary>
	/// Tornado hit area and prefab scale both grow with rank. Rank 3, for example, gives a hit
	/// factor of 1.35 and a scale of 0.85 on x and y. Only keys 1 to 4 exist.
	/// </summary>
	private readonly Dictionary<int, float> Tatsumaki_hit_area = new Dictionary<int, float>() { { 1, 0.95f }, { 2, 1.15f }, { 3, 1.35f }, { 4, 1.65f } };
	private readonly Dictionary<int, Vector3> Tatsumaki_prefab_scale = new Dictionary<int, Vector3>() { { 1, new Vector3(0.6f, 0.6f, 1f) }, { 2, new Vector3(0.7f, 0.7f, 1f) }, { 3, new Vector3(0.85f, 0.85f, 1f) }, { 4, new Vector3(1f, 1f, 1f) } };
	private List<int> _TatsumakiLastChrId = new List<int>();
	private int _TatsumakiLastHitId = -1;
	private bool _TatsumakiFirstHit = true;
	/// <summary>
	/// Drill scale rises by 0.25 per rank, from 1 at rank 1 to 1.75 at rank 4.
	/// </summary>
	private Dictionary<int, float> rankDrillScaleDict = new Dictionary<int, float>() { { 1, 1f }, { 2, 1.25f }, { 3, 1.5f }, { 4, 1.75f } };
	/// <summary>
	/// The bound count is rank plus 3: 4, 5, 6, 7.
	/// </summary>
	private readonly Dictionary<int, int> _piranian_bound_count = new Dictionary<int, int>() { { 1, 4 }, { 2, 5 }, { 3, 6 }, { 4, 7 } };
	/// <summary>
	/// The rotor scale and the rotor hit area below are paired by rank. Rank 4 gives a 2x scale and
	/// a 150 radius.
	/// </summary>
	private readonly Dictionary<int, Vector3> _siberianMainRotorScale = new Dictionary<int, Vector3>() { { 1, new Vector3(1.15f, 1.15f, 1f) }, { 2, new Vector3(1.45f, 1.45f, 1f) }, { 3, new Vector3(1.75f, 1.75f, 1f) }, { 4, new Vector3(2f, 2f, 1f) } };
	private readonly Dictionary<int, float> _siberianMainRotorHitArea = new Dictionary<int, float>() { { 1, 85f }, { 2, 110f }, { 3, 130f }, { 4, 150f } };
	private List<int> G_ASBulletIDList = new List<int>();
	private List<int> calamityCrossSmashHitIdList = new List<int>();
	/// <summary>
	/// Eight slots, matching the eight entries of BlkShotTmTbl and BlkSplitPosTbl.
	/// </summary>
	private int[] BlkBulletID = new int[8];
	/// <summary>
	/// Two item types, the normal and the large speed-up.
	/// </summary>
	private readonly List<NIKU_ENUMS.ITEM_TYPE> _rejectItems = new List<NIKU_ENUMS.ITEM_TYPE>() { NIKU_ENUMS.ITEM_TYPE.SPEED_UP, NIKU_ENUMS.ITEM_TYPE.SPEED_UP_L };
	/// <summary>
	/// A 3x3 grid of positions keyed by two letters. The first letter picks x (R = 230, C = 0, L =
	/// -230) and the second picks y (U = 365, C = 85, D = -195). So "LD" is (-230, -195).
	/// </summary>
	private readonly Dictionary<string, Vector2> BaseMovePat = new Dictionary<string, Vector2>()
	{
		{ "RU", new Vector2(230f, 365f) },
		{ "RC", new Vector2(230f, 85f) },
		{ "RD", new Vector2(230f, -195f) },
		{ "CU", new Vector2(0f, 365f) },
		{ "CC", new Vector2(0f, 85f) },
		{ "CD", new Vector2(0f, -195f) },
		{ "LU", new Vector2(-230f, 365f) },
		{ "LC", new Vector2(-230f, 85f) },
		{ "LD", new Vector2(-230f, -195f) },
	};
	/// <summary>
	/// Lists the nine BaseMovePat keys in the same order, so an index from 0 to 8 can be turned
	/// into a grid key.
	/// </summary>
	private readonly List<string> DevilMoveDirs = new List<string>() { "RU", "RC", "RD", "CU", "CC", "CD", "LU", "LC", "LD" };
	/// <summary>
	/// Ten indices, 0 to 9, the same count as DevilSharkShotTmTbl and the DEVIL_SHT_SHOT_CNT
	/// default.
	/// </summary>
	private int[] arrayIndex = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
	private Dictionary<string, Vector2> DevilMovePatVec = new Dictionary<string, Vector2>();
	/// <summary>
	/// The two shot counts, 10 and 16, equal the lengths of DevilSharkShotTmTbl and
	/// ShuttleShotTmTbl.
	/// </summary>
	private shielded_int DEVIL_SHT_SHOT_CNT = 10;
	private int SHT_SHOT_CNT = 16;
	/// <summary>
	/// Each value is 10800 times the rank, so rank 3 gives 32400. MP_RECOVERHP_LIST below holds the
	/// same numbers.
	/// </summary>
	private readonly Dictionary<int, int> MP_RECOVERHP_LIST_STAR = new Dictionary<int, int>() { { 1, 10800 }, { 2, 21600 }, { 3, 32400 }, { 4, 43200 } };
	private Dictionary<int, int> GS_EnemyHitDic = new Dictionary<int, int>();
	private List<int> _sa_hit_ids = new List<int>();
	/// <summary>
	/// Bullet travel grows by 135 per rank: 290, 425, 560, 695.
	/// </summary>
	private readonly Dictionary<int, float> _bullet_move_list = new Dictionary<int, float>() { { 1, 290f }, { 2, 425f }, { 3, 560f }, { 4, 695f } };
	/// <summary>
	/// Scale and hit area are paired by rank. The radius roughly follows the scale: 65 times 1.3 is
	/// about 85, and 65 times 2 is 130.
	/// </summary>
	private readonly Dictionary<int, Vector3> _circlea_scale = new Dictionary<int, Vector3>() { { 1, new Vector3(1f, 1f, 1f) }, { 2, new Vector3(1.3f, 1.3f, 1f) }, { 3, new Vector3(1.6f, 1.6f, 1f) }, { 4, new Vector3(2f, 2f, 1f) } };
	private readonly Dictionary<int, float> _circlea_hit_area = new Dictionary<int, float>() { { 1, 65f }, { 2, 85f }, { 3, 105f }, { 4, 130f } };
	/// <summary>
	/// Only the x scale grows, equal to the rank, so the shape lengthens from 1x to 4x while y
	/// stays 1.
	/// </summary>
	private readonly Dictionary<int, Vector3> _nose_length = new Dictionary<int, Vector3>() { { 1, new Vector3(1f, 1f, 1f) }, { 2, new Vector3(2f, 1f, 1f) }, { 3, new Vector3(3f, 1f, 1f) }, { 4, new Vector3(4f, 1f, 1f) } };
	private Dictionary<int, bool> ns_hit_ids = new Dictionary<int, bool>();
	/// <summary>
	/// The area and the effect scale below are paired by rank. Rank 4 gives 305.5 and 1.35.
	/// </summary>
	private Dictionary<int, float> _kaseki_area = new Dictionary<int, float>() { { 1, 175.5f }, { 2, 225.5f }, { 3, 245.5f }, { 4, 305.5f } };
	private Dictionary<int, float> _kaseki_efcscale = new Dictionary<int, float>() { { 1, 0.85f }, { 2, 0.95f }, { 3, 1f }, { 4, 1.35f } };
	private readonly Dictionary<int, float> _wber_attack_area = new Dictionary<int, float>() { { 1, 175.5f }, { 2, 225.5f }, { 3, 275.5f }, { 4, 350f } };
	private Dictionary<int, float> _Mokutesuma_HitArea = new Dictionary<int, float>() { { 1, 175f }, { 2, 200f }, { 3, 230f }, { 4, 275f } };
	private readonly Dictionary<int, float> _goukarin_attack_area = new Dictionary<int, float>() { { 1, 270f }, { 2, 370f }, { 3, 480f }, { 4, 570f } };
	private readonly Dictionary<int, int> MP_RECOVERHP_LIST = new Dictionary<int, int>() { { 1, 10800 }, { 2, 21600 }, { 3, 32400 }, { 4, 43200 } };
	/// <summary>
	/// The radius doubles from rank 1 (78) to rank 4 (156).
	/// </summary>
	private readonly Dictionary<int, float> MuscleImpactCircleaHitArea = new Dictionary<int, float>() { { 1, 78f }, { 2, 102f }, { 3, 126f }, { 4, 156f } };
	/// <summary>
	/// The bound count is rank plus 6: 7 to 10.
	/// </summary>
	private readonly Dictionary<int, int> IRG_Ice_BoundCount = new Dictionary<int, int>() { { 1, 7 }, { 2, 8 }, { 3, 9 }, { 4, 10 } };
	/// <summary>
	/// Four offsets, plus and minus 20 and plus and minus 40.
	/// </summary>
	private double[] IRG_Ice_RandRotData = new double[] { -20d, 20d, -40d, 40d };
	/// <summary>
	/// Two sets of three angles. Each angle in the second set is the matching first-set angle plus
	/// 180, wrapped at 360: 90 becomes 270, 240 becomes 60, 300 becomes 120.
	/// </summary>
	private double[][] IRG_Ice_FirstRotData = new double[][] { new double[] { 90d, 240d, 300d }, new double[] { 270d, 60d, 120d } };
	/// <summary>
	/// The coefficient is 1 plus 0.25 times the rank, so it runs from 1.25 to 2.
	/// </summary>
	private Dictionary<int, float> rankAttrCoefRate = new Dictionary<int, float>() { { 1, 1.25f }, { 2, 1.5f }, { 3, 1.75f }, { 4, 2f } };
	/// <summary>
	/// The bullet count is four times the rank plus four: 8, 12, 16, 20.
	/// </summary>
	private readonly Dictionary<int, int> SM_BulletNum = new Dictionary<int, int>() { { 1, 8 }, { 2, 12 }, { 3, 16 }, { 4, 20 } };
	private List<int> SMBulletIDList = new List<int>();
	private List<GameObject> SMPunchEfcObj = new List<GameObject>();
	/// <summary>
	/// The radius is 14 times (rank plus 2), so rank 1 gives 42 and rank 4 gives 84.
	/// </summary>
	private Dictionary<int, float> rankHitAreaRadiusDict = new Dictionary<int, float>() { { 1, 42f }, { 2, 56f }, { 3, 70f }, { 4, 84f } };
	private Dictionary<int, float> shakingDict = new Dictionary<int, float>();
	/// <summary>
	/// Maps each cut-in type to an effect name. None and Radiation share CutinEffect001, so both
	/// play the same effect.
	/// </summary>
	private readonly Dictionary<CutinEffectType, string> SkillCutinTypeNames = new Dictionary<CutinEffectType, string>()
	{
		{ CutinEffectType.None, "CutinEffect001" },
		{ CutinEffectType.Radiation, "CutinEffect001" },
		{ CutinEffectType.TopToBottom, "CutinEffect002" },
		{ CutinEffectType.RightToLeft, "CutinEffect003" },
		{ CutinEffectType.RightToFront, "CutinEffect004" },
		{ CutinEffectType.TopRightToBottomLeft, "CutinEffect005" },
		{ CutinEffectType.TopLeftToBottomRight, "CutinEffect006" },
		{ CutinEffectType.TwoImages, "CutinEffect007" },
	};

	/// <summary>
	/// Two special types are grouped in one static set so that membership can be tested directly.
	/// </summary>
	private static readonly HashSet<SpecialData.Type> NeverHitExObjSpecialTypeSet = new HashSet<SpecialData.Type>() { SpecialData.Type.MokutesumaDefence, SpecialData.Type.NoPainOpe };
	/// <summary>
	/// Plain arrays here have four entries indexed 0 to 3, unlike the dictionaries above keyed 1 to
	/// 4.
	/// </summary>
	private static float[] Apatch_ScaleRate = new float[] { 0.725f, 0.785f, 0.835f, 1.05f };
	public static bool enableAntiSoltemexBodyStop = true;
	private static float[] Trump_area = new float[] { 55f, 60f, 65f, 75f };
	/// <summary>
	/// The area grows by 25, then 25, then 30, from 200.5 to 280.5.
	/// </summary>
	private static readonly Dictionary<int, float> ao_atak_area = new Dictionary<int, float>() { { 1, 200.5f }, { 2, 225.5f }, { 3, 250.5f }, { 4, 280.5f } };
	public static int[] QuarrelBombAtackCnt = new int[] { 1, 2, 3, 4 };
	/// <summary>
	/// The two corner-post positions mirror each other at x = ±315, y = 470. They are the same
	/// points as BlkSplitPosTbl entries 1 and 3.
	/// </summary>
	private static readonly Vector3 RAGINGOX_POS_MOVELT2 = new Vector3(80f, 85f, 0f);
	private static readonly Vector2 RagingOxCornerPostTopLeftPos = new Vector2(-315f, 470f);
	private static readonly Vector2 RagingOxCornerPostTopRightPos = new Vector2(315f, 470f);
	private static readonly Dictionary<int, float> _cffbHitArea = new Dictionary<int, float>() { { 1, 65f }, { 2, 85f }, { 3, 105f }, { 4, 130f } };
	private static readonly Dictionary<int, float> _AshuraKagyokuDanHitArea = new Dictionary<int, float>() { { 1, 65f }, { 2, 85f }, { 3, 105f }, { 4, 130f } };
	/// <summary>
	/// The fall offset runs from zero to 1000 units up on y.
	/// </summary>
	private static readonly Vector2 KMO_FALL_OFFSET_STPOS = Vector2.zero;
	private static readonly Vector2 KMO_FALL_OFFSET_EDPOS = new Vector2(0f, 1000f);
	/// <summary>
	/// All eight times are multiples of 0.03313318, each of 0 to 7 used once. Entry i goes with
	/// BlkSplitPosTbl[i], so entry 1 at (315, 470) fires first at 0 and entry 7 at (315, -240)
	/// fires last at about 0.232.
	/// </summary>
	public static float[] BlkShotTmTbl = new float[] { 0.09939954f, 0f, 0.1656659f, 0.06626636f, 0.13253272f, 0.19879907f, 0.03313318f, 0.23193225f };
	/// <summary>
	/// Eight points around the ring, starting at the right centre and going through the top, the
	/// left and the bottom back to the bottom right.
	/// </summary>
	public static Vector2[] BlkSplitPosTbl = new Vector2[]
	{
		new Vector2(315f, 85f),
		new Vector2(315f, 470f),
		new Vector2(0f, 470f),
		new Vector2(-315f, 470f),
		new Vector2(-315f, 85f),
		new Vector2(-315f, -240f),
		new Vector2(0f, -240f),
		new Vector2(315f, -240f),
	};
	/// <summary>
	/// Ten evenly spaced times, about 0.414 apart, from 0 to about 3.727.
	/// </summary>
	public static float[] DevilSharkShotTmTbl = new float[] { 0f, 0.41416472f, 0.82832944f, 1.2424942f, 1.6566589f, 2.0708237f, 2.4849885f, 2.8991532f, 3.3133178f, 3.7274826f };
	/// <summary>
	/// Four counts, 4, 6, 8 and 10, at indices 0 to 3. SS_ShotCount holds the same values.
	/// </summary>
	private static int[] DS_ShotCount = new int[] { 4, 6, 8, 10 };
	/// <summary>
	/// Sixteen rising times. The gaps shrink after the first, so later shots come closer together.
	/// </summary>
	public static float[] ShuttleShotTmTbl = new float[] { 0f, 0.49699768f, 0.82832944f, 1.0768284f, 1.2259276f, 1.2424942f, 1.3584603f, 1.490993f, 1.573826f, 1.6897922f, 1.7229253f, 1.7726251f, 1.8057582f, 1.855458f, 1.8885912f, 1.9217243f };
	private static int[] SS_ShotCount = new int[] { 4, 6, 8, 10 };
	/// <summary>
	/// Row k holds k+1 offsets, so a group of n characters uses row n-1. For three characters, row
	/// 2 gives two points at y -60 and one at (0, 60), forming a triangle.
	/// </summary>
	public static Vector2[][] CharaOutPos = new Vector2[][]
	{
		new Vector2[] { new Vector2(0f, 0f) },
		new Vector2[] { new Vector2(-60f, 0f), new Vector2(60f, 0f) },
		new Vector2[] { new Vector2(-70f, -60f), new Vector2(70f, -60f), new Vector2(0f, 60f) },
		new Vector2[] { new Vector2(-70f, -70f), new Vector2(70f, -70f), new Vector2(-70f, 70f), new Vector2(70f, 70f) },
		new Vector2[] { new Vector2(0f, 0f), new Vector2(-80f, -80f), new Vector2(80f, -80f), new Vector2(-80f, 80f), new Vector2(80f, 80f) },
	};
	/// <summary>
	/// The area grows by 25, 25, then 31.25, from 81.25 to 162.5.
	/// </summary>
	private static readonly Dictionary<int, float> _TokkoAttackHitArea = new Dictionary<int, float>() { { 1, 81.25f }, { 2, 106.25f }, { 3, 131.25f }, { 4, 162.5f } };

	public static int GetBossSlot()
	{
		// Passes the call straight to the ring and returns whatever slot it reports.
		return G_instance.G_Ring.GetBossSlotL();
	}

	public static NIKU_ENUMS.WeakPointID GetWeakID( int id ) {
		// The id is not range-checked here, unlike GetChrStatusMayReturnNull.
		return G_instance.G_Ring.ChrList[ id ].GetWeakID();
	}

    /// <summary>
    /// どんなキャラクター/セライフでも駒の速さの基準となるスピードを取得する
    /// </summary>
    /// <returns></returns>
    public static double GetBaseSpd() {
        // The same constant is returned for every character, so it is a base value, not a current
        // speed.
        return BLK_MOVE_SPEED;
    }

    ///<summary>
    ///指定キャラのステータスを返す
    ///</summary>
    public static ChrStatus GetChrStatus( int id ) {
        // Indexes the list directly with no range check. Callers that may pass a bad id should use
        // GetChrStatusMayReturnNull.
        return G_instance.G_Ring.ChrList[ id ];
    }

    ///<summary>
    ///指定キャラのステータスを返す。範囲外ならnull
    ///</summary>
    public static ChrStatus GetChrStatusMayReturnNull( int id ) {
        ChrStatus status = null;
        // An id that IsValidIndex rejects leaves status null, so callers must check for null.
        if ( IListExtensions.IsValidIndex( G_instance.G_Ring.ChrList, id ) ) {
            status = G_instance.G_Ring.ChrList[ id ];
        }
        return status;
    }

    public static ChrBall GetChrBall( int id ) {
        // G_ChrBall, G_ChrLife and G_ChrInfo are indexed by the same id as ChrList, so one id
        // reaches a character's data and all its views.
        return G_instance.G_ChrBall[ id ];
    }

    public static ChrLife GetChrLife( int id ) {
        return G_instance.G_ChrLife[ id ];
    }

    public static ChrInfo GetChrInfo( int id ) {
        return G_instance.G_ChrInfo[ id ];
    }

    ///<summary>
    ///指定キャラの現在の速度を返す。落下やバネなど一時的なスピードはこのスピードに影響しない
    ///</summary>
    public static double GetNowSpd( int id ) {
        // Reads the stored move speed from the character's status; nothing temporary is added
        // here.
        return G_instance.G_Ring.ChrList[ id ].getMoveSpd();
    }

    ///<summary>
    ///指定キャラの現在の方向を返す
    ///</summary>
    public static double GetNowDir( int id ) {
        return G_instance.G_Ring.ChrList[ id ].getMoveDir();
    }

    ///<summary>
    ///指定キャラの現在の向きを返す
    ///</summary>
    public static NIKU_ENUMS.DISPPAT GetCharaPat( int _chid ){
        return G_instance.G_Ring.ChrList[ _chid ].getDispPat();
    }

    ///<summary>
    ///指定キャラの現在の向きをセットする
    ///</summary>
    public static void SetCharaPat( int _chid, NIKU_ENUMS.DISPPAT _pat ){
        // Unused slots are skipped entirely: no pose, idle state or face change.
        if ( G_instance.G_Ring.ChrList[ _chid ].chkUseChara() ) {
            // The pose is adjusted first, so the stored pattern, the idle choice and the face all
            // use the adjusted value, not the one passed in.
            _pat = ModifyCharaPatternChange( _chid, _pat );
            G_instance.G_Ring.ChrList[ _chid ].setDispPat( _pat );
            // Idle turns on only for WAIT on a character that is alive, not dead and not leaving.
            // If it is also in a counter, the counter effect is restarted.
            if( _pat == NIKU_ENUMS.DISPPAT.WAIT && G_instance.G_Ring.ChrList[ _chid ].chkAliveChara() && !G_instance.G_Ring.ChrList[ _chid ].chkDeadChara() && !G_instance.G_Ring.ChrList[ _chid ].chkLeaveChara() ) {
                G_instance.G_ChrBall[ _chid ].ChgChrIdleON();
                if( G_instance.G_Ring.ChrList[ _chid ].isInCounter ) {
                    G_instance.G_ChrBall[ _chid ].StartCounterEffect();
                }
            }
            else {
                // Any other pose, or a dead or leaving character, turns idle off.
                G_instance.G_ChrBall[ _chid ].ChgChrIdleOFF();
            }
            // The face is set in both branches using the adjusted pose.
            G_instance.G_ChrBall[ _chid ].ChgChrFace( _pat );
        }
    }

    /// <summary>
    /// 凍結系の効果で、一部のステータスで固定になるようにパターンを変更してセットする
    /// </summary>
    /// <param name="_chid"></param>
    /// <param name="_pat"></param>
    /// <returns></returns>
    public static NIKU_ENUMS.DISPPAT ModifyCharaPatternChange( int _chid, NIKU_ENUMS.DISPPAT _pat) {
        // 残りHP1 && SP未使用時 || とどめを受けた後 の場合、ダメージ表示に戻す
        if ((TureChkCharaFreeze (_chid) && isPossibleFreeze ()) || G_instance.G_Ring.ChrList [_chid].IsConsideredDead) {
            // If a freeze check and isPossibleFreeze both pass, or the character is considered
            // dead, the result is DMAGE whatever was asked. Otherwise, an armored, unfrozen
            // character asking for DMAGE gets WAIT. For example, an armored character asking for
            // DMAGE gets WAIT, but if it is considered dead it gets DMAGE.
            _pat = NIKU_ENUMS.DISPPAT.DMAGE;
        } else if (G_instance.G_Ring.ChrList [_chid].ChkArmor () && !TureChkCharaFreeze (_chid) && _pat == NIKU_ENUMS.DISPPAT.DMAGE) {
        // SP発動中でない && 現在発動中のスキルがアーマー/あと残りHPが１ではない &&ダメージ表示がされている場合は、一時的にWAITに戻す
			_pat = NIKU_ENUMS.DISPPAT.WAIT;
		}
        // In every other case the input comes back unchanged, including a frozen character when
        // isPossibleFreeze is false.
        return _pat;
    }

    /// <summary>
    /// キャラの残ライフを加算
    /// </summary>
    public static void UpdatePlayerLife(int _life, int chrId, SeqBattle_LogConst.RecoverType _type, bool _seflg = true) {
        // Passing false keeps the life change silent.
        if (_seflg) {
            SoundManagerUI.Instance.PlaySE (SeId.SE_113);
        }
        // chrId and the recover type only feed the battle log. AddLifeVal receives just the
        // amount.
        G_instance.SetBattleLog_RecoveryHPData(chrId, _life, _type);
        G_instance.G_Ring.AddLifeVal(_life);
        // Only the player-side display for the current mode is refreshed, PvP or PvE, in both
        // cases with true.
        if (isPvpMode) {
            G_instance._UpdateLifePvPPC(true);
        } else {
        G_instance._UpdateLifePC(true);
    }
    }

    /// <summary>
    /// ボスのライフを加算
    /// </summary>
    public static void UpdateBOSSLife(int _life, bool _seflg = true) {
        // The life is recovered only if one of the two ChkBossUse checks, with false or true,
        // passes. Otherwise the call does nothing, not even the sound effect.
        if(RingCashManager.ChkBossUse(-1, false) || RingCashManager.ChkBossUse(-1, true))
        {
            if (_seflg) {
                SoundManagerUI.Instance.PlaySE (SeId.SE_113);
            }
            // The boss life is recovered through the instance method, after the optional sound
            // effect.
            G_instance._RecoverLifeBoss (_life);
        }
    }
			
}
