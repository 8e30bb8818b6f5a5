/*
 * Friend detail page. It reads the friend from a static field that the list page fills before
 * navigating here, and shows that friend's name panel and leader hero. Removing the friend asks
 * for confirmation, calls the server, then edits the list page's cached response and goes back to
 * it.
 */
using System;
using UnityEngine;
using Niku.Models.Data.Response;
using Niku.Service;
using Niku.Models.Data;
using SocialServiceGenerated = Valtetec.Service.SocialServiceGenerated;


/// <summary>
/// フレンド詳細シーン
/// </summary>
public class FriendDetailPageScene : PageSceneRoot 
{
	/// <summary>
	/// Set by FriendListPageScene just before it opens this page; until then it holds the Null
	/// placeholder.
	/// </summary>
	public static PlayerHelperData targetPlayerData = PlayerHelperDataGenerated.Null;
	
	[SerializeField]
	private FriendDetailNamePanel friendDetailNamePanel;
	
	[SerializeField]
	private HeroDetailPanel heroDetailPanel;
	
	public override string pageCode {
		get {
			return "fir-a002";
		}
	}
	
	public override Type defaultGroupScene {
		get {
			return typeof(FriendGroupScene);
		}
	}
	
	public override Type defaultTransitionSource {
		get {
			return typeof(FriendListPageScene);
		}
	}
	
	public override string pageTitle {
		get {
			return "フレンド詳細";
		}
	}
	
	public override void InitAsync(Action onComplete)
	{
		base.InitAsync(onComplete);
		// The panels are filled after the base initialization has started.
		UpdateDisplay();		
	}

	private void UpdateDisplay()
	{		
		PlayerHeroData playerHeroData = targetPlayerData.leaderPlayerHero;
		friendDetailNamePanel.SetPlayerHelperData(targetPlayerData);
		heroDetailPanel.SetPlayerHeroData(playerHeroData);
	}
	
	/// <summary>
	/// フレンドの解除
	/// </summary>
	private void CallFriendRemove() 
	{
		// The server call takes the friend's id, not the playerCode shown in the name panel.
		int friendFriendCode = targetPlayerData.id;
		SocialServiceGenerated.New().FriendRemove(friendFriendCode, (response) => {
			// When the list page restarts with a selected friend it reuses its cached response
			// instead of fetching again, so the removed friend must be dropped here to vanish from
			// the list.
			FriendListPageScene.friendListPageData.friendListResponse.RemoveFriend(targetPlayerData);
			BackPageSceneTo<FriendListPageScene>();
		});
	}
	
	public void OnLongPressHeroIcon()
	{
		HeroDetailPageScene.Show(targetPlayerData.leaderPlayerHero, HeroDetailPageMode.PlayerHero);
	}
	
	public void OnClickFriendRemoveButton()
	{
		// Cancel only closes the window; only OK triggers the server removal.
		MessageWindowScene.Open(
			"フレンド削除", 
			"このフレンドを削除します。\n本当によろしいですか？",
			new Button.Params("キャンセル"),
	        new Button.Params("OK", () => {
				CallFriendRemove();
			})
		);		
	}
}
