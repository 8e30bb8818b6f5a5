/*
 * One row in the medal exchange list. SetUp reads the item, its parent exchange and the player's
 * exchange history, then UpdateDisplay draws the labels and button state from exchangeCount
 * compared with exchangeLimit. The redeem button forwards to the list's onClickButton1 callback
 * only when the exchange is open and the limit is not reached. After a confirmed exchange the page
 * calls UpdateExchangeCount to redraw the row.
 */
using Niku;
using Niku.Models.Data;
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;

public class MedalExchangeListItem : ListItemBase
{
	MedalExchangeItemData medalExchangeItemData;
	MedalExchangeData medalExchangeData;
	/// <summary>
	/// Exchanges already made for this item, seeded from PlayerMedalExchangeHistoryData and then
	/// counted up locally.
	/// </summary>
	int exchangeCount;

	Sequence scrollAnimationSeq;

	[SerializeField]
	protected MedalExchangeIcon medalExchangeIcon;

	[SerializeField]
	private UILabel heroTitleLabel;

	[SerializeField]
	private SlideAbleLabel nameLabel;

	[SerializeField]
	private UILabel itemAmountLabel;

	[SerializeField]
	private UILabel exchangeRemaining;

	[SerializeField]
	private UILabel costLabel;

	[SerializeField]
	private GameObject newIcon;

	[SerializeField]
	private UILabel buttonLabel;

	[SerializeField]
	private UISprite buttonBackground;

	public int medalExchangeItemId
	{
		get
		{
			return medalExchangeItemData.id;
		}
	}

	/// <summary>
	/// True once exchangeCount reaches or passes exchangeLimit, e.g. limit 3 and count 3; this
	/// drives the gray button and blocks redeeming.
	/// </summary>
	bool isExchangeCountMax
	{
		get
		{
			return exchangeCount >= medalExchangeItemData.exchangeLimit;
		}
	}

	public override List<SlideAbleLabel> slideAbleLabels
	{
		get
		{
			return new List<SlideAbleLabel>() { nameLabel };
		}
	}

	public override void SetUp(ListItemParam listItemParam)
	{
		base.SetUp(listItemParam);
		medalExchangeItemData = (MedalExchangeItemData)listItemParam.itemValue;
		
		// Null when no exchange has a matching id; ConfirmExchangePeriodIsActive treats null as a
		// closed period.
		medalExchangeData = MedalExchangeData.GetDataList().Find(med => med.id == medalExchangeItemData.medalExchangeId);
		
		medalExchangeIcon.SetMedalExchangeItemData(medalExchangeItemData, true);
		exchangeCount = PlayerMedalExchangeHistoryData.GetDataByMedalExchangeItemId(medalExchangeItemData.id).amount;
		UpdateDisplay();
	}

	public void UpdateExchangeCount()
	{
		// Counts up locally instead of re-reading the history data.
		exchangeCount++;
		UpdateDisplay();
	}

	public override void OnDestroy()
	{
		if (scrollAnimationSeq != null)
		{
			scrollAnimationSeq.Kill();
		}
		base.OnDestroy();
	}

	private void UpdateDisplay()
	{
		heroTitleLabel.text = medalExchangeItemData.titleName;
		// Line breaks are removed so the name fits the single-line sliding label.
		nameLabel.text = medalExchangeItemData.name.Replace("\n", string.Empty);
		itemAmountLabel.text = "×" + medalExchangeItemData.itemAmount;
		// Remaining count is limit minus exchanges made, e.g. limit 5 with 2 made shows 3.
		exchangeRemaining.text = string.Format("あと{0}回交換できます",
			medalExchangeItemData.exchangeLimit - exchangeCount);
		costLabel.text = medalExchangeItemData.medalAmount + "枚";
		newIcon.SetActive(medalExchangeItemData.isNew);
		buttonLabel.text = isExchangeCountMax ? "交換済" : "交換";
		buttonLabel.color = isExchangeCountMax ? Color.gray : Color.white;
		buttonBackground.color = isExchangeCountMax ? Color.gray : Color.white;
	}

	public void OnClickRedeemButton()
	{
		// The period is checked first, so when both checks fail only the period dialog appears.
		if (ConfirmExchangePeriodIsActive() && ConfirmExchangeCountBelowLimit())
		{
			listItemParam.onClickButton1(listItemParam);
		}
	}
	private bool ConfirmExchangePeriodIsActive()
	{
		if (medalExchangeData == null || !medalExchangeData.IsOpen())
		{
			// Error dialog whose OK button jumps to PVPMenuPageScene with a blackout; the row's
			// callback is not invoked.
			SystemMessageManager.OpenDialog("エラー", "交換期限を過ぎています。\nコロシアムトップ画面に戻ります。", 
				new Button.Params("OK", () =>
				{
					Beltelio.Singleton<SceneManager>.Instance.JumpPageSceneWithBlackOut<PVPMenuPageScene>();
				}));

			return false;
		}

		return true;
	}

	/// <summary>
	/// Public because the page repeats this check before proceeding; at the limit it opens an error
	/// dialog and returns false.
	/// </summary>
	public bool ConfirmExchangeCountBelowLimit()
	{
		if (isExchangeCountMax)
		{
			SystemMessageManager.OpenDialog(
				"エラー",
				"交換可能な上限数に達しています。\nこれ以上交換できません。",
				new Button.Params("OK")
				);

			return false;
		}

		return true;
	}
}
