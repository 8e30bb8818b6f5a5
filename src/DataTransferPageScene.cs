/*
 * A page where the user enters a player code and a transfer code to move saved data onto this
 * device. The send button is enabled only while both inputs pass canSendInput, and it is
 * re-evaluated at init and on every input change. Sending calls Transfer, stores the returned
 * session id and game token, then refreshes master/material data and then user info in nested
 * callbacks. It ends with a dialog whose OK button goes to LaunchGroupScene. isShowCommonScene
 * decides both whether this page's own back button is shown and which back path is taken.
 */
using UnityEngine;
using Beltelio;

public class DataTransferPageScene : PageSceneRoot
{
#region Constants

    /// <summary>
    /// The player code must be exactly this many characters, so 8 or 10 digits keep sending
    /// disabled, while "123456789" passes.
    /// </summary>
    const int PlayerCodeDigits = 9;

#endregion

#region Fields

    [SerializeField]
    private GameObject backButtonObj;
    [SerializeField]
    private UIInput playerCodeInput;
    [SerializeField]
    private UIInput transferCodeInput;
    [SerializeField]
    private UIButton sendButton;
    [SerializeField]
    private UILabel sendLabel;

#endregion

#region Properties

    public override string pageCode { get { return "dhg-d001"; } }
    /// <summary>
    /// True whenever the current group scene is anything other than LaunchGroupScene, so opened
    /// from the launch flow this page runs without the common scene.
    /// </summary>
    public override bool isShowCommonScene { get { return !SceneRoot.sceneManager.currentGroupScene.GetType().Equals(typeof(LaunchGroupScene)); } }
    public override string pageTitle { get { return "データ移行"; } }

    private bool canSendInput
    {
        get
        {
            // Both the length and the characters are checked, so only ASCII digits reach the integer
            // conversion.
            bool isValidPlayerCode = playerCodeInput.value.Length == PlayerCodeDigits
                && System.Linq.Enumerable.All(playerCodeInput.value, c => c >= '0' && c <= '9');
            // Any non-empty transfer code counts as valid; its content is not checked here.
            bool isValidTransferCode = transferCodeInput.value.Length > 0;
            bool canSend = isValidPlayerCode && isValidTransferCode;
            return canSend;
        }
    }

#endregion

#region Public Methods

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);

        // The page's own back button is visible only when the common scene is hidden.
        backButtonObj.SetActive(!isShowCommonScene);
        // Sets the initial button state before any input event, so empty fields start with a
        // disabled, gray send button.
        UpdateSendButton();
    }

    public override void BackPageScene()
    {
        // 共通シーンが表示されている場合はそのまま戻る
        if(isShowCommonScene)
        {
            base.BackPageScene();
        }
        // 共通シーンが表示されていない場合はシールドで保護しながら戻る
        else
        {
            // The shield is shown before the inner back transition starts and is hidden only in
            // its completion callback.
            SceneRoot.shieldManager.ShowBlackSuperShield();
            this.BackPageSceneInner(() =>
            {
                SceneRoot.shieldManager.HideBlackSuperShield();
            });
        }
    }

#endregion

#region Private Methods

    private void UpdateSendButton()
    {
        bool canSend = canSendInput;
        sendButton.isEnabled = canSend;
        sendLabel.color = canSend ? Color.white : Color.gray;
    }

    private void CallTransfer()
    {
        int playerCode = System.Convert.ToInt32(playerCodeInput.value);
        string transferCode = transferCodeInput.value;

        Niku.Service.SystemServiceGenerated.New().Transfer(transferCode, transferResponse =>
        {
            // Both values go onto the shared ApplicationLogic instance before the follow-up
            // requests are issued.
            ApplicationLogic.instance.sessionId = transferResponse.sessionId;
            ApplicationLogic.instance.gameToken = transferResponse.gameToken;
            // master、material更新処理を呼び、終了後userinfo更新処理を呼ぶ
            Niku.Service.SystemServiceGenerated.New().MasterAndMaterial(()=>
            {
                // The nesting enforces the order: Transfer, then MasterAndMaterial, then Userinfo,
                // and only after that the story resume and the dialog.
                Niku.Service.SystemServiceGenerated.New().Userinfo(userinfoResponse =>
                {
                    StoryManager.instance.ResumeStoryShown();
                    ShowTransferCompleteWindow();
                });
            });
        });
    }

    private void ShowTransferCompleteWindow()
    {
        MessageWindowScene.Open("データ移行成功", 
                                "データの移行が完了しました。\nTOPページに戻ります。", 
                                new Button.Params(Localization.Get("OK"), () => 
                                      {
                                          // OK always leads to LaunchGroupScene with a blackout,
                                          // whichever group scene the page was opened from.
                                          SceneRoot.sceneManager.ChangeGroupSceneWithBlackOut<LaunchGroupScene>();
                                      }));
    }

#endregion

#region Event

    public void OnChangeInputValue()
    {
        UpdateSendButton();
    }

    public void OnClickSendButton()
    {
        // Nothing is re-checked here; the code relies on sendButton being disabled while
        // canSendInput is false.
        CallTransfer();
    }

    public void OnClickCancelButton()
    {
        BackPageScene();
    }
	
#endregion
}
