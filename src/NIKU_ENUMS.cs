using System;
using System.Collections.Generic;
using Niku.Models.Data;

/// <summary>
/// Shared battle constants and lookup tables; every enum is nested here, so callers write
/// NIKU_ENUMS.X.
/// </summary>
public class NIKU_ENUMS
{

    // 方向系ステータス効果一覧
    public static CHR_STS_EFECT_TYPE[] G_DirectionStatusEffectList = new CHR_STS_EFECT_TYPE[]
    {
        CHR_STS_EFECT_TYPE.SPEEDUP,
        CHR_STS_EFECT_TYPE.SUPERPOWERUP,
        CHR_STS_EFECT_TYPE.SUPERSPEEDUP,
    };

    // コンボクラス一覧
    public static readonly Dictionary<ComboData.Type, ComboSetting> ComboClassList =
        new Dictionary<ComboData.Type, ComboSetting>()
        {
            { ComboData.Type.SwingObjectAttack, new CoSwingObjectAttack() },
            { ComboData.Type.PiranianBress    , new CoPiranianBress()     },
            { ComboData.Type.DoubleBazooka    , new CoDoubleBazooka()     },
            { ComboData.Type.Tsutenkaku       , new CoTsutenkaku()        },
            { ComboData.Type.TurbinStorm      , new CoTurbinStorm()       },
        };

    // キャラクターエフェクト　効果
    public enum CHR_STS_EFECT_TYPE : int
    {
        /// <summary>
        /// Values start at 0 and count up with no gaps, so CNT equals the number of effects and can
        /// size arrays indexed by this enum; new entries belong before CNT.
        /// </summary>
        CARGE         = 0,              // 溜まっていく	//★チャージ
        HEAL          ,                 // 回復	../effect2/cmn_barrier	※体力上限を超えたら表示しない
        SP_DOWN       ,                 // 減少
        POWERUP       ,                 // 攻撃力が一定時間増える	../effect2/cmn_powerup
        SPEEDUP       ,                 // 移動速度が増える			../effect2/cmn_speedup
        DEFENCEUP     ,                 // 防御力が増える　状態異常など防御に関わるものがあれば
        SUPERPOWERUP  ,                 // 攻撃力が増え続ける		//★パワーアップスーパー（strong up 強化）
        SUPERSPEEDUP  ,                 // 移動速度が増え続ける		//★高速化スーパー		動作も早くする
        SUPERDEFENCEUP,                 // 防御力が増え続ける		//★盾をふる
        CNT           ,
    };

    // キャラクターエフェクト（アイコン化）　効果
    public enum CHR_STS_ICON_EFECT_TYPE : int
    {
        /// <summary>
        /// Members count up from 0 with CNT last, so CNT is the number of icon effects and
        /// inserting mid-list shifts every later value.
        /// </summary>
        ELECTRIC	  = 0,				// 電気	窒息らへんと同じやつ
        POISON		  ,					// 毒	窒息らへんと同じやつ
        STUN		  ,					// スタン	2個同時にかかる
        STOP		  ,					// 動きが止まる	2個同時にかかる
        PETRIFIED	  ,
        FREEZE		  ,
        COMBOSEAL	  ,					// ★コンボSeal
        SLASHFIXEDAREAPURSUIT,          // ★行動制限 3秒 敵グルグルシールド
        DARKNESS      ,                 // 暗闇 (the last of the bad states that recovery cures)
        SPD_DOWN      ,                 // 速度ダウン
        DEFENCE_DOWN  ,                 // 防御ダウン
        SPECIAL       ,                 // 必殺技による状態
        CNT           , 
    };

    // 世界大会進行フロー
    public enum SP_STARTMODE : int
    {
        /// <summary>
        /// CNT is the number of start modes; keep new modes above it so array sizes based on CNT
        /// stay right.
        /// </summary>
        MODE1VS1            = 0,        // 1vs1 BattleScene
        MODE2VS2            ,           // 2vs2 BattleScene
        MODE1VSALL          ,           // 1vsAll BattleScene
        MODE2VS1            ,           // 2vs1 BattleScene
        MODE2VSALL          ,           // 2vsAll BattleScene
        MODEALL             ,           // All BattleScene
        MODETEAM            ,           // Team
        CNT                 ,
    };

    // ロウンド番号
    public enum ROUNDNO : int
    {
        /// <summary>
        /// NONE is -1 and FINAL is 0, so R01 to R16 equal their round numbers and CNT comes out as
        /// 17, one past R16, not the number of rounds.
        /// </summary>
        NONE                = -1,
        FINAL               = 0,        // 終了後
        R01                 = 1,        // R1
        R02                 = 2,        // R2
        R03                 = 3,        // R3
        R04                 = 4,        // R4
        R05                 = 5,        // R5
        R06                 = 6,        // R6
        R07                 = 7,        // R7
        R08                 = 8,        // R8
        R09                 = 9,        // R9
        R10                 = 10,       // R10
        R11                 = 11,       // R11
        R12                 = 12,       // R12
        R13                 = 13,       // R13
        R14                 = 14,       // R14
        R15                 = 15,       // R15
        R16                 = 16,       // R16
        CNT                 ,
    };

    // ターンのステータス
    public enum TURNSTATE : int
    {
        /// <summary>
        /// CNT is the number of turn states and follows the last member.
        /// </summary>
        PCSTART             = 0,        // プレイヤー開始
        ENSTART             ,           // 敵開始
        ENUPDATE            ,           // 敵動作中
        PCEND               ,           // プレイヤー終了
        CNT                 ,
    };

    // ターゲット有無タイプ
    public enum SKLTARGET : int
    {
        /// <summary>
        /// DIRECTION is 0 and the two targets follow it, so CNT is 3.
        /// </summary>
        DIRECTION           = 0,        // 方向
        TARGET1             ,           // ターゲット1
        TARGET2             ,           // ターゲット2
        SELF                ,           // 自分
        CNT                 ,
    };

    // スキル切れるタイミング
    public enum SKLCUTTM : int
    {
        /// <summary>
        /// Ordered by when the skill is cut off, from the start of the motion to its end.
        /// </summary>
        TOP                 = 0,        // 動作開始直後
        MED                 ,           // 動作中
        AFT                 ,           // 動作終了末期
        CNT                 ,
    }

    // 表示エリア：立状態
    public enum DISPDIR : int
    {
        /// <summary>
        /// Eight directions going counter-clockwise from right in 45-degree steps, so adding 1
        /// turns 45 degrees left and CNT is 8.
        /// </summary>
        RT                  = 0,        // →
        RU                  ,           // ↗
        UP                  ,           // ↑
        LU                  ,           // ↖
        LT                  ,           // ←
        LD                  ,           // ↙
        DW                  ,           // ↓
        RD                  ,           // ↘
        CNT                 ,
    }

    // 方向
    public enum NIKUDIR : int
    {
        /// <summary>
        /// Four directions going clockwise from up; NONE is -1, so it is never a valid array index,
        /// and CNT is 4.
        /// </summary>
        NONE                = -1,
        UP                  = 0,        // ↑
        RT                  ,           // →
        DW                  ,           // ↓
        LT                  ,           // ←
        CNT                 ,
        ROTEND              = CNT,      // 壁の数 (one wall bit to each direction)
        LEFTTOP             = DW,       // LEFTTOP + 1 is LT and LEFTTOP - 1 is RT, the two side ropes
    }

    // 表示パターン
    public enum DISPPAT : int
    {
        /// <summary>
        /// CNT is the number of display patterns.
        /// </summary>
        WAIT                = 0,        // 待機
        ATACK               ,           // 攻撃
        DMAGE               ,           // ダメージ
        ELECTORIC           ,           // しびれ
        ELECTORIC_RED       ,           // しびれ（赤ダメージ）
        JUMP                ,           // ジャンプ
        DASH                ,           // ダッシュ
        CNT                 ,
    }
 
    // 当たり属性
    public enum HITTYPE : int
    {
        /// <summary>
        /// NONE is 0, so a zeroed HITTYPE field reads as no hit attribute.
        /// </summary>
        NONE                = 0,        // なし
        ATACK               ,
        ITEM                ,
        COMBO1              ,
        COMBO2              ,
        COMBO3              ,
        HURRICANE           ,
        COMBO_STS           ,           // ★コンボ　ステータス効果
        SKILL               ,           // ★スキル
        BOSS                ,           // ★ボス
        OTHER               ,           // ★その他
        CNT                 ,
        // Other names of the hit types above: a normal hit stops the character like an attack,
        // a shock like a skill, and the weak (finishing) hit slows the whole ring like OTHER. The
        // ultimate hit is one attack's hit; the special moves pass NORMAL and ULTIMATE as a hit
        // count, so both stand for one hit.
        NORMAL              = ATACK,
        SHOCK               = SKILL,
        WEAK                = OTHER,
        ULTIMATE            = ATACK,
    }
 
    // 当たり回数
    public enum HIT_COUNT_TYPE : int
    {
        /// <summary>
        /// SIMPLE is 0 and is the default for an unset field.
        /// </summary>
        SIMPLE              = 0,        // 単純にヒット
        LAST                ,           // 最後の当たりのみヒット
    }
 
    // キャラクタ吹き飛ぶアニメーション
    public enum CHRAI : int
    {
        /// <summary>
        /// NONE is 0, and the four directions follow in the same clockwise order as NIKUDIR, one
        /// higher.
        /// </summary>
        NONE                = 0,        // なし
        UP                  ,           // 上
        RT                  ,           // 右
        DW                  ,           // 下
        LT                  ,           // 左
        STOP                ,           // とまる
        CNT                 ,
    }
    
    // 特殊刺系統バリエーション
    public enum PENE_SP_TYPE
    {
        /// <summary>
        /// Values are given explicitly, so they stay fixed if members are reordered.
        /// </summary>
        ScrewDriver         = 0,        // ドライバー
        Syzygy              = 1,        // シジギー
        HellMerryGoRound    = 2,        // 地獄のメリーゴーランド
        DefendBuzzSaw       = 3,        // ディフェンドバズソー
    }

    // フライパターン
    public enum FlyPatternType
    {
        /// <summary>
        /// Values 0 to 15 are given explicitly, one per start and end heading pair.
        /// </summary>
        NNE2SSW             = 0,        // 北北東-南南西
        NNE2WSW             = 1,        // 北北東-西南西
        ENE2SSW             = 2,        // 東北東-南南西
        ENE2WSW             = 3,        // 東北東-西南西
        SSE2NNW             = 4,        // 南南東-北北西
        SSE2WNW             = 5,        // 南南東-西北西
        ESE2NNW             = 6,        // 東南東-北北西
        ESE2WNW             = 7,        // 東南東-北西北
        NNW2SSE             = 8,        // 北北西-南南東
        NNW2ESE             = 9,        // 北北西-東南東
        WNW2SSE             = 10,       // 西北西-南南東
        WNW2ESE             = 11,       // 西北西-東南東
        SSW2NNE             = 12,       // 南南西-北北東
        SSW2ENE             = 13,       // 南南西-東北東
        WSW2NNE             = 14,       // 西南西-北北東
        WSW2ENE             = 15,       // 西南西-東北東
    }

    // リングエリア
    public enum RING_AREA : int
    {
        /// <summary>
        /// The four ring quadrants go clockwise starting from the upper right; CNT is 4.
        /// </summary>
        RU = 0
        , RD
        , LD
        , LU

        , CNT
    }

    // リングアイテムタイプ(くるくる回る)
    public enum RING_ITEM_TYPE : int
    {
        /// <summary>
        /// Values are given explicitly up to SHORTEN, and CNT follows at 4.
        /// </summary>
        HEAL        = 0,
        ATTACK_UP   = 1,
        SPEED_UP    = 2,
        SHORTEN     = 3,        // 縮める

        CNT
    }

    // 経路上での方向定義
    public enum ROPEINF : int
    {
        /// <summary>
        /// ROPE_NONE is -1, outside the range of the table.
        /// </summary>
        ROPE_NONE = -1,
        // 四隅
        POST_LU = 0,	// →↓
        POST_RU,		// ←↓
        POST_RD,		// ←↑
        POST_LD,		// →↑

        // 中継
        ROPE_UP,		// ↑
        ROPE_RT,		// →
        ROPE_DW,		// ↓
        ROPE_LT,		// ←

        /// <summary>
        /// ROPE_CNT is 8, covering corners and segments together.
        /// </summary>
        ROPE_CNT,

        // Other names: the bottom posts, and the side rope between a post and its vertical
        // mirror (left for RUCC, right for RDCC).
        BOTTOM_RIGHT = POST_RD,
        BOTTOM_LEFT = POST_LD,
        ROPE_RUCC = ROPE_LT,
        ROPE_RDCC = ROPE_RT,
    }

    // ドロップタイプ
    public enum DROPTYPE : int
    {
        /// <summary>
        /// NONE is -1, so a value of 0 already means a battle-capable character drop.
        /// </summary>
        NONE                = -1,
        CHARA_BATTLE        = 0,        // キャラ(対戦可)
        CHARA_NONBATTLE     ,           // キャラ(対戦不可)
        MEDAL               ,           // メダル
        MONEY               ,           // マネー
        TICKET              ,           // チケット
        CNT                 ,
    }

    // 状態異常
    public enum EXDMAGE : int
    {
        /// <summary>
        /// NONE is -1, so 0 is FIRE and not "no status".
        /// </summary>
        NONE                = -1,
        FIRE                = 0,        // 炎攻撃
        ELECTORIC           ,           // 電撃攻撃
        ICE                 ,           // 氷攻撃
        MUD                 ,           // 泥攻撃
        BARDEWIRE           ,           // バードワイヤー
        MAKIBISHI           ,           // まきびし
        DAMAGEHOLE          ,           // ダメージホール
        ICECLE              ,           // つらら
        POISON              ,           // 毒
        CNT                 ,
    }

    // コンボ段階
    public enum COMBO_CHAIN : int
    {
        /// <summary>
        /// The three combo stages are 0 to 2, and CNT is 3.
        /// </summary>
        CH1ST               = 0,        // 1段目
        CH2ND               ,           // 2段目
        CH3RD               ,           // 3段目
        CNT                 ,
    }
    
    // バトル状態
    public enum BTL_TEAM : int
    {
        /// <summary>
        /// TEAM_A is 0 and TEAM_B is 1, so the opponent of team t is 1 - t.
        /// </summary>
        TEAM_A              = 0,        // 対戦チーム１
        TEAM_B              ,           // 対戦チーム２
        CNT                 ,
    }

    // 決着方法
    public enum BOSS_KO_TYPE
    {
        /// <summary>
        /// DOWN is 0, so it is the default ending when the value is unset.
        /// </summary>
        DOWN = 0,   //しゃがんで消える
        BLOW,       //吹っ飛んで消える
    };

    // アイテムタイプ
    public enum ITEM_TYPE : int
    {
        /// <summary>
        /// Values are explicit, and CNT is fixed at 13, so it must be raised by hand when an item
        /// is added.
        /// </summary>
        GYUDON            = 0,      // 牛丼
        GYUDON_OOMORI     = 1,      // 大盛り牛丼
        GYUDON_TOKUMORI   = 2,      // 特盛り牛丼
        POWER_UP          = 3,      // パワーアップ
        POWER_UP_L        = 4,      // パワーアップL
        SPEED_UP          = 5,      // すぴーどあっぷ
        SPEED_UP_L        = 6,      // すぴーどあっぷL
        NINNIKU_S         = 7,      // にんにく小
        NINNIKU_M         = 8,      // にんにく中
        NINNIKU_L         = 9,      // にんにく大
        TECHNIQUE         = 10,     // 技
        POWER             = 11,     // パワー
        DESTROY_CELL      = 12,     // ハカイセル
        CNT               = 13,
    }

    // バフタイプ
    public enum CHRBUFFTYPE : int
    {
        /// <summary>
        /// TOP is an alias sharing 0 with ATKFRIEND, so a switch cannot list both, and TOP marks
        /// the first buff for loops that run up to CNT.
        /// </summary>
        TOP             = 0,
        ATKFRIEND       = 0,        // 攻撃力UP
        SPDFRIEND       ,           // 速度UP
        HEAL_L          ,           // 回復L
        HEAL_M          ,           // 回復M
        HEAL_S          ,           // 回復S
        POWERDOWN       ,           // 攻撃力Down
        SPEEDDOWN       ,           // 速度Down
        SKILLCHARGE     ,           // 溜まる
        COUNTER         ,           // 反撃
        SPBALL          ,
        RECOVERY_STATUS ,           // デバフ状態を回復
        ATTRCOEFUP      ,           // 属性倍率up(汎用isc)
        SKILLCOUNTUP    ,           // SKILLカウントup
        DEFFRIEND       ,           // 防御力Up
        JELLYBODYTEXT   ,           // ゼリーボディ残り
        SANDHELLTEXT    ,           // 砂地獄
        SPECIALESCAPETEXT,          // 抜け出せない
        STEALTHATTACKTEXT,          // かくれんぼ中
        INVISIBLETEXT,              // 姿が見えない
        CNT
    }

    // ステータス変更タイプ
	public enum SpStatusChangeType : int
	{
		/// <summary>
		/// None is 0, so a zeroed field means no status change.
		/// </summary>
		None = 0,
		PowerDown,
		SpeedDown,
		PowerUp,
		SpeedUp,
		AdvantageAttributeUp,
        DefenceUp,
        CNT,
	};

    // スキルモード
    public enum UPDATE_DAMAGE_SKILL_MODE_TYPE
    {
        /// <summary>
        /// The actual/backup choice is bit 0 and normal/special is bit 1, for example ACTUAL_SP =
        /// 2.
        /// </summary>
        ACTUAL_NORMAL = 0, // 実態	通常
        BKUP_NORMAL   = 1, // バックアップ	通常
        ACTUAL_SP     = 2, // 実態	必殺技
        BKUP_SP       = 3, // バックアップ 必殺技
    }

    // 弱点部分ID
    public enum WeakPointID
    {
        /// <summary>
        /// The first letter is the side and the second the position on that side; NONE is -1.
        /// </summary>
        NONE = -1,
        
        UL   = 0, // 上左
        UR   = 1, // 上右

        LU   = 2, // 左上
        LD   = 3, // 左下

        RU   = 4, // 右上
        RD   = 5, // 右下

        DL   = 6, // 下左
        DR   = 7, // 下右

        CNT,
    }

    // レイヤー番号 差し替え(Dbg,Unity.Physics用)
    public enum NIKU_LAYER
    {
        /// <summary>
        /// These are Unity layer indices, not bitmasks; shift 1 left by the value for a physics
        /// mask, for example 1 &lt;&lt; 25 for RingLayer.
        /// </summary>
        Default           = 0,
        TransparentFX     = 1,
        IgnoreRaycast     = 2,
        Water             = 4,
        UI                = 5,
        Effect            = 8,
        AvatarRender      = 9,
        RingLayer         = 25,
        UILayer           = 30,
    }

    // キャラボールのスプライト番号 (ChrBall.G_SprList): shadow, body, head, the special sprite, count
    public enum SPRIT : int
    {
        Shadow = 0,
        Body,
        Head,
        Special,
        Num,
    }

    // キャラボールの表示プライオリティ: ChrBall.SetPriority takes LAYER02 + an offset; +6, +10
    // and +14 give 848, 852 and 856, the depths that the special moves set by hand.
    public static class PRIORITY_BALLLIST
    {
        public const int PRIORITY_LAYER02 = 842;
    }

    // エリア番号: the ring in 3 x 3 cells, as NikuMath.PostoAreaNumX (L..R) and PostoAreaNumY
    // (U..D) count them.
    public enum AREA_NUMBER : int
    {
        L = 0, C = 1, R = 2,
        U = 0, M = 1, D = 2,
    }

    // ターゲットスロット: every character slot of the ring.
    public enum TRGSLOT_NO : int
    {
        TRGSLOT_NO_MAX = NIKU.MAXPLAYER,
    }

    // キャラID: enemies (COM) take the slots from 4 up, after the four players.
    public enum NIKUCHR_ID : int
    {
        COMTOP = 4,
    }

    // スキルの種類
    public enum SKILLTYPE : int
    {
        SPECIAL = 0,            // 必殺技
        TAG,                    // タッグ技
    }

    // 状態エフェクトの開始ターン (ChrBall.SetBatStatusEffect's turn): 0 starts it in this turn.
    public static class STATUSEFFECT_TIMMING
    {
        public const int NOW_TURN_START = 0;
    }

    // 重複ステータスID: a skill hit's speed down lasts 3 turns, as the other callers of
    // SeqBattle._SetSpeedDownStatus pass.
    public static class OVERLAPSTATUSID
    {
        public const int SKLHIT = 3;
    }

    //--------------------------------------------------------------------
    // ChrStatus のステータスフラグ (setStatusFlag / clrStatusFlag / chkStatusFlag) under the names
    // the battle sequences use. Each points at the ChrStatus.CHR_USESTS_* bit that holds that
    // state; IGNORE_BOSS_SIZE_INCREASE and CANT_DIRECTION_CTRL are bit numbers, which the callers
    // shift (1UL << n).
    //--------------------------------------------------------------------
    public static class STATUSFLAG
    {
        public const int IGNORE_BOSS_SIZE_INCREASE = ChrStatus.CHR_USESTS_BIT_IGNORE_BOSS_SIZE;
        public const int CANT_DIRECTION_CTRL = ChrStatus.CHR_USESTS_BIT_FIXED_DIR;
        public const ulong MOVE_STOP = ChrStatus.CHR_USESTS_FSTOP;
        public const ulong PRIOTITY_FIX = ChrStatus.CHR_USESTS_SPPRI;
        public const ulong NEW_HIDE_LIFEGAUGE = ChrStatus.CHR_USESTS_HIDE_LIFEGAUGE;
        public const ulong SKILLWAIT = ChrStatus.CHR_USESTS_SKILL;
        public const ulong TAGRUN = ChrStatus.CHR_USESTS_SKILLTAG;
        public const ulong SKILL_TARGET = ChrStatus.CHR_USESTS_TARGET;
        public const ulong TARGET = ChrStatus.CHR_USESTS_TARGET;
        public const ulong SP_IGNORE = ChrStatus.CHR_USESTS_DOWNDEAD;
        public const ulong STATUSERR = ChrStatus.CHR_USESTS_EXDMAGE;
        public const ulong USE_GUTS = ChrStatus.CHR_USESTS_TURN_USED;
        public const ulong USE_ABILITY_CLEAR = ChrStatus.CHR_USESTS_TURN_USED;
        public const ulong WARP_BLOCKED_IMMOTORALITY_USED = ChrStatus.CHR_USESTS_TURN_USED;
        public const ulong USED_INDIVIDUAL_POWER_UP_FROM_SKILL = ChrStatus.CHR_USESTS_TURN_USED;
    }

    public static class STATUS_FLAG
    {
        public const ulong BATL_THROWN = ChrStatus.CHR_USESTS_THROWN;
        public const ulong SIDE_RL = ChrStatus.CHR_USESTS_FIXED_DIR;
        public const ulong FREE_RL = ChrStatus.CHR_USESTS_FIXED_DIR;
        public const ulong PHASE_SP_CUTIN_BLACKOUT = ChrStatus.CHR_USESTS_CUTIN_BLACKOUT;
    }

    public static class STATUS_FLAGS
    {
        public const ulong NOCONF_FLAG = ChrStatus.CHR_USESTS_NOCONF;
    }

    public static class STATUS
    {
        public const ulong SPSTART = ChrStatus.CHR_USESTS_EXPRI;
        public const ulong KATANA_WAIT = ChrStatus.CHR_USESTS_DOWNDEAD;
    }

    public static class CHR_STATUS
    {
        public const ulong IS_INVINCIBLE = ChrStatus.CHR_USESTS_INVINCIBLE;
        public const ulong IS_OMNIDIRECTIONAL_INVALIDATION = ChrStatus.CHR_USESTS_OMNI_INVALID;
        public const ulong SKLSTART = ChrStatus.CHR_USESTS_EXPRI;
    }

    public static class CHR_STATUS_FLAG
    {
        public const ulong SKILL_MOTION = ChrStatus.CHR_USESTS_SP_HOLD;
        public const ulong LASTCOMMAND_DEAD = ChrStatus.CHR_USESTS_DOWNDEAD;
        public const ulong SP_ATTR_FLAG_4 = ChrStatus.CHR_USESTS_EXPRI;
        public const ulong CHR_HIDE_DAMAGE_GAUGE = ChrStatus.CHR_USESTS_HIDE_LIFEGAUGE;
        public const ulong CHRCMN_BUFCHR_HIDEALL = ChrStatus.CHR_USESTS_HIDE_LIFEGAUGE;
    }

    public static class CHRSTATUSFLAG
    {
        public const ulong SKLFLAG1 = ChrStatus.CHR_USESTS_SKILLTAG;
        public const ulong SKLFLAG2 = ChrStatus.CHR_USESTS_SKILLTAG;
        public const ulong SKLFLAG3 = ChrStatus.CHR_USESTS_DOWNDEAD;
    }

    public static class CHARACTER_STATUS
    {
        public const ulong HIT_STOP_NOASIS = ChrStatus.CHR_USESTS_HITSTOP;
    }

    public static class CHR_STA_FLAG
    {
        public const ulong ROBIN_MEMO = ChrStatus.CHR_USESTS_SP_HOLD;
        public const ulong ATTACKER = ChrStatus.CHR_USESTS_NONPRI;
        public const ulong VICTIM = ChrStatus.CHR_USESTS_EXPRI;
    }

    public static class CHR_STS_FLAG
    {
        public const ulong STS_GOD = ChrStatus.CHR_USESTS_INVINCIBLE;
        public const ulong STS_STEALTH = ChrStatus.CHR_USESTS_STEALTH;
    }

    public static class STS_FLAG
    {
        public const ulong ALIVE = ChrStatus.CHR_USESTS_ALIVE;
        public const ulong KILLINPHASE = ChrStatus.CHR_USESTS_DOWNDEAD;
        public const ulong NOTACTONTEXTDISP = ChrStatus.CHR_USESTS_NOTACTONTEXT;
    }

    public static class ST_FLAG
    {
        public const ulong NOT_LOCK = ChrStatus.CHR_USESTS_NOT_LOCK;
    }

    public static class STSFLG
    {
        public const ulong WIND = ChrStatus.CHR_USESTS_FIXED_DIR;
    }

    public static class NIKU_STATUSFLG
    {
        public const ulong DEAD = ChrStatus.CHR_USESTS_DOWNDEAD;
    }

    public static class COND
    {
        public const ulong DEAD = ChrStatus.CHR_USESTS_DOWNDEAD;
    }

    public static class BIT_PASSIVE
    {
        public const ulong DEATH = ChrStatus.CHR_USESTS_TURN_USED;
    }

    public static class BTL_STATUS
    {
        public const ulong LINKSP_INEFFECTIVE_NEXTTURNBEFORE = ChrStatus.CHR_USESTS_LINKSP_INEFFECTIVE;
    }

    // バウンド後の攻撃許可: the bound kick sets SKILLEX on landing (SeqBattle.SetSkillAtackEX).
    public const ulong STS_FLAG_ENAB_ATK = ChrStatus.CHR_USESTS_SKILLEX;
}
