/*
 * Holds ChrBall's per-skill tuning constants, lookup tables and working state, its scene
 * references, and the code that tears down a combo. Most skill tables are dictionaries keyed 1
 * through 4 that give a bullet count, scale, width or hit length. Fixed-size arrays and ID lists
 * record the bullets a skill has spawned. A combo can end in two ways. SetComboWait puts 1.2
 * seconds into G_MoveWait and switches to CONF_COMBOEND, and _ChrBallSub_COMBOEND counts that same
 * field down before restoring the ready state; SetComboEnd instead does a similar cleanup at once
 * through an AcAttackVar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * @class   ChrBall
 * @brief   キャラの描画クラス。
 */
public partial class ChrBall : UIPartsBase
{
    /**
     * スキル用defineリスト
     */
    // 拡散ショット
    private const int SPREAD_MAX_CNT = 24;               // スプレッドの弾数Max
    private const float SPREAD_BULLET_ANGLE = 360.0f;    // 弾幕の角度差
    private const float SPREAD_BULLET_SPEED = 10.0f;     // 弾のスピード
    private const float SPREAD_WAITTIME = 0.25f;         // 拡散のウエイトタイム
    private const int SPREAD_NOUSE_ID = -1;              // 未使用のバレットID
    private const float SPREAD_SPRITE_ANGLE = 3.0f;      // 拡散の見た目の間隔
    private readonly Vector3 SPREAD_BULLET_SCALE = new Vector3(0.8f, 0.8f, 1.0f);
    /// <summary>
    /// C# fills a new int array with 0, not SPREAD_NOUSE_ID, so a slot only reads as unused (-1)
    /// after code writes that value into it. The array is sized by SPREAD_MAX_CNT, so valid indices
    /// run from 0 to 23.
    /// </summary>
    private int[] SpreadBulletID = new int[SPREAD_MAX_CNT];
    /// <summary>
    /// Runs parallel to SpreadBulletID: index i of both arrays describes the same bullet slot, so
    /// the two arrays must be changed together and keep the same length.
    /// </summary>
    private bool[] SpreadBulletFlg = new bool[SPREAD_MAX_CNT];
    /// <summary>
    /// Starts at the full 360-degree spread of SPREAD_BULLET_ANGLE rather than at 0, so it is
    /// meaningful before any skill code changes it.
    /// </summary>
    private float SpreadAttack_Angle = SPREAD_BULLET_ANGLE;
    /// <summary>
    /// Each row lists one or more fire counts. Added up, the rows total 8, 12, 16 and 24, and 24 is
    /// the SPREAD_MAX_CNT size of the ID and flag arrays, so no row's total exceeds the slot count.
    /// </summary>
    private int[][] SpreadBulletFireNums = new int[][] {
        new int[] { 8 },
        new int[] { 4, 8 },
        new int[] { 16 },
        new int[] { 8, 16 },
    };
    /// <summary>
    /// These three fields default to 0 and false until the spread code sets them.
    /// </summary>
    private float SpreadSpriteAngle;
    private bool SpreadFinishFlg;
    private bool SpreadFireSetFlg;

    // シュート
    private const int SHOOT_MAX_CNT = 12;                 // シュートの弾数Max
    private const int SHOOT_ATTACK_MAX_BULLET = 3;                 // シュートの弾数Max
    private const int SHOOT_NOUSE_ID = -1;                // 未使用のバレットID
    private const float SHOOT_WAITTIME = 0.25f;           // シュートのウエイトタイム
    private const float SHOOT_BULLET_ANGLE = 45.0f;       // ビームの角度差
    private const float SHOOT_BULLET_SPEED = 10.0f;       // 弾のスピード
    private const float SHOOT_SPRITE_ANGLE = 18.0f;      // シュートの見た目の間隔
    private readonly Vector3 SHOOT_BULLET_SCALE = new Vector3(0.8f, 0.8f, 1.0f);
    /// <summary>
    /// Twelve slots, like the spread arrays. It is zero-filled on creation and paired index by
    /// index with ShootBulletFlg.
    /// </summary>
    private int[] ShootBulletID = new int[SHOOT_MAX_CNT];
    private bool[] ShootBulletFlg = new bool[SHOOT_MAX_CNT];
    private float ShootSpriteAngle;
    private bool ShootFinishFlg;
    private bool ShootFireSetFlg;

    // ナックルバスター
    private const float NKB_TIM_JUMP = 0.3f;    // ジャンプの時間
    private const float NKB_OFS_JUMPY = 500.0f;  // ジャンプ時の高さ
    private const float NKB_ROT_JUMP = 540.0f;  // ジャンプ時の回転量
    private const float NKB_TIM_ATK1 =  0.2f; // 攻撃弾の頻度
    private const float NKB_TIM_ATK2 =  0.1f; // 攻撃弾の頻度

    /// <summary>
    /// -1 is the "no bullet" value, the same one that SPREAD_NOUSE_ID and SHOOT_NOUSE_ID name for
    /// the array-based skills.
    /// </summary>
    private int DDBulletID = -1;
    /// <summary>
    /// readonly only stops the field from being pointed at another dictionary; entries can still be
    /// added or replaced at runtime. Keys 1 to 4 grow X and Y together (key 4 gives 1.5 times) and
    /// leave Z at 1. Looking up any key outside 1 to 4 with the indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<int, Vector3> _DD_BulletScale = new Dictionary<int, Vector3>() {
        {   1, new Vector3(1.0f, 1.0f, 1.0f) },
        {   2, new Vector3(1.2f, 1.2f, 1.0f) },
        {   3, new Vector3(1.3f, 1.3f, 1.0f) },
        {   4, new Vector3(1.5f, 1.5f, 1.0f) },
    };
    /// <summary>
    /// Holds the same values as _DD_BulletScale but is a separate dictionary, so changing one table
    /// does not change the other.
    /// </summary>
    private readonly Dictionary<int, Vector3> _SOA_BulletScale = new Dictionary<int, Vector3>() {
        {   1, new Vector3(1.0f, 1.0f, 1.0f) },
        {   2, new Vector3(1.2f, 1.2f, 1.0f) },
        {   3, new Vector3(1.3f, 1.3f, 1.0f) },
        {   4, new Vector3(1.5f, 1.5f, 1.0f) },
    };

    // ライオンヘッド
    // モーション回転一周時間
    private const int SWINGOBJ_COUNT_MAX = 3;    // 弾の最大数
    private const float SWINGOBJ_ANIM_TIME = 1.2f;   // 弾の移動時間
    private const float SWINGOBJ_ROTATION_TIME = 0.3f;  // 1フレの弾の回転時間（SWINGOBJ_COUNT_MAX * SWINGOBJ_ROTATION_TIME=SWINGOBJ_ANIM_TIME）
    /// <summary>
    /// -1 until a bullet is assigned. The matching field for the other swing-object skill is
    /// SwingObjBulletIDLionMane, so each skill tracks its own bullet.
    /// </summary>
    private int SwingObjBulletID = -1;

    // デスドロ
    private const float DH_BULLETSTART_HEIGHT = 1000.0f; // 落下弾の登場位置
    private const float DH_SPD_BULLET1STDOWN = 50.0f;    // 一撃目弾移動速度
    private const float DH_MOVE_BULLET1STDOWN = 20.0f;   // 一撃目弾かげ移動幅
    private const float DH_SPD_BULLET2NDDOWN = 80.0f;    // 二撃目弾移動速度
    private const float DH_MOVE_BULLET2NDDOWN = 25.0f;   // 二撃目弾かげ移動幅
    private const float DH_BULLETSHOTINTERVAL = 0.06f; // 弾同士の間隔
    private const float DH_SCA_1STDOWN = 0.8f;       // 一撃目倍率
    private const float DH_MOVE_1STDOWN = 10.0f;      // 一撃目移動量
    private const float DH_TIM_1STDOWN = 0.1f;       // 一撃目時間
    private const float DH_TIM_1STUP = 0.3f;       // 一撃目（戻り）時間
    private const float DH_MOVE_2NDDOWN = 10.0f;      // 二撃目移動量
    private const float DH_TIM_2NDDOWN = 0.1f;       // 二撃目時間
    /// <summary>
    /// Three independent lists. Anything that pairs a target, a bullet and its move-end flag by
    /// index must add and remove entries in all three together.
    /// </summary>
    private List<int> DHTargetIDList = new List<int>();
    private List<int> DHBulletIDList = new List<int>();
    private List<bool> DHbullet_moveendflg = new List<bool>();
    /// <summary>
    /// Defaults to 0 until the skill sets it.
    /// </summary>
    private int DH_BulletMaxNum;

    /// <summary>
    /// Starts at -1 like the other single-bullet IDs. PuppetAtkIndex and PD_Move_DefaltSpd below
    /// default to 0.
    /// </summary>
    private int PuppetObjBulletID = -1;
    private int PuppetAtkIndex;
    private float PD_Move_DefaltSpd;

    // ビッグタスク
    private const int BT_OBJECT_MAX = 2;                                    // オブジェクトMAX数
    private const float BT_OBJECT_TIME = 0.1f;                                // オブジェクト出現間隔
    private const float BT_OBJECT_TIME2 = 0.05f;                               // オブジェクト出現間隔
    private const float BT_OBJECT_WAITTIME = 0.5f;                                // 待機時間
    private const double BT_HITLEN_BASE = 150.0F;                                  // 射程・弾数、ビッグタスクのごとのベース値
    private const double BT_BULLET_WIDTH = 20.0f;                                 // 弾の太さ
    /// <summary>
    /// Unlike the DD and SOA tables, this one stretches only Y, so key 3 gives a bullet three times
    /// as tall at unchanged width.
    /// </summary>
    private readonly Dictionary<int, Vector3> _BT_BulletScale = new Dictionary<int, Vector3>() {
        {   1, new Vector3(1.0f, 1.0f, 1.0f) },
        {   2, new Vector3(1.0f, 2.0f, 1.0f) },
        {   3, new Vector3(1.0f, 3.0f, 1.0f) },
        {   4, new Vector3(1.0f, 4.0f, 1.0f) },
    };
    /// <summary>
    /// Starts empty. The list objects are created once with the instance, so clearing them is
    /// enough to reuse them between activations.
    /// </summary>
    private List<int> BTTargetIDList = new List<int>();
    private List<int> BTTuskBulletIDList = new List<int>();
    private List<int> BTBulletIDList = new List<int>();
    private double BT_HitLength;

    /// <summary>
    /// Each flag is paired with the Coroutine handle that drives it, so a running animation can be
    /// stopped with StopCoroutine before another is started.
    /// </summary>
    private bool _GaramMasala_GoingRed;
    private Coroutine _GaramMasala_GoingRedAnim;
    private bool _GaramMasala_GoingWhite;
    private Coroutine _GaramMasala_GoingWhiteAnim;

    // ライオンメーン
    // モーション回転一周時間
    private const int SWINGOBJ_COUNT_MAX_LION_MANE = 3;    // 弾の最大数
    private const float SWINGOBJ_ANIM_TIME_LION_MANE = 1.2f;   // 弾の移動時間
    private const float SWINGOBJ_ROTATION_TIME_LION_MANE = 0.3f;  // 1フレの弾の回転時間（SWINGOBJ_COUNT_MAX * SWINGOBJ_ROTATION_TIME=SWINGOBJ_ANIM_TIME）
    /// <summary>
    /// Doubles as readonly scale data. X and Y are 1.5 and Z stays 1, so the sprite grows only in
    /// the screen plane.
    /// </summary>
    private readonly Vector3 SCALE_SP_SKILL_LION_MANE = new Vector3(1.5f, 1.5f, 1.0f);
    private int SwingObjBulletIDLionMane = -1;

    // ロケットリバーサー
    private const int RR_HITAREA = 178;                     // 判定の広さ
    private const float RR_PUNCHWAIT = 0.18f;                    // パンチ待機時間
    private const float RR_PUNCH_ANIM_TIME = 0.23f;  // キャラのモーション時間

    // ウォーターボール
    private const int WATERBALL_MAX_CNT = 8;               // BallMAX値
    private const int WATERBALL_ATTACKBULLET_NUM = 4;               // １回の攻撃で発射する数
    private const float WATERBALL_BULLET_SPEED = 10.0f;              // ビームのスピード
    private const float WATERBALL_WAITTIME = 0.2f;                 // 各ボールスピード
    private const float WATERBALL_BULLET_ANGLE = 90.0f;             // ビームの角度差
    private const float WATERBALL_FIRST_ANGLE = 45.0f;        // 1発目の弾の角度(WATERBALL_BULLET_ANGLEとの合計値は360となるように設定)
    private const int WATERBALL_NOUSE_ID = -1;                  // 未使用のバレットID
    /// <summary>
    /// Eight zero-filled slots each, with WATERBALL_NOUSE_ID (-1) as the unused marker once
    /// written. The ID and flag arrays share indices.
    /// </summary>
    private int[] WaterballBulletID = new int[WATERBALL_MAX_CNT];
    private bool[] WaterballBulletFlg = new bool[WATERBALL_MAX_CNT];
    /// <summary>
    /// Keys 1 and 2 give 4 and keys 3 and 4 give 8. That top value equals WATERBALL_MAX_CNT, the
    /// size of the two arrays above.
    /// </summary>
    private readonly Dictionary<int, int> _WB_BulletNum = new Dictionary<int, int>() {
        {   1, 4 },
        {   2, 4 },
        {   3, 8 },
        {   4, 8 },
    };
    // ハリケーンタイフーン
    private const float HR_EFFECT_TIME = 1.0f;                   // エフェクトの基準となる時間
    private const float HR_HITSIZE = 270.0F;                  // 判定の大きさ

    // クロールラットレース
    private const int CLT_LOOPDAMAGE_CNT = 4;                 // 停止時の攻撃カウント数
    private const float CLT_LOOPDAMAGE_TIME = 0.45f;                // 攻撃時間
    private const float CLT_TIREANIMTIME = 2.0f;                 // タイヤ回転の基準となる時間
    /// <summary>
    /// Float lengths rising from 75 at key 1 to 150 at key 4. Keys outside 1 to 4 are not present.
    /// </summary>
    private readonly Dictionary<int, float> _CLT_HitMissLength = new Dictionary<int, float>() {
        {   1, 75.0f },
        {   2, 90.0f },
        {   3, 120.0f },
        {   4, 150.0f },
    };

    // インダベノムアタック
    private const float IPA_MOVE1ST_TIME = 0.35f;    // 一回目の移動時間
    private const float IPA_MOVE2ND_TIME = 0.2f;    // 二回目の移動時間
    private const float IPA_POLE_ROT = 60.0f;    // ポールの回転量
    private const float IPA_POLE_ROT_TIME = 0.065f;   // ポールのの回転時間
    private const float IPA_POLE_WAIT_TIME = 0.08f;  // ポールの回転終了までの時間
    private const float IPA_HARITE_WAIT_TIME = 0.14f;  // ポールの回転終了までの時間
    /// <summary>
    /// Each value is the key plus one, so key 4 gives 5 hits.
    /// </summary>
    private readonly Dictionary<int, int> _IPA_HitCount = new Dictionary<int, int> {   // キャラレベル×ヒット数
        {   1, 2 },
        {   2, 3 },
        {   3, 4 },
        {   4, 5 },
    };

    // フローズンポインター
    private const double _T_BULLET_RANGE_BASE = 150.0F;                 // 射程・弾数、フリーズポインターのごとのベース値
    private const double _T_BULLET_WIDTH_BASE = 18.0f;                  // 弾の太さ、フリーズポインターのリストごとのベース値
    private const int _DB_BULLET_NUM = 2;                        // 生成される弾数

    /* ****
     ** ダブルラリアットb
     */
    private GameObject _HorizontalLariatTmpObj;
    private GameObject _BoundtmpObj;

    // ハリケーン系共通変数
    private int HR_TargetID = -1;

    /* ****
     ** アンチレーザー
     */
    private const float _DB_BULLET_SPEED = 15.0f;                // 弾速（機関銃）

    private const float AR_BULLET_ANGLE = 30.0f;
    private const float AR_BULLET_SPEED = 22.5f;                // 弾速（機関銃）
    private const float AR_BULLET_AREA = 15.0f;                // 機銃の判定の幅
    private const float AR_BULLET_FIREWAIT = 0.15f;               // 弾のウエイトタイム（機関銃）
    /// <summary>
    /// The count rises by 2 per key, from 4 at key 1 to 10 at key 4.
    /// </summary>
    private readonly Dictionary<int, int> ASSAULTRIFLE_NUM_LIST = new Dictionary<int, int>() {
        {   1, 4 },
        {   2, 6 },
        {   3, 8 },
        {   4, 10 },
    };


    /* ****
      * リングストーン
      */
    private const float RS_BULLET_SPEED = 28.0f;                // 弾速（機関銃）

    private const float RS_BULLET_FIREWAIT = 0.025f;               // 弾のウエイトタイム（機関銃）

    /// <summary>
    /// Each value is five times its key, so key 3 gives 15.
    /// </summary>
    private readonly Dictionary<int, int> RINGSTONE_NUM_LIST = new Dictionary<int, int>() {
        {   1, 5 },
        {   2, 10 },
        {   3, 15 },
        {   4, 20 },
    };

    /// <summary>
    /// Starts empty and is shared by whatever code adds to it, so stale IDs stay until they are
    /// removed.
    /// </summary>
    private List<int> ARBulletIDList = new List<int>();

    private const float NINJA_SWORD_WIDTH_BASE = 150.0f;                 // 幅のベース値
    /// <summary>
    /// Multiplied by NINJA_SWORD_WIDTH_BASE (150), these rates come to 105, 120, 135 and 150 for
    /// keys 1 to 4.
    /// </summary>
    private readonly Dictionary<int, float> NINJA_SWORD_WIDTH_RATE_DICT = new Dictionary<int, float>() {
        {   1, 0.7f },
        {   2, 0.8f },
        {   3, 0.9f },
        {   4, 1.0f },
    };

    private List<int> ninjaSwordBulletIdList = new List<int>();

    private const float MAGIC_BULLET_SIZE = 20.0f;                 // 弾の大きさ

    private const int NINJA_SWORD_MAX_CNT = 1;                      // 忍刀の数

    private const double BTD_BULLET_WIDTH = 40.0f;
    private const float BTD_BULLET_LENGTH = 200.0f;
    private const float BTD_OBJECT_TIME = 0.18f;                               // オブジェクト出現間隔
    private const float BTD_OBJECT_WAITTIME = 1.1f;                                // 待機時間

    // エビルフルネルG
    private const int EFG_BULLET_CNT = 4;                          // 弾の数
    private const float EFG_SHOT_INTERVAL = 0.05f;                    // 弾を放つ間隔
    private const float EFG_SHOTDIR_CT = 90.0f;                       // 弾を放つ角度の中心値
    private const float EFG_SHOTDIR_PART = 22.5f;                     // 弾を放つ角度の間隔
    private List<int> G_EFGTargetIDList = new List<int>();
    private List<int> G_EFGBulletIDList = new List<int>();
    // タクティカルペガサスⅡ
    private const float TP2_HITSIZE = 270.0F;                   // 判定の大きさ
    private const int TP2_ELECTORIC_COUNT = 2;                     // リングエフェクトの再生回数
    private const float TP2_EFFECT_TIME = 1.0f;                     // エフェクトの基準となる時間
    // 壱式
    private const float BOOTS_SCALE_MOD = 0.95f;
    // 四式
    private const float PolaNailSlashAngle = 45.0f;                // ネイルスラッシュの発射角度
    private const float PolaNailSlashSpeed = 0.01f;               // ネイルスラッシュの速度
    private const float PolaNailSlashMove = 0.19999999f;                 // 進める距離
    private const float PolaNailSlashArea = 60.0f;                // ネイルスラッシュの判定の幅
    private const float PolaNailSlashFireWait = 0.08f;               // ネイルスラッシュの発射ウエイトタイム（一列に出す数）
    /// <summary>
    /// Each value is five times its key, the same as RINGSTONE_NUM_LIST but held in a separate
    /// dictionary.
    /// </summary>
    private readonly Dictionary<int, int> PolaNailCountList = new Dictionary<int, int>() {
        {   1, 5 },
        {   2, 10 },
        {   3, 15 },
        {   4, 20 },
    }; // 展開回数
    private const float PolaNailAttackRadius = 100.0f;
    private List<int> PolaSlashIdList = new List<int>();

    // パワーバキューム
    private const float IPA_MOVE1ST_TIME_POWER_VACUUM = 0.35f;    // 一回目の移動時間
    private const float IPA_MOVE2ND_TIME_POWER_VACUUM = 0.2f;    // 二回目の移動時間
    private const float IPA_POLE_ROT_POWER_VACUUM = 60.0f;    // ポールの回転量
    private const float IPA_POLE_ROT_POWER_VACUUM_TIME = 0.065f;   // ポールの回転時間
    private const float IPA_POLE_WAIT_TIME_POWER_VACUUM = 0.18f;  // ポールの回転終了までの時間
    private const float IPA_POWER_VACUUM_WAIT_TIME_ = 0.14f;
    private const int COUNT_ATTACK = 1;

    /// <summary>
    /// All of this state defaults to 0, null or false. ashuraGyoraiHitIdList is the only member
    /// here created up front, so _AshuraGyoraiTmpObj and gankyouNoJituEffect must be assigned
    /// before anything reads them.
    /// </summary>
    private int aztecaRushIDIndex;
    private int aztecaRusHitCount;
    private GameObject _AshuraGyoraiTmpObj;
    private int ashuraGyoraiWaitCount;
    private List<int> ashuraGyoraiHitIdList = new List<int>();
    private bool isWaitingForEvadeAnimation;
    private bool gankyouEnable;
    private SeqBattle.SpSkillEffect<GankyouNoJituEffect> gankyouNoJituEffect;

    // 月影幻鎌/悪龍萌華/真・雨龍乱濡
    private const double COUNTER_ATK_MOVE = 60.0;          //カウンター攻撃モーション時の移動量
    private const double COUNTER_RCV_MOVE = 40.0;          //カウンター受けモーション時の移動量
    private const float COUNTER_ATK_TM = 0.08f;          //カウンター攻撃モーション時の時間
    private const float COUNTER_RCV_TM = 0.06f;          //カウンター受けモーション時の時間

    // アサルト8ブレードPlus
    private const float VIBRATE_OFFSET_SIZEUP = 1.05f;         // 振動制御大至
    private const float VIBRATE_OFFSET_SIZEDW = 0.95f;         // 振動制御小至
    /// <summary>
    /// One thirtieth of a second, about 0.0333, written as a division so that the 30-per-second
    /// rate stays visible.
    /// </summary>
    private const float SET_FIRE_INT = 1.0f / 30.0f;

    /* ****
     * エンジェルナックル
    **/
    // #150E26 ANGEL NUCLE（改）
    private const float KNOCKBACK_FRAME = 0.02f;     // 攻撃されそうな1フレーム時間

    // 反重 犠牲への復讐
    private const float CENTER_OFSY = 60.0f;
    private const float BACK_AURA_W     = 130f;          // 0.8倍のサイズ
    private const float BACK_AURA_H     = 150f;          // 0.8倍のサイズ
    private const float BASE_FIRE_W = 597f;                    // キックブラストの炎部分画像X
    private const float BASE_FIRE_H = 248f;                    // キックブラストの炎部分画像Y
    private const float BASE_OFSSET = 144;                             // 基準となるキックブラストまでの距離
    private const float VIBRATE_TIME    = 0.5f;          // 振動時間
    private const int   AURA_PART_CNT   = 2;

    private const float AURA_BASE_TIME  = 0.6f;
    private const float AURA_BASE_SPEED = 0.2363054f;
    private const float AURA_BASE_SIZE  = 0.5907634f;

    private const float AURA_CORE_TIME  = 0.5f;
    private const float AURA_CORE_SPEED = 0.5104197f;
    private const float AURA_CORE_SIZE  = 0.3828148f;

    // 佳守 父祖の五重塔
    private const float COMBO_LARIAT_SPD    =  2300.0f;
    private const float COMBO_SHOUT_HEIGHT  = 220.0f;
    private const float COMBO_BOUND_SPD     = 55.0f;
    private const float COMBO_BOUND_ADD     = 6.875f;
    /// <summary>
    /// Three bounds normally, rising to 4 or 5 with the boosts that the neighbouring comments
    /// describe.
    /// </summary>
    private const int COMBO_BOUND_CNT_NORMAL = 3;
    private const int COMBO_BOUND_CNT_4      = 4;            //スパークドール3でブーストした時の段数
    private const int COMBO_BOUND_CNT_5      = 5;            //スパークドール4でブーストした時の段数

    /* ****
    * 戀激・藤花の薫 ビーンストークエアフォース
    **/
    private const float DEVIL_JUMP_HEIGHT = 200.0f;

    // クリアイモビラ
    private const float BODY_RETURN_SPD  = 128.0f;
    private const float SHIELD_ALPHA     = 0.7f;
    private const float SHIELD_DISP_TM   = 0.25f;
    private const float SHIELD_FADE_TM   = 0.25f;

    /// <summary>
    /// Public, so other code can read or replace it directly.
    /// </summary>
    public ComboSkillEffect<GameObject> effectObject;   /*!< 必殺技で使用するエフェクト */

    /* ****
    * ウォームラブフレイムプラス
    **/
    private float WaterballAttack_Angle;
    private bool WaterballFinishFlg = false;
    private bool WaterballFireSetFlg = false;
    // 五式
    private const int SWINGOBJ_COUNT_MAX_TWISTER_ANTENA = 3;    // 弾の最大数
    private const float SWINGOBJ_ANIM_TIME_TWISTER_ANTENA = 1.2f;   // 弾の移動時間
    private const float SWINGOBJ_ROTATION_TIME_TWISTER_ANTENA = 0.3f;  // 1フレの弾の回転時間（SWINGOBJ_COUNT_MAX * SWINGOBJ_ROTATION_TIME=SWINGOBJ_ANIM_TIME）
    private readonly Vector3 SCALE_SP_SKILL = new Vector3(1.5f, 1.5f, 1.0f);
    private int SwingObjBulletIDTwisterAntenna = -1;

    #region 震動処理
    /// <summary>
    /// Constants grouped under this region cover shadow alpha, rope interval counts, the
    /// dead-bounce values and the weak-point size.
    /// </summary>
    private const float CHARA_BASE_SCALE = 0.7f;   //！< ベースとなるキャラの大きさ
    private const float SHOT_SCALE_Y = 1.0f;
    private const float SHOT_OFFSET_Y = 50.0f;
    private const float SHOT_HEAD_SCALE_X = 0.15f;
    private const float SHOT_HEAD_SCALE_Y = 0.3f;

    private const float ICON_EFFECT_N_SIZE_POS = 40.0f;       // アイコンエフェクト画像Nサイズの場合の位置

    private const int DMAGE_ROPE_INTER = 10;
    private const int RECOVER_ROPE_INTER = 10;
    private const int BOOST_ROPE_INTER = 10;
    private const float SHADOW_ALPHA_DEFAULT = 0.5f;
    private const float ELECTRICROPE_ANIMATION_TIME = 0.1f;
    private const float ELECTRICROPE_VIBRATE_RATE = 0.75f;
    private const float ICEROPE_VIBRATE_RATE = 0.75f;
    private const int DEAD_BOUND_NUM = 1;
    private const float DEAD_BOUND_COEFFICIENT = 0.5f;
    private const float DEAD_BOUND_SPEED = 5.0f;
    private const float DEAD_BOUND_VAL = 90.0f;
    private const float DEAD_ANGLE_LEFT = -270.0f;
    private const float DEAD_ANGLE_RIGHT = 270.0f;
    private const float BASE_WEAK_SIZE = 1.3f;

    private bool _blinkFade = true;

    /// <summary>
    /// Paired by index with IconSpriteNames: index 3 puts icn_statusSpeedUp as the arrow over
    /// icn_statusSpeed as the icon. Both arrays have six entries, and their order must stay in
    /// step.
    /// </summary>
    private readonly string[] ArrowSpriteNames = new string[] { "icn_statusAttackDown", "icn_statusAttackUp", "icn_statusSpeedDown", "icn_statusSpeedUp", "icn_statusAttrcoefUp", "icn_statusDefenceUp" };
    private readonly string[] IconSpriteNames = new string[] { "icn_statusAttack", "icn_statusAttack", "icn_statusSpeed", "icn_statusSpeed", "icn_statusAttrcoef", "icn_statusDefence" };

    /// <summary>
    /// IcnStsFlag and G_BlinkFlag start at their defaults, and _names is null until it is assigned.
    /// </summary>
    private IcnStsType IcnStsFlag;
    private List<IconEffectNames> _names;
    private bool G_BlinkFlag;                    // 挙動点滅フラグ
    /// <summary>
    /// Both Black Widow flags start false, so no curse state is assumed when a ball is created.
    /// </summary>
    private bool isBlackWidowCurseOngoing = false;
    private bool isInBlackWidowDamageAnim = false; //アニメーション時間がcurseState==Didにならなかったとき用

    #endregion //震動処理

    /// <summary>
    /// Two slots that start null until effects are placed in them.
    /// </summary>
    private GameObject[] G_KKDFireEfc = new GameObject[2];

    /// <summary>
    /// static, so one dictionary is shared by every ChrBall instance rather than built per
    /// instance. Each value is the key plus one.
    /// </summary>
    private static readonly Dictionary<int, int> LINE_SHOT_NUM_LIST = new Dictionary<int, int>() {
        {   1, 2 },
        {   2, 3 },
        {   3, 4 },
        {   4, 5 },
    };
    /// <summary>
    /// Shares the DD and SOA scale values but is static, so every instance reads the same table.
    /// </summary>
    private static readonly Dictionary<int, Vector3> _VG_BulletScale = new Dictionary<int, Vector3>() {
        {   1, new Vector3(1.0f, 1.0f, 1.0f) },
        {   2, new Vector3(1.2f, 1.2f, 1.0f) },
        {   3, new Vector3(1.3f, 1.3f, 1.0f) },
        {   4, new Vector3(1.5f, 1.5f, 1.0f) },
    };
    /// <summary>
    /// static and not readonly, so the value is shared by all instances and any assignment affects
    /// every ball.
    /// </summary>
    private static shielded_float WIN_JUMP_INT = (shielded_float)0.5f;

    /// <summary>
    /// These public fields can be set from outside the class or in the Unity inspector.
    /// </summary>
    public ChrInfo G_MyChrInfo;
    private Transform G_Transform;
    private Transform G_TransShadow;
    private Transform G_TransShadowImg;
    public Transform G_TransChara;
    public Transform G_TransChrBase;
    private Transform G_TransBodyImg;
    private Transform G_TransHeadImg;
    private Transform G_TransShotImg;
    private Transform G_TransNonScaleOffset;
    private Transform G_AimTransform;
    private Transform G_TransEffect;
    private JumpEffect G_JumpBody;
    private UIPanel G_BasePanel;
    private int G_DeadFlashCNT;
    private float G_DeadFadeFrame;
    private float G_DmgFaceFrame;
    private bool G_ShotFireFlag;
    private float G_AtkComFrame;
    private int G_AtkComIndex;
    private int G_AtkComCnt;
    private int G_AtkComCntMax;
    private double G_AtkComAngle;
    private float G_AtkComSpeed;
    private int G_AtcComLevel;
    private float G_TurnST;
    private float G_TurnED;
    private float G_TurnAng;
    private float G_TurnFrame;
    private float G_ElectricTime;
    private int G_ElectricCnt;
    private NIKU_ENUMS.ROPEINF G_ElectricDir;
    private int G_DmageRopeInterCnt;
    private int G_RecoverRopeInterCnt;
    private int G_BoostRopeInterCnt;
    private int G_DeadBoundCnt;
    private float G_HurricaneTurnCnt;
    private int G_HurricaneTurnDir;
    private bool G_HurricaneHitStopFlg;
    private bool G_CulfEnemyFlg;
    private UIAtlas LocalMyAtlas;
    public UIAtlas DefaultInvisibleAtlas;
    private Vector2 G_WarpDefScale;
    private int G_TargetID;
    /// <summary>
    /// Not initialised, so it is null until code assigns a list; adding to it before that throws
    /// NullReferenceException.
    /// </summary>
    private List<int> G_TargetIDList;
    private int G_EfcCnt;
    private GameObject G_BackFireObject;
    private RenderQueueAdjuster G_BackFireRender;
    private GameObject G_TrailObject;
    private ParticleSystem G_TrailPart;
    private RenderQueueAdjuster G_TrailRenderAdjuster;
    private GameObject G_BossBackFireObject;
    private RenderQueueAdjuster G_BossBackFireRender;
    private GameObject G_LariatObject;
    private ParticleSystem G_LariatPart;
    private RenderQueueAdjuster G_LariatRender;
    private double G_LariatAngle;
    private GameObject G_PuppetObject;
    private ParticleSystem G_PuppetPart;
    private RenderQueueAdjuster G_PuppetRender;
    private float G_KnockbackTimer;
    private float G_ExDmageTimer;
    private Vector2 G_ShotG_StartPOS;
    private Vector2 G_OffsetPos;
    private NIKU_ENUMS.DISPPAT G_SaveBallDispPat;
    public bool G_ElectricShakeF;
    private bool _ElectricShakeBreak;
    /// <summary>
    /// [NonSerialized] keeps this public Vector3 out of Unity serialization, so it is not saved
    /// with the prefab or scene and does not appear in the inspector.
    /// </summary>
    [NonSerialized]
    public Vector3 G_FinishChrPos;
    private int G_ChrDepth;
    private float G_SrcChrSizeY;
    private GameObject G_SpBackFireObject;
    private RenderQueueAdjuster G_SpBackFireRender;
    private SHIELD_STS G_ShieldStatus;
    private bool G_ShieldQuitF;
    private GameObject G_MyBottomRarityCircleObj;
    private CharaRarityCircleAnimation G_RarityCircleAnim;
    private GameObject G_PlayerTurnAnimationObj;
    private GameObject G_PartnerTurnAnimationObj;
    private GameObject G_NikuNoCutainEffectObj;
    private ArmorEffectBase G_NikuNoCurtainScript;
    private GameObject G_GoukanoKusodikaraEffectObj;
    private DamageAttackUpEffect G_GoukanoKusodikaraScript;
    private GameObject G_EvasionEffectObj;
    private EvasionEffect G_EvasionEffectScript;
    private GameObject G_StunEvasionEffectObj;
    private StunClashEffect G_StunEvasionEffectScript;
    private GameObject G_StopAbilityEffectObj;
    private ArmorEffectBase G_StopAbilityEffectScript;
    private GameObject G_InitialAttackBuffEffectObj;
    private AbilityMultiFlagPool G_InitialAttackBuffEffectScript;
    private GameObject G_InvisibleIdleAnimationObj;
    private GameObject G_CounterAbilityEffectObject;
    private ArmorEffectBase G_CounterAbilityEffectScript;
    public CONF_STS G_ConfState;
    public CONF_STS G_ConfStateSave;
    public string G_FuncNameClick;
    public string G_FuncNamePress;
    public string G_FuncNameRelease;
    public int G_ObjIndex;
    public int G_CharaID;
    public NIKU_ENUMS.DISPPAT G_PatID;
    public NIKU_ENUMS.DISPDIR G_DirID;
    public Vector2 G_StartPOS;
    public Vector2 G_MoveST;
    public Vector2 G_MoveED;
    public Vector2 G_ShadowMoveED;
    public Vector2 G_MoveOffsetST;
    public Vector2 G_MoveOffsetED;
    public float G_MoveSPD;
    public float G_MoveDIR;
    public float G_MoveFRM;
    public float G_MoveVAL;
    public float G_MoveWait;
    public NIKU_ENUMS.ROPEINF G_MoveRopePost;
    public shielded_int G_SkillRank;
    public GameObject G_BottomSmoke;
    public GameObject G_BossBottomSmoke;
    public GameObject G_LockonArrowObj;
    public SkillArrow G_LockonArrow;
    public GameObject G_ChargeEffectObj;
    public GameObject G_LaunchEffectObj;
    public GameObject G_MMLaunchEffectObj;
    public GameObject G_SuicideBombObj;
    public SuicideBomb G_SuicideBombScr;
    /// <summary>
    /// [SerializeField] lets Unity fill these private fields from the prefab or scene, so they are
    /// expected to be wired in the inspector rather than in code.
    /// </summary>
    [SerializeField]
    private GameObject[] G_EffectObjects;
    [SerializeField]
    private TweenPosition G_DmgAnimeTween;
    [SerializeField]
    private TweenPosition G_SpriteTweenPos;
    [SerializeField]
    private CharaStayAnimation G_TweenCharIdle;
    [SerializeField]
    private UISprite[] G_SprList;
    [SerializeField]
    private GameObject G_ObjWeak;
    [SerializeField]
    private Transform G_TransWeak;
    [SerializeField]
    private List<Transform> G_TransAdditionalWeak;
    [SerializeField]
    private GameObject[] G_StatusEffects;
    [SerializeField]
    private GameObject[] G_StatusIconEffects;
    [SerializeField]
    private GameObject G_CounterEffect;
    [SerializeField]
    private GameObject G_RecoverEffect;
    [SerializeField]
    private UISprite G_IconEffectArrowSprite;
    [SerializeField]
    private UISprite G_IconEffectIconSprite;
    [SerializeField]
    private Transform G_IconEffectTrans;
    [SerializeField]
    private GameObject[] G_BottomRarityCircleObj;
    [SerializeField]
    private GameObject[] G_BottomTurnAnimationObj;
    [SerializeField]
    private GameObject G_BaseStatusEffectObj;
    [SerializeField]
    private GameObject G_BaseStatusIconEffectObj;
    [SerializeField]
    private GameObject G_BaseFixIconEffectObj;
    [SerializeField]
    private GameObject G_KillerTargetObj;
    [SerializeField]
    private GameObject G_GuardedTargetObj;
    [SerializeField]
    private GameObject G_BlackWidowObj;
    [SerializeField]
    private BlackWidowCurseAnimation G_BlackWidowScript;
    [SerializeField]
    private GameObject G_BackBlackWidowObj;
    [SerializeField]
    private BlackWidowSpider G_BackBlackWidowScript;
    [SerializeField]
    private GameObject G_FrontBlackWidowObj;
    [SerializeField]
    private BlackWidowSpider G_FrontBlackWidowScript;
    [SerializeField]
    private GameObject G_PursuitIconEffect;
    private GameObject G_FootCircleObj;
    private UISprite G_FootCircleSpr;
    private GameObject G_PvpSpActObj;

    #region 作成メソッド
    /// <summary>
    /// Arms the combo-end countdown: 1.2 seconds goes into G_MoveWait, the same field that
    /// _ChrBallSub_COMBOEND subtracts from.
    /// </summary>
    public void SetComboWait()
    {
        // コンボ用待機時間を設定
        G_MoveWait = 1.2f;
        // The state changes only after the wait is stored, so the countdown starts from the full
        // 1.2 seconds.
        SetConf(CONF_STS.CONF_COMBOEND, false);
    }

    /**
    * コンボ後のエフェクト破棄待機
    */
    public void _ChrBallSub_COMBOEND()
    {
        // Subtracts this frame's Time.deltaTime and tests the result in one expression. At 60
        // frames per second (about 0.0167 s a frame), 1.2 seconds takes roughly 72 calls. A value
        // that is already at or below zero finishes on the first call.
        if ((G_MoveWait -= Time.deltaTime) <= 0.0f)
        {
            // The same flag value, 131072, is cleared here and in SetComboEnd, so both ways of
            // ending a combo leave that status bit off.
            SeqBattle.ClrComboUse(G_ObjIndex);
            SeqBattle.ClrComboAtack(G_ObjIndex);
            SeqBattle.ClrCharaStatus(G_ObjIndex, 131072ul);
            SeqBattle.SetCharaPat(G_ObjIndex, NIKU_ENUMS.DISPPAT.WAIT);
            // The Z rotation offset is reset before CONF_READY is set, so the character reaches
            // the ready state upright.
            SetOffsetRotZ(0.0f, false);
            // 通常の待機
            SetConf(CONF_STS.CONF_READY, false);
        }
    }
    /// <summary>
    /// コンボ終了
    /// </summary>
    public void SetComboEnd(AcAttackVar _execInfo)
    {
        // Works on the character identified by _execInfo.myChrId and its myStatus, not on
        // G_ObjIndex, and it runs with no wait. The direction is set to -90 and the speed to 0
        // before the offset rotation is cleared and idle is turned back on.
        SeqBattle.ClrComboAtack(_execInfo.myChrId);
        _execInfo.myStatus.clrStatusFlag(131072ul);
        _execInfo.myStatus.SetCharaPat(NIKU_ENUMS.DISPPAT.WAIT);
        SeqBattle.SetCharaDir(_execInfo.myChrId, -90.0);
        SeqBattle.SetCharaSpeed(_execInfo.myChrId, 0);
        ClearOffsetRotZ();
        SeqBattle.ClrComboUse(_execInfo.myChrId);
        ChgChrIdleON();
        // This is the same flag value that _getComboPrefabInner checks first, so once it is
        // cleared a later prefab lookup falls back to ComboAtackObjList.
        _execInfo.myStatus.clrStatusFlag(8388608ul);

        // 通常の待機
        SetConf(CONF_STS.CONF_READY, false);
    }
    #endregion //作成メソッド

    /**
     * @brief   コンボ用のパーティクル取得
     *
     * @return  コンボ用パーティクル     
     */
    private GameObject _getComboPrefab( bool allowBlankInDebug = false )
    {
        // Returns whatever _getComboPrefabInner picks, which can be null, so callers must check
        // the result.
        GameObject retObj = _getComboPrefabInner();
        return retObj;
    }
    private GameObject _getComboPrefabInner()
    {
        // The special-ability branch wins whenever status 8388608 is set. Whether status 16777216
        // is also set is passed along to choose between variants.
        if (SeqBattle.ChkCharaStatus(G_ObjIndex, 8388608ul)) {
            return StageDataManager.Instance.GetSpecialAbilityComboPrefab(G_ObjIndex, SeqBattle.ChkCharaStatus(G_ObjIndex, 16777216ul));
        }

        // ContainsKey is checked before the indexer because the indexer would throw
        // KeyNotFoundException for an index that has no entry.
        if (StageDataManager.Instance.ComboAtackObjList.ContainsKey( G_ObjIndex )) {
            return StageDataManager.Instance.ComboAtackObjList[G_ObjIndex];
        }

        // Reached when the special flag is off and the stage table has no entry for this index.
        return null;
    }
}
