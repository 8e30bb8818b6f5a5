/*
 * Drives the restore-from-backup page: the player signs in with LINE or Google, and the resulting
 * user id is sent to the SNS transfer API, whose session id and game token are handed to
 * TransferHelper.ProcessTransfer. The shared page shell is hidden when this page runs inside the
 * launch group scene.
 */
using UnityEngine;
using Niku.Service;


public class DataBackupConfirmPageScene : DataBackUpRoot
{
    private const string DESCRIPTION = "あなたのSNSアカウントに紐付いているゲームデータを、このアプリに引継ぎます。\n\nすでにこのアプリでプレイ中のアカウントがある場合、そのデータは上書きされます。\nデータをバックアップしているSNSアカウントを選択してください。";

    public override string pageCode
    {
        get
        {
            return string.Empty;
        }
    }

    public override bool isShowCommonScene
    {
        get
        {
            // Compares exact types, so the shell is hidden only when the current group scene is
            // exactly LaunchGroupScene and not a subclass of it.
            return !(SceneRoot.sceneManager.currentGroupScene.GetType() == typeof(LaunchGroupScene));
        }
    }

    public override void OnPressBackKey()
    {
        BackPageScene();
    }

    public override void StartScene()
    {
        base.StartScene();
        textLabel.text = DESCRIPTION;
    }

    protected override void CallApi(string hashedLocalUserId)
    {
        // The base call runs first, and then transferType is sent to the server as its integer
        // value along with the id.
        base.CallApi(hashedLocalUserId);
        SystemServiceGenerated.New().SNSTransfer((int)transferType, hashedLocalUserId, delegate(Niku.Models.Data.Response.SNSTransferResponse transferResponse)
        {
            TransferHelper.ProcessTransfer(transferResponse.sessionId, transferResponse.gameToken);
        });
    }

	public override void OnClickLineButton()
	{
		base.OnClickLineButton();
		// A null or empty id from the LINE login callback means no API call is made.
		Beltelio.Singleton<LineLoginManager>.Instance.Login(delegate(string mid)
		{
			if (!string.IsNullOrEmpty(mid))
			{
				this.CallApi(mid);
			}
		});
	}

	public override void OnClickGoogleButton()
	{
		base.OnClickGoogleButton();
		// The id sent after re-authentication is read from the Google manager itself, not from the
		// callback.
		GooglePlusManager.instance.ReAuthenticate(delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				this.CallApi(GooglePlusManager.instance.hashedLocalUserId);
			}
		});
	}
}
