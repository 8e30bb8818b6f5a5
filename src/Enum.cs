/// <summary>
/// Shared enums and classes of string constants with no behavior of their own. The enums give
/// integer values to item kinds, event codes, mission kinds and notification kinds. The static
/// classes hold const strings used as short keys, storage keys and service identifiers. Nothing
/// here holds state or calls anything, so the only rules are the values themselves. Enums without
/// explicit numbers take them from declaration order. Const strings are copied into each
/// referencing assembly at compile time, so changing a value means rebuilding everything that reads
/// it.
/// </summary>
public enum IrohaSpriteType
{
    /// <summary>
    /// Implicit values are I 0, Ro 1 and Ha 2; inserting a member before Ha changes Ha's number.
    /// </summary>
    I, Ro, Ha
}

/// <summary>
/// None is 0, which is the default of any unassigned ItemType field, and the rest count up in
/// declaration order to ReturnMatchPoint at 14; adding a member anywhere but after ReturnMatchPoint
/// renumbers every member that follows it.
/// </summary>
public enum ItemType
{
    None,
    Money,
    Hero,
    Material,
    Crystal,
    FriendPt,
    Medal,
    Ticket,
    PaidCrystal,
    BattleSerif,
    ServiceGacha,
    KPoint,
    Bundle,
    OperationBundle,
    ReturnMatchPoint,
}

public enum LogTags
{
    /// <summary>
    /// NA is 0 and so is the default tag; the others follow as 1 to 5.
    /// </summary>
    NA, Info, Log, Error, Action, Object,
}

/// <summary>
/// Backed by byte, so every code must stay within 0 to 255. The explicit numbers keep each code
/// fixed however the members are ordered, and 80 to 90 does not overlap MultiplayerEvent's 16 to
/// 21.
/// </summary>
public enum PvpEvent : byte
{
    TAG_MATCH_READY = 80,
    ENEMY_MATCH_START = 81,
    ENEMY_MATCH_SYNC_DECK = 82,
    BATTLE_FINISH = 83,
    PLAYER_RECONNECT_TIMEOUT = 84,
    /// <summary>
    /// Values 85 through 89 are unassigned, so casting any of them gives a PvpEvent that matches no
    /// named member.
    /// </summary>
    TIMEOUT_PLAYER = 90,
}

/// <summary>
/// Each key is a distinct short string. Renaming a member is harmless, but changing a value means
/// any code or data still using the old string no longer finds it.
/// </summary>
public static class NikuPhotonConst {
    /// <summary>
    /// 敵プレイヤーのターン数
    /// </summary>
    public const string ENEMY_TURN_COUNT = "ET";
    /// <summary>
    /// ボールの配置情報
    /// </summary>
    public const string NEXT_TURN_INFO = "NT";
    /// <summary>
    /// ターン終了時の戦闘情報
    /// </summary>
    public const string TURN_END_INFO = "TE";
    /// <summary>
    /// プレイヤーが持つボールの位置情報
    /// </summary>
    public const string CHARA_BALL_POS_ARRANGEMENT = "CPA";
    /// <summary>
    /// 変換された敵プレイヤーが持つボールの位置情報
    /// </summary>
    public const string ENEMY_BALL_POS_ARRANGEMENT = "EPA";
    /// <summary>
    /// バトル開始時のランダム値生成シード
    /// </summary>
    public const string INITIAL_RANDOM_SEED = "RS";
}


/// <summary>
/// Backed by byte with explicit codes 16 to 21, so reordering members leaves the codes unchanged,
/// and any new code must fit in a byte and not repeat one already used here.
/// </summary>
public enum MultiplayerEvent : byte
{
    START_GAME = 16,
    TURN_INFO = 17,
    TURN_FINISH = 18,
    STATE_SYNCED = 19,
    SYNC_TIMEOUT_TIMER = 20,
    USE_BATTLE_SERIF = 21,
}

/// <summary>
/// Declared as int but with no explicit numbers, so GAME_STARTED is 0, NEXT_TURN 1 and TURN_END 2,
/// and their order is their value.
/// </summary>
public enum NikuPhotonEventCode : int
{
    GAME_STARTED,
    NEXT_TURN,
    TURN_END,
}

/// <summary>
/// By declaration order Windows is 0, Mac 1, iPhone 2 and Android 3, and Windows is also the
/// default of an unset field.
/// </summary>
public enum Platform
{
    Windows,

    Mac,

    iPhone,

    Android,
}

/// <summary>
/// Unity stores a serialized enum field as its integer, Horizontal 0 and Vertical 1, so swapping
/// the two members would flip what saved data means.
/// </summary>
[System.Serializable]
public enum MovementType { Horizontal, Vertical }

/// <summary>
/// Explicit numbers 0 to 7 keep each kind fixed regardless of order, and None at 0 is what an
/// unassigned field holds.
/// </summary>
public enum LocalNotificationType
{
    None = 0,
    StaminaFull = 1,
    Moushu = 2,
    Kyushu = 3,
    Gekishu = 4,
    Iwao = 5,
    Natigron = 6,
    Colosseum = 7,
}

/// <summary>
/// Explicit, contiguous values 0 to 28 pin each mission kind, so a new kind added at the end would
/// take the next free number, 29, and None at 0 is the default.
/// </summary>
public enum PanelMissionType
{
    None = 0,
    LoginDays = 1,
    StageClear = 2,
    StagePlay = 3,
    URLVisit = 4,
    OutsideAppVisit = 5,
    InsideAppVisit = 6,
    ChoujinTraining = 7,
    KizunaUp = 8,
    Kakusei = 9,
    ChoujinSale = 10,
    GachaDraw = 11,
    FriendRequest = 12,
    BoxExpansion = 13,
    ColloseumParticipation = 14,
    ColloseumExchange = 15,
    KyotoPlay = 16,
    RuleCheck = 17,
    BattleRecord = 18,
    SerifChange = 19,
    ColloseumWin = 20,
    ShougoGrade = 21,
    RankLevel = 22,
    MedalExchange = 23,
    ColloseumHoldBonus = 24,
    ColloseumRank = 25,
    LevelBonusMAX= 26,
    MoushuClearCount = 27,
    CreateKizunaMAX = 28,
}

/// <summary>
/// Explicit values 0 to 2, with SINGLE_FILE as the default of an unset field.
/// </summary>
public enum LoopMethod
{
    SINGLE_FILE = 0, 					//元データは単一。
    SEPARATE_INTRO_WITH_LOOP_BUFFER = 1,//Intro部となる元ファイルを作成可能な場合はコレでイケる。LoopBuferを残しとく必要あり
    NO_LOOP = 2,						//ループしない
}

/// <summary>
/// Storage key strings. Code reads and writes by the string value, not the member name, so a member
/// can be renamed freely, while changing a value leaves anything saved under the old string unread.
/// Most values carry a niku_ prefix and some do not; the ones ending in _{0} are format patterns
/// rather than complete keys.
/// </summary>
public static class PlayerPrefsKey
{
    public const string GameServerUrl = "niku_game_server_url";
    public const string PlayerCode = "niku_player_code";
    public const string PlayerId = "niku_player_id";
    public const string GameToken = "niku_game_token";
    public const string AgreementVersion = "agreement_version";
    public const string IsRegisterdNickname = "niku_is_registerd_nickname";
    public const string LastNewsShown = "niku_last_news_shown";
    public const string LatestNewsId = "niku_lates_news_id";
    public const string ForcedNewsId = "niku_forced_news_id";
    public const string GooglePlusAutoSignin = "niku_google_play_auto_signin";
    public const string NeedsRestore = "niku_needs_restore";
    public const string IsTutorialCompleted = "niku_is_tutorial_completed";
    public const string IsGachaTutorialCompleted = "niku_is_gacha_tutorial_completed";
    public const string IsAfterTutorialDLCompleted = "niku_is_after_tutorial_dl_completed";

    public const string UseRoomTag = "niku_use_room_tag";
    public const string RoomTagId = "niku_room_tag_id";
    public const string ColiseumUseRoomTag = "niku_coliseum_use_room_tag";
    public const string ColiseumRoomTagId = "niku_coliseum_room_tag_id";

    public const string UnlockedEpisodeList = "niku_unlocked_episode_list";
    public const string OpenedNewFriendFlags = "niku_opened_new_friend_flag";
    public const string PlayerHeroShownFlags = "niku_player_hero_shown_flags";
    public const string NewsShownFlags = "niku_news_shown_flags";
    public const string PlayerHeroAwakedTimeDict = "niku_player_hero_awaked_time_dict";
    public const string ShownMissionIds = "niku_new_mission_flag";
    public const string ContinueToken = "niku_continue_token";

    public const string AchievedMissonList = "niku_achieved_mission_list";
    public const string UnsentReceipt = "niku_unsent_receipt";
    public const string SelectedEventScheduleTab = "niku_selected_event_schedule_tab";
	
    public const string EventBookingNotificationList = "niku_event_booking_notification_list";
    public const string ColiseumBookingNotificationList = "niku_coliseum_booking_notification_list";
	public const string KakuseiBookingNotificationList = "niku_kakusei_booking_notification_list";
    public const string OpeBookingNotificationList = "niku_ope_booking_notification_list";

    public const string OneTimeShopItemShown = "niku_one_time_shop_item_shown";
    public const string LastMigrationRunVersionInt = "niku_last_migration_run_version_int";
    public const string OpenMissionCountOnLastListShown = "niku_open_mission_count_on_last_list_shown";
    public const string UnlockMissionCount = "niku_unlock_mission_count";

    /// <summary>
    /// A format pattern, so string.Format(NewShopItemShown, 5) gives new_shop_item_shown_5, and
    /// each distinct argument names a separate entry.
    /// </summary>
    public const string NewShopItemShown = "new_shop_item_shown_{0}";

    public const string ShopHeroId = "niku_suprise_value";

    public const string BattleSerifId = "niku_battle_serif_id";
    public const string MainBattleSerifId = "niku_main_battle_serif_id";
    public const string SettingBattleSerifIds = "niku_battle_serif_ids";
    public const string BattleSerifUsedFlags = "niku_battle_serif_used_flags";

    public const string WikiUpdatedAt = "niku_wiki_updated_at";

    public const string PanelId = "niku_panel_id";
    public const string PanelMissionIdList = "niku_panel_mission_id";
    public const string LastChallengeShown = "niku_last_challenge_shown";
    public const string FirstTimePanelMissionFlag = "niku_first_panel_mission";
    public const string FirstTimePanelMissionView = "niku_first_view_panel_mission";
    public const string LastTimePanelMissionCount = "niku_last_panel_mission_count";
    public const string ShownTermMissionIds = "niku_term_mission_ids";

    public const string ReleasedOperationFlag = "niku_released_operation_flag";
    public const string ShownOperationTopFlag = "niku_operation_top_flag";
    public const string WarsTowerReleasedFlag = "niku_wars_tower_released_flag"; //過去に一度でも開放の条件を満たした事があるか
    public const string ShownWarsTowerFlag = "niku_shown_wars_tower_flag"; //ワースタワー関連のグレー表示等を見た事があるか(過去に一度でも開放の条件を満たしてからが対象)

    public const string BeforeStamina = "niku_before_stamina";

    public const string LastMasterUpdateButtonClickTime = "last_master_update_button_click_time";

    // Debug
    public const string CurrentDebugScreenPageIndex = "niku_current_debug_screen_page_index";
    public const string CurrentDataInspectorPageIndex = "niku_current_data_inspector_page_index";
    public const string CurrentDebugButtonPageIndex = "niku_current_debug_button_page_index";
    public const string DebugDataSelectWindowCurrentSortMode = "niku_debug_data_select_window_current_sort_mode";
    public const string DebugDataSelectWindowCurrentRank = "niku_debug_data_select_window_current_rank";
    public const string DebugDataSelectWindowCurrentDebug = "niku_debug_data_select_window_current_debug";

    public const string GyazoUser = "niku_gyazo_user";
    public const string GyazoPass = "niku_gyazo_pass";
    public const string GyazoAuthentication = "niku_gyazo_authentication";

    // 設定
    public const string BgmEnable = "niku_bgm_enable";
    public const string SeEnable = "niku_se_enable";
    public const string NotificationEnable = "niku_notification_enable";
    public const string CoopWarningEnable = "niku_coop_warning_enable";
    public const string CoopVibrationEnable = "niku_coop_vibration_enable";
    public const string CoopRoomVibrationEnable = "niku_coop_room_vibration_enable";
    /// <summary>
    /// These four settings keys lack the niku_ prefix that their neighbors have, so a lookup that
    /// adds that prefix would not find them.
    /// </summary>
    public const string FiveStarEnable = "five_star_enable";
    public const string FourStarEnable = "four_star_enable";
    public const string wikiBrowserEnable = "wiki_browser_enable";
    public const string difficultBattleNotification = "difficult_battle_notification";
    public const string LocalNotificationEnable = "niku_local_notification_enable";
    public const string LocalNotificationOnslaughtEnable = "niku_local_notification_onslaught_enable";
    public const string LocalNotificationRaidEnable = "niku_local_notification_raid_enable";
    public const string LocalNotificationIwaoEnable = "niku_local_notification_iwao_enable";
    public const string LocalNotificationNatigronEnable = "niku_local_notification_natigron_enable";
    public const string LocalNotificationColisseumEnable = "niku_local_notification_colisseum_enable";

    // ガチャ
    public const string GachaAnimationNonFinishKajibaId				= "gacha_animation_finish_kajiba_id";
    public const string GachaAnimationNonFinishKajibaToken			= "gacha_animation_finish_kajiba_token";
    public const string GachaAnimationNonFinishId					= "gacha_animation_finish_id";
    public const string GachaAnimationNonFinishToken				= "gacha_animation_finish_token";
    public const string GachaAnimationNonBeginnersFinishId			= "gacha_animation_beginners_finish_id";
    public const string GachaAnimationStepUpGachaNonFinishId		= "gacha_animation_step_up_finish_id";
    public const string GachaAnimationNonFinishPremiumHeroId		= "gacha_animation_premium_hero_id";
    public const string IsRestoreBeginnersGacha						= "is_restore_beginners_gacha";
    public const string IsRestorePremiumGacha						= "is_restore_premium_gacha";
    public const string IsRestorePurchasedItem						= "is_restore_purchased_item";
    public const string GachaAnimationNonBeginnersGachaReceipt		= "gacha_animation_beginners_receipt";
    public const string GachaAnimationSignature						= "gacha_animation_signature";

    // 作戦
    public const string OperationPlayerHeroId = "operation_player_hero_id";
    public const string OperationEquipmentId = "operation_equipment_id";
    public const string OperationMaterialNumber = "operation_material_number";
    public const string OperationRemoveSlot = "operation_remove_slot";

    public const string OperationResourcesPlayerHeroId = "operation_resources_player_hero_id";
    public const string OperationRequestToken = "operation_request_token";

    // メダル獲得通知
    public const string LastDailyMedalNotification = "last_daily_medal_notification";

    // ログイン失敗時のカウント
    public const string LoginErrorCount = "login_error_count";
    // 最後にログインに失敗した時間
    public const string LastLoginErrorTime = "last_login_error_time";

    // ローディングでゲーム開始ボタンが押されたか
    public const string CanStartGame = "can_start_game";

	// Smash リファイン
	public const string IsRefineOn          = "is_refine_on_{0}";
	/// <summary>
	/// Like IsRefineOn above, these are one-slot format patterns. For example,
	/// string.Format(RefineActiveList, 3) gives refine_active_list_3, so the refine keys for one
	/// argument stay separate from those for another.
	/// </summary>
	public const string RefineActiveList    = "refine_active_list_{0}";
	public const string RefineActiveDict    = "refine_active_dict_{0}";
    public const string InAppClearedMission = "in_app_cleared_mission";

    // 送信待ち分析情報
    public const string MobageSendAnalytics = "mobage_send_analytics";

    // ワーズターム終了演出を見たか
    public const string isShownWarsTermEndAnimation = "is_shown_wars_term_end_animation";

    // リターンマッチ用PlayerPrefs
    public const string isShownReturnMatchTutorial = "is_shown_return_match_tutorial";
    public const string lastRankPointShownBackupWindow = "last_rank_shown_backup_window";

    public const string isReturnMatch = "is_return_match";

    /// <summary>
    /// [format] {0}: HeroSortAttributeTypeAtStorage.name
    /// </summary>
    public const string HeroSortAttributeFormat = "niku_hero_sort_attribute_{0}";

    /// <summary>
    /// This key has no format slot, so a single sort parameter entry is shared across all
    /// attributes, while the attribute key above gets one entry per attribute name.
    /// </summary>
    public const string HeroSortParameter = "niku_hero_sort_parameter";

    /// <summary>
    /// [format] {0}: HeroSortAttributeTypeAtStorage.name
    /// </summary>
    public const string CollectionSortAttributeFormat = "niku_collection_sort_attribute_{0}";

    public const string CollectionSortParameter = "niku_collection_sort_parameter";

    /// <summary>
    /// [format] {0}: HeroSortAttributeTypeAtStorage.name
    /// </summary>
    public const string FriendSortAttributeFormat = "niku_friend_sort_attribute_{0}";

    public const string FriendSortParameter = "niku_friend_sort_parameter";

    /// <summary>
    /// [format] {0}: HeroSortAttributeTypeAtStorage.name
    /// </summary>
    public const string HelperSortAttributeFormat = "niku_helper_sort_attribute_{0}";

    public const string HelperSortParameter = "niku_helper_sort_parameter";
    public const string LastUsingMyHelperTime = "niku_using_my_helper_time";
    public const string LastUsingNoLimitMyHelperTime = "niku_using_no_limit_my_helper_time";

    /// <summary>
    /// Filled with a stage id, stage 12 gives niku_is_single_stage_clear_12, and the give-up
    /// pattern below gives niku_is_single_stage_giveup_12, so the two flags for one stage never
    /// overwrite each other.
    /// </summary>
    public const string SingleStageIdInClearFormat = "niku_is_single_stage_clear_{0}";
    public const string SingleStageIdInGiveUpFormat = "niku_is_single_stage_giveup_{0}";
    public const string BattleLoggerResendFlag = "niku_battle_logger_resend_flag";

    /// <summary>
    /// Tag matching and enemy matching use separate keys, so a cancel penalty flagged in one mode
    /// leaves the other unaffected.
    /// </summary>
    public const string TagMatchingCancelPenaltyFlag = "niku_tag_matching_cancel_penalty_flag";
    public const string EnemyMatchingCancelPenaltyFlag = "niku_enemy_matching_cancel_penalty_flag";

    public const string LastHelperRefresh = "niku_last_helper_refresh";
    public const string GoogleFirstSignIn = "niku_google_first_sign_in";
}

/// <summary>
/// Service identifiers grouped in one static class, with each trailing comment naming what the id
/// marks. The achievement members are declared out of numeric order, which has no effect because
/// each constant is independent.
/// </summary>
public static class NikuGPGS {
	public const string achievement_3 = "YOUR_ACHIEVEMENT_3_ID"; // 究極の知徳勇(グリム)!を入手する   
	public const string achievement_4 = "YOUR_ACHIEVEMENT_4_ID"; // 究極の知徳勇(アイザック)!を入手する   
	public const string achievement_5 = "YOUR_ACHIEVEMENT_5_ID"; // 究極の知徳勇(ターニャ)!を入手する   
	public const string achievement_6 = "YOUR_ACHIEVEMENT_6_ID"; // 究極の知徳勇(イワオ)!を入手する   
	public const string achievement_7 = "YOUR_ACHIEVEMENT_7_ID"; // 究極の知徳勇(ヒカル)!を入手する   
	public const string achievement_8 = "YOUR_ACHIEVEMENT_8_ID"; // 究極の知徳勇(ナツミ)!を入手する   

	public const string leaderboard_1 = "YOUR_LEADERBOARD_1_ID"; // 知略徳勇リーダーボード   

	public const string achievement_1 = "YOUR_ACHIEVEMENT_1_ID"; // 知略徳勇のチュートリアルを完了する   
	public const string achievement_2 = "YOUR_ACHIEVEMENT_2_ID"; // 10ステージクリアする   
    public const string BUNDLE_ID = "YOUR_BUNDLE_ID";
}
