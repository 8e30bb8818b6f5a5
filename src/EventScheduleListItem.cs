/*
 * Renders one schedule row for either an event quest or a coliseum session, chosen by the
 * ScheduleData passed to SetUp. It also handles the row's reserve, wiki, return-match and hero
 * icon buttons. Event rows show the quest name, category, clear state, boss and a background by
 * quest type; coliseum rows list stage gimmick names and hide the event-only parts. Reserve
 * toggles count against temporaryNotifCount, a static shared by all rows, which is checked against
 * LocalNotificationHelper.MaxNotificationCount before each new reservation. SetBookingDisplay
 * caches notifData, which the event toggle later reads.
 */
using UnityEngine;
using Niku.Models.Data;
using System;
using System.Collections.Generic;
using Beltelio;
using Holoville.HOTween;

/// <summary>
/// スケジュールのリストにいる子
/// </summary>
public class EventScheduleListItem : ListItemBase
{
	// 更新情報アイコン
	protected const string SpriteNameIconNew = "qst_icn_new";
	
	// クリア済アイコン
	protected const string SpriteNameIconClear = "qst_icn_clear";

	
	// 属性アイコンのフォーマット
	protected const string SpriteNameFormatAttrIcon = "icnL_type{0}";
	
	// クエストアイコンのカテゴリ
	protected const string SpriteNameCategoryKyushu = "label_KYUSHU";
	protected const string SpriteNameCategoryMoushu = "label_MOUSHU";
	protected const string SpriteNameCategoryRaishu = "label_RAISHU";
	protected const string SpriteNameCategoryGekishu = "label_GEKISHU";


	// クエストアイコンの背景	
	protected const string SpriteNameScheduleMultiList = "bg_schedule_multi_list";
	protected const string SpriteNameScheduleSoloList = "bg_solobattle";
	
	// 背景スプライトネーム	
	protected const string SpriteNameSoloColiseumIcon = "img_tag_pvpSingle";

	protected const string SpriteNameTagColiseumIcon = "img_tag_pvpTag";

	protected const string SpriteNameBackgroundDefault = "bg_schedule_list";
	protected const string SpriteNameBackgroundMulti = "bg_schedule_multi_list";
	protected const string SpriteNameBackgroundSolo = "bg_solobattle";




	[SerializeField]
	protected UISprite bgSprite;

	[SerializeField]
	protected UILabel openTimeLabel;

	[SerializeField]
	protected UILabel titleLabel;

	[SerializeField]
	protected UILabel bossNameLabel;

	[SerializeField]
	protected HeroIcon heroIcon;

	[SerializeField]
	protected UISprite backgroundSprite;

	[SerializeField]
	protected UISprite stateSprite;

	[SerializeField]
	protected UISprite questCategorySprite;

	[SerializeField]
	protected UISprite grayMaskSprite;

	[SerializeField]
	protected UISprite coliseumIconSprite;

	[SerializeField]
	protected GameObject wikiButton;

	[SerializeField]
	protected GameObject bookingDisplay;

	[SerializeField]
	protected GameObject heroIconBackground;

	[SerializeField]
	protected GameObject returnChallengeDisplay;

	[SerializeField]
	protected UISprite returnChallengeSprite;
	
	/// <summary>
	/// Wikiリンク情報
	/// </summary>
	protected WikiLinkData wikiLink;
	
	
	/// <summary>
	/// イベントスケジュール情報
	/// </summary>
	public EventScheduleData eventScheduleData { get; protected set; }
	
	/// <summary>
	/// クエスト情報
	/// </summary>
	public QuestData questData { get; protected set; }
	
	
	/// <summary>
	/// コロシアム情報
	/// </summary>
	public ColiseumScheduleData coliseumScheduleData { get; protected set; }
	
	/// <summary>
	/// 未通知通知の数
	/// </summary>
	protected int temporaryNotifCount
	{
		// Backed by a static, so the count is shared by every row and outlives a rebuild of the
		// list.
		get { return EventScheduleHelper.ScheduleData.temporaryNotifCount; }
		set { EventScheduleHelper.ScheduleData.temporaryNotifCount = value; }
	}

	/// <summary>
	/// リターンマッチポイントデータ
	/// </summary>
	private PlayerReturnMatchPointData returnMatchPointData
	{
		get { return EventSchedulePageScene.returnMatchPointData; }
	}

	/// <summary>
	/// 編成限定推奨クエスト関連通知データ
	/// </summary>
	protected List<LocalNotificationHelper.HeroReserveNotifData> notifData;
	/// <summary>
	/// Only event rows set this in SetUp; coliseum rows leave it unset.
	/// </summary>
	private Action onUpdateHeroReserve;
	private Action onReturnMatch;
	private Action onAddReturnMatch;
	
	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		
		var data = (EventScheduleHelper.ScheduleData)listItemParam.itemValue;
		// SetUp assigns only one of eventScheduleData and coliseumScheduleData, and the toggle and
		// booking handlers choose their behavior by which one is non-null.
		if (data.isColiseumSchedule)
		{
			SetColiseumScheduleData(data.coliseumScheduleData);
		}
		else
		{
			SetEventScheduleData(data.eventScheduleData);

			onUpdateHeroReserve = data.onRefreshReserve;
		}
		onReturnMatch = data.onReturnMatch;
		onAddReturnMatch = data.onAddReturnMatch;
	}
	
	public void SetEventScheduleData(EventScheduleData eventScheduleData)
	{
		this.eventScheduleData = eventScheduleData;
		this.questData = eventScheduleData.questData;
		UpdateEventDisplay();
	}
	
	public void SetColiseumScheduleData(ColiseumScheduleData coliseumScheduleData)
	{
		this.coliseumScheduleData = coliseumScheduleData;
		UpdateColiseumDisplay();
	}
	
	private void UpdateEventDisplay()
	{
		titleLabel.text = questData.name;
		
		// Both ends use month/day without zero padding and 24-hour time, joined by a full-width
		// tilde.
		openTimeLabel.text = eventScheduleData.startAt.ToString("M/d HH:mm") + "～" + eventScheduleData.endAt.ToString("M/d HH:mm");
		
		UpdateQuestCategorySprite();
		
		UpdateClearIconState();
		
		grayMaskSprite.gameObject.SetActive(eventScheduleData.isClosed);
		
		
		SetOnlySprite();
		
		// 覚醒訓練か
		DetermineWhetherAwakeningTraining();
		
		coliseumIconSprite.gameObject.SetActive(false);
		
		// SingleOnly and MultiOnly get their own backgrounds; any other type gets the default one.
		backgroundSprite.spriteName = questData.typeEnum == QuestData.Type.SingleOnly ? SpriteNameBackgroundSolo :
			questData.typeEnum == QuestData.Type.MultiOnly ? SpriteNameScheduleMultiList : SpriteNameBackgroundDefault;
		
		// WikiボタンのURL
		wikiLink = WikiLinkData.GetWikiLinkByQuestID(questData.id);
		// OnClickWikiButton reads wikiLink.url, so the button is shown only when a link exists for
		// this quest id.
		wikiButton.SetActive(wikiLink != null);
		
		SetListItemButton();
	}

	private void SetListItemButton()
	{
		bool isClosed = eventScheduleData.isClosed;
		// A closed row shows the return-challenge display and hides the booking marker; an open
		// row hides the return-challenge display and evaluates the marker.
		returnChallengeDisplay.SetActive(isClosed);
		
		// スケジュールを閉じていたらスケジュール予約を外す
		if (isClosed == false)
		{
			SetBookingDisplay();
		}
		else
		{
			bookingDisplay.SetActive(false);
			SetReturnChallengeDisplay();
		}
	}

	public void SetReturnChallengeDisplay()
	{
		// The depth is 0 when the shared return-match point total is zero or less, and 41
		// otherwise.
		returnChallengeSprite.depth = returnMatchPointData.returnMatchPoint <= 0 ? 0 : 41;
	}
	
	public virtual void SetBookingDisplay()
	{
		if (eventScheduleData == null)
		{
			return;
		}
		
		// Cached for OnClickEventReserveToggle, which offers to release these material
		// reservations instead of toggling.
		notifData = LocalNotificationHelper.allHeroNotifData.FindAll(aNotif => aNotif.ContainsQuestId(eventScheduleData.questId));
		// The marker turns on if any of three sources holds: notification settings, a direct
		// reservation, or a hero material notification for this quest.
		bool isOn = eventScheduleData.isReservedByNotificationSetting || eventScheduleData.isReserved || notifData.Count > 0;
		
		bookingDisplay.SetActive(isOn);
	}
	
	protected void UpdateColiseumDisplay()
	{
		var coliseumStageData = ColiseumStageData.GetDataByColiseumId(coliseumScheduleData.coliseumId);
		var infoIDs = new[]
		{
			coliseumStageData.coliseumInfoSlot1,
			coliseumStageData.coliseumInfoSlot2, 
			coliseumStageData.coliseumInfoSlot3,
			coliseumStageData.coliseumInfoSlot4,
			coliseumStageData.coliseumInfoSlot5
		};
		
		var infoSentence = string.Empty;
		// Each of the five slots adds a space and then a gimmick name, so names A to E give " A B
		// C D E" with a leading space.
		for (var i = 0; i < infoIDs.Length; i++)
		{
			infoSentence += (" " + ColiseumInfoData.GetDataById(infoIDs[i]).gimmickName);
		}

		titleLabel.text = infoSentence;
		
		openTimeLabel.text = coliseumScheduleData.startAt.ToString("M/d HH:mm") + "～" + coliseumScheduleData.endAt.ToString("M/d HH:mm");
		
		grayMaskSprite.gameObject.SetActive(coliseumScheduleData.isPast);
		
		coliseumIconSprite.spriteName = coliseumScheduleData.isSoloMatch ? SpriteNameSoloColiseumIcon : SpriteNameTagColiseumIcon;
		
		coliseumIconSprite.MakePixelPerfect();
		
		coliseumIconSprite.gameObject.SetActive(true);
		
		backgroundSprite.spriteName = SpriteNameBackgroundDefault;
		
		// Past sessions never show the marker, even when reserved.
		var isOn = (coliseumScheduleData.isReservedByNotificationSetting || coliseumScheduleData.isReserved) && coliseumScheduleData.isPast == false;
		bookingDisplay.SetActive(isOn);
		
		// The flicker is stopped before its object is hidden, and every event-only element is
		// turned off so a coliseum row shows none of them.
		var whiteFlickeringEffect = stateSprite.GetComponent<WhiteFlickeringEffect>();
		whiteFlickeringEffect.StopFlickeringEffect();
		whiteFlickeringEffect.gameObject.SetActive(false);		
		bossNameLabel.gameObject.SetActive(false);
		heroIcon.gameObject.SetActive(false);
		stateSprite.gameObject.SetActive(false);
		questCategorySprite.gameObject.SetActive(false);
		wikiButton.SetActive(false);
		
		heroIconBackground.SetActive(false);
		returnChallengeDisplay.SetActive(false);
	}
	
	protected void UpdateQuestCategorySprite()
	{
		questCategorySprite.gameObject.SetActive(true);
		
		// NormalEvent maps to the RAISHU label; any category outside these four hides the sprite.
		if (questData.categoryEnum == QuestData.Category.Kyushu)
		{
			questCategorySprite.spriteName = SpriteNameCategoryKyushu;
		}
		else if (questData.categoryEnum == QuestData.Category.Moushu)
		{
			questCategorySprite.spriteName = SpriteNameCategoryMoushu;
		}
		else if (questData.categoryEnum == QuestData.Category.NormalEvent)
		{
			questCategorySprite.spriteName = SpriteNameCategoryRaishu;
		}
		else if (questData.categoryEnum == QuestData.Category.Gekishu)
		{
			questCategorySprite.spriteName = SpriteNameCategoryGekishu;
		}
		else
		{
			questCategorySprite.gameObject.SetActive(false);
		}
	}
	
	protected void UpdateClearIconState()
	{
		// Tweens on the sprite are killed first, so a running animation does not carry into the
		// new state.
		HOTween.Kill(stateSprite);
		PlayerQuestData playerQuestData = eventScheduleData.playerQuestData;
		stateSprite.gameObject.SetActive(true);
		
		var whiteFlickeringEffect = stateSprite.GetComponent<WhiteFlickeringEffect>();
		whiteFlickeringEffect.StopFlickeringEffect();
		// A new quest shows the new icon in white and flickers only while the schedule is open. A
		// cleared quest shows the clear icon; otherwise the sprite is hidden.
		if (playerQuestData.isNew)
		{
			stateSprite.spriteName = SpriteNameIconNew;
			stateSprite.color = Color.white;
			
			if (eventScheduleData.isClosed == false)
			{
				whiteFlickeringEffect.StartFlickeringEffect();
			}
		}
		else if (playerQuestData.isClear)
		{
			stateSprite.spriteName = SpriteNameIconClear;
		}
		else
		{
			stateSprite.spriteName = SpriteNameIconClear;
			stateSprite.gameObject.SetActive(false);
		}
		
		stateSprite.MakePixelPerfect();
	}
	
	protected void SetOnlySprite()
	{
		// bgSprite may be unassigned; for types other than MultiOnly and SingleOnly its sprite
		// name stays as it was.
		if (null != bgSprite)
		{
			if(questData.typeEnum == QuestData.Type.MultiOnly)
			{
				bgSprite.spriteName = SpriteNameScheduleMultiList;
			}
			else if(questData.typeEnum == QuestData.Type.SingleOnly)
			{
				bgSprite.spriteName = SpriteNameScheduleSoloList;
			}
		}
	}
	
	protected void SetBossDisplay()
	{
		bossNameLabel.text = questData.bossHeroData.name;
		bossNameLabel.color = questData.bossHeroData.GetAttributeColor(true);
		
		heroIcon.gameObject.SetActive(true);
		heroIcon.SetHeroData(questData.bossHeroData);
		heroIcon.SetEquipmentIconActive(false);
	}
	
	/// <summary>
	/// 覚醒レベル訓練かを振り分ける
	/// </summary>
	protected void DetermineWhetherAwakeningTraining()
	{
		bool isTrainingQuest = QuestData.IsTrainingQuest(questData.id);
		// The label follows the static id check, while the branch below follows
		// questData.isTrainingQuest; for a non-training quest, SetBossDisplay fills in and shows
		// the boss name, color and icon.
		bossNameLabel.gameObject.SetActive(isTrainingQuest == false);
		// ボスの名前とアイコンだ
		if (questData.isTrainingQuest)
		{
			// 覚醒レベルなら非表示
			heroIcon.gameObject.SetActive(false);
			heroIconBackground.SetActive(true);
		}
		else
		{
			// 違ったら
			SetBossDisplay();
			heroIconBackground.SetActive(false);
		}
	}
	
	/// ---------------------------------------------------
	/// SceneOpen
	/// ---------------------------------------------------
	protected void OpenMessageWithMoveToSettingPageButton(string title, string message)
	{
		// Both delegates capture this flag: the second button sets it, and onClose reads it after
		// the window closes. The page jump therefore happens only when that button was pressed.
		bool isMoveToSettingPage = false;
		
		Action onClose = delegate()
		{
			if (isMoveToSettingPage)
			{
				Singleton<SceneManager>.Instance.JumpPageSceneWithSlideFade<NotificationSettingPageScene>();
			}
		};
		
		MessageWindowScene.Open(title, message,
		                        new Button.Params("OK"),
		                        new Button.Params("通知設定",
		                                          delegate()
		{
			isMoveToSettingPage = true;
		}),
		                        onCloseComplete: onClose);
	}
	
	/// ---------------------------------------------------
	/// ButtonEvent
	/// ---------------------------------------------------
	public void OnClickWikiButton()
	{
		var url = wikiLink.url;
		LinkHelper.OpenWiki(null, false, true, url, true, 0, null);
	}
	
	
	public virtual void OnClickReserveToggle()
	{
		// Both checks run, so a row with both data objects set runs both handlers.
		if (eventScheduleData != null)
		{
			OnClickEventReserveToggle();
		}
		
		if (coliseumScheduleData != null)
		{
			OnClickColiseumReserveToggle();
		}
	}
	
	private void OnClickEventReserveToggle()
	{
		if (eventScheduleData.isClosed)
		{
			return;
		}
		
		bool isReservedByNotificationSetting = eventScheduleData.isReservedByNotificationSetting;
		// This is the target state: true means the click reserves, and false means it cancels.
		bool isReserve = eventScheduleData.isReserved == false;
		
		// 通知設定で予約してあったら
		if (isReservedByNotificationSetting == true)
		{
			OpenMessageWithMoveToSettingPageButton("注意",
			                                       "通知設定がONになっています。\n特定のイベントのみ通知したい場合は、\nメニュー>通知設定より、該当の通知設定を\nOFFにしてください。");
		}
		else
		{
			// 編成限定推奨
			if (notifData != null && notifData.Count > 0)
			{
				// Hero material notifications take over the click. A confirm window offers to
				// release them, and the method returns without toggling whatever the answer.
				var genkai = notifData.Find(aNotif => aNotif.type == LocalNotificationHelper.ReserveType.GenkaiToppa || aNotif.type == LocalNotificationHelper.ReserveType.Kakusei);
				var ope = notifData.Find(aNotif => aNotif.type == LocalNotificationHelper.ReserveType.Ope);
				
				var title = "素材予約中";
				var message = "素材として予約されております。\nスケジュールを解除してよろしいでしょうか?";
				// When both kinds exist, the message uses the generic type name; genkai alone
				// names the hero, and ope alone names the equipment.
				if (genkai != null && ope != null)
				{
					message = string.Format(format: "{0}素材とオペ素材として\n予約されております。\nスケジュールを解除してよろしいでしょうか?", arg0: genkai.typeName);
				}
				else if (genkai != null)
				{
					// id_2 is parsed as a long hero id here, and id_1 below as an int equipment
					// id.
					var heroData = PlayerHeroData.GetDataByLongId(long.Parse(genkai.id_2));
					// The entry's type is overwritten from the hero's isCanOverLimit before
					// typeName is read, so the message reflects the hero's current state.
					genkai.type = (heroData.isCanOverLimit) ? LocalNotificationHelper.ReserveType.Kakusei : LocalNotificationHelper.ReserveType.GenkaiToppa;
					message = string.Format(format: "{0}の{1}素材として\n予約されております。\nスケジュールを解除してよろしいでしょうか?", arg0: heroData.name, arg1: genkai.typeName);
				}
				else if (ope != null)
				{
					var equipName = EquipmentData.GetDataById(int.Parse(ope.id_1)).name;
					message = string.Format(format: "{0}のオペ素材として\n予約されております。\nスケジュールを解除してよろしいでしょうか?", arg0: equipName);
				}
				
				DynamicMessageWindowScene.Open(title, message, 
				                               new Button.Params("いいえ"),
				new Button.Params("はい", () =>
				{
					// The yes path removes this quest's material and booking notifications and
					// resets all local pushes. It then calls onUpdateHeroReserve, which for rows
					// built by the schedule container refreshes every row's marker.
					LocalNotificationHelper.RemoveDropHeroNotifDataByQuestId(eventScheduleData.questId);
					LocalNotificationHelper.RemoveEventBookingNotificationByQuestId(eventScheduleData.questId);
					LocalNotificationHelper.ResetAllLocalPushNotification();
					onUpdateHeroReserve.Call();
				}));
				
				return;
			}
			
			// Only new reservations are limited. When the shared count already equals the maximum
			// the click is refused; otherwise the count is raised before NotificationReserve,
			// while a cancel always lowers it.
			if (isReserve)
			{
				// 予約上限
				// リクエスト送った時点でそいつの件数になるから
				if (temporaryNotifCount >= LocalNotificationHelper.MaxNotificationCount)
				{
					OpenMessageWithMoveToSettingPageButton("予約上限",
					                                       "通知件数が最大に達しました。\n他の予約を取り消すか、通知設定で不要な\n通知をOFFに設定してください。");
					return;
				}
				temporaryNotifCount++;
				
			}
			else
			{
				// 予約解除したので引く
				temporaryNotifCount--;
			}
			
			eventScheduleData.NotificationReserve(isReserve);
			// The marker follows isReserved after the call rather than isReserve, so it shows
			// whatever state NotificationReserve left.
			bookingDisplay.SetActive(eventScheduleData.isReserved);
		}
	}
	
	private void OnClickColiseumReserveToggle()
	{
		// Past sessions ignore the toggle, which matches the hidden marker set in
		// UpdateColiseumDisplay.
		if (coliseumScheduleData.isPast)
		{
			return;
		}
		
		bool isReservedByNotificationSetting = coliseumScheduleData.isReservedByNotificationSetting;
		bool isReserve = coliseumScheduleData.isReserved == false;
		
		// 通知設定で予約してあったら
		if (isReservedByNotificationSetting == true)
		{
			OpenMessageWithMoveToSettingPageButton("注意", "通知設定がONになっています。\n特定のコロシアムのみ通知したい場合は、\nメニュー>通知設定より、該当の通知設定を\nOFFにしてください。");
		}
		else
		{

			
			// Uses the same counting rule as event rows, but has no material-release branch.
			if (isReserve)
			{
				// 予約上限確認
				// リクエスト送った時点でそいつの件数になる
				if (temporaryNotifCount >= LocalNotificationHelper.MaxNotificationCount)
				{
					OpenMessageWithMoveToSettingPageButton("予約上限", "通知件数が最大に達しました。\n他の予約を取り消すか、通知設定で不要な\n通知をOFFに設定してください。");
					return;
				}
				temporaryNotifCount++;
			}
			else
			{
				// 予約解除したので引く
				temporaryNotifCount--;
			}
			
			coliseumScheduleData.NotificationReserve(isReserve);
			bookingDisplay.SetActive(coliseumScheduleData.isReserved);
		}
	}

	public virtual void OnClickReturnChallengeButton()
	{
		// 参戦中のイベントかの確認
		if (EventScheduleData.IsEventQuestOpen(questData.id, false))
		{
			// A quest that is currently open as an event is refused before any point check.
			MessageWindowScene.Open("注意", questData.name + "\nはイベント実施中です。", new Button.Params("OK"));
			return;
		}
		
		// リターンマッチポイントがなければ追加画面
		if (returnMatchPointData.returnMatchPoint <= 0)
		{
			// With zero or fewer points the add-points window opens with onAddReturnMatch;
			// otherwise the stage check opens for this quest with onReturnMatch.
			ReturnMatchHelper.ShowReturnMatchAddPointWindowScene(onAddReturnMatch);
		}
		else
		{
			ReturnMatchStageCheckWindowScene.Open(eventScheduleData.questId, null, onReturnMatch, null, false);
		}
	}
	
	public void OnClickHeroIcon()
	{
		// Training quests show the icon background instead of a boss, so a click on them opens
		// nothing.
		if(questData.isTrainingQuest == false)
		{
			QuestInfoWindowScene.Open(questData);
		}
	}
}
