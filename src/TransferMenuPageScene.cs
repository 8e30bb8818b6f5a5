/*
 * The device-change menu. StartScene clears and rebuilds its items each time the page starts. The
 * page shows its own back button only when the launch group scene is current.
 */
using Beltelio.Scene;
using System;
using UnityEngine;

public class TransferMenuPageScene : AbstractMenuPageScene
{
    [SerializeField]
    private GameObject backButtonObj;

    public override string pageCode
    {
        get
        {
            return "dhg-a001";
        }
    }

    public override System.Type defaultGroupScene
    {
        get
        {
            return typeof(MyPageGroupScene);
        }
    }

    public override System.Type defaultTransitionSource
    {
        get
        {
            return typeof(OtherMenuPageScene);
        }
    }

    public override bool isShowCommonScene
    {
        get
        {
            return SceneRoot.sceneManager.currentGroupScene.GetType() != typeof(LaunchGroupScene);
        }
    }

    public override string pageTitle
    {
        get
        {
            return "機種変更";
        }
    }

    public override void OnPressBackKey()
    {
        this.BackPageScene();
    }

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);

        // isShowCommonScene is false only in the launch group, so the back button appears there
        // and stays hidden elsewhere.
        this.backButtonObj.SetActive(!this.isShowCommonScene);
    }

    public override void StartScene()
    {
        base.StartScene();

        // ListContainerを初期化する。
        this.listContainer.Clear();

        this.AddListItem(null, "機種変更について", this.OnClickAboutTransferListItem);

        // SNS transfer is offered only when ApplicationLogic has version info; without it the item
        // is left out.
        if (ApplicationLogic.instance.versionInfo != null)
        {
            AddListItem(null, "データを移行する\n(SNSアカウントを使用)", OnClickSnsDataTransferListItem);
        }

        // Checked by the group scene's name matching the LaunchGroupScene type name: the launch
        // group gets a contact item, and any other group gets the secret question item.
        if (SceneRoot.sceneManager.currentGroupScene.name == typeof(LaunchGroupScene).Name)
        {
            this.AddListItem(null, "お問い合わせ", this.OnClickContactListItem);
        }
        else
        {
            this.AddListItem(null, "秘密の質問を設定する", this.OnClickSecretPassword);
        }
    }


    public void OnClickAboutTransferListItem(ListItemParam param)
    {
        Debug.Log(name + "#OnClickAboutTransferListItem -in-");

        //JumpのみBlack
        this.ChangePageSceneWithPageBlackOut<AboutTransferPageScene>();
    }

    public void OnClickSnsDataTransferListItem(ListItemParam param)
    {
        Debug.Log(name + "#OnClickSnsDataTransferListItem -in-");

        this.ChangePageSceneWithSlideFade<DataBackupConfirmPageScene>();
    }

    private void OnClickContactListItem(ListItemParam param)
    {
        Debug.Log(name + "#OnClickContactListItem -in-");

        // Opens the same pre-inquiry web view as the contact entry in the main menu.
        WebViewPageScene.ShowBeforeInquiry();
    }

    public void OnClickSecretPassword(ListItemParam param)
    {
        this.ChangePageSceneWithSlideFade<TransferSecretPasswordPageScene>();
    }
}
