/*
 * Runs a swipeable gacha banner. SetGachaData stores a gacha group and writes the term label from
 * its first gacha. SetBannerDataList then fills the bonus label from the group's Special11Ren
 * entry, or stops the label animations when there is none with a nonzero count, and attaches the
 * click and press handlers. Update rebuilds the term label through intervalUpdater so that
 * remaining-time text stays current. SetBannerDataList reads the stored group, so SetGachaData
 * should run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Niku.Models.Data;
using UnityEngine;
using Beltelio;

public class GachaBanner : AbstractSwipeBanner
{
	private const string multiple11GachaTextFormat = "[000000]サービス獲得まで 11連ガチャ[FF0000]あと{0}回![-][-]";
	private const string single11GachaTextFormat = "[000000]11連ガチャなら嬉しい「[FF0000]おまけ付き[-]」!![-]";

	GachaData gachaData  = new GachaData();
	GachaGroupData gachaGroupData = new GachaGroupData();

	[SerializeField] UILabel openTermLabel;
	[SerializeField] UILabel serviceGachaTextLabel;

	[SerializeField]
	ParameterAnimationController[] labelAnimationControllers;

	[SerializeField]
	protected GachaBannerButton mainBanner;

	[SerializeField]
	protected MovementType BannerMovementType;

	IntervalUpdater intervalUpdater = new IntervalUpdater(interval:1f);

	//妙に長ったらしい日付での比較解りにくいので変数にいれて解りやすくしとく
	//本日終了かどうかの判定
	bool isLastDay
	{
		get
		{
			// Compares day-of-year and year, so this is true on the end date's calendar day no
			// matter the hour.
			return	gachaData.endAt.DayOfYear == Beltelio.Util.DateTimeUtil.Now.DayOfYear
					&&
					gachaData.endAt.Year == Beltelio.Util.DateTimeUtil.Now.Year;
		}
	}

	bool isPlayAnimation
	{
		get
		{
			return
				gachaGroupData.gachas.Any(g => {
					return g.gachaTypeEnum == GachaData.Type.Special11Ren && g.availableCount != 0;
				});
		}
	}

	int availableCount
	{
		get
		{
			// Read only inside the isPlayAnimation branch, which ensures a Special11Ren entry
			// exists for FirstOrDefault to find.
			return gachaGroupData.gachas.FirstOrDefault(g => {
				return g.gachaTypeEnum == GachaData.Type.Special11Ren;
			}).availableCount;
		}
	}

	int bonusDrawEachCount
	{
		get
		{
			return gachaGroupData.gachas.FirstOrDefault(g => {
				return g.gachaTypeEnum == GachaData.Type.Special11Ren;
			}).bonusDrawEachCount;
		}
	}

	public void SetGachaData(GachaGroupData gachaGroupData)
	{
		// The first gacha in the group sets the type, dates and flags used by UpdateTermDisplay.
		gachaData = gachaGroupData.gachas[0];
		this.gachaGroupData = gachaGroupData;
		UpdateTermDisplay();
	}

	public override void SetBannerDataList (List<BannerData> bannerDataList)
	{
		base.SetBannerDataList (bannerDataList);

		if (isPlayAnimation) {
			if (bonusDrawEachCount == 1) {
				serviceGachaTextLabel.text = single11GachaTextFormat;
			} else {
				// For example, an availableCount of 3 puts 3 into the {0} slot.
				serviceGachaTextLabel.text = String.Format (multiple11GachaTextFormat, availableCount);
			}
		} else {
			// isPlayAnimation is false on this branch, so each controller is stopped and left
			// disabled.
			labelAnimationControllers.ForEach (l => {
				l.StopAnimation();
				l.enabled = isPlayAnimation;
			});
		}

		// Removing before adding keeps a single subscription when this method runs repeatedly.
		mainBanner.onClickBanner -= onClickBanner;
		mainBanner.onClickBanner += onClickBanner;

		mainBanner.onBannerPress -= OnBannerPress;
		mainBanner.onBannerPress += OnBannerPress;

	}

	protected override void SetScroll(bool isEnabled = false)
	{
		// Only drag views whose movement type matches BannerMovementType are toggled on each of
		// the three banners.
		previousBanner.gameObject.GetComponents<NikuGachaUIDragScrollView>()
			.ForEach(prev => 
				{
					if (prev.DragMovementType == BannerMovementType)
					{
						prev.enabled = isEnabled;
					}
				});

		currentBanner.gameObject.GetComponents<NikuGachaUIDragScrollView>()
			.ForEach(cur => 
				{
					if (cur.DragMovementType == BannerMovementType)
					{
						cur.enabled = isEnabled;
					}
				});

		nextBanner.gameObject.GetComponents<NikuGachaUIDragScrollView>()
			.ForEach(next => 
				{
					if (next.DragMovementType == BannerMovementType)
					{
						next.enabled = isEnabled;
					}
				});
	}

	void UpdateTermDisplay()
	{
		var text = String.Empty;

		// A beginners gacha shows remaining time even when its type is Service, because this
		// branch is checked first.
		if (gachaData.isBeginnersGacha)
		{
			text = string.Format("[FFCC00]あと{0}[-]", DateTimeExtensions_Niku.GetRemainTimeText(gachaData.endAt, "1分"));
		}
		else if (gachaData.gachaTypeEnum == GachaData.Type.Service)
		{
			text = String.Format("[FFCC00]あと{0}回！", PlayerGachaTicketData.GetGachaAmountByGachaGroupNumber(gachaData.gachaGroupNumber));

			if(gachaData.isUnderOneYear)
			{
				text += String.Format(" {0}まで", gachaData.endAt.ToString("M/d HH:mm"));
			}
		}
		else
		{
			// Starts from empty, so the last-day marker, when present, comes before the date
			// range.
			text += isLastDay
				? "[FF0000]★本日最終日★ [-]"
				: string.Empty;
			
			text += string.Format("[FFCC00]{0} ～ {1}[-]", gachaData.startAt.ToString("M/d HH:mm"), gachaData.endAt.ToString("M/d HH:mm"));
		}

		openTermLabel.text = text;
	}

	public void Update()
	{
		// The refresh goes through intervalUpdater, built with interval 1f, so the label is not
		// rebuilt on every frame.
		intervalUpdater.UpdateIfFired(() =>
			{
				UpdateTermDisplay();
			});
	}
}
