/*
 * Holds one panel mission row and turns it into an action. typeEnum reads the raw type as a
 * PanelMissionType. canChallenge decides whether a jump is offered for that type, and
 * ChallengeMission sends the same type to a private helper that changes scene, opens the wiki or
 * starts a friend invitation. Rows go into the shared master data store by id through SetDataList
 * and come back whole through GetDataList, which GetMissionsByPanelID filters. The reward comes
 * from the PanelMissionRewardData row matching panelMissionRewardNumber. canChallenge and
 * ChallengeMission are separate switches, so a type has a working jump only when both have a case
 * for it.
 */
using System;
using System.Collections.Generic;
using Niku.Models;
using Beltelio;
using Valtetec.Models.Data;

namespace Niku.Models.Data
{
    /// <summary>
    /// パネルミッションマスタ.tsv
    /// </summary>
    [Serializable]
    public class PanelMissionData : PanelMissionDataGenerated
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PanelMissionData"/> class.
        /// </summary>
        public PanelMissionData()
        {
        }
        
        /// <summary>
        /// Casts the stored int with no range check; a value with no enum member reaches the
        /// default branch in canChallenge, which gives false, and matches no case in
        /// ChallengeMission.
        /// </summary>
        public PanelMissionType typeEnum { get { return (PanelMissionType)this.type; } }

        /// <summary>
        /// Builds a fresh RewardData on every read by finding the reward row whose
        /// panelMissionRewardNumber matches; that lookup returns null when no row matches, and
        /// reading rewardData from it then throws NullReferenceException.
        /// </summary>
        public RewardData rewardData
        {
            get
            {
                return PanelMissionRewardData.GetDataByPanelMissionRewardNumber(panelMissionRewardNumber).rewardData;
            }
        }
        
        /// <summary>
        /// True only for the types given true below; every type not listed, and several listed
        /// ones, yield false.
        /// </summary>
        public bool canChallenge{
            get{
                bool can = false;
                
                switch(typeEnum){
                    
                case PanelMissionType.LoginDays:
                    can = false;
                    break;

                // StageClear is offered except while PanelMissionHelper.savedShownPanelID is 3, 4
                // or 5; for example, with 4 saved a StageClear mission reports false.
                case PanelMissionType.StageClear:
                    can = true;
                    if(PanelMissionHelper.savedShownPanelID == 3 || PanelMissionHelper.savedShownPanelID == 4 || PanelMissionHelper.savedShownPanelID == 5)
                        can = false;
                    break;
                    
                case PanelMissionType.StagePlay:
                    can = true;
                    break;

                case PanelMissionType.URLVisit:
                    can = true;
                    break;

                case PanelMissionType.OutsideAppVisit:
                    can = true;
                    break;

                case PanelMissionType.InsideAppVisit:
                    can = true;
                    break;
                    
                case PanelMissionType.ChoujinTraining:
                    can = true;
                    break;

                case PanelMissionType.KizunaUp:
                    can = true;
                    break;
                    
                case PanelMissionType.Kakusei:
                    can = true;
                    break;
                    
                case PanelMissionType.ChoujinSale:
                    can = true;
                    break;
                    
                case PanelMissionType.GachaDraw:
                    can = true;
                    break;
                    
                case PanelMissionType.FriendRequest:
                    can = false;
                    break;
                    
                case PanelMissionType.BoxExpansion:
                    can = true;
                    break;
                    
                case PanelMissionType.ColloseumParticipation:
                    can = false;
                    break;
                    
                case PanelMissionType.ColloseumExchange:
                    can = false;
                    break;
                    
                case PanelMissionType.ColloseumWin:
                    can = false;
                    break;
                    
                case PanelMissionType.ShougoGrade:
                    can = false;
                    break;

                case PanelMissionType.RankLevel:
                    can = false;
                    break;
                    
                case PanelMissionType.MedalExchange:
                    can = false;
                    break;

                case PanelMissionType.MoushuClearCount:
                    can = false;
                    break;
                    
                case PanelMissionType.RuleCheck:
                    can = true;
                    break;

                case PanelMissionType.BattleRecord:
                    can = true;
                    break;

                case PanelMissionType.SerifChange:
                    can = true;
                    break;
                    
                case PanelMissionType.ColloseumHoldBonus:
                    can = true;
                    break;

                case PanelMissionType.ColloseumRank:
                    can = true;
                    break;

                case PanelMissionType.CreateKizunaMAX:
                    can = false;
                    break;
                    
                case PanelMissionType.LevelBonusMAX:
                    can = true;
                    break;

                // Any type value without a case, including ints outside the enum, counts as not
                // challengeable.
                default:
                    can = false;
                    break;
                }
                
                return can;
            }
        }
        
        /// <summary>
        /// List download
        /// </summary>
        /// <param name='dataList'>dataList.</param>
        public static void SetDataList(List<PanelMissionData> dataList)
        {
            // Stores the rows in the master data store keyed by id, which GetDataList and the
            // lookups below read from.
            masterDataManager.SetDataListById(dataList);
        }
        
        public static List<PanelMissionData> GetDataList()
        {
            return masterDataManager.GetIdDataList<PanelMissionData>();
        }

        /// <summary>
        /// Scans the whole list on each call and returns a new list, empty when no mission has this
        /// panelId.
        /// </summary>
        public static List<PanelMissionData> GetMissionsByPanelID(int panelID)
        {
            return GetDataList().FindAll(temp => temp.panelId == panelID);
        }

        /// <summary>
        /// Each case hands off to one private helper, and several types share one: KizunaUp and
        /// LevelBonusMAX both open hero training, and ColloseumExchange, ColloseumHoldBonus and
        /// ColloseumRank all open the PVP menu. Types without a case, such as LoginDays or
        /// RankLevel, do nothing.
        /// </summary>
        public void ChallengeMission()
        {
            switch(typeEnum)
            {
            case PanelMissionType.StageClear:                
                ChallengeStageClearMission();
                break;
            
            case PanelMissionType.StagePlay:
                ChallengeQuestPlayMission();
                break;
                
            case PanelMissionType.URLVisit:
                ChallengeURLAccessMission();
                break;
                
            case PanelMissionType.OutsideAppVisit:
                ChallengeURLAccessMission();
                break;                
                
            case PanelMissionType.InsideAppVisit:
                ChallengeURLAccessMission();
                break;
                
            case PanelMissionType.ChoujinTraining:
                ChallengeChoujinTraining();       
                break;

            case PanelMissionType.KizunaUp:
                ChallengeChoujinTraining();
                break;
                
            case PanelMissionType.Kakusei:
                ChallengeKakusei();
                break;
                
            case PanelMissionType.ChoujinSale:
                ChallengeSaleHero();
                break;
                
            case PanelMissionType.GachaDraw:
                ChallengeGachaDraw();
                break;
                
            case PanelMissionType.FriendRequest:
                ChallengeFriendRequest();
                break;
                
            case PanelMissionType.BoxExpansion:
                ChallengeBoxExpansion();
                break;
                
            case PanelMissionType.ColloseumParticipation:
                ChallengeColloseumParticipation();
                break;
                
            case PanelMissionType.ColloseumExchange:
                ChallengeColloseumParticipation();
                break;

            case PanelMissionType.RuleCheck:
                ChallengeRuleCheck();
                break;
                
            case PanelMissionType.BattleRecord:
                ChallengeBattleRecord();
                break;
                
            case PanelMissionType.SerifChange:
                ChallengeSerifChange();
                break;
                
            case PanelMissionType.ColloseumHoldBonus:
                ChallengeColloseumParticipation();
                break;
                
            case PanelMissionType.ColloseumRank:
                ChallengeColloseumParticipation();
                break;
                
            case PanelMissionType.LevelBonusMAX:
                ChallengeChoujinTraining();
                break;
            }
        }
        
        /// <summary>
        /// Reads value as a stage id, then finds the player's stage record and its quest. A quest
        /// of an event episode opens quest select for that episode; any other opens story select
        /// for the comic of the stage. Each lookup must find a row, because its result is used at
        /// once.
        /// </summary>
        private void ChallengeStageClearMission()
        {
            int stageId = this.value;
            PlayerStageData playerStageData = PlayerStageData.GetDataByStageId(stageId);
            QuestData qd = QuestData.GetDataById(playerStageData.questId);
            if(qd.episodeType == EpisodeData.Type.Event)
            {
                BattleSelectHelper.SceneParam sceneParam = BattleSelectHelper.SceneParam.CreateByEpisodeId(qd.episodeId);
                // The event branch builds its scene parameter from the quest's episode id, while
                // the story branch builds it from the ComicData found through the stage record's
                // stageData.comicId.
                Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<QuestSelectPageScene>(sceneParam);
            }
            else
            {
                BattleSelectHelper.SceneParam param = BattleSelectHelper.SceneParam.CreateByComicData(ComicData.GetDataById(playerStageData.stageData.comicId));
                Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<StorySelectPageScene>(param);
            }
        }
        
        /// <summary>
        /// Opens quest select for the Event episode type, whatever the mission's value holds.
        /// </summary>
        private void ChallengeQuestPlayMission()
        {
            int episoteType = this.value;
            BattleSelectHelper.SceneParam param = BattleSelectHelper.SceneParam.CreateByEpisodeType((int)EpisodeData.Type.Event);
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<QuestSelectPageScene>(param);
        }

        /// <summary>
        /// Passed as the callback to LinkHelper.OpenWiki; it calls
        /// PanelMissionHelper.RequestPanelMissionAchieve with the argument 8.
        /// </summary>
        public void OnWikiFinished()
        {
            PanelMissionHelper.RequestPanelMissionAchieve(8);
        }
        
        /// <summary>
        /// Serves three types: URLVisit opens the wiki, InsideAppVisit picks a scene from the
        /// mission id, and OutsideAppVisit calls FriendInvitationUtil.InviteByLine.
        /// </summary>
        private void ChallengeURLAccessMission()
        {
            if(this.typeEnum == PanelMissionType.URLVisit)
            {
                LinkHelper.OpenWiki(OnWikiFinished);
            }
            else if(this.typeEnum == PanelMissionType.InsideAppVisit)
            {
                // Only mission ids 2 (deck edit select) and 14 (deck helper data page) have a
                // target; any other InsideAppVisit id does nothing.
                switch(this.id){
                case 2:
                    Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<EditDeckSelectPageScene>(null);
                    break;
                    
                case 14:
                    Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<DeckHelperDataPageScene>(null);
                    break;
                }
            }
            else if(this.typeEnum == PanelMissionType.OutsideAppVisit)
            {
                FriendInvitationUtil.InviteByLine();
            }
        }
        
        /// <summary>
        /// Shared by ChoujinTraining, KizunaUp and LevelBonusMAX; like most helpers here it jumps
        /// with a black-out transition and passes no scene parameter.
        /// </summary>
        private void ChallengeChoujinTraining()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<TrainingBaseHeroSelectPageScene>(null);
        }
        
        private void ChallengeKakusei()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<AwakingBaseHeroSelectPageScene>(null);
        }
        
        private void ChallengeSaleHero()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<SaleHeroPageScene>(null);
        }
        
        private void ChallengeGachaDraw()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<GachaMenuPageScene>(null);
        }
        
        private void ChallengeFriendRequest()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<FriendSearchPageScene>(null);
        }
        
        private void ChallengeBoxExpansion()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<ShopMenuPageScene>(null);
        }
        
        /// <summary>
        /// ChallengeMission sends four types here: ColloseumParticipation, ColloseumExchange,
        /// ColloseumHoldBonus and ColloseumRank.
        /// </summary>
        private void ChallengeColloseumParticipation()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<PVPMenuPageScene>(null);
        }
        
        private void ChallengeColloseumExchange()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<MedalExchangePageScene>(null);
        }
        
        /// <summary>
        /// Shows help through WebViewPageScene.ShowHelp rather than through a SceneManager jump.
        /// </summary>
        private void ChallengeRuleCheck()
        {
            WebViewPageScene.ShowHelp();
        }
        
        private void ChallengeBattleRecord()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<BattleRecordPageScene>(null);
        }
        
        private void ChallengeSerifChange()
        {
            Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<ChatSettingPageScene>(null);
        }
        
    }
}
