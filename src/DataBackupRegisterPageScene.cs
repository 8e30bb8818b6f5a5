/*
 * Drives the backup registration page: after LINE or Google sign-in, it registers the resulting
 * user id with the server for the chosen transfer type and reports either success or an
 * already-registered state in a message window whose OK button returns to the previous page. Each
 * button also queues the matching backup mission id before sign-in starts.
 */
using System;
using UnityEngine;
using Niku.Models.Data;
using Niku.Service;

public class DataBackupRegisterPageScene : DataBackUpRoot
{
    private const string DESCRIPTION_FORMAT =
        "ゲームデータをあなたの\nSNSアカウントに紐付けて、\nデータのバックアップを行います。\n\nバックアップするには、{0}\nGoogleのアカウントが必要です";

    public override string pageCode
    {
        get
        {
            string code = "bak-b002";
            // The page code depends on transferType: NONE gives "bak-a002", and any other type
            // gives "bak-b002".
            if (transferType == TransferType.NONE)
            {
                code = "bak-a002";
            }
            return code;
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
            return typeof(DataBackupPageScene);
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        string text = string.Empty;
        // The {0} slot is filled with a LINE mention only when Config.canLineLogin is set;
        // otherwise it is left empty, so the text names Google alone.
        if (!Config.canLineLogin)
        {
            text = string.Format(DESCRIPTION_FORMAT, string.Empty);
        }
        else
        {
            text = string.Format(DESCRIPTION_FORMAT, "LINEか");
        }
        textLabel.text = text;
    }

    protected override void CallApi(string hashedLocalUserId)
    {
        base.CallApi(hashedLocalUserId);
        SystemServiceGenerated.New().RegisterSNSTransfer((int)transferType, hashedLocalUserId, delegate(Niku.Models.Data.Response.RegisterSNSTransferResponse response)
        {
            // Only ok == 1 counts as success; every other value shows the "already done" message,
            // and both windows return to the previous page on OK.
            if (response.ok == 1)
            {
                MessageWindowScene.Open("完了", "データのバックアップに成功しました！", new Button.Params("OK", new Action(this.BackPageScene), 0), null, null, null, false, false);
            }
            else
            {
                MessageWindowScene.Open("完了済み", "すでにこのアカウントではデータのバックアップが完了しています。", new Button.Params("OK", new Action(this.BackPageScene), 0), null, null, null, false, false);
            }
        });
    }

    /// <summary>
    /// Looks up the mission for the given type and queues its id for sending; if no mission of that
    /// type exists, nothing is queued.
    /// </summary>
    private void ChallengeMission(MissionData.Type type)
    {
        MissionData data = MissionData.GetDataForMissionType(type);
        if (data != null)
        {
            ToSendMissionIdManager.instance.AddMissionId(data.id);
        }
    }

	public override void OnClickLineButton()
	{
		base.OnClickLineButton();
        // The mission is queued before login runs, so it is queued even if login later fails or is
        // cancelled.
        ChallengeMission(MissionData.Type.LineBackup);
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
        ChallengeMission(MissionData.Type.GoogleBackup);
		GooglePlusManager.instance.ReAuthenticate(delegate(bool isSuccess)
		{
			if (isSuccess)
			{
				this.CallApi(GooglePlusManager.instance.hashedLocalUserId);
			}
		});
	}
}
