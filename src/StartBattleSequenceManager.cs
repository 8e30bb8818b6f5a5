/*
 * Starts the tutorial battle in a fixed order, because each step runs inside the previous step's
 * callback. ToTutorialBattle loads login data. LoadBattleData then fills the shared
 * battleSectionData with the stage, helper and deck, and calls the tutorial init service. Next,
 * asset bundles are downloaded if needed and the pre-stage story plays. StartBattle then preloads
 * assets, calls the tutorial start service, saves the battle data and switches to the game scene.
 * ResumeBattle is a separate path that rebuilds a saved battle without the tutorial service calls.
 */
using UnityEngine;
using System;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Service;

public class StartBattleSequenceManager : AbstractSequenceManager {
	public static StartBattleSequenceManager instance { get {return SingletonContainer.GetInstance<StartBattleSequenceManager>();} }

	public void ToTutorialBattle() {
		Debug.Log ("StartBattleSequenceManager#ToTutorialBattle -in-");
		LoginManager.instance.LoadData(()=>{
			LoadBattleData(()=>{
				AssetBundleDownloadPageScene.ShowIfNeeded (AssetBundleDownloadPageScene.DownloadType.Battle, () => {
					// The flow skips the battle and goes to my page only in debug builds where the
					// tutorial battle is already recorded as finished.
					var tutorialRecord = Config.isDebug && TutorialManager.instance.IsTutorialDone (TutorialManager.ActionCode.TutorialBattleFinish);
					if (tutorialRecord) {
						sceneManager.ChangeGroupScene<MyPageGroupScene>();
						return;
					}
					// The story is looked up for the second tutorial stage at stage-select timing,
					// and the battle starts from OnFinishTutorialStory once the story call
					// finishes.
					var storyNumber = StoryIndexData.GetStoryNumber(BattleValueData.tutorial2StageId, StoryData.StageTiming.OnStageSelect);
					StoryManager.instance.PlayStoryIfNeeded(
						storyNumber,
						OnFinishTutorialStory,
						false
					);
				},false);
			});
		},null);
	}

	private void LoadBattleData(Action onComplete) {
		Debug.Log ("StartBattleSequenceManager#LoadBattleData -in-");
		var stageData = StageData.GetTutorialStageData ();
		battleSectionData.episodeType = stageData.episodeType;
		battleSectionData.SetPlayerStageData (PlayerStageData.GetDataByStageId (stageData.id));
		QuestServiceGenerated.New ().Helpers (
			battleSectionData.playerStageData.stageId,
			(HelpersResponse response)=>{
				// With no helper returned, the battle deck cannot be built, so the player is sent
				// back to the title instead.
				if (response.helpers.Count == 0) {
					ShowErrorMessageAndBackToTitle();
					return;
				}
				// Only the first returned helper is used for the deck and section data.
				battleSectionData.playerHelperData = response.helpers[0];
				battleSectionData.beforePlayerData = playerDataManager.playerData;

				var playerDeckData = PlayerRegularDeckData.GetCurrentDeckData ();
				var helperData = battleSectionData.playerHelperData;
				battleSectionData.battleDeckData = new BattleDeckData (playerDeckData,helperData);

				var tutorialStageId = battleSectionData.stageData.id;
				TutorialServiceGenerated.New ().TutorialInit (
					tutorialStageId,
					(initResponse)=>{
						var heroList = string.Empty;
						// Builds the log line with a trailing separator, so hero ids 3 and 7 give
						// "3, 7, ".
						playerDeckData.playerHeroIds.ForEach((heroId)=> heroList += heroId + ", ");
						BattleLogger.WriteLog("HeroList:" + heroList);
						onComplete();
					}
				);
			}
		);
	}


	private static void ShowErrorMessageAndBackToTitle() {
		Beltelio.Singleton<LoadingManager>.Instance.HideLoading ();
		MessageWindowScene.Open("エラー","エラーが発生しました\nタイトルへ戻ります。",
			new Button.Params("OK",()=>{
				sceneManager.ChangeGroupScene<LaunchGroupScene>();
			})
		);
	}


	private void OnFinishTutorialStory() {
		Debug.Log ("StartBattleSequenceManager#OnFinishTutorialStory -in-");
		StartBattle ();
	}


	private void StartBattle() {
		Debug.Log ("StartBattleSequenceManager#StartBattle -in-");
		// The black shield stays up through the preload and until the tutorial start response
		// arrives.
		Beltelio.Singleton<ShieldManager>.Instance.ShowBlackSuperShield (null);
		AssetBundlePreloader.instance.PreBattleLoad(null,()=>{

			MasterDataManager.LoadEnemyAttackData();
			BattleLogger.InitLogger (ApplicationLogic.instance.playerCode, BattleLogMode.Solo, Config.versionInt, ApplicationLogic.instance.masterDataVersion);

			var questHash = battleSectionData.questHash;
			TutorialServiceGenerated.New().TutorialStart (questHash, (startResponse)=>{
				Beltelio.Singleton<ShieldManager>.Instance.HideBlackSuperShield (null);

				//ここでバトルのデータをセーブ
				battleSectionData.SaveBattleData ();
				//冒険開始時に画面内のメインヘルパー画像のキャッシュをクリアする
				HelperCacheManager.instance.ClearHelpersResponseCache ();

				sceneManager.ChangeGroupSceneWithBlackOut<GameGroupScene>();
				Beltelio.Singleton<SoundManagerUI>.Instance.StopBGM ();
			});
		},true);
	}


	/// <summary>
	/// Restores a saved battle: logs in resume mode, reloads the battle data, preloads assets and
	/// enters the game scene without calling the tutorial services.
	/// </summary>
	public void ResumeBattle() {
		BattleLogger.InitLogger (
			ApplicationLogic.instance.playerCode, 
			BattleLogMode.SoloResume, 
			Config.versionInt,
			ApplicationLogic.instance.masterDataVersion
		);
		//リソースが毎回違うかもしれないので、毎回ロードデータを抽出いれ直す
		sectionDataManager.battleSectionData.LoadBattleData ();

		// The long loading indicator covers the asset preload and is hidden just before the scene
		// change.
		Beltelio.Singleton<LoadingManager>.Instance.ShowLoading(ShieldLoadingType.Long);

		AssetBundlePreloader.instance.PreBattleLoad(null,()=>{
			MasterDataManager.LoadEnemyAttackData();

			Beltelio.Singleton<LoadingManager>.Instance.HideLoading(ShieldLoadingType.Long);
			sceneManager.ChangeGroupSceneWithBlackOut<GameGroupScene>();
		},true);
	}
}
