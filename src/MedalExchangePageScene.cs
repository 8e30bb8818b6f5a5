/*
 * Lists the medal exchange items for one medal type, Niku or Kin, chosen through SceneParam in
 * InitWithParam. It builds one MedalExchangeListItem for each item in the PVP section's exchange
 * list response. It shows the player's medal balance and, for Kin only, today's acquisition
 * counter. A row's button leads to OnMedalRewardListItem, which checks the limit and the balance,
 * then opens the confirm window; that window's callback refreshes the balance label and the row.
 */
using System;
using Niku.Models.Data;
using UnityEngine;
using System.Collections.Generic;

public class MedalExchangePageScene : PageSceneRoot
{
	[SerializeField]
	ListContainer listContainer;

	[SerializeField]
	protected UILabel medalCountLabel;

	[SerializeField]
	protected UILabel todayAcquirableMedalCountLabel;

	[SerializeField]
	protected GameObject todayAcquirableMedalCounter;

	PlayerMedalData playerMedalData;
	MedalExchangeData.MedalType medalType;
	List<MedalExchangeListItem> medalExchangeListItemList;

	public override string pageCode
	{
		get
		{
			// Both the page code and the title depend on medalType, so InitWithParam sets
			// medalType before reloading the header.
			return medalType == MedalExchangeData.MedalType.Niku ? "pch-b001" : "pch-a001";
		}
	}

	public override System.Type defaultGroupScene
	{
		get
		{
			return typeof(BattleGroupScene);
		}
	}

	public override System.Type defaultTransitionSource
	{
		get
		{
			return typeof(BattleMenuPageScene);
		}
	}

	public override string pageTitle
	{
		get { return medalType == MedalExchangeData.MedalType.Niku ? "NIKUメダル交換所" : "KINメダル交換所"; }
	}

	PVPSectionData pvpSectionData
	{
		get
		{
			return SceneRoot.sectionDataManager.pvpSectionData;
		}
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

	public class SceneParam
	{
		/// <summary>
		/// Defaults to Kin when no medal type is given.
		/// </summary>
		public SceneParam(MedalExchangeData.MedalType medalType = MedalExchangeData.MedalType.Kin)
		{
			this.medalType = medalType;
		}

		public MedalExchangeData.MedalType medalType { get; private set; }
	}
	
	public override void InitWithParam(object sceneParam)
	{
		// The cast throws if sceneParam is not a SceneParam.
		medalType = ((SceneParam)sceneParam).medalType;

		CommonScene.instance.pageHeader.ReloadPageTitle();
		CommonScene.instance.footerMenu.ReloadPageDescription();
		todayAcquirableMedalCounter.SetActive(medalType == MedalExchangeData.MedalType.Kin);

		// Cleared before re-adding, so entering the page again does not duplicate rows.
		listContainer.Clear();

		medalExchangeListItemList = new List<MedalExchangeListItem>();
		// Cached for the daily counter and the balance check in OnMedalRewardListItem;
		// UpdateMedalCountLabel re-reads it.
		playerMedalData = PlayerMedalData.GetCurrentPlayerMedalDataByType(medalType);

		foreach (var medalExchangeItemData in pvpSectionData.medalExchangeListResponse.medalExchangeItems)
		{
			var param = new ListItemParam(medalExchangeItemData, OnMedalRewardListItem);
			param.onClickButton1 = OnMedalRewardListItem;
			var medalExchangeListItem = listContainer.Add<MedalExchangeListItem>(param);
			medalExchangeListItemList.Add(medalExchangeListItem);
		}

		UpdateMedalCountLabel();
		UpdateTodayAcquirableMedalCountLabel();
		listContainer.PlayTextSlideAnimation();

		// The base init and the scroll resets run inside the WaitForSkipFrame callback, after all
		// rows have been added above.
		StartCoroutine(
			WaitForSkipFrame(
				() =>
				{
					base.InitWithParam(sceneParam);
					listContainer.scrollView.ResetPosition();
					listContainer.ResetTarminatePositionOrSetActiveOffIfNeeded();
					SetScrollBar();
					listContainer.scrollView.OnScrollBar();
				}
				)
			);
	}

	void UpdateExchangeRemainingCount(MedalExchangeItemData medalExchangeItemData)
	{
		var medalExchangeListItem = listContainer.GetItemWithItemValue(medalExchangeItemData) as MedalExchangeListItem;
		if(medalExchangeListItem != null)
		{
			medalExchangeListItem.UpdateExchangeCount();
		}
	}

	void UpdateMedalCountLabel()
	{
		// When the label is unassigned nothing runs, so playerMedalData is not refreshed here
		// either.
		if (medalCountLabel != null)
		{
			playerMedalData = PlayerMedalData.GetCurrentPlayerMedalDataByType(medalType);
			medalCountLabel.text = string.Format("{0}/{1}",
				playerMedalData.amount, playerMedalData.medalData.maxAmount);
			// Red once the balance reaches the cap, e.g. 100/100.
			medalCountLabel.color = playerMedalData.amount < playerMedalData.medalData.maxAmount ?
				Color.white : Color.red;
		}
	}

	void UpdateTodayAcquirableMedalCountLabel()
	{
		var maxAmount = playerMedalData.medalData.dailyMaxAmount;
		// Shows the amount already acquired today: dailyMaxAmount minus what can still be
		// acquired, e.g. max 30 with 12 left shows 18/30, turning red at 30/30.
		var currentAmount = maxAmount - pvpSectionData.medalExchangeListResponse.todayAcquirableMedalAmount;
		todayAcquirableMedalCountLabel.text = string.Format("{0}/{1}", currentAmount, maxAmount);
		todayAcquirableMedalCountLabel.color =
			currentAmount < maxAmount ? Color.white : Color.red;
	}

	public void OnMedalRewardListItem(ListItemParam listItemParam)
	{
		var medalExchangeListItem = listContainer.GetItemWithParam(listItemParam) as MedalExchangeListItem;
		var medalExchangeItemData = listItemParam.itemValue as MedalExchangeItemData;
		// Repeats the row's limit check; when the limit is reached, the row's dialog is shown and
		// nothing else happens.
		if (!medalExchangeListItem.ConfirmExchangeCountBelowLimit()) 
		{
			return;
		}
		
		// Compares the item cost with the cached balance; a cost equal to the balance is allowed
		// through to the confirm window.
		if(medalExchangeItemData.medalAmount > playerMedalData.amount)
		{
			SystemMessageManager.OpenDialog(
				"エラー",
				string.Format("必要な{0}の枚数が足りません。", playerMedalData.medalData.name),
				new Button.Params("OK"));			
		}
		else
		{
			//交換確認ダイアログページを表示
			MedalExchangeConfirmWindowScene.Open(
				medalExchangeItemData,
				medalType,
				() =>
				{
					// After the exchange, re-reads the balance and increments the matching row's
					// count.
					UpdateMedalCountLabel();
					UpdateExchangeRemainingCount(medalExchangeItemData);
				});
		}
	}
}
