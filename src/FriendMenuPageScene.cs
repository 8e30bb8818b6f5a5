/*
 * Top friend menu. InitAsync clears the list, fetches my-page data if needed, and builds the menu
 * in FinishInitAsync on both success and error, so a failed fetch still builds the menu and
 * finishes init. Each item slides to its own page, and the pending-request item shows
 * friendRequest from the my-page response as a count. The scroll bar is shown after slide-in and
 * hidden before slide-out, and the back key switches to the my-page group.
 */
using System;
using UnityEngine;

public class FriendMenuPageScene : AbstractMenuPageScene
{
	public override string pageCode {
		get { return "frd-a001"; }
	}

	public override Type defaultGroupScene {
		get { return typeof(FriendGroupScene); }
	}

	public override Type defaultTransitionSource {
		get { return null; }
	}

	public override string pageTitle {
		get { return "フレンド"; }
	}

    public override bool isUnloadUnusedAssets {
        get { return false; }
    }

	/// <summary>
	/// Taken from the last my-page response and read once when the menu is built, so it does not
	/// update while the page stays open.
	/// </summary>
	private int friendRequestNum {
		get { return SceneRoot.myPageApiManager.mypageResponse.friendRequest; }
	}

    public override void OnPressBackKey()
    {
        SceneRoot.sceneManager.ChangeGroupSceneIfNeeded<MyPageGroupScene>();
    }

    public override void SlideIn(Action onComplete = null)
    {
        base.SlideIn(onComplete);
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(true);
    }

    public override void SlideOut(Action onComplete = null)
    {
        listContainer.scrollView.verticalScrollBar.gameObject.SetActive(false);
        base.SlideOut(onComplete);
    }

    public override void InitAsync(Action onComplete)
    {
        listContainer.Clear();

		// マイページ情報を取得してメニューを構築する.
		SceneRoot.myPageApiManager.CallMypageIfNeeded(() =>
		{
			FinishInitAsync(onComplete);
		}, (error) =>
		{
			FinishInitAsync(onComplete);
		});
    }

    private void FinishInitAsync(Action onComplete)
    {
        SetupMenuList();
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// リストメニューの構築.
    /// </summary>
    private void SetupMenuList()
    {
		// The invitation item is left out while Config.isAppStoreInApply is true, giving four
		// items in that case and five otherwise.
		if(Config.isAppStoreInApply == false)
		{
			AddListItem("frd_listicon_01", "友達を招待する", OnClickFriendInvitationListItem);
		}
        AddListItem("frd_listicon_02", "フレンド検索", OnClickFriendSearchListItem);
        AddListItem("frd_listicon_03", "フレンド一覧", OnClickFriendListListItem);
        // Unlike the other items, this overload takes an extra empty string and the
        // pending-request count.
        AddListItem("frd_listicon_04", "承認待ち一覧", string.Empty, friendRequestNum, OnClickFriendRequestListListItem);
		
		AddListItem("cjn_listicon_11", "フレンド使用超人編成", OnClickFriendUseDeckEditListItem);
	}
	
	/// <summary>
	/// フレンド招待を押したときの処理.
	/// </summary>
	/// <param name="param">リストアイテムパラメーター</param>
	private void OnClickFriendInvitationListItem(ListItemParam param)
	{
        ChangePageSceneWithSlideFade<FriendInvitationMenuPageScene>(null);
	}

	/// <summary>
	/// フレンド検索を押したときの処理.
	/// </summary>
	/// <param name="param">リストアイテムパラメーター</param>
	private void OnClickFriendSearchListItem(ListItemParam param)
	{
        ChangePageSceneWithSlideFade<FriendSearchPageScene>(null);
	}

	/// <summary>
	/// フレンド一覧を押したときの処理.
	/// </summary>
	/// <param name="param">リストアイテムパラメーター</param>
	private void OnClickFriendListListItem(ListItemParam param)
	{
        ChangePageSceneWithSlideFade<FriendListPageScene>(null);
	}

	/// <summary>
	/// 承認待ち一覧を押したときの処理.
	/// </summary>
	/// <param name="param">リストアイテムパラメーター</param>
	private void OnClickFriendRequestListListItem(ListItemParam param)
	{
        ChangePageSceneWithSlideFade<FriendRequestListPageScene>(null);
	}

	/// <summary>
	/// フレンド使用超人編成を押したときの処理.
	/// </summary>
	/// <param name="param">リストアイテムパラメーター</param>
	private void OnClickFriendUseDeckEditListItem(ListItemParam param)
	{
		ChangePageSceneWithSlideFade<DeckHelperDataPageScene>(null);
	}
    
    /// <summary>
    /// バナーが押されたとき.
    /// </summary>
    public void OnClickBanner()
    {
        // Jumps straight to the invitation page with a blackout instead of the slide-fade the list
        // items use.
        SceneRoot.sceneManager.JumpPageSceneWithBlackOut<FriendInvitationMenuPageScene>();
    }
}
