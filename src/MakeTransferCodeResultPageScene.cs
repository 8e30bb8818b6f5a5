/*
 * Shows the player code and transfer code that the issuing page placed in the static response, and
 * lets the user copy them to the clipboard or send them by mail. InitAsync fills the labels from
 * the response. The copy text is built from those labels, while the mail body reads the response
 * directly and adds its expiry time.
 */
using UnityEngine;
using Niku.Models.Data.Response;

public class MakeTransferCodeResultPageScene : PageSceneRoot
{
    const string ClipboardTextFormat = "ID:{0} ; PASSWORD:{1}";
    const string MailBodyFormat = "プレイヤーID : {0}\nパスワード : {1}\n" +
                                  "※発行されたパスワードを第三者に教えたり、公開したりしないでください。\n" +
                                  "※このパスワードは{2}まで有効です。有効期限が切れる前にデータの引継ぎをお願いします。\n" +
                                  "※以下の場合、本メールに記載のパスワードが無効となりますのでご注意ください\n" +
                                  "・有効期限内にアプリにて新たにパスワードの発行を行った場合\n" +
                                  "・有効期限を過ぎた場合";
	
    [SerializeField]
    private GameObject backButtonObj;
    [SerializeField]
    private UILabel playerCodeLabel;
    [SerializeField]
    private UILabel transferCodeLabel;

    /// <summary>
    /// Static and shared by every instance; it starts as an empty response, so reads before any
    /// request has completed do not see null.
    /// </summary>
    public static RequestTransferResponse response = new RequestTransferResponse();

    public override string pageCode { get { return "dhg-c002"; } }
    public override bool isShowCommonScene { get { return !SceneRoot.sceneManager.currentGroupScene.GetType().Equals(typeof(LaunchGroupScene)); } }
    public override string pageTitle { get { return "パスワード発行"; } }

    string clipboardText { get { return string.Format(ClipboardTextFormat, response.playerCode, response.transferCode); } }
    string mailBody
    {
        get
        {
            // The expiry time fills the third placeholder in 24-hour year/month/day form.
            string text = string.Format(MailBodyFormat, response.playerCode, response.transferCode, response.expireTime.ToString("yyyy/MM/dd HH:mm:ss"));
            return text;
        }
    }

    #region Public Methods

    public override void InitAsync(System.Action onComplete)
    {
        base.InitAsync(onComplete);

        backButtonObj.SetActive(!isShowCommonScene);
        playerCodeLabel.text = response.playerCode.ToString();
        transferCodeLabel.text = response.transferCode;
    }

    public void OnClickCopyButton()
    {
        // Built from the label texts, e.g. player code 123456789 and code "abc" give "ID:123456789
        // ; PASSWORD:abc".
        UniPasteBoard.setClipBoardString(string.Format(ClipboardTextFormat, playerCodeLabel.text, transferCodeLabel.text));
        MessageWindowScene.Open("コピー成功", "プレイヤーIDとパスワードを\nコピーしました。",  new Button.Params("O K"));
    }

    public void OnClickSendMailButton()
    {
        // The recipient is left empty; the subject is fixed and the body comes from mailBody.
        MailHelper.SendMail(string.Empty, "【マッスルショット】データ引継のパスワード", mailBody);
    }

    #endregion
}
