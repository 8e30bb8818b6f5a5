/*
 * Runs the secret-question page used for account transfer: the player picks a question from a
 * drop-down, types an answer and sends both to the server. On success a window can email the
 * player code and the chosen question. masterQuestion holds the chosen question id; it is reset to
 * 1 each time the page starts and is updated only by a non-null list choice. A separate server
 * check shows an overwrite notice when an answer is already registered.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Niku.Models.Data;
using Niku.Models.Data.Response;
using Niku.Service;
using Valtetec.Models.Data;

/// <summary>
/// A drop-down row that shows one secret question's text and turns red while pressed.
/// </summary>
public class PullDownListItem : MenuListItem
{
    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);
        SecretQuestionData data = (SecretQuestionData)listItemParam.itemValue;
        titleLabel.text = data.question;
    }

    public void OnPress(bool press)
    {
        titleLabel.color = press ? Color.red : Color.black;
    }
}

public class TransferSecretPasswordPageScene : AbstractMenuPageScene {
    private const string MailBodyFormat = "プレイヤーID : {0}\n秘密の質問項目 : {1}\n\n※回答した秘密の質問項目やその答えを第三者に教えたり、公開したりしないでください。\n※秘密の質問は、お問い合せ時にお尋ねすることがあります。\n※このメールは大切に保管しておきましょう。";

    [SerializeField]
    private GameObject backButtonObj;

    [SerializeField]
    private UIInput transferCodeInput;

    [SerializeField]
    private UIButton sendButton;

    [SerializeField]
    private UILabel sendLabel;

    [SerializeField]
    private GameObject pullDownList;

    [SerializeField]
    private UILabel overWriteLabel;

    [SerializeField]
    private UILabel pullDownLabel;

    [SerializeField]
    private GameObject shieldPanel;

    [SerializeField]
    private GameObject pullDownObj;

    /// <summary>
    /// Id of the selected question, sent to EditSecretPassword and used in the mail body.
    /// </summary>
    protected int masterQuestion;

    public override string pageCode
    {
        get
        {
            return "hmt-a001";
        }
    }

    public override string pageTitle
    {
        get
        {
            return "秘密の質問";
        }
    }

    public override Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override Type defaultTransitionSource
    {
        get
        {
            return typeof(TransferMenuPageScene);
        }
    }

    private bool canSendInput
    {
        get
        {
            // Any non-empty raw input enables sending; trimming is applied only when the value is
            // sent.
            return transferCodeInput.value.Length > 0;
        }
    }

    private string mailBody
    {
        get
        {
            // The "000 000 000" format pads the player code to nine digits, with spaces as
            // literals, so 12345678 becomes "012 345 678".
            string body = string.Format(TransferSecretPasswordPageScene.MailBodyFormat, playerDataManager.playerData.playerCode.ToString("000 000 000"), SecretQuestionData.GetDataById(this.masterQuestion).question);
            return body;
        }
    }

    protected static PlayerDataManager playerDataManager
    {
        get
        {
            return PlayerDataManager.instance;
        }
    }

    public override void StartScene()
    {
        // The per-start setup runs before base.StartScene.
        this.InitializingProcess();
        base.StartScene();
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
        // The page's own back button is shown only when the common scene shell is hidden.
        this.backButtonObj.SetActive(!base.isShowCommonScene);
        this.UpdateSendButton();
    }

    public override void BackPageScene()
    {
        if (base.isShowCommonScene)
        {
            base.BackPageScene();
        }
        else
        {
            // When the common scene is hidden, the page returns through BackPageSceneInner under a
            // black shield, and the shield is removed in its completion callback.
            SceneRoot.shieldManager.ShowBlackSuperShield(null);
            this.BackPageSceneInner(delegate
            {
                SceneRoot.shieldManager.HideBlackSuperShield(null);
            });
        }
    }

    private void InitializingProcess()
    {
        // Each start resets the choice to question id 1 and clears the answer, and the drop-down
        // label below is set to match.
        this.masterQuestion = 1;
        this.ConfirmSave();
        this.transferCodeInput.value = string.Empty;
        List<SecretQuestionData> allDataList = SecretQuestionData.GetDataList();
        // Rows are added only while the container is empty, so starting the page again does not
        // duplicate the questions.
        if (base.listContainer.Count == 0)
        {
            for (int i = 0; i < allDataList.Count; i++)
            {
                SecretQuestionData item = allDataList[i];
                ListItemParam itemParam = new ListItemParam(item, this.OnClickListItem, i, null);
                base.listContainer.Add<PullDownListItem>(itemParam);
            }
        }
        this.pullDownLabel.text = SecretQuestionData.GetDataById(1).question;
    }

    private void UpdateSendButton()
    {
        bool canSend = this.canSendInput;
        this.sendButton.isEnabled = canSend;
        this.sendLabel.color = (canSend ? Color.white : Color.gray);
    }

    private void ConfirmSave()
    {
        SystemServiceGenerated.New().CheckSecretPassword(delegate(CheckSecretPasswordResponse response)
        {
            // The overwrite notice is shown only when the server reports isRegistered == 1.
            bool isRegistered = response.isRegistered == 1;
            this.overWriteLabel.gameObject.SetActive(isRegistered);
            Debug.LogError("ConfirmSave/registered:" + isRegistered);
        });
    }

    private void CallEditSecretPassword()
    {
        // The answer is trimmed of surrounding whitespace before it is sent with the current
        // question id.
        string pass = this.transferCodeInput.value.Trim();
        SystemServiceGenerated.New().EditSecretPassword(this.masterQuestion, pass, delegate(EditSecretPasswordResponse response)
        {
            // Only ok == 1 counts as success; any other value shows the failure window.
            if (response.ok == 1)
            {
                this.ShowCompleteWindow();
            }
            else
            {
                this.ShowSettingFailureWindow();
            }
        });
    }

    private void ShowCompleteWindow()
    {
        string desc = string.Format("この回答は、お問い合せ時に\nお尋ねすることがあります。\n\nユーザーIDは大切に保管\nしておきましょう。\nあなたのID : {0}", playerDataManager.playerData.playerCode.ToString("000 000 000"));
        // Both buttons return to the previous page; the mail button first composes the mail body
        // from the player code and the chosen question.
        LargeMessageWindowScene.Open("秘密の質問を設定しました。", string.Empty, desc, new Button.Params("OK", delegate
        {
            this.BackPageScene();
        }, 0), new Button.Params("メール送信", delegate
        {
            this.OnClickSendMailButton();
            this.BackPageScene();
        }, 0), null, false, null);
    }

    private void ShowSettingFailureWindow()
    {
        MessageWindowScene.Open("設定できませんでした。", "設定できませんでした", new Button.Params("OK", null, 0), null, null, null, false, false);
    }

    private void OnClickSendMailButton()
    {
        MailHelper.SendMail(string.Empty, "【マッスルショット】秘密の質問", this.mailBody);
    }

    public void OnChangeInputValue()
    {
        this.UpdateSendButton();
    }

    public void OnClickSendButton()
    {
        this.CallEditSecretPassword();
    }

    public void OnClickPullDown()
    {
        shieldPanel.SetActive(true);
        pullDownObj.SetActive(true);
        // The list itself opens only when it has rows, while the shield and the drop-down frame
        // open either way.
        this.pullDownList.SetActive(this.pullDownList != null && 0 < base.listContainer.Count);
    }

    public void OnClickListItem(ListItemParam param)
    {
        SecretQuestionData data = (SecretQuestionData)param.itemValue;
        // A null data record is ignored, leaving the selection and the open drop-down as they
        // were.
        if (!data.isNull)
        {
            this.masterQuestion = data.id;
            this.pullDownLabel.text = data.question;
            shieldPanel.SetActive(false);
            pullDownObj.SetActive(false);
            pullDownList.SetActive(false);
        }
    }

    /// <summary>
    /// Tapping the shield closes the drop-down without changing the chosen question.
    /// </summary>
    public void OnClickShildPanel()
    {
        shieldPanel.SetActive(false);
        pullDownObj.SetActive(false);
        pullDownList.SetActive(false);
    }
}
