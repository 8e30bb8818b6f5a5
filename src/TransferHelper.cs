using Niku.Service;

/// <summary>
/// Finishes an account transfer: the session and game token the server hands back replace this
/// app's own, then master, material and user data are reloaded and the app returns to the top,
/// the same steps DataTransferPageScene runs after a transfer by code.
/// </summary>
public class TransferHelper
{
    /// <summary>
    /// Transfer opened from a "transfer" URL scheme, which carries the transfer session id.
    /// </summary>
    public static void CallTransferApi()
    {
        string transferSessionId = URLSchemeProcessor.GetTransferSessionId(URLSchemeProcessor.GetURLScheme());
        // Cleared before sending, so the same link is not processed again.
        URLSchemeProcessor.ClearURLScheme();
        SystemServiceGenerated.New().Transfer(transferSessionId, transferResponse =>
        {
            ProcessTransfer(transferResponse.sessionId, transferResponse.gameToken);
        });
    }

    public static void ProcessTransfer(string sessionId, string gameToken)
    {
        ApplicationLogic.instance.sessionId = sessionId;
        ApplicationLogic.instance.gameToken = gameToken;

        // A link opens the title, which has just reset the version answer that the master data load reads.
        SystemServiceGenerated.New().Version(versionResponse =>
        SystemServiceGenerated.New().MasterAndMaterial(() =>
        {
            SystemServiceGenerated.New().Userinfo(userinfoResponse =>
            {
                StoryManager.instance.ResumeStoryShown();
                MessageWindowScene.Open("データ移行成功",
                                        "データの移行が完了しました。\nTOPページに戻ります。",
                                        new Button.Params(Localization.Get("OK"), () =>
                                        {
                                            Beltelio.Singleton<SceneManager>.Instance.ChangeGroupSceneWithBlackOut<LaunchGroupScene>();
                                        }));
            });
        }));
    }
}
