/*
 * Describes the whole master-data set as one contract, where each property is a settable list of
 * rows for one table and an implementer supplies the storage. The interface checks nothing, so any
 * list may be null or empty, and row ids need not be unique unless the implementer enforces it.
 * Related tables, such as a type and its reward, step or map rows, are separate properties, and
 * the code that reads them must join their rows by id.
 */
using System.Collections.Generic;
using Niku.Models.Data;

namespace Valtetec.Models.Data
{
    public interface MasterDataEntity
    {
        List<CharacterInfoData> characterInfo { get; set; }
        List<HeroData> hero { get; set; }
        List<AbilityData> ability { get; set; }
        /// <summary>
        /// Composite abilities and ability sets are lists of their own, and nothing here ties their
        /// rows to ability ids.
        /// </summary>
        List<CompositeAbilityData> compositeAbility { get; set; }
        List<AbilitySetData> abilitySet { get; set; }
        List<ComboData> combo { get; set; }
        List<SpecialData> special { get; set; }
        List<TagSpecialData> tagSpecial { get; set; }
        List<TagSpecialMapHeroData> tagSpecialMapHero { get; set; }
        List<EnemyTrapData> enemyTrap { get; set; }
        List<TrapData> trap { get; set; }
        List<MaterialData> material { get; set; }
        List<ShopData> shop { get; set; }
        List<MissionData> mission { get; set; }
        /// <summary>
        /// Daily and monthly term missions are kept apart from the plain mission list, so a lookup
        /// must choose the list that matches the mission kind.
        /// </summary>
        List<TermDailyMissionData> termDailyMission { get; set; }
        List<TermMonthlyMissionData> termMonthlyMission { get; set; }
        List<MissionRewardData> missionReward { get; set; }
        /// <summary>
        /// Term mission rewards are a separate list from missionReward, so looking up a reward
        /// number in one list never finds rows from the other.
        /// </summary>
        List<TermMissionRewardData> termMissionReward { get; set; }
        List<EpisodeData> episode { get; set; }
        List<QuestData> quest { get; set; }
        List<QuestSubEventData> questSubEvent { get; set; }
        List<EventScheduleData> eventSchedule { get; set; }
        List<StageData> stage { get; set; }
        List<StageRewardData> stageReward { get; set; }
        /// <summary>
        /// Clear-count rewards are a separate list from stageReward, so code that gathers a stage's
        /// rewards reads both lists.
        /// </summary>
        List<StageClearCountRewardData> stageClearCountReward { get; set; }
        List<TicketData> ticket { get; set; }
        List<CanvasData> canvas { get; set; }
        List<CanvasPatternData> canvasPattern { get; set; }
        List<RopeData> rope { get; set; }
        List<RopePatternData> ropePattern { get; set; }
        List<BattleValueData> battleValue { get; set; }
        List<EvolutionData> evolution { get; set; }
        List<EvolutionMaterialData> evolutionMaterial { get; set; }
        List<KizunaEvolutionData> kizunaEvolution { get; set; }
        List<KizunaEvolutionMaterialData> kizunaEvolutionMaterial { get; set; }
        List<GachaData> gacha { get; set; }
        /// <summary>
        /// Gacha steps are a separate list from gacha, and joining the two is left to the reader.
        /// </summary>
        List<GachaStepData> gachaStep { get; set; }
        List<LoginBonusData> loginBonus { get; set; }
        List<BannerData> banner { get; set; }
        List<LevelMapHeroData> levelMapHero { get; set; }
        List<EnemyAttackPatternData> enemyAttackPattern { get; set; }
        List<TipsData> tips { get; set; }
        List<HeroSerifData> heroSerif { get; set; }
        List<StoryIndexData> storyIndex { get; set; }
        List<EvolutionMoneyData> evolutionMoney { get; set; }
        List<PageDescriptionData> pageDescription { get; set; }
        List<NicknameListData> nicknameList { get; set; }
        List<HeroIntroductionData> heroIntroduction { get; set; }
        List<GoogleplayLeaderboardData> googleplayLeaderboard { get; set; }
        List<TrainEventData> trainEvent { get; set; }
        List<BelongData> belong { get; set; }
        List<MedalData> medal { get; set; }
        List<MedalExchangeData> medalExchange { get; set; }
        List<CampaignBannerData> campaignBanner { get; set; }
        List<SecretQuestionData> secretQuestion { get; set; }
        List<LoginBonusImageData> loginBonusImage { get; set; }
        List<LoginCampaignData> loginCampaign { get; set; }
        List<LoginCampaignRewardData> loginCampaignReward { get; set; }
        List<BattleItemImageData> battleItemImage { get; set; }
        /// <summary>
        /// The coliseum tables start here and take up several properties, each one a separate list.
        /// </summary>
        List<ColiseumData> coliseum { get; set; }
        List<ColiseumInfoData> coliseumInfo { get; set; }
        List<ColiseumScheduleData> coliseumSchedule { get; set; }
        List<ColiseumStageData> coliseumStage { get; set; }
        List<ColiseumTrapData> coliseumTrap { get; set; }
        List<ColiseumValueData> coliseumValue { get; set; }
        List<ColiseumTipsData> coliseumTips { get; set; }
        List<BattleSerifData> battleSerif { get; set; }
        List<WikiLinkData> wikiLink { get; set; }
        List<ColiseumGradeMapData> coliseumGradeMap { get; set; }
        /// <summary>
        /// Unlike its neighbours, this property name keeps the Data suffix of its element type, so
        /// callers must use that exact spelling.
        /// </summary>
        List<ColiseumGradeGroupData> coliseumGradeGroupData { get; set; }
        List<PanelData> panel { get; set; }
        List<PanelRewardData> panelReward { get; set; }
        List<PanelMissionData> panelMission { get; set; }
        List<PanelMissionRewardData> panelMissionReward { get; set; }
        List<GachaTicketData> gachaTicket { get; set; }
        /// <summary>
        /// The element type here is ColiseumTerm, without the Data suffix that every other element
        /// type in this interface carries.
        /// </summary>
        List<ColiseumTerm> coliseumTerm { get; set; }
        List<EnemyItemData> enemyItem { get; set; }
        List<SellEventData> sellEvent { get; set; }
        List<ColiseumGradeRewardData> coliseumGradeReward { get; set; }
        List<MissionGroupData> missionGroup { get; set; }
        /// <summary>
        /// The equipment tables run from here to equipmentCutInWeightMap, each a separate list.
        /// </summary>
        List<EquipmentData> equipment { get; set; }
        List<EquipmentMaterialData> equipmentMaterial { get; set; }
        List<EquipmentItemData> equipmentItem { get; set; }
        List<EquipmentRateRankMapData> equipmentRateRankMap { get; set; }
        List<EquipmentCutInWeightMapData> equipmentCutInWeightMap { get; set; }
        List<BgmData> bgm { get; set; }
        List<QuestBannerData> questBanner { get; set; }
        /// <summary>
        /// Round gimmicks, their actions and their maps are three lists, linked only by the ids
        /// stored in their rows.
        /// </summary>
        List<RoundGimmickData> roundGimmick { get; set; }
        List<RoundGimmickActionData> roundGimmickAction { get; set; }
        List<RoundGimmickMapData> roundGimmickMap { get; set; }
        List<ComicData> comic { get; set; }
        List<AbilityInfoMapData> abilityInfoMap { get; set; }
        List<AbilityGroupData> abilityGroup { get; set; }
        List<AbilityCategoryData> abilityCategory { get; set; }
        List<TowerTermData> towerTerm { get; set; }
        List<StageSubEventData> stageSubEvent { get; set; }
        /// <summary>
        /// newEnemyMapping, newEnemyTrap and newOverBody sit beside the older enemyTrap and
        /// enemyAttackPattern lists and do not replace them.
        /// </summary>
        List<NewEnemyMappingData> newEnemyMapping { get; set; }
        List<NewEnemyTrapData> newEnemyTrap { get; set; }
        List<NewOverBodyData> newOverBody { get; set; }
    }
}
