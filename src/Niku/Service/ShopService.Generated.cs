/*
 * Wraps the shop server calls: age checks and updates, the shop list, store purchases, and shop
 * check and start. Every override fills a request's parameter map, runs it through
 * ApplicationLogic.instance.Execute and, on success, unpacks the typed response with
 * GetResponseContents before calling onSuccess; otherwise result.error goes to onFailure.
 * Purchases take a layered path. The App Store or Google Play entry point picks which proof to
 * send, the bool overload turns settings and the restore flag into 0 or 1, and the override builds
 * the request and stores the outcome in player data and ShopHelper.
 */
using Niku.Models.Data;
using Valtetec.Service;

namespace Niku.Service
{
    /// <summary>
    /// ショップサービス
    /// </summary>
    public class ShopService : ShopServiceGenerated
    {
        public enum AgeVerificationType
        {
            ShopPopUp,
            Menu
        }

        /// <summary>
        /// Sends the chosen age range and a type number. A response with isUpdated false still
        /// counts as success. A message window then says the age cannot be changed until next
        /// month, and onSuccess runs only when its OK button is pressed, so the caller's handler
        /// waits for the user.
        /// </summary>
        override public void ShopUpdateAge(
            string range,
            int type,
            OnSuccessShopUpdateAge onSuccess,
            OnFailureShopUpdateAge onFailure
            )
        {
            var request = new Niku.Models.Data.Request.ShopUpdateAgeRequest();
            request.parameters ["range"] = range;
            request.parameters ["type"] = type;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopUpdateAgeResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.ShopUpdateAgeResponse> (
                            response => {
                                if (!response.isUpdated) {
                                    MessageWindowScene.Open("注意", "翌月まで年齢を変更する\nことができません。",
                                        new Button.Params("OK", () => { onSuccess(response); })
                                    );
                                } else {
                                    onSuccess(response);
                                }
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Fetches age data for a shop type and passes the response on unchanged; no local state is
        /// touched.
        /// </summary>
        override public void ShopAge(
            int shopType,
            OnSuccessShopAge onSuccess, 
            OnFailureShopAge onFailure
            )
        {
            var request = new Niku.Models.Data.Request.ShopAgeRequest();
            request.parameters ["shop_type"] = shopType;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopAgeResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.ShopAgeResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Fetches the shop list with an empty parameter map. Like ShopAge, it only forwards the
        /// response.
        /// </summary>
        override public void ShopList(
            OnSuccessShopList onSuccess, 
            OnFailureShopList onFailure
            )
        {
            var request = new Niku.Models.Data.Request.ShopListRequest();

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopListResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){

                        result.GetResponseContents<Niku.Models.Data.Response.ShopListResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// App Store entry point: only the receipt is sent, and signedData and signature stay null.
        /// A missing onFailure is replaced by an empty handler, so the override can always call it
        /// without a null check.
        /// </summary>
        public void ShopPurchaseAppStore(
            string receipt
            , bool isRestore
            ,  OnSuccessShopPurchase onSuccess
            , OnFailureShopPurchase onFailure = null
            )
        {
            onFailure = onFailure != null ? onFailure : (errorData => {}); 
            ShopPurchase(
                receipt
                , null
                , null
                , isRestore
                , onSuccess
                , onFailure
                );
        }

        /// <summary>
        /// Google Play entry point: the signed data and signature are sent and the receipt stays
        /// null. The override adds them only when both are non-null. Here too, onFailure defaults
        /// to an empty handler.
        /// </summary>
        public void ShopPurchaseGooglePlay(
            string signedData
            , string signature
            , bool isRestore
            , OnSuccessShopPurchase onSuccess
            , OnFailureShopPurchase onFailure = null)
        {
            onFailure = onFailure != null ? onFailure : (errorData => {}); 
            ShopPurchase(
                null
                , signedData
                , signature
                , isRestore
                , onSuccess
                , onFailure
                );
        }

        /// <summary>
        /// Turns the two settings flags and isRestore into 0 or 1 for the wire. For example,
        /// fourStarEnable true, fiveStarEnable false and isRestore true send is_protected_four 1,
        /// is_protected_five 0 and is_restore 1. The settings are read at call time.
        /// </summary>
        public void ShopPurchase(
            string receipt
            , string signedData
            , string signature
            , bool isRestore
            , OnSuccessShopPurchase onSuccess
            , OnFailureShopPurchase onFailure
            )
        {
            var four = SettingsManager.instance.fourStarEnable ? 1 : 0;
            var five = SettingsManager.instance.fiveStarEnable ? 1 : 0;
            var restore = isRestore ? 1 : 0;
            
            ShopPurchase(
                receipt
                , signedData
                , signature
                , four
                , five
                , restore
                , onSuccess
                , onFailure
                );
        }
        
        override public void ShopPurchase(
            string receipt
            , string signedData
            , string signature
            , int isProtectedFour
            , int isProtectedFive
            , int isRestore
            , OnSuccessShopPurchase onSuccess
            , OnFailureShopPurchase onFailure
            )
        {

            var request = new Niku.Models.Data.Request.ShopPurchaseRequest();
            
            // The receipt takes precedence: if both a receipt and signed data are given, only the
            // receipt is sent. Signed data go only when both it and the signature are set. With
            // neither proof, just the three flags are sent.
            if (receipt != null) {
                request.parameters ["receipt"] = receipt;
            } else if (signedData != null && signature != null){
                request.parameters ["signed_data"] = signedData;
                request.parameters ["signature"] = signature;
            }
            request.parameters ["is_protected_four"] = isProtectedFour;
            request.parameters ["is_protected_five"] = isProtectedFive;
            request.parameters ["is_restore"] = isRestore;
            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopPurchaseResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.ShopPurchaseResponse> (
                            response => {
                                // After a purchase the my-page data are marked as not fetched and
                                // the player record is replaced. Heroes and hero collections are
                                // stored only when the response carries them, because null lists
                                // are skipped.
                                myPageApiManager.UnmarkMypageApiCalled ();

                                playerDataManager.SetPlayerNormalData (response.player, true);
  
                                if(response.heros != null) PlayerHeroData.PutDataList (response.heros);
                                
                                if(response.heroCollections != null) PlayerHeroCollectionData.PutDataList (response.heroCollections);

                                // The response is kept on ShopHelper.Instance before onSuccess, so
                                // code reached from the success handler can read it there.
                                ShopHelper.Instance.shopPurchaseResponse = response;  
                                
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Checks a shop by id and forwards the response without local changes.
        /// </summary>
        override public void ShopCheck(
            int shopId,
            OnSuccessShopCheck onSuccess, 
            OnFailureShopCheck onFailure
            )
        {
            var request = new Niku.Models.Data.Request.ShopCheckRequest();
            request.parameters ["shop_id"] = shopId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopCheckResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.ShopCheckResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }

        /// <summary>
        /// Starts a shop with a shop id and a hero id. As with ShopCheck, the response is only
        /// passed to onSuccess.
        /// </summary>
        override public void ShopStart(
            int shopId,
            int heroId,
            OnSuccessShopStart onSuccess,
            OnFailureShopStart onFailure
        )
        {
            var request = new Niku.Models.Data.Request.ShopStartRequest();
            request.parameters ["shop_id"] = shopId;
            request.parameters ["hero_id"] = heroId;

            ApplicationLogic.instance.Execute<Niku.Models.Data.Response.ShopStartResponse>(
                request,
                (result) =>
                {
                    if(result.isSuccess){
                        result.GetResponseContents<Niku.Models.Data.Response.ShopStartResponse> (
                            response => {
                                onSuccess(response);
                            }, true, ShieldLoadingType.Short);
                    } else {
                        onFailure(result.error);
                    }
                },
                true, false, null, new Beltelio.Logic.Backend.BackendOption[0]
                );
        }
    }
}
