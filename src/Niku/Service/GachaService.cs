/*
 * Sends gacha requests to the server through ApplicationLogic and applies the results to local
 * player data. The list calls only pass on the response or the error. The two draw paths share one
 * pending token in the gachaToken field: the public wrapper chooses or creates the token, and the
 * override sends it. On success the override records the draw in GachaAnimation and updates
 * player, hero, ticket and collection data before calling back. The token is cleared only after a
 * successful draw, so if a draw fails, the next wrapper call resends the same token.
 */
using System;
using Beltelio.Logic.Backend;
using Niku.Models.Data;
using Niku.Models.Data.Request;
using Niku.Models.Data.Response;
using Valtetec.Models.Data.Response;

namespace Niku.Service
{
    public class GachaService : GachaServiceGenerated
    {
        /// <summary>
        /// True only when both the single-click flag and GachaAnimation's unfinished-gacha flag are
        /// true; if either is false, the result is false.
        /// </summary>
        public static bool isNonFinishGachaExist
        {
            get
            {
                return BattleValueData.gachaSingleClickEnable && GachaAnimation.IsNonFinishGacha;
            }
        }

        /// <summary>
        /// Token for the draw in progress, shared by GachaDraw and GachaDrawStep. It stays set
        /// after a failure and is reset to null only in the wrappers' success callbacks.
        /// </summary>
        private string gachaToken;

        public GachaService()
        {
        }

        public override void GachaList(OnSuccessGachaList onSuccess, OnFailureGachaList onFailure)
        {
            var request = new GachaListRequest();
            ApplicationLogic.instance.Execute<GachaListResponse>(request, metadata =>
            {
                // The response callback runs only when metadata reports success; otherwise
                // metadata.error goes to onFailure. onFailure is called without a null check, so
                // callers of this method must supply one.
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<GachaListResponse>(response =>
                    {
                        onSuccess(response);
                    });
                }
                else
                {
                    onFailure(metadata.error);
                }
            });
        }

        public override void GachaMultiList(OnSuccessGachaMultiList onSuccess, OnFailureGachaMultiList onFailure)
        {
            var request = new GachaMultiListRequest();
            ApplicationLogic.instance.Execute<GachaMultiListResponse>(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    // Same pass-through as GachaList; no local data is updated.
                    metadata.GetResponseContents<GachaMultiListResponse>(response =>
                    {
                        onSuccess(response);
                    });
                }
                else
                {
                    onFailure(metadata.error);
                }
            });
        }

        public void GachaDraw(int gachaId, OnSuccessGachaDraw onSuccess, OnFailureGachaDraw onFailure = null,
            bool isRecoveryGacha = false, bool isFriendGacha = false)
        {
            // Protection flags are sent as ints: 1 only when the setting is on and this is not a
            // friend gacha. For example, fourStarEnable true with isFriendGacha true gives 0.
            var isProtectedFour = (SettingsManager.instance.fourStarEnable && !isFriendGacha) ? 1 : 0;
            var isProtectedFive = (SettingsManager.instance.fiveStarEnable && !isFriendGacha) ? 1 : 0;
            // 1 marks a recovery draw of an unfinished gacha, and 0 a normal draw.
            var gachaResult = (isRecoveryGacha) ? 1 : 0;
            // Runs before the request is sent, so it happens even when the draw later fails.
            sectionDataManager.gachaSectionData.SaveCollectedHeroIdSet();
            if(isRecoveryGacha)
            {
                // A recovery draw uses the token stored in GachaAnimation.nonFinishGachaToken,
                // replacing any pending token.
                gachaToken = GachaAnimation.nonFinishGachaToken;
            }
            // A new GUID is made only when no token is pending, so a retry after a failure keeps
            // the earlier token. If nonFinishGachaToken was null during a recovery, a fresh token
            // is generated here.
            if(gachaToken == null)
            {
                gachaToken = Guid.NewGuid().ToString();
            }

            GachaDraw(gachaId, gachaToken, isProtectedFour, isProtectedFive, gachaResult, response =>
            {
                // The token is cleared before onSuccess runs, so the next draw gets a new token,
                // even a draw started from inside onSuccess.
                gachaToken = null;
                onSuccess(response);
            }, error =>
            {
                // onFailure is optional here. The token is left as it is, so the next call reuses
                // it.
                if (onFailure != null)
                    onFailure(error);
            });
        }

        public override void GachaDraw(int gachaId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, OnSuccessGachaDraw onSuccess, OnFailureGachaDraw onFailure)
        {
            var request = new GachaDrawRequest();
            request.parameters["gacha_id"] = gachaId;
            request.parameters["draw_token"] = drawToken;
            request.parameters["is_protected_four"] = isProtectedFour;
            request.parameters["is_protected_five"] = isProtectedFive;
            request.parameters["gacha_result"] = gachaResult;

            ApplicationLogic.instance.Execute<GachaDrawResponse>(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    // Records the gachaToken field, not the drawToken argument. When called
                    // through the wrapper the two hold the same value, because the wrapper nulls
                    // the field only later, inside onSuccess.
                    GachaAnimation.nonFinishGachaId = gachaId;
                    GachaAnimation.nonFinishGachaToken = gachaToken;
                    // The GachaAnimation values and the my-page unmark are set before the response
                    // body is read in the callback below.
                    myPageApiManager.UnmarkMypageApiCalled();
                    metadata.GetResponseContents<GachaDrawResponse>(response =>
                    {
                        sectionDataManager.gachaSectionData.gachaDrawResponse = response;
                        // Local stores are updated before DecideEffect and onSuccess, so those
                        // callbacks see the new player, hero, ticket and collection data.
                        playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerHeroData.PutDataList(response.heros);
                        PlayerGachaTicketData.PutData(response.playerGachaTicket);
                        PlayerHeroCollectionData.PutDataList(response.heroCollections);
                        response.DecideEffect();
                        onSuccess(response);
                    });
                }
                else
                {
                    onFailure(metadata.error);
                }
            });
        }

        public override void GachaListTicket(OnSuccessGachaListTicket onSuccess, OnFailureGachaListTicket onFailure)
        {
            var request = new GachaListTicketRequest();
            ApplicationLogic.instance.Execute<GachaListTicketResponse>(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    metadata.GetResponseContents<GachaListTicketResponse>(response =>
                    {
                        onSuccess(response);
                    });
                }
                else
                {
                    onFailure(metadata.error);
                }
            });
        }

        /// <summary>
        /// ステップアップガチャ用のメソッド
        /// </summary>
        public void GachaDrawStep(int gachaStepId, OnSuccessGachaDrawStep onSuccess, OnFailureGachaDrawStep onFailure = null,
            bool isRecoveryGacha = false)
        {
            // Unlike GachaDraw, there is no friend flag here, so each protection flag is 1
            // whenever its setting is on.
            var fourStarFlag = SettingsManager.instance.fourStarEnable ? 1 : 0;
            var fiveStarFlag = SettingsManager.instance.fiveStarEnable ? 1 : 0;
            var gachaResult = (isRecoveryGacha) ? 1 : 0;
            sectionDataManager.gachaSectionData.SaveCollectedHeroIdSet();
            if (isRecoveryGacha)
            {
                gachaToken = GachaAnimation.nonFinishGachaToken;
            }
            if (gachaToken == null)
            {
                gachaToken = Guid.NewGuid().ToString();
            }

            GachaDrawStep(gachaStepId, gachaToken, fourStarFlag, fiveStarFlag, gachaResult, response =>
            {
                // Cleared before onSuccess for the same reason as in GachaDraw, so the next draw
                // of either kind gets a new token.
                gachaToken = null;
                onSuccess(response);
            }, error =>
            {
                if (onFailure != null)
                    onFailure(error);
            });
        }

        /// <summary>
        /// ステップアップガチャ用のメソッド
        /// </summary>
        public override void GachaDrawStep(int gachaStepId, string drawToken, int isProtectedFour, int isProtectedFive, int gachaResult, 
                                           OnSuccessGachaDrawStep onSuccess, OnFailureGachaDrawStep onFailure)
        {
            var request = new GachaDrawStepRequest();
            request.parameters["gacha_step_id"] = gachaStepId;
            request.parameters["draw_token"] = drawToken;
            request.parameters["is_protected_four"] = isProtectedFour;
            request.parameters["is_protected_five"] = isProtectedFive;
            request.parameters["gacha_result"] = gachaResult;

            ApplicationLogic.instance.Execute<GachaDrawStepResponse>(request, metadata =>
            {
                if (metadata.isSuccess)
                {
                    // Records the step id, the pending token, and the id of the gacha currently
                    // held in gachaSectionData, since the step request carries only gachaStepId.
                    GachaAnimation.nonFinishStepUpGachaId = gachaStepId;
                    GachaAnimation.nonFinishGachaToken = gachaToken;
                    GachaAnimation.nonFinishGachaId = sectionDataManager.gachaSectionData.gachaData.id;
                    myPageApiManager.UnmarkMypageApiCalled();
                    metadata.GetResponseContents<GachaDrawStepResponse>(response =>
                    {
                        // Builds a GachaDrawResponse from the step response's fields so
                        // gachaSectionData holds the same type as after a normal draw.
                        // DecideEffect is then run on that built object, not on the step response
                        // passed to onSuccess.
                        sectionDataManager.gachaSectionData.gachaDrawResponse = GachaDrawResponse.Create(
                                response.player, response.heros, response.isDrawAgain, response.gotKajibaPoint, response.gachaBonuses);
                        playerDataManager.SetPlayerNormalData(response.player, true);
                        PlayerHeroData.PutDataList(response.heros);
                        PlayerGachaTicketData.PutData(response.playerGachaTicket);
                        PlayerHeroCollectionData.PutDataList(response.heroCollections);
                        sectionDataManager.gachaSectionData.gachaDrawResponse.DecideEffect();
                        onSuccess(response);
                    });
                }
                else
                {
                    // A step failure also skips the token clearing, leaving gachaToken for the
                    // next GachaDrawStep or GachaDraw call.
                    onFailure(metadata.error);
                }
            });
        }
    }
}
