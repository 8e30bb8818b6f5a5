/*
 * Shows the player found by a friend search and lets the user send a friend request. The player
 * comes from the static targetPlayerHelperData, which the search page sets before navigating, so
 * it must be set before this page initializes. After the request response, a message names the
 * player, and its OK button goes back a page; cancel goes back directly.
 */
using System;
using UnityEngine;
using Niku.Service;
using Valtetec.Service;

/// <summary>
/// 検索結果PageScene
/// フレンド検索/id検索の結果ページ
/// </summary>
public class FriendSearchResultPageScene : PageSceneRoot
{
    [SerializeField] private HelperListItem helperListItem;

	// ヘルパーデータ.
	public static Niku.Models.Data.PlayerHelperData targetPlayerHelperData = null;

    public override string pageCode
    {
        get { return "fks-a002"; }
    }

    public override Type defaultGroupScene
    {
        get { return typeof(FriendGroupScene); }
    }

    public override Type defaultTransitionSource
    {
        get { return typeof(FriendSearchPageScene); }
    }

    public override string pageTitle
    {
        get { return "フレンド検索"; }
    }
	
	#region override

    public override void InitAsync(Action onComplete)
    {
        base.InitAsync(onComplete);
		helperListItem.SetPlayerHelperData(targetPlayerHelperData);
    }
	#endregion

    private void StartFriendRequest()
    {
		// The request is sent by the player's id, and the static field is read again inside the
		// callback to get the name for the message.
		SocialServiceGenerated.New().FriendRequest(targetPlayerHelperData.id, (response) =>
        {
            MessageWindowScene.Open("フレンド申請送信", targetPlayerHelperData.name + " に\nフレンド申請を送信しました",
                    new Button.Params("OK"
                     , () => 
                    {
                        BackPageScene();
                    })
                     , null, null, null, true, false);
        });
    }

    #region UI action
    public void OnClickCancelButton()
    {
        BackPageScene();
    }

    public void OnClickFriendRequestButton()
    {
        StartFriendRequest();
    }
    #endregion
}
