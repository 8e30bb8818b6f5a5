//UnityEngine
using UnityEngine;

//System
using System;
using System.Collections;
using System.Collections.Generic;

public partial class SeqBattle : UIBase
{
	#region LINE_GAGE
	const int LINK_LINE_SIZEX=32;
	const int LINK_LINE_SIZEY=32;
	const int LINK_CORE_SIZEX=10;
	const int LINK_CORE_SIZEY=18;
	const int LINK_LINE_SIZEH=16; // 必殺ボタン回りの高さ調整ピクセル数
	/// <summary>
	/// Each UNABLE value is a byte level divided by 255, giving a 0 to 1 fraction. For example,
	/// 80/255 ≈ 0.314, 190/255 ≈ 0.745, 180/255 ≈ 0.706, and 255/255 is exactly 1.0. By name, the
	/// LINE pair goes with the link line and the CORE pair with the core, with the A variant in
	/// each pair being the second value.
	/// </summary>
	const float LINK_LINE_UNABLE=80.0f/255.0f;
	const float LINK_LINEA_UNABLE=190.0f/255.0f;
	const float LINK_CORE_UNABLE=180.0f/255.0f;
	const float LINK_COREA_UNABLE=255.0f/255.0f;

	const float BOSS_ARROW_SCALE     =1.5f;
    #endregion LINE_GAGE

	private const int KIZUNA_DROPITEM_ROTVAL = 100;
	
    private const float PvpKkdAbilityPowerUpRate = 2.0f; // KKDでキメた時の基本攻撃力/スキル攻撃力の強化率
    private const int PvpKkdAbilityPowerUpTurn = 4; // KKDでキメた時、PVPの基本攻撃力/スキル攻撃力を強化するターン数
    
    #region MORI

    /// <summary>
    /// These six BUST values (0.10, 0.75, 17, 3.0, 4.0, 0.10) are the same numbers as the six ELK
    /// constants further down. They are separate constants, so changing one set leaves the other as
    /// it is.
    /// </summary>
    const float BUST_TIM_1STMOVE=0.10f; // 初動アニメーション
    const float BUST_SCA_1STMOVE=0.75f; // 初動アニメーション
    const float BUST_MOV_1STMOVE=17.0f; // 初動アニメーション
    const float BUST_TIME_THROWEN=3.0f; // 投げアニメーション
    const float BUST_TIME_THROWPC=4.0f; // 相手が貫通した時のアニメーション
    const float BUST_TIM_2NDPRESS=0.10f; // 再攻撃
	
    #endregion MORI

    #region KAKIHARA

    /// <summary>
    /// Turn counts across this class are plain ints kept per region, and they range from 2 to 4.
    /// This one is 2.
    /// </summary>
    const int _bss_stun_turn = 2;

    const float CURF_ATK_JUMP_HEIGHT = 200.0f; // 攻撃前のジャンプ
    const float CURF_ATK_JUMP_SPEED  = 5.0f;
    const float CURF_BACK_JUMP_HEIGHT = 64.0f; // 攻撃後のジャンプ
    const float CURF_BACK_JUMP_SPEED = 5.0f;
	
	const float CURF_HOLD_JUMP_SPEED = 8.0f; // 持ち帰りジャンプ

	const float MM_UP_SPEED = 4.0f;
	const float MM_DW_SPEED = 3.0f;
	const float MM_ATK_SPEED = 12.0f;
    const float MM_JUMP_HEIHGT = 60.0f;
    const float MM_RETJUMP_HEIHGT = 60.0f;
	
    const float TATSUMAKI_SPEED=12.75f;

	/// <summary>
	/// The LEG values are split into numbered steps (1st pull, 2nd throw, 3rd return, 4th). Each
	/// step has a time (TIM), a move distance (MOV), a rotation (ROT) and sometimes a height. The
	/// PC and EN suffixes give separate values for the same step.
	/// </summary>
	const float LEG_THROW_SPEED = 8.0f; // 投げる時の速度
	const float LEG_JUMP_HEIHGT = 160.0f; // 大きなジャンプ
	const float LEG_RETJUMP_HEIHGT = 128.0f; // 大きなジャンプ戻り
    // 1st
	const float LEG_TIM_1STPULL = 0.2f; // 初動引っ張り
	const float LEG_MOV_1STPULL = 48.0f;
	const float LEG_ROT_1STPULL = 20.0f;
    // 2nd
	const float LEG_TIM_2NDTHROW = 0.2f; // 放り投げ
	const float LEG_ROT_2NDTHROW = 20.0f;
    const float LEG_TIM_ROPEPUSH = 0.2f;
    const float LEG_MOV_ROPEPUSH=5.0f;
    // 3rd
	const float LEG_TIM_3RDRETPC = 0.10f;
	const float LEG_TIM_3RDRETEN = 0.25f;
	const float LEG_MOV_3RDRETPC = 32.0f;
	const float LEG_ROT_3RDRETPC = 30.0f;
	const float LEG_ROT_3RDRETEN = 20.0f;
	const float LEG_JMP_3RDRETPC = 64.0f;
    // 4th
	const float LEG_TIM_4THPC = 0.10f;
	const float LEG_TIM_4THEN = 3.00f;
	const float LEG_MOV_4THEN = 32.0f;
	const float LEG_HEIGHT_4THEN=80.0f;

    #endregion KAKIHARA

    #region TSURAI

	/// <summary>
	/// This is public const, so its value is copied into any code that reads it at compile time.
	/// LegLariat2HitStop below holds the identical number 0.06626636.
	/// </summary>
	public const float KENKABOMB_HITSTOP = 0.06626636f;

    const float TS_HIT_AREASIZE = 320f; // 攻撃判定のサイズ

	/// <summary>
	/// The wait is 1/15 ≈ 0.0667. With Effect38_CNT at 5, five waits add up to 5/15 ≈ 0.333.
	/// Effect38_Name is a prefix string ending in an underscore.
	/// </summary>
	public const float Effect38_WAIT = 1f / 15f;
	public const int Effect38_CNT = 5;
	public const string Effect38_Name = "38_";

    #endregion TSURAI

    #region NOMNOM

    const int _stt_stop_turn = 3;

    #endregion NOMNOM

    #region RAGINGOX

    /// <summary>
    /// This region's _as_stop_turn is 3, while AS_STOP_TURN in the AS region is 2. The two names
    /// differ only in case and underscore, so check which one a caller uses.
    /// </summary>
    const int _as_stop_turn = 3;

    #endregion RAGINGOX

    #region PASSIONBAT

    const float PB_1ST_JUMP_HEIGHT = 10.0f;
    const float PB_1ST_JUMP_SPEED = 7.5f;
    const float PB_GRAB_SPEED = 0.20f;
    const float PB_MYTHROWTURN_ROT = 45.0f;
    const float PB_MYTHROWTURN_SPEED = 0.08f;
    const float PB_ENTHROWTURN_ROT = 100.0f;
    const float PB_ENTHROWTURN_SPEED = 0.125f;
    const float PB_ENTHROW_HEIGHT = 150.0f;
    const float PB_LAST_JUMP_HEIGHT = 200.0f;
    const float PB_LAST_JUMP_SPEED = 0.125f;

    #endregion PASSIONBAT

    #region SIBERIAN
    /// <summary>
    /// Despite its name, this constant sits in the SIBERIAN region, not the RAGINGOX one. Find it
    /// by name rather than by region.
    /// </summary>
    const int _ragingox_stun_turn = 3;
    const float SIBERIAN_JUMPOUT_SPEED = 5.0f;
    const float SIBERIAN_JUMPIN_SPEED  = 3.0f;
    const float SIBERIAN_SQUAT_SCALE   = 0.75f;
    const float SIBERIAN_SQUAT_MOVE    = 17.0f;
    const float SIBERIAN_SQUAT_TIME    = 0.10f;

    const int _siberianMainRotorHitCountNumber=3;
	
    #endregion SIBERIAN

    #region ELK
    const float ELK_TIM_1STMOVE = 0.10f; // 初動アニメーション
    const float ELK_SCA_1STMOVE = 0.75f; // 初動アニメーション
    const float ELK_MOV_1STMOVE = 17.0f; // 初動アニメーション
    const float ELK_TIME_THROWEN = 3.0f; // 投げアニメーション
    const float ELK_TIME_THROWPC = 4.0f; // 相手が貫通した時のアニメーション
    const float ELK_TIM_2NDPRESS = 0.10f; // 再攻撃
	
	/// <summary>
	/// A const of enum type is allowed because enums are compile-time values. Here it holds STUN,
	/// which pairs with the 2-turn _ELK_STUN_TURN below.
	/// </summary>
	private const NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _ELK_APPLY_STATUS= NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN;
    const int _ELK_STUN_TURN = 2;

    #endregion 

    #region AS

    /// <summary>
    /// AS_SHOT_SPEED and AS_SHOT_RANGE are double, so arithmetic that mixes them with the float
    /// constants here is done in double. Range over speed is 1000 / 24 ≈ 41.7.
    /// </summary>
    const float AS_HIT_SIZE = 30;
    const int AS_STOP_TURN = 2;
    const float AS_SHOT_WAIT = 0.15f;
    const double AS_SHOT_SPEED = 24.0;
    const double AS_SHOT_RANGE = 1000.0;
    /// <summary>
    /// Both angles are ints, and the second (30) is exactly twice the first (15).
    /// </summary>
    const int AS_ANGLE_1ST = 15;
    const int AS_ANGLE_2ND = 30;
    const float AS_SHOT_TIMEOUT = 15.0f;

    #endregion AS

    #region CFFB

    const int _cffb_AroundHit = 5; //AreaHit[]を取ってくる時に何個目の値を取ってくるか

    const float _cffb_Bullet_Speed=15.0f; // バレット系の弾の速度
    const float _cffb_bomb_base_sclae=0.9f; // 爆発エフェクトの基本スケール

    #endregion CFFB

    #region ARABIAN

    /// <summary>
    /// The field is declared double but is written with a float literal. 220.0f widens to double
    /// 220.0 exactly, so no precision is lost.
    /// </summary>
    const double _base_eye_width = 220.0f;

    #endregion ARABIAN

    #region ARASMOKE

	/// <summary>
	/// The FALL scale, move and time (0.75, 13, 0.10) match SNEAKER_KICK_FALLSCA, FALLMOV and
	/// FALLTIM further down.
	/// </summary>
	private const float ARABIAN_SMOKE_FLY_UP_TIME=1.00f;
	private const float ARABIAN_SMOKE_FALL_SCALE=0.75f;
	private const float ARABIAN_SMOKE_FALL_MOVE=13.0f;
	private const float ARABIAN_SMOKE_FALL_TIME=0.10f;
	private const string ARABIAN_SMOKE_SMOKE_EFFECT="Smoke";
	
    #endregion ARASMOKE

    #region ASHURA

    const int _AshuraKagyokuDanAroundHit = 3; //AreaHit[]を取ってくる時に何個目の値を取ってくるか

    const float _akd_impulse_base_scale = 0.9f;

    #endregion ASHURA

    #region KINKIROSHI

    /// <summary>
    /// KMO_TURN_ROT of -90 is a quarter turn in the negative direction, if the value is read as
    /// degrees.
    /// </summary>
    const int KMO_STUN_TURN = 2;
    const float KMO_TURN_ROT = -90;
    /// <summary>
    /// A const named just Offset is a class-level name. Every part of the partial SeqBattle class
    /// can see it unqualified, unless a local or member with the same name hides it.
    /// </summary>
    const float Offset = 60.0f;//ヒットエフェクトのオフセット

    /// <summary>
    /// These are the only two direction values defined. The hitDirection field starts at 0.0, which
    /// is neither of them, until code assigns one.
    /// </summary>
    private const float HIT_DIRECTION_LEFT  = -1.0f;	// ヒット位置から他者を見た際の向きを示す値。
    private const float HIT_DIRECTION_RIGHT =  1.0f;	// 同。

    #endregion KINKIROSHI

    #region BLKASSASIN

    /// <summary>
    /// BLK_SHOT_OX and BLK_SHOT_OY (400, 600) are private. They hold the same numbers as the public
    /// SHT_SHOT_OX and SHT_SHOT_OY, and BLK_SHOT_SPEED and SHT_SHOT_SPEED are both 55.
    /// </summary>
    const float BLK_JUMP_SPEED  = 2.0f;
    const float BLK_JUMP_HEIGHT = 1000.0f;
    const int BLK_SHOT_CNT  = 8;
    const double BLK_MOVE_SPEED = 55.0;
    const float BLK_SHOT_SPEED  = 55.0f;
    const int BLK_SHOT_OX = 400;
    const int BLK_SHOT_OY = 600;
    const float BLK_TARGET_MG = 48.0f;

    #endregion BLKASSASIN

    #region DEVIL

    /// <summary>
    /// BLK_NOUSE_ID is declared in the DEVIL region. Like SHT_NOUSE_ID, MB_NOUSE_ID and
    /// MB_NOCHR_ID, it is -1, a value no C# array index can take, so it can never collide with a
    /// real slot.
    /// </summary>
    const int BLK_NOUSE_ID = -1;
    const int DEVIL_BOUND_CNT = 5;
    const float DEVIL_ATK_TIME  = 0.02f;
    const float DEVIL_WAIT_TIME = 0.05f;
    /// <summary>
    /// At 4 turns, this poison duration is the longest turn count in the class, tied with
    /// _tc_shock_turn and PvpKkdAbilityPowerUpTurn.
    /// </summary>
    const int _pg_poison_turn = 4;
    /// <summary>
    /// The DEVIL shot uses speed 50 with offsets 230 and 280. The plain SHT and BLK shots use 55
    /// with 400 and 600.
    /// </summary>
    const float DEVIL_SHT_SHOT_SPEED =  50.0f;
    const float DEVIL_SHT_SHOT_OX = 230.0f;
    const float DEVIL_SHT_SHOT_OY = 280.0f;

    #endregion DEVIL

    #region SHT

    const float SHT_JUMP_SPEED  = 4.0f;
    const float SHT_JUMP_HEIGHT = 1000.0f;
    const float SHT_SHOT_SPEED  = 55.0f;
    /// <summary>
    /// Only these two SHT offsets are public, so other classes can read them as
    /// SeqBattle.SHT_SHOT_OX and SeqBattle.SHT_SHOT_OY.
    /// </summary>
    public const int SHT_SHOT_OX = 400;
    public const int SHT_SHOT_OY = 600;
    const int SHT_NOUSE_ID = -1;

    #endregion SHT

    #region MPRI

    /// <summary>
    /// The DUMMY times (0.075, 0.2) equal MP_EN1STROT_TIME and MP_EN2NDROT_TIME in the second MPRI
    /// region below. Each is its own constant.
    /// </summary>
    const float MP_EN1STROT_TIME_DUMMY = 0.075f;
    const float MP_EN2NDROT_TIME_DUMMY = 0.2f;

    #endregion

    #region LL2

    /// <summary>
    /// The value is the same as KENKABOMB_HITSTOP. Because it is a public const, callers in other
    /// classes receive the number at compile time.
    /// </summary>
    public const float LegLariat2HitStop = 0.06626636f;

    #endregion LL2

    #region SNEAKER

    /// <summary>
    /// The SNEAKER kick is split into READY, KICK, LANDING and FALL groups. Each group has its own
    /// time, with scale, rotation, jump or move values as needed.
    /// </summary>
    const float SNEAKER_KICK_READYROT = 15.0f;
    const float SNEAKER_KICK_READYTIM = 0.15f;
    const float SNEAKER_KICK_READYSCA = 0.8f;

    const float SNEAKER_KICK_ROT = 60.0f;
    const float SNEAKER_KICK_TIM = 0.08f;
    const float SNEAKER_KICK_JMP = 20.0f;
    const float SNEAKER_KICK_MOV = 15.0f;

    const float SNEAKER_KICK_LANDINGSCA = 0.75f;
    const float SNEAKER_KICK_LANDINGMOV = 5.0f;
    const float SNEAKER_KICK_LANDINGTIM = 0.125f;

    const float SNEAKER_KICK_FALLSCA = 0.75f;
    const float SNEAKER_KICK_FALLMOV = 13.0f;
    const float SNEAKER_KICK_FALLTIM = 0.10f;

    #endregion SNEAKER

    #region CTYPE

    const float KUMO_SPD_WAIT = 0.6f;
    const float KUMO_SPD_WAIT2 = 0.8f;

    // つかみのタイミング
    const float KUMO_TIM_GRASP = 0.042000003f;

    // 上ジャンプ
    const float KUMO_TIM_JUMP1ST = (10f/3f);
    /// <summary>
    /// KUMO_TIM_JUMP1ST is 10/3 ≈ 3.333 and pairs with this 64 offset for the first upward jump.
    /// </summary>
    const float KUMO_OFS_JUMP1ST =  64.0f;

    // 移動-上
    const float KUMO_TIM_MOVEUP1 = 0.18f;
    const float KUMO_OFS_MOVEUP1X =  80.0f;
    const float KUMO_OFS_MOVEUP1Y =  80.0f;
    const float KUMO_TIM_MOVEUP2 = 0.24000001f;
    const float KUMO_POS_MOVEUP2X =  24.0f;
    const float KUMO_POS_MOVEUP2Y =  53.0f;
    const float KUMO_OFS_MOVEUP2X =  80.0f;
    const float KUMO_OFS_MOVEUP2Y =  80.0f;
    const float KUMO_ROT_MOVEUP2Z = -20.0f;
    // 移動-上 終了
    const float KUMO_TIM_MOVEUPEN = 0.15f;
    /// <summary>
    /// Each of the four move-end phases takes 0.15. The up end moves +8 and the other three move
    /// -8. Rotation is +5 for up and left and -5 for down and right.
    /// </summary>
    const float KUMO_MOV_MOVEUPENY =  8.0f;
    const float KUMO_ROT_MOVEUPENY =  5.0f;

    // 移動-下
    const float KUMO_TIM_MOVEDW1 = 0.135f;
    const float KUMO_OFS_MOVEDW1X =  80.0f;
    const float KUMO_OFS_MOVEDW1Y =  80.0f;
    const float KUMO_TIM_MOVEDW2 = 0.18f;
    const float KUMO_POS_MOVEDW2X =   0.0f;
    const float KUMO_POS_MOVEDW2Y = 117.0f;
    const float KUMO_OFS_MOVEDW2Y =  80.0f;
    const float KUMO_ROT_MOVEDW2Z =  20.0f;
    // 移動-下 終了
    const float KUMO_TIM_MOVEDWEN = 0.15f;
    const float KUMO_MOV_MOVEDWENY = -8.0f;
    const float KUMO_ROT_MOVEDWENY = -5.0f;

    // 移動-右
    const float KUMO_TIM_MOVERT1 = 0.10800001f;
    const float KUMO_OFS_MOVERT1Y =  80.0f;
    const float KUMO_TIM_MOVERT2 = 0.14400001f;
    const float KUMO_POS_MOVERT2X = -40.0f;
    const float KUMO_POS_MOVERT2Y =  85.0f;
    const float KUMO_OFS_MOVERT2Y =  40.0f;
    const float KUMO_ROT_MOVERT2Z = -30.0f;
    // 移動-右 終了
    const float KUMO_TIM_MOVERTEN = 0.15f;
    const float KUMO_MOV_MOVERTENY = -8.0f;
    const float KUMO_ROT_MOVERTENY = -5.0f;

    // 移動-左
    const float KUMO_TIM_MOVELT1 = 0.09f;
    const float KUMO_OFS_MOVELT1Y =  40.0f;
    const float KUMO_TIM_MOVELT2 = 0.120000005f;
    const float KUMO_POS_MOVELT2X =  80.0f;
    const float KUMO_POS_MOVELT2Y =  85.0f;
    const float KUMO_OFS_MOVELT2Y =  40.0f;
    const float KUMO_ROT_MOVELT2Z =  30.0f;
    // 移動-左 終了
    const float KUMO_TIM_MOVELTEN = 0.15f;
    const float KUMO_MOV_MOVELTENY = -8.0f;
    const float KUMO_ROT_MOVELTENY =  5.0f;

    // ジャンプ1
    const float KUMO_TIM_JUMP1 = 0.080000006f;
    const float KUMO_SCA_JUMP1 = 0.75f;
    const float KUMO_MOV_JUMP1 = 17;

    //  ジャンプ2
    const float KUMO_TIM_JUMP2 = 0.16000001f;
    const float KUMO_MOV_JUMP2X =  40.0f;
    const float KUMO_MOV_JUMP2Y = 200.0f;
    const float KUMO_ROT_JUMP2 =  30.0f;


    const float KUMO_TIM_ATACK = 0.080000006f;
    const float KUMO_MOV_ATACK = 20.0f;
    const float KUMO_ROT_ATACK = 70.0f;

    // 地面叩きつけ
    const float KUMO_TIM_DOWNPC1 = 0.120000005f;
    const float KUMO_OFS_DOWNPCX1 =  32.0f;
    const float KUMO_OFS_DOWNPCY1 =  50.0f;
    const float KUMO_TIM_DOWNPC2 = 0.24000001f;
    const float KUMO_OFS_DOWNPCX2 =  56.0f;
    /// <summary>
    /// A rotation of -360 is one full turn in the negative direction, so the end orientation
    /// matches the start.
    /// </summary>
    const float KUMO_ROT_DOWNPC = -360.0f;

    //地面叩きつけ2
    const float KUMO_TIM_DOWNEN = 2.5f;
    const float KUMO_OFS_DOWNENY = 96.0f;

    const int _spider_stun_turn = 3;

    #endregion

    #region SD

    /// <summary>
    /// The SD group covers photo jumps, photo flight from SRC to DST, attack jumps and the down
    /// motion. The two JUMPHEIGHT offsets are 350 and 200.
    /// </summary>
    const float SD_TIM_JUMPPHOTO = 0.15f;
    const float SD_OFS_JUMPHEIGHT =  350.0f;
    const float SD_OFS_JUMPHEIGHTA =  200.0f;
    const float SD_HIT_PHOTOSIZE =  25.0f;
    const float SD_HIT_AREASIZE  = 320.0f; // 攻撃判定のサイズ
    const float SD_PHOTO_MARGINE =  50.0f;
    const float SD_PHOTO_LIMITPOSY = 248.0f;
    const double SD_LEN_FLASHPOINT = 110.0;
    const float SD_TIM_WHITEFADE = 0.1f;
    const float SD_TIM_FLAMEFADE = 0.25f;

    /// <summary>
    /// At most 5 characters are handled for the photo effect.
    /// </summary>
    const int SD_PHOTOCHR_MAX = 5;
    const float SD_OFS_ATKWIDTH =  110.0f;
    const float SD_OFS_ATKHEIGHT =  30.0f;

    /// <summary>
    /// The initial queue number (4290) is higher than the attack number (3501). Moving from one to
    /// the other therefore lowers the value by 789.
    /// </summary>
    const int SD_INI_RENDERQUE = 4290;
    const int SD_ATK_RENDERQUE = 3501;

    const float SD_ROT_PHOTOSRC =   -20.0f;
    const float SD_POS_PHOTOSRCX =   0.0f;
    const float SD_POS_PHOTOSRCY =  85.0f;
    const float SD_ROT_PHOTODST =    0.0f;
    const float SD_TIM_PHOTODST =    0.5f;
    const float SD_SCA_PHOTOSRC =    1.0f;
    /// <summary>
    /// By name, the photo scales from 1.0 at SRC to 0.15 at DST, which is 15% of its size, over
    /// SD_TIM_PHOTODST of 0.5. The rotation goes from -20 to 0 over the same span.
    /// </summary>
    const float SD_SCA_PHOTODST =    0.15f;

    /// <summary>
    /// The first photo jump (0.10, 0.75, 17) repeats the numbers of SD_ATACKJUMP1 and of the BUST
    /// and ELK 1STMOVE constants.
    /// </summary>
    const float SD_TIM_PHOTOJUMP1 =  0.10f;
    const float SD_SCA_PHOTOJUMP1 =  0.75f;
    const float SD_MOV_PHOTOJUMP1 = 17.0f;
    const float SD_TIM_PHOTOJUMP2 =  0.10f;
    const float SD_TIM_PHOTOJUMP3 =  0.20f;

    // 攻撃
    const float SD_TIM_ATACKJUMP1 =  0.10f;
    const float SD_SCA_ATACKJUMP1 =  0.75f;
    const float SD_MOV_ATACKJUMP1 = 17.0f;
    const float SD_TIM_ATACKJUMP2 =  0.10f;
    const float SD_TIM_ATACKJUMP3 =  0.15f;
    const float SD_ROT_ATACKJUMP3 = 30.0f;
    const float SD_TIM_ATACKJUMP4 =  0.10f;
    const float SD_ROT_ATACKJUMP4 = 75.0f;

    /// <summary>
    /// 360 is one full turn, so the return jump ends facing as it began.
    /// </summary>
    const float SD_ROT_RETURNJUMP = 360.00f;

    const float SD_TIM_DOWN = 3.0f;
    const float SD_OFS_DOWNY = 96.0f;

    #endregion

    #region KB

    const float KB_KICK_TIME = 0.02f;

    #endregion

    #region CR

    /// <summary>
    /// Move over time gives the pace of each phase. Absorb is 80/0.8 = 100, emit is 40/0.25 = 160,
    /// and bound is 20/0.2 = 100, so the emit phase is the fastest.
    /// </summary>
    const float CR_ABSORB_TIME = 0.80f;
    const float CR_ABSORB_MOVE = 80.0f;

    const float CR_EMIT_TIME = 0.25f;
    const float CR_EMIT_MOVE = 40.0f;

    const float CR_BOUND_TIME = 0.20f;
    const float CR_BOUND_MOVE = 20.0f;

    #endregion

    #region MB

    const int MB_NOUSE_ID = -1;
    const int MB_NOCHR_ID = -1;
    /// <summary>
    /// These two strings are fixed names, head and body, and can be compared directly against names
    /// used elsewhere.
    /// </summary>
    const string ATTACK_HEAD = "attack_head";
    const string ATTACK_BODY = "attack_body";

    #endregion

    #region TT

    const float TT_JUMP_SPEED  = 2.0f;
    const float TT_JUMP_TIME   = 0.5f;
    const float TT_GUL_TIME    = 0.01f;
    const float TT_GUL_MOVE    = 8.0f;
    /// <summary>
    /// 134.40 equals 70 × 1.92, the product of 70 and TT_CORRECTION.
    /// </summary>
    const float TT_HITAREA     = 134.40f; // 当たり判定の領域
    const float TT_CORRECTION  = 1.92f;

    /// <summary>
    /// The two mixer scales sit 0.25 below and 0.25 above 1.0.
    /// </summary>
    const float MIXER_SCA_DOWN_MOVE = 0.75f;
    const float MIXER_SCA_UP_MOVE   = 1.25f;

    #endregion

    #region JRS

    /// <summary>
    /// The clip Y goes from 245 to 95 and the translate Y from -150 to 0. Both change by exactly
    /// 150, so the init and disp pairs stay in step.
    /// </summary>
    const float JRS_CLIP_INIT_OX = 0.0f;
    const float JRS_CLIP_INIT_OY = 245;
    const float JRS_CLIP_DISP_OX = 0.0f;
    const float JRS_CLIP_DISP_OY = 95;

    const float JRS_TRNS_INIT_TX = 0.0f;
    const float JRS_TRNS_INIT_TY = -150;
    const float JRS_TRNS_DISP_TX = 0.0f;
    const float JRS_TRNS_DISP_TY = 0.0f;

    const float JRS_RCVSTAND_X = -100.0f;
    const float JRS_RCVSTAND_Y = 70;
    const float JRS_ATKSTAND1_X = -70.0f;
    const float JRS_ATKSTAND1_Y = 40;
    const float JRS_ATKSTAND2_X = 100;
    const float JRS_ATKSTAND2_Y = 165;

    const float JRS_MARGINE_X = 20.0f;
    const float JRS_MARGINE_Y = 40;
    const float JRS_SEESAWUD_LEN = 95;

    // 最初のジャンプ
    const float JRS_TIM_JUMP1ST = 5.0f;
    /// <summary>
    /// The first jump has two variants. The normal one is time 5.0 with offset 96. The BST one is
    /// time 3.0 with offset 1000.
    /// </summary>
    const float JRS_OFS_JUMP1ST = 96;
    const float JRS_TIM_JUMP1BST =  3.0f;
    const float JRS_OFS_JUMP1BST = 1000f;

    /// <summary>
    /// The 2nd and 3rd jumps use identical numbers (speed 3.0, time 0.15, offset 1300).
    /// </summary>
    const float JRS_SPD_JUMP2ND = 3.0f;
    const float JRS_TIM_JUMP2ND = 0.15f;
    const float JRS_OFS_JUMP2ND = 1300;

    const float JRS_SPD_JUMP3RD = 3.0f;
    const float JRS_TIM_JUMP3RD = 0.15f;
    const float JRS_OFS_JUMP3RD = 1300;

    const float JRS_TIM_SEESAWIN = 0.25f;

    #endregion

    #region TESLACOIL

    const float TESLACOIL_STRETCH_MOVE = 0.06f;
    const int _tc_shock_turn = 4;

    #endregion TESLACOIL

    #region GS

    const float GS_HITEFFECT_POS        =  15.0f; // ヒットエフェクトの配置位置調整用定数
    const float GS_POSTBOUND_ROT        =  90.0f; // 落下後の跳ね返りの角度
    const float GS_POSTBOUND_XPOS       = 110.0f; // 落下後の跳ね返りの距離(横)
    const float GS_POSTBOUND_YPOS       =  60.0f; // 落下後の跳ね返りの距離(縦)
    const float GS_BOUND_TIME           =   0.2f;
    const float GS_BOUND_MOVE           =  20.0f;
    const   int GS_SWING_HITNUM         =     1;

    #endregion GS

    #region SWORDAXE

    /// <summary>
    /// The base width and image width are 200 and 70, the same pair as _base_nose_width and
    /// _base_img_width in the NOSE region. Their ratio is 200/70 ≈ 2.857.
    /// </summary>
    const string _sa_AttackPose="AttackPose";
    const double _base_sa_with = 200.0;
    const float _base_sa_img_with = 70;

    #endregion SWORDAXE

    #region CIRCLEA

    /// <summary>
    /// This is a hit count of 6 for CIRCLEA. The sub effect is looked up by the name string below.
    /// </summary>
    const int _circlea_hit_count_num=6;
    const string _circlea_sub_effect_name="ShockWave"; // 爆発のエフェクト名

    #endregion CIRCLEA

    #region NOSE
    const double _base_nose_width=200.0;
    const float _base_img_width=70;

    #endregion NOSE

    #region ChrBloodEffect

    const string _blood_effect_name="Particle_Blood";

    #endregion ChrBloodEffect


    #region GC

    const float GC_TIM_JUMP1ST   = 2.5f;
    const float GC_OFS_JUMP1ST   = 160.0f;

    const string _gc_sub_effect_name="CharaSpin";

    /// <summary>
    /// The name is public, so other classes can reach it as SeqBattle.GC_SP_Effect_Name.
    /// </summary>
    public const string GC_SP_Effect_Name = "62_1_Canvas_00";

    #endregion GC

    #region SMP

    /// <summary>
    /// The random count is 10, and the hit area is 263, a different area from TT_HITAREA.
    /// </summary>
    const int _SMP_RANDA_CNT = 10;

    const float _SMP_HIT_AREA = 263f; // 当たり判定の領域

    #endregion SMP

	/// <summary>
	/// This constant sits outside every region, between SMP and RP.
	/// </summary>
	private const int _jk_petrify_turn = 3;

    #region RP

    /// <summary>
    /// The camera shift is capped at 150 by PHANTOM_CAMERA_MOVE_MAX, while the jump moves 400.
    /// </summary>
    const float PHANTOM_FALL_SCALE  = 1.75f;
    const float PHANTOM_JUMP_POSY   =   45.0f;
    const float PHANTOM_CAMERA_MOVE_MAX = 150f; // カメラ移動のふり幅最大値
    const float PHANTOM_JUMP_MOVE = 400f;

    #endregion RP

    #region WB

    const float WBER_ANIM_FIRSTWAIT_TIME = 0.35f;
    const float WBER_ANIM_SECONDWAIT_TIME = 0.5f;

    #endregion WB

    #region GKR

    /// <summary>
    /// Bomb wait is 1.4 and fire feather wait is 1.3. The final wait of 0.50 follows the animation
    /// end.
    /// </summary>
    const float GOUKARIN_BOMB_WAIT_TIME = 1.4f;
    const float GOUKARIN_FIRE_FEATHER_WAIT_TIME = 1.3f;
    const float GOUKARIN_ANIMEEND_WAIT_TIME = 0.50f;
    #endregion GKR

    #region JHLRH

    const float TRI_DOUBLESLIDE_TIME = 0.2f;
    const float TRI_DOUBLEBACK_TIME = 0.2f;
    const float TRI_1STJUMP_SCALE = 0.25f;

    #endregion JHLRH

    #region CS

    /// <summary>
    /// CS bullets travel at 20, between _cffb_Bullet_Speed (15) and SM_BULLET_SPEED (25.5). The
    /// bullet area is 50.
    /// </summary>
    const float CS_BULLET_SPEED = 20f; // バレット系の弾の速度
    const float CS_BULLE_AREA = 50f;
    const int _cs_stun_turn = 2;

    #endregion CS

    #region MI

    const float MI_1STJUMP_TIME = 0.2f;
    const float MI_LOOPJUMP_MOVESMALL = 100f;
    const float MI_LOOPJUMP_MOVEBIG = 160f;
    const float MI_JUMPWAIT_TIME = 0.075f;
    const float MI_LASTMOVE_TIME = 0.5f;
    const float MI_LASTMOVE_STARTX = 1000f;
    const float MI_LASTMOVE_STARTY = 500f;
    const float MI_LASTMOVE_STARTZ = 90f;

    /// <summary>
    /// At most 3 copied characters are used.
    /// </summary>
    const int MI_COPYCHR_MAX = 3;

    #endregion MI

    #region SPEAR

    /// <summary>
    /// The spear bounces up to 10 times. SPEAR_BOUND_ANGLE (90) and its offset (45) are public.
    /// </summary>
    const int SPEAR_BOUND_CNT = 10;
    const float SPEAR_BOUND_STOP = 0.01f;
    const float SPEAR_BOUND_SPEED = 55f;
    const float SPEAR_STOP_SPEED = 1;
    public const int SPEAR_BOUND_ANGLE = 90;
    public const int SPEAR_BOUND_ANGLE_OFFSET = 45;

    #endregion SPEAR

    #region MPRI

    /// <summary>
    /// These values equal the DUMMY pair in the first MPRI region.
    /// </summary>
    const float MP_EN1STROT_TIME = 0.075f;
    const float MP_EN2NDROT_TIME = 0.2f;

    #endregion MPRI

    #region IRG

    /// <summary>
    /// There are three ice pieces. Speeds are 73 for moving, 40 for jumping and 70 for falling; the
    /// move speed is a double.
    /// </summary>
    private const int IRG_ICE_NUM=3; // 氷の数
    private const float IRG_1STJUMP_TIME=4.50f;
    private const float IRG_1STJUMP_OFS = 64.0f;
    private const float IRG_2NDJUMP_TIME=0.200f;

    private const double IRG_ICEMOVE_SPEED=73.0;
    private const float IRG_ICEMOVE_TIME=0.10f;

    private const float IRG_ICEJUMP_SPEED=40.0f;
    private const float IRG_ICEFALL_SPEED=70.0f;

    private const int _7000ms_stun_turn=3;

    #endregion IRG

    #region NHM

    /// <summary>
    /// The enemy bounces 5 times. The 2nd bound jump speed (4.25) is almost three times the first
    /// (1.5).
    /// </summary>
    private const int NHM_ENEMY_BOUND_CNT = 5;
    private const float NHM_1ST_DASH_TIME = 0.15f;
    private const float NHM_2ND_MOVE_TIME = 0.3f;
    private const float NHM_3RD_MOVE_TIME = 0.35f;

    private const float NHM_BOUND_JUMP_SPEED = 1.5f;
    private const float NHM_BOUND_ROT_TIME = 0.5f;

    private const float NHM_2ND_BOUND_JUMP_SPEED = 4.25f;

    #endregion NHM

    #region INFPOW

    /// <summary>
    /// The hit size is scaled by 0.8. The 1st move values differ from the BUST set only in move
    /// distance (20 instead of 17).
    /// </summary>
    const float INFPOW_HITSIZE_MOD = 0.8f;
    const float INFPOW_TIM_1STMOVE = 0.1f; // 初動アニメーション
    const float INFPOW_MOV_1STMOVE = 20.0f; // 初動アニメーション
    const float INFPOW_SCA_1STMOVE = 0.75f; // 初動アニメーション
    const float INFPOW_SPD_JUMP    = 3.0f;
    const float INFPOW_TIM_SLIDEIN = 0.28f;
    const float INFPOW_TIM_RETURN  = 0.25f;

    #endregion INFPOW

    #region SB

    /// <summary>
    /// SB and FA share every value except the shot offsets: SB uses (-32, -32) and FA uses (-35,
    /// 35). SB_SHOT_FRAME is 1/60 ≈ 0.0167.
    /// </summary>
    const float SB_JUMP_SPEED = 4.0f;
    const float SB_JUMP_HEIHGT = 160.0f; // 大きなジャンプ
    const float SB_PULL_WIDTH = 0.5f;
    const float SB_PULL_HEIGHT = 1.2f;
    const float SB_SHOT_OFSX = -32;
    const float SB_SHOT_OFSY = -32;
    const float SB_SHOT_SPEED = 2.5f;
    const float SB_SHOT_FRAME = 1f / 60f;
    const float SB_SHOT_GUL = 2.0f;
    const int SB_BOUND_CNT = 2;
    const float SB_BOUND_STOP = 0.08f;
    const float SB_BOUND_SPEED = 55.0f; // 当たったところから帰ってくるスピード
    const float SB_HIT_SPEED = 8.0f;

    #endregion SB

    #region TR

    /// <summary>
    /// This 4.0 speed with 160 height matches SB, IGD and MRL.
    /// </summary>
    const float TR_JUMP_SPEED = 4.0f;
    const float TR_JUMP_HEIHGT = 160.0f; // 大きなジャンプ

    #endregion TR

    #region LHT

    const int _lht_stun_turn = 2;
    
    #endregion LHT

    #region JN

    /// <summary>
    /// The start and return jumps use the same 4.0 speed and 200 height. The attack speed rate is
    /// 0.35.
    /// </summary>
    const float JN_STARTJUMP_READY_TIME=0.15f;
    const float JN_STARTJUMP_SPEED = 4.0f;
    const float JN_STARTJUMP_HEIGHT = 200.0f;
    const float JN_DOCKING_SPEED=7.00f;
    const float JN_ATTACK_SPEEDRATE=0.35f;
    const float JN_RETJUMP_SPEED = 4.0f;
    const float JN_RETJUMP_HEIGHT = 200.0f;

    #endregion

    #region XROSS
    /// <summary>
    /// The thunder size of 64 by 256 has a width to height ratio of 1 to 4.
    /// </summary>
    const float XROSS_THUNDER_W=64f;
    const float XROSS_THUNDER_H=256f;

    #endregion

    #region YojikenInfernoBlueJackOLantern
    /// <summary>
    /// All six YOJI values match the six XL values in the next region.
    /// </summary>
    const float YOJI_JUMP_HEIGHT  = 1000.0f;
    const float YOJI_SMALL_HEIGHT =  100.0f;
    const float YOJI_DROP_SPEED   = 2f;
    const float YOJI_SMALL_SPEED  = 4.0f;
    const float YOJI_RETJUMP_SPEED = 4.0f;
    const float YOJI_RETJUMP_HEIHGT = 200.0f;

    #endregion

    #region XL
    const float XL_JUMP_HEIGHT  = 1000.0f;
    const float XL_SMALL_HEIGHT =  100.0f;
    const float XL_DROP_SPEED   = 2f;
    const float XL_SMALL_SPEED  = 4.0f;
    const float XL_RETJUMP_SPEED = 4.0f;
    const float XL_RETJUMP_HEIGHT = 200.0f;

    #endregion

    #region SM

    const float SM_BULLET_ANGLE = 30;
    const float SM_BULLET_SPEED = 25.5f; // バレット系の弾の速度
    const float SM_BULLE_AREA = 20;

    #endregion SM

    #region FA

    const float FA_PULL_WIDTH = 0.5f;
    const float FA_PULL_HEIGHT = 1.2f;
    const float FA_SHOT_OFSX = -35;
    const float FA_SHOT_OFSY = 35;
    const float FA_SHOT_SPEED = 2.5f;
    const float FA_SHOT_FRAME = 1f / 60f;
    const float FA_SHOT_GUL = 2.0f;
    const int FA_BOUND_CNT = 2;
    const float FA_BOUND_STOP = 0.08f;
    const float FA_BOUND_SPEED = 55.0f; // 当たったところから帰ってくるスピード
    const float FA_HIT_SPEED = 8.0f;

    #endregion FA

    #region BON

    const float BON_STA_POSX =  500;
    const float BON_STA_POSY =   85;
    const float BON_STA_OFSY =  200;
    const float BON_ATKOFS_W =   24;
    const float BON_ATKOFS_H =   24;
    const float BON_TIM_MOVIN =  0.3f;

    #endregion BON

    #region JLRH

    /// <summary>
    /// This press scale is 0.9, milder than the 0.75 first-move scale used by BUST, ELK and INFPOW.
    /// </summary>
    private const float _JLRH_PRESS_SCA_1STMOVE = 0.9f;
	#endregion JLRH

    #region BOCH

    /// <summary>
    /// The lift goes up 100. The drop moves 64 sideways and 8 vertically over 0.2.
    /// </summary>
    const float BOCH_RIFTUP_Y = 100.0f;
    const float BOCH_SPD_MOVROPE = 5.0f;
    const float BOCH_TIM_IUOUT = 0.1f;
    const float BOCH_MOV_IUOUT = 12.0f;
    const float BOCH_TIM_MOVIN = 0.2f;
    const float BOCH_ROT_ATACK = 30.0f;
    const float BOCH_TIM_DROP  = 0.2f;
    const float BOCH_MOV_DROPX = 64.0f;
    const float BOCH_MOV_DROPY =  8.0f;

    #endregion BOCH

    #region CDB

    const float CDB_JUMP_HEIGHT = 200.0f;
    const int   CDB_SHOOT_NUM   =   5;

    #endregion CDB

    #region IGD

    /// <summary>
    /// Compared with SB and FA, IGD bounces 3 times instead of 2 and returns at 40 instead of 55.
    /// </summary>
    const float IGD_JUMP_SPEED  =   4.0f;
    const float IGD_JUMP_HEIGHT = 160.0f; // 大きなジャンプ
    const int IGD_BOUND_COUNT = 3;
    const float IGD_BOUND_STOP  = 0.08f;
    const float IGD_BOUND_SPEED = 40.0f; // 当たったところから帰ってくるスピード
    const float IGD_HIT_SPEED   =  8.0f;

    #endregion IGD

    #region MRL

    const float MRL_JUMP_SPEED  = 4.0f;
    const float MRL_JUMP_HEIGHT = 160.0f; // 大きなジャンプ

    #endregion MRL

	#region TT
    /// <summary>
    /// These TT times and offsets have different names from the TT constants in the earlier TT
    /// region, so both blocks coexist in the class.
    /// </summary>
    const float TT_READYJUMP_TIME  =  4.0f;
    const float TT_READYJUMP_OFS   = 64.0f;
    const float TT_ROT_TIME        =  0.15f;
    const float TT_STRETCH_TIME    =  0.3f;
    const float TT_RETURN_TIME     =  0.3f;
    const float TT_RETURN_OFS      =100f;
	#endregion

    #region GAC

    /// <summary>
    /// The jump height is 850, and AreaHit index 3 is read, the same index as
    /// _AshuraKagyokuDanAroundHit.
    /// </summary>
    const float _TokkoAttackJumpHeight=850.0f; // ジャンプの高さ
    const int _TokkoAttackAroundHit=3; //AreaHit[]を取ってくる時に何個目の値を取ってくるか

    #endregion GAC

    #region UI Element

    /// <summary>
    /// This caps how many objects are created in one frame at 15.
    /// </summary>
    private const int MaxInstantiatePerFrame = 15;

    // タイマー制
    public const int TURN_TIMELIMIT = 15;

    // ショールーム
    public const int SHOWROOM_TURN_TIMELIMIT = 180;

    /// <summary>
    /// The threshold of 7 is a public int, so other classes can read it through SeqBattle.
    /// </summary>
    public const int WAIT_SYNC_POPUP_THRESHOLD = 7;

    const float ARROW_LX3=700f;

    const float SKL_JUMP_SPEED=4.0f;

    /// <summary>
    /// The round count is fixed at 2.
    /// </summary>
    const int ROUND_CNT_NUM=2;

    #endregion UI Element

    /// <summary>
    /// 0.0234375 is exactly 3/128, which a float stores without rounding. Repeated additions of it
    /// therefore stay exact for a long time, for example 128 steps sum to exactly 3.0.
    /// </summary>
    public const float K_FIXED_DELTA_TIME = 0.0234375f;

    const float CHRINFO_POS_SX = -256.0f;
    const float CHRINFO_POS_SY = -415.0f;
    const float CHRINFO_POS_OX = +121.0f;
    /// <summary>
    /// The lightning hit area is private while the volcano distance is public, and both are 250.
    /// </summary>
    private const float CenterRakuraiHitArea = 250.0f;

	/// <summary>
	/// 火山による安全地帯の計算をする際に使用する距離
	/// </summary>
	public const float CenterVolcanoHitDist = 250.0f;

    #region フィールド

	#region Debug

    int _debug_spd_num=0;

    public bool G_DEB_OutPutLogF = false;
    public bool G_DEB_AutoShotF  = false;
    public bool G_DEB_TestDispF  = false;
    public bool G_DEB_BoundTestF = false; // バウンドバース強制処理を有効にする
	/// <summary>
	/// The combo type starts as None until debug code sets it.
	/// </summary>
	public Niku.Models.Data.ComboData.Type G_ComboType = Niku.Models.Data.ComboData.Type.None;

	#endregion

	bool _AreaDisplayOnTarget = false;

    bool waitForRoundGimmick = false;
    /// <summary>
    /// isWaitingForGigantificationAnimation has no initializer, so it starts false like the other
    /// bool fields.
    /// </summary>
    bool isWaitingForGigantificationAnimation;

    /// <summary>
    /// The box parameters are keyed by int and stay null until code assigns a dictionary.
    /// </summary>
    public Dictionary<int, PVP_KIZUNABOX_PARAM> G_PvpKizunaBoxParam;
    bool K_IsPvpOffline;
    /// <summary>
    /// _nextPvpRandomSeed starts at the default 0, while the co-op seed __nextRandomSeed starts at
    /// -1.
    /// </summary>
    int _nextPvpRandomSeed;
    bool _isPvpStateSynced;

	/// <summary>
	/// These damage totals are protected ints starting at 0, so subclasses can read and reset them.
	/// </summary>
	protected int tj_damage_sum = 0;

    int _TatusmakiNowAnimeCnt = 0;

    protected GameObject _Pnetmpgo = null;
    protected Transform _Pnetmptrs = null;

    protected UISprite  efcspr = null;
    protected UISpriteAnimation  efcanm = null;

    int _OverHeatJunkCrushTotalDamage = 0;

    GameObject _ragingoxRopeObj = null;
    KumoRope RagingoxRope = null;

    GameObject _siberianMainSkillEffect = null;
    int _siberianTotalDamage = 0;

    GameObject elkHornGameObject = null;
    ElkHorn elkHorn = null;

    /// <summary>
    /// This is the only facing flag in the class that starts true.
    /// </summary>
    bool isEnemyFacingRight = true;

    SomersaultGrandSlamData sgsData = null;

    float hitDirection = 0.0f;

    Vector3 returnPCharaPos = Vector3.zero;

    /// <summary>
    /// The bullet ID arrays have no initializer and are null until allocated, so index them only
    /// after they are filled.
    /// </summary>
    int[] ShtDevilSharkBulletID;
    int[] ShtBulletID;

    GameObject tmpChrObj = null;

	protected int mb_damage_sum = 0;
    int[] MB_bulletID;
    MBBulletChrDate[] MB_ChrData;

    UIPanel[] MB_BulletPanel;

    bool MB_bulletCreateflg = false;

    int MB_BulletNum = 0;

	protected int tt_damage_sum = 0;

    private bool _1200_P_SD_Shake_break=false;

	protected int md_damage_sum = 0;

    GameObject _bomb_efec=null;
    GameObject _firetail_efec=null;
    ParticleSystem _firetail_part=null;

    GameObject spearSpriteMain;
    GameObject G_InfinityPowObj = null;

    DinosaurFootNailClaw G_DinasawClaw;

    ChoujinRyouchiKeiParames wkChoujinRyouchiKeiParames;

    GameObject SMBulletObj;
    int SMBulletFireCnt;

	private bool K_IsCoopHost = false;
	private HostContinueState K_HostContinueState;
	private bool K_LeaveCoopGame;

	private int K_WaitDeadAnimeProcessCount;

	/// <summary>
	/// Both withdraw lists start empty rather than null, so code can add to or count them from the
	/// start.
	/// </summary>
	private List <CoopPlayer> _tempWithdrawPlayerList = new List<CoopPlayer>();
	private List <CoopPlayer> _withdrawPlayerList = new List<CoopPlayer>();
	
	/// <summary>
	/// The stream and the cached turn queue start null.
	/// </summary>
	ByteStream _nextGameStateStream;

	bool __IsStateSyncrhonized = false;
	int __nextRandomSeed = -1;
	CoopConnectionStatus	K_CoopConnectionState;
	bool __isProcessingPlayerLeft = false;

	Queue<TurnInfo> _cachedTurnInfos;

	/// <summary>
	/// The field is static, so one reference is shared by every SeqBattle and outlives any single
	/// battle object.
	/// </summary>
	static SeqBattle G_instance;
	GamePageScene _GamePageScene;

	bool G_TestShotFlag;
	public bool G_BugChkFlag;

    /// <summary>
    /// This is the only debug or test toggle that starts true.
    /// </summary>
    bool K_CoopTestON = true;
    bool G_DebugShot90ON = false; // デバッグ時 必殺自動展開

    GameObject[] G_DebugBottonObj;
    BaseButton[] G_DebugBotton;

	protected BATTLE_STS G_BattleSts = BATTLE_STS.NONE;	// バトルシーケンス進行ステータス

    Transform G_Transform = null;	// Transformキャッシュコンポーネント
	float  G_DebWaitCnt = 0;

	Transform G_BallBase    = null;			// Seq Ball Base
	Transform G_HitEfcBase  = null;			// Seq Hit Efect Base
	Transform G_LifeBase    = null;			// Seq Life Base

	Transform G_InfoBase    = null;			// Seq Info Base

	BoundEffect G_BoundEffect   = null;			// BoundEffect
	/// <summary>
	/// Each array holds 18 slots, all initially null.
	/// </summary>
	ChrBall[] G_ChrBall      = { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
	ChrLife[] G_ChrLife      = { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };
	public ChrInfo[] G_ChrInfo      = { null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null };

	float[]    G_ChrSortTBL;
	/// <summary>
	/// The table has 24 entries. The first 18 are 0 to 17 and the last 6 wrap back to 0 to 5. Entry
	/// 20, for example, gives 2, so every entry is a valid index into the 18-slot character arrays.
	/// </summary>
	int[]	   G_ChrIDTBL    = { 
        0, 1, 2, 3, 4, 5, 6, 7, 8, 9,
        10, 11, 12, 13, 14, 15, 16, 17, 0, 1,
        2, 3, 4, 5
    };

	float     G_PhaseWait   = 1.5f;		// Start Check Wait Cnt

	FaceCutIn G_FaceCutIn   = null;			// インスタンス 顔カットイン
	InGameUIManager G_IngameUIManager = null;		// インスタンス UIMGR
	RingBombManager G_RingBombManager = null;		// インスタンス RingBombManager
    /// <summary>
    /// The item statuses are created with SeqBattle; the ring's status is made by the round setup.
    /// </summary>
    protected RingStatus G_Ring;	// ハート・コインステータス
    /// <summary>
    /// Item and skill item statuses are constructed along with the SeqBattle object, unlike G_Ring.
    /// </summary>
    protected ItemStatus G_Item = new ItemStatus();	// アイテムステータス

    protected SkillItemStatus G_SkillItem = new SkillItemStatus();

    FIGHT_STS G_FightSts = FIGHT_STS.NONE;// バトル展開ステータス
    public PHASE_STS G_PhaseSts = PHASE_STS.INIT;	// フェーズステータス
    public int G_PhaseSub = 0;				// フェーズ補助

    Vector2 G_VectST;
    Vector2 G_VectED;
    int G_SklHitID;
    int G_SklHitIDSub;
    int G_SklUseID;
    int G_TagRunID;
    int G_TagChrCnt;
    float G_AtkDispWait;
    double G_LastAtkDir;
    bool G_DispCursor;
    int G_ChargeCurCnt;
    double G_EneCurAng1;
    double G_EneCurAng2;
    Vector2[] G_RingInStPos;
    Vector2[] G_RingInEdPos;
    float G_RingInJumpHeight;
    float G_RingInJumpSpeed;
    float[] G_RingInJumpAngle;
    float G_AtkSpFrame;
    int G_AtkSpIndex;
    int G_AtkSpCnt;
    int G_AtkSpCnt2;
    float G_AtkSpWait;
    float G_AtkSpWait2;
    double G_AtkSpAngle;
    float G_AtkSpSpeed;
    float G_GimVolcanoWait;
    float G_GimRakuraiWait;
    bool G_LastHitFlag;
    Vector2 G_MainSmashStartPos;
    Vector2 G_SubSmashStartPos;
    bool G_EnemyResourceReady;

    /// <summary>
    /// These public flags start false, so other classes can read and set them.
    /// </summary>
    public bool G_LoseStartFlg   = false; // すでに勝ち負け判定をチェックしたならtrue
    public bool G_KKDFlg         = false; // KKDしたならtrue
    public bool G_KKDFixedFlg    = false;
    public bool G_ContinueFlg    = false; // 負けた後にコンティニューして継続フラグ
    public int K_TotalTurnNum;

	public PVPSectionData.FinishHoldBonus G_FinishHold = PVPSectionData.FinishHoldBonus.None;

	public bool KKDSuccessFlag;

	public bool K_KKDResultDetermined;
	public KkdResultData KKDResultData;
    public bool KKDResultDataIsNull; // KKD時にサーバからリザルトデータを取得できない場合にtrue
    public bool G_SkillUseFlag   = false;
    public bool G_SkillTagFlag   = false;

    public Niku.Models.Data.SpecialData.Type G_SkillType1; // 通常時に展開するスキルの情報
    public Niku.Models.Data.TagSpecialData.Type G_SkillType2; // SP時に展開するスキルの情報

	int G_LastWallHitFM;
	public List<NikuValueSort> G_SortIdWork = new List<NikuValueSort>(); // GC対策作業領域

	/// <summary>
	/// Unity's NonSerialized attribute keeps these public fields out of serialization, so they are
	/// not saved or shown in the Inspector.
	/// </summary>
	[NonSerialized]
    public NIKU_ENUMS.BOSS_KO_TYPE G_BossKoType;    // ボス撃破演出タイプ

	[NonSerialized]
    public bool G_BossKoAnimeFlag              = false;    // ボス撃破演出処理中フラグ

    GameObject G_BossKoBgObj             = null;     // 撃破演出用のクロスフェード素材
    Transform G_BossKoBgTrans           = null;     // 撃破演出用のクロスフェード素材制御用トランスフォーム

    public bool G_GiveupFlag                   = false;    // あきらめたフラグ

    // 標的関係
    List<int> G_TargetIDList, G_AimTargetIdList            = null;
    TargetAim G_TagTargetAim1;
    TargetAim G_TagTargetAim2;
    TargetAim G_TargetAim;
    public bool G_EnemyFirstFlag;

    public int G_SpecialBallCnt = 0;

    /// <summary>
    /// G_BattleStartTime starts at DateTime.MinValue until it is assigned.
    /// </summary>
    DateTime G_BattleStartTime;

    /// <summary>
    /// SerializeField lets Unity store this private sprite reference, so it can be set in the
    /// Inspector.
    /// </summary>
    [SerializeField]
	UISprite G_SprSpFilterMD;                   // 必殺展開時の背景フィルター

	bool G_SeqBattlePrefabsLoadF = false;

	// リプレイ用
	public bool G_ResumeDataF = false;		// Resume Data Flg 
	/// <summary>
	/// The resume data stays null unless G_ResumeDataF is set and data is supplied.
	/// </summary>
	public ByteStream G_ResumeData = null;		// Resume Data -

    public bool G_ResumeShotF            = false;    // Resume 1turn Shot 情報保存フラグ （リプレイ用）
	public TurnInfo G_ResumeShot = null;	// Resume 保存情報（リプレイ用）

    public bool K_IsLoadingScreen = false;

	bool _ContinueFlag = false;	// コンティニュー（リプレイ失敗時）利用フラグ

    bool G_DebugON                      = false;     // バトルデバッグ（サウンド）

    bool _CtypeSkillFlag;

    private int debugAttackBattleDamage = 0;
	private int debugFriendAttackDamage = 0;
	private int debugSkillAttackDamage  = 0;
	private int debugAttackData = 0;

    bool K_EnablePhaseProcess = false;

	/// <summary>
	/// All four setup state fields start at INIT.
	/// </summary>
	RINGITEMSETUPSTS  G_RingItemSetupSTS  = RINGITEMSETUPSTS.INIT;

	EXOBJSETUPSTS     G_ExObjSetupSTS     = EXOBJSETUPSTS.INIT;

	KIZUNAOBJSETUPSTS G_KizunaObjSetupSTS = KIZUNAOBJSETUPSTS.INIT;

	SKILLBALLSTS G_SkillBallSetupSTS = SKILLBALLSTS.INIT;

    public RingFollowManager G_RingFollowManager = null;
    public RingRotateFollowManager G_RingRotateFollowManager = null;

    bool _delaySortChrBall;

	/// <summary>
	/// This counter is static, so every SeqBattle shares one value.
	/// </summary>
	static int _exFilterUsage= 0;

	bool G_HeroDetailActionFlag = false;

	PvpPageScene _PvpPageScene;

    #endregion フィールド
}
