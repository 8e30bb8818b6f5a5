/*
 * Shows a reservation dialog that lists, for each material of an awakening evolution, the quests
 * that can drop it, each with a check toggle. UpdateDisplay reads the cached reservation
 * notifications to pre-check quests that are already reserved. When none are reserved, it
 * pre-checks every non-ticket quest instead. It also counts reservations from other entries, so
 * the counter shows the overall total against the shared limit. The OK and reset handlers write
 * the checked quests back through SetNotification and then close, chaining follow-up dialogs onto
 * onCloseComplete so they appear after the window has closed.
 */
using System;
using System.Collections.Generic;
using Niku.Models.Data;
using UnityEngine;

public class AwakingReserveWindowScene : WindowSceneRoot
{
	new public class SceneParams : SceneParamsBase
	{
		public AwakingPanel awakePanel;
		public PlayerHeroData basePlayerHeroData;
		public Action onOk;
	}

	/// <summary>
	/// Groups the checked quest ids of one material index; toggleMap rebuilds these from the
	/// current toggle states on every read.
	/// </summary>
	protected class ToggleMaping
	{
		public int materialIndex = 0;
		public List<int> questIds = new List<int>();
	}

	private const string titleFormat = "{0}素材予約";
	private const string titleFormat2 = "{0}素材予約中";
	private const string kizunaKakusei = "絆覚醒";
	private const string genkaiToppa = "限界突破";
	private const string headTextFormat = "{0}を{1}させるためのバトルを予約します。予約されたバトルは繰り返し通知が送られます。";
	private const string headTextFormat2 = "{0}を{1}させるためのバトルを予約中です。予約されたバトルは繰り返し通知が送られます。";
	protected const string ticketWarningFormat = "[FF0000]※挑戦権が対象のバトルは予約できません。[-]";

	[SerializeField]
	protected UILabel titleLabel;
	[SerializeField]
	protected UILabel headDescriptionLabel;
	[SerializeField]
	protected UILabel currentReserveLabel;
	[SerializeField]
	protected UILabel resetLabel;
	[SerializeField]
	protected UISprite bgSprite;
	[SerializeField]
	protected ListContainer listContainer;

	protected List<QuestReserveCheckListItem> listItems = new List<QuestReserveCheckListItem>();

	/// <summary>
	/// Reservations that count toward the shared limit but belong to other hero/evolution entries;
	/// set at the end of UpdateDisplay as the overall total minus this entry's own quest count.
	/// </summary>
	protected int otherReserveCount = 0;
	protected bool isReserved = false;	// 予約ずみの状態で開いたかどうか
	protected bool isEdited = false;	// 予約設定を変更したかどうか

	new private SceneParams sceneParams
	{
		get { return (SceneParams)_sceneParamsBase; }
		set { _sceneParamsBase = value; }
	}

	/// <summary>
	/// Adds the checked rows back onto the other entries' count, e.g. otherReserveCount 10 with 3
	/// checked rows gives 13, which is compared with maxReserve.
	/// </summary>
	protected int currentReserve
	{
		get
		{
			var retVal = 0;
			for (var i = 0; i < listItems.Count; i++)
				if (listItems[i].toggle)
					retVal++;

			return otherReserveCount + retVal;
		}
	}

	protected int maxReserve { get { return LocalNotificationHelper.maxHeroBookingNotif; } }

	/// <summary>
	/// Walks the rows in order; the first checked row of a material index creates a group and later
	/// rows append to it. For example, checked rows (material 0, quest 101), (1, 205), (0, 102)
	/// give 0:[101,102] and 1:[205]. Unchecked rows add nothing, so a material with no checked row
	/// has no group.
	/// </summary>
	protected List<ToggleMaping> toggleMap
	{
		get
		{
			var map = new List<ToggleMaping>();

			for (var i = 0; i < listItems.Count; i++)
			{
				if (listItems[i].toggle)
				{
					if (map.Exists(aData => aData.materialIndex == listItems[i].materialIndex))
					{
						map.Find(aData => aData.materialIndex == listItems[i].materialIndex).questIds.Add(listItems[i].questId);
					}
					else
					{
						var addData = new ToggleMaping();
						addData.materialIndex = listItems[i].materialIndex;
						addData.questIds.Add(listItems[i].questId);
						map.Add(addData);
					}
				}
			}

			return map;
		}
	}


	public override void InitWithParam (object sceneParams)
	{
		this.sceneParams = (SceneParams)sceneParams;
		isEdited = false;

		UpdateDisplay();
	}

	protected override void BackKeyAction ()
	{
		// OKコールバック通さずに閉じる（多重起動対策）
		sceneParams.onCloseComplete = null;
		Close();
	}

	private void UpdateDisplay()
	{
		var awakePanel = sceneParams.awakePanel;

		// Both the tracking list and the container are emptied before rebuilding, so a repeated
		// call does not duplicate rows.
		listItems.Clear();
		listContainer.Clear();

		// 予約クエストリストを取得
		List<LocalNotificationHelper.HeroReserveNotifData> notifications =
			LocalNotificationHelper.kakuseiCachedHeroReserveNotification;

		var reserveMatetialIndex = new List<int>();
		var ownReserveCount = 0;
		// Finds the entry whose id_1 is this evolution and id_2 is the base hero; break stops at
		// the first match. Its quest ids are summed into ownReserveCount, so they are not counted
		// twice later.
		for (var i = 0; i < notifications.Count; i++)
		{
			if (notifications[i].id_1 == awakePanel.kizunaEvolutionData.id.ToString())
			{
				if (notifications[i].id_2 == SceneRoot.sectionDataManager.heroAwakeSectionData.basePlayerHeroData.id.ToString())
				{
					for (var j = 0; j < notifications[i].questsList.Count; j++)
					{
						reserveMatetialIndex.Add(notifications[i].questsList[j].materialIndex);
						ownReserveCount += notifications[i].questsList[j].questIds.Count;
					}
					break;
				}
			}
		}
		// True only when the matching entry has at least one material group; this drives the
		// title, head text, reset label and the reset confirmation.
		isReserved = reserveMatetialIndex.Count > 0;

		var contanTicketQuest = false;
		var materialDataList = awakePanel.kizunaEvolutionData.kizunaEvolutionHeroMaterialDataList;
		var questDataList = QuestData.GetDataList();

		for (var i = 0; i < materialDataList.Count; i++)
		{
			var heroData = HeroData.GetDataById(materialDataList[i].itemId);

			// バトル素材の取得（挑戦権クエストは除外される）
			var droppableHeroId = materialDataList[i].itemId;
			// Quests flagged isUnreservable are left out here; ticket quests still become rows but
			// are flagged on the row itself.
			var materialQuestList = questDataList.FindAll(aData => (aData.ContainsDroppableId(droppableHeroId) && !aData.isUnreservable));

			for (int j = 0; j < materialQuestList.Count; j++)
			{
				// A row starts checked only if the matching entry has a group whose material index
				// equals i and whose quest ids contain this quest. The stored reservations
				// therefore depend on the material list keeping the same order.
				var isReserve = notifications.Exists(
					aNotif =>
					{
						if (aNotif.id_1 == awakePanel.kizunaEvolutionData.id.ToString() &&
						    aNotif.id_2 == SceneRoot.sectionDataManager.heroAwakeSectionData.basePlayerHeroData.id.ToString())
						{
							return aNotif.questsList.Exists(
								aQuest =>
								{
									return aQuest.materialIndex == i &&
												 aQuest.questIds.Contains(materialQuestList[j].id);
								});
						}

						return false;
					});

				var itemParam = new QuestReserveCheckListItem.ItemParameter();
				itemParam.heroData = heroData;
				itemParam.toggleValue = isReserve;
				itemParam.questData = materialQuestList[j];
				itemParam.materialIndex = i;
				itemParam.onClick = OnClickListItem;
				var param = new ListItemParam(itemParam);
				var item = listContainer.Add<QuestReserveCheckListItem>(param);
				listItems.Add(item);
				
				// 挑戦権クエストを含んでいたらtrue
				if (materialQuestList[j].isTicketQuest)
					contanTicketQuest = true;
			}
		}

		// どのリストアイテムにもトグルが入ってない（＝新規で所持しているQuestを設定する）
		if (!listItems.Exists(anItem => anItem.toggle))
		{
			// With nothing pre-checked, isEdited is set so OK saves this default selection even if
			// no row is clicked; ticket rows are skipped because their toggles are forced off.
			isEdited = true;
			for (var i = 0; i < listItems.Count; i++)
			{
				if (!listItems[i].isTicketQuest)
					listItems[i].toggle = true;
			}
		}

		// Wording switches to the limit-break term when overLimit is set, otherwise the awakening
		// term.
		var headParam1 = awakePanel.kizunaEvolutionData.overLimit ? genkaiToppa : kizunaKakusei;
		var headParam2 = awakePanel.kizunaEvolutionData.baseHeroData.name;
		titleLabel.text = string.Format(isReserved ? titleFormat2 : titleFormat, headParam1);
		headDescriptionLabel.text = string.Format(isReserved ? headTextFormat2 : headTextFormat, headParam2, headParam1);
		resetLabel.text = isReserved ? "解除する" : "キャンセル";

		if (contanTicketQuest)
			headDescriptionLabel.text = string.Format("{0}\n{1}", headDescriptionLabel.text, ticketWarningFormat);

		// Background height follows the row count: 535 for one row, 635 for two, and 685 for three
		// or more, including zero.
		bgSprite.height = (listItems.Count == 1) ? 535 : (listItems.Count == 2) ? 635 : 685;

		// E.g. a total of 12 with 4 in this entry gives 8; currentReserve then adds whatever is
		// checked now.
		otherReserveCount = LocalNotificationHelper.totalHeroBookingNotif - ownReserveCount;

		UpdateReserveCount();
	}

	/// <summary>
	/// Called by a row after it has flipped its own toggle.
	/// </summary>
	protected void OnClickListItem()
	{
		isEdited = true;
		UpdateReserveCount();
	}

	protected void UpdateReserveCount ()
	{
		var reserveCount = currentReserve;
		currentReserveLabel.text = string.Format("{0}/{1}", reserveCount, maxReserve);
		// Reaching the limit exactly stays white; only exceeding it turns red.
		currentReserveLabel.color = (reserveCount <= maxReserve) ? Color.white : Color.red;
	}

	///////////////////////////////////////////////////////////////
	// バトル予約成功
	private void ShowReserveSuccessDialog()
	{
		// Builds the caption, body and warning from the status word and hero name; it is run from
		// onCloseComplete once this window has closed.
		var statusFormat = sceneParams.awakePanel.kizunaEvolutionData.overLimit ? genkaiToppa : kizunaKakusei;
		var heroNameFormat = sceneParams.awakePanel.kizunaEvolutionData.baseHeroData.name;

		var restorePatternCaptionFormat2 = "{0}素材予約完了";
		var restoreExampleFormat2 = "{0} {1}素材の\n予約が完了しました。\n\n[FFCC00FF]※最終ログインから２日経過すると、\nバトル通知が届きません。\n";
		var restoreExampleFormat4 = "[FFCC00FF]※注意※\n以下の場合には、予約が自動で解除されます。\nご了承下さい。\n" +
															"1){0}を達成した場合に予約が解除されます\n" +
															"2)予約対象超人を売却・消費した場合に予約が\n解除されます\n" +
															"3)素材予約バトル数はオペ素材予約も含まれます\n" +
															"4)30バトルを超えて予約は出来ません";

		var captionText = string.Format(restorePatternCaptionFormat2, statusFormat);
		var exampleText = string.Format(restoreExampleFormat2, heroNameFormat, statusFormat);
		var warningText = string.Format(restoreExampleFormat4, statusFormat);

		OpeReserveClearWindowScene.Open(
			captionText,
			exampleText,
			warningText,
			string.Empty,
			NGUIText.Alignment.Left,
			new Button.Params("OK", null));
	}


	/// <summary>
	/// The reservation-list button only sets a flag; okAction, passed as the last argument, jumps
	/// to ReservePageScene only when that flag is set.
	/// </summary>
	private void ShowReserveOverCountDialog()
	{
		var caption = "注意";
		var message = string.Format("予約上限に達しています。\n\n[FFCC00FF]＊素材予約は{0}バトル分までしか設定する\n" +
																"ことができません。\n選択した超人の予約を行う場合は、\n" +
																"他の予約を解除してください。", maxReserve);

		var isMoveToReservePage = false;

		var okAction = new Action(() =>
		{
			if (isMoveToReservePage)
			   SceneRoot.sceneManager.JumpPageSceneWithSlideFade<ReservePageScene>();
		});

	  DynamicMessageWindowScene.Open(
			caption,
			message,
			new Button.Params("戻る", null),
			new Button.Params("予約一覧画面", () =>
			{
				isMoveToReservePage = true;
			}), null, okAction);
	}


	// 予約情報の格納
	public void SetNotification()
	{
		// Converts each toggleMap group into a notification list; the questIds list is assigned by
		// reference, not copied.
		var materialIndexAndQuestIdsList = new List<LocalNotificationHelper.NotificationQuestLists>();
		foreach (var material in toggleMap)
		{
			var addData = new LocalNotificationHelper.NotificationQuestLists();
			addData.materialIndex = material.materialIndex;
			addData.questIds = material.questIds;

			materialIndexAndQuestIdsList.Add(addData);
		}

		var heroReserveNotifLists = LocalNotificationHelper.kakuseiCachedHeroReserveNotification;

		// The matching entry is replaced in place, or removed when nothing is checked, and the
		// method returns after the first match. This match uses sceneParams.basePlayerHeroData,
		// not the section data used in UpdateDisplay.
		for (var i = 0; i < heroReserveNotifLists.Count; i++)
		{
			if (heroReserveNotifLists[i].id_1 == sceneParams.awakePanel.kizunaEvolutionData.id.ToString())
			{
				if (heroReserveNotifLists[i].id_2 == sceneParams.basePlayerHeroData.id.ToString())
				{
					if (materialIndexAndQuestIdsList.Count > 0)
					{
						// 予約対象Questリストが１つ以上あれば
						heroReserveNotifLists[i].questsList = materialIndexAndQuestIdsList;
					}
					else
					{
						// 予約対象Questリストが消えたら
						heroReserveNotifLists.RemoveAt(i);
					}

					LocalNotificationHelper.kakuseiCachedHeroReserveNotification = heroReserveNotifLists;
					return;
				}
			}
		}

		// Reached only when no entry matched: a new Kakusei entry is inserted at the front if
		// something is checked; otherwise nothing changes.
		if (materialIndexAndQuestIdsList.Count > 0)
		{
			var heroReserveData = new LocalNotificationHelper.HeroReserveNotifData(
				sceneParams.awakePanel.kizunaEvolutionData.id.ToString(),
				sceneParams.basePlayerHeroData.id.ToString(),
				materialIndexAndQuestIdsList, LocalNotificationHelper.ReserveType.Kakusei);

			heroReserveNotifLists.Insert(0, heroReserveData);
			LocalNotificationHelper.kakuseiCachedHeroReserveNotification = heroReserveNotifLists;
		}
	}


	/// <summary>
	/// Packs the arguments into SceneParams for the scene manager, which hands them to
	/// InitWithParam.
	/// </summary>
	public static void Open(AwakingPanel awakePanel, PlayerHeroData basePlayerHeroData, Action onOk = null, Action onCloseComplete = null, bool isDelayButtonEvent = false)
	{
		var param = new SceneParams();
		param.awakePanel = awakePanel;
		param.basePlayerHeroData = basePlayerHeroData;
		param.onOk = onOk;
		param.onCloseComplete = onCloseComplete;
		param.isDelayButtonEvent = isDelayButtonEvent;
		SceneRoot.sceneManager.AddScene<AwakingReserveWindowScene>(sceneParam: param);
	}

	/// <summary>
	/// Has three paths. Unedited closes without saving. Over the limit closes without saving and,
	/// after close, runs the old callback, onOk and the limit dialog. Otherwise it saves, and
	/// chains the success dialog only if some row is checked. Unchecking everything removes the
	/// entry and just closes.
	/// </summary>
	public void OnClickOkButton()
	{
		// 予約状況に変更がなかったら予約登録を行わない
		if (!isEdited)
		{
			Close();
			return;
		}

		if (currentReserve > maxReserve)
		{
			// The previous callback is captured so the wrapper still runs it before its own steps.
			var onClose = sceneParams.onCloseComplete;
			sceneParams.onCloseComplete = () =>
			{
				onClose.Call();
				sceneParams.onOk.Call();	// 進化content viewを再描画
				ShowReserveOverCountDialog(); // 上限を超えた事を通知
			};

			Close();
			return;
		}

		SetNotification();
		if (listItems.Exists(anItem => anItem.toggle))
		{
			var onClose = sceneParams.onCloseComplete;
			sceneParams.onCloseComplete = () =>
			{
				onClose.Call();
				sceneParams.onOk.Call();	// 進化content viewを再描画
				ShowReserveSuccessDialog(); // バトル予約が成功した事を通知
			};
		}

		Close();
	}

	/// <summary>
	/// Unchecks every row and saves, which removes this pair's entry; the confirmation is chained
	/// only if the window opened with a reservation. onOk is not called on this path.
	/// </summary>
	public void OnClickResetButton()
	{
		for (var i = 0; i < listItems.Count; i++)
			listItems[i].toggle = false;

		SetNotification();

		if (isReserved)
		{
			// 元から予約していたら「予約解除処理」
			var onClose = sceneParams.onCloseComplete;
			sceneParams.onCloseComplete = () =>
			{
				onClose.Call();
				DynamicMessageWindowScene.Open(
					"確認",
					"\n対象の予約バトルがすべて解除されました。\n",
					new Button.Params("OK", null));
			};
		}

		Close();
	}
}
