/*
 * Holds the state of one battle character: position and movement, hit points, a 64-bit usests word
 * of status flags, turn counters, and a set of multiplying buff and debuff coefficients with their
 * turn counts, plus weak points, evasion, invisibility and pursuit effects. Battle sequences write
 * this state through the set, add and update methods and read it through the getters and the bool
 * properties. The Update...Cnt methods are turn ticks: each counts a buff down and puts its
 * coefficient back to 1 when the count reaches zero. Display work goes to the ChrBall, ChrLife and
 * SeqBattle objects, looked up by chrid on every access, and character data comes from
 * StageDataManager, switched by the break flag and by a face copy hero id. SaveState and LoadState
 * stream a fixed subset of the fields in one shared order and log any value that differs from the
 * local one.
 */
using Niku.Models.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One instance per chrid: ids 0 to 3 count as players (isPlayer) and ids from 4 up as PvE enemies
/// (isPVEEnemy), and every ChrBall, ChrLife and data lookup is keyed by that id.
/// </summary>
public class ChrStatus : ISerializableState, IHasAbility
{
    /// <summary>
    /// The constructor starts hitpoint at this same value, 99999, through a literal rather than
    /// this constant.
    /// </summary>
    public const int MAX_HP_VAL = 99999;
    /// <summary>
    /// The constructor starts skillcnt at this same value, 99, through a literal.
    /// </summary>
    public const int MAX_SKL_TURN = 99;
    public const float DEF_WEIGHT = 1f;
    /// <summary>
    /// Single-bit masks over usests, set with setStatusFlag, cleared with clrStatusFlag and tested
    /// with chkStatusFlag or the named bool properties. The constructor starts usests at 3, which
    /// is USE plus ALIVE.
    /// </summary>
    public const ulong CHR_USESTS_NONE = 0UL;
    public const ulong CHR_USESTS_USE = 1UL;
    public const ulong CHR_USESTS_ALIVE = 2UL;
    public const ulong CHR_USESTS_SKILL = 4UL;
    /// <summary>
    /// chkDeadChara also reports a character as dead without this bit when IsKnockedOut is set,
    /// unless its caller asks for the usests bits only.
    /// </summary>
    public const ulong CHR_USESTS_DEAD = 8UL;
    public const ulong CHR_USESTS_SKILLEN = 16UL;
    public const ulong CHR_USESTS_COMBO = 32UL;
    public const ulong CHR_USESTS_KICK = 64UL;
    public const ulong CHR_USESTS_COMBOATK = 128UL;
    public const ulong CHR_USESTS_KNOCK = 256UL;
    /// <summary>
    /// deadChara keeps this bit while it clears ALIVE, DEAD and most other state bits, so a downed
    /// character can still be told apart from one that was never in play.
    /// </summary>
    public const ulong CHR_USESTS_DOWNDEAD = 1024UL;
    public const ulong CHR_USESTS_MBOSS = 2048UL;
    public const ulong CHR_USESTS_LBOSS = 4096UL;
    public const ulong CHR_USESTS_HITSTOP = 8192UL;
    public const ulong CHR_USESTS_EXDMAGE = 16384UL;
    public const ulong CHR_USESTS_SKILLEX = 32768UL;
    public const ulong CHR_USESTS_FSTOP = 65536UL;
    public const ulong CHR_USESTS_HIGHPRI = 131072UL;
    public const ulong CHR_USESTS_SPTURN_FAST = 262144UL;
    public const ulong CHR_USESTS_HITCOMBO = 524288UL;
    public const ulong CHR_USESTS_COUNTEXE = 1048576UL;
    public const ulong CHR_USESTS_WEAKON = 2097152UL;
    /// <summary>
    /// While this bit is set isEnemyAlive is false, so life gauge, idle and back fire handling in
    /// ToggleAllEffects skip the character.
    /// </summary>
    public const ulong CHR_USESTS_LEAVEON = 4194304UL;
    public const ulong CHR_USESTS_SPABLON = 8388608UL;
    /// <summary>
    /// The break bit switches battleCharacterData and getWeight to the broken form of the
    /// character, and is passed to the enemy turn and action lookups in getSkillCnt, getEmNextSp
    /// and getAttackAction.
    /// </summary>
    public const ulong CHR_USESTS_BREAKON = 16777216UL;
    public const ulong CHR_USESTS_SPPRI = 33554432UL;
    public const ulong CHR_USESTS_SKLRDY = 67108864UL;
    public const ulong CHR_USESTS_EXPRI = 134217728UL;
    public const ulong CHR_USESTS_NONPRI = 268435456UL;
    public const ulong CHR_USESTS_SKILLTAG = 536870912UL;
    public const ulong CHR_USESTS_COUNTER = 1073741824UL;
    public const ulong CHR_USESTS_MONGOLON = 2147483648UL;
    public const ulong CHR_USESTS_SPBALL = 4294967296UL;
    public const ulong CHR_USESTS_SUMMONS = 8589934592UL;
    public const ulong CHR_USESTS_PVPKKD = 17179869184UL;
    public const ulong CHR_USESTS_KKDBALL = 34359738368UL;
    public const ulong CHR_USESTS_AB_RECO = 68719476736UL;
    public const ulong CHR_USESTS_AB_RECO_STS = 137438953472UL;
    /// <summary>
    /// isAbilityAvailable returns false while this bit is set.
    /// </summary>
    public const ulong CHR_USESTS_AB_LOCK_STS = 274877906944UL;
    public const ulong CHR_USESTS_BOMBER_STS = 549755813888UL;
    public const ulong CHR_USESTS_HAVEBOMB_STS = 1099511627776UL;
    public const ulong CHR_USESTS_ESCAPE = 2199023255552UL;
    public const ulong CHR_USESTS_GIANT = 4398046511104UL;
    /// <summary>
    /// The bits below are set and cleared by the battle sequences under the names that
    /// NIKU_ENUMS, STATUS_FLAG and the nested flag classes give them. None of them overlaps a bit
    /// above; bit 9 is the one free bit below 32, for the callers that cast the flag to uint.
    /// </summary>
    public const ulong CHR_USESTS_NOTACTONTEXT = 1UL << 9;        // 行動不能テキスト表示中
    /// <summary>
    /// These two are bit numbers, not masks; shift 1UL by them to get the mask, as
    /// CHR_USESTS_FIXED_DIR does.
    /// </summary>
    public const int CHR_USESTS_BIT_IGNORE_BOSS_SIZE = 43;         // ボスの拡大を受けない (bit number)
    public const int CHR_USESTS_BIT_FIXED_DIR = 44;                // 向きを操作させない (bit number)
    public const ulong CHR_USESTS_FIXED_DIR = 1UL << CHR_USESTS_BIT_FIXED_DIR;
    public const ulong CHR_USESTS_HIDE_LIFEGAUGE = 1UL << 45;     // ライフゲージ非表示
    public const ulong CHR_USESTS_TARGET = 1UL << 46;             // スキルの対象 (cleared at turn end)
    public const ulong CHR_USESTS_TURN_USED = 1UL << 47;          // 使用済みの印 (cleared at turn end and after a move)
    public const ulong CHR_USESTS_REBIRTH = 1UL << 48;            // 復活中
    public const ulong CHR_USESTS_SP_JUMP = 1UL << 49;            // 必殺技でジャンプ中
    public const ulong CHR_USESTS_NOCONF = 1UL << 50;             // 演出中で状態遷移しない
    public const ulong CHR_USESTS_SP_HOLD = 1UL << 51;            // 必殺技で組み合っている (held by or holding in a special move)
    public const ulong CHR_USESTS_INVINCIBLE = 1UL << 52;         // 無敵
    public const ulong CHR_USESTS_OMNI_INVALID = 1UL << 53;       // 全方位無効
    public const ulong CHR_USESTS_THROWN = 1UL << 54;             // 投げられ中
    public const ulong CHR_USESTS_STEALTH = 1UL << 55;            // 隠れている
    public const ulong CHR_USESTS_CUTIN_BLACKOUT = 1UL << 56;     // カットインの暗転中
    public const ulong CHR_USESTS_NEW_BORN = 1UL << 57;           // 出現直後
    public const ulong CHR_USESTS_XTHROUGH = 1UL << 58;           // 当たりを抜ける
    public const ulong CHR_USESTS_SHOW_DETAIL = 1UL << 59;        // 演出後も表示する
    public const ulong CHR_USESTS_FINISH_POSE = 1UL << 60;        // フィニッシュの専用ポーズ
    public const ulong CHR_USESTS_NOT_LOCK = 1UL << 61;           // 手動で動かす
    public const ulong CHR_USESTS_LINKSP_INEFFECTIVE = 1UL << 62; // リンクスペシャル効果なし
    public const ulong CHR_USESTS_SPHURRIKEN = 1UL << 63;         // ハリケーンミキサー適応中
    /// <summary>
    /// An alias, not a new bit: setting or clearing KANSEI_SHOCK changes SP_HOLD, and
    /// StatusFlag.CHR_NEAR below, at the same time.
    /// </summary>
    public const ulong KANSEI_SHOCK = CHR_USESTS_SP_HOLD;          // 必殺技で組み合っている間

    // The flag names of the special moves, each pointing at the bit above that holds the state.
    public static class STATUSFLAG
    {
        /// <summary>
        /// Both names point at the same EXPRI bit, so the attacking and receiving states cannot be
        /// told apart in usests, and setting one sets the other.
        /// </summary>
        public const ulong ATK_SP_PERFORMANCE = CHR_USESTS_EXPRI;
        public const ulong RCV_SP_PERFORMANCE = CHR_USESTS_EXPRI;
    }

    public static class StatusFlag
    {
        /// <summary>
        /// SEQBATTLE_SP is the EXPRI bit again, shared with STATUSFLAG; CHR_NEAR shares SP_HOLD
        /// with KANSEI_SHOCK.
        /// </summary>
        public const ulong SEQBATTLE_SP = CHR_USESTS_EXPRI;
        public const ulong CHR_NEAR = CHR_USESTS_SP_HOLD;
    }

    public static class STS_FLAG
    {
        public const ulong FLAG_SHUTTERCHANCE_TARGET = CHR_USESTS_TARGET;
    }

    public static class NEWSTS
    {
        public const ulong DEAD = CHR_USESTS_DOWNDEAD;
    }

    public static class CHRSTS_BYTE
    {
        public const ulong SPHURRIKEN = CHR_USESTS_SPHURRIKEN;
    }

    public static class BAT_STS
    {
        public const ulong ENEMY_COUNTER = CHR_USESTS_COUNTER;
    }

    public static class Status3
    {
        public const ulong XTHROUGH = CHR_USESTS_XTHROUGH;
    }
    /// <summary>
    /// Caps and floors for the coefficients. The methods write the same numbers as literals: 5 in
    /// SetBuffPowerComboCoef, 15000 in SetBuffSpeedComboCoef, 1.5 in SetBuffPowerItemCoef, 2 in
    /// SetBuffAttrCoefCoef, and 0.5 and 0.1 as the default arguments of the two debuff setters, so
    /// changing a value here does not change those methods.
    /// </summary>
    private const float COMBO_BUFFPOW_MAX = 5f;
    private const double COMBO_BUFFSPD_MAX = 15000.0;
    private const float ITEM_BUFFPOW_MAX = 1.5f;
    private const float BUFFATTRCOEF_COEF_MAX = 2f;
    private const float DEBUFFPOW_COEF_MIN = 0.5f;
    private const float DEBUFFSPD_COEF_MIN = 0.1f;

    /// <summary>
    /// Key for every SeqBattle, StageDataManager and RingCashManager lookup this class makes;
    /// changing it after setup points chrBall, chrLife and battleCharacterData at another
    /// character.
    /// </summary>
    public int chrid;
    private NIKU_ENUMS.BTL_TEAM _team;
    /// <summary>
    /// setNowPos writes the same point to _nowpos and lastpos, while addNowPos first copies the old
    /// position into lastpos, so the difference between the two is only non-zero after addNowPos.
    /// </summary>
    private Vector3 _nowpos;
    public Vector3 lastpos;
    private double _movspd;
    private double _movdir;
    public NIKU_ENUMS.DISPDIR dispdir;
    public NIKU_ENUMS.DISPPAT disppat;
    /// <summary>
    /// Counted down by updateSkillCnt, updateActCnt and updateSkillCntValue and raised by
    /// SkillCntGainValue; getSkillCnt returns it only in PvP and for player characters, and enemies
    /// read their count from stage data instead.
    /// </summary>
    public shielded_int skillcnt;
    /// <summary>
    /// Plain int, although setPatternCntEN takes a shielded_int; updatePatternCntEN lowers it with
    /// no floor, so it can go below zero.
    /// </summary>
    public int patterncnt;
    public shielded_int skldmage;
    public double skldir;
    public double sklpow;
    private shielded_int _hitpoint;
    public shielded_int hitmax;
    /// <summary>
    /// The status flag word behind usests. Every chk, set and clr method, deadChara and the ball
    /// and combo helpers work on it by bit masks, and it is the second value in the save stream.
    /// </summary>
    private ulong _usests;
    public shielded_int atkpow;
    public SpecialData.Type skill_type1;
    public TagSpecialData.Type skill_type2;
    public shielded_float skill_rate1;
    public shielded_float skill_rate2;
    public shielded_float combo_rate;
    public shielded_int patturn_max;
    public shielded_int movturn_max;
    public shielded_int sklturn_max;
    public int combo_target;
    public ComboData.Type combo_data_type;
    public NIKU_ENUMS.CHRAI chrai;
    public double atkdir;
    public int enemy_alive_turn;
    public shielded_int enemy_counter_turn;
    public NIKU_ENUMS.COMBO_CHAIN combo_chain;
    public shielded_int defence;
    public shielded_int armor;
    public AbilityData.Type ability_armor_type;
    public AbilityData.Type stopAbilityType;
    public shielded_int my_damage_all;
    /// <summary>
    /// True between SetEvade and ClearEvade or TurnEndClearEvade; G_EvasionActivator records which
    /// attacker started it, so only that attacker's ClearEvade ends it.
    /// </summary>
    private bool G_IsInEvasion;
    private int G_EvasionUsageLimit;
    private int G_StunEvasionUsageLimit;
    public AbilityData.Type abilityEvasionType;
    public shielded_int damage_attackup;
    public shielded_float damage_attackup_rate;
    public AbilityData.Type ability_damage_attackup_type;
    public AbilityData.Type abilityInitialAttackBuffType;
    public shielded_int initialAttackBuffRawRate;
    public shielded_int initialAttackBuffMaxTurnUsage;
    public shielded_int initialAttackBuffTurnUsageLeft;
    /// <summary>
    /// The main weak point. Extra weak points live in G_AdditionalWeakIDs, and both are moved
    /// together by UpdateWeakID.
    /// </summary>
    private NIKU_ENUMS.WeakPointID G_WeakID;
    private int G_AdditionalWeakTurn;
    private shielded_int G_WeakHitCnt;
    /// <summary>
    /// The slot id saved by SetStealChrID; -1 means none, the value the constructor and
    /// ClrStealChrID write.
    /// </summary>
    private shielded_int G_StealChrID;
    private shielded_int _BombCount;
    /// <summary>
    /// Set when the hide animation has been started and cleared once the show animation ends; with
    /// _isCurrentlyVisible it decides which animation UpdateInvisibleDisplay plays, so the same
    /// transition is not started twice.
    /// </summary>
    private bool IsAlreadyMadeInvisible;
    private bool G_InvisibleAnimationPlaying;
    /// <summary>
    /// Turns of invisibility left; IsInvisible is simply this value above zero.
    /// </summary>
    private int G_InvisibleTurn;
    /// <summary>
    /// Each BatStatsInfo holds an active FLAG, a TURN count, a damage value and the attacker id, in
    /// that constructor order as the Set...Pursuit methods pass them; an inactive record has FLAG
    /// false, 0 turns, 0 damage and attacker -1.
    /// </summary>
    public BatStatsInfo blackWidowCurse;
    public BatStatsInfo smashPursuitStatusInfo;
    public BatStatsInfo dingPursuitStatusInfo;
    public BatStatsInfo slashPursuitStatusInfo;
    /// <summary>
    /// One record per status icon type, all created inactive by the constructor. SaveState and
    /// LoadState walk every type from ELECTRIC up to CNT and index the dictionary directly, so each
    /// of those types needs an entry.
    /// </summary>
    public Dictionary<NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE, BatStatsInfo> BatStatusFlagDictionary;
    private int G_DutyOfJusticeCnt;
    private int G_InitialSpeedBoostUsageLimit;
    /// <summary>
    /// Added to by SetBuffSpeedComboCoef up to 15000, starting at 0; unlike the power coefficients
    /// it is additive, and it is not part of the save stream.
    /// </summary>
    public double buff_speed_combo_coef;
    public shielded_int buff_defenceup_combo_count;
    /// <summary>
    /// Only ever set to true by SetBuffDefenceupComboCoef; UpdateBuffDefenceupComboCnt resets the
    /// coefficient and count at zero but leaves this flag as it is.
    /// </summary>
    public bool isSuperDefenseBoost;
    public shielded_int buff_power_item_count;
    public shielded_int buff_power_kkd_count;
    public shielded_int buff_power_ability_count;
    public shielded_int buff_power_sp_count;
    public shielded_int buff_defence_sp_count;
    public shielded_int buff_power_rakurai_count;
    public shielded_int buff_power_makibishi_count;
    public bool isMadnessMaskOn;
    /// <summary>
    /// Turns that a stopping ability still holds; isStopAbility and isStopAbilityActive test it
    /// above zero and updateAbilityStopCnt counts it down to zero.
    /// </summary>
    public shielded_int ability_stop_cnt = new shielded_int(0);
    /// <summary>
    /// All coefficients start at 1, the neutral value for the products in getAtkRate and
    /// getComboAtkRate; each *_count beside a coefficient is the number of turn ticks before it is
    /// put back to 1.
    /// </summary>
    public shielded_float buff_rope_boost_ability_coef = new shielded_float(1f);
    public shielded_float buff_power_combo_coef = new shielded_float(1f);
    public shielded_float buff_defenceup_combo_coef = new shielded_float(1f);
    public shielded_int facecopyHeroId = new shielded_int(0);
    public shielded_int facecopySdCharacterId = new shielded_int(0);
    public shielded_float buff_power_item_coef = new shielded_float(1f);
    public shielded_float buff_power_kkd_coef = new shielded_float(1f);
    public shielded_float buff_power_ability_coef = new shielded_float(1f);
    public shielded_float buff_attrcoef_coef = new shielded_float(1f);
    public shielded_int buff_attrcoef_count = new shielded_int(0);
    public shielded_float debuff_power_coef = new shielded_float(1f);
    public shielded_int debuff_power_count = new shielded_int(0);
    public shielded_float debuff_speed_coef = new shielded_float(1f);
    public shielded_int debuff_speed_count = new shielded_int(0);
    /// <summary>
    /// Private backing fields for buff_power_sp_coef and buff_defence_sp_coef; LoadState and
    /// SaveState read and write these fields directly.
    /// </summary>
    private shielded_float _buff_power_sp_coef = new shielded_float(1f);
    private shielded_float _buff_defence_sp_coef = new shielded_float(1f);
    public shielded_float buff_power_rakurai_coef = new shielded_float(1f);
    public shielded_float buff_power_giant_coef = new shielded_float(1f);
    public shielded_float buff_power_makibishi_coef = new shielded_float(1f);

    public ChrStatus()
    {
        // The setters run while usests is still 0, so setNowPos is not blocked by the hit stop or
        // ex damage bits, and setUseSts then marks the character as used and alive.
        this.setChrid(0);
        this.setTeam(NIKU_ENUMS.BTL_TEAM.TEAM_A);
        this.setNowPos(new Vector3(0f, 0f, 0f), false);
        this.setMoveSpd(0.0);
        this.setMoveDir(0.0);
        this.setDispDir(NIKU_ENUMS.DISPDIR.DW);
        this.setDispPat(NIKU_ENUMS.DISPPAT.WAIT);
        this.setSkillCnt(new shielded_int(99));
        this.setPatternCntEN(new shielded_int(3));
        this.setHitpoint(new shielded_int(99999));
        this.setSklDmage(new shielded_int(0));
        this.setSklDir(0.0);
        this.setSklPow(0.0);
        this.setUseSts(3UL);
        this.setCombo(ComboData.Type.None);
        this.setComboRate(new shielded_float(1f));
        this.setChrai(NIKU_ENUMS.CHRAI.NONE);
        this.setComboChain(NIKU_ENUMS.COMBO_CHAIN.CH1ST);
        this.setMyDamageAll(new shielded_int(0));
        // Every icon type starts with FLAG false, 0 turns, 0 damage and attacker -1, the same
        // inactive shape the pursuit Clear methods write.
        BatStatusFlagDictionary = new Dictionary<NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE, BatStatsInfo>(){
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.POISON,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STUN,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.STOP,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.PETRIFIED,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.FREEZE,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.COMBOSEAL,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SLASHFIXEDAREAPURSUIT,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.DARKNESS,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SPD_DOWN,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.DEFENCE_DOWN,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        },
        {
        NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.SPECIAL,
        new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1))
        }
        };

        // The main weak point starts at UL with no hits counted, and -1 marks that no steal slot
        // is recorded.
        G_WeakID = NIKU_ENUMS.WeakPointID.UL;
        G_WeakHitCnt = new shielded_int(0);
        G_StealChrID = new shielded_int(-1);
        BombCount = new shielded_int(0);
        // Replaces the empty field dictionary with all eight weak point ids set to false, because
        // ResetAdditionalWeakDict, AddAdditionalWeak and the stream loops index it by every id
        // from UL to CNT.
        G_AdditionalWeakIDs = new Dictionary<NIKU_ENUMS.WeakPointID, bool>(){
        {NIKU_ENUMS.WeakPointID.UL, false},
        {NIKU_ENUMS.WeakPointID.UR, false},
        {NIKU_ENUMS.WeakPointID.RU, false},
        {NIKU_ENUMS.WeakPointID.RD, false},
        {NIKU_ENUMS.WeakPointID.DR, false},
        {NIKU_ENUMS.WeakPointID.DL, false},
        {NIKU_ENUMS.WeakPointID.LD, false},
        {NIKU_ENUMS.WeakPointID.LU, false}
        };
        G_AdditionalWeakTurn = 0;
        this.G_AdditionalWeakFadingOut = false;
        this.IsKnockedOut = false;
        this.G_DutyOfJusticeCnt = 0;
        // The curse and the three pursuit states start inactive; their update methods check FLAG
        // first, so a record that is not null but inactive is a no-op.
        this.blackWidowCurse = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        this.smashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        this.dingPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        this.slashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
    }
public NIKU_ENUMS.BTL_TEAM team
{
        get
    {
        return this._team;
    }
        set
    {
        this._team = value;
    }
}

public Vector3 nowpos
{
    get
    {
        return this._nowpos;
    }
    set
    {
        this._nowpos = value;
    }
}

/// <summary>
/// The Vector2 cast keeps x and y and drops z.
/// </summary>
public Vector2 nowpos2
{
    get
    {
        return (Vector2)this.nowpos;
    }
}

public double movspd
{
    get
    {
        return this._movspd;
    }
    set
    {
        this._movspd = value;
    }
}

public double movdir
{
    get
    {
        return this._movdir;
    }
    set
    {
        this._movdir = value;
    }
}

public shielded_int hitpoint
{
    get
    {
        return this._hitpoint;
    }
    set
    {
        this._hitpoint = value;
    }
}

public ulong usests
{
    get
    {
        return this._usests;
    }
    set
    {
        this._usests = value;
    }
}

public int EvasionUsageLimit
{
    get
    {
        return this.G_EvasionUsageLimit;
    }
    set
    {
        this.G_EvasionUsageLimit = value;
    }
}

public int StunEvasionUsageLimit
{
    get
    {
        return this.G_StunEvasionUsageLimit;
    }
    set
    {
        this.G_StunEvasionUsageLimit = value;
    }
}

/// <summary>
/// The bonus shrinks as uses are spent. For example, with raw rate 200 and 3 maximum uses the
/// result is 2.0 with 3 uses left, then 1.667, 1.333 and 1.0 at none left; a raw rate below 100
/// always gives 1.
/// </summary>
public shielded_float InitialAttackBuffRate
{
    get
    {
        if ((int)this.initialAttackBuffRawRate < 100)
        {
            return (shielded_float)1f;
        }
        return (shielded_float)(1f + (float)((int)this.initialAttackBuffRawRate - 100) / 100f * (float)((int)this.initialAttackBuffTurnUsageLeft) / (float)((int)this.initialAttackBuffMaxTurnUsage));
    }
}

/// <summary>
/// True from the moment DecreaseAdditionalWeakTurn starts the fade out until the ChrBall callback
/// reports it finished.
/// </summary>
public bool G_AdditionalWeakFadingOut { get; private set; }

public shielded_int BombCount
{
    get
    {
        return this._BombCount;
    }
    set
    {
        this._BombCount = value;
    }
}

public bool IsKnockedOut { get; set; }

/// <summary>
/// The knocked out state stands in for death in chkAliveChara and chkDeadChara unless those are
/// asked to look at the usests bits only.
/// </summary>
public bool IsConsideredDead
{
    get
    {
        return this.IsKnockedOut;
    }
}

public bool IsInInvisibleAnimation { get
    {
        return this.G_InvisibleAnimationPlaying;
    }
 private set
    {
        this.G_InvisibleAnimationPlaying = value;
    }
}

public int InvisibleTurn {
    get
    {
        return this.G_InvisibleTurn;
    }
}

/// <summary>
/// True only while invisible turns remain and the sprite has actually been hidden;
/// TurnStartUpdateVisible can show the sprite again without clearing the turns, which makes this
/// false while IsInvisible stays true.
/// </summary>
public bool IsInvisibleSprite {
    get
    {
        return this.IsInvisible && !this._isCurrentlyVisible;
    }
}

public bool IsInvisible
{
    get
    {
        return this.G_InvisibleTurn > 0;
    }
}

/// <summary>
/// Counts the curse down by one, never below 0, and passes the old and new counts to the ball's
/// countdown display. Unlike the pursuit updates it leaves FLAG set at zero, so IsBlackWidowCurse
/// and GetBlackWidowCnt rely on their TURN &gt; 0 test.
/// </summary>
public void UpdateBlackWidowCurse()
{
    if (this.blackWidowCurse != null && this.blackWidowCurse.FLAG)
    {
        shielded_int prevTurn = this.blackWidowCurse.TURN;
        this.blackWidowCurse.TURN = new shielded_int(Math.Max(0, (int)this.blackWidowCurse.TURN - 1));
        this.chrBall.BlackWidowCurseCountDown((int)prevTurn, (int)this.blackWidowCurse.TURN);
    }
}

public bool IsBlackWidowCurse()
{
    bool bBlackWidow = false;
    if (this.blackWidowCurse != null && this.blackWidowCurse.FLAG && (int)this.blackWidowCurse.TURN > 0)
    {
        bBlackWidow = true;
    }
    return bBlackWidow;
}

/// <summary>
/// Returns 0 whenever the curse is inactive or its count has run out, otherwise the turns left.
/// </summary>
public int GetBlackWidowCnt()
{
    int bBlackWidow = 0;
    if (this.blackWidowCurse != null && this.blackWidowCurse.FLAG && (int)this.blackWidowCurse.TURN > 0)
    {
        bBlackWidow = (int)this.blackWidowCurse.TURN;
    }
    return bBlackWidow;
}

/// <summary>
/// Counts the smash pursuit down by one; when it reaches 0 the record is replaced by an inactive
/// one, so IsInSmashPursuit turns false at the same tick. Example: TURN 1 becomes 0 and the record
/// is reset.
/// </summary>
public void UpdateSmashPursuitStatus()
{
    if (this.smashPursuitStatusInfo != null && this.smashPursuitStatusInfo.FLAG)
    {
        this.smashPursuitStatusInfo.TURN = new shielded_int(Math.Max(0, (int)this.smashPursuitStatusInfo.TURN - 1));
        if ((int)this.smashPursuitStatusInfo.TURN <= 0)
        {
            this.smashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        }
    }
}

public bool IsInSmashPursuit()
{
    bool isInSmash = false;
    if (this.smashPursuitStatusInfo != null && this.smashPursuitStatusInfo.FLAG && (int)this.smashPursuitStatusInfo.TURN > 0)
    {
        isInSmash = true;
    }
    return isInSmash;
}

/// <summary>
/// Replaces any running smash pursuit outright, turns and damage included, then starts its icon
/// effect on the ball.
/// </summary>
public void SetSmashPursuit(int _atkId, int _turn, int _damage)
{
    this.smashPursuitStatusInfo = new BatStatsInfo(true, new shielded_int(_turn), new shielded_int(_damage), new shielded_int(_atkId));
    this.chrBall.StartSmashPursuitIconEffect();
}

/// <summary>
/// Writes an inactive record and removes the icon; calling it while no pursuit runs still calls
/// ClearSmashPursuitIconEffect.
/// </summary>
public void ClearSmashPursuit()
{
    this.smashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1));
    this.chrBall.ClearSmashPursuitIconEffect();
}

/// <summary>
/// Same countdown and reset as UpdateSmashPursuitStatus, for the ding pursuit.
/// </summary>
public void UpdateDingPursuitStatus()
{
    if (this.dingPursuitStatusInfo != null && this.dingPursuitStatusInfo.FLAG)
    {
        this.dingPursuitStatusInfo.TURN = new shielded_int(Math.Max(0, (int)this.dingPursuitStatusInfo.TURN - 1));
        if ((int)this.dingPursuitStatusInfo.TURN <= 0)
        {
            this.dingPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        }
    }
}

public bool IsInDingPursuit()
{
    bool isInDing = false;
    if (this.dingPursuitStatusInfo != null && this.dingPursuitStatusInfo.FLAG && (int)this.dingPursuitStatusInfo.TURN > 0)
    {
        isInDing = true;
    }
    return isInDing;
}

/// <summary>
/// Overwrites any running ding pursuit and starts its icon, as SetSmashPursuit does.
/// </summary>
public void SetDingPursuit(int _atkId, int _turn, int _damage)
{
    this.dingPursuitStatusInfo = new BatStatsInfo(true, new shielded_int(_turn), new shielded_int(_damage), new shielded_int(_atkId));
    this.chrBall.StartDingPursuitIconEffect();
}

public void ClearDingPursuit()
{
    this.dingPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1));
    this.chrBall.ClearDingPursuitIconEffect();
}

/// <summary>
/// Same countdown and reset as UpdateSmashPursuitStatus, for the slash pursuit.
/// </summary>
public void UpdateSlashPursuitStatus()
{
    if (this.slashPursuitStatusInfo != null && this.slashPursuitStatusInfo.FLAG)
    {
        this.slashPursuitStatusInfo.TURN = new shielded_int(Math.Max(0, (int)this.slashPursuitStatusInfo.TURN - 1));
        if ((int)this.slashPursuitStatusInfo.TURN <= 0)
        {
            this.slashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1), new shielded_int(1));
        }
    }
}

public bool IsInSlashPursuit()
{
    bool isInSlash = false;
    if (this.slashPursuitStatusInfo != null && this.slashPursuitStatusInfo.FLAG && (int)this.slashPursuitStatusInfo.TURN > 0)
    {
        isInSlash = true;
    }
    return isInSlash;
}

/// <summary>
/// Overwrites any running slash pursuit and starts its icon, as SetSmashPursuit does.
/// </summary>
public void SetSlashPursuit(int _atkId, int _turn, int _damage)
{
    this.slashPursuitStatusInfo = new BatStatsInfo(true, new shielded_int(_turn), new shielded_int(_damage), new shielded_int(_atkId));
    this.chrBall.StartSlashPursuitIconEffect();
}

public void ClearSlashPursuit()
{
    this.slashPursuitStatusInfo = new BatStatsInfo(false, new shielded_int(0), new shielded_int(0), new shielded_int(-1));
    this.chrBall.ClearSlashPursuitIconEffect();
}

/// <summary>
/// Counts one active icon status down by a turn and reports through _flag whether it has just run
/// out. Example: TURN 1 becomes 0 and _flag is true; an inactive or missing type leaves TURN alone
/// and gives false. FLAG stays set at zero, so ending the effect is left to the caller that reads
/// _flag.
/// </summary>
public void UpdateBatStatusCnt(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type, ref bool _flag)
{
    bool d_flag = false;
    if (this.BatStatusFlagDictionary.ContainsKey(_type) && this.BatStatusFlagDictionary[_type].FLAG)
    {
        BatStatsInfo batStatsInfo = this.BatStatusFlagDictionary[_type];
        batStatsInfo.TURN = (shielded_int)((int)batStatsInfo.TURN - 1);
        if ((int)this.BatStatusFlagDictionary[_type].TURN <= 0)
        {
            this.BatStatusFlagDictionary[_type].TURN = new shielded_int(0);
            d_flag = true;
        }
    }
    _flag = d_flag;
}

/// <summary>
/// True only for a type that is present, flagged and has turns left; GetBatStatusCnt returns those
/// turns or 0 under the same test.
/// </summary>
public bool CheckBatStatusCnt(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type)
{
    bool d_flag = false;
    if (this.BatStatusFlagDictionary.ContainsKey(_type) && this.BatStatusFlagDictionary[_type].FLAG && (int)this.BatStatusFlagDictionary[_type].TURN > 0)
    {
        d_flag = true;
    }
    return d_flag;
}

public int GetBatStatusCnt(NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE _type)
{
    int d_flag = 0;
    if (this.BatStatusFlagDictionary.ContainsKey(_type) && this.BatStatusFlagDictionary[_type].FLAG && (int)this.BatStatusFlagDictionary[_type].TURN > 0)
    {
        d_flag = (int)this.BatStatusFlagDictionary[_type].TURN;
    }
    return d_flag;
}

/// <summary>
/// Stage data rank clamped to 1 through 4, so a rank of 0 reads as 1 and a rank of 6 reads as 4.
/// </summary>
public int skillRank
{
    get
    {
        return Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank1(this.chrid), 1, 4);
    }
}

public int tagSkillRank
{
    get
    {
        return Mathf.Clamp(StageDataManager.Instance.GetCharaSkillRank2(this.chrid), 1, 4);
    }
}

public int DutyOfJusticeCount
{
    get
    {
        return this.G_DutyOfJusticeCnt;
    }
}

/// <summary>
/// True while at least one use set by SetNumberOfJusticeToServe is left; ServeJustice spends one.
/// </summary>
public bool CanServeJustice
{
    get
    {
        return this.G_DutyOfJusticeCnt > 0;
    }
}

public int InitialSpeedBoostUsageLimit
{
    get
    {
        return this.G_InitialSpeedBoostUsageLimit;
    }
    set
    {
        this.G_InitialSpeedBoostUsageLimit = value;
    }
}

public bool CanUseInitialSpeedBoost
{
    get
    {
        return this.InitialSpeedBoostUsageLimit > 0;
    }
}

public void setChrid(int i)
{
    this.chrid = i;
}

public void setTeam(NIKU_ENUMS.BTL_TEAM tt)
{
    this.team = tt;
}

/// <summary>
/// Unless forced, the move is ignored while the hit stop or ex damage bit is set, so a hit freezes
/// the position. Both nowpos and lastpos get the new point, so no movement delta is left behind.
/// </summary>
public void setNowPos(Vector3 p, bool _forceF = false)
{
    if (!_forceF)
    {
        if (this.isInExDamage || this.isInHitStop)
        {
            return;
        }
    }
    this.lastpos = p;
    this.nowpos = p;
}

/// <summary>
/// Adds only x and y, keeps z, and copies the old position into lastpos first, which is what
/// getLastPos and getLastPos2 return.
/// </summary>
public void addNowPos(Vector2 v)
{
    this.lastpos = this.nowpos;
    this.nowpos = new Vector3(this.nowpos.x + v.x, this.nowpos.y + v.y, this.nowpos.z);
}

public void setMoveSpd(double s)
{
    this.movspd = s;
}

/// <summary>
/// Slows the character by s and stops at 0; a negative s speeds it up with no cap.
/// </summary>
public void updateMoveSpd(double s)
{
    this.movspd -= s;
    if (this.movspd < 0.0)
    {
        this.movspd = 0.0;
    }
}

/// <summary>
/// Returns whether the direction actually changed, compared as exact doubles, so callers can skip
/// work when the same angle is set again.
/// </summary>
public bool setMoveDir(double d)
{
    if (this.movdir != d)
    {
        this.movdir = d;
        return true;
    }
    return false;
}

public void setDispDir(NIKU_ENUMS.DISPDIR d)
{
    this.dispdir = d;
}

public void setDispPat(NIKU_ENUMS.DISPPAT m)
{
    this.disppat = m;
}

public void setSkillCnt(shielded_int c)
{
    this.skillcnt = c;
}

/// <summary>
/// Stores the count as a plain int, dropping the shielded form.
/// </summary>
public void setPatternCntEN(shielded_int c)
{
    this.patterncnt = (int)c;
}

public void setHitpoint(shielded_int h)
{
    this.hitpoint = h;
}

public void setHitmax(shielded_int h)
{
    this.hitmax = h;
}

public void setSklDmage(shielded_int d)
{
    this.skldmage = d;
}

public void setSklDir(double d)
{
    this.skldir = d;
}

public void setSklPow(double p)
{
    this.sklpow = p;
}

public void setUseSts(ulong s)
{
    this.usests = s;
}

public void setAtkPow(shielded_int a)
{
    this.atkpow = a;
}

public void setSkillType1(SpecialData.Type s)
{
    this.skill_type1 = s;
}

public void setSkillType2(TagSpecialData.Type s)
{
    this.skill_type2 = s;
}

public void setSkillRate1(shielded_float r)
{
    this.skill_rate1 = r;
}

public void setSkillRate2(shielded_float r)
{
    this.skill_rate2 = r;
}

public void setPatturnMax(shielded_int p)
{
    this.patturn_max = p;
}

public void setMovturnMax(shielded_int m)
{
    this.movturn_max = m;
}

public void setSklturnMax(shielded_int s)
{
    this.sklturn_max = s;
}

public void setCombo(ComboData.Type c)
{
    this.combo_data_type = c;
}

public void setComboRate(shielded_float r)
{
    this.combo_rate = r;
}

public void setChrai(NIKU_ENUMS.CHRAI a)
{
    this.chrai = a;
}

public void setAtkDir(double d)
{
    this.atkdir = d;
}

public void setDefence(shielded_int i)
{
    this.defence = i;
}

public void setArmor(shielded_int i)
{
    this.armor = i;
}

public void setDamageAttackUp(shielded_int i)
{
    this.damage_attackup = i;
}

public void setDamageAttackUpRate(shielded_float r)
{
    this.damage_attackup_rate = r;
}

public void setMyDamageAll(shielded_int i)
{
    this.my_damage_all = i;
}

public void setEnemyAliveTurn(int t)
{
    this.enemy_alive_turn = t;
}

public void setEnemyCounterTurn(shielded_int t)
{
    this.enemy_counter_turn = t;
}

public void setComboChain(NIKU_ENUMS.COMBO_CHAIN c)
{
    this.combo_chain = c;
}

public int getChrid()
{
    return this.chrid;
}

public NIKU_ENUMS.BTL_TEAM getTeam()
{
    return this.team;
}

public Vector3 getLastPos()
{
    return this.lastpos;
}

public Vector2 getLastPos2()
{
    Vector2 lastpos;
    lastpos.x = this.lastpos.x;
    lastpos.y = this.lastpos.y;
    return lastpos;
}

public double getMoveSpd()
{
    return this.movspd;
}

public void addMoveSpd(double d)
{
    this.movspd += d;
}

public double getMoveDir()
{
    return this.movdir;
}

public NIKU_ENUMS.DISPDIR getDispDir()
{
    return this.dispdir;
}

public NIKU_ENUMS.DISPPAT getDispPat()
{
    return this.disppat;
}

/// <summary>
/// Height is 70 times the size from RingCashManager; sizeW, sizeV and rotSize return the same
/// value.
/// </summary>
public float sizeH
{
    get
    {
        return 70f * RingCashManager.GetCharaSize(this.chrid);
    }
}

/// <summary>
/// Scale relative to a size of 0.56, which gives 1. Example: size 0.84 gives a scale of 1.5, so
/// weak point offsets are placed 1.5 times further from the centre.
/// </summary>
public float chrScale
{
    get
    {
        return RingCashManager.GetCharaSize(this.chrid) / 0.56f;
    }
}

/// <summary>
/// Turns a move length into a per-step speed. _moveLength above 0 replaces the stored speed; 0 or
/// below returns 0. Mode 0 reads the normal table, and any other mode reads the screw table, with
/// mode 2 raising the table value by 20 percent. If no row matches, a curve over 560.8 length units
/// is used instead, with a floor of 4.
/// </summary>
public double getMoveSpd2Val(int _mode = 0, double _moveLength = 0.0)
{
    double mspd = this.getMoveSpd();
    double spd = 0.0;
    if (_moveLength > 0.0)
    {
        mspd = _moveLength;
    }
    if (mspd > 0.0)
    {
        if (_mode == 0)
        {
            // The first row whose Range is at or below the length wins, so the row order of the
            // table decides the result.
            for (int i = 0; i < NIKU_DATA.G_NomalSpeed2MovTbl.Length; i++)
            {
                if (mspd >= NIKU_DATA.G_NomalSpeed2MovTbl[i].Range)
                {
                    spd = NIKU_DATA.G_NomalSpeed2MovTbl[i].Speed;
                    break;
                }
            }
            // No row matched, so the speed follows a quarter sine: 0 at length 0, rising fastest
            // at first, and 20 from about 560.8 up.
            if (spd == 0.0)
            {
                double d = mspd / 560.7999877929688;
                if (d <= 0.0)
                {
                    spd = 0.0;
                }
                else
                {
                    if (d >= 1.0)
                    {
                        spd = 20.0;
                    }
                    else
                    {
                        // Example: length 280.4 gives d 0.5 and 20 times sin 45 degrees, about
                        // 14.14; length 50 gives about 2.79, which the floor below raises to 4.
                        spd = 20.0 * Math.Sin(90.0 * d / 180.0 * 3.1415926535897931);
                    }
                }
                if (spd < 4.0)
                {
                    spd = 4.0;
                }
            }
        }
        else
        {
            for (int i = 0; i < NIKU_DATA.G_ScrewSpeed2MovTbl.Length; i++)
            {
                if (mspd >= NIKU_DATA.G_ScrewSpeed2MovTbl[i].Range)
                {
                    spd = NIKU_DATA.G_ScrewSpeed2MovTbl[i].Speed;
                    break;
                }
            }
            // The 1.2 factor is applied before the zero test, so it scales table values only and
            // never the fallback below.
            if (_mode == 2)
            {
                spd *= 1.2;
            }
            if (spd == 0.0)
            {
                // The screw fallback is linear with no upper cap: length 280.4 gives 10, and
                // length 1121.6 gives 40.
                spd = 20.0 * (mspd / 560.7999877929688);
                if (spd < 4.0)
                {
                    spd = 4.0;
                }
            }
        }
    }
    return spd;
}

/// <summary>
/// Weight comes from stage data for the normal or broken form, picked by the break bit.
/// </summary>
public float getWeight()
{
    return StageDataManager.Instance.getWeight(this.chrid, this.isBreakOn);
}

/// <summary>
/// PvP and player characters use the stored skillcnt. Enemies read their move count from stage data
/// for the current form and enemy_alive_turn, or their first move count when first_F is set.
/// </summary>
public int getSkillCnt(bool first_F = false)
{
    if (SeqBattle.isPvpMode)
    {
        return (int)this.skillcnt;
    }
    if (SeqBattle.ChkCharaPlayer(this.chrid))
    {
        return (int)this.skillcnt;
    }
    if (!first_F)
    {
        return StageDataManager.Instance.GetCharaMovturnCnt(this.chrid, false, -1, this.chkStatusFlag(16777216UL), this.enemy_alive_turn);
    }
    return (int)StageDataManager.Instance.GetCharaFirstMovturnCnt(this.chrid);
}

/// <summary>
/// Both enemy queries pass enemy_alive_turn and the break bit, so they follow the enemy's own turn
/// count and form rather than the round number.
/// </summary>
public bool getEmNextSp()
{
    return StageDataManager.Instance.ChkEnemyNextActionSpecial(this.chrid, this.enemy_alive_turn, this.chkStatusFlag(16777216UL));
}

public AttackAction getAttackAction()
{
    AttackAction action = AttackAction.None;
    action = StageDataManager.Instance.GetEnemyAttackAction(this.chrid, this.enemy_alive_turn, this.chkStatusFlag(16777216UL));
    return action;
}

public int getPatternCntEN()
{
    return this.patterncnt;
}

public int getHitpoint()
{
    return (int)this.hitpoint;
}

public int getHitmax()
{
    return (int)this.hitmax;
}

public int getSklDmage()
{
    return (int)this.skldmage;
}

public double getSklDir()
{
    return this.skldir;
}

public double getSklPow()
{
    return 1.0;
}

public ulong getUseSts()
{
    return this.usests;
}

/// <summary>
/// Base attack times getAtkRate, rounded with Math.Round's default to-even rule. Example: 1000 at
/// rate 1.25 gives 1250; a raw product of exactly 1250.5 would give 1250.
/// </summary>
public int getAtkPow()
{
    double rawPower = (int)this.atkpow;
    double attackRate = this.getAtkRate();
    int result = (int)Math.Round(rawPower * attackRate);
    return result;
}

/// <summary>
/// Same rounding as getAtkPow, but the base value comes from battleCharacterData directly, not
/// through the face copy properties.
/// </summary>
public int getSpecialAtkPow()
{
    double rawPower = this.battleCharacterData.specialAttack;
    double attackRate = this.getAtkRate();
    int result = (int)Math.Round(rawPower * attackRate);
    return result;
}

public int getTagSpecialAtkPow()
{
    double rawPower = this.battleCharacterData.tagSpecialAttack;
    double attackRate = this.getAtkRate();
    int result = (int)Math.Round(rawPower * attackRate);
    return result;
}

/// <summary>
/// Coliseum values apply whenever SeqBattle is in PvP mode, battle values otherwise.
/// </summary>
private float atkUpRateCap
{
    get
    {
        return SeqBattle.isNotPvpMode ? BattleValueData.attackUpRateCap : ColiseumValueData.attackUpRateCap;
    }
}

/// <summary>
/// Multiplies every attack coefficient, the initial attack buff and the madness mask rate, then
/// caps the product. Example: kkd 1.5 and item 1.2 with the rest at 1 give 1.8, which becomes 1.5
/// if the cap is 1.5. Debuffs below 1 pull the product down, and there is no lower bound.
/// </summary>
public double getAtkRate()
{
    double comboBuff = (float)this.buff_power_kkd_coef;
    double comboCoef = (float)this.buff_power_combo_coef;
    double ropeCoef = (float)this.buff_rope_boost_ability_coef;
    double itemCoef = (float)this.buff_power_item_coef;
    double abCoef = (float)this.buff_power_ability_coef;
    double debuffCoef = (float)this.debuff_power_coef;
    double initialAttackBuffRate = (float)this.InitialAttackBuffRate;
    double rakuraiCoef = (float)this.buff_power_rakurai_coef;
    double giantCoef = (float)this.buff_power_giant_coef;
    double madnessCoef = this.madnessMaskAttackRate;
    double makibishiCoef = (float)this.buff_power_makibishi_coef;
    double spCoef = (float)this.buff_power_sp_coef;
    double rawAllHitRate = comboBuff * comboCoef * ropeCoef * itemCoef * abCoef * debuffCoef * initialAttackBuffRate * rakuraiCoef * madnessCoef * giantCoef * makibishiCoef * spCoef;
    double atkBuff = Math.Min(rawAllHitRate, (double)this.atkUpRateCap);
    return atkBuff;
}

/// <summary>
/// Float version for combo attacks; it leaves out the madness mask and giant coefficients that
/// getAtkRate includes, so the two rates differ while either of those is active.
/// </summary>
public float getComboAtkRate()
{
    float comboBuff = (float)this.buff_power_kkd_coef;
    float comboCoef = (float)this.buff_power_combo_coef;
    float ropeCoef = (float)this.buff_rope_boost_ability_coef;
    float itemCoef = (float)this.buff_power_item_coef;
    float abCoef = (float)this.buff_power_ability_coef;
    float debuffCoef = (float)this.debuff_power_coef;
    float initialAttackBuffRate = (float)this.InitialAttackBuffRate;
    float rakuraiCoef = (float)this.buff_power_rakurai_coef;
    float makibishiCoef = (float)this.buff_power_makibishi_coef;
    float spCoef = (float)this.buff_power_sp_coef;
    float rawAllHitRate = comboBuff * comboCoef * ropeCoef * itemCoef * abCoef * debuffCoef * initialAttackBuffRate * rakuraiCoef * makibishiCoef * spCoef;
    float atkBuff = Math.Min(rawAllHitRate, this.atkUpRateCap);
    return atkBuff;
}

/// <summary>
/// The smaller defence coefficient wins; SetBuffDefenceupComboCoef likewise only accepts a smaller
/// value, so smaller is treated as the stronger buff throughout.
/// </summary>
public float getDefupRate()
{
    return Mathf.Min((float)this.buff_defenceup_combo_coef, (float)this.buff_defence_sp_coef);
}

/// <summary>
/// While a face copy is set, the copied hero's data replaces the character's own, and this and the
/// properties below all test the same facecopyHeroData lookup.
/// </summary>
public int baseEvolutionHeroId
{
    get
    {
        int heroId = this.battleCharacterData.baseEvolutionHeroId;
        if (!this.facecopyHeroData.isNull)
        {
            heroId = this.facecopyHeroData.baseEvolutionHeroId;
        }
        return heroId;
    }
}

/// <summary>
/// Looked up again on every access from facecopyHeroId; isNull on the result decides whether a face
/// copy is in effect.
/// </summary>
public HeroData facecopyHeroData
{
    get
    {
        return HeroData.GetDataById((int)this.facecopyHeroId);
    }
}

/// <summary>
/// During a face copy the id comes from facecopySdCharacterId, not from the copied hero data.
/// </summary>
public int sdCharacterId
{
    get
    {
        int sdCharId = this.battleCharacterData.sdCharacterId;
        if (!this.facecopyHeroData.isNull)
        {
            sdCharId = (int)this.facecopySdCharacterId;
        }
        return sdCharId;
    }
}

public HeroData heroData
{
    get
    {
        HeroData result = this.battleCharacterData.heroData;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.facecopyHeroData;
        }
        return result;
    }
}

/// <summary>
/// The skill, tag skill, combo data and combo attack below ask battleCharacterData for the face
/// copy version by hero id, while abilityDataList takes the copied hero's list directly.
/// </summary>
public SpecialData specialData
{
    get
    {
        SpecialData result = this.battleCharacterData.specialData;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.battleCharacterData.GetSpecialDataOnFacecopy((int)this.facecopyHeroId);
        }
        return result;
    }
}

public TagSpecialData tagSpecialData
{
    get
    {
        TagSpecialData result = this.battleCharacterData.tagSpecialData;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.battleCharacterData.GetTagSpecialDataOnFacecopy((int)this.facecopyHeroId);
        }
        return result;
    }
}

public ComboData comboData
{
    get
    {
        ComboData result = this.battleCharacterData.comboData;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.battleCharacterData.GetComboDataOnFacecopy((int)this.facecopyHeroId);
        }
        return result;
    }
}

public int comboAttack
{
    get
    {
        int result = this.battleCharacterData.comboAttack;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.battleCharacterData.GetComboAttackOnFacecopy((int)this.facecopyHeroId);
        }
        return result;
    }
}

public List<AbilityData> abilityDataList
{
    get
    {
        List<AbilityData> result = this.battleCharacterData.abilityDataList;
        if (!this.facecopyHeroData.isNull)
        {
            result = this.facecopyHeroData.abilityDataList;
        }
        return result;
    }
}

public SpecialData.Type getSkillType1()
{
    return this.skill_type1;
}

public TagSpecialData.Type getSkillType2()
{
    return this.skill_type2;
}

public float getSkillRate1()
{
    return (float)this.skill_rate1;
}

public float getSkillRate2()
{
    return (float)this.skill_rate2;
}

public int getPatturnMax()
{
    return (int)this.patturn_max;
}

public int getMovturnMax()
{
    return (int)this.movturn_max;
}

public int getSklturnMax()
{
    return (int)this.sklturn_max;
}

public ComboData.Type getComboType()
{
    return this.combo_data_type;
}

public float getComboRate()
{
    return (float)this.combo_rate;
}

public NIKU_ENUMS.CHRAI getChrai()
{
    return this.chrai;
}

public double getAtkDir()
{
    return this.atkdir;
}

public int getDefence()
{
    return (int)this.defence;
}

public int getArmor()
{
    return (int)this.armor;
}

public int getDamageAttackUp()
{
    return (int)this.damage_attackup;
}

public float getDamageAttackUpRate()
{
    return (float)this.damage_attackup_rate;
}

public int getMyDamageAll()
{
    return (int)this.my_damage_all;
}

public int getEnemyAliveTurn()
{
    return this.enemy_alive_turn;
}

public int getEnemyCounterTurn()
{
    return (int)this.enemy_counter_turn;
}

public NIKU_ENUMS.COMBO_CHAIN getComboChain()
{
    return this.combo_chain;
}

/// <summary>
/// Armor counts only when above zero; 0 or a negative value gives false.
/// </summary>
public bool ChkArmor()
{
    if ((int)this.armor <= 0)
    {
        return false;
    }
    return true;
}

public bool isTargetChr()
{
    return SeqBattle.isTargetChr(this.getChrid());
}

public bool isTeamChr()
{
    return SeqBattle.isTeamChr(this.getChrid());
}

/// <summary>
/// Alive means the ALIVE bit is set and the character is not knocked out, the DEAD bit is not set,
/// and the character has not left.
/// </summary>
public bool isEnemyAlive
{
    get
    {
        return this.chkAliveChara(false) && !this.chkDeadChara(false) && !this.chkLeaveChara();
    }
}

public bool chkUseChara()
{
    if ((this.usests & 1UL) == 0UL)
    {
        return false;
    }
    return true;
}

/// <summary>
/// With _chrUsestsOnly the knocked out state is ignored, so a knocked out character with the ALIVE
/// bit still reads alive.
/// </summary>
public bool chkAliveChara(bool _chrUsestsOnly = false)
{
    if ((this.usests & 2UL) == 0UL || (!_chrUsestsOnly && this.IsConsideredDead))
    {
        return false;
    }
    return true;
}

/// <summary>
/// Dead by the DEAD bit, or by being knocked out unless _chrUsestsOnly is set.
/// </summary>
public bool chkDeadChara(bool _chrUsestsOnly = false)
{
    if ((this.usests & 8UL) == 0UL)
    {
        if (!_chrUsestsOnly && this.IsConsideredDead)
        {
            return true;
        }
        return false;
    }
    return true;
}

public bool chkLeaveChara()
{
    if ((this.usests & 4194304UL) == 0UL)
    {
        return false;
    }
    return true;
}

public bool chkSummonsChara()
{
    if ((this.usests & 8589934592UL) == 0UL)
    {
        return false;
    }
    return true;
}

public bool IsBomberChara()
{
    if ((this.usests & 549755813888UL) == 0UL)
    {
        return false;
    }
    return true;
}

public bool IsHaveBomb()
{
    if ((this.usests & 1099511627776UL) == 0UL)
    {
        return false;
    }
    return true;
}

public bool isAbilityAvailable()
{
    if ((this.usests & 274877906944UL) != 0UL)
    {
        return false;
    }
    return true;
}

/// <summary>
/// The mask keeps USE, DOWNDEAD, MBOSS, LBOSS, BREAKON, SKLRDY and SPBALL and clears every other
/// bit, ALIVE and DEAD included; it sets nothing.
/// </summary>
public void deadChara()
{
    this.usests &= 4378860545UL;
}

/// <summary>
/// Records the combo and its target and sets the COMBO bit that chkComboUse and isInCombo read;
/// clrComboUse undoes all three.
/// </summary>
public void setComboDataUse(ComboData.Type _combo, int target)
{
    this.combo_data_type = _combo;
    this.combo_target = target;
    this.usests |= 32UL;
}

/// <summary>
/// The mask is every bit except COMBO (32), so only that bit is cleared.
/// </summary>
public void clrComboUse()
{
    this.combo_data_type = ComboData.Type.None;
    this.combo_target = 0;
    this.usests &= 18446744073709551583UL;
}

public bool chkComboUse()
{
    if ((this.usests & 32UL) != 0UL)
    {
        return true;
    }
    return false;
}

public ComboData.Type getComboDataUseType()
{
    return this.combo_data_type;
}

public int getComboUseTarget()
{
    return this.combo_target;
}

/// <summary>
/// Sets the special ball bit, and the SKLRDY bit as well when _takeF is true.
/// </summary>
public void setSpecialBall(bool _takeF = false)
{
    this.usests |= 4294967296UL;
    if (_takeF)
    {
        this.usests |= 67108864UL;
    }
}

/// <summary>
/// The mask clears SPBALL and SKLRDY together, both bits that setSpecialBall can set.
/// </summary>
public void clrSpecialBall()
{
    this.usests &= 18446744069347475455UL;
}

public bool chkSpecialBall()
{
    if ((this.usests & 4294967296UL) != 0UL)
    {
        return true;
    }
    return false;
}

public void setKKDBall()
{
    this.usests |= 34359738368UL;
}

/// <summary>
/// The mask clears only the KKDBALL bit.
/// </summary>
public void clrKKDBall()
{
    this.usests &= 18446744039349813247UL;
}

public bool chkKKDBall()
{
    if ((this.usests & 34359738368UL) != 0UL)
    {
        return true;
    }
    return false;
}

public bool hasSpecialOrKKDBall
{
    get
    {
        return this.chkSpecialBall() || this.chkKKDBall();
    }
}

/// <summary>
/// Accepts any mask, so several bits can be set at once; a mask of 0 changes nothing.
/// </summary>
public void setStatusFlag(ulong _wkflag)
{
    this.usests |= _wkflag;
}

public void clrStatusFlag(ulong _wkflag)
{
    this.usests &= ~_wkflag;
}

/// <summary>
/// True if any bit of the mask is set, not all of them; a mask of 0 always gives false.
/// </summary>
public bool chkStatusFlag(ulong _wkflag)
{
    if ((this.usests & _wkflag) != 0UL)
    {
        return true;
    }
    return false;
}

public bool isInCombo
{
    get
    {
        return this.chkStatusFlag(32UL);
    }
}

public bool isInComboAttack
{
    get
    {
        return this.chkStatusFlag(128UL);
    }
}

/// <summary>
/// Read from the combo setting for the current combo type, which follows the face copy through
/// comboData.
/// </summary>
public int comboUsableCountInTurn
{
    get
    {
        return ComboClasses.GetComboSetting(this.comboData.comboType).GetUsableCountInTurn(this.comboData);
    }
}

/// <summary>
/// True once the count used in this turn reaches the usable count; ClearComboUsedCount reopens the
/// combo. The count is not part of the save stream.
/// </summary>
public bool isComboUsed
{
    get
    {
        return this.comboUsedCountInThisTurn >= this.comboUsableCountInTurn;
    }
}

public int comboUsedCountInThisTurn { get; set; }

public void IncrementComboUsedCount()
{
    this.comboUsedCountInThisTurn++;
}

public void ClearComboUsedCount()
{
    this.comboUsedCountInThisTurn = 0;
}

public bool isInKnockback
{
    get
    {
        return this.chkStatusFlag(256UL);
    }
}

public bool isMBoss
{
    get
    {
        return this.chkStatusFlag(2048UL);
    }
}

public bool isLBoss
{
    get
    {
        return this.chkStatusFlag(4096UL);
    }
}

public bool isBoss
{
    get
    {
        return this.isLBoss || this.isMBoss;
    }
}

public bool isBreakOn
{
    get
    {
        return this.chkStatusFlag(16777216UL);
    }
}

/// <summary>
/// Any chrid from 4 up, without checking any team or status bits.
/// </summary>
public bool isPVEEnemy
{
    get
    {
        return 4 <= this.chrid;
    }
}

public bool isInHitStop
{
    get
    {
        return this.chkStatusFlag(8192UL);
    }
}

public bool isInExDamage
{
    get
    {
        return this.chkStatusFlag(16384UL);
    }
}

public bool isInCounter
{
    get
    {
        return this.chkStatusFlag(1073741824UL);
    }
}

public bool isInCounterExe
{
    get
    {
        return this.chkStatusFlag(1048576UL);
    }
}

public bool isInSkill
{
    get
    {
        return this.chkStatusFlag(4UL);
    }
}

public bool isWeakPointShown
{
    get
    {
        return this.chkStatusFlag(2097152UL);
    }
}

/// <summary>
/// Parsed as (JellyBody or SunaJigoku) and count above 0, so only those two ability types with
/// turns left give true.
/// </summary>
public bool isStopAbility
{
    get
    {
        return this.stopAbilityType == Niku.Models.Data.AbilityData.Type.JellyBody | this.stopAbilityType == Niku.Models.Data.AbilityData.Type.SunaJigoku && (int)this.ability_stop_cnt > 0;
    }
}

public bool isStopAbilityActive
{
    get
    {
        return (int)this.ability_stop_cnt > 0;
    }
}

/// <summary>
/// Lowers the stop count by one and never below 0.
/// </summary>
public void updateAbilityStopCnt()
{
    if ((int)this.ability_stop_cnt > 0)
    {
        this.ability_stop_cnt--;
    }
}

/// <summary>
/// Every call lowers skillcnt by one with no floor. For COM characters the enemy turn also
/// advances, except while the round turn number is 0, so initial setup does not count as an enemy
/// turn.
/// </summary>
public void updateSkillCnt()
{
    this.skillcnt = (shielded_int)((int)this.skillcnt - 1);
    bool init_F = false;
    if ((int)SeqBattle.Instance.G_RoundTurnNum == 0)
    {
        init_F = true;
    }
    if (SeqBattle.ChkCharaCom(this.chrid) && !init_F)
    {
        this.updateEnemyAliveTurn();
    }
}

/// <summary>
/// Wraps around: a count of 0 goes to -1 and is set to 7.
/// </summary>
public void updateActCnt()
{
    this.skillcnt--;
    if ((int)this.skillcnt < 0)
    {
        this.skillcnt = new shielded_int(7);
    }
}

/// <summary>
/// Subtracts _val and stops at 0. Example: 5 minus 2 gives 3, while 2 minus 5 and 3 minus 3 both
/// give 0.
/// </summary>
public void updateSkillCntValue(shielded_int _val)
{
    if ((int)this.skillcnt > (int)_val)
    {
        this.skillcnt = (shielded_int)((int)this.skillcnt - (int)_val);
    }
    else
    {
        this.skillcnt = new shielded_int(0);
    }
}

/// <summary>
/// Adds without a cap, so the count can go above its starting 99.
/// </summary>
public void SkillCntGainValue(shielded_int _val)
{
    this.skillcnt = (shielded_int)((int)this.skillcnt + (int)_val);
}

public void updatePatternCntEN()
{
    this.patterncnt--;
}

/// <summary>
/// Multiplies with no cap; ResetAllStatusBuffDebuff does not touch it, and it is not in the save
/// stream.
/// </summary>
public void SetBuffRopeBoostAbilityCoef(shielded_float _f)
{
    Debug.Log("SetBuffRopeBoostAbilityCoef _f=" + _f);
    this.buff_rope_boost_ability_coef = (shielded_float)((float)this.buff_rope_boost_ability_coef * (float)_f);
}

public float GetBuffRopeBoostAbilityCoef()
{
    return (float)this.buff_rope_boost_ability_coef;
}

/// <summary>
/// Stacks by multiplying, capped at 5. Example: 2 times 3 gives 6, stored as 5.
/// ChkBuffPowerComboCoef tells the caller whether room is left below the cap.
/// </summary>
public void SetBuffPowerComboCoef(shielded_float _f)
{
    Debug.Log("SetBuffPowerComboCoef _f=" + _f);
    this.buff_power_combo_coef = (shielded_float)((float)this.buff_power_combo_coef * (float)_f);
    if ((float)this.buff_power_combo_coef > 5f)
    {
        this.buff_power_combo_coef = new shielded_float(5f);
    }
}

public float GetBuffPowerComboCoef()
{
    return (float)this.buff_power_combo_coef;
}

public bool ChkBuffPowerComboCoef()
{
    return (float)this.buff_power_combo_coef < 5f;
}

/// <summary>
/// Adds up to the 15000 cap and returns the amount actually added. Example: at 14000, adding 2000
/// adds and returns 1000; at the cap it returns 0. A negative _spd is applied in full.
/// </summary>
public double SetBuffSpeedComboCoef(double _spd)
{
    double d_val = 0.0;
    if (this.buff_speed_combo_coef + _spd > 15000.0)
    {
        d_val = 15000.0 - this.buff_speed_combo_coef;
        if (d_val < 0.0)
        {
            d_val = 0.0;
        }
    }
    else
    {
        d_val = _spd;
    }
    this.buff_speed_combo_coef += d_val;
    return d_val;
}

public double GetBuffSpeedComboCoef()
{
    return this.buff_speed_combo_coef;
}

public bool ChkBuffSpeedComboCoef()
{
    return this.buff_speed_combo_coef < 15000.0;
}

/// <summary>
/// Only a coefficient smaller than the current one replaces it, together with its count; otherwise
/// the call does nothing, count and super flag included.
/// </summary>
public void SetBuffDefenceupComboCoef(shielded_float _f, shielded_int _cnt, bool _isSuper = false)
{
    if ((float)_f < (float)this.buff_defenceup_combo_coef)
    {
        this.buff_defenceup_combo_coef = _f;
        this.buff_defenceup_combo_count = _cnt;
        if (_isSuper)
        {
            this.isSuperDefenseBoost = _isSuper;
        }
    }
}

/// <summary>
/// Counts down and, at 0, puts the coefficient back to 1. A coefficient set with count 0 is removed
/// at the next tick.
/// </summary>
public void UpdateBuffDefenceupComboCnt()
{
    if ((int)this.buff_defenceup_combo_count > 0)
    {
        this.buff_defenceup_combo_count = (shielded_int)((int)this.buff_defenceup_combo_count - 1);
    }
    if ((int)this.buff_defenceup_combo_count <= 0)
    {
        this.buff_defenceup_combo_count = new shielded_int(0);
        this.buff_defenceup_combo_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Setting the copied hero makes RingStatus recompute this character's skills, so the data
/// properties that switch on facecopyHeroData and the skills agree.
/// </summary>
public void SetFaceCopyInfo(shielded_int heroId, shielded_int sdCharacterId)
{
    this.facecopyHeroId = heroId;
    this.facecopySdCharacterId = sdCharacterId;
    RingStatus.Instance._setCharaSkill(this.chrid);
}

/// <summary>
/// Nothing happens when no copy is set; otherwise both ids go to 0 and the skills are recomputed
/// again.
/// </summary>
public void ClearFaceCopyHeroId()
{
    if ((int)this.facecopyHeroId != 0)
    {
        this.facecopyHeroId = new shielded_int(0);
        this.facecopySdCharacterId = new shielded_int(0);
        RingStatus.Instance._setCharaSkill(this.chrid);
    }
}

/// <summary>
/// Same tick as the other Update...Cnt methods: a positive count is lowered by one, and at 0 the
/// item coefficient returns to 1. Example: count 2 keeps the buff for one tick and drops it on the
/// second.
/// </summary>
public void UpdateBuffPowerItemCnt()
{
    if ((int)this.buff_power_item_count > 0)
    {
        this.buff_power_item_count = (shielded_int)((int)this.buff_power_item_count - 1);
    }
    if ((int)this.buff_power_item_count <= 0)
    {
        this.buff_power_item_count = new shielded_int(0);
        this.buff_power_item_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Stacks by multiplying, capped at 1.5; the count is set separately by the caller.
/// </summary>
public void SetBuffPowerItemCoef(float _f)
{
    this.buff_power_item_coef = (shielded_float)((float)this.buff_power_item_coef * _f);
    if ((float)this.buff_power_item_coef > 1.5f)
    {
        this.buff_power_item_coef = new shielded_float(1.5f);
    }
}

public void UpdateBuffPowerKKDCnt()
{
    if ((int)this.buff_power_kkd_count > 0)
    {
        this.buff_power_kkd_count = (shielded_int)((int)this.buff_power_kkd_count - 1);
    }
    if ((int)this.buff_power_kkd_count <= 0)
    {
        this.buff_power_kkd_count = new shielded_int(0);
        this.buff_power_kkd_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Same tick as UpdateBuffPowerItemCnt, for the ability power buff.
/// </summary>
public void UpdateBuffPowerAbilityCnt()
{
    if ((int)this.buff_power_ability_count > 0)
    {
        this.buff_power_ability_count = (shielded_int)((int)this.buff_power_ability_count - 1);
    }
    if ((int)this.buff_power_ability_count <= 0)
    {
        this.buff_power_ability_count = new shielded_int(0);
        this.buff_power_ability_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Assigns rather than stacks, capping the value at 2; a value below 1 is stored as given.
/// </summary>
public void SetBuffAttrCoefCoef(float _buff_attrcoef = 2f)
{
    this.buff_attrcoef_coef = (shielded_float)Mathf.Min(_buff_attrcoef, 2f);
}

public float GetBuffAttrCoefCoef()
{
    return (float)this.buff_attrcoef_coef;
}

/// <summary>
/// Same tick pattern, for the attribute coefficient.
/// </summary>
public void UpdateBuffAttrCoefCnt()
{
    if ((int)this.buff_attrcoef_count > 0)
    {
        this.buff_attrcoef_count = (shielded_int)((int)this.buff_attrcoef_count - 1);
    }
    if ((int)this.buff_attrcoef_count <= 0)
    {
        this.buff_attrcoef_count = new shielded_int(0);
        this.buff_attrcoef_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Assigns the debuff rather than multiplying it, so a new debuff replaces an older one; the
/// default halves attack through getAtkRate.
/// </summary>
public void SetDebuffPowerCoef(float _debuff_pow = 0.5f)
{
    this.debuff_power_coef = (shielded_float)_debuff_pow;
}

public float GetDebuffPowerCoef()
{
    return (float)this.debuff_power_coef;
}

/// <summary>
/// Same tick pattern, for the power debuff.
/// </summary>
public void UpdateDebuffPowerCnt()
{
    if ((int)this.debuff_power_count > 0)
    {
        this.debuff_power_count = (shielded_int)((int)this.debuff_power_count - 1);
    }
    if ((int)this.debuff_power_count <= 0)
    {
        this.debuff_power_count = new shielded_int(0);
        this.debuff_power_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Assigns the speed debuff, replacing any earlier value.
/// </summary>
public void SetDebuffSpeedCoef(float _debuff_spd = 0.1f)
{
    this.debuff_speed_coef = (shielded_float)_debuff_spd;
}

public float GetDebuffSpeedCoef()
{
    return (float)this.debuff_speed_coef;
}

/// <summary>
/// Counts down to 0 and resets the coefficient once the count is 0, including when it already was.
/// </summary>
public void UpdateDebuffSpeedCnt()
{
    this.debuff_speed_count = (shielded_int)Mathf.Max((int)this.debuff_speed_count - 1, 0);
    if ((int)this.debuff_speed_count == 0)
    {
        this.debuff_speed_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Same tick pattern, for the special move power buff.
/// </summary>
public void UpdateBuffPowerSpCnt()
{
    if ((int)this.buff_power_sp_count > 0)
    {
        this.buff_power_sp_count = (shielded_int)((int)this.buff_power_sp_count - 1);
    }
    if ((int)this.buff_power_sp_count <= 0)
    {
        this.buff_power_sp_count = new shielded_int(0);
        this.buff_power_sp_coef = new shielded_float(1f);
    }
}

public shielded_float buff_power_sp_coef
{
    get
    {
        return this._buff_power_sp_coef;
    }
    set
    {
        this._buff_power_sp_coef = value;
    }
}

/// <summary>
/// Same tick pattern, for the special move defence buff, writing the backing field directly.
/// </summary>
public void UpdateBuffDefenseSpCnt()
{
    if ((int)this.buff_defence_sp_count > 0)
    {
        this.buff_defence_sp_count = (shielded_int)((int)this.buff_defence_sp_count - 1);
    }
    if ((int)this.buff_defence_sp_count <= 0)
    {
        this.buff_defence_sp_count = new shielded_int(0);
        this._buff_defence_sp_coef = new shielded_float(1f);
    }
}

public shielded_float buff_defence_sp_coef
{
    get
    {
        return this._buff_defence_sp_coef;
    }
    set
    {
        this._buff_defence_sp_coef = value;
    }
}

/// <summary>
/// Same tick pattern, for the rakurai power buff.
/// </summary>
public void UpdateBuffPowerRakuraiCnt()
{
    if ((int)this.buff_power_rakurai_count > 0)
    {
        this.buff_power_rakurai_count = (shielded_int)((int)this.buff_power_rakurai_count - 1);
    }
    if ((int)this.buff_power_rakurai_count <= 0)
    {
        this.buff_power_rakurai_count = new shielded_int(0);
        this.buff_power_rakurai_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Assigns the giant coefficient; nothing here counts it down, and ResetAllStatusBuffDebuff leaves
/// it as it is.
/// </summary>
public void SetBuffPowerGiantCoef(float _coef)
{
    this.buff_power_giant_coef = (shielded_float)_coef;
}

/// <summary>
/// Same tick pattern, for the makibishi power buff.
/// </summary>
public void UpdateBuffPowerMakibishiCnt()
{
    if ((int)this.buff_power_makibishi_count > 0)
    {
        this.buff_power_makibishi_count = (shielded_int)((int)this.buff_power_makibishi_count - 1);
    }
    if ((int)this.buff_power_makibishi_count <= 0)
    {
        this.buff_power_makibishi_count = new shielded_int(0);
        this.buff_power_makibishi_coef = new shielded_float(1f);
    }
}

/// <summary>
/// Clears the item, kkd, ability, attribute, rakurai, makibishi and special power buffs and both
/// debuffs; the rope, combo, defence, special defence and giant coefficients are left as they are.
/// </summary>
public void ResetAllStatusBuffDebuff()
{
    this.buff_power_item_count = new shielded_int(0);
    this.buff_power_item_coef = new shielded_float(1f);
    this.buff_power_kkd_count = new shielded_int(0);
    this.buff_power_kkd_coef = new shielded_float(1f);
    this.buff_power_ability_count = new shielded_int(0);
    this.buff_power_ability_coef = new shielded_float(1f);
    this.buff_attrcoef_count = new shielded_int(0);
    this.buff_attrcoef_coef = new shielded_float(1f);
    this.debuff_power_count = new shielded_int(0);
    this.debuff_power_coef = new shielded_float(1f);
    this.debuff_speed_count = new shielded_int(0);
    this.debuff_speed_coef = new shielded_float(1f);
    this.buff_power_rakurai_count = new shielded_int(0);
    this.buff_power_rakurai_coef = new shielded_float(1f);
    this.buff_power_makibishi_count = new shielded_int(0);
    this.buff_power_makibishi_coef = new shielded_float(1f);
    this.buff_power_sp_count = new shielded_int(0);
    this.buff_power_sp_coef = new shielded_float(1f);
}

/// <summary>
/// Clears only the two debuffs, for effects that remove debuffs but keep buffs.
/// </summary>
public void ResetAllStatusDebuff()
{
    this.debuff_power_count = new shielded_int(0);
    this.debuff_power_coef = new shielded_float(1f);
    this.debuff_speed_count = new shielded_int(0);
    this.debuff_speed_coef = new shielded_float(1f);
}

/// <summary>
/// True while either debuff still has turns left.
/// </summary>
public bool CheckDebuffCnt()
{
    return (int)this.debuff_power_count > 0 || (int)this.debuff_speed_count > 0;
}

public void updateEnemyAliveTurn()
{
    this.enemy_alive_turn++;
}

/// <summary>
/// Splits the ring into quadrants at stage block 10, with block 10 counting as left or lower here.
/// </summary>
public NIKU_ENUMS.RING_AREA GetRingArea()
{
    int stg_x = NikuMath.PostoStageBlockX(this.nowpos.x);
    int stg_y = NikuMath.PostoStageBlockY(this.nowpos.y);
    NIKU_ENUMS.RING_AREA area;
    if (stg_x <= 10)
    {
        if (stg_y <= 10)
        {
            area = NIKU_ENUMS.RING_AREA.LD;
        }
        else
        {
            area = NIKU_ENUMS.RING_AREA.LU;
        }
    }
    else
    {
        if (stg_y <= 10)
        {
            area = NIKU_ENUMS.RING_AREA.RD;
        }
        else
        {
            area = NIKU_ENUMS.RING_AREA.RU;
        }
    }
    return area;
}

/// <summary>
/// Same split, but block 10 counts as right or upper here, so a character on block 10 can fall in
/// different quadrants in the two methods.
/// </summary>
public CanvasPatternData.Position GetCharaRingArea()
{
    int stg_x = NikuMath.PostoStageBlockX(this.nowpos.x);
    int stg_y = NikuMath.PostoStageBlockY(this.nowpos.y);
    CanvasPatternData.Position re_pos;
    if (stg_x < 10)
    {
        if (stg_y < 10)
        {
            re_pos = CanvasPatternData.Position.LowerLeft;
        }
        else
        {
            re_pos = CanvasPatternData.Position.UpperLeft;
        }
    }
    else
    {
        if (stg_y < 10)
        {
            re_pos = CanvasPatternData.Position.LowerRight;
        }
        else
        {
            re_pos = CanvasPatternData.Position.UpperRight;
        }
    }
    return re_pos;
}

/// <summary>
/// Picks a new main weak point at random and moves every extra weak point by the same jump count
/// that takes the old main id to the new one, through WeakPointIDExtension.Jump.
/// </summary>
public NIKU_ENUMS.WeakPointID UpdateWeakID()
{
    int random = (int)NikuMath.GetRandLogic(8, 0, true);
    int jump_num = WeakPointIDExtension.GetNumberOfJumpTo(this.G_WeakID, (NIKU_ENUMS.WeakPointID)random);
    this.G_WeakID = (NIKU_ENUMS.WeakPointID)random;
    // AdditionalWeakIDs builds a new list when the query is created, so clearing the dictionary on
    // the next line does not empty the ids being jumped.
    IEnumerable<NIKU_ENUMS.WeakPointID> jumpedNewIDs = from _wId in this.AdditionalWeakIDs
    select WeakPointIDExtension.Jump(_wId, jump_num);
    this.ResetAdditionalWeakDict();
    jumpedNewIDs.ForEach((NIKU_ENUMS.WeakPointID _wId) =>
    {
        this.G_AdditionalWeakIDs[_wId] = true;
    });
    return this.G_WeakID;
}

public NIKU_ENUMS.WeakPointID GetWeakID()
{
    return this.G_WeakID;
}

/// <summary>
/// The offset table is indexed by the weak point id value.
/// </summary>
public Vector2 GetWeakDispPos()
{
    return NIKU_DATA.WeakDispOffsetPos[(int)this.G_WeakID];
}

/// <summary>
/// The world hit position is the character position plus the table offset scaled by chrScale, so
/// larger characters have their weak points further out.
/// </summary>
public Vector2 GetWeakHitPos()
{
    float chrScale = this.chrScale;
    Vector2 weakHitOffsetPos = NIKU_DATA.WeakHitOffsetPos[(int)this.G_WeakID];
    weakHitOffsetPos = new Vector2(this.nowpos.x + weakHitOffsetPos.x * chrScale, this.nowpos.y + weakHitOffsetPos.y * chrScale);
    return weakHitOffsetPos;
}

/// <summary>
/// At zero the extra weak points are cleared at once and the ball plays its fade out;
/// G_AdditionalWeakFadingOut stays true until the fade callback runs. Calling again at zero repeats
/// the fade.
/// </summary>
public void DecreaseAdditionalWeakTurn()
{
    this.G_AdditionalWeakTurn--;
    if (this.G_AdditionalWeakTurn <= 0)
    {
        this.G_AdditionalWeakTurn = 0;
        this.G_AdditionalWeakFadingOut = true;
        this.chrBall.AdditionalWeakPointFadesOut(delegate
 {
    this.G_AdditionalWeakFadingOut = false;
});
        this.ResetAdditionalWeakDict();
    }
}

/// <summary>
/// Write-only; negative turns are stored as 0.
/// </summary>
public int AdditionalWeakTurn
{
    set
    {
        int turn = (value <= 0) ? 0 : value;
        this.G_AdditionalWeakTurn = turn;
    }
}

/// <summary>
/// Clears the extra weak points and their turns and hides them on the ball straight away, with no
/// fade.
/// </summary>
public void ClearAdditionalWeak()
{
    this.ResetAdditionalWeakDict();
    this.G_AdditionalWeakTurn = 0;
    this.chrBall.SetAdditionalWeakOFF();
}

private void ResetAdditionalWeakDict()
{
    for (NIKU_ENUMS.WeakPointID v = NIKU_ENUMS.WeakPointID.UL; v < NIKU_ENUMS.WeakPointID.CNT; v++)
    {
        this.G_AdditionalWeakIDs[v] = false;
    }
}

/// <summary>
/// The turn count is set even when the id is rejected. An id equal to the main weak point or
/// already added gives false and changes nothing else.
/// </summary>
public bool AddAdditionalWeak(int _turn, NIKU_ENUMS.WeakPointID _weakId)
{
    this.G_AdditionalWeakTurn = _turn;
    if (this.G_WeakID == _weakId || this.G_AdditionalWeakIDs[_weakId])
    {
        return false;
    }
    this.G_AdditionalWeakIDs[_weakId] = true;
    return true;
}

/// <summary>
/// Because of the &amp;&amp; the calls stop at the first rejected id: the ids after it are neither
/// added nor checked, and the result is false.
/// </summary>
public bool AddAdditionalWeaks(int _turn, params NIKU_ENUMS.WeakPointID[] _weakIds)
{
    bool allClear = true;
    _weakIds.ForEach((NIKU_ENUMS.WeakPointID _weakId) =>
    {
        allClear = (allClear && this.AddAdditionalWeak(_turn, _weakId));
    });
    return allClear;
}

/// <summary>
/// Counts only the ids flagged true, at most eight.
/// </summary>
public int AdditionalWeakNumber
{
    get
    {
        return Enumerable.Count<KeyValuePair<NIKU_ENUMS.WeakPointID, bool>>(this.G_AdditionalWeakIDs, (KeyValuePair<NIKU_ENUMS.WeakPointID, bool> kvp) => kvp.Value);
    }
}

/// <summary>
/// A new list in enum order on every access; changing it does not change the dictionary.
/// </summary>
public List<NIKU_ENUMS.WeakPointID> AdditionalWeakIDs
{
    get
    {
        return new List<NIKU_ENUMS.WeakPointID>(from kvp in this.G_AdditionalWeakIDs
        where kvp.Value
        select kvp.Key);
    }
}

public List<Vector2> AdditionalWeakDispPos
{
    get
    {
        return this.AdditionalWeakIDs.Select((NIKU_ENUMS.WeakPointID weakId) => NIKU_DATA.WeakDispOffsetPos[(int)weakId]).ToList<Vector2>();
    }
}

public List<Vector2> AdditionalWeakHitPos
{
    get
    {
        return this.AdditionalWeakIDs.Select(delegate (NIKU_ENUMS.WeakPointID weakId)
        {
            float chrScale = this.chrScale;
            Vector2 weakHitOffsetPos = NIKU_DATA.WeakHitOffsetPos[(int)weakId];
            weakHitOffsetPos = new Vector2(this.nowpos.x + weakHitOffsetPos.x * chrScale, this.nowpos.y + weakHitOffsetPos.y * chrScale);
            return weakHitOffsetPos;
        }).ToList<Vector2>();
    }
}

/// <summary>
/// Rotation per extra weak point, in the same order as AdditionalWeakDispPos and
/// AdditionalWeakHitPos.
/// </summary>
public List<float> AdditionalWeakDispRot
{
    get
    {
        return this.AdditionalWeakIDs.Select((NIKU_ENUMS.WeakPointID weakId) => NIKU_DATA.WeekPointAngle[(int)weakId]).ToList<float>();
    }
}

/// <summary>
/// The main weak point first, then the extra ones in enum order.
/// </summary>
public List<Vector2> AllWeakHitPos
{
    get
    {
        List<Vector2> result = new List<Vector2>
        {
        this.GetWeakHitPos()
        };
        result.AddRange(this.AdditionalWeakHitPos);
        return result;
    }
}

public void IncWeakHitCnt()
{
    this.G_WeakHitCnt = (shielded_int)((int)this.G_WeakHitCnt + 1);
}

public int GetWeakHitCnt()
{
    return (int)this.G_WeakHitCnt;
}

public void ClrWeakHitCnt()
{
    this.G_WeakHitCnt = new shielded_int(0);
}

/// <summary>
/// ClrStealChrID writes -1, the value for no slot.
/// </summary>
public void SetStealChrID(int _slotid)
{
    this.G_StealChrID = (shielded_int)_slotid;
}

public int GetStealChrID()
{
    return (int)this.G_StealChrID;
}

public void ClrStealChrID()
{
    this.G_StealChrID = new shielded_int(-1);
}

public bool isPlayer
{
    get
    {
        return 0 <= this.chrid && this.chrid < 4;
    }
}

public bool IsInEvasion
{
    get
    {
        return this.G_IsInEvasion;
    }
}

/// <summary>
/// True while evasion uses are left, whether or not an evasion is running.
/// </summary>
public bool ChkEvasionLimit()
{
    return (this.EvasionUsageLimit > 0) ? true : false;
}

/// <summary>
/// Starts only when no evasion runs and a use is left, spending one use; a second call while
/// evading does nothing and keeps the first attacker.
/// </summary>
public void SetEvade(int atkId)
{
    if (!this.G_IsInEvasion && this.G_EvasionUsageLimit > 0)
    {
        this.G_IsInEvasion = true;
        this.G_EvasionActivator = atkId;
        this.G_EvasionUsageLimit--;
        this.chrBall.PlayEvasionStartEffect();
    }
}

/// <summary>
/// Only the attacker that started the evasion ends it; a call with another id does nothing.
/// </summary>
public void ClearEvade(int atkId)
{
    if (this.G_EvasionActivator == atkId)
    {
        this.G_IsInEvasion = false;
        this.G_EvasionActivator = -1;
        this.chrBall.PlayEvasionFinishEffect();
    }
}

/// <summary>
/// Ends any evasion whatever its attacker and plays the finish effect even when none was running.
/// </summary>
public void TurnEndClearEvade()
{
    this.G_IsInEvasion = false;
    this.G_EvasionActivator = -1;
    this.chrBall.PlayEvasionFinishEffect();
}

public bool ChkStunEvasionLimit()
{
    return (this.StunEvasionUsageLimit > 0) ? true : false;
}

/// <summary>
/// Spends one stun evasion use if any is left; atkId is not used.
/// </summary>
public void SetStunEvade(int atkId)
{
    if (this.StunEvasionUsageLimit > 0)
    {
        this.StunEvasionUsageLimit--;
    }
}

/// <summary>
/// The raw rate, maximum and uses left are set by callers; UseInitialAttackBuff spends one use,
/// which lowers InitialAttackBuffRate.
/// </summary>
public bool ChkInitialAttackBuffLimit()
{
    return ((int)this.initialAttackBuffTurnUsageLeft > 0) ? true : false;
}

public void UseInitialAttackBuff()
{
    if ((int)this.initialAttackBuffTurnUsageLeft > 0)
    {
        this.initialAttackBuffTurnUsageLeft--;
    }
}

/// <summary>
/// Attacker id of the running evasion; -1 means none.
/// </summary>
private int G_EvasionActivator = -1;

/// <summary>
/// Replaced in the constructor by a dictionary that holds all eight ids.
/// </summary>
private Dictionary<NIKU_ENUMS.WeakPointID, bool> G_AdditionalWeakIDs = new Dictionary<NIKU_ENUMS.WeakPointID, bool>();

/// <summary>
/// Whether the sprite is shown. It changes as soon as a hide or show animation starts, while
/// IsInInvisibleAnimation stays true until the ball calls back.
/// </summary>
private bool _isCurrentlyVisible = true;

/// <summary>
/// Sets the turns, marks the sprite hidden and starts the hide animation and a 1.5 second status
/// text; the animation flag clears when the ball reports the end.
/// </summary>
public void SetInvisible(int _turn)
{
    this.G_InvisibleTurn = _turn;
    this.IsAlreadyMadeInvisible = true;
    this.IsInInvisibleAnimation = true;
    this._isCurrentlyVisible = false;
    this.chrBall.ToInvisible(delegate
    {
        this.IsInInvisibleAnimation = false;
});
    this.chrBall.StartCoroutine(SeqBattle.PlayStatusChangeText(NIKU_ENUMS.CHRBUFFTYPE.INVISIBLETEXT, 1.5f));
}

/// <summary>
/// Does nothing unless invisible turns are left. With _reduceInvisibleTurn one turn is spent first;
/// a hidden state not yet shown starts the hide animation, and a last turn spent this way starts
/// the show animation. Example: 1 turn left becomes 0, so the show animation plays and
/// IsAlreadyMadeInvisible is cleared in its callback.
/// </summary>
public void UpdateInvisibleDisplay(bool _reduceInvisibleTurn = false)
{
    if (this.IsInvisible)
    {
        if (_reduceInvisibleTurn)
        {
            this.G_InvisibleTurn--;
        }
        if (this.IsInvisible && !this.IsAlreadyMadeInvisible)
        {
            this.IsAlreadyMadeInvisible = true;
            this.IsInInvisibleAnimation = true;
            this._isCurrentlyVisible = false;
            this.chrBall.ToInvisible(delegate
   {
       this.IsInInvisibleAnimation = false;
});
        }
        else if (!this.IsInvisible && this.IsAlreadyMadeInvisible)
        {
            this.IsInInvisibleAnimation = true;
            this._isCurrentlyVisible = true;
            this.chrBall.ToVisible(delegate
   {
       this.IsInInvisibleAnimation = false;
       this.IsAlreadyMadeInvisible = false;
});
        }
    }
}

/// <summary>
/// A coroutine that waits one fixed update, then shows a hidden sprite when asked to, and waits for
/// the animation before clearing IsAlreadyMadeInvisible. G_InvisibleTurn is left as it is, so
/// IsInvisible stays true.
/// </summary>
public IEnumerator TurnStartUpdateVisible(bool _removeInvisibility)
{
    yield return YieldInstructionCache.WaitForFixedUpdate;
    if (this.IsInvisible && !this._isCurrentlyVisible)
    {
        if (_removeInvisibility || !this.IsInvisible)
        {
            this.IsInInvisibleAnimation = true;
            this._isCurrentlyVisible = true;
            this.chrBall.ToVisible(delegate
   {
       this.IsInInvisibleAnimation = false;
});
            yield return this.chrBall.WaitWhileFixedUpdate(() => this.IsInInvisibleAnimation);
            this.IsAlreadyMadeInvisible = false;
        }
    }
    yield break;
}

/// <summary>
/// A coroutine for alive characters with the strong face technique: it plays the gankyou animation
/// when the technique is active and the character's team is defending, and clears it otherwise.
/// </summary>
public IEnumerator UpdateGankyouAnimIfNeeded()
{
    yield return YieldInstructionCache.WaitForFixedUpdate;
    if (this.isEnemyAlive && this.HasStrongFaceTechnique())
    {
        if (this.IsStrongFaceTechniqueActive() && SeqBattle.GetTeamDefence() == this.team)
        {
            yield return this.chrBall.StartCoroutine(this.chrBall.SetGankyouAnim());
        }
        else
        {
            yield return this.chrBall.StartCoroutine(this.chrBall.ClearGankyouAnim());
        }
    }
    yield break;
}

/// <summary>
/// An IEnumerable, not an IEnumerator, so it must be enumerated by the caller; it clears the
/// gankyou animation for alive characters with the technique.
/// </summary>
public IEnumerable ClearGankyouAnimIfNeeded()
{
    yield return YieldInstructionCache.WaitForFixedUpdate;
    if (this.isEnemyAlive && this.HasStrongFaceTechnique())
    {
        yield return this.chrBall.StartCoroutine(this.chrBall.ClearGankyouAnim());
    }
    yield break;
}

/// <summary>
/// Also false while knocked out, which the animated version above does not test.
/// </summary>
public bool isStrongFaceTechniqueOn
{
    get
    {
        return this.IsStrongFaceTechniqueActive() && SeqBattle.GetTeamDefence() == this.team && !this.IsKnockedOut;
    }
}

/// <summary>
/// The instant version of UpdateGankyouAnimIfNeeded, using isStrongFaceTechniqueOn and so also
/// turning it off for a knocked out character.
/// </summary>
public void UpdateGankyouIfNeeded()
{
    if (this.isEnemyAlive && this.HasStrongFaceTechnique())
    {
        if (this.isStrongFaceTechniqueOn)
        {
            this.chrBall.SetGankyou();
        }
        else
        {
            this.chrBall.ClearGankyou();
        }
    }
}

public void ClearGankyouIfNeeded()
{
    if (this.isEnemyAlive && this.HasStrongFaceTechnique())
    {
        this.chrBall.ClearGankyou();
    }
}

/// <summary>
/// Flips isMadnessMaskOn on every run, then plays the on or off animation to match, so consecutive
/// calls alternate. The flip only happens for alive characters with the mask, and isMadnessMaskOn
/// is in the save stream.
/// </summary>
public IEnumerator UpdateMadnessMaskIfNeeded()
{
    yield return YieldInstructionCache.WaitForFixedUpdate;
    if (this.isEnemyAlive && this.HasMadnessMask())
    {
        this.ToggleMadnessMaskOnOffIfNeeded();
        if (this.isMadnessMaskActive)
        {
            yield return this.chrBall.StartCoroutine(this.chrBall.MadnessMaskOn());
        }
        else
        {
            yield return this.chrBall.StartCoroutine(this.chrBall.MadnessMaskOff());
        }
    }
    yield break;
}

/// <summary>
/// Spends one use when any is left and never goes below 0.
/// </summary>
public void ServeJustice()
{
    if (this.CanServeJustice)
    {
        this.G_DutyOfJusticeCnt--;
        this.G_DutyOfJusticeCnt = Math.Max(0, this.G_DutyOfJusticeCnt);
    }
}

/// <summary>
/// Zero and negative counts both store 0.
/// </summary>
public void SetNumberOfJusticeToServe(int _count)
{
    if (_count <= 0)
    {
        this.G_DutyOfJusticeCnt = 0;
    }
    else
    {
        this.G_DutyOfJusticeCnt = _count;
    }
}

public void ToggleMadnessMaskOnOffIfNeeded()
{
    this.isMadnessMaskOn = !this.isMadnessMaskOn;
}

public bool isMadnessMaskActive
{
    get
    {
        return this.HasMadnessMask() && this.isMadnessMaskOn;
    }
}

public bool hasMadnessMaskAndInActive
{
    get
    {
        return this.HasMadnessMask() && !this.isMadnessMaskOn;
    }
}

/// <summary>
/// Doubles attack while the mask is both owned and on; getAtkRate multiplies this in,
/// getComboAtkRate does not.
/// </summary>
public float madnessMaskAttackRate
{
    get
    {
        return this.isMadnessMaskActive ? 2f : 1f;
    }
}

/// <summary>
/// Lowers the limit by one and floors it at 0.
/// </summary>
public void UseInitialSpeedBoost()
{
    this.G_InitialSpeedBoostUsageLimit--;
    if (this.G_InitialSpeedBoostUsageLimit < 0)
    {
        this.G_InitialSpeedBoostUsageLimit = 0;
    }
}

/// <summary>
/// IsKnockedOut feeds IsConsideredDead, so after this call chkAliveChara and isEnemyAlive are false
/// even though the usests bits are unchanged.
/// </summary>
public void SetKnockedOut()
{
    this.IsKnockedOut = true;
    this.chrBall.StartKnockedDownEffect();
}

public void ClearKnockedOut()
{
    this.IsKnockedOut = false;
    this.chrBall.ClearKnockedDownEffect();
}

/// <summary>
/// Lowers the bomb count by one, never below 0.
/// </summary>
public void UpdateBomberCount()
{
    if ((int)this.BombCount > 0)
    {
        this.BombCount--;
    }
}

/// <summary>
/// True once a character holding a bomb has no bomb count left.
/// </summary>
public bool IsDropBomb()
{
    return this.chkStatusFlag(1099511627776UL) && (int)this.BombCount <= 0;
}

/// <summary>
/// Reads fields in exactly the order SaveState writes them, so any field added or moved must change
/// both methods in the same place. Each Read gets the current local value as the expected value and
/// a callback that logs a desync through BattleLogger. Fields outside the stream, such as lastpos,
/// movspd, the combo, rope and giant coefficients and buff_speed_combo_coef, keep their local
/// values.
/// </summary>
public void LoadState(ByteStream readOnlyData)
{
    this.nowpos = (Vector3)readOnlyData.Read(this.nowpos, this.nowpos, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.nowpos: {0}", assertFailLog), false);
    });
    this.usests = (ulong)readOnlyData.Read(this.usests, this.usests, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.usests: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.skillcnt, this.skillcnt, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.skillcnt: {0}", assertFailLog), false);
    });
    this.hitpoint = readOnlyData.Read(this.hitpoint, this.hitpoint, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.hitpoint: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.enemy_alive_turn, this.enemy_alive_turn, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.enemy_alive_turn: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.enemy_counter_turn, this.enemy_counter_turn, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.enemy_counter_turn: {0}", assertFailLog), false);
    });
    // Enums are streamed as int and cast back, here the team and below the weak point id.
    int iBTL_TEAM = (int)this.getTeam();
    readOnlyData.Read(ref iBTL_TEAM, iBTL_TEAM, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.term: {0}", assertFailLog), false);
    });
    this.setTeam((NIKU_ENUMS.BTL_TEAM)iBTL_TEAM);
    // Walks every icon type from ELECTRIC up to CNT, the same walk SaveState makes.
    for (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE type = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC; type < NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.CNT; type++)
    {
        this.BatStatusFlagDictionary[type].LoadState(readOnlyData);
    }
    readOnlyData.Read(ref this.buff_power_item_count, this.buff_power_item_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_item_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_item_coef, this.buff_power_item_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_item_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_kkd_count, this.buff_power_kkd_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_kkd_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_kkd_coef, this.buff_power_kkd_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_kkd_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_ability_count, this.buff_power_ability_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_ability_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_ability_coef, this.buff_power_ability_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatusbuff_power_ability_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_attrcoef_count, this.buff_attrcoef_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_attrcoef_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_attrcoef_coef, this.buff_attrcoef_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_attrcoef_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.debuff_power_count, this.debuff_power_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.debuff_power_coef, this.debuff_power_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.debuff_speed_count, this.debuff_speed_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_speed_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.debuff_speed_coef, this.debuff_speed_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_speed_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_defenceup_combo_count, this.buff_defenceup_combo_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_defence_combo_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_defenceup_combo_coef, this.buff_defenceup_combo_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_defence_combo_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.facecopyHeroId, this.facecopyHeroId, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.facecopyHeroId: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.facecopySdCharacterId, this.facecopySdCharacterId, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.facecopySdCharacterId: {0}", assertFailLog), false);
    });
    // Weak point id, hit count and steal slot travel as plain ints and are converted back after
    // reading.
    int _G_WeakID = 0;
    readOnlyData.Read(ref _G_WeakID, (int)this.G_WeakID, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_WeakID: {0}", assertFailLog), false);
    });
    this.G_WeakID = (NIKU_ENUMS.WeakPointID)_G_WeakID;
    int _G_WeakHitCnt = 0;
    readOnlyData.Read(ref _G_WeakHitCnt, (int)this.G_WeakHitCnt, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_WeakHitCnt: {0}", assertFailLog), false);
    });
    this.G_WeakHitCnt = (shielded_int)_G_WeakHitCnt;
    int _G_StealChrID = 0;
    readOnlyData.Read(ref _G_StealChrID, (int)this.G_StealChrID, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_StealChrID: {0}", assertFailLog), false);
    });
    this.G_StealChrID = (shielded_int)_G_StealChrID;
    readOnlyData.Read(ref this.armor, this.armor, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized armor: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.my_damage_all, this.my_damage_all, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized my_damage_all: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.G_EvasionUsageLimit, this.G_EvasionUsageLimit, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_EvasionUsageLimit: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.G_StunEvasionUsageLimit, this.G_StunEvasionUsageLimit, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_EvasionUsageLimit: {0}", assertFailLog), false);
    });
    // Read into BombCount through its property instead of by ref, in the position SaveState writes
    // it.
    this.BombCount = (shielded_int)readOnlyData.Read(this.BombCount, this.BombCount, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized BombCount: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.G_AdditionalWeakTurn, this.G_AdditionalWeakTurn, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_AdditionalWeakTurn: {0}", assertFailLog), false);
    });
    bool _G_AdditionalWeakIDs = false;
    // Eight flags, one per weak point, in enum order UL up to CNT.
    for (NIKU_ENUMS.WeakPointID v = NIKU_ENUMS.WeakPointID.UL; v < NIKU_ENUMS.WeakPointID.CNT; v++)
    {
        // Each weak point flag is read into the same local and copied into the dictionary under
        // its id.
        readOnlyData.Read(ref _G_AdditionalWeakIDs, this.G_AdditionalWeakIDs[v], delegate (string assertFailLog)
        {
            BattleLogger.LogException(string.Format("Desynchronized G_AdditionalWeakIDs: {0}", assertFailLog), false);
        });
        this.G_AdditionalWeakIDs[v] = _G_AdditionalWeakIDs;
    }
    readOnlyData.Read(ref this.ability_stop_cnt, this.ability_stop_cnt, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ability_stop_cnt: {0}", assertFailLog), false);
    });
    bool _IsKnockedOut = false;
    readOnlyData.Read(ref _IsKnockedOut, this.IsKnockedOut, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_AdditionalWeakIDs: {0}", assertFailLog), false);
    });
    this.IsKnockedOut = _IsKnockedOut;
    readOnlyData.Read(ref this.initialAttackBuffRawRate, this.initialAttackBuffRawRate, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized initialAttackBuffRawRate: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.initialAttackBuffMaxTurnUsage, this.initialAttackBuffMaxTurnUsage, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized initialAttackBuffMaxTurnUsage: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.initialAttackBuffTurnUsageLeft, this.initialAttackBuffTurnUsageLeft, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized initialAttackBuffTurnUsageLeft: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_rakurai_count, this.buff_power_rakurai_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_rakurai_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_rakurai_coef, this.buff_power_rakurai_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatusbuff_power_rakurai_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.G_InvisibleTurn, this.G_InvisibleTurn, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_InvisibleTurn: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.G_DutyOfJusticeCnt, this.G_DutyOfJusticeCnt, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_DutyOfJusticeCnt: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.isMadnessMaskOn, this.isMadnessMaskOn, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized isMadnessMaskOn: {0}", assertFailLog), false);
    });
    // The curse record streams itself at this point in the order; the three pursuit records below
    // do the same.
    this.blackWidowCurse.LoadState(readOnlyData);
    bool _isSuperDefenceBoost_ = false;
    readOnlyData.Read(ref _isSuperDefenceBoost_, this.isSuperDefenseBoost, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized isSuperDefenceBoost: {0}", assertFailLog), false);
    });
    this.isSuperDefenseBoost = _isSuperDefenceBoost_;
    readOnlyData.Read(ref this.G_InitialSpeedBoostUsageLimit, this.G_InitialSpeedBoostUsageLimit, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized G_InitialSpeedBoostUsageLimit: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_makibishi_count, this.buff_power_makibishi_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_makibishi_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_makibishi_coef, this.buff_power_makibishi_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatusbuff_power_makibishi_coef: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this.buff_power_sp_count, this.buff_power_sp_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_power_sp_count: {0}", assertFailLog), false);
    });
    // Reads into the backing field while comparing against the property, which returns the same
    // field.
    readOnlyData.Read(ref this._buff_power_sp_coef, this.buff_power_sp_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatusbuff_power_sp_coef: {0}", assertFailLog), false);
    });
    this.smashPursuitStatusInfo.LoadState(readOnlyData);
    this.dingPursuitStatusInfo.LoadState(readOnlyData);
    this.slashPursuitStatusInfo.LoadState(readOnlyData);
    readOnlyData.Read(ref this.buff_defence_sp_count, this.buff_defence_sp_count, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus.buff_defence_sp_count: {0}", assertFailLog), false);
    });
    readOnlyData.Read(ref this._buff_defence_sp_coef, this._buff_defence_sp_coef, delegate (string assertFailLog)
    {
        BattleLogger.LogException(string.Format("Desynchronized ChrStatus._buff_defence_sp_coef: {0}", assertFailLog), false);
    });
}

/// <summary>
/// Write order is the stream format LoadState reads; values go out in the same sequence, enums as
/// int.
/// </summary>
public void SaveState(ByteStream writeOnlyData)
{
    writeOnlyData.Write(this.nowpos);
    writeOnlyData.Write(this.usests);
    writeOnlyData.Write(ref this.skillcnt);
    writeOnlyData.Write(this.hitpoint);
    writeOnlyData.Write(ref this.enemy_alive_turn);
    writeOnlyData.Write(ref this.enemy_counter_turn);
    // The team is widened to int, matching the int that LoadState reads and casts back.
    int iBTL_TEAM = (int)this.getTeam();
    writeOnlyData.Write(ref iBTL_TEAM);
    for (NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE type = NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.ELECTRIC; type < NIKU_ENUMS.CHR_STS_ICON_EFECT_TYPE.CNT; type++)
    {
        this.BatStatusFlagDictionary[type].SaveState(writeOnlyData);
    }
    writeOnlyData.Write(ref this.buff_power_item_count);
    writeOnlyData.Write(ref this.buff_power_item_coef);
    writeOnlyData.Write(ref this.buff_power_kkd_count);
    writeOnlyData.Write(ref this.buff_power_kkd_coef);
    writeOnlyData.Write(ref this.buff_power_ability_count);
    writeOnlyData.Write(ref this.buff_power_ability_coef);
    writeOnlyData.Write(ref this.buff_attrcoef_count);
    writeOnlyData.Write(ref this.buff_attrcoef_coef);
    writeOnlyData.Write(ref this.debuff_power_count);
    writeOnlyData.Write(ref this.debuff_power_coef);
    writeOnlyData.Write(ref this.debuff_speed_count);
    writeOnlyData.Write(ref this.debuff_speed_coef);
    writeOnlyData.Write(ref this.buff_defenceup_combo_count);
    writeOnlyData.Write(ref this.buff_defenceup_combo_coef);
    writeOnlyData.Write(ref this.facecopyHeroId);
    writeOnlyData.Write(ref this.facecopySdCharacterId);
    int _G_WeakID = (int)this.G_WeakID;
    writeOnlyData.Write(ref _G_WeakID);
    int _G_WeakHitCnt = (int)this.G_WeakHitCnt;
    writeOnlyData.Write(ref _G_WeakHitCnt);
    int _G_StealChrID = (int)this.G_StealChrID;
    writeOnlyData.Write(ref _G_StealChrID);
    writeOnlyData.Write(ref this.armor);
    writeOnlyData.Write(ref this.my_damage_all);
    writeOnlyData.Write(ref this.G_EvasionUsageLimit);
    writeOnlyData.Write(ref this.G_StunEvasionUsageLimit);
    writeOnlyData.Write(this.BombCount);
    writeOnlyData.Write(this.G_AdditionalWeakTurn);
    // Writes eight bools, one per weak point, in enum order.
    for (NIKU_ENUMS.WeakPointID v = NIKU_ENUMS.WeakPointID.UL; v < NIKU_ENUMS.WeakPointID.CNT; v++)
    {
        bool _G_AdditionalWeakIDs = this.G_AdditionalWeakIDs[v];
        writeOnlyData.Write(_G_AdditionalWeakIDs);
    }
    writeOnlyData.Write(ref this.ability_stop_cnt);
    writeOnlyData.Write(this.IsKnockedOut);
    writeOnlyData.Write(ref this.initialAttackBuffRawRate);
    writeOnlyData.Write(ref this.initialAttackBuffMaxTurnUsage);
    writeOnlyData.Write(ref this.initialAttackBuffTurnUsageLeft);
    writeOnlyData.Write(ref this.buff_power_rakurai_count);
    writeOnlyData.Write(ref this.buff_power_rakurai_coef);
    writeOnlyData.Write(ref this.G_InvisibleTurn);
    writeOnlyData.Write(ref this.G_DutyOfJusticeCnt);
    writeOnlyData.Write(ref this.isMadnessMaskOn);
    this.blackWidowCurse.SaveState(writeOnlyData);
    writeOnlyData.Write(ref this.isSuperDefenseBoost);
    writeOnlyData.Write(ref this.G_InitialSpeedBoostUsageLimit);
    writeOnlyData.Write(ref this.buff_power_makibishi_count);
    writeOnlyData.Write(ref this.buff_power_makibishi_coef);
    writeOnlyData.Write(ref this.buff_power_sp_count);
    writeOnlyData.Write(ref this._buff_power_sp_coef);
    this.smashPursuitStatusInfo.SaveState(writeOnlyData);
    this.dingPursuitStatusInfo.SaveState(writeOnlyData);
    this.slashPursuitStatusInfo.SaveState(writeOnlyData);
    writeOnlyData.Write(ref this.buff_defence_sp_count);
    writeOnlyData.Write(ref this._buff_defence_sp_coef);
}

public void SetCharaPat(NIKU_ENUMS.DISPPAT _pat)
{
    SeqBattle.SetCharaPat(this.getChrid(), _pat);
}

/// <summary>
/// Looked up from SeqBattle on every access; every display call in this class goes through it.
/// </summary>
public ChrBall chrBall
{
    get
    {
        return SeqBattle.GetChrBall(this.getChrid());
    }
}

public ChrLife chrLife
{
    get
    {
        return SeqBattle.GetChrLife(this.getChrid());
    }
}

public bool isMyClientPlayer
{
    get
    {
        return SeqBattle.ChkMyClientPlayer(this.getChrid());
    }
}

public bool isMyClientEnemy
{
    get
    {
        return SeqBattle.ChkMyClientEnemy(this.getChrid());
    }
}

public bool isPVEComChara
{
    get
    {
        return SeqBattle.ChkCharaCom(this.getChrid());
    }
}

/// <summary>
/// Depends on the break bit, so setting or clearing BREAKON switches the data that
/// getSpecialAtkPow, the face copy properties and comboData read.
/// </summary>
public IBattleCharacterData battleCharacterData
{
    get
    {
        return StageDataManager.Instance.GetBattleCharacterData(this.chrid, this.isBreakOn);
    }
}

/// <summary>
/// Only acts for a character that is an enemy of this client and still alive.
/// </summary>
public void ShowLifeGaugeIfMyClientEnemy()
{
    if (this.isMyClientEnemy && this.isEnemyAlive)
    {
        this.chrLife.SetGuageDispON();
    }
}

public void HideLifeGaugeIfMyClientEnemy()
{
    if (this.isMyClientEnemy && this.isEnemyAlive)
    {
        this.chrLife.SetGuageDispOFF();
    }
}

public void ControlLifeGaugeIfMyClientEnemy(bool _mode)
{
    if (_mode)
    {
        this.ShowLifeGaugeIfMyClientEnemy();
    }
    else
    {
        this.HideLifeGaugeIfMyClientEnemy();
    }
}

/// <summary>
/// A null option shows or hides everything. Boss fire and the jump and default effects follow
/// showEffect in any state; the life gauge, idle motion and back fire are only touched for a
/// character that isEnemyAlive reports alive.
/// </summary>
public void ToggleAllEffects(bool showEffect, ChrStatus.ToggleEffectsParam option = null)
{
    if (option == null)
    {
        option = new ChrStatus.ToggleEffectsParam();
    }
    if (option.BossFire)
    {
        this.chrBall._DispBossFire(showEffect);
    }
    if (option.JumpEffect)
    {
        SeqBattle.DispSpChrEffectJump(showEffect, new int[]
        {
        this.chrid
        });
    }
    if (option.DefaultEffect)
    {
        SeqBattle.DispSpChrEffectDefaultChrId(showEffect, new int[]
        {
        this.chrid
        });
    }
    if (this.isEnemyAlive)
    {
        if (option.LifeGauge)
        {
            this.ControlLifeGaugeIfMyClientEnemy(showEffect);
        }
        if (option.Idle)
        {
            this.chrBall.ControlCharacterIdling(showEffect);
        }
        if (option.BackFire)
        {
            this.chrBall.DispBackFire(showEffect);
        }
    }
}

/// <summary>
/// The ring column the character stands in, 1 to 3 from left to right (NikuMath.PostoAreaNumX
/// plus one), as RingStatus.G_FIXED_X_POS is indexed with X_ID - 1.
/// </summary>
public int X_ID
{
    get
    {
        return Mathf.Clamp(NikuMath.PostoAreaNumX(this.nowpos.x), (int)NIKU_ENUMS.AREA_NUMBER.L, (int)NIKU_ENUMS.AREA_NUMBER.R) + 1;
    }
}

/// <summary>
/// The ring row the character stands in, 0 to 2 from the top (NikuMath.PostoAreaNumY), beside
/// X_ID's column.
/// </summary>
public int rankGrp
{
    get
    {
        return Mathf.Clamp(NikuMath.PostoAreaNumY(this.nowpos.y), (int)NIKU_ENUMS.AREA_NUMBER.U, (int)NIKU_ENUMS.AREA_NUMBER.D);
    }
}

/// <summary>向き: the display direction as its index 0 to 7 (NIKU_ENUMS.DISPDIR, counter-clockwise from right).</summary>
public int muki
{
    get
    {
        return (int)this.dispdir;
    }
}

/// <summary>The display direction (dispdir), as ChrBall.ChgChrDir takes it.</summary>
public NIKU_ENUMS.DISPDIR chrDir
{
    get
    {
        return this.dispdir;
    }
    set
    {
        this.dispdir = value;
    }
}

/// <summary>The ball is round, so its width and its size for turning offsets equal sizeH.</summary>
public float sizeW
{
    get
    {
        return this.sizeH;
    }
}

public float sizeV
{
    get
    {
        return this.sizeH;
    }
}

public float rotSize
{
    get
    {
        return this.sizeH;
    }
}

/// <summary>Move speed in the same unit as getMoveSpd.</summary>
public float chrSpeed
{
    get
    {
        return (float)this.getMoveSpd();
    }
}

/// <summary>
/// The horizontal part of the current movement: above 0 moving right, below 0 moving left.
/// </summary>
public double GetAttackSpdTwist()
{
    return this.getMoveSpd() * Math.Cos(this.getMoveDir() * Math.PI / 180.0);
}

/// <summary>The sprite is drawn mirrored while the character faces left (LU, LT, LD).</summary>
public bool isReverseDisp
{
    get
    {
        return this.dispdir == NIKU_ENUMS.DISPDIR.LU || this.dispdir == NIKU_ENUMS.DISPDIR.LT || this.dispdir == NIKU_ENUMS.DISPDIR.LD;
    }
}

/// <summary>Whether _target is an opponent still in the fight, so an attack of this character can hit it.</summary>
public bool isEnemyTargetChr(ChrStatus _target)
{
    return _target.chrid != this.chrid && _target.team != this.team && _target.isEnemyAlive;
}

/// <summary>Set by the special moves when the character can be targeted again, and cleared while it attacks.</summary>
public bool isTarget { get; set; }

public bool isAttack { get; set; }

/// <summary>
/// Runs _step with the progress 0 to 1 over _duration seconds, one fixed step at a time
/// (NORVIRIX.Fade.FloatFade); _isUnscaledTime ignores the time scale.
/// </summary>
public IEnumerator DoMove(Action<float> _step, float _duration, bool _isUnscaledTime = false)
{
    return NORVIRIX.Fade.FloatFade(_step, _duration, _isUnscaledTime);
}

/// <summary>
/// Chooses which effects ToggleAllEffects switches; every option starts true.
/// </summary>
public class ToggleEffectsParam
{
    public bool BossFire = true;

    public bool LifeGauge = true;

    public bool Idle = true;

    public bool BackFire = true;

    public bool JumpEffect = true;

    public bool DefaultEffect = true;
}
}
