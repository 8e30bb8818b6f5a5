/*
 * One row in the friend list. It fills the shared helper row with a NEW badge, a last-play line
 * and a mask driven by the attribute filter. The NEW state comes from the server flag, unless the
 * friend's player code is in a static list of already opened friends. That list is loaded once
 * from PlayerPrefs and pruned and saved by FriendListPageScene. The same row can also show the
 * player's own helper, with a one-hour reuse countdown.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Util;
using Niku.Models.Data;

/// <summary>
/// フレンド一覧のアイテム
/// </summary>
public class FriendListItem : HelperListItem
{
	const string SpriteNameFormatMatchNum = "qst_match_num{0}";
	const string LastPlayTimeSpanFormat = "最終プレイ：{0}前";
	
	[SerializeField]
	private UISprite newSprite;
	
	[SerializeField]
	private SlideAbleLabel lastPlayLabel;
	
	[SerializeField]
	protected UISprite maskSprite;
	
	[SerializeField]
	private GameObject bgMaskGameObject;
	
	private FriendData playerHelperData;
	/// <summary>
	/// Player codes whose NEW badge was already seen. It is shared by every row and by
	/// FriendListPageScene, and kept in PlayerPrefs under "niku_opened_new_friend_flag".
	/// </summary>
	public static List<int> openedNewFriendFlags = null; 

	/// <summary>
	/// A new list is built on every read: the base labels plus lastPlayLabel.
	/// </summary>
	public override List<SlideAbleLabel> slideAbleLabels {
		get {
			List<SlideAbleLabel> list = new List<SlideAbleLabel>();
			list.AddRange(base.slideAbleLabels);
			list.Add(lastPlayLabel);
			return list;
		}
	}
	
	public override void Awake()
	{
		// Only the first row to wake reads PlayerPrefs; later rows reuse the loaded list.
		if(openedNewFriendFlags == null) {
			openedNewFriendFlags = PlayerPrefsX.GetIntList("niku_opened_new_friend_flag");
		}
		base.Awake();
	}
	
	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		FriendData playerHelperData = (FriendData)listItemParam.itemValue;
		SetPlayerHelperData(playerHelperData);
	}
	
	/// <summary>
	/// The last-play label is reused to show the value being sorted by, and pointLabel is hidden.
	/// For Combo, Ability, HeroCategory and ReflectAndPierce the text the base class put in
	/// pointLabel is copied over. Any other sort shows pointLabel again and leaves the label as it
	/// is.
	/// </summary>
	public override void SetSortParameter(SortParameter sortParameter)
	{
	    base.SetSortParameter(sortParameter);
		pointLabel.enabled = false;
        switch (sortParameter) {
        case SortParameter.Hp:
            lastPlayLabel.text = string.Format("HP : {0}", playerHelperData.leaderPlayerHero.hp);
            break;
        case SortParameter.Speed:
            lastPlayLabel.text = string.Format("スピード : {0}", playerHelperData.leaderPlayerHero.speed);
            break;
        case SortParameter.Attack:
            lastPlayLabel.text = string.Format("攻撃力 : {0}", playerHelperData.leaderPlayerHero.attack);
            break;
        case SortParameter.Combo:
        case SortParameter.Ability:
        case SortParameter.HeroCategory:
        case SortParameter.ReflectAndPierce:
            lastPlayLabel.text = pointLabel.text;
            break;
        case SortParameter.Equipment:
	    	List<EquipmentItemData> list = playerHelperData.leaderPlayerHero.equipmentItemList;
            if (list.Count > 0) {
				// The descriptions are joined with a leading "・" each; Substring(1) removes the
				// first one. For "A" and "B", "・A・B" becomes "A・B".
				string text = string.Empty;
				foreach (EquipmentItemData data in list) {
                	text += "・" + data.equipmentData.description;
				}
	        	text = text.Substring(1);
      			lastPlayLabel.text = text;
            } else {
                lastPlayLabel.text = string.Empty;
            }
			break;
		default:
			pointLabel.enabled = true;
			break;
	    }
	}
	
	public void SetPlayerHelperData(FriendData playerHelperData) 
	{
		base.SetPlayerHelperData(playerHelperData);
		this.playerHelperData = playerHelperData;
		// The mask is shown only when the leader hero's attribute is not selected in the filter,
		// and is then drawn at 0.5 alpha.
		if(maskSprite != null) {
			bool isSelected = FriendListSortFilteringManager.instance.IsAttributeSelected(playerHelperData.leaderPlayerHero.heroAttribute);
			maskSprite.gameObject.SetActive(!isSelected);
			maskSprite.color = isSelected ? new Color(0f, 0f, 0f, 0.8f) : new Color(0f, 0f, 0f, 0.5f);					
		}
		
		bool isNew = playerHelperData.isNew;
		// A friend the server marks as new loses the badge if its player code is already in the
		// opened list.
		for(int i = 0; i < openedNewFriendFlags.Count; i++) {
			if(openedNewFriendFlags[i] == playerHelperData.playerCode) {
				isNew = false;
				break;				
			}
		}		
		newSprite.enabled = isNew;
		// newSprite must carry a WhiteFlickeringEffect, because it is used here without a null
		// check.
		var switcher = newSprite.GetComponent<WhiteFlickeringEffect>();
		if (isNew) {
			switcher.StartFlickeringEffect();
		} else {
			switcher.StopFlickeringEffect();
		}		
		
		TimeSpan lastPlayTimeSpan =  DateTimeUtil.Now - playerHelperData.lastPlayDate;
		string lastPlayTimeText;
		// A zero or negative span (last play at or after now) shows the minimum "1分" instead of
		// formatting the span.
		if(lastPlayTimeSpan > default(System.TimeSpan)) {
			lastPlayTimeText  = lastPlayTimeSpan.GetShortText("1分");
		} else {
			lastPlayTimeText = "1分";
		}
		string lastPlayTimeSpanText = string.Format(LastPlayTimeSpanFormat, lastPlayTimeText);
		lastPlayLabel.text = lastPlayTimeSpanText;		
	}
	
	public void ShowListItem(bool isActive)
	{
		this.gameObject.SetActive(isActive);
	}
		
	/// <summary>
	/// Shows the player's own helper. There are three outcomes: no hero uses onNullHelperSelect, a
	/// hero still in its cooldown uses onSelectFailure with the countdown text as the item value,
	/// and otherwise onSelect with the data.
	/// </summary>
	public void SetMyPlayerHeroData(FriendData myDummyPlayerHelperData, System.Action<ListItemParam> onSelect, System.Action<ListItemParam> onSelectFailure, System.Action<ListItemParam> onNullHelperSelect)
	{
		ShowListItem(true);
		PlayerHeroData playerHeroData = myDummyPlayerHelperData.leaderPlayerHero;
		this.playerHelperData = myDummyPlayerHelperData;
		supportHeroIcon.SetPlayerHeroData(playerHeroData);
		ShowMask(true);
		if(playerHeroData.isNull) {
			listItemParam = new ListItemParam(null, onNullHelperSelect);
			SetNullHero();
		} else {
			nameLabel.text = PlayerDataManager.instance.playerData.name;
			// The hero can be used again one hour after lastPlayDate. With a last play at 10:00
			// and now 10:20, 40 minutes remain and the countdown applies; at 11:05 the span is
			// negative and the hero is selectable.
			TimeSpan couldUseCountDownSpan = myDummyPlayerHelperData.lastPlayDate.AddHours(1) - DateTimeUtil.Now;
			bool isCountDown = couldUseCountDownSpan.TotalSeconds > 0;
			if(isCountDown) {
				string couldUseCountDownText = couldUseCountDownSpan.GetShortText("1分");
				listItemParam = new ListItemParam(couldUseCountDownText, onSelectFailure);
				lastPlayLabel.text = string.Format("使用可能まで　あと{0}", couldUseCountDownText);
			} else {
				listItemParam = new ListItemParam(myDummyPlayerHelperData, onSelect);
				lastPlayLabel.text = string.Empty;
				// This replaces the ShowMask(true) above, so the mask stays only if the hero is in
				// the current deck.
				ShowMask(PlayerRegularDeckData.IsInCurrentDeck(myDummyPlayerHelperData.leaderPlayerHero));
			}
		}
	}
	
	private void SetNullHero()
	{
		// The level label is hidden because there is no hero level to show.
		supportHeroIcon.LevelLabel.gameObject.SetActive(false);
		nameLabel.text = string.Empty;
		lastPlayLabel.text = "超人が設定されていません";
	}
	
	private void ShowMask(bool isActive)
	{
		bgMaskGameObject.SetActive(isActive);
		maskSprite.gameObject.SetActive(isActive);
	}
	
	public void OnLonplayerHelperData() 
	{
		HeroDetailPageScene.Show(playerHelperData.leaderPlayerHero, HeroDetailPageMode.PlayerHero);
	}
}
