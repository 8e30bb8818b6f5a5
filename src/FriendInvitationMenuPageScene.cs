/*
 * A menu page listing six invitation channels. Each item logs a line, raises a clear shield over
 * the screen, and hands off to FriendInvitationUtil, which leaves the app for another app or page.
 * The shield stays up until the app is resumed or regains focus, when OnApplicationPause or
 * OnApplicationFocus takes it down. Init rebuilds the list and waits one frame. It then finishes
 * the base init, shows the scroll bar and restores the saved scroll position keyed by the page
 * title.
 */
using System;
using UnityEngine;

// 友達招待メニューシーン.
public class FriendInvitationMenuPageScene : AbstractMenuPageScene
{
    /// <summary>
    /// This flag is static, so it is shared by every instance of this page and survives reloads. It
    /// keeps ShowShield from stacking shields and tells the resume handlers whether there is a
    /// shield to hide.
    /// </summary>
    static bool isShowShield = false;

    public override string pageCode {
        get { return "fst-a001"; }
    }

    public override Type defaultGroupScene {
        get { return typeof(FriendGroupScene); }
    }

    public override Type defaultTransitionSource {
        get { return typeof(FriendMenuPageScene); }
    }

    public override string pageTitle {
        get { return "友達招待"; }
    }

	/// <summary>
	/// The scroll bar is hidden before the slide-out starts, and InitAsync shows it again.
	/// </summary>
	public override void SlideOut(Action onComplete = null)
	{
		listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
		base.SlideOut(onComplete);
	}
	
    public override void InitAsync(Action onComplete)
    {
        ReloadList();
        // base.InitAsync, and with it onComplete, runs only after this one-frame wait that follows
        // the list rebuild.
        StartCoroutine(WaitForSkipFrame( () => {
            base.InitAsync(onComplete);
            listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
            LoadScrollValue();
        }, 1 ));
    }

    /// <summary>
    /// リストを再構築する
    /// </summary>
    void ReloadList()
    {
        listContainer.Clear();

        // シェアできるアプリ一覧を追加する
        {
            AddListItem("icn_invite_line", "LINEで招待", OnClickInviteLineListItem);
        }

        {
            AddListItem("icn_invite_fb", "Facebookで招待", OnClickInviteFacebookListItem);
        }

        {
            AddListItem("icn_invite_twitter", "Twitterで招待", OnClickInviteTwitterListItem);
        }

        {
            AddListItem("icn_invite_mobage", "Mobageで招待", OnClickInviteMobageListItem);
        }

        {
            AddListItem("icn_invite_sms", "SMSで招待", OnClickInviteSMSListItem);
        }

        {
            AddListItem("icn_invite_mail", "Emailで招待", OnClickInviteEmailListItem);
        }
    }

    public override void SetScrollBar()
    {
        // The scroll position store is keyed by the current page's title, which is the same key
        // LoadScrollValue reads back.
        ScrollBarHelper.GlobalKey = Beltelio.Singleton<SceneManager>.Instance.currentPageScene.pageTitle;
    }

    void LoadScrollValue()
    {
        SceneScrollView.UpdatePosition();
        SceneScrollView.verticalScrollBar.value = ScrollBarHelper.Instance.ScrollbarDictValue(ScrollBarHelper.GlobalKey);
        SceneScrollView.OnScrollBar();
    }

    void ShowShield()
    {
        // シールド表示
        if (!isShowShield)
        {
            isShowShield = true;
            Beltelio.Singleton<ShieldManager>.Instance.ShowClearSuperShield();
        }
    }

    /// <summary>
    /// Unity calls this on both pause and resume. Only a resume (isPause false) with a shield up
    /// clears it. The flag is reset first, so OnApplicationFocus, which can fire for the same
    /// return, does not hide the shield a second time.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        // アプリが復帰したときにシールド解除
        if (!isPause && isShowShield)
        {
            isShowShield = false;
            Beltelio.Singleton<ShieldManager>.Instance.HideClearSuperShield();
            CancelInvoke("DownloadTwitter");
        }
    }

    void OnApplicationFocus(bool isFocus)
    {
        // アプリがフォーカスを取り戻したときにシールド解除
        if (isFocus && isShowShield)
        {
            isShowShield = false;
            Beltelio.Singleton<ShieldManager>.Instance.HideClearSuperShield();
            CancelInvoke("DownloadTwitter");
        }
    }
    
    void OnClickInviteSMSListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteSMSListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteBySMS();
	}

    void OnClickInviteFacebookListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteFacebookListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteByFacebook(gameObject, "OnShareFacebookResult");
	}

    /// <summary>
    /// This is the message target named in InviteByFacebook. Only the result "-1" is handled, by
    /// showing an error window about the missing device account; other codes are ignored.
    /// </summary>
    void OnShareFacebookResult(string resultCode)
    {
        if (resultCode == "-1")
        {
            string title = "エラー";
            string message = "Facebookアカウントが設定されていません。\n" +
                "端末の「設定」>「Facebook」でアカウントを設定してください。";
            MessageWindowScene.Open(title, message, 
                new Button.Params("閉じる"), null, null, null, false, false);
        }
    }
    
    void OnClickInviteTwitterListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteTwitterListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteByTwitter();
	}

    void OnClickInviteMobageListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteMobageListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteByMobage();
	}

    void OnClickInviteLineListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteLineListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteByLine();
	}

    void OnClickInviteEmailListItem( ListItemParam param )
	{
        Debug.Log(name + "#OnClickInviteEmailListItem -in-");
        ShowShield();
        FriendInvitationUtil.InviteByEmail();
	}
}
