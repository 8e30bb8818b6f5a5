/*
 * Sends the tutorial init, start and clear requests through ApplicationLogic with a 120 timeout,
 * logging each request and response with BattleLogger. On success each handler unpacks the typed
 * response, copies its player, hero, item and stage data into the shared managers and static
 * stores, then calls onSuccess. On failure it passes the metadata error to onFailure. The shorter
 * overloads add a stored retry token for start, or serialize battle analytics for clear, before
 * calling the full versions.
 */
using UnityEngine;
using Niku.Models.Data;
using Beltelio.Logic.Backend;

namespace Niku.Service
{
    public class TutorialService : TutorialServiceGenerated
    {
        public TutorialService() : base()
        {
        }

        public override void TutorialInit(int stageId,
                                          OnSuccessTutorialInit onSuccess,
                                          OnFailureTutorialInit onFailure)
        {
            var req = new Niku.Models.Data.Request.TutorialInitRequest();
            req.timeout = 120;
            BattleLogger.WriteRequestData(req);
            req.parameters["stage_id"] = stageId;

            // Execute calls back with metadata in both outcomes; the typed body is read through
            // GetResponseContents only on success, and its callback applies the data updates.
            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.TutorialInitResponse>(req, (metadata) =>
            {
                BattleLogger.WriteResponseData<Niku.Models.Data.Response.TutorialInitResponse>(metadata);

                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<Niku.Models.Data.Response.TutorialInitResponse>((response) =>
                    {
                        // The battle section is reset with OnBattleInit first, then given the raw
                        // result JSON from the backend, and only after that is the parsed player
                        // data applied.
                        AbstractService.sectionDataManager.battleSectionData.OnBattleInit();
                        var json = metadata.backendResult.responseObject.resultJson;
                        AbstractService.sectionDataManager.battleSectionData.SetTutorialInitResponseJson(json);

                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);

                        onSuccess(response);
                    }, true, ShieldLoadingType.Short);
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true, false, null);
        }

        public void TutorialStart(string questHash,
                                OnSuccessTutorialStart onSuccess)
        {
            // The token stored under start_token is cleared only after a successful start, so
            // after a failure it stays with the retry token manager for the next call to fetch;
            // this overload takes no failure handler from its caller.
            TutorialStart(questHash, AbstractService.retryTokenManager.GetRetryToken("start_token"),
                (Niku.Models.Data.Response.TutorialStartResponse response) =>
                {
                    AbstractService.retryTokenManager.ClearRetryToken("start_token");
                    onSuccess(response);
                });
        }
        public override void TutorialStart(string questHash,
                                         string startToken,
                                         OnSuccessTutorialStart onSuccess,
                                         OnFailureTutorialStart onFailure)
        {
            var req = new Niku.Models.Data.Request.TutorialStartRequest();
            req.timeout = 120;
            req.parameters["quest_hash"] = questHash;
            req.parameters["start_token"] = startToken;
            BattleLogger.WriteRequestData(req);

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.TutorialStartResponse>(req, (metadata) =>
            {
                BattleLogger.WriteResponseData<Niku.Models.Data.Response.TutorialStartResponse>(metadata);

                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<Niku.Models.Data.Response.TutorialStartResponse>((response) =>
                    {
                        AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerHeroCollectionData.PutData(response.collection);
                        PlayerTicketData.PutDataList(response.tickets);

                        // Resets the my-page "called" flag after the player data changes, as the
                        // clear path also does.
                        AbstractService.myPageApiManager.UnmarkMypageApiCalled();

						onSuccess(response);
                    }, true, ShieldLoadingType.Short);
                }
                else
                {
                    onFailure(metadata.error);
                }
            }, true, false, null);
        }

        public void TutorialClear(BattleAnalyticData battleAnalyticData,
                                OnSuccessTutorialClear onSuccess,
                                OnFailureTutorialClear onFailure)
        {
            // Runs before the request is sent, and therefore before ClearBattleData empties the
            // battle section in the success path.
            AbstractService.sectionDataManager.battleSectionData.SaveCollectedHeroIdSet();
            TutorialClear(battleAnalyticData.GetAnalyticDataJson(), onSuccess, onFailure);
        }

        public override void TutorialClear(string clearData,
                                            OnSuccessTutorialClear onSuccess,
                                            OnFailureTutorialClear onFailure)
        {
            var req = new Niku.Models.Data.Request.TutorialClearRequest();
            req.timeout = 120;
            req.parameters["clear_data"] = clearData;

            BattleLogger.WriteRequestData(req);

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.TutorialClearResponse>(req, (metadata) =>
            {
                BattleLogger.WriteResponseData<Niku.Models.Data.Response.TutorialClearResponse>(metadata);

                if (metadata.isSuccess)
                {
                    TutorialClearResponse(metadata, onSuccess);
                }
                else
                {
                    // Error code 101801 still marks the tutorial battle finish as done before the
                    // failure is reported; any other error leaves the tutorial state untouched
                    // here.
                    if (metadata.error.errorCode == 101801)
                    {
                        TutorialManager.instance.SetTutorialDone(TutorialManager.ActionCode.TutorialBattleFinish);
                    }
                    onFailure(metadata.error);
                }
            }, true, false, null);
        }

		void TutorialClearResponse(Metadata metadata, OnSuccessTutorialClear onSuccess)
		{
			// クリア通信完了後はデータが新しくなるので、そのタイミングでSectionDataを初期化しておく
			AbstractService.sectionDataManager.battleSectionData.ClearBattleData();

			metadata.GetResponseContents<Niku.Models.Data.Response.TutorialClearResponse>((response) =>
			{
				response.CreateEarnedMaterialData();

				AbstractService.playerDataManager.SetPlayerNormalData(response.player, true);
				PlayerHeroData.PutDataList(response.playerDeckHeros);
				PlayerHeroData.PutDataList(response.heros);
				PlayerMaterialData.PutDataList(response.materials);
				PlayerStageData.PutData(response.stage);
				PlayerTrialData.PutDataList(response.trials);
				PlayerTicketData.PutDataList(response.tickets);
				PlayerGachaTicketData.PutDataList(response.gachaTickets);
				PlayerBattleSerifData.PutDataList(response.battleSerifs);

				AbstractService.sectionDataManager.battleSectionData.tutorialClearResponse = response;
				AbstractService.myPageApiManager.UnmarkMypageApiCalled();

				// The current stage's quest id and the earned money are passed to the IfNeeded
				// reporting calls.
				var storyId = AbstractService.sectionDataManager.battleSectionData.stageData.questId;
				GooglePlusManager.instance.AchevementIfNeeded(storyId);
				GooglePlusManager.instance.ReportMoneyIfNeeded(response.earnedMoney);
				// The tutorial battle is marked finished only after every store has been updated,
				// and onSuccess runs last.
				TutorialManager.instance.SetTutorialDone(TutorialManager.ActionCode.TutorialBattleFinish);
				onSuccess(response);
			}, true, ShieldLoadingType.Short);
		}
	}
}
