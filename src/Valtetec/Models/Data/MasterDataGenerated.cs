/*
 * Holds every master-data table as a typed list property that Newtonsoft.Json maps by snake_case
 * key. Each instance also builds a registry of per-table cache objects, which reach those
 * properties through getter and setter lambdas. The constructor calls InitializeCache, which
 * registers 99 MasterDataCache entries. RemoveNonExistOnServer then clears and drops each one
 * whose isAvailableOnServer is false, and the survivors are frozen into the caches array.
 * GetCacheByTableName searches that array linearly by name, so a table dropped at construction
 * cannot be found later. The properties and caches share state only through the protected backing
 * fields, and a static Null object with isNull lets callers detect the placeholder instance by
 * reference.
 */
using System;
using System.Collections.Generic;
using Valtetec.Models.Data;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
	/// <summary>
	/// マスタデータ
	/// </summary>
	[System.Serializable]
	public abstract class MasterDataGenerated : AbstractEntity, MasterDataEntity {
		
		/// <summary>
		/// Builds the cache registry eagerly. Every instance, including every subclass instance,
		/// creates its 99 cache objects and their delegates at construction, so caches is already
		/// set when the constructor returns.
		/// </summary>
		public MasterDataGenerated()
		{
			// Runs inside the base constructor, before any subclass constructor body. If a cache
			// reads or writes its property during this call, a subclass override of that virtual
			// property executes before the subclass has initialised its own fields.
			this.caches = InitializeCache();
		}

		/// <summary>
		/// Constructs two SortedDictionary instances, keyed by int and by string with MasterData
		/// values, and discards them straight after Clear. Nothing is stored and no field changes,
		/// so calling it has no observable effect. The only lasting result is that these two closed
		/// generic types are referenced in compiled code, where an ahead-of-time compiler can see
		/// them.
		/// </summary>
		private void aotCompilerHint()
		{	
			new SortedDictionary<int, MasterData>().Clear();
			new SortedDictionary<string, MasterData>().Clear();
		}

		/// <summary>
		/// Assigned once by the constructor through the private setter. It holds the caches that
		/// survived RemoveNonExistOnServer, in registration order. The getter returns the array
		/// itself, not a copy, so replacing an element changes what later GetCacheByTableName calls
		/// find.
		/// </summary>
		public IMasterDataCache[] caches { get; private set; }

		/// <summary>
		/// Registers one cache per table. Each cache pairs a table name with a VariableRef whose
		/// lambdas read and write the matching virtual property on this instance, plus the row
		/// type's static SetDataList. The order of the Add calls fixes the order of caches and so
		/// decides which entry a name search meets first. A new table needs a field, a property
		/// with its JsonProperty key, and an Add here using that same key, or it cannot be reached
		/// by name.
		/// </summary>
		private IMasterDataCache[] InitializeCache()
		{
			// A List rather than an array, so RemoveNonExistOnServer can drop entries in place
			// before ToArray fixes the final length.
			var cache = new List<IMasterDataCache>();

			// The lambdas capture this, not the current list, so the cache sees the property's
			// value at the moment it calls the getter. If characterInfo is reassigned later, for
			// example by JSON population, the cache sees the new list without being registered
			// again. CharacterInfoData.SetDataList is passed as a method group, so the static
			// method for this row type is bound to whatever delegate type the MasterDataCache
			// constructor declares.
			cache.Add(new MasterDataCache<CharacterInfoData>("character_info", new VariableRef<List<CharacterInfoData>>(() => this.characterInfo, val => this.characterInfo = val), CharacterInfoData.SetDataList));
			cache.Add(new MasterDataCache<HeroData>("hero", new VariableRef<List<HeroData>>(() => this.hero, val => this.hero = val), HeroData.SetDataList));
			cache.Add(new MasterDataCache<AbilityData>("ability", new VariableRef<List<AbilityData>>(() => this.ability, val => this.ability = val), AbilityData.SetDataList));
			cache.Add(new MasterDataCache<CompositeAbilityData>("composite_ability", new VariableRef<List<CompositeAbilityData>>(() => this.compositeAbility, val => this.compositeAbility = val), CompositeAbilityData.SetDataList));
			cache.Add(new MasterDataCache<AbilitySetData>("ability_set", new VariableRef<List<AbilitySetData>>(() => this.abilitySet, val => this.abilitySet = val), AbilitySetData.SetDataList));
			cache.Add(new MasterDataCache<ComboData>("combo", new VariableRef<List<ComboData>>(() => this.combo, val => this.combo = val), ComboData.SetDataList));
			cache.Add(new MasterDataCache<SpecialData>("special", new VariableRef<List<SpecialData>>(() => this.special, val => this.special = val), SpecialData.SetDataList));
			cache.Add(new MasterDataCache<TagSpecialData>("tag_special", new VariableRef<List<TagSpecialData>>(() => this.tagSpecial, val => this.tagSpecial = val), TagSpecialData.SetDataList));
			// Each table name repeats the JsonProperty key of the property its VariableRef
			// targets. tag_special_map_hero is therefore the same string whether the data arrives
			// as JSON or is located through GetCacheByTableName.
			cache.Add(new MasterDataCache<TagSpecialMapHeroData>("tag_special_map_hero", new VariableRef<List<TagSpecialMapHeroData>>(() => this.tagSpecialMapHero, val => this.tagSpecialMapHero = val), TagSpecialMapHeroData.SetDataList));
			cache.Add(new MasterDataCache<EnemyTrapData>("enemy_trap", new VariableRef<List<EnemyTrapData>>(() => this.enemyTrap, val => this.enemyTrap = val), EnemyTrapData.SetDataList));
			cache.Add(new MasterDataCache<TrapData>("trap", new VariableRef<List<TrapData>>(() => this.trap, val => this.trap = val), TrapData.SetDataList));
			cache.Add(new MasterDataCache<MaterialData>("material", new VariableRef<List<MaterialData>>(() => this.material, val => this.material = val), MaterialData.SetDataList));
			cache.Add(new MasterDataCache<ShopData>("shop", new VariableRef<List<ShopData>>(() => this.shop, val => this.shop = val), ShopData.SetDataList));
			cache.Add(new MasterDataCache<MissionData>("mission", new VariableRef<List<MissionData>>(() => this.mission, val => this.mission = val), MissionData.SetDataList));
			cache.Add(new MasterDataCache<TermDailyMissionData>("term_daily_mission", new VariableRef<List<TermDailyMissionData>>(() => this.termDailyMission, val => this.termDailyMission = val), TermDailyMissionData.SetDataList));
			cache.Add(new MasterDataCache<TermMonthlyMissionData>("term_monthly_mission", new VariableRef<List<TermMonthlyMissionData>>(() => this.termMonthlyMission, val => this.termMonthlyMission = val), TermMonthlyMissionData.SetDataList));
			cache.Add(new MasterDataCache<MissionRewardData>("mission_reward", new VariableRef<List<MissionRewardData>>(() => this.missionReward, val => this.missionReward = val), MissionRewardData.SetDataList));
			cache.Add(new MasterDataCache<TermMissionRewardData>("term_mission_reward", new VariableRef<List<TermMissionRewardData>>(() => this.termMissionReward, val => this.termMissionReward = val), TermMissionRewardData.SetDataList));
			// Entries are independent of each other. If one name were registered twice,
			// GetCacheByTableName would only ever return the earlier entry, because its loop stops
			// at the first match.
			cache.Add(new MasterDataCache<EpisodeData>("episode", new VariableRef<List<EpisodeData>>(() => this.episode, val => this.episode = val), EpisodeData.SetDataList));
			cache.Add(new MasterDataCache<QuestData>("quest", new VariableRef<List<QuestData>>(() => this.quest, val => this.quest = val), QuestData.SetDataList));
			cache.Add(new MasterDataCache<QuestSubEventData>("quest_sub_event", new VariableRef<List<QuestSubEventData>>(() => this.questSubEvent, val => this.questSubEvent = val), QuestSubEventData.SetDataList));
			cache.Add(new MasterDataCache<EventScheduleData>("event_schedule", new VariableRef<List<EventScheduleData>>(() => this.eventSchedule, val => this.eventSchedule = val), EventScheduleData.SetDataList));
			cache.Add(new MasterDataCache<StageData>("stage", new VariableRef<List<StageData>>(() => this.stage, val => this.stage = val), StageData.SetDataList));
			cache.Add(new MasterDataCache<StageRewardData>("stage_reward", new VariableRef<List<StageRewardData>>(() => this.stageReward, val => this.stageReward = val), StageRewardData.SetDataList));
			cache.Add(new MasterDataCache<StageClearCountRewardData>("stage_clear_count_reward", new VariableRef<List<StageClearCountRewardData>>(() => this.stageClearCountReward, val => this.stageClearCountReward = val), StageClearCountRewardData.SetDataList));
			cache.Add(new MasterDataCache<TicketData>("ticket", new VariableRef<List<TicketData>>(() => this.ticket, val => this.ticket = val), TicketData.SetDataList));
			cache.Add(new MasterDataCache<CanvasData>("canvas", new VariableRef<List<CanvasData>>(() => this.canvas, val => this.canvas = val), CanvasData.SetDataList));
			cache.Add(new MasterDataCache<CanvasPatternData>("canvas_pattern", new VariableRef<List<CanvasPatternData>>(() => this.canvasPattern, val => this.canvasPattern = val), CanvasPatternData.SetDataList));
			cache.Add(new MasterDataCache<RopeData>("rope", new VariableRef<List<RopeData>>(() => this.rope, val => this.rope = val), RopeData.SetDataList));
			cache.Add(new MasterDataCache<RopePatternData>("rope_pattern", new VariableRef<List<RopePatternData>>(() => this.ropePattern, val => this.ropePattern = val), RopePatternData.SetDataList));
			cache.Add(new MasterDataCache<BattleValueData>("battle_value", new VariableRef<List<BattleValueData>>(() => this.battleValue, val => this.battleValue = val), BattleValueData.SetDataList));
			cache.Add(new MasterDataCache<EvolutionData>("evolution", new VariableRef<List<EvolutionData>>(() => this.evolution, val => this.evolution = val), EvolutionData.SetDataList));
			cache.Add(new MasterDataCache<EvolutionMaterialData>("evolution_material", new VariableRef<List<EvolutionMaterialData>>(() => this.evolutionMaterial, val => this.evolutionMaterial = val), EvolutionMaterialData.SetDataList));
			// The kizuna evolution table is registered directly before its material table, as
			// evolution is with evolution_material. This order does not affect lookup by name, but
			// it fixes their positions in caches for any code that walks the array.
			cache.Add(new MasterDataCache<KizunaEvolutionData>("kizuna_evolution", new VariableRef<List<KizunaEvolutionData>>(() => this.kizunaEvolution, val => this.kizunaEvolution = val), KizunaEvolutionData.SetDataList));
			cache.Add(new MasterDataCache<KizunaEvolutionMaterialData>("kizuna_evolution_material", new VariableRef<List<KizunaEvolutionMaterialData>>(() => this.kizunaEvolutionMaterial, val => this.kizunaEvolutionMaterial = val), KizunaEvolutionMaterialData.SetDataList));
			cache.Add(new MasterDataCache<GachaData>("gacha", new VariableRef<List<GachaData>>(() => this.gacha, val => this.gacha = val), GachaData.SetDataList));
			cache.Add(new MasterDataCache<GachaStepData>("gacha_step", new VariableRef<List<GachaStepData>>(() => this.gachaStep, val => this.gachaStep = val), GachaStepData.SetDataList));
			cache.Add(new MasterDataCache<LoginBonusData>("login_bonus", new VariableRef<List<LoginBonusData>>(() => this.loginBonus, val => this.loginBonus = val), LoginBonusData.SetDataList));
			cache.Add(new MasterDataCache<BannerData>("banner", new VariableRef<List<BannerData>>(() => this.banner, val => this.banner = val), BannerData.SetDataList));
			cache.Add(new MasterDataCache<LevelMapHeroData>("level_map_hero", new VariableRef<List<LevelMapHeroData>>(() => this.levelMapHero, val => this.levelMapHero = val), LevelMapHeroData.SetDataList));
			cache.Add(new MasterDataCache<EnemyAttackPatternData>("enemy_attack_pattern", new VariableRef<List<EnemyAttackPatternData>>(() => this.enemyAttackPattern, val => this.enemyAttackPattern = val), EnemyAttackPatternData.SetDataList));
			cache.Add(new MasterDataCache<TipsData>("tips", new VariableRef<List<TipsData>>(() => this.tips, val => this.tips = val), TipsData.SetDataList));
			cache.Add(new MasterDataCache<HeroSerifData>("hero_serif", new VariableRef<List<HeroSerifData>>(() => this.heroSerif, val => this.heroSerif = val), HeroSerifData.SetDataList));
			cache.Add(new MasterDataCache<StoryIndexData>("story_index", new VariableRef<List<StoryIndexData>>(() => this.storyIndex, val => this.storyIndex = val), StoryIndexData.SetDataList));
			cache.Add(new MasterDataCache<EvolutionMoneyData>("evolution_money", new VariableRef<List<EvolutionMoneyData>>(() => this.evolutionMoney, val => this.evolutionMoney = val), EvolutionMoneyData.SetDataList));
			cache.Add(new MasterDataCache<PageDescriptionData>("page_description", new VariableRef<List<PageDescriptionData>>(() => this.pageDescription, val => this.pageDescription = val), PageDescriptionData.SetDataList));
			cache.Add(new MasterDataCache<NicknameListData>("nickname_list", new VariableRef<List<NicknameListData>>(() => this.nicknameList, val => this.nicknameList = val), NicknameListData.SetDataList));
			cache.Add(new MasterDataCache<HeroIntroductionData>("hero_introduction", new VariableRef<List<HeroIntroductionData>>(() => this.heroIntroduction, val => this.heroIntroduction = val), HeroIntroductionData.SetDataList));
			cache.Add(new MasterDataCache<GoogleplayLeaderboardData>("googleplay_leaderboard", new VariableRef<List<GoogleplayLeaderboardData>>(() => this.googleplayLeaderboard, val => this.googleplayLeaderboard = val), GoogleplayLeaderboardData.SetDataList));
			cache.Add(new MasterDataCache<TrainEventData>("train_event", new VariableRef<List<TrainEventData>>(() => this.trainEvent, val => this.trainEvent = val), TrainEventData.SetDataList));
			cache.Add(new MasterDataCache<BelongData>("belong", new VariableRef<List<BelongData>>(() => this.belong, val => this.belong = val), BelongData.SetDataList));
			cache.Add(new MasterDataCache<MedalData>("medal", new VariableRef<List<MedalData>>(() => this.medal, val => this.medal = val), MedalData.SetDataList));
			cache.Add(new MasterDataCache<MedalExchangeData>("medal_exchange", new VariableRef<List<MedalExchangeData>>(() => this.medalExchange, val => this.medalExchange = val), MedalExchangeData.SetDataList));
			cache.Add(new MasterDataCache<CampaignBannerData>("campaign_banner", new VariableRef<List<CampaignBannerData>>(() => this.campaignBanner, val => this.campaignBanner = val), CampaignBannerData.SetDataList));
			cache.Add(new MasterDataCache<SecretQuestionData>("secret_question", new VariableRef<List<SecretQuestionData>>(() => this.secretQuestion, val => this.secretQuestion = val), SecretQuestionData.SetDataList));
			cache.Add(new MasterDataCache<LoginBonusImageData>("login_bonus_image", new VariableRef<List<LoginBonusImageData>>(() => this.loginBonusImage, val => this.loginBonusImage = val), LoginBonusImageData.SetDataList));
			cache.Add(new MasterDataCache<LoginCampaignData>("login_campaign", new VariableRef<List<LoginCampaignData>>(() => this.loginCampaign, val => this.loginCampaign = val), LoginCampaignData.SetDataList));
			cache.Add(new MasterDataCache<LoginCampaignRewardData>("login_campaign_reward", new VariableRef<List<LoginCampaignRewardData>>(() => this.loginCampaignReward, val => this.loginCampaignReward = val), LoginCampaignRewardData.SetDataList));
			cache.Add(new MasterDataCache<BattleItemImageData>("battle_item_image", new VariableRef<List<BattleItemImageData>>(() => this.battleItemImage, val => this.battleItemImage = val), BattleItemImageData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumData>("coliseum", new VariableRef<List<ColiseumData>>(() => this.coliseum, val => this.coliseum = val), ColiseumData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumInfoData>("coliseum_info", new VariableRef<List<ColiseumInfoData>>(() => this.coliseumInfo, val => this.coliseumInfo = val), ColiseumInfoData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumScheduleData>("coliseum_schedule", new VariableRef<List<ColiseumScheduleData>>(() => this.coliseumSchedule, val => this.coliseumSchedule = val), ColiseumScheduleData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumStageData>("coliseum_stage", new VariableRef<List<ColiseumStageData>>(() => this.coliseumStage, val => this.coliseumStage = val), ColiseumStageData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumTrapData>("coliseum_trap", new VariableRef<List<ColiseumTrapData>>(() => this.coliseumTrap, val => this.coliseumTrap = val), ColiseumTrapData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumValueData>("coliseum_value", new VariableRef<List<ColiseumValueData>>(() => this.coliseumValue, val => this.coliseumValue = val), ColiseumValueData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumTipsData>("coliseum_tips", new VariableRef<List<ColiseumTipsData>>(() => this.coliseumTips, val => this.coliseumTips = val), ColiseumTipsData.SetDataList));
			cache.Add(new MasterDataCache<BattleSerifData>("battle_serif", new VariableRef<List<BattleSerifData>>(() => this.battleSerif, val => this.battleSerif = val), BattleSerifData.SetDataList));
			cache.Add(new MasterDataCache<WikiLinkData>("wiki_link", new VariableRef<List<WikiLinkData>>(() => this.wikiLink, val => this.wikiLink = val), WikiLinkData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumGradeMapData>("coliseum_grade_map", new VariableRef<List<ColiseumGradeMapData>>(() => this.coliseumGradeMap, val => this.coliseumGradeMap = val), ColiseumGradeMapData.SetDataList));
			// This table name keeps the _data suffix that the other names drop, because it must
			// equal the property's JsonProperty key. A lookup for coliseum_grade_group without the
			// suffix returns null.
			cache.Add(new MasterDataCache<ColiseumGradeGroupData>("coliseum_grade_group_data", new VariableRef<List<ColiseumGradeGroupData>>(() => this.coliseumGradeGroupData, val => this.coliseumGradeGroupData = val), ColiseumGradeGroupData.SetDataList));
			cache.Add(new MasterDataCache<PanelData>("panel", new VariableRef<List<PanelData>>(() => this.panel, val => this.panel = val), PanelData.SetDataList));
			cache.Add(new MasterDataCache<PanelRewardData>("panel_reward", new VariableRef<List<PanelRewardData>>(() => this.panelReward, val => this.panelReward = val), PanelRewardData.SetDataList));
			cache.Add(new MasterDataCache<PanelMissionData>("panel_mission", new VariableRef<List<PanelMissionData>>(() => this.panelMission, val => this.panelMission = val), PanelMissionData.SetDataList));
			cache.Add(new MasterDataCache<PanelMissionRewardData>("panel_mission_reward", new VariableRef<List<PanelMissionRewardData>>(() => this.panelMissionReward, val => this.panelMissionReward = val), PanelMissionRewardData.SetDataList));
			cache.Add(new MasterDataCache<GachaTicketData>("gacha_ticket", new VariableRef<List<GachaTicketData>>(() => this.gachaTicket, val => this.gachaTicket = val), GachaTicketData.SetDataList));
			// ColiseumTerm is the only row type registered here without a Data suffix. The generic
			// argument, the VariableRef list type and the SetDataList owner must all name the same
			// type for this registration to compile.
			cache.Add(new MasterDataCache<ColiseumTerm>("coliseum_term", new VariableRef<List<ColiseumTerm>>(() => this.coliseumTerm, val => this.coliseumTerm = val), ColiseumTerm.SetDataList));
			cache.Add(new MasterDataCache<EnemyItemData>("enemy_item", new VariableRef<List<EnemyItemData>>(() => this.enemyItem, val => this.enemyItem = val), EnemyItemData.SetDataList));
			cache.Add(new MasterDataCache<SellEventData>("sell_event", new VariableRef<List<SellEventData>>(() => this.sellEvent, val => this.sellEvent = val), SellEventData.SetDataList));
			cache.Add(new MasterDataCache<ColiseumGradeRewardData>("coliseum_grade_reward", new VariableRef<List<ColiseumGradeRewardData>>(() => this.coliseumGradeReward, val => this.coliseumGradeReward = val), ColiseumGradeRewardData.SetDataList));
			cache.Add(new MasterDataCache<MissionGroupData>("mission_group", new VariableRef<List<MissionGroupData>>(() => this.missionGroup, val => this.missionGroup = val), MissionGroupData.SetDataList));
			cache.Add(new MasterDataCache<EquipmentData>("equipment", new VariableRef<List<EquipmentData>>(() => this.equipment, val => this.equipment = val), EquipmentData.SetDataList));
			cache.Add(new MasterDataCache<EquipmentMaterialData>("equipment_material", new VariableRef<List<EquipmentMaterialData>>(() => this.equipmentMaterial, val => this.equipmentMaterial = val), EquipmentMaterialData.SetDataList));
			cache.Add(new MasterDataCache<EquipmentItemData>("equipment_item", new VariableRef<List<EquipmentItemData>>(() => this.equipmentItem, val => this.equipmentItem = val), EquipmentItemData.SetDataList));
			cache.Add(new MasterDataCache<EquipmentRateRankMapData>("equipment_rate_rank_map", new VariableRef<List<EquipmentRateRankMapData>>(() => this.equipmentRateRankMap, val => this.equipmentRateRankMap = val), EquipmentRateRankMapData.SetDataList));
			cache.Add(new MasterDataCache<EquipmentCutInWeightMapData>("equipment_cut_in_weight_map", new VariableRef<List<EquipmentCutInWeightMapData>>(() => this.equipmentCutInWeightMap, val => this.equipmentCutInWeightMap = val), EquipmentCutInWeightMapData.SetDataList));
			cache.Add(new MasterDataCache<BgmData>("bgm", new VariableRef<List<BgmData>>(() => this.bgm, val => this.bgm = val), BgmData.SetDataList));
			cache.Add(new MasterDataCache<QuestBannerData>("quest_banner", new VariableRef<List<QuestBannerData>>(() => this.questBanner, val => this.questBanner = val), QuestBannerData.SetDataList));
			cache.Add(new MasterDataCache<RoundGimmickData>("round_gimmick", new VariableRef<List<RoundGimmickData>>(() => this.roundGimmick, val => this.roundGimmick = val), RoundGimmickData.SetDataList));
			cache.Add(new MasterDataCache<RoundGimmickActionData>("round_gimmick_action", new VariableRef<List<RoundGimmickActionData>>(() => this.roundGimmickAction, val => this.roundGimmickAction = val), RoundGimmickActionData.SetDataList));
			// round_gimmick_map is a table of its own, with its own field and property, separate
			// from round_gimmick and round_gimmick_action. A lookup must use this exact key to
			// reach it.
			cache.Add(new MasterDataCache<RoundGimmickMapData>("round_gimmick_map", new VariableRef<List<RoundGimmickMapData>>(() => this.roundGimmickMap, val => this.roundGimmickMap = val), RoundGimmickMapData.SetDataList));
			cache.Add(new MasterDataCache<ComicData>("comic", new VariableRef<List<ComicData>>(() => this.comic, val => this.comic = val), ComicData.SetDataList));
			cache.Add(new MasterDataCache<AbilityInfoMapData>("ability_info_map", new VariableRef<List<AbilityInfoMapData>>(() => this.abilityInfoMap, val => this.abilityInfoMap = val), AbilityInfoMapData.SetDataList));
			cache.Add(new MasterDataCache<AbilityGroupData>("ability_group", new VariableRef<List<AbilityGroupData>>(() => this.abilityGroup, val => this.abilityGroup = val), AbilityGroupData.SetDataList));
			cache.Add(new MasterDataCache<AbilityCategoryData>("ability_category", new VariableRef<List<AbilityCategoryData>>(() => this.abilityCategory, val => this.abilityCategory = val), AbilityCategoryData.SetDataList));
			cache.Add(new MasterDataCache<TowerTermData>("tower_term", new VariableRef<List<TowerTermData>>(() => this.towerTerm, val => this.towerTerm = val), TowerTermData.SetDataList));
			cache.Add(new MasterDataCache<StageSubEventData>("stage_sub_event", new VariableRef<List<StageSubEventData>>(() => this.stageSubEvent, val => this.stageSubEvent = val), StageSubEventData.SetDataList));
			cache.Add(new MasterDataCache<NewEnemyMappingData>("new_enemy_mapping", new VariableRef<List<NewEnemyMappingData>>(() => this.newEnemyMapping, val => this.newEnemyMapping = val), NewEnemyMappingData.SetDataList));
			cache.Add(new MasterDataCache<NewEnemyTrapData>("new_enemy_trap", new VariableRef<List<NewEnemyTrapData>>(() => this.newEnemyTrap, val => this.newEnemyTrap = val), NewEnemyTrapData.SetDataList));
			// Final registration. At this point the list holds 99 caches, one per backing field,
			// before unavailable tables are removed.
			cache.Add(new MasterDataCache<NewOverBodyData>("new_over_body", new VariableRef<List<NewOverBodyData>>(() => this.newOverBody, val => this.newOverBody = val), NewOverBodyData.SetDataList));

			// Filtering happens during construction, so the set of tables this instance exposes is
			// fixed here. Nothing in this class adds a removed cache back later.
			RemoveNonExistOnServer(cache);

			// Copies the filtered list into a new array sized to the surviving caches. The length
			// is 99 when every table reports that it is available.
			return cache.ToArray();
		}

		/// <summary>
		/// Works in two passes. The loop calls Clear on each unavailable cache while it is still
		/// reachable, and RemoveAll then drops those caches, keeping the rest in their relative
		/// order. Removing first would leave the dropped caches without a Clear call. Example: with
		/// 99 caches where the 5th and the 40th report unavailable, both get Clear, the list
		/// shrinks to 97, and the former 6th cache moves to index 4. An empty list passes through
		/// unchanged.
		/// </summary>
		private void RemoveNonExistOnServer(List<IMasterDataCache> cache)
		{
			// Indexing by i is sound here because this loop only calls Clear and never changes the
			// list's length.
			for (int i = 0; i < cache.Count; i++)
			{
				if (!cache[i].isAvailableOnServer)
				{
					// Called through the interface while the object is still under construction.
					// Whatever Clear does to the table's property happens before any subclass
					// constructor body and before any JSON population of this instance.
					cache[i].Clear();
				}
			}

			// The predicate reads isAvailableOnServer again for every cache. The entries removed
			// are therefore those that report unavailable at this point, after the Clear calls.
			cache.RemoveAll(c => !c.isAvailableOnServer);
		}

		/// <summary>
		/// Searches caches in order, comparing table names with the string equality operator, which
		/// is ordinal and case-sensitive: "Hero" does not match "hero". Returns the first match, or
		/// null when the name is not registered or its table was dropped by RemoveNonExistOnServer,
		/// so callers must check the result. A lookup makes at most one comparison per surviving
		/// cache, so at most 99.
		/// </summary>
		public IMasterDataCache GetCacheByTableName(string tableName)
		{
			// Iterates the array built in the constructor. The property setter is private and only
			// the constructor assigns it, so this class offers no way to add or remove searchable
			// names after construction.
			for (int i = 0; i < caches.Length; i++)
			{
				if (caches[i].tableName == tableName)
				{
					return caches[i];
				}
			}
			// Reached when no cache carries the name, which is always the case when caches is
			// empty.
			return null;
		}

			// null object
		public static MasterData Null { get { return GetNullObject<MasterData>(); } }
		/// <summary>
		/// Null returns whatever GetNullObject&lt;MasterData&gt; yields, and isNull compares this
		/// instance to it by reference, not by contents. An instance whose lists are all null or
		/// empty still reports false unless it is the very object that Null returns at the time of
		/// the check.
		/// </summary>
		public bool isNull { get { return object.ReferenceEquals(this, Null); } }

		const int IntShieldValue = 7327445;
		const long LongShieldValue = 52964169515137147L;

		/// <summary>
		/// Backing fields, one per registered table. Outside the property setters nothing in this
		/// class writes them, so they hold null until a setter runs. When data is deserialised into
		/// this object and lacks a key, Newtonsoft.Json by default leaves the matching field at
		/// null rather than an empty list. Because the fields are protected, subclasses can write
		/// them directly, which bypasses any override of the virtual setter.
		/// </summary>
		protected System.Collections.Generic.List<CharacterInfoData> _characterInfo;
		protected System.Collections.Generic.List<HeroData> _hero;
		protected System.Collections.Generic.List<AbilityData> _ability;
		protected System.Collections.Generic.List<CompositeAbilityData> _compositeAbility;
		protected System.Collections.Generic.List<AbilitySetData> _abilitySet;
		protected System.Collections.Generic.List<ComboData> _combo;
		protected System.Collections.Generic.List<SpecialData> _special;
		protected System.Collections.Generic.List<TagSpecialData> _tagSpecial;
		protected System.Collections.Generic.List<TagSpecialMapHeroData> _tagSpecialMapHero;
		protected System.Collections.Generic.List<EnemyTrapData> _enemyTrap;
		protected System.Collections.Generic.List<TrapData> _trap;
		protected System.Collections.Generic.List<MaterialData> _material;
		protected System.Collections.Generic.List<ShopData> _shop;
		protected System.Collections.Generic.List<MissionData> _mission;
		protected System.Collections.Generic.List<TermDailyMissionData> _termDailyMission;
		protected System.Collections.Generic.List<TermMonthlyMissionData> _termMonthlyMission;
		protected System.Collections.Generic.List<MissionRewardData> _missionReward;
		protected System.Collections.Generic.List<TermMissionRewardData> _termMissionReward;
		protected System.Collections.Generic.List<EpisodeData> _episode;
		protected System.Collections.Generic.List<QuestData> _quest;
		protected System.Collections.Generic.List<QuestSubEventData> _questSubEvent;
		protected System.Collections.Generic.List<EventScheduleData> _eventSchedule;
		protected System.Collections.Generic.List<StageData> _stage;
		protected System.Collections.Generic.List<StageRewardData> _stageReward;
		protected System.Collections.Generic.List<StageClearCountRewardData> _stageClearCountReward;
		protected System.Collections.Generic.List<TicketData> _ticket;
		protected System.Collections.Generic.List<CanvasData> _canvas;
		protected System.Collections.Generic.List<CanvasPatternData> _canvasPattern;
		protected System.Collections.Generic.List<RopeData> _rope;
		protected System.Collections.Generic.List<RopePatternData> _ropePattern;
		protected System.Collections.Generic.List<BattleValueData> _battleValue;
		protected System.Collections.Generic.List<EvolutionData> _evolution;
		protected System.Collections.Generic.List<EvolutionMaterialData> _evolutionMaterial;
		protected System.Collections.Generic.List<KizunaEvolutionData> _kizunaEvolution;
		protected System.Collections.Generic.List<KizunaEvolutionMaterialData> _kizunaEvolutionMaterial;
		protected System.Collections.Generic.List<GachaData> _gacha;
		protected System.Collections.Generic.List<GachaStepData> _gachaStep;
		protected System.Collections.Generic.List<LoginBonusData> _loginBonus;
		protected System.Collections.Generic.List<BannerData> _banner;
		protected System.Collections.Generic.List<LevelMapHeroData> _levelMapHero;
		protected System.Collections.Generic.List<EnemyAttackPatternData> _enemyAttackPattern;
		protected System.Collections.Generic.List<TipsData> _tips;
		protected System.Collections.Generic.List<HeroSerifData> _heroSerif;
		protected System.Collections.Generic.List<StoryIndexData> _storyIndex;
		protected System.Collections.Generic.List<EvolutionMoneyData> _evolutionMoney;
		protected System.Collections.Generic.List<PageDescriptionData> _pageDescription;
		protected System.Collections.Generic.List<NicknameListData> _nicknameList;
		protected System.Collections.Generic.List<HeroIntroductionData> _heroIntroduction;
		protected System.Collections.Generic.List<GoogleplayLeaderboardData> _googleplayLeaderboard;
		protected System.Collections.Generic.List<TrainEventData> _trainEvent;
		protected System.Collections.Generic.List<BelongData> _belong;
		protected System.Collections.Generic.List<MedalData> _medal;
		protected System.Collections.Generic.List<MedalExchangeData> _medalExchange;
		protected System.Collections.Generic.List<CampaignBannerData> _campaignBanner;
		protected System.Collections.Generic.List<SecretQuestionData> _secretQuestion;
		protected System.Collections.Generic.List<LoginBonusImageData> _loginBonusImage;
		protected System.Collections.Generic.List<LoginCampaignData> _loginCampaign;
		protected System.Collections.Generic.List<LoginCampaignRewardData> _loginCampaignReward;
		protected System.Collections.Generic.List<BattleItemImageData> _battleItemImage;
		protected System.Collections.Generic.List<ColiseumData> _coliseum;
		protected System.Collections.Generic.List<ColiseumInfoData> _coliseumInfo;
		protected System.Collections.Generic.List<ColiseumScheduleData> _coliseumSchedule;
		protected System.Collections.Generic.List<ColiseumStageData> _coliseumStage;
		protected System.Collections.Generic.List<ColiseumTrapData> _coliseumTrap;
		protected System.Collections.Generic.List<ColiseumValueData> _coliseumValue;
		protected System.Collections.Generic.List<ColiseumTipsData> _coliseumTips;
		protected System.Collections.Generic.List<BattleSerifData> _battleSerif;
		protected System.Collections.Generic.List<WikiLinkData> _wikiLink;
		protected System.Collections.Generic.List<ColiseumGradeMapData> _coliseumGradeMap;
		protected System.Collections.Generic.List<ColiseumGradeGroupData> _coliseumGradeGroupData;
		protected System.Collections.Generic.List<PanelData> _panel;
		protected System.Collections.Generic.List<PanelRewardData> _panelReward;
		protected System.Collections.Generic.List<PanelMissionData> _panelMission;
		protected System.Collections.Generic.List<PanelMissionRewardData> _panelMissionReward;
		protected System.Collections.Generic.List<GachaTicketData> _gachaTicket;
		protected System.Collections.Generic.List<ColiseumTerm> _coliseumTerm;
		protected System.Collections.Generic.List<EnemyItemData> _enemyItem;
		protected System.Collections.Generic.List<SellEventData> _sellEvent;
		protected System.Collections.Generic.List<ColiseumGradeRewardData> _coliseumGradeReward;
		protected System.Collections.Generic.List<MissionGroupData> _missionGroup;
		protected System.Collections.Generic.List<EquipmentData> _equipment;
		protected System.Collections.Generic.List<EquipmentMaterialData> _equipmentMaterial;
		protected System.Collections.Generic.List<EquipmentItemData> _equipmentItem;
		protected System.Collections.Generic.List<EquipmentRateRankMapData> _equipmentRateRankMap;
		protected System.Collections.Generic.List<EquipmentCutInWeightMapData> _equipmentCutInWeightMap;
		protected System.Collections.Generic.List<BgmData> _bgm;
		protected System.Collections.Generic.List<QuestBannerData> _questBanner;
		protected System.Collections.Generic.List<RoundGimmickData> _roundGimmick;
		protected System.Collections.Generic.List<RoundGimmickActionData> _roundGimmickAction;
		protected System.Collections.Generic.List<RoundGimmickMapData> _roundGimmickMap;
		protected System.Collections.Generic.List<ComicData> _comic;
		protected System.Collections.Generic.List<AbilityInfoMapData> _abilityInfoMap;
		protected System.Collections.Generic.List<AbilityGroupData> _abilityGroup;
		protected System.Collections.Generic.List<AbilityCategoryData> _abilityCategory;
		protected System.Collections.Generic.List<TowerTermData> _towerTerm;
		protected System.Collections.Generic.List<StageSubEventData> _stageSubEvent;
		protected System.Collections.Generic.List<NewEnemyMappingData> _newEnemyMapping;
		protected System.Collections.Generic.List<NewEnemyTrapData> _newEnemyTrap;
		protected System.Collections.Generic.List<NewOverBodyData> _newOverBody;

		/// <summary>
		/// キャラクター情報
		/// </summary>
		[Newtonsoft.Json.JsonProperty("character_info")]
		public virtual System.Collections.Generic.List<CharacterInfoData> characterInfo
		{
			// A plain pass-through to the backing field with no copy, so every caller shares and
			// can change the stored list. Newtonsoft.Json reads and writes it under the key
			// character_info, which is also the table name given to this property's cache.
			get{ return _characterInfo; }
			// Virtual setter reached both by Newtonsoft.Json deserialisation and by the cache's
			// VariableRef setter lambda, so a subclass override sees every assignment from either
			// path. A JSON null value stores null.
			set{ _characterInfo = value; }
		}
		/// <summary>
		/// ヒーロー
		/// </summary>
		[Newtonsoft.Json.JsonProperty("hero")]
		public virtual System.Collections.Generic.List<HeroData> hero
		{
			// Rows are kept in the order the data supplied them. Neither accessor sorts or indexes
			// them, so searching this list by any key is a linear scan unless other code builds an
			// index.
			get{ return _hero; }
			set{ _hero = value; }
		}
		/// <summary>
		/// アビリティ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ability")]
		public virtual System.Collections.Generic.List<AbilityData> ability
		{
			get{ return _ability; }
			set{ _ability = value; }
		}
		/// <summary>
		/// 複合アビリティ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("composite_ability")]
		public virtual System.Collections.Generic.List<CompositeAbilityData> compositeAbility
		{
			get{ return _compositeAbility; }
			set{ _compositeAbility = value; }
		}
		/// <summary>
		/// アビリティセット
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ability_set")]
		public virtual System.Collections.Generic.List<AbilitySetData> abilitySet
		{
			get{ return _abilitySet; }
			set{ _abilitySet = value; }
		}
		/// <summary>
		/// コンボ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("combo")]
		public virtual System.Collections.Generic.List<ComboData> combo
		{
			get{ return _combo; }
			set{ _combo = value; }
		}
		/// <summary>
		/// 必殺技
		/// </summary>
		[Newtonsoft.Json.JsonProperty("special")]
		public virtual System.Collections.Generic.List<SpecialData> special
		{
			get{ return _special; }
			set{ _special = value; }
		}
		/// <summary>
		/// 必殺技指示キャラクター
		/// </summary>
		[Newtonsoft.Json.JsonProperty("tag_special")]
		public virtual System.Collections.Generic.List<TagSpecialData> tagSpecial
		{
			get{ return _tagSpecial; }
			set{ _tagSpecial = value; }
		}
		/// <summary>
		/// タグ必殺技に編入可能なヒーローのマップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("tag_special_map_hero")]
		public virtual System.Collections.Generic.List<TagSpecialMapHeroData> tagSpecialMapHero
		{
			// Stored apart from tagSpecial under its own key and field. Replacing one list leaves
			// the other untouched, so code that relies on both must keep them consistent itself.
			get{ return _tagSpecialMapHero; }
			set{ _tagSpecialMapHero = value; }
		}
		/// <summary>
		/// 敵罠
		/// </summary>
		[Newtonsoft.Json.JsonProperty("enemy_trap")]
		public virtual System.Collections.Generic.List<EnemyTrapData> enemyTrap
		{
			get{ return _enemyTrap; }
			set{ _enemyTrap = value; }
		}
		/// <summary>
		/// 罠
		/// </summary>
		[Newtonsoft.Json.JsonProperty("trap")]
		public virtual System.Collections.Generic.List<TrapData> trap
		{
			get{ return _trap; }
			set{ _trap = value; }
		}
		/// <summary>
		/// 素材
		/// </summary>
		[Newtonsoft.Json.JsonProperty("material")]
		public virtual System.Collections.Generic.List<MaterialData> material
		{
			get{ return _material; }
			set{ _material = value; }
		}
		/// <summary>
		/// ショップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("shop")]
		public virtual System.Collections.Generic.List<ShopData> shop
		{
			get{ return _shop; }
			set{ _shop = value; }
		}
		/// <summary>
		/// ミッション
		/// </summary>
		[Newtonsoft.Json.JsonProperty("mission")]
		public virtual System.Collections.Generic.List<MissionData> mission
		{
			get{ return _mission; }
			set{ _mission = value; }
		}
		/// <summary>
		/// 毎日ミッション
		/// </summary>
		[Newtonsoft.Json.JsonProperty("term_daily_mission")]
		public virtual System.Collections.Generic.List<TermDailyMissionData> termDailyMission
		{
			get{ return _termDailyMission; }
			set{ _termDailyMission = value; }
		}
		/// <summary>
		/// 毎月ミッション
		/// </summary>
		[Newtonsoft.Json.JsonProperty("term_monthly_mission")]
		public virtual System.Collections.Generic.List<TermMonthlyMissionData> termMonthlyMission
		{
			get{ return _termMonthlyMission; }
			set{ _termMonthlyMission = value; }
		}
		/// <summary>
		/// ミッション報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("mission_reward")]
		public virtual System.Collections.Generic.List<MissionRewardData> missionReward
		{
			get{ return _missionReward; }
			set{ _missionReward = value; }
		}
		/// <summary>
		/// 期間限定ミッション報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("term_mission_reward")]
		public virtual System.Collections.Generic.List<TermMissionRewardData> termMissionReward
		{
			get{ return _termMissionReward; }
			set{ _termMissionReward = value; }
		}
		/// <summary>
		/// エピソード
		/// </summary>
		[Newtonsoft.Json.JsonProperty("episode")]
		public virtual System.Collections.Generic.List<EpisodeData> episode
		{
			get{ return _episode; }
			set{ _episode = value; }
		}
		/// <summary>
		/// クエスト
		/// </summary>
		[Newtonsoft.Json.JsonProperty("quest")]
		public virtual System.Collections.Generic.List<QuestData> quest
		{
			get{ return _quest; }
			set{ _quest = value; }
		}
		/// <summary>
		/// サブイベント
		/// </summary>
		[Newtonsoft.Json.JsonProperty("quest_sub_event")]
		public virtual System.Collections.Generic.List<QuestSubEventData> questSubEvent
		{
			get{ return _questSubEvent; }
			set{ _questSubEvent = value; }
		}
		/// <summary>
		/// イベントスケジュール
		/// </summary>
		[Newtonsoft.Json.JsonProperty("event_schedule")]
		public virtual System.Collections.Generic.List<EventScheduleData> eventSchedule
		{
			get{ return _eventSchedule; }
			set{ _eventSchedule = value; }
		}
		/// <summary>
		/// ステージ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("stage")]
		public virtual System.Collections.Generic.List<StageData> stage
		{
			get{ return _stage; }
			set{ _stage = value; }
		}
		/// <summary>
		/// ステージ報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("stage_reward")]
		public virtual System.Collections.Generic.List<StageRewardData> stageReward
		{
			get{ return _stageReward; }
			set{ _stageReward = value; }
		}
		/// <summary>
		/// 回数報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("stage_clear_count_reward")]
		public virtual System.Collections.Generic.List<StageClearCountRewardData> stageClearCountReward
		{
			// The JSON key differs from the property name only by casing and underscores. The
			// property can be renamed without breaking loading as long as the JsonProperty key and
			// the table name in InitializeCache stay stage_clear_count_reward.
			get{ return _stageClearCountReward; }
			set{ _stageClearCountReward = value; }
		}
		/// <summary>
		/// チケット
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ticket")]
		public virtual System.Collections.Generic.List<TicketData> ticket
		{
			get{ return _ticket; }
			set{ _ticket = value; }
		}
		/// <summary>
		/// 塗り絵
		/// </summary>
		[Newtonsoft.Json.JsonProperty("canvas")]
		public virtual System.Collections.Generic.List<CanvasData> canvas
		{
			get{ return _canvas; }
			set{ _canvas = value; }
		}
		/// <summary>
		/// ぬりえパターン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("canvas_pattern")]
		public virtual System.Collections.Generic.List<CanvasPatternData> canvasPattern
		{
			get{ return _canvasPattern; }
			set{ _canvasPattern = value; }
		}
		/// <summary>
		/// 糸引き
		/// </summary>
		[Newtonsoft.Json.JsonProperty("rope")]
		public virtual System.Collections.Generic.List<RopeData> rope
		{
			get{ return _rope; }
			set{ _rope = value; }
		}
		/// <summary>
		/// 糸引きパターン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("rope_pattern")]
		public virtual System.Collections.Generic.List<RopePatternData> ropePattern
		{
			get{ return _ropePattern; }
			set{ _ropePattern = value; }
		}
		/// <summary>
		/// 戦闘値
		/// </summary>
		[Newtonsoft.Json.JsonProperty("battle_value")]
		public virtual System.Collections.Generic.List<BattleValueData> battleValue
		{
			// Like every table property, it does no lazy loading and has no fallback. The getter
			// never builds or fetches rows; it only returns what was last assigned, or null.
			get{ return _battleValue; }
			set{ _battleValue = value; }
		}
		/// <summary>
		/// 進化
		/// </summary>
		[Newtonsoft.Json.JsonProperty("evolution")]
		public virtual System.Collections.Generic.List<EvolutionData> evolution
		{
			get{ return _evolution; }
			set{ _evolution = value; }
		}
		/// <summary>
		/// 進化素材キャラクター
		/// </summary>
		[Newtonsoft.Json.JsonProperty("evolution_material")]
		public virtual System.Collections.Generic.List<EvolutionMaterialData> evolutionMaterial
		{
			get{ return _evolutionMaterial; }
			set{ _evolutionMaterial = value; }
		}
		/// <summary>
		/// 絆進化
		/// </summary>
		[Newtonsoft.Json.JsonProperty("kizuna_evolution")]
		public virtual System.Collections.Generic.List<KizunaEvolutionData> kizunaEvolution
		{
			get{ return _kizunaEvolution; }
			set{ _kizunaEvolution = value; }
		}
		/// <summary>
		/// 素材キャラクター
		/// </summary>
		[Newtonsoft.Json.JsonProperty("kizuna_evolution_material")]
		public virtual System.Collections.Generic.List<KizunaEvolutionMaterialData> kizunaEvolutionMaterial
		{
			// Returns the field even when it is null, so code that iterates this table must handle
			// one that was never loaded.
			get{ return _kizunaEvolutionMaterial; }
			set{ _kizunaEvolutionMaterial = value; }
		}
		/// <summary>
		/// ガチャ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("gacha")]
		public virtual System.Collections.Generic.List<GachaData> gacha
		{
			// Assigning a new list replaces only the reference. References returned earlier still
			// point at the old list, so callers that hold one keep seeing the old rows after a
			// reload.
			get{ return _gacha; }
			set{ _gacha = value; }
		}
		/// <summary>
		/// ガチャステップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("gacha_step")]
		public virtual System.Collections.Generic.List<GachaStepData> gachaStep
		{
			get{ return _gachaStep; }
			set{ _gachaStep = value; }
		}
		/// <summary>
		/// ログインボーナス
		/// </summary>
		[Newtonsoft.Json.JsonProperty("login_bonus")]
		public virtual System.Collections.Generic.List<LoginBonusData> loginBonus
		{
			get{ return _loginBonus; }
			set{ _loginBonus = value; }
		}
		/// <summary>
		/// バナー
		/// </summary>
		[Newtonsoft.Json.JsonProperty("banner")]
		public virtual System.Collections.Generic.List<BannerData> banner
		{
			get{ return _banner; }
			set{ _banner = value; }
		}
		/// <summary>
		/// 面Mapのヒーロー
		/// </summary>
		[Newtonsoft.Json.JsonProperty("level_map_hero")]
		public virtual System.Collections.Generic.List<LevelMapHeroData> levelMapHero
		{
			get{ return _levelMapHero; }
			set{ _levelMapHero = value; }
		}
		/// <summary>
		/// 敵攻撃パターン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("enemy_attack_pattern")]
		public virtual System.Collections.Generic.List<EnemyAttackPatternData> enemyAttackPattern
		{
			get{ return _enemyAttackPattern; }
			set{ _enemyAttackPattern = value; }
		}
		/// <summary>
		/// レアTips
		/// </summary>
		[Newtonsoft.Json.JsonProperty("tips")]
		public virtual System.Collections.Generic.List<TipsData> tips
		{
			get{ return _tips; }
			set{ _tips = value; }
		}
		/// <summary>
		/// ヒーローのセリフ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("hero_serif")]
		public virtual System.Collections.Generic.List<HeroSerifData> heroSerif
		{
			get{ return _heroSerif; }
			set{ _heroSerif = value; }
		}
		/// <summary>
		/// 会話再生フラグ情報
		/// </summary>
		[Newtonsoft.Json.JsonProperty("story_index")]
		public virtual System.Collections.Generic.List<StoryIndexData> storyIndex
		{
			get{ return _storyIndex; }
			set{ _storyIndex = value; }
		}
		/// <summary>
		/// 進化必要コイン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("evolution_money")]
		public virtual System.Collections.Generic.List<EvolutionMoneyData> evolutionMoney
		{
			get{ return _evolutionMoney; }
			set{ _evolutionMoney = value; }
		}
		/// <summary>
		/// ページ説明
		/// </summary>
		[Newtonsoft.Json.JsonProperty("page_description")]
		public virtual System.Collections.Generic.List<PageDescriptionData> pageDescription
		{
			get{ return _pageDescription; }
			set{ _pageDescription = value; }
		}
		/// <summary>
		/// ニックネームを入力する時に出すオススメの名前
		/// </summary>
		[Newtonsoft.Json.JsonProperty("nickname_list")]
		public virtual System.Collections.Generic.List<NicknameListData> nicknameList
		{
			get{ return _nicknameList; }
			set{ _nicknameList = value; }
		}
		/// <summary>
		/// ヒーロー紹介
		/// </summary>
		[Newtonsoft.Json.JsonProperty("hero_introduction")]
		public virtual System.Collections.Generic.List<HeroIntroductionData> heroIntroduction
		{
			get{ return _heroIntroduction; }
			set{ _heroIntroduction = value; }
		}
		/// <summary>
		/// Googleリーダーボード
		/// </summary>
		[Newtonsoft.Json.JsonProperty("googleplay_leaderboard")]
		public virtual System.Collections.Generic.List<GoogleplayLeaderboardData> googleplayLeaderboard
		{
			// Nothing in this class filters tables by platform. The googleplay_leaderboard list is
			// present whenever the loaded data includes that key.
			get{ return _googleplayLeaderboard; }
			set{ _googleplayLeaderboard = value; }
		}
		/// <summary>
		/// トレーニング時に発生するイベント
		/// </summary>
		[Newtonsoft.Json.JsonProperty("train_event")]
		public virtual System.Collections.Generic.List<TrainEventData> trainEvent
		{
			get{ return _trainEvent; }
			set{ _trainEvent = value; }
		}
		/// <summary>
		/// 所属
		/// </summary>
		[Newtonsoft.Json.JsonProperty("belong")]
		public virtual System.Collections.Generic.List<BelongData> belong
		{
			get{ return _belong; }
			set{ _belong = value; }
		}
		/// <summary>
		/// メダル
		/// </summary>
		[Newtonsoft.Json.JsonProperty("medal")]
		public virtual System.Collections.Generic.List<MedalData> medal
		{
			get{ return _medal; }
			set{ _medal = value; }
		}
		/// <summary>
		/// メダル交換
		/// </summary>
		[Newtonsoft.Json.JsonProperty("medal_exchange")]
		public virtual System.Collections.Generic.List<MedalExchangeData> medalExchange
		{
			get{ return _medalExchange; }
			set{ _medalExchange = value; }
		}
		/// <summary>
		/// キャンペーンバナー
		/// </summary>
		[Newtonsoft.Json.JsonProperty("campaign_banner")]
		public virtual System.Collections.Generic.List<CampaignBannerData> campaignBanner
		{
			get{ return _campaignBanner; }
			set{ _campaignBanner = value; }
		}
		/// <summary>
		/// あいことば質問
		/// </summary>
		[Newtonsoft.Json.JsonProperty("secret_question")]
		public virtual System.Collections.Generic.List<SecretQuestionData> secretQuestion
		{
			get{ return _secretQuestion; }
			set{ _secretQuestion = value; }
		}
		/// <summary>
		/// ログインボーナス表示画像
		/// </summary>
		[Newtonsoft.Json.JsonProperty("login_bonus_image")]
		public virtual System.Collections.Generic.List<LoginBonusImageData> loginBonusImage
		{
			get{ return _loginBonusImage; }
			set{ _loginBonusImage = value; }
		}
		/// <summary>
		/// ログインキャンペーン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("login_campaign")]
		public virtual System.Collections.Generic.List<LoginCampaignData> loginCampaign
		{
			get{ return _loginCampaign; }
			set{ _loginCampaign = value; }
		}
		/// <summary>
		/// ログインキャンペーン報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("login_campaign_reward")]
		public virtual System.Collections.Generic.List<LoginCampaignRewardData> loginCampaignReward
		{
			get{ return _loginCampaignReward; }
			set{ _loginCampaignReward = value; }
		}
		/// <summary>
		/// バトル画面に表示するアイテムアイコン
		/// </summary>
		[Newtonsoft.Json.JsonProperty("battle_item_image")]
		public virtual System.Collections.Generic.List<BattleItemImageData> battleItemImage
		{
			get{ return _battleItemImage; }
			set{ _battleItemImage = value; }
		}
		/// <summary>
		/// コロシアム
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum")]
		public virtual System.Collections.Generic.List<ColiseumData> coliseum
		{
			get{ return _coliseum; }
			set{ _coliseum = value; }
		}
		/// <summary>
		/// コロシアム情報
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_info")]
		public virtual System.Collections.Generic.List<ColiseumInfoData> coliseumInfo
		{
			get{ return _coliseumInfo; }
			set{ _coliseumInfo = value; }
		}
		/// <summary>
		/// コロシアムスケジュール
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_schedule")]
		public virtual System.Collections.Generic.List<ColiseumScheduleData> coliseumSchedule
		{
			get{ return _coliseumSchedule; }
			set{ _coliseumSchedule = value; }
		}
		/// <summary>
		/// コロシアムステージ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_stage")]
		public virtual System.Collections.Generic.List<ColiseumStageData> coliseumStage
		{
			get{ return _coliseumStage; }
			set{ _coliseumStage = value; }
		}
		/// <summary>
		/// コロシアム罠
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_trap")]
		public virtual System.Collections.Generic.List<ColiseumTrapData> coliseumTrap
		{
			get{ return _coliseumTrap; }
			set{ _coliseumTrap = value; }
		}
		/// <summary>
		/// コロシアム設定値
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_value")]
		public virtual System.Collections.Generic.List<ColiseumValueData> coliseumValue
		{
			get{ return _coliseumValue; }
			set{ _coliseumValue = value; }
		}
		/// <summary>
		/// コロシアムTips
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_tips")]
		public virtual System.Collections.Generic.List<ColiseumTipsData> coliseumTips
		{
			get{ return _coliseumTips; }
			set{ _coliseumTips = value; }
		}
		/// <summary>
		/// オート時のセリフ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("battle_serif")]
		public virtual System.Collections.Generic.List<BattleSerifData> battleSerif
		{
			get{ return _battleSerif; }
			set{ _battleSerif = value; }
		}
		/// <summary>
		/// リンク情報
		/// </summary>
		[Newtonsoft.Json.JsonProperty("wiki_link")]
		public virtual System.Collections.Generic.List<WikiLinkData> wikiLink
		{
			get{ return _wikiLink; }
			set{ _wikiLink = value; }
		}
		/// <summary>
		/// コロシアムグレードマップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_grade_map")]
		public virtual System.Collections.Generic.List<ColiseumGradeMapData> coliseumGradeMap
		{
			get{ return _coliseumGradeMap; }
			set{ _coliseumGradeMap = value; }
		}
		/// <summary>
		/// コロシアムグレードグループデータ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_grade_group_data")]
		public virtual System.Collections.Generic.List<ColiseumGradeGroupData> coliseumGradeGroupData
		{
			get{ return _coliseumGradeGroupData; }
			set{ _coliseumGradeGroupData = value; }
		}
		/// <summary>
		/// パネル
		/// </summary>
		[Newtonsoft.Json.JsonProperty("panel")]
		public virtual System.Collections.Generic.List<PanelData> panel
		{
			get{ return _panel; }
			set{ _panel = value; }
		}
		/// <summary>
		/// パネル報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("panel_reward")]
		public virtual System.Collections.Generic.List<PanelRewardData> panelReward
		{
			get{ return _panelReward; }
			set{ _panelReward = value; }
		}
		/// <summary>
		/// パネルミッション
		/// </summary>
		[Newtonsoft.Json.JsonProperty("panel_mission")]
		public virtual System.Collections.Generic.List<PanelMissionData> panelMission
		{
			get{ return _panelMission; }
			set{ _panelMission = value; }
		}
		/// <summary>
		/// パネルミッション報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("panel_mission_reward")]
		public virtual System.Collections.Generic.List<PanelMissionRewardData> panelMissionReward
		{
			get{ return _panelMissionReward; }
			set{ _panelMissionReward = value; }
		}
		/// <summary>
		/// ガチャチケット
		/// </summary>
		[Newtonsoft.Json.JsonProperty("gacha_ticket")]
		public virtual System.Collections.Generic.List<GachaTicketData> gachaTicket
		{
			get{ return _gachaTicket; }
			set{ _gachaTicket = value; }
		}
		/// <summary>
		/// コロシアム期間テーブル
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_term")]
		public virtual System.Collections.Generic.List<ColiseumTerm> coliseumTerm
		{
			// The element type is ColiseumTerm itself, so the list holds ColiseumTerm objects
			// directly. The setter accepts any List<ColiseumTerm>, including one still used
			// elsewhere, because no copy is taken.
			get{ return _coliseumTerm; }
			set{ _coliseumTerm = value; }
		}
		/// <summary>
		/// 敵アイテム
		/// </summary>
		[Newtonsoft.Json.JsonProperty("enemy_item")]
		public virtual System.Collections.Generic.List<EnemyItemData> enemyItem
		{
			get{ return _enemyItem; }
			set{ _enemyItem = value; }
		}
		/// <summary>
		/// セール
		/// </summary>
		[Newtonsoft.Json.JsonProperty("sell_event")]
		public virtual System.Collections.Generic.List<SellEventData> sellEvent
		{
			get{ return _sellEvent; }
			set{ _sellEvent = value; }
		}
		/// <summary>
		/// コロシアムグレード報酬
		/// </summary>
		[Newtonsoft.Json.JsonProperty("coliseum_grade_reward")]
		public virtual System.Collections.Generic.List<ColiseumGradeRewardData> coliseumGradeReward
		{
			get{ return _coliseumGradeReward; }
			set{ _coliseumGradeReward = value; }
		}
		/// <summary>
		/// ミッショングループ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("mission_group")]
		public virtual System.Collections.Generic.List<MissionGroupData> missionGroup
		{
			get{ return _missionGroup; }
			set{ _missionGroup = value; }
		}
		/// <summary>
		/// 装備品
		/// </summary>
		[Newtonsoft.Json.JsonProperty("equipment")]
		public virtual System.Collections.Generic.List<EquipmentData> equipment
		{
			get{ return _equipment; }
			set{ _equipment = value; }
		}
		/// <summary>
		/// 装備品合成素材
		/// </summary>
		[Newtonsoft.Json.JsonProperty("equipment_material")]
		public virtual System.Collections.Generic.List<EquipmentMaterialData> equipmentMaterial
		{
			get{ return _equipmentMaterial; }
			set{ _equipmentMaterial = value; }
		}
		/// <summary>
		/// 装備強化素材
		/// </summary>
		[Newtonsoft.Json.JsonProperty("equipment_item")]
		public virtual System.Collections.Generic.List<EquipmentItemData> equipmentItem
		{
			get{ return _equipmentItem; }
			set{ _equipmentItem = value; }
		}
		/// <summary>
		/// レアリティ重みマップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("equipment_rate_rank_map")]
		public virtual System.Collections.Generic.List<EquipmentRateRankMapData> equipmentRateRankMap
		{
			// A null assignment is accepted and stored, and later reads then return null rather
			// than an empty list.
			get{ return _equipmentRateRankMap; }
			set{ _equipmentRateRankMap = value; }
		}
		/// <summary>
		/// 装備カットイン重みマップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("equipment_cut_in_weight_map")]
		public virtual System.Collections.Generic.List<EquipmentCutInWeightMapData> equipmentCutInWeightMap
		{
			get{ return _equipmentCutInWeightMap; }
			set{ _equipmentCutInWeightMap = value; }
		}
		/// <summary>
		/// BGMデータ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("bgm")]
		public virtual System.Collections.Generic.List<BgmData> bgm
		{
			get{ return _bgm; }
			set{ _bgm = value; }
		}
		/// <summary>
		/// クエストバナー
		/// </summary>
		[Newtonsoft.Json.JsonProperty("quest_banner")]
		public virtual System.Collections.Generic.List<QuestBannerData> questBanner
		{
			get{ return _questBanner; }
			set{ _questBanner = value; }
		}
		/// <summary>
		/// ラウンドギミック
		/// </summary>
		[Newtonsoft.Json.JsonProperty("round_gimmick")]
		public virtual System.Collections.Generic.List<RoundGimmickData> roundGimmick
		{
			get{ return _roundGimmick; }
			set{ _roundGimmick = value; }
		}
		/// <summary>
		/// ラウンドギミックアクション
		/// </summary>
		[Newtonsoft.Json.JsonProperty("round_gimmick_action")]
		public virtual System.Collections.Generic.List<RoundGimmickActionData> roundGimmickAction
		{
			get{ return _roundGimmickAction; }
			set{ _roundGimmickAction = value; }
		}
		/// <summary>
		/// ラウンドギミック
		/// </summary>
		[Newtonsoft.Json.JsonProperty("round_gimmick_map")]
		public virtual System.Collections.Generic.List<RoundGimmickMapData> roundGimmickMap
		{
			// Maps the key round_gimmick_map to its own field, separate from roundGimmick even
			// though both share the same summary text. The two tables therefore never overwrite
			// each other on load.
			get{ return _roundGimmickMap; }
			set{ _roundGimmickMap = value; }
		}
		/// <summary>
		/// 漫画
		/// </summary>
		[Newtonsoft.Json.JsonProperty("comic")]
		public virtual System.Collections.Generic.List<ComicData> comic
		{
			get{ return _comic; }
			set{ _comic = value; }
		}
		/// <summary>
		/// アビリティ情報マップ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ability_info_map")]
		public virtual System.Collections.Generic.List<AbilityInfoMapData> abilityInfoMap
		{
			// When an instance is serialised with Newtonsoft.Json, this list is written under
			// ability_info_map. Under the default settings a null field is written as a JSON null
			// under that key.
			get{ return _abilityInfoMap; }
			set{ _abilityInfoMap = value; }
		}
		/// <summary>
		/// アビリティグループ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ability_group")]
		public virtual System.Collections.Generic.List<AbilityGroupData> abilityGroup
		{
			get{ return _abilityGroup; }
			set{ _abilityGroup = value; }
		}
		/// <summary>
		/// アビリティカテゴリ
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ability_category")]
		public virtual System.Collections.Generic.List<AbilityCategoryData> abilityCategory
		{
			get{ return _abilityCategory; }
			set{ _abilityCategory = value; }
		}
		/// <summary>
		/// 塔期間テーブル
		/// </summary>
		[Newtonsoft.Json.JsonProperty("tower_term")]
		public virtual System.Collections.Generic.List<TowerTermData> towerTerm
		{
			get{ return _towerTerm; }
			set{ _towerTerm = value; }
		}
		/// <summary>
		/// ステージのサブイベント設定
		/// </summary>
		[Newtonsoft.Json.JsonProperty("stage_sub_event")]
		public virtual System.Collections.Generic.List<StageSubEventData> stageSubEvent
		{
			get{ return _stageSubEvent; }
			set{ _stageSubEvent = value; }
		}
		/// <summary>
		/// 新敵キャラUIマッピング
		/// </summary>
		[Newtonsoft.Json.JsonProperty("new_enemy_mapping")]
		public virtual System.Collections.Generic.List<NewEnemyMappingData> newEnemyMapping
		{
			get{ return _newEnemyMapping; }
			set{ _newEnemyMapping = value; }
		}
		/// <summary>
		/// 新敵罠
		/// </summary>
		[Newtonsoft.Json.JsonProperty("new_enemy_trap")]
		public virtual System.Collections.Generic.List<NewEnemyTrapData> newEnemyTrap
		{
			// Kept apart from enemyTrap under the key new_enemy_trap with its own row type, so
			// both tables can be loaded at once without one replacing the other.
			get{ return _newEnemyTrap; }
			set{ _newEnemyTrap = value; }
		}
		/// <summary>
		/// 新覆い被さり
		/// </summary>
		[Newtonsoft.Json.JsonProperty("new_over_body")]
		public virtual System.Collections.Generic.List<NewOverBodyData> newOverBody
		{
			// Final table property. A new table is added with its own field, a property carrying
			// its JsonProperty key, and a matching registration in InitializeCache. Without that
			// registration GetCacheByTableName cannot find the table and no cache can reach its
			// data.
			get{ return _newOverBody; }
			set{ _newOverBody = value; }
		}
	}
}
