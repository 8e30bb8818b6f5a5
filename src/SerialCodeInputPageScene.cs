/*
 * A page for entering a serial code. The send button is enabled only when the input length is 6 or
 * 16, and it is refreshed at scene start and on each input change. Sending passes the raw input to
 * Serial and shows a success dialog in the callback.
 */
using UnityEngine;
using Beltelio;

public class SerialCodeInputPageScene : PageSceneRoot
{
    const int CommonSerialCodeLength = 6;
    const int IndividualSerialCodeLength = 16;

    [SerializeField]
    private UIInput codeInput;

    [SerializeField]
    private UIButton sendSerialButton;

    [SerializeField]
    private UILabel sendSerialLabel;

    public override string pageCode { get { return "scr-a002"; } }
    public override System.Type defaultGroupScene { get { return typeof(MyPageGroupScene); } }
    public override System.Type defaultTransitionSource { get { return typeof(OtherMenuPageScene); } }
    public override string pageTitle { get { return "シリアルコード"; } }

    private bool isValidSerialCode
    {
        get
        {
            int inputLength = codeInput.value.Length;
            // Only these two lengths pass, and characters are not checked, so 7 or 15 characters
            // keep the button disabled.
            return inputLength == CommonSerialCodeLength || inputLength == IndividualSerialCodeLength;
        }
    }

    public override void StartScene()
    {
        base.StartScene();
        // Evaluated once at start, so an empty field begins disabled and gray.
        UpdateSendButtons();
    }

    void ShowSerialResultWindow()
    {
        MessageWindowScene.Open("シリアルコード入力成功!", "メッセージBOXに送りました。", new Button.Params("OK"));
    }

    void UpdateSendButtons()
    {
        sendSerialButton.isEnabled = isValidSerialCode;
        sendSerialLabel.color = isValidSerialCode ? Color.white : Color.gray;
    }

    public void OnChangeCodeInputValue()
    {
        UpdateSendButtons();
    }

    public void OnClickSendSerialCodeButton()
    {
        string serialCode = codeInput.value;
        // Sends without re-validating; this relies on the button being disabled for invalid
        // lengths.
        Niku.Service.SystemServiceGenerated.New().Serial(serialCode, r =>
        {
            ShowSerialResultWindow();
        });
    }
}
