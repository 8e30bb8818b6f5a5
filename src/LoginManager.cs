/*
 * Runs the server call chains for creating an account, signing in and loading player data, each
 * step starting the next from its success callback. Signup requests a challenge, signs up with it,
 * sets the name from the signup section data and sends the agreement, while sign-in logs in with
 * the stored game token. Both clear isLoggedIn first and set it only on success, with a loading
 * indicator around the chain. LoadData refreshes master data, fetches user info, saves any push
 * token, then shows the initial asset download page if needed before reporting success. A failing
 * step skips the rest and hands its error to the caller's error callback.
 */
using UnityEngine;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Beltelio;
using Beltelio.Util;

public class LoginManager
{
    public static LoginManager instance { get { return SingletonContainer.GetInstance<LoginManager>(); } }
    public static bool isLoggedIn { get; private set; }

    private static LoadingManager loadingManager { get { return Singleton<LoadingManager>.Instance; } }
    private static SectionDataManager sectionDataManager { get { return SectionDataManager.instance; } }

    public void StartSignupSequence(System.Action onSuccess, System.Action<ErrorData> onError)
    {
        // Cleared before the chain so a failed attempt leaves the user marked as logged out.
        isLoggedIn = false;

        loadingManager.ShowLoading();

        CallRequestChallenge(
            () =>
            {
                isLoggedIn = true;
                loadingManager.HideLoading();

                onSuccess.Call();
            }
            , (metaData) =>
            {
                loadingManager.HideLoading();

                onError.Call(metaData);
            }
        );
    }

    /// <summary>
    /// The challenge from the first response is required by Signup, so these two calls must run in
    /// this order.
    /// </summary>
    private void CallRequestChallenge(System.Action onSuccess, System.Action<ErrorData> onError = null)
    {
        var service = SystemServiceGenerated.New();
        service.RequestChallenge(
            (response) =>
            {
                var challenge = response.challenge;
                CallSignup(challenge, onSuccess, onError);
            },
            (errorData) =>
            {
                onError.Call(errorData);
            }
        );
    }

    private void CallSignup(string challenge, System.Action onSuccess, System.Action<ErrorData> onError)
    {
        var service = SystemServiceGenerated.New();
        service.Signup(challenge, Config.platformCode, Config.version
           , (response) =>
           {
               // Set right after signup succeeds, before the name and agreement calls, so it stays
               // set even if those later fail.
               PanelMissionHelper.isFirstTimeLogin = true;
               CallNameEdit(onSuccess, onError);
           }
           , (errorData) =>
           {
               onError.Call(errorData);
           }
        );
    }

    private void CallNameEdit(System.Action onSuccess, System.Action<ErrorData> onError)
    {
        var name = sectionDataManager.signupSectionData.username;
        var service = SystemServiceGenerated.New();
        service.Editname(name, (response) => CallAgreement(onSuccess, onError), (errorData) => onError.Call(errorData));
    }


    private void CallAgreement(System.Action onSuccess, System.Action<ErrorData> onError)
    {
        var service = SystemServiceGenerated.New();
        service.Agreement(
           (response) =>
           {
               onSuccess.Call();
           }
           , (errorData) =>
           {
               onError.Call(errorData);
           }
       );
    }

    public void StartSigninSequence(System.Action onSuccess, System.Action<ErrorData> onError = null)
    {
        isLoggedIn = false;

        loadingManager.ShowLoading();

        CallLogin(
            () =>
            {
                isLoggedIn = true;
                loadingManager.HideLoading();

                onSuccess.Call();
            }
            , (metaData) =>
            {
                loadingManager.HideLoading();

                onError.Call(metaData);
            }
        );
    }

    private void CallLogin(System.Action onSuccess, System.Action<ErrorData> onError = null)
    {
        // Login sends an empty user code and identifies the player by the stored game token.
        var aUserCode = string.Empty;
        var aToken = ApplicationLogic.instance.gameToken;

        var service = SystemServiceGenerated.New();
        service.Login(aUserCode, aToken, Config.platformCode, Config.version
           , (response) =>
           {
               onSuccess.Call();
           }
           , (errorData) =>
           {
               onError.Call(errorData);
           }
        );
    }

    public void LoadData(System.Action onSuccess, System.Action<ErrorData> onFailure = null)
    {
        // The long loading type is shown and hidden with the same value; it is hidden before the
        // download page is considered, so that page appears without the indicator.
        ShieldLoadingType loadingType = ShieldLoadingType.Long;
        loadingManager.ShowLoading(loadingType);

        UpdateMaterialJson(
            () =>
            {
                loadingManager.HideLoading(loadingType);

                // onSuccess runs only after the initial download finishes, or at once when nothing
                // needs downloading.
                AssetBundleDownloadPageScene.ShowIfNeeded(AssetBundleDownloadPageScene.DownloadType.Init, () =>
                {
                    onSuccess.Call();
                });
            }
            , (metaData) =>
            {
                loadingManager.HideLoading(loadingType);

                onFailure.Call(metaData);
            }
        );
    }

    private void UpdateMaterialJson(System.Action onSuccess, System.Action<ErrorData> onFailure = null)
    {
        var service = SystemServiceGenerated.New();
        service.MasterAndMaterial(
            () =>
            {
                CallUserinfo(onSuccess, onFailure);
            }
            , (errorData) =>
            {
                onFailure.Call(errorData);
            }
            , Niku.Service.SystemService.MasterUpdateMode.LoadCacheThenUpdateIfNecessary
        );
    }

    private void CallUserinfo(System.Action onSuccess, System.Action<ErrorData> onError = null)
    {
        var service = SystemServiceGenerated.New();
        service.Userinfo(
           (response) =>
           {
               CallSaveToken(onSuccess, onError);
           }
           , (error) =>
           {
               onError.Call(error);
           }
        );
    }

    private void CallSaveToken(System.Action onSuccess, System.Action<ErrorData> onError = null)
    {
        // Without a push token the save is skipped and the chain succeeds; with a non-empty token,
        // LoadData succeeds only if the save does.
        if (BaseScene.pushToken != null && BaseScene.pushToken != string.Empty)
        {
            var service = SystemServiceGenerated.New();
            service.SaveToken(BaseScene.pushToken, 
                () =>
                {
                    onSuccess.Call();
                }
                , (error) =>
                {
                    onError.Call(error);
                }
            );
        }
        else
        {
            onSuccess.Call();
        }
    }
}
